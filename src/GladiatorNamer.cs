/*
 * Keeps the gladiator's name and title in PlayerPrefs under "gname" and "gtitle" and copies them
 * into a set of UI labels. The static myName holds the name across instances, so loadName prefers
 * it over the stored value. apply takes the input field's text, saves it and fires the back
 * button. revert redraws the labels from the held name and drops the edit.
 */
using UnityEngine;
using UnityEngine.UI;

public class GladiatorNamer : MonoBehaviour {

	static string initialName="Gladiator";
	static string myName=string.Empty;
	static string titleString=string.Empty;

	public Button backButton;
	public Text[] nameText;
	public InputField textField;
	/// <summary>
	/// Matches nameText by index: entry i decides whether label i gets the title appended, so both
	/// arrays need the same length.
	/// </summary>
	public bool[] hasTitle;

	void Awake(){
		loadName ();
	}

	public static string getName(){
		return PlayerPrefs.GetString("gname",initialName);
	}

	public static string getTitle(){
		return PlayerPrefs.GetString("gtitle",titleString);
	}

	public static string getFullName(){
		return getName()+" "+getTitle();
	}

	public void updateText(){
		for(int i=0;i<nameText.Length;i++){
			nameText[i].text=textField.text;
		}
	}

	public void apply(){
		for (int i=0; i<nameText.Length; i++) {
			nameText[i].text=textField.text + (hasTitle[i]?" "+titleString:string.Empty);
		}
		myName=textField.text;
		saveName ();
		backButton.onClick.Invoke ();
		saveName ();
		GameStatus.playClick ();
	}

	public void revert(){
		for (int i=0; i<nameText.Length; i++) {
			nameText[i].text=(myName==string.Empty?"Gladiator":myName) + (hasTitle[i]?" "+titleString:string.Empty);
		}
		GameStatus.playClick ();
	}

	public static void saveName(){
		PlayerPrefs.SetString("gname",myName==string.Empty?"Gladiator":myName);
	}

	public void refreshTextField(){
		textField.text = myName;
	}

	public void loadName(){
		titleString = PlayerPrefs.GetString ("gtitle", string.Empty);
		string currentName = (myName != string.Empty)?myName:PlayerPrefs.GetString ("gname", initialName);


		for(int i=0;i<nameText.Length;i++){
			nameText[i].text= currentName + (hasTitle[i]?" "+titleString:string.Empty);
		}
		myName = currentName;
	}

	public static void setTitle(string title){
		titleString = title;
		PlayerPrefs.SetString ("gtitle", titleString);
	}

}
