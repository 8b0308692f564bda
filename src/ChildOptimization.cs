/*
 * Once every `time` seconds of physics steps, each child farther than dis from the player is
 * deactivated and each nearer child is activated. The player is fetched from GameManager on first
 * need.
 */
using System.Collections.Generic;
using UnityEngine;

public class ChildOptimization : MonoBehaviour
{
    public int dis;//开始的距离
    GameObject player;

    /// <summary>
    /// Starting at 1 makes the first check run on the first physics step when time is left at 1.
    /// </summary>
    private float timer=1;//因为子物体渲染和碰撞比较小，所以不需要频繁优化，执行速度可以延迟
    public float time = 1f;

    Dictionary<GameObject, float> rg;

    private void FixedUpdate()
    {
        timer += Time.fixedDeltaTime;
        if (timer >= time)
        {
            for (int i = 0; i < transform.childCount; i++)
            {
                if (player == null)
                {
                    player = GameManager._instance.GetPlayer();
                }
                // The distance is 2D, so z is ignored. A child exactly dis away counts as near and
                // stays active.
                if (Vector2.Distance(transform.GetChild(i).position, player.transform.position) > dis)
                {
                    transform.GetChild(i).gameObject.SetActive(false);
                }
                else
                {
                    transform.GetChild(i).gameObject.SetActive(true);
                }
            }
            // Any overshoot past time is discarded, not carried into the next interval.
            timer = 0;
        }
    }
}
