/*
 * A flying enemy. In stage 3 its hate handling drifts slowly at random and skips the base logic;
 * otherwise it chases with faster rates. Its approach aims one unit short of the player, on the
 * side facing it, and a random amount above.
 */
using UnityEngine;

public class BloodSucker : EnemyAi
{
    public int minY = 2;//y方向的偏移值
    public int maxY = 8;

    public override void HateDef()
    {
        if (attackStage == 3)
        {
            mRate = 0.5f;
            sRate = 0;
            randomMove = true;
            RefreshHD();
        }
        else
        {
            // For stages other than 3, the faster rates are set and refreshed before base HateDef
            // runs.
            mRate = 1f;
            sRate = 8;
            randomMove = false;
            RefreshHD();
            base.HateDef();
        }
    }

    //重写靠近玩家的方式
    public override void NearMode()
    {
        Vector2 aimPoint = hTarget.transform.position;
        Vector2 selfPos = Target.transform.position;
        if (aimPoint.x > selfPos.x)
        {
            // The offset scales with localScale.x. At scale 1 with the player to the right, the
            // aim point is 1 unit left of the player.
            aimPoint.x -= 1 * transform.localScale.x;//怪物的正面面向的是玩家，所以加1个偏移
        }
        else
        {
            aimPoint.x += 1 * transform.localScale.x;
        }
        // Integer Random.Range excludes maxY, so the defaults give 2 to 7, which is 0.2 to 0.7
        // units up.
        aimPoint.y += Random.Range(minY, maxY) / 10f;//偏移玩家，绕后
        Vector2 direction = (aimPoint - selfPos).normalized;
        // The direction is normalized, so the force pushed each call equals Speed whatever the
        // distance.
        rBody.AddForce(direction * Speed);
    }
}
