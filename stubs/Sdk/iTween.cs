// Stand-in for iTween, the Unity tween library, written small from its callers: MoveTo, ScaleTo,
// FadeTo and PunchRotation. A tween is a component on the target that moves, scales, fades or punches
// it over "time" seconds (after "delay", local when "islocal"/"isLocal", shaped by "easeType") in the
// frame loop, then sends "oncomplete" by message to "oncompletetarget" (or the target). A call that
// repeats the running tween of its kind is dropped; another one replaces it.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { linear, easeInQuad, easeOutQuad, easeInOutQuad, easeOutElastic, spring, punch }

	private enum Kind { Move, Scale, Fade, Punch }

	private Kind kind;
	private Hashtable args;
	private float duration, delay, elapsed;
	/// <summary>
	/// Without "easeType" this stub eases out quadratically; the real iTween defaults to
	/// easeOutExpo, which this enum lacks along with most of the real curves.
	/// </summary>
	private EaseType ease = EaseType.easeOutQuad;
	private bool local;
	private Vector3 from, to;
	private Quaternion startRotation;
	private string colorName = "_Color";
	private float fromAlpha, toAlpha;

	public static Hashtable Hash(params object[] args)
	{
		var table = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) table[args[i].ToString().ToLowerInvariant()] = args[i + 1];
		return table;
	}

	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, Kind.Move, args); }

	public static void ScaleTo(GameObject target, Vector3 scale, float time) { Launch(target, Kind.Scale, Hash("scale", scale, "time", time)); }

	public static void FadeTo(GameObject target, Hashtable args) { Launch(target, Kind.Fade, args); }

	public static void PunchRotation(GameObject target, Hashtable args) { Launch(target, Kind.Punch, args); }

	private static void Launch(GameObject target, Kind kind, Hashtable args)
	{
		foreach (iTween running in target.GetComponents<iTween>()) {
			if (running.kind != kind) continue;
			if (running.enabled && SameArgs(running.args, args)) return;
			DestroyImmediate(running);
		}
		iTween tween = target.AddComponent<iTween>();
		tween.kind = kind;
		tween.args = args;
		tween.duration = Convert.ToSingle(args["time"] ?? 1f);
		tween.delay = Convert.ToSingle(args["delay"] ?? 0f);
		tween.local = args["islocal"] is bool b && b;
		if (args["easetype"] is EaseType e) tween.ease = e;
		if (kind == Kind.Punch) tween.ease = EaseType.punch;
		tween.Begin();
	}

	private static bool SameArgs(Hashtable a, Hashtable b)
	{
		if (a.Count != b.Count) return false;
		foreach (DictionaryEntry e in a)
			if (!b.ContainsKey(e.Key) || !Equals(e.Value, b[e.Key])) return false;
		return true;
	}

	private void Begin()
	{
		switch (kind) {
		case Kind.Move:
			from = local ? transform.localPosition : transform.position;
			// Only a Vector3 "position" is read, and anything else throws here; the real MoveTo
			// also takes a Transform there, or separate "x", "y" and "z" values.
			to = (Vector3)args["position"];
			break;
		case Kind.Scale:
			from = transform.localScale;
			to = (Vector3)args["scale"];
			break;
		case Kind.Fade:
			if (args["namedcolorvalue"] is string n) colorName = n;
			Renderer r = renderer;
			// Only this object's own renderer fades; the real FadeTo also fades children unless
			// "includechildren" is false.
			fromAlpha = r != null ? r.material.GetColor(colorName).a : 1;
			toAlpha = Convert.ToSingle(args["a"] ?? args["alpha"] ?? 0f);
			break;
		case Kind.Punch:
			startRotation = transform.localRotation;
			to = new Vector3(Convert.ToSingle(args["x"] ?? 0f), Convert.ToSingle(args["y"] ?? 0f), Convert.ToSingle(args["z"] ?? 0f));
			break;
		}
	}

	void Update()
	{
		elapsed += Time.deltaTime;
		if (elapsed < delay) return;
		float t = duration <= 0 ? 1 : Mathf.Clamp01((elapsed - delay) / duration);
		Apply(t);
		if (t >= 1) Complete();
	}

	private void Apply(float t)
	{
		float k = Ease(t);
		switch (kind) {
		case Kind.Move:
			Vector3 p = from + (to - from) * k;
			if (local) transform.localPosition = p; else transform.position = p;
			break;
		case Kind.Scale:
			transform.localScale = from + (to - from) * k;
			break;
		case Kind.Fade:
			Renderer r = renderer;
			if (r != null) {
				Color c = r.material.GetColor(colorName);
				c.a = fromAlpha + (toAlpha - fromAlpha) * k;
				r.material.SetColor(colorName, c);
			}
			break;
		case Kind.Punch:
			transform.localRotation = startRotation * Quaternion.Euler(to * k);
			break;
		}
	}

	private float Ease(float t)
	{
		switch (ease) {
		case EaseType.linear: return t;
		case EaseType.easeInQuad: return t * t;
		case EaseType.easeInOutQuad: return t < 0.5f ? 2 * t * t : 1 - 2 * (1 - t) * (1 - t);
		case EaseType.easeOutElastic:
			if (t <= 0 || t >= 1) return t;
			return Mathf.Pow(2, -10 * t) * Mathf.Sin((t - 0.075f) * (2 * Mathf.PI) / 0.3f) + 1;
		case EaseType.spring:
			return t >= 1 ? 1 : (Mathf.Sin(t * Mathf.PI * (0.2f + 2.5f * t * t * t)) * Mathf.Pow(1 - t, 2.2f) + t) * (1 + 1.2f * (1 - t));
		case EaseType.punch:
			// Out and back: a decaying swing that ends where it started.
			return t >= 1 ? 0 : Mathf.Sin(t * Mathf.PI * 4) * (1 - t);
		default: return 1 - (1 - t) * (1 - t);
		}
	}

	private void Complete()
	{
		Destroy(this);
		enabled = false;
		if (args["oncomplete"] is string message) {
			GameObject target = args["oncompletetarget"] as GameObject ?? gameObject;
			target.SendMessage(message, args["oncompleteparams"], SendMessageOptions.DontRequireReceiver);
		}
	}
}
