/*
 * At start, visits every cell of a width by height grid centred on the origin. Each cell gets a
 * random cloud prefab at its centre with a chance of ratio in 1000, and each cloud is given the
 * grid size so it knows where to wrap.
 */
using UnityEngine;

public class CloudCreater : MonoBehaviour
{
    public int width;//形成云的生成范围
    public int height;
    public int ratio;//生成的几率，按千分比分数量，例如云数量占地面1/10，则设置为100
    public GameObject[] Cloud;

    private void Start()
    {
        for (int i = 0; i < width; i++)
        {
            for (int j = 0; j < height; j++)
            {
                // Range(0, 1000) yields 0 to 999, so ratio 100 gives each cell a 10% chance.
                if (Random.Range(0, 1000) < ratio)
                {
                    int re = Random.Range(0, Cloud.Length);
                    Vector3 pos;
                    // For width 10, i = 0 maps to -4.5 and i = 9 to 4.5. For an odd width like 11,
                    // integer division gives -5, so the cells run from -4.5 to 5.5.
                    pos = new Vector3(-width / 2 + i + 0.5f, -height / 2 + j + 0.5f, 0);
                    GameObject g = Instantiate(Cloud[re], pos, Quaternion.identity);
                    g.transform.SetParent(transform);
                    // Every prefab in Cloud must carry a Cloud component.
                    g.GetComponent<Cloud>().width = width;
                    g.GetComponent<Cloud>().height = height;
                }
            }
        }
    }
}
