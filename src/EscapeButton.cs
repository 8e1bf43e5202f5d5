/*
 * Asks gameStatus.tryToEscape, then fires the yes or no button's click handlers depending on the
 * result.
 */
using UnityEngine;
using UnityEngine.UI;

public class EscapeButton : MonoBehaviour {

	public GameStatus gameStatus;
	public Button buttonYes;
	public Button buttonNo;

	public void tryToEscape () {
		bool success = gameStatus.tryToEscape();
		if (success) {
			buttonYes.onClick.Invoke();
		} else {
			buttonNo.onClick.Invoke();
		}
	}
}
