// Scene setup helper, stand-in for an ability slot's icon: it names the slot's object and its icon (the click
// target) after the action it holds ("Library: Attack", "Learned: Block", "Book: Evasion", "Library: empty"), so
// `screen` and `click NAME` can tell the slots apart.
using UnityEngine;

public class ActionSlotName : MonoBehaviour
{
	public ActionSlot slot;

	void LateUpdate()
	{
		bool learned = slot.abilityPanel != null && transform.parent == slot.abilityPanel.learnedSlotPanel;
		string place = learned ? "Learned" : slot.getLocation() == 2 ? "Book" : "Library";
		string what = "empty";
		if (!slot.isEmptySlot() && slot.savedAction != null && slot.savedAction.getActionID() != -1 && slot.abilityPanel != null)
			what = slot.abilityPanel.gameStatus.getActionByID(slot.savedAction.getActionID()).getTitle();
		if (learned && what == "empty" && slot.backgroundImage != null && slot.backgroundImage.sprite == slot.abilityPanel.lockedSprite)
			what = "locked";
		string wanted = place + ": " + what;
		if (gameObject.name != wanted)
			gameObject.name = wanted;
		slot.actionObject.name = wanted;
	}
}
