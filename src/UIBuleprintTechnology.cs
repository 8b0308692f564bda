/*
 * Keeps a row of item slots in step with an array. Each child's ItemReceive holds the chosen item,
 * and RefreshPanel copies those items into technologies, shows or hides each icon, and then has
 * the bench recalculate its design time. Press opens the shared picker filtered to technology
 * items, with the pressed slot as receiver and this panel as RC.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIBuleprintTechnology : MonoBehaviour
{
    public GameObject selectItemUI;
    public Item[] technologies = new Item[3];

    void OnEnable()
    {
        RefreshPanel();
    }

    /// <summary>
    /// 按下图标进行选择
    /// </summary>
    public virtual void Press(int index)
    {
        selectItemUI.GetComponent<UISelectItem>().tips = "选择技术";
        selectItemUI.GetComponent<UISelectItem>().receiver = transform.GetChild(index).gameObject;
        selectItemUI.GetComponent<UISelectItem>().tape.Clear();
        selectItemUI.GetComponent<UISelectItem>().tape.Add(ItemTape.技术);
        selectItemUI.GetComponent<UISelectItem>().RC = this;
        selectItemUI.SetActive(true);
    }

    /// <summary>
    ///清除技术选择画面
    /// </summary>
    public void ClearChildItem()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).GetComponent<ItemReceive>().item = null;
        }
    }

    /// <summary>
    ///清除技术选择画面
    /// </summary>
    public void ClearAlongChildItem(int i)
    {
        transform.GetChild(i).GetComponent<ItemReceive>().item = null;
    }

    /// <summary>
    /// 刷新面板
    /// </summary>
    public void RefreshPanel()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            Item item = transform.GetChild(i).GetComponent<ItemReceive>().item;
            if (item != null)
            {
                // Child i fills slot i, so the panel must not have more children than technologies
                // has entries.
                technologies[i] = item;
                transform.GetChild(i).GetChild(0).gameObject.SetActive(true);
                transform.GetChild(i).GetChild(0).GetComponent<Image>().sprite = item.image;
            }
            else
            {
                technologies[i] = null;
                transform.GetChild(i).GetChild(0).gameObject.SetActive(false);
            }
        }
        // The bench is expected two levels up, and this call also binds the bench's panel
        // references.
        transform.parent.parent.GetComponent<UIBuleprintMake>().RefreshMakeHours();
    }
}
