/*
 * A panda boss built on EnemyAi. While it has no target, it randomly starts or stops an eating
 * animation about once per second, and any hit knocks it out of eating. In attack and hate
 * handling it swaps movement rates and random movement depending on whether attackStage is 3. It
 * drops hate beyond 10 units from hTarget and fires its projectiles from the "中心点" child of the
 * attack object.
 */
using UnityEngine;

public class BOSSPanda : EnemyAi
{
    /// <summary>
    /// Percent chances rolled at each one-second check: eat starts eating when idle, noEAT stops it
    /// while eating. With 20, about one idle check in five starts eating.
    /// </summary>
    int eat = 20;
    int noEAT = 5;
    /// <summary>
    /// Time gathered in NoHateDef since the last eat check, reset to zero after each check.
    /// </summary>
    float NoHateTime;

    bool loseTarget;

    public override void OnEnable()
    {
        base.OnEnable();
    }

    //每次受到攻击就执行
    public override void UnderAttackDef()
    {
        base.UnderAttackDef();
        //玩家一攻击，就跳出动画
        if (Anima.GetBool("IsEat"))
        {
            // Restoring both movement flags along with clearing IsEat matches what NoHateDef does
            // when eating ends by chance.
            randomMove = true;
            nearPlayer = true;
            Anima.SetBool("IsEat", false);
        }
    }

    public override void UpdateDef()
    {
        //根据玩家位置转向
        base.UpdateDef();

    }

    //无仇恨状态执行
    public override void NoHateDef()
    {
        // The timer adds fixedDeltaTime on each call, so checks are one second apart when this
        // runs once per physics step.
        if (NoHateTime >= 1f)
        {
            if (!Anima.GetBool("IsEat") && Random.Range(0, 100) < eat)
            {
                // Eating also clears IsRun and both movement flags, so the panda stands still
                // while eating.
                Anima.SetBool("IsEat", true);
                Anima.SetBool("IsRun", false);
                randomMove = false;
                nearPlayer = false;
            }
            else if (Anima.GetBool("IsEat") && Random.Range(0, 100) < noEAT)
            {
                // While eating, each check has a 5% chance to resume moving.
                randomMove = true;
                nearPlayer = true;
                Anima.SetBool("IsEat", false);
            }
            // The reset happens whether or not a roll succeeded. With eat at 20, an idle panda
            // starts eating after about five seconds on average.
            NoHateTime = 0;
        }
        else
        {
            NoHateTime += Time.fixedDeltaTime;
        }
    }

    public override bool LoseHate()
    {
        // Strictly more than 10 units, as measured by ObjectDistance, loses hate. Exactly 10 keeps
        // it.
        if (ObjectDistance(hTarget) > 10)
        {
            return true;
        }
        return false;
    }

    public override void AttackDef()
    {
        // Stage 3 moves slowly and randomly (mRate 1, sRate 4) and skips the base attack. Other
        // stages use mRate 2 and sRate 16 and run base AttackDef. RefreshHD is always called after
        // the new rates are set.
        if (attackStage == 3)
        {
            mRate = 1f;
            sRate = 4;
            randomMove = true;
            RefreshHD();
        }
        else
        {
            mRate = 2f;
            sRate = 16;
            randomMove = false;
            RefreshHD();
            base.AttackDef();
        }
    }

    public override bool AttackStage3()
    {
        if (loseTarget)
        {
            return true;
        }
        // Stage 2 moves on once attackd is non-null.
        if (attackStage == 2 && attackd != null)
        {
            return true;
        }
        return false;
    }

    public override void HateDef()
    {
        if (attackStage == 3)
        {
            // In stage 3, RefreshHD runs before the base hate logic as well.
            RefreshHD();
        }
        base.HateDef();
    }

    public override void SetAttackObject(GameObject g)
    {
        // Find returns null if the given object has no child named 中心点.
        SetBullet(g, g.transform.Find("中心点"));
    }
}
