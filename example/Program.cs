using System;
using System.Collections.Generic;
using UnityEngine;

// The host's part, what the Unity engine does: it makes the scene, runs the frame loop at 30 frames a second,
// and turns each typed line into a tap or a key:
//   <object> <method> [argument]   the method is sent to the object, as an NGUI button sends it
//   Escape                          a key (any KeyCode name)
// After each line it runs half a second of frames and prints what changed.
static class Program
{
	const float Frame = 1f / 30f;
	const int FramesPerLine = 15;

	static readonly List<GameObject> roots = new List<GameObject>();

	static Dictionary<string, string> shown = new Dictionary<string, string>();

	static void Main()
	{
		EngineHost.Reset();
		BuildScene();
		RunAndShow(1);

		// The scene places the turret, as a finished building does; its parts rise in 0.4 s.
		Console.WriteLine("> (scene) Turret ActivateTurret");
		GameObject turret = GameObject.Find("Turret");
		turret.GetComponent<TurretArise>().ActivateTurret(Child(turret, "Wrapper/Part_01"), Child(turret, "Wrapper/Part_02"),
			Child(turret, "Wrapper/Part_03"), Child(turret, "Shadow"));
		RunAndShow(6);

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

	static Transform Child(GameObject go, string path)
	{
		return go.transform.Find(path);
	}

	static void RunAndShow(int frames)
	{
		EngineHost.RunFrames(frames, Frame);
		Dictionary<string, string> now = Snapshot();
		foreach (KeyValuePair<string, string> entry in shown)
			if (!now.ContainsKey(entry.Key))
				Console.WriteLine(entry.Key + ": gone");
		foreach (KeyValuePair<string, string> entry in now)
			if (!shown.TryGetValue(entry.Key, out string before))
				Console.WriteLine(entry.Key + ": " + entry.Value);
			else if (before != entry.Value)
				Console.WriteLine(entry.Key + ": " + before + " -> " + entry.Value);
		shown = now;
	}

	static GameObject Add(string name, Transform parent = null)
	{
		GameObject go = new GameObject(name);
		if (parent != null)
			go.transform.parent = parent;
		else
			roots.Add(go);
		return go;
	}

	static void BuildScene()
	{
		// The program's start: GVar, the game server and the player's base.
		Add("GameLoader").AddComponent<GameLoader>();

		// A tree of the base: its sprite sways, and its shadow with it, except on snow.
		GameObject tree = Add("Tree");
		Add("SpriteChild", Add("Shadow", tree.transform).transform).AddComponent<MeshFilter>().mesh = Quad();
		Transform holder = tree.transform;
		foreach (string level in new[] { "Wrapper", "Pivot", "Sprite" })
			holder = Add(level, holder).transform;
		GameObject sprite = Add("SpriteChild", holder);
		sprite.AddComponent<MeshFilter>().mesh = Quad();
		sprite.AddComponent<TreeAnimation>();

		Add("Radar").AddComponent<RotateObject>();

		GameObject smoke = Add("Smoke");
		smoke.AddComponent<ParticleSystem>();
		smoke.AddComponent<Renderer>().sharedMaterial = new Material();
		smoke.AddComponent<ParticleRenderOrder>();

		GameObject flare = Add("Flare");
		flare.AddComponent<ParticleSystem>();
		flare.AddComponent<Renderer>().sharedMaterial = new Material();
		flare.AddComponent<ParticleRenderOrderSwitcher>();

		// A turret being built: its parts are hidden until the scene calls ActivateTurret.
		GameObject turret = Add("Turret");
		Transform wrapper = Add("Wrapper", turret.transform).transform;
		for (int i = 1; i <= 3; i++)
			Add("Part_0" + i, wrapper).SetActive(false);
		Add("Shadow", turret.transform).SetActive(false);
		turret.AddComponent<TurretArise>();

		GameObject label = Add("DamageLabel");
		label.AddComponent<UILabel>().text = "-25";
		label.AddComponent<UILabelMover>();
	}

	static Mesh Quad()
	{
		Mesh mesh = new Mesh();
		mesh.vertices = new[] { new Vector3(0, 1, 0), new Vector3(1, 1, 0), new Vector3(0, 0, 0), new Vector3(1, 0, 0) };
		return mesh;
	}

	static void Tap(string line)
	{
		if (Enum.TryParse(line, out KeyCode key))
		{
			EngineHost.PressKey(key);
			return;
		}
		string[] words = line.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
		GameObject target = GameObject.Find(words[0]);
		if (target == null || words.Length < 2)
		{
			Console.WriteLine("no such object or no method: " + line);
			return;
		}
		target.SendMessage(words[1], words.Length > 2 ? Argument(words[2]) : null);
	}

	static object Argument(string text)
	{
		if (bool.TryParse(text, out bool b))
			return b;
		if (int.TryParse(text, out int i))
			return i;
		if (float.TryParse(text, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out float f))
			return f;
		return text;
	}

	static Dictionary<string, string> Snapshot()
	{
		Dictionary<string, string> values = new Dictionary<string, string>();
		foreach (GameObject root in roots)
			if (root != null)
				Snapshot(root.transform, root.name, values);
		return values;
	}

	static void Snapshot(Transform t, string path, Dictionary<string, string> values)
	{
		values[path + " active"] = t.gameObject.activeSelf.ToString();
		values[path + " scale"] = t.localScale.ToString();
		values[path + " up"] = t.up.ToString();
		Renderer ren = t.GetComponent<Renderer>();
		if (ren != null)
			values[path + " render queue"] = ren.sharedMaterial.renderQueue.ToString();
		MeshFilter filter = t.GetComponent<MeshFilter>();
		if (filter != null)
			values[path + " top left"] = filter.mesh.vertices[0].ToString();
		UILabel label = t.GetComponent<UILabel>();
		if (label != null)
			values[path + " text"] = label.text;
		for (int i = 0; i < t.childCount; i++)
			Snapshot(t.GetChild(i), path + "/" + t.GetChild(i).name, values);
	}
}
