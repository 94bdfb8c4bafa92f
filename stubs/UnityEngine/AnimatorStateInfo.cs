// Stand-in for UnityEngine.AnimatorStateInfo: the state an Animator is playing.
namespace UnityEngine
{
	/// <summary>
	/// Unlike Unity's, shortNameHash, length, speed and loop are absent.
	/// </summary>
	public struct AnimatorStateInfo
	{
		readonly int fullHash;
		readonly int shortHash;
		readonly float time;

		internal AnimatorStateInfo(int fullPathHash, int shortNameHash, float normalizedTime)
		{
			fullHash = fullPathHash;
			shortHash = shortNameHash;
			time = normalizedTime;
		}

		public int fullPathHash { get { return fullHash; } }
		public float normalizedTime { get { return time; } }

		public bool IsName(string name)
		{
			var hash = Animator.StringToHash(name);
			return hash == fullHash || hash == shortHash;
		}
	}
}
