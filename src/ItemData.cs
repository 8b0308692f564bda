/*
 * Turns Items into plain serializable records and back. ToData copies only the per-instance state:
 * id, held count, sp, skill level, remaining cooldown and skill experience. SetItem makes a new
 * Item, copies the shared definition from a loaded Item asset with the same id, and then lays the
 * saved state over it. A null input gives null in both directions.
 */
using UnityEngine;

[System.Serializable]
public class ItemData 
{
    //物品的索引
    public int id;

    //物品的持有的数量
    public int hold;

    //物品的sp
    public int sp;

    //物品的技能等级
    public int skillLevel;

    //物品剩余冷却时间
    public float nowCD;

    //物品的技能经验
    public int skillExp;

    /// <summary>
    /// 物品数据序列化
    /// </summary>
    /// <param name="_item"></param>
    /// <returns></returns>
    public static ItemData ToData(Item _item)
    {
        if(_item==null)
        {
            return null;
        }
        ItemData data=new ItemData();

        data.id = _item.id;
        data.hold=_item.hold;
        data.sp = _item.sp;
        data.skillLevel= _item.skillLevel;
        data.nowCD = _item.nowCD;
        data.skillExp = _item.skillExp;

        return data;
    }

    /// <summary>
    /// 设置物品数据
    /// </summary>
    /// <param name="data"></param>
    /// <returns></returns>
    public static Item SetItem(ItemData data)
    {
        if(data==null)
            return null;

       

        //克隆一个物品
        Item copyItem = ScriptableObject.CreateInstance<Item>();

        //查找所有已加载的物品资源
        var sameAssets = Resources.FindObjectsOfTypeAll<Item>();

        foreach (var theAsset in sameAssets)
        {
            //如果索引相同
            if (theAsset.id == data.id)
            {
                //复制物品信息
                copyItem.SetItem(theAsset);

                //设置额外数据
                copyItem.hold=data.hold;
                copyItem.sp=data.sp;
                copyItem.skillLevel=data.skillLevel;
                copyItem.nowCD=data.nowCD;
                copyItem.skillExp=data.skillExp;

                // The first asset with a matching id wins.
                break;//跳出循环,节省运算量
            }
        }

        // If no asset matched, this is the blank new Item, and none of the saved values have been
        // applied.
        return copyItem;
    }
}
