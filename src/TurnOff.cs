/*
 * Exposes a method that deactivates this object.
 */
using UnityEngine;

public class TurnOff : MonoBehaviour {

	public void turnOff()
	{
		this.gameObject.SetActive (false);
	}
}
