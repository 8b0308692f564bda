/*
 * Sets up the TGSDK ad service and lets a panel show a rewarded ad. The result is reported through
 * the static adPlaySuccessCallBack: true when the ad closes, and false when it fails to show or
 * the player cancels. The SDK callbacks are assigned again on every enable, which replaces earlier
 * handlers. Closing the ad also hides this panel, and a close counts as success whatever the award
 * argument holds.
 */
using System;
using UnityEngine;
using UnityEngine.UI;


public class UIPlayAd:MonoBehaviour {
    
    public Text tips;
    public string tipsText;
    public string adID;
    public  static Action<bool> adPlaySuccessCallBack;

    public void Awake()
    {
        Together.TGSDK.Initialize("YOUR_TGSDK_APP_ID");//初始化sdk
        Together.TGSDK.PreloadAd();//预加载广告
        
    }
    private void OnEnable()
    {
        tips.text = tipsText;
        Together.TGSDK.SetDebugModel(true);
        Together.TGSDK.AdShowFailedCallback = (scene, msg, err) =>
        {
            if (adPlaySuccessCallBack != null)
            {
                adPlaySuccessCallBack(false);
            }
        };
        Together.TGSDK.AdCloseCallback = (scene, msg, award) =>
        {
            gameObject.SetActive(false);
            if (adPlaySuccessCallBack != null)
            {
                adPlaySuccessCallBack(true);
            }
            
        };

    }

    public void PlayAd()
    {
        if (Together.TGSDK.CouldShowAd(adID))
        {
            Together.TGSDK.ShowAd(adID);

        }
        else
        {
            // When no ad is ready, only the tip text changes and no callback is raised.
            tips.text = "广告加载失败！";
        }
       
    }

    public void Cancel()
    {
        if (adPlaySuccessCallBack != null)
        {
            adPlaySuccessCallBack(false);
        }
    }
}
