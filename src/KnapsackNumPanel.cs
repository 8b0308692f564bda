/*
 * Quantity picker for using or discarding a bag item. Holding a button adds its step to the slider
 * every 0.2 seconds of unscaled time, and the label shows the value over the maximum. Confirming
 * hands the slider value to the item panel's UseItem or DiscardItem, depending on isUse.
 */
using UnityEngine;
using UnityEngine.UI;

//背包使用物品数量选择面板。
public class KnapsackNumPanel : MonoBehaviour
{
    //是物品信息面板。
    public GameObject itemPanel;
    //滑块值。
    GameObject numText;
    //滑块。
    GameObject slider;
    //滑块提示信息。
    GameObject textG;
    //文本信息
    public string text = "";
    //是使用还是丢弃，true为使用，false为丢弃。
    public bool isUse = true;
    //长按滑块
    public bool down;
    //按鍵時間
    float downTime;
    //长按时每次增加的数量。
    int itemNum = 1;

    /// <summary>
    /// Children are found by name each time the panel is enabled, so the other methods only work
    /// after it has been enabled.
    /// </summary>
    private void OnEnable()
    {
        numText = transform.Find("数量").gameObject;
        slider = transform.Find("Slider").gameObject;
        textG = transform.Find("提示").gameObject;
    }

    /// <summary>
    /// Unscaled time keeps the repeat running while the time scale is 0. The step comes from the
    /// last PressDown, and the Slider clamps the value to its range.
    /// </summary>
    private void Update()
    {
        //长按滑块
        if (down)
        {
            //间隔0.2秒。
            if (Time.unscaledTime - downTime >= 0.2f)
            {
                //增加滑块值。
                slider.GetComponent<Slider>().value += itemNum;
                //刷新滑块值文本。
                RefreshText();
                downTime = Time.unscaledTime;
            }
        }
    }
    //点下滑块
    public void PressDown(int num = 1)
    {
        down = true;
        //增加滑块值。
        slider.GetComponent<Slider>().value += num;
        //刷新滑块值文本。
        RefreshText();
        itemNum = num;
        // Resetting downTime here makes the first repeat come 0.2 seconds after the immediate
        // step.
        downTime = Time.unscaledTime;
    }

    //弹起滑块
    public void PressUp()
    {
        down = false;
        //停止所有协程。
        StopAllCoroutines();
    }

    //刷新滑块值文本。
    public void RefreshText()
    {
        textG.GetComponent<Text>().text = text;
        //获取滑块值
        int sliderNum = (int)slider.GetComponent<Slider>().value;
        int maxNum = (int)slider.GetComponent<Slider>().maxValue;
        //设置数量文本  
        numText.GetComponent<Text>().text = sliderNum.ToString() + "/" + maxNum.ToString();
    }

    public void ClearText()
    {
        text = "";
    }

    //确定按钮
    public void Press()
    {
        // Both branches pass the slider value as num before the call, close this picker, and then
        // clear the text.
        if (isUse)
        {
            itemPanel.GetComponent<KnapsackUseItemPanel>().num = (int)slider.GetComponent<Slider>().value;
            itemPanel.GetComponent<KnapsackUseItemPanel>().UseItem();
            gameObject.SetActive(false);
        }
        else
        {
            itemPanel.GetComponent<KnapsackUseItemPanel>().num = (int)slider.GetComponent<Slider>().value;
            itemPanel.GetComponent<KnapsackUseItemPanel>().DiscardItem();
            gameObject.SetActive(false);
        }
        ClearText();
    }
}
