/*
 * Fills the trait slots from the feature knapsack: child i of this panel shows item i, and a null
 * entry resets that slot to its default look.
 */
using UnityEngine;
using UnityEngine.UI;

public class FeaturePanel : MonoBehaviour
{
    public Knapsack featureKnapsack;

    public void RefeshFeature()
    {
        // This panel needs at least as many children as the knapsack has entries, because each
        // slot is found with GetChild(i).
        for (int i = 0; i < featureKnapsack.items.Count; i++)
        {
            Item item = featureKnapsack.items[i];

            if (item != null)
            {
                transform.GetChild(i).GetComponent<FeatureItem>().feature = item;
                transform.GetChild(i).GetComponent<FeatureItem>().SetFeature();
            }
            else
            {
                transform.GetChild(i).GetComponent<FeatureItem>().BackDefault();
            }
        }
    }
}
