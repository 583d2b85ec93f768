// Stand-in for iTween (the tween library cannot be had here): MoveTo along a path, MoveAdd, ColorTo on
// the material's colour. Tweens are stepped once a frame through Engine.FrameTasks with the engine's
// fixed deltaTime; when one ends, its "oncomplete" message is sent to the object it moved. Turning
// (looktarget, orienttopath) is not modelled: nothing reads a rotation back.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween
{
	public enum EaseType { linear, easeInOutQuad, easeInOutExpo }

	public enum LoopType { none, pingpong }

	static readonly List<iTween> tweens = new List<iTween>();

	GameObject target;
	float time, elapsed;
	EaseType easeType;
	LoopType loopType;
	string oncomplete;
	Action<float> apply;

	public static Hashtable Hash(params object[] args)
	{
		var hash = new Hashtable(StringComparer.OrdinalIgnoreCase);
		for (int i = 0; i + 1 < args.Length; i += 2) hash[args[i]] = args[i + 1];
		return hash;
	}

	/// <summary>Moves through the points of "path" in turn, from the first (or from where it is, with "movetopath").</summary>
	public static void MoveTo(GameObject target, Hashtable args)
	{
		var points = new List<Vector3>((Vector3[])args["path"]);
		if (args["movetopath"] is bool toPath && toPath) points.Insert(0, target.transform.position);
		Add(target, args, p => target.transform.position = PointOnPath(points, p));
	}

	/// <summary>Moves by "x", "y", "z" from where it is.</summary>
	public static void MoveAdd(GameObject target, Hashtable args)
	{
		Vector3 start = target.transform.position;
		var amount = new Vector3(Number(args["x"]), Number(args["y"]), Number(args["z"]));
		Add(target, args, p => target.transform.position = start + amount * p);
	}

	public static void ColorTo(GameObject target, Color color, float time)
	{
		Material material = target.renderer.material;
		Color from = material.color;
		Add(target, Hash("time", time), p => material.color = new Color(
			from.r + (color.r - from.r) * p, from.g + (color.g - from.g) * p, from.b + (color.b - from.b) * p, from.a + (color.a - from.a) * p));
	}

	/// <summary>Stops every tween; none of them completes.</summary>
	public static void Stop()
	{
		tweens.Clear();
	}

	static void Add(GameObject target, Hashtable args, Action<float> apply)
	{
		tweens.Add(new iTween {
			target = target,
			time = Number(args["time"]),
			easeType = args["easetype"] is string e ? (EaseType)Enum.Parse(typeof(EaseType), e) : args["easetype"] as EaseType? ?? EaseType.linear,
			loopType = args["looptype"] is string l ? (LoopType)Enum.Parse(typeof(LoopType), l) : args["looptype"] as LoopType? ?? LoopType.none,
			oncomplete = args["oncomplete"] as string,
			apply = apply,
		});
		Engine.FrameTasks -= StepAll;
		Engine.FrameTasks += StepAll;
	}

	static float Number(object value) { return value == null ? 0f : Convert.ToSingle(value); }

	static void StepAll()
	{
		foreach (iTween t in tweens.ToArray()) {
			if (!tweens.Contains(t)) continue;
			if (!t.target) {
				tweens.Remove(t);
				continue;
			}
			t.elapsed += Time.deltaTime;
			float run = t.time <= 0f ? 1f : t.elapsed / t.time;
			float p = t.loopType == LoopType.none ? Math.Min(run, 1f) : run % 2f <= 1f ? run % 2f : 2f - run % 2f;
			t.apply(Ease(t.easeType, p));
			if (t.loopType == LoopType.none && run >= 1f) {
				tweens.Remove(t);
				if (!string.IsNullOrEmpty(t.oncomplete)) t.target.SendMessage(t.oncomplete, null, SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	static float Ease(EaseType type, float p)
	{
		switch (type) {
		case EaseType.easeInOutQuad:
			return p < 0.5f ? 2f * p * p : -1f + (4f - 2f * p) * p;
		case EaseType.easeInOutExpo:
			if (p <= 0f || p >= 1f) return p;
			return p < 0.5f ? (float)Math.Pow(2, 20 * p - 10) / 2f : (2f - (float)Math.Pow(2, -20 * p + 10)) / 2f;
		default:
			return p;
		}
	}

	/// <summary>The point at share p of the path's length, going straight from point to point.</summary>
	static Vector3 PointOnPath(List<Vector3> points, float p)
	{
		var lengths = new float[points.Count];
		float total = 0f;
		for (int i = 1; i < points.Count; i++) {
			Vector3 d = points[i] - points[i - 1];
			total += (float)Math.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
			lengths[i] = total;
		}
		float at = p * total;
		for (int i = 1; i < points.Count; i++) {
			if (at <= lengths[i] && lengths[i] > lengths[i - 1]) {
				return points[i - 1] + (points[i] - points[i - 1]) * ((at - lengths[i - 1]) / (lengths[i] - lengths[i - 1]));
			}
		}
		return points[points.Count - 1];
	}
}
