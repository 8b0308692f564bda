/*
 * On start, gives every active UI Text in the scene the font set here.
 */
using UnityEngine;
using UnityEngine.UI;

public class FontSet : MonoBehaviour
{
    public Font font; 
    private void Start()
    {
        Text[] textArray = GameObject.FindObjectsOfType<UnityEngine.UI.Text>();
        foreach (Text text in textArray)
            text.font = font;
    }
}
