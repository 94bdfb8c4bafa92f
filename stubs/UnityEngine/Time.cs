// Stand-in for UnityEngine.Time: simulated, repeatable frame time.
namespace UnityEngine
{
	public static class Time
	{
		public const float step = 1f / 60f;
		static float scale = 1f;

		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float unscaledTime { get; private set; }
		public static float realtimeSinceStartup { get; private set; }
		public static int frameCount { get; private set; }
		internal static float levelLoadTime;

		public static float fixedDeltaTime
		{
			get { return step; }
		}

		public static float timeScale
		{
			get { return scale; }
			set { scale = value; }
		}

		public static float timeSinceLevelLoad
		{
			get { return time - levelLoadTime; }
		}

		internal static void BeginFrame()
		{
			frameCount++;
			deltaTime = step * scale;
			time += deltaTime;
			unscaledTime += step;
			// Advances by one fixed step per frame rather than by wall-clock time, unlike Unity.
			realtimeSinceStartup += step;
		}

		internal static void Reset()
		{
			time = deltaTime = unscaledTime = realtimeSinceStartup = levelLoadTime = 0f;
			frameCount = 0;
			scale = 1f;
		}
	}
}
