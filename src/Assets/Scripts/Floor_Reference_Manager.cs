/*
 * Holds the apartment's floor references and chooses free ones for actors. A reference is free
 * when neither its isCurrentlyActive flag nor activeFloorReferences marks it and, where an actor
 * list is given, no other actor stands in its floor rectangle. GetClosestValidFloorReferenceByType
 * returns every free reference of one type, nearest first, while
 * GetHandcuffedFloorReferenceTrigger returns one walking reference and falls back to the nearest
 * taken one. None of these methods mark a reference as used; ResetFloorReferenceManager clears
 * those marks.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds all the floor references of the apartment (filled in the editor) and the ones that actors currently use.
/// </summary>
[System.Serializable]
public class Floor_Reference_Manager
{
	public List<Floor_Reference> allAvailableFloorReferences = new List<Floor_Reference>();
	public List<Floor_Reference> activeFloorReferences = new List<Floor_Reference>();
	public Floor_Reference electrocutedFloorReference;

	// a reference is free when it's not active and no other actor stands inside its shape
	bool IsFloorReferenceFree(Floor_Reference selectedRef, Transform selectedActor, List<Transform> allActors)
	{
		// Either mark is enough to count a reference as taken, so the flag and the list have to be
		// cleared together, as ResetFloorReferenceManager does.
		if (selectedRef == null || selectedRef.isCurrentlyActive || activeFloorReferences.Contains(selectedRef))
			return false;

		if (allActors != null)
		{
			foreach (Transform actor in allActors)
			{
				// The asking actor is skipped, so the reference it already stands on can still be
				// chosen.
				if (actor != null && actor != selectedActor && selectedRef.IsActorInsideShape(actor))
					return false;
			}
		}
		return true;
	}

	/// <summary>
	/// All the free references of the selected type, closest to the actor first
	/// </summary>
	public List<Transform> GetClosestValidFloorReferenceByType(Floor_Reference.FloorRefType selectedType, Transform selectedActor, List<Transform> allActors)
	{
		List<Floor_Reference> validReferences = new List<Floor_Reference>();
		foreach (Floor_Reference floorRef in allAvailableFloorReferences)
		{
			// Electrocution references are never offered here, whatever their type.
			if (floorRef != null && floorRef.referenceType == selectedType && !floorRef.isElectrocutionRef && IsFloorReferenceFree(floorRef, selectedActor, allActors))
				validReferences.Add(floorRef);
		}

		Vector3 actorPos = selectedActor.position;
		// Ordered by straight-line distance to each reference's own transform: with references 3 m
		// and 1 m from the actor, the 1 m one comes first, then the 3 m one.
		validReferences.Sort((a, b) => Vector3.Distance(actorPos, a.transform.position).CompareTo(Vector3.Distance(actorPos, b.transform.position)));

		List<Transform> validTransforms = new List<Transform>();
		foreach (Floor_Reference floorRef in validReferences)
			validTransforms.Add(floorRef.transform);

		// An empty list is still returned, never null.
		if (validTransforms.Count == 0)
			Debug.LogError("GetClosestValidFloorReferenceByType(" + selectedType + "): no valid floor reference for " + selectedActor.name + "!");

		return validTransforms;
	}

	/// <summary>
	/// The closest walking reference where an actor can be handcuffed (or pass out)
	/// </summary>
	public Floor_Reference GetHandcuffedFloorReferenceTrigger(Transform selectedActor, FloorRefHandcuffSelectionType selectionType)
	{
		Floor_Reference closestRef = null;
		Floor_Reference closestAnyRef = null;
		float closestDistance = float.MaxValue;
		float closestAnyDistance = float.MaxValue;

		foreach (Floor_Reference floorRef in allAvailableFloorReferences)
		{
			if (floorRef == null || floorRef.isElectrocutionRef || floorRef.referenceType != Floor_Reference.FloorRefType.Walking)
				continue;

			if (selectionType == FloorRefHandcuffSelectionType.Handcuffing_WifeInterrogation && !floorRef.isWifeInterrogatedAloneRef)
				continue;

			Transform target = floorRef.refTrigger != null ? floorRef.refTrigger : floorRef.transform;
			if (selectionType == FloorRefHandcuffSelectionType.PassOut && floorRef.refStanding != null)
				target = floorRef.refStanding;

			float distance = Vector3.Distance(selectedActor.position, target.position);
			if (distance < closestAnyDistance)
			{
				closestAnyDistance = distance;
				closestAnyRef = floorRef;
			}
			// No actor list is passed, so only the active marks count here; an actor standing in
			// the shape doesn't make it taken.
			if (distance < closestDistance && IsFloorReferenceFree(floorRef, selectedActor, null))
			{
				closestDistance = distance;
				closestRef = floorRef;
			}
		}

		// closestAnyRef stays null too when no walking reference matches, for instance when none
		// is flagged for the wife interrogation.
		if (closestRef == null)
		{
			Debug.LogError("GetHandcuffedFloorReferenceTrigger(" + selectedActor.name + ", " + selectionType + "): no free floor reference, using the closest one!");
			closestRef = closestAnyRef;
		}
		return closestRef;
	}

	public void ResetFloorReferenceManager()
	{
		activeFloorReferences.Clear();

		foreach (Floor_Reference floorRef in allAvailableFloorReferences)
		{
			if (floorRef == null)
				continue;

			floorRef.isCurrentlyActive = false;
			floorRef.drawShapeBound = false;
			floorRef.SetNavMeshCarvingState(false);
		}

		if (electrocutedFloorReference != null)
		{
			electrocutedFloorReference.isCurrentlyActive = false;
			electrocutedFloorReference.drawShapeBound = false;
		}
	}
}
