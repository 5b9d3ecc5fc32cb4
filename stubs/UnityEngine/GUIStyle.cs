// Stand-in for Unity's GUI styling types (UnityEngine): GUIStyle, GUISkin, GUIContent, fonts and textures, nothing drawn.
using System;

namespace UnityEngine
{
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

	public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }

	[Serializable]
	public class RectOffset
	{
		public int left, right, top, bottom;

		public RectOffset() { }
		public RectOffset(int left, int right, int top, int bottom)
		{
			this.left = left;
			this.right = right;
			this.top = top;
			this.bottom = bottom;
		}
	}

	[Serializable]
	public class GUIStyleState
	{
		public Color textColor = Color.black;
	}

	[Serializable]
	public class GUIStyle
	{
		public string name = "";
		public GUIStyleState normal = new GUIStyleState();
		public Font font;
		public int fontSize;
		public FontStyle fontStyle;
		public TextAnchor alignment;
		public RectOffset border = new RectOffset();
		public Vector2 contentOffset;

		public GUIStyle() { }
		public GUIStyle(GUIStyle other)
		{
			name = other.name;
			normal = new GUIStyleState { textColor = other.normal.textColor };
			font = other.font;
			fontSize = other.fontSize;
			fontStyle = other.fontStyle;
			alignment = other.alignment;
			border = new RectOffset(other.border.left, other.border.right, other.border.top, other.border.bottom);
			contentOffset = other.contentOffset;
		}
	}

	// A new skin has every built-in style (named as Unity names them) and no custom styles.
	public class GUISkin : ScriptableObject
	{
		public Font font;
		public GUIStyle box = new GUIStyle { name = "box" };
		public GUIStyle button = new GUIStyle { name = "button" };
		public GUIStyle toggle = new GUIStyle { name = "toggle" };
		public GUIStyle label = new GUIStyle { name = "label" };
		public GUIStyle textField = new GUIStyle { name = "textfield" };
		public GUIStyle textArea = new GUIStyle { name = "textarea" };
		public GUIStyle window = new GUIStyle { name = "window" };
		public GUIStyle[] customStyles = new GUIStyle[0];
	}

	[Serializable]
	public class GUIContent
	{
		public static readonly GUIContent none = new GUIContent("");

		public string text = "";
		public Texture image;

		public GUIContent() { }
		public GUIContent(string text) { this.text = text; }
	}

	public class Font : Object
	{
		public Font() { }
		public Font(string name) { this.name = name; }
	}

	public class Texture : Object
	{
		public int width { get; set; }
		public int height { get; set; }
	}

	public class Texture2D : Texture
	{
		readonly Color[] m_Pixels;

		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
			m_Pixels = new Color[width * height];
		}

		// Coordinates wrap (Unity's default repeat mode).
		public void SetPixel(int x, int y, Color color)
		{
			x %= width;
			y %= height;
			m_Pixels[(y < 0 ? y + height : y) * width + (x < 0 ? x + width : x)] = color;
		}

		public void Apply()
		{
			// Nothing to upload: SetPixel already wrote the pixels.
		}
	}
}
