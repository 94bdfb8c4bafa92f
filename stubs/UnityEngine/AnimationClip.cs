// Stand-in for UnityEngine.AnimationClip: art, a placeholder with timing.
namespace UnityEngine
{
	public sealed class AnimationClip : Object
	{
		public float frameRate { get; set; } = 60f;
		public float length { get; set; } = 1f;
	}
}
