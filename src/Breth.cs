/*
 * Makes an object pulse as if breathing, in FixedUpdate, by adding value to the x scale and a
 * quarter of it to the y scale. When fly is set, a coroutine also bobs the object between two
 * fixed heights.
 */
using UnityEngine;
using System.Collections;

public class Breth : MonoBehaviour
{
    public float range=0.04f;
    public float brethspeed=25;
    public float flySize = 1;

    private Vector3 scale;
    private bool xi=true, hu;
    private float value, speed;

    public bool fly;

    public bool isUi;

    void Start()
    {
        scale = transform.localScale;
        // This is the change per physics step: 0.04 / 25 = 0.0016, so one sweep across the full 2
        // × range band takes 50 steps.
        speed = range / brethspeed;
        if (fly)
        {
            StartCoroutine(FlyAnima());
        }
    }

    void FixedUpdate()
    {
        transform.localScale = new Vector3(scale.x +value, scale.y+ value/4, scale.z);

        // The turn points are 1 ± range, not the starting scale, so the band is centred only when
        // the base x scale is 1.
        if (transform.localScale.x >= 1 + range)
        {
            hu = true;
            xi = false;
        }
        else if (transform.localScale.x <= 1 - range)
        {
             hu = false;
            xi = true;
        }

        if (xi)
            value += speed;
        else
            value -= speed;

        
	}

    IEnumerator FlyAnima()
    {
        // Both ends are fixed once, half of flySize above and below the starting position.
        Vector3 up = transform.position + new Vector3(0, flySize / 2, 0);
        Vector3 down = transform.position - new Vector3(0, flySize / 2, 0);

        bool goUp = true;

        float factor = 0;

        while (true)
        {
            // factor grows by deltaTime / 100 each frame and resets at each turn. Lerp starts from
            // the current position each time, so the motion speeds up as it nears each end.
            factor += Time.deltaTime / 100;
            if (goUp)
            {
                 transform.position = Vector3.Lerp(transform.position, up, factor);
                // The direction turns once the object is within 0.05 units of the end point.
                if (up.y - transform.position.y <= 0.05f)
                {
                    goUp = false;
                    factor = 0;
                }
            }
            else
            {
                transform.position = Vector3.Lerp(transform.position, down, factor);
                if (transform.position.y - down.y <= 0.05f)
                {
                    goUp = true;
                    factor = 0;
                }
            }
            
        
            yield return null;
        }

    }
}
