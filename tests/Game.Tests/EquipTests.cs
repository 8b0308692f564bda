/*
 * Equips a helmet and an iron sword from the bag by sending the knapsack panels their messages. It
 * checks the attributes and the head and weapon child objects while each item is worn or wielded.
 * It then unloads both and checks that the stats and the bag go back.
 */
using UnityEngine;
using Xunit;

/// <summary>Wearing and wielding: the helmet and a second weapon from the bag, switching weapons, taking them off.</summary>
public class EquipTests : SceneTest
{
    [Fact]
    public void AHelmetAndASecondWeaponChangeTheStatsWhileWornAndInHandAndGoBackToTheBag()
    {
        Engine.LoadScene(GameScene.Build);
        Engine.Frame();
        GameObject player = GameObject.Find("Player");
        Knapsack bag = player.GetComponent<Player>().bag;
        Attribute attribute = player.GetComponent<Attribute>();
        bag.AddItem(GameScene.Helmet);
        bag.AddItem(GameScene.IronSword);
        Engine.Find("Canvas/Knapsack").SetActive(true);
        Transform cells = Engine.Find("Canvas/Knapsack/BG/背包").transform;
        GameObject panel = Engine.Find("Canvas/Knapsack/BG/装备面板");
        // Both passes press cell 0, which relies on the next item taking the first cell once the
        // previous one is equipped.
        for (int i = 0; i < 2; i++)
        {
            Engine.Frame();
            Engine.Send(cells.GetChild(0).Find("物品").gameObject, "Press");
            Engine.Frame();
            Engine.Send(panel, "Equip");
        }
        // EquipWeapon with 1 fills weapon slot 1, and WS stays 0 until ChangeWeapon below puts the
        // sword in hand.
        Engine.Send(panel, "EquipWeapon", 1);
        Engine.Frame();
        // The helmet gives DP 5, while the sword's WS of 8 only counts once it is the held weapon.
        Assert.Equal((5, 0), (attribute.DP, attribute.WS));
        Assert.Equal(1, player.transform.Find("整体/脑袋/头盔").childCount);

        Engine.Send(Engine.Find("Canvas/Handle/WeaponManager"), "ChangeWeapon");
        Engine.Frame();
        Assert.Equal(8, attribute.WS);
        Assert.Equal(GameScene.IronSword.id, player.GetComponent<Move>().weapon.item.id);

        // The slot indices match the equip calls: equipment slot 0 for the helmet and weapon slot
        // 1 for the sword.
        Engine.Send(Engine.Find("Canvas/Knapsack/BG/装备栏"), "UnloadEquip", 0);
        Engine.Send(Engine.Find("Canvas/Knapsack/BG/武器栏"), "UnloadWeapon", 1);
        Engine.Frame();
        Assert.Equal((0, 0), (attribute.DP, attribute.WS));
        // Both items are back in the bag, and the Weapon node keeps one active child, the weapon
        // held before the sword.
        Assert.Equal(2, bag.items.Count);
        Assert.Equal(1, player.transform.Find("Weapon").childCount);
        Assert.True(player.transform.Find("Weapon").GetChild(0).gameObject.activeSelf);
    }
}
