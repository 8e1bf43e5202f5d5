// Stand-in for the Unity engine's UI InputField: stores its text; setting it fires onValueChanged (the host's `type`
// then fires onEndEdit).
using UnityEngine.Events;

namespace UnityEngine.UI {
	public class InputField : Selectable {
		private string content = "";
		public Text textComponent;
		public UnityEvent<string> onValueChanged = new UnityEvent<string>();
		public UnityEvent<string> onEndEdit = new UnityEvent<string>();

		public string text {
			get { return content; }
			set {
				string v = value ?? "";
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
