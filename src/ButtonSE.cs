/*
 * Plays the se clip through AudioManager as soon as a pointer presses the element; release does
 * nothing.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ButtonSE : MonoBehaviour,IPointerDownHandler,IPointerUpHandler {


    public AudioClip se;

    public void OnPointerDown(PointerEventData eventData)
    {
        AudioManager._instance.PlaySE(se);
    }

    public void OnPointerUp(PointerEventData eventData)
    {
  
    }

}
