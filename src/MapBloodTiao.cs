/*
 * Shows a floating health bar under child 0. RefreshBloodTiao sets the level and name labels and
 * the fill of the "血条" image, and fades the bar in if it is hidden or fading out. A lagging "高亮血条"
 * image then eases toward that fill. Once it catches up, Update counts time seconds, then
 * DisableBlood fades every child Image and Text to transparent and hides child 0. The fadeOut,
 * timer and fading flags link Update, the refresh method and the coroutines, and StopAllCoroutines
 * cancels a fade under way.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MapBloodTiao : MonoBehaviour
{
    public float time = 3f;
    public int MHP;
    public int HP;
    public string name = "未命名";
    bool fadeOut;
    /// <summary>
    /// True while DisableBlood runs, so a new refresh knows to cancel the fade and fade back in.
    /// </summary>
    bool fading;
    float timer;
    public bool IsPlayer;
    public bool IsBoss;
    public int level;
    private void Update()
    {
        // Zeroes world rotation every frame so the bar stays level even when its parent turns.
        transform.eulerAngles = new Vector3(0, 0, 0);
        if (fadeOut)
        {
            timer += Time.deltaTime;
            if (timer >= time)
            {
                timer = 0;
                fadeOut = false;
                StartCoroutine(DisableBlood());
            }
        }
    }
    //刷新血条方法
    public void RefreshBloodTiao(int mhp, int hp, int level, string name)
    {
        // Only one boss bar shows at a time: if another object named "BOSS血条" already has its
        // child 0 active, this refresh is dropped whole.
        if (IsBoss)
        {
            MapBloodTiao[] mbs = FindObjectsOfType<MapBloodTiao>();
            foreach(MapBloodTiao mb in mbs)
            {
                if(mb.gameObject != gameObject && mb.gameObject.name == "BOSS血条" && mb.transform.GetChild(0).gameObject.activeSelf)
                {
                    return;
                }
            }
        }        
        fadeOut = false;
        timer = 0;
        // level and name here are the parameters, which shadow the fields of the same names; the
        // fields are not written.
        transform.GetChild(0).Find("等级").GetComponent<Text>().text = "Lv."+level;
        transform.GetChild(0).Find("名称").GetComponent<Text>().text = name;
        
        if (!transform.GetChild(0).gameObject.activeSelf || fading)
        {
            // A hit while the bar fades out stops the fade and fades the bar in again.
            StopAllCoroutines();
            fading = false;
            StartCoroutine(ActiveBlood());
        }
        // Fill is the hp share of mhp, e.g. hp 30 of mhp 120 gives 0.25; mhp must be above zero.
        float fill = (float)hp / (float)mhp;
        Image blood = transform.GetChild(0).Find("血条").GetComponent<Image>();
        blood.fillAmount = fill;
        StartCoroutine(RefreshHighlightBloodTiao(blood.fillAmount));
    }


    /// <summary>
    /// The passed value is replaced on the first pass by the live fill, so hits that land
    /// mid-animation retarget it; each frame closes part of the gap at 3 times the frame time until
    /// within 0.001, then fadeOut starts the hide countdown.
    /// </summary>
    IEnumerator RefreshHighlightBloodTiao(float f)
    {
        Image hBlood = transform.GetChild(0).Find("高亮血条").GetComponent<Image>();
        do
        {
            Image blood = transform.GetChild(0).Find("血条").GetComponent<Image>();
            f = blood.fillAmount;
            hBlood.fillAmount = Mathf.Lerp(hBlood.fillAmount, f, 3 * Time.deltaTime);
            if (f == 0)
            {
                hBlood.fillAmount = 0;
            }
            yield return null;
        } while (Mathf.Abs(hBlood.fillAmount - f) > 0.001f);
        hBlood.fillAmount = f;
        if (f == 0)
        {
            StopAllCoroutines();
            transform.GetChild(0).gameObject.SetActive(false);
        }
        fadeOut = true;
    }

    IEnumerator ActiveBlood()
    {
        transform.GetChild(0).gameObject.SetActive(true);
        Image[] images = transform.GetComponentsInChildren<Image>();
        foreach(Image image in images)
        {
            // Subtracting 1 from alpha makes an opaque element start fully transparent, and the
            // loop below eases it back to 1.
            image.color = image.color - new Color(0, 0, 0, 1);
        }
        Text[] texts = transform.GetComponentsInChildren<Text>();
        foreach(Text text in texts)
        {
            text.color = text.color - new Color(0, 0, 0, 1);
        }               
        while(true)
        {
            foreach (Image image in images)
            {
                image.color = Color.Lerp(image.color, new Color(image.color.r, image.color.g, image.color.b, 1), 10 * Time.deltaTime);
            }
            foreach (Text text in texts)
            {
                text.color = Color.Lerp(text.color, new Color(text.color.r, text.color.g, text.color.b, 1), 10 * Time.deltaTime);
            }
            // At 60 fps each frame closes about a sixth of the remaining gap (10 × 1/60), so
            // reaching 0.99 from 0 takes about 26 frames; only the first image is checked.
            if (images[0].color.a >= 0.99f)
            {
                break;
            }                
            yield return null;
        }
    }

    IEnumerator DisableBlood()
    {
        fading = true;
        Image[] images = transform.GetComponentsInChildren<Image>();        
        Text[] texts = transform.GetComponentsInChildren<Text>();
        while (true)
        {
            foreach (Image image in images)
            {
                image.color = Color.Lerp(image.color, new Color(image.color.r, image.color.g, image.color.b, 0), 10 * Time.deltaTime);
            }
            foreach (Text text in texts)
            {
                text.color = Color.Lerp(text.color, new Color(text.color.r, text.color.g, text.color.b, 0), 10 * Time.deltaTime);
            }
            if (images.Length!=0 && images[0].color.a <= 0.01f)
            {
                break;
            }
            yield return null;
        }
        transform.GetChild(0).gameObject.SetActive(false);
        fading = false;
    }
}
