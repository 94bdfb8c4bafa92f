// Stand-in for UnityEngine.PhysicsMaterial2D: bounciness and friction of a collider.
namespace UnityEngine
{
	public sealed class PhysicsMaterial2D : Object
	{
		public float bounciness { get; set; }
		public float friction { get; set; } = 0.4f;
	}
}
