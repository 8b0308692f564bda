/*
 * Floating text. After wait seconds it shows text in color, then eases toward a point upDis above
 * its start for time seconds. After that it rises steadily at speed while its alpha fades, and its
 * parent object is destroyed once alpha reaches 0.1 or less.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class DisplayTextOnWrold : MonoBehaviour
{
    public bool up;//向上移动
    public bool ap;//消失
    public float wait;//显示等待时间
    public int speed = 3;//移动速度
    public float time = 1;//移动时间
    public Vector3 upDis = Vector3.up * 2;//移动距离
    public Transform fllow;//跟随的目标就是带有Attribute的那个gameobject
    public Color color = Color.white;
    public string text;//上浮文本

    private void Start()
    {
        StartCoroutine(ActiveText());
    }

    IEnumerator ActiveText()
    {
        yield return new WaitForSeconds(wait);
        //显现
        GetComponent<Text>().enabled = true;
        GetComponent<Text>().color = color;
        GetComponent<Text>().text = text;
        // Turns upDis from an offset into a world target. This happens once, because Start runs
        // ActiveText only once.
        upDis += transform.position;
        up = true;
        StartCoroutine(apText());
    }

    //上浮文本
    IEnumerator apText()
    {
        yield return new WaitForSeconds(time);
        ap = true;
        up = false;
    }

    private void FixedUpdate()
    {
        if (up)
        {
            // Each step covers speed times fixedDeltaTime of the remaining gap. With speed 3 and
            // 0.02 second steps that is 6%, so the text slows as it nears the target.
            transform.position = Vector3.Lerp(transform.position, upDis, speed * Time.fixedDeltaTime);
        }
        if (ap)
        {
            transform.Translate(Vector3.up * Time.fixedDeltaTime * speed);
            //因为改变图层排序为2，在地面，只擦除图层排序为0的东西，所以需要渐变，颜色彻底透明后,消失
            Color c = GetComponent<Text>().color;
            // Alpha drops by 5 times fixedDeltaTime of its value each step. At 0.02 seconds that
            // is 10%, so alpha falls from 1 to below 0.1 in about 22 steps.
            GetComponent<Text>().color = Color.Lerp(c, new Color(c.r, c.g, c.b, 0), 5 * Time.fixedDeltaTime);
            if (GetComponent<Text>().color.a <= 0.1f)
            {
                // The parent is destroyed, so this text must sit under a holder object.
                Destroy(transform.parent.gameObject);
            }
        }
    }
}
