// A stand-in for the Unity engine: screen, application, input and the immediate-mode GUI.
// Each control drawn in a frame is recorded in Engine.controls; the one named by Engine.target is
// clicked, slid or typed into in the next frame.
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
	public struct Resolution
	{
		public int width, height;
	}

	public static class Screen
	{
		public static int width = 1280, height = 720;
		public static Resolution[] resolutions =
		{
			new Resolution { width = 800, height = 600 },
			new Resolution { width = 1280, height = 720 },
			new Resolution { width = 1920, height = 1080 }
		};
		private static bool isFullScreen, isLocked;

		public static bool fullScreen
		{
			get { return isFullScreen; }
			set { isFullScreen = value; Engine.Log("window mode: " + (value ? "fullscreen" : "window")); }
		}

		/// <summary>Escape frees the cursor, as in Unity.</summary>
		public static bool lockCursor
		{
			get { return isLocked; }
			set { if (isLocked != value) Engine.Log(value ? "cursor locked" : "cursor free"); isLocked = value; }
		}

		public static void SetResolution(int width, int height, bool fullscreen)
		{
			Screen.width = width;
			Screen.height = height;
			isFullScreen = fullscreen;
			Engine.Log("resolution set: " + width + "x" + height + (fullscreen ? " fullscreen" : " window"));
		}
	}

	public static class QualitySettings
	{
		public static void SetQualityLevel(int index) { Engine.Log("quality level set: " + index); }
	}

	public static class Application
	{
		public static int targetFrameRate;
		/// <summary>The level is built at the end of the frame, in place of the running one.</summary>
		public static void LoadLevel(string name) { Engine.levelToLoad = name; }
		public static void Quit() { Engine.quitting = true; }
	}

	/// <summary>
	/// Only five keys exist here, where Unity's KeyCode has many more, so the host's Enum.Parse
	/// throws for any other key name.
	/// </summary>
	public enum KeyCode { None, Space, Escape, LeftShift, S }

	/// <summary>What the host holds is down for one frame.</summary>
	public static class Input
	{
		private static HashSet<KeyCode> held = new HashSet<KeyCode>();
		private static bool mouseDown;

		public static void Hold(IEnumerable<KeyCode> keys) { held.UnionWith(keys); }
		public static void Click() { mouseDown = true; }
		internal static void Release() { held.Clear(); mouseDown = false; }

		public static bool anyKeyDown { get { return held.Count > 0 || mouseDown; } }
		public static bool GetKey(KeyCode key) { return held.Contains(key); }
		public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
	}

	public enum EventType { MouseDown, KeyDown, Repaint }

	/// <summary>The event that OnGUI runs for: a frame's click or key, then the repaint.</summary>
	public class Event
	{
		public static Event current = new Event();
		public EventType type;
	}

	public class GUIStyle
	{
		public string name;
	}

	public class GUILayoutOption { }

	public static class GUI
	{
		public static Color color = Color.white;
		public static int depth;

		internal static bool Draw(string kind, string text, GUIStyle style)
		{
			Engine.controls.Add(new Control { kind = kind, text = text, style = style });
			// Unlike Unity, which reacts to a click inside the control's rectangle, a control
			// reports true only when its index in this frame's list equals Engine.target; every
			// Rect is ignored.
			return Engine.controls.Count - 1 == Engine.target;
		}

		public static bool Button(Rect position, string text, GUIStyle style) { return Draw("button", text, style); }
		public static void Box(Rect position, string text, GUIStyle style) { Draw("box", text, style); }
		public static void DrawTexture(Rect position, Texture image)
		{
			Draw("texture", image?.name + (color.a < 1 ? " alpha " + color.a.ToString("0.##", CultureInfo.InvariantCulture) : string.Empty), null);
		}
	}

	public static class GUILayout
	{
		public static bool Button(string text, GUIStyle style, params GUILayoutOption[] options) { return GUI.Draw("button", text, style); }
		public static void Box(string text, GUIStyle style) { GUI.Draw("box", text, style); }
		public static void Label(string text) { GUI.Draw("label", text, null); }

		public static string TextField(string text, GUIStyle style)
		{
			return GUI.Draw("field", text, style) ? Engine.value : text;
		}

		public static float HorizontalSlider(float value, float leftValue, float rightValue)
		{
			if (!GUI.Draw("slider", value + " of " + leftValue + ".." + rightValue, null))
				return value;
			return System.Math.Clamp(float.Parse(Engine.value, CultureInfo.InvariantCulture), leftValue, rightValue);
		}

		/// <summary>
		/// Returns the position it is given, where Unity returns the position after the user
		/// scrolls; this and the other layout calls below lay nothing out.
		/// </summary>
		public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) { return scrollPosition; }
		public static void EndScrollView() { }
		public static void BeginArea(Rect screenRect) { }
		public static void EndArea() { }
		public static void BeginHorizontal(params GUILayoutOption[] options) { }
		public static void EndHorizontal() { }
		public static void BeginVertical(params GUILayoutOption[] options) { }
		public static void EndVertical() { }
		public static GUILayoutOption Width(float width) { return new GUILayoutOption(); }
		public static GUILayoutOption Height(float height) { return new GUILayoutOption(); }
	}
}
