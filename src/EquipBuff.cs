/*
 * Adds an item's stat bonuses to the player while this component is enabled and subtracts them
 * when it is disabled. Both OnEnable and OnDisable rerun GetItemBuff. When no item is set,
 * GetItemBuff takes one from a Weapon or Equip on the same object and copies its nonzero stats.
 * The same fields are then applied to Attribute inherent slots 2, 3 and 4 and to Move, followed by
 * RefreshAddition.
 */
using UnityEngine;

public class EquipBuff : MonoBehaviour
{
    public Item item;
    public int ws;
    public int dp;
    public int speed;
    public int lucky;
    public int iq;
    GameObject player;

    private void GetItemBuff()
    {
        if(item==null)
        {
            if (GetComponent<Weapon>() != null)
            {
                item = GetComponent<Weapon>().item;
            }
            // When both a Weapon and an Equip exist, the Equip's item wins because it is read
            // second.
            if(GetComponent<Equip>()!=null)
            {
                item=GetComponent<Equip>().equipItem;
            }
        }
        if(item!=null)
        {
            // A zero item stat leaves the inspector value in place, so a preset bonus survives an
            // item that lacks that stat.
            if (item.ws!=0)
            {
                ws = item.ws;
            }
            if(item.dp!=0)
            {
                dp = item.dp;
            }
            if(item.speed!=0)
            {
                speed = item.speed;
            }
            if(item.lucky!=0)
            {
                lucky = item.lucky;
            }
            if(item.iq!=0)
            {
                iq = item.iq;
            }
        }
    }

    private void OnEnable()
    {
        GetItemBuff();
        player = GameManager._instance.GetPlayer();
        if (ws != 0)
        {
            player.GetComponent<Attribute>().inherent[2] += ws;
        }
        if (dp != 0)
        {
            player.GetComponent<Attribute>().inherent[3] += dp;
        }
        if (speed!=0)
        {
            player.GetComponent<Move>().Speed += speed;
        }
        if(lucky!=0)
        {
            player.GetComponent<Move>().lucky += lucky;
        }
        if(iq!=0)
        {
            player.GetComponent<Attribute>().inherent[4] += iq;
        }
        player.GetComponent<Attribute>().RefreshAddition();
    }
    private void OnDisable()
    {
        // The values are reread before subtracting, so the amounts taken off match those added as
        // long as the item's stats have not changed in between.
        GetItemBuff();
        player = GameManager._instance.GetPlayer();
        if (ws != 0)
        {
            player.GetComponent<Attribute>().inherent[2] -= ws;
        }
        if (dp != 0)
        {
            player.GetComponent<Attribute>().inherent[3] -= dp;
        }
        if (speed != 0)
        {
            player.GetComponent<Move>().Speed -= speed;
        }
        if (lucky != 0)
        {
            player.GetComponent<Move>().lucky -= lucky;
        }
        if (iq != 0)
        {
            player.GetComponent<Attribute>().inherent[4] -= iq;
        }
        player.GetComponent<Attribute>().RefreshAddition();
    }
}
