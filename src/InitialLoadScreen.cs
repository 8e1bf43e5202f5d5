/*
 * After loadGame is called, loads the "Gladiators" scene on the first frame in which the load text
 * is active.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class InitialLoadScreen : MonoBehaviour {

	public GameObject loadText;
	private bool startGame;
	
	public void showLoad(){
		loadText.SetActive (true);
	}

	void Update(){
		if(startGame && loadText.activeSelf){
			SceneManager.LoadScene("Gladiators");
			startGame = false;
		}
	}

	public void loadGame(){
		startGame = true;
	}
}
