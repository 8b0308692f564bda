/*
 * Drives a 2D enemy from Unity's frame and physics callbacks. FixedUpdate runs whichever
 * behaviours the flags randomMove, nearPlayer, attackOk and useSkill switch on, and subclasses
 * reshape them through the virtual *Def hooks. The enemy takes a target in two ways: it sees the
 * nearest Player-tagged object that it faces, or a hit is reported through attacker. It then
 * chases until within attackDis of AttackSpot, and Attack walks attackStage through 0 start, 1
 * wait, 2 spawned and 3 cooldown. When Attribute reports death, Update stops every behaviour, and
 * DieEvent rolls drops and destroys the object.
 */
using System.Collections.Generic;
using UnityEngine;

public class EnemyAi : MonoBehaviour
{
    /// <summary>
    /// The object that is moved, turned and animated. Awake falls back to this object when it is
    /// unset, and Start reads its Rigidbody2D, Animator and first child.
    /// </summary>
    [HideInInspector]
    public GameObject Target;
    //敌人移动速度
    public float Speed = 1f;
    /// <summary>
    /// Seconds between direction draws in RandomMovement; subclasses overwrite it at run time.
    /// </summary>
    public float mRate=1;
    /// <summary>
    /// Widens the RandomMovement roll to 1..8+sRate, where only 1 to 8 move: 8 gives a one-in-two
    /// chance of moving, 0 makes every draw move.
    /// </summary>
    public int sRate = 8;
    /// <summary>
    /// How long one random move keeps pushing before h and v are zeroed.
    /// </summary>
    public float moveTime=0.5f;
    /// <summary>
    /// Detection radius for NearestPlayer; LoseHate drops the target beyond twice this distance
    /// from AttackSpot.
    /// </summary>
    public float view=5;
    //随机移动
    public bool randomMove;
    /// <summary>
    /// When set, random moves never turn the enemy.
    /// </summary>
    public bool fixedOrientation;
    public bool nearPlayer;//靠近玩家
    /// <summary>
    /// Exclamation prefab loaded in Start and spawned by OpenSign.
    /// </summary>
    private GameObject hateanim;
    [HideInInspector]
    public GameObject attacker;//该物体攻击动画
    public GameObject attack;//攻击物
    public bool inheritWS = true;//继承武器属性
    public bool waitAttackCD;//等待攻击CD时不动
    public float attackCD=1;//攻击时间
    public float attackDis = 0.3f;//攻击距离
    /// <summary>
    /// Set by AttackDef when the target is in range; FixedUpdate calls Attack every step while it
    /// is true.
    /// </summary>
    [HideInInspector]
    public bool attackOk;
    /// <summary>
    /// 0 ready, 1 waiting for OpenTargetAnima, 2 attack object spawned, 3 cooldown.
    /// </summary>
    [HideInInspector]
    public int attackStage;
    /// <summary>
    /// Set by OpenTargetAnima and cleared when stage 2 ends; stage 1 spawns only once it is true.
    /// </summary>
    private bool attackAnima;
    /// <summary>
    /// The live attack instance; the default AttackStage3 waits for it to be destroyed.
    /// </summary>
    [HideInInspector]
    public GameObject attackd;//攻击物
    private Vector3 attackPosition;
    /// <summary>
    /// Subclass skill prefabs, for example Skills[0] in EnemyFireOstrich.SetFire.
    /// </summary>
    public GameObject[] Skills;
    /// <summary>
    /// While true, FixedUpdate calls UseSkills every physics step.
    /// </summary>
    [HideInInspector]
    public bool useSkill;
    public GameObject[] DropItem;//掉落物
    /// <summary>
    /// Chance for the DropItem entry at the same index, out of dpR; it must be at least as long as
    /// DropItem.
    /// </summary>
    public int[] DropProb;//掉落概率
    /// <summary>
    /// Roll range for drops; only 100 and 1000 add the player's luck, as lucky/10 and lucky
    /// respectively.
    /// </summary>
    public int dpR=100;

    [HideInInspector]
    public Rigidbody2D rBody;
    [HideInInspector]
    public Animator Anima;//动画状态机
    [HideInInspector]
    public GameObject AttackSpot;//点火点
    private float drawTimer;
    private float moveTimer;
    /// <summary>
    /// Counts down through the cooldown. It starts at attackCD and is reset to exactly attackCD,
    /// which Attack compares against.
    /// </summary>
    public float AttackTime;   //设置间断性攻击的时间
    /// <summary>
    /// Random-move direction parts, each within -1..1; both zero means standing still.
    /// </summary>
    private float h;
    private float v;
    /// <summary>
    /// Set once in Update when Attribute reports death; OnEnable uses it to run DieEvent.
    /// </summary>
    [HideInInspector]
    public bool dead;
    public AudioClip deadClip;
    /// <summary>
    /// Null means no target: FixedUpdate then calls NoHateDef, and Update clears it when the
    /// target's Move reports dead.
    /// </summary>
    [HideInInspector]
    public GameObject hTarget;//仇恨目标
    /// <summary>
    /// Inspector value of randomMove, restored when the target is lost.
    /// </summary>
    private bool randomMovedefault;
    private GameObject player;

    public virtual void OnEnable()
    {
        // An enemy re-enabled after death goes straight to drops and destruction.
        if (dead)
        {
            DieEvent();
        }
    }

    //初始化
    private void Awake()
    {
        // Without an assigned Target the enemy moves itself. AttackTime starts full so the first
        // cooldown counts down from attackCD.
        if (Target==null)
        {
            Target = gameObject;
        }

        randomMovedefault = randomMove;

        AttackTime = attackCD;
        player = GameObject.Find("Player");
    }

    public virtual void Start()
    {
        if (Target != null)
        {
            // AttackSpot is Target's first child, and distances and default spawn points are
            // measured from it, so that child must exist.
            rBody = Target.GetComponent<Rigidbody2D>();
            Anima = Target.GetComponent<Animator>();
            AttackSpot = Target.transform.GetChild(0).gameObject;
            hateanim =(GameObject)Resources.Load("Perfabs/感叹号");
        }
    }

    private void Update()
    {
        // Runs once per death: dead blocks re-entry and the Attribute component is destroyed.
        // Clearing the four flags stops wandering, chasing, attacking and skills in FixedUpdate.
        if (dead == false && GetComponent<Attribute>() != null && GetComponent<Attribute>().dead)
        {
            randomMove = false;
            nearPlayer = false;
            attackOk = false;
            useSkill = false;
            Destroy(gameObject.GetComponent<Attribute>());
            CloseAllAnima();
            // CloseAllAnima first, so IsDie is the only bool parameter left true.
            Anima.SetBool("IsDie", true);
            if (deadClip!=null)
            {
                AudioManager._instance.PlaySE(deadClip);
            }

            dead = true;
        }

        // Drop a target whose Move component reports it dead.
        if (hTarget!=null&&hTarget.GetComponent<Move>()!=null&& hTarget.GetComponent<Move>().dead)
        {
            hTarget = null;
        }

        // Per-frame hook for subclasses, run after the death check.
        UpdateDef();
    }

    public virtual void UpdateDef()
    { }

    /// <summary>
    /// Sets every bool parameter of the Animator to false; triggers, floats and ints keep their
    /// values.
    /// </summary>
    public void CloseAllAnima()
    {
        foreach (var i in Anima.parameters)
        {
            if (i.type == AnimatorControllerParameterType.Bool)
            {
                Anima.SetBool(i.name, false);
            }
        }
    }

    /// <summary>
    /// Collects the item ids the player holds in three places: weapons, equips and the skill
    /// knapsack. It then rolls each drop, skipping a justOne item the player already holds. After
    /// the loop the enemy is destroyed and the kill counter raised.
    /// </summary>
    public void DieEvent()
    {
        GameObject player = GameManager._instance.GetPlayer();
        List<int> weaponList = new List<int>();
        // Every child under the player's Weapon object must carry a Weapon with an item.
        for (int i = 0; i < player.transform.Find("Weapon").childCount; i++)
        {
            Transform wea = player.transform.Find("Weapon").GetChild(i);
            weaponList.Add(wea.GetComponent<Weapon>().item.id);
        }

        List<int> equipList = new List<int>();
        // GetComponentsInChildren without includeInactive skips inactive children, so a disabled
        // Equip is not counted.
        Equip[] equips = player.transform.GetComponentsInChildren<Equip>();
        for (int i = 0; i < equips.Length; i++)
        {
            equipList.Add(equips[i].equipItem.id);
        }

        List<int> skillList=new List<int>();
        Knapsack skillBag=UISkillManeger._instance.uiSkillKnapsack;
        // Empty skill slots are null and skipped.
        for (int i = 0; i < skillBag.items.Count; i++)
        {
            if (skillBag.items[i]!=null)
            {
                skillList.Add(skillBag.items[i].id);
            }
        }

        for (int i = 0; i < DropItem.Length; i++)
        {
            int prob = DropProb[i];
            int lucky = GameManager._instance.GetPlayer().GetComponent<Move>().lucky;

            // Luck is scaled to the roll range. With DropProb 20 and lucky 50, dpR 100 gives 25 in
            // 100 and dpR 1000 gives 70 in 1000.
            if (dpR==100)
            {
                prob += lucky / 10;
            }
            else if (dpR==1000)
            {
                prob += lucky;
            }

            // The int overload of Random.Range excludes dpR, so the roll is 0..dpR-1 and a prob of
            // dpR or more always drops.
            if (UnityEngine.Random.Range(0, dpR) < prob)
            {
                
                Item thisitem = DropItem[i].GetComponent<ItemOnWorld>().thisitem;

                // ItemTape.异能 items are checked against the player's skills bag instead of the
                // item bag. ItemTape.护甲 drops until the bag alone holds two. Any other justOne
                // item stops dropping once it is in the bag or among the collected weapon, equip
                // or skill ids.
                if (thisitem.justOne)
                {
                    Knapsack bag = GameManager._instance.GetPlayer().GetComponent<Player>().bag;
                    if (thisitem.itemTape==ItemTape.异能)
                    {
                        bag = GameManager._instance.GetPlayer().GetComponent<Player>().skills;
                    }

                    if (thisitem.itemTape==ItemTape.护甲)
                    {
                        if (bag.GetItemNum(thisitem.id)>=2)
                        {
                            continue;
                        }
                    }
                    else
                    if (bag.GetItemNum(thisitem.id)>=1||weaponList.Contains(thisitem.id)|| equipList.Contains(thisitem.id)|| skillList.Contains(thisitem.id))
                    {
                        continue;
                    }
                }


                    //生成随机掉落物品
                    GameObject drop = Instantiate(DropItem[i], transform.position, Quaternion.identity);
                // The drop goes under the current map when MapManagerr has one, otherwise it stays
                // at the scene root.
                GameObject nowmap = GameObject.Find("MapManager").GetComponent<MapManagerr>().nowMap;
                if (nowmap != null)
                {
                    drop.transform.SetParent(nowmap.transform);
                }

            }


        }

        // Destroy takes effect at the end of the frame, so AddKillNum still runs.
        Destroy(gameObject);
        AddKillNum();
    }

    public void AddKillNum()
    {
        // Persistent kill total under the PlayerPrefs key kill, starting from 0.
        PlayerPrefs.SetInt("kill", PlayerPrefs.GetInt("kill", 0) + 1);
    }

    /// <summary>
    /// Runs every physics step in this fixed order; the branches are independent, so several can
    /// run in one step.
    /// </summary>
    private void FixedUpdate()
    {
        if (randomMove)  //如果开启了随机移动
        {
            RandomMovement();    //运行随机移动方法
        }

        if (nearPlayer)//靠近玩家
        {
            NearPlayer();
        }

        if (attackOk)
        {
            Attack();
        }

        if (hTarget==null)
        {
            NoHateDef();

        }

        // A hit is handled at most once, because UnderAttackDef clears attacker.
        if (attacker!=null&&!dead)
        {
            UnderAttackDef();
        }

        if (useSkill)
        {
           UseSkills();
        }
    }

    /// <summary>
    /// Subclass hook run every physics step while useSkill is set.
    /// </summary>
    public virtual void UseSkills()
    { }

    /// <summary>
    /// The sign is shown only when the enemy had no target, so repeated hits do not spawn more.
    /// </summary>
    public virtual void UnderAttackDef()
    {
        if (hTarget==null)
        {
            OpenSign();
        }
        hTarget = attacker;
        nearPlayer = true;
        attacker = null;
    }

    /// <summary>
    /// Subclass hook run every physics step while there is no target.
    /// </summary>
    public virtual void NoHateDef()
    {

    }

    /// <summary>
    /// Advances the attack state machine; once its condition holds, each later stage can advance in
    /// the same call.
    /// </summary>
    private void Attack()
    {
        if (attackStage==0)
        {  
            // The animation starts even without a target, but the stage advances only with one.
            Anima.SetBool("IsAttack", true);

           if (hTarget==null)
           {
                attackStage = 0;
                attackOk = false;
                return;
           }
           else
           {
                attackStage = 1;
           }
          
        }

        // attackAnima comes from OpenTargetAnima, so the attack object spawns only after that
        // call.
        if (attackStage == 1&&attackAnima)
        {
            attackPosition=GetSkillPoint();
            attackd = Instantiate(attack, attackPosition, Quaternion.identity);
           SetAttackObject(attackd);//设置生成物面向值
            if (attackd.gameObject.GetComponent<Skill>()!=null)
            {
                attackd.gameObject.GetComponent<Skill>().attacker = gameObject;//设置攻击者
            }


            // Damage values WS and CP are taken from this enemy's Attribute only when inheritWS is
            // set and both components exist.
            if (inheritWS&&GetComponent<Attribute>()!=null&&attackd.gameObject.GetComponent<Skill>()!=null)//设置生成物继承武器属性值
            {
                attackd.gameObject.GetComponent<Skill>().SetAttackerWS(GetComponent<Attribute>().WS);
                attackd.gameObject.GetComponent<Skill>().SetAttackerCP(GetComponent<Attribute>().CP);
            }

            attackStage = 2;//攻击开始
        }

        // Once stage 2 ends, InCDDef runs once as the cooldown begins.
        if (AttackStage3())//攻击结束
        {
            attackAnima = false;
            attackStage = 3;
            InCDDef();
        }

        // Entering stage 3 decrements in the same call, so AttackTime is already below attackCD
        // and cannot end the cooldown at once. With attackCD 1 and a fixed step of 0.02 the
        // cooldown lasts about 50 steps.
        if (attackStage == 3)//开始计数时间
        {
            AttackTime -= Time.fixedDeltaTime;
            if (AttackTime <= 0)
            {
                AttackTime = attackCD;
                              
            }
        }

        // Exact equality holds only right after the reset above, which marks the end of the
        // cooldown.
        if (attackStage == 3&&AttackTime==attackCD)//可以攻击
        {
            attackStage = 0;
            CDOKDef();
        }


    }

    /// <summary>
    /// Places a projectile at position, aims it at hTarget by rotating about its 中心点 child, and
    /// sets Bullet.moveOK. With create false the given object is moved instead of a copy, and
    /// nothing happens without a target.
    /// </summary>
    public void SetBullet(GameObject bullet,Transform position,bool create=true)
    {
        if (hTarget==null)
        {
            return;
        }
      
        GameObject g;

        if (create)
        {
            g = Instantiate(bullet);
        }else
        {
            g = bullet;
        }

        g.transform.position = position.position;
        g.transform.eulerAngles = transform.eulerAngles;
        // Parented to this enemy's parent, not to the enemy, so it does not move along with the
        // enemy.
        g.transform.SetParent(transform.parent);
        float x = hTarget.transform.position.x;
        float y = hTarget.transform.position.y;
        float x1 = g.transform.position.x;
        float y1 = g.transform.position.y;
        float dx = (x - x1);
        float dy = (y - y1);
        // With dx made positive the angle lies between -90 and 90 degrees and carries no left or
        // right; that comes from the y rotation copied above.
        if (dx < 0)
        {
            dx = -dx;
        }
        // Mathf.Rad2Deg converts radians to degrees. With dy = -1 and dx = 1 the angle is 45.
        float angle = Mathf.Atan2(-dy, dx) * Mathf.Rad2Deg;
        // With dy 0 the angle is 0, so the bullet stays level.
        if (dy == 0)
        {
            angle = 0;
        }
        if (dy != 0 || dx != 0)
        {
            RotateAroundTo(angle, g.transform);
        }

        if (g.transform.eulerAngles.y != 180)
        {
            g.transform.position -= g.transform.Find("中心点").localPosition;
        }
        else
        {

            g.transform.position += g.transform.Find("中心点").localPosition;
        }

        g.GetComponent<Bullet>().moveOK = true;



    }

    



    /// <summary>
    /// Subclass hook called once as stage 3 begins.
    /// </summary>
    public virtual void InCDDef()
    { }

    /// <summary>
    /// Subclass hook called once as the cooldown ends and the stage returns to 0.
    /// </summary>
    public virtual void CDOKDef()
    { }

    /// <summary>
    /// Decides when stage 2 ends. Unity's == null is true for a destroyed object, so the default
    /// waits until the attack object is gone.
    /// </summary>
    public virtual bool AttackStage3()
    {
        return attackStage == 2 && attackd == null;
    }

    /// <summary>
    /// Spawn point for the attack object, by default AttackSpot.
    /// </summary>
    public virtual Vector3 GetSkillPoint()
    {
        return AttackSpot.transform.position;
    }

    /// <summary>
    /// The default parents the attack object to AttackSpot, so it moves with the enemy.
    /// </summary>
    public virtual void SetAttackObject(GameObject g)
    {
        g.transform.SetParent(AttackSpot.transform);
    }

    /// <summary>
    /// Spawns the exclamation at Target, parented to this enemy, and SetHateAniP moves it to the 感叹
    /// child when there is one.
    /// </summary>
    public void OpenSign()
    {
        GameObject g = Instantiate(hateanim, Target.transform.position, Quaternion.identity);
        g.transform.SetParent(transform);
        SetHateAniP(g);
    }

    /// <summary>
    /// Takes a target only while none is held, and only if the enemy already faces the nearest
    /// player in range. With a target held, it either drops it when LoseHate says so or chases it
    /// through HateDef.
    /// </summary>
    private void NearPlayer()
    {
        if (NearestPlayer() != null && hTarget == null)
        {
          if (Orientation(NearestPlayer()))//最近玩家进入范围，且已看见范围内（默认方向为右,右边看见4左右）
            {
                OpenSign();
                hTarget = NearestPlayer();                       
            }

         // A target that is already dead is dropped at once.
         if (hTarget!=null&& hTarget.GetComponent<Move>() != null && hTarget.GetComponent<Move>().dead)
                {
                hTarget = null;
                return;
              }
        }
        else if (hTarget != null)
        {

            // Losing the target also forgets a pending hit, and wandering resumes only if
            // randomMove was on in the inspector.
            if (LoseHate())
            {
                hTarget = null;
                attacker = null;
                if (randomMovedefault)
                {
                    randomMove = true;
                }
                return;

            }
            else
            {
                HateDef();
            }

        }
    }

    public virtual void SetHateAniP(GameObject ani)
    {
        Transform pos = transform.Find("感叹");
        if (pos!=null)
        {
            ani.transform.position = pos.position;
        }
    }

    /// <summary>
    /// Example: view 5 keeps the target until it is more than 10 units from AttackSpot.
    /// </summary>
    public virtual bool LoseHate()
    {
        return (ObjectDistance(hTarget) > view*2);
    }

    /// <summary>
    /// Attacks when the target is in range. Otherwise it cancels an attack that has not begun,
    /// stays put mid-attack or while waiting out a cooldown with waitAttackCD, and else turns, runs
    /// and pushes toward the target.
    /// </summary>
    public virtual void HateDef()
    {

        if (ObjectDistance(hTarget) <= attackDis)
        {

            AttackDef();
            return;
        }
        else if (attackStage == 0)
        {
            // The target left range before the attack began, so Attack stops being called.
            attackOk = false;
        }


        if (waitAttackCD && attackStage == 3)
        {
            return;
        }

        // Stages 1 and 2 keep the enemy in place while the attack plays out.
        if (attackStage == 1 || attackStage == 2)
        {
            return;
        }


        if (randomMove)
        {
            randomMove = false;//注视玩家
        }

       
        RefreshHD();
        Anima.SetBool("IsRun", true);
        NearMode();

    }

    /// <summary>
    /// Default in-range action: stop the run animation and let FixedUpdate start Attack.
    /// </summary>
    public virtual  void AttackDef()
    {

       
          Anima.SetBool("IsRun", false);
          attackOk = true;;

    }

    /// <summary>
    /// Turns only when not already facing the target: y 180 faces right and 0 faces left, matching
    /// Orientation.
    /// </summary>
    public virtual void RefreshHD()
    {

            if (!Orientation(hTarget))//不是面朝玩家
            {
            float p1x = hTarget.transform.position.x;
            float p2x = Target.transform.position.x;
            int eular = p1x > p2x?180:0;
            Target.transform.localEulerAngles = new Vector3(0, eular, 0);
        }
    }

    /// <summary>
    /// Default chase: a force of Speed toward the target every step, so actual speed also depends
    /// on the Rigidbody2D's mass and drag.
    /// </summary>
    public virtual void NearMode()
    {
        Vector2 pVector = hTarget.transform.position;
        Vector2 targetVector = Target.transform.position;

        rBody.AddForce((pVector - targetVector).normalized * Speed);
    }

    /// <summary>
    /// 2D distance measured from AttackSpot rather than Target, ignoring z.
    /// </summary>
    public float ObjectDistance(GameObject g)
    {
        Vector2 pVector = g.transform.position;
        Vector2 targetVector = AttackSpot.transform.position;
        return Vector2.Distance(pVector, targetVector);
    }

    /// <summary>
    /// rotation.y is the quaternion component, 0 at euler y 0 and ±1 at euler y 180. An object at
    /// exactly the same x is never faced.
    /// </summary>
    private bool Orientation(GameObject player)
    {
        bool orientation = false;
            float pX = player.transform.position.x;
            float tX = Target.transform.position.x;
        if (pX < tX)//玩家在左边，怪物面朝左
        {
            if (Target.transform.rotation.y == 0)
            {
                orientation = true;
            }
        }
        else if (pX > tX)//玩家在右边，怪物面朝右
        {
            if (Mathf.Abs(Target.transform.rotation.y) == 1)
            {
                orientation = true;

            }
        }

        return orientation;
    }

    /// <summary>
    /// Returns the nearest Player-tagged object within view of Target, or null. Distance here
    /// includes z, unlike ObjectDistance, and ties go to the first found because IndexOf returns
    /// the first match.
    /// </summary>
    private GameObject NearestPlayer()
    {
        GameObject[] players = GameObject.FindGameObjectsWithTag("Player");
        List<GameObject> pl = new List<GameObject>();
        List<float> pl_dis = new List<float>();

        foreach (var p in players)
        {
            float dis = (p.transform.position - Target.transform.position).magnitude;
            if (dis <= view)
            {
                pl.Add(p);
                pl_dis.Add(dis);
            }


        }

        if (pl.Count == 0)
        {
            return null;
        }

        float nearestDis = pl_dis[0];
        foreach (float i in pl_dis)
        {
            if (i < nearestDis)
            {
                nearestDis = i;
            }
        }

        int index = System.Array.IndexOf(pl_dis.ToArray(), nearestDis);

        return pl[index];
    }

    /// <summary>
    /// Draws a new direction every mRate seconds, then pushes with it for at most moveTime.
    /// drawTimer paces the draws and moveTimer the pushes, and a draw does not reset moveTimer.
    /// </summary>
    void RandomMovement()
    {
        if (drawTimer >= mRate)
        {
            // Rolls run 1..8+sRate: 1 to 8 pick a direction and the rest stand still, so sRate 8
            // gives 1..16 and half the draws move. Cases 1 to 4 set one axis and leave the other
            // at its current value.
            int rand = Random.Range(1, 9+sRate);
            switch (rand)
            {
                case 1:
                    v = 1f;
                    break;
                case 2:
                    v = -1f;
                    break;
                case 3:
                    h = -1f;
                    break;
                case 4:
                    h = 1f;
                    break;
                case 5:
                    h = -1f; v = 1f;
                    break;
                case 6:
                    h = 1f; v = 1f;
                    break;
                case 7:
                    h = -1f; v = -1f;
                    break;
                case 8:
                    h = 1f; v = -1f;
                    break;
                default:
                    h = 0f; v = 0f;
                    break;
            }

          // Shortens the horizontal part, or the vertical one when h is 0, by 0 to 0.5 without
          // changing its sign; h 1 with rrand 3 becomes 0.7.
          int rrand=Random.Range(0, 6);
            if (h != 0f)
            {
                if (h>0)
                {
                    h -= rrand/10f;
                }

                if (h < 0)
                {
                    h += rrand / 10f;
                }
            }
            else if (v != 0f)
            {
                if (v > 0)
                {
                    v -= rrand / 10f;
                }

                if (v < 0)
                {
                    v += rrand / 10f;
                }
            }

            drawTimer = 0f;
        }
        else//计算时间
        {
            drawTimer += Time.fixedDeltaTime;
        }

        if (h != 0f || v != 0f)//怪物移动时执行
        {
            if (h != 0f && !fixedOrientation)//锁定对方
            {
                // h above 0 faces y 180, the same right-facing rotation RefreshHD uses.
                int eular = h > 0 ? 180 : 0;
                Target.transform.localEulerAngles = new Vector3(0, eular, 0);
            }

            // Once moveTime is used up the move ends and the enemy waits for the next draw.
            if (moveTimer >= moveTime)
            {
                Anima.SetBool("IsRun", false);//随机
                moveTimer = 0f;
                h = 0f; v = 0f;
            }
            else
            {
                Anima.SetBool("IsRun", true);//随机
                Vector2 dir = new Vector2(h, v);
                rBody.AddForce(dir * Speed);
                moveTimer += Time.fixedDeltaTime;
            }

        }
        else
        {
            Anima.SetBool("IsRun", false);//随机
        }



    }

    /// <summary>
    /// Clears IsAttack; nothing in this class calls it.
    /// </summary>
    public void CloseAttackAnima()
    {
        Anima.SetBool("IsAttack", false);
    }

    /// <summary>
    /// Lets stage 1 of Attack spawn the attack object.
    /// </summary>
    public void OpenTargetAnima()
    {
        attackAnima = true;
    }



    /// <summary>
    /// Rotates t about its 中心点 child so its z angle becomes angle. z is read within -90..270, so
    /// 350 becomes -10 and a goal of 45 turns by 55. For t mirrored at y 180 the turn is negated.
    /// </summary>
    public void RotateAroundTo(float angle,Transform t)
    {
        float LocalAngle = t.eulerAngles.z;
        if (LocalAngle >= 270f)
        {
            LocalAngle -= 360f;
        }

        float KeepAngle = angle - LocalAngle;

        if (angle != t.eulerAngles.z)
        {
            if (t.eulerAngles.y == 180)
            {
                KeepAngle = -KeepAngle;
            }
            Vector3 center = t.Find("中心点").position;
            t.RotateAround(center, new Vector3(0, 0, 1), KeepAngle);
        }
    }

}
