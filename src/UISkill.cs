/*
 * Keeps a skill panel in step with the scene: three ability slots under "BG/异能选择" and five
 * material slots under "BG/材料选择", each an ItemReceive holding an Item. Update compares each slot
 * with the cached skills and items arrays. On a change it redraws the slot, and for abilities it
 * pushes the new Item to the UIUseSkill on useSkill. OpenItemSelect sets up the UISelectItem on
 * itemSelect with a source and a type filter, and SetIndex then targets one slot and shows the
 * selector. UpLevel pours the materials' sexp into the chosen ability and empties the material
 * slots.
 */
using UnityEngine;
using UnityEngine.UI;

public class UISkill : MonoBehaviour
{
    public GameObject useSkill;
    public GameObject itemSelect;
    /// <summary>
    /// RefreshPanel and SetIndex read this flag rather than taking the slot group as an argument,
    /// so callers set it immediately before calling them.
    /// </summary>
    bool rskill = true;//当前修改的是异能还是材料

    /// <summary>
    /// Its length of three sets how many ability slots OnEnable and Update visit, so "BG/异能选择" and
    /// useSkill need at least that many children.
    /// </summary>
    public Item[] skills = new Item[3];
    /// <summary>
    /// Starts all null, so materials already placed in slots are drawn on the first Update.
    /// </summary>
    Item[] items = new Item[5];

    void OnEnable()
    {
        for (int i = 0; i < skills.Length; i++)
        {
            // On enable, each ability slot is overwritten with the Item on the matching useSkill
            // button, so the panel reflects what is equipped for use.
            Item skill = transform.Find("BG/异能选择").GetChild(i).GetComponent<ItemReceive>().item;
            Item item = useSkill.transform.GetChild(i).GetComponent<ItemReceive>().item;
            if (skill != item)
            {
                transform.Find("BG/异能选择").GetChild(i).GetComponent<ItemReceive>().item = item;
                // Updating the cache here means the next Update sees no difference and does not
                // call ChangeSkill for this slot.
                skills[i] = item;
            }

            // Set inside the loop so that every RefreshPanel call here draws the ability group.
            rskill = true;
            RefreshPanel(i);
        }
    }

    void Update()
    {
        // useSkill is looked up by scene object name while it is unassigned.
        if (useSkill == null)
        {
            useSkill = GameObject.Find("技能虚拟UI");
        }
        //异能选择
        for (int i = 0; i < skills.Length; i++)
        {
            Item skill = transform.Find("BG/异能选择").GetChild(i).GetComponent<ItemReceive>().item;
            if (skills[i] != skill)
            {
                //如果发生更改则刷新按键和技能
                rskill = true;
                skills[i] = skill;
                // RefreshSkillCanUse follows ChangeSkill so the button's interactable state
                // matches the new skill.
                useSkill.GetComponent<UIUseSkill>().ChangeSkill(i, skills[i]);
                useSkill.GetComponent<UIUseSkill>().RefreshSkillCanUse();
                RefreshPanel(i);
            }
        }
        for (int i = 0; i < items.Length; i++)
        {
            Item item = transform.Find("BG/材料选择").GetChild(i).GetComponent<ItemReceive>().item;
            if (items[i] != item)
            {
                // A material change only redraws its own slot; nothing is sent to useSkill.
                rskill = false;
                items[i] = item;
                RefreshPanel(i);
            }
        }
    }
    public void OpenItemSelect(bool ability = false)
    {
        UISelectItem uis=itemSelect.GetComponent<UISelectItem>();
        GameObject player= GameManager._instance.GetPlayer();
        // Clearing tape first leaves exactly one type filter: abilities from the player's skills,
        // or crystals from the bag.
        uis.tape.Clear();

        if (ability)
        {
            rskill = true;
            uis.pk = player.GetComponent<Player>().skills;
            uis.tape.Add(ItemTape.异能);
            uis.tips = "装备异能";
        }
        else
        {
            rskill = false;
            uis.pk = player.GetComponent<Player>().bag;
            uis.tape.Add(ItemTape.异能晶石);
            uis.tips = "选择异能晶石";
        }
    }

    public void SetIndex(int index)
    {
        // The target slot is taken from the group chosen by rskill, which the last OpenItemSelect
        // or Update left in place.
        itemSelect.GetComponent<UISelectItem>().RC = null;
        if (rskill)
        {
            itemSelect.GetComponent<UISelectItem>().receiver = transform.Find("BG/异能选择").GetChild(index).gameObject;
        }
        else
        {
            itemSelect.GetComponent<UISelectItem>().receiver = transform.Find("BG/材料选择").GetChild(index).gameObject;
        }
        itemSelect.SetActive(true);
    }

    public void RefreshPanel(int index)
    {
        Transform parent;
        if (rskill)
        {
            parent = transform.Find("BG/异能选择").GetChild(index);
        }
        else
        {
            parent = transform.Find("BG/材料选择").GetChild(index);
        }
        // A filled slot shows every child except "name". Ability slots then swap the icon for
        // GetSkillImage and fill the info column with the same index.
        Item item = parent.GetComponent<ItemReceive>().item;
        if (item != null)
        {
            for (int i = 0; i < parent.childCount; i++)
            {
                parent.GetChild(i).gameObject.SetActive(true);
            }
            parent.Find("name").gameObject.SetActive(false);
            parent.Find("icon").gameObject.SetActive(true);
            parent.Find("icon").GetComponent<Image>().sprite = item.image;

            if (rskill)
            {
                parent.Find("icon").GetComponent<Image>().sprite = item.GetSkillImage();
                Transform itemInfo = transform.Find("BG/异能信息").GetChild(index);
                for (int i = 0; i < itemInfo.childCount; i++)
                {
                    itemInfo.GetChild(i).gameObject.SetActive(true);
                }

                itemInfo.Find("itemName").GetComponent<Text>().text = item.itemName;
                // One "Ⅰ" is appended per level, so a level 2 ability named A shows "AⅠⅠ".
                for (int i = 0; i < item.skillLevel; i++)
                {
                    itemInfo.Find("itemName").GetComponent<Text>().text += "Ⅰ";
                }
                // Shows the base damage plus the extra that GetInjury(true) adds; values 10 and 14
                // give "伤害：10+4(精)".
                itemInfo.Find("伤害").GetComponent<Text>().text = "伤害：" + item.GetInjury(false) + "+" +
                                                                                  (item.GetInjury(true) - item.GetInjury(false)) + "(精)";
                // apConsume and levelUpM are indexed by skillLevel - 1, so skillLevel must be at
                // least 1.
                itemInfo.Find("消耗").GetComponent<Text>().text = "消耗：" + item.apConsume[item.skillLevel - 1] + "异能值";
                itemInfo.Find("冷却").GetComponent<Text>().text = "冷却：" + item.GetCD() + "秒";
                Transform bigLevel= itemInfo.Find("阶级");
                int level = item.skillLevel;
                bigLevel.Find("阶数").GetComponent<Text>().text = level + "阶";
                // Level 3 is shown as the maximum. Below it the slider is experience over
                // threshold, with float casts so 30 of 120 gives 0.25 rather than integer 0.
                if (level == 3)
                {
                    bigLevel.GetComponent<Slider>().value = 1;
                    bigLevel.Find("升阶值").GetComponent<Text>().text = "MAX";
                }
                else
                {
                    bigLevel.Find("升阶值").GetComponent<Text>().text = item.skillExp + "/" + item.levelUpM[level - 1];
                    bigLevel.GetComponent<Slider>().value = (float)item.skillExp / (float)item.levelUpM[level - 1];
                }
            }
        }
        else
        {
            // An empty slot hides all its children except "name", and an empty ability slot also
            // hides its info column.
            for (int i = 0; i < parent.childCount; i++)
            {
                parent.GetChild(i).gameObject.SetActive(false);
            }
            parent.Find("name").gameObject.SetActive(true);
            if (rskill)
            {
                Transform itemInfo = transform.Find("BG/异能信息").GetChild(index);
                for (int i = 0; i < itemInfo.childCount; i++)
                {
                    itemInfo.GetChild(i).gameObject.SetActive(false);
                }
            }
        }

    }

    public void UpLevel()
    {
        // UIIndex is 1-based, so every slot access below uses index - 1.
        int index = transform.Find("BG/异能框选择").GetComponent<UIIndex>().index;//选择的异能
        Item ability = transform.Find("BG/异能选择").GetChild(index - 1).GetComponent<ItemReceive>().item;
        if (ability == null)
        {
            UIManager._instance.Tips("没有选择异能");
            return;
        }
        print("选择的异能是" + ability.itemName);
        // Each non-null crystal in the five material slots adds its sexp and is removed. The next
        // Update sees the slot changed and redraws it empty.
        for (int i = 0; i < 5; i++)
        {
            Item crystal = transform.Find("BG/材料选择").GetChild(i).GetComponent<ItemReceive>().item;
            if (crystal != null)
            {
                ability.AddSkillEXP(crystal.sexp);
                transform.Find("BG/材料选择").GetChild(i).GetComponent<ItemReceive>().item = null;
            }
        }

        // The ability is pushed back to the use bar so its image and usability reflect the changed
        // Item, and RefreshPanel redraws its new level and experience.
        rskill = true;
        skills[index - 1] = ability;
        useSkill.GetComponent<UIUseSkill>().ChangeSkill(index - 1, skills[index - 1]);
        RefreshPanel(index - 1);
        useSkill.GetComponent<UIUseSkill>().RefreshSkillCanUse();
    }
}
