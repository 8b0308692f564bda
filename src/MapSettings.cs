/*
 * Settings panel for the generated world. Its buttons step the map size and enemy count within
 * their bounds and redraw the texts, and Ok copies the values into the RandomWorld. A pig-mode
 * toggle needs a watched ad once; after that it grants or removes a player bonus, and it switches
 * to hell mode instead on every tenth grant. Start clears the stored hell-mode flag and closes pig
 * mode, so each load begins with both off.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class MapSettings : MonoBehaviour {

    public int minSize = 100;
    public int maxSize = 500;
    public int size = 150;

    public int minEnemyNum = 100;
    public int maxEnemyNum = 600;
    public int enemyNum = 300;

    public Text mapSizeText;
    public Text enemyNumText;

    public RandomWorld rw;
    public int pigTimes;

    public bool canSetPigMode = false;

    private void OnEnable()
    {
        RefreshPanel();
    }
    
    private void Start ()
    {
        PlayerPrefs.SetInt("地狱模式",0);
        GameManager.ClosePigMode();
    }

    public void SetSize(int v = 50)
    {
        // Example: size 150 with the default step becomes 200. A negative step lowers it, and the
        // result is clamped to 100–500 by default.
        size += v;
        size = Mathf.Clamp(size,minSize,maxSize);
        RefreshPanel();
    }

    public void SetEnemyNum(int v = 100)
    {
        enemyNum += v;
        enemyNum = Mathf.Clamp(enemyNum, minEnemyNum, maxEnemyNum);
        RefreshPanel();
    }

    public void SetPigMode()
    {
        if (!canSetPigMode)
        {
            // Until permission is granted, pressing only installs the ad callback and opens the ad
            // prompt; a successful ad grants permission and re-enters this method to apply the
            // toggle.
            UIPlayAd.adPlaySuccessCallBack = (bool success) =>
            {
                if (success)
                {
                    canSetPigMode = true;
                    SetPigMode();
                }
                else
                {
                    canSetPigMode = false;
                }
            };
            UIManager._instance.OpenAdUI("是否播放广告开启傻瓜模式？", "YOUR_AD_PLACEMENT_ID");

            return;
        }
        transform.Find("BG/傻瓜模式/按钮").GetComponent<ChangeSprite>().Press();
        if (transform.Find("BG/傻瓜模式/按钮").GetComponent<ChangeSprite>().ok)
        {
            // pigTimes counts presses that turn the toggle on. When it is already 10, 20 and so
            // on, that press sets hell mode instead of the bonus, and both branches increment the
            // count.
            if (pigTimes % 10 == 0 && pigTimes!=0)
            {
                pigTimes += 1;
                transform.Find("BG/傻瓜模式").GetComponent<Text>().text = "地狱模式";
                PlayerPrefs.SetInt("地狱模式", 1);
            }
            else
            { 
                pigTimes += 1;
                GameManager._instance.GetPlayer().GetComponent<Attribute>().inherent[0] += 249;
                GameManager._instance.GetPlayer().GetComponent<Move>().canResurrectionTimes += 2;
                GameManager.OpenPigMode();
            }
        }
        else
        {
            transform.Find("BG/傻瓜模式").GetComponent<Text>().text = "傻瓜模式";
            // Turning the toggle off undoes whichever branch ran: hell mode only clears its stored
            // flag, and otherwise the 249 points in inherent[0] and the 2 resurrections are taken
            // back.
            if (PlayerPrefs.GetInt("地狱模式", 0) == 1)
            {
                PlayerPrefs.SetInt("地狱模式", 0);
            }
            else
            {
                GameManager._instance.GetPlayer().GetComponent<Attribute>().inherent[0] -= 249;
                GameManager._instance.GetPlayer().GetComponent<Move>().canResurrectionTimes -= 2;
                GameManager.ClosePigMode();
            }
        }
    }

    public void Ok()
    {
        rw.width = size;
        rw.height = size;
        rw.enemyNum = enemyNum;
        // Example: 300 enemies gives maxEnemy 60.
        rw.maxEnemy = enemyNum / 5;
    }

    public void RefreshPanel()
    {
        mapSizeText.text = size.ToString();
        enemyNumText.text = enemyNum.ToString();
    }
}
