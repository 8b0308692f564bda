using UnityEngine.UI;
using UnityEngine;

public class UIManager : MonoBehaviour
{
    public static UIManager _instance;
    //提示文本界面-注意没有handle组件
    public GameObject tipsGO;
    //界面
    public GameObject nowUI;
    //项目选择UI
    public GameObject itemSelect;
    //广告界面
    public GameObject adGO;
    //控制面板
    public GameObject handle;
    //特性选择面板
    public GameObject featureSelect;
    //当前Canvas
    public GameObject Canvas;
    //负重条
    public GameObject weightTiao;
    void Awake()
    {
        // The last instance to wake becomes the shared instance.
        _instance = this;
    }

    /// <summary>
    /// 负重条动画
    /// </summary>
    public void ActiveWeightTiao()
    {
        weightTiao.GetComponent<UIWeightiao>().Active();
    }

    /// <summary>
    ///提示画面
    /// </summary>
    public void Tips(string text)
    {
        tipsGO.transform.Find("BG/提示").GetComponent<Text>().text = text;
        tipsGO.SetActive(true);
    }

    /// <summary>
    /// 关闭UI
    /// </summary>
    public void CloseAllUIHPExcept()
    {
        handle.SetActive(false);
        GameObject canvas = GameObject.Find("Canvas");
        if (canvas != null)
        {
            for (int i = 0; i < canvas.transform.childCount; i++)
            {
                canvas.transform.GetChild(i).gameObject.SetActive(false);
            }
        }
        //所有UI关闭
        if (canvas != null)
        {
            canvas.transform.Find("NewHPPanel").gameObject.SetActive(true);
        }
    }

    ///<summary>
    ///打开主界面
    /// </summary>
    public void ResurrectionOpenUI()
    {
        handle.SetActive(true);
        GameObject canvas = GameObject.Find("Canvas");
        canvas.transform.Find("SyetemAudio").gameObject.SetActive(true);
        canvas.transform.Find("击杀数").gameObject.SetActive(true);
        canvas.transform.Find("时间").gameObject.SetActive(true);
        canvas.transform.Find("ExpStrip").gameObject.SetActive(true);
        canvas.transform.Find("Menu").gameObject.SetActive(true);
        canvas.transform.Find("UIManager").gameObject.SetActive(true);
    }

    /// <summary>
    /// 打开项目选择界面，aSet是直接对其堆叠最后的物品操作，allTape为全选物品，k为选择的背包对象，tips为提示文本
    /// </summary>
    public void OpenItemSelect(GameObject receiver, bool aSet = false, Knapsack k = null, bool allTape = true, string tips = "选择一个物品")
    {
        UISelectItem uis = itemSelect.GetComponent<UISelectItem>();
        // The bag is set on every call: without one the picker reads the player's bag. aSet and
        // allTape are only set here; the picker clears them when it closes.
        uis.pk = k;
        if (allTape)
        {
            uis.allTape = true;
        }
        uis.tips = tips;
        uis.receiver = receiver;
        if (aSet)
        {
            uis.aSet = true;
        }
        itemSelect.SetActive(true);
    }

    /// <summary>
    /// 广告界面，tips为提示，adID为请求ID
    /// </summary>
    public void OpenAdUI(string tips, string adID)
    {
        adGO.GetComponent<UIPlayAd>().tipsText = tips;
        adGO.GetComponent<UIPlayAd>().adID = adID;
        adGO.SetActive(true);
    }

    /// <summary>
    /// 打开特性选择次数加1
    /// </summary>
    public void OpenFeatureSelect()
    {
        featureSelect.SetActive(true);
        // Opening can be stacked; each call adds one pending selection, which OK uses up.
        featureSelect.GetComponent<UIFeatureSelect>().times++;
    }
}
