/*
 * Runs one skill cast in three phases. Start spawns the Range prefab as a child with alpha 0, and
 * FixedUpdate steps its alpha up at intervals of RangeTime/10. Once it passes full alpha, or at
 * once if RangeTime is 0, it spawns the Anima prefab, placed on automaticHit when set. When that
 * spawned effect is destroyed, it resolves damage against a Player-tagged target and destroys ring
 * and self. Subclasses hook AnimaSE every Update after the effect appears and AnimaOverSE once
 * before damage; SetAttackerWS and SetAttackerCP should run before that point.
 */
using UnityEngine;

public class Skill : MonoBehaviour
{
    //技能范围光圈预制体
    public GameObject Range;
    //光圈持续时间
    public float RangeTime;
    //技能本身预制体？
    public GameObject Anima;
    //技能伤害
    public int Hurt;
    //无视硬度？
    public bool Real;
    //暴击？
    public int CP;
    //施放者
    [HideInInspector]
    public GameObject attacker;
    public int DP;
    int tHurt;
    int tCP;
    SpriteRenderer sRange;



    //赋值施放者攻击力
    public void SetAttackerWS(int value)
    {
        tHurt = value;
    }
    //赋值施放者暴击率
    public void SetAttackerCP(int value)
    {
        tCP = value;
    }

    // Use this for initialization
    void Start()
    {
        if (Range == null)
        {
            Destroy(gameObject);
            return;
        }
        // Range now refers to the spawned ring, not the prefab, so later fading and destruction
        // act on the instance.
        Range = Instantiate(Range, transform.position, Quaternion.identity);
        Range.transform.parent = transform;
        sRange = Range.GetComponent<SpriteRenderer>();
        Color c = sRange.color;
        sRange.color = new Color(c.r, c.g, c.b, 0);

        if (RangeTime == 0)
        {
            RangeOver = true;
        }
    }

    float fTime;

    //range光圈显示是否结束
    bool RangeOver;

    //技能特效预制体是否已出现
    [HideInInspector]
    public bool AnimaOver;
    //自动命中的目标
    public GameObject automaticHit;
    bool animaSE;

    // Update is called once per frame
    void Update()
    {
        // animaSE is set in FixedUpdate once the effect spawns, so the subclass hook starts then
        // and runs every frame after.
        if (animaSE)
        {
            AnimaSE();
        }
    }

    public virtual void AnimaSE()
    {

    }

    public virtual void AnimaOverSE()
    {

    }

    private void FixedUpdate()
    {
        //当光圈范围不为空且范围光圈显示未结束
        if (Range != null && !RangeOver)
        {
            //t=总范围时间/10
            float t = RangeTime / 10;
            //c=光圈自身的颜色
            Color c = sRange.color;
            //fTime每一瞬间累加
            fTime += Time.fixedDeltaTime;
            //每过t（1/10的RangeTime）时间，光圈亮度会增强10%
            //RangeTime总范围时间，用于显示光圈由暗到亮的过程，持续时间长短与RangeTime成正比
            if (fTime >= t)
            {
                // With RangeTime 2, t is 0.2 s; from 0, ten steps give alpha about 1.02, so the
                // ring takes roughly 2 s to reach full brightness.
                sRange.color = new Color(c.r, c.g, c.b, c.a + 0.10196078f);
                fTime = 0;
            }
            //光圈亮度=255，光圈持续时间结束，光圈结束
            if (c.a >= 1)
            {
                sRange.color = new Color(c.r, c.g, c.b, 0);
                RangeOver = true;
            }
        }
        //光圈显示结束或没有光圈时间，出现技能特效预制体，AnimaOver表示特效预制体是否已出现
        if (RangeOver && !AnimaOver)
        {
            animaSE = true;
            //生成代表技能特效的预制体，并将预制体放置于光圈坐标点
            Anima = Instantiate(Anima, transform.position, Quaternion.identity);
            //将代表技能特效的预制体放入自身预制体子物体内(光圈和技能特效预制体子物体)
            Anima.transform.parent = transform;
            //技能特效预制体的旋转角度与自身一致
            Anima.transform.localEulerAngles = transform.localEulerAngles;
            //有自动命中目标时，特效放到目标身上
            if (automaticHit != null)
            {
                Anima.transform.position = automaticHit.transform.position;
                Anima.transform.parent = automaticHit.transform;
            }
            //AnimaOver=技能特效预制体出现
            AnimaOver = true;
        }
        //如果技能特效预制体已经出现
        if (AnimaOver)
        {
            //当技能预制体消失
            if (Anima == null)
            {
                AnimaOverSE();
                //初始化引用对象碰撞到的物体
                GameObject g = Range.GetComponent<SkillRange>().Target;
                if (automaticHit != null)
                {
                    g = automaticHit;
                }
                //如果受击物体存在
                if (g!=null)
                {
                    //当受击物体为玩家
                    if (g.tag=="Player")
                    {
                        int hurtType = 1;
                        //伤害类型初始值为1，暴击传2，Real传3
                        if (Real)
                        {
                            hurtType = 3;
                        }
                        //在0-100之间产生随机数，小于暴击率时，伤害类型变为2
                        if (Random.Range(0,100)<tCP)
                        {
                            hurtType = 2;
                        }
                        //在Attribute运行Hurt方法，第一个参数为引用脚本伤害值+使用技能玩家攻击值，第二个参数为伤害类型
                        g.GetComponent<Attribute>().Hurt(Hurt + tHurt, hurtType, null);
                        
                    }
                }
                
                Destroy(Range.gameObject);
                Destroy(gameObject);
            }
        }
    }
    private void OnDisable()
    {
        // Deactivating the skill object ends the cast without damage.
        Destroy(gameObject);
    }
}
