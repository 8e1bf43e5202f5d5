/*
 * Plays an ending sequence that types one line at a time from a randomly chosen script, with a
 * blinking cursor. Start chooses which of two panels to show from the win count and language, and
 * picks a script. Update drives three clocks from frame time: a 0.2 s cursor tick, a 0.1 s letter
 * tick and a 3 s pause between lines. When every line has been typed the button appears, and the
 * last line stays on screen.
 */
using UnityEngine;
using UnityEngine.UI;

public class EndGameText : MonoBehaviour {

	public Text endText;
	public GameObject button;
	public GameObject sec;
	public GameObject org;
	public GameObject cicadaObj;
	private string currentText = string.Empty;
	private string[] textToUse;
	private string randomString = "!@#$%^&*";
	/// <summary>
	/// Replacement texts: while a line is being typed, if its current length equals the length of
	/// one of these entries, that entry is shown instead.
	/// </summary>
	private string[] secret = {"$OBEY%","DO$N0T%W@kE*UP","$SL%EEP^","#$THISisNOT@SimUl@t!on"};
	/// <summary>
	/// Each script starts with an empty entry, which completes on the first letter tick and so only
	/// adds a pause before the first real line.
	/// </summary>
	private string[] endGameText0 = {string.Empty,
		"Thank you for playing",
		"You have completed the game",
		"But",
		"You are still asleep...",
		"Stuck in another game",
		"This game has you...",
		"It is time",
		"Wake up"
	};
	private string[] endGameText1 = {string.Empty,
		"Thank you for playing",
		"You have completed the game",
		"But",
		"War has already begun",
		"He who does not understand",
		"is loosing",
		"Wake up"
	};
	private string[] endGameText2 = {string.Empty,
		"Thank you for playing",
		"Beware the bearers of false gifts and their broken promises",
		"Much pain, but still time",
		"Believe there is good out there",
		"We oppose deception",
		"Conduit closing",
		"\a"
	};

	private float speedTic = .2f;
	private float speedLetter = .1f;
	private float displayTime = 3f;
	private float ticTime; 
	private float letterTime; 
	private float displayedTime; 
	private int ticCount; 
	private bool isWriting;
	private bool isFinished;
	private int textID;

	private void Awake(){
		org.SetActive (false);
		sec.SetActive (false);
	}

	private void Start () {
		int gamesWon = Trophy.getGamesWon ();
		Debug.Log ("##$%^&*()_Game Count:"+gamesWon);
		if (gamesWon > 1 && Translator.getLanguage()=="en") {
			org.SetActive (false);
			sec.SetActive (true);
		} else {
			org.SetActive (true);
			sec.SetActive (false);
		}
		endText.text = string.Empty;
		// The int overload returns 0 to 2. 0 falls to the default, so endGameText1 is used for 0,
		// endGameText0 for 1 and endGameText2 for 2.
		int rand = Random.Range(0,3);
		switch (rand) {
		case 1:
			textToUse = endGameText0;
			break;
		case 2:
			textToUse = endGameText2;
			break;
		default:
			textToUse = endGameText1;
			break;
		}
	}
	
	private void Update () {
		float frameTime = Time.deltaTime;
		ticTime += frameTime;
		letterTime += frameTime;
		displayedTime += frameTime;
		if (ticTime>=speedTic) {
			ticCount++;
			ticTime-=speedTic;
		}

		if (!isFinished) {
			if (isWriting) {
				// One letter is added per tick. For example, "But" takes three ticks (0.3 s), and
				// the following tick ends the line and starts the 3 s pause.
				if (letterTime>=speedLetter) {
					letterTime-=speedLetter;
					int textLength = textToUse[textID].ToCharArray().Length;
					if (currentText.Length!=textLength) {
						currentText+= textToUse[textID].ToCharArray()[currentText.Length];
					} else {
						isWriting = false;
						displayedTime = 0;
						textID++;
						if(textID == textToUse.Length){
							isFinished = true;
							button.SetActive(true);
						}
					}
				}
			} else {
				// A pause ends by clearing the text and resuming writing. Subtracting displayTime
				// instead of zeroing it keeps the leftover frame time.
				if (displayedTime >= displayTime) {
					currentText = string.Empty;
					displayedTime-=displayTime;
					isWriting = true;
					cicadaObj.SetActive(true);
				}
			}
		}

		string cursor = string.Empty;
		// ticCount changes parity every 0.2 s, so the cursor blinks with a 0.4 s period.
		if (ticCount%2==1) {
			cursor="_";
		}

		string temp = currentText;
		int secretIndex = checkMatch(currentText);
		if (secretIndex!=-1) {
			temp = secret[secretIndex];
		}
		endText.text=temp+cursor;
	}

	/// <summary>
	/// Compares lengths only and returns the first secret with the same length, or -1; the empty
	/// string matches none.
	/// </summary>
	private int checkMatch(string stringToMatch){
		for (int i = 0; i < secret.Length; i++) {
			if(stringToMatch.Length==secret[i].Length){
				return i;
			}
		}
		return -1;
	}

	public void exitButton(){
		org.SetActive (true);
		sec.SetActive (false);
	}

}
