/*
 * While enabled, this adds its lucky amount to the player's Move.lucky, and disabling subtracts
 * the same amount. Enable and disable must therefore come in pairs, and lucky must not change in
 * between.
 */
using UnityEngine;

public class LuckyBuff : MonoBehaviour
{

    public int lucky;

    public int dpR=1000;
    void OnEnable()
    {

        GameObject g = GameManager._instance.GetPlayer();
        g.GetComponent<Move>().lucky = g.GetComponent<Move>().lucky + lucky;

    }

    void OnDisable()
    {

        GameObject g = GameManager._instance.GetPlayer();
        g.GetComponent<Move>().lucky = g.GetComponent<Move>().lucky -  lucky;

    }


}
