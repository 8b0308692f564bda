/*
 * Moves a projectile along its right axis every physics step and destroys it after destroyTime.
 * When track is set, it turns toward target after a delay. The first Attribute of a matching side
 * it touches takes damage; the bullet may then spawn a hit effect and destroys itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Bullet : MonoBehaviour {

    public float speed;
    public GameObject HitAnimation;
    public GameObject attacker;
    public GameObject target;
    public bool usePlayer;
    public bool useEnemy = true;
    public bool realy;
    public int Aggressivity;
    /// <summary>
    /// Chance in percent of a type-2 hit. Random.Range(0, 100) returns 0–99, so CP 25 succeeds for
    /// 25 of the 100 values, and CP 100 or more always succeeds.
    /// </summary>
    public int CP;
    public float destroyTime=2;
    public bool moveOK = true;

    public bool track;
    public float trackDelay = 0.5f;
    public float trackTime = 0.5f;

    private Rigidbody2D rb;

    /// <summary>
    /// Blocks a second hit from another trigger before Destroy takes effect at the end of the
    /// frame.
    /// </summary>
    private bool destroy;

    public bool reverse;

    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        if (track)
        {
           
            StartCoroutine(OpenTrack());
        }

        Destroy(gameObject, destroyTime);
    }

    private void FixedUpdate()
    {
        if (moveOK)
        {
            // OpenTrack clears reverse and Track sets it, so once tracking starts the bullet
            // travels along -transform.right.
            if (reverse)
                rb.velocity = transform.right * speed*-1;
            else
                rb.velocity = transform.right * speed;
        }
    }

    IEnumerator OpenTrack()
    {
        reverse = false;
        // After trackDelay, Track re-aims every trackTime seconds until the bullet is destroyed.
        yield return new WaitForSeconds(trackDelay);
        StartCoroutine(Track());
    }

    /// <summary>
    /// 追踪角色
    /// </summary>
    IEnumerator Track()
    {
        reverse = true;
        while (true)
        {
            yield return new WaitForSeconds(trackTime);
            if (target != null)
            {
                float targetX = target.transform.position.x;
                float x = transform.position.x;
                // Only yaw values of 0 and 180 are toggled, which flips the bullet to face the
                // target's side.
                if (x < targetX)
                {
                    if ((int)transform.localEulerAngles.y == 0)
                    {
                        transform.localEulerAngles += new Vector3(0, 180, 0);
                    }
                }
                else if (x > targetX)
                {
                    if (transform.localEulerAngles.y == 180)
                    {
                        transform.localEulerAngles -= new Vector3(0, 180, 0);
                    }
                }

                Vector3 n = (target.transform.position - transform.position).normalized;
                float angle;
                float xx = n.x;
                float yy = n.y;
                // Making xx non-negative keeps the angle between -90 and 90. For example, n =
                // (-0.6, 0.8) gives atan2(-0.8, 0.6) ≈ -53.13°.
                if (xx < 0)
                {
                    xx = -xx;
                }

                angle = Mathf.Atan2(-yy, xx) * Mathf.Rad2Deg;
                if (yy == 0)
                {
                    angle = 0;
                }

                if (yy != 0 || xx != 0)
                {
                    RotateAroundTo(angle, transform);
                }
            }
            yield return null;
        }
    }

    /// <summary>
    /// 只限z轴上的旋转
    /// </summary>
    public void RotateAroundTo(float angle, Transform t)
    {
        float nowAngle = t.localEulerAngles.z;
        // Angles of 270 or more are shifted below zero, so 350 becomes -10 and aiming at 20 turns
        // by 30.
        if (nowAngle >= 270)
        {
            nowAngle -= 360;
        }

        float turnAngle = angle - nowAngle;
        if (angle != t.localEulerAngles.z)
        {
            // With the bullet mirrored by a 180 yaw, the same z turn runs the other way, so the
            // sign is flipped.
            if (t.localEulerAngles.y == 180)
            {
                turnAngle = -turnAngle;
            }
            // Requires a child with this exact name, since Transform.Find returns null when no
            // child has it.
            Vector3 point = t.Find("中心点").position;
            t.RotateAround(point, new Vector3(0, 0, 1), turnAngle);
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (destroy)
            return;

        Attribute at = collision.GetComponent<Attribute>();

        if (at == null)
            return;

        if (useEnemy)
        {
            if (at.Tape.ToString() == "敌人")
            {
                Hurt(at);
            }
        }

        if (usePlayer)
        {
            if (at.Tape.ToString() == "玩家")
            {
                Hurt(at);
            }
        }
    }

    void Hurt(Attribute at)
    {
        // A bullet spawned without an attacker credits the hit to the player.
        if (attacker == null)
            attacker = GameManager._instance.GetPlayer();
        destroy = true;
        // realy always passes type 3. Otherwise the CP roll picks type 2 or type 1.
        if (realy)
        {
            at.Hurt(Aggressivity, 3, attacker);
        }
        else
        {
            if (Random.Range(0, 100) < CP)
            {
                at.Hurt(Aggressivity, 2, attacker);
            }
            else
            {
                at.Hurt(Aggressivity, 1, attacker);
            }
        }
        if (HitAnimation != null)
        {
            GameObject hit = Instantiate(HitAnimation, transform.position, transform.rotation);
            // The hit effect prefab must carry AnimaEvent, because the damage settings are copied
            // onto it.
            hit.GetComponent<AnimaEvent>().attacker = attacker;
            hit.GetComponent<AnimaEvent>().realy = realy;
            hit.GetComponent<AnimaEvent>().CP = CP;
            hit.GetComponent<AnimaEvent>().Aggressivity = Aggressivity;
        }

        Destroy(gameObject);
    }
}
