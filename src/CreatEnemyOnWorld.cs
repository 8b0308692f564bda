/*
 * Spawns enemies in two ways: on a timer in FixedUpdate until RandomWorld's nowEnemy reaches
 * maxEnemy, and in bursts whenever this object's Attribute reports attacked, limited by
 * attackedCD. Both pick a prefab by weighted rejection sampling over arrays matched by index.
 * CreateEnemy instantiates the prefab here, parents it under 随机世界/怪物 and optionally hands it to
 * RandomWorld for placement.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.U2D;

public class CreatEnemyOnWorld : MonoBehaviour
{
    public RandomWorld world;

    //被动生成怪物的数组
    public GameObject[] enemy;//生成的的怪物
    /// <summary>
    /// Must be the same length as enemy, with each entry a percent weight.
    /// </summary>
    public int[] range;//对应的生成几率，用百分比表示
    public float creatTime = 1;//每多久时间检测一次，提高数量
    private float timer;//计时器
    public bool randomPosition;//在范围内随机分配生成的位置，边上防止卡墙内
    public bool nearWater;//检测范围内的水，在水边生成

    //受击生成怪物的数组  范围不能随机，防止太远，距离和群怪数量非常重要
    public GameObject[] attackedCreatEnemy;//受击生成怪物(使用受击所在地为中心)
    public int[] attackedRange;//对应的生成几率，用百分比表示
    public int attackedNum;//一次攻击生成几次
    public int attackedCD;//受击生成后停止生成的冷却
    private float attackedTimer;//布尔错误，报错转而用计时器



    private void Update()
    {
        // attackedTimer at 0 means ready. Setting it to attackedCD blocks new bursts, and the
        // return skips the countdown on this frame.
        if (GetComponent<Attribute>() != null && GetComponent<Attribute>().attacked && attackedTimer == 0)
        {
            StartCoroutine(AttackedCreateEnemy());
            attackedTimer = attackedCD;
            return;
        }
        if (attackedTimer != 0)
        {
            // Clamped to exactly 0 so the readiness check above can match it.
            attackedTimer -= Time.deltaTime;
            if (attackedTimer <= 0)
            {
                attackedTimer = 0;
            }
        }
    }

    //创建怪物
    void CreateEnemy(GameObject prefab, bool nearPlayer = false)
    {
        //将范围内生成的怪物设置成变动地图下的子物体，方便随机世界变动
        GameObject g = Instantiate(prefab, transform.position, Quaternion.identity);
        // The world object is looked up by name on every spawn.
        GameObject c = GameObject.Find("随机世界");
        g.transform.SetParent(c.transform.Find("怪物"));
        if (nearPlayer)
        {
            g.GetComponent<EnemyAi>().nearPlayer = true;
        }

        if (randomPosition)
        {
            world.SetRandomEnemy(g);
        }

        // If both flags are set, both RandomWorld calls run, with SetRandomPositionNearWater last.
        if (nearWater)
        {
            world.SetRandomPositionNearWater(g);
        }
    }

    private void FixedUpdate()
    {
        if (world == null)
        {
            // Found by name on the first physics step if not assigned in the inspector.
            world = GameObject.Find("随机世界").GetComponent<RandomWorld>();
        }
        // The cap check comes before the timer advances, so no time builds up while the world is
        // full.
        if (world.nowEnemy >= world.maxEnemy)
        {
            return;
        }
        timer += Time.fixedDeltaTime;
        if (timer >= creatTime)//按照生成时间生成
        {
            int re;
            do
            {
                re = Random.Range(0, enemy.Length);
            } while (Random.Range(0, 100) >= range[re]);//关键，使用循环，使生成几率越高，会被抽到概率越高
            CreateEnemy(enemy[re]);
            timer = 0;
        }
    }

    private IEnumerator AttackedCreateEnemy()
    {
        // After 0.5 seconds, attackedNum enemies spawn 0.5 seconds apart, each set to approach the
        // player. This means each prefab needs EnemyAi.
        yield return new WaitForSeconds(0.5f);
        for (int i = 0; i < attackedNum; i++)
        {
            int re;
            do
            {
                re = Random.Range(0, attackedCreatEnemy.Length);
            } while (Random.Range(0, 100) >= attackedRange[re]);//关键，使用循环，使生成几率越高，会被抽到概率越高
            CreateEnemy(attackedCreatEnemy[re], true);
            yield return new WaitForSeconds(0.5f);
        }
    }
}
