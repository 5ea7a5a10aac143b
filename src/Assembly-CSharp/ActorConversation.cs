/*
 * Holds the two dialog participants, owner at index 0 and joiner at 1, with the chosen dialog and
 * its interactions; the constructor used sets isAnimationConversation.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class ActorConversation
{
	public List<Transform> dialogActors = new List<Transform>();
	public actorDialog selectedDialog;
	public bool isAnimationConversation;
	public Dialog_Interactions currentDialogInteractions;
	
	/// <summary>
	/// Stays a fresh default PlayerAction when the first constructor is used; only the animated
	/// constructor touches it.
	/// </summary>
	private PlayerAction activeConversationAction = new PlayerAction();
	
	public ActorConversation(Transform dialogOwner, Transform dialogJoiner, actorDialog selectedDialog, Dialog_Interactions selectedDialogInteractions)
	{
		dialogActors.Add(dialogOwner);
		dialogActors.Add(dialogJoiner);
		this.selectedDialog = selectedDialog;
		this.currentDialogInteractions = selectedDialogInteractions;
		isAnimationConversation = false;
	}
	
	public ActorConversation(Transform dialogOwner, Transform dialogJoiner, actorDialog selectedDialog, Dialog_Interactions selectedDialogInteractions, PlayerAction activeConversationAction)
	{
		dialogActors.Add(dialogOwner);
		dialogActors.Add(dialogJoiner);
		this.selectedDialog = selectedDialog;
		this.currentDialogInteractions = selectedDialogInteractions;
		isAnimationConversation = true;
		// Calls Clone on this field's own instance with the passed action instead of storing the
		// argument reference.
		this.activeConversationAction.Clone(activeConversationAction);
	}
}
