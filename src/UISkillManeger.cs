/*
 * Keeps three skill-bar slots and a skill Knapsack in step. Awake registers the static instance
 * and, when PlayerPrefs "Load" is 0, copies the slots into the knapsack. Start goes the other way:
 * it fills each slot from the knapsack's first three entries and shows the skill icon, then asks
 * UIUseSkill to refresh its children, cooldowns and usability.
 */
using UnityEngine;
using UnityEngine.UI;
public class UISkillManeger : MonoBehaviour
{
    public Knapsack uiSkillKnapsack;
    public GameObject skillUI;
    public static UISkillManeger _instance;
    void Awake()
    {
        _instance = this;
        if (PlayerPrefs.GetInt("Load", 0) == 0)
        {
            RefreshSkill();
        }
    }

    void Start()
    {
        for (int i = 0; i < 3; i++)
        {
            //3为技能栏个数
            Transform child = skillUI.transform.GetChild(i);
            // This reads items[0] to items[2] directly, so the knapsack must already hold at least
            // three entries, which may be null.
            Item item = uiSkillKnapsack.items[i];

            if (item != null)
            {
                child.GetComponent<ItemReceive>().item = item;
                child.GetChild(0).gameObject.SetActive(true);
                child.GetChild(0).GetComponent<Image>().sprite = item.GetSkillImage();
            }
        }

        skillUI.GetComponent<UIUseSkill>().RefreshChild();
        skillUI.GetComponent<UIUseSkill>().RefreshAllCD();
        skillUI.GetComponent<UIUseSkill>().RefreshSkillCanUse();
    }


    public void RefreshSkill()
    {
        uiSkillKnapsack.Clear();
        //3为技能栏个数
        for (int i = 0; i < 3; i++)
        {
            Item item = skillUI.transform.GetChild(i).GetComponent<ItemReceive>().item;

            if (item != null)
            {
                // Each item is added at its own slot index, so an empty middle slot does not shift
                // later skills down.
                uiSkillKnapsack.AddItem(item, 1, i);
            }
        }
    }
}
