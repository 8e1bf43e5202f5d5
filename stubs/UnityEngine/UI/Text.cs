// Stand-in for the Unity engine's UI Text: stores its text and font settings; the host's `screen` prints the text.
namespace UnityEngine.UI {
	public class Text : Graphic {
		private string content = "";
		public Font font;
		public int fontSize = 14;
		public bool alignByGeometry;

		public string text {
			get { return content; }
			set { content = value ?? ""; }
		}
	}
}
