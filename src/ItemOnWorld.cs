/*
 * ItemOnWorld is a pickup lying in the world that goes into the player's bag, or into the skills
 * bag when skillBag is set. Triggers tagged "Player" set pickUP, and pressing A while pickUP is
 * set calls AddItem. On success the item flies toward the bag button on screen with FlyAnim and
 * destroys itself. If the bag is full it stays put and sets a cooldown. OnGUI draws the item name
 * and remaining lifetime above it while the player is near. The object also destroys itself once
 * its 99-second lifetime runs out.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ItemOnWorld : MonoBehaviour
{
    public int ItemNum = 1;
    public Item thisitem;
    private Knapsack targetBag;

    private bool pickUP;
    private bool anima;
    private Transform knapsack;
    private GameObject player;
    private float timer;
    private bool cd;
    public bool skillBag;
    /// <summary>
    /// Lifetime in seconds, counted down each frame in Update. It is also shown in the name label.
    /// </summary>
    private float autoDestroyTime = 99;
    private float autoDestroyTimer;

    private bool displayName;
    private Vector2 mPoint;
    private Vector2 mScreen;
    private bool ok;
    private bool knapFull;

    private bool getItem;
    private void Start()
    {
        autoDestroyTimer = autoDestroyTime;
        player = GameObject.Find("Player");
        // Only fills the sprite from the Item when none is set in the prefab.
        if (GetComponent<SpriteRenderer>().sprite == null)
        {
            GetComponent<SpriteRenderer>().sprite = thisitem.image;
        }
    }

    private void Update()
    {
        #region 固定时间自动删除
        // Checked before the countdown, so the object is destroyed in the frame after the timer
        // reaches zero or less.
        if (autoDestroyTimer <= 0)
        {
            Destroy(gameObject);
        }
        else
        {
            autoDestroyTimer -= Time.deltaTime;
        }

        #endregion

        #region 判断是否卷入那个背包

        if (player == null)
        {
            player = GameManager._instance.GetPlayer();
        }
        // Defaults to the main bag; AddItem switches it to the skills bag for skillBag items.
        if (targetBag == null)
        {
            targetBag = player.GetComponent<Player>().bag;
        }
        #endregion

        #region 捡起
        // No pickup while the full-bag cooldown runs or after a successful add.
        if (pickUP && player.GetComponent<Move>().AKey()
            && !cd && !getItem)
        {
            anima = true;
        }


        if (anima)
        {
            // Reset before each try so the result reflects only this AddItem call.
            knapFull = false;

            AddItem();//先添加

            // getItem is never cleared, so another A key press during the flight never adds the
            // item a second time. A full bag leaves it lying for another try after the cooldown.
            getItem = !knapFull;

            if (!knapFull)
            {
                StartCoroutine(FlyAnim());
            }

            anima = false;
        }
        #endregion
        // Accumulates Time.fixedDeltaTime each frame and clears cd once the total passes 5. It
        // also clears as soon as the target bag has a free slot.
        if (cd)//背包满时使用
        {
            timer += Time.fixedDeltaTime;
            // targetBag is the skills bag for skillBag items, so the free-slot check looks at the
            // bag that was full.
            if (timer > 5 || targetBag.GetVacancy() > 0)//5秒冷却
            {
                cd = false;
                timer = 0;
            }
        }
    }

    IEnumerator FlyAnim()
    {
        // Needs an object named "KnapsackOpen"; skill items fly instead to "BG/open" under "菜单栏".
        knapsack = GameObject.Find("KnapsackOpen").transform;
        if (skillBag)
        {
            knapsack = GameObject.Find("菜单栏").transform.Find("BG/open");
        }

        float sp = 5;

        while (true)
        {
            // The target is a UI object whose position is treated as screen coordinates and turned
            // into a world point. It is recomputed each frame, so it follows camera movement.
            Vector2 targetPoint = Camera.main.ScreenToWorldPoint(knapsack.position);

            transform.position = Vector2.Lerp(transform.position, targetPoint, sp * Time.deltaTime);
            transform.localScale = Vector2.Lerp(transform.localScale, new Vector2(0.4f, 0.4f), Time.deltaTime);

            // The item arrives when it is within 0.5 units; the player's situation is reset and
            // the object destroyed.
            if (Vector2.Distance(transform.position, targetPoint) <= 0.5f)
            {
                GameObject.Find("Player").GetComponent<Move>().situation = 0;
                Destroy(gameObject);//完全飞进去之后销毁自己
                break;
            }
            // The Lerp factor grows by 0.1 each frame, so the approach speeds up and the item
            // cannot crawl toward the target forever.
            sp += 0.1f;
            yield return null;
        }
    }

    /// <summary>
    /// 自动堆叠物品，太棒了
    /// </summary>
    private void AddItem()
    {
        if (skillBag)
        {
            targetBag = player.GetComponent<Player>().skills;
        }
        // A full bag sets knapFull and cd and adds nothing; ItemIsCanAdd decides this, so stacking
        // rules live in Knapsack.
        if (!targetBag.ItemIsCanAdd(thisitem))//背包满了
        {
            knapFull = true;
            cd = true;
            return;
        }
        targetBag.AddItem(thisitem, ItemNum);

        // The player's carried weight is recalculated after every successful add.
        player.GetComponent<Move>().RefreshWeight();
    }


    private void OnGUI()
    {
        if (displayName)
        {
            mScreen = Camera.main.WorldToScreenPoint(transform.position);
            // GUI space has y pointing down, while screen points have y up, so y is flipped.
            mPoint = new Vector2(mScreen.x, Screen.height - mScreen.y);

            string caption = thisitem.itemName + " "
                + ((int)autoDestroyTimer).ToString();

            Vector2 textSize = GUI.skin.label.CalcSize(new GUIContent(caption));
            GUIStyle style = new GUIStyle();
            // Font size scales with screen height, e.g. 1080 px gives 27.
            style.fontSize = Screen.height / 40;
            style.normal.textColor = thisitem.QualityColor();
            // The size comes from the default label skin, and the label is placed up and to the
            // left of the item's screen point.
            GUI.Label(new Rect(mPoint.x - textSize.x - 5, mPoint.y - textSize.y - 50,
                textSize.x, textSize.y), caption, style);
        }
    }


    private void OnTriggerStay2D(Collider2D collision)
    {
        if (collision.tag == "Player")
        {
            pickUP = true;
            // Once the bag is full, standing on the item no longer puts the player into pickup
            // state.
            if (!knapFull)
                collision.GetComponent<Move>().situation = 1;
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "Player")
        {
            displayName = true;
            pickUP = true;
            if (!knapFull)
                collision.GetComponent<Move>().situation = 1;
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.tag == "Player")
        {
            displayName = false;
            pickUP = false;
            collision.GetComponent<Move>().situation = 0;
        }
    }
}
