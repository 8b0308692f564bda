/*
 * Without a target this ostrich may stop to eat. After each attack it runs from its target for
 * awayPlayerTime, then a coroutine plays the Skill animation and resumes the chase once the
 * cooldown ends. SetFire fires Skills[0] from its third child.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyFireOstrich : EnemyBothSides
{
    private int eatChance=10;
    public float awayPlayerTime = 1f;
    private float NoHateTime;
    private float awayTimer;
    private int skillStage = 0;

   

    public override void NoHateDef()
    {
        if (NoHateTime >= 1)
        {
            // About once per second without a target there is a 10 in 100 chance to eat, which
            // stops wandering and detection. ReturnRun resumes wandering only, and UnderAttackDef
            // turns detection back on.
            if (Anima.GetBool("IsEat")==false&&Random.Range(0, 100)<eatChance)
            {
                Anima.SetBool("IsEat", true);
                Anima.SetBool("IsRun", false);
                randomMove = false;
                nearPlayer = false;
            }

            NoHateTime = 0;
        }
        else
        {
            NoHateTime += Time.fixedDeltaTime;
        }
      
    }

    public void ReturnRun()
    {
        randomMove = true;
        Anima.SetBool("IsEat", false);
    }

    public override void UnderAttackDef()
    {
        base.UnderAttackDef();
        if (Anima.GetBool("IsEat")==true)
        {
            Anima.SetBool("IsEat", false);
        }
        nearPlayer = true;
    }

    /// <summary>
    /// Each cooldown starts a retreat skill once. awayTimer measures how long the enemy has been
    /// running away.
    /// </summary>
    public override void InCDDef()
    {
        base.InCDDef();
        if (useSkill==false)
        {
            useSkill = true;
            awayTimer = 0;
        }
      
    }

    /// <summary>
    /// Flees while awayTimer is below awayPlayerTime, then starts FireSkill once and clears
    /// useSkill. nearPlayer and randomMove stay off meanwhile, so HateDef and RandomMovement do not
    /// steer it.
    /// </summary>
    public override void UseSkills()
    {
        base.UseSkills();
        // Without a target the skill stays pending.
        if (hTarget==null)
        {
            return;
        }
        nearPlayer = false;
        randomMove = false;
        Vector2 awayDirection = (transform.position -hTarget.transform.position).normalized;
        if (awayTimer < awayPlayerTime)
        {
            Anima.SetBool("IsRun", true);
            rBody.AddForce(awayDirection * Speed);
            awayTimer+= Time.fixedDeltaTime;
        }
        else
        {
            Anima.SetBool("IsRun", false);
            StartCoroutine(FireSkill());
        
            useSkill = false;
        }
    }

    IEnumerator FireSkill()
    {
        yield return new WaitForSeconds(0.3f);
        Anima.SetBool("Skill", true);
        // Polls each frame until attackStage is back to 0 at the end of the cooldown. A dead enemy
        // only gets the die animation; otherwise attackOk is cleared and the chase resumes after 1
        // s.
        while (true)
        {
            if (attackStage == 0)
            {
                if (dead)
                {
                    CloseAllAnima();
                    Anima.SetBool("IsDie", true);
                    break;
                }

                attackOk = false;
                yield return new WaitForSeconds(1f);
                Anima.SetBool("IsRun",true);
                nearPlayer = true;
                break;
            }
            else
            {
                yield return null;
            }
        }
    }

    public void SetFire()
    {
        // SetBullet creates a new copy and does nothing without a target; the third child must
        // exist.
        SetBullet(Skills[0],transform.GetChild(2));
    }

    public void CloseSkillAnima()
    {
        Anima.SetBool("Skill", false);
    }


  
}
