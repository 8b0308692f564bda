/*
 * Drives the on-screen skill bar. Each slot child holds an Item in ItemReceive, and the slot's
 * child 0 is a Button whose own child 0 is a cooldown overlay with a fill Image and a Text.
 * ChangeSkill, RefreshAllImage and RefreshChild keep icons and slot visibility in step with the
 * Items, and ChangeSkill also notifies UISkillManeger. A press runs OnMouseDown, which
 * instantiates the skill prefab. For aimed skills, Update then calls RefreshFollowMouse each
 * frame, treating the button as a joystick that writes horizontal and vertical and turns the aim
 * cursor. OnMouseUp resets the stick, sets nowCD and fires the instance. UseOver starts the
 * RefreshCD countdown, and RefreshSkillCanUse enables or disables buttons from SkillCanUse and
 * nowCD.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class UIUseSkill : MonoBehaviour
{
    /// <summary>
    /// Both axes are written by RefreshFollowMouse, rounded to two decimals, and set back to 0 by
    /// ZeroAxis.
    /// </summary>
    public float horizontal;//x坐标轴（-1~1）
    public float vertical;//y坐标轴（-1~1）

    /// <summary>
    /// True from OnMouseDown of an aimed skill until ZeroAxis runs on release.
    /// </summary>
    bool followMouse;//方向跟随鼠标（电脑端使用）
    /// <summary>
    /// Chooses which slot's knob RefreshFollowMouse drags and ZeroAxis recentres.
    /// </summary>
    int skillIndex;//当前使用那个技能
    GameObject cursor;//方向光标
    GameObject skillG;//使用的技能
    GameObject uiSkillManager;
    /// <summary>
    /// Counts up while the button is held until it reaches momentReleaseTime. Below that the cursor
    /// copies the weapon's angle, and at or above it the stick aims.
    /// </summary>
    float timer;//长按滑动时间
    float momentReleaseTime=0.15f;//在指定时间之内为发射状态，松开发射


    void OnEnable()
    {
        // Unity stops coroutines when an object is deactivated. Re-enabling restarts the countdown
        // for any slot whose nowCD is nonzero, and it resumes from the stored remainder.
        RefreshAllCD();
    }

    void Start()
    {
        RefreshAllImage();
        RefreshChild();
    }

    public void RefreshAllCD()//刷新冷却
    {
        // Returns early if the bar has no children; otherwise it assumes at least three.
        if (transform.childCount != 0)
        {
            for (int i = 0; i < 3; i++)
            {

                Transform child = transform.GetChild(i);
                if (child.gameObject.activeSelf)
                {
                    Item skill = child.GetComponent<ItemReceive>().item;
                    if (skill != null)
                    {
                        if (skill.nowCD != 0)
                        {
                            UseOver(i);
                        }
                    }
                }
            }
        }
    }

    void Update()
    {
        if (uiSkillManager == null)
        {
            uiSkillManager = GameObject.Find("UISkillManager");
        }
        if (followMouse)
        {
            RefreshFollowMouse();
        }
    }

    #region 增加、刷新异能

    public void ChangeSkill(int index, Item skill)//将一个技能更改为另一个技能
    {
        // After the Item and icon are set, RefreshChild hides slots that are now empty.
        // uiSkillManager is filled in by Update, so at least one Update must have run before this.
        Transform button = transform.GetChild(index);
        button.GetComponent<ItemReceive>().item = skill;//替换预制体
        if (skill != null)
        {
            button.GetChild(0).gameObject.SetActive(true);
            button.GetChild(0).GetComponent<Image>().sprite = skill.GetSkillImage();
        }
        else
        {
            button.GetChild(0).gameObject.SetActive(false);
        }
        RefreshChild();
        uiSkillManager.GetComponent<UISkillManeger>().RefreshSkill();
    }

    public void RefreshAllImage()//刷新所有按键的异能
    {
        for (int i = 0; i < 3; i++)
        {
            Transform button = transform.GetChild(i);
            Item skill = button.GetComponent<ItemReceive>().item;
            if (skill != null)
            {
                button.GetChild(0).gameObject.SetActive(true);
                button.GetChild(0).GetComponent<Image>().sprite = skill.GetSkillImage();
            }
            else
            {
                button.GetChild(0).gameObject.SetActive(false);
            }
            RefreshChild();
        }
    }

    public void RefreshChild()//刷新虚拟按键数量
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform child = transform.GetChild(i);
            // Slots without an Item are deactivated, so the bar only shows equipped skills.
            if (child.GetComponent<ItemReceive>().item == null)
            {
                child.gameObject.SetActive(false);
            }
            else
            {
                child.gameObject.SetActive(true);
            }
        }
    }

    #endregion

    #region 技能使用

    public void UseSkill(int index)//使用技能
    {
        Transform button = transform.GetChild(index);
        Item skill = button.GetComponent<ItemReceive>().item;
        if (skill != null)
        {
            // Disables the button, then spawns the skill prefab at the player's position. The
            // instance is tagged with the slot index and parented to the player so it moves with
            // them.
            button.GetChild(0).GetComponent<Button>().interactable = false;
            GameObject player = GameManager._instance.GetPlayer();
            player.GetComponent<Attribute>().DisplayText(Color.white, "使用了小金人", false);
            GameObject skillObject = Instantiate(skill.gameObject, player.transform.position, Quaternion.identity);

            skillObject.GetComponent<SkillBase>().uiIndex = index;
            skillObject.transform.SetParent(player.transform);

        }
    }

    public void OnMouseDown(int index)//按下
    {
        // A non-interactable button, whether cooling down or unusable, ignores the press;
        // OnMouseUp checks the same thing.
        if (!transform.GetChild(index).GetChild(0).GetComponent<Button>().interactable)
        {
            return;
        }
        Item skill = transform.GetChild(index).GetComponent<ItemReceive>().item;
        skillIndex = index;
        // The instance carries the slot index and Item. directUse skills skip the aiming phase, so
        // the release alone fires them.
        skillG = Instantiate(skill.gameObject);
        skillG.GetComponent<SkillBase>().uiIndex = index;
        skillG.GetComponent<SkillBase>().skill = skill;
        if (skill.directUse==false)
        {
            timer = 0;
            followMouse = true;
            // cursor is only assigned when the instance has a "方向光标" child.
            if (skillG.transform.Find("方向光标") != null)
            {
                cursor = skillG.transform.Find("方向光标").gameObject;
            }
        }
    }

    void RefreshFollowMouse()
    {
        // The timer stops growing once it reaches the threshold.
        if (timer < momentReleaseTime)
        {
            timer += Time.deltaTime;
        }
        Vector2 pointer;
        // With touches present, the touch nearest this bar is used; otherwise the mouse position
        // is used.
        if (Input.touchCount > 0)
        {
            pointer = Input.GetTouch(GetNearTouchIndex()).position;
        }
        else
        {
            pointer = Input.mousePosition;
        }
        // The knob jumps to the pointer, and its anchored offset within the slot is then clamped
        // to a circle of radius half the slot width. For a 200-wide slot the radius is 100, so an
        // offset of (150, 0) becomes (100, 0) and horizontal becomes 1.
        transform.GetChild(skillIndex).GetChild(0).position = pointer;
        float radius = transform.GetChild(skillIndex).GetComponent<RectTransform>().sizeDelta.x / 2;
        Vector2 p = transform.GetChild(skillIndex).GetChild(0).GetComponent<RectTransform>().anchoredPosition;
        if (Vector2.Distance(Vector2.zero, p) > radius)
        {
            transform.GetChild(skillIndex).GetChild(0).GetComponent<RectTransform>().anchoredPosition = p.normalized * radius;
        }
        p = transform.GetChild(skillIndex).GetChild(0).GetComponent<RectTransform>().anchoredPosition;
        horizontal = p.x / radius;
        vertical = p.y / radius;
        horizontal = (float)Math.Round(horizontal, 2);
        vertical = (float)Math.Round(vertical, 2);
        horizontal = Mathf.Clamp(horizontal, -1, 1);
        vertical = Mathf.Clamp(vertical, -1, 1);
        if (cursor != null)
        {
            if (timer >= momentReleaseTime)//旋转
            {
                float x = horizontal;
                float y = vertical;
                // While aiming, any nonzero x turns the player to y angle 180 for x > 0 or 0
                // otherwise, but only when Move.deriction is true.
                if (x!=0)
                {
                    GameObject player = GameManager._instance.GetPlayer();
                    if (player.GetComponent<Move>().deriction == true)//修复当人物翻转后，瞄准匪夷所思的问题
                    {
                        int yAngle = x > 0 ? 180 : 0;
                        player.transform.localEulerAngles = new Vector3(0, yAngle, 0);
                    }
                }
                // x is made non-negative so Atan2(-y, x) stays within -90..90. For x = -0.5 and y
                // = 0.5 that gives -45 degrees; y = 0 forces 0, and a centred stick leaves the
                // last aim.
                if (x < 0)
                {
                    x = -x;
                }
                float angle = Mathf.Atan2(-y, x) * Mathf.Rad2Deg;
                if (y == 0)
                {
                    angle = 0;
                }
                if (y != 0 || x != 0)
                {
                    RotateAroundTo(angle, cursor.transform, cursor.transform.Find("轴点").position);
                }
            }
            else if (timer < momentReleaseTime)
            {
                print("执行了");
                // Before the threshold, the cursor takes the z angle of the first active child
                // under the player's "Weapon". If no child is active, it takes the angle of
                // "Weapon" itself.
                Transform weapon = GameManager._instance.GetPlayer().transform.Find("Weapon");
                for (int i = 0; i < weapon.childCount; i++)
                {
                    if (weapon.GetChild(i).gameObject.activeSelf)
                    {
                        weapon = weapon.GetChild(i);
                        break;
                    }
                }
                float angle = weapon.localEulerAngles.z;
                RotateAroundTo(angle, cursor.transform, cursor.transform.Find("轴点").position);
            }
        }
    }

    public void OnMouseUp(int index)//松开
    {
        // The release is ignored when the button is disabled or no instance came from OnMouseDown.
        if (!transform.GetChild(index).GetChild(0).GetComponent<Button>().interactable||skillG==null)
        {
            return;
        }
        if (cursor != null)
        {
            cursor.SetActive(false);
        }
        ZeroAxis();
        print("执行了");
        // Order: disable the button, set nowCD to the full cooldown, pay costs, then run the
        // skill. The visible countdown only starts when UseOver is called.
        transform.GetChild(index).GetChild(0).GetComponent<Button>().interactable = false;
        Item skill = transform.GetChild(index).GetComponent<ItemReceive>().item;
        skill.nowCD = skill.GetCD();
        skillG.GetComponent<SkillBase>().SkillConsume();//体力和异能消耗
        skillG.GetComponent<SkillBase>().UseSkill();//使用技能
    }

    void ZeroAxis()
    {
        followMouse = false;
        // Puts the slot's knob back at its centre.
        transform.GetChild(skillIndex).GetChild(0).GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
        horizontal = 0;
        vertical = 0;
    }

    #endregion

    #region 技能冷却恢复

    public void UseOver(int index)//法术使用完毕
    {
        Transform spellButton = transform.GetChild(index);
        Item skill = spellButton.GetComponent<ItemReceive>().item;
        if (skill != null)
        {
            // The cooldown overlay is the button's first child, which is the slot's grandchild.
            Transform cd = spellButton.GetChild(0).GetChild(0);

            StartCoroutine(RefreshCD(cd, skill));
        }
    }

    IEnumerator RefreshCD(Transform cdt,Item skill)//刷新CD
    {
        print("刷新CD");
        // A zero nowCD starts a full cooldown; a nonzero value resumes the time left.
        if (skill.nowCD==0)
        {
            skill.nowCD = skill.GetCD();
        }
        cdt.gameObject.SetActive(true);
        cdt.GetComponent<Image>().fillAmount = 1;
        Text cdText = cdt.GetChild(0).GetComponent<Text>();
        cdText.text = Math.Round(skill.nowCD, 1).ToString();
        yield return new WaitForSeconds(0.1f);
        while (true)
        {
            // Ticks every 0.1 s. For a 3 s cooldown, after 1 s the fill is about 0.667 and the
            // text is "2.0"; ".0" is appended when rounding leaves a whole number.
            skill.nowCD -= 0.1f;
            cdt.GetComponent<Image>().fillAmount = skill.nowCD / skill.GetCD();
            cdText.text = Math.Round(skill.nowCD, 1).ToString();
            if (!cdText.text.Contains("."))
            {
                cdText.text += ".0";
            }
            if (skill.nowCD <= 0)
            {
                skill.nowCD = 0;
                cdt.gameObject.SetActive(false);
                // When the timer ends, the button re-enables if its slot is empty or the skill is
                // currently usable. Otherwise RefreshSkillCanUse re-enables it later.
                Item slotSkill = cdt.parent.parent.GetComponent<ItemReceive>().item;
                if (slotSkill == null || slotSkill.gameObject.GetComponent<SkillBase>().SkillCanUse())
                {
                    cdt.parent.GetComponent<Button>().interactable = true;
                }
                break;
            }
            yield return new WaitForSeconds(0.1f);
        }
    }

    public void RefreshSkillCanUse()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            Item skill = transform.GetChild(i).GetComponent<ItemReceive>().item;
            if (skill != null)
            {
                // The prefab's SkillBase gets this Item before SkillCanUse so the check uses it. A
                // usable skill that is still cooling keeps its state, and RefreshCD enables it
                // when the countdown ends.
                skill.gameObject.GetComponent<SkillBase>().skill = skill;
                if (!skill.gameObject.GetComponent<SkillBase>().SkillCanUse())
                {
                    transform.GetChild(i).GetChild(0).GetComponent<Button>().interactable = false;
                }
                else if (skill.gameObject.GetComponent<SkillBase>().SkillCanUse() && skill.nowCD == 0)
                {
                    transform.GetChild(i).GetChild(0).GetComponent<Button>().interactable = true;
                }
            }
        }
    }

    #endregion

    #region 瞄准方向

    public void RotateAroundTo(float angle, Transform t, Vector3 c)//削弱版RotateAround，使t的方向固定在angle，中心点为c
    {
        // Angles of 270 or more are shifted down by 360, so 350 becomes -10, matching the -90..90
        // targets. r is then the turn still needed, e.g. from 10 to 30 gives 20.
        float a = t.eulerAngles.z;
        if (a >= 270)
        {
            a -= 360;
        }
        float r = angle - a;
        if (angle != t.eulerAngles.z)
        {
            // rotation.y here is a quaternion component, so any flip of the object named "Player"
            // about y makes it nonzero and reverses the turn.
            if (GameObject.Find("Player").transform.rotation.y != 0)
            {
                r = -r;
            }
            t.RotateAround(c, new Vector3(0, 0, 1), r);
        }
    }

    #endregion

    #region 杂项

    int GetNearTouchIndex()//获取当前触屏中最近的手指位置
    {
        // Returns -1 with no touches. Otherwise it returns the index of the touch closest to this
        // object's position, and on ties the lowest index wins because the comparison is strict.
        if (Input.touchCount == 0)
        {
            return -1;
        }
        int nearestIndex = 0;
        float nearestDistance = Vector2.Distance(transform.position, Input.GetTouch(0).position);
        for (int i = 1; i < Input.touchCount; i++)
        {
            float distance = Vector2.Distance(transform.position, Input.GetTouch(i).position);
            if (distance < nearestDistance)
            {
                nearestDistance = distance;
                nearestIndex = i;
            }
        }
        return nearestIndex;
    }

    #endregion
}
