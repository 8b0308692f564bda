/*
 * Updates the health bar every frame. It reads MHP and HP from the player's Attribute, sets the
 * slider's range and value, colours the fill by the remaining fraction and writes a current/max
 * label such as 45/100.
 */
using UnityEngine;
using UnityEngine.UI;

public class HP : MonoBehaviour
{
    GameObject player;
    public GameObject fill,text;
    int Mvalue;
    int value;
    Slider slider;
    public Text level;
    void Start()
    {
        player = GameManager._instance.GetPlayer();
        slider = gameObject.GetComponent<Slider>();

    }

    // Update is called once per frame
    void Update()
    {
        // The player may not exist yet when Start runs, so the lookup is retried each frame and
        // the frame is skipped until a player is found.
        if (player == null)
        {
            player = GameManager._instance.GetPlayer();
            if (player == null)
            {
                return;
            }
        }

        Mvalue = player.GetComponent<Attribute>().MHP;
        value = player.GetComponent<Attribute>().HP;

        slider.maxValue = Mvalue;
        slider.value = value;

        // maxValue is a float, so the ratio is fractional: 30/100 gives 0.3, which is red, and 31
        // to 60 percent gives yellow.
        if (value / slider.maxValue <= 0.3)
        {
            fill.GetComponent<Image>().color = Color.red;
        }
        else if (value / slider.maxValue <= 0.6)
        {
            fill.GetComponent<Image>().color = Color.yellow;
        }
        else
        {
            fill.GetComponent<Image>().color = Color.green;
        }

        text.GetComponent<Text>().text = value.ToString() + "/" + Mvalue.ToString();
    }
}
