/*
 * Detail and action popup for one bag item. RefreshPanel fills the picture, name and quality,
 * shows only the stat rows whose value is nonzero, then sizes the panel to fit those rows. Equip
 * checks the IQ requirement, then either opens the weapon slot chooser or, for body items,
 * replaces the model under the player's head or body node and swaps the bag entry with the equip
 * slot. EquipWeapon does the same for a weapon slot under the player's Weapon node. Discard and
 * each equip path end in EquipOver, which refreshes the bag, weapon and equipment panels and hides
 * this popup and its dimmer.
 */
using UnityEngine;
using UnityEngine.UI;

//背包身体装备栏
public class KnapsackEquipPanel : MonoBehaviour
{
    /// <summary>
    /// The bag item on show; it must be set before RefreshPanel or any action runs. Its index is
    /// read as its slot in playerBag, and Discard and both equip paths write to that slot.
    /// </summary>
    [HideInInspector]
    public Item item;
    public GameObject knapsackPanel;
    public GameObject knapsackWeaponPanel;
    public GameObject knapsackEquipPanel;
    public Knapsack playerBag;
    public Knapsack playerWeapon;
    public Knapsack playerEquip;
    public GameObject selectWeapon;
    /// <summary>
    /// Expected layout: 0 picture, 1 name text, 2 quality text, 3 parent of the stat rows, which
    /// are found by child name, and 4 the panel that SetPanelHeight resizes.
    /// </summary>
    public GameObject[] equipInfo;
    /// <summary>
    /// The dimmer behind this popup. It stays null until Update has run once, and Equip and
    /// EquipOver both hide it.
    /// </summary>
    private GameObject itemPbg;
    public WeaponManager weaponManager;
    void Update()
    {
        //获取使用物品黑幕
        if (itemPbg == null)
        {
            // Found by path, Knapsack then BG then the dimmer's child name; if any link in that
            // path is renamed, this line fails every frame.
            itemPbg = GameObject.Find("Knapsack").transform.Find("BG").Find("使用物品黑幕").gameObject;
        }
    }

    //获取背包
    void GetBag()
    {
        // Each of the three references is filled only while it is empty, so values set in the
        // Inspector are kept; with no player yet, all three stay unset.
        if (GameManager._instance.GetPlayer() != null)
        {
            GameObject player = GameManager._instance.GetPlayer();

            if (playerBag == null)
            {
                playerBag = GameManager._instance.GetPlayer().GetComponent<Player>().bag;
            }

            if (playerEquip == null)
            {
                playerEquip = GameManager._instance.GetPlayer().GetComponent<Player>().equips;
            }

            if (playerWeapon == null)
            {
                playerWeapon = GameManager._instance.GetPlayer().GetComponent<Player>().weapons;
            }
        }
    }
    //刷新显示界面
    public void RefreshPanel()
    {
        GetBag();

        // These four references are read by fixed positions in equipInfo, so the Inspector array
        // must keep that order.
        GameObject image = equipInfo[0];
        GameObject name = equipInfo[1];
        GameObject quality = equipInfo[2];

        //获取属性信息的面板
        Transform armourRow = equipInfo[3].transform.Find("护甲");
        // Each row is looked up by its exact child name; if a child is renamed, Find returns null
        // and the SetActive call below fails.
        Transform hpRow = equipInfo[3].transform.Find("恢复生命值");
        Transform expRow = equipInfo[3].transform.Find("增加进化度");
        Transform damageRow = equipInfo[3].transform.Find("伤害");
        Transform trueDamageRow = equipInfo[3].transform.Find("真实伤害");
        Transform hardnessRow = equipInfo[3].transform.Find("硬度");
        Transform speedRow = equipInfo[3].transform.Find("速度");
        Transform luckRow = equipInfo[3].transform.Find("幸运");
        Transform sexpRow = equipInfo[3].transform.Find("异能升阶值");
        Transform iqNeedRow = equipInfo[3].transform.Find("智力要求");
        Transform healRateRow = equipInfo[3].transform.Find("恢复生命比率");
        Transform weightRow = equipInfo[3].transform.Find("总重量");
        Transform iqRow = equipInfo[3].transform.Find("智力加成");

        // With no item, only the picture is hidden; the name, quality and stat rows keep whatever
        // the previous item left in them.
        if (item != null)
        {
            //刷新显示信息
            image.SetActive(true);
            image.GetComponent<Image>().sprite = item.image;
            name.GetComponent<Text>().text = "名称：" + item.itemName;
            quality.GetComponent<Text>().color = item.QualityColor();
            quality.GetComponent<Text>().text = "<color=white>品质：</color>" + item.quality.ToString();

            if (item.itemTape == ItemTape.护甲)
            {
                armourRow.gameObject.SetActive(true);
                // Shows current SP over maximum, for example 30 over 50 as 30/50.
                armourRow.GetComponent<Text>().text = "护甲：" + item.GetSP().ToString() + "/" + item.Msp;
            }
            else
            {
                armourRow.gameObject.SetActive(false);
            }

            if (item.hp != 0)
            {
                hpRow.gameObject.SetActive(true);
                hpRow.GetComponent<Text>().text = "恢复生命值：<color=green>" + item.hp.ToString() + "</color>";

            }
            else
            {
                hpRow.gameObject.SetActive(false);
            }

            if (item.rHp != 0)
            {
                healRateRow.gameObject.SetActive(true);
                healRateRow.GetComponent<Text>().text = "恢复生命：<color=green>" + item.rHp.ToString() + "%</color>";
                // A rate of 100 replaces the percentage label with the full-restore wording.
                if (item.rHp == 100)
                {
                    healRateRow.GetComponent<Text>().text = "恢复生命：<color=green>全满恢复</color>";
                }
            }
            else
            {
                healRateRow.gameObject.SetActive(false);
            }

            if (item.exp != 0)
            {
                expRow.gameObject.SetActive(true);
                expRow.GetComponent<Text>().text = "进化度+：<color=yellow>" + item.exp.ToString() + "</color>";
            }
            else
            {
                expRow.gameObject.SetActive(false);
            }

            if (item.ws != 0)
            {
                damageRow.gameObject.SetActive(true);
                damageRow.GetComponent<Text>().text = "伤害：<color=yellow>" + item.ws.ToString() + "</color>";
            }
            else
            {
                damageRow.gameObject.SetActive(false);
            }

            if (item.rws != 0)
            {
                trueDamageRow.gameObject.SetActive(true);
                trueDamageRow.GetComponent<Text>().text = "真实伤害：<color=yellow>" + item.rws.ToString() + "</color>";
            }
            else
            {
                trueDamageRow.gameObject.SetActive(false);
            }
            if (item.dp != 0)
            {
                hardnessRow.gameObject.SetActive(true);
                hardnessRow.GetComponent<Text>().text = "硬度+：<color=yellow>" + item.dp.ToString() + "</color>";
            }
            else
            {
                hardnessRow.gameObject.SetActive(false);
            }

            if (item.speed != 0)
            {
                speedRow.gameObject.SetActive(true);
                string str = item.speed > 0 ? "速度+：" : "速度-：";
                // A negative value picks the minus label and shows the size of the value, so a
                // speed of -3 reads as the minus label followed by 3.
                speedRow.GetComponent<Text>().text = str + "<color=yellow>" + Mathf.Abs(item.speed).ToString() + "</color>";
            }
            else
            {
                speedRow.gameObject.SetActive(false);
            }

            if (item.lucky != 0)
            {
                luckRow.gameObject.SetActive(true);
                string str = item.lucky > 0 ? "幸运值+：" : "幸运值-：";
                luckRow.GetComponent<Text>().text = str + "<color=yellow>" + Mathf.Abs(item.lucky).ToString() + "</color>";
            }
            else
            {
                luckRow.gameObject.SetActive(false);
            }

            if (item.sexp != 0)
            {
                sexpRow.gameObject.SetActive(true);
                string str = item.sexp > 0 ? "异能升阶值+：" : "异能升阶值-：";
                sexpRow.GetComponent<Text>().text = str + "<color=yellow>" + Mathf.Abs(item.sexp).ToString() + "</color>";
            }
            else
            {
                sexpRow.gameObject.SetActive(false);
            }

            if (item.equipNeedIQ != 0)
            {
                iqNeedRow.gameObject.SetActive(true);
                iqNeedRow.GetComponent<Text>().text = "智力要求：<color=yellow>" + item.equipNeedIQ.ToString() + "</color>";
            }
            else
            {
                iqNeedRow.gameObject.SetActive(false);
            }

            if (item.iq != 0)
            {
                iqRow.gameObject.SetActive(true);
                iqRow.GetComponent<Text>().text = "智力+：<color=yellow>" + item.iq + "</color>";
            }
            else
            {
                iqRow.gameObject.SetActive(false);
            }

            if (item.weight != 0)
            {
                weightRow.gameObject.SetActive(true);
                float weight = 0;
                // The total is the unit weight added once for each held unit, then rounded to one
                // decimal place. Weight 0.3 with hold 3 sums to about 0.9 and shows 0.9; a hold of
                // 0 shows 0.
                for (int i = 0; i < item.hold; i++)
                {
                    weight += item.weight;
                }
                weight = (float)System.Math.Round(weight, 1);
                weightRow.GetComponent<Text>().text = "总重量：<color=yellow>" + weight.ToString() + "</color>";
            }
            else
            {
                weightRow.gameObject.SetActive(false);
            }

        }
        else
        {
            image.SetActive(false);
        }

        // Runs on both branches so the height always matches the rows that are currently active.
        SetPanelHeight();
    }

    /// <summary>
    /// The height is 240 for one active row plus 50 for each row after it, and only activeSelf rows
    /// are counted. Five rows give 240 + 4 * 50 = 440, and zero rows give 190. The anchored y of
    /// minus half the height moves the panel down by half its new height.
    /// </summary>
    private void SetPanelHeight()
    {
        GameObject panel = equipInfo[4];
        float x = panel.GetComponent<RectTransform>().rect.width;
        int childNum = 0;
        for (int i = 0; i < equipInfo[3].transform.childCount; i++)
        {
            if (equipInfo[3].transform.GetChild(i).gameObject.activeSelf)
            {
                childNum++;
            }
        }
        float y = 240 + (childNum - 1) * 50;
        panel.GetComponent<RectTransform>().sizeDelta = new Vector2(x, y);
        panel.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -y / 2);
    }

    //丢弃装备
    public void Discard()
    {
        // Empties the item's bag slot, then refreshes the panels and closes the popup through
        // EquipOver.
        playerBag.items[item.index] = null;
        EquipOver();
    }

    //装备
    public void Equip()
    {
        if (!CanEquip())
        {
            return;
        }

        // Weapons stop at opening the chooser, and the choice is finished by EquipWeapon with a
        // slot index. Body item types map to equip slots 0 to 5. Any other type does nothing and
        // leaves the popup open.
        switch (item.itemTape)
        {
            case ItemTape.武器:
                //打开选择装备界面。
                selectWeapon.SetActive(true);
                // The dimmer is hidden while the weapon chooser is open.
                itemPbg.SetActive(false);
                break;
            case ItemTape.头盔:
                EquipEquipment(0);
                break;
            case ItemTape.发饰:
                EquipEquipment(1);
                break;
            case ItemTape.表情:
                EquipEquipment(2);
                break;
            case ItemTape.护甲:
                EquipEquipment(3);
                break;
            case ItemTape.背饰:
                EquipEquipment(4);
                break;
            case ItemTape.特效:
                EquipEquipment(5);
                break;
            default:
                break;
        }
    }
    //能不能装备
    bool CanEquip()
    {
        // Only the IQ requirement is checked. A requirement of 0 means there is none; a failed
        // check shows a tip and leaves the popup open.
        bool isCan = true;

        if (item.equipNeedIQ != 0 && GameManager._instance.GetPlayer().GetComponent<Attribute>().IQ < item.equipNeedIQ)
        {
            UIManager._instance.Tips("智力不够，整不明白！");
            isCan = false;
        }

        return isCan;
    }

    //身体装备。
    void EquipEquipment(int index)
    {
        // The slot index picks the child node's name, and that name is also used below to spot
        // armour.
        string equipName = "";
        switch (index)
        {
            case 0:
                equipName = "头盔";
                break;
            case 1:
                equipName = "发饰";
                break;
            case 2:
                equipName = "表情";
                break;
            case 3:
                equipName = "护甲";
                break;
            case 4:
                equipName = "背饰";
                break;
            case 5:
                equipName = "特效";
                break;
            default:
                break;
        }

        string dir = "脑袋/";
        // Slots 0 to 2 sit under the head node and slots 3 to 5 under the body node; for example,
        // slot 4 resolves to the body path plus its node name.
        if (index > 2)
        {
            dir = "身体/";
        }
        //获取目标装备位。
        Transform dynamicEquip = Player().transform.Find("整体").Find(dir + equipName);

        //判断装备位是否有装备。
        if (dynamicEquip.childCount > 0)
        {
            // Destroy takes effect at the end of the frame, so the old model is briefly a sibling
            // of the new one. The bag slot then takes whatever was in the equip slot, null if it
            // was empty, which returns the old piece to the bag.
            Destroy(dynamicEquip.GetChild(0).gameObject);
        }
        //交换背包里的装备和装备栏的装备。
        playerBag.items[item.index] = playerEquip.items[index];
        //实例化一个新的装备。
        GameObject newEquip = Instantiate(item.gameObject);
        //设置父物体。
        newEquip.transform.parent = dynamicEquip;
        //设置初始相对位置。                 
        newEquip.transform.localPosition = newEquip.GetComponent<Equip>().playerPoint;
        //设置初始旋转。
        newEquip.transform.eulerAngles = Player().transform.eulerAngles;
        //设置装备栏数据。
        playerEquip.items[index] = item;

        //如果是护甲则刷新护甲。
        if (equipName == "护甲")
        {
            // Only armour triggers RefreshSP, and it runs after the equip slot already holds the
            // new item.
            Player().GetComponent<Attribute>().RefreshSP();
        }

        EquipOver();
    }

    //装备到指定位置的武器。
    public void EquipWeapon(int index)
    {
        // The new weapon is placed at a sibling index equal to the slot, so the child order under
        // Weapon follows the slot order. It is shown and handed to Move only when the Weapon node
        // was empty, or when the weapon it replaces was the active one.
        GameObject dynamicWeapon = Player().transform.Find("Weapon").gameObject;
        //交换背包里的装备和装备栏的装备。
        playerBag.items[item.index] = playerWeapon.items[index];
        //实例化一个新的装备。
        GameObject newWeapon = Instantiate(item.gameObject);
        //舍弃在下面的武器测不加入武器动态父物体里。
        if (dynamicWeapon.transform.childCount == 0)
        {
            newWeapon.SetActive(true);
            Player().GetComponent<Move>().weapon = newWeapon.GetComponent<Weapon>();
        }
        else
        {
            // The weapon starts hidden whenever another weapon is already present.
            newWeapon.SetActive(false);
        }
        //设置父物体。
        newWeapon.transform.parent = dynamicWeapon.transform;
        //设置初始相对位置。                 
        newWeapon.transform.localPosition = newWeapon.GetComponent<Weapon>().bodyPoint;
        //设置初始旋转。
        newWeapon.transform.eulerAngles = Player().transform.eulerAngles;

        int oldIndex = 0;
        //遍历武器动态父物体获取要删除的武器。
        for (int i = 0; i < dynamicWeapon.transform.childCount; i++)
        {
            // The child to replace is found by item id; oldIndex stays 0 if none matches.
            int id = dynamicWeapon.transform.GetChild(i).GetComponent<Weapon>().item.id;
            if (playerWeapon.items[index] != null && id == playerWeapon.items[index].id)
            {
                oldIndex = i;
                break;
            }
        }
        //如果目标有装备则删除。
        if (playerWeapon.items[index] != null)
        {
            //如果是当前激活装备则把激活状态移到新装备里。
            if (dynamicWeapon.transform.GetChild(oldIndex).gameObject.activeSelf)
            {
                // The active state passes to the new weapon so the player still holds a weapon
                // after the replaced one is destroyed.
                newWeapon.SetActive(true);
                Player().GetComponent<Move>().weapon = newWeapon.GetComponent<Weapon>();
            }
            //删除动态父物体里的目标。
            Destroy(dynamicWeapon.transform.GetChild(oldIndex).gameObject);
        }
        //设置排序。
        newWeapon.transform.SetSiblingIndex(index);
        //设置数据。
        playerWeapon.items[index] = item;
        //刷新武器ui。
        weaponManager.RefreshIcon();
        //刷新子弹ui。
        weaponManager.RefreshBullet();

        // The data, weapon icons and bullet display are updated before the panels refresh and the
        // popup closes.
        EquipOver();
    }

    //物品装备完成
    public void EquipOver()
    {
        // The three panels are refreshed before this popup disables itself. itemPbg must already
        // have been found by Update, because it is hidden here.
        knapsackPanel.GetComponent<KnapsackItem>().RefreshItem();
        knapsackWeaponPanel.GetComponent<KnapsackWeaponPanel>().RefreshWeapon();
        knapsackEquipPanel.GetComponent<KnapsackEquipment>().RefreshEquipment();
        selectWeapon.SetActive(false);
        itemPbg.SetActive(false);
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Finds the player by object name on every call, while GetBag goes through GameManager.
    /// </summary>
    GameObject Player()
    {
        return GameObject.Find("Player");
    }
}
