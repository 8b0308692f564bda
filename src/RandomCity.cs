/*
 * Start is overridden to do nothing, so a town is built only when CreatCity is called. That call
 * uses 40 by 40 for any zero size, lays ground with objects[0] and marks a ring of walls in map.
 */
using UnityEngine;

/// <summary>
/// 城镇子地图：第一次进入时生成地面和围墙，进入时显示城镇的名字
/// </summary>
public class RandomCity : RandomWorld
{
    public string[] cityNames;//可选的城镇名字

    public override void Start()
    {
    }

    //生成城镇：objects[0]为地面，objects[1]为围墙
    public void CreatCity()
    {
        if (width == 0)
        {
            width = 40;
        }
        if (height == 0)
        {
            height = 40;
        }
        map = new int[width, height];
        CreatGroud(objects[0]);
        for (int x = 0; x < width; x++)
        {
            for (int y = 0; y < height; y++)
            {
                // Only border cells get a wall and the value 1. For example, a 40 by 40 town gets
                // 156 wall cells.
                if (x == 0 || x == width - 1 || y == 0 || y == height - 1)
                {
                    GameObject g = Instantiate(objects[1]);
                    SetGameObjectPosition(g, new Vector2(x, y));
                    map[x, y] = 1;
                }
            }
        }
    }

    //显示城镇名字
    public void DispalyName()
    {
        var t = Instantiate(sText);
        // This shows the object's own name, not one picked by GetRandomName.
        t.transform.GetChild(0).GetComponent<ScaleText>().text = name;
    }

    public string GetRandomName()
    {
        return cityNames[Random.Range(0, cityNames.Length)];
    }
}
