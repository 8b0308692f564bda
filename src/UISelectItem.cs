/*
 * A selection panel that lists items from the player's bag and moves the chosen one into a
 * receiver slot. When enabled, it filters the bag into items, either by the tape list or taking
 * everything, and records each item's bag position in item.index. It then rebuilds one button per
 * item, plus an empty button. OK swaps the item in the receiver with the selected one and takes
 * the matching amount out of the bag. Callers set tips, receiver, tape, allTape and aSet before
 * enabling, because disabling resets both flags.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UISelectItem : MonoBehaviour
{
    public GameObject receiver;
    public bool allTape = false;
    public bool aSet = false;
    public List<ItemTape> tape = new List<ItemTape>();
    public List<Item> items = new List<Item>();
    public GameObject itemButton;
    public Item selectItem;
    public UIBuleprintTechnology RC;
    public Knapsack pk;
    public string tips;
    public GameObject handle;
    public System.Action disableCallBack;
    private void OnEnable()
    {
        transform.Find("BG/提示").GetComponent<Text>().text = tips;
        
        // The bag is fetched from the player only when pk has not been assigned. ClearNull runs in
        // that case, and again when all items are shown.
        if (pk == null)
        {
            GameObject g = GameManager._instance.GetPlayer();
             pk = g.GetComponent<Player>().bag;
            pk.ClearNull();
        }

        if (allTape == false)
        {
            items.Clear();
            for (int i = 0; i < pk.items.Count; i++)
            {
                Item item = pk.items[i];

                if (item == null)
                {
                    continue;
                }

                // Every non-null item gets its bag position, even one that is filtered out. OK
                // later uses selectItem.index for RemoveItem.
                item.index = i;

                foreach (ItemTape t in tape)
                {

                    if (t == item.itemTape)
                    {

                        items.Add(item);
                        // The break adds an item only once, even when the tape list holds the same
                        // tape twice.
                        break;
                    }
                }
            }

        }
        else
        {
      
            items.Clear();
            pk.ClearNull();
            for (int i = 0; i < pk.items.Count; i++)
            {
                Item item = pk.items[i];

                if (item == null)
                {
                    continue;
                }
                item.index = i;
                items.Add(item);


            }
          

        }
        RefreshItems();
    }

    public void RefreshItems()
    {
        Transform pc = transform.Find("BG/物品Panel/物品列表");

        // Each pass destroys child 0, because DestroyImmediate removes the child at once and moves
        // the next one down to index 0. The first button added has no item.
        int count = pc.childCount;
        for (int i = 0; i < count; i++)
        {
            DestroyImmediate(pc.GetChild(0).gameObject);
        }
        AddItemButton();

        for (int i = 0; i < items.Count; i++)
        {
       
            AddItemButton(items[i]);
        }
    }

    public void AddItemButton(Item item = null)
    {
        Transform pc = transform.Find("BG/物品Panel/物品列表");
        GameObject buttonInstan = Instantiate(itemButton);
        buttonInstan.transform.SetParent(pc);

        //动态获取面板滑动范围
        if (pc.childCount > 4)
        {
            // Up to four buttons the list is 140 high. Each extra button adds 27, so six buttons
            // give 140 + 2 × 27 = 194. The list is moved down by half its height.
            float size = 140 + (pc.childCount - 4) * 27;
            pc.GetComponent<RectTransform>().sizeDelta = new Vector2(130, size);
        }
        else
        {
            pc.GetComponent<RectTransform>().sizeDelta = new Vector2(130, 140);
        }
        pc.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, pc.GetComponent<RectTransform>().sizeDelta.y / 2 * -1);
        // Scale is set back to 1 after parenting.
        buttonInstan.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);

        buttonInstan.GetComponent<ItemReceive>().item = item;

        if (item != null)
        {
            // The prefab's children must be in order: name text, icon image, description text, and
            // count text. The count is filled in only when hold is above 1.
            buttonInstan.transform.GetChild(0).GetComponent<Text>().text = item.itemName;

            if (item.hold > 1)
            {
                buttonInstan.transform.GetChild(3).GetComponent<Text>().text = item.hold.ToString();
            }

            buttonInstan.transform.GetChild(1).GetComponent<Image>().sprite = item.image;
            buttonInstan.transform.GetChild(1).GetComponent<Image>().color = Color.white;

            buttonInstan.transform.GetChild(2).GetComponent<Text>().text = item.information;


        }


    }

    public void OK()
    {

      

        if (selectItem != null)
        {

            // Any item already in the receiver goes back to the bag before it is replaced. The
            // receiver gets a new Item copied from the selection, and its hold is cut to 1 unless
            // aSet is set.
            if (receiver.GetComponent<ItemReceive>().item != null)
            {
                pk.AddItem(receiver.GetComponent<ItemReceive>().item, 1, -1);
            }

            Item i = ScriptableObject.CreateInstance<Item>();
            i.SetItem(selectItem);
            receiver.GetComponent<ItemReceive>().item = i;

            if (aSet == false)
            {
                receiver.GetComponent<ItemReceive>().item.hold = 1;

            }


        }

        // With nothing selected, OK empties the receiver back into the bag. With a selection, it
        // removes the whole stack when aSet is set, and otherwise one unit, at the recorded bag
        // index.
        if (selectItem == null && receiver.GetComponent<ItemReceive>().item != null)
        {
            pk.AddItem(receiver.GetComponent<ItemReceive>().item, 1, -1);
            receiver.GetComponent<ItemReceive>().item = null;

        }
        else if (selectItem != null)
        {
            if (aSet == true)
            {
                pk.RemoveItem(selectItem.index, selectItem.hold);
            }
            else
            {
                pk.RemoveItem(selectItem.index, 1);
            }
        }
        selectItem = null;
       
        
        // Deactivating here runs OnDisable, which resets the flags and invokes disableCallBack
        // before RC refreshes.
        gameObject.SetActive(false);

        if (RC != null)//用來刷新建造技術面板
        {
            RC.RefreshPanel();
        }
    }

    private void OnDisable()
    { allTape = false;
        aSet = false;
        if (disableCallBack != null)
        {
            disableCallBack();
        }
    }
}
