// Stand-in for UnityEngine.SceneManagement.Scene: a scene's name.
namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		readonly string sceneName;

		internal Scene(string name)
		{
			sceneName = name;
		}

		public string name
		{
			get { return sceneName; }
		}
	}
}
