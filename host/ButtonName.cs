// Scene setup helper, stand-in for the art that tells generated buttons apart on a real screen (a portrait, an
// item picture): it names its button's object after a text the game fills in (e.g. an enemy slot after the
// enemy's name), so `screen` and `click NAME` can tell the buttons apart.
using UnityEngine;
using UnityEngine.UI;

public class ButtonName : MonoBehaviour
{
	public Text source;
	public string prefix = "";
	public string fallback = "";

	void LateUpdate()
	{
		string text = source != null ? source.text : null;
		string wanted = string.IsNullOrEmpty(text) ? fallback : prefix + text;
		if (wanted.Length > 0 && gameObject.name != wanted)
			gameObject.name = wanted;
	}
}
