// Stand-in for UnityEngine's GUI, Input, KeyCode, Screen and TextEditor: what the host presses, on a phone screen where nothing is drawn.
namespace UnityEngine
{
	public static class GUI
	{
		public static Color color = Color.white;

		public static bool Button(Rect position, string text)
		{
			return text == EngineHost.pressedLabel;
		}

		public static void Box(Rect position, string text)
		{
		}

		public static void Label(Rect position, string text)
		{
		}

		public static string TextField(Rect position, string text)
		{
			return text;
		}

		public static int SelectionGrid(Rect position, int selected, string[] texts, int xCount)
		{
			int pressed = System.Array.IndexOf(texts, EngineHost.pressedLabel);
			return pressed >= 0 ? pressed : selected;
		}
	}

	public enum KeyCode
	{
		Escape = 27,
		X = 120,
		Z = 122
	}

	public static class Input
	{
		public static bool GetKeyDown(KeyCode key)
		{
			return EngineHost.pressedKeys.Contains(key);
		}
	}

	// A landscape phone screen.
	public static class Screen
	{
		public static int width
		{
			get { return 1280; }
		}

		public static int height
		{
			get { return 720; }
		}
	}

	// Copy puts the text on the clipboard, which nobody reads here.
	public class TextEditor
	{
		public string text = "";

		public void OnFocus()
		{
		}

		public void Copy()
		{
		}
	}
}
