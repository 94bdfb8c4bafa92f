// Stand-in for UnityEngine.SceneManagement.Scene: a scene's name and build index.
namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		readonly string sceneName;
		readonly int index;

		internal Scene(string name, int buildIndex)
		{
			sceneName = name;
			index = buildIndex;
		}

		public string name
		{
			get { return sceneName; }
		}

		public int buildIndex
		{
			get { return index; }
		}
	}
}
