// Stand-in for UnityEngine.Collider: the 3D collider; the stand-in runs 2D physics only.
namespace UnityEngine
{
	public class Collider : Component
	{
	}
}
