// Stand-in for the iTween animation asset (ScaleTo, MoveTo, ValueTo).
using System;
using System.Collections;
using UnityEngine;

// Each runs "time" seconds (easing left out) to the end value, sends "onupdate" with each value, then sends "oncomplete"
// (with "oncompleteparams") and removes itself.
public class iTween : MonoBehaviour
{
	enum Kind
	{
		Scale,
		Move,
		Value
	}

	Kind kind;
	Hashtable args;
	float time, elapsed;
	Vector3 fromVector, toVector;
	bool local;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable table = new Hashtable(StringComparer.OrdinalIgnoreCase);
		for (int i = 0; i + 1 < args.Length; i += 2)
			table[args[i]] = args[i + 1];
		return table;
	}

	public static void ScaleTo(GameObject target, Hashtable args)
	{
		iTween tween = Launch(target, args, Kind.Scale);
		tween.fromVector = target.transform.localScale;
		tween.toVector = (Vector3)args["scale"];
	}

	public static void MoveTo(GameObject target, Hashtable args)
	{
		iTween tween = Launch(target, args, Kind.Move);
		tween.local = args.ContainsKey("islocal") && (bool)args["islocal"];
		tween.fromVector = tween.local ? target.transform.localPosition : target.transform.position;
		tween.toVector = (Vector3)args["position"];
	}

	public static void ValueTo(GameObject target, Hashtable args)
	{
		Launch(target, args, Kind.Value);
	}

	static iTween Launch(GameObject target, Hashtable args, Kind kind)
	{
		iTween tween = target.AddComponent<iTween>();
		tween.kind = kind;
		tween.args = args;
		tween.time = args.ContainsKey("time") ? Convert.ToSingle(args["time"]) : 1f;
		return tween;
	}

	void Update()
	{
		elapsed += Time.deltaTime;
		float t = time > 0f ? Mathf.Clamp(elapsed / time, 0f, 1f) : 1f;
		Vector3 v = Vector3.Lerp(fromVector, toVector, t);
		// ValueTo tweens only Colors here, from "from" to "to", where iTween also tweens floats,
		// vectors and rects.
		if (kind == Kind.Scale)
			transform.localScale = v;
		else if (kind == Kind.Move && local)
			transform.localPosition = v;
		else if (kind == Kind.Move)
			transform.position = v;
		else
			Send("onupdate", Color.Lerp((Color)args["from"], (Color)args["to"], t));
		if (t < 1f)
			return;
		Send("oncomplete", args["oncompleteparams"]);
		Destroy(this);
	}

	void Send(string callback, object value)
	{
		if (!args.ContainsKey(callback))
			return;
		GameObject receiver = args[callback + "target"] as GameObject;
		(receiver != null ? receiver : gameObject).SendMessage((string)args[callback], value, false);
	}
}
