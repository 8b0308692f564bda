/*
 * Each LateUpdate adds a random offset within shakeRange to the position while the time set by
 * CallShake remains.
 */
using UnityEngine;

/// <summary>
/// 摄像机震动：在跟随之后随机偏移，持续指定的时间
/// </summary>
public class CameraShake : MonoBehaviour
{
    public float shakeRange = 0.1f;//震动幅度
    float shakeTime;//剩余震动时间

    public void CallShake(float time)
    {
        // A new call replaces any remaining time instead of adding to it.
        shakeTime = time;
    }

    private void LateUpdate()
    {
        if (shakeTime > 0)
        {
            shakeTime -= Time.deltaTime;
            transform.position += (Vector3)(Random.insideUnitCircle * shakeRange);
        }
    }
}
