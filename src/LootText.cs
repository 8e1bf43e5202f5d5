/*
 * Starts the next loot count-up stage when called on this object.
 */
using UnityEngine;

public class LootText : MonoBehaviour {
    public LootAnimator lootAnimator;

    public void animateNext()
    {
        lootAnimator.startAnimation();
    }
}
