// Stands in for UnityEngine.AI.NavMeshAgent. The agent keeps its own simulated position (nextPosition), and after
// the scripts' Update each frame moves it along its path (straight lines, see NavMesh) at up to `speed`, ramping by
// `acceleration` and braking toward the end when autoBraking; it stops within stoppingDistance, and drops the path
// once at the end. With updatePosition the transform follows the simulated position (and a transform moved by
// the game moves the agent); with updateRotation the transform turns toward the motion at angularSpeed.
// Avoidance settings are stored only.
using System;

namespace UnityEngine.AI
{
	public class NavMeshAgent : Behaviour
	{
		public float speed = 3.5f;
		public float angularSpeed = 120f;
		public float acceleration = 8f;
		public float stoppingDistance;
		public bool autoBraking = true;
		public bool autoRepath = true;
		public bool updatePosition = true;
		public bool updateRotation = true;
		public float radius = 0.5f;
		public float height = 2f;
		public float baseOffset;
		public int avoidancePriority = 50;
		public ObstacleAvoidanceType obstacleAvoidanceType = ObstacleAvoidanceType.HighQualityObstacleAvoidance;
		public int areaMask = NavMesh.AllAreas;
		public bool isStopped;

		[NonSerialized] Vector3[] m_Corners;		// remaining path: m_Corners[m_Next..] are still ahead
		[NonSerialized] int m_Next;
		[NonSerialized] Vector3 m_Destination;
		[NonSerialized] Vector3 m_Position, m_Written;
		[NonSerialized] bool m_Placed;
		[NonSerialized] int m_LastFrame;	// frame of the last update: after a gap (disabled, inactive) the agent is placed anew
		[NonSerialized] Vector3 m_Velocity;

		/// <summary>The simulated position, taken from the transform at first and after the agent was off.</summary>
		Vector3 Pos
		{
			get
			{
				if (!m_Placed || m_LastFrame < Time.frameCount - 1)
				{
					m_Position = m_Written = transform.position;
					m_Placed = true;
					m_LastFrame = Time.frameCount;
				}
				return m_Position;
			}
			set { m_Position = value; m_Placed = true; }
		}

		public Vector3 nextPosition
		{
			get => Pos;
			set { Pos = value; if (updatePosition) WriteTransform(); }
		}
		public Vector3 velocity { get => m_Velocity; set => m_Velocity = value; }
		public Vector3 desiredVelocity => hasPath && !isStopped ? (m_Corners[m_Next] - Pos).normalized * speed : Vector3.zero;
		public Vector3 steeringTarget => hasPath ? m_Corners[m_Next] : Pos;

		public bool hasPath => m_Corners != null;
		public bool pathPending => false;
		public bool isPathStale => false;
		public bool isOnNavMesh => isActiveAndEnabled;
		public bool isOnOffMeshLink => false;
		public NavMeshPathStatus pathStatus => NavMeshPathStatus.PathComplete;

		public Vector3 destination
		{
			get => hasPath ? m_Destination : Pos;
			set => SetDestination(value);
		}

		/// <summary>Distance left along the path (0 without one).</summary>
		public float remainingDistance
		{
			get
			{
				if (!hasPath) return 0f;
				float d = Vector3.Distance(Pos, m_Corners[m_Next]);
				for (int i = m_Next + 1; i < m_Corners.Length; i++) d += Vector3.Distance(m_Corners[i - 1], m_Corners[i]);
				return d;
			}
		}

		/// <summary>The path still ahead, starting at the agent; without one (none set, arrived, reset) the agent's own
		/// place, the one corner that its corridor holds then.</summary>
		public NavMeshPath path
		{
			get
			{
				var p = new NavMeshPath();
				if (hasPath)
				{
					p.m_Corners = new Vector3[m_Corners.Length - m_Next + 1];
					Array.Copy(m_Corners, m_Next, p.m_Corners, 1, m_Corners.Length - m_Next);
				}
				else if (isOnNavMesh)
					p.m_Corners = new Vector3[1];
				else
					return p;
				p.m_Corners[0] = Pos;
				p.m_Status = NavMeshPathStatus.PathComplete;
				return p;
			}
			set => SetPath(value);
		}

		public bool SetDestination(Vector3 target)
		{
			if (!isOnNavMesh) return false;
			var p = new NavMeshPath();
			if (!NavMesh.CalculatePath(Pos, target, areaMask, p)) return false;
			return SetPath(p);
		}

		public bool SetPath(NavMeshPath p)
		{
			if (p == null || p.m_Status == NavMeshPathStatus.PathInvalid || p.m_Corners.Length == 0)
			{
				ResetPath();
				return false;
			}
			m_Corners = (Vector3[])p.m_Corners.Clone();
			m_Next = m_Corners.Length > 1 ? 1 : 0;
			m_Destination = m_Corners[m_Corners.Length - 1];
			return true;
		}

		public void ResetPath()
		{
			m_Corners = null;
			m_Velocity = Vector3.zero;
			isStopped = false;	// a stop holds the current path only: the next path moves again (the game stops, then resets the path)
		}

		public bool Warp(Vector3 newPosition)
		{
			ResetPath();
			Pos = newPosition;
			WriteTransform();
			return true;
		}

		public void Move(Vector3 offset)
		{
			Pos = Pos + offset;
			if (updatePosition) WriteTransform();
		}

		public bool CalculatePath(Vector3 targetPosition, NavMeshPath p) => NavMesh.CalculatePath(Pos, targetPosition, areaMask, p);

		void WriteTransform()
		{
			transform.position = m_Position;
			m_Written = m_Position;
		}

		internal override void EngineUpdate()
		{
			Vector3 pos = Pos;
			m_LastFrame = Time.frameCount;
			if (updatePosition && transform.position != m_Written) pos = m_Position = transform.position;
			float dt = Time.deltaTime;

			if (!hasPath || isStopped || dt <= 0f)
			{
				if (!hasPath || isStopped) m_Velocity = Vector3.zero;
				return;
			}

			float remaining = remainingDistance;
			float cur = m_Velocity.magnitude;
			float want = speed;
			if (autoBraking && acceleration > 0f) want = Math.Min(want, (float)Math.Sqrt(2f * acceleration * Math.Max(0f, remaining - stoppingDistance)));
			cur = acceleration > 0f ? Mathf.MoveTowards(cur, want, acceleration * dt) : want;
			if (remaining <= stoppingDistance) cur = 0f;

			float step = Math.Min(cur * dt, Math.Max(0f, remaining - stoppingDistance));
			if (!autoBraking && remaining <= cur * dt) step = remaining;
			Vector3 start = pos;
			while (step > 0f && m_Next < m_Corners.Length)
			{
				Vector3 to = m_Corners[m_Next];
				float d = Vector3.Distance(pos, to);
				if (d <= step) { pos = to; step -= d; if (m_Next < m_Corners.Length - 1) m_Next++; else break; }
				else { pos = Vector3.MoveTowards(pos, to, step); step = 0f; }
			}
			m_Position = pos;
			m_Velocity = (pos - start) / dt;

			if (updateRotation && m_Velocity.sqrMagnitude > 1e-8f)
			{
				Vector3 flat = new Vector3(m_Velocity.x, 0f, m_Velocity.z);
				if (flat.sqrMagnitude > 1e-8f)
					transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.LookRotation(flat), angularSpeed * dt);
			}
			if (updatePosition) WriteTransform();

			// Arrived at the end of the path: drop it.
			if ((pos - m_Destination).sqrMagnitude < 1e-8f && m_Next == m_Corners.Length - 1) ResetPath();
			else if (remainingDistance <= stoppingDistance) m_Velocity = Vector3.zero;
		}
	}
}
