/*
 * Moves a cloud up and to the left at (-0.5, 0.5) units per second. Once it passes 8 units beyond
 * the left or top world edge, it jumps to the position mirrored through the origin.
 */
using UnityEngine;

public class Cloud : MonoBehaviour
{
    public int width;
    public int height;
    Vector2 deriction;
    private void Start()
    {
        // Range(0, 21) yields 0 to 20, so the child shifts down by 6 to 8 units and grows by 1 on
        // each axis.
        float randomY = -60 - Random.Range(0, 21);
        randomY /= 10;
        transform.GetChild(0).Translate(new Vector3(0, randomY, 0));
        transform.GetChild(0).localScale += Vector3.one;
        deriction = new Vector2(-0.5f, 0.5f);
    }

    private void FixedUpdate()
    {
        transform.Translate(deriction * Time.deltaTime);
        //这里加8就是随机世界的边界外8方格
        if (transform.position.x <= -width / 2 - 8 || transform.position.y >= height / 2 + 8)
        {
            // With width 100 the jump happens at x ≤ -58 and lands at x ≥ 58. y is negated as
            // well, so the cloud reappears near the opposite corner.
            float changeX = -transform.position.x;
            float changeY = -transform.position.y;
            transform.position = new Vector2(changeX, changeY);
        }
    }
}
