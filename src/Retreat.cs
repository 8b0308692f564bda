/*
 * GameOver loads the scene named "GameOver", replacing the current scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Retreat : MonoBehaviour
{

    //获取按钮本身并实现按钮方法

    //游戏结束


    public void GameOver()
    {
        SceneManager.LoadScene("GameOver");
    }

}
