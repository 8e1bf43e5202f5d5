/*
 * Holds the index TrophyPanel assigns and reads when clicked.
 */
using UnityEngine;

public class TrophySlot : MonoBehaviour {
    public int slotId;
}
