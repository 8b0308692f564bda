/*
 * A capsule that runs a small stage machine driven by the player entering and leaving its 2D
 * trigger. In stage 0 it wanders and closes its lid. Entering moves it to stage 1, where it stops
 * and opens, and the player's A key pauses time and opens item selection. Once ItemReceive holds
 * an item it moves to stage 2. Leaving then sets stage 3, records the item with GameManager and
 * plays a transfer animation whose frame event destroys the object.
 */
using UnityEngine;

public class CapsuleBin : MonoBehaviour
{
    //暂定：0为开始未开仓时，1为开仓中，2为已经拿到物品可以进行查看，3为已经将物品放入仓内
    public int stage;
    Animator anima;

    GameObject player;

    // Start is called before the first frame update
    void Start()
    {
        anima = GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        // The player is looked up again each frame until GameManager returns one, because stage 1
        // dereferences it.
        if (player == null)
        {
            player = GameManager._instance.GetPlayer();
        }

        // This check runs before the stage branches, so a chosen item is handled as stage 2 in the
        // same frame.
        if (stage == 1)
        {
            if (GetComponent<ItemReceive>().item != null)
            {
                stage = 2;
            }
        }

        //未开仓阶段
        if (stage == 0)
        {
            GetComponent<EnemyAi>().randomMove = true;
            anima.SetBool("开仓动画", false);
            // The close flag stays on only while the open-idle state plays, so the close
            // transition starts from that state.
            if (anima.GetCurrentAnimatorStateInfo(0).IsName("胶囊开仓待机"))
            {
                anima.SetBool("关仓动画", true);
            }
            else
            {
                anima.SetBool("关仓动画", false);
            }
        }
        //开仓阶段
        else if (stage == 1)
        {
            GetComponent<EnemyAi>().randomMove = false;
            anima.SetBool("开仓动画", true);
            if (player.GetComponent<Move>().AKey())
            {
                // The callback clears itself, so it restores time and the handle for this
                // selection only.
                UIManager._instance.itemSelect.GetComponent<UISelectItem>().disableCallBack = () =>
                {
                    Time.timeScale = 1f;
                    UIManager._instance.handle.SetActive(true);
                    UIManager._instance.itemSelect.GetComponent<UISelectItem>().disableCallBack = null;
                };
                //禁用遥控器
                Time.timeScale = 0f;
                UIManager._instance.handle.SetActive(false);
                UIManager._instance.OpenItemSelect(gameObject, true, null, true, "选择一个物品");
            }
        }
        else if (stage == 2)
        {
            // Normal time and the handle are restored every frame in stage 2, whether or not the
            // callback ran.
            Time.timeScale = 1f;
            UIManager._instance.handle.SetActive(true);
            anima.SetBool("开仓动画", false);
            if (anima.GetCurrentAnimatorStateInfo(0).IsName("胶囊开仓待机"))
            {
                anima.SetBool("关仓动画", true);
            }
            else
            {
                anima.SetBool("关仓动画", false);
            }
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "Player"&&stage==0)
        {
            stage = 1;
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.tag=="Player"&&stage==1)
        {
            // Leaving before choosing resets the capsule, so the next entry opens it again.
            stage = 0;
        }
        else if (collision.tag == "Player" && stage == 2)
        {
            //离开触发器，物品离开此处
            stage = 3;
            // Stage 3 matches no branch in Update or the triggers, so the capsule does nothing
            // until it is destroyed.
            StartCoroutine(delivery());
        }
    }

    //引入传送动画相当于协程
    System.Collections.IEnumerator delivery()
    {
        //加一点延长传送效果等待完成
        yield return new WaitForSeconds(0.3f);
        anima.SetBool("传送", true);
        Item item = GetComponent<ItemReceive>().item;
        print("物品id" + item.id + "物品数量" + item.hold);
        GameManager.SetCapsuleBinItem(item.id, item.hold);
    }

    /// <summary>
    /// 动画执行完毕后执行的动画帧事件方法
    /// </summary>
    public void DeliveryOK()
    {
        // An animation event calls this at the end of the transfer clip.
        Destroy(gameObject);
    }


}
