// Stand-in for UnityEngine.ParticleSystem: records play and stop, emits nothing.
namespace UnityEngine
{
	public sealed class ParticleSystem : Component
	{
		bool playing;

		public bool playOnAwake = true;

		public int maxParticles { get; set; } = 1000;
		public float emissionRate { get; set; } = 10f;

		public bool isPlaying
		{
			get { return playing; }
		}

		public bool isStopped
		{
			get { return !playing; }
		}

		internal void Awake()
		{
			if (playOnAwake)
				playing = true;
		}

		public void Play()
		{
			playing = true;
			foreach (var child in gameObject.GetComponentsInChildren<ParticleSystem>(true))
				child.playing = true;
		}

		public void Stop()
		{
			playing = false;
			foreach (var child in gameObject.GetComponentsInChildren<ParticleSystem>(true))
				child.playing = false;
		}

		public EmissionModule emission
		{
			get { return new EmissionModule(this); }
		}

		public struct EmissionModule
		{
			readonly ParticleSystem system;

			internal EmissionModule(ParticleSystem system)
			{
				this.system = system;
			}

			public MinMaxCurve rate
			{
				get { return new MinMaxCurve { constantMax = system.emissionRate }; }
				set { system.emissionRate = value.constantMax; }
			}
		}

		/// <summary>
		/// Holds only constantMax; Unity's MinMaxCurve also has a mode, constantMin and curves.
		/// </summary>
		public struct MinMaxCurve
		{
			public float constantMax { get; set; }
		}
	}
}
