using System.Collections;
using UnityEngine;

/// <summary>
/// 石化：ok时（石剑蓄力挥砍中）碰到的敌人变成石头，不再行动；生命值耗尽时仍会死亡
/// </summary>
public class TurnStone : MonoBehaviour
{
    public bool ok;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        EnemyAi enemy = collision.GetComponent<EnemyAi>();
        if (ok && enemy != null)
        {
            enemy.enabled = false;
            collision.GetComponent<SpriteRenderer>().color = Color.gray;
            Attribute attribute = collision.GetComponent<Attribute>();
            if (attribute != null)
            {
                attribute.StartCoroutine(Die(enemy, attribute));
            }
        }
    }

    /// <summary>
    /// The stone enemy waits until its HP runs out; then its EnemyAi is turned back on, which handles the death
    /// (death clip, drops, the kill count).
    /// </summary>
    IEnumerator Die(EnemyAi enemy, Attribute attribute)
    {
        while (!attribute.dead)
        {
            yield return null;
        }
        enemy.enabled = true;
    }
}
