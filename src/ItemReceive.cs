using UnityEngine;

/// <summary>
/// Holds an item and an index. On the item picker's buttons, pressing one makes its item the
/// picker's choice.
/// </summary>
public class ItemReceive : MonoBehaviour
{
    public Item item;
    public int index;

    public void Select()
    {
        GetComponentInParent<UISelectItem>().selectItem = item;
    }
}
