/*
 * HandBook holds three Item arrays (weapons, equipment and other items) filled in the inspector;
 * its Awake does nothing.
 */
using UnityEngine;

public class HandBook : MonoBehaviour
{
    public Item[] allWeapon;//武器
    public Item[] allEquip;//装备库
    public Item[] allItem;

    private void Awake()
    {
    }
}
