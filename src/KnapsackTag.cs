/*
 * KnapsackTag runs the row of category tabs over the bag panel. Press stores the chosen index,
 * highlights that tab, turns the index into a KnapsackItemTag held in nowTag and asks KnapsackItem
 * to redraw. RefreshActive colours the selected tab's label yellow at a larger scale and the rest
 * white.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
public class KnapsackTag : MonoBehaviour
{
    public KnapsackItem knapsack;

    /// <summary>
    /// Starts at 0, so the first tab is highlighted until another is pressed.
    /// </summary>
    private int index;

    public KnapsackItemTag nowTag;

    /// <summary>
    /// Re-applies the highlight each time the panel is shown.
    /// </summary>
    private void OnEnable()
    {
        RefreshActive();
    }

    public void Press(int i)
    {
        index = i;
        RefreshActive();//选中谁谁被显示

        // An i with no matching enum member gives a null name, and Enum.Parse then throws.
        string tagName = Enum.GetName(typeof(KnapsackItemTag), i);
        nowTag =(KnapsackItemTag) Enum.Parse(typeof(KnapsackItemTag), tagName);

        knapsack.RefreshItem();
    }

    /// <summary>
    /// 刷新显示
    /// </summary>
    public void RefreshActive()
    {
        // Each tab's label is its first child and must have Text and RectTransform components.
        for (int i = 0; i < transform.childCount; i++)
        {
            if (i == index)
            {
                transform.GetChild(i).GetChild(0).GetComponent<Text>().color = Color.yellow;
                transform.GetChild(i).GetChild(0).GetComponent<RectTransform>().localScale =
                    new Vector2(0.17f, 0.17f);
            }
            else
            {
                transform.GetChild(i).GetChild(0).GetComponent<Text>().color = Color.white;
                transform.GetChild(i).GetChild(0).GetComponent<RectTransform>().localScale =
                    new Vector2(0.15f, 0.15f);
            }
        }
    }
}
