/*
 * The attack stage ends as soon as the missile exists, so the cooldown starts at once. While
 * cooling down in range the enemy wanders instead of waiting, and the missile is told the target
 * and turned to match the enemy's facing.
 */
using UnityEngine;

public class EnemyMissileVehicle : EnemyAi
{
   
  

    public override void AttackDef()
    {
        // In cooldown, draws come every second and roll 1..12, so 8 of 12 move. When ready, rolls
        // run 1..24, so only a third of draws would move, and the base attack starts.
        if (attackStage==3)
        {
            mRate = 1;
            sRate = 4;
            randomMove = true;
            RefreshHD();
        }
        else
        {
            mRate = 2;
            sRate = 16;
            randomMove = false;
            RefreshHD();
            base.AttackDef();
        }
       
    }

    /// <summary>
    /// Unlike the base, true as soon as the missile exists, so Attack goes from stage 1 to 3 in one
    /// call.
    /// </summary>
    public override bool AttackStage3()
    {
        return attackStage == 2 && attackd != null;
    }

    public override void HateDef()
    {

        if (attackStage == 3)
        {
            RefreshHD();
        }

        base.HateDef();

    }


    /// <summary>
    /// Unlike the base, the missile is not parented to AttackSpot.
    /// </summary>
    public override void SetAttackObject(GameObject g)
    {
        g.GetComponent<Bullet>().target = hTarget;
        if (transform.localEulerAngles.y == 0)
        {
            g.transform.localEulerAngles += new Vector3(0,180,0);
        }
    }
}
