// Stand-in for the Unity engine (Animator, Animation, AnimationCurve): animators keep their parameters (a trigger reads back as a bool until reset), animations only note that they play; curves really evaluate. Nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum AnimatorUpdateMode { Normal, UnscaledTime }

	public class Animator : Behaviour
	{
		readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
		public AnimatorUpdateMode updateMode;

		T get<T>(string _name) { return parameters.TryGetValue(_name, out object v) ? (T)v : default(T); }
		public void SetBool(string _name, bool _value) { parameters[_name] = _value; }
		public bool GetBool(string _name) { return get<bool>(_name); }
		public void SetTrigger(string _name) { parameters[_name] = true; }
		public void ResetTrigger(string _name) { parameters[_name] = false; }
		public void SetInteger(string _name, int _value) { parameters[_name] = _value; }
		public int GetInteger(string _name) { return get<int>(_name); }
		public void SetFloat(string _name, float _value) { parameters[_name] = _value; }
	}

	public class Animation : Behaviour
	{
		public bool isPlaying { get; private set; }
		public bool Play() { isPlaying = true; return true; }
		public void Stop() { isPlaying = false; }
	}

	// only AnimationCurve.Linear is made: a straight line between two keys, clamped outside them
	public class AnimationCurve
	{
		float t0, v0, t1, v1;

		public static AnimationCurve Linear(float _timeStart, float _valueStart, float _timeEnd, float _valueEnd) { return new AnimationCurve { t0 = _timeStart, v0 = _valueStart, t1 = _timeEnd, v1 = _valueEnd }; }
		public float Evaluate(float _time) { return Mathf.Lerp(v0, v1, (_time - t0) / (t1 - t0)); }
	}
}
