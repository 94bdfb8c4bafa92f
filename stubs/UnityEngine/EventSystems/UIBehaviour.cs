// Stands in for UnityEngine.EventSystems.UIBehaviour: the base of the engine's UI components.
namespace UnityEngine.EventSystems
{
	public abstract class UIBehaviour : MonoBehaviour
	{
	}
}
