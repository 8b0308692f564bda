/*
 * Tracks the Player-tagged and Item-tagged objects currently inside this 2D trigger: entering adds
 * them and leaving removes them.
 */
using System.Collections.Generic;
using UnityEngine;

public class EnemyView : MonoBehaviour
{
    public List<GameObject> player;//玩家列表
    public List<GameObject> item;//物品列表

    //当触发器触发碰撞时，可视范围检测到玩家与掉落物
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "Player")
        {
            // An object with two colliders is added twice, and each exit removes one entry.
            player.Add(collision.gameObject);
        }

        if (collision.tag == "Item")
        {
            item.Add(collision.gameObject);
        }

    }

    //当触发器结束碰撞时，可视范围检测到玩家与掉落物
    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.tag == "Player")
        {
            player.Remove(collision.gameObject);
        }

        if (collision.tag == "Item")
        {
            item.Remove(collision.gameObject);
        }

    }
}
