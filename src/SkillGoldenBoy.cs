/*
 * Turns the player gold for goldRenTime seconds. ThreeOrder flags Move.goldBoy and resets the
 * player's material. It then freezes the Animator, Breth and Weapon on each sprite part, saves
 * each part's material, paints goldRen over it and extends invincibility. FirstOrderTime then
 * waits goldRenTime, re-enables those components, restores materials by index, clears goldBoy and
 * ends the skill with UseOver. savedMaterials carries the originals between the two steps.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SkillGoldenBoy : SkillBase
{
    public Material goldRen;
    public float goldRenTime = 3f;
    /// <summary>
    /// Shared between ThreeOrder and FirstOrderTime; entries follow the order in which
    /// GetPlayerAllSpriteGO returns the parts.
    /// </summary>
    List<Material> savedMaterials = new List<Material>();

    public override void ThreeOrder()
    {
        AudioManager._instance.PlaySE(audio[0]);
        // Clearing at each cast keeps the saved originals starting at index 0, which the restore
        // loop relies on.
        savedMaterials.Clear();
        var player = GameManager._instance.GetPlayer();
        player.GetComponent<Move>().goldBoy = true;
        transform.localPosition = playerPosition;
        transform.localEulerAngles = Vector3.zero;
        skillStage = 1;
        // Runs before the materials are saved, so what goes into savedMaterials is the material
        // left after BackMaterial.
        player.GetComponent<Attribute>().BackMaterial();
        foreach(GameObject go in GameManager._instance.GetPlayerAllSpriteGO(true, true))
        {
            if (go.GetComponent<Animator>() != null)
            {
                go.GetComponent<Animator>().enabled = false;
            }
            if (go.GetComponent<Breth>() != null)
            {
                go.GetComponent<Breth>().enabled = false;
            }
            if (go.GetComponent<Weapon>() != null)
            {
                go.GetComponent<Weapon>().enabled = false;
            }
            // Saved before the swap, so entry i holds part i's pre-gold material.
            savedMaterials.Add(go.GetComponent<SpriteRenderer>().material);
            go.GetComponent<SpriteRenderer>().material = goldRen;
        }
        player.GetComponent<Attribute>().invincible = true;
        // Adds to invincibleTime instead of setting it, so 1 remaining plus goldRenTime 3 gives 4.
        player.GetComponent<Attribute>().invincibleTime += goldRenTime;
        StartCoroutine(FirstOrderTime());
    }

    IEnumerator FirstOrderTime()
    {
        yield return new WaitForSeconds(goldRenTime);
        skillStage = 2;
        GameObject[] allBody = GameManager._instance.GetPlayerAllSpriteGO(true, true);
        for (int i = 0;i<allBody.Length;i++)
        {
            GameObject go = allBody[i];
            if (go.GetComponent<Animator>() != null)
            {
                go.GetComponent<Animator>().enabled = true;
            }
            if (go.GetComponent<Breth>() != null)
            {
                go.GetComponent<Breth>().enabled = true;
            }
            if (go.GetComponent<Weapon>() != null)
            {
                go.GetComponent<Weapon>().enabled = true;
            }
            savedMaterials.Add(go.GetComponent<SpriteRenderer>().material);
            // The first entries of savedMaterials are the saved originals, so index i restores the
            // part's original material only while GetPlayerAllSpriteGO returns the parts in the
            // same order.
            go.GetComponent<SpriteRenderer>().material = savedMaterials[i];
            // Restores one part per frame, so 5 parts take 5 frames before goldBoy is cleared.
            yield return null;
        }
        GameManager._instance.GetPlayer().GetComponent<Move>().goldBoy = false;
        UseOver();
    }
}
