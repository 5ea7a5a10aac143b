// Stand-in for Unity's ParticleSystem and Cloth. Nothing is simulated or drawn: a particle system keeps its
// playing / paused / stopped state (Play and Stop reach the child systems too); cloth keeps its settings.
namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		bool m_Playing, m_Paused;

		public bool isPlaying { get { return m_Playing && !m_Paused; } }
		public bool isPaused { get { return m_Paused; } }
		public bool isStopped { get { return !m_Playing && !m_Paused; } }

		ParticleSystem[] Systems(bool withChildren)
		{
			return withChildren ? GetComponentsInChildren<ParticleSystem>() : new[] { this };
		}

		public void Play(bool withChildren = true) { foreach (ParticleSystem ps in Systems(withChildren)) { ps.m_Playing = true; ps.m_Paused = false; } }
		public void Pause(bool withChildren = true) { foreach (ParticleSystem ps in Systems(withChildren)) ps.m_Paused = ps.m_Playing; }
		public void Stop(bool withChildren = true) { foreach (ParticleSystem ps in Systems(withChildren)) { ps.m_Playing = false; ps.m_Paused = false; } }
	}

	public class Cloth : Component
	{
		public float damping { get; set; }
		public bool useGravity { get; set; } = true;
		public bool useTethers { get; set; } = true;
		/// <summary>No cloth is simulated, so there is no transform motion to forget.</summary>
		public void ClearTransformMotion() { }
	}
}
