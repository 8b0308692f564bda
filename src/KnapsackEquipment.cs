/*
 * KnapsackEquipment draws the player's equipment slots and takes gear off. GetBag caches the
 * player's bag and equipment Knapsacks the first time they are found. RefreshEquipment copies each
 * equipment slot into the matching equipUI entry: quality frame, icon and, for armor, a durability
 * bar. Empty slots show the slot name instead. UnloadEquip moves one slot's item back to the bag,
 * destroys its sprite on the player model and redraws this panel and the bag panel.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class KnapsackEquipment : MonoBehaviour
{
    Knapsack playerEquip;
    Knapsack playerBag;

    public GameObject knapsackPanel;
    public GameObject[] equipUI;

    /// <summary>
    /// 获取玩家身上的背包
    /// </summary>
    void GetBag()
    {
        // Does nothing when there is no player, so both bags can still be null afterwards.
        if (GameManager._instance.GetPlayer() != null)
        {
            if (playerBag == null)
            {
                playerBag = GameManager._instance.GetPlayer().GetComponent<Player>().bag;
            }
            if (playerEquip == null)
            {
                playerEquip = GameManager._instance.GetPlayer().GetComponent<Player>().equips;
            }
        }
    }

    /// <summary>
    /// 刷新角色背包显示
    /// </summary>
    public void RefreshEquipment()
    {
        GetBag();

        // equipUI must have at least as many entries as the equipment list has slots, in the same
        // order.
        for (int i = 0; i < playerEquip.items.Count; i++)
        {

            Transform itemImage = equipUI[i].transform.Find("equip");
            Transform itemText = equipUI[i].transform.Find("Name");
            //哪个位置的装备
            Item it = playerEquip.items[i];

            if (it != null)
            {
                // The slot frame comes from the item's quality through ItemLevelSprite on this
                // object.
                GetComponent<ItemLevelSprite>().ChangeSprite(equipUI[i], it.quality);

                itemImage.gameObject.SetActive(true);
                itemImage.GetComponent<Image>().sprite = it.image;

                // 更新装备栏位上的耐久度
                if (it.itemTape == ItemTape.护甲)
                {
                    // The bar is the icon's first child; its range is the item's Msp and its value
                    // the current GetSP().
                    GameObject durabilityBar = itemImage.transform.GetChild(0).gameObject;
                    durabilityBar.SetActive(true);
                    durabilityBar.GetComponent<Slider>().maxValue = it.Msp;
                    durabilityBar.GetComponent<Slider>().value = it.GetSP();
                }
                itemText.gameObject.SetActive(false);
            }
            else
            {
                // Empty slot: default frame, icon hidden and slot name shown.
                GetComponent<ItemLevelSprite>().BackSprite(equipUI[i]);
                itemImage.gameObject.SetActive(false);
                itemText.gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// 卸下装备，先得选择卸下的装备类型（序列号、int类型）
    ///                            0       头盔
    ///                            1      发饰
    ///                             2     表情
    ///                             3     护甲
    ///                             4     背饰
    ///                             5    套装
    /// </summary>
    public void UnloadEquip(int index)
    {
        GameObject player = GameObject.Find("Player");
        // Slot 3 is armor; the player's Attribute SP is zeroed when it comes off.
        if (index == 3)//清除护甲的耐久度
        {
            player.GetComponent<Attribute>().SP = 0;
        }

        // Uses the cached bags, so RefreshEquipment (which calls GetBag) must have run once before
        // this is called.
        playerBag.AddItem(playerEquip.items[index]);
        playerEquip.items[index] = null;
        GameObject wornSprite;
        // Each slot index maps to a child of the player's head or body. The first child of that
        // object is the worn sprite that gets destroyed; slot 5 maps to "整体/身体/特效".
        switch (index)
        {
            case 0:
                wornSprite = player.transform.Find("整体/脑袋/头盔").GetChild(0).gameObject;
                break;
            case 1:
                wornSprite = player.transform.Find("整体/脑袋/发饰").GetChild(0).gameObject;
                break;
            case 2:
                wornSprite = player.transform.Find("整体/脑袋/表情").GetChild(0).gameObject;
                break;
            case 3:
                wornSprite = player.transform.Find("整体/身体/护甲").GetChild(0).gameObject;
                break;
            case 4:
                wornSprite = player.transform.Find("整体/身体/背饰").GetChild(0).gameObject;
                break;
            case 5:
                wornSprite = player.transform.Find("整体/身体/特效").GetChild(0).gameObject;
                break;
            // Any other index falls back to the helmet object.
            default:
                wornSprite = player.transform.Find("整体/脑袋/头盔").GetChild(0).gameObject;
                break;
            
        }
        Destroy(wornSprite);

        // Both panels are redrawn after the change so the UI matches the bags.
        RefreshEquipment();
        knapsackPanel.GetComponent<KnapsackItem>().RefreshItem();
    }
}
