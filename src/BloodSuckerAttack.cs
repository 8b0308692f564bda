/*
 * Skill whose animation events pin the player: the hit event stops a player within 0.3 units, and
 * the end event frees it again.
 */
using UnityEngine;

public class BloodSuckerAttack : Skill {

    public override void AnimaSE()
    {
        GameObject target = Range.GetComponent<SkillRange>().Target;
        if (target != null && target.name == "Player")
        {
            if (Vector3.Distance(target.transform.position, transform.position) <= 0.3f)
            {
                target.GetComponent<Move>().StartCoroutine("CannotMove", 1);
            }
        }
    }

    public override void AnimaOverSE()
    {
        GameObject target = Range.GetComponent<SkillRange>().Target;
        if (target != null && target.name == "Player")
        {
            // This runs for the player whatever its distance, so moveOK is set true even when the
            // hit event did not stop the player.
            target.GetComponent<Move>().moveOK = true ;
        }
    }
}
