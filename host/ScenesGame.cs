// The game scenes, in their plainest working form: Apartment_02 + Apartment_Static, Apartment_Alone +
// Apartment_Alone_Static, Office + Library_Static. Only what the code looks up or reads: the AssetManager and the
// references its manager reads, the actors (ACTOR_*) with their components, colliders and bones, the floor of each room
// (a box on the hotspot layer 12, tagged Floor, with its Hotspot_Properties), the floor references, the doors, the
// elevator, and the interactive objects with their Obj_Properties_Class. Art is a blank placeholder.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using Loc = Manager.currentLocation;
using OC = Obj_Properties_Class.objectClassList;
using UT = Obj_Properties_Class.usableTypeList;

public static partial class Scenes {
	const int LayerHotspot = 12;

	static partial void RegisterGameScenes() {
		// The layers the code uses by number: 11 for the pick-ups in the world and 17 for those shown in the inventory
		// (Obj_Properties_Class.UpdatePickUpObjectRenderProperties), 12 for the floors (ToolsObject.GetSelectedPosHotspot);
		// all three are ones the mouse raycast hits (Manager.maskMouseRaycastDefault).
		LayerMask.SetLayerName(11, "DynamicObjs");
		LayerMask.SetLayerName(LayerHotspot, "Collision");
		LayerMask.SetLayerName(17, "UI_Objects");
		EngineLoop.RegisterResource("Host/ActorModel", BuildActorModel);
		EngineLoop.RegisterResource("Host/PhoneMessage", BuildPhoneMessage);
		EngineLoop.RegisterScene("Apartment_02", BuildApartment);
		EngineLoop.RegisterScene("Apartment_Static", () => { });
		EngineLoop.RegisterScene("Apartment_Alone", BuildApartmentAlone);
		EngineLoop.RegisterScene("Apartment_Alone_Static", () => { });
		EngineLoop.RegisterScene("Office", BuildOffice);
		EngineLoop.RegisterScene("Library_Static", () => { });
	}

	#region Builder helpers
	static GameObject Make(string name, Transform parent = null, Vector3 position = default, string tag = null, int layer = -1) {
		var go = new GameObject(name);
		if (parent != null) go.transform.SetParent(parent, false);
		go.transform.position = position;
		if (tag != null) go.tag = tag;
		if (layer >= 0) go.layer = layer;
		return go;
	}

	static Transform Point(string name, Transform parent, Vector3 position) => Make(name, parent, position).transform;

	// A component as the scene file holds it: its serialized fields of [Serializable] classes and lists are instances.
	static T Add<T>(GameObject go) where T : Component {
		T c = go.AddComponent<T>();
		Serialized(c, 0);
		return c;
	}

	static void Serialized(object target, int depth) {
		if (depth > 6) return;
		for (Type t = target.GetType(); t != null && t.Assembly != typeof(UnityEngine.Object).Assembly && t != typeof(object); t = t.BaseType) {
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
				if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false))) continue;
				Type ft = f.FieldType;
				object value = f.GetValue(target);
				if (ft == typeof(string)) { if (value == null) f.SetValue(target, ""); continue; }
				if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) { if (value == null) f.SetValue(target, Activator.CreateInstance(ft)); continue; }
				if (ft.IsArray && ft.GetArrayRank() == 1) { if (value == null) f.SetValue(target, Array.CreateInstance(ft.GetElementType(), 0)); continue; }
				if (!ft.IsClass || ft.IsAbstract || typeof(UnityEngine.Object).IsAssignableFrom(ft) || typeof(Delegate).IsAssignableFrom(ft)
					|| !ft.IsDefined(typeof(SerializableAttribute), false)) continue;
				if (value == null) {
					value = ft.GetConstructor(Type.EmptyTypes) != null ? Activator.CreateInstance(ft) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(ft);
					f.SetValue(target, value);
				}
				Serialized(value, depth + 1);
			}
		}
	}

	static BoxCollider Box(GameObject go, Vector3 size, Vector3 center = default) {
		var box = go.AddComponent<BoxCollider>();
		box.size = size;
		box.center = center;
		return box;
	}

	// The parts (meshes, bones, colliders, animators, lights, texts) a component or an object's variables name, as blank
	// children; the fields that hold runtime state (users, the parent objects, the current and last ones) stay empty.
	static void Parts(object variables, Transform owner, int depth = 0) {
		for (Type vt = variables.GetType(); vt != null && vt != typeof(MonoBehaviour) && vt != typeof(object); vt = vt.BaseType)
		foreach (FieldInfo f in vt.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
			if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) continue;
			string n = f.Name.ToLowerInvariant();
			if (n.StartsWith("parent") || n.Contains("current") || n.Contains("user") || n.Contains("last") || n.StartsWith("active")) continue;
			Type t = f.FieldType;
			object value = f.GetValue(variables);
			if (t == typeof(GameObject)) { if (value == null) f.SetValue(variables, Make(f.Name, owner, owner.position)); }
			else if (t == typeof(Transform)) { if (value == null) f.SetValue(variables, Point(f.Name, owner, owner.position)); }
			else if (typeof(Component).IsAssignableFrom(t) && t.Assembly == typeof(GameObject).Assembly) {
				Type made = t == typeof(Collider) ? typeof(BoxCollider) : t == typeof(Renderer) ? typeof(MeshRenderer) : t;
				if (value == null && !made.IsAbstract) f.SetValue(variables, Make(f.Name, owner, owner.position).AddComponent(made));
			}
			else if (depth < 2 && value != null && t.IsClass && !typeof(UnityEngine.Object).IsAssignableFrom(t) && t.IsDefined(typeof(SerializableAttribute), false))
				Parts(value, owner, depth + 1);
		}
	}

	// The level's ambient sound emitters (AudioEventInstance), those whose ID the filter selects.
	static void Ambience(Transform parent, Func<string, bool> select) {
		foreach (AudioEventInstanceID id in Enum.GetValues(typeof(AudioEventInstanceID)))
			if (!id.ToString().StartsWith("BED_") && select(id.ToString()))
				Add<AudioEventInstance>(Make("Ambience_" + id, parent)).eventID = id;
	}

	static T Manager<T>(string name = "AssetManager") where T : Component => Add<T>(Make(name));
	#endregion

	#region Rooms: floors with hotspots, floor references
	// A room: the floor box on the hotspot layer (tag Floor, its top at y = 0) with the room's hotspot, and its camera target.
	static Hotspot_Properties Room(Transform parent, Loc location, Vector3 center, Vector3 size) {
		GameObject floor = Make("Floor_" + location, parent, center, "Floor", LayerHotspot);
		NavMeshBake.AddFloor(Box(floor, new Vector3(size.x, 0.1f, size.z), new Vector3(0f, -0.06f, 0f))); // where the actors walk
		var properties = Add<Hotspot_Properties>(floor);
		properties.hotspot.location = location;
		properties.hotspot.connectedLocations = new List<Loc>(Connected(location));
		// The main camera takes the target's x, z and rotation, at its own height: it looks down onto the room from the south.
		properties.hotspot.cameraTarget = Point("CameraTarget_" + location, floor.transform, center + new Vector3(0f, 1f, -3.5f));
		properties.hotspot.cameraTarget.rotation = Quaternion.Euler(60f, 0f, 0f);
		return properties;
	}

	// The rooms each room opens onto (ToolsActors.GetConnectionDoor looks for a room two have in common): the elevator and
	// the hall, the hall with the entry by the front door, and behind it the kitchen and living room, which open onto the
	// bedroom, the bathroom and the closet.
	static Loc[] Connected(Loc location) => location switch {
		Loc.Elevator => new[] { Loc.Outside },
		Loc.Outside => new[] { Loc.Elevator, Loc.Entry, Loc.Kitchen },
		Loc.Entry => new[] { Loc.Outside, Loc.Kitchen },
		Loc.Kitchen => new[] { Loc.Entry, Loc.Outside, Loc.Bedroom, Loc.Bathroom, Loc.Closet },
		Loc.Bedroom or Loc.Bathroom or Loc.Closet => new[] { Loc.Kitchen },
		_ => new Loc[0],
	};

	static Floor_Reference FloorReference(string name, Transform parent, Vector3 position, bool electrocuted = false) {
		GameObject go = Make(name, parent, position);
		var reference = Add<Floor_Reference>(go);
		reference.isElectrocutionRef = electrocuted;
		reference.refPelvis = Point("Ref_Pelvis", go.transform, position);
		reference.refLookAtPivot = Point("Ref_LookAt", go.transform, position + Vector3.forward);
		reference.refStanding = Point("Ref_Standing", go.transform, position + Vector3.right * 0.6f);
		reference.refTalkLeft = Point("Ref_TalkLeft", go.transform, position + Vector3.left * 0.8f);
		reference.refTalkRight = Point("Ref_TalkRight", go.transform, position + Vector3.right * 0.8f);
		reference.refTrigger = Point("Ref_Trigger", go.transform, position);
		return reference;
	}

	// The electrocuted actor's reference lies where he falls: on the pivot of the broken switch that electrocutes him.
	static void FloorReferences(Floor_Reference_Manager references, Transform parent, Vector3 electrocuted, params Vector3[] positions) {
		for (int i = 0; i < positions.Length; i++) references.allAvailableFloorReferences.Add(FloorReference("FloorRef_" + i, parent, positions[i]));
		references.electrocutedFloorReference = FloorReference("FloorRefPrefab_Electrocuted", parent, electrocuted, true);
		// Where the cop handcuffs the wife to question her alone, while Aaron hides in the closet: in the living room.
		Floor_Reference wifeAlone = FloorReference("FloorRef_WifeInterrogatedAlone", parent, new Vector3(3f, 0f, 1.5f));
		wifeAlone.isWifeInterrogatedAloneRef = true;
		references.allAvailableFloorReferences.Add(wifeAlone);
		// Where a knife attack takes place (the attacker on the reference, facing its victim half a metre ahead): in the
		// kitchen and by the couch, each way round.
		foreach ((Vector3 position, float facing) in new[] { (new Vector3(3f, 0f, -1f), 90f), (new Vector3(5f, 0f, 1f), 270f) }) {
			Floor_Reference knifeAttack = FloorReference("FloorRef_KnifeAttack", parent, position);
			knifeAttack.referenceType = Floor_Reference.FloorRefType.KnifeAttack;
			knifeAttack.transform.rotation = Quaternion.Euler(0f, facing, 0f);
			references.allAvailableFloorReferences.Add(knifeAttack);
		}
	}
	#endregion

	#region Actors
	// The body the actors instantiate (Player_Properties.actorModelPrefab): an Animator over bones named after the human
	// bones, with capsule colliders and rigidbodies, and the named meshes Player_Properties looks up.
	static UnityEngine.Object BuildActorModel() {
		GameObject model = Make("ActorModel");
		model.AddComponent<Animator>();
		Transform hips = Bone(model.transform, "Hips", 0.95f);
		Transform spine = Bone(hips, "Spine", 0.15f);
		Transform neck = Bone(spine, "Neck", 0.4f);
		Bone(neck, "Head", 0.1f);
		foreach (string side in new[] { "Left", "Right" }) {
			float x = side == "Left" ? -0.2f : 0.2f;
			Transform shoulder = Bone(spine, side + "Shoulder", 0.35f, x * 0.5f);
			Transform upperArm = Bone(shoulder, side + "UpperArm", 0f, x * 0.5f);
			Transform lowerArm = Bone(upperArm, side + "LowerArm", -0.28f);
			Transform hand = Bone(lowerArm, side + "Hand", -0.25f);
			Bone(hand, side + "IndexProximal", -0.08f);
			Transform upperLeg = Bone(hips, side + "UpperLeg", -0.05f, x * 0.5f);
			Transform lowerLeg = Bone(upperLeg, side + "LowerLeg", -0.42f);
			Bone(lowerLeg, side + "Foot", -0.42f);
		}
		Make("GunBone", hips);
		foreach (string mesh in new[] { "Head", "Arms", "SkinnedDecalMesh_Suicide", "SkinnedDecalMesh_Stabbed", "SkinnedDecalMesh_ThroathCut",
			"SkinnedDecalMesh_Shot_Head", "SkinnedDecalMesh_Shot_Leg_Left", "SkinnedDecalMesh_Shot_Leg_Right", "SkinnedDecalMesh_Shot_Arm_Left",
			"SkinnedDecalMesh_Shot_Arm_Right", "SkinnedDecalMesh_Shot_Torso", "SkinnedDecalMesh_Shot", "SkinnedDecalMesh_Suicide_Fail",
			"SkinnedDecalMesh_Suicide_01", "SkinnedDecalMesh_StabSelf", "SkinnedDecalMesh_SlitThroat", "SkinnedDecalMesh_Splatter", "Torso_Dream", "Torso_Real" })
			Make(mesh, model.transform).AddComponent<SkinnedMeshRenderer>();
		Make("Father_Hair", Make("Player Head", Make("Player Neck", Make("Player Spine1", Make("Player Spine", Make("Player Pelvis", Make("Player", model.transform).transform).transform).transform).transform).transform).transform);
		return model;
	}

	static Transform Bone(Transform parent, string bone, float up, float side = 0f) {
		GameObject go = Make(bone, parent);
		go.transform.localPosition = new Vector3(side, up, 0f);
		var capsule = go.AddComponent<CapsuleCollider>();
		capsule.radius = 0.08f;
		capsule.height = 0.3f;
		go.AddComponent<Rigidbody>().isKinematic = true;
		// Which part of the body the collider is, for shots, blood and reactions.
		Add<Bone_Properties>(go).thisBone.boneType = bone == "Head" ? Bone_Properties.BoneType.Head : bone == "Neck" ? Bone_Properties.BoneType.Neck
			: bone.Contains("Leg") || bone.Contains("Foot") ? Bone_Properties.BoneType.Leg : bone == "Hips" || bone == "Spine" ? Bone_Properties.BoneType.Torso
			: Bone_Properties.BoneType.Arm;
		return go.transform;
	}

	// The actors' animator controller (Manager.playerAnimatorController, set on each actor's model) as a plain state
	// graph: "doAction" enters the state of the PlayerActionAnim parameter, "doReturnToIdle" the idle; a turn to walk
	// goes on into the walk cycle, and any other action returns to the idle when its clip ends. Entering a state is
	// what the controller's state behaviour reports to the actor's AnimController (GetOnStateEnter).
	static readonly int idleHash = Animator.StringToHash("Base Layer.Idle");
	static readonly int walkHash = Animator.StringToHash("Base Layer.Locomotion.Walk.WalkRun");

	static void ActorAnimatorGraph(RuntimeAnimatorController controller) {
		if (controller == null || controller.transitions != null) return;
		controller.entryStates = new[] { "Base Layer.Idle", torsoIdle };
		controller.events = AnimEvents.Actor;
		controller.motions = AnimEvents.Motion;
		controller.animationClips = AnimEvents.Clips();
		controller.transitions = (animator, layer) => {
			if (layer == (int)AnimLayer.TorsoLayer) return TorsoTransition(animator);
			if (layer != 0) return null;
			if (animator.GetBool("doReturnToIdle")) { animator.ResetTrigger("doReturnToIdle"); return "Base Layer.Idle"; }
			if (animator.GetBool("doAction") || animator.GetBool("doActionFast")) {
				animator.ResetTrigger("doAction");
				animator.ResetTrigger("doActionFast");
				PlayerActions playerAction = (PlayerActions)animator.GetInteger("PlayerAction");
				if (playerAction == PlayerActions.LookingAtTarget || playerAction == PlayerActions.AligningToTarget)
					return TurnSpotState(TurnSpot(animator.GetFloat("turnDirection")));
				if (playerAction == PlayerActions.OpeningContainer || playerAction == PlayerActions.ClosingContainer)
					return ContainerState(playerAction == PlayerActions.OpeningContainer ? "Open_" : "Close_", ContainerAnim(animator.GetInteger("containerID")));
				// An action the code gives no animation of its own (stopping to read) plays the clip named after the action.
				PlayerActionAnims anim = (PlayerActionAnims)animator.GetInteger("PlayerActionAnim");
				return ActionState(anim == PlayerActionAnims.None ? playerAction.ToString() : anim.ToString());
			}
			AnimatorStateInfo state = animator.GetCurrentAnimatorStateInfo(0);
			if (state.fullPathHash == idleHash || state.fullPathHash == walkHash || state.normalizedTime < 1f) return null;
			if (containerIdles.Contains(state.fullPathHash)) return null;
			if (containerIdleAfterOpen.TryGetValue(state.fullPathHash, out string idle)) return idle;
			return state.IsName("Base Layer.Locomotion.TurnToWalk") ? "Base Layer.Locomotion.Walk.WalkRun" : "Base Layer.Idle";
		};
		controller.onStateEnter = (animator, state, layer) => {
			AnimController actor = animator.GetComponentInParent<AnimController>();
			if (actor != null) actor.GetOnStateEnter(state, layer);
		};
	}

	// The torso layer, over the body's: "doActionTorso" plays the action (a reaction) on the upper body, which returns to
	// the torso's idle when its clip ends or on "doReturnToIdleTorso".
	const string torsoIdle = "TorsoLayer.Idle";
	static string TorsoState(string action) => "TorsoLayer." + action;

	static string TorsoTransition(Animator animator) {
		if (animator.GetBool("doReturnToIdleTorso")) { animator.ResetTrigger("doReturnToIdleTorso"); return torsoIdle; }
		if (animator.GetBool("doActionTorso")) {
			animator.ResetTrigger("doActionTorso");
			return TorsoState(((PlayerActionAnims)animator.GetInteger("PlayerActionAnim")).ToString());
		}
		AnimatorStateInfo state = animator.GetCurrentAnimatorStateInfo((int)AnimLayer.TorsoLayer);
		return state.IsName(torsoIdle) || state.normalizedTime < 1f ? null : torsoIdle;
	}

	// The container states by the "containerID" that Player_Interactions.SetContainerIDAnim sets: each opens, stays in its
	// idle while the actor uses the container (Animation_Manager's OpenContainer idles) and closes.
	static readonly Dictionary<int, string> containerAnims = new Dictionary<int, string> {
		{ 0, "Default" }, { 10, "VentEntry" }, { 11, "VentBedroom" }, { 12, "VentBathroom" }, { 20, "Fridge" }, { 30, "Cabinet" }, { 40, "Toilet" }, { 50, "Drawer" } };

	// A turn on the spot plays the turn closest to the "turnDirection" angle (a right turn is the left one mirrored).
	static readonly int[] turnSpots = { 22, 45, 90, 135, 180 };

	static int TurnSpot(float angle) {
		int best = turnSpots[0];
		foreach (int turn in turnSpots) if (Mathf.Abs(Mathf.Abs(angle) - turn) < Mathf.Abs(Mathf.Abs(angle) - best)) best = turn;
		return best;
	}

	static string TurnSpotState(int turn) => "Base Layer.Locomotion.TurnOnSpot.TurnSpot_Left_" + turn;
	static string ContainerAnim(int containerID) => containerAnims.TryGetValue(containerID, out string name) ? name : "Default";
	static string ContainerState(string step, string container) => "Base Layer.OpenContainer." + step + container;
	// An opened container's idle, by the hash of its opening state; the idles the actor stays in.
	static readonly Dictionary<int, string> containerIdleAfterOpen = containerAnims.Values.ToDictionary(
		container => Animator.StringToHash(ContainerState("Open_", container)), container => ContainerState("Idle_", container));
	static readonly HashSet<int> containerIdles = new HashSet<int>(containerAnims.Values.Select(container => Animator.StringToHash(ContainerState("Idle_", container))));

	// The state an action animation plays (the turns into a walk are in the locomotion machine).
	static string ActionState(string action) => "Base Layer." + (action.StartsWith("TurnToWalk") ? "Locomotion." : "") + action;

	// The catalog the editor extracts from the controller into Animation_Manager.allAnimStates: each state of the graph
	// above by its full path, with the exit time of its transition on (the end of its clip).
	public static void ActorStateCatalog(Animation_Manager animationManager) {
		var names = new List<string> { "Base Layer.Idle", "Base Layer.Locomotion.Walk.WalkRun", torsoIdle };
		foreach (string action in Enum.GetNames(typeof(PlayerActionAnims))) names.AddRange(new[] { ActionState(action), TorsoState(action) });
		foreach (string action in Enum.GetNames(typeof(PlayerActions))) names.Add(ActionState(action));
		foreach (string container in containerAnims.Values)
			foreach (string step in new[] { "Open_", "Idle_", "Close_" }) names.Add(ContainerState(step, container));
		foreach (int turn in turnSpots) names.Add(TurnSpotState(turn));
		foreach (string name in names)
			animationManager.allAnimStates.Add(new Animation_Manager.AnimationStateCatalog { name = name, hash = Animator.StringToHash(name) });
	}

	static Player_Properties Actor(string name, string layer, Vector3 position) {
		GameObject go = Make(name, null, position, "Character", LayerMask.NameToLayer(layer));
		var capsule = go.AddComponent<CapsuleCollider>();
		capsule.radius = 0.25f;
		capsule.height = 1.8f;
		capsule.center = new Vector3(0f, 0.9f, 0f);
		go.AddComponent<NavMeshAgent>();
		// The actors the level sets up animate; the root motion pass of the animator calls AnimController.OnAnimatorMove,
		// which moves the actor (the cop's wife is only a voice on the phone).
		if (name != "ACTOR_COP_WIFE") go.AddComponent<Animator>();
		var rigidbody = go.AddComponent<Rigidbody>();
		rigidbody.isKinematic = true;
		var properties = Add<Player_Properties>(go);
		GameObject managerObject = GameObject.FindWithTag("PlayerInputReader");
		if (managerObject != null) ActorAnimatorGraph(managerObject.GetComponent<global::Manager>().playerAnimatorController);
		properties.actorModelPrefab = Resources.Load<GameObject>("Host/ActorModel");
		properties.actorPhysicMaterial = new PhysicMaterial();
		var interactions = Add<Player_Interactions>(go);
		// The content the scene holds for the actor until the level setup assigns the actor's story content.
		properties.currentActorContent.actor = name == "ACTOR_PLAYER" ? global::Manager.Actors.Player : name == "ACTOR_WIFE" ? global::Manager.Actors.Wife
			: name == "ACTOR_COP" ? global::Manager.Actors.Cop : name == "ACTOR_FATHER" ? global::Manager.Actors.Father : global::Manager.Actors.None;
		properties.currentActorContent.actorTransform = go.transform;
		properties.currentActorContent.playerProperties = properties;
		properties.currentActorContent.playerInteractions = interactions;
		Add<AnimController>(go);
		Add<AnimMatchTarget>(go);
		Add<Dialog_Interactions>(go);
		Add<Use_Interactions>(go);
		if (name == "ACTOR_PLAYER") {
			Add<Player_Navigation>(go);
			Add<ShadowRayScanForTargets>(go);
			SceneCamera("Camera_Head", go.transform).transform.position = position + new Vector3(0f, 1.7f, 0.2f);
			SceneCamera("Camera_Pelvis", go.transform).transform.position = position + new Vector3(0f, 1f, 0.5f);
		}
		return properties;
	}
	#endregion

	#region Objects
	// An interactive object: tag Object, a box collider, its class, use and ID; non pick-ups get a pivot (tag Trigger)
	// on the floor in front of them and a text snap center.
	static Obj_Properties_Class Obj(string name, Transform parent, Vector3 position, OC objectClass, UT usable, ObjectID id) {
		GameObject go = Make(name, parent, position, "Object", LayerMask.NameToLayer("DynamicObjs"));
		Box(go, objectClass == OC.PickUp ? new Vector3(0.15f, 0.15f, 0.15f) : new Vector3(0.4f, 0.4f, 0.4f)); // a pick-up fits in a hand
		var obj = Add<Obj_Properties_Class>(go);
		obj.objectClass = objectClass;
		obj.usableType = usable;
		obj.baseDescription.objectID = id;
		if (objectClass == OC.PickUp) {
			obj.pickUpProperties.meshParent = Make("Mesh", go.transform, position);
			obj.pickUpProperties.boneHandSnapOffset = Point("BoneOffset", go.transform, position);
			obj.pickUpProperties.currentParentType = Obj_Properties_Class.PickUpParent.Floor;
		} else {
			Point("SnapCenter", go.transform, position);
			obj.basicProperties.textSnapCenter = Point("TextSnapCenter", go.transform, position + Vector3.up * 0.3f);
			if (objectClass != OC.Door && objectClass != OC.Sit)
				Make("Trigger", go.transform, new Vector3(position.x, 0f, position.z + 0.6f), "Trigger");
		}
		switch (usable) {
			case UT.Book: Parts(obj.bookVariables, go.transform); break;
			case UT.Candle:
				Parts(obj.candleVariables, go.transform);
				Add<Candle_Flicker>(obj.candleVariables.light.gameObject).candleLight = obj.candleVariables.light;
				break;
			case UT.Flower: Parts(obj.flowerVariables, go.transform); break;
			case UT.Gun: Parts(obj.gunVariables, go.transform); break;
			case UT.Handcuffs:
				Parts(obj.handcuffVariables, go.transform);
				((BoxCollider)obj.handcuffVariables.colliderInventory).size = Vector3.one * 0.15f; // the pair's own size on an inventory slot
				break;
			case UT.Knife: Parts(obj.knifeVariables, go.transform); break;
			case UT.Mug: Parts(obj.mugVariables, go.transform); break;
			case UT.Painting: Parts(obj.paintingVariables, go.transform); break;
			case UT.Phone: Parts(obj.phoneVariables, go.transform); break;
			case UT.Plate: Parts(obj.plateVariables, go.transform); break;
			case UT.Present: Parts(obj.presentVariables, go.transform); break;
		}
		if (id == ObjectID.Keys) Parts(obj.keyVariables, go.transform);
		if (objectClass == OC.BoltLock) Parts(obj.boltLockProperties, go.transform);
		if (objectClass == OC.Container || objectClass == OC.DropSurface) {
			obj.containerProperties.objAnimator = go.AddComponent<Animator>();
			Parts(obj.containerProperties, go.transform);
			for (int i = 0; i < 4; i++) Make("Slot_" + i, go.transform, position + new Vector3(i * 0.1f - 0.15f, 0.2f, 0f), "Slot_Object");
			if (objectClass == OC.Container) {
				obj.basicProperties.staticPivotList.Add(Point("Pivot", go.transform, new Vector3(position.x, 0f, position.z + 0.6f)));
				obj.basicProperties.staticPivotList[0].rotation = Quaternion.Euler(0f, 180f, 0f); // the actor standing there faces the container
				// The close-up stands above the container's front (its pivot's side, before the actor standing there), looking
				// down into it.
				obj.basicProperties.detailCam = SceneCamera("DetailCam", go.transform);
				obj.basicProperties.detailCam.transform.position = position + new Vector3(0f, 1f, 0.3f);
				obj.basicProperties.detailCam.transform.LookAt(position + Vector3.up * 0.2f);
			}
		}
		return obj;
	}

	// The doors' animator controller as a plain state graph: "doActionFast" goes straight to the idle the DoorAnim
	// parameter ends in, "doAction" plays that animation first; the idles are those doorPropertiesClass.InitializeDoor lists.
	static RuntimeAnimatorController doorController;

	static RuntimeAnimatorController DoorAnimatorGraph() {
		if (doorController != null) return doorController;
		var ends = new Dictionary<int, string>();
		doorController = new RuntimeAnimatorController { name = "Door_AnimatorController", entryStates = new[] { "Base Layer.Door.IdleClose" } };
		doorController.events = AnimEvents.Door;
		doorController.transitions = (animator, layer) => {
			if (layer != 0) return null;
			bool fast = animator.GetBool("doActionFast");
			if (fast || animator.GetBool("doAction")) {
				animator.ResetTrigger("doAction");
				animator.ResetTrigger("doActionFast");
				string animation = ((Obj_Properties_Class.DoorAnimation)animator.GetInteger("DoorAnim")).ToString();
				bool close = animation.Contains("Close") || animation.StartsWith("Break") == false && animation.Contains("Open") == false;
				animator.GetComponent<BoxCollider>().enabled = close; // the leaf swings out of the doorway, and back
				string idle = animation.StartsWith("Elevator") ? (close ? "Base Layer.Elevator.IdleElevatorClose" : "Base Layer.Elevator.IdleElevatorOpen")
					: animation.StartsWith("Sliding") ? (close ? "Base Layer.Door.IdleSlidingClose" : "Base Layer.Door.IdleSlidingOpen")
					: close ? "Base Layer.Door.IdleClose" : animation.Contains("Out") ? "Base Layer.Door.IdleOpenOut" : "Base Layer.Door.IdleOpenIn";
				if (fast) return idle;
				ends[Animator.StringToHash("Base Layer.Door." + animation)] = idle;
				return "Base Layer.Door." + animation;
			}
			AnimatorStateInfo state = animator.GetCurrentAnimatorStateInfo(0);
			return state.normalizedTime >= 1f && ends.TryGetValue(state.fullPathHash, out string end) ? end : null;
		};
		return doorController;
	}

	// A door: the actors cross it along x (or along z when crossZ), between its entry and exit triggers on the floor.
	static Obj_Properties_Class Door(string name, Transform parent, Vector3 position, Loc location, bool sliding = false, string lockName = null, bool crossZ = false) {
		Vector3 across = crossZ ? Vector3.forward : Vector3.right, side = crossZ ? Vector3.right : Vector3.forward;
		Obj_Properties_Class door = Obj(name, parent, position, OC.Door, UT.None, ObjectID.Door);
		Transform pivot = Point("DoorPivot", door.transform, position);
		Make("DoorLeaf", pivot, position); // its angle is the door's opening (doorPropertiesClass.InternalGetCurrentDoorAngle)
		var properties = door.doorProperties;
		properties.location = location;
		properties.doorState = Obj_Properties_Class.DoorState.Closed;
		properties.isSlidingDoor = sliding;
		properties.isAutomatic = sliding;
		properties.doorMoveTransform = pivot;
		pivot.gameObject.AddComponent<Animator>().runtimeAnimatorController = DoorAnimatorGraph();
		Add<Obj_Anim_Interactions>(pivot.gameObject);
		properties.doorCollider = Box(pivot.gameObject, side + across * 0.1f + Vector3.up * 2f, Vector3.up);
		properties.doorBaseCollider = Box(Make("DoorBase", door.transform, position), side + across * 0.3f + Vector3.up * 0.1f);
		Vector3 floor = new Vector3(position.x, 0f, position.z);
		// The entry triggers stand in the door's own room (the front door's inside the apartment); the elevator's cabin
		// lies behind its sliding door, the other rooms ahead of theirs. The far side's stand off the door's swing, nearer
		// (an actor waiting at the front door stands within 0.6 of it: Story_Cop.ActorPropertyManager).
		Vector3 inward = sliding ? -across : across;
		properties.triggerEntry = Point("TriggerEntry", door.transform, floor + inward * 0.7f);
		properties.triggerExit = Point("TriggerExit", door.transform, floor - inward * 0.5f);
		NavMeshBake.AddDoorway(properties.triggerEntry, properties.triggerExit); // walks between rooms that no door joins pass through here
		properties.triggerSideStepEntry = Point("TriggerSideStepEntry", door.transform, floor + inward * 0.7f + side * 0.6f);
		properties.triggerSideStepExit = Point("TriggerSideStepExit", door.transform, floor - inward * 0.5f + side * 0.6f);
		properties.handleEntryIKLeftHand = Point("HandleEntryIKLeft", door.transform, position);
		properties.handleEntryIKRightHand = Point("HandleEntryIKRight", door.transform, position);
		properties.handleExitIKLeftHand = Point("HandleExitIKLeft", door.transform, position);
		properties.handleExitIKRightHand = Point("HandleExitIKRight", door.transform, position);
		if (lockName != null) {
			Obj_Properties_Class boltLock = Obj(lockName, parent, position + Vector3.up * 1.2f + across * 0.1f, OC.BoltLock, UT.None, ObjectID.BoltLock);
			boltLock.boltLockProperties.parentDoorProperties = door;
			Add<Obj_Anim_Interactions>(boltLock.boltLockProperties.objAnimator.gameObject);
			GameObject mesh = boltLock.boltLockProperties.boltLockMesh;
			mesh.AddComponent<Rigidbody>().isKinematic = true;
			Box(mesh, new Vector3(0.1f, 0.05f, 0.05f));
			Add<Obj_CollisionPointer>(mesh).parentObjProperties = boltLock;
			boltLock.basicProperties.staticPivotList.Add(properties.triggerEntry); // worked from inside
			properties.doorLockObject = boltLock;
		}
		return door;
	}

	// The elevator door, with the mirror planes Manager.InitializeElevatorDoors finds by path.
	static Obj_Properties_Class ElevatorDoor(Transform parent, Vector3 position) {
		Obj_Properties_Class door = Door("Door_Elevator", null, position, Loc.Elevator, true);
		Transform bone = Point("Obj_DoorElevator_Bone", door.doorProperties.doorMoveTransform, position);
		Make("Obj_MirrorPlane", Point("Bone_DoorLeft", bone, position));
		Make("Obj_MirrorPlane", Point("Bone_DoorRight", bone, position));
		return door;
	}

	static Obj_Properties_Class Switch(string name, Transform parent, Vector3 position, Loc location) {
		Obj_Properties_Class light = Obj(name, parent, position, OC.Static, UT.Switch, ObjectID.Switch);
		light.switchProperties.location = location;
		light.switchProperties.switchLights.Add(Make("Light", light.transform, position + Vector3.up).AddComponent<Light>());
		light.switchProperties.handIKTarget = Point("HandIKTarget", light.transform, position);
		foreach (Hotspot_Properties room in parent.GetComponentsInChildren<Hotspot_Properties>()) // the room's switch, that an actor standing in it turns on
			if (room.hotspot.location == location) room.hotspot.lightSwitch = light;
		return light;
	}

	static Obj_Properties_Class Clock(string name, Transform parent, Vector3 position, OC objectClass) {
		Obj_Properties_Class clock = Obj(name, parent, position, objectClass, UT.Clock, objectClass == OC.PickUp ? ObjectID.Watch : ObjectID.Clock);
		// The pocket watch is smaller than a hand's pick-up: its close-up (a clock's 26.3 degrees, 0.3 above it) shows the
		// stage around it, where a click puts it away.
		if (objectClass == OC.PickUp) clock.GetComponent<BoxCollider>().size = new Vector3(0.05f, 0.02f, 0.05f);
		Clock_Manager face = clock.clockVariables.clockManager = Add<Clock_Manager>(Make("Clock", clock.transform, position));
		face.handMinutes = Point("Hand_Minutes", face.transform, position);
		face.handSeconds = Point("Hand_Seconds", face.transform, position);
		clock.clockVariables.clockColor = Make("ClockColor", clock.transform, position);
		clock.clockVariables.clockBlack = Make("ClockBlack", clock.transform, position);
		return clock;
	}
	#endregion

	#region Apartment
	// The objects of a level, by the name of the field of its manager that holds them.
	static void Fill(Component manager, Dictionary<string, object> objects) {
		foreach (FieldInfo f in manager.GetType().GetFields())
			if (objects.TryGetValue(f.Name, out object value)) f.SetValue(manager, value is Component c && f.FieldType == typeof(Transform) ? c.transform : value);
	}

	static Obj_Properties_Class Sit(string name, Transform parent, Vector3 position, Obj_Properties_Class.SitType type) {
		Obj_Properties_Class seat = Obj(name, parent, position, OC.Sit, UT.None, type == Obj_Properties_Class.SitType.Couch ? ObjectID.Couch : type == Obj_Properties_Class.SitType.Bed ? ObjectID.Bed : ObjectID.Chair);
		seat.sitProperties.type = type;
		seat.sitProperties.objAnimator = seat.gameObject.AddComponent<Animator>();
		// A couch and a bed seat two, on their left and right sides (the names the actions read); a chair one.
		bool two = type == Obj_Properties_Class.SitType.Couch || type == Obj_Properties_Class.SitType.Bed;
		foreach (float side in two ? new[] { -0.5f, 0.5f } : new[] { 0f }) {
			Transform pivot = Make(two ? (side < 0f ? "TriggerLeftSide" : "TriggerRightSide") : "Trigger", seat.transform, new Vector3(position.x + side, 0f, position.z), "Trigger").transform;
			Make("Trigger", pivot, new Vector3(position.x + side, 0f, position.z + 0.6f), "Trigger");
			seat.basicProperties.staticPivotList.Add(pivot);
		}
		return seat;
	}

	// The apartment's plan, shared by Apartment_02 and Apartment_Alone: the rooms along x (the elevator where the player
	// starts, the hall, the entry, the kitchen and living room, the bedroom, the bathroom, the closet), their doors and
	// locks, the light switch, the bathroom vent with the pocket watch, the keys, the waypoints and the blockers.
	static Dictionary<string, object> ApartmentPlan(Transform world) {
		var o = new Dictionary<string, object>();
		Room(world, Loc.Exterior, new Vector3(-11.625f, 0f, 0f), new Vector3(5.25f, 0f, 6f)); // the landing by the building's wall, and the street behind it where the cop and the cop's wife stand (ToolsActors compares their rooms' connections)
		Room(world, Loc.Elevator, new Vector3(-8f, 0f, 0f), new Vector3(2f, 0f, 4f)); // deep enough for the cop's way from the street to the hall
		o["hotspotOutside"] = Room(world, Loc.Outside, new Vector3(-3f, 0f, 0f), new Vector3(8f, 0f, 6f)); // deep enough for the pivots of the plant vase and the neighbours' doors, up to the front door
		o["hotspotEntry"] = Room(world, Loc.Entry, new Vector3(0f, 0f, -4.5f), new Vector3(2f, 0f, 2f)); // by the front door, off the way in (the camera's target outside)
		Room(world, Loc.Kitchen, new Vector3(4f, 0f, 0f), new Vector3(6f, 0f, 6f));
		o["hotspotBedroom"] = Room(world, Loc.Bedroom, new Vector3(4f, 0f, 6f), new Vector3(6f, 0f, 6f));
		o["hotspotBathroom"] = Room(world, Loc.Bathroom, new Vector3(10f, 0f, -1f), new Vector3(6f, 0f, 4f));
		o["hotspotCloset"] = Room(world, Loc.Closet, new Vector3(10f, 0f, 5f), new Vector3(6f, 0f, 8f)); // beside the kitchen, behind the bathroom and the bedroom, its door on the kitchen
		Make("QuickFade_Plane", world);
		// The building's outer wall: the street (where the cop comes from) is out of the actors' sight.
		Box(Make("Wall_Building", world, new Vector3(-10f, 1.5f, 0f)), new Vector3(0.2f, 3f, 12f));
		// The apartment's front wall, on either side of the front door (whose leaf fills the doorway while it is shut): from
		// the hall and the elevator the actors see in only through the open front door. As high as the door, under the main
		// camera's view over it.
		Box(Make("Wall_Front_South", world, new Vector3(1f, 1f, -1.75f)), new Vector3(0.2f, 2f, 2.5f));
		Box(Make("Wall_Front_North", world, new Vector3(1f, 1f, 4.75f)), new Vector3(0.2f, 2f, 8.5f));
		Ambience(world, id => !id.StartsWith("PS_Office"));
		o["doorElevator"] = ElevatorDoor(world, new Vector3(-7f, 0f, 0f));
		o["doorFront"] = Door("Door_Front", world, new Vector3(1f, 0f, 0f), Loc.Kitchen, lockName: "Door_Front_BoltLock");
		((Obj_Properties_Class)o["doorFront"]).doorProperties.usesKey = true; // from outside it opens with its key (Use_Interactions)
		// The front door's peephole, looked through from inside.
		Obj_Properties_Class peephole = Obj("Peephole", world, new Vector3(1.1f, 1.6f, 0.3f), OC.Static, UT.Peephole, ObjectID.Peephole);
		peephole.peepHoleProperties.parentDoorObject = (Obj_Properties_Class)o["doorFront"];
		Parts(peephole.peepHoleProperties, peephole.transform);
		peephole.basicProperties.detailCam = SceneCamera("DetailCam", peephole.transform);
		o["doorBathroom"] = Door("Door_Bathroom", world, new Vector3(6.9f, 0f, 0f), Loc.Bathroom, lockName: "Door_Bathroom_BoltLock");
		o["doorBedroom"] = Door("Door_Bedroom", world, new Vector3(4f, 0f, 3f), Loc.Bedroom, crossZ: true);
		o["doorCloset"] = Door("Door_Closet", world, new Vector3(7.1f, 0f, 2f), Loc.Closet);
		o["switchLivingRoom"] = Switch("Switch_LivingRoom", world, new Vector3(2f, 1.2f, -2f), Loc.Kitchen);
		// The vent with the pocket watch, on the bathroom's wall beside the medicine cabinet: from the main camera it is
		// reached through the cabinet, in whose close-up it shows (Player_Navigation's hover).
		o["objVent_Bathroom"] = Obj("Vent_Bathroom", world, new Vector3(12.5f, 2f, -2.5f), OC.Container, UT.None, ObjectID.VentilationGrid);
		o["objPocketWatch"] = Clock("PocketWatch", world, new Vector3(12.5f, 2f, -2.5f), OC.PickUp);
		o["objHouseKeys"] = Obj("HouseKeys", world, new Vector3(-2f, 0.3f, 1.5f), OC.PickUp, UT.None, ObjectID.Keys);
		o["cameraElevator"] = SceneCamera("Camera_Elevator", world);
		foreach (string name in new[] { "waypointBathroom", "waypointBathroomExit", "waypointBathroomDoor_Out_Rotated", "waypointBedroom", "waypointBedroomEnd",
			"waypointBedroomDoor_Out_Rotated", "waypointKitchen", "waypointLivingRoom", "waypointMezzanine", "waypointCloset", "waypointSwitchLivingRoom",
			"waypointLookAtSinkArea", "waypointElevatorStartCop", "waypointElevatorStart", "waypointElevatorOutside", "waypointElevatorOutside_Rotated",
			"waypointFrontDoor", "waypointFrontDoor_Out_Rotated", "waypointHouseEntry", "waypointPlayerStart", "waypointCopStart", "waypointWifeStart",
			"waypointWifeDanceStart", "waypointPlayerDanceStart", "waypointPhonecall", "waypointReactCopOutside", "waypointFindHeIsTheKillerStanding_Player",
			"waypointFindHeIsTheKillerStanding_Cop", "waypointFindHeIsTheKillerStanding_Wife", "waypointMakeLoveWife", "waypointMakeLovePlayer",
			"blockerCorridor", "blockerApartment" })
			o[name] = Point(name, world, WaypointPosition(name));
		return o;
	}

	static Camera SceneCamera(string name, Transform parent) {
		var camera = Make(name, parent, new Vector3(0f, 5f, -5f)).AddComponent<Camera>();
		camera.enabled = false;
		return camera;
	}

	static void BuildApartment() {
		Apartment_Manager apartment = Manager<Apartment_Manager>();
		Transform world = Make("World").transform;
		Dictionary<string, object> o = ApartmentPlan(world);

		Actor("ACTOR_PLAYER", "Player", new Vector3(-8f, 0f, 0f));
		Actor("ACTOR_WIFE", "Wife", new Vector3(4f, 0f, 0f));
		Actor("ACTOR_COP", "Burglar", new Vector3(-12f, 0f, 0f));
		Actor("ACTOR_COP_WIFE", "Wife", new Vector3(-12f, 0f, -2f)); // a voice on the phone: in the street, where no click in the hall finds her

		o["doorNeighborLeft"] = Door("Door_NeighborLeft", world, new Vector3(-4f, 0f, 1.9f), Loc.Outside, crossZ: true);
		o["doorNeighborRight"] = Door("Door_NeighborRight", world, new Vector3(-4f, 0f, -1.9f), Loc.Outside, crossZ: true);

		// Light switches, paintings, the flower and the wall clock.
		o["switchBathroom"] = Switch("Switch_Bathroom", world, new Vector3(8f, 1.2f, -2f), Loc.Bathroom);
		o["switchBedroom"] = Switch("Switch_Bedroom", world, new Vector3(2f, 1.2f, 4f), Loc.Bedroom);
		o["paintingPoster"] = Obj("Painting_Poster", world, new Vector3(5f, 1.5f, -2.8f), OC.Static, UT.Painting, ObjectID.Painting);
		o["paintingEgg"] = Obj("Painting_Egg", world, new Vector3(3f, 1.5f, 8.2f), OC.Static, UT.Painting, ObjectID.Painting);
		o["paintingLandscape"] = Obj("Painting_Landscape", world, new Vector3(6f, 1.5f, 2.8f), OC.Static, UT.Painting, ObjectID.Painting);
		// The paintings are looked at through their close-up camera (Player_Interactions: no detail camera, no close look).
		foreach (string painting in new[] { "paintingPoster", "paintingEgg", "paintingLandscape" })
			((Obj_Properties_Class)o[painting]).basicProperties.detailCam = SceneCamera("DetailCam", ((Obj_Properties_Class)o[painting]).transform);
		o["objFlowerVase"] = Obj("Flower", world, new Vector3(6f, 0.8f, 8f), OC.Static, UT.Flower, ObjectID.Flower);
		Clock("Clock_Wall", world, new Vector3(4f, 2f, -2.8f), OC.Static);

		// Furniture: seats, containers and drop surfaces where the pick-ups lie.
		o["objCouch"] = Sit("Couch", world, new Vector3(5f, 0.4f, 2.5f), Obj_Properties_Class.SitType.Couch);
		o["objChairSarah"] = Sit("Chair_Sarah", world, new Vector3(3.5f, 0.4f, 1f), Obj_Properties_Class.SitType.Table);
		o["objChairAaron"] = Sit("Chair_Aaron", world, new Vector3(4.5f, 0.4f, 1f), Obj_Properties_Class.SitType.Table);
		o["objBed"] = Sit("Bed", world, new Vector3(5f, 0.5f, 8f), Obj_Properties_Class.SitType.Bed);
		o["objChairBedroom"] = Sit("Chair_Bedroom", world, new Vector3(2.5f, 0.4f, 7f), Obj_Properties_Class.SitType.Chair);
		o["objFridge"] = Obj("Fridge", world, new Vector3(6f, 0.9f, -2.5f), OC.Container, UT.None, ObjectID.Fridge);
		o["objKitchenTable"] = Obj("KitchenTable", world, new Vector3(4f, 0.75f, 1f), OC.DropSurface, UT.None, ObjectID.DropSurface);
		// The kitchen chairs are the table's seats: each has its plate, glass and spoon places on the table (its custom slots).
		foreach (string chair in new[] { "objChairSarah", "objChairAaron" }) {
			var seat = ((Obj_Properties_Class)o[chair]).sitProperties;
			Obj_Properties_Class table = (Obj_Properties_Class)o["objKitchenTable"];
			seat.parentTable = table.transform;
			Transform place(string name, ObjectID id, float z) {
				float x = ((Obj_Properties_Class)o[chair]).transform.position.x < 4f ? 3.85f : 4.15f; // the chair's side of the table
				GameObject slot = Make(chair.Substring(3) + "_" + name, table.transform, new Vector3(x, 1.05f, z), "Slot_Object"); // on the table's top
				slot.AddComponent<Slot_Custom>().objectIDReference = id;
				return slot.transform;
			}
			seat.plateTrigger = place("Plate", ObjectID.Bowl, 1f);
			seat.glassTrigger = place("Glass", ObjectID.Mug, 0.85f);
			seat.spoonTrigger = place("Spoon", ObjectID.Spoon, 1.15f);
		}
		o["ObjCounterOven"] = Obj("Counter_Oven", world, new Vector3(3f, 0.9f, -2.5f), OC.DropSurface, UT.None, ObjectID.DropSurface);
		o["objKitchenSink"] = Obj("KitchenSink", world, new Vector3(2f, 0.9f, -2.5f), OC.Static, UT.None, ObjectID.Sink);
		o["objCoffeeTable"] = Obj("CoffeeTable", world, new Vector3(5f, 0.4f, 2f), OC.DropSurface, UT.None, ObjectID.DropSurface);
		Obj_Properties_Class closet = Obj("ClothesCloset", world, new Vector3(11f, 1f, 8f), OC.Container, UT.None, ObjectID.Clothes);
		o["objClothesCloset"] = closet;
		o["objClothesCloset_Pointer"] = Add<Obj_Properties_Pointer>(Make("ClothesCloset_Pointer", closet.transform));
		o["objDrawer"] = Obj("Drawer", world, new Vector3(2f, 0.5f, 8f), OC.Container, UT.None, ObjectID.Drawer);
		o["objCabinet"] = Obj("Cabinet", world, new Vector3(12f, 1.5f, -2.5f), OC.Container, UT.None, ObjectID.MedicineCabinet);
		o["objPlantVase"] = Obj("PlantVase", world, new Vector3(-2f, 0.3f, 1.5f), OC.Container, UT.None, ObjectID.Plant);
		o["objRadio"] = Obj("Radio", world, new Vector3(2.5f, 1f, -2.5f), OC.Static, UT.Audio, ObjectID.Radio);
		o["objDrawerDropSurface"] = Obj("Drawer_DropSurface", world, new Vector3(2f, 0.85f, 7.7f), OC.DropSurface, UT.None, ObjectID.DropSurface);
		((Obj_Properties_Class)o["objDrawerDropSurface"]).GetComponent<BoxCollider>().size = new Vector3(0.4f, 0.05f, 0.4f); // the chest's top, a slab above the drawer, behind its contents (the drawer opens toward the actor)
		foreach ((string surface, TextLineID name) in new[] { ("objKitchenTable", TextLineID.Table), ("ObjCounterOven", TextLineID.Counter), ("objCoffeeTable", TextLineID.Table), ("objDrawerDropSurface", TextLineID.Drawer) })
			((Obj_Properties_Class)o[surface]).dropSurfaceProperties.objName = name; // the name the hover shows
		o["objBathroomSink"] = Obj("BathroomSink", world, new Vector3(11f, 0.9f, -2.5f), OC.Static, UT.None, ObjectID.Sink);
		// The toilet: its seat opens as a container, and the flush on its tank is pulled while it is open.
		Obj_Properties_Class toilet = Obj("Toilet", world, new Vector3(11f, 0.4f, -0.5f), OC.Container, UT.None, ObjectID.ToiletSeat);
		Obj_Properties_Class flush = Obj("ToiletFlush", toilet.transform, new Vector3(11.3f, 0.8f, -0.2f), OC.Static, UT.ToiletFlush, ObjectID.ToiletFlush);
		flush.toiletFlushVariables.parentToilet = toilet;
		Parts(flush.toiletFlushVariables, flush.transform);
		o["objWindowKitchen"] = Obj("Window_Kitchen", world, new Vector3(4f, 1.5f, -2.9f), OC.Static, UT.None, ObjectID.Window);
		foreach (Hotspot_Properties room in world.GetComponentsInChildren<Hotspot_Properties>()) // the window the rooms inside look out of (at the thunder)
			if (room.hotspot.location != Loc.Exterior && room.hotspot.location != Loc.Elevator && room.hotspot.location != Loc.Outside)
				room.hotspot.hotspotWindow = (Obj_Properties_Class)o["objWindowKitchen"];
		o["objVent_Entry"] = Obj("Vent_Entry", world, new Vector3(0f, 2f, 1.9f), OC.Container, UT.None, ObjectID.VentilationGrid);
		o["objVent_Bedroom"] = Obj("Vent_Bedroom", world, new Vector3(6f, 2f, 8.2f), OC.Container, UT.None, ObjectID.VentilationGrid);
		o["objSpecialPlant"] = Obj("SpecialPlant", world, new Vector3(6.5f, 0.5f, 2.5f), OC.Static, UT.None, ObjectID.Plant);
		o["objSpecialPlantMirror"] = Make("SpecialPlant_Mirror", world);
		o["lightBathroom"] = Make("Light_Bathroom", world, new Vector3(10f, 2.5f, 0f)).AddComponent<Light>();
		o["lightBedroom"] = Make("Light_Bedroom", world, new Vector3(4f, 2.5f, 6f)).AddComponent<Light>();
		o["lightLivingRoom"] = Make("Light_LivingRoom", world, new Vector3(4f, 2.5f, 0f)).AddComponent<Light>();
		o["switchBedroomSparks"] = Make("Switch_Bedroom_Sparks", world).AddComponent<ParticleSystem>();
		o["switchBedroomSparksLight"] = Make("Switch_Bedroom_SparksLight", world).AddComponent<Light>();
		o["skyboxDefault"] = new Material((Shader)null);
		o["skyboxThunder"] = new Material((Shader)null);

		// Pick-ups: the kitchen and dinner items, the keys, the phones and the rest the apartment sets up.
		o["objBowlSarah"] = Obj("Bowl_Sarah", world, new Vector3(6f, 0.9f, -2.5f), OC.PickUp, UT.Plate, ObjectID.Bowl);
		o["objBowlAaron"] = Obj("Bowl_Aaron", world, new Vector3(6f, 0.9f, -2.5f), OC.PickUp, UT.Plate, ObjectID.Bowl);
		o["objSpoonSarah"] = Obj("Spoon_Sarah", world, new Vector3(4f, 0.8f, 1f), OC.PickUp, UT.None, ObjectID.Spoon);
		o["objSpoonAaron"] = Obj("Spoon_Aaron", world, new Vector3(4f, 0.8f, 1f), OC.PickUp, UT.None, ObjectID.Spoon);
		o["objMugSarah"] = Obj("Mug_Sarah", world, new Vector3(5f, 0.5f, 2f), OC.PickUp, UT.Mug, ObjectID.Mug);
		o["objMugAaron"] = Obj("Mug_Aaron", world, new Vector3(3f, 1f, -2.5f), OC.PickUp, UT.Mug, ObjectID.Mug);
		o["objKnife"] = Obj("Knife", world, new Vector3(3f, 1f, -2.5f), OC.PickUp, UT.Knife, ObjectID.Knife);
		o["objFakeCandle01"] = Obj("FakeCandle_01", world, new Vector3(4f, 0.8f, 1f), OC.PickUp, UT.Candle, ObjectID.Candle);
		o["objFakeCandle02"] = Obj("FakeCandle_02", world, new Vector3(4f, 0.8f, 1f), OC.PickUp, UT.Candle, ObjectID.Candle);
		o["objKeyBox"] = Obj("KeyBox", world, new Vector3(-2f, 0.3f, 1.5f), OC.PickUp, UT.None, ObjectID.KeyBox);
		o["objHouseKeysSarah"] = Obj("HouseKeys_Sarah", world, new Vector3(4f, 1f, 0f), OC.PickUp, UT.None, ObjectID.Keys);
		o["objPaperClipping"] = Obj("PaperClipping", world, new Vector3(6f, 0.9f, -2.5f), OC.PickUp, UT.None, ObjectID.Newspaper);
		o["objPresent"] = Obj("Present", world, new Vector3(2f, 0.5f, 8f), OC.PickUp, UT.Present, ObjectID.Present);
		o["objSleepingPills"] = Obj("SleepingPills", world, new Vector3(12f, 1.5f, -2.5f), OC.PickUp, UT.None, ObjectID.Pills);
		o["objBookWife"] = Obj("Book_Wife", world, new Vector3(4f, 1f, 0f), OC.PickUp, UT.Book, ObjectID.Book);
		o["objHandcuffs01"] = Obj("Handcuffs_01", world, new Vector3(-4f, 1f, 1f), OC.PickUp, UT.Handcuffs, ObjectID.Handcuffs);
		o["objHandcuffs02"] = Obj("Handcuffs_02", world, new Vector3(-4f, 1f, 1f), OC.PickUp, UT.Handcuffs, ObjectID.Handcuffs);
		o["objKnifeCop"] = Obj("Knife_Cop", world, new Vector3(-4f, 1f, 1f), OC.PickUp, UT.Knife, ObjectID.Knife);
		o["objRevolver"] = Obj("Revolver", world, new Vector3(-4f, 1f, 1f), OC.PickUp, UT.Gun, ObjectID.Revolver);
		o["objPhoneCop"] = Phone("Phone_Cop", world, new Vector3(-4f, 1f, 1f), global::Manager.Actors.Cop);
		o["objPhoneWife"] = Phone("Phone_Wife", world, new Vector3(11f, 1f, 8f), global::Manager.Actors.Wife);

		// The traffic, the floor references, the tutorial texts and the rest the manager reads.
		o["copCarManager"] = Car<Obj_CopCarManager>("CopCar", world);
		o["obiCollisionParent"] = Make("ObiCollision", world);
		o["cameraCloset"] = SceneCamera("Camera_Closet", world);
		o["rainShader"] = new Material((Shader)null);
		GameObject tutorials = Make("Canvas_Tutorial", world);
		o["canvasTutorial"] = tutorials.AddComponent<Canvas>();
		foreach (string name in new[] { "tutorialText01", "tutorialText02", "tutorialText03a", "tutorialText04", "tutorialText05" })
			o[name] = TutorialText(name, tutorials.transform);
		Fill(apartment, o);
		apartment.allTrafficCars.Add(Car<Obj_CarManager>("TrafficCar", world));
		FloorReferences(apartment.floorReferenceManager, world, apartment.switchBedroom.transform.Find("Trigger").position, new Vector3(3f, 0f, 0f), new Vector3(5f, 0f, 0f), new Vector3(4f, 0f, 6f), new Vector3(10f, 0f, 0f), new Vector3(-4f, 0f, 0f));
		Add<HideForCameraManager>(apartment.gameObject);
	}

	static T Car<T>(string name, Transform parent) where T : Component {
		GameObject car = Make(name, parent, new Vector3(0f, -10f, -30f));
		car.AddComponent<Animator>();
		T manager = Add<T>(car);
		Parts(manager, parent);
		return manager;
	}

	// The message line the phone lists (Phone_Interactions.messagePrefab): a button with its title and body texts.
	static UnityEngine.Object BuildPhoneMessage() {
		GameObject message = Make("PhoneMessage");
		message.AddComponent<Image>();
		message.AddComponent<Button>();
		Make("Text_Title", message.transform).AddComponent<TMPro.TextMeshProUGUI>();
		Make("Text_Body", message.transform).AddComponent<TMPro.TextMeshProUGUI>();
		return message;
	}

	static Obj_Properties_Class Phone(string name, Transform parent, Vector3 position, global::Manager.Actors owner) {
		Obj_Properties_Class phone = Obj(name, parent, position, OC.PickUp, UT.Phone, ObjectID.Phone);
		phone.phoneVariables.owner = owner;
		phone.pickUpProperties.canZoomInObject = true; // looked at in the hand, where its screen is used
		GameObject canvas = Make("Canvas_Phone", phone.transform, position);
		canvas.AddComponent<Canvas>();
		Phone_Interactions interactions = Add<Phone_Interactions>(canvas);
		interactions.messagePrefab = Resources.Load<GameObject>("Host/PhoneMessage");
		Parts(interactions, canvas.transform);
		PhoneButtons(name, interactions);
		phone.phoneVariables.phoneInteractions = interactions;
		return phone;
	}

	// The phone's buttons and what their clicks call, as the phone prefab wires them (named after the phone, "Phone_Wife_Key5"):
	// the Dial and Messages tabs; the keypad, Clear and Call in the dial menu; Back, Delete, Next, Previous and the sender's
	// number in an open message; Answer on an incoming call.
	static void PhoneButtons(string phone, Phone_Interactions interactions) {
		Button button(GameObject parent, string name, string label, UnityEngine.Events.UnityAction click) {
			GameObject go = Make(phone + "_" + name, parent.transform, parent.transform.position);
			go.AddComponent<Image>();
			Button b = go.AddComponent<Button>();
			Make("Text", go.transform, go.transform.position).AddComponent<TMPro.TextMeshProUGUI>().text = label;
			b.onClick.AddListener(click);
			return b;
		}
		GameObject canvas = interactions.gameObject;
		interactions.buttonDialImage = button(canvas, "Dial", "DIAL", () => interactions.ToggleMenu(interactions.menuDial)).GetComponent<Image>();
		interactions.buttonMessagesImage = button(canvas, "Messages", "MESSAGES", () => interactions.ToggleMenu(interactions.menuMessages)).GetComponent<Image>();
		foreach (string key in new[] { "1", "2", "3", "4", "5", "6", "7", "8", "9", "0" }) {
			Button b = button(interactions.menuDial, "Key" + key, key, () => interactions.PressButton(key));
			if (key == "5") interactions.keypad5Button = b;
		}
		button(interactions.menuDial, "Clear", "CLEAR", () => interactions.PressButton("Clear"));
		interactions.buttonStartCall = button(interactions.menuDial, "Call", "CALL", interactions.DialNumber).GetComponent<Image>();
		interactions.inputNumber.transform.SetParent(interactions.menuDial.transform, false);
		foreach (TMPro.TextMeshProUGUI text in new[] { interactions.menuMessageDisplaySender, interactions.menuMessageDisplayNumber, interactions.menuMessageDisplayText, interactions.menuMessageDisplayDate })
			text.transform.SetParent(interactions.menuMessageDisplay.transform, false);
		button(interactions.menuMessageDisplay, "Back", "BACK", interactions.MessageGoBack);
		button(interactions.menuMessageDisplay, "Delete", "DELETE", interactions.MessageDelete);
		button(interactions.menuMessageDisplay, "Next", "NEXT", () => interactions.MessageGoTo("Next"));
		button(interactions.menuMessageDisplay, "Previous", "PREVIOUS", () => interactions.MessageGoTo("Previous"));
		interactions.messageSenderButton = button(interactions.menuMessageDisplay, "Sender", "SENDER", interactions.MessageInputDialNumber);
		interactions.menuIncomingDisplayNumber.transform.SetParent(interactions.menuIncomingCall.transform, false);
		button(interactions.menuIncomingCall, "Answer", "ANSWER", interactions.AnswerPhoneCall);
	}

	static Vector3 WaypointPosition(string name) {
		string n = name.ToLowerInvariant();
		if (n.Contains("elevatorstartcop")) return new Vector3(-12f, 0f, 0f);
		if (n.Contains("elevator")) return n.Contains("outside") ? new Vector3(-6f, 0f, 1.5f) : new Vector3(-8f, 0f, 0f); // outside: in the hall
		if (n.Contains("bathroomexit")) return new Vector3(6f, 0f, -0.5f); // outside the bathroom's door, in the kitchen
		if (n.Contains("bathroom") || n.Contains("wifestart")) return new Vector3(10f, 0f, 0f); // the wife starts the day in the bathroom
		if (n.Contains("bedroomdoor")) return new Vector3(4.5f, 0f, 3.6f); // inside the bedroom's door, in sight of the kitchen's floor
		if (n.Contains("bedroom") || n.Contains("makelove")) return new Vector3(4f, 0f, 6f);
		if (n.Contains("closet")) return new Vector3(10f, 0f, 6f);
		if (n.Contains("frontdoor_out")) return new Vector3(1.4f, 0f, -1f); // inside the front door, by the living room's switch
		if (n.Contains("reactcopoutside")) return new Vector3(2f, 0f, 1f); // inside the front door, where the wife answers the cop at it
		if (n.Contains("houseentry")) return new Vector3(2f, 0f, 0f); // just inside the front door: a new loop starts there, at home (StoryPlayer ends the day on leaving)
		if (n.Contains("frontdoor") || n.Contains("entry") || n.Contains("outside") || n.Contains("corridor")) return new Vector3(-2f, 0f, 0f);
		if (n.Contains("dancestart")) return new Vector3(5.5f, 0f, n.Contains("wife") ? -1f : -0.4f); // face to face in the kitchen, off the table
		if (n.Contains("cop")) return new Vector3(-12f, 0f, 0f); // the cop comes later, from outside the building (off the floors)
		return new Vector3(4f, 0f, 0f);
	}

	static GameObject TutorialText(string name, Transform parent) {
		GameObject text = Make(name, parent);
		Make("Text", text.transform).AddComponent<TMPro.TextMeshProUGUI>();
		Make("Icon", text.transform).AddComponent<Image>();
		return text;
	}
	#endregion

	#region Apartment alone and office
	static void BuildApartmentAlone() {
		ApartmentAlone_Manager alone = Manager<ApartmentAlone_Manager>();
		Transform world = Make("World").transform;
		Dictionary<string, object> o = ApartmentPlan(world);
		Actor("ACTOR_PLAYER", "Player", new Vector3(-8f, 0f, 0f));
		Actor("ACTOR_COP_WIFE", "Wife", new Vector3(-12f, 0f, -2f)); // a voice on the phone: in the street, where no click in the hall finds her
		o["lightWorldAmbient"] = Make("Light_WorldAmbient", world).AddComponent<Light>();
		Fill(alone, o);
	}

	static void BuildOffice() {
		Office_Manager office = Manager<Office_Manager>();
		Transform world = Make("World").transform;
		Hotspot_Properties floor = Room(world, Loc.Office, new Vector3(0f, 0f, 0f), new Vector3(8f, 0f, 8f));
		Ambience(world, id => id.StartsWith("PS_Office"));
		Make("QuickFade_Plane", world);
		Actor("ACTOR_PLAYER", "Player", new Vector3(-1f, 0f, 0f));
		Actor("ACTOR_FATHER", "Burglar", new Vector3(1f, 0f, 0f));
		Transform hands = Make("CLOCK HANDS", Make("OFFICE_ITEMS").transform).transform;
		var o = new Dictionary<string, object> {
			["objChairAaron"] = Sit("Chair_Aaron", world, new Vector3(-1f, 0.4f, 0f), Obj_Properties_Class.SitType.Chair),
			// the wall clock where the office's camera shows it, above the father
			["wallClock"] = Clock("Clock_Office", world, new Vector3(0f, 2f, 1.5f), OC.Static),
			["objBookFather"] = Obj("Book_Father", Make("Books", world).transform, new Vector3(2f, 0.8f, 2f), OC.Static, UT.Book, ObjectID.Book),
			["objRevolver"] = Obj("Revolver", world, new Vector3(1f, 1f, 0f), OC.PickUp, UT.Gun, ObjectID.Revolver),
			["bookPhysicsRigidBody"] = Make("Book_Physics", world, new Vector3(2f, 1f, 3f)).AddComponent<Rigidbody>(),
			["parentLightsDream"] = Make("Lights_Dream", world),
			["parentLightsReal"] = Make("Lights_Real", world),
			["lightClockReal"] = Make("Light_ClockReal", world).AddComponent<Light>(),
			["wayPointFatherStart"] = Point("Waypoint_FatherStart", world, new Vector3(1f, 0f, 0f)),
			["hotspotOffice"] = floor,
			["endStruggleFloorRef"] = Point("EndStruggle_FloorRef", world, new Vector3(0f, 0f, 1f)),
			["obiCollisionParent"] = Make("ObiCollision", world),
		};
		Fill(office, o);
		office.genericBooks.Add(Make("Book_Generic", world, new Vector3(2.5f, 1f, 3f)).AddComponent<Rigidbody>());
		Make("ClockFrame_Hand_Minutes", hands);
		Make("ClockFrame_Hand_Seconds", hands);
	}
	#endregion
}
