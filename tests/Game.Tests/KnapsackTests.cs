/*
 * Tests the Knapsack through pickups in the built scene and directly on bags made with
 * ScriptableObject.CreateInstance. NewItem makes a fresh Item with a chosen id, type and stack
 * limit, an empty stack and weight 1. A fixed bag keeps its pre-sized slots and leaves null where
 * an item leaves. A growing bag adds slots, and ClearNull removes its empty ones.
 */
using UnityEngine;
using Xunit;

/// <summary>The bag: picking items up in the world, and the slot rules the panels rely on.</summary>
public class KnapsackTests : SceneTest
{
    static Item NewItem(int id, ItemTape tape = ItemTape.材料, int maxHold = 3)
    {
        var item = ScriptableObject.CreateInstance<Item>();
        item.id = id;
        item.itemTape = tape;
        item.maxHold = maxHold;
        // hold starts at 0 so that the counts below come only from AddItem.
        item.hold = 0;
        item.weight = 1;
        return item;
    }

    [Fact]
    public void PressingTheAttackKeyBesideItemsPutsCopiesInTheBagStackedUpToMaxHold()
    {
        Engine.LoadScene(GameScene.Build);
        Engine.Frame();
        GameObject player = GameObject.Find("Player");
        Item apple = NewItem(7);
        GameObject prefab = Engine.Prefab("苹果", g =>
        {
            g.AddComponent<SpriteRenderer>();
            g.AddComponent<CircleCollider2D>().isTrigger = true;
            g.AddComponent<ItemOnWorld>().thisitem = apple;
        });
        // Four apples on the player's spot, with the maxHold of 3 from NewItem.
        for (int i = 0; i < 4; i++) Object.Instantiate(prefab, player.transform.position, Quaternion.identity);

        // Z stays held for the whole three seconds rather than one frame, so each overlapping
        // apple can be picked up.
        Engine.SetKey(KeyCode.Z, true);
        Engine.Run(3);

        Knapsack bag = player.GetComponent<Player>().bag;
        // Four apples with a maxHold of 3 split into stacks of 3 and 1.
        Assert.Equal(2, bag.items.Count);
        Assert.Equal(3, bag.items[0].hold);
        Assert.Equal(1, bag.items[1].hold);
        Assert.Equal(4, bag.GetItemNum(7));
        // The bag holds a copy, and the prefab's Item keeps hold 0.
        Assert.NotSame(apple, bag.items[0]);
        Assert.Equal(0, apple.hold);
        Assert.Empty(Object.FindObjectsOfType<ItemOnWorld>());
        // At weight 1 each, the four apples weigh 4.
        Assert.Equal(4f, player.GetComponent<Move>().allItemsWeight());
    }

    [Fact]
    public void AFixedBagKeepsItsSlotsAndRefusesWhatDoesNotFit()
    {
        var bag = ScriptableObject.CreateInstance<Knapsack>();
        bag.fixedKnapsack = true;
        // Two null slots set the fixed bag's size.
        bag.items.AddRange(new Item[2]);
        Item stone = NewItem(1), sword = NewItem(2, ItemTape.武器, 1);

        // Five stones at 3 per slot fill slot 0 with 3 and slot 1 with 2. A stone can still be
        // added because slot 1 has room, but the sword cannot, and adding it changes nothing.
        bag.AddItem(stone, 5);
        Assert.Equal(new[] { 3, 2 }, bag.items.ConvertAll(i => i.hold).ToArray());
        Assert.Equal(0, bag.GetVacancy());
        Assert.True(bag.ItemIsCanAdd(stone));
        Assert.False(bag.ItemIsCanAdd(sword));
        bag.AddItem(sword);
        Assert.Equal(0, bag.GetItemNum(2));

        // Removing 2 from slot 1 empties it, and in a fixed bag ClearNull keeps that slot as null.
        bag.RemoveItem(1, 2);
        bag.ClearNull();
        Assert.Equal(2, bag.items.Count);
        Assert.Null(bag.items[1]);
        Assert.Equal(1, bag.GetVacancy());
        // -1 means that no slot holds id 2.
        Assert.Equal(-1, bag.GetItemFirstIndex(2));

        bag.Clear();
        // The third argument puts the sword in slot 1 and leaves slot 0 null.
        bag.AddItem(sword, 1, 1);
        Assert.Equal(new Item[] { null, bag.items[1] }, bag.items.ToArray());
        Assert.Equal(1, bag.GetItemFirstIndex(2));
    }

    [Fact]
    public void AGrowingBagDropsEmptySlotsAndATabListsItsItemsWithTheirSlots()
    {
        var bag = ScriptableObject.CreateInstance<Knapsack>();
        // Two swords with maxHold 1 take two slots, and a prop and a blueprint bring the total to
        // four.
        bag.AddItem(NewItem(1, ItemTape.武器, 1), 2);
        bag.AddItem(NewItem(2, ItemTape.道具));
        bag.AddItem(NewItem(3, ItemTape.蓝图));
        Assert.Equal(4, bag.items.Count);
        // Removing slot 0's sword and calling ClearNull close the gap, leaving three items.
        bag.RemoveItem(0, 1);
        bag.ClearNull();

        Item[] equipment = bag.GetItemsForTag(KnapsackItemTag.装备);
        Item[] props = bag.GetItemsForTag(KnapsackItemTag.道具);
        Item[] materials = bag.GetItemsForTag(KnapsackItemTag.材料);

        Assert.Equal(3, bag.GetItemsForTag(KnapsackItemTag.全部).Length);
        // index is each item's slot after the shift, from 0 to 2, and the blueprint is listed
        // under 材料.
        Assert.Equal(0, Assert.Single(equipment).index);
        Assert.Equal(1, Assert.Single(props).index);
        Assert.Equal(2, Assert.Single(materials).index);
        Assert.Same(bag.items[2], materials[0]);
    }
}
