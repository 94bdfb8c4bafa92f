// Stand-in for UnityEngine.Texture: art, a blank placeholder.
namespace UnityEngine
{
	public class Texture : Object
	{
		public virtual int width { get; set; } = 1;
		public virtual int height { get; set; } = 1;
	}
}
