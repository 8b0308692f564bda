/*
 * Displays the player's feature cards in eight slots, along with the description of one selected
 * slot, which starts at slot 0 on enable.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIFeaturesCard : MonoBehaviour
{
    //图片为简单
    public Sprite dSprite;
    //图片为高,按下图片
    public Sprite aSprite;

    private void OnEnable()
    {
        RefreshExplain(0);
    }

    /// <summary>
    ///更新说明文字
    /// </summary>
    public void RefreshExplain(int index)
    {
        // The description comes from the player's features at that index, and an empty slot shows
        // 空.
        Item item = GameManager._instance.GetPlayer().GetComponent<Player>().features.items[index];
        if (item != null)
        {
            transform.Find("说明").GetComponent<Text>().text = item.information;
        }
        else
        {
            transform.Find("说明").GetComponent<Text>().text = "空";
        }
        RefreshImage(index);
    }

    /// <summary>
    ///更新图片
    /// </summary>
    private void RefreshImage(int index)
    {
        // All eight slots are redrawn every time. The selected slot gets aSprite and the rest get
        // dSprite, and each slot's icon and name appear only when it holds an item, so
        // features.items needs at least eight entries.
        for (int i = 0; i < 8; i++)
        {
            if (i == index)
            {
                transform.Find("特性牌").GetChild(i).GetComponent<Image>().sprite = aSprite;
            }
            else
            {
                transform.Find("特性牌").GetChild(i).GetComponent<Image>().sprite = dSprite;
            }
            Item item = GameManager._instance.GetPlayer().GetComponent<Player>().features.items[i];
            if (item != null)
            {
                transform.Find("特性牌").GetChild(i).GetChild(0).gameObject.SetActive(true);
                transform.Find("特性牌").GetChild(i).GetChild(1).gameObject.SetActive(true);
                transform.Find("特性牌").GetChild(i).GetChild(0).GetComponent<Image>().sprite = item.image;
                transform.Find("特性牌").GetChild(i).GetChild(1).GetComponent<Text>().text = item.itemName;
            }
            else
            {
                transform.Find("特性牌").GetChild(i).GetChild(1).gameObject.SetActive(false);
                transform.Find("特性牌").GetChild(i).GetChild(0).gameObject.SetActive(false);
            }
        }
    }
}
