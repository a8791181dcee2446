using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Threading;
using UnityEngine;

// The host's part, what the Unity engine does: it makes the scene (Scene.cs), runs the frame loop at
// 30 frames a second, and turns each typed line into a tap or a key:
//   <method> [argument]            the method is sent to the HUD object, as an NGUI button sends it
//   <object> <method> [argument]   the same to another object (e.g. TouchClicker TapDestroyable 3)
//   <number>                       a tap on the building with that id (0: on empty ground)
//   press <label>                  a tap on the button of the debug panel (OnGUI) with that label
//   Escape                         a key (any KeyCode name)
// An argument is the name of a scene object, a number, a name of the parameter's enum or a text.
// A point on the ground, where a finger meets the world, is x z (e.g. TouchClicker DragBuilding 12 20).
// After each line it runs half a second of frames and prints the HUD labels that changed and the
// HUD's panels that came or went.
static class Program
{
	const float Frame = 1f / 30f;
	const int FramesPerLine = 15;

	static InGameGUIController hud;

	static Dictionary<string, string> shown = new Dictionary<string, string>();

	static void Main()
	{
		EngineHost.Reset();
		hud = Scene.Build();
		// The start: the base comes from the server (or, offline, at once) and the HUD then starts.
		for (int i = 0; i < 300 && hud.GetCurrentState() != InGameGUIController.InGameGUIState.Basic; i++)
			Frames(1);
		RunAndShow(FramesPerLine);

		string line;
		while (!EngineHost.QuitRequested && (line = Console.ReadLine()) != null)
		{
			line = line.Trim();
			if (line.Length == 0)
				continue;
			Console.WriteLine("> " + line);
			Tap(line);
			RunAndShow(FramesPerLine);
		}
	}

	// Frames at their pace, so that the game server's answers come in between.
	static void Frames(int count)
	{
		for (int i = 0; i < count; i++)
		{
			EngineHost.Step(Frame);
			Thread.Sleep((int)(Frame * 1000));
		}
	}

	static void RunAndShow(int frames)
	{
		Frames(frames);
		Dictionary<string, string> now = new Dictionary<string, string>();
		Transform uiRoot = hud.transform.parent;
		now["UI Root active"] = uiRoot.gameObject.activeSelf ? "shown" : "hidden";
		Snapshot(hud.transform, "", 0, now);
		for (int i = 0; i < uiRoot.childCount; i++)
			if (uiRoot.GetChild(i) != hud.transform)
				Snapshot(uiRoot.GetChild(i), uiRoot.GetChild(i).name, 1, now);
		foreach (Transform t in uiRoot.parent == null ? new[] { GameObject.Find("BuildingSpritesPanel").transform } : new Transform[0])
			for (int i = 0; i < t.childCount; i++)
				Snapshot(t.GetChild(i), t.GetChild(i).name, -1, now);
		foreach (KeyValuePair<string, string> entry in now)
		{
			bool isText = entry.Key.EndsWith(" text");
			if (shown.TryGetValue(entry.Key, out string before) ? before != entry.Value : isText && entry.Value.Length > 0)
				Console.WriteLine(entry.Key.Substring(0, entry.Key.LastIndexOf(' ')) + ": " + (entry.Value.Length > 0 ? entry.Value : "\"\""));
		}
		shown = now;
	}

	// The visible labels' texts and, for the HUD's panels and groups (its children and theirs),
	// shown or hidden; a child of the HUD away from its place is slid out.
	static void Snapshot(Transform t, string path, int depth, Dictionary<string, string> values)
	{
		if (depth == 1 || depth == 2)
		{
			// A button shows its icon.
			Transform icon = t.Find("Sprite");
			string shownAs = icon != null && icon.GetComponent<UISprite>() != null ? "shown: " + icon.GetComponent<UISprite>().spriteName : "shown";
			values[path + " active"] = !t.gameObject.activeSelf ? "hidden" : depth == 1 && t.localPosition != Vector3.zero ? "slid out" : shownAs;
		}
		if (!t.gameObject.activeSelf)
			return;
		UILabel label = t.GetComponent<UILabel>();
		if (label != null)
			values[path + " text"] = label.text.Replace("\n", " / ");
		for (int i = 0; i < t.childCount; i++)
			Snapshot(t.GetChild(i), (path.Length > 0 ? path + "/" : "") + t.GetChild(i).name, depth < 0 ? -1 : depth + 1, values);
	}

	static void Tap(string line)
	{
		if (int.TryParse(line, out int id))
			Send(GameObject.Find("TouchClicker"), "TapBuilding", line);
		else if (line.StartsWith("press "))
			EngineHost.Press(line.Substring(6).Replace("\\n", "\n"));
		else if (Enum.TryParse(line, out KeyCode key))
			EngineHost.PressKey(key);
		else if (line.StartsWith("look ") && GameObject.Find(line.Substring(5)) != null)
			Look(GameObject.Find(line.Substring(5)).transform, line.Substring(5));
		else
		{
			string[] words = line.Split(' ', 2);
			GameObject target = GameObject.Find(words[0]);
			if (target != null && words.Length > 1)
				words = words[1].Split(' ', 2);
			else
				target = hud.gameObject;
			Send(target, words[0], words.Length > 1 ? words[1] : null);
		}
	}

	// look <object>: the object and its children as they would be drawn: shown or hidden, scale, a
	// turn, a renderer's render queue, a mesh's first vertices.
	static void Look(Transform t, string path)
	{
		string seen = path + ": " + (t.gameObject.activeSelf ? "shown" : "hidden") + ", scale " + t.localScale;
		if (t.up != new Vector3(0f, 1f, 0f))
			seen += ", rotation " + t.rotation;
		if (t.GetComponent<Renderer>() != null)
			seen += ", render queue " + t.GetComponent<Renderer>().sharedMaterial.renderQueue;
		if (t.GetComponent<MeshFilter>() != null)
			seen += ", vertices " + t.GetComponent<MeshFilter>().mesh.vertices[0] + " " + t.GetComponent<MeshFilter>().mesh.vertices[1];
		Console.WriteLine(seen);
		for (int i = 0; i < t.childCount; i++)
			Look(t.GetChild(i), path + "/" + t.GetChild(i).name);
	}

	// Calls the method on every script of the object that has it, as SendMessage does; an object
	// that is not on the screen gets no tap.
	static void Send(GameObject target, string method, string argument)
	{
		for (Transform t = target.transform; t != null; t = t.parent)
			if (!t.gameObject.activeSelf)
			{
				Console.WriteLine(target.name + " is not on the screen");
				return;
			}
		bool received = false;
		foreach (MonoBehaviour script in target.GetComponents<MonoBehaviour>())
		{
			MethodInfo m = null;
			object[] values = null;
			for (Type t = script.GetType(); m == null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo candidate in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (candidate.Name == method && Arguments(candidate.GetParameters(), argument, out values))
					{
						m = candidate;
						break;
					}
			if (m == null)
				continue;
			received = true;
			try
			{
				m.Invoke(script, values);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogError(e.InnerException);
			}
		}
		if (!received)
			Console.WriteLine("no " + method + (argument != null ? " for " + argument : "") + " on " + target.name);
	}

	static bool Arguments(ParameterInfo[] parameters, string argument, out object[] values)
	{
		values = new object[parameters.Length];
		for (int i = 0; i < parameters.Length; i++)
		{
			if (i == 0 && argument != null)
			{
				Type type = parameters[0].ParameterType;
				if (type.IsEnum && Enum.TryParse(type, argument, true, out object e))
					values[0] = e;
				else if (type == typeof(GameObject))
					values[0] = GameObject.Find(argument);
				else if (type == typeof(string))
					values[0] = argument;
				else if (type == typeof(Vector3) && argument.Split(' ').Length == 2)
					try { values[0] = new Vector3(float.Parse(argument.Split(' ')[0], CultureInfo.InvariantCulture), 0f, float.Parse(argument.Split(' ')[1], CultureInfo.InvariantCulture)); } catch (FormatException) { }
				else if (type.IsPrimitive && !type.IsEnum)
					try { values[0] = Convert.ChangeType(argument, type, CultureInfo.InvariantCulture); } catch (FormatException) { }
				if (values[0] == null)
					return false;
			}
			else if (parameters[i].HasDefaultValue)
				values[i] = parameters[i].DefaultValue;
			else
				return false;
		}
		return argument == null || parameters.Length > 0;
	}
}
