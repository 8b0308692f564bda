using UnityEngine;

/// <summary>
/// Holds an item and an index, with no behaviour of its own.
/// </summary>
public class ItemReceive : MonoBehaviour
{
    public Item item;
    public int index;
}
