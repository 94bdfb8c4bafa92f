// Stand-in for UnityEngine.WaitForEndOfFrame: resumes at the end of the frame.
namespace UnityEngine
{
	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}
}
