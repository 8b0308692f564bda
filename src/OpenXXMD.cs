/*
 * When enabled, shows "新手秘典" under the UIManager canvas and destroys its own GameObject.
 */
using UnityEngine;

public class OpenXXMD : UseItem
{    

    private void OnEnable()
    {
        print(UIManager._instance);
        UIManager._instance.Canvas.transform.Find("新手秘典").gameObject.SetActive(true);
        Destroy(gameObject);
    }
}
