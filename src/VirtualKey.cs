/*
 * Links an on-screen button to the player's Move A key. It keeps fetching the player each frame
 * until it finds one. Down and Up press and release the key, and disabling also releases it so the
 * key cannot stay held.
 */
using UnityEngine;

public class VirtualKey : MonoBehaviour
{
    public GameObject player;


    private void Update()
    {
        if (player==null)
        {
            player = GameManager._instance.GetPlayer();
        }
    }
    public void Down()
    {
        if (player != null) {


            player.GetComponent<Move>().AKeyTrue();
        }

               
    }

    public void Up()
    {
        if (player != null)
        {


            player.GetComponent<Move>().AKeyFalse();
        }
    }

    private void OnDisable()
    {
        if (player != null)
        {


            player.GetComponent<Move>().AKeyFalse();
        }
    }
}
