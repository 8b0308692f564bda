/*
 * Turns to defence during each attack cooldown: InCDDef holds still and raises Attribute.DP by
 * defenseBonus, and CDOKDef removes the bonus and resumes moving.
 */
using UnityEngine;

public class EnemyDiamond : EnemyBothSides//钻头人
{

    public int defenseBonus=20;//防御增幅
    private Attribute attribute;

    /// <summary>
    /// Hits taken while IsDefense is on do not set a target, and unlike the base no sign is shown
    /// on first aggro.
    /// </summary>
    public override void UnderAttackDef()
    {
        if (Anima.GetBool("IsDefense")==false)
        {
            hTarget = attacker;
            nearPlayer = true;
            attacker = null;
        }
    }

    public override void Start()
    {
        base.Start();
        attribute = GetComponent<Attribute>();
    }

    public override void InCDDef()
    {
        base.InCDDef();
        nearPlayer = false;
        randomMove = false;
        CloseAllAnima();
        Anima.SetBool("IsDefense", true);
        // Added here and removed in CDOKDef; the two run in turn as the attack stage goes from 2
        // to 3 to 0.
        attribute.DP += defenseBonus;
    }
    public override void CDOKDef()
    {
        base.CDOKDef();
        nearPlayer = true;
        randomMove = true;
        Anima.SetBool("IsDefense",false);
        attribute.DP -= defenseBonus;
    }

}
