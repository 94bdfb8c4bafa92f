// Stand-in for UnityEngine.Coroutine: a running coroutine, also something to wait for.
using System.Collections;

namespace UnityEngine
{
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal object waitFor;
		internal float resumeTime;
		internal int yieldFrame;
		internal bool done;
	}
}
