/*
 * Active shows the slider, with the player's carrying capacity as maximum and current total weight
 * as value, and restarts the countdown. Update hides the object when the countdown reaches zero.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 负重条：负重变化时显示当前负重，displayTime秒后隐藏
/// </summary>
public class UIWeightiao : MonoBehaviour
{
    public float displayTime = 2;//显示时间
    float timer;

    public void Active()
    {
        Move move = GameManager._instance.GetPlayer().GetComponent<Move>();
        gameObject.SetActive(true);
        GetComponent<Slider>().maxValue = move.weightBearing;
        GetComponent<Slider>().value = move.allItemsWeight();
        timer = displayTime;
    }

    private void Update()
    {
        timer -= Time.deltaTime;
        if (timer <= 0)
        {
            gameObject.SetActive(false);
        }
    }
}
