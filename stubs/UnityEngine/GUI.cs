// Stand-in for the Unity engine (immediate mode GUI): nothing is drawn; Event.current gives a key the host pressed as KeyUp in the next frame; the labels and buttons drawn in the last frame are listed in GUI.labels, and GUI.press(label) makes the next GUI.Button with that label return true once, or drops the press if that button is drawn disabled.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum FontStyle { Normal, Bold }
	public enum TextAnchor { UpperLeft, UpperRight, LowerLeft, LowerRight }
	public enum EventType { KeyUp, Repaint }

	public class Event
	{
		public static Event current = new Event();
		public EventType type = EventType.Repaint;
		public KeyCode keyCode;

		// a key goes up in the frame after it went down
		internal static void next()
		{
			KeyCode up = Input.keyUp();
			current = up != KeyCode.None ? new Event { type = EventType.KeyUp, keyCode = up } : new Event();
		}
	}

	public class GUIContent
	{
		public string text;
		public GUIContent(string _text) { text = _text; }
	}

	public class GUIStyleState
	{
		public Color textColor;
		public Texture2D background;
	}

	public class GUIStyle
	{
		public int fontSize;
		public FontStyle fontStyle;
		public TextAnchor alignment;
		public GUIStyleState normal = new GUIStyleState();

		public GUIStyle() { }
		public GUIStyle(GUIStyle _other) { fontSize = _other.fontSize; fontStyle = _other.fontStyle; alignment = _other.alignment; normal.textColor = _other.normal.textColor; normal.background = _other.normal.background; }

		// no font here: about 0.6 of the font size a character, one line high
		public Vector2 CalcSize(GUIContent _content)
		{
			float size = fontSize > 0 ? fontSize : 13;
			return new Vector2(_content.text.Length * size * 0.6f, size * 1.2f);
		}
	}

	public class GUISkin
	{
		public GUIStyle label = new GUIStyle();
	}

	public static class GUIUtility
	{
		public static void RotateAroundPivot(float _angle, Vector2 _pivot) { }
	}

	public static class GUI
	{
		public static bool enabled = true;
		public static int depth;
		public static Matrix4x4 matrix;
		public static GUISkin skin = new GUISkin();

		static readonly List<string> drawn = new List<string>();
		static int drawnFrame = -1;
		static string pressed;

		// host side: the labels and button labels drawn in the last frame
		public static List<string> labels { get { return drawnFrame == Time.frameCount ? new List<string>(drawn) : new List<string>(); } }
		// host side: the next GUI.Button with this label returns true once
		public static void press(string _label) { pressed = _label; }

		static void draw(string _label)
		{
			if (drawnFrame != Time.frameCount)
			{
				drawn.Clear();
				drawnFrame = Time.frameCount;
			}
			drawn.Add(_label);
		}

		public static void Label(Rect _position, string _text) { draw(_text); }
		public static void Label(Rect _position, string _text, GUIStyle _style) { draw(_text); }
		public static void Label(Rect _position, Texture _image, GUIStyle _style) { }
		public static void DrawTexture(Rect _position, Texture _image) { }
		public static void BeginGroup(Rect _position) { }
		public static void EndGroup() { }
		public static float HorizontalSlider(Rect _position, float _value, float _leftValue, float _rightValue) { return _value; }

		public static bool Button(Rect _position, string _text)
		{
			draw(_text);
			if (pressed != _text) return false;
			pressed = null;
			return enabled;
		}
	}
}
