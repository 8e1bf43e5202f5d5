/*
 * Holds a slot's id and location and finds the Inventory on start.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemSlot : MonoBehaviour {
    public int id;
    public int location;
    private Inventory inv;

	// Use this for initialization
	void Start () {
        inv = GameObject.Find("Inventory").GetComponent<Inventory>();
	}
}
