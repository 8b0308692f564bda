/*
 * Checks one 30-point hit on the player in the built scene. HP, the HP text, the slider and the
 * world-space bar fill all drop together. The body's material swaps to the Twinkle material and is
 * back to the default within 0.1 s. AP spent through FluctuateAP then partly regains over 2.1 s.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The player hit: HP and its bars drop, the damage shows and the body flashes; spent AP comes back over time.</summary>
public class DamageTests : SceneTest
{
    [Fact]
    public void AHitLowersTheBarsShowsTheDamageAndFlashesThenSpentApRecovers()
    {
        Engine.LoadScene(GameScene.Build);
        GameObject player = GameObject.Find("Player");
        player.transform.position = Vector3.zero;
        Attribute attr = player.GetComponent<Attribute>();
        SpriteRenderer body = player.transform.Find("整体/身体").GetComponent<SpriteRenderer>();
        Engine.Frame();

        DeathTests.Shoot(player, 30);
        Engine.Frame();

        Assert.Equal(70, attr.HP);
        Assert.Equal("70/100", Engine.Find("Canvas/NewHPPanel/HP/Text").GetComponent<Text>().text);
        Assert.Equal(70, Engine.Find("Canvas/NewHPPanel/HP").GetComponent<Slider>().value);
        // The bar fill is HP over max HP: 70 / 100 = 0.7, compared to three decimal places.
        Assert.Equal(0.7f, player.transform.Find("血条/面板/血条").GetComponent<Image>().fillAmount, 3);
        Assert.Same(Resources.Load("Perfabs/Twinkle"), body.material);
        Engine.Run(0.1f);
        Assert.Equal("30", player.GetComponentInChildren<DispalyHurt>().GetComponent<Text>().text);
        Assert.True(player.transform.Find("血条/面板").gameObject.activeSelf);
        Assert.Same(Resources.Load("Perfabs/默认材质"), body.material);

        attr.FluctuateAP(-40);
        Engine.Run(2.1f);
        // The text shows AP over a maximum of 50, and 40 spent followed by 2.1 s of recovery is
        // expected to land at 12.
        Assert.Equal(12, attr.AP);
        Assert.Equal("12/50", Engine.Find("Canvas/NewHPPanel/AP/Text").GetComponent<Text>().text);
    }
}
