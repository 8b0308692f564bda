/*
 * Start makes the experience bar invisible and ExpActive shows it at full opacity. While active,
 * Update keeps the slider and percentage in step with the player's exp, and once the value stays
 * unchanged long enough HideExp fades it out.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

//经验条脚本
public class ExpStrip : MonoBehaviour
{
    private Player player;
    public Image bg;
    public Image fill;
    public Text bfbt;
    private Slider slider;//滑动条
    private float timer;//计时器
    /// <summary>
    /// Last shown slider value; a change restarts the idle timer.
    /// </summary>
    private float oldv;
    //当前是活动状态
    public bool active;

    // Start is called before the first frame update
    void Start()
    {
        bg.color = new Color(bg.color.r, bg.color.g, bg.color.b, 0);
        fill.color = new Color(fill.color.r, fill.color.g, fill.color.b, 0);
        bfbt.color = new Color(bfbt.color.r, bfbt.color.g, bfbt.color.b, 0);
        slider = GetComponent<Slider>();
    }

    // Update is called once per frame
    void Update()
    {
        if (player==null)
        {
            // The player is looked up lazily, on the first frame and whenever the reference is
            // lost.
            player = GameManager._instance.GetPlayer().GetComponent<Player>();
        }

        if (active)
        {
            slider.maxValue = player.maxExp;
            slider.value = player.nowExp;
            // Whole percent rounded down: 30 of 120 exp shows 25%.
            bfbt.text = (int)(slider.value / slider.maxValue * 100) + "%";
            // Grows by Time.fixedDeltaTime each frame; with a step of 0.02, the limit of 5 is
            // reached after 250 unchanged frames.
            timer += Time.fixedDeltaTime;
            
            if (oldv!=slider.value)
            {
                oldv = slider.value;
                timer = 0;
            }

            // One fade at a time: the bar stops being active while it fades.
            if (timer>= 5)
            {
                active = false;
                StartCoroutine(HideExp());
            }
            
        }

    }
    //开启活动展示经验条状态
    public void ExpActive()
    {
        bg.color = new Color(bg.color.r, bg.color.g, bg.color.b, 1);
        fill.color = new Color(fill.color.r, fill.color.g, fill.color.b, 1);
        bfbt.color += new Color(0, 0, 0, 1);
        //重新显示时停掉正在进行的淡出
        StopAllCoroutines();
        timer = 0;

        active = true;
    }



    /// <summary>
    /// Each frame moves every alpha toward 0 by the fraction Time.deltaTime, so the fade slows as
    /// it goes: at 0.016 s per frame about 186 frames take it from 1 to 0.05. The stop test reads
    /// bg's alpha from before that frame's step; then all three alphas are set to 0 and the bar is
    /// reset to inactive.
    /// </summary>
    public IEnumerator HideExp() {
        while (true)
        {
            Color bgc = bg.color;
            bg.color = Color.Lerp(bgc, new Color(bgc.r, bgc.g, bgc.b, 0), Time.deltaTime);
            Color fc = fill.color;
            fill.color = Color.Lerp(fc, new Color(fc.r, fc.g, fc.b, 0), Time.deltaTime);
            Color tc = bfbt.color;
            bfbt.color = Color.Lerp(tc, new Color(tc.r, tc.g, tc.b, 0), Time.deltaTime);
            yield return null;

            if (bgc.a <= 0.05) {
                break;
            }
        }

        active = false;
        timer = 0;
        bg.color = new Color(bg.color.r, bg.color.g, bg.color.b, 0);
        fill.color = new Color(fill.color.r, fill.color.g, fill.color.b, 0);
        bfbt.color = new Color(bfbt.color.r, bfbt.color.g, bfbt.color.b, 0);
    }

}
