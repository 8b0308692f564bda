/*
 * SkillCanUse and SkillConsume compare the player's AP with the item's GetAPC cost and then deduct
 * it. UseSkill attaches the object to the player before calling ThreeOrder. UseOver passes uiIndex
 * to the skill bar and destroys the object.
 */
using UnityEngine;

/// <summary>
/// 异能的基类，挂在技能物品的实体预制体上。技能栏UIUseSkill创建它，先扣异能值再释放，
/// 子类在ThreeOrder里实现效果，效果结束时调用UseOver开始冷却。
/// </summary>
public class SkillBase : MonoBehaviour
{
    public int uiIndex;                 //所在的技能栏格子
    public Item skill;                  //技能物品
    public AudioClip[] audio;           //技能音效
    public Vector3 playerPosition;      //释放时相对玩家的位置
    public int skillStage;              //技能阶段：0未释放，1释放中，2结束

    //技能效果
    public virtual void ThreeOrder()
    {
    }

    //使用技能：跟随玩家并释放
    public void UseSkill()
    {
        // Parenting before ThreeOrder lets the effect move with the player.
        transform.SetParent(GameManager._instance.GetPlayer().transform);
        ThreeOrder();
    }

    //消耗异能值
    public void SkillConsume()
    {
        GameManager._instance.GetPlayer().GetComponent<Attribute>().FluctuateAP(-skill.GetAPC());
    }

    //异能值是否足够
    public bool SkillCanUse()
    {
        return GameManager._instance.GetPlayer().GetComponent<Attribute>().AP >= skill.GetAPC();
    }

    //使用完毕：技能栏开始冷却，销毁技能物体
    public void UseOver()
    {
        UISkillManeger._instance.skillUI.GetComponent<UIUseSkill>().UseOver(uiIndex);
        Destroy(gameObject);
    }
}
