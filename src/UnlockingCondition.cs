/*
 * In Start, shows this object only when the stored death count and kill count reach their
 * thresholds. A threshold of 0 or less is ignored. For example, a deadNum of 5 with "NumGame" at 3
 * hides it. Unity runs Start only once, so later changes are not checked.
 */
using UnityEngine;

public class UnlockingCondition : MonoBehaviour
{
    public int deadNum;
    public int killNum;

    void Start()
    {
        bool isUnlock = true;

        if (deadNum > 0)
        {

            if (PlayerPrefs.GetInt("NumGame", 0) < deadNum)
            {
                isUnlock = false;
            }
        }
        if (killNum > 0)
        {

            if (PlayerPrefs.GetInt("kill", 0) < killNum)
            {
                isUnlock = false;
            }

        }
        if (isUnlock)
        {

            gameObject.SetActive(true);
        }
        else
        {
            gameObject.SetActive(false);
        }


    }

}
