/*
 * Start copies text and textColor into the Text component and schedules destruction; FixedUpdate
 * moves the object up by speed units per second.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 伤害数字：在受击物体上显示，向上飘动，time秒后销毁
/// </summary>
public class DispalyHurt : MonoBehaviour
{
    public Color textColor = Color.white;
    public string text;
    public float speed = 1;     //上浮速度
    public float time = 0.8f;   //显示时间

    private void Start()
    {
        // Set the fields before Start runs; later changes never reach the Text.
        GetComponent<Text>().color = textColor;
        GetComponent<Text>().text = text;
        Destroy(gameObject, time);
    }

    private void FixedUpdate()
    {
        transform.Translate(Vector3.up * speed * Time.fixedDeltaTime);
    }
}
