using UnityEngine;

/// <summary>
/// 石化：ok时（石剑蓄力挥砍中）碰到的敌人变成石头，不再行动
/// </summary>
public class TurnStone : MonoBehaviour
{
    public bool ok;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (ok && collision.GetComponent<EnemyAi>() != null)
        {
            collision.GetComponent<EnemyAi>().enabled = false;
            collision.GetComponent<SpriteRenderer>().color = Color.gray;
        }
    }
}
