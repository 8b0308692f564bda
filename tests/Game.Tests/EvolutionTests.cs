/*
 * Levels the player, picks the first feature card twice and then works the evolution panel.
 * Holding a button spends every point, and ResetEvolution returns them. Two clicks then spend two
 * points, and Save applies them to the attributes and to the panel text.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Evolution points: spending them on the panel, holding a button, resetting and saving into the attributes.</summary>
public class EvolutionTests : SceneTest
{
    [Fact]
    public void SpentAndSavedPointsChangeTheAttributePanelAndResettingGivesThemBack()
    {
        Engine.LoadScene(GameScene.Build);
        Engine.Frame();
        Player player = GameObject.Find("Player").GetComponent<Player>();
        // 51 experience gives the two feature choices that the loop below makes.
        player.AddExp(51);
        var select = Engine.Find("Canvas/特性选择").GetComponent<UIFeatureSelect>();
        for (int i = 0; i < 2; i++)
        {
            select.RefershIndex(0);
            select.OK();
        }
        GameObject attributes = Engine.Find("Canvas/属性面板");
        Text hp = attributes.transform.Find("Panel/属性/生命值").GetComponent<Text>();
        attributes.SetActive(true);
        // 230 is the max HP after these levels and cards, before any evolution points are saved.
        Assert.Equal("生命值：230", hp.text);
        attributes.SetActive(false);
        GameObject panel = Engine.Find("Canvas/进化");
        panel.SetActive(true);
        var evolution = panel.GetComponent<UIEvolutionPoint>();
        Text points = panel.transform.Find("进化点数").GetComponent<Text>();

        // Held for half a second, the button keeps adding points until none are left.
        evolution.OnMouseDown(0);
        Engine.Run(0.5f);
        evolution.OnMouseUp();
        Assert.Equal("可分配进化点数：0", points.text);
        evolution.ResetEvolution();
        // Six points come back on reset, and two clicks spend 2, leaving the 4 that
        // player.evolution holds after Save.
        Assert.Equal("可分配进化点数：6", points.text);

        evolution.OnMouseDown(0);
        evolution.OnMouseUp();
        evolution.OnMouseDown(0);
        evolution.OnMouseUp();
        evolution.Save();
        Engine.Run(0.1f);

        Assert.Equal(4, player.evolution);
        Assert.Equal(2, player.additionLevel[0]);
        Assert.Equal("保存成功", Engine.Find("Canvas/UI提示/BG/提示").GetComponent<Text>().text);
        attributes.SetActive(true);
        int mhp = player.GetComponent<Attribute>().MHP;
        // Two points saved into attribute 0 raise max HP above 230, and the panel text follows the
        // new value.
        Assert.True(mhp > 230);
        Assert.Equal("生命值：" + mhp, hp.text);
    }
}
