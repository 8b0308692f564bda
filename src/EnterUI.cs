/*
 * When the object named Player stands in this trigger and its AKey reports true, opens a menu
 * panel by hiding the Handle object and activating the child of Menu named uiName.
 */
using UnityEngine;

//进入触发器
public class EnterUI : MonoBehaviour
{
    public string uiName;//UI活动名称
    private GameObject player;
    private bool enter;//进入状态
    //初始化
    void Start()
    {
        player = GameManager._instance.GetPlayer();
        
    }

    void Update()
    {
        // Checked every frame while inside, so the panel is activated again whenever AKey is true.
        if (enter)
        {
            if (player.GetComponent<Move>().AKey())
            {
                // GameObject.Find returns only active objects, so a hidden Handle is skipped.
                // Transform.Find on Menu also finds inactive children, so the panel can be found
                // while hidden.
                if (GameObject.Find("Handle")!=null)
                {
                    GameObject.Find("Handle").SetActive(false);
                }

                GameObject.Find("Menu").transform.Find(uiName).gameObject.SetActive(true);
            }
        }
      
    }

    //当角色触发碰撞时
    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Matches by object name, not by tag.
        if (collision.name == "Player")
        {
            enter = true;

        }
    }

    //当角色触发结束碰撞时
    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.name == "Player")
        {
            enter = false;
        }
    }
}
