// Stand-in for NGUI's tweens (UITweener, TweenPosition, TweenColor) and EventDelegate.
using System.Collections.Generic;
using UnityEngine;

// A tween runs its duration to the end value, then calls its finished delegates and sends callWhenFinished to its eventReceiver.
public class EventDelegate
{
	readonly MonoBehaviour target;
	readonly string methodName;

	public EventDelegate(MonoBehaviour target, string methodName)
	{
		this.target = target;
		this.methodName = methodName;
	}

	internal void Execute()
	{
		if (target != null)
			EngineHost.CallMessage(target, methodName, null);
	}
}

public abstract class UITweener : MonoBehaviour
{
	public enum Method
	{
		Linear,
		EaseIn
	}

	public enum Style
	{
		Once
	}

	public Method method;
	public Style style;
	public float duration = 1f;
	public GameObject eventReceiver;
	public string callWhenFinished;
	List<EventDelegate> onFinished = new List<EventDelegate>();
	float elapsed;

	public void AddOnFinished(EventDelegate del)
	{
		onFinished.Add(del);
	}

	void Update()
	{
		elapsed += Time.deltaTime;
		float factor = duration > 0f ? Mathf.Clamp(elapsed / duration, 0f, 1f) : 1f;
		Sample(method == Method.EaseIn ? 1f - Mathf.Sin(0.5f * (float)System.Math.PI * (1f - factor)) : factor);
		if (factor < 1f)
			return;
		enabled = false;
		foreach (EventDelegate del in onFinished.ToArray())
			del.Execute();
		if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
			eventReceiver.SendMessage(callWhenFinished, this, false);
	}

	internal abstract void Sample(float factor);

	// The object's tween of this kind, restarted; a zero duration jumps to the end.
	internal static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T comp = go.GetComponent<T>();
		if (comp == null)
			comp = go.AddComponent<T>();
		comp.elapsed = 0f;
		comp.duration = duration;
		comp.enabled = duration > 0f;
		return comp;
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	internal override void Sample(float factor)
	{
		transform.localPosition = from * (1f - factor) + to * factor;
	}

	public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
	{
		TweenPosition comp = Begin<TweenPosition>(go, duration);
		comp.from = comp.transform.localPosition;
		comp.to = pos;
		if (duration <= 0f)
			comp.Sample(1f);
		return comp;
	}
}

// Tweens the colour of the widget on its object.
public class TweenColor : UITweener
{
	/// <summary>
	/// from and to are internal here, whereas NGUI's TweenColor has them as public fields.
	/// </summary>
	internal Color from;
	internal Color to;

	internal override void Sample(float factor)
	{
		UIWidget widget = GetComponent<UIWidget>();
		if (widget != null)
			widget.color = Color.Lerp(from, to, factor);
	}

	public static TweenColor Begin(GameObject go, float duration, Color color)
	{
		TweenColor comp = Begin<TweenColor>(go, duration);
		UIWidget widget = go.GetComponent<UIWidget>();
		comp.from = widget != null ? widget.color : Color.white;
		comp.to = color;
		if (duration <= 0f)
			comp.Sample(1f);
		return comp;
	}
}
