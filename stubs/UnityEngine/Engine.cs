// A stand-in for the Unity engine: the frame loop and scene loading, which the example (the host) drives.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class Engine
	{
		/// <summary>The objects of the running scene; a prefab is an object taken out of this list.</summary>
		public static List<GameObject> objects = new List<GameObject>();
		/// <summary>Builds a scene by name, for Application.LoadLevel.</summary>
		public static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		/// <summary>What happened since the host last read it: levels, sounds, screen, network.</summary>
		public static List<string> log = new List<string>();
		/// <summary>The GUI controls drawn in the last frame.</summary>
		public static List<Control> controls = new List<Control>();
		/// <summary>The control that the next frame clicks, slides or types into, and the value for it.</summary>
		public static int target = -1;
		public static string value;
		public static bool quit;
		internal static List<Object> doomed = new List<Object>();
		internal static bool loading, quitting;
		internal static string levelToLoad;

		public static void Log(string line) { log.Add(line); }

		/// <summary>One frame: Start, Update, coroutines, animations, OnGUI, then destroys, quit and level loads.</summary>
		public static void Frame()
		{
			if (Input.GetKey(KeyCode.Escape))
				Screen.lockCursor = false;
			List<MonoBehaviour> scripts = Scripts();
			foreach (MonoBehaviour script in scripts.Where(s => !s.started).ToList())
			{
				script.started = true;
				script.Send("Start");
			}
			scripts.ForEach(s => s.Send("Update"));
			scripts.ForEach(s => s.StepCoroutines());
			foreach (Component component in Object.FindObjectsOfType<Component>())
				component.Tick();
			controls.Clear();
			Event.current.type = target != -1 || Input.GetMouseButtonDown(0) ? EventType.MouseDown : Input.anyKeyDown ? EventType.KeyDown : EventType.Repaint;
			scripts.ForEach(DrawGUI);
			// A click or key is an event of its own; the repaint after it draws what it changed.
			if (target != -1 || Input.anyKeyDown)
			{
				target = -1;
				Event.current.type = EventType.Repaint;
				controls.Clear();
				scripts.ForEach(DrawGUI);
			}
			Input.Release();

			doomed.ForEach(Kill);
			doomed.Clear();
			if (quitting)
			{
				quitting = false;
				quit = true;
				Scripts().ForEach(s => s.Send("OnApplicationQuit"));
				Log("application quit");
			}
			if (levelToLoad != null)
			{
				string level = levelToLoad;
				levelToLoad = null;
				objects.ToList().ForEach(Kill);
				loading = true;
				scenes[level]();
				loading = false;
				Scripts().ForEach(s => s.Send("Awake"));
				Log("level loaded: " + level);
			}
		}

		/// <summary>Each OnGUI begins with a white GUI.color, as in Unity.</summary>
		private static void DrawGUI(MonoBehaviour script)
		{
			GUI.color = Color.white;
			script.Send("OnGUI");
		}

		internal static List<MonoBehaviour> Scripts()
		{
			return Object.FindObjectsOfType<MonoBehaviour>().ToList();
		}

		private static void Kill(Object obj)
		{
			obj.destroyed = true;
			if (obj is GameObject gameObject)
			{
				objects.Remove(gameObject);
				gameObject.transform.parent = null;
				gameObject.components.ForEach(c => c.destroyed = true);
				gameObject.transform.children.ToList().ForEach(c => Kill(c.gameObject));
			}
			else if (obj is Component component)
				component.gameObject.components.Remove(component);
		}
	}

	/// <summary>A GUI control as drawn: its kind, its text or value, its style.</summary>
	public class Control
	{
		public string kind, text;
		public GUIStyle style;
		public override string ToString()
		{
			return kind + " \"" + text?.Replace("\n", "\\n") + "\"" + (style?.name != null ? " (" + style.name + ")" : string.Empty);
		}
	}
}
