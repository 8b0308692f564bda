/*
 * Drives one weapon: Attack either fires a projectile at once or starts a swing that FixedUpdate
 * advances through AttackAnima's stages of wind-up, swing, return and finish, each step turning
 * the weapon 20 degrees around its Center child. attackStage gates new attacks, and the attackCD
 * countdown in FixedUpdate reopens it. Between attacks FixedUpdate aims the weapon at the nearest
 * enemy reported by the View child's WeaponGetEnemy or, with none, along the virtual joystick.
 * Charge weapons hold the swing while the player's key is down, filling the player's bar.
 * Subclasses react through AccumulationEvent and AttackOverEvent.
 */
using UnityEngine;
using UnityEngine.UI;

public class Weapon : MonoBehaviour
{
    public enum AttackTape
    {
        四十五度砍击,
        九十度砍击,
        一百八十度砍击,
        三百六十度砍击,
        突刺,
        异能武器
    }

    public Item item;

    [HideInInspector]
    public GameObject joysticks;
    public Item bullet;
    public GameObject infiniteBullet;
    public int apConsume;//子弹每次消耗ap
    public AudioClip bulletNull;//无子弹音效
    public int Aggressivity;//攻击力
    public int CP;//武器的CP

    public bool needAnima = true;
    public bool real;//武器真实开关
    public AudioClip attackAudio;//攻击时音效
    /// <summary>
    /// Countdown between enemy scans in GetNearObject; zero means the next call rescans.
    /// </summary>
    private float aaStimer;
    public float attackCD = 1;//攻击CD
    /// <summary>
    /// Remaining cooldown, counted down in FixedUpdate while attackCDB is set and reset to attackCD
    /// when it runs out.
    /// </summary>
    private float attackTime;
    [HideInInspector]
    public int attackStage = 0;//攻击阶段0.初始状态 1.进入攻击循环 2.攻击结束
    /// <summary>
    /// Set when an attack ends; while it is set FixedUpdate runs the cooldown, whose expiry returns
    /// attackStage to 0.
    /// </summary>
    private bool attackCDB;
    public float weaponR;//武器旋转角度
    public bool weaponQ = false;//武器动画开关
    public AttackTape attackTape;//攻击类型
    public bool aaS = true;//自动瞄准开关
    public bool xyS = true;//虚拟摇杆开关
    public GameObject swordSpirit;//剑气
    public float storingForceTime;//蓄力时间
    private float storingForceTimer;//计时器
    private bool startStoringForce;//蓄力状态开关
    private bool storingForceOver;//蓄力完成开关
    /// <summary>
    /// Set once a swing has left the charge hold, so holding the key again mid-swing does not
    /// restart charging; cleared in stage 2.
    /// </summary>
    private bool enterAttack;
    private Vector3 weaponnewR;//新的武器角度保存
    /// <summary>
    /// Signed sum of 20-degree steps in the current phase; its sign follows the turn direction, so
    /// every check uses its absolute value.
    /// </summary>
    private int ssAangle = 0;//旋转总角度计算
    /// <summary>
    /// AttackAnima also uses 3 as its finishing step; 突刺 and 异能武器 skip the wind-up.
    /// </summary>
    public int AangleAtage = 0;//旋转计算阶段 0.初始状态 1.开始旋转 2.运动结束
    /// <summary>
    /// +1 when the player faces y 180 at attack start, else -1; wind-up and return turn this way
    /// and the swing turns the opposite way.
    /// </summary>
    private int attackDe = 1;//攻击旋转方向

    public int spikeSpeed = 25;//突刺冲刺速度

    /// <summary>
    /// Holds the last AttackAble collider to enter; any AttackAble exit clears it, even while
    /// another is still inside.
    /// </summary>
    private GameObject enemy;
    public Vector2 bodyPoint;
    private Animator anima;

    /// <summary>
    /// Half-width of the square that NearActor tests; set to 0.3 in Start.
    /// </summary>
    private float ActorRange;
    private bool PlayerNear;

    [HideInInspector]
    public GameObject NearObject;

    void Start()
    {
        ActorRange = 0.3f;

        attackTime = attackCD;
        anima = GetComponent<Animator>();
        joysticks = GameObject.Find("轴");

        storingForceTimer = storingForceTime;
        // Lets the manager read the weapon list and refresh its icon now that this weapon exists.
        WeaponManager._instance.Start();
    }

    /// <summary>
    /// Starts an attack only when attackStage is 0; cp is passed on to a fired bullet's CP.
    /// </summary>
    public void Attack(int cp = 0, int dp = 0)
    {
        if (attackStage == 0)//没有处于攻击状态可攻击
        {
            if (needAnima)//攻击时需要动画
            {
                if (apConsume > 0 && GetPlayer().GetComponent<Attribute>().AP < apConsume)//数量少于apsume，不能攻击
                {
                    GetPlayer().GetComponent<Attribute>().DisplayText(Color.blue, "异能值低于" + apConsume, false);
                    // Leaving by return skips the attackCDB line below; the next Attack call
                    // reaches that line, since the stage is 2, and starts the cooldown then.
                    attackStage = 2;//直接结束攻击
                    return;
                }

                // Rest pose that the return and finish stages of AttackAnima rotate back to.
                weaponnewR = transform.eulerAngles;
                // Aiming is paused so FixedUpdate does not turn the weapon mid-swing; stage 3
                // turns both back on.
                aaS = false;//关闭交互
                xyS = false;
                // From here FixedUpdate calls AttackAnima every physics step; no cooldown starts
                // until its stage 3.
                weaponQ = true;//开始攻击阶段1
                attackStage = 1;
                GameObject player = GameObject.Find("Player");
                player.GetComponent<Move>().deriction = false;
                // Exact float compare on the player's y angle, which XYangle sets to exactly 0 or
                // 180.
                attackDe = player.transform.eulerAngles.y == 180 ? 1 : -1;
            }
            else//没有攻击时动画
            {
                GameObject bu;
                if (infiniteBullet == null)//如果有无限子弹预制体直接攻击无视拥有物，没有就根据拥有物属性攻击
                {
                    GameObject playerS = GameObject.Find("Player");
                    Knapsack packageS = playerS.GetComponent<Player>().bag;

                    // A weapon with no bullet item and an empty bag both read as 0 here.
                    if (GetBulletNum() == 0)
                    {
                        AudioManager._instance.PlaySE(bulletNull);
                        playerS.GetComponent<Attribute>().DisplayText(Color.white, "没有子弹！", false);
                        attackStage = 2;//直接结束攻击
                        return;
                    }

                    // Takes one unit from the first bag slot holding the bullet's id; the Item's
                    // own GameObject then serves as the prefab.
                    packageS.RemoveItem(packageS.GetItemFirstIndex(bullet.id), 1);
                    bu = bullet.gameObject;
                }
                else
                {
                    bu = infiniteBullet;
                }

                // The first child marks the muzzle: the bullet spawns at its position and
                // rotation.
                Transform tr = transform.GetChild(0).gameObject.transform;
                AudioManager._instance.PlaySE(attackAudio);
                GameObject buBuf = Instantiate(bu, tr.position, tr.rotation);
                buBuf.GetComponent<Bullet>().CP = cp;
                buBuf.GetComponent<Bullet>().attacker = GameObject.Find("Player");

                // Falls through to the check below, so the cooldown starts in this same call.
                attackStage = 2;
            }
        }

        if (attackStage == 2)//攻击状态
        {
            attackCDB = true;
        }
    }

    /// <summary>
    /// Counts the bullet item in the player's bag, or 0 when the weapon has no bullet item;
    /// WeaponManager shows this number every frame.
    /// </summary>
    public int GetBulletNum()
    {
        if (bullet == null) return 0;
        GameObject player = GameObject.Find("Player");

        return player.GetComponent<Player>().bag.GetItemNum(bullet.id);
    }

    private void FixedUpdate()
    {
        if (attackCDB)
        {
            // With attackCD 1 and Unity's default 0.02 s step, the cooldown lasts 50 physics
            // steps.
            attackTime -= Time.fixedDeltaTime;

            if (attackTime <= 0)
            {
                attackCDB = false;
                attackTime = attackCD;
                // Back at 0, both Attack and WeaponManager.ChangeWeapon accept input again.
                attackStage = 0;
            }
        }

        //控制武器动画
        if (weaponQ)
        {
            AttackAnima();
        }

        //蓄力判断
        if (startStoringForce)//如果处于蓄力状态，开始蓄力计时
        {
            // Once charged, this return skips the rest of FixedUpdate, aiming included, for as
            // long as startStoringForce stays set, which AttackAnima renews each step while the
            // key is held.
            if (storingForceOver) return;
            // Inside FixedUpdate, Time.deltaTime reads as the fixed step, so this runs on the same
            // clock as the cooldown.
            storingForceTimer -= Time.deltaTime;
            if (GetPlayer().transform.Find("蓄力条") != null)
            {
                Transform tf = GetPlayer().transform.Find("蓄力条").GetChild(0);
                tf.gameObject.SetActive(true);
                tf.GetComponent<Slider>().maxValue = storingForceTime;
                // The slider shows elapsed charge: with storingForceTime 2 and 0.5 s left, it
                // reads 1.5 of 2.
                tf.GetComponent<Slider>().value = storingForceTime - storingForceTimer;
            }
            GetComponent<Animator>().SetBool("IsAttack", false);
            GetComponent<Animator>().SetBool("蓄力中", true);

            if (storingForceTimer <= 0)
            {
                GetComponent<Animator>().SetBool("蓄力完成", true);
                // The timer is rearmed for the next charge, and storingForceOver turns the coming
                // swing into a charged one.
                storingForceTimer = storingForceTime;
                startStoringForce = false;
                storingForceOver = true;
            }
        }

        // Aiming runs only while the weapon hangs under a parent.
        if (transform.parent != null)//存在父物体
        {
            //自动瞄准
            if (GetNearObject())
            {
                // With a target in view the joystick branch is skipped, so while aaS is off the
                // weapon is left where it is.
                if (aaS)
                    XYangle();
            }
            else if (xyS)
                HVangle();//虚拟摇杆
        }
    }

    //攻击动画
    private void AttackAnima()
    {
        // Arc of one sweep in degrees; 突刺 and 异能武器 keep 0 and return before any arc check.
        int oneMovementAngle = 0;
        switch (attackTape)
        {
            case AttackTape.四十五度砍击:
                oneMovementAngle = 45;

                break;
            case AttackTape.九十度砍击:
                oneMovementAngle = 90;

                break;
            case AttackTape.一百八十度砍击:
                oneMovementAngle = 180;

                break;
            case AttackTape.三百六十度砍击:
                oneMovementAngle = 360;

                break;
            case AttackTape.突刺:
                break;
        }
        // Pivot for every rotation here, so the weapon swings around its Center child rather than
        // its own origin.
        Vector3 center = CenterPoint();

        switch (AangleAtage)
        {
            case 0://第一阶段将状态移动到攻击之前状态

                //武器动画
                if (attackTape == AttackTape.突刺 || attackTape == AttackTape.异能武器)
                {
                    // These two types play their animation with no wind-up: 突刺 goes straight to
                    // the thrust stage and 异能武器 goes to stage 2.
                    GetComponent<Animator>().SetBool("IsAttack", true);
                    AudioManager._instance.PlaySE(attackAudio);

                    //的突刺步骤直接进入计算阶段
                    if (attackTape == AttackTape.突刺)
                        AangleAtage = 1;
                    else if (attackTape == AttackTape.异能武器)
                    {
                        AangleAtage = 2;
                    }
                    return;
                }

                // The wind-up turns toward attackDe; the swing in stage 1 turns the other way.
                int di = attackDe;//攻击旋转方向

                float newRz1 = weaponnewR.z > 180 ? weaponnewR.z - 360 : weaponnewR.z;
                float oldRz1 = transform.eulerAngles.z > 180 ? transform.eulerAngles.z - 360 : transform.eulerAngles.z;

                // The wind-up turns 20 degrees per physics step until the arc is reached, counted
                // in ssAangle (the wrapped angles above cannot tell a 360 wind-up from none).
                // Example: a 90 arc needs five steps, reaching 100.
                if (Mathf.Abs(ssAangle) >= oneMovementAngle)
                {
                    // Reset so the swing counts its own rotation from zero.
                    ssAangle = 0;
                    GetComponent<Animator>().SetBool("IsAttack", true);
                    AudioManager._instance.PlaySE(attackAudio);
                    AangleAtage = 1;
                }
                else
                {
                    transform.RotateAround(center, new Vector3(0, 0, 1), di * 20);
                    ssAangle += di * 20;
                }

                break;
            case 1://第二阶段一次进行攻击

                // Read once per step so both charge checks see the same key state.
                bool aKeyHeld = GetPlayer().GetComponent<Move>().AKey();

                // Only before the swing starts: while the key is held, every step returns inside
                // this block, so the swing begins on the first step after release and is charged
                // if storingForceOver was reached by then. A weapon with no charge time, or a key
                // already up, swings at once.
                if (storingForceTime > 0 && aKeyHeld && !enterAttack)//蓄力时间大于零并且是蓄力类型
                {
                    startStoringForce = true;
                    if (GetPlayer().transform.Find("蓄力条") != null)
                    {
                        // Zero world rotation keeps the bar level whichever way the player faces.
                        GetPlayer().transform.Find("蓄力条").eulerAngles = Vector3.zero;
                    }

                    if (!storingForceOver) return;
                    if (aKeyHeld) return;
                }

                startStoringForce = false;
                if (GetPlayer().transform.Find("蓄力条") != null)
                {
                    GetPlayer().transform.Find("蓄力条").GetChild(0).gameObject.SetActive(false);
                }
                GetComponent<Animator>().SetBool("蓄力中", false);
                GetComponent<Animator>().SetBool("蓄力完成", false);
                //武器动画
                GetComponent<Animator>().SetBool("IsAttack", true);

                storingForceTimer = storingForceTime;
                // Marks the swing as started, so later held-key steps skip the charge block.
                enterAttack = true;

                //突刺判断
                if (attackTape == AttackTape.突刺)
                {
                    //计算攻击方向
                    Vector2 dirV = transform.Find("Direction").position; ;
                    // A thrust pushes the player along Center to Direction and returns without
                    // leaving stage 1, so the force is added again on every physics step while
                    // AangleAtage stays 1.
                    Vector2 cenV = transform.Find("Center").position;

                    Vector2 dV = (dirV - cenV).normalized;//归一化计算速度大小
                    GetPlayer().GetComponent<Rigidbody2D>().AddForce(dV * spikeSpeed);
                    return;
                }

                // The swing runs opposite to the wind-up.
                int factor = -attackDe;

                // Hit phase: from one arc onward the collider is solid and enabled. For a 90 arc
                // the checks see 100, 120 and so on up to 180, where the swing ends after nine
                // steps and 180 degrees.
                if (Mathf.Abs(ssAangle) >= oneMovementAngle)
                {
                    // Steps are 20 degrees, so this equality holds only for arcs that are
                    // multiples of 20: the 180 and 360 arcs spawn here at 180 and 360, while 45
                    // and 90 never do.
                    if (Mathf.Abs(ssAangle) == oneMovementAngle && swordSpirit != null)//生成剑气一次
                    {
                        GameObject sword = Instantiate(swordSpirit);
                        sword.transform.position = transform.Find("剑气位置").position;
                        // A grandparent at y 180 is mirrored, so the spawned effect is mirrored
                        // too before being turned to the weapon's local z.
                        if (transform.parent.parent.eulerAngles.y == 180)//武器父类为水平翻转
                        {
                            sword.transform.eulerAngles = new Vector3(0, 180, 0);
                        }
                        RotateAroundTo(transform.localEulerAngles.z, sword.transform, sword.transform.Find("中心点").position);
                    }
                    //打开碰撞器
                    transform.Find("Collision").GetComponent<PolygonCollider2D>().isTrigger = false;
                    transform.Find("Collision").GetComponent<PolygonCollider2D>().enabled = true;
                }

                // The swing ends at twice the arc, and the return stage then brings the weapon
                // back. For a 45 arc the checks see 0, 20, 40, 60, 80 and 100, ending at 100.
                if (Mathf.Abs(ssAangle) >= oneMovementAngle * 2)
                {
                    GetComponent<Animator>().SetBool("IsAttack", false);
                    ssAangle = 0;
                    //关闭碰撞器
                    transform.Find("Collision").GetComponent<PolygonCollider2D>().enabled = false;
                    // Hook for subclasses; WeaponStoneSword clears its TurnStone flag here.
                    AttackOverEvent();

                    AangleAtage = 2;
                }
                else
                {
                    ssAangle += factor * 20;
                    transform.RotateAround(center, new Vector3(0, 0, 1), factor * 20);

                    // A charged swing fires AccumulationEvent and, with a sword spirit prefab,
                    // spawns one on every remaining swing step.
                    if (storingForceOver)
                    {
                        AccumulationEvent();
                        if (swordSpirit != null)//生成剑气
                        {
                            GameObject sword = Instantiate(swordSpirit);
                            sword.transform.position = transform.Find("剑气位置").position;
                            if (transform.parent.parent.eulerAngles.y == 180)//武器父类为水平翻转
                            {
                                sword.transform.eulerAngles = new Vector3(0, 180, 0);
                            }
                            RotateAroundTo(transform.localEulerAngles.z, sword.transform, sword.transform.Find("中心点").position);
                        }
                    }
                    else if (swordSpirit != null && Mathf.Abs(ssAangle) == 100)//生成剑气
                    {
                        // An uncharged swing spawns once when it reaches 100, which every arc does
                        // (a 45 arc ends right there); a 180 arc therefore spawns here and again
                        // at the equality check above.
                        GameObject sword = Instantiate(swordSpirit);
                        sword.transform.position = transform.Find("剑气位置").position;
                        if (transform.parent.parent.eulerAngles.y == 180)//武器父类为水平翻转
                        {
                            sword.transform.eulerAngles = new Vector3(0, 180, 0);
                        }
                        RotateAroundTo(transform.localEulerAngles.z, sword.transform, sword.transform.Find("中心点").position);
                    }
                }
                break;
            case 2://第三阶段在攻击之后

                // Charge state is cleared here, ready for the next attack.
                enterAttack = false;
                storingForceOver = false;
                if (attackTape == AttackTape.异能武器)//异能武器没有攻击之后
                {
                    // AangleAtage stays 2 for this type each time this step runs.
                    return;
                }

                if (attackTape == AttackTape.突刺)//突刺武器没有攻击之后
                {
                    transform.Find("Collision").GetComponent<PolygonCollider2D>().enabled = true;
                    return;
                }

                di = attackDe;//攻击旋转方向

                newRz1 = weaponnewR.z > 180 ? weaponnewR.z - 360 : weaponnewR.z;
                oldRz1 = transform.eulerAngles.z > 180 ? transform.eulerAngles.z - 360 : transform.eulerAngles.z;

                // Both angles are wrapped into -180..180, so 350 and -10 compare equal. For a 90
                // arc the wind-up turned +100 and the swing -180, which leaves 80 to return in
                // four 20-degree steps toward attackDe.
                if (Mathf.Abs(newRz1 - oldRz1) <= 0.1)
                {
                    AangleAtage = 3;
                }
                else
                {
                    transform.RotateAround(center, new Vector3(0, 0, 1), di * 20);
                }
                break;
            case 3://异能武器子弹生成
                if (attackTape == AttackTape.异能武器)
                {
                    // The ability bullet spawns at the 异能位置 child, mirrored like the sword spirit,
                    // and apConsume AP is deducted only here, after Attack checked that the AP was
                    // there.
                    GameObject bu = Instantiate(infiniteBullet);
                    bu.transform.position = transform.Find("异能位置").position;
                    if (transform.parent.parent.eulerAngles.y == 180)//武器父类为水平翻转
                    {
                        bu.transform.eulerAngles = new Vector3(0, 180, 0);
                    }
                    RotateAroundTo(transform.localEulerAngles.z, bu.transform, bu.transform.Find("中心点").position);

                    GetPlayer().GetComponent<Attribute>().FluctuateAP(-apConsume);
                }

                // Teardown shared by every type: the collider is switched off and the hit list and
                // shake flag are cleared.
                GetComponent<Animator>().SetBool("IsAttack", false);
                transform.Find("Collision").GetComponent<PolygonCollider2D>().enabled = false;
                transform.Find("Collision").GetComponent<CombatCollision>().ClearEnemy();
                transform.Find("Collision").GetComponent<CombatCollision>().shake = false;
                newRz1 = weaponnewR.z > 180 ? weaponnewR.z - 360 : weaponnewR.z;
                // Snaps to the captured rest angle, absorbing any fractional drift left by the
                // stepped return.
                RotateAroundTo(newRz1, transform, CenterPoint());
                weaponQ = false;//关闭动画
                AangleAtage = 0;//参数恢复
                aaS = true;//打开交互
                xyS = true;
                // Stage 2 plus attackCDB starts the cooldown; FixedUpdate sets attackStage back to
                // 0 after attackCD seconds.
                attackStage = 2;//攻击状态2
                attackCDB = true;//打开攻击CD
                GameObject.Find("Player").GetComponent<Move>().deriction = true;
                break;
        }

    }

    /// <summary>
    /// Called on every step of a charged swing; empty here for subclasses.
    /// </summary>
    public virtual void AccumulationEvent()//蓄力完成事件
    {

    }

    /// <summary>
    /// Called once when a swing passes twice its arc, before the return stage.
    /// </summary>
    public virtual void AttackOverEvent()//攻击之后事件
    {

    }

    /// <summary>
    /// Looks the player up by name on every call; if no object has that name, the result is null.
    /// </summary>
    private GameObject GetPlayer()
    {
        return GameObject.Find("Player");
    }

    /// <summary>
    /// 得到附近的物体
    /// </summary>
    /// <returns></returns>
    private GameObject GetNearObject()
    {
        // Caches the nearest target and rescans after 0.5 s. The countdown advances per call, not
        // per step, so XYangle's two extra calls make rescans come sooner while aiming.
        if (aaStimer == 0)
        {
            NearObject = transform.Find("View").GetComponent<WeaponGetEnemy>().TargetEnemy();
            aaStimer = 0.5f;
        }
        else
        {
            aaStimer -= Time.fixedDeltaTime;
            // Clamped so the next call sees exactly 0 and rescans.
            if (aaStimer <= 0) aaStimer = 0;
        }
        return NearObject;
    }

    //虚拟摇杆角度
    private void HVangle()
    {
        // Aims along the joystick. The horizontal part is mirrored to positive, so the angle stays
        // within -90..90 and only the up or down tilt is applied; h -0.5, v 0.5 gives Atan2(-0.5,
        // 0.5) = -45.
        if (joysticks == null)//将摇杆挂载到 武器中
        {
            if (GameObject.Find("虚拟摇杆BG") == null)
                return;
            joysticks = GameObject.Find("虚拟摇杆BG").transform.GetChild(0).gameObject;
            if (joysticks == null)
                return;
        }
        float _horizontal = joysticks.GetComponent<UIVirtualRocker>().horizontal;
        float _vertical = joysticks.GetComponent<UIVirtualRocker>().vertical;
        if (_horizontal < 0)
        {
            _horizontal = -_horizontal;
        }

        float angle = Mathf.Atan2(-_vertical, _horizontal) * Mathf.Rad2Deg;

        // Purely horizontal input reads as level.
        if (_vertical == 0) angle = 0;

        // A centred stick leaves the last angle in place.
        if (_vertical != 0 || _horizontal != 0)
        {
            RotateAroundTo(angle, transform, CenterPoint());
        }
    }

    //自动瞄准角度
    private void XYangle()
    {
        // Turns the player to y 180 when the target is to the right and to 0 otherwise, then tilts
        // like HVangle; a target 2 right and 2 up gives x 2, y 2 and angle -45.
        float xx = 0, yy = 0;
        GameObject player = GameObject.FindWithTag("Player");
        // With no enemy the target is the player itself, so x and y are 0, the player faces y 0
        // and the weapon is not turned.
        if (transform.Find("View").GetComponent<WeaponGetEnemy>().TargetEnemy() != null)
        {
            xx = GetNearObject().transform.position.x;
            yy = GetNearObject().transform.position.y;
        }
        else
        {
            xx = player.transform.position.x;
            yy = player.transform.position.y;
        }

        float px = player.transform.position.x;
        float py = player.transform.position.y;

        float x = xx - px;
        float y = yy - py;
        if (x > 0)
        {
            player.transform.localEulerAngles = new Vector3(0, 180, 0);
        }
        else
        {
            player.transform.localEulerAngles = new Vector3(0, 0, 0);
        }
        if (x < 0)
        {
            x = -x;
        }

        float angle = Mathf.Atan2(-y, x) * Mathf.Rad2Deg;

        if (y == 0) angle = 0;

        if (y != 0 || x != 0)
        {
            RotateAroundTo(angle, transform, CenterPoint());
        }
    }

    /// <summary>
    /// 旋转到指定的角度
    /// </summary>
    /// <param name="angle">指定角度</param>
    /// <param name="target">需要旋转的物体</param>
    /// <param name="center">围绕旋转的中心点</param>
    public void RotateAroundTo(float angle, Transform target, Vector3 center)
    {
        // Turns target about world z, around center, by the difference from its current z, which
        // is first mapped into -90..270: a target at 350 and an angle of 30 give di 40. The
        // difference is negated whenever the player's rotation quaternion has a nonzero y, as it
        // does when XYangle turns the player to 180.
        float z1 = target.eulerAngles.z;

        if (z1 >= 270)//为了一幅正常可读得角度
        {
            z1 = z1 - 360;
        }

        float di = angle - z1;

        // Compares against the raw angle, so -10 against a stored 350 still passes, but then turns
        // by 0.
        if (angle != target.eulerAngles.z)
        {
            if (GameObject.Find("Player").transform.rotation.y != 0)
            {
                di = -di;
            }

            target.RotateAround(center, new Vector3(0, 0, 1), di);
        }
    }

    /// <summary>
    /// Square test, not a circle: true when both axis gaps are at most ActorRange, so offsets of
    /// 0.3, 0.3 pass while 0.31, 0 fails.
    /// </summary>
    public bool NearActor(Vector3 at)
    {
        Vector3 my = transform.position;

        float x = Mathf.Abs(at.x - my.x);
        float y = Mathf.Abs(at.y - my.y);

        if (x <= ActorRange && y <= ActorRange)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// 主动获得武器的中心点
    /// </summary>
    /// <returns></returns>
    private Vector3 CenterPoint()
    {
        return transform.Find("Center").position;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "PlayerNear")
        {
            PlayerNear = true;
        }

        if (collision.tag == "AttackAble")
        {
            enemy = collision.gameObject;
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.tag == "PlayerNear")
        {
            PlayerNear = false;
        }

        if (collision.tag == "AttackAble")
        {
            enemy = null;
        }
    }
}
