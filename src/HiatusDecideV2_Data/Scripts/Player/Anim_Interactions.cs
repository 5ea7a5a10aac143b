using UnityEngine;

/// <summary>
/// Added at runtime to each actor's model, next to its Animator: the receiver of the model's animation events, which
/// the engine calls by name on the model's GameObject. It hands each on to the actor's Player_Interactions, whose
/// handlers act on the event's state number, or moves the object that a pick-up, drop or reading clip's hand reaches.
/// </summary>
public class Anim_Interactions : MonoBehaviour
{
	Player_Interactions actorInteractions;

	Player_Interactions ActorInteractions {
		get {
			if (actorInteractions == null && transform.parent != null)
				actorInteractions = transform.parent.GetComponentInParent<Player_Interactions>();
			return actorInteractions;
		}
	}

	public void TriggerAnimEvent(int state) {
		if (ActorInteractions != null) ActorInteractions.TriggerAnimEvent(state);
	}

	public void TriggerIntroAnimEvent(int state) {
		if (ActorInteractions != null) ActorInteractions.TriggerIntroAnimEvent(state);
	}

	// The actor's interactions while its action is still the one the clip plays for: the events below do nothing once the
	// action has been cancelled, though its clip plays on.
	Player_Interactions ActorStill(PlayerActions action) {
		return ActorInteractions != null && ActorInteractions.activeActionInteraction.activePlayerAction == action ? ActorInteractions : null;
	}

	// The pick-up clips, as the hand reaches the object: it goes to the actor's inventory.
	public void PickUpObjectAnimEvent() {
		Player_Interactions actor = ActorStill(PlayerActions.PickingObject);
		if (actor != null) actor.PickUpObjectImmediately(actor.activeAction.selectedObject);
	}

	// The clips that start eating, as the hand takes the spoon: it is held in the right hand (StopEatMealAction puts it back).
	public void SnapToHandAnimEvent() {
		Player_Interactions actor = ActorStill(PlayerActions.StartEating);
		if (actor != null) ToolsActors.SnapItemToHand(actor.activeAction.selectedObject, actor.transform);
	}

	// The drop clips, as the hand reaches the place: the object leaves the inventory for it.
	public void DropObjectAnimEvent() {
		Player_Interactions actor = ActorStill(PlayerActions.DroppingObject);
		if (actor != null) actor.DropObjectImmediately();
	}

	// The reading clips, as the hand takes the book out of the actor's inventory: it is held while the actor reads, and
	// goes back to the inventory when the reading stops (StopReadingEnd).
	public void TakeObjectInHandAnimEvent() {
		Player_Interactions actor = ActorStill(PlayerActions.StartReading);
		if (actor != null) ToolsActors.SnapItemToHand(actor.activeAction.selectedObject, actor.transform);
	}
}
