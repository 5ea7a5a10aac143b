// Stands in for UnityEngine.AI's NavMesh queries and their result types. There is no baked mesh here: every point
// counts as on the mesh (SamplePosition returns the point itself), and a path is the straight line between its ends,
// unless that line would leave one of the floors the host lays (NavMeshBake) through a wall that no doorway opens:
// then it goes through the fewest doorways, as the mesh baked around the walls would have it.
using System;
using System.Collections.Generic;

namespace UnityEngine.AI
{
	public enum NavMeshPathStatus { PathComplete = 0, PathPartial = 1, PathInvalid = 2 }

	public enum ObstacleAvoidanceType
	{
		NoObstacleAvoidance = 0, LowQualityObstacleAvoidance = 1, MedQualityObstacleAvoidance = 2,
		GoodQualityObstacleAvoidance = 3, HighQualityObstacleAvoidance = 4
	}

	public struct NavMeshHit
	{
		public Vector3 position;
		public Vector3 normal;
		public float distance;
		public int mask;
		public bool hit;
	}

	public sealed class NavMeshPath
	{
		internal Vector3[] m_Corners = new Vector3[0];
		internal NavMeshPathStatus m_Status = NavMeshPathStatus.PathInvalid;

		/// <summary>A copy of the path's points, start first.</summary>
		public Vector3[] corners => (Vector3[])m_Corners.Clone();
		public NavMeshPathStatus status => m_Status;
		public void ClearCorners() { m_Corners = new Vector3[0]; m_Status = NavMeshPathStatus.PathInvalid; }
		public int GetCornersNonAlloc(Vector3[] results)
		{
			int n = Math.Min(results.Length, m_Corners.Length);
			Array.Copy(m_Corners, results, n);
			return n;
		}

		internal static float Length(Vector3[] c)
		{
			float d = 0f;
			for (int i = 1; i < c.Length; i++) d += Vector3.Distance(c[i - 1], c[i]);
			return d;
		}
	}

	public static class NavMesh
	{
		public const int AllAreas = -1;

		/// <summary>Every point is on the mesh: the nearest mesh point is the point itself.</summary>
		public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
		{
			hit = new NavMeshHit { position = sourcePosition, normal = Vector3.up, distance = 0f, mask = 1, hit = true };
			return true;
		}

		/// <summary>The straight line from source to target; false (and an invalid path) only for a zero area mask.</summary>
		public static bool CalculatePath(Vector3 sourcePosition, Vector3 targetPosition, int areaMask, NavMeshPath path)
		{
			if (areaMask == 0)
			{
				path.ClearCorners();
				return false;
			}
			path.m_Corners = NavMeshBake.Route(sourcePosition, targetPosition) ?? new[] { sourcePosition, targetPosition };
			path.m_Status = NavMeshPathStatus.PathComplete;
			return true;
		}
	}

	/// <summary>The host's part of the baked mesh: the walkable floors (their colliders' boxes seen from above) and the
	/// doorways, each a point on either side of its door.</summary>
	public static class NavMeshBake
	{
		static readonly List<Collider> s_Floors = new List<Collider>();
		static readonly List<(Transform side, Transform otherSide)> s_Doorways = new List<(Transform, Transform)>();

		public static void AddFloor(Collider floor) => s_Floors.Add(floor);
		public static void AddDoorway(Transform side, Transform otherSide) => s_Doorways.Add((side, otherSide));

		static int FloorOf(Vector3 p)
		{
			for (int i = 0; i < s_Floors.Count; i++)
			{
				if (s_Floors[i] == null) continue;
				Bounds b = s_Floors[i].bounds;
				if (p.x >= b.min.x && p.x <= b.max.x && p.z >= b.min.z && p.z <= b.max.z) return i;
			}
			return -1;
		}

		/// <summary>The corners through the doorways, or null where the straight line serves: the ends on one floor or
		/// off the floors, each floor the line crosses into joined to the one before by a doorway, or no way through.</summary>
		internal static Vector3[] Route(Vector3 source, Vector3 target)
		{
			int from = FloorOf(source), to = FloorOf(target);
			if (from < 0 || to < 0 || from == to) return null;
			var doorways = new List<(Vector3 a, Vector3 b, int floorA, int floorB)>();
			foreach ((Transform side, Transform otherSide) in s_Doorways)
				if (side != null && otherSide != null) doorways.Add((side.position, otherSide.position, FloorOf(side.position), FloorOf(otherSide.position)));

			bool straight = true;
			int last = from, steps = (int)(Vector3.Distance(source, target) / 0.1f) + 1;
			for (int i = 1; i <= steps && straight; i++)
			{
				int floor = FloorOf(Vector3.Lerp(source, target, (float)i / steps));
				if (floor < 0 || floor == last) continue;
				straight = doorways.Exists(d => d.floorA == last && d.floorB == floor || d.floorA == floor && d.floorB == last);
				last = floor;
			}
			if (straight) return null;

			// Breadth first from the source's floor: each floor reached keeps the floor before it and the doorway's two points.
			var via = new Dictionary<int, (int before, Vector3 near, Vector3 far)> { [from] = (-1, source, source) };
			var queue = new Queue<int>();
			queue.Enqueue(from);
			while (queue.Count > 0 && !via.ContainsKey(to))
			{
				int floor = queue.Dequeue();
				foreach (var d in doorways)
				{
					if (d.floorA == floor && d.floorB >= 0 && !via.ContainsKey(d.floorB)) { via[d.floorB] = (floor, d.a, d.b); queue.Enqueue(d.floorB); }
					else if (d.floorB == floor && d.floorA >= 0 && !via.ContainsKey(d.floorA)) { via[d.floorA] = (floor, d.b, d.a); queue.Enqueue(d.floorA); }
				}
			}
			if (!via.ContainsKey(to)) return null;
			var corners = new List<Vector3> { target };
			for (int floor = to; floor != from; floor = via[floor].before) { corners.Add(via[floor].far); corners.Add(via[floor].near); }
			corners.Add(source);
			corners.Reverse();
			// A corner where the one before it already is (the actor standing on a doorway's point) is no corner.
			for (int i = corners.Count - 1; i > 0; i--)
				if ((corners[i] - corners[i - 1]).sqrMagnitude < 1e-4f) corners.RemoveAt(i == corners.Count - 1 ? i - 1 : i);
			return corners.ToArray();
		}
	}
}
