// Stand-in for UnityEngine.Camera: Camera.main is the first active camera tagged MainCamera.
namespace UnityEngine
{
	public sealed class Camera : Behaviour
	{
		public static Camera main
		{
			get
			{
				foreach (Camera camera in Engine.FindActive(typeof(Camera)))
					if (camera.isEnabled && camera.tag == "MainCamera")
						return camera;
				return null;
			}
		}
	}
}
