// Stand-in for the Unity engine (ParticleSystem): the system and its modules keep the values the scripts set and give them back; no particle is simulated or drawn.
namespace UnityEngine
{
	public enum ParticleSystemSimulationSpace { Local }

	public class ParticleSystem : Component
	{
		public class MainModule { public bool loop = true; }
		public class EmissionModule { public bool enabled = true; }
		public class ForceOverLifetimeModule
		{
			public bool enabled;
			public ParticleSystemSimulationSpace space;
			public float x, y, z;
		}

		public MainModule main { get; } = new MainModule();
		public EmissionModule emission { get; } = new EmissionModule();
		public ForceOverLifetimeModule forceOverLifetime { get; } = new ForceOverLifetimeModule();

		public void Play() { }
		public void Stop() { }
	}
}
