// Stand-in for UnityEngine.PhysicsMaterial2D: the bounciness of a collider.
namespace UnityEngine
{
	public sealed class PhysicsMaterial2D : Object
	{
		public float bounciness { get; set; }
	}
}
