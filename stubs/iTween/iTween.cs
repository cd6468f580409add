// Stand-in for iTween (the tweening library): a small working replacement for MoveTo, MoveFrom and
// ValueTo. A tween is a component on its object and really runs over its time.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { linear, easeInCubic, easeOutCubic, easeInOutCubic }

	bool isMove, isLocal, ignoreTimeScale;
	Vector3 fromPosition, toPosition;
	float fromValue, toValue, time, delay, elapsed;
	/// <summary>
	/// Defaults to easeOutCubic, unlike iTween, whose default ease is easeOutExpo; only these four
	/// ease names parse, and any other name throws from Enum.Parse.
	/// </summary>
	EaseType easeType = EaseType.easeOutCubic;
	string onUpdate;
	GameObject onUpdateTarget;

	public static Hashtable Hash (params object[] args)
	{
		Hashtable hash = new Hashtable ();
		for (int i = 0; i + 1 < args.Length; i += 2)
			hash [args [i].ToString ().ToLowerInvariant ()] = args [i + 1];
		return hash;
	}

	public static void MoveTo (GameObject target, Hashtable args) { Launch (target, args, true, false); }

	public static void MoveFrom (GameObject target, Hashtable args) { Launch (target, args, true, true); }

	public static void ValueTo (GameObject target, Hashtable args) { Launch (target, args, false, false); }

	static void Launch (GameObject target, Hashtable args, bool isMove, bool reverse)
	{
		iTween tween = target.AddComponent<iTween> ();
		tween.isMove = isMove;
		tween.time = Number (args, "time", 1f);
		tween.delay = Number (args, "delay", 0f);
		tween.isLocal = args ["islocal"] is bool local && local;
		tween.ignoreTimeScale = args ["ignoretimescale"] is bool ignore && ignore;
		if (args ["easetype"] != null)
			tween.easeType = args ["easetype"] is EaseType ease ? ease : (EaseType)Enum.Parse (typeof(EaseType), args ["easetype"].ToString ());
		if (isMove) {
			Vector3 current = tween.isLocal ? target.transform.localPosition : target.transform.position;
			Vector3 other = new Vector3 (Number (args, "x", current.x), Number (args, "y", current.y), Number (args, "z", current.z));
			tween.fromPosition = reverse ? other : current;
			tween.toPosition = reverse ? current : other;
			tween.Apply (0f);
		} else {
			tween.fromValue = Number (args, "from", 0f);
			tween.toValue = Number (args, "to", 1f);
			tween.onUpdate = args ["onupdate"] as string;
			tween.onUpdateTarget = args ["onupdatetarget"] as GameObject ?? target;
		}
	}

	static float Number (Hashtable args, string key, float fallback)
	{
		return args [key] == null ? fallback : Convert.ToSingle (args [key]);
	}

	void Update ()
	{
		elapsed += ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
		if (elapsed < delay)
			return;
		float t = time <= 0f ? 1f : Mathf.Clamp01 ((elapsed - delay) / time);
		Apply (t);
		if (t >= 1f)
			Destroy (this);
	}

	void Apply (float t)
	{
		float e = Ease (t);
		if (isMove) {
			Vector3 position = Vector3.LerpUnclamped (fromPosition, toPosition, e);
			if (isLocal)
				transform.localPosition = position;
			else
				transform.position = position;
		} else if (onUpdate != null && onUpdateTarget != null) {
			onUpdateTarget.SendMessage (onUpdate, fromValue + (toValue - fromValue) * e);
		}
	}

	float Ease (float t)
	{
		switch (easeType) {
		case EaseType.easeInCubic:
			return t * t * t;
		case EaseType.easeOutCubic:
			return 1f - (1f - t) * (1f - t) * (1f - t);
		case EaseType.easeInOutCubic:
			return t < 0.5f ? 4f * t * t * t : 1f - 4f * (1f - t) * (1f - t) * (1f - t);
		default:
			return t;
		}
	}
}
