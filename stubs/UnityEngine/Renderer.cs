// Stand-in for UnityEngine.Renderer: what draws an object; records its state.
namespace UnityEngine
{
	public class Renderer : Component
	{
		Material instance;

		public bool enabled { get; set; } = true;
		public Material sharedMaterial;

		public Material material
		{
			get
			{
				if ((object)instance == null)
					instance = (object)sharedMaterial == null ? new Material() : new Material(sharedMaterial);
				return instance;
			}
			set { instance = value; }
		}
	}
}
