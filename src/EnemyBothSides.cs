/*
 * Chases by aiming at a point beside the target instead of at it, and can wander briefly after an
 * attack. HateDef switches RandomMovement's tuning between these two modes before handing over to
 * the base chase.
 */
using UnityEngine;

public class EnemyBothSides : EnemyAi
{
    /// <summary>
    /// yMin and yDis bound a random vertical offset in tenths of a unit; yB picks upward when true,
    /// downward otherwise.
    /// </summary>
    public float yMin=0;
    /// <summary>
    /// Horizontal gap kept on the enemy's side of the target.
    /// </summary>
    public float xDis=1;
    public float yDis=5;
    public float moveRate=0.5f;
    public bool yB;
    public bool attackOverRandomMove;//攻击后会随机移动

    public override void  HateDef()
    {
        // In cooldown with attackOverRandomMove, a draw comes every moveRate seconds and sRate 0
        // makes each draw move. Otherwise mRate and sRate are forced back to 1 and 8, replacing
        // inspector values.
        if (attackStage==3&& attackOverRandomMove)//攻击后会有抽风
        {
            mRate = moveRate;
            sRate = 0;
            randomMove = true;
            RefreshHD();
        }
        else
        {
            mRate = 1;
            sRate = 8;
            randomMove = false;
            RefreshHD();

            base.HateDef();
        }
        
        
    }

    public override void NearMode()
    {
        Vector2 pVector = hTarget.transform.position;
        Vector2 targetVector = Target.transform.position;
        if (pVector.x > targetVector.x)
        {
            pVector.x -= xDis;
        }
        else
        {
            pVector.x += xDis;
        }
        // Example: enemy at (0,0), target at (5,0), xDis 1, yMin 0, yDis 5, yB true gives an aim
        // at x 4 and y between 0 and 0.5, rerolled every physics step.
        int yp = yB ? 1 : -1;
        pVector.y += (Random.Range(yMin, yDis) / 10f)*yp;

        Vector2 direction = (pVector - targetVector).normalized;

        rBody.AddForce(direction * Speed);
    }
}
