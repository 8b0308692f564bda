/*
 * A virtual stick knob that follows the pointer while pressed and reports horizontal and vertical
 * values between -1 and 1. Keyboard or gamepad axes override it, and a 0.2 dead zone is applied.
 * The knob is a quarter of its parent's width. RefreshBGPostion moves the parent background under
 * the pointer and starts following. Releasing, disabling, or having no touch or drag re-centres
 * the knob and zeroes the output.
 */
using System;
using UnityEngine;
using UnityEngine.UI;


public class UIVirtualRocker : MonoBehaviour
{

    int touchIndex = -1;
    int fingerID = -1;
    public float horizontal;
    public float vertical;
    float maxRadius;
    bool followMouse = false;


    void   OnEnable()
    {
        float fatherSize = transform.parent.GetComponent<RectTransform>().sizeDelta.x;

        transform.GetComponent<RectTransform>().sizeDelta = new Vector2(fatherSize * 0.25f, fatherSize * 0.25f);
        float knobSize = transform.GetComponent<RectTransform>().sizeDelta.x;
        // A parent 400 wide gives a knob of 100 and a maximum radius of 200 − 25 = 175.
        maxRadius = fatherSize / 2 - knobSize / 4;
    }

    void OnDisable()
    {
        ZeroAxis();
    }


    public void OnMouseDown()
    {
        followMouse = true;
    }

    public void OnMouseUp()
    {
        if (touchIndex != -1)
        {
            if (Input.GetTouch(touchIndex).phase == TouchPhase.Ended)
            {

                touchIndex = -1;
                ZeroAxis();

            }
        }
        else if (touchIndex == -1)
        {

            ZeroAxis();
        }
       
        // This final call runs on every release, so the knob always re-centres whichever branch
        // ran.
        ZeroAxis();

    }



    void Update()
    {
        // With no touches and no mouse drag, the stick rests at the centre.
        if (Input.touchCount == 0 && !followMouse)
        {
            fingerID = -1;
              ZeroAxis();
            followMouse = false;

        }
            
        if (followMouse)
        {
            //跟踪触摸
            Vector2 pointerPosition;


            if (Input.touchCount>0)
            {
                // When there are several touches, the knob follows the one nearest its current
                // position.
                pointerPosition = Input.GetTouch(GetNearTouchIndex()).position;

            }
            else
            {
                pointerPosition = Input.mousePosition;
                
            }
            transform.position = pointerPosition;

            Vector2 p_AnchoredPosition = GetComponent<RectTransform>().anchoredPosition;
            if (Vector2.Distance(Vector2.zero, p_AnchoredPosition) > maxRadius)
            {
                GetComponent<RectTransform>().anchoredPosition = p_AnchoredPosition.normalized * maxRadius;
            }

            p_AnchoredPosition = GetComponent<RectTransform>().anchoredPosition;

            //计算力度大小，使点击方向与力度大小相乘得出当前方向施加力度
            float p_force = Vector2.Distance(Vector2.zero, p_AnchoredPosition) / maxRadius;
            horizontal = p_AnchoredPosition.normalized.x *  p_force *1;
            vertical = p_AnchoredPosition.normalized.y * p_force * 1;
            horizontal = Mathf.Clamp(horizontal, -1f,1f);
            vertical = Mathf.Clamp(vertical, -1f, 1f);
            horizontal = (float) Math.Round((double) horizontal,2);
            vertical = (float)Math.Round((double)vertical, 2); 
        }




        float axisH = Input.GetAxis("Horizontal");
        float axisV = Input.GetAxis("Vertical");

        // Non-zero axes replace the stick values, then both pass through the dead zone.
        if (axisH!=0||axisV!=0)
        {
            horizontal = axisH;
            vertical = axisV;
        }

        if (Mathf.Abs(horizontal)<=0.2)
        {
            horizontal = 0f;
        }
        if (Mathf.Abs(vertical) <= 0.2)
        {
            vertical = 0f;
        }
    }




    /// <summary>
    /// 更新摇杆背景位置
    /// </summary>
    public void RefreshBGPostion()
    {
        // Following starts before the background is moved, so Update tracks the knob from the next
        // frame.
        OnMouseDown();

        Vector2 pointerPosition;


        if (Input.touchCount > 0)
        {

            pointerPosition = Input.GetTouch(GetNearTouchIndex()).position;

        }
        else
        {
            pointerPosition = Input.mousePosition;

        }
        transform.parent.position = pointerPosition;
    }

    private int GetNearTouchIndex()
    {

        // Returns -1 when there are no touches. Both callers check touchCount first, so GetTouch
        // never receives -1.
        if (Input.touchCount == 0)
            return -1;

        int nearTouchIndex = 0;
        float nearDistance = Vector2.Distance(transform.position, Input.GetTouch(0).position);

        for (int i = 1; i < Input.touchCount; i++)
        {
            float distance = Vector2.Distance(transform.position, Input.GetTouch(i).position);

            if (distance < nearDistance)
            {
                nearDistance = distance;
                nearTouchIndex = i;
               
            }
        }
        return nearTouchIndex;

    }


    public void ZeroAxis()
    {

        // Stops following and puts the knob back at its anchor, so the outputs stay zero until the
        // next press.
        followMouse = false;
        transform.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
        horizontal = 0f;
        vertical = 0f;
    }
}
