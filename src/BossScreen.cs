/*
 * Shows one of five boss objects with a line of dialog chosen by id. closeAll runs first so only
 * the chosen boss stays active. Case 0 picks between two lines with Random.Range(0,2), which
 * yields 0 or 1 because the integer maximum is excluded. An unknown id leaves every boss hidden
 * and the text empty.
 */
using UnityEngine;
using UnityEngine.UI;

public class BossScreen : MonoBehaviour
{
	public GameObject boss1;
	public GameObject boss2;
	public GameObject boss3a;
	public GameObject boss3b;
	public GameObject boss4;

	public MenuManager menuManager;

	public Text dialogText;

	public void initiate (int id)
	{
		string dialog = string.Empty;

		closeAll ();

		switch (id) {
		case 0://First boss
			switch( Random.Range(0,2)){
			case 0:
				dialog = "Puny little thing, prepare to die!";
				break;
			case 1:
				dialog = "After hundreds of battles, this is what I must fight!";
				break;
			}
			
			boss1.SetActive (true);
			break;

		case 1://Second boss
			dialog = "Mere mortal, prepare to shuffle off this mortal coil!";
			boss2.SetActive (true);
			break;

		case 2://Third boss - Charge
			dialog = "Another one... Very well, let it be done.";
			boss3a.SetActive (true);
			break;

		case 3://Third boss - Cast
			dialog = "PREPARE TO DIE GLADIATOR!";
			boss3b.SetActive (true);
			break;

		case 4://Final boss
			dialog = "...\nIt looks like you made it.";
			boss4.SetActive (true);
			break;
		}

		dialogText.text = dialog;
	}

	private void closeAll ()
	{
		if (boss1.activeSelf) {
			boss1.SetActive (false);
		}
		if (boss2.activeSelf) {
			boss2.SetActive (false);
		}
		if (boss3a.activeSelf) {
			boss3a.SetActive (false);
		}
		if (boss3b.activeSelf) {
			boss3b.SetActive (false);
		}
		if (boss4.activeSelf) {
			boss4.SetActive (false);
		}
	}
}
