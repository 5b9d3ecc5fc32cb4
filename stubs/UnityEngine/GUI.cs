// Stand-in for Unity's GUI and GUIUtility (UnityEngine): renderer-less, records the controls each OnGUI pass draws.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	// One control drawn in a frame, as the host reads it.
	public class GUIControl
	{
		public int Index;		// order of drawing in the whole frame, from 0
		public string Kind;		// "Button", "Label", "Box", "TextField", "Toggle", "Window", "Group", ...
		public string Text;
		public Rect Rect;		// absolute: group, scroll view and window offsets applied
		public bool Enabled;
		public float Value;		// slider value, toggle 0/1
	}

	public class GUI
	{
		public delegate void WindowFunction(int id);

		public static bool enabled { get; set; } = true;
		public static Color color { get; set; } = Color.white;
		public static int depth { get; set; }

		static GUISkin s_Skin, s_DefaultSkin;
		public static GUISkin skin
		{
			get { return s_Skin ?? (s_Skin = DefaultSkin); }
			set { s_Skin = value ?? DefaultSkin; }
		}
		static GUISkin DefaultSkin { get { return s_DefaultSkin ?? (s_DefaultSkin = new GUISkin()); } }

		#region Recording and host actions

		static List<GUIControl> s_Frame = new List<GUIControl>();
		// Actions by control index: true = click, string = text, float = slider value.
		static Dictionary<int, object> s_Queued = new Dictionary<int, object>(), s_Pending = new Dictionary<int, object>();
		static readonly Stack<Vector2> s_Offsets = new Stack<Vector2>();
		static Vector2 s_Offset;

		public static List<GUIControl> LastControls { get; private set; } = new List<GUIControl>();
		public static void QueueClick(int index) { s_Queued[index] = true; }
		public static void QueueText(int index, string text) { s_Queued[index] = text; }
		public static void QueueSlide(int index, float value) { s_Queued[index] = value; }

		internal static void HostBeginFrame()
		{
			s_Frame = new List<GUIControl>();
			s_Pending = s_Queued;
			s_Queued = new Dictionary<int, object>();
		}

		internal static void HostBeforeOnGUI()
		{
			enabled = true;
			color = Color.white;
			s_Skin = null;
			depth = 0;
			s_Offsets.Clear();
			s_Offset = new Vector2(0, 0);
			GUIUtility.s_Rotation = 0;
		}

		internal static void HostEndFrame()
		{
			LastControls = s_Frame;
			s_Pending.Clear();
		}

		// Takes the action queued for the control about to be recorded; a disabled GUI takes none.
		static bool Take<T>(out T value)
		{
			object o;
			value = default(T);
			if (!enabled || !s_Pending.TryGetValue(s_Frame.Count, out o) || !(o is T)) return false;
			s_Pending.Remove(s_Frame.Count);
			value = (T)o;
			return true;
		}

		static void Record(string kind, Rect r, string text, float value = 0)
		{
			s_Frame.Add(new GUIControl { Index = s_Frame.Count, Kind = kind, Text = text ?? "", Enabled = enabled, Value = value,
				Rect = new Rect(r.x + s_Offset.x, r.y + s_Offset.y, r.width, r.height) });
		}

		static string Str(GUIContent content)
		{
			if (content == null) return "";
			return string.IsNullOrEmpty(content.text) && content.image != null ? content.image.name : content.text;
		}

		#endregion

		#region Controls

		public static bool Button(Rect position, string text) { return DoButton(position, text); }
		public static bool Button(Rect position, string text, GUIStyle style) { return DoButton(position, text); }
		public static bool Button(Rect position, GUIContent content, GUIStyle style) { return DoButton(position, Str(content)); }

		static bool DoButton(Rect position, string text)
		{
			bool clicked;
			Take(out clicked);
			Record("Button", position, text);
			return clicked;
		}

		public static void Label(Rect position, string text) { Record("Label", position, text); }
		public static void Label(Rect position, GUIContent content, GUIStyle style) { Record("Label", position, Str(content)); }

		public static void Box(Rect position, string text) { Record("Box", position, text); }
		public static void Box(Rect position, string text, GUIStyle style) { Record("Box", position, text); }
		public static void Box(Rect position, Texture image) { Record("Box", position, image != null ? image.name : ""); }

		public static string TextField(Rect position, string text, int maxLength) { return DoText("TextField", position, text, maxLength, '\0'); }
		public static string TextField(Rect position, string text, int maxLength, GUIStyle style) { return DoText("TextField", position, text, maxLength, '\0'); }
		public static string PasswordField(Rect position, string password, char maskChar, int maxLength, GUIStyle style)
		{
			return DoText("PasswordField", position, password, maxLength, maskChar);
		}

		// A password field shows (and records) its mask characters.
		static string DoText(string kind, Rect position, string text, int maxLength, char mask)
		{
			string typed;
			if (Take(out typed)) text = maxLength >= 0 && typed.Length > maxLength ? typed.Substring(0, maxLength) : typed;
			Record(kind, position, mask == '\0' ? text : new string(mask, text.Length));
			return text;
		}

		public static bool Toggle(Rect position, bool value, string text) { return DoToggle(position, value, text); }
		public static bool Toggle(Rect position, bool value, string text, GUIStyle style) { return DoToggle(position, value, text); }

		static bool DoToggle(Rect position, bool value, string text)
		{
			bool clicked;
			if (Take(out clicked)) value = !value;
			Record("Toggle", position, text, value ? 1 : 0);
			return value;
		}

		public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue)
		{
			float slid;
			if (Take(out slid)) value = Math.Max(Math.Min(leftValue, rightValue), Math.Min(Math.Max(leftValue, rightValue), slid));
			Record("HorizontalSlider", position, "", value);
			return value;
		}

		public static void DrawTexture(Rect position, Texture image) { DoTexture("DrawTexture", position, image); }
		public static void DrawTextureWithTexCoords(Rect position, Texture image, Rect texCoords) { DoTexture("DrawTextureWithTexCoords", position, image); }

		static void DoTexture(string kind, Rect position, Texture image)
		{
			if (image == null)
			{
				Debug.LogWarning("null texture passed to GUI." + kind);
				return;
			}
			Record(kind, position, image.name);
		}

		#endregion

		#region Groups, scroll views, windows

		// A group draws its background (recorded as "Group") and moves what follows by its position.
		public static void BeginGroup(Rect position, string text, GUIStyle style)
		{
			Record("Group", position, text);
			s_Offsets.Push(s_Offset);
			s_Offset = new Vector2(s_Offset.x + position.x, s_Offset.y + position.y);
		}

		public static void EndGroup() { s_Offset = s_Offsets.Pop(); }

		// Nothing scrolls here: the scroll position comes back as given.
		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect, bool alwaysShowHorizontal, bool alwaysShowVertical)
		{
			s_Offsets.Push(s_Offset);
			s_Offset = new Vector2(s_Offset.x + position.x - scrollPosition.x - viewRect.x, s_Offset.y + position.y - scrollPosition.y - viewRect.y);
			return scrollPosition;
		}

		public static void EndScrollView() { s_Offset = s_Offsets.Pop(); }

		// Windows sit in screen space; the function runs at once with the window's position as offset.
		public static Rect Window(int id, Rect clientRect, WindowFunction func, GUIContent title, GUIStyle style)
		{
			s_Offsets.Push(s_Offset);
			s_Offset = new Vector2(0, 0);
			Record("Window", clientRect, Str(title));
			s_Offset = new Vector2(clientRect.x, clientRect.y);
			func(id);
			s_Offset = s_Offsets.Pop();
			return clientRect;
		}

		#endregion
	}

	public class GUIUtility
	{
		// Angle the following controls are turned by in this OnGUI call; recorded rects ignore it.
		internal static float s_Rotation;

		public static void RotateAroundPivot(float angle, Vector2 pivotPoint) { s_Rotation += angle; }
	}
}
