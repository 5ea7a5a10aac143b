using UnityEngine;

/// <summary>
/// Added at runtime to each actor's model, next to its Animator: the receiver of the model's animation events, which
/// the engine calls by name on the model's GameObject. It hands each on to the actor's Player_Interactions, whose
/// handlers act on the event's state number.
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
}
