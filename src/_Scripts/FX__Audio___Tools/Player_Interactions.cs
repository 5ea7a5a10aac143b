/*
 * Turns dialogue scripts into queued actions for the actor held in playerProperties, keeps pools
 * of reaction animations that are drawn without repeats, and works out side-step end points. It
 * also declares two standalone types. GenerateActionSequenceFromScript walks a script's steps in
 * list order. It passes text lines, waits and animations straight to ToolsActions.AddAction, and
 * sends player-action steps through GeneratePlayerActionForSequence, which parses an ActionID and
 * its arguments from the step's text. ActorEmotionalState maps an actor and an emotional state to
 * an audio line id. BloodEmitter drives an Obi fluid emitter that follows a bone until its
 * particles settle or its time budget runs out.
 */
using FMOD.Studio;
using FMODUnity;
using System;
using System.Collections.Generic;
using UnityEngine;

public partial class Player_Interactions : MonoBehaviour
{
	#region Variables
	public float maxSideStepDistance = 0.75f;
	public GunTarget currentGunTarget = new GunTarget();
	public ReactionSets currentActorReactions = new ReactionSets();

	#endregion

	#region API/Logic: DIALOGUE

	#endregion

	#region API/Logic: ACTIONS

	/// <summary>
	/// Actions are queued in the order the steps are listed, so the order of AddAction calls is the
	/// order the sequence plays. generatingActionsFromSequence stays raised for the whole walk,
	/// including nested calls. A nested call clears the flag on return, but the outer call breaks
	/// right after it, so nothing more is queued while the flag is down.
	/// </summary>
	public void GenerateActionSequenceFromScript(actorDialog selectedDialog, Script selectedScript, Transform targetObject)
	{
		generatingActionsFromSequence = true;
		string message = "GenerateActionSequenceFromScript(" + selectedScript.scriptTitle + ") with active Script: " + selectedScript.scriptTitle;
		ToolsLogs.WriteActorLog(playerProperties.currentActorContent, LogLineType.Action, message);
		// Go through all the different script steps 
		foreach (ScriptStep selectedStep in selectedScript.scriptStepsList)
		{
			if (selectedStep.stepType == StepType.TextLine)
			{
				// Links the line back to its owning script before the line is queued.
				selectedStep.dialogLine.SetParentScript(selectedScript);
				// Lines spoken by another actor pass this component's transform as well as the
				// target, while lines spoken by this actor pass only the target.
				if (selectedStep.stepActor != playerProperties.actor)
				{
					ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SayLineAction, targetObject, transform, selectedStep.dialogLine);
				}
				else
				{
					ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SayLineAction, targetObject, selectedStep.dialogLine);
				}
			}
			else if (selectedStep.stepType == StepType.PlayerAction)
			{
				string parentScriptTitle = selectedScript.scriptTitle;
				GeneratePlayerActionForSequence(selectedStep, targetObject, parentScriptTitle);
			}
			else if (selectedStep.stepType == StepType.Wait)
			{
				ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.WaitAction, selectedStep.stepDuration, targetObject);
			}
			else if (selectedStep.stepType == StepType.PlayAnimOwner)
			{
				ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.ReactionAction, selectedStep.stepSelectedAnim);
			}
			else if (selectedStep.stepType == StepType.UpdateCurrentDialogScript)
			{
				// The stored script is swapped through ToolsDialog.UpdateDialogScript, and the
				// loop goes on with the remaining steps of the current script. A title that isn't
				// found, or a script with no steps, leaves the dialog unchanged.
				Script newStoredSelectedScript = ToolsDialog.GetScriptFromTitle(selectedStep.textLine, manager.clonedAllSequencesScriptList);
				if (newStoredSelectedScript != null && newStoredSelectedScript.scriptStepsList.Count > 0)
				{
					string newMessage = "GenerateActionSequenceFromScript(UpdateCurrentDialogScript): UPDATE for dialog '" + selectedDialog.dialogName + "' with stored script '" + newStoredSelectedScript.scriptTitle + "'.";
					ToolsLogs.GenericWriteLogHeading(LogLineType.Knowledge, newMessage);
					ToolsDialog.UpdateDialogScript(selectedDialog, newStoredSelectedScript);
				}
			}
			else if (selectedStep.stepType == StepType.ExecuteScriptActorKnowledge)
			{
				// Get the Actor Knowledge state needed for this script
				ActorKnowledge defaultActorKnowledge = ToolsKnowledge.GetActorKnowledgeByString(selectedStep.textLine, manager.knowledgeManager.allActorKnowledge);
				// A knowledge state that differs from stepResult skips only this step. A match
				// replaces the rest of the current script with the script named in extraTextLine.
				if (defaultActorKnowledge.state != selectedStep.stepResult)
				{
					continue;
				}
				// Get the script connected to this knowledge
				// extraTextLine is where the target script title is stored. This is the new Script to use when the result is the desired state.
				Script newScript = ToolsDialog.GetScriptFromTitle(selectedStep.extraTextLine, manager.clonedAllSequencesScriptList);
				ToolsLogs.GenericWriteLogHeading(LogLineType.Action, "GenerateActionSequenceFromScript(" + selectedScript.scriptTitle + "): ExecuteScriptActorKnowledge(" + defaultActorKnowledge + ": " + defaultActorKnowledge.state.ToString().ToUpper() + ") - Updating script to " + newScript.scriptTitle);
				// The recursive call appends the new script's actions after those already queued.
				GenerateActionSequenceFromScript(selectedDialog, newScript, targetObject);
				// Now end, don't allow any other items to this sequence
				break;
			}
		}
		generatingActionsFromSequence = false;
	}

	/// <summary>
	/// The first line of textLine must parse as an ActionID name, and Enum.Parse throws on an
	/// unknown name. UseSwitchAction needs two more lines after it. ActionIDs without a case here
	/// queue nothing.
	/// </summary>
	void GeneratePlayerActionForSequence(ScriptStep selectedStep, Transform targetObject, string scriptTitle)
	{
		string[] selectedStepLines = selectedStep.textLine.Split(new char[] { '\r', '\n' });
		// ActionID should always be the first variable even if there are more variables
		string actionIDLine = selectedStepLines[0];
		ActionID selectedActionID = (ActionID)System.Enum.Parse(typeof(ActionID), actionIDLine);
		switch (selectedActionID)
		{
			case ActionID.UseSwitchAction:
				// For example, the text "UseSwitchAction", newline, a parameter name, newline, a
				// location name splits into exactly three entries: the action, the
				// PlayerActionParameter name and the switch location name.
				if (selectedStepLines.Length == 3)
				{
					// The second line should be the Switch ActionParamater
					PlayerActionParameter targetSwitchActionParameter = PlayerActionParameter.None;
					// Matching is by exact, case-sensitive enum name. With no match the value
					// stays None, which is logged and then still passed to AddAction.
					foreach (PlayerActionParameter value in System.Enum.GetValues(typeof(PlayerActionParameter)))
					{
						if (value.ToString() == selectedStepLines[1])
						{
							targetSwitchActionParameter = value;
							break;
						}
					}
					if (targetSwitchActionParameter == PlayerActionParameter.None)
					{
						Utilities.LogError("GenerateActionSequenceFromScript(" + scriptTitle + "): ERROR ScriptStep: " + selectedStep.stepType.ToString() + " [" + actionIDLine + "] does not have a valid PlayerActionParameter. Value: " + selectedStepLines[1]);
					}
					// The third line should be the Switch this Player Action is pointed towards
					Transform targetSwitchObj = null;
					// There is no break here, so when several switches share the location name,
					// the last one in allSwitchesList is used. A null target is logged and the
					// action is queued anyway.
					foreach (Obj_Properties_Class selectedSwitch in manager.allSwitchesList)
					{
						if (selectedSwitch.switchProperties.location.ToString() == selectedStepLines[2])
						{
							targetSwitchObj = selectedSwitch.transform;
						}
					}
					if (targetSwitchObj == null)
					{
						Utilities.LogError("GenerateActionSequenceFromScript(" + scriptTitle + "): ERROR ScriptStep: " + selectedStep.stepType.ToString() + " [" + actionIDLine + "] does not have a valid door. Value: " + selectedStepLines[2]);
					}
					ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.UseSwitchAction, targetSwitchActionParameter, targetSwitchObj);
				}
				else
				{
					Utilities.LogError("GenerateActionSequenceFromScript(" + scriptTitle + "): ERROR ScriptStep: " + selectedStep.stepType.ToString() + " [" + actionIDLine + "] does not have the required arguments! (needs 3, has " + selectedStepLines.Length + ".");
				}
				break;

			case ActionID.StandUpInteraction:
				ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.StandUpInteraction);
				break;

			case ActionID.BeatUpAction:
				ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.BeatUpAction, targetObject);
				break;
			case ActionID.GoToWaypointAction:
				ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.GoToWaypointAction, targetObject);
				break;
		}
	}


	#endregion

	#region API/Logic: REACTIONS

	/// <summary>
	/// Serializable, so the Inspector shows the object and position held in currentGunTarget.
	/// </summary>
	[Serializable]
	public class GunTarget
	{
		public Transform targetObject;
		public Vector3 targetPos;
	}

	#endregion 

	#region API/Logic: ACTIONS


	[Header("ACTIONS Local variables")]
	public List<PlayerAction> globalActions = new List<PlayerAction>();
	public List<PlayerAction> blockedGlobalActions = new List<PlayerAction>();
	public List<PlayerAction> queuedActionsList = new List<PlayerAction>();
	/// <summary>
	/// Holds five pools of reaction variants, one per set id. Reset fills every pool, and random
	/// picks drain them so that no variant repeats until all variants of its set have been used.
	/// The lists start empty, so Reset has to run before the first pick.
	/// </summary>
	[Serializable]
	public class ReactionSets
	{
		public List<PlayerActionAnims> reaction_ThatMakesNoSenseList = new List<PlayerActionAnims>();
		public List<PlayerActionAnims> reaction_WhyWouldIDoThatList = new List<PlayerActionAnims>();
		public List<PlayerActionAnims> reaction_NotDoingThatList = new List<PlayerActionAnims>();
		public List<PlayerActionAnims> reaction_ThatWontWorkList = new List<PlayerActionAnims>();
		public List<PlayerActionAnims> reaction_CantDoItRightNowList = new List<PlayerActionAnims>();

		public void Reset()
		{
			ResetAllReactionSets();
		}

		void ResetAllReactionSets()
		{
			ResetSelectedReactionSet(PlayerActionAnims.Reaction_ThatMakesNoSenseSet);
			ResetSelectedReactionSet(PlayerActionAnims.Reaction_WhyWouldIDoThatSet);
			ResetSelectedReactionSet(PlayerActionAnims.Reaction_NotDoingThatSet);
			ResetSelectedReactionSet(PlayerActionAnims.Reaction_ThatWontWorkSet);
			ResetSelectedReactionSet(PlayerActionAnims.Reaction_CantDoItRightNowSet);
		}

		/// <summary>
		/// Each pool is cleared before it is filled, so repeated resets never duplicate entries. An
		/// id that is not one of the five set ids matches no branch and changes nothing.
		/// </summary>
		void ResetSelectedReactionSet(PlayerActionAnims parentSet)
		{
			// ReactionThatMakesNoSense
			if (parentSet == PlayerActionAnims.Reaction_ThatMakesNoSenseSet)
			{
				reaction_ThatMakesNoSenseList.Clear();
				reaction_ThatMakesNoSenseList.Add(PlayerActionAnims.Reaction_ThatMakesNoSense_01);
				reaction_ThatMakesNoSenseList.Add(PlayerActionAnims.Reaction_ThatMakesNoSense_02);
				reaction_ThatMakesNoSenseList.Add(PlayerActionAnims.Reaction_ThatMakesNoSense_03);
				reaction_ThatMakesNoSenseList.Add(PlayerActionAnims.Reaction_ThatMakesNoSense_04);
				reaction_ThatMakesNoSenseList.Add(PlayerActionAnims.Reaction_ThatMakesNoSense_05);
				reaction_ThatMakesNoSenseList.Add(PlayerActionAnims.Reaction_ThatMakesNoSense_06);
			}
			// ReactionWhyWouldIDoThat
			else if (parentSet == PlayerActionAnims.Reaction_WhyWouldIDoThatSet)
			{
				reaction_WhyWouldIDoThatList.Clear();
				reaction_WhyWouldIDoThatList.Add(PlayerActionAnims.Reaction_WhyWouldIDoThat_01);
				reaction_WhyWouldIDoThatList.Add(PlayerActionAnims.Reaction_WhyWouldIDoThat_02);
				reaction_WhyWouldIDoThatList.Add(PlayerActionAnims.Reaction_WhyWouldIDoThat_03);
				reaction_WhyWouldIDoThatList.Add(PlayerActionAnims.Reaction_WhyWouldIDoThat_04);
			}
			// ReactionNotDoingThat
			else if (parentSet == PlayerActionAnims.Reaction_NotDoingThatSet)
			{
				reaction_NotDoingThatList.Clear();
				reaction_NotDoingThatList.Add(PlayerActionAnims.Reaction_NotDoingThat_01);
				reaction_NotDoingThatList.Add(PlayerActionAnims.Reaction_NotDoingThat_02);
				reaction_NotDoingThatList.Add(PlayerActionAnims.Reaction_NotDoingThat_03);
				reaction_NotDoingThatList.Add(PlayerActionAnims.Reaction_NotDoingThat_04);
			}
			// ReactionThatWontWork
			else if (parentSet == PlayerActionAnims.Reaction_ThatWontWorkSet)
			{
				reaction_ThatWontWorkList.Clear();
				reaction_ThatWontWorkList.Add(PlayerActionAnims.Reaction_ThatWontWork_01);
				reaction_ThatWontWorkList.Add(PlayerActionAnims.Reaction_ThatWontWork_02);
				reaction_ThatWontWorkList.Add(PlayerActionAnims.Reaction_ThatWontWork_03);
				reaction_ThatWontWorkList.Add(PlayerActionAnims.Reaction_ThatWontWork_04);
				reaction_ThatWontWorkList.Add(PlayerActionAnims.Reaction_ThatWontWork_05);
				reaction_ThatWontWorkList.Add(PlayerActionAnims.Reaction_ThatWontWork_06);
			}
			// ReactionCantDoItRightNow
			else if (parentSet == PlayerActionAnims.Reaction_CantDoItRightNowSet)
			{
				reaction_CantDoItRightNowList.Clear();
				reaction_CantDoItRightNowList.Add(PlayerActionAnims.Reaction_CantDoItRightNow_01);
				reaction_CantDoItRightNowList.Add(PlayerActionAnims.Reaction_CantDoItRightNow_02);
				reaction_CantDoItRightNowList.Add(PlayerActionAnims.Reaction_CantDoItRightNow_03);
				reaction_CantDoItRightNowList.Add(PlayerActionAnims.Reaction_CantDoItRightNow_04);
				reaction_CantDoItRightNowList.Add(PlayerActionAnims.Reaction_CantDoItRightNow_05);
				reaction_CantDoItRightNowList.Add(PlayerActionAnims.Reaction_CantDoItRightNow_06);
			}
		}

		/// <summary>
		/// Returns true only for the five set ids, never for a numbered variant.
		/// </summary>
		public bool CheckIfPlayerRandomReactionSet(PlayerActionAnims selectedAnimation)
		{
			if (selectedAnimation == PlayerActionAnims.Reaction_ThatMakesNoSenseSet
				|| selectedAnimation == PlayerActionAnims.Reaction_WhyWouldIDoThatSet
				|| selectedAnimation == PlayerActionAnims.Reaction_NotDoingThatSet
				|| selectedAnimation == PlayerActionAnims.Reaction_ThatWontWorkSet
				|| selectedAnimation == PlayerActionAnims.Reaction_CantDoItRightNowSet)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Draws one variant and removes it from its pool; if the drawn variant was the last one,
		/// the pool is refilled instead. For example, a fresh WhyWouldIDoThat pool holds 4 entries:
		/// four calls return each variant once in random order, and the fourth call sees Count 1
		/// and refills the pool to 4. A parentSet outside the five ids leaves targetReactionSet
		/// null, and reading its Count throws.
		/// </summary>
		public PlayerActionAnims SelectRandomPlayerReactionFromSet(PlayerActionAnims parentSet)
		{
			System.Random randoSeed = new System.Random();
			List<PlayerActionAnims> targetReactionSet = null;
			if (parentSet == PlayerActionAnims.Reaction_ThatMakesNoSenseSet)
			{
				targetReactionSet = reaction_ThatMakesNoSenseList;
			}
			else if (parentSet == PlayerActionAnims.Reaction_WhyWouldIDoThatSet)
			{
				targetReactionSet = reaction_WhyWouldIDoThatList;
			}
			else if (parentSet == PlayerActionAnims.Reaction_NotDoingThatSet)
			{
				targetReactionSet = reaction_NotDoingThatList;
			}
			else if (parentSet == PlayerActionAnims.Reaction_ThatWontWorkSet)
			{
				targetReactionSet = reaction_ThatWontWorkList;
			}
			else if (parentSet == PlayerActionAnims.Reaction_CantDoItRightNowSet)
			{
				targetReactionSet = reaction_CantDoItRightNowList;
			}

			// Pick a random index of the reaction list
			int randomIndex = (randoSeed.Next(targetReactionSet.Count));
			PlayerActionAnims selectedReaction = targetReactionSet[randomIndex];

			// Remove selectedReaction from the list
			if (targetReactionSet.Count == 1)
			{
				ResetSelectedReactionSet(parentSet);
				return selectedReaction;
			}
			else
			{
				targetReactionSet.RemoveAt(randomIndex);
			}
			return selectedReaction;
		}
	}

	#region Specific Action Functions

	[Header("PlayAudioAction()")]
	AudioObject playAudioActionEventInstance = new AudioObject();

	#endregion
	#endregion

	#region API/Logic: OTHER

	float minimumAllowedActorDistance = 0.48f;

	#endregion

	#region Logic: ACTION STUFF

	/// <summary>
	/// Projects the object's snap center into screen space with the main camera and moves the input
	/// cursor there. The result holds pixels in x and y and the camera distance in z. A null object
	/// leaves the cursor unchanged.
	/// </summary>
	private void PlaceCursorOverObject(Obj_Properties_Class objectProperties)
	{
		if (objectProperties != null)
		{
			Vector3 targetSnapPoint = manager.cameraController.mainCam.WorldToScreenPoint(objectProperties.basicProperties.objSnapCenter.position);
			manager.inputManager.cursorPosition = targetSnapPoint;
		}
	}

	/// <summary>
	/// Finds where an actor ends after a blocked-interruption reaction: 0.7 units from the actor
	/// along its forward direction, turned about the world Y axis by the angle that matches the
	/// animation. For example, Right90 turns forward (0,0,1) into (1,0,0), so an actor at the
	/// origin gets endPos (0.7,0,0). Any animation not listed keeps the forward direction.
	/// </summary>
	public class ValidEndPosition
	{
		public PlayerActionAnims endPosAnimation;
		public Vector3 endPos;

		public ValidEndPosition(PlayerActionAnims targetAnim, Transform targetActor)
		{
			float sideStepOffset = 0.7f;
			endPosAnimation = targetAnim;
			// Select the Direction based on the Anim passed
			Vector3 validDir = targetActor.forward;
			if (targetAnim == PlayerActionAnims.Reaction_InterruptedBlockedActor_Back)
			{
				// Rear keeps the forward direction
			}
			else if (targetAnim == PlayerActionAnims.Reaction_InterruptedBlockedActor_Right45)
			{
				// Right outright 45
				validDir = (Quaternion.Euler(0, 45, 0) * validDir);
			}
			else if (targetAnim == PlayerActionAnims.Reaction_InterruptedBlockedActor_Right90)
			{
				// Right outright 90
				validDir = (Quaternion.Euler(0, 90, 0) * validDir);
			}
			else if (targetAnim == PlayerActionAnims.Reaction_InterruptedBlockedActor_Right135)
			{
				// Right outright 135
				validDir = (Quaternion.Euler(0, 135, 0) * validDir);
			}
			else if (targetAnim == PlayerActionAnims.Reaction_InterruptedBlockedActor_Left45)
			{
				// Left outright 45
				validDir = (Quaternion.Euler(0, -45, 0) * validDir);
			}
			else if (targetAnim == PlayerActionAnims.Reaction_InterruptedBlockedActor_Left90)
			{
				// Left outright 90
				validDir = (Quaternion.Euler(0, -90, 0) * validDir);
			}
			else if (targetAnim == PlayerActionAnims.Reaction_InterruptedBlockedActor_Left135)
			{
				// Left outright 135
				validDir = (Quaternion.Euler(0, -135, 0) * validDir);
			}
			endPos = targetActor.position + (validDir * sideStepOffset);
		}
	}
	#endregion
}

/// <summary>
/// Tracks one actor's current emotional state and the audio line id that goes with it. The actor is
/// fixed when the object is built.
/// </summary>
[Serializable]
public class ActorEmotionalState
{
	public Manager.Actors actor;
	public DisplayDialogLine dialogLine;
	public EmotionalState emotionalState;
	public ActorLineID currentAudioEmotion;
	public string currentEmotionStoryTitle;
	public ActorProperty parentKnowledge;
	public bool parentKnowledgeStartState;
	public bool isLoopable;

	public ActorEmotionalState(Manager.Actors parentActor)
	{
		actor = parentActor;
		ResetState();
	}

	/// <summary>
	/// Clears the state back to None, but leaves currentAudioEmotion and parentKnowledgeStartState
	/// as they were.
	/// </summary>
	public void ResetState()
	{
		dialogLine = null;
		emotionalState = EmotionalState.None;
		currentEmotionStoryTitle = "";
		isLoopable = false;
		parentKnowledge = null;
	}

	/// <summary>
	/// currentAudioEmotion is reset to None first, so any actor and state pair without a mapping
	/// stays None and is logged. For example, Breathing for Cop gives unconsciousBreathing, while
	/// Crying for Cop matches no branch and logs an error. HummingDinner maps to the same id for
	/// every actor. parentKnowledge is not touched here.
	/// </summary>
	public void SetNewState(EmotionalState targetEmotionalState, string parentStory, bool willLoop)
	{
		emotionalState = targetEmotionalState;
		currentAudioEmotion = ActorLineID.None;
		currentEmotionStoryTitle = parentStory;
		isLoopable = willLoop;
		// Select the audio State
		switch (emotionalState)
		{
			case EmotionalState.Crying:
				if (actor == Manager.Actors.Wife)
				{
					currentAudioEmotion = ActorLineID.actorWifeCrying;
				}
				else if (actor == Manager.Actors.Player)
				{
					currentAudioEmotion = ActorLineID.sarahDeadSobbing;
				}
				break;
			case EmotionalState.Breathing:
				if (actor == Manager.Actors.Wife)
				{
					currentAudioEmotion = ActorLineID.actorWifeSleeping;
				}
				else if (actor == Manager.Actors.Cop)
				{
					currentAudioEmotion = ActorLineID.unconsciousBreathing;
				}
				else if (actor == Manager.Actors.Player)
				{
					currentAudioEmotion = ActorLineID.playerStressedBreathing;
				}
				break;
			case EmotionalState.HummingDinner:
				currentAudioEmotion = ActorLineID.actorWifeHumming_Dinner;
				break;
		}
		// Log Error
		if (currentAudioEmotion == ActorLineID.None)
		{
			Debug.LogError("SetNewEmotionalState(" + actor + ")ERROR: Could not find a VALID AudioEmotion (ActorLineID) for " + targetEmotionalState + "!");
		}
	}
}

/// <summary>
/// Pairs the Obi solver on parentObject with the ObiEmitter on that object's first child and tracks
/// how long it has been emitting. Both components are put to sleep once the particles settle or
/// maxEmitTime is exceeded.
/// </summary>
[Serializable]
public class BloodEmitter
{
	public Manager.Actors parentActor;
	public Bone_Properties.BoneType boneType;
	/// <summary>
	/// Frame of the last settle check. It starts at 0 and throttles CheckIfParticlesAreAsleep.
	/// </summary>
	int lastCheckedFrame;
	public bool isAsleep;
    public bool startedToEmit;
	public BloodEmitterType emitterType;

	public Obi.ObiSolver parentSolver;
	public Obi.ObiEmitter bloodEmitter;
	public Transform targetBoneObj;
	public float totalEmittingTime;
	public float maxEmitTime;

	public BloodEmitter(Manager.Actors selectedActor, Bone_Properties.BoneType selectedBoneType, Transform targetFollowBone, GameObject parentObject, BloodEmitterType selectedType, float emitTime)
	{
		maxEmitTime = emitTime;
		parentActor = selectedActor;
		boneType = selectedBoneType;
		targetBoneObj = targetFollowBone;
		parentSolver = parentObject.GetComponent<Obi.ObiSolver>();
		// parentObject needs at least one child, because GetChild(0) throws otherwise.
		bloodEmitter = parentObject.transform.GetChild(0).GetComponent<Obi.ObiEmitter>();
		emitterType = selectedType;
		// If the selected type is NOT pool, we add a collision listener to the parent solver. In this way the Particles know that when the collide with surfaces they need to stop/freeze in place
		if (emitterType != BloodEmitterType.Pool)
		{
			parentSolver.OnCollision += OnCollision;
		}
	}

	/// <summary>
	/// Returns false without checking when fewer than interval frames have passed since the last
	/// check. Otherwise it compares each particle's kinetic energy, 0.5 times its squared speed,
	/// with the solver's sleepThreshold and stops at the first particle above it. For example, a
	/// velocity of (0.2,0,0) gives 0.02.
	/// </summary>
	public bool CheckIfParticlesAreAsleep(int interval)
	{
		bool result = true;
		if (Time.frameCount - lastCheckedFrame < interval)
		{
			return false;
		}
		lastCheckedFrame = Time.frameCount;
		for (var i = 0; i < bloodEmitter.solverIndices.Length; i++)
		{
			var r = bloodEmitter.solverIndices[i];
			var pos = bloodEmitter.GetParticlePosition(r);
			// Particles that have dropped below y = 0 are logged and killed during the check.
			if (pos.y < 0)
			{
				Debug.LogWarning(bloodEmitter.transform.name + "(" + i + "): " + pos);
				bloodEmitter.KillParticle(r);
			}
			Vector3 vel = (Vector3)parentSolver.velocities[i];
			if (0.5f * Vector3.SqrMagnitude(vel) > parentSolver.parameters.sleepThreshold)
			{
				result = false;
				break;
			}
		}
		return result;
	}

    /// <summary>
    /// Returns false only on the update in which StopEmitter runs, and true otherwise, including
    /// later calls after the emitter is asleep. Emitting time counts from the first awake update,
    /// but settle checks start only once emission has begun and more than 3 seconds have passed.
    /// From then on, maxEmitTime forces a stop even while particles still move; a maxEmitTime below
    /// 3 takes effect only at that point.
    /// </summary>
    public bool EmitterUpdate(int interval)
    {
		// Captures the sleep flag from before this update, so the return value can tell apart the
		// update in which the emitter fell asleep.
		bool activeStateUpdate = isAsleep;
		if (!isAsleep)
        {
			// Increment the emitting time
			totalEmittingTime += Time.deltaTime;
            if (bloodEmitter.isEmitting)
            {
                // Flag that the emitter started emitting
                startedToEmit = true;
            }
            if (startedToEmit && totalEmittingTime > 3.0f)
            {
                if (CheckIfParticlesAreAsleep(interval) || totalEmittingTime > maxEmitTime)
                {
                    StopEmitter();
                }
            }
            // Follow bone pos
            bloodEmitter.transform.position = targetBoneObj.position;
            bloodEmitter.transform.rotation = targetBoneObj.rotation;
        }
        return (activeStateUpdate || !isAsleep); // Return if it JUST became asleep so we can stop updating in MainCoroutine
    }

    /// <summary>
    /// Disables the solver and emitter components and marks the emitter asleep. The warning branch
    /// covers non-pool emitters that ran longer than 5 seconds; everything else logs normally.
    /// </summary>
    public void StopEmitter()
    {
        isAsleep = true;
        parentSolver.enabled = false;
        bloodEmitter.enabled = false;

		if(totalEmittingTime > 5.0f && emitterType != BloodEmitterType.Pool)
		{
			Debug.LogWarning("Blood Emitter " + parentSolver.name + " is FORCED SLEEPING! (" + totalEmittingTime + ")");
		}
		else
		{
			Debug.Log("Blood Emitter " + parentSolver.name + " is SLEEPING! (" + totalEmittingTime + ")");
		}
	}

	// Add this emitter's particle renderer to the fluid renderer of the camera, in a free slot of its list
	public void AddParticleRendererToCamera(Camera selectedCamera)
	{
		// Does nothing when either component is missing or the renderer is already registered.
		// Otherwise it fills the first null slot, or grows the array by one, then assigns the
		// array back so the fluid renderer sees the change. For example, [A, null, B] becomes [A,
		// this, B], and [A, B] becomes [A, B, this].
		Obi.ObiSimpleFluidRenderer fluidRenderer = selectedCamera != null ? selectedCamera.GetComponent<Obi.ObiSimpleFluidRenderer>() : null;
		Obi.ObiParticleRenderer particleRenderer = bloodEmitter != null ? bloodEmitter.GetComponent<Obi.ObiParticleRenderer>() : null;
		if (fluidRenderer == null || particleRenderer == null) return;
		Obi.ObiParticleRenderer[] renderers = fluidRenderer.particleRenderers ?? new Obi.ObiParticleRenderer[0];
		if (Array.IndexOf(renderers, particleRenderer) >= 0) return;
		int freeSlot = Array.FindIndex(renderers, r => r == null);
		if (freeSlot < 0) { freeSlot = renderers.Length; Array.Resize(ref renderers, freeSlot + 1); }
		renderers[freeSlot] = particleRenderer;
		fluidRenderer.particleRenderers = renderers;
	}

	/// <summary>
	/// Contacts at a distance of zero or below, allowing for Mathf.Epsilon, count as touching, and
	/// contacts at a positive distance are ignored. A touching particle gets full atmospheric drag
	/// and zero linear and angular velocity, so it stays put. This handler is subscribed only for
	/// non-pool emitters.
	/// </summary>
	void OnCollision(Obi.ObiSolver solver, Obi.ObiSolver.ObiCollisionEventArgs contacts)
	{
		foreach (var contact in contacts.contacts)
		{
			int p = contact.particle;
			if (contact.distance + Mathf.Epsilon <= 0)
			{
				// freeze the particle:
				solver.atmosphericDrag[p] = 1;
				solver.velocities[p] = Vector3.zero;
				solver.angularVelocities[p] = Vector3.zero;
			}
		}
	}
}
