// Stands in for UnityEngine.UI.BaseMeshEffect: the base of effects on a graphic's mesh.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public abstract class BaseMeshEffect : UIBehaviour
	{
	}
}
