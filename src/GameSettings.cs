/*
 * GameSettings holds the settings screen's five switches (music, sound effects, FPS display, map,
 * joystick follow) and applies each one. RefreshAllSwitch reads the on/off state from the
 * ChangeSprite toggle at the given child index and sends it to the matching setter. The sound
 * setters pass the flag to the AudioManager singleton. The others show or hide a scene object
 * through SetActiveWithSwitch.
 */
using UnityEngine;

public class GameSettings : MonoBehaviour
{
    public bool bgm;
    public bool se;
    public bool fps;
    public bool map;
    public bool rockerFollow;

    public Transform fpsT;
    public Transform mapT;
    public Transform rockerXT;
    public Transform rockerT;
    public Vector2 rockerP;

    /// <summary>
    /// 根据序号刷新开关
    /// </summary>
    public void RefreshAllSwitch(int index)
    {
        // The switch for setting index is taken as the first child of this object's index-th
        // child, so the child order must match the case numbers below.
        bool ok = transform.GetChild(index).GetChild(0).GetComponent<ChangeSprite>().ok;
        // An index outside 0 to 4 reads the toggle but changes nothing.
        switch (index)
        {
            case 0:
                SetBGM(ok);
                break;
            case 1:
                SetSE(ok);
                break;
            case 2:
                SetFPS(ok);
                break;
            case 3:
                SetMap(ok);
                break;
            case 4:
                SetRocker(ok);
                break;
        }
    }

    public void SetSE(bool s)
    {
        se = s;
        AudioManager._instance.se_ok = se;
    }

    public void SetBGM(bool s)
    {
        bgm = s;
        AudioManager._instance.bgm_ok = bgm;
        // Turning music on starts the BGM source; turning it off goes through AudioManager's pause
        // for both BGM and BGS.
        if (bgm)
        {
            AudioManager._instance.bgmAS.Play();
        }
        else
        {
            AudioManager._instance.PauseBGMAndBGS();
        }
    }

    public void SetFPS(bool s)
    {
        fps = s;
        SetActiveWithSwitch(fps, fpsT);
    }

    public void SetMap(bool s)
    {
        map = s;
        SetActiveWithSwitch(map, mapT);
    }

    public void SetRocker(bool s)
    {
        rockerFollow = s;
        SetActiveWithSwitch(rockerFollow, rockerXT);
    }

    /// <summary>
    /// Shows t when s is true and hides it otherwise; t must be assigned in the inspector.
    /// </summary>
    private void SetActiveWithSwitch(bool s, Transform t)
    {
        if (s)
        {
            t.gameObject.SetActive(true);
        }
        else
        {
            t.gameObject.SetActive(false);
        }
    }
}
