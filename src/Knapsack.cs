/*
 * Keeps slots in a list where null means an empty slot. AddItem first tops up partial stacks with
 * the same id, then fills empty slots, and adds new slots unless fixedKnapsack is set. RemoveItem
 * empties a slot once its hold reaches zero. GetItemsForTag filters slots by page and writes each
 * slot number into that item's index field.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 背包：按格子存放物品，格子可以为空。固定背包的格子数不变；其他背包放满后再加格子。
/// 放进来的是物品的副本（Item.SetItem），所以堆叠数量的变化不会改到地上物品共用的那个物品。
/// </summary>
[CreateAssetMenu(fileName = "New Knapsack", menuName = "Knapsack/New Knapsack")]
public class Knapsack : ScriptableObject
{
    public List<Item> items = new List<Item>();     //所有格子
    public bool fixedKnapsack;                      //是否是固定大小的背包

    /// <summary>
    /// 放入物品。index大于等于0时直接放进那个格子；否则先堆叠到同id未满的格子上，每格最多maxHold个，
    /// 剩下的放进第一个空格子。固定背包放不下的部分不放入。
    /// </summary>
    public void AddItem(Item item, int num = 1, int index = -1)
    {
        if (item == null || num <= 0)
            return;
        if (index >= 0)
        {
            // Pads with nulls so the index exists; the slot is overwritten, losing whatever stood
            // there, and num is not capped at maxHold.
            while (items.Count <= index)
                items.Add(null);
            items[index] = Copy(item, num);
            return;
        }
        //堆叠
        for (int i = 0; i < items.Count && num > 0; i++)
        {
            Item it = items[i];
            // Example: maxHold 10, slots holding 7 and 10 of this id, adding 5: the first slot
            // takes 3, the full one is skipped, and 2 go on to an empty slot.
            if (it != null && it.id == item.id && it.hold < it.maxHold)
            {
                int add = Mathf.Min(num, it.maxHold - it.hold);
                it.hold += add;
                num -= add;
            }
        }
        //放进空格子
        while (num > 0)
        {
            int free = items.IndexOf(null);
            if (free == -1)
            {
                // Whatever remains is dropped here without being reported.
                if (fixedKnapsack)
                    return;
                items.Add(null);
                free = items.Count - 1;
            }
            // The Max with 1 means each new slot takes at least one item even when maxHold is zero
            // or less, so the loop still ends.
            int add = Mathf.Min(num, Mathf.Max(item.maxHold, 1));
            items[free] = Copy(item, add);
            num -= add;
        }
    }

    Item Copy(Item item, int num)
    {
        Item copy = CreateInstance<Item>();
        copy.SetItem(item);
        copy.name = item.name;
        copy.hold = num;
        return copy;
    }

    /// <summary>
    /// 从格子里拿走num个，拿完后格子变空
    /// </summary>
    public void RemoveItem(int index, int num)
    {
        // There is no bounds or null check, so index must name an occupied slot; removing more
        // than hold simply empties it.
        items[index].hold -= num;
        if (items[index].hold <= 0)
            items[index] = null;
    }

    /// <summary>
    /// 该id的物品一共持有多少个
    /// </summary>
    public int GetItemNum(int id)
    {
        int num = 0;
        foreach (Item item in items)
        {
            if (item != null && item.id == id)
                num += item.hold;
        }
        return num;
    }

    /// <summary>
    /// 第一个放着该id物品的格子，没有则为-1
    /// </summary>
    public int GetItemFirstIndex(int id)
    {
        return items.FindIndex(item => item != null && item.id == id);
    }

    /// <summary>
    /// 空格子的数量；不固定的背包总能再加格子
    /// </summary>
    public int GetVacancy()
    {
        // Because this returns int.MaxValue, ItemIsCanAdd is always true for a knapsack that is
        // not fixed.
        if (!fixedKnapsack)
            return int.MaxValue;
        return items.FindAll(item => item == null).Count;
    }

    /// <summary>
    /// 能否再放入一个该物品：有空格子，或同id的格子还没堆满
    /// </summary>
    public bool ItemIsCanAdd(Item item)
    {
        return GetVacancy() > 0 || items.Exists(it => it != null && it.id == item.id && it.hold < it.maxHold);
    }

    /// <summary>
    /// 去掉空格子；固定背包保留格子数
    /// </summary>
    public void ClearNull()
    {
        if (!fixedKnapsack)
            items.RemoveAll(item => item == null);
    }

    /// <summary>
    /// 清空所有格子，格子数不变
    /// </summary>
    public void Clear()
    {
        for (int i = 0; i < items.Count; i++)
            items[i] = null;
    }

    /// <summary>
    /// 返回分页里的物品，并把每个物品的index设为它所在的格子
    /// </summary>
    public Item[] GetItemsForTag(KnapsackItemTag tag)
    {
        List<Item> list = new List<Item>();
        for (int i = 0; i < items.Count; i++)
        {
            Item item = items[i];
            if (item != null && IsTag(item, tag))
            {
                // This writes into the stored item itself, so a shift of slots, such as after
                // ClearNull, makes index stale until this is called again.
                item.index = i;
                list.Add(item);
            }
        }
        return list.ToArray();
    }

    bool IsTag(Item item, KnapsackItemTag tag)
    {
        // Materials, blueprints and technologies form one group; the 道具 page takes whatever is
        // neither equipment nor in it, and 全部 falls to default.
        bool material = item.itemTape == ItemTape.材料 || item.itemTape == ItemTape.蓝图 || item.itemTape == ItemTape.技术;
        switch (tag)
        {
            case KnapsackItemTag.装备:
                return item.IsEquip();
            case KnapsackItemTag.道具:
                return !item.IsEquip() && !material;
            case KnapsackItemTag.材料:
                return material;
            default:
                return true;
        }
    }
}
