// The animation events of the placeholder clips, as the clip assets held them, in their plainest form: the Animator
// stand-in asks its controller's `events` for those of the state it plays and raises each as the state's normalized
// time passes it. The actors' clips call TriggerAnimEvent(state) on the model (Anim_Interactions hands it to the
// actor's Player_Interactions), and the pick-up, drop and reading clips move the object as the hand reaches it; the doors'
// clips call PlayObjectAudioEvent(track) (Obj_Anim_Interactions). The few clips that move the actor's root give that
// motion.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class AnimEvents {
	static AnimationEvent[] Trigger(params (float time, int state)[] events) {
		var list = new List<AnimationEvent>();
		foreach ((float time, int state) in events) list.Add(new AnimationEvent(time, "TriggerAnimEvent", state));
		return list.ToArray();
	}

	static AnimationEvent[] Hand(string reached) => new[] { new AnimationEvent(0.5f, "TriggerAnimEvent", 0), new AnimationEvent(0.5f, reached) };

	// The actor's action clips, by the name of the state (the PlayerActionAnims value): the first rule whose part the name
	// holds gives its events; the walk cycle, turns, stops and idles have none; any other action clip raises state 0 at
	// its middle.
	static readonly (string part, AnimationEvent[] events)[] actorRules = {
		("Locomotion.", null), ("Base Layer.Idle", null), ("TurnToWalk", null), ("StopWalk", null), ("SideStep", null),
		("KnifeAttacked", Trigger((0.5f, 0))),
		("KnifeAttack", Trigger((0.3f, 0), (0.5f, 1), (0.8f, 2))),
		("Suicide", Trigger((0.2f, 0), (0.5f, 1), (0.9f, 2))),
		("Electrocut", Trigger((0.3f, 0), (0.7f, 1))),
		("Switch", Trigger((0.3f, 0), (0.7f, 1))),
		("Suffocat", Trigger((0.3f, 0), (0.7f, 1))),
		("MakeLove", Trigger((0.3f, 0), (0.7f, 1))),
		("CarlaCallsCop", Trigger((0.3f, 0), (0.7f, 1))),
		("PassingOut", Trigger((0.3f, 0), (0.6f, 1))),
		("Shot", Trigger((0.3f, 0), (0.7f, 1))),
		// A locked door tried (its rattle, the thought or the call it leads to), a lock turned; a door opened or closed
		// ends with its clip. The first day's key: the lock turns outside, and the clip ends inside.
		("DoorLock", Trigger((0.5f, 0))),
		("UseKeyDoorIntro", Trigger((0.3f, 0), (0.95f, 0))),
		("UseKeyDoor", Trigger((0.5f, 0))),
		("Door", null),
		// Eating starts with the spoon taken in the right hand.
		("EatStart", Hand("SnapToHandAnimEvent")),
		// A pick-up or a drop: the hand reaches the object or the place at the clip's middle.
		(".PickUp", Hand("PickUpObjectAnimEvent")),
		(".Drop", Hand("DropObjectAnimEvent")),
		// The start of a reading: the hand takes the book out of the inventory, then opens it (state 0, its sound).
		("StartRead", new[] { new AnimationEvent(0.3f, "TakeObjectInHandAnimEvent"), new AnimationEvent(0.5f, "TriggerAnimEvent", 0) }),
	};
	static readonly AnimationEvent[] actorDefault = Trigger((0.5f, 0));
	static readonly Dictionary<string, AnimationEvent[]> actorCache = new Dictionary<string, AnimationEvent[]>();

	public static AnimationEvent[] Actor(string state) {
		if (actorCache.TryGetValue(state, out AnimationEvent[] found)) return found;
		AnimationEvent[] events = actorDefault;
		foreach ((string part, AnimationEvent[] rule) in actorRules)
			if (state.Contains(part)) { events = rule; break; }
		return actorCache[state] = events;
	}

	// The clips longer than the placeholder's second: the father's first speech in the office runs on past the time
	// that the office's clock counts down to (world time 0), so that Aaron can stare at the clock until then; the cop's
	// strangling of Aaron (each loop's variation) lasts while Sarah, handcuffed beside them, says her line on the watch,
	// after which her torture story ends the day.
	public static AnimationClip[] Clips() {
		var clips = new List<AnimationClip> {
			new AnimationClip { name = "FatherSpeech_Lap_01_Dream", length = 150f },
			new AnimationClip { name = "FatherSpeech_Lap_01_Real", length = 150f },
		};
		for (int variation = 1; variation <= 4; variation++) {
			clips.Add(new AnimationClip { name = "IsSuffocatingActor_0" + variation, length = 20f });
			clips.Add(new AnimationClip { name = "IsBeingSuffocated_0" + variation, length = 20f });
		}
		return clips.ToArray();
	}

	// The root motion of the actor's clips: the first day's key walks the player in through the front door; the wife's
	// step from the living room's switch toward the couch takes her off that waypoint.
	public static Vector3 Motion(string state) => state == "Base Layer.UseKeyDoorIntro" ? Vector3.forward * 2.5f
		: state == "Base Layer.Reaction_WifeSequence_SwitchToCouch" ? Vector3.forward : Vector3.zero;

	// The doors' clips: the handle and the swing as a door opens, the swing and the latch as it closes, the crash of a
	// break (TrackID DoorOpen 0, DoorClose 1, DoorBreak 3, DoorHandle 4, DoorCloseEnd 5). The elevator's doors are sounded
	// by the Manager that runs them; the sliding doors open by themselves.
	static AnimationEvent Sound(float time, int track) => new AnimationEvent(time, "PlayObjectAudioEvent", track);
	static readonly AnimationEvent[] doorOpen = { Sound(0.05f, 4), Sound(0.15f, 0) };
	static readonly AnimationEvent[] doorClose = { Sound(0.1f, 1), Sound(0.9f, 5) };
	static readonly AnimationEvent[] doorBreak = { Sound(0.2f, 3) };

	public static AnimationEvent[] Door(string state) {
		if (!state.StartsWith("Base Layer.Door.") || state.Contains("Idle") || state.Contains("Elevator") || state.Contains("Sliding")) return null;
		if (state.Contains("Break")) return doorBreak;
		if (state.Contains("Close")) return doorClose;
		return state.Contains("Open") ? doorOpen : null;
	}
}
