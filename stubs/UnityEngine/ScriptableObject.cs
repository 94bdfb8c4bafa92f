// Stand-in for UnityEngine.ScriptableObject: a data asset, filled from JSON by Resources.Load.
namespace UnityEngine
{
	public class ScriptableObject : Object
	{
	}
}
