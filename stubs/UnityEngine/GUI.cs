// Stand-in for the Unity engine: immediate-mode GUI that records what each call draws, for the host to print, and takes the host's clicks.
using System.Collections.Generic;

namespace UnityEngine {
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

	public class GUIStyle {
		public int fontSize;
		public TextAnchor alignment;
	}

	public static class GUI {
		public static Color color = Color.white;
		internal static Vector2? pendingClick;
		static Vector2? click;
		static List<string> drawn = new List<string>();

		internal static void BeginFrame() {
			click = pendingClick;
			pendingClick = null;
			drawn = new List<string>();
		}
		internal static void EndFrame() { Engine.GuiLog = drawn; }

		/// <summary>True for the first control whose rect holds this frame's click.</summary>
		static bool Clicked(Rect rect) {
			if (click == null || !rect.Contains(click.Value)) return false;
			return (click = null) == null;
		}

		public static void DrawTexture(Rect position, Texture image) {
			drawn.Add("texture " + (image == null ? "null" : image.name) + " " + position + " alpha " + color.a.ToString("0.##"));
		}
		public static void Label(Rect position, string text) { drawn.Add("label \"" + text + "\" " + position); }
		public static void Label(Rect position, string text, GUIStyle style) { Label(position, text); }
		public static void Box(Rect position, string text) { drawn.Add("box \"" + text + "\" " + position); }
		public static bool Button(Rect position, string text) {
			drawn.Add("button \"" + text + "\" " + position);
			return Clicked(position);
		}
		public static bool Button(Rect position, string text, GUIStyle style) { return Button(position, text); }

		/// <summary>A click takes the value at the click's x.</summary>
		public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue) {
			Vector2? at = click;
			if (Clicked(position)) value = leftValue + (at.Value.x - position.x) / position.width * (rightValue - leftValue);
			drawn.Add("slider " + value.ToString("0.##") + " " + position);
			return value;
		}
		public static bool Toggle(Rect position, bool value, string text) {
			if (Clicked(position)) value = !value;
			drawn.Add("toggle \"" + text + "\" " + (value ? "on " : "off ") + position);
			return value;
		}
		/// <summary>A click takes the clicked cell.</summary>
		public static int SelectionGrid(Rect position, int selected, string[] texts, int xCount) {
			Vector2? at = click;
			int rows = (texts.Length + xCount - 1) / xCount;
			if (Clicked(position)) {
				int cell = (int)((at.Value.y - position.y) / (position.height / rows)) * xCount + (int)((at.Value.x - position.x) / (position.width / xCount));
				if (cell < texts.Length) selected = cell;
			}
			drawn.Add("grid " + string.Join("|", texts) + " selected " + (selected >= 0 && selected < texts.Length ? texts[selected] : "none") + " " + position);
			return selected;
		}
	}
}
