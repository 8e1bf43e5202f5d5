// Stand-in for the Unity engine's UI InputField: stores its text; setting it fires onValueChanged (the host's `type`
// then fires onEndEdit).
using UnityEngine.Events;

namespace UnityEngine.UI {
	public class InputField : Selectable {
		public class OnChangeEvent : UnityEvent<string> { }

		public class SubmitEvent : UnityEvent<string> { }

		private string content = "";
		public int characterLimit;
		public Text textComponent;
		public OnChangeEvent onValueChanged = new OnChangeEvent();
		public SubmitEvent onEndEdit = new SubmitEvent();

		public string text {
			get { return content; }
			set {
				string v = value ?? "";
				if (characterLimit > 0 && v.Length > characterLimit)
					v = v.Substring(0, characterLimit);
				if (v == content)
					return;
				content = v;
				if (textComponent != null)
					textComponent.text = v;
				onValueChanged.Invoke(v);
			}
		}
	}
}
