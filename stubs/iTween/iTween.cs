// A small working replacement for the iTween tweening library, written from its callers in src/:
// only the members they call. A tween is a component on its target that moves the value from
// start to end over "time" seconds after "delay", on scaled time.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { linear, easeInCubic, easeOutCubic, easeOutBack }
	public enum LoopType { none, loop, pingPong }

	static GameObject cameraFade;

	string kind;
	Hashtable args;
	float time, delay, elapsed;
	EaseType ease;
	LoopType loop;
	bool running, reverse, done;
	Action begin;
	Action<float> apply;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable table = new Hashtable(StringComparer.OrdinalIgnoreCase);
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			table[args[i]] = args[i + 1];
		}
		return table;
	}

	// A new tween replaces a running one of the same kind on the same object; value tweens
	// run side by side.
	static iTween Launch(GameObject target, string kind, Hashtable args)
	{
		foreach (iTween old in target.GetComponents<iTween>())
		{
			if (old.kind == kind && kind != "value")
			{
				old.done = true;
				Destroy(old);
			}
		}
		iTween t = target.AddComponent<iTween>();
		t.kind = kind;
		t.args = args;
		// Only time is read for the duration. A speed key, which iTween can use in place of time,
		// is ignored here.
		t.time = Float(args, "time", 1f);
		t.delay = Float(args, "delay", 0f);
		object e = args["easetype"] ?? args["ease"];
		// With no easetype the stub uses easeOutCubic, while iTween defaults to easeOutExpo.
		// Enum.Parse throws on any name outside the four in EaseType, though iTween accepts many
		// more.
		t.ease = e == null ? EaseType.easeOutCubic : (EaseType)Enum.Parse(typeof(EaseType), e.ToString());
		object l = args["looptype"];
		t.loop = l == null ? LoopType.none : (LoopType)Enum.Parse(typeof(LoopType), l.ToString());
		return t;
	}

	void Update()
	{
		if (done)
		{
			return;
		}
		if (!running)
		{
			delay -= Time.deltaTime;
			if (delay > 0)
			{
				return;
			}
			running = true;
			if (begin != null)
			{
				begin();
			}
		}
		elapsed += Time.deltaTime;
		float f = time <= 0 ? 1f : Mathf.Clamp01(elapsed / time);
		if (apply != null)
		{
			apply(Ease(reverse ? 1 - f : f));
		}
		if (f < 1)
		{
			return;
		}
		if (loop != LoopType.none)
		{
			elapsed -= time;
			reverse = loop == LoopType.pingPong && !reverse;
			return;
		}
		done = true;
		if (args["oncomplete"] != null)
		{
			(args["oncompletetarget"] as GameObject ?? gameObject).SendMessage((string)args["oncomplete"]);
		}
		Destroy(this);
	}

	float Ease(float f)
	{
		switch (ease)
		{
			case EaseType.easeInCubic:
				return f * f * f;
			case EaseType.easeOutCubic:
				return 1 - (1 - f) * (1 - f) * (1 - f);
			case EaseType.easeOutBack:
				f -= 1;
				return f * f * (2.70158f * f + 1.70158f) + 1;
			default:
				return f;
		}
	}

	// "From" tweens jump to the given value at once and return to the current one; others take
	// their start when they begin, after the delay.
	void Tween<T>(Func<T> get, Action<T> set, Func<T, T> end, bool from, Func<T, T, float, T> lerp)
	{
		T a = default(T), b = default(T);
		if (from)
		{
			b = get();
			a = end(b);
			set(a);
		}
		else
		{
			begin += () => { a = get(); b = end(a); };
		}
		apply += f => set(lerp(a, b, f));
	}

	static float Float(Hashtable args, string key, float fallback)
	{
		return args[key] == null ? fallback : Convert.ToSingle(args[key]);
	}

	static Vector3 Target(Hashtable args, string key, Vector3 current)
	{
		Vector3 v = args[key] is Vector3 ? (Vector3)args[key] : current;
		return new Vector3(Float(args, "x", v.x), Float(args, "y", v.y), Float(args, "z", v.z));
	}

	static Vector3 LerpVector(Vector3 a, Vector3 b, float f)
	{
		return a + (b - a) * f;
	}

	// Angles take the shorter way round.
	static Vector3 LerpAngles(Vector3 a, Vector3 b, float f)
	{
		Vector3 d = b - a;
		d = new Vector3(((d.x % 360) + 540) % 360 - 180, ((d.y % 360) + 540) % 360 - 180, ((d.z % 360) + 540) % 360 - 180);
		return a + d * f;
	}

	static Color LerpColor(Color a, Color b, float f)
	{
		return new Color(a.r + (b.r - a.r) * f, a.g + (b.g - a.g) * f, a.b + (b.b - a.b) * f, a.a + (b.a - a.a) * f);
	}

	public static void MoveTo(GameObject target, Hashtable args)
	{
		Move(target, args, false);
	}

	public static void MoveFrom(GameObject target, Hashtable args)
	{
		Move(target, args, true);
	}

	static void Move(GameObject target, Hashtable args, bool from)
	{
		Transform tr = target.transform;
		bool local = args["isLocal"] is bool && (bool)args["isLocal"];
		Launch(target, "move", args).Tween(
			() => local ? tr.localPosition : tr.position,
			v => { if (local) tr.localPosition = v; else tr.position = v; },
			current => Target(args, "position", current), from, LerpVector);
	}

	public static void MoveUpdate(GameObject target, Vector3 position, float time)
	{
		Transform tr = target.transform;
		tr.position = time <= 0 ? position : tr.position + (position - tr.position) * Mathf.Clamp01(Time.deltaTime / time);
	}

	public static void RotateTo(GameObject target, Vector3 rotation, float time)
	{
		RotateTo(target, Hash("rotation", rotation, "time", time));
	}

	public static void RotateTo(GameObject target, Hashtable args)
	{
		Transform tr = target.transform;
		bool local = args["isLocal"] is bool && (bool)args["isLocal"];
		Launch(target, "rotate", args).Tween(
			() => local ? tr.localEulerAngles : tr.eulerAngles,
			v => { if (local) tr.localEulerAngles = v; else tr.eulerAngles = v; },
			current => Target(args, "rotation", current), false, LerpAngles);
	}

	public static void ScaleTo(GameObject target, Hashtable args)
	{
		Transform tr = target.transform;
		Launch(target, "scale", args).Tween(() => tr.localScale, v => tr.localScale = v,
			current => Target(args, "scale", current), false, LerpVector);
	}

	// A shake of the local rotation that dies away and returns to the start.
	public static void PunchRotation(GameObject target, Hashtable args)
	{
		Transform tr = target.transform;
		Vector3 amount = Target(args, "amount", Vector3.zero);
		Quaternion last = Quaternion.identity;
		iTween t = Launch(target, "punch", args);
		t.ease = EaseType.linear;
		t.apply = f =>
		{
			Quaternion now = Quaternion.Euler(amount * (Mathf.Sin(f * Mathf.PI * 6) * (1 - f)));
			tr.localRotation = tr.localRotation * Quaternion.Inverse(last) * now;
			last = now;
		};
	}

	public static void FadeTo(GameObject target, Hashtable args)
	{
		Colour(target, args, false, true);
	}

	public static void FadeFrom(GameObject target, Hashtable args)
	{
		Colour(target, args, true, true);
	}

	public static void ColorTo(GameObject target, Color color, float time)
	{
		ColorTo(target, Hash("color", color, "time", time));
	}

	public static void ColorTo(GameObject target, Hashtable args)
	{
		Colour(target, args, false, false);
	}

	static void Colour(GameObject target, Hashtable args, bool from, bool alphaOnly)
	{
		iTween t = Launch(target, "color", args);
		bool children = !(args["includechildren"] is bool) || (bool)args["includechildren"];
		float alpha = Float(args, "alpha", Float(args, "amount", 0f));
		Func<Color, Color> end = c => alphaOnly ? new Color(c.r, c.g, c.b, alpha) : (Color)args["color"];
		ColourEach(target, children, (get, set) => t.Tween(get, set, end, from, LerpColor));
	}

	// Each colour that the object (and its children) shows: GUI textures and texts, sprites and
	// renderer materials.
	static void ColourEach(GameObject go, bool children, Action<Func<Color>, Action<Color>> each)
	{
		GUITexture texture = go.GetComponent<GUITexture>();
		if (texture) each(() => texture.color, c => texture.color = c);
		GUIText text = go.GetComponent<GUIText>();
		if (text) each(() => text.color, c => text.color = c);
		SpriteRenderer sprite = go.GetComponent<SpriteRenderer>();
		if (sprite) each(() => sprite.color, c => sprite.color = c);
		foreach (Renderer r in go.GetComponents<Renderer>())
		{
			each(() => r.material.color, c => r.material.color = c);
		}
		if (children)
		{
			for (int i = 0; i < go.transform.childCount; i++)
			{
				ColourEach(go.transform.GetChild(i).gameObject, true, each);
			}
		}
	}

	public static void ValueTo(GameObject target, Hashtable args)
	{
		// Only float from and to values are handled, through Convert.ToSingle, which throws on a
		// Vector3 or Color. iTween's ValueTo also interpolates those types.
		float from = Float(args, "from", 0f), to = Float(args, "to", 0f);
		GameObject receiver = args["onupdatetarget"] as GameObject ?? target;
		iTween t = Launch(target, "value", args);
		t.apply = f =>
		{
			if (args["onupdate"] != null)
			{
				receiver.SendMessage((string)args["onupdate"], from + (to - from) * f);
			}
		};
	}

	public static float FloatUpdate(float current, float target, float speed)
	{
		return current + (target - current) * Mathf.Clamp01(speed * Time.deltaTime);
	}

	public static Texture2D CameraTexture(Color color)
	{
		Texture2D texture = new Texture2D(1, 1);
		texture.SetPixel(0, 0, color);
		texture.Apply();
		return texture;
	}

	public static GameObject CameraFadeAdd(Texture2D texture)
	{
		return CameraFadeAdd(texture, 0);
	}

	// The screen-covering fade object, made once per scene; it starts white and clear, so
	// fading its alpha shows the texture's colour and ColorTo tints it.
	public static GameObject CameraFadeAdd(Texture2D texture, int depth)
	{
		if (!cameraFade)
		{
			cameraFade = new GameObject("iTween Camera Fade");
			cameraFade.AddComponent<GUITexture>();
		}
		GUITexture fade = cameraFade.GetComponent<GUITexture>();
		fade.texture = texture;
		fade.color = new Color(1, 1, 1, 0);
		return cameraFade;
	}

	public static void CameraFadeFrom(float amount, float time)
	{
		CameraFadeFrom(Hash("amount", amount, "time", time));
	}

	public static void CameraFadeFrom(Hashtable args)
	{
		if (cameraFade)
		{
			FadeFrom(cameraFade, args);
		}
	}

	public static void CameraFadeTo(float amount, float time)
	{
		CameraFadeTo(Hash("amount", amount, "time", time));
	}

	public static void CameraFadeTo(Hashtable args)
	{
		if (cameraFade)
		{
			FadeTo(cameraFade, args);
		}
	}
}
