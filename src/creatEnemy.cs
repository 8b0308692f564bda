/*
 * Spawns num random prefabs from d1, one each time creatTime seconds have passed, placing each
 * through the world object's RandomWorld; num is rolled in Start when it is left at 0.
 */
using UnityEngine;

public class creatEnemy : MonoBehaviour
{
    public GameObject[] d1;
    public float creatTime = 1;
    public int n;
    public int min;
    public int max;
    public int num;
    float time;
    public GameObject world;

    void Start()
    {
        if (num == 0)
        {
            GetNum();
        }
    }
    void Update()
    {
        time += Time.deltaTime;
        if (time >= creatTime)
        {
            if(n >= num)
            {
                return;
            }
            int i = Random.Range(0, d1.Length);
            GameObject c = Instantiate(d1[i]);
            SetPosition(c);
            n++;
            time = 0;
        }
    }

    public virtual void GetNum()
    {
        // Integer Random.Range excludes its max, so the +1 makes max reachable: min 2, max 4 gives
        // 2, 3 or 4.
        num = Random.Range(min, max+1);
    }

    public virtual void SetPosition(GameObject g)
    {
        world.GetComponent<RandomWorld>().SetRandomGameObject(g);
    }
}
