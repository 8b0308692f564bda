/*
 * Toggles the menu by flipping the animator's IsFly flag and swapping which panel is shown: hm
 * while flown out, hd otherwise.
 */
using UnityEngine.UI;
using UnityEngine;

public class UIMenu : MonoBehaviour
{
    //菜单血条动画器组件
    public Animator anima;
    //菜单时功能面板
    public GameObject hm;
    //血条面板
    public GameObject hd;
    //飞出
    private void FlyInto()
    {
        anima.SetBool("IsFly", true);
        hm.gameObject.SetActive(true);
        hd.gameObject.SetActive(false);
    }
    //飞回去
    private void FlyOut()
    {
        anima.SetBool("IsFly", false);
        hm.gameObject.SetActive(false);
        hd.gameObject.SetActive(true);
    }
    //功能按钮
    public void ControlFly()
    {
        // The animator's current flag is the only state kept, so each call reverses the previous
        // one.
        if (anima.GetBool("IsFly"))
        {
            FlyOut();
        }
        else
        {
            FlyInto();
        }
    }
}
