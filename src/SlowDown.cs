/*
 * Lowers the player's Move.Speed by speed for time seconds, then adds the same amount back.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SlowDown : State
{
    public float speed;
    public override IEnumerator Effect()
    {

        player.GetComponent<Move>().Speed -= speed;
        yield return new WaitForSeconds(time);
       
        player.GetComponent<Move>().Speed += speed;
        base.Effect();
    }
}
