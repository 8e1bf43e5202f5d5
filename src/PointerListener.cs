/*
 * Runs one action button. It shows a description popup when the pointer is held and greys the
 * button out when the action can't be used. initiate must run before update or refresh, because
 * they use gameStatus and action. update must be driven each frame with elapsed time. refresh
 * decides the enabled state from frozen status, the passive category, the lock and the current
 * stamina and mana against the action's costs. Id 3 is exempt from the frozen and cost checks.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class PointerListener : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler {

	public GameObject descriptionPrefab;
	public GameStatus gameStatus;
	public int id;
	public Image iconImage;
	public UnityEngine.UI.Button button;
	private GameObject tempObject;
	private float timePressed;
	private bool isPressed;
	private Action action;
	private bool isPassive;
	private bool isLocked;
	private bool isComputerApp;
	private int keyPositionID;

	public void OnPointerDown (PointerEventData eventData) {
		isPressed = true;
		timePressed = 0;
	}

	/// <summary>
	/// Hold timing example: deltas of 0.05 and 0.05 reach 0.1 and show the description once.
	/// Clearing isPressed stops it from spawning again while the pointer is still held.
	/// </summary>
	public void update(float deltaTime, bool changeOccured) {
		if(isPressed) {
			Debug.Log ("IS PRESSED");
			timePressed += deltaTime;
			if (timePressed >= 0.1f) {
				isPressed = false;
				showDescription ();
			}
		}
		if (changeOccured) {
			refresh ();
		}
	}

	public void showDescription() {
		tempObject = Object.Instantiate(descriptionPrefab);
		Transform tempTransform = tempObject.GetComponent<Transform>();
		tempTransform.GetComponent<ActionDescription>().initiateDescription (gameStatus.getActionByID(id));
		tempTransform.SetParent (this.transform);
		tempTransform.position = this.transform.position;
		tempTransform.localScale = new Vector3 (1, 1, 1);
	}

	public void initiate(int id, GameStatus gameStatus, int keyPositionID) {
		this.keyPositionID = keyPositionID;
		this.id = id;
		this.gameStatus = gameStatus;
		this.action = gameStatus.getActionByID (id);
		// Category -1 marks a passive action, which refresh always disables.
		isPassive = this.action.category == -1;
		isComputerApp = !Application.isMobilePlatform && !Application.isConsolePlatform;
	}

	public void OnPointerUp (PointerEventData eventData) {
		isPressed = false;
		Destroy (tempObject);
	}

	public void click() {
		gameStatus.doAction (id, this);
	}

	public void setLock() {
		disable ();
		isLocked = true;
		refresh ();
	}

	public void unlock() {
		enable ();
		isLocked = false;
		refresh ();
	}

	public void refresh() {
		// Checks run in order: frozen, then passive, then cost. A locked button skips the cost
		// check and keeps the state setLock or unlock gave it.
		if (gameStatus.getIsFrozen () && id != 3) {
			disable ();
			return;
		}

		if (isPassive) {
			disable ();
			return;
		}

		if (!isLocked && id != 3) {
			// Resources are truncated to int, so 4.9 stamina counts as 4 and a cost of 5 disables
			// the button.
			int stamina = (int)(gameStatus.currentStamina);
			int mana = (int)(gameStatus.currentMana);
			if (action.getStaminaCost () > stamina || action.getManaCost () > mana) {
				disable ();
			} else {
				enable ();
			}
		}
	}

	private void disable() {
		// button.IsActive() turns false once the button is disabled, so repeated calls don't
		// recolor the icon, and enable acts only on a disabled button.
		if (!button.IsActive ()) {
			return;
		}
		iconImage.color = new Color (0.4f, 0.4f, 0.4f);
		button.enabled = false;
	}

	private void enable() {
		if (button.IsActive ()) {
			return;
		}
		iconImage.color = new Color (1f, 1f, 1f);
		button.enabled = true;
	}

	public void setPassive() {
		button.enabled = false;
	}

	/// <summary>
	/// Leaving the button counts as a release, so the popup is destroyed.
	/// </summary>
	public void OnPointerExit (PointerEventData eventData) {
		OnPointerUp (eventData);
	}
}
