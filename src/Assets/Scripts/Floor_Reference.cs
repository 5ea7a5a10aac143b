using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

/// <summary>
/// A place on the floor where an actor lies, kneels or is made to go (handcuffed, electrocuted, knife attack, suicide...).
/// Its shape is a rectangle on the floor (x/z plane) around the reference, used to keep the other actors out of the way.
/// </summary>
public class Floor_Reference : MonoBehaviour
{
	public enum FloorRefType
	{
		Walking,
		KnifeAttack,
		StabSelf,
		Suicide
	}

	// the kind of reference (the callers also name it through ReferenceType)
	public static class ReferenceType
	{
		public const FloorRefType Walking = FloorRefType.Walking;
	}

	[Header("Type")]
	public FloorRefType referenceType = FloorRefType.Walking;
	public bool isElectrocutionRef;
	public bool isWifeInterrogatedAloneRef;

	[Header("State")]
	public bool isCurrentlyActive;
	public bool drawShapeBound;

	[Header("Shape (local x/z, meters)")]
	public Vector2 shapeSize = new Vector2(1.0f, 2.0f);
	public Vector2 shapeOffset = Vector2.zero;
	public NavMeshObstacle navMeshObstacle;

	[Header("References")]
	public Transform refPelvis;
	public Transform refLookAtPivot;
	public Transform refStanding;
	public Transform refTalkLeft;
	public Transform refTalkRight;
	public Transform refTrigger;

	void Awake()
	{
		if (navMeshObstacle == null)
			navMeshObstacle = GetComponent<NavMeshObstacle>();

		SetNavMeshCarvingState(false);
	}

	void Update()
	{
		if (drawShapeBound)
		{
			Vector2[] shape = GenerateShape();
			for (int i = 0; i < shape.Length; i++)
			{
				Vector2 a = shape[i];
				Vector2 b = shape[(i + 1) % shape.Length];
				Debug.DrawLine(new Vector3(a.x, transform.position.y, a.y), new Vector3(b.x, transform.position.y, b.y), Color.yellow);
			}
		}
	}

	/// <summary>
	/// The four corners of the reference's floor rectangle in world x/z (as Vector2 x = world x, y = world z)
	/// </summary>
	public Vector2[] GenerateShape()
	{
		Vector2 half = shapeSize * 0.5f;
		Vector2[] localCorners = new Vector2[]
		{
			new Vector2(-half.x, -half.y), new Vector2(half.x, -half.y), new Vector2(half.x, half.y), new Vector2(-half.x, half.y)
		};

		Vector2[] shape = new Vector2[4];
		for (int i = 0; i < 4; i++)
		{
			Vector2 corner = localCorners[i] + shapeOffset;
			Vector3 world = transform.position + transform.rotation * new Vector3(corner.x, 0f, corner.y);
			shape[i] = new Vector2(world.x, world.z);
		}
		return shape;
	}

	public bool IsPositionInsideShape(Vector3 selectedPos)
	{
		return Utilities.IsPointInPolygon4(GenerateShape(), new Vector2(selectedPos.x, selectedPos.z));
	}

	public bool IsActorInsideShape(Transform selectedActor)
	{
		Vector3 actorPos = selectedActor.position;
		Player_Properties actorProperties = selectedActor.GetComponent<Player_Properties>();
		if (actorProperties != null && actorProperties.actorNavMeshPivotPosRef != null)
			actorPos = actorProperties.actorNavMeshPivotPosRef.position;

		return IsPositionInsideShape(actorPos);
	}

	public List<Transform> GetActorsInsideShape(List<Transform> selectedActors)
	{
		List<Transform> actorsInside = new List<Transform>();
		foreach (Transform actor in selectedActors)
		{
			if (actor != null && IsActorInsideShape(actor))
				actorsInside.Add(actor);
		}
		return actorsInside;
	}

	public List<Vector3> GetValidPositionsOutsideShape(List<Vector3> selectedPositions)
	{
		List<Vector3> validPositions = new List<Vector3>();
		foreach (Vector3 pos in selectedPositions)
		{
			if (!IsPositionInsideShape(pos))
				validPositions.Add(pos);
		}
		return validPositions;
	}

	// the obstacle carves the reference out of the navmesh while an actor lies in it
	public void SetNavMeshCarvingState(bool state)
	{
		if (navMeshObstacle != null)
			navMeshObstacle.enabled = state;
	}
}
