/*
 * Sits on a child of an enemy. The first time the parent's EnemyAi gets an hTarget, it enables its
 * BoxCollider2D for 0.2 seconds. During that window, each untargeted enemy it touches whose 地图血条
 * object shares this parent's name adopts the same target, approaches and opens its sign. call is
 * never reset, so this happens once per object.
 */
using UnityEngine;

public class CallHelp : MonoBehaviour
{
    private EnemyAi ai;
    bool call;//标记
    private void Start()
    {
        // The parent must carry EnemyAi, because Update reads ai.hTarget every frame.
        ai = transform.parent.GetComponent<EnemyAi>();
    }

    void Update()
    {
        if (ai.hTarget != null && !call)
        {
            CallNearEnemy();
        }
    }

    void CallNearEnemy()
    {
        call = true;
        GetComponent<BoxCollider2D>().enabled = true;
        // Invoke by method name closes the trigger window 0.2 seconds later.
        Invoke("CloseBox", .2f);
    }

    void CloseBox()
    {
        GetComponent<BoxCollider2D>().enabled = false;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        EnemyAi e = collision.GetComponent<EnemyAi>();
        if (e != null)
        {
            // Component.name is the name of the GameObject it sits on. So enemies are matched by
            // the name of their 地图血条 child.
            string enemyName = transform.parent.Find("地图血条").GetComponent<MapBloodTiao>().name;
            if (collision.transform.Find("地图血条") != null && collision.transform.Find("地图血条").GetComponent<MapBloodTiao>().name == enemyName)
            {
                // Enemies that already have a target keep it.
                if (e.hTarget == null)
                {
                    e.hTarget = ai.hTarget;
                    e.nearPlayer = true;
                    e.OpenSign();
                }
            }
        }
    }
}
