/*
 * A queen bee boss that, whenever its cooldown phase raises useSkill, starts one of two timed
 * skills: a remote projectile attack or a summon of helper bees. Each skill has its own timer, and
 * a value of exactly zero means ready. A skill coroutine waits, stops movement, sets its animator
 * bool, then counts the timer down from the cooldown back to zero. CloseSkillAnima and
 * CloseCallAnima clear those bools and restore movement. SetRemoteBullet and CreateBee spawn from
 * Skills[0] and Skills[1].
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class BOSSQueenBee : EnemyBothSides
{
    public float remoteCD;//远程攻击时间CD
    public float timer;//远程攻击计时器
    public float callCD;//召唤持续时间
    public float callTimer;//召唤计时器

    public override void InCDDef()
    {
        base.InCDDef();
        // useSkill is raised on every cooldown pass, not only the first.
        if (!useSkill)
        {
            useSkill = true;
        }
    }

    public override void UseSkills()
    {
        // HP over MHP with float division. For example, 30 of 100 gives 0.3, which shortens the
        // cooldowns.
        float healthProportion = (GetComponent<Attribute>().HP / (float)GetComponent<Attribute>().MHP);//血量比例
        if (healthProportion <= 0.3f)
        {
            // Nothing here restores the longer cooldowns, so once HP falls to 30% or below they
            // stay at 6 and 10.
            remoteCD = 6;
            callCD = 10;
        }
        // The remote attack has priority. The returns make sure each call starts at most one
        // skill.
        if (timer == 0)
        {
            StartCoroutine(RemoteAttack());
            useSkill = false;
            return;
        }
        if (callTimer == 0)
        {
            StartCoroutine(CallHelp());
            useSkill = false;
            return;
        }
    }

    IEnumerator RemoteAttack()
    {
        // Two seconds pass before the boss stops and clears its animations. The skill animation is
        // set 0.3 seconds after that.
        yield return new WaitForSeconds(2);
        nearPlayer = false;
        randomMove = false;
        CloseAllAnima();
        yield return new WaitForSeconds(0.3f);
        Anima.SetBool("RemoteAttack", true);
        // The timer counts down by frame time and is clamped to exactly 0, so the equality check
        // in UseSkills sees it as ready again.
        timer = remoteCD;
        while (true)
        {
            timer -= Time.deltaTime;
            if (timer <= 0)
            {
                timer = 0;
                break;
            }
            yield return null;
        }
    }

    IEnumerator CallHelp()
    {
        yield return new WaitForSeconds(2);
        nearPlayer = false;
        randomMove = false;
        CloseAllAnima();
        yield return new WaitForSeconds(0.3f);
        Anima.SetBool("IsCall", true);
        // Same countdown as the remote attack, using callTimer and callCD.
        callTimer = callCD;
        while (true)
        {
            callTimer -= Time.deltaTime;
            if (callTimer <= 0)
            {
                callTimer = 0;
                break;
            }
            yield return null;
        }
    }

    public void CloseSkillAnima()
    {
        // Ends the remote state and lets the boss chase and wander again.
        Anima.SetBool("RemoteAttack", false);
        nearPlayer = true;
        randomMove = true;
    }

    /// <summary>
    /// Ends the summon state and restores both movement flags.
    /// </summary>
    public void CloseCallAnima()
    {
        Anima.SetBool("IsCall", false);
        nearPlayer = true;
        randomMove = true;
    }

    //远程生成子弹
    public void SetRemoteBullet()
    {
        SetBullet(Skills[0], transform.Find("子弹位置"), true);
    }

    //召唤蜜蜂
    public IEnumerator CreateBee()
    {
        // One bee is spawned for each child of 蜜蜂位置, 0.2 seconds apart. Each copies the boss's
        // rotation and is held under 召唤的蜜蜂.
        Transform t = transform.Find("蜜蜂位置");
        for (int i = 0; i < t.childCount; i++)
        {
            Vector3 pos = t.GetChild(i).position;
            GameObject g = Instantiate(Skills[1]);
            g.transform.position = pos;
            g.transform.eulerAngles = transform.eulerAngles;
            g.transform.SetParent(transform.Find("召唤的蜜蜂"));
            yield return new WaitForSeconds(0.2f);
        }
        yield return new WaitForSeconds(0.5f);
        // After a 0.5 second pause, every held bee is set to chase the hTarget of this object's
        // EnemyAi and shows its sign.
        int count = transform.Find("召唤的蜜蜂").childCount;
        for (int i = 0; i < count; i++)
        {
            EnemyAi bee = transform.Find("召唤的蜜蜂").GetChild(i).GetComponent<EnemyAi>();
            bee.randomMove = false;
            bee.nearPlayer = true;
            bee.hTarget = GetComponent<EnemyAi>().hTarget;
            bee.OpenSign();
        }
        for (int i = 0; i < count; i++)
        {
            // GetChild(0) is used because moving a child out shifts the rest down. Moving it count
            // times empties the holder and places the bees beside the boss under its parent.
            transform.Find("召唤的蜜蜂").GetChild(0).SetParent(transform.parent);
        }
    }
}
