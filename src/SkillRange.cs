/*
 * Remembers the object of the last Player-tagged collider to enter the trigger, and clears it only
 * when that same object leaves.
 */
using UnityEngine;

/// <summary>
/// 技能范围：记录在范围内的玩家
/// </summary>
public class SkillRange : MonoBehaviour
{
    public GameObject Target;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "Player")
        {
            Target = collision.gameObject;
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject == Target)
        {
            Target = null;
        }
    }
}
