/*
 * Lets the player spend evolution points on seven attribute bonuses, with changes kept pending
 * until saved. CopyData snapshots the points, the bonus array, the bonus levels and the weight.
 * Addition and Reduce change the player's bonus array directly, while the point count and the
 * levels stay local. Save writes points and levels to the player and takes a new snapshot.
 * ResetEvolution, which runs on disable, restores the snapshot, so anything unsaved is undone when
 * the panel closes. A held button repeats through Update after a 0.2 second delay.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIEvolutionPoint : MonoBehaviour
{
    /// <summary>
    /// 玩家
    /// </summary>
    private GameObject player;
    /// <summary>
    /// 面板
    /// </summary>
    private Transform tf;
    /// <summary>
    /// 背包
    /// </summary>
    public GameObject knapsack;
    /// <summary>
    /// 临时玩家加成
    /// </summary>
    private int[] pA = new int[6];
    /// <summary>
    /// 临时玩家加成
    /// </summary>
    private int[] savedAddition = new int[7];
    /// <summary>
    /// 临时玩家加成等级
    /// </summary>
    private int[] pendingLevels = new int[7];
    /// <summary>
    /// 临时负重
    /// </summary>
    private float weight;
    /// <summary>
    /// 临时进化点数
    /// </summary>
    private int evo;
    public float time = 0.1f;
    /// <summary>
    /// 增加时的响应，否则减少
    /// </summary>
    private bool add = true;
    private bool down;
    private int addIndex;
    private float downTime;

    void OnEnable()
    {
        player = GameManager._instance.GetPlayer();
        CopyData();
        RefreshPanel();
    }

    void Update()
    {
        // Unscaled time keeps the repeat working while the game is paused. Once the 0.2 s delay
        // passes, a step runs on every frame the button stays held, because downTime is not reset.
        if (down && Time.unscaledTime - downTime >= 0.2f)
        {
            // Repeating stops when no points are left to spend, or when the level is back at the
            // saved one, so Reduce never takes a level below what was last saved.
            if (add && evo <= 0)
            {
                down = false;
                return;
            }
            Player p = player.GetComponent<Player>();
            if (!add && pendingLevels[addIndex] <= p.additionLevel[addIndex])
            {
                down = false;
                return;
            }
            if (add)
            {
                Addition(addIndex);
            }
            else
            {
                Reduce(addIndex);
            }
        }
    }

    private void CopyData()
    {
        evo = player.GetComponent<Player>().evolution;
        Player p = player.GetComponent<Player>();
        // Cloning keeps the snapshot apart from the player's arrays, which Addition and Reduce
        // change in place.
        savedAddition = (int[])p.addition.Clone();
        pendingLevels = (int[])p.additionLevel.Clone();
        weight = player.GetComponent<Move>().weightBearing;
    }

    /// <summary>
    /// 增加按钮时间
    /// </summary>
    public void OnMouseDown(int index)
    {
        // The first step runs at once, and the repeat flag is set only if that step was allowed.
        addIndex = index;
        if (add && evo <= 0)
        {
            return;
        }
        Player p = player.GetComponent<Player>();
        if (!add && pendingLevels[addIndex] <= p.additionLevel[addIndex])
        {
            return;
        }
        if (add)
        {
            Addition(addIndex);
        }
        else
        {
            Reduce(addIndex);
        }
        down = true;
        downTime = Time.unscaledTime;
    }

    public void OnMouseUp()
    {
        down = false;
    }

    /// <summary>
    /// 更改增加还是减少
    /// </summary>
    public void AddOrReduce(bool b)
    {
        add = b;
    }

    /// <summary>
    /// 刷新面板
    /// </summary>
    private void RefreshPanel()
    {
        transform.Find("进化点数").GetComponent<Text>().text = "可分配进化点数：" + evo;
        Attribute a = player.GetComponent<Attribute>();
        // MHP and the other values are read only after RefreshAddition has run on the current
        // bonus array.
        a.RefreshAddition();
        int[] addition = player.GetComponent<Player>().addition;
        float w = player.GetComponent<Move>().weightBearing;
        tf = transform.Find("Panel/属性");
        tf.GetChild(0).GetComponent<Text>().text = "生命值：" + a.MHP + " (+" + addition[0] + "%)";
        tf.GetChild(1).GetComponent<Text>().text = "异能值：" + a.MAP + " (+" + addition[1] + "%)";
        tf.GetChild(2).GetComponent<Text>().text = "腕  力：" + a.WS + " (+" + addition[2] + "%)";
        tf.GetChild(3).GetComponent<Text>().text = "硬  度：" + a.DP + " (+" + addition[3] + "%)";
        tf.GetChild(4).GetComponent<Text>().text = "智  力：" + a.IQ + " (+" + addition[4] + "%)";
        tf.GetChild(5).GetComponent<Text>().text = "精神力：" + a.MPV + " (+" + addition[5] + "%)";
        tf.GetChild(6).GetComponent<Text>().text = "负  重：" + w + " (+" + addition[6] + ")";

        for (int i = 0; i < 7; i++)
        {
            Transform t = tf.GetChild(i);
            // Rows without children have no buttons and are skipped. In the other rows, child 0
            // adds, child 1 reduces and child 2 shows the pending level.
            if (t.childCount != 0)
            {
                Transform tfc = t.GetChild(0);
                if (evo > 0)
                {
                    tfc.GetChild(0).GetComponent<Button>().interactable = true;
                }
                else
                {
                    tfc.GetChild(0).GetComponent<Button>().interactable = false;
                }
                Player p = player.GetComponent<Player>();
                if (pendingLevels[i] > p.additionLevel[i])
                {
                    tfc.GetChild(1).GetComponent<Button>().interactable = true;
                }
                else
                {
                    tfc.GetChild(1).GetComponent<Button>().interactable = false;
                }
                tfc.GetChild(2).GetComponent<Text>().text = pendingLevels[i].ToString();
            }
        }
    }

    /// <summary>
    /// 进化点增加
    /// </summary>
    public void Addition(int index)
    {
        evo--;
        // Each step moves the bonus by that attribute's talent. With talent 5 and a bonus of 10,
        // one Addition gives 15 and costs a point; Reduce then gives back 10 and the point.
        player.GetComponent<Player>().addition[index] += player.GetComponent<Player>().talent[index];
        pendingLevels[index]++;
        RefreshPanel();
    }

    /// <summary>
    /// 进化点减少
    /// </summary>
    public void Reduce(int index)
    {
        evo++;
        player.GetComponent<Player>().addition[index] -= player.GetComponent<Player>().talent[index];
        pendingLevels[index]--;
        RefreshPanel();
    }

    /// <summary>
    /// 还原进化点
    /// </summary>
    public void ResetEvolution()
    {
        evo = player.GetComponent<Player>().evolution;
        // Restoring from savedAddition undoes every Addition and Reduce made since the last Save
        // or enable.
        player.GetComponent<Player>().addition = (int[])savedAddition.Clone();
        Player p = player.GetComponent<Player>();
        pendingLevels = (int[])p.additionLevel.Clone();
        player.GetComponent<Move>().weightBearing = weight;
        RefreshPanel();
    }

    /// <summary>
    /// 保存更改
    /// </summary>
    public void Save()
    {
        player.GetComponent<Player>().evolution = evo;
        // Only points and levels are written here, because the bonus array already holds the
        // changes. CopyData then makes them the new restore point.
        player.GetComponent<Player>().additionLevel = (int[])pendingLevels.Clone();
        CopyData();
        RefreshPanel();
        UIManager._instance.Tips("保存成功");
    }

    private void OnDisable()
    {
        // Closing undoes anything unsaved and then refreshes the bag view.
        ResetEvolution();
        knapsack.GetComponent<KnapsackItem>().RefreshItem();
    }
}
