/*
 * Player controller. FixedUpdate pushes the Rigidbody2D using an on-screen joystick's axes. Update
 * caches the active weapon, attacks while Z or the touch flag is on, and starts the death
 * coroutine once Attribute reports death. That coroutine zooms the camera in, then either offers
 * one ad-based revival or loads the GameOver scene. ResurrectionTips on a child calls Resurrection
 * to restore the player. Other code reads and sets public fields such as Speed, lucky, weightStage
 * and expAddition.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Move : MonoBehaviour
{
    SpriteRenderer Spriter;
    GameObject joysticks;
    public float Speed=5;
    public bool moveOK = true;
    public bool deriction = true;
    bool aKeyTrue;

    Animator bodyAni;
    Animator ani;
    Rigidbody2D rBody;
    //初始武器
    public Weapon weapon;
    Weapon nearweapon;
    public int situation;//状态 0.正常状态 1.挑战模式挑战失败,动作禁用 
    public bool goldBoy;
    [HideInInspector]
    public bool deceleratingWater;
    [HideInInspector]
    public bool transparentForest;
    public int lucky;
    public GameObject knapsack;
    public bool dead;
    public float weightBearing;
    public float weightBearingInherent;
    float Weighttiemr=1;//负重提示时间

    public int weightStage;//负重阶级
    public int expAddition;//进化增幅
    public int canResurrectionTimes = 1;//可复活次数

    public int lifeSteal;//击杀生命恢复

    public bool hideHair;//是否隐藏头发
    private void Start()
    {
        goldBoy = false;
        situation = 0;
        ani = GetComponent<Animator>();
        rBody=GetComponent<Rigidbody2D>();
        // Requires a child named Weapon. Its first child, if any, becomes the starting weapon.
        GameObject weaponHolder=transform.Find("Weapon").gameObject;
        if(weaponHolder.transform.childCount!=0)
        this.weapon = weaponHolder.transform.GetChild(0).GetComponent<Weapon>();
    }
    private void FixedUpdate()
    {
       if(moveOK)
            MoveUpdate();
    }

    private void MoveUpdate()
    {
        // The joystick knob, the first child of the named background object, and the body animator
        // are looked up on first use, then cached.
        if(joysticks==null)
        joysticks=GameObject.Find("虚拟摇杆BG").transform.GetChild(0).gameObject;
        if(bodyAni==null)
        bodyAni=transform.Find("整体/身体").GetComponent<Animator>();
        if(rBody==null)
        rBody = GetComponent<Rigidbody2D>();
        float X = joysticks.GetComponent<UIVirtualRocker>().horizontal;
        float Y = joysticks.GetComponent<UIVirtualRocker>().vertical;
        if (X != 0 || Y != 0)
        {
            float speedScale = 1.0f;
            // Stage 2, set by RefreshWeight when overweight, cuts force to 30%: 1.0 - 0.7 = 0.3,
            // so Speed 5 gives a multiplier of 1.5 on the stick vector.
            if (weightStage == 2)
            {
                speedScale -= 0.7f;
            }
            // goldBoy blocks movement, turning and the run animation update while the stick is
            // pushed.
            if(goldBoy)
            {
                return;
            }
            
            if (X != 0 && deriction)
            {
                // Facing follows the stick unless the weapon has aaS set and a NearObject to face.
                if (weapon == null || !weapon.aaS || weapon.NearObject == null)
                {
                    // Rightward input sets Y rotation to 180 and leftward input sets it to 0, so
                    // the sprite flips by rotation.
                    int d = X > 0 ? 180 : 0;
                    transform.localEulerAngles = new Vector3(0f, d, 0f);
                }
            }
            bodyAni.SetBool("IsRun", true);
            Vector2 vec = new Vector2(X, Y);
            // Force is added every physics step in the default Force mode, so top speed also
            // depends on the Rigidbody2D's mass and drag.
            rBody.AddForce(vec * Speed*speedScale);
        }
        else
        {
            bodyAni.SetBool("IsRun", false);
        }
    }
    public bool AKey()
    {
        // Returns true on every frame that Z is held or the touch flag is set. Update then calls
        // Attack each such frame, leaving any rate limit to Weapon.
        if (Input.GetKeyDown(KeyCode.Z)||Input.GetKey(KeyCode.Z))
        {
            return true;
        }
        if(aKeyTrue)
        {
            return true;
        }
        return false;
    }
    //触屏功能
    public void AKeyTrue()
    {
        aKeyTrue = true;
    }
    public void AKeyFalse()
    {
        aKeyTrue = false;
    }
    private void Update()
    {
        if (weapon == null)
        {
            Transform weaponPar = transform.Find("Weapon");
            // Later matches overwrite earlier ones, so the last active child under Weapon is
            // picked.
            for (int i = 0; i < weaponPar.childCount; i++)
            {
                if (weaponPar.GetChild(i).gameObject.activeSelf)
                {
                    weapon = weaponPar.GetChild(i).gameObject.GetComponent<Weapon>();
                }
            }
        }
        // The local dead flag stops the death coroutine from starting again on the following
        // frames.
        if (GetComponent<Attribute>().dead&&!dead)
        {
            dead = true;
            StartCoroutine(DeadAnima());
        }
       
        if (AKey())
        {
            if (situation == 1)
            {
                return;
            }
            if (weapon != null&&weapon.enabled)
            {
                int CP = GetComponent<Attribute>().CP;
                weapon.Attack(CP, 0);
            }
        }

    }
    //刷新负重状态
    public void RefreshWeight()
    {
        // A ratio above 1 means carried weight exceeds weightBearing. For example, 12.5 / 10 =
        // 1.25 gives stage 2, and any ratio up to 1 gives stage 0.
        if (allItemsWeight() / weightBearing > 1)
        {
            weightStage = 2;
        }
        else
        {
            weightStage = 0;
        }
        UIManager._instance.ActiveWeightTiao();
    }
    //找到所有物品，计算负重
    public float allItemsWeight()
    {
        GameObject player = GameManager._instance.GetPlayer();
        Knapsack bag = player.GetComponent<Player>().bag;
        Knapsack equip = player.GetComponent<Player>().equips;
        Knapsack weapons = player.GetComponent<Player>().weapons;
        float weight = 0;
        for (int i = 0; i < bag.items.Count; i++)
        {
            Item item = bag.items[i];
            if (item != null)
            {
                // Bag items count once per held unit, so weight 0.5 with hold 3 adds 1.5. Equipped
                // items and weapons count once each.
                for (int h = 0; h < item.hold; h++)
                {
                    weight += item.weight;
                }
            }
        }
        for (int i = 0; i < equip.items.Count; i++)
        {
            Item item = equip.items[i];
            if (item != null)
            {
                weight += item.weight;
            }
        }
        for (int i = 0; i < weapons.items.Count; i++)
        {
            Item item = weapons.items[i];
            if (item != null)
            {
                weight += item.weight;
            }
        }
        // Rounded to two decimals to trim float error from the repeated additions.
        weight = (float)Math.Round(weight, 2);
        return weight;
    }
    //死亡动画
    private IEnumerator DeadAnima()
    {
        string p = Application.persistentDataPath + "/byBin.txt";
        if (File.Exists(p))
        {
            File.Delete(p);
        }
        UIManager._instance.CloseAllUIHPExcept();
        // Time scale is reset so the scaled WaitForSeconds calls below run at normal speed.
        Time.timeScale = 1;
        moveOK = false;
        deriction = false;
        AudioManager._instance.PauseBGMAndBGS();
        yield return new WaitForSeconds(0.5f);
        // Hides every child, then shows only the health bar and the death animation.
        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).gameObject.SetActive(false);
        }
        transform.Find("血条").gameObject.SetActive(true);
        transform.Find("死亡动画").gameObject.SetActive(true);
        yield return new WaitForSeconds(1.0f);
        while (true)
        {
            // The size lerps toward 1. Starting from 4, the die animation starts below 3, time
            // halves below 2, and the loop ends at or below 1.1.
            Camera.main.orthographicSize = Mathf.Lerp(Camera.main.orthographicSize, 1f, Time.deltaTime * 3);
            if (Camera.main.orthographicSize < 3f)
            {
                transform.Find("死亡动画").gameObject.GetComponent<Animator>().SetBool("IsDie",true);
            }
            if(Camera.main.orthographicSize<2)
            {
                // A half time scale halves Time.deltaTime, so the last part of the zoom slows
                // down.
                Time.timeScale = 0.5f;
            }
            if (Camera.main.orthographicSize - 1 <= 0.1)
            {
                break;
            }
            yield return null;
        }
        yield return new WaitForSeconds(0.5f);
        Time.timeScale = 1;
        yield return new WaitForSeconds(0.5f);
        // canResurrectionTimes starts at 1, so one revival is offered by default. The count drops
        // before the ad result is known.
        if (canResurrectionTimes>=1)
        {
            canResurrectionTimes--;
            // The callback goes into a static field on UIPlayAd. On success it switches the
            // animator from IsDie to Resurrection; on failure the GameOver scene loads.
            UIPlayAd.adPlaySuccessCallBack = (success) =>
            {
                if (success)
                {
                    transform.Find("死亡动画").gameObject.GetComponent<Animator>().SetBool("IsDie", false);
                    transform.Find("死亡动画").GetComponent<Animator>().SetBool("Resurrection", true);
                }
                else
                {
                    GameOver();
                }
            };
            UIManager._instance.OpenAdUI("是否观看广告进行复活？","YOUR_AD_UNIT_ID");
        }
        else
        {
            GameOver();
        }
    }
    //死而复生，恢复玩家一切
    public void Resurrection()
    {
        UIManager._instance.ResurrectionOpenUI();
        AudioManager._instance.RecoveryBGMAndBGS();
        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).gameObject.SetActive(true);
        }
        transform.Find("死亡动画").GetComponent<Animator>().SetBool("Resurrection", false);
        transform.Find("死亡动画").gameObject.SetActive(false);
        moveOK = true;
        deriction = true;
        // Clearing Attribute.dead as well as the local flag matters: otherwise Update would
        // restart the death coroutine on the next frame.
        GetComponent<Attribute>().HP = GetComponent<Attribute>().MHP;
        GetComponent<Attribute>().dead = false;
        dead = false;
        Time.timeScale = 1;
        // Undoes the death zoom by setting the camera size back to 4.
        Camera.main.orthographicSize = 4;
        GetComponent<Attribute>().invincible = true;
        GetComponent<Attribute>().invincibleTime = 5;
        GetComponent<Attribute>().DisplayText(Color.white,"复活剩余"+ canResurrectionTimes+"次",false);
        GetComponent<Attribute>().DisplayText(Color.white, "获得5秒无敌时间！", true);
    }
    /// <summary>
    /// Blocks only FixedUpdate movement; attacking in Update still works. Overlapping calls share
    /// one flag, so the first to finish turns movement back on.
    /// </summary>
    public IEnumerator CannotMove(float time)
    {
        moveOK = false;
        yield return new WaitForSeconds(time);
        moveOK = true;
    }
    void GameOver()
    {
        SceneManager.LoadScene("GameOver");
    }

    //切换为近战武器
    public void SetWeapon()
    {
        // Takes the first child under Weapon and resets its local position to bodyPoint and its
        // world rotation to the player's.
        weapon = transform.Find("Weapon").GetChild(0).GetComponent<Weapon>();
        weapon.transform.localPosition = weapon.bodyPoint;
        weapon.transform.eulerAngles = transform.eulerAngles;
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.tag=="Weapon")
        {
            // Only the most recently entered weapon trigger is kept. Leaving any weapon trigger
            // clears it.
            nearweapon=collision.GetComponent<Weapon>();
        }
    }
    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.tag == "Weapon")
        {
            nearweapon = null;
        }
    }


    private void OnDisable()
    {
        // Clears the touch flag so attacks do not resume on their own when the component is
        // enabled again.
        AKeyFalse();
    }
}
