/*
 * UseItem applies an item's effects to the player when this object is created for it. Awake finds
 * "Player" and, when onPlayer is set, parents this object to it at onPlayerPositon. UseAllNum
 * calls UseOne num times, time seconds apart, then destroys this object. UseOne applies the item's
 * HP, percent-of-max-HP and experience values, and subclasses can override either method.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 使用物品的方法，每将物品放在这个物体上，就会触发一次这个方法
/// 示例：吃的、喝的东西
/// 可重写
/// </summary>
public class UseItem : MonoBehaviour
{
    public Item item;

    //要使用该物品的数量
    public int num = 1;
    //使用间隔
    public float time = 0.2f;
    //是否加载到玩家身上
    public bool onPlayer = true;
    /// <summary>
    /// 如果要加载到玩家身上，坐标
    /// </summary>
    public Vector2 onPlayerPositon;
    [HideInInspector]
    public GameObject player;

    private void Awake()
    {
        // Runs before any use, so player is set by the time UseOne needs it.
        player = GameObject.Find("Player");
        if (onPlayer)
        {
            transform.SetParent(player.transform);
            transform.localPosition = onPlayerPositon;
        }
    }

    /// <summary>
    /// 使用物品
    /// </summary>
    public virtual IEnumerator UseAllNum()
    {
        // With num at 0 or less nothing is applied and the object is destroyed at once.
        for (int i = 0; i < num; i++)
        {
            UseOne();
            yield return new WaitForSeconds(time);
        }
        // Waits time seconds after the last use before the object is removed.
        Destroy(gameObject);
    }

    /// <summary>
    /// 使用一次物品
    /// </summary>
    public virtual void UseOne()
    {
        // No item means no effect, but UseAllNum still waits and destroys the object.
        if (item == null)
        {
            return;
        }

        Attribute att = player.GetComponent<Attribute>();

        if (item.hp != 0)//增加Hp
        {
            // Started on the Attribute component, so the coroutine runs there and not on this
            // soon-destroyed object.
            att.StartCoroutine(att.ChangeHP(item.hp));
        }

        if (item.rHp != 0)//增加最大Hp百分比
        {
            // Percent of max HP, truncated: MHP 250 with rHp 10 gives 25, and MHP 95 with rHp 10
            // gives 9.5, which becomes 9.
            int hpGain = (int)(att.MHP / 100f * item.rHp);
            att.StartCoroutine(att.ChangeHP(hpGain, true));
        }

        if (item.exp != 0)//增加经验
        {
            // Any non-zero exp is passed on, including negative values.
            player.GetComponent<Player>().AddExp(item.exp);
        }

    }
}
