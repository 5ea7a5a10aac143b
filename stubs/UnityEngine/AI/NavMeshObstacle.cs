// Stands in for UnityEngine.AI.NavMeshObstacle: its shape and carving settings are stored; agents here do not
// steer around obstacles.
namespace UnityEngine.AI
{
	public enum NavMeshObstacleShape { Capsule = 0, Box = 1 }

	public class NavMeshObstacle : Behaviour
	{
		public NavMeshObstacleShape shape = NavMeshObstacleShape.Capsule;
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;
		public float radius = 0.5f;
		public float height = 2f;
		public bool carving;
		public Vector3 velocity;
	}
}
