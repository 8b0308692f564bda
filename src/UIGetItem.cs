/*
 * Shows the icon of the item held by the sibling ItemReceive, which is read once when enabled, and
 * adds one of that item to the player's bag on each press.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIGetItem : MonoBehaviour
{
    private Item item;
    private void OnEnable()
    {
        item = GetComponent<ItemReceive>().item;
        Refresh();
    }

    public void Refresh()
    {
        if (item != null)
        {
            transform.Find("图标").GetComponent<Image>().sprite = item.image;
        }
    }

    public void Press()
    {
        GameManager._instance.GetPlayerKnapsack().AddItem(item, 1);
    }
}
