using UnityEngine;

public class AudioManager : MonoBehaviour
{
    public bool bgm_ok;
    public bool se_ok;
    public static AudioManager _instance;
    public AudioSource bgmAS;//背景音乐的源
    public AudioSource bgsAS;//环境音乐的源
    public AudioSource seAS;//负责平台跳跃的源
    void Awake()
    {
        _instance = this;
    }
    //播放音效 交给AudioSource.PlayClipAtPoint
    public void PlaySE(AudioClip ac)
    {
        //不会被打断
        if (!se_ok)
        {
            return;
        }
        // PlayClipAtPoint plays on a temporary source, so overlapping effects never cut each other
        // off.
        AudioSource.PlayClipAtPoint(ac, transform.position);
    }
    public void PlayBGM(AudioClip ac)
    {
        bgmAS.clip = ac;
        bgmAS.Play();
        // The clip is still assigned and started, so turning music back on can resume it.
        if (!bgm_ok)
        {
            bgmAS.Pause();
        }
    }
    //过场动画打断BGM和BGS
    public void PauseBGMAndBGS()
    {
        bgmAS.Pause();
        bgsAS.Pause();
    }
    //过场动画结束恢复BGM和BGS
    public void RecoveryBGMAndBGS()
    {
        // Music turned off in the settings stays off (turning it off paused both).
        if (!bgm_ok)
        {
            return;
        }
        bgmAS.Play();
        bgsAS.Play();
    }
}
