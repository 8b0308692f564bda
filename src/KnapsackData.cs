/*
 * Saves a Knapsack as a list of ItemData, one entry per slot, and builds a new Knapsack from such
 * a list. Empty slots stay null both ways, so every item keeps its slot position along with the
 * fixedKnapsack flag.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class KnapsackData
{
    /// <summary>
    /// 背包内的所有物品
    /// </summary>
    public List<ItemData> items=new List<ItemData>();//固定长度的数组应该使用列表。

    public bool fixedKnapsack;//是否是固定大小的数组

    /// <summary>
    /// 获取背包的物品
    /// </summary>
    /// <param name="k"></param>
    /// <returns></returns>
    public static KnapsackData ToData(Knapsack k)
    {
        KnapsackData data=new KnapsackData();

        // A null slot becomes a null entry, so entry i here matches slot i in the bag.
        foreach(var item in k.items)
        {
            data.items.Add(ItemData.ToData( item));
        }

        data.fixedKnapsack = k.fixedKnapsack;

        return data;
    }

    public static Knapsack ToKnapsack(KnapsackData kd)
    {
        Knapsack bag = ScriptableObject.CreateInstance<Knapsack>();
        bag.items = new List<Item>();//初始化
        for (int i = 0; i < kd.items.Count;i++)
        {
            // The null placeholder makes index i valid before it is assigned.
            bag.items.Add(null);
            bag.items[i]= ItemData.SetItem(kd.items[i]);
        }

        bag.fixedKnapsack = kd.fixedKnapsack;

        return bag;
    }

}
