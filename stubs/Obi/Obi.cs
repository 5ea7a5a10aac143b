// Stands in for the Obi particle physics package (namespace Obi): solver, emitter, collider, fixed updater and
// the fluid renderers. Nothing is simulated or drawn, so no particle is emitted and OnCollision is never raised:
// the properties are stored; a solver holds the per-particle arrays (positions, velocities, angular velocities,
// drag) that an emitter's solverIndices point into.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Obi
{
	public struct Contact
	{
		public int particle;
		public float distance;
	}

	public class ObiSolver : MonoBehaviour
	{
		public class ObiCollisionEventArgs : EventArgs
		{
			public List<Contact> contacts = new List<Contact>();
		}

		[Serializable]
		public struct SolverParameters
		{
			public float sleepThreshold;
		}

		public delegate void CollisionCallback(ObiSolver solver, ObiCollisionEventArgs contacts);

		public event CollisionCallback OnCollision;

		public SolverParameters parameters = new SolverParameters { sleepThreshold = 0.001f };
		public Vector4[] positions = new Vector4[0];
		public Vector4[] velocities = new Vector4[0];
		public Vector4[] angularVelocities = new Vector4[0];
		public float[] atmosphericDrag = new float[0];

	}

	public class ObiEmitter : MonoBehaviour
	{
		public int[] solverIndices = new int[0];

		/// <summary>Emitting while enabled and active, with its solver (in a parent) enabled.</summary>
		public bool isEmitting
		{
			get
			{
				var solver = Solver;
				return isActiveAndEnabled && solver != null && solver.enabled;
			}
		}

		ObiSolver Solver => GetComponentInParent<ObiSolver>();

		public Vector3 GetParticlePosition(int solverIndex)
		{
			var solver = Solver;
			return solver != null && solverIndex >= 0 && solverIndex < solver.positions.Length ? (Vector3)solver.positions[solverIndex] : Vector3.zero;
		}

		/// <summary>The particle leaves the emitter.</summary>
		public bool KillParticle(int solverIndex)
		{
			int at = Array.IndexOf(solverIndices, solverIndex);
			if (at < 0) return false;
			var rest = new List<int>(solverIndices);
			rest.RemoveAt(at);
			solverIndices = rest.ToArray();
			return true;
		}
	}

	public class ObiCollider : MonoBehaviour
	{
		public Collider sourceCollider;
	}

	public class ObiFixedUpdater : MonoBehaviour
	{
		public List<ObiSolver> solvers = new List<ObiSolver>();
	}

	public class ObiParticleRenderer : MonoBehaviour
	{
	}

	public class ObiSimpleFluidRenderer : MonoBehaviour
	{
		public ObiParticleRenderer[] particleRenderers = new ObiParticleRenderer[0];
	}
}
