// Stand-in for iTween (the Unity tweening plug-in): real tweens, each one a component on the tweened
// GameObject, so an inactive or destroyed object's tweens stop with it. MoveTo (position, path, x, y),
// ScaleTo (scale, x, y), ValueTo (from, to); time, delay, easetype, looptype; onstart/onupdate/oncomplete
// sent with SendMessage. A tween that starts stops the running tweens of its kind on that object.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour
{
	/// <summary>
	/// Only these four ease types exist here, where iTween has many more; an easetype string naming
	/// any other is not parsed and the default stays.
	/// </summary>
	public enum EaseType { easeOutCubic, easeOutExpo, linear, spring }
	public enum LoopType { none, loop, pingPong }

	public static class Defaults
	{
		public static bool isLocal = false;
		public static EaseType easeType = EaseType.easeOutExpo;
	}

	private enum Kind { Move, Scale, Value }

	// every tween alive, also those on inactive objects (Stop/Pause/Resume reach them, as in iTween)
	private static readonly List<iTween> tweens = new List<iTween>();

	private Kind kind;
	private Hashtable args;
	private float time, delayLeft, elapsed;
	private EaseType easeType;
	private LoopType loopType;
	private bool isLocal, running, reverse, paused, stopped;
	private Vector3 from, to;
	private Vector3[] path;
	private float fromValue, toValue, value;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable table = new Hashtable(args.Length / 2);
		// An odd last argument is dropped here, while iTween logs an error and returns null for an
		// odd count.
		for (int i = 0; i + 1 < args.Length; i += 2) table[args[i]] = args[i + 1];
		return table;
	}

	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Move); }
	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Scale); }
	public static void ValueTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Value); }

	public static void Stop()
	{
		foreach (iTween t in Alive()) t.Dispose();
	}

	public static void Stop(GameObject target)
	{
		if (target == null) return;
		foreach (iTween t in target.GetComponents<iTween>()) t.Dispose();
	}

	public static void Pause()
	{
		foreach (iTween t in Alive()) t.paused = true;
	}

	public static void Resume()
	{
		foreach (iTween t in Alive()) t.paused = false;
	}

	public static void Resume(GameObject target)
	{
		if (target == null) return;
		foreach (iTween t in target.GetComponents<iTween>()) t.paused = false;
	}

	private static List<iTween> Alive()
	{
		tweens.RemoveAll(t => t == null || t.stopped || t.gameObject == null);
		return new List<iTween>(tweens);
	}

	private static void Launch(GameObject target, Hashtable raw, Kind kind)
	{
		if (target == null || raw == null) return;
		Hashtable args = new Hashtable();
		foreach (DictionaryEntry e in raw) args[e.Key is string s ? s.ToLowerInvariant() : e.Key] = e.Value;

		iTween t = target.AddComponent<iTween>();
		t.kind = kind;
		t.args = args;
		// A speed argument, which iTween can use in place of time, is ignored here.
		t.time = args.Contains("time") ? ToFloat(args["time"]) : 1f;
		t.delayLeft = args.Contains("delay") ? ToFloat(args["delay"]) : 0f;
		// Local space comes only from Defaults.isLocal; the per-tween islocal argument that iTween
		// reads is ignored.
		t.isLocal = Defaults.isLocal;
		t.easeType = Defaults.easeType;
		object ease = args["easetype"];
		if (ease is EaseType et) t.easeType = et;
		else if (ease is string es && Enum.TryParse(es, true, out EaseType parsed)) t.easeType = parsed;
		object loop = args["looptype"];
		if (loop is LoopType lt) t.loopType = lt;
		else if (loop is string ls && Enum.TryParse(ls, true, out LoopType lparsed)) t.loopType = lparsed;
		tweens.Add(t);
	}

	private void Update()
	{
		if (args == null) { Dispose(); return; }
		if (stopped || paused) return;
		if (delayLeft > 0f) {
			delayLeft -= Time.deltaTime;
			return;
		}
		if (!running) {
			Begin();
			if (stopped) return;
		}
		elapsed += Time.deltaTime;
		if (time <= 0f || elapsed >= time) {
			Finish();
			return;
		}
		float p = elapsed / time;
		Apply(reverse ? 1f - p : p);
		Callback("onupdate");
	}

	private void OnDestroy()
	{
		stopped = true;
		tweens.Remove(this);
	}

	private void Begin()
	{
		running = true;
		foreach (iTween other in GetComponents<iTween>()) {
			if (other != this && other.kind == kind && other.running && !other.stopped) other.Dispose();
		}
		switch (kind) {
			case Kind.Move:
				from = isLocal ? transform.localPosition : transform.position;
				if (args["path"] is Vector3[] points && points.Length > 0) {
					// the curve starts at the current position and runs through the points (Catmull-Rom)
					path = new Vector3[points.Length + 3];
					path[1] = from;
					Array.Copy(points, 0, path, 2, points.Length);
					path[0] = path[1] + (path[1] - path[2]);
					int n = path.Length - 2;
					path[n + 1] = path[n] + (path[n] - path[n - 1]);
				}
				else {
					to = Axes(args["position"] is Vector3 position ? position : from);
				}
				break;
			case Kind.Scale:
				from = transform.localScale;
				to = Axes(args["scale"] is Vector3 scale ? scale : from);
				break;
			case Kind.Value:
				fromValue = args.Contains("from") ? ToFloat(args["from"]) : 0f;
				toValue = args.Contains("to") ? ToFloat(args["to"]) : 0f;
				break;
		}
		Callback("onstart");
	}

	private void Finish()
	{
		Apply(reverse ? 0f : 1f);
		Callback("onupdate");
		if (stopped) return;
		if (loopType == LoopType.none) {
			Dispose();
		}
		else {
			elapsed = 0f;
			delayLeft = args.Contains("delay") ? ToFloat(args["delay"]) : 0f;
			if (loopType == LoopType.loop) Apply(0f);
			else reverse = !reverse;
		}
		Callback("oncomplete");
	}

	private void Apply(float p)
	{
		float e = Ease(easeType, p);
		switch (kind) {
			case Kind.Move:
				Vector3 v = path != null ? PathPoint(e) : from + (to - from) * e;
				if (isLocal) transform.localPosition = v;
				else transform.position = v;
				break;
			case Kind.Scale:
				transform.localScale = from + (to - from) * e;
				break;
			case Kind.Value:
				value = fromValue + (toValue - fromValue) * e;
				break;
		}
	}

	private Vector3 PathPoint(float t)
	{
		int sections = path.Length - 3;
		int i = Math.Min((int)Math.Floor(t * sections), sections - 1);
		if (i < 0) i = 0;
		float u = t * sections - i;
		Vector3 a = path[i], b = path[i + 1], c = path[i + 2], d = path[i + 3];
		return new Vector3(Spline(a.x, b.x, c.x, d.x, u), Spline(a.y, b.y, c.y, d.y, u), Spline(a.z, b.z, c.z, d.z, u));
	}

	private static float Spline(float a, float b, float c, float d, float u)
	{
		return 0.5f * ((-a + 3f * b - 3f * c + d) * u * u * u + (2f * a - 5f * b + 4f * c - d) * u * u + (c - a) * u + 2f * b);
	}

	private static float Ease(EaseType type, float t)
	{
		switch (type) {
			case EaseType.spring:
				t = Math.Clamp(t, 0f, 1f);
				return (MathF.Sin(t * MathF.PI * (0.2f + 2.5f * t * t * t)) * MathF.Pow(1f - t, 2.2f) + t) * (1f + 1.2f * (1f - t));
			case EaseType.easeOutCubic:
				t -= 1f;
				return t * t * t + 1f;
			case EaseType.easeOutExpo:
				return t >= 1f ? 1f : 1f - MathF.Pow(2f, -10f * t);
			default:
				return t;
		}
	}

	private void Callback(string key)
	{
		if (stopped && key != "oncomplete") return;
		string method = args[key] as string;
		if (string.IsNullOrEmpty(method)) return;
		GameObject target = gameObject;
		if (args.Contains(key + "target")) target = args[key + "target"] as GameObject;
		if (target == null) return;
		object param = key == "onupdate" && kind == Kind.Value ? value : args[key + "params"];
		target.SendMessage(method, param);
	}

	private void Dispose()
	{
		if (stopped) return;
		stopped = true;
		tweens.Remove(this);
		Destroy(this);
	}

	// x, y があればその軸だけ置き換える
	private Vector3 Axes(Vector3 v)
	{
		// Only x and y are read; a z argument, which iTween also accepts, is ignored.
		if (args.Contains("x")) v.x = ToFloat(args["x"]);
		if (args.Contains("y")) v.y = ToFloat(args["y"]);
		return v;
	}

	private static float ToFloat(object o)
	{
		return o == null ? 0f : Convert.ToSingle(o, System.Globalization.CultureInfo.InvariantCulture);
	}
}
