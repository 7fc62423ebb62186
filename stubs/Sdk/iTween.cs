// Stand-in for iTween (outside SDK, a tweening library): a small working replacement. Each tween is an
// iTween component on the target object that moves, scales, rotates or fades it frame by frame in Update,
// on Time.deltaTime (Time.unscaledDeltaTime with "ignoretimescale"). Hash keys match without regard to case:
// position, scale, rotation, alpha/amount, time, delay, easetype, islocal/local, looptype (loop, pingPong),
// ignoretimescale, includechildren, onstart/oncomplete with onstarttarget/oncompletetarget and
// oncompleteparams (called by name through GameObject.SendMessage, private methods too).
// A new tween of the same kind on an object replaces the old one.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class iTween : MonoBehaviour
{
	/// <summary>
	/// Only ten of iTween's ease types are here, so any other easetype name makes Enum.Parse throw
	/// in Configure.
	/// </summary>
	public enum EaseType
	{
		linear,
		easeInQuad,
		easeOutQuad,
		easeOutCubic,
		easeInOutSine,
		easeInOutQuart,
		easeOutExpo,
		easeInOutExpo,
		easeInBack,
		easeInOutBack
	}

	enum Kind { Move, Scale, Rotate, Fade }
	enum Loop { none, loop, pingPong }

	// Every running tween, so that Stop/Pause/Resume and replacement find the tweens of an object.
	static readonly List<iTween> running = new List<iTween>();

	Kind kind;
	Hashtable args;
	bool configured;
	bool started;
	bool paused;
	bool finished;
	bool reverse;
	float delayLeft;
	float elapsed;
	float duration;
	EaseType ease;
	Loop loop;
	bool local;
	bool unscaled;
	Vector3 from, to;
	float fromAlpha, toAlpha;

	// ---- the calls ----

	public static Hashtable Hash(params object[] pairs)
	{
		Hashtable h = new Hashtable();
		// An odd count of arguments silently drops the last one here, whereas iTween.Hash logs an
		// error and returns null.
		for (int i = 0; i + 1 < pairs.Length; i += 2)
		{
			h[pairs[i]] = pairs[i + 1];
		}
		return h;
	}

	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, Kind.Move, args); }
	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, Kind.Scale, args); }
	public static void RotateTo(GameObject target, Hashtable args) { Launch(target, Kind.Rotate, args); }

	public static void FadeTo(GameObject target, float alpha, float time)
	{
		FadeTo(target, Hash("alpha", alpha, "time", time));
	}

	public static void FadeTo(GameObject target, Hashtable args)
	{
		Hashtable a = Clean(args);
		Launch(target, Kind.Fade, a);
		if (a.ContainsKey("includechildren") && !Convert.ToBoolean(a["includechildren"]))
		{
			return;
		}
		// Children fade with the same values; only the target itself calls back.
		Hashtable childArgs = new Hashtable(a);
		childArgs.Remove("onstart");
		childArgs.Remove("oncomplete");
		foreach (Transform child in Descendants(target.transform))
		{
			if (child.GetComponent<Image>() != null || child.GetComponent<Text>() != null)
			{
				Launch(child.gameObject, Kind.Fade, childArgs);
			}
		}
	}

	public static void Stop(GameObject target)
	{
		foreach (iTween t in TweensOf(target))
		{
			t.End();
		}
	}

	public static void Pause(GameObject target)
	{
		foreach (iTween t in TweensOf(target))
		{
			t.paused = true;
		}
	}

	public static void Resume(GameObject target)
	{
		foreach (iTween t in TweensOf(target))
		{
			t.paused = false;
		}
	}

	// ---- setting up ----

	static void Launch(GameObject target, Kind kind, Hashtable args)
	{
		if (target == null)
		{
			return;
		}
		foreach (iTween old in TweensOf(target))
		{
			if (old.kind == kind)
			{
				old.End();
			}
		}
		iTween t = target.AddComponent<iTween>();
		t.Configure(kind, Clean(args));
		running.Add(t);
	}

	static Hashtable Clean(Hashtable args)
	{
		Hashtable h = new Hashtable();
		foreach (DictionaryEntry e in args)
		{
			h[e.Key.ToString().ToLowerInvariant()] = e.Value;
		}
		return h;
	}

	static List<iTween> TweensOf(GameObject target)
	{
		List<iTween> list = new List<iTween>();
		running.RemoveAll(t => t == null || t.finished);
		foreach (iTween t in running)
		{
			if (t.gameObject == target)
			{
				list.Add(t);
			}
		}
		return list;
	}

	static List<Transform> Descendants(Transform root)
	{
		List<Transform> list = new List<Transform>();
		foreach (Transform child in root)
		{
			list.Add(child);
			list.AddRange(Descendants(child));
		}
		return list;
	}

	void Configure(Kind kind, Hashtable args)
	{
		this.kind = kind;
		this.args = args;
		// Only time sets the length of a tween, and keys that iTween reads, such as speed, x, y, z
		// or path, are ignored here.
		duration = args.ContainsKey("time") ? Convert.ToSingle(args["time"]) : 1f;
		delayLeft = args.ContainsKey("delay") ? Convert.ToSingle(args["delay"]) : 0f;
		ease = EaseType.easeOutExpo;
		if (args.ContainsKey("easetype"))
		{
			object e = args["easetype"];
			ease = e is EaseType ? (EaseType)e : (EaseType)Enum.Parse(typeof(EaseType), e.ToString(), true);
		}
		loop = Loop.none;
		if (args.ContainsKey("looptype"))
		{
			loop = (Loop)Enum.Parse(typeof(Loop), args["looptype"].ToString(), true);
		}
		local = (args.ContainsKey("islocal") && Convert.ToBoolean(args["islocal"]))
			|| (args.ContainsKey("local") && Convert.ToBoolean(args["local"]));
		unscaled = args.ContainsKey("ignoretimescale") && Convert.ToBoolean(args["ignoretimescale"]);
		configured = true;
	}

	// Reads the start values when the delay is over, as the tween begins.
	void Begin()
	{
		started = true;
		switch (kind)
		{
			case Kind.Move:
				from = local ? transform.localPosition : transform.position;
				to = VectorArg("position", from);
				break;
			case Kind.Scale:
				from = transform.localScale;
				to = VectorArg("scale", from);
				break;
			case Kind.Rotate:
				from = local ? transform.localRotation.eulerAngles : transform.rotation.eulerAngles;
				Vector3 target = VectorArg("rotation", from);
				// Each angle turns the short way round.
				to = new Vector3(from.x + Turn(from.x, target.x), from.y + Turn(from.y, target.y), from.z + Turn(from.z, target.z));
				break;
			case Kind.Fade:
				fromAlpha = GetAlpha();
				toAlpha = args.ContainsKey("alpha") ? Convert.ToSingle(args["alpha"])
					: args.ContainsKey("amount") ? Convert.ToSingle(args["amount"]) : 0f;
				break;
		}
		Call("onstart");
	}

	Vector3 VectorArg(string key, Vector3 fallback)
	{
		if (!args.ContainsKey(key))
		{
			return fallback;
		}
		object v = args[key];
		Transform t = v as Transform;
		if (t != null)
		{
			if (kind == Kind.Move) return local ? t.localPosition : t.position;
			if (kind == Kind.Scale) return t.localScale;
			return local ? t.localRotation.eulerAngles : t.rotation.eulerAngles;
		}
		if (v is Vector2)
		{
			return (Vector2)v;
		}
		return (Vector3)v;
	}

	static float Turn(float from, float to)
	{
		float d = (to - from) % 360f;
		if (d > 180f) d -= 360f;
		if (d < -180f) d += 360f;
		return d;
	}

	// ---- running ----

	void Update()
	{
		if (!configured || finished)
		{
			if (!configured)
			{
				// A copy made by Instantiate carries no tween.
				Destroy(this);
			}
			return;
		}
		if (paused)
		{
			return;
		}
		float dt = unscaled ? Time.unscaledDeltaTime : Time.deltaTime;
		if (delayLeft > 0f)
		{
			delayLeft -= dt;
			if (delayLeft > 0f)
			{
				return;
			}
			dt = -delayLeft;
			delayLeft = 0f;
		}
		if (!started)
		{
			Begin();
			if (finished)
			{
				return;
			}
		}
		elapsed += dt;
		float p = duration > 0f ? Mathf.Clamp01(elapsed / duration) : 1f;
		Apply(reverse ? 1f - p : p);
		if (p < 1f)
		{
			return;
		}
		if (loop == Loop.none)
		{
			End();
			Call("oncomplete");
			return;
		}
		// The next leg waits the delay again, as the first one did.
		elapsed = 0f;
		delayLeft = args.ContainsKey("delay") ? Convert.ToSingle(args["delay"]) : 0f;
		if (loop == Loop.pingPong)
		{
			reverse = !reverse;
		}
	}

	void Apply(float p)
	{
		float e = Ease(ease, p);
		switch (kind)
		{
			case Kind.Move:
				Vector3 pos = Vector3.LerpUnclamped(from, to, e);
				if (local) transform.localPosition = pos; else transform.position = pos;
				break;
			case Kind.Scale:
				transform.localScale = Vector3.LerpUnclamped(from, to, e);
				break;
			case Kind.Rotate:
				Quaternion q = Quaternion.Euler(Vector3.LerpUnclamped(from, to, e));
				if (local) transform.localRotation = q; else transform.rotation = q;
				break;
			case Kind.Fade:
				SetAlpha(fromAlpha + (toAlpha - fromAlpha) * e);
				break;
		}
	}

	void End()
	{
		finished = true;
		running.Remove(this);
		Destroy(this);
	}

	void Call(string key)
	{
		if (!args.ContainsKey(key) || args[key] == null)
		{
			return;
		}
		GameObject target = args.ContainsKey(key + "target") ? args[key + "target"] as GameObject : gameObject;
		if (target == null)
		{
			return;
		}
		if (args.ContainsKey(key + "params"))
		{
			target.SendMessage(args[key].ToString(), args[key + "params"]);
		}
		else
		{
			target.SendMessage(args[key].ToString());
		}
	}

	/// <summary>
	/// Fades act only on a UI Image or Text on the object, whereas iTween fades renderer materials,
	/// lights and legacy GUI elements; any other object reads as alpha 1 and is left unchanged.
	/// </summary>
	float GetAlpha()
	{
		Image img = GetComponent<Image>();
		if (img != null) return img.color.a;
		Text txt = GetComponent<Text>();
		if (txt != null) return txt.color.a;
		return 1f;
	}

	void SetAlpha(float a)
	{
		Image img = GetComponent<Image>();
		if (img != null)
		{
			Color c = img.color;
			c.a = a;
			img.color = c;
		}
		Text txt = GetComponent<Text>();
		if (txt != null)
		{
			Color c = txt.color;
			c.a = a;
			txt.color = c;
		}
	}

	static float Ease(EaseType type, float t)
	{
		const float s = 1.70158f;
		switch (type)
		{
			case EaseType.easeInQuad: return t * t;
			case EaseType.easeOutQuad: return 1f - (1f - t) * (1f - t);
			case EaseType.easeOutCubic: return 1f - (1f - t) * (1f - t) * (1f - t);
			case EaseType.easeInOutSine: return (1f - Mathf.Cos(Mathf.PI * t)) / 2f;
			case EaseType.easeInOutQuart:
				return t < 0.5f ? 8f * t * t * t * t : 1f - Mathf.Pow(2f - 2f * t, 4f) / 2f;
			case EaseType.easeOutExpo: return t >= 1f ? 1f : 1f - Mathf.Pow(2f, -10f * t);
			case EaseType.easeInOutExpo:
				if (t <= 0f) return 0f;
				if (t >= 1f) return 1f;
				return t < 0.5f ? Mathf.Pow(2f, 20f * t - 10f) / 2f : (2f - Mathf.Pow(2f, 10f - 20f * t)) / 2f;
			case EaseType.easeInBack: return t * t * ((s + 1f) * t - s);
			case EaseType.easeInOutBack:
				float s2 = s * 1.525f;
				float u = 2f * t;
				if (u < 1f) return u * u * ((s2 + 1f) * u - s2) / 2f;
				u -= 2f;
				return (u * u * ((s2 + 1f) * u + s2) + 2f) / 2f;
			default: return t;
		}
	}
}
