// Stand-in for NGUI's UITweener and TweenScale: TweenScale.Begin tweens the object's localScale from its current
// scale to the given one over the duration, with the tweener's curve (method); a disabled tweener stops.
using System;
using UnityEngine;

/// <summary>
/// Plays each tween once; NGUI's delay, loop and ping-pong styles, animation curve and onFinished
/// callbacks are absent here.
/// </summary>
public abstract class UITweener : MonoBehaviour
{
	public enum Method { Linear, EaseIn, EaseOut, EaseInOut }

	public Method method = Method.Linear;

	private float duration;
	private float elapsed;
	private bool playing;

	protected void Play(float duration)
	{
		this.duration = duration;
		elapsed = 0f;
		playing = true;
		enabled = true;
		if (duration <= 0f) Step(0f);
	}

	protected abstract void Sample(float factor);

	private void Update()
	{
		if (playing) Step(Time.deltaTime);
	}

	private void Step(float delta)
	{
		elapsed += delta;
		float t = duration > 0f ? Math.Clamp(elapsed / duration, 0f, 1f) : 1f;
		Sample(Curve(t));
		if (t >= 1f) {
			playing = false;
			enabled = false;
		}
	}

	private float Curve(float t)
	{
		switch (method) {
			case Method.EaseIn: return 1f - MathF.Sin(0.5f * MathF.PI * (1f - t));
			case Method.EaseOut: return MathF.Sin(0.5f * MathF.PI * t);
			case Method.EaseInOut: return t - MathF.Sin(t * 2f * MathF.PI) / (2f * MathF.PI);
			default: return t;
		}
	}
}

public class TweenScale : UITweener
{
	private Vector3 from, to;

	public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
	{
		TweenScale[] existing = go.GetComponents<TweenScale>();
		TweenScale comp = existing.Length > 0 ? existing[0] : go.AddComponent<TweenScale>();
		comp.from = go.transform.localScale;
		comp.to = scale;
		comp.Play(duration);
		return comp;
	}

	protected override void Sample(float factor)
	{
		transform.localScale = from + (to - from) * factor;
	}
}
