// Stand-in for iTween (outside code that can't be had here): value, move and scale tweens set up from a hashtable, with callbacks by message name.
using System;
using System.Collections;
using UnityEngine;
using Holoville.HOTween.Core;
using Holoville.HOTween.Core.Easing;

/// <summary>
/// Each tween is an iTween component on the GameObject it moves, and removes itself when done.
/// Arguments come as name/value pairs (Hash): "time" (1 s when absent) or "speed", "easetype"
/// (ease-out-expo when absent), "from"/"to" (ValueTo), "position" (MoveTo, world space), "x"/"y"/"z"
/// (ScaleTo, other axes kept), "onupdate"/"onupdatetarget" (the current value is sent by
/// message, ValueTo only), "oncomplete"/"oncompletetarget"/"oncompleteparams". Callback targets
/// default to the moved GameObject.
/// </summary>
public class iTween : MonoBehaviour
{
	public enum EaseType
	{
		linear,
		easeInCirc,
		easeInOutCirc
	}

	enum Kind { Value, Move, Scale }

	Kind _kind;
	Hashtable _args;
	TweenDelegate.EaseFunc _ease;
	float _time;
	float _elapsed;
	bool _started;
	bool _paused;
	bool _stopped;
	float _fromValue;
	float _toValue;
	Vector3 _fromVector;
	Vector3 _toVector;

	/// <summary>Name/value pairs as a table; names are matched without case.</summary>
	public static Hashtable Hash(params object[] args)
	{
		Hashtable table = new Hashtable();
		if (args.Length % 2 != 0) {
			Debug.LogError("iTween: Hash needs an even number of arguments");
			return table;
		}
		for (int i = 0; i < args.Length; i += 2) {
			table[args[i].ToString().ToLowerInvariant()] = args[i + 1];
		}
		return table;
	}

	/// <summary>Runs a number from "from" to "to", sending it to the "onupdate" method each frame.</summary>
	public static void ValueTo(GameObject target, Hashtable args)
	{
		Launch(target, args, Kind.Value);
	}

	/// <summary>Moves the object to "position" (world space).</summary>
	public static void MoveTo(GameObject target, Hashtable args)
	{
		Launch(target, args, Kind.Move);
	}

	/// <summary>Scales the object's local scale to "x", "y" and "z" (axes not given stay).</summary>
	public static void ScaleTo(GameObject target, Hashtable args)
	{
		Launch(target, args, Kind.Scale);
	}

	/// <summary>Ends the object's tweens where they are; no callback fires.</summary>
	public static void Stop(GameObject target)
	{
		Stop(target, false);
	}

	public static void Stop(GameObject target, bool includechildren)
	{
		foreach (iTween tween in TweensOf(target, includechildren)) {
			tween._stopped = true;
			Destroy(tween);
		}
	}

	public static void Pause(GameObject target, bool includechildren)
	{
		foreach (iTween tween in TweensOf(target, includechildren)) {
			tween._paused = true;
		}
	}

	public static void Resume(GameObject target, bool includechildren)
	{
		foreach (iTween tween in TweensOf(target, includechildren)) {
			tween._paused = false;
		}
	}

	static iTween[] TweensOf(GameObject target, bool includechildren)
	{
		if (target == null) return new iTween[0];
		return includechildren ? target.GetComponentsInChildren<iTween>(true) : target.GetComponents<iTween>();
	}

	static void Launch(GameObject target, Hashtable args, Kind kind)
	{
		if (target == null) {
			Debug.LogError("iTween: no target to tween");
			return;
		}
		iTween tween = target.AddComponent<iTween>();
		tween._kind = kind;
		tween._args = args ?? new Hashtable();
		tween._ease = EaseOf(tween._args["easetype"]);
	}

	static TweenDelegate.EaseFunc EaseOf(object easetype)
	{
		EaseType ease;
		if (easetype is EaseType) {
			ease = (EaseType)easetype;
		} else if (easetype == null || !Enum.TryParse(easetype.ToString(), true, out ease)) {
			return EaseCurves.Get(EaseCurves.Family.Expo, EaseCurves.Mode.Out);
		}
		switch (ease) {
		case EaseType.easeInCirc: return EaseCurves.Get(EaseCurves.Family.Circ, EaseCurves.Mode.In);
		case EaseType.easeInOutCirc: return EaseCurves.Get(EaseCurves.Family.Circ, EaseCurves.Mode.InOut);
		default: return EaseCurves.Get(EaseCurves.Family.Linear, EaseCurves.Mode.In);
		}
	}

	/// <summary>Reads the start and end values when the tween first runs.</summary>
	void Begin()
	{
		_started = true;
		float distance;
		switch (_kind) {
		case Kind.Value:
			_fromValue = Number(_args["from"], 0f);
			_toValue = Number(_args["to"], 0f);
			distance = Math.Abs(_toValue - _fromValue);
			break;
		case Kind.Move:
			_fromVector = transform.position;
			object position = _args["position"];
			_toVector = position is Transform ? ((Transform)position).position : position is Vector3 ? (Vector3)position : _fromVector;
			distance = (_toVector - _fromVector).magnitude;
			break;
		default:
			_fromVector = transform.localScale;
			_toVector = new Vector3(Number(_args["x"], _fromVector.x), Number(_args["y"], _fromVector.y), Number(_args["z"], _fromVector.z));
			distance = (_toVector - _fromVector).magnitude;
			break;
		}
		if (_args.ContainsKey("speed")) {
			float speed = Number(_args["speed"], 0f);
			_time = speed > 0f ? distance / speed : 0f;
		} else {
			_time = Number(_args["time"], 1f);
		}
	}

	static float Number(object value, float fallback)
	{
		if (value == null) return fallback;
		try {
			return Convert.ToSingle(value);
		} catch (Exception) {
			return fallback;
		}
	}

	void Update()
	{
		if (_stopped || _paused || _args == null) return;
		if (!_started) Begin();
		_elapsed += Time.deltaTime;
		float t = Math.Min(_elapsed, _time);
		float f = _ease(t, 0f, 1f, _time, EaseCurves.DefaultOvershoot, 0f);
		switch (_kind) {
		case Kind.Value:
			float value = _fromValue + (_toValue - _fromValue) * f;
			Send("onupdate", "onupdatetarget", value);
			break;
		case Kind.Move:
			transform.position = Vector3.LerpUnclamped(_fromVector, _toVector, f);
			break;
		default:
			transform.localScale = Vector3.LerpUnclamped(_fromVector, _toVector, f);
			break;
		}
		if (_elapsed >= _time && !_stopped) {
			_stopped = true;
			Send("oncomplete", "oncompletetarget", _args["oncompleteparams"]);
			Destroy(this);
		}
	}

	/// <summary>Sends the callback named under p_nameKey to its target, with p_value if there is one.</summary>
	void Send(string p_nameKey, string p_targetKey, object p_value)
	{
		string method = _args[p_nameKey] as string;
		if (string.IsNullOrEmpty(method)) return;
		GameObject receiver = _args[p_targetKey] as GameObject;
		if (receiver == null) receiver = gameObject;
		if (p_value == null) {
			receiver.SendMessage(method, SendMessageOptions.DontRequireReceiver);
		} else {
			receiver.SendMessage(method, p_value, SendMessageOptions.DontRequireReceiver);
		}
	}
}
