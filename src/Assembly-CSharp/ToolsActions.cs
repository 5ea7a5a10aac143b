/*
 * Builds PlayerAction entries for an actor and places them in that actor's globalActions list,
 * also checking whether an action is still worth running and picking random animation variants.
 * Every public AddAction overload fills the slots it has, puts null, zero or None in the rest, and
 * calls AddActionResult, the single place where actions are built and routed. AddActionResult
 * reads and changes state on the actor's playerInteractions: globalActions, queuedActionsList and
 * the addToUseObjectActionsList flag. GroupSelectedActions Start and End calls bracket a run of
 * AddAction calls so that the bracketed actions land together at the front of globalActions in
 * call order. GoToAction and FaceEachOtherAction take globalActions[0] as their parent, so that
 * parent must be added first.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class ToolsActions {
	
	#region ADD ACTION METHODS
	
	/// <summary>
	/// Creates the action, runs the TalkToAction checks, then routes it: group markers change
	/// grouping state, actions inside a group go to queuedActionsList, and all others go into
	/// globalActions at a place chosen by addType.
	/// </summary>
	private static void AddActionResult (ActorContent selectedActorContent, ActionID selectedActionName, Transform selectedObject, Transform secondaryObject, Vector3 selectedPosition,
							DialogLine selectedDialogLine, string selectedText, float selectedTime, actorDialog selectedDialog,	OneShotEvent selectedAudioEvent, PlayerActionAnims selectedActionAnim, PlayerActionParameter extraParameter, ActionAddType addType)
	{
        PlayerAction newAction = new PlayerAction(selectedActionName, selectedObject, secondaryObject, selectedPosition,
                                        selectedDialogLine, selectedText, selectedTime, selectedDialog, selectedAudioEvent, selectedActionAnim, extraParameter);

        // These checks only log; an invalid TalkToAction is still built and stored by the code
        // below.
        if (selectedActionName == ActionID.TalkToAction)
        {
            if (selectedObject == null)
            {
                Debug.LogError("INVALID ACTION (" + selectedActionName + "): No Target actor was defined! If you want to make Aaron talk to self, then use actorCopWife, but don't keep it null!");
            }
            // If the selectedObject is an actor/player then check to see if they are the same actor
            else if (selectedObject.GetComponent(typeof(Player_Properties)) != null && selectedObject.GetComponent<Player_Properties>().actor == selectedActorContent.actor)
            {
                Debug.LogError("INVALID ACTION (" + selectedActionName + "): Target actor (" + selectedObject.GetComponent<Player_Properties>().actor +
                               ") is the same actor as the dialog starting actor (" + selectedActorContent.actor + ")!");
            }

            if (selectedDialog == null)
            {
                Debug.LogError("INVALID ACTION (" + selectedActionName + "): ERROR: No dialog (selectedDialog) was assigned!");
            }
        }
		
		// While a sequence is generating actions, each new action is flagged to be stored if
		// interrupted, whatever addType it has.
		if (selectedActorContent.playerInteractions.generatingActionsFromSequence)
		{
			newAction.storeIfInterrupted = true;
		}
		
		
		if (newAction.actionName == ActionID.GoToAction || newAction.actionName == ActionID.FaceEachOtherAction)
		{
			// Only allowed for one action at a time:
			// First check to see if there is a goToAction being generated currently. If not, create one as a global action FIRST
			if (selectedActorContent.playerInteractions.globalActions.Count > 0)
			{
				// The parent is whatever action sits at index 0 when this call runs; inside a
				// group that is still the globalActions front, not an action in queuedActionsList.
				newAction.goToParentAction = new PlayerActionParent(selectedActorContent.playerInteractions.globalActions[0]);
			}
			else
			{
				// With an empty list, only an error is logged; the action carries on without a
				// parent and is still stored.
				Utilities.LogError("AddActionResult("+selectedActorContent.name+") ERROR: "+newAction.actionName+" was called without having a parentAction!");
			}
		}
		else if (newAction.actionName == ActionID.GroupSelectedActions)
		{
			// The GroupSelectedActions action itself is never stored; every path through this
			// branch returns before the storing code.
			if (newAction.extraParameter == PlayerActionParameter.Start)
			{
				// Error if we are already doing this
				if (selectedActorContent.playerInteractions.addToUseObjectActionsList)
				{
					Utilities.LogError("AddActionResult("+selectedActorContent.name+") ERROR: STARTING a GroupSelectedActions TWICE!");
					// A second Start leaves the group already open and the list already queued
					// unchanged.
					return;
				}
				Debug.Log("AddActionResult("+selectedActorContent.name+") STARTING addtoUseObjectActionsList!");
				// From here until End, the check further down sends each new action to
				// queuedActionsList.
				selectedActorContent.playerInteractions.addToUseObjectActionsList = true;
				return;
			}
			else if (newAction.extraParameter == PlayerActionParameter.End)
			{
				// Error checking
				if (!selectedActorContent.playerInteractions.addToUseObjectActionsList)
				{
					Utilities.LogError("AddActionResult("+selectedActorContent.name+") ERROR: ENDING a GroupSelectedActions, but they weren't started!");
					return;
				}
				// Add all the actions to the globalActions
				string actionListString = "";
				// Inserting at index i keeps the queued order at the front: globalActions [X] with
				// queued [A, B] becomes [A, B, X].
				for (int i = 0; i < selectedActorContent.playerInteractions.queuedActionsList.Count; i++)
				{
					actionListString += selectedActorContent.playerInteractions.queuedActionsList[i].actionName+", ";
					selectedActorContent.playerInteractions.globalActions.Insert(i, selectedActorContent.playerInteractions.queuedActionsList[i]);
				}
				Debug.Log("AddActionResult("+selectedActorContent.name+") ENDING addtoUseObjectActionsList. Total["+selectedActorContent.playerInteractions.queuedActionsList.Count+"]: "+actionListString);
				
				// Clear out the queuedActionsList and turn off editing
				selectedActorContent.playerInteractions.queuedActionsList.Clear();
				selectedActorContent.playerInteractions.addToUseObjectActionsList = false;
			}
			// An extraParameter other than Start or End falls through to here and does nothing.
			return;
		}
		
		// While a group is open, addType is ignored; QueueActiveAction and CancelActiveAction are
		// not called for grouped actions.
		if (selectedActorContent.playerInteractions.addToUseObjectActionsList)
		{
			selectedActorContent.playerInteractions.queuedActionsList.Add(newAction);
			return;
		}
		
		if ((addType == ActionAddType.Start) || (addType == ActionAddType.QueueCurrentActive) || (addType == ActionAddType.CancelCurrentActive))
		{
			if ((addType == ActionAddType.QueueCurrentActive))
			{
				// Runs before the insert, so the current active action is queued before the new
				// one takes index 0.
				selectedActorContent.playerInteractions.QueueActiveAction();
			}
			else if (addType == ActionAddType.CancelCurrentActive)
			{
				selectedActorContent.playerInteractions.CancelActiveAction();
			}
			
			// Start, QueueCurrentActive and CancelCurrentActive all put the new action at index 0,
			// ahead of everything already in the list.
			selectedActorContent.playerInteractions.globalActions.Insert(0, newAction);
		}
		else if (addType == ActionAddType.End)
		{
			// End appends, so the action runs after everything already queued; an addType not
			// tested here leaves the action unstored.
			selectedActorContent.playerInteractions.globalActions.Add(newAction);
		}
	}
	
	/// <summary>
	/// Returns false when an action would have no effect or must be skipped for this actor; any
	/// action name not tested below returns true. For the three tested actions, selectedObject must
	/// carry an Obj_Properties_Class.
	/// </summary>
	public static bool IsActionStillValid(Player_Properties playerProperties, PlayerAction newAction)
	{
		bool isValid = true;
		
		// If the switch action is turning a switch off, yet the switch is already in that state, then dont add it:
		if (newAction.actionName == ActionID.UseSwitchAction)
		{
			// A non-player actor with an electrocution total of zero never uses a switch whose
			// current hotspot is in the Bedroom, whatever the On or Off parameter.
			if (playerProperties.actor != Manager.Actors.Player && 
				playerProperties.isElectrocuted.total == 0 &&
				newAction.selectedObject.GetComponent<Obj_Properties_Class>().basicProperties.currentHotspot.location == Manager.currentLocation.Bedroom)
			{
				isValid = false;
			}
			else if ((newAction.extraParameter == PlayerActionParameter.Off &&
			    !newAction.selectedObject.GetComponent<Obj_Properties_Class>().switchProperties.switchActive) ||  // turning switch off, yet already off  OR
				(newAction.extraParameter == PlayerActionParameter.On &&
			    newAction.selectedObject.GetComponent<Obj_Properties_Class>().switchProperties.switchActive))    // turning switch on, yet already on
			{
				isValid = false;
			}
		}
		// Dropping an object that this actor is not holding
		else if (newAction.actionName == ActionID.DropObjectAction)
		{
			Obj_Properties_Class dropProperties = newAction.selectedObject.GetComponent<Obj_Properties_Class>();
			// Valid only when the object is parented to ActorUI and its container is this actor's
			// transform; being held by another actor also makes the drop invalid.
			if (dropProperties.pickUpProperties.currentParentType != Obj_Properties_Class.PickUpParent.ActorUI ||
				dropProperties.pickUpProperties.objParentContainer != playerProperties.transform)
			{
				isValid = false;
			}
		}
		// Picking up an object that this actor is already holding
		else if (newAction.actionName == ActionID.PickUpObjectAction)
		{
			Obj_Properties_Class pickUpProperties = newAction.selectedObject.GetComponent<Obj_Properties_Class>();
			// The reverse of the drop test: invalid only when this very actor already holds it, so
			// an object held by another actor can still be picked up.
			if (pickUpProperties.pickUpProperties.currentParentType == Obj_Properties_Class.PickUpParent.ActorUI &&
				pickUpProperties.pickUpProperties.objParentContainer == playerProperties.transform)
			{
				isValid = false;
			}
		}
			
		return isValid;
	}
	
	#region ActionID Methods
	
	#region IdleAction

	// ADD IDLE: NO EXTRAS
	public static void AddAction(ActorContent selectedActorContent, ActionID selectedAction, PlayerActionAnims selectedAnim)
	{
		// Idle overloads pass the animation as the payload and leave every target empty.
		AddActionResult(selectedActorContent, selectedAction,  null, null, Vector3.zero, null, null, 0, null, OneShotEvent.None, selectedAnim, PlayerActionParameter.None, ActionAddType.End);
	}
	
	// ADD IDLE: WITH TRACK ID
	public static void AddAction(ActorContent selectedActorContent, ActionID selectedAction, PlayerActionAnims selectedAnim, int selectedTrackID)
	{
		// The track ID travels in the selectedTime slot, converted from int to float.
		AddActionResult(selectedActorContent, selectedAction,  null, null, Vector3.zero, null, null, selectedTrackID, null, OneShotEvent.None, selectedAnim, PlayerActionParameter.None, ActionAddType.End);
	}
	
	// ADD IDLE: WITH CANCEL/QUEUE
	public static void AddAction(ActorContent selectedActorContent, ActionID selectedAction, PlayerActionAnims selectedAnim, ActionAddType addType)
	{
		AddActionResult(selectedActorContent, selectedAction,  null, null, Vector3.zero, null, null, 0, null, OneShotEvent.None, selectedAnim, PlayerActionParameter.None, addType);
	}

	#endregion
	
	public static void AddAction (ActorContent selectedActorContent, ActionID selectedAction, OneShotEvent selectedEvent, Transform selectedObject)
	{
		// The event's name goes into selectedText as well as the event slot, so the action carries
		// both.
		AddActionResult(selectedActorContent, selectedAction, selectedObject,  null, Vector3.zero, null, selectedEvent.ToString(), 0, null, selectedEvent, PlayerActionAnims.None, PlayerActionParameter.None, ActionAddType.End);
	}
	
	public static void AddAction (ActorContent selectedActorContent, ActionID selectedAction, Transform selectedObject, PlayerActionAnims selectedAnim)
	{
		AddActionResult(selectedActorContent, selectedAction, selectedObject, null, Vector3.zero, null, null, 0, null, OneShotEvent.None, selectedAnim, PlayerActionParameter.None, ActionAddType.End);
	}
	
	public static void AddAction (ActorContent selectedActorContent, ActionID selectedAction, Transform selectedObject, PlayerActionAnims selectedAnim, ActionAddType addType)
	{
		AddActionResult(selectedActorContent, selectedAction, selectedObject, null, Vector3.zero, null, null, 0, null, OneShotEvent.None, selectedAnim, PlayerActionParameter.None, addType);
	}
	
	#region Generic Actions
	
	// Generic Commands
	
	
	public static void AddAction (ActorContent selectedActorContent, ActionID selectedAction)
	{
		AddActionResult(selectedActorContent, selectedAction, null, null, Vector3.zero, null, null, 0, null, OneShotEvent.None, PlayerActionAnims.None, PlayerActionParameter.None, ActionAddType.End);
	}
	public static void AddAction (ActorContent selectedActorContent, ActionID selectedAction, ActionAddType addType)
	{
		// WaitAction is rejected here because this overload has no time slot; the error goes to
		// the actor log and nothing is added. Timed waits use the float overloads.
		if (selectedAction == ActionID.WaitAction)
		{
			ToolsLogs.WriteActorLog(selectedActorContent, "AddAction ERROR: "+selectedAction.ToString()+" selected time is being read as QUEUE! (make sure its a float, not a int!)");
		}
		else
		{
			AddActionResult(selectedActorContent, selectedAction, null, null, Vector3.zero, null, null, 0, null, OneShotEvent.None, PlayerActionAnims.None, PlayerActionParameter.None, addType);
		}
	}
	
	
	public static void AddAction (ActorContent selectedActorContent, ActionID selectedAction, Vector3 selectedPosition)
	{
		// Position-only actions leave selectedObject null; the TalkToAction check would log for
		// them.
		AddActionResult(selectedActorContent, selectedAction, null, null, selectedPosition, null, null, 0, null, OneShotEvent.None, PlayerActionAnims.None, PlayerActionParameter.None, ActionAddType.End);
	}
	public static void AddAction (ActorContent selectedActorContent, ActionID selectedAction, Vector3 selectedPosition, ActionAddType addType)
	{
		AddActionResult(selectedActorContent, selectedAction, null, null, selectedPosition, null, null, 0, null, OneShotEvent.None, PlayerActionAnims.None, PlayerActionParameter.None, addType);
	}
	
	
	public static void AddAction (ActorContent selectedActorContent, ActionID selectedAction, Transform selectedObject)
	{
		// Only this overload checks for a null target; it writes to the actor log and adds
		// nothing, while the others pass null on.
		if (selectedObject == null)
		{
			ToolsLogs.WriteActorLog(selectedActorContent, "AddAction ERROR: "+selectedAction.ToString()+" is missing a selectedObject!");
		}
		else
		{
			AddActionResult(selectedActorContent, selectedAction, selectedObject, null, Vector3.zero, null, null, 0, null, OneShotEvent.None, PlayerActionAnims.None, PlayerActionParameter.None, ActionAddType.End);
		}
	}
	public static void AddAction (ActorContent selectedActorContent, ActionID selectedAction, Transform selectedObject, ActionAddType addType)
	{
		AddActionResult(selectedActorContent, selectedAction, selectedObject, null, Vector3.zero, null, null, 0, null, OneShotEvent.None, PlayerActionAnims.None, PlayerActionParameter.None, addType);
	}
	
	
	public static void AddAction (ActorContent selectedActorContent, ActionID selectedAction, PlayerActionParameter selectedParameter, Transform selectedObject)
	{
		// The parameter-first and object-first forms below build the same action; only the
		// argument order differs.
		AddActionResult(selectedActorContent, selectedAction, selectedObject, null, Vector3.zero, null, null, 0, null, OneShotEvent.None, PlayerActionAnims.None, selectedParameter, ActionAddType.End);
	}
	public static void AddAction (ActorContent selectedActorContent, ActionID selectedAction, PlayerActionParameter selectedParameter, Transform selectedObject, ActionAddType addType)
	{
		AddActionResult(selectedActorContent, selectedAction, selectedObject, null, Vector3.zero, null, null, 0, null, OneShotEvent.None, PlayerActionAnims.None, selectedParameter, addType);
	}
	
	
	public static void AddAction (ActorContent selectedActorContent, ActionID selectedAction, Transform selectedObject, PlayerActionParameter selectedParameter)
	{
		AddActionResult(selectedActorContent, selectedAction, selectedObject, null, Vector3.zero, null, null, 0, null, OneShotEvent.None, PlayerActionAnims.None, selectedParameter, ActionAddType.End);
	}
	public static void AddAction (ActorContent selectedActorContent, ActionID selectedAction, Transform selectedObject, PlayerActionParameter selectedParameter, ActionAddType addType)
	{
		AddActionResult(selectedActorContent, selectedAction, selectedObject, null, Vector3.zero, null, null, 0, null, OneShotEvent.None, PlayerActionAnims.None, selectedParameter, addType);
	}
	
	
	public static void AddAction (ActorContent selectedActorContent, ActionID selectedAction, PlayerActionParameter selectedParameter)
	{
		// With no object, the parameter alone drives the action, as with the GroupSelectedActions
		// Start and End markers.
		AddActionResult(selectedActorContent, selectedAction, null, null, Vector3.zero, null, null, 0, null, OneShotEvent.None, PlayerActionAnims.None, selectedParameter, ActionAddType.End);
	}

	
	public static void AddAction (ActorContent selectedActorContent, ActionID selectedAction, DialogLine dialogLine)
	{
		AddActionResult(selectedActorContent, selectedAction, null, null, Vector3.zero, dialogLine, null, 0, null, OneShotEvent.None, PlayerActionAnims.None, PlayerActionParameter.None, ActionAddType.End);
	}
	public static void AddAction (ActorContent selectedActorContent, ActionID selectedAction, Transform lookAtObject, DialogLine dialogLine, ActionAddType addType)
	{
		// The look-at transform takes the selectedObject slot when there is a single transform.
		AddActionResult(selectedActorContent, selectedAction, lookAtObject, null, Vector3.zero, dialogLine, null, 0, null, OneShotEvent.None, PlayerActionAnims.None, PlayerActionParameter.None, addType);
	}
	public static void AddAction (ActorContent selectedActorContent, ActionID selectedAction, DialogLine dialogLine, ActionAddType addType)
	{
		AddActionResult(selectedActorContent, selectedAction, null, null, Vector3.zero, dialogLine, null, 0, null, OneShotEvent.None, PlayerActionAnims.None, PlayerActionParameter.None, addType);
	}
	
	
	public static void AddAction (ActorContent selectedActorContent, ActionID selectedAction, Transform lookAtObject, DialogLine dialogLine)
	{
		AddActionResult(selectedActorContent, selectedAction, lookAtObject, null, Vector3.zero, dialogLine, null, 0, null, OneShotEvent.None, PlayerActionAnims.None, PlayerActionParameter.None, ActionAddType.End);
	}
	
	
	// ActorLine versions:
	public static void AddAction (ActorContent selectedActorContent, ActionID selectedAction, ActorLineID selectedLineID)
	{
		// ActorLineID forms resolve the line through ToolsDialog.GetDialogLineFromID before the
		// action is created, so the stored action holds the DialogLine, not the ID.
		AddActionResult(selectedActorContent, selectedAction, null, null, Vector3.zero, ToolsDialog.GetDialogLineFromID(selectedLineID), null, 0, null, OneShotEvent.None, PlayerActionAnims.None, PlayerActionParameter.None, ActionAddType.End);
	}
	public static void AddAction (ActorContent selectedActorContent, ActionID selectedAction, Transform lookAtObject, ActorLineID selectedLineID, ActionAddType addType)
	{
		AddActionResult(selectedActorContent, selectedAction, lookAtObject, null, Vector3.zero, ToolsDialog.GetDialogLineFromID(selectedLineID), null, 0, null, OneShotEvent.None, PlayerActionAnims.None, PlayerActionParameter.None, addType);
	}
	public static void AddAction (ActorContent selectedActorContent, ActionID selectedAction, Transform talkingActor, Transform lookAtObject, DialogLine dialogLine)
	{
		// With two transforms, the talking actor goes to selectedObject and the look-at target to
		// secondaryObject.
		AddActionResult(selectedActorContent, selectedAction, talkingActor, lookAtObject, Vector3.zero, dialogLine, null, 0, null, OneShotEvent.None, PlayerActionAnims.None, PlayerActionParameter.None, ActionAddType.End);
	}

	public static void AddAction (ActorContent selectedActorContent, ActionID selectedAction, Transform lookAtObject, ActorLineID selectedLineID)
	{
		AddActionResult(selectedActorContent, selectedAction, lookAtObject, null, Vector3.zero, ToolsDialog.GetDialogLineFromID(selectedLineID), null, 0, null, OneShotEvent.None, PlayerActionAnims.None, PlayerActionParameter.None, ActionAddType.End);
	}
	public static void AddAction (ActorContent selectedActorContent, ActionID selectedAction, Transform talkingActor, Transform lookAtObject, ActorLineID selectedLineID)
	{
		AddActionResult(selectedActorContent, selectedAction, talkingActor, lookAtObject, Vector3.zero, ToolsDialog.GetDialogLineFromID(selectedLineID), null, 0, null, OneShotEvent.None, PlayerActionAnims.None, PlayerActionParameter.None, ActionAddType.End);
	}
	public static void AddAction (ActorContent selectedActorContent, ActionID selectedAction, ActorLineID selectedLineID, ActionAddType addType)
	{
		AddActionResult(selectedActorContent, selectedAction, null, null, Vector3.zero, ToolsDialog.GetDialogLineFromID(selectedLineID), null, 0, null, OneShotEvent.None, PlayerActionAnims.None, PlayerActionParameter.None, addType);
	}


	public static void AddAction (ActorContent selectedActorContent, ActionID selectedAction, actorDialog selectedDialog)
	{
		// No target actor is given, so a TalkToAction built through this overload reaches the
		// null-target error log.
		AddActionResult(selectedActorContent, selectedAction, null, null, Vector3.zero, null, null, 0, selectedDialog, OneShotEvent.None, PlayerActionAnims.None, PlayerActionParameter.None, ActionAddType.End);
	}


	public static void AddAction (ActorContent selectedActorContent, ActionID selectedAction, Transform targetActor, actorDialog selectedDialog)
	{
		// For TalkToAction the target actor must be a transform other than the starting actor's,
		// or an error is logged.
		AddActionResult(selectedActorContent, selectedAction, targetActor, null, Vector3.zero, null, null, 0, selectedDialog, OneShotEvent.None, PlayerActionAnims.None, PlayerActionParameter.None, ActionAddType.End);
	}
	public static void AddAction (ActorContent selectedActorContent, ActionID selectedAction, Transform targetActor, actorDialog selectedDialog, ActionAddType addType)
	{
		AddActionResult(selectedActorContent, selectedAction, targetActor, null, Vector3.zero, null, null, 0, selectedDialog, OneShotEvent.None, PlayerActionAnims.None, PlayerActionParameter.None, addType);
	}

	public static void AddAction (ActorContent selectedActorContent, ActionID selectedAction, Transform selectedLocation, Transform targetActor, actorDialog selectedDialog)
	{
		// The argument order is swapped on the way in: targetActor fills selectedObject and
		// selectedLocation fills secondaryObject.
		AddActionResult(selectedActorContent, selectedAction, targetActor, selectedLocation, Vector3.zero, null, null, 0, selectedDialog, OneShotEvent.None, PlayerActionAnims.None, PlayerActionParameter.None, ActionAddType.End);
	}


	public static void AddAction(ActorContent selectedActorContent, ActionID selectedAction, Transform lookAtObject, string selectedLine)
	{
		// Free text goes into selectedText with no DialogLine, so the look-at object is the only
		// target.
		AddActionResult(selectedActorContent, selectedAction, lookAtObject, null, Vector3.zero, null, selectedLine, 0, null, OneShotEvent.None, PlayerActionAnims.None, PlayerActionParameter.None, ActionAddType.End);
	}
	
	public static void AddAction(ActorContent selectedActorContent, ActionID selectedAction, Transform lookAtObject, string selectedLine, ActionAddType addType)
	{
		AddActionResult(selectedActorContent, selectedAction, lookAtObject, null, Vector3.zero, null, selectedLine, 0, null, OneShotEvent.None, PlayerActionAnims.None, PlayerActionParameter.None, addType);
	}

	#region Object-Object AddAction
	
	public static void AddAction(ActorContent selectedActorContent, ActionID selectedAction, Transform firstObject, Transform secondObject)
	{
		// The first object is the primary target and the second the secondary one, with no
		// position.
		AddActionResult(selectedActorContent, selectedAction, firstObject, secondObject, Vector3.zero, null, null, 0, null, OneShotEvent.None, PlayerActionAnims.None, PlayerActionParameter.None, ActionAddType.End);
	}
	public static void AddAction(ActorContent selectedActorContent, ActionID selectedAction, Transform firstObject, Transform secondObject, ActionAddType addType)
	{
		AddActionResult(selectedActorContent, selectedAction, firstObject, secondObject, Vector3.zero, null, null, 0, null, OneShotEvent.None, PlayerActionAnims.None, PlayerActionParameter.None, addType);
	}
	public static void AddAction(ActorContent selectedActorContent, ActionID selectedAction, Transform firstObject, Transform secondObject, Vector3 selectedPosition)
	{
		// Adds a world position to the two objects; the other object-object forms send
		// Vector3.zero.
		AddActionResult(selectedActorContent, selectedAction, firstObject, secondObject, selectedPosition, null, null, 0, null, OneShotEvent.None, PlayerActionAnims.None, PlayerActionParameter.None, ActionAddType.End);
	}
	
	#endregion
	
	// TIMED ACTIONS
	public static void AddAction (ActorContent selectedActorContent, ActionID selectedAction, float selectedTime)
	{
		// The float time fills selectedTime; an int argument converts implicitly to float.
		AddActionResult(selectedActorContent, selectedAction, null, null, Vector3.zero, null, null, selectedTime, null, OneShotEvent.None, PlayerActionAnims.None, PlayerActionParameter.None, ActionAddType.End);
	}
	
	public static void AddAction (ActorContent selectedActorContent, ActionID selectedAction, float selectedTime, Transform selectedObject)
	{
		// Attaches an object to a timed action, always appended to the end of the list.
		AddActionResult(selectedActorContent, selectedAction, selectedObject, null, Vector3.zero, null, null, selectedTime, null, OneShotEvent.None, PlayerActionAnims.None, PlayerActionParameter.None, ActionAddType.End);
	}
	public static void AddAction (ActorContent selectedActorContent, ActionID selectedAction, float selectedTime, ActionAddType addType)
	{
		// The timed form for WaitAction with an addType, the path the int-time error above points
		// to.
		AddActionResult(selectedActorContent, selectedAction, null, null, Vector3.zero, null, null, selectedTime, null, OneShotEvent.None, PlayerActionAnims.None, PlayerActionParameter.None, addType);
	}
	
	#endregion
	
	// Canned AddAction commands:

	#region Canned Action Commands
	
	public static void AddAction (ActorContent selectedActorContent, ActionID selectedAction, Transform selectedObject, Transform secondaryObject, PlayerActionAnims selectedActionAnim)
	{
		// Carries two objects and an animation, always appended with ActionAddType.End.
		AddActionResult(selectedActorContent, selectedAction, selectedObject, secondaryObject, Vector3.zero, null, null, 0, null, OneShotEvent.None, selectedActionAnim, PlayerActionParameter.None, ActionAddType.End);
	}
	
	/// <summary>
	/// Turns a set key into one animation chosen at random with equal weight; most keys are the _01
	/// member of their set, so passing one can return that same value.
	/// </summary>
	public static PlayerActionAnims GetRandomAnimationFromSet(PlayerActionAnims selectedSet)
	{
		PlayerActionAnims selectedAnimation = PlayerActionAnims.None;
		
		List<PlayerActionAnims> animationList = new List<PlayerActionAnims>();
		switch (selectedSet)
		{

			case PlayerActionAnims.Reaction_ReleaseFromLocked_01:
				animationList.Add(PlayerActionAnims.Reaction_ReleaseFromLocked_01);
				animationList.Add(PlayerActionAnims.Reaction_ReleaseFromLocked_02);
				break;
			
			case PlayerActionAnims.Reaction_CopStopRightThere_01:
				animationList.Add(PlayerActionAnims.Reaction_CopStopRightThere_01);
				animationList.Add(PlayerActionAnims.Reaction_CopStopRightThere_02);
				animationList.Add(PlayerActionAnims.Reaction_CopStopRightThere_03);
				break;
			
			case PlayerActionAnims.Reaction_CopStayRightThere_01:
				animationList.Add(PlayerActionAnims.Reaction_CopStayRightThere_01);
				animationList.Add(PlayerActionAnims.Reaction_CopStayRightThere_02);
				break;
			
			case PlayerActionAnims.UseKnifeSwitch_01:
				animationList.Add(PlayerActionAnims.UseKnifeSwitch_01);
				animationList.Add(PlayerActionAnims.UseKnifeSwitch_02);
				break;
				
			case PlayerActionAnims.PassingOut_OnTheFloor_01:
				animationList.Add(PlayerActionAnims.PassingOut_OnTheFloor_01);
				animationList.Add(PlayerActionAnims.PassingOut_OnTheFloor_02);
				break;
				
			case PlayerActionAnims.SitDownTableRight_01:
				animationList.Add(PlayerActionAnims.SitDownTableRight_01);
				animationList.Add(PlayerActionAnims.SitDownTableRight_02);
				break;
				
			case PlayerActionAnims.StandUpSittingTableRight_01:
				animationList.Add(PlayerActionAnims.StandUpSittingTableRight_01);
				animationList.Add(PlayerActionAnims.StandUpSittingTableRight_02);
				break;
				
			// The two Set keys each map to a single animation, so their result is fixed, never
			// random.
			case PlayerActionAnims.Reaction_WifeSaysHi_DoorFrameSet:
				animationList.Add(PlayerActionAnims.Reaction_WifeSaysHi_DoorFrame_02);
				break;
				
			case PlayerActionAnims.Reaction_WifeSaysHi_DefaultSet:
				animationList.Add(PlayerActionAnims.Reaction_WifeSaysHi_Default_01);
				break;
				
			case PlayerActionAnims.IsShot_Standing_01:
				animationList.Add(PlayerActionAnims.IsShot_Standing_01);
				animationList.Add(PlayerActionAnims.IsShot_Standing_02);
				animationList.Add(PlayerActionAnims.IsShot_Standing_03);
				break;
				
			case PlayerActionAnims.LockActorCloset_01:
				animationList.Add(PlayerActionAnims.LockActorCloset_01);
				animationList.Add(PlayerActionAnims.LockActorCloset_02);
				animationList.Add(PlayerActionAnims.LockActorCloset_03);
				break;
				
			case PlayerActionAnims.LockActorStanding_Random_01:
				animationList.Add(PlayerActionAnims.LockActorStanding_Random_01);
				animationList.Add(PlayerActionAnims.LockActorStanding_Random_02);
				animationList.Add(PlayerActionAnims.LockActorStanding_Random_03);
				animationList.Add(PlayerActionAnims.LockActorStanding_Random_04);
				animationList.Add(PlayerActionAnims.LockActorStanding_Random_05);
				break;
				
			// The kick key draws from three kicks and four punches together, so each of the seven
			// comes up about one time in seven.
			case PlayerActionAnims.BeatUpOnTheFloor_Kick_01:
				animationList.Add(PlayerActionAnims.BeatUpOnTheFloor_Kick_01);
				animationList.Add(PlayerActionAnims.BeatUpOnTheFloor_Kick_02);
				animationList.Add(PlayerActionAnims.BeatUpOnTheFloor_Kick_03);
				animationList.Add(PlayerActionAnims.BeatUpOnTheFloor_Punch_01);
				animationList.Add(PlayerActionAnims.BeatUpOnTheFloor_Punch_02);
				animationList.Add(PlayerActionAnims.BeatUpOnTheFloor_Punch_03);
				animationList.Add(PlayerActionAnims.BeatUpOnTheFloor_Punch_04);
				break;
		}
		
		
		if (animationList.Count > 0)
		{
			// The integer Random.Range excludes its upper bound, so a list of three gives index 0,
			// 1 or 2.
			selectedAnimation = animationList[Random.Range(0, animationList.Count)];
		}
		else
		{
			// Any key not listed in the switch logs an error and returns None.
			Debug.LogError("GetRandomAnimationFromSet("+selectedSet.ToString()+"): ERROR, selectedSet is not VALID!");
		}
		
		return selectedAnimation;
	}
	#endregion
	
	#endregion
	
	#endregion
}
