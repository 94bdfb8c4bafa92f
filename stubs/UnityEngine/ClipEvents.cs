// Part of the engine stand-in: the events of an animation clip, for the Animator on the same object.
// The state plays when the trigger is set, or when the object is enabled if there is no trigger (the
// default state); then "start" is sent to the object's scripts, and "end" once the state has played
// "length" seconds at the Animator's speed; a clip that "hides" leaves its object inactive at its end.
namespace UnityEngine
{
	public sealed class ClipEvents : MonoBehaviour
	{
		public string trigger = "";
		public string state = "";
		public float length = 1f;
		public string start = "";
		public string end = "";
		public bool hides;

		bool playing;

		void OnEnable()
		{
			playing = false;
			if (trigger == "")
				Play();
		}

		void LateUpdate()
		{
			Animator animator = GetComponent<Animator>();
			if (trigger != "" && animator.IsTriggerSet(trigger))
			{
				animator.ResetTrigger(trigger);
				Play();
			}
			if (playing && animator.GetCurrentAnimatorStateInfo(0).normalizedTime >= length)
			{
				playing = false;
				Send(end);
				if (hides)
					gameObject.SetActive(false);
			}
		}

		void Play()
		{
			GetComponent<Animator>().Play(state);
			playing = true;
			Send(start);
		}

		void Send(string method)
		{
			if (method != "")
				foreach (MonoBehaviour script in GetComponents<MonoBehaviour>())
					Messages.Send(script, method);
		}
	}
}
