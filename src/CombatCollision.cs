/*
 * A weapon hit box. When it touches an Attribute whose Tape reads 敌人, it recomputes damage from
 * the Player's Attribute plus the parent Weapon, shakes the camera once, plays the sound, calls
 * Hurt, runs the HurtAfter hook and records the enemy. Recorded enemies are skipped until
 * ClearEnemy empties the list. Without group, the collider turns off once any enemy is recorded.
 */
using System.Collections.Generic;
using UnityEngine;


public class CombatCollision : MonoBehaviour
{
    private int Aggressivity;//攻击力
    private int CP;//暴击率
    /// <summary>
    /// Persists across enables. Only ClearEnemy empties it.
    /// </summary>
    private List<GameObject> enemy = new List<GameObject>();//存储已经攻击过的敌人
    private bool real;//致伤，无法闪避
    public AudioClip audio;//攻击音效
    public bool group;//群伤

    //减少每次碰撞都执行这个脚本的次数
    public bool onlyOneAttack = true;
    public bool shake;//为了冲击摄像机震动的判断


    private void OnEnable()
    {
        GameObject player = GameObject.Find("Player");
        GameObject weapon = transform.parent.gameObject;
        // Needs an object named Player with an Attribute and a Weapon on the parent. Both stats
        // are the sum of the player and weapon values.
        Aggressivity = player.GetComponent<Attribute>().WS + weapon.GetComponent<Weapon>().Aggressivity;
        CP = player.GetComponent<Attribute>().CP + weapon.GetComponent<Weapon>().CP;
        real = weapon.GetComponent<Weapon>().real;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        GetComponent<PolygonCollider2D>().isTrigger = true;
        Attribute target = collision.GetComponent<Attribute>();
        if (target != null && target.Tape.ToString() == "敌人")
        {
            OnEnable();//PolygonCollider不会每次点击都执行OnEnable，所以提到外面
            if (!group)
            {
                // Without group, a second enemy touching after the first hit takes no damage and
                // disables the collider.
                if (enemy.Count >= 1)
                {
                    GetComponent<PolygonCollider2D>().enabled = false;
                    return;
                }
            }
            if (!shake)
            {
                // The shake plays only while shake is false. It is then set true, so later hits
                // skip it.
                Camera.main.GetComponent<CameraShake>().CallShake(0.35f);
                shake = true;
            }
            if (onlyOneAttack)
            {
                // If onlyOneAttack is false, the same enemy can be hurt again on re-entry and is
                // added to the list again.
                if (enemy.Contains(collision.gameObject))
                {
                    return;
                }
            }
            AudioManager._instance.PlaySE(audio);
            GameObject player = GameObject.Find("Player");
            // When real is true, CP is ignored and Hurt gets mode 3. Otherwise CP is a percent
            // chance of mode 2: CP 25 passes for Range values 0 to 24, which is 25 of 100.
            if (real)
            {
                target.Hurt(Aggressivity, 3, player);
            }
            else
            {
                if (Random.Range(0, 100) < CP)
                {
                    target.Hurt(Aggressivity, 2, player);
                }
                else
                {
                    target.Hurt(Aggressivity, 1, player);
                }
            }
            // HurtAfter runs after damage and before the enemy is recorded.
            HurtAfter(collision.gameObject);
            enemy.Add(collision.gameObject);
        }
    }
    public void ClearEnemy()
    {
        enemy.Clear();
    }
    //如对怪物造成击退    在子类里进行操作
    public virtual void HurtAfter(GameObject g) { }
}
