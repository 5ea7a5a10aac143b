// Stands in for UnityEngine.AI's NavMesh queries and their result types. There is no baked mesh here: every point
// counts as on the mesh (SamplePosition returns the point itself), and a path is the straight line between its ends.
using System;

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
			path.m_Corners = new[] { sourcePosition, targetPosition };
			path.m_Status = NavMeshPathStatus.PathComplete;
			return true;
		}
	}
}
