// Stand-in for UnityEngine.Material: art with a colour.
namespace UnityEngine
{
	public class Material : Object
	{
		public Color color = Color.white;

		public Material()
		{
		}

		public Material(Material source)
		{
			name = source.name;
			color = source.color;
		}
	}
}
