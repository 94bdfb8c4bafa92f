// Stand-in for UnityEngine.Animator: records states played and parameters; each state lasts 1 s.
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
	public sealed class Animator : Behaviour
	{
		const string LayerPrefix = "Base Layer.";
		static readonly Dictionary<int, string> names = new Dictionary<int, string>();

		readonly HashSet<string> triggers = new HashSet<string>();
		readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
		readonly Dictionary<string, int> ints = new Dictionary<string, int>();
		string state = "";
		int fullHash = StringToHash(LayerPrefix);
		int shortHash = StringToHash("");
		float normalizedTime;
		bool playing = true;

		public float speed { get; set; } = 1f;

		public string currentState
		{
			get { return state; }
		}

		public static int StringToHash(string name)
		{
			uint hash = 2166136261u;
			foreach (var b in Encoding.UTF8.GetBytes(name))
				hash = (hash ^ b) * 16777619u;
			names[(int)hash] = name;
			return (int)hash;
		}

		public void Play(string stateName)
		{
			Play(stateName, -1, 0f);
		}

		public void Play(string stateName, int layer, float normalizedTime)
		{
			state = stateName.StartsWith(LayerPrefix) ? stateName.Substring(LayerPrefix.Length) : stateName;
			shortHash = StringToHash(state);
			fullHash = StringToHash(LayerPrefix + state);
			this.normalizedTime = float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime;
			playing = true;
		}

		public void Play(int stateNameHash)
		{
			string name;
			if (names.TryGetValue(stateNameHash, out name))
			{
				Play(name);
				return;
			}
			state = stateNameHash.ToString();
			fullHash = shortHash = stateNameHash;
			normalizedTime = 0f;
			playing = true;
		}

		public void CrossFade(string stateName, float normalizedTransitionDuration)
		{
			// Switches at once and ignores the duration, where Unity blends into the state over
			// that time.
			Play(stateName);
		}

		public void SetTrigger(string name)
		{
			// Parameters are only recorded; unlike Unity, no controller reads them, so a trigger,
			// bool or integer never changes state.
			triggers.Add(name);
		}

		public void ResetTrigger(string name)
		{
			triggers.Remove(name);
		}

		public bool IsTriggerSet(string name)
		{
			return triggers.Contains(name);
		}

		public void SetBool(string name, bool value)
		{
			bools[name] = value;
		}

		public void SetInteger(string name, int value)
		{
			ints[name] = value;
		}

		public void Stop()
		{
			playing = false;
		}

		public void StopPlayback()
		{
			playing = true;
		}

		public void Update(float deltaTime)
		{
			if (playing)
				normalizedTime += deltaTime * speed;
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			return new AnimatorStateInfo(fullHash, shortHash, normalizedTime);
		}
	}
}
