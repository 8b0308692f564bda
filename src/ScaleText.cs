/*
 * Start sets the text and the scale to zero. Each Update moves the scale a fraction speed times
 * deltaTime toward one, so growth slows near full size.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 弹出的提示文字：从小放大到原大小，time秒后连同父物体一起销毁
/// </summary>
public class ScaleText : MonoBehaviour
{
    public string text;
    public float speed = 3;     //放大速度
    public float time = 2;      //显示时间

    private void Start()
    {
        GetComponent<Text>().text = text;
        transform.localScale = Vector3.zero;
        // Because the parent is what gets destroyed, this object must have one.
        Destroy(transform.parent.gameObject, time);
    }

    private void Update()
    {
        transform.localScale = Vector3.Lerp(transform.localScale, Vector3.one, speed * Time.deltaTime);
    }
}
