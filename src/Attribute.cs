/*
 * Tracks a character's combat stats (health, shield, mental points) and applies hits to them. Hurt
 * marks the unit as in combat and checks invincibility and the MP dodge roll. It then works out
 * damage by hit type and armor, and either drains the shield item on the Player component or
 * lowers HP, possibly healing the player through life steal. Both paths call AfterInjury for the
 * number and flash, and BackMaterial later restores materials and records death. For the player,
 * FixedUpdate regenerates AP each second and rebuilds stats from inherent values whenever the
 * Player component's addition array changes.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class Attribute : MonoBehaviour
{
    public enum ObjectTape//实体类型
    {
        玩家,
        敌人,
        NPC,
    }

    /// <summary>
    /// One past the last HurtTape value, so tape 4 selects a fixed 99999 hit that skips armor and
    /// the shield check.
    /// </summary>
    const int knockUp = 4;//击飞

    public ObjectTape Tape;//对象类型
    //人物属性
    public int MHP;//最大生命值
    public int HP;//当前生命值
    public int SP;//护盾
    public int MAP;//メンタル最大值
    public int AP;//当前メンタル

    /// <summary>
    /// Example: MAP 150 with APR 1 adds 1.5 AP per one-second tick, with the fraction carried in
    /// fap.
    /// </summary>
    public int APR;//メンタル回复一秒几百分之几的最大メンタル

    public int DP;//护甲
    public int WS;//武力
    public int MPV;//魔力
    public int IQ;//智力
    public int CP;//暴击
    public int MP;//闪避
    public int MS;//移动速度 根据武器重量增值
    public bool dead = false;//是否死亡
    public bool invincible = false;//是否无敌
    public float invincibleTime;//无敌时间
    //伤害显示
    GameObject displayHurtPerfab;//显示伤害数字的预制件
    Material defaultMaterial;//默认材质
    Material twinkleMaterial;//攻击闪烁材质
    int hurtValue;//扣血量
    int spHurtValue;//护盾扣血量

    //血条
    public GameObject mapBloodTiao;//地图上的血条预制体
    //加成
    [Header("固有属性")] public int[] inherent = new int[6];
    /// <summary>
    /// A private copy of the Player component's array; FixedUpdate compares the two to detect
    /// changes. Indexes 0-5 are percentages applied to inherent, and index 6 is added flat to
    /// weight bearing.
    /// </summary>
    [Header("属性加成")] public int[] addition = new int[7];//0:体力,1:魔力,2:武力,3:护甲,4:智力,5:魔防,6:武重

    public bool displayHurt = true;//显示伤害
    public bool Twinkle = true;//攻击闪烁

    UIUseSkill skillUI;//技能显示UI

    /// <summary>
    /// Recovery interval in seconds used by FixedUpdate.
    /// </summary>
    float time = 1;
    GameObject displayText;//显示信息预制体
    float timer;//恢复计时器
    float fap;//存储那零点几的MAP
    public bool attacked;//是否受到攻击过
    public float attackedTime = 5;//多久之内脱离战斗
    float attackedTimer;//脱离战斗计时器

    [Header("是否被标记")]
    public bool aim = true;
    /// <summary>
    /// When false, hits on this object grant no life steal.
    /// </summary>
    [HideInInspector]public bool canLifeStael = true;
    private void Awake()
    {
        displayHurtPerfab = Resources.Load("Perfabs/DispalyHurt") as GameObject;
        displayText = Resources.Load("Perfabs/显示信息") as GameObject;
        defaultMaterial = Resources.Load("Perfabs/默认材质") as Material;
        twinkleMaterial = Resources.Load("Perfabs/Twinkle") as Material;
        // AP starts full from the inspector MAP; later MAP changes from RefreshAddition do not
        // refill it.
        AP = MAP;
    }
    void Start()
    {
        //地图血条
        if (transform.GetComponentInChildren<MapBloodTiao>() != null)
        {
            mapBloodTiao = transform.GetComponentInChildren<MapBloodTiao>().gameObject;
            // The bar receives MHP and HP as they stand before the hell-mode scaling below, and is
            // next refreshed by a Hurt call that reaches HP.
            mapBloodTiao.GetComponent<MapBloodTiao>().MHP = MHP;
            mapBloodTiao.GetComponent<MapBloodTiao>().HP = HP;
        }
        if (Tape == ObjectTape.玩家)
        {
            // Adding 0 changes nothing but clamps AP and refreshes the skill UI, so skill
            // availability matches the starting AP.
            FluctuateAP(0);
        }
        if (Tape == ObjectTape.敌人)
        {
            // Enemies with aim false are not scaled. Example: MHP 200 becomes 1000, and HP is
            // refilled to match.
            if (PlayerPrefs.GetInt("地狱模式", 0) == 1 && aim)//地狱模式
            {
                GetComponent<SpriteRenderer>().color = Color.red;
                MHP *= 5;
                HP = MHP;
            }
        }
    }
    // Update is called once per frame
    void Update()
    {
        //脱离战斗计时
        if (attacked)
        {
            // Each Hurt call resets this timer, so attacked stays true until attackedTime seconds
            // pass without a hit.
            attackedTimer += Time.deltaTime;
            if (attackedTimer >= attackedTime)
            {
                attacked = false;
                attackedTimer = 0;
            }
        }

        //无敌时间
        if (invincible && invincibleTime > 0)
        {
            invincibleTime -= Time.deltaTime;
            if (invincibleTime <= 0)
            {
                invincibleTime = 0;
                invincible = false;
            }
        }
    }
    private void FixedUpdate()
    {
        if (Tape == ObjectTape.玩家)
        {
            //回复メンタル
            timer += Time.fixedDeltaTime;
            if (timer >= time)
            {
                // Reset to 0 rather than reduced by time, so the overshoot past one second is
                // dropped.
                timer = 0;
                APRecovery();
            }
            //检查加成
            bool checkAdditionOk = true;
            for (int i = 0; i < 7; i++)
            {
                // Any differing entry triggers RefreshAddition, which clones the array again so
                // the next tick matches. Needs a Player component and at least 7 entries in both
                // arrays.
                if (addition[i] != GetComponent<Player>().addition[i])
                {
                    checkAdditionOk = false;
                    break;
                }
            }
            if (!checkAdditionOk)
            {
                RefreshAddition();
            }
        }
    }
    void APRecovery()
    {
        // Example: MAP 150, APR 1 gives fap 1.5, so 1 AP is added and 0.5 kept; the next tick
        // reaches 2.0 and adds 2.
        fap += MAP * APR / 100f;
        if ((int)fap >= 1)
        {
            FluctuateAP((int)fap);
            fap -= (int)fap;
        }
    }
    //刷新状态加成
    public void RefreshAddition()
    {
        addition = GetComponent<Player>().addition.Clone() as int[];
        int oldMHP = MHP;
        // Each stat is base plus base times percent over 100, truncated. Example: inherent 200
        // with addition 15 gives 200 + 30 = 230.
        MHP = inherent[0] + (int)((float)inherent[0] / 100 * addition[0]);
        // HP shifts by the same amount as MHP, so raising max health also heals; a drop can lower
        // HP, and nothing here clamps it.
        HP += (MHP - oldMHP);
        MAP = inherent[1] + (int)((float)inherent[1] / 100 * addition[1]);
        WS = inherent[2] + (int)((float)inherent[2] / 100 * addition[2]);
        DP = inherent[3] + (int)((float)inherent[3] / 100 * addition[3]);
        IQ = inherent[4] + (int)((float)inherent[4] / 100 * addition[4]);
        MPV = inherent[5] + (int)((float)inherent[5] / 100 * addition[5]);
        //移动速度
        Move move = GameManager._instance.GetPlayer().GetComponent<Move>();
        move.weightBearing = move.weightBearingInherent + addition[6];
    }
    public void RefreshSP()
    {
        // Equipment slot 3 holds the shield item.
        SP = GetComponent<Player>().equips.items[3].GetSP();//护盾
    }
    public void LifeStael(int value)
    {
        // Nothing happens at full health or for a zero amount.
        if (HP== MHP)
        {
            return;
        }
        if (value == 0)
        {
            return;
        }
        StartCoroutine(ChangeHP(value));
    }
    /// <summary>
    /// Steps HP by one point per loop, clamped to 0..MHP, and waits a frame whenever the countdown
    /// runs out. Does nothing once dead; up makes the text rise higher and last longer.
    /// </summary>
    public IEnumerator ChangeHP(int value, bool up = false)
    {
        if (!dead)
        {
            DisplayText(Color.green, "+" + value.ToString(),up);
            int n;
            if (value > 0)
            {
                n = 1;
            }
            else
            {
                n = -1;
            }
            // Example: value 100 gives 0.01 s. At a 0.016 s frame the first step takes the
            // countdown to -0.006 and the second yields, so about two points land per frame.
            float changeHpTime = Mathf.Abs(value) / 10000f;
            float changeHpTimer = changeHpTime;
            for (int i = 0; i < Mathf.Abs(value); i++)
            {
                HP += n;
                if (HP > MHP)
                {
                    HP = MHP;
                }
                if (HP < 0)
                {
                    HP = 0;
                }
                if (changeHpTimer <= 0)
                {
                    changeHpTimer = changeHpTime;

                    yield return null;
                }
                else
                {
                    changeHpTimer -= Time.deltaTime;
                }
            }

        }
    }
    public void DisplayText(Color c, string t,bool up = false)
    {
        // The prefab's first child carries DisplayTextOnWrold, which receives the color and text;
        // up sets speed 2, time 2 and a 2.5-unit rise.
        GameObject d = Instantiate(displayText, transform.position, Quaternion.identity);
        d.transform.GetChild(0).transform.position = transform.position;
        if (up)
        {
            d.transform.GetChild(0).GetComponent<DisplayTextOnWrold>().speed = 2;
            d.transform.GetChild(0).GetComponent<DisplayTextOnWrold>().time = 2;
            d.transform.GetChild(0).GetComponent<DisplayTextOnWrold>().upDis = Vector3.up * 2.5f;
        }

            d.transform.GetChild(0).GetComponent<DisplayTextOnWrold>().color = c;
        d.transform.GetChild(0).GetComponent<DisplayTextOnWrold>().text = t;
    }
    void Attacked()
    {
        attacked = true;
        attackedTimer = 0;
    }
    //受击
    public void Hurt(int value = 0, int tape = 1,GameObject attaker = null)
    {
        // Called before the invincibility check, so even blocked hits keep the unit in combat.
        Attacked();
        if (invincible)
        {
            return;
        }
        if (Tape == ObjectTape.敌人)
        {
            if (attaker != null)
            {
                if (GetComponent<EnemyAi>() != null)
                {
                    // Enemies remember the last attacker on their EnemyAi.
                    GetComponent<EnemyAi>().attacker = attaker;
                }
            }
        }
        // Random.Range with ints returns 0-99, so MP 25 dodges 25% of hits and MP 100 or more
        // dodges all of them. A dodge shows "闪避" and skips both damage and flash.
        if (UnityEngine.Random.Range(0, 100) < MP)
        {
            GameObject dh = Instantiate(displayHurtPerfab, transform.position, Quaternion.identity);
            dh.transform.SetParent(transform);
            dh.GetComponent<DispalyHurt>().textColor = AttackColor(tape);
            dh.GetComponent<DispalyHurt>().text = "闪避";
            return;
        }
        
        switch (tape)
        {
            case (int)HurtTape.真实:
                // Example: value 50 against DP 10 gives (50 - 10) * 2 = 80, and at least 1.
                hurtValue = (value - DP) * 2;
                spHurtValue = value * 2;
                if (hurtValue <= 0)
                {
                    hurtValue = 1;
                }
                break;
            case (int)HurtTape.致命:
                // Ignores armor.
                hurtValue = value;
                break;
            case knockUp:
                hurtValue = 99999;
                break;
            default:
                // Covers 普通 and 暴击. Example: value 30 against DP 40 gives -10, which the next
                // check raises to 0.
                hurtValue = value - DP;
                spHurtValue = value;
                break;
        }
        if (hurtValue < 0)
        {
            hurtValue = 0;
        }
        // The shield absorbs all but 致命 and knockUp hits. This branch reads the Player component,
        // leaves HP untouched and grants no life steal.
        if (SP > 0&&tape!=(int)HurtTape.致命&&tape!=knockUp)
        {
            AudioClip ac = GetComponent<Player>().equips.items[3].hit;
            AudioManager._instance.PlaySE(ac);
            // Lowers the item's own SP, then RefreshSP copies it back into SP.
            GetComponent<Player>().equips.items[3].SetSP(-hurtValue);
            RefreshSP();
            AfterInjury(hurtValue, tape);
        }
        else
        {
            if (attaker != null)
            {
                if (attaker.tag == "Player" && canLifeStael)
                {
                    int lifeSteal = attaker.GetComponent<Move>().lifeSteal;
                    if (lifeSteal > 0)
                    {
                        // Example: hurtValue 80 with lifeSteal 25 heals 20, capped at the target's
                        // HP before this hit. The heal goes to the player returned by GameManager.
                        int lifeStealValue = hurtValue * lifeSteal / 100;
                        if(lifeStealValue > HP)
                        {
                            lifeStealValue = HP;
                        }
                        GameManager._instance.GetPlayer().GetComponent<Attribute>().LifeStael(lifeStealValue);
                    }


                }
            }
            // HP may go negative here; it is clamped to 0 only after AfterInjury has run.
            HP -= hurtValue;
            if (mapBloodTiao != null)
            {
                int l;
                string n;
                // Player bars take level and name from the Player component; other bars keep their
                // own.
                if (mapBloodTiao.GetComponent<MapBloodTiao>().IsPlayer)
                {
                    l = GetComponent<Player>().nowLevel;
                    n = GetComponent<Player>().evoName;
                }
                else
                {
                    l = mapBloodTiao.GetComponent<MapBloodTiao>().level;
                    n = mapBloodTiao.GetComponent<MapBloodTiao>().name;
                }
                mapBloodTiao.GetComponent<MapBloodTiao>().RefreshBloodTiao(MHP, HP, l, n);
            }
            AfterInjury(hurtValue, tape);
        }

        if (HP < 0)
        {
            HP = 0;
        }
        if (SP < 0)
        {
            SP = 0;
        }
    }
    public void FluctuateAP(int value)
    {
        // Example: AP 90, MAP 100, +20 gives 100.
        AP += value;
        AP = Mathf.Clamp(AP, 0, MAP);
        if (skillUI == null)
        {
            // The lookup repeats on each call until a UIUseSkill exists, then the result is
            // cached.
            skillUI = FindObjectOfType<UIUseSkill>();
        }
        if (skillUI != null)
        {
            skillUI.RefreshSkillCanUse();
        }
    }
    /// <summary>
    /// Shows the damage number if enabled and tints sprites with the hit-type color for the flash.
    /// </summary>
    void AfterInjury(int h = 0, int tape = 1)
    {
        if (displayHurt)
        {
            GameObject dh = Instantiate(displayHurtPerfab, transform.position, Quaternion.identity);
            dh.transform.SetParent(transform);
            dh.GetComponent<DispalyHurt>().textColor = AttackColor(tape);
            dh.GetComponent<DispalyHurt>().text = h.ToString();
        }
        if (Twinkle)
        {
            SpriteRenderer sr = transform.GetComponent<SpriteRenderer>();
            if (sr != null)
            {
                sr.material = twinkleMaterial;
                sr.material.color = AttackColor(tape);
            }
            // The player is found by its GameObject name. Its sprites sit under "整体" as direct
            // children and as the first child of each entry under the first two children (head,
            // body).
            if (gameObject.name == "Player")
            {
                Transform figure = transform.Find("整体");
                foreach (Transform tf in figure)
                {
                    sr = tf.GetComponent<SpriteRenderer>();
                    sr.material = twinkleMaterial;
                    sr.material.color = AttackColor(tape);
                }
                //头部
                foreach (Transform tf in figure.GetChild(0))
                {
                    if (tf.childCount != 0)
                    {
                        sr = tf.GetChild(0).GetComponent<SpriteRenderer>();
                        sr.material = twinkleMaterial;
                        sr.material.color = AttackColor(tape);
                    }
                }
                //身体
                foreach (Transform tf in figure.GetChild(1))
                {
                    if (tf.childCount != 0)
                    {
                        sr = tf.GetChild(0).GetComponent<SpriteRenderer>();
                        sr.material = twinkleMaterial;
                        sr.material.color = AttackColor(tape);
                    }
                }
            }

            if (!invincible)
            {
                Invoke("BackMaterial", 0.05f);//恢复默认材质
            }
        }
        else if (HP <= 0)
        {
            // Without the flash there is no BackMaterial call, so the death is recorded here.
            dead = true;
        }
    }
    /// <summary>
    /// Also sets the dead flag. With Twinkle on, death is therefore only recorded when the flash
    /// ends, 0.05 s after a hit reduces HP to 0.
    /// </summary>
    public void BackMaterial()
    {
        if (transform.GetComponent<SpriteRenderer>() != null)
        {
            // Reverts the same sprites AfterInjury tinted.
            transform.GetComponent<SpriteRenderer>().material = defaultMaterial;
        }
        if (gameObject.name == "Player")
        {
            Transform figure = transform.Find("整体");
            foreach (Transform tf in figure)
            {
                SpriteRenderer sr = tf.GetComponent<SpriteRenderer>();
                sr.material = defaultMaterial;
            }
            //头部
            foreach (Transform tf in figure.GetChild(0))
            {
                if (tf.childCount != 0)
                {
                    SpriteRenderer sr = tf.GetChild(0).GetComponent<SpriteRenderer>();
                    sr.material = defaultMaterial;
                }

            }
            //身体
            foreach (Transform tf in figure.GetChild(1))
            {
                if (tf.childCount != 0)
                {
                    SpriteRenderer sr = tf.GetChild(0).GetComponent<SpriteRenderer>();
                    sr.material = defaultMaterial;
                }

            }
        }

        // Needs HP exactly 0; Hurt has already clamped negative HP to 0 before this runs 0.05 s
        // later.
        if (HP == 0)
        {
            dead = true;
        }
    }
    Color AttackColor(int tape = 1)
    {
        // 暴击 and the default both return white, so only 真实, 致命 and knockUp hits get distinct
        // colors.
        switch (tape)
        {
            case (int)HurtTape.暴击:
                return Color.white;
            case (int)HurtTape.真实:
                return Color.yellow;
            case (int)HurtTape.致命:
                return Color.magenta;
            case knockUp:
                return Color.red;
            default:
                return Color.white;
        }
    }

    /// <summary>
    /// Values run 0-3 and are compared as ints with tape; knockUp (4) extends the range.
    /// </summary>
    public enum HurtTape
    {
        普通,
        暴击,//无区别
        真实,//2倍伤害
        致命,//中招致命 无视的护盾的伤害
    }
}
