/*
 * Static Unity helpers for scene objects and actors: they list free slots on surfaces and
 * containers, build object names and action descriptions as text, compute facing and alignment
 * angles, pick look-at points and free go-to pivots, run fixed-length raycasts, draw debug
 * markers, and map containers to surface types. The methods share no state. They read component
 * data such as Obj_Properties_Class, Player_Properties and Player_Interactions, plus scene
 * physics. Several work as chains: GetSelectedActionDetails feeds GetActionDescription, which
 * calls FormatActionDescriptionVariable for each field. GetFlatAlignAngle leads to the
 * GetFlatFacingAngle overloads, and GetObjectSurfaceType relies on DefineContainerSurfaceType.
 * Object lookups look for Obj_Properties_Class on the transform first and fall back to the
 * parentObjectProperties of an Obj_Properties_Pointer.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;

/// <summary>
/// The class has no fields, and every public method is static, so callers use it without creating
/// an instance.
/// </summary>
public class ToolsObject
{
	/// <summary>
	/// Selects how GetObjectName decorates a name. LogLine adds context or fallback names,
	/// UIDisplay adds locked or blinds text, and Normal returns the bare localized name.
	/// </summary>
	public enum NameType { UIDisplay, LogLine, Normal };
	
    
    /// <summary>
    /// Reads Obj_Properties_Class from both transforms and passes them to the overload below. Both
    /// transforms must carry the component directly, because no pointer fallback is tried here.
    /// </summary>
    public static List<Transform> GetAvailableSlotList (Transform selectedPickUpObject, Transform selectedSlotParentObject)
	{
		Obj_Properties_Class objToParentProperties = selectedPickUpObject.GetComponent<Obj_Properties_Class> ();
		Obj_Properties_Class objToSlotProperties = selectedSlotParentObject.GetComponent<Obj_Properties_Class> ();

		return GetAvailableSlotList (objToParentProperties, objToSlotProperties);
	}
    
	/// <summary>
	/// Returns the free slots the selected object may use on the secondary object. A slot counts as
	/// taken when a current child's pickUpProperties.objParentSlot points at it. For example, on a
	/// DropSurface with custom slots A (Cup) and B (Plate), a Cup already sitting in A and a new
	/// Cup selected, Cup still matches a custom ID but A is taken, so the result is empty. There is
	/// no fallback to the general slots once an ID match exists.
	/// </summary>
	public static List<Transform> GetAvailableSlotList (Obj_Properties_Class selectedObjProperties, Obj_Properties_Class secondaryObjProperties)
	{
		List<Transform> nativeSlotsAvailable = new List<Transform> ();
		List<ObjectID> compatibleIDs = new List<ObjectID> ();
		List<Transform> currentSlotsCustomList = new List<Transform> ();
        List<Transform> currentSlotsTotalList = new List<Transform> ();
        List<Transform> currentSlotsUsed = new List<Transform> ();

        // Only DropSurface and Container targets fill the slot lists. Any other class leaves every
        // list empty, so the method returns an empty list.
        if (secondaryObjProperties.objectClass == Obj_Properties_Class.objectClassList.DropSurface)
        {
			currentSlotsCustomList = secondaryObjProperties.dropSurfaceProperties.customSlotList;
            currentSlotsTotalList = secondaryObjProperties.dropSurfaceProperties.totalSlotsList;
            foreach (Transform child in secondaryObjProperties.dropSurfaceProperties.currentChildren)
            {
                // Each child must carry Obj_Properties_Class with pickUpProperties, because its
                // recorded parent slot is what marks a slot as used.
                currentSlotsUsed.Add(child.GetComponent<Obj_Properties_Class>().pickUpProperties.objParentSlot);
            }
        } else
		if (secondaryObjProperties.objectClass == Obj_Properties_Class.objectClassList.Container)
        {
			// A one-object-only container that already holds anything gives no slots, before any
			// ID matching is done.
			if (secondaryObjProperties.containerProperties.oneObjectOnly && secondaryObjProperties.containerProperties.currentChildren.Count > 0)
			{
				return nativeSlotsAvailable;
			}
			currentSlotsCustomList = secondaryObjProperties.containerProperties.customSlotList;
            currentSlotsTotalList = secondaryObjProperties.containerProperties.totalSlotsList;
            foreach (Transform child in secondaryObjProperties.containerProperties.currentChildren)
            {
                currentSlotsUsed.Add(child.GetComponent<Obj_Properties_Class>().pickUpProperties.objParentSlot);
            }
        }
		
        // Collects the object ID that each custom slot is reserved for. Every custom slot must
        // carry a Slot_Custom component.
        foreach (Transform thisSlot in currentSlotsCustomList)
        {
            compatibleIDs.Add (thisSlot.GetComponent<Slot_Custom> ().objectIDReference);
        }

        if (secondaryObjProperties.objectClass == Obj_Properties_Class.objectClassList.DropSurface)
        {
            // On a drop surface an ID match is exclusive: only the unused custom slots for that ID
            // are offered. Otherwise every unused slot in totalSlotsList is offered.
            if (compatibleIDs.Contains (selectedObjProperties.baseDescription.objectID))
			{
				foreach (Transform thisSlot in currentSlotsCustomList)
				{
					if (thisSlot.GetComponent<Slot_Custom> ().objectIDReference == selectedObjProperties.baseDescription.objectID && !currentSlotsUsed.Contains(thisSlot))
					{
						nativeSlotsAvailable.Add (thisSlot);
					}
				}
			}
            else
            {
                foreach (Transform thisSlot in currentSlotsTotalList)
                {
                    if (!currentSlotsUsed.Contains(thisSlot))
                    {
                        nativeSlotsAvailable.Add(thisSlot);
                    }
                }
            }
        } else
		if (secondaryObjProperties.objectClass == Obj_Properties_Class.objectClassList.Container)
        {
            // On a container the result is additive: unused custom slots for the matching ID come
            // first, then every unused general slot follows.
            if (compatibleIDs.Contains(selectedObjProperties.baseDescription.objectID))
            {
                foreach (Transform thisSlot in currentSlotsCustomList)
                {
                    if (thisSlot.GetComponent<Slot_Custom>().objectIDReference == selectedObjProperties.baseDescription.objectID && !currentSlotsUsed.Contains(thisSlot))
                    {
                        nativeSlotsAvailable.Add(thisSlot);
                    }
                }
            }

            foreach (Transform thisSlot in currentSlotsTotalList)
            {
                if (!currentSlotsUsed.Contains(thisSlot))
                {
                    nativeSlotsAvailable.Add(thisSlot);
                }
            }
        }

		return nativeSlotsAvailable;
	}

    /// <summary>
    /// Casts 20 units straight down from the position and returns the Hotspot of the first collider
    /// hit. If nothing is hit, it returns a freshly constructed Hotspot.
    /// </summary>
    public static Hotspot GetSelectedPosHotspot(Vector3 selectedPos)
    {
        Vector3 thisVectorDown = Vector3.down;
        Ray thisRay = new Ray(selectedPos, thisVectorDown);
        // Bit 12 limits the cast to colliders on layer index 12. A hit collider there must carry
        // Hotspot_Properties.
        int maskHotspot = 1 << 12;
        RaycastHit hit;
        Hotspot currentHotspot = new Hotspot();
        if (Physics.Raycast(thisRay, out hit, 20f, maskHotspot))
        {
            currentHotspot = hit.transform.GetComponent<Hotspot_Properties>().hotspot;
        }

        return currentHotspot;
    }

    /// <summary>
    /// Casts 20 units down against the given mask. On a miss it logs an error, draws a red line for
    /// 5 seconds and still returns the unfilled hit, whose collider is null.
    /// </summary>
    public static RaycastHit RaycastDown (Vector3 selectedPoint, LayerMask raycastMask)
	{
		Vector3 thisVectorDown = Vector3.down;
		Ray thisRay = new Ray (selectedPoint, thisVectorDown);
		RaycastHit hit;
		if (!Physics.Raycast (thisRay, out hit, 20f, raycastMask))
		{
			Debug.LogError ("RaycastDown(" + selectedPoint + ") No valid hit!");
			Debug.DrawLine (selectedPoint, hit.point, Color.red, 5f, false);
		}

		return hit;
	}

	/// <summary>
	/// Builds a one-line action summary for logs. A non-GoTo action named X gives "-&gt; X [ /
	/// activeState / ...]". A GoToAction shows its parent action between asterisks, as in
	/// "GoToAction *Y* [...]". The bracket contents always use the Simple description format.
	/// </summary>
	public static string GetSelectedActionDetails (PlayerAction selectedAction, PlayerInteraction activeInteraction)
	{
		string actionDetails;
		if (selectedAction.actionName != ActionID.GoToAction)
		{
			actionDetails = "-> " + selectedAction.actionName;
		}
		else
		{
			actionDetails = selectedAction.actionName + " *" + selectedAction.goToParentAction.actionName + "*";
		}
		
		actionDetails += " [";

		actionDetails += GetActionDescription (selectedAction, activeInteraction, ActionDescriptionType.Simple);

		actionDetails += "]";

		return actionDetails;
	}

    [Serializable] public enum ActionDescriptionType { Simple, WithVarName, WithVarNameAndNewLine };

    /// <summary>
    /// Formats one field. With value "Cup" and name "selectedObject", Simple gives " / Cup",
    /// WithVarName gives " / selectedObject: Cup", and WithVarNameAndNewLine gives "selectedObject:
    /// Cup\n" with no leading slash.
    /// </summary>
    static string FormatActionDescriptionVariable (string actionName, string actionDetail, ActionDescriptionType extraParameter)
    {
        string actionDescription = "";
        if (extraParameter != ActionDescriptionType.WithVarNameAndNewLine)
        {
            actionDescription += " / ";
        }
        if (extraParameter == ActionDescriptionType.WithVarName || extraParameter == ActionDescriptionType.WithVarNameAndNewLine)
        {
            actionDescription += actionName + ": ";
        }
        actionDescription += actionDetail;
        if (extraParameter == ActionDescriptionType.WithVarNameAndNewLine)
        {
            actionDescription += "\n";
        }

        return actionDescription;
    }

    /// <summary>
    /// Concatenates the formatted fields in a fixed order. The interaction's activePlayerAction
    /// always comes first. Each action field follows only when it differs from its empty value:
    /// null objects, None enums, empty text or dialog names, zero time and the zero vector are all
    /// skipped.
    /// </summary>
    public static string GetActionDescription (PlayerAction selectedAction, PlayerInteraction activeInteraction, ActionDescriptionType extraParameter)
    {
        string actionDescription = "";

        actionDescription += FormatActionDescriptionVariable("activePlayerAction", activeInteraction.activePlayerAction.ToString (), extraParameter);

        if (selectedAction.selectedObject != null)
        {
            string selectedObjectString = selectedAction.selectedObject.name;

            // Only look-at actions add the target's world position, since there the point matters
            // more than the object's name.
            if (selectedAction.actionName == ActionID.LookAtTargetAction)
            {
                selectedObjectString += " at (" + selectedAction.selectedObject.position + ")";

            }

            actionDescription += FormatActionDescriptionVariable("selectedObject", selectedObjectString, extraParameter);
        }

        if (selectedAction.secondaryObject != null)
        {
            actionDescription += FormatActionDescriptionVariable("secondaryObject", selectedAction.secondaryObject.name, extraParameter);
        }

        if (selectedAction.extraParameter != PlayerActionParameter.None)
        {
            actionDescription += FormatActionDescriptionVariable("extraParameter", selectedAction.extraParameter.ToString (), extraParameter);
        }

        if (!String.IsNullOrEmpty(selectedAction.selectedText))
        {
           actionDescription += FormatActionDescriptionVariable("selectedText", selectedAction.selectedText, extraParameter);
        }

        // A selected time of exactly 0 is treated as unset and left out of the text.
        if (selectedAction.selectedTime != 0)
        {
            actionDescription += FormatActionDescriptionVariable("selectedTime", selectedAction.selectedTime.ToString(), extraParameter);
        }
        
        if (selectedAction.selectedActionAnim != PlayerActionAnims.None)
        {
           actionDescription += FormatActionDescriptionVariable("selectedActionAnim", selectedAction.selectedActionAnim.ToString (), extraParameter);
        }

        // A selected position at the world origin cannot be told apart from unset, so it is
        // omitted too.
        if (selectedAction.selectedPosition != Vector3.zero)
        {
            actionDescription += FormatActionDescriptionVariable("selectedPosition", selectedAction.selectedPosition.ToString(), extraParameter);
        }

        if (selectedAction.selectedDialog != null && !String.IsNullOrEmpty(selectedAction.selectedDialog.dialogName))
        {
            actionDescription += FormatActionDescriptionVariable("selectedDialog", selectedAction.selectedDialog.dialogName, extraParameter);
        }

        if (selectedAction.selectedAudioEvent != OneShotEvent.None)
        {
            actionDescription += FormatActionDescriptionVariable("selectedAudioEvent", selectedAction.selectedAudioEvent.ToString(), extraParameter);
        }

        

        // The running animation goes last. While GoingTo, it is prefixed with the current go-to
        // step, as in "2/WalkAnim".
        if (activeInteraction.activeActionAnim != PlayerActionAnims.None)
        {
            string activeActionDetail = activeInteraction.activeActionAnim.ToString();
            if (activeInteraction.activePlayerAction == PlayerActions.GoingTo)
            {
                activeActionDetail = activeInteraction.activeGoToActionStep + "/" + activeInteraction.activeActionAnim.ToString();
            }
            actionDescription += FormatActionDescriptionVariable("activeActionAnim", activeActionDetail, extraParameter);
        }

        return actionDescription;
    }

	/// <summary>
	/// Returns the transform of the first entry whose objectID matches, in list order. If none
	/// matches, it logs an error and returns null.
	/// </summary>
	public static Transform GetInventoryItemByID (ObjectID selectedID, List<Obj_Properties_Class> selectedList)
	{
		foreach (Obj_Properties_Class thisObjectProperties in selectedList)
		{
			if (thisObjectProperties.baseDescription.objectID == selectedID)
			{
				return thisObjectProperties.transform;
			}
		}
		Debug.LogError ("GetInventoryItemByID(" + selectedID.ToString() + "): ERROR Item not found!");
		return null;
	}

	/// <summary>
	/// Returns a display or log name for any clicked transform, chosen by its tag. The result is an
	/// empty string whenever a branch has nothing to show for the requested NameType.
	/// </summary>
	public static string GetObjectName (Transform selectedObject, NameType selectedRequestType)
	{
		string objectName = "";
		// A null transform or the floor gets the name "Floor" only in log lines. UI and Normal
		// requests get an empty string.
		if (selectedObject == null || selectedObject.tag == "Floor")
		{
			if (selectedRequestType == NameType.LogLine)
			{
				objectName = "Floor";
			}
		}
		else if (selectedObject.tag == "Object")
		{
			// Colliders on child parts may carry only a pointer, so the properties are resolved
			// through it.
			Obj_Properties_Class objProperties = selectedObject.GetComponent<Obj_Properties_Class> ();
			if (objProperties == null)
			{
				objProperties = selectedObject.GetComponent<Obj_Properties_Pointer> ().parentObjectProperties;
			}
			if (objProperties == null)
			{
				Debug.LogError ("GetObjectName(" + selectedObject.name + "): Obj_Properties_Class was not found!");
			}
			// The base name is the localized objName, a space and the localized objNameDetail. A
			// missing detail therefore still leaves a trailing space.
			objectName = objProperties.baseDescription.objName.GetActiveLanguageLineFromGamePrefs() + " " + objProperties.baseDescription.objNameDetail.GetActiveLanguageLineFromGamePrefs();

			// Log lines append at most one context tag, checked in order: the owning actor for
			// items in an actor's UI inventory, the root actor for items held in hand or on the
			// body, and otherwise the current hotspot location if one is set.
			if (selectedRequestType == NameType.LogLine)
			{
				if (objProperties.objectClass == Obj_Properties_Class.objectClassList.PickUp && objProperties.pickUpProperties.currentParentType == Obj_Properties_Class.PickUpParent.ActorUI)
				{
					objectName += "[Inventory:" + ToolsActors.GetActorName (objProperties.pickUpProperties.objParentContainer, selectedRequestType) + "]";
				}
				else if (objProperties.objectClass == Obj_Properties_Class.objectClassList.PickUp && 
				(objProperties.pickUpProperties.currentParentType == Obj_Properties_Class.PickUpParent.ActorHand || objProperties.pickUpProperties.currentParentType == Obj_Properties_Class.PickUpParent.ActorBody))
				{
					objectName += "[Parent: " + ToolsActors.GetActorName (selectedObject.root, selectedRequestType) + "]";
				}
				else if (objProperties.basicProperties.currentHotspot != null)
				{
					objectName += "[" + objProperties.basicProperties.currentHotspot.location + "]";
				}
			} else
			if (selectedRequestType == NameType.UIDisplay)
			{
				Manager thisManager = objProperties.manager;

				// A locked door, or a bolt lock whose parent door is locked, gets the localized
				// locked text appended in parentheses. Because of the else, this case wins over
				// the closet case below.
				if ((objProperties.objectClass == Obj_Properties_Class.objectClassList.Door && objProperties.doorProperties.isLocked) ||
					(objProperties.objectClass == Obj_Properties_Class.objectClassList.BoltLock && objProperties.boltLockProperties.parentDoorProperties.doorProperties.isLocked))
				{
					objectName += "(" + ToolsDialog.GetTextLineFromID (TextLineID.ObjDoorLocked, true).GetActiveLanguageLineFromGamePrefs() + ")";
				} else
				if (ToolsScenes.activeSceneType == SceneType.Apartment && 
					objProperties.objectClass == Obj_Properties_Class.objectClassList.Door &&
					objProperties.doorProperties.location == Manager.currentLocation.Closet && 
					objProperties.doorProperties.doorState == Obj_Properties_Class.DoorState.Closed && 
					objProperties.manager.actorPlayerProperties.currentActorContent.currentTask == thisManager.actorPlayerProperties.currentActorContent.IdleTask && 
					objProperties.manager.storyPlayer.hiddenInCloset.state && objProperties == thisManager.apartmentManager.doorCloset && 
					((thisManager.cameraController.currentActiveCam == thisManager.cameraController.secondaryCam && 
					  (thisManager.actorPlayerInteractions.currentPlayerIdle == PlayerActionIdles.UsingContainer || 
					   thisManager.actorPlayerInteractions.currentPlayerIdle == PlayerActionIdles.ObservePickUpObject)) ||
					 thisManager.cameraController.currentActiveCam == thisManager.cameraController.mainCam)) 
				{
					// In the apartment scene, the closed closet door is renamed entirely to the
					// localized blinds text. This happens only while the player hides in the
					// closet on the idle task, and either the main camera is active or the
					// secondary camera is active with the player using a container or observing a
					// pick-up.
					objectName = ToolsDialog.GetTextLineFromID (TextLineID.ObjBlinds, true).GetActiveLanguageLineFromGamePrefs ();
				}
			}
		}
		else if (selectedObject.tag == "Character")
		{
			// Characters are named by ToolsActors with the same request type.
			objectName = ToolsActors.GetActorName (selectedObject, selectedRequestType);
		}
		else
		{
			// Any other tag falls back to the GameObject name, and only for log lines.
			if (selectedRequestType == NameType.LogLine)
			{
				objectName = selectedObject.name;
			}
		}
		return objectName;
	}

	/// <summary>
	/// Aims at a point one unit along the align transform's forward and returns the actor's flat
	/// signed angle toward that point. The result is a direction from the actor to the point, not a
	/// comparison of the two forwards.
	/// </summary>
	public static float GetFlatAlignAngle (Transform selectedActor, Transform selectedAlignTransform)
	{
		Vector3 lookAtPos = selectedAlignTransform.position + selectedAlignTransform.forward;

		return GetFlatFacingAngle (selectedActor, lookAtPos);
	}
		
	/// <summary>
	/// Signed angle, in degrees, from the object's forward to the 3D direction of the target,
	/// height included. Targets to the right are positive and targets to the left are negative. For
	/// example, with forward (0,0,1) and the target at relative (-1,0,0), Cross.y is -1, so the
	/// result is -90.
	/// </summary>
	public static float GetRealFacingAngle (Transform selectedObject, Vector3 targetPos)
	{
		Vector3 targetDir = targetPos - selectedObject.position;

		float angle = Vector3.Angle (targetDir, selectedObject.forward);
		
		if (Vector3.Cross (selectedObject.forward, targetDir).y < 0)
		{
			angle = -angle;
		}
		
		return angle;
	}

	/// <summary>
	/// Drops both positions to y = 0 before measuring, so height differences do not change the
	/// angle.
	/// </summary>
	public static float GetFlatFacingAngle (Transform selectedObject, Vector3 targetPos)
	{
		Vector3 origin = new Vector3 (selectedObject.position.x, 0, selectedObject.position.z);
		Vector3 target = new Vector3 (targetPos.x, 0, targetPos.z);
		Vector3 targetDir = target - origin; 
		
		return GetFlatFacingAngle (selectedObject.forward, targetDir);
	}

	/// <summary>
	/// Vector3.Angle gives 0 to 180, and the sign of Cross(dirA, dirB).y marks turns to the left as
	/// negative. Reading only y treats the turn as happening about the world up axis.
	/// </summary>
	public static float GetFlatFacingAngle (Vector3 dirA, Vector3 dirB)
	{
		float angle = Vector3.Angle (dirB, dirA);
		if (Vector3.Cross (dirA, dirB).y < 0)
		{
			angle = -angle;
		}
		// Folds -180 into 180, so the result lies in the range (-180, 180].
		if (angle == -180)
		{
			angle = 180;
		}
		return angle;
	}
	
	/// <summary>
	/// Gives the signed angle from v1 to v2 about the axis n, in the range (-180, 180]. For
	/// example, v1 = forward, v2 = right and n = up gives atan2(1, 0), which is 90.
	/// </summary>
	public static float AngleSigned (Vector3 v1, Vector3 v2, Vector3 n) 
	{ 
		return Mathf.Atan2 (Vector3.Dot (n, Vector3.Cross (v1, v2)), Vector3.Dot (v1, v2)) * Mathf.Rad2Deg; 
	} 

	/// <summary>
	/// Unsigned angle at the middle vertex, from 0 to 180. Start (1,0,0), middle at the origin and
	/// end (0,0,1) give 90.
	/// </summary>
	public static float GetAngleBetween3Points (Vector3 startPos, Vector3 middlePos, Vector3 endPos)
	{
		Vector3 startDir = startPos - middlePos;
		Vector3 endDir = endPos - middlePos;
		return Vector3.Angle(startDir, endDir);
	}

	/// <summary>
	/// Same as the three-argument overload, with logging enabled.
	/// </summary>
	public static Vector3 GetLookAtTargetStaticPos (Transform selectedActor, Transform selectedTarget)
	{
		return GetLookAtTargetStaticPos (selectedActor, selectedTarget, true);
	}

	/// <summary>
	/// Picks a fixed point for an actor to turn toward, chosen by the target's tag. A record of the
	/// branch taken is written to the actor's log when writeLog is set.
	/// </summary>
	public static Vector3 GetLookAtTargetStaticPos (Transform selectedActor, Transform selectedTarget, bool writeLog)
	{
		Vector3 staticLookAtPos;

		string debugLine = "GetLookAtTargetStaticPos(" + selectedActor.name + ") Target:" + selectedTarget.name + "[" + selectedTarget.tag + "]: ";

		// Objects resolve their properties like GetObjectName does. Doors use rootPivot and other
		// objects use objSnapCenter, with the height kept.
		if (selectedTarget.tag == "Object")
		{
			Obj_Properties_Class objProperties = selectedTarget.GetComponent <Obj_Properties_Class> ();
			if (objProperties == null)
			{
				objProperties = selectedTarget.GetComponent<Obj_Properties_Pointer> ().parentObjectProperties;
			}
			if (objProperties.objectClass == Obj_Properties_Class.objectClassList.Door)
			{
				staticLookAtPos = objProperties.doorProperties.rootPivot.position;
				debugLine += " is a DOOR, selecting  rootPivot.";
			} else
			{
				staticLookAtPos = objProperties.basicProperties.objSnapCenter.position;
				debugLine += " is an OBJECT, selecting objSnapCenter.";
			}
		}
		else if (selectedTarget.tag == "Character")
		{
			Player_Properties targetProperties = selectedTarget.GetComponent <Player_Properties> ();
			Player_Interactions targetInteractions = selectedTarget.GetComponent<Player_Interactions> ();

			if (targetInteractions.currentSitObject != null)
			{
				// A seated actor who is lying down and unconscious is looked at three units ahead
				// of their sit pivot. Any other seated actor uses the nav mesh pivot.
				if (targetProperties.currentPlayerState == Player_Properties.PlayerStates.LayingDown &&
					targetProperties.isUnconscious.state)
				{
					Transform pivotTransform = targetInteractions.currentSitObject.GetComponent<Obj_Properties_Class> ().GetActorCurrentSitPivotProperties (selectedTarget).objPivot;
					staticLookAtPos = pivotTransform.position + pivotTransform.forward * 3;
					debugLine += " is an ACTOR laying down AND unsconscious, selecting actorNavMeshPivot. (" + targetProperties.actorNavMeshPivotPosRef.name + ")";
				} else
				{
					staticLookAtPos = targetProperties.actorNavMeshPivotPosRef.position;
					debugLine += " is an ACTOR sitting, selecting actorNavMeshPivot. (" + targetProperties.actorNavMeshPivotPosRef.name + ")";
				}
			} else
			if (targetProperties.activeActorFloorRef != null && targetInteractions.activeActionInteraction.activeActionAnim != PlayerActionAnims.GetUpFast_Player && 
				(targetProperties.activeActorFloorRef.refPelvis != null ||
				(targetProperties.activeActorFloorRef != null &&  targetInteractions.activeActionInteraction.activePlayerAction == PlayerActions.StandingUp)))
			{
				// This branch needs a floor reference and no GetUpFast animation, plus either a
				// pelvis reference or an active StandingUp action. The floor reference's look-at
				// pivot is then used.
				staticLookAtPos = targetProperties.activeActorFloorRef.refLookAtPivot.position;
				debugLine += " is an ACTOR on the floor OR standing up, selecting floorRef refLookAtPivot.";
			} else
			if (targetProperties.isDead.state)
			{
				// For a dead actor, the head bone is projected onto y = 0.
				staticLookAtPos = new Vector3 (targetProperties.boneHead.position.x, 0, targetProperties.boneHead.position.z);
				debugLine += " is an ACTOR with ragdoll active, selecting flat boneHead position.";
			}
			else
			{
				staticLookAtPos = targetProperties.actorNavMeshPivotPosRef.position;
				debugLine += " is an ACTOR standing/moving, selecting actorNavMeshPivot. (" + targetProperties.actorNavMeshPivotPosRef.name + ")";
			}

			// Every character branch ends flattened to y = 0. Object and generic targets keep
			// their height.
			staticLookAtPos = new Vector3 (staticLookAtPos.x, 0, staticLookAtPos.z);
		}
		else
		{
			// An untagged or other target uses its own transform position, unflattened.
			staticLookAtPos = selectedTarget.position;
			debugLine += " is GENERIC, so selecting the object itself.";
		}

		if (writeLog)
		{
			ToolsLogs.WriteActorLog (selectedActor.GetComponent<Player_Properties> ().currentActorContent, LogLineType.Detail, debugLine);
		}

		return staticLookAtPos;
	}

    /// <summary>
    /// Holds the scoring record for one candidate in GetClosestAlignedTransform: the raw distance
    /// and forward-angle, their normalized values and the summed score.
    /// </summary>
    private class WaypointToActor
    {
        public Transform targetWaypoint;
        public float distanceToActor;
        public float normalizedDistance;
        public float angleToActor;
        public float normalizedAngle;
        public float totalScore;
    }

    /// <summary>
    /// Scores each candidate as distance divided by the largest distance, plus 0.3 times
    /// forward-angle divided by the largest angle, and returns the lowest score. For example, A at
    /// distance 2 and angle 90 against B at distance 4 and angle 0 gives A 0.5 + 0.3 = 0.8 and B
    /// 1.0, so A wins. An empty list logs an error and returns null.
    /// </summary>
    public static Transform GetClosestAlignedTransform(Transform selectedTransform, List<Transform> selectedList)
    {
        if (selectedList.Count == 0)
        {
            Utilities.LogError("GetClosestTransform() from " + selectedTransform.position + " to " + selectedList + ": List is EMPTY!");
            return null;
        }

        List<WaypointToActor> scoredTargets = new List<WaypointToActor>();
        foreach (Transform thisTransform in selectedList)
        {
            WaypointToActor newTarget = new WaypointToActor();
            newTarget.targetWaypoint = thisTransform;
            newTarget.distanceToActor = Vector3.Distance(selectedTransform.position, thisTransform.position);
            // The angle compares the two forward vectors, so the score rewards facing the same
            // way, not pointing toward the candidate.
            newTarget.angleToActor = Vector3.Angle(selectedTransform.forward, thisTransform.forward);
            scoredTargets.Add(newTarget);
        }

        // The sorted copies only supply the largest distance and the largest angle used for
        // normalization.
        List<WaypointToActor> distanceList = scoredTargets.OrderBy(o => o.distanceToActor).ToList();
        float distanceListMax = distanceList[distanceList.Count - 1].distanceToActor;
        List<WaypointToActor> angleList = scoredTargets.OrderBy(o => o.angleToActor).ToList();
        float angleListMax = angleList[angleList.Count - 1].angleToActor;

        foreach (WaypointToActor thisTarget in scoredTargets)
        {
            // The zero guards keep a single candidate, or candidates that all coincide, from
            // dividing by zero.
            thisTarget.normalizedDistance = distanceListMax > 0 ? thisTarget.distanceToActor / distanceListMax : 0f;

            thisTarget.normalizedAngle = angleListMax > 0 ? thisTarget.angleToActor / angleListMax : 0f;
            // Weighting the angle by 0.3 lets distance dominate: a full angle difference counts
            // like 30 percent of the largest distance.
            thisTarget.normalizedAngle *= 0.3f;

            thisTarget.totalScore = thisTarget.normalizedDistance + thisTarget.normalizedAngle;
        }

        // OrderBy is stable, so on equal scores the candidate that appears earlier in the list
        // wins. Everything after this point only writes debug output.
        List<WaypointToActor> scoreList = scoredTargets.OrderBy(o => o.totalScore).ToList();
        WaypointToActor selectedTarget = scoreList[0];

        string debugSortedList = "";
        foreach (WaypointToActor thisTarget in scoreList)
        {
            debugSortedList += "Waypoint " + thisTarget.targetWaypoint.name + " SCORE: " + thisTarget.totalScore.ToString("F2") + " / ANGLE: " + thisTarget.angleToActor.ToString ("F2") + " (" + thisTarget.normalizedAngle.ToString ("F2") + ") / DIST:" + thisTarget.distanceToActor.ToString ("F2") + " (" + thisTarget.normalizedDistance.ToString("F2") + ")\n";
        }
        Debug.Log(debugSortedList);
        Debug.Log("SELECTED:" + selectedTarget.targetWaypoint.name + " Score: " + selectedTarget.totalScore + " / Dist: " + selectedTarget.distanceToActor + " / angle: " + selectedTarget.angleToActor);

        return selectedTarget.targetWaypoint;
    }

    /// <summary>
    /// Returns the nearest transform, or null after logging when the list is empty.
    /// </summary>
    public static Transform GetClosestTransform(Vector3 selectedPos, List<Transform> selectedList)
    {
        Transform closestTransform = null;
        if (selectedList.Count == 0)
        {
            Utilities.LogError("GetClosestTransform() from " + selectedPos + " to " + selectedList + ": List is EMPTY!");
        }
        else
        {
            // Comparing squared distances avoids square roots and gives the same order. Ties go to
            // the earlier item.
            closestTransform = selectedList.OrderBy (t => (selectedPos - t.position).sqrMagnitude).First ();
        }

        return closestTransform;
    }

    /// <summary>
    /// Draws a NavMeshPath for the given duration, coloured by its status: green when complete, red
    /// when invalid, yellow when partial. A lighter tint is used for the connecting segments.
    /// </summary>
    public static void DebugDrawSelectedPath(NavMeshPath selectedPath, float duration)
    {
        Color pathColor = Color.black;
        Color offsetPathColor = Color.black;
        switch (selectedPath.status)
        {
            case NavMeshPathStatus.PathComplete:
                {
                    pathColor = Color.green;
                    offsetPathColor = pathColor + new Color(0.8f, 0f, 0.8f);
                    break;
                }
            case NavMeshPathStatus.PathInvalid:
                {
                    pathColor = Color.red;
                    offsetPathColor = pathColor + new Color(1f, 0.8f, 0.8f);
                    break;
                }
            case NavMeshPathStatus.PathPartial:
                {
                    pathColor = new Color(1f, 1f, 0f);
                    offsetPathColor = new Color(1f, 1f, 0.8f);
                    break;
                }
        }

        // Each corner gets a 1-unit vertical tick. Consecutive corners are joined 0.3 units up, so
        // the segments meet partway up the ticks.
        for (int i = 0; i < selectedPath.corners.Length; i++)
        {
            Vector3 selectedCorner = selectedPath.corners[i];
            Debug.DrawLine(selectedCorner, selectedCorner + new Vector3(0, 1f, 0), pathColor, duration);
            if (i < (selectedPath.corners.Length - 1))
            {
                Vector3 nextCorner = selectedPath.corners[i + 1];
                Debug.DrawLine(selectedCorner + new Vector3(0, 0.3f, 0), nextCorner + new Vector3(0, 0.3f, 0), offsetPathColor, duration);
            }
        }
    }

    /// <summary>
    /// Returns the angle of the vector from vec1 to vec2, measured from +x. The sign comes only
    /// from whether vec2 lies below vec1, so (0,0) to (0,-1) gives -90, while (0,0) to (-1,0) gives
    /// 180.
    /// </summary>
    private float AngleBetweenVector2(Vector2 vec1, Vector2 vec2)
    {
        Vector2 diference = vec2 - vec1;
        float sign = (vec2.y < vec1.y) ? -1.0f : 1.0f;
        return Vector2.Angle(Vector2.right, diference) * sign;
    }
		
	/// <summary>
	/// Returns the unoccupied go-to pivot closest to the actor's nav mesh pivot, or null when none
	/// is free. Sit objects are checked through their sit pivots and all other objects through
	/// their static pivots.
	/// </summary>
	public static Transform GetObjectClosestAvailableStaticGoToPivot (Transform selectedActor, Obj_Properties_Class selectedObjProperties)
	{
		Transform closestAvailableStaticPivot = null;
		Transform actorNavMeshPivot = selectedActor.GetComponent<Player_Properties> ().actorNavMeshPivotPosRef;

        // Only staticPivotList is checked for emptiness, and it gates both branches, including the
        // Sit branch, which reads sitPivotList instead.
        if (selectedObjProperties.basicProperties.staticPivotList.Count == 0)
        {
            Utilities.LogError("GetObjectClosestAvailableGoToPivot() from " + selectedActor + " to " + (selectedObjProperties).name + ": List is EMPTY!");
        }
        else
        {
            List<Transform> availableStaticList = new List<Transform> ();
			
			if (selectedObjProperties.objectClass == Obj_Properties_Class.objectClassList.Sit)
			{
				foreach (Obj_Properties_Class.sitPivotProperties thisSitPivot in selectedObjProperties.sitProperties.sitPivotList)
				{
					Manager thisManager = selectedActor.GetComponent<Player_Interactions> ().manager;
					Transform actorInSpot = ToolsActors.FindActorsAtSelectedPos (selectedActor, thisManager.allActiveSceneActors, thisSitPivot.objPivot.position);
					
					// A pivot counts as free when no scene actor is found at its position, or when
					// the only one found is the asking actor.
					if (actorInSpot == null || actorInSpot == selectedActor)
					{
						availableStaticList.Add (thisSitPivot.objPivot);
					}
				}
			} else
			{
				foreach (Transform thisPivot in selectedObjProperties.basicProperties.staticPivotList)
				{
					Manager thisManager = selectedActor.GetComponent<Player_Interactions> ().manager;
					Transform actorInSpot = ToolsActors.FindActorsAtSelectedPos (selectedActor, thisManager.allActiveSceneActors, thisPivot.position);

					if (actorInSpot == null || actorInSpot == selectedActor)
					{
						availableStaticList.Add (thisPivot);
					}
					
				}
			}

            if (availableStaticList.Count != 0)
            {
                // Squared distance to the actor's nav mesh pivot decides, and ties go to the
                // earlier pivot.
                closestAvailableStaticPivot = availableStaticList.OrderBy(t => (actorNavMeshPivot.position - t.transform.position).sqrMagnitude).First ();
            }
        }

		return closestAvailableStaticPivot;
	}

	/// <summary>
	/// If desiredPos is closer than minDistance to the avoided point, it is pushed out along the
	/// same line to exactly minDistance and then snapped to the nav mesh. For example, avoiding
	/// (0,0,0) with desired (1,0,0) and a minimum of 3 gives (3,0,0) before snapping. Far enough
	/// positions are returned unchanged and unsnapped.
	/// </summary>
	public static Vector3 GetPosAtMinimumDistanceFromSelectedPos (Vector3 desiredPos, Vector3 targetToAvoidPos, float minDistance)
	{
		if (Vector3.Distance (desiredPos, targetToAvoidPos) < minDistance)
		{
			// When desiredPos equals targetToAvoidPos, Unity's Normalize returns the zero vector,
			// so the pushed point starts at targetToAvoidPos itself.
			desiredPos = minDistance * Vector3.Normalize (desiredPos - targetToAvoidPos) + targetToAvoidPos;
			Debug.DrawLine (targetToAvoidPos, desiredPos, Color.magenta, 3);
			desiredPos = ToolsActors.GetClosestValidNavMeshPos (desiredPos);
		}
		return desiredPos;
	}
	
	/// <summary>
	/// Returns true only when the first masked hit within 10 units, along the line from origin
	/// toward target, is tagged Object and belongs to selectedObject. Targets farther than 10 units
	/// always give false.
	/// </summary>
	public static bool RaycastToObject (Transform selectedObject, Vector3 origin, Vector3 target, int maskLineOfSight)
	{
		bool isLineOfSight = false;

		float lineSightDistMax = 10f;
		RaycastHit losHit;
		
		if (Physics.Raycast (origin, target - origin, out losHit, lineSightDistMax, maskLineOfSight)
		    && losHit.collider != null && losHit.collider.tag == "Object")
		{
			Obj_Properties_Class hitObjProperties = losHit.collider.GetComponent<Obj_Properties_Class> ();
			if (hitObjProperties == null)
			{
				hitObjProperties = losHit.collider.GetComponent<Obj_Properties_Pointer> ().parentObjectProperties;
			}

			// Hits on child parts are resolved through their pointer, so any part of the object
			// counts. selectedObject must carry Obj_Properties_Class directly for the comparison
			// to match.
			if (hitObjProperties == selectedObject.GetComponent<Obj_Properties_Class> ())
			{
				isLineOfSight = true;
			}
		}
		
		return isLineOfSight;
	}

	/// <summary>
	/// Marks the outcome of testing one candidate position, which DebugRadiusPos draws as a colour.
	/// </summary>
	public enum RadiusDebugCodes { SamplePos, ErrorNavMeshPositionInvalid, ErrorNavMeshPathInvalid, ErrorCollision, ErrorCustomValidation, Valid, Assigned };
    
	/// <summary>
	/// Draws a short vertical tick for 5 seconds. Samples run 0 to 0.05 in black, tested results
	/// 0.05 to 0.15 in their status colour, and assigned points 0.1 to 0.3 in blue, so stacked
	/// marks stay readable.
	/// </summary>
	public static void DebugRadiusPos (Vector3 selectedPos, RadiusDebugCodes selectedCode)
	{
		float posY;
		float lengthY;
		Color debugColor = Color.white;
		if (selectedCode == RadiusDebugCodes.SamplePos)
		{
			posY = 0;
			lengthY = 0.05f;
			debugColor = Color.black;
		} else
		if (selectedCode == RadiusDebugCodes.Assigned)
		{
			posY = 0.1f;
			lengthY = 0.2f;
			debugColor = Color.blue;
		}	else 
		{
			posY = 0.05f;
			lengthY = 0.1f;
			if (selectedCode == RadiusDebugCodes.ErrorNavMeshPositionInvalid)
			{
				debugColor = Color.red;
			} else
			if (selectedCode == RadiusDebugCodes.ErrorNavMeshPathInvalid)
			{
				debugColor = Color.white;
			} else
			if (selectedCode == RadiusDebugCodes.ErrorCustomValidation)
			{
				debugColor = Color.magenta;
			} else
			if (selectedCode == RadiusDebugCodes.ErrorCollision)
			{
				debugColor = Color.yellow;
			} else
			if (selectedCode == RadiusDebugCodes.Valid)
			{
				debugColor = Color.green;
			}
		}

		Vector3 debugStartPos = selectedPos + new Vector3 (0, posY, 0);
		Vector3 debugEndPos = debugStartPos + new Vector3 (0, lengthY, 0);

		Debug.DrawLine (debugStartPos, debugEndPos, debugColor, 5);
	}

	/// <summary>
	/// Moves the object into the loaded PersistentData scene. If that scene is not loaded, it only
	/// logs an error and the object stays where it is.
	/// </summary>
	public static void MoveToPersistentDataScene (GameObject selectedObject)
	{
		Scene persistentDataScene = SceneManager.GetSceneByName ("PersistentData");
		if (persistentDataScene.IsValid ())
		{
			SceneManager.MoveGameObjectToScene (selectedObject, persistentDataScene);
		} else
		{
			Debug.LogError ("MakeObjectPersistent(" + selectedObject.name + ")ERROR: You haven't loaded the PersistentData SCENE!");
		}
	}

    /// <summary>
    /// Draws the rect's outline for 5 seconds on the y = 0 plane, using rect x as world x and rect
    /// y as world z.
    /// </summary>
    public static void DebugDrawRect(Rect rect, Color selectedColor)
    {
        Vector3 v1 = new Vector3(rect.xMin, 0, rect.yMin);
        Vector3 v2 = new Vector3(rect.xMax, 0, rect.yMin);
        Vector3 v3 = new Vector3(rect.xMin, 0, rect.yMax);
        Vector3 v4 = new Vector3(rect.xMax, 0, rect.yMax);

        Debug.DrawLine(v1, v2, selectedColor, 5);
        Debug.DrawLine(v2, v4, selectedColor, 5);
        Debug.DrawLine(v4, v3, selectedColor, 5);
        Debug.DrawLine(v3, v1, selectedColor, 5);
    }

    /// <summary>
    /// Returns the surface type for a pick-up changing parents, decided first by where it came from
    /// and then by where it lands. Coming from an actor's UI, or landing on an actor slot, gives
    /// Body. A hand drop onto the floor or a bone gives None.
    /// </summary>
    public static ObjectType GetObjectSurfaceType (Transform previousParentContainer, Obj_Properties_Class.PickUpParent previousParentType, Transform newParentDropSlot)
	{
		ObjectType objectSurfaceType = ObjectType.None;

		if (previousParentType == Obj_Properties_Class.PickUpParent.ActorUI ||
		(newParentDropSlot.tag == "Slot_Actor"))
		{
			objectSurfaceType = ObjectType.Body;
		}
		else if (previousParentType == Obj_Properties_Class.PickUpParent.ActorHand)
		{
			if (newParentDropSlot.tag == "Floor")
			{
				Debug.LogError ("GetObjectSurfaceType() Floor is NOT a valid surface type!");
			}
			else if (newParentDropSlot.tag == "Slot_Object")
			{
				// An object slot's parent transform is the owning object, and its properties
				// decide the type.
				objectSurfaceType = DefineContainerSurfaceType (newParentDropSlot.parent.GetComponent<Obj_Properties_Class> ());
			}
			else if (newParentDropSlot.tag == "Bone")
			{
			}
		}
		else if (previousParentType == Obj_Properties_Class.PickUpParent.Container || previousParentType == Obj_Properties_Class.PickUpParent.DropSurface)
		{
			// Taking an item from a container or drop surface uses that previous parent's type,
			// whatever the destination is.
			objectSurfaceType = DefineContainerSurfaceType (previousParentContainer.GetComponent<Obj_Properties_Class> ());
		}
		else
		{
			Utilities.LogError ("GetObjectSurfaceType() ERROR: WORLD to HAND drop and parent is not a CONTAINER or DROP SURFACE!");
		}
		
		return objectSurfaceType;
	}
	
	/// <summary>
	/// Drop surfaces give Wood_Cloth for a Drawer and Wood for anything else. Other objects use the
	/// ID table below, and any unlisted ID gives None with an error logged.
	/// </summary>
	static ObjectType DefineContainerSurfaceType (Obj_Properties_Class selectedObjectProperties)
	{
		ObjectID selectedObjecID = selectedObjectProperties.baseDescription.objectID;
		ObjectType objectSurfaceType = ObjectType.None;
		
		if (selectedObjectProperties.objectClass == Obj_Properties_Class.objectClassList.DropSurface)
		{
			if (selectedObjecID == ObjectID.Drawer)
			{
				objectSurfaceType = ObjectType.Wood_Cloth;
			}
			else
			{
				objectSurfaceType = ObjectType.Wood;
			}
		}
		else
		{
			switch (selectedObjecID)
			{
				case ObjectID.Plant:
					objectSurfaceType = ObjectType.Plant;
					break;
				case ObjectID.Fridge:
					objectSurfaceType = ObjectType.Fridge;
					break;
				case ObjectID.Drawer:
					objectSurfaceType = ObjectType.Drawer;
					break;
				case ObjectID.MedicineCabinet:
					objectSurfaceType = ObjectType.MedicineCabinet;
					break;
				case ObjectID.ToiletSeat:
					objectSurfaceType = ObjectType.Toilet;
					break;
				case ObjectID.Clothes:
					objectSurfaceType = ObjectType.Clothes;
					break;
				case ObjectID.VentilationGrid:
					objectSurfaceType = ObjectType.Ventilation;
					break;
			}

		}

		
		if (objectSurfaceType == ObjectType.None)
		{
			Utilities.LogError ("DefineContainerSurfaceType(" + selectedObjecID.ToString () + " )ERROR: Could not find a valid objectSurfaceType!");
		}
		
		return objectSurfaceType;
	}
}
