/*
 * Start uses the game manager's player when none was assigned, then runs Effect; the base Effect
 * only waits time seconds, so subclasses override it.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 状态效果（如减速）的基类，持续time秒
/// </summary>
public class State : MonoBehaviour
{
    public GameObject player;   //受到状态影响的玩家
    public float time;          //持续时间

    void Start()
    {
        if (player == null)
        {
            player = GameManager._instance.GetPlayer();
        }
        StartCoroutine(Effect());
    }

    public virtual IEnumerator Effect()
    {
        yield return new WaitForSeconds(time);
    }
}
