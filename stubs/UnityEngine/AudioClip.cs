// Stand-in for UnityEngine.AudioClip: art, a blank placeholder.
namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
	}
}
