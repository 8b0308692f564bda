/*
 * UseZXJJ uses the item normally through UseItem, then gives the player its own exp amount on top.
 */
using UnityEngine;

public class UseZXJJ : UseItem
{
    public int exp;
    public override void UseOne()
    {
        // The item's own effects, including its exp, come first; this class's exp is added after
        // them.
        base.UseOne();
        player.GetComponent<Player>().AddExp(exp);
    }
}
