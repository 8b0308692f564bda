/*
 * While it has no target, this crab may stop to blow bubbles, and CloseBubble resumes wandering
 * and detection.
 */
using UnityEngine;

public class EnemyCrab : EnemyBothSides
{
    private int bubble=20;
    private float NoHateTime = 0;

    public override void NoHateDef()
    {
        // Checked about once per second of physics time, with a 20 in 100 chance to start
        // bubbling. Bubbling turns off wandering and detection until CloseBubble.
        if (NoHateTime >= 1)
        {
            if (Anima.GetBool("Bubble") == false && Random.Range(0, 100) < bubble)
            {
                Anima.SetBool("Bubble", true);
                Anima.SetBool("IsRun", false);
                randomMove = false;
                nearPlayer = false;
            }

            NoHateTime = 0;
        }
        else
        {
            NoHateTime += Time.fixedDeltaTime;
        }
      
    }

    public void CloseBubble()
    {
        Anima.SetBool("Bubble", false);
        randomMove = true;
        nearPlayer = true;
    }
}
