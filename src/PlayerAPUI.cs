/*
 * Mirrors the player's AP against MAP on a Slider and a "value/max" text every frame, retrying the
 * player lookup until GameManager returns one.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerAPUI : MonoBehaviour
{

    GameObject player;
    public GameObject text;

    int Mvalue;
    int value;
    Slider slider;
    // Use this for initialization
    void Start()
    {
        player = GameManager._instance.GetPlayer();
        slider = gameObject.GetComponent<Slider>();

    }

    // Update is called once per frame
    void Update()
    {
        if (player == null)
        {
            player = GameManager._instance.GetPlayer();
            if (player == null)
            {
                return;
            }
        }
        Mvalue = player.GetComponent<Attribute>().MAP;
        value = player.GetComponent<Attribute>().AP;

        // Max is set before value so the new value is not clamped to an older, smaller max; e.g.
        // AP 40 of MAP 120 reads "40/120".
        slider.maxValue = Mvalue;
        slider.value = value;

        text.GetComponent<Text>().text = value + "/" + Mvalue;


    }
}
