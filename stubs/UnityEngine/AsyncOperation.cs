// Stand-in for UnityEngine.AsyncOperation: a background operation; the stand-in's finish at once.
namespace UnityEngine
{
	public class AsyncOperation : YieldInstruction
	{
		public bool isDone
		{
			get { return true; }
		}
	}
}
