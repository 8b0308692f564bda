/*
 * Opens the detail panel for one backpack slot: Press shows the backdrop, then the equip or item
 * panel, hands it the item and refreshes it. Update looks up the backdrop each frame until found.
 */
using UnityEngine;
using UnityEngine.UI;

public class OnKnapsackItem : MonoBehaviour
{
    [HideInInspector]
    public Knapsack playerBag;
    public Item item;
    public GameObject equipPanel;
    public GameObject itemPanel;
    GameObject itemPbg;

    private void Update()
    {
        if (itemPbg == null)
        {
            itemPbg = GameObject.Find("Knapsack").transform.Find("BG").Find("使用物品黑幕").gameObject;
        }
    }

    public void Press()
    {
        // An empty slot does nothing when pressed.
        if (item == null)
        {
            return;
        }
        itemPbg.SetActive(true);
        if (item.IsEquip())
        {
            equipPanel.SetActive(true);
            equipPanel.GetComponent<KnapsackEquipPanel>().item=item;            
            equipPanel.GetComponent<KnapsackEquipPanel>().RefreshPanel();
        }
        else
        {
            itemPanel.SetActive(true);
            itemPanel.GetComponent<KnapsackEquipPanel>().item = item;
            itemPanel.GetComponent<KnapsackEquipPanel>().RefreshPanel();
        }
    }
}
