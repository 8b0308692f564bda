/*
 * Builds the bag grid. RefreshItem runs on enable and when other panels call it: it updates the
 * level title and weight text, asks the bag for the items under the current tag, rebuilds the
 * cells and fills each one. Each filled cell gets its quality frame, stack count, armour bar and
 * the references its click handler needs. The bag reference is picked up lazily from the player,
 * and disabling the grid sets the time scale back to 1.
 */
using UnityEngine;
using UnityEngine.UI;

//背包物品
public class KnapsackItem : MonoBehaviour
{
    public KnapsackTag knapsackTag;
    Knapsack playerBag;

    public GameObject itemBG;
    public GameObject items;
    public Text level;
    public Text levelName;
    public Text weightBearing;
    //物品面板
    public GameObject itemPanel;
    //选择物品数量面板
    public GameObject equipPanel;
    //物品格子
    public GameObject cell;

    private void OnEnable()
    {
        RefreshItem();
    }

    private void Update()
    {
        GetBag();
    }

    /// <summary>
    /// Fills playerBag only once; Update keeps calling this until a player exists.
    /// </summary>
    void GetBag()
    {
        if (playerBag == null && GameManager._instance.GetPlayer() != null)
        {
            GameObject player = GameManager._instance.GetPlayer();
            playerBag = player.GetComponent<Player>().bag;
        }
    }

    //刷新背包格子数量
    public void RefreshCell(int num)
    {
        //首先删除背包格子上的所有格子
        int count = transform.childCount;
        // GetChild(0) is removed count times because DestroyImmediate detaches each cell at once,
        // which moves the next cell to index 0 and makes childCount correct for the new cells.
        for (int i = 0; i < count; i++)
        {
            DestroyImmediate(transform.GetChild(0).gameObject);
        }

        //刷新格子数量
        int cellCount = 25;
        // At least 25 cells are always built; a larger item count gets one cell per item.
        if (num > 25)
        {
            cellCount = num;
        }
        for (int i = 0; i < cellCount; i++)
        {
            GameObject cell1 = Instantiate(cell, transform);
            cell1.GetComponent<RectTransform>().localScale = new Vector2(1, 1);
        }
        //刷新背包格子大小
        if (num > 25)
        {
            // Beyond five rows of five, the height grows by 103 per row, and a partial row counts
            // as a full one. With 27 items: 540 + (5 - 5) * 103 + 103 = 643. The rect is then
            // moved down by half its height.
            int y = 540 + ((num / 5) - 5) * 103;
            if (num % 5 != 0)
            {
                y += 103;
            }
            GetComponent<RectTransform>().sizeDelta = new Vector2(580, y);
        }
        else
        {
            GetComponent<RectTransform>().sizeDelta = new Vector2(580, 540);
        }
        //重新设置坐标
        GetComponent<RectTransform>().anchoredPosition = new Vector2(0, GetComponent<RectTransform>().sizeDelta.y / 2 * -1);
    }

    //刷新背包物品
    public void RefreshItem()
    {
        GetBag();

        // The player is found by name here and must exist. The title depends only on whether
        // nowLevel is above 0.
        GameObject player = GameObject.Find("Player");
        if (player.GetComponent<Player>().nowLevel <= 0)
        {
            levelName.text = "普通人";
        }
        else
        {
            levelName.text = "进化者";
        }

        playerBag.ClearNull();

        //刷新当前负重信息。
        player.GetComponent<Move>().RefreshWeight();
        // RefreshWeight runs first so the carried weight shown is current.
        weightBearing.text = "负重：" + player.GetComponent<Move>().allItemsWeight() + " / " + player.GetComponent<Move>().weightBearing;
        KnapsackItemTag knapsackItemTag = knapsackTag.nowTag;
        Item[] itemTag = playerBag.GetItemsForTag(knapsackItemTag);
        //刷新背包格子数量
        RefreshCell(itemTag.Length);
        for (int i = 0; i < transform.childCount; i++)
        {
            // The filtered array may still hold nulls; those cells are drawn empty, like the spare
            // cells past the array's end.
            if (itemTag.Length > i && itemTag[i] != null)
            {
                Item item = itemTag[i];
                GetComponent<ItemLevelSprite>().ChangeSprite(transform.GetChild(i).gameObject, item.quality);
                transform.GetChild(i).GetChild(0).gameObject.SetActive(true);
                // A stack count shows only for non-equipment with more than one unit. Child 0 of
                // the icon is the count text and child 1 is the armour bar.
                if (!item.IsEquip() && item.hold > 1)
                {
                    GameObject holdN = transform.GetChild(i).GetChild(0).GetChild(0).gameObject;
                    holdN.SetActive(true);
                    holdN.GetComponent<Text>().text = item.hold.ToString();
                }
                else
                {
                    transform.GetChild(i).GetChild(0).GetChild(0).gameObject.SetActive(false);
                }

                if (item.itemTape == ItemTape.护甲)
                {
                    GameObject sldier = transform.GetChild(i).GetChild(0).GetChild(1).gameObject;
                    sldier.SetActive(true);
                    sldier.GetComponent<Slider>().maxValue = item.Msp;
                    sldier.GetComponent<Slider>().value = item.GetSP();
                }
                else
                {
                    transform.GetChild(i).GetChild(0).GetChild(1).gameObject.SetActive(false);
                }

                transform.GetChild(i).GetChild(0).GetComponent<Image>().sprite = item.image;
                // Each filled cell's OnKnapsackItem gets the item and both panel references; empty
                // cells get a null item.
                transform.GetChild(i).GetChild(0).GetComponent<OnKnapsackItem>().item = item;
                transform.GetChild(i).GetChild(0).GetComponent<OnKnapsackItem>().itemPanel = itemPanel;
                transform.GetChild(i).GetChild(0).GetComponent<OnKnapsackItem>().equipPanel = equipPanel;
            }
            else
            {
                GetComponent<ItemLevelSprite>().BackSprite(transform.GetChild(i).gameObject);
                transform.GetChild(i).GetChild(0).GetComponent<OnKnapsackItem>().item = null;
                transform.GetChild(i).GetChild(0).gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// A time scale of 0 stops scaled time; OnDisable sets it back to 1.
    /// </summary>
    public void SetGameSpeed()
    {
        Time.timeScale = 0;
    }

    /// <summary>
    /// Closing the bag lets the game run again.
    /// </summary>
    private void OnDisable()
    {
        Time.timeScale = 1;
    }
}
