// Stand-in for UnityEngine.Canvas: the root of a UI hierarchy.
namespace UnityEngine
{
	public class Canvas : Behaviour
	{
		public Camera worldCamera { get; set; }
	}
}
