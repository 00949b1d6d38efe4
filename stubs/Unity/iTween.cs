// Stand-in for iTween: each tween is a component on its object that reaches its target value when
// its time has passed on the frame clock, then sends oncomplete; ValueTo also sends onupdate values.
using System.Collections;
using UnityEngine;

/// <summary>
/// Launch destroys any tween of the same kind already on the target before adding the new one.
/// Begin takes the start from the transform, or from and to for values, and builds the end from the
/// args. Each Update then applies the progress until the tween removes itself.
/// </summary>
public class iTween : MonoBehaviour
{
	public enum EaseType { easeInQuad, easeOutQuad, easeInOutQuad, easeInCubic, easeOutCubic, easeInOutCubic, easeInQuart, easeOutQuart, easeInOutQuart, easeInQuint, easeOutQuint, easeInOutQuint, easeInSine, easeOutSine, easeInOutSine, easeInExpo, easeOutExpo, easeInOutExpo, easeInCirc, easeOutCirc, easeInOutCirc, linear, spring, easeInBounce, easeOutBounce, easeInOutBounce, easeInBack, easeOutBack, easeInOutBack, easeInElastic, easeOutElastic, easeInOutElastic, punch }
	public enum LoopType { none, loop, pingPong }

	string type;
	Hashtable args;
	float elapsed;
	Vector3 from, to;
	float fromValue, toValue;

	public static Hashtable Hash (params object[] args)
	{
		var table = new Hashtable ();
		for (int i = 0; i + 1 < args.Length; i += 2) table [args [i]] = args [i + 1];
		return table;
	}

	public static void MoveTo (GameObject target, Hashtable args) { Launch (target, "move", args); }
	public static void ScaleTo (GameObject target, Hashtable args) { Launch (target, "scale", args); }
	public static void RotateTo (GameObject target, Hashtable args) { Launch (target, "rotate", args); }
	public static void RotateAdd (GameObject target, Hashtable args) { Launch (target, "rotateadd", args); }
	public static void ValueTo (GameObject target, Hashtable args) { Launch (target, "value", args); }
	public static void Stop (GameObject target) { foreach (iTween t in target.GetComponents<iTween> ()) Destroy (t); }

	static void Launch (GameObject target, string type, Hashtable args)
	{
		foreach (iTween old in target.GetComponents<iTween> ())
			if (old.type == type) Destroy (old);
		iTween tween = target.AddComponent<iTween> ();
		tween.type = type;
		tween.args = args;
		tween.Begin ();
	}

	static float Number (object o) { return System.Convert.ToSingle (o); }

	void Begin ()
	{
		Transform t = transform;
		bool local = args.ContainsKey ("islocal") && (bool)args ["islocal"];
		switch (type) {
		case "move": from = local || t.parent == null ? t.localPosition : t.position; break;
		case "scale": from = t.localScale; break;
		case "rotate": case "rotateadd": from = t.localEulerAngles; break;
		case "value": fromValue = Number (args ["from"]); toValue = Number (args ["to"]); return;
		}
		to = from;
		string key = type == "rotateadd" ? "amount" : type == "move" ? "position" : type == "scale" ? "scale" : "rotation";
		if (args.ContainsKey (key)) to = args [key] is Transform ? ((Transform)args [key]).position : (Vector3)args [key];
		if (type == "rotateadd") to = from + to;
		if (args.ContainsKey ("x")) to.x = Number (args ["x"]) + (type == "rotateadd" ? from.x : 0);
		if (args.ContainsKey ("y")) to.y = Number (args ["y"]) + (type == "rotateadd" ? from.y : 0);
		if (args.ContainsKey ("z")) to.z = Number (args ["z"]) + (type == "rotateadd" ? from.z : 0);
	}

	void Update ()
	{
		float delay = args.ContainsKey ("delay") ? Number (args ["delay"]) : 0f;
		float time = args.ContainsKey ("time") ? Number (args ["time"]) : 1f;
		elapsed += Time.deltaTime;
		float k = time <= 0 ? 1f : Mathf.Clamp01 ((elapsed - delay) / time);
		if (elapsed < delay) return;
		Apply (k);
		if (k < 1f) return;
		Destroy (this);
		if (args.ContainsKey ("oncomplete")) {
			GameObject target = args.ContainsKey ("oncompletetarget") ? (GameObject)args ["oncompletetarget"] : gameObject;
			target.SendMessage ((string)args ["oncomplete"], args ["oncompleteparams"], SendMessageOptions.DontRequireReceiver);
		}
	}

	void Apply (float k)
	{
		Transform t = transform;
		// Progress is applied linearly because easetype and looptype are never read, so nothing
		// eases or loops, unlike iTween, whose default ease is easeOutExpo.
		Vector3 v = Vector3.Lerp (from, to, k);
		switch (type) {
		case "move":
			if ((args.ContainsKey ("islocal") && (bool)args ["islocal"]) || t.parent == null) t.localPosition = v; else t.position = v;
			break;
		case "scale": t.localScale = v; break;
		case "rotate": case "rotateadd": t.localEulerAngles = v; break;
		case "value":
			if (args.ContainsKey ("onupdate")) {
				GameObject target = args.ContainsKey ("onupdatetarget") ? (GameObject)args ["onupdatetarget"] : gameObject;
				target.SendMessage ((string)args ["onupdate"], fromValue + (toValue - fromValue) * k, SendMessageOptions.DontRequireReceiver);
			}
			break;
		}
	}
}
