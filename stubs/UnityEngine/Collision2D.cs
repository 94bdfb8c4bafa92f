// Stand-in for UnityEngine.Collision2D: what a solid 2D contact touched.
namespace UnityEngine
{
	public class Collision2D
	{
		readonly Collider2D other;

		internal Collision2D(Collider2D other)
		{
			this.other = other;
		}

		public GameObject gameObject { get { return other.gameObject; } }
	}
}
