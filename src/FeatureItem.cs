/*
 * Drives one trait slot. SetFeature copies the assigned item's image and name into this Image and
 * its first child Text. BackDefault restores the placeholder sprite and a blank label, and Press
 * shows the item's information text.
 */
using UnityEngine;
using UnityEngine.UI;

//特质物品。
public class FeatureItem : MonoBehaviour
{
    [HideInInspector]
    public Item feature;
    public Sprite defaultSprite;

    public GameObject info;
    public void SetFeature()
    {
        GetComponent<Image>().sprite = feature.image;
        transform.GetChild(0).GetComponent<Text>().text = feature.itemName;
    }


    public void BackDefault()
    {
        GetComponent<Image>().sprite = defaultSprite;
        transform.GetChild(0).GetComponent<Text>().text = "";
    }

    public void Press()
    {
        // An empty slot leaves the info text as it was.
        if (feature != null)
        {
            info.GetComponent<Text>().text = feature.information;
        }
    }
}
