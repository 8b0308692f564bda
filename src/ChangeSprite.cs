/*
 * Two-state toggle for a UI Image. ok records which sprite is shown and Press flips it. OnEnable
 * reapplies the sprite that matches ok, so the image is right each time the object is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChangeSprite : MonoBehaviour
{
    public Sprite changeSprite;//图片更换目标
    public Sprite defaultSprite;//原始图片
    public bool ok;//让按钮一开始就启动点击效果
    private void OnEnable()
    {
        if (ok)
        {
            ChangeImageSprite();
        }
        else
        {
            BackImageSprite();
        }
    }

    //更换图片
    public void ChangeImageSprite()
    {
        // Both setters update ok as well as the sprite, so the flag stays true to the image even
        // when they are called directly. An Image is needed on the same object.
        ok = true;
        GetComponent<Image>().sprite = changeSprite;
    }

    //返回原图片
    public void BackImageSprite()
    {
        ok = false;
        GetComponent<Image>().sprite = defaultSprite;
    }

    //按钮功能
    public void Press()
    {
        if (ok)
        {//处于开启状态，按一下它返回原图片
            BackImageSprite();
        }
        else
        {//处于关闭状态，按一下它换目标图片
            ChangeImageSprite();
        }
    }
}
