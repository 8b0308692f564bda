/*
 * Turns a ScrollRect-based on-screen stick into a direction vector that other code reads through
 * RockerOffset. Touch drags go through OnDrag: the knob's anchored position is mapped to an offset
 * in the range -1 to 1, then the knob is pulled back inside a circle. Each frame, Update lets
 * keyboard or gamepad axes take over. It turns off the ScrollRect while those axes are active and
 * places the knob from the axis values. RefreshPosition moves the whole stick under the current
 * pointer. Disabling clears the offset and releases the player's A key.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class MobileRockerController : MonoSingleton<MobileRockerController>, IEndDragHandler, IBeginDragHandler, IDragHandler
{
    public Vector2 RockerOffset
    {
        get { return rockerOffset; }
    }

    [SerializeField]
    private RectTransform rockerBase = null;
    [SerializeField]
    private RectTransform rocker = null;
    [SerializeField]
    private Vector2 rockerOffset = Vector2.zero;

    protected float mRadius = 0;

    private Vector2 axisVec;
    public float inpuTorockerSpeed = 55;


    private UnityEngine.UI.ScrollRect base_scrollRect;
    /// <summary>
    /// Missing references fall back to this object's own RectTransform and the ScrollRect content,
    /// so the ScrollRect must be on this object. The knob radius is half this object's width, so a
    /// width of 200 gives a radius of 100.
    /// </summary>
    void Start()
    {
        if (rockerBase == null)
        {
            rockerBase = this.gameObject.GetComponent<RectTransform>();
        }
        if (rocker == null)
        {
            rocker = this.gameObject.GetComponent<ScrollRect>().content;
        }
        this.base_scrollRect = this.GetComponent<UnityEngine.UI.ScrollRect>();
        mRadius = (this.transform as RectTransform).sizeDelta.x * 0.5f;



    }

    public void Zeroing()
    {
        rockerOffset.x = 0;
        rockerOffset.y = 0;
    }
    /// <summary>
    /// Runs the dead zone first, so small offsets left over from the last drag snap to zero before
    /// the axes are read.
    /// </summary>
    void Update()
    {

        if (Mathf.Abs(rockerOffset.x) <= 0.2)
        {
            rockerOffset.x = 0;
        }
        if (Mathf.Abs(rockerOffset.y) <= 0.2)
        {
            rockerOffset.y = 0;
        }
        if (Input.GetAxis("Horizontal") != 0 ||
             Input.GetAxis("Vertical") != 0)
        {
           
            // The ScrollRect is turned off while axes are active so it does not move the knob
            // against the axis-driven position. It is turned back on once the axes return to zero.
            base_scrollRect.enabled =false;

            axisVec = new Vector2(Input.GetAxis("Horizontal"), Input.GetAxis("Vertical"));
            // The knob is placed at the axis value times inpuTorockerSpeed, so axes (1, 0) put it
            // at (55, 0) with the default speed. The offset is the raw axis value and is not taken
            // from the knob.
            rocker.anchoredPosition = axisVec*inpuTorockerSpeed;
            rockerOffset =new Vector2(Input.GetAxis("Horizontal"),Input.GetAxis("Vertical"));
            RestrictRoundness();
        }
        else
        {
            if (!base_scrollRect.enabled)
            {
                base_scrollRect.enabled = true;
            }
        }
    }

    /// <summary>
    /// 根据摇杆的位置来设定偏移量
    /// </summary>
    private void SetAnchoredPosToRockerOffset()
    {
        // Outside half the base size on an axis, that axis is pinned to ±1. Inside, it is the knob
        // position divided by 40. With a half size of 50 and a knob at (20, 60), x gives 0.5 and y
        // is pinned to 1, so the offset is (0.5, 1).
        float half_width = rockerBase.sizeDelta.x / 2;
        float half_height = rockerBase.sizeDelta.y / 2;
        if (rocker.anchoredPosition.x > half_width)
        {
            if (rocker.anchoredPosition.y > half_height)
            {
                rockerOffset = new Vector2(1, 1);
            }
            else if (rocker.anchoredPosition.y < -half_height)
            {
                rockerOffset = new Vector2(1, -1);
            }
            else
            {
                rockerOffset = new Vector2(1, rocker.anchoredPosition.y / 40f);
            }
        }
        else if (rocker.anchoredPosition.x < -half_width)
        {
            if (rocker.anchoredPosition.y > half_height)
            {
                rockerOffset = new Vector2(-1, 1);
            }
            else if (rocker.anchoredPosition.y < -half_height)
            {
                rockerOffset = new Vector2(-1, -1);
            }
            else
            {
                rockerOffset = new Vector2(-1, rocker.anchoredPosition.y / 40f);
            }
        }
        else
        {
            if (rocker.anchoredPosition.y > half_height)
            {
                rockerOffset = new Vector2(rocker.anchoredPosition.x / 40f, 1);
            }
            else if (rocker.anchoredPosition.y < -half_height)
            {
                rockerOffset = new Vector2(rocker.anchoredPosition.x / 40f, -1);
            }
            else
            {
                rockerOffset = new Vector2(rocker.anchoredPosition.x / 40f, rocker.anchoredPosition.y / 40f);
            }
        }
        // Both axes are rounded to one decimal, and anything at or above 1 in magnitude snaps to
        // its sign. A knob x of 45 gives 1.125, which rounds to 1.1 and then snaps to 1.
        rockerOffset = new Vector2(Convert.ToSingle(Math.Round(rockerOffset.x, 1)), Convert.ToSingle(Math.Round(rockerOffset.y, 1)));
        if (Mathf.Abs(rockerOffset.x) >= 1)
        {
            int x = rockerOffset.x > 0 ? 1 : -1;
            rockerOffset = new Vector2(x, rockerOffset.y);
        }
        if (Mathf.Abs(rockerOffset.y) >= 1)
        {
            int y = rockerOffset.y > 0 ? 1 : -1;
            rockerOffset = new Vector2(rockerOffset.x, y);
        }
    }
    /// <summary>
    /// 当拖拽结束的时候，摇杆充值
    /// </summary>
    /// <param name="eventData"></param>
    public void OnEndDrag(PointerEventData eventData)
    {

        // Only the offset is reset here. The knob's position is left as it is.
        rockerOffset = Vector2.zero;
    }
    public void OnBeginDrag(PointerEventData eventData)
    {
    }
    /// <summary>
    /// 当拖拽中
    /// </summary>
    /// <param name="eventData"></param>
    public void OnDrag(PointerEventData eventData)
    {
        // The offset is taken from the knob position before it is clamped to the circle.
        SetAnchoredPosToRockerOffset();
        RestrictRoundness();
    }
    /// <summary>
    /// 将半径限制为(本身直径的一半)
    /// </summary>
    private void RestrictRoundness()
    {
        // Scales the knob back onto the circle of radius mRadius and keeps its direction. With a
        // radius of 100, a knob at (120, 160) is 200 away and moves to (60, 80).
        Vector2 pos = rocker.anchoredPosition;
        if (pos.magnitude > mRadius)
        {
            pos = pos.normalized * mRadius;
            rocker.anchoredPosition = pos;
        }
    }

    void OnDisable()
    {
        Zeroing();
       // Looks up the object named "Player" by name, and simply returns if there is none, so no A
       // key is released in that case.
       GameObject g= GameObject.Find("Player");
        if (g==null)
        {
            return;
        }

        g.GetComponent<Move>().AKeyFalse();
    }

  

    public void RefreshPosition()
    {
        // The offset is computed from the knob before the stick moves. The stick then goes to the
        // last touch in the touch list, or to the mouse when there are no touches.
        SetAnchoredPosToRockerOffset();
        Vector2 pointerPosition;


        if (Input.touchCount > 0)
        {
            pointerPosition = Input.GetTouch(Input.touchCount - 1).position;

        }
        else
        {
            pointerPosition = Input.mousePosition;

        }
        transform.position = pointerPosition;

    }

}
