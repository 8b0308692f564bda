/*
 * Builds a 异能 Item by hand with id 30, a cost of 10 AP and a 5 s cooldown at each of three levels.
 * Its prefab carries a SkillGoldenBoy holding a gold material. The item goes into the first
 * ItemReceive of UIUseSkill while the scene is built. A press and release on slot 0 must fire it,
 * and the test then follows the effect ending and the cooldown clearing.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>A skill on the bar: pressing and releasing it spends AP, fires it, and the cooldown runs.</summary>
public class SkillTests : SceneTest
{
    [Fact]
    public void TheGoldenBoyMakesThePlayerInvincibleThenTheButtonCoolsDown()
    {
        Material gold = new Material();
        var skill = ScriptableObject.CreateInstance<Item>();
        skill.id = 30;
        skill.itemTape = ItemTape.异能;
        skill.apConsume = new[] { 10, 10, 10 };
        skill.CD = new[] { 5f, 5f, 5f };
        skill.gameObject = Engine.Prefab("小金人", g =>
        {
            var boy = g.AddComponent<SkillGoldenBoy>();
            boy.audio = new[] { new AudioClip() };
            boy.goldRen = gold;
        });
        UIUseSkill bar = null;
        Engine.LoadScene(() =>
        {
            GameScene.Build();
            bar = Object.FindObjectOfType<UIUseSkill>();
            // Setting the item inside the build step puts it in place before the scene's first
            // frame runs.
            bar.transform.GetChild(0).GetComponent<ItemReceive>().item = skill;
        });
        Engine.Frame();
        Button button = bar.transform.GetChild(0).GetChild(0).GetComponent<Button>();
        GameObject cooldown = button.transform.GetChild(0).gameObject;
        Attribute player = GameObject.Find("Player").GetComponent<Attribute>();
        Assert.True(button.interactable);

        bar.OnMouseDown(0);
        bar.OnMouseUp(0);

        // AP falls to 40 after the 10-point cost, so the player is expected to start at 50.
        Assert.Equal(40, player.AP);
        Assert.True(player.invincible);
        Assert.False(button.interactable);
        Assert.Same(gold, player.transform.Find("整体/身体").GetComponent<SpriteRenderer>().material);
        Assert.Same(player.transform, Object.FindObjectOfType<SkillGoldenBoy>().transform.parent);

        // At 3.5 s the SkillGoldenBoy is gone and invincibility has ended while the cooldown
        // overlay still shows.
        Engine.Run(3.5f);
        Assert.Null(Object.FindObjectOfType<SkillGoldenBoy>());
        Assert.False(player.invincible);
        Assert.True(cooldown.activeSelf);

        // Another 5 s take the run past the 5 s CD, so the overlay hides and the button works
        // again.
        Engine.Run(5);
        Assert.False(cooldown.activeSelf);
        Assert.True(button.interactable);
    }
}
