/*
 * Each frame shows this object's Image with the pig sprite when PlayerPrefs "PigMode" is 1, else
 * the infernal sprite when "地狱模式" is 1, else hides it.
 */
using UnityEngine;
using UnityEngine.UI;

public class ModeImage : MonoBehaviour
{
    public Sprite pigImage;
    public Sprite infernalImage;

    public void Update()
    {
        if (PlayerPrefs.GetInt("PigMode") == 1)
        {            
            GetComponent<Image>().enabled= true;
            GetComponent<Image>().sprite = pigImage;
        }
        else if (PlayerPrefs.GetInt("地狱模式") == 1)
        {
            GetComponent<Image>().enabled = true;
            GetComponent<Image>().sprite = infernalImage;
        }
        else
        {
            GetComponent<Image>().enabled = false;
        }
    }
}
