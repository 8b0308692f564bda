/*
 * Public methods here destroy the object, flag the end of its animation, set the weapon attack
 * stage, turn on hit detection, start an expanding circular blast and spawn an effect object.
 * While hurt is set, each enemy Attribute that stays in this object's trigger is damaged once per
 * instance. Damage is Aggressivity times hurtRatio, and the crit kind comes from realy or a CP
 * percent roll.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AnimaEvent : MonoBehaviour
{
    public AudioClip audioClip;//播放的音频
    public bool animaOver;
    public bool boom;
    public bool hurt;//是否有伤害判定 攻击动画钟
    public GameObject attacker;
    public float boomSpeed=10;//爆炸速度
    public float hurtRatio = 1;//伤害倍率
    public bool realy;//范围性攻击是否可暴击
    public int Aggressivity;
    public int CP;
    public GameObject createG;
    /// <summary>
    /// Attributes this instance has already damaged. OnTriggerStay2D fires every physics step, so
    /// without this list an enemy inside the trigger would be hit on each step.
    /// </summary>
    List<Attribute> hurtList = new List<Attribute>();
    private void Start()
    {
        if (audioClip)
            AudioManager._instance.PlaySE(audioClip);
    }
    //动画播放销毁-用于一闪而过的动画
    public void AnimaDestroy()
    {
        Destroy(this.gameObject);
    }
    //动画播放结束-用于动画结束而不销毁
    public void AnimaOver()
    {
        animaOver = true;
    }
    //武器攻击段位设置（用于武器调用）
    public void SetWeaponAttackAtage(int a)
    {
        GetComponent<Weapon>().AangleAtage = a;
    }
    //打开伤害判定（用于有特殊判定的武器）
    public void OpenHurt()
    {
        hurt = true;
    }
    //打开爆炸效果
    public void OpenBoom()
    {
        if (GetComponent<CircleCollider2D>() != null)
        {
            GetComponent<CircleCollider2D>().enabled = true;
        }
        StartCoroutine(Boom());
    }
    //爆炸效果
    IEnumerator Boom()
    {
        //持续放大圆形判定，逐渐接近原始判定的5倍
        float startRadius= GetComponent<CircleCollider2D>().radius;
        while (true)
        {
            // Lerp toward five times the starting radius, so the radius approaches that value
            // without ever reaching it. For example, with a start of 1, boomSpeed 10 and a 0.02 s
            // frame, the first step gives 1 + 0.2*(5-1) = 1.8. The loop has no exit and keeps
            // running while the object and coroutine live.
            GetComponent<CircleCollider2D>().radius = Mathf.Lerp(GetComponent<CircleCollider2D>().radius,startRadius*5, Time.deltaTime * boomSpeed);
            yield return null;
        }
    }


    //判定敌人
    private void OnTriggerStay2D(Collider2D collision)
    {
        //如果不是可伤害状态则退出
        if (!hurt)
        {
                return;
        }
        
        //没有属性组件则退出
        Attribute a = collision.GetComponent<Attribute>();
        if (a == null)
        {
            return;
        }
        // Only targets whose Tape converts to the enemy type string are damaged. Any other
        // Attribute is ignored and is not added to hurtList.
        if (a.Tape.ToString() == "敌人")
        {
            if (hurtList.Contains(a))
            {
                return;
            }
            else
            {
                hurtList.Add(a);
                Hurt(a);
            }
        }
    }


    //伤害判定
    private void Hurt(Attribute a)
    {
        //攻击者是否赋值
        if (attacker == null)
        {
            attacker = GameManager._instance.GetPlayer();
        }
        // Convert.ToInt32 rounds to nearest and sends .5 to the even neighbour. For example,
        // Aggressivity 15 with hurtRatio 1.5 gives 22.5, which becomes 22.
        int damage = System.Convert.ToInt32(Aggressivity * hurtRatio);
        //必定暴击
        if (realy)
        {
            a.Hurt(damage, 3, attacker);
        }
        else
        {
            // Random.Range with ints excludes 100, so ran is 0 to 99 and CP acts as a percent.
            // With CP 30, 30 of the 100 values pass the type 2 hit to Attribute.Hurt.
            int ran = Random.Range(0, 100);
            if (ran < CP)
            {
                a.Hurt(damage, 2, attacker);
            }
            else
            {
                a.Hurt(damage, 1, attacker);
            }
        }
    }
    public void CraeteGameObject()
    {
        GameObject effect= Instantiate(createG);
        effect.transform.position = transform.position;
        effect.transform.eulerAngles = transform.eulerAngles;
        // The spawn copies this object's position and rotation and becomes a sibling, so
        // destroying this object does not destroy it.
        effect.transform.SetParent(transform.parent);
    }
}
