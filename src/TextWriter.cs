/*
 * A typewriter effect for a UI Text. On enable it takes the text already in the component and
 * clears it, then Update reveals it one character per tick with a light click sound.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextWriter : MonoBehaviour {
    Text text;
    string textString;    
    bool isAnimating;
    float speed=0.1f;
    float speedMultiplier = 1f;
    string currentString=string.Empty;
    float currentTime;
    /// <summary>
    /// Starts at -1 because Update increments before indexing, so the first tick shows character 0.
    /// </summary>
    int letterCount=-1;
    // Use this for initialization
    void Awake () {
        text= transform.GetComponent<Text>();
        text.font = Translator.currentFont;
        text.alignByGeometry = true;
    }

    void OnEnable() {
        letterCount = -1;
        textString = text.text;
        text.text = currentString = string.Empty;
        // Speed scales with length. At 60 fps, a 5-character text gains about 0.083 per frame and
        // types every second frame. Longer texts reach 0.1 each frame and type one letter per
        // frame, since Update reveals at most one.
        speedMultiplier = textString.Length;
        this.isAnimating = true;
        Debug.Log("TEXT TO WRITE:" + textString);
    }

    void OnDisable() {
        // Disabled mid-animation, the full text goes back so that the next enable types all of it.
        if (this.isAnimating)
            text.text = textString;
    }
	
	// Update is called once per frame
	void Update () {
        if (this.isAnimating) {
            currentTime += Time.deltaTime * speedMultiplier;
            if (currentTime >= speed) {
                letterCount++;
                // After the last character has been shown, one more tick ends the animation; the
                // text already holds the full string by then.
                if (letterCount == textString.Length) {
                    text.text = text.text;
                    this.isAnimating = false;
                    return;
                }
                GameStatus.playLightClick();
                currentTime =0;
                currentString = currentString + textString[letterCount];
                text.text = currentString;
            }            
        }        
	}


}
