using UnityEngine;
using UnityEngine.UI;

public class KillNum : MonoBehaviour
{
    // Update is called once per frame
    void Update()
    {
        // The count is read from PlayerPrefs every frame, so it shows whatever was last saved
        // under "kill".
        GetComponent<Text>().text = "击杀数：" + PlayerPrefs.GetInt("kill").ToString();
    }
}
