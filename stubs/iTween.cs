// Stand-in for iTween, the tweening library: a tween is a script put on its object that moves it
// in scaled time (linearly: the ease names are accepted, not drawn) after its delay, and when done
// sends its "oncomplete" message to the object. With no renderer, rotations, colours, fades and
// shakes only take their time.
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { easeInQuad, easeOutQuad, easeInOutQuad, easeInSine, easeOutSine, easeInOutSine, easeInBack, easeOutBack, easeInOutBack, linear, spring }

	bool move, relative, local, loop;
	float time = 1, delay, elapsed;
	Hashtable args;
	Vector3 from, to;
	bool begun;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable h = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
		return h;
	}

	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, true, false); }
	public static void MoveBy(GameObject target, Hashtable args) { Launch(target, args, true, true); }
	public static void RotateTo(GameObject target, Hashtable args) { Launch(target, args, false, false); }
	public static void ColorTo(GameObject target, Hashtable args) { Launch(target, args, false, false); }
	public static void FadeTo(GameObject target, Hashtable args) { Launch(target, args, false, false); }
	public static void ShakePosition(GameObject target, Hashtable args) { Launch(target, args, false, false); }

	/// <summary>Stops every tween.</summary>
	public static void Stop()
	{
		foreach (GameObject o in Engine.Objects.ToList()) Stop(o);
	}

	public static void Stop(GameObject target)
	{
		foreach (iTween t in target.components.OfType<iTween>().ToList()) Destroy(t);
	}

	static float Number(Hashtable args, string key, float otherwise)
	{
		return args.ContainsKey(key) ? Convert.ToSingle(args[key], CultureInfo.InvariantCulture) : otherwise;
	}

	static void Launch(GameObject target, Hashtable args, bool move, bool relative)
	{
		if (move)
			foreach (iTween old in target.components.OfType<iTween>().Where(t => t.move).ToList()) Destroy(old);
		iTween t = target.AddComponent<iTween>();
		t.args = args;
		t.move = move;
		t.relative = relative;
		t.local = args.ContainsKey("islocal") && (bool)args["islocal"];
		t.loop = args.ContainsKey("looptype") && args["looptype"].ToString() != "none";
		t.time = Number(args, "time", 1);
		t.delay = Number(args, "delay", 0);
	}

	Vector3 Where
	{
		get { return local ? transform.localPosition : transform.position; }
		set { if (local) transform.localPosition = value; else transform.position = value; }
	}

	void Update()
	{
		elapsed += Time.deltaTime;
		if (elapsed < delay) return;
		if (move && !begun)
		{
			begun = true;
			from = Where;
			to = relative ? from + new Vector3(Number(args, "x", 0), Number(args, "y", 0), Number(args, "z", 0))
				: new Vector3(Number(args, "x", from.x), Number(args, "y", from.y), Number(args, "z", from.z));
		}
		float t = time <= 0 ? 1 : Mathf.Clamp((elapsed - delay) / time, 0, 1);
		if (move) Where = Vector3.Lerp(from, to, t);
		// A looping tween here never restarts: it holds its end and stays on its object without
		// completing, whereas iTween plays the motion again (loop) or backwards (pingPong).
		if (t < 1 || loop) return;
		Destroy(this);
		// Only the message name is read: this stub ignores "oncompletetarget" and
		// "oncompleteparams", which iTween honours, so the message always goes to the tweened
		// object with no argument.
		if (args.ContainsKey("oncomplete")) gameObject.SendMessage((string)args["oncomplete"]);
	}
}
