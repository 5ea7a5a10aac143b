using System.Collections.Generic;
using System.Linq;
using RenmeVia.Lights;
using UnityEngine;
using Xunit;

// The rules the jobs rest on, as the game uses them: where actors stand (floor references), what a clock shows, what
// a click on a pointer collider selects; and J11's light switch.
public class ActorPlaceTests {
	/// <summary>
	/// Root and navmesh pivot are placed apart, so a test can tell which one the code reads. The
	/// pivot is positioned after SetParent, so pivotPos is its world position.
	/// </summary>
	static Transform NewActor(string name, Vector3 rootPos, Vector3 pivotPos) {
		var actor = new GameObject(name);
		actor.transform.position = rootPos;
		var pivot = new GameObject("NavMeshPivot").transform;
		pivot.SetParent(actor.transform);
		pivot.position = pivotPos;
		actor.AddComponent<Player_Properties>().actorNavMeshPivotPosRef = pivot;
		return actor.transform;
	}

	// (a Transform enumerates its children, so xunit would compare lists of them by their children: compare names)
	static IEnumerable<string> Names(IEnumerable<Transform> transforms) => transforms.Select(t => t.name);

	static Floor_Reference NewFloorRef(string name, Floor_Reference.FloorRefType type, Vector3 pos, float yaw = 0f) {
		var floorRef = new GameObject(name).AddComponent<Floor_Reference>();
		floorRef.referenceType = type;
		floorRef.transform.position = pos;
		floorRef.transform.rotation = Quaternion.Euler(0f, yaw, 0f);
		return floorRef;
	}

	// Player_Interactions makes the actors inside a lying actor's floor reference dodge (RemoveActorsInFloorReferenceWay),
	// and keeps only the dodge positions outside it (DodgeActorAction). The shape is 1 x 2 m, turned with the reference;
	// an actor stands where its navmesh pivot is.
	[Fact]
	public void ActorsAndPositionsAreFoundInsideOrOutsideATurnedFloorReference() {
		EngineLoop.Reset();
		Floor_Reference floorRef = NewFloorRef("FloorRef", Floor_Reference.FloorRefType.Walking, new Vector3(2f, 0f, 3f), 90f);   // x 1..3, z 2.5..3.5
		// Wife's root is outside the shape but her pivot is inside, so she counts. Cop's root is
		// inside but his pivot (z 3.8) is past z 3.5, so he does not.
		Transform pivotInside = NewActor("Wife", new Vector3(0f, 0f, 0f), new Vector3(2.8f, 0f, 3.2f));
		Transform rootInside = NewActor("Cop", new Vector3(2.1f, 0f, 3.1f), new Vector3(2.1f, 0f, 3.8f));

		Assert.Equal(new[] { "Wife" }, Names(floorRef.GetActorsInsideShape(new List<Transform> { pivotInside, rootInside })));
		// Only (2, 3.8) lies outside x 1..3, z 2.5..3.5. The other two positions are inside and
		// are dropped.
		var positions = new List<Vector3> { new Vector3(2.8f, 0f, 3.2f), new Vector3(2f, 0f, 3.8f), new Vector3(1.2f, 0f, 2.6f) };
		Assert.Equal(new List<Vector3> { new Vector3(2f, 0f, 3.8f) }, floorRef.GetValidPositionsOutsideShape(positions));
	}

	// The knife attack (StoryPlayer.DoSetupKnifeAttack) and stabbing oneself (KnifeAttackAction) ask the apartment's
	// Floor_Reference_Manager for the free references of their type, closest first: one that another actor stands in,
	// or that is active (Player_Interactions.ActivateFloorReference), is taken, until the apartment resets.
	[Fact]
	public void ClosestFreeFloorReferencesSkipTakenOnesUntilTheApartmentResets() {
		EngineLoop.Reset();
		Transform player = NewActor("ACTOR_PLAYER", Vector3.zero, Vector3.zero);
		Transform wife = NewActor("ACTOR_WIFE", new Vector3(0f, 0f, 2f), new Vector3(0f, 0f, 2f));
		// Distances from the player's pivot at the origin: Near 0.3, Occupied 2.2, Far 4. Occupied
		// is 0.2 from the wife's pivot, so it counts as taken by her.
		Floor_Reference near = NewFloorRef("Near", Floor_Reference.FloorRefType.KnifeAttack, new Vector3(0.3f, 0f, 0f));
		Floor_Reference occupied = NewFloorRef("Occupied", Floor_Reference.FloorRefType.KnifeAttack, new Vector3(0f, 0f, 2.2f));
		Floor_Reference far = NewFloorRef("Far", Floor_Reference.FloorRefType.KnifeAttack, new Vector3(4f, 0f, 0f));
		// Walking is the wrong type. Electrocution is of the type and the closest (0.2), yet the
		// result leaves it out.
		Floor_Reference walking = NewFloorRef("Walking", Floor_Reference.FloorRefType.Walking, new Vector3(0.1f, 0f, 0f));
		Floor_Reference electrocution = NewFloorRef("Electrocution", Floor_Reference.FloorRefType.KnifeAttack, new Vector3(0.2f, 0f, 0f));
		electrocution.isElectrocutionRef = true;
		var floorReferenceManager = new Floor_Reference_Manager { electrocutedFloorReference = electrocution };
		// The references are added out of distance order, so the asserted order comes from the
		// search, not from this list.
		floorReferenceManager.allAvailableFloorReferences.AddRange(new[] { far, occupied, walking, electrocution, near });
		var actors = new List<Transform> { player, wife };

		Assert.Equal(new[] { "Near", "Far" }, Names(floorReferenceManager.GetClosestValidFloorReferenceByType(Floor_Reference.FloorRefType.KnifeAttack, player, actors)));

		// Near is marked active both by its flag and in the manager's list, as
		// ActivateFloorReference leaves it.
		near.isCurrentlyActive = true;
		floorReferenceManager.activeFloorReferences.Add(near);
		Assert.Equal(new[] { "Far" }, Names(floorReferenceManager.GetClosestValidFloorReferenceByType(Floor_Reference.FloorRefType.KnifeAttack, player, actors)));

		// After the reset Near is free again. Occupied stays out because the wife still stands in
		// it.
		floorReferenceManager.ResetFloorReferenceManager();
		Assert.Equal(new[] { "Near", "Far" }, Names(floorReferenceManager.GetClosestValidFloorReferenceByType(Floor_Reference.FloorRefType.KnifeAttack, player, actors)));
	}

	// Handcuffing (Player_Interactions) takes the free walking reference whose trigger is closest, and the closest one when
	// all are taken; the wife's interrogation takes only the references meant for it.
	[Fact]
	public void HandcuffingTakesTheClosestFreeWalkingReference() {
		EngineLoop.Reset();
		Transform cop = NewActor("ACTOR_COP", Vector3.zero, Vector3.zero);
		// Close's own position (5) is farther than Interrogation's (3). It is still chosen first,
		// because its trigger is at 1.
		Floor_Reference close = NewFloorRef("Close", Floor_Reference.FloorRefType.Walking, new Vector3(5f, 0f, 0f));
		close.refTrigger = new GameObject("Trigger").transform;
		close.refTrigger.position = new Vector3(1f, 0f, 0f);
		Floor_Reference interrogation = NewFloorRef("Interrogation", Floor_Reference.FloorRefType.Walking, new Vector3(3f, 0f, 0f));
		interrogation.isWifeInterrogatedAloneRef = true;
		var floorReferenceManager = new Floor_Reference_Manager();
		floorReferenceManager.allAvailableFloorReferences.AddRange(new[] { interrogation, close });

		Assert.Same(close, floorReferenceManager.GetHandcuffedFloorReferenceTrigger(cop, FloorRefHandcuffSelectionType.Handcuffing_All));
		Assert.Same(interrogation, floorReferenceManager.GetHandcuffedFloorReferenceTrigger(cop, FloorRefHandcuffSelectionType.Handcuffing_WifeInterrogation));
		close.isCurrentlyActive = true;
		// With Close taken, Handcuffing_All falls back to the interrogation reference, so that
		// type is not limited to the wife's interrogation.
		Assert.Same(interrogation, floorReferenceManager.GetHandcuffedFloorReferenceTrigger(cop, FloorRefHandcuffSelectionType.Handcuffing_All));
		interrogation.isCurrentlyActive = true;
		// With every reference taken, the closest one by its trigger is given again.
		Assert.Same(close, floorReferenceManager.GetHandcuffedFloorReferenceTrigger(cop, FloorRefHandcuffSelectionType.Handcuffing_All));
	}

	// The pocket watch (Obj_Properties_Class.clockVariables) shows the world time each frame (the minute hand turns 6
	// degrees a minute, the second hand 6 a second); once the office flashback is lived it runs backwards; stopped at a
	// time it holds it. Its rings show the rings the player has set.
	[Fact]
	public void PocketWatchShowsTheWorldTime() {
		EngineLoop.Reset();
		var watch = new GameObject("PocketWatch");
		var clock = watch.AddComponent<Clock_Manager>();
		clock.handMinutes = new GameObject("HandMinutes").transform;
		clock.handSeconds = new GameObject("HandSeconds").transform;
		clock.innerRing = new GameObject("InnerRing").transform;
		clock.middleRing = new GameObject("MiddleRing").transform;
		var storyGo = new GameObject("ContentManager");
		// Inactive, so the Story_Player added to it is not woken and keeps the knowledge set by
		// hand below.
		storyGo.SetActive(false);
		var storyPlayer = storyGo.AddComponent<Story_Player>();
		storyPlayer.livedOfficeFlashback = new ActorKnowledge();
		storyPlayer.setInnerRing = new ActorKnowledge { state = true };
		var clockVariables = new Obj_Properties_Class.clockVariablesClass {
			clockManager = clock, clockColor = new GameObject("Color"), clockBlack = new GameObject("Black")
		};

		clockVariables.InitializeClockVariables(null, storyPlayer);
		// 615 s is 10 min 15 s: minute hand 10.25 × 6 = 61.5°, second hand 15 × 6 = 90°.
		Story_World.worldTime = 615f;
		EngineLoop.Step(1f / 60f);
		Assert.Equal(61.5f, clock.handMinutes.localEulerAngles.z, 2);
		Assert.Equal(90f, clock.handSeconds.localEulerAngles.z, 2);
		Assert.Equal(0f, clock.innerRing.localEulerAngles.z, 2);
		Assert.Equal(180f, clock.middleRing.localEulerAngles.z, 2);

		storyPlayer.livedOfficeFlashback.state = true;
		clockVariables.InitializeClockVariables(null, storyPlayer);
		EngineLoop.Step(1f / 60f);
		// Running backwards, the hands mirror: 360 − 61.5 = 298.5 and 360 − 90 = 270.
		Assert.Equal(298.5f, clock.handMinutes.localEulerAngles.z, 2);
		Assert.Equal(270f, clock.handSeconds.localEulerAngles.z, 2);

		// Stopped at 900 s (15 min): 15 × 6 = 90°, whatever worldTime says afterwards.
		clockVariables.StopAtSelectedTime(900f);
		Story_World.worldTime = 700f;
		EngineLoop.Step(1f / 60f);
		Assert.Equal(90f, clock.handMinutes.localEulerAngles.z, 2);
		// worldTime is static and shared by every test, so it is put back.
		Story_World.worldTime = 0f;
	}

	// After the apartment-alone sequences (Timeline_Manager.EndSequence) the menu wall clock is in Manual mode: the
	// player grabs the minute hand and turns it where the mouse goes; let go within 3 degrees of the office time-loop
	// angle (332), it snaps to it. The clock faces the camera, so its time runs clockwise on screen.
	[Fact]
	public void WallClockMinuteHandFollowsTheMouseAndSnapsToTheOfficeLoop() {
		EngineLoop.Reset();
		// Tagged MainCamera, so Camera.main returns it.
		var camera = new GameObject("MainMenuCamera") { tag = "MainCamera" }.AddComponent<Camera>();
		var clockGo = new GameObject("MENU_CLOCK");
		clockGo.transform.position = new Vector3(0f, 0f, 2f);
		// Two metres in front of the camera and turned 180° about y, so its face looks back at the
		// camera.
		clockGo.transform.rotation = Quaternion.Euler(0f, 180f, 0f);
		var clock = clockGo.AddComponent<Clock_Manager>();
		clock.handMinutes = new GameObject("HandMinutes").transform;
		clock.handMinutes.SetParent(clockGo.transform, false);
		clock.handSeconds = new GameObject("HandSeconds").transform;
		clock.handSeconds.SetParent(clockGo.transform, false);
		var handBox = clock.handMinutes.gameObject.AddComponent<BoxCollider>();
		// The box runs from 0 to 0.2 m up the hand's local y. The point 0.15 up the hand used
		// below lies on it.
		handBox.center = new Vector3(0f, 0.1f, 0f);
		handBox.size = new Vector3(0.03f, 0.2f, 0.02f);
		clock.handCollider = handBox;
		clock.parentCamera = camera;
		clock.InitializeClockManager(false);
		Vector3 center = camera.WorldToScreenPoint(clockGo.transform.position);
		// A screen point 100 px from the clock's centre, at an angle measured clockwise from
		// twelve: 0 is up, 90 is right.
		Vector3 OnScreen(float clockwiseAngle) => center + 100f * new Vector3(Mathf.Sin(clockwiseAngle * Mathf.Deg2Rad), Mathf.Cos(clockwiseAngle * Mathf.Deg2Rad), 0f);

		Story_World.worldTime = 900f;   // a quarter past: the hand points right
		EngineLoop.Step(1f / 60f);
		Assert.True(camera.WorldToScreenPoint(clock.handMinutes.TransformPoint(0f, 0.15f, 0f)).x > center.x + 10f);

		// The hand goes back to twelve before the grab, so the grab point is straight above the
		// centre.
		Story_World.worldTime = 0f;
		EngineLoop.Step(1f / 60f);
		clock.currentClockMode = ClockModes.Manual;
		Input.SetMousePosition(camera.WorldToScreenPoint(clock.handMinutes.TransformPoint(0f, 0.15f, 0f)));
		Input.SetMouseButton(0, true);
		EngineLoop.Step(1f / 60f);
		Assert.True(clock.hasManualControl);
		// Nine o'clock on screen is 270° clockwise, and the hand's local z follows it.
		Input.SetMousePosition(OnScreen(270f));
		EngineLoop.Step(1f / 60f);
		Assert.Equal(270f, clock.handMinutes.localEulerAngles.z, 1);

		// 330 is 2° from 332, inside the 3° snap. The snap shows only after a frame with the
		// button up.
		Input.SetMousePosition(OnScreen(330f));
		EngineLoop.Step(1f / 60f);
		Input.SetMouseButton(0, false);
		EngineLoop.Step(1f / 60f);
		Assert.False(clock.hasManualControl);
		Assert.Equal(332f, clock.handMinutes.localEulerAngles.z, 1);
	}

	// The game's line-of-sight raycast (ToolsObject.RaycastToObject) resolves a hit on a child collider through its
	// Obj_Properties_Pointer, which finds the object it belongs to when it wakes.
	[Fact]
	public void RayThroughAPointerColliderReachesItsObject() {
		EngineLoop.Reset();
		var log = new List<string>();
		// Only errors, asserts and exceptions are collected; plain logs and warnings may appear.
		Application.LogCallback onLog = (message, stack, type) => { if (type != LogType.Log && type != LogType.Warning) log.Add(message); };
		Application.logMessageReceived += onLog;
		try {
			NewLivingRoom();
			Obj_Properties_Class calendar = NewStaticObject("Calendar", new Vector3(0f, 1f, 2f));
			Obj_Properties_Class mirror = NewStaticObject("Mirror", new Vector3(3f, 1f, 2f));

			Assert.True(ToolsObject.RaycastToObject(calendar.transform, new Vector3(0f, 1f, 0f), new Vector3(0f, 1f, 2f), ~0));
			// The same ray still ends at the calendar. The mirror at x 3 is off its line, so the
			// check for the mirror fails.
			Assert.False(ToolsObject.RaycastToObject(mirror.transform, new Vector3(0f, 1f, 0f), new Vector3(0f, 1f, 2f), ~0));
			Assert.Empty(log);
		} finally {
			// logMessageReceived is static, so the handler is removed even when an assert throws,
			// and later tests do not feed this list.
			Application.logMessageReceived -= onLog;
		}
	}

	// What a world object reads when it wakes: the Manager, the player, and the room's floor hotspot (layer 12) under it.
	static void NewLivingRoom() {
		new GameObject("ContentManager") { tag = "ContentManager" };
		new GameObject("MANAGER") { tag = "PlayerInputReader" }.AddComponent<Manager>();
		new GameObject("ACTOR_PLAYER");
		// A 10 × 10 m floor centred on the origin lies under both objects, at (0, 2) and (3, 2).
		var floor = new GameObject("LivingRoom_Floor") { tag = "Floor", layer = 12 };
		floor.AddComponent<BoxCollider>().size = new Vector3(10f, 0.02f, 10f);
		floor.AddComponent<Hotspot_Properties>().hotspot.cameraTarget = new GameObject("CameraTarget").transform;
	}

	// A world object as the editor leaves it: its properties on the root, a floor pivot, its collider on a child with a pointer.
	static Obj_Properties_Class NewStaticObject(string name, Vector3 pos) {
		var root = new GameObject(name) { tag = "Object" };
		// Built while inactive, so the root's and the pointer's components wake only at
		// SetActive(true), with the children already in place.
		root.SetActive(false);
		root.transform.position = pos;
		var properties = root.AddComponent<Obj_Properties_Class>();
		properties.objectClass = Obj_Properties_Class.objectClassList.Static;
		properties.basicProperties = new Obj_Properties_Class.basicPropertiesClass { staticPivotList = new List<Transform>(), textSnapCenter = root.transform };
		var pivot = new GameObject("Trigger") { tag = "Trigger" };
		pivot.transform.SetParent(root.transform);
		// On the floor, half a metre in front of the object towards −z.
		pivot.transform.position = new Vector3(pos.x, 0f, pos.z - 0.5f);
		var mesh = new GameObject("Mesh") { tag = "Object" };
		// worldPositionStays false: the mesh sits at the root's position, where the test rays aim.
		mesh.transform.SetParent(root.transform, false);
		mesh.AddComponent<BoxCollider>().size = new Vector3(0.5f, 0.5f, 0.1f);
		mesh.AddComponent<Obj_Properties_Pointer>();
		root.SetActive(true);
		return properties;
	}

	// A light switch (J11) turns its room's lights on, through their LightQualityAdjuster where they have one, and the
	// daylight (exterior) lights off; switched off, the other way round.
	[Fact]
	public void LightSwitchTurnsItsLights() {
		EngineLoop.Reset();
		var switchGo = new GameObject("SwitchLivingRoom");
		// Inactive, so the Obj_Properties_Class does not wake before switchProperties is filled in
		// by hand.
		switchGo.SetActive(false);
		var lightSwitch = switchGo.AddComponent<Obj_Properties_Class>();
		var lamp = new GameObject("Lamp").AddComponent<Light>();
		// The room lights start off and the daylight on, so each assert below sees a change.
		lamp.enabled = false;
		lamp.gameObject.AddComponent<LightQualityAdjuster>();
		var ceiling = new GameObject("Ceiling").AddComponent<Light>();
		ceiling.enabled = false;
		var daylight = new GameObject("Daylight").AddComponent<Light>();
		lightSwitch.switchProperties = new Obj_Properties_Class.switchPropertiesClass();
		lightSwitch.switchProperties.switchLights.AddRange(new[] { lamp, ceiling });
		lightSwitch.switchProperties.switchExteriorLights.Add(daylight);

		lightSwitch.UpdateSwitchState(true, Obj_Properties_Class.ObjectTriggerMode.Remote, null);
		Assert.True(lightSwitch.switchProperties.switchActive);
		Assert.True(lamp.enabled && ceiling.enabled);
		Assert.False(daylight.enabled);

		lightSwitch.UpdateSwitchState(false, Obj_Properties_Class.ObjectTriggerMode.Remote, null);
		Assert.False(lightSwitch.switchProperties.switchActive);
		Assert.False(lamp.enabled || ceiling.enabled);
		Assert.True(daylight.enabled);
	}
}
