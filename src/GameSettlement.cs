/*
 * GameSettlement runs the end-of-game screen from the kill count stored in PlayerPrefs under
 * "kill". Start shows the count, saves it to "Maxkill" if it beats the record, picks the win or
 * loss music and starts SetText. After three seconds SetText opens the background, picks a rating
 * and colour from the kill range, and saves the rating through RefreshEvaluate. Three seconds
 * later it shows the "Start" child. Start must run first, because RefreshEvaluate depends on
 * "Maxkill" already holding the updated record.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameSettlement : MonoBehaviour
{
    public GameObject tg;

    public AudioClip tgBGM;
    public AudioClip deBGM;

    public Title title;

    void Start()
    {
        //对话文本
        transform.Find("背景/Text").GetComponent<Text>().text = "击杀数：" + PlayerPrefs.GetInt("kill");
        //更新结算
        if(PlayerPrefs.GetInt("kill") > PlayerPrefs.GetInt("Maxkill"))
        {
            // Missing keys read as 0, so on a first run any positive kill count becomes the
            // record.
            PlayerPrefs.SetInt("Maxkill", PlayerPrefs.GetInt("kill"));
        }
     
        // At 10000 kills or more the main camera's AudioSource plays tgBGM, and below that deBGM.
        if(PlayerPrefs.GetInt("kill") >= 10000)
        {
            Camera.main.GetComponent<AudioSource>().clip = tgBGM;
        }
        else
        {
            Camera.main.GetComponent<AudioSource>().clip = deBGM;
        }

        Camera.main.GetComponent<AudioSource>().Play();

        // The rating appears later through a coroutine; Start itself returns right away.
        StartCoroutine(SetText());
    }

    IEnumerator SetText()
    {
        yield return new WaitForSeconds(3);
        transform.Find("背景").gameObject.SetActive(true);
        // The ranges are tested in order, and each kill count matches one branch, e.g. 40 kills
        // gives "算是入门了" in white, and 150 gives "要是以前就通关了" in yellow.
        if(PlayerPrefs.GetInt("kill") <= 5)
        {
            tg.GetComponent<Text>().text = "你退群吧";
            tg.GetComponent<Text>().color = Color.gray;
            RefreshEvaluate(tg.GetComponent<Text>().text);

        }
        else if(PlayerPrefs.GetInt("kill") > 5 && PlayerPrefs.GetInt("kill") <= 20)
        {
            tg.GetComponent<Text>().text = "这游戏不适合你";
            tg.GetComponent<Text>().color = Color.gray;
            RefreshEvaluate(tg.GetComponent<Text>().text);
        }
        else if( PlayerPrefs.GetInt("kill") > 20 && PlayerPrefs.GetInt("kill") <= 50)
        {
            tg.GetComponent<Text>().text = "算是入门了";
            tg.GetComponent<Text>().color = Color.white;
            RefreshEvaluate(tg.GetComponent<Text>().text);
        }
        else if(PlayerPrefs.GetInt("kill") > 50 && PlayerPrefs.GetInt("kill") < 100)
        {
            tg.GetComponent<Text>().text = "有点厉害了";
            tg.GetComponent<Text>().color = Color.white;
            RefreshEvaluate(tg.GetComponent<Text>().text);
        }
        else if(PlayerPrefs.GetInt("kill") >= 100 && PlayerPrefs.GetInt("kill") <= 150)
        {
            tg.GetComponent<Text>().text = "要是以前就通关了";
            tg.GetComponent<Text>().color = Color.yellow;
            RefreshEvaluate(tg.GetComponent<Text>().text);
        }
        else if(PlayerPrefs.GetInt("kill") > 150 && PlayerPrefs.GetInt("kill") <= 200)
        {
            tg.GetComponent<Text>().text = "越来越强了";
            tg.GetComponent<Text>().color = Color.blue;
            RefreshEvaluate(tg.GetComponent<Text>().text);
        }
        else if(PlayerPrefs.GetInt("kill") > 200 && PlayerPrefs.GetInt("kill") <= 300)
        {
            tg.GetComponent<Text>().text = "人机合一";
            tg.GetComponent<Text>().color = Color.blue;
            RefreshEvaluate(tg.GetComponent<Text>().text);
        }
        else if(PlayerPrefs.GetInt("kill") > 300 && PlayerPrefs.GetInt("kill") <= 500)
        {
            tg.GetComponent<Text>().text = "天神下凡！";
            tg.GetComponent<Text>().color = Color.blue;
            RefreshEvaluate(tg.GetComponent<Text>().text);
        }
        else if(PlayerPrefs.GetInt("kill") > 500 && PlayerPrefs.GetInt("kill") <= 1000)
        {
            tg.GetComponent<Text>().text = "快给秀儿削个苹果！！";
            tg.GetComponent<Text>().color = Color.magenta;
            RefreshEvaluate(tg.GetComponent<Text>().text);
        }
        else if(PlayerPrefs.GetInt("kill") > 1000 && PlayerPrefs.GetInt("kill") <= 3000)
        {
            tg.GetComponent<Text>().text = "作者都服你！！！";
            tg.GetComponent<Text>().color = Color.magenta;
            RefreshEvaluate(tg.GetComponent<Text>().text);
        }
        else if(PlayerPrefs.GetInt("kill") > 3000 && PlayerPrefs.GetInt("kill") <= 6000)
        {
            tg.GetComponent<Text>().text = "真是个狠人！";
            tg.GetComponent<Text>().color = Color.red;
            RefreshEvaluate(tg.GetComponent<Text>().text);
        }
        else if(PlayerPrefs.GetInt("kill") > 6000 && PlayerPrefs.GetInt("kill") <= 10000)
        {
            tg.GetComponent<Text>().text = "你开挂了吧？";
            tg.GetComponent<Text>().color = Color.red;
            RefreshEvaluate(tg.GetComponent<Text>().text);
        }
        else if(PlayerPrefs.GetInt("kill") > 10000)
        {
            tg.GetComponent<Text>().text = "传说中的大人物！";
            tg.GetComponent<Text>().color = Color.yellow;
            RefreshEvaluate(tg.GetComponent<Text>().text);
        }
        // Takes 1 off the alpha of the colour just set, so with these full-alpha colours the
        // rating ends with alpha 0.
        tg.GetComponent<Text>().color -= new Color(0, 0, 0, 1);


        // The "背景/Start" child appears three seconds after the rating, six seconds after Start.
        yield return new WaitForSeconds(3);
        transform.Find("背景/Start").gameObject.SetActive(true);
    }

    /// <summary>
    /// 更新结算
    /// </summary>
    void RefreshEvaluate(string text)
    {
        // Start has already raised Maxkill to this run's kills when they beat it, so this is true
        // only for a new record or a tie. Example: kill 40 and old Maxkill 30 saves the rating,
        // while kill 20 and Maxkill 40 keeps the earlier "Evaluate".
        if( PlayerPrefs.GetInt("kill") >= PlayerPrefs.GetInt("Maxkill"))
        {
            PlayerPrefs.SetString("Evaluate", text);
        }
    }

   
}
