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

	public struct Keyframe
	{
		public float time, value, inTangent, outTangent;

		public Keyframe(float _time, float _value, float _inTangent, float _outTangent)
		{
			time = _time;
			value = _value;
			inTangent = _inTangent;
			outTangent = _outTangent;
		}
	}

	public class AnimationCurve
	{
		public Keyframe[] keys;

		public AnimationCurve(params Keyframe[] _keys) { keys = _keys; }

		public static AnimationCurve Linear(float _timeStart, float _valueStart, float _timeEnd, float _valueEnd)
		{
			float slope = (_valueEnd - _valueStart) / (_timeEnd - _timeStart);
			return new AnimationCurve(new Keyframe(_timeStart, _valueStart, 0, slope), new Keyframe(_timeEnd, _valueEnd, slope, 0));
		}

		// cubic hermite between the two keys around _time, clamped outside the keys
		public float Evaluate(float _time)
		{
			if (keys.Length == 0) return 0;
			if (_time <= keys[0].time) return keys[0].value;
			for (int i = 1; i < keys.Length; ++i)
			{
				if (_time > keys[i].time) continue;
				Keyframe a = keys[i - 1], b = keys[i];
				float dt = b.time - a.time, s = (_time - a.time) / dt, s2 = s * s, s3 = s2 * s;
				return (2 * s3 - 3 * s2 + 1) * a.value + (s3 - 2 * s2 + s) * dt * a.outTangent + (-2 * s3 + 3 * s2) * b.value + (s3 - s2) * dt * b.inTangent;
			}
			return keys[keys.Length - 1].value;
		}
	}
}
