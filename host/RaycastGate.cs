// Scene setup helper, stand-in for Unity's pointer raycast on an item: a Graphic whose raycastTarget is off takes
// no clicks (the inventory greys out the items a scroll, hammer or stone cannot act on, and the other shop's items
// when selling), so the item's Button is not interactable and `screen` leaves it out.
using UnityEngine;
using UnityEngine.UI;

public class RaycastGate : MonoBehaviour
{
	public Image image;
	public Button button;

	void LateUpdate()
	{
		if (button != null)
			button.interactable = image.raycastTarget;
	}
}
