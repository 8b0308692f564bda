/*
 * Runs the blueprint design bench. Two slot panels hold the chosen technologies and materials, and
 * this component turns them into a design time, a predicted blueprint and a progress bar measured
 * in game minutes. RefreshMakeHours is called from a panel refresh, and it also binds the panel
 * components that the other methods read. Press steps through startMake: 0 runs StartMake, which
 * checks the slots, predicts the blueprint and sets 1. FixedUpdate moves the bar and sets 2 at the
 * end time. The next Press runs MakeOver, which grants the blueprint or reports failure and then,
 * unless the bag is full, clears the materials and returns to 0 through StopMake.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIBuleprintMake : MonoBehaviour
{
    //技术面板
    public Transform technologyG;
    //材料面板
    public Transform materialG;
    //技术相关
    private UIBuleprintTechnology technology;
    //材料相关
    private UIBuleprintMaterial material;
    //游戏时间
    private GameTime time;
    //研发需要时间
    public float makeHours;
    //研发状态 0还没开始，1研发中，2研发已完成
    public int startMake;
    //进度条
    private Slider slider;
    //进度条文字
    private Text sliderText;
    //研发完成时间
    private int makeAllMinutes;
    //预计研发蓝图
    private Item estimateBlueprint;
    /// <summary>
    /// These lookups run on every enable, so the GameTime object and the progress bar child must
    /// exist under these exact names whenever the bench is shown.
    /// </summary>
    void OnEnable()
    {
        time = GameObject.Find("GameTime").GetComponent<GameTime>();
        slider = transform.Find("进度条").GetComponent<Slider>();
        sliderText = transform.Find("进度条").GetChild(0).GetComponent<Text>();
    }

    void FixedUpdate()
    {
        if (startMake == 1)
        {
            // The slider's range runs from the start game minute to the end game minute, so
            // writing the current minute into value moves the bar. Unity clamps value to maxValue,
            // which is what lets minutesLeft reach exactly 0 once game time passes the end.
            slider.value = time.GetAllMinutes();
            float minutesLeft = slider.maxValue - slider.value;
            // Elapsed hours are truncated for display. With makeAllMinutes at 180 and 50 minutes
            // left, (180 - 50) / 60 is about 2.17, which shows as 2/3 when makeHours is 3.
            float hoursDone = (makeAllMinutes - minutesLeft) / 60;
            sliderText.text = "设计中：" + ((int)hoursDone) + "/" + makeHours + " (时)";
            // Moving to state 2 stops further updates here and makes the next Press call MakeOver.
            if (minutesLeft == 0)
            {
                startMake = 2;
                transform.Find("开始设计按钮").GetChild(0).GetComponent<Text>().text = " 完  成";
                sliderText.text = "设计完成";
            }
        }
    }

    /// <summary>
    /// 刷新制作蓝图需要的时间
    /// </summary>
    public void RefreshMakeHours()
    {
        // technology and material are bound only here, so StartMake, CalculationBlueprint,
        // MakeOver and Close depend on this having run at least once, which a panel's RefreshPanel
        // does when it is enabled.
        if (technology == null)
        {
            technology = technologyG.GetComponent<UIBuleprintTechnology>();
        }
        if (material == null)
        {
            material = materialG.GetComponent<UIBuleprintMaterial>();
        }
        Item[] thisTechnology = technology.technologies;
        Item[] thisMaterial = material.technologies;
        makeHours = 0;
        // The nested loop adds every technology's hours times every material's difficulty, so the
        // result equals the sum of technology hours times the sum of material difficulties.
        // Technologies of 2 and 3 hours with materials of difficulty 1 and 2 give (2 + 3) × (1 +
        // 2) = 15. Empty slots add nothing, and with no material or no technology the result is 0.
        for (int i = 0; i < thisMaterial.Length; i++)
        {
            if (thisMaterial[i] != null)
            {
                for (int j = 0; j < thisTechnology.Length; j++)
                {
                    if (thisTechnology[j] != null)
                    {
                        makeHours += thisTechnology[j].makeHours * thisMaterial[i].makeDifficulty;
                    }
                }
            }
        }
        transform.Find("研发需时").GetComponent<Text>().text = "需 时：" + makeHours + "时";
    }

    /// <summary>
    /// 按下这个按钮
    /// </summary>
    public void Press()
    {
        // Each state maps to one action. StartMake and StopMake change the state, and MakeOver
        // ends in StopMake unless the bag is full.
        if (startMake == 0)
        {
            StartMake();
        }
        else if (startMake == 1)
        {
            StopMake();
        }
        else if (startMake == 2)
        {
            MakeOver();
        }
    }

    /// <summary>
    /// 预计会产生的蓝图
    /// </summary>
    private void CalculationBlueprint()
    {
        // Candidates are every blueprint-type asset under this Resources path, in the order
        // LoadAll returns them. Later steps only null out entries, so this order decides which
        // match wins.
        Item[] items = Resources.LoadAll<Item>("Knapsack/锻造系统/蓝图");
        List<Item> list = new List<Item>();
        for (int i = 0; i < items.Length; i++)
        {
            if (items[i].itemTape == ItemTape.蓝图)
            {
                print("加入了蓝图");
                list.Add(items[i]);
            }
        }
        print("初始蓝图数量" + list.Count);
        //筛选蓝图，比对技术
        Item[] technologys = technology.technologies;
        // A blueprint survives when every non-null entry among its first three technologies has a
        // matching id in one of the three selected technology slots. Selected technologies that
        // the blueprint does not list do not reject it.
        for (int i = 0; i < list.Count; i++)
        {
            Item thisItem = list[i];
            bool matches = true;  //应该继续检查
            //先确保蓝图都有对应的技术
            for (int j = 0; j < 3; j++)
            {
                if (thisItem.technologies[j] != null)
                {
                    int id = thisItem.technologies[j].id;
                    //检查技术是否相同
                    for (int k = 0; k < 3; k++)
                    {
                        //检查到了最后一个都不同，判定为不同
                        if (k == 2 || technologys[k] != null)
                        {
                            // A match at any slot breaks out. Reaching slot 2 without a match,
                            // whether slot 2 is empty or holds another id, marks the blueprint as
                            // failed.
                            if (technologys[k] != null && technologys[k].id == id)
                            {
                                //相同判定已解决
                                break;
                            }
                            else if (k == 2)
                            {
                                //此为不同直接判定失败
                                matches = false;
                            }
                        }
                    }
                    if (matches == false)
                    {
                        //返回外层直接判定失败
                        break;
                    }
                }
            }
            //如果是false，则本次无法触发蓝图
            if (matches == false)
            {
                print("原理不同判定失败");
                // Rejected entries are set to null instead of removed so that index i stays valid;
                // the nulls are compacted after both filters.
                list[i] = null;
                continue;
            }
        }

        //筛选蓝图，比对材料
        Item[] materials = material.technologies;
        // Materials are compared as multisets. The counts of non-null ids must be equal, and each
        // blueprint id must use up one distinct held id, so duplicates count.
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i] != null)
            {
                Item thisItem = list[i];
                List<int> thisMaterials = new List<int>();
                //把蓝图需要的材料放到序列
                foreach (Item item in thisItem.materials)
                {
                    if (item != null)
                    {
                        thisMaterials.Add(item.id);
                    }
                }
                //和放入材料数量相同
                List<int> holdMaterials = new List<int>();
                //把材料放到序列
                foreach (Item item in materials)
                {
                    if (item != null)
                    {
                        holdMaterials.Add(item.id);
                    }
                }

                //前期判定，要求蓝图材料数量和材料数量相同
                if (thisMaterials.Count != holdMaterials.Count)
                {
                    print("数量不同判定失败");
                    list[i] = null;
                    continue;
                }

                //做混淆操作
                for (int j = 0; j < thisMaterials.Count; j++)
                {
                    // Each blueprint id crosses out the first equal held id still present. For
                    // blueprint ids {4, 4} against held ids {4, 7}, the second 4 finds nothing,
                    // which leaves held as {-1, 7}.
                    for (int k = 0; k < holdMaterials.Count; k++)
                    {
                        if (holdMaterials[k] == thisMaterials[j])
                        {
                            holdMaterials[k] = -1;
                            break;
                        }
                    }
                    // Every blueprint entry becomes -1, so the comparison below passes only if
                    // every held entry was also crossed out.
                    thisMaterials[j] = -1;
                }
                bool matches = true;
                //最终比对
                for (int j = 0; j < thisMaterials.Count; j++)
                {
                    // Both lists have the same length, so this checks that all held ids were
                    // matched. In the {4, 4} against {4, 7} case, -1 differs from 7 and the
                    // blueprint is rejected.
                    if (thisMaterials[j] != holdMaterials[j])
                    {
                        matches = false;
                        break;
                    }
                }
                //不满足则换下一个蓝图
                if (matches == false)
                {
                    print("材料不同，判定失败");
                    list[i] = null;
                }
            }
        }
        print(list.Count);
        // Stepping i back after RemoveAt keeps the element that shifts into position i from being
        // skipped.
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i] == null)
            {
                list.RemoveAt(i);
                i--;
            }
        }
        print(list.Count);
        // When several blueprints match, the first survivor in load order is predicted. When none
        // match, estimateBlueprint is null; the design still runs but ends in failure.
        if (list.Count > 0)
        {
            print("预计蓝图为" + list[0].itemName);
            estimateBlueprint = list[0];
        }
        else
        {
            print("预计设计失败");
            estimateBlueprint = null;
        }
    }

    //开始制造
    public void StartMake()
    {
        Item[] thisTechnology = technology.technologies;
        Item[] thisMaterial = material.technologies;
        //先检查能不能制造
        //如果技术都没有就不能制造
        int none = 0;
        // Empty slots are counted and compared with 3 for technologies and 5 for materials, so the
        // prompt appears only when that many slots are null.
        for (int i = 0; i < thisTechnology.Length; i++)
        {
            if (thisTechnology[i] == null)
            {
                none++;
            }
        }
        //如果技术没有要提示
        if (none == 3)
        {
            Tips("没有选择技术!!!");
            return;
        }
        //如果材料没有要提示
        none = 0;
        for (int i = 0; i < thisMaterial.Length; i++)
        {
            if (thisMaterial[i] == null)
            {
                none++;
            }
        }
        if (none == 5)
        {
            Tips("没有选择材料!!!");
            return;
        }
        //如果已经制造过此蓝图，则直接提示蓝图已被研发
        CalculationBlueprint();
        Knapsack bag = GameManager._instance.GetPlayerKnapsack();
        // If the bag already holds at least one of the predicted blueprint, the run stops before
        // any UI changes.
        if (estimateBlueprint != null && bag.GetItemNum(estimateBlueprint.id) > 0)
        {
            Tips(estimateBlueprint.itemName + "已被研发！");
            return;
        }

        //确认可以制造，让技术和材料按钮全部变为不可交互
        for (int i = 0; i < technologyG.childCount; i++)
        {
            // Locking every slot button keeps the selections, and with them makeHours and the
            // prediction, fixed while the bar runs.
            technologyG.GetChild(i).GetComponent<Button>().interactable = false;
        }
        for (int i = 0; i < materialG.childCount; i++)
        {
            materialG.GetChild(i).GetComponent<Button>().interactable = false;
        }
        //开始制造按钮改变
        transform.Find("开始设计按钮").GetChild(0).GetComponent<Text>().text = "停止设计";
        transform.Find("智力").gameObject.SetActive(false);
        transform.Find("研发需时").gameObject.SetActive(false);
        transform.Find("进度条").gameObject.SetActive(true);
        //开始制造
        //设置滑动条进度
        slider.minValue = time.GetAllMinutes();
        slider.maxValue = slider.minValue + time.GetTimeToMinutes(0, (int)makeHours, 0);
        slider.value = slider.minValue;

        // makeAllMinutes keeps the span so that FixedUpdate can turn minutes left into hours done.
        makeAllMinutes = (int)slider.maxValue - (int)slider.minValue;

        sliderText.text = "设计中：0/" + makeHours + " (时)";

        startMake = 1;
    }

    //停止制造
    public void StopMake()
    {
        // Stopping discards progress: the bar is hidden, the slots are unlocked and the state
        // returns to 0, while the chosen technologies and materials stay in their slots.
        transform.Find("开始设计按钮").GetChild(0).GetComponent<Text>().text = "开始设计";
        transform.Find("智力").gameObject.SetActive(true);
        transform.Find("研发需时").gameObject.SetActive(true);
        transform.Find("进度条").gameObject.SetActive(false);

        for (int i = 0; i < technologyG.childCount; i++)
        {
            technologyG.GetChild(i).GetComponent<Button>().interactable = true;
        }
        for (int i = 0; i < materialG.childCount; i++)
        {
            materialG.GetChild(i).GetComponent<Button>().interactable = true;
        }
        startMake = 0;
    }

    //研发完成
    public void MakeOver()
    {
        Item[] thisMaterial = material.technologies;
        if (estimateBlueprint != null)
        {
            // A full bag returns before anything is cleared, so the state stays 2 and the player
            // can free space and press again.
            if (GameManager._instance.GetPlayerKnapsack().GetVacancy() == 0)
            {
                Tips("背包已满");
                return;
            }
            // The blueprint is handed to the received-item popup through its ItemReceive; this
            // method adds nothing to the bag.
            TipsItem(estimateBlueprint);
        }
        else
        {
            Tips("蓝图设计失败");
        }
        //清除材料
        for (int i = 0; i < thisMaterial.Length; i++)
        {
            // Materials are consumed on success and failure alike, while technologies stay in
            // place for the next design.
            thisMaterial[i] = null;
        }
        // The slot views are cleared before RefreshPanel, because RefreshPanel rebuilds the array
        // from the slots' ItemReceive items and then recalculates makeHours.
        material.ClearChildItem();
        material.RefreshPanel();
        //停止研发
        StopMake();
    }

    //退出关闭时清除
    public void Close()
    {
        // Items are returned only while idle. During a run, or after one completes, the slots are
        // left untouched.
        if (startMake == 0)
        {
            Item[] thisTechnology = technology.technologies;
            Item[] thisMaterial = material.technologies;
            Knapsack bag = GameManager._instance.GetPlayerKnapsack();
            //将材料返回
            for (int i = 0; i < thisMaterial.Length; i++)
            {
                if (thisMaterial[i] != null)
                {
                    // Returning stops at the first item the bag cannot take, which leaves that
                    // item and any later ones in their slots. The material loop shows no message,
                    // but the technology loop does.
                    if (!bag.ItemIsCanAdd(thisMaterial[i]))
                    {
                        break;
                    }
                    bag.AddItem(thisMaterial[i], 1);
                    thisMaterial[i] = null;
                    material.ClearAlongChildItem(i);
                }
            }
            //将技术返回
            for (int i = 0; i < thisTechnology.Length; i++)
            {
                if (thisTechnology[i] != null)
                {
                    if (!bag.ItemIsCanAdd(thisTechnology[i]))
                    {
                        Tips("背包空间不足，回收失败");
                        break;
                    }
                    bag.AddItem(thisTechnology[i], 1);
                    thisTechnology[i] = null;
                    technology.ClearAlongChildItem(i);
                }
            }
        }
    }

    /// <summary>
    /// 提示
    /// </summary>
    private void Tips(string text)
    {
        // The prompt is looked up by name under the Canvas on every call and is shown by
        // activating it.
        Transform tips = GameObject.Find("Canvas").transform.Find("UI提示");
        tips.Find("BG/提示").GetComponent<Text>().text = text;
        tips.gameObject.SetActive(true);
    }

    /// <summary>
    /// 物品提示
    /// </summary>
    private void TipsItem(Item item)
    {
        Transform tips = GameObject.Find("Canvas").transform.Find("UI提示获得物品");
        Component c = tips.Find("BG");
        c.GetComponent<ItemReceive>().item = item;
        c.transform.Find("提示").GetComponent<Text>().text = "研发出了" + item.itemName;
        tips.gameObject.SetActive(true);
    }
}
