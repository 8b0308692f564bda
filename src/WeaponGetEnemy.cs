/*
 * Tracks enemies inside this trigger and picks the nearest for aiming. Enter adds objects whose
 * Attribute has Tape 敌人 and aim set, exit removes any 敌人, and stay removes objects that have an
 * EnemyAi but no Attribute. Weapon queries TargetEnemy about every half second.
 */
using System.Collections.Generic;
using UnityEngine;

public class WeaponGetEnemy : MonoBehaviour
{
    public GameObject targetEnemy;

    public List<GameObject> enemy = new List<GameObject>();

    public GameObject TargetEnemy()
    {
        if (enemy.Count == 0) return null;

        GameObject result = null;
        // Anything 9999 or more away is never chosen; destroyed entries fail the null test and are
        // skipped.
        float minDis = 9999;

        //遍历列表
        foreach (GameObject o in enemy)
        {
            //祛除空值
            if (o != null)
            {
                //求出当前对象与目标对象的距离
                float dis = Vector2.Distance(transform.position, o.transform.position);
                //比较当前对象与目标对象的距离值
                if (dis < minDis)
                {
                    result = o;
                    minDis = dis;
                }
            }
        }
        return result;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        Attribute at = collision.GetComponent<Attribute>();
        if (at != null && at.Tape.ToString() == "敌人" && at.aim == true)
        {
            // Added without a duplicate check, and each Remove call takes out one copy.
            enemy.Add(collision.gameObject);
        }
    }

    private void OnTriggerStay2D(Collider2D collision)
    {
        Attribute at = collision.GetComponent<Attribute>();
        EnemyAi ai = collision.GetComponent<EnemyAi>();
        if (at == null && ai != null)
        {
            enemy.Remove(collision.gameObject);
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        Attribute at = collision.GetComponent<Attribute>();
        if (at != null && at.Tape.ToString() == "敌人")
        {
            enemy.Remove(collision.gameObject);
        }
    }
}
