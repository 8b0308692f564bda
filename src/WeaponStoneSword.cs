/*
 * Sets the collision child's TurnStone.ok on each charged swing step and clears it when the swing
 * ends.
 */
using UnityEngine;

public class WeaponStoneSword : Weapon
{
    public override void AccumulationEvent()
    {
        base.AccumulationEvent();
        transform.Find("Collision").GetComponent<TurnStone>().ok = true;
    }

    public override void AttackOverEvent()
    {
        base.AttackOverEvent();
        transform.Find("Collision").GetComponent<TurnStone>().ok = false;
    }
}
