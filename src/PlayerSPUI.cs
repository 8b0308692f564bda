/*
 * Shows the player's SP as segments under child 1, 100 SP each: SP/100 + 1 segments are active,
 * the last is filled by the remainder, and the text shows that remainder. FixedUpdate polls SP,
 * and ChangeSP animates oldSp, the shown value, toward it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PlayerSPUI : MonoBehaviour
{
    GameObject player;
    public GameObject spp;
    public GameObject text;
    int sp;
    float oldSp;
    bool animating;
    private void Awake()
    {
        RefreshSPUI();
        // Set after the first refresh so the first FixedUpdate always sees a change, even at SP 0,
        // and animates from there.
        oldSp = -1;
    }
    public void RefreshSPUI()
    {
        // Activates children 0 through f; e.g. oldSp 250 gives f = 2, so the first three segments
        // show.
        int f = (int)oldSp / 100;
        for (int i = 0; i < transform.GetChild(1).childCount; i++)
        {
            GameObject g = transform.GetChild(1).GetChild(i).gameObject;
            if (i <= f)
            {
                g.SetActive(true);
            }
            else
            {
                g.SetActive(false);
            }
        }
    }

    private void FixedUpdate()
    {
        if (player == null)
        {
            player = GameManager._instance.GetPlayer();
            if (player == null)
            {
                return;
            }
        }
        sp = player.transform.GetComponent<Attribute>().SP;
        // animating lets only one animation run at a time; a change during a run is picked up after
        // it ends.
        if (oldSp!=sp && !animating)
        {
            animating = true;
            StartCoroutine(ChangeSP(oldSp, sp));
        }
    }

    IEnumerator ChangeSP(float osp,int sp)
    {
        yield return null;
        float delta = sp - osp;
        // The move is split into 100 per-frame steps; e.g. from 50 to 250 each step adds 2,
        // crossing into a new segment at 100 and 200.
        float step = delta / 100;

        int oldN = (int)oldSp / 100;
        for(int i=0;i<100;i++)
        {
            oldSp += step;

            int n = (int)oldSp / 100;
            int m = (int)oldSp - n * 100;

            text.GetComponent<Text>().text = m.ToString();

            if (n != oldN)
            {
                oldN = n;
                RefreshSPUI();
            }
            Last().GetComponent<Image>().fillAmount = m / 100f;
            yield return null;
        }

        // Snapping to the exact target drops any float drift left by the 100 steps.
        oldSp = sp;
        int nn=(int)oldSp / 100;
        int mm = (int)oldSp - nn * 100;

        text.GetComponent<Text>().text = mm.ToString();
        RefreshSPUI();
        Last().GetComponent<Image>().fillAmount = mm / 100f;
        animating = false;
    }

    GameObject Last()
    {
        int last=0;
        for (int i = 0; i < transform.GetChild(1).childCount; i++)
        {
            if(transform.GetChild(1).GetChild(i).gameObject.activeSelf)
            {
                last = i;
            }
        }
        return transform.GetChild(1).GetChild(last).gameObject;
    }
}
