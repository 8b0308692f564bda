/*
 * Shows three random feature cards and applies the chosen one to the player, repeating for as many
 * picks as times holds. Opening the panel pauses the game and hides the controls. RefershIndex
 * records the picked card and enables the confirm button. OK adds the card to the player's
 * features and applies its effect by id. It then either closes the panel and resumes time, or
 * re-runs OnEnable for the next pick.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIFeatureSelect : MonoBehaviour
{
    //选择的特性下标
    public int index;
    //特性牌
    public Item[] features;
    public GameObject handle;
    //特性选择次数
    public int times;

    private void OnEnable()
    {
        // -1 means no card is picked yet. Confirm stays disabled until RefershIndex sets a real
        // index, which OK relies on.
        index = -1;
        //按钮交互性
        transform.Find("BG/确定").GetComponent<Button>().interactable = false;
        //Text
        transform.Find("BG/Text").GetComponent<Text>().text = "选择一张特性牌";
        //时间暂停
        Time.timeScale = 0;
        handle.SetActive(false);
        //初始三个选择为空
        for (int i = 0; i < 3; i++)
        {
            transform.Find("选择").GetChild(i).GetChild(0).gameObject.SetActive(false);
        }
        //用序列不要重复
        List<int> picked = new List<int>();
        int number = 0;
        for (int i = 0; i < 3; i++)
        {
            // Rerolling until an unused index comes up needs at least three entries in features;
            // with fewer, this loop cannot finish.
            while (true)
            {
                number = Random.Range(0, features.Length);
                if (!picked.Contains(number))
                {
                    break;
                }
            }
            picked.Add(number);
            // Each card gets a new Item instance that SetItem fills from the feature, so the
            // player receives a separate object from the entry in features.
            transform.Find("选择").GetChild(i).GetComponent<ItemReceive>().item = ScriptableObject.CreateInstance<Item>();
            transform.Find("选择").GetChild(i).GetComponent<ItemReceive>().item.SetItem(features[number]);
            Item item = transform.Find("选择").GetChild(i).GetComponent<ItemReceive>().item;
            //物品图片
            transform.Find("选择").GetChild(i).GetComponent<Image>().sprite = item.image;
            //item名称
            transform.Find("选择").GetChild(i).GetChild(1).GetComponent<Text>().text = item.itemName;

        }
    }

    /// <summary>
    /// 刷新特性选择下标
    /// </summary>
    public void RefershIndex(int i)
    {
        index = i;
        //按钮交互性
        transform.Find("BG/确定").GetComponent<Button>().interactable = true;
        for (int j = 0; j < 3; j++)
        {
            transform.Find("选择").GetChild(j).GetChild(0).gameObject.SetActive(false);
        }
        transform.Find("选择").GetChild(i).GetChild(0).gameObject.SetActive(true);
        transform.Find("BG/Text").GetComponent<Text>().text = transform.Find("选择").GetChild(i).GetComponent<ItemReceive>().item.information;
    }

    /// <summary>
    /// 特性选择确定
    /// </summary>
    public void OK()
    {
        GameObject player = GameManager._instance.GetPlayer();
        Item item = transform.Find("选择").GetChild(index).GetComponent<ItemReceive>().item;
        player.GetComponent<Player>().features.AddItem(item, 1);
        // Effects are keyed by item id. An id outside 130 to 136 still adds the card but changes
        // no stat.
        switch (item.id)
        {
            case 130://复活术
                player.GetComponent<Move>().canResurrectionTimes++;
                break;
            case 131://幸运草
                player.GetComponent<Move>().lucky += 100;
                break;
            case 132://移民手册
                player.GetComponent<Move>().weightBearing += 250;
                player.GetComponent<Move>().weightBearingInherent += 250;
                break;
            case 133://自动门卡
                player.GetComponent<Attribute>().CP += 25;
                break;
            case 134://治愈水
                player.GetComponent<Attribute>().MP += 20;
                // MP rises by 20 but is capped at 70, so from 60 it becomes 70, not 80.
                if (player.GetComponent<Attribute>().MP > 70)
                {
                    player.GetComponent<Attribute>().MP = 70;
                }
                break;
            case 135://吸血
                player.GetComponent<Move>().lifeSteal += 5;
                break;
            case 136://胶囊眼部
                player.GetComponent<Move>().expAddition += 25;
                break;
        }
        times--;
        // UIManager.OpenFeatureSelect raises times once for each queued pick. Calling OnEnable
        // directly rolls a fresh set without toggling the panel, so the game stays paused.
        if (times == 0)
        {
            gameObject.SetActive(false);
            handle.SetActive(true);
            Time.timeScale = 1;
        }
        else
        {
            OnEnable();
        }
    }
}
