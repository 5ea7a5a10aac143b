/*
 * Sets up and runs an office scene: it places actors, lights, physics books, the revolver and
 * ambient audio, then drives a wall-clock stare effect each frame. Awake finds the shared Manager
 * and the clock hand objects. SetOfficeInitialState depends on that and picks one of two setups,
 * depending on whether the office flashback has been lived. Update copies the wall clock manager's
 * hand rotations onto the office clock and, once the interrogation has started, feeds an FMOD
 * parameter that tracks how long the player has stared. Books are registered as PhysicsBook
 * entries in allPhysicBooks, which PushAllBooks and ResetBooks walk through.
 */
using UnityEngine;
using System.Collections.Generic;

public class Office_Manager : MonoBehaviour 
{	
	private Manager	manager;
	[Header("OFFICE")]
	public Obj_Properties_Class	objChairAaron;
	public Obj_Properties_Class	wallClock;
	public Obj_Properties_Class objBookFather;
	public List<Rigidbody>			genericBooks;
	public Rigidbody				bookPhysicsRigidBody;
	[Header("LIGHTING")]
	public GameObject				parentLightsDream;
	public GameObject				parentLightsReal;
	public Light					lightClockReal;
	[Header("STORY ELEMENTS")]
	public Obj_Properties_Class	objRevolver;
	[Header("WORLD TRIGGERS")]
	public Transform				wayPointFatherStart;
	[Header("HOTSPOTS")]
	public Transform				hotspotOffice;
	[Header("FLOOR REFS")]
	public Transform				endStruggleFloorRef;
	public GameObject				obiCollisionParent;
	public List<Transform>			shadowPlaneCollisionTargets;

	public 	GameObject					officeClockMinutesHand;
	public 	GameObject					officeClockSecondsHand;

	private   FMOD.Studio.PARAMETER_ID	officeClockStareParameterId;
	/// <summary>
	/// Set when world time passes zero while the player is not staring at the clock. While it is
	/// true the stare branch is blocked, and only SetOfficeInitialState clears it.
	/// </summary>
	private   bool						missedBackToReality;		

	private   bool						playerLookingAtWallClock;
	/// <summary>
	/// Holds 120 minus the absolute world time at the moment staring began, the base from which
	/// stare progress is measured.
	/// </summary>
	private   float						playerLookingAtWallClockStartTime;
	//---------------------------------------------------
	void Awake()
	{
		// Requires an object tagged PlayerInputReader that carries a Manager, which receives this
		// scene's shadow plane targets.
		manager = GameObject.FindWithTag("PlayerInputReader").GetComponent<Manager>();		
		manager.currentShadowPlaneCollisionTargets = shadowPlaneCollisionTargets;

		// Found by scene path. If either hand is missing its field stays null and Update skips
		// copying the rotations.
		officeClockMinutesHand = GameObject.Find("OFFICE_ITEMS/CLOCK HANDS/ClockFrame_Hand_Minutes");
		officeClockSecondsHand = GameObject.Find("OFFICE_ITEMS/CLOCK HANDS/ClockFrame_Hand_Seconds");
	}

	/// <summary>
	/// Snaps the player to the chair pivot, forces the sitting idle pose and records the chair as
	/// the current sit object. After a lived flashback the father is also forced into his matching
	/// idle pose.
	/// </summary>
	void ForceSitPlayerInChair()
	{
		ToolsActors.SnapActorToObjectPivot(manager.actorPlayer, manager.officeManager.objChairAaron);
		manager.actorPlayerInteractions.animController.SetAnimatorToForcedTargetIdleState(ReturnToIdleStates.SitChair_Idle);
		if (manager.storyPlayer.livedOfficeFlashback.state)
		{
			manager.actorFatherInteractions.animController.SetAnimatorToForcedTargetIdleState(ReturnToIdleStates.askAboutElizabethIntro_LivedOfficeFlashback_Idle);
		}
		
		manager.actorPlayerInteractions.SetCurrentSitObject(manager.officeManager.objChairAaron.transform);
	}
	//---------------------------------------------------
	public void SetOfficeLightSetup(int targetSetup)
	{
		this.lightClockReal.enabled = true;
		// Each case toggles the two light groups. Values outside 0 to 3 only re-enable the clock
		// light, and case 3 is the only one that turns it off.
		switch (targetSetup)
		{
			case 0: //Game Start
				parentLightsDream.SetActive(true);
				parentLightsReal.SetActive(false);
				break;
			case 1: //Flashback 
				parentLightsDream.SetActive(false);
				parentLightsReal.SetActive(true);
				break;
			case 2: //RevolverCutscene
				parentLightsDream.SetActive(false);
				parentLightsReal.SetActive(false);
				break;
			case 3: //Back To Reality Part02
				parentLightsDream.SetActive(false);
				parentLightsReal.SetActive(true);
				lightClockReal.enabled = false;
				break;
		}
	}
	//---------------------------------------------------
	public void SetOfficeInitialState()
	{
		// With no books set up, an error is logged and the rest of the setup still runs. A lived
		// flashback registers only the single physics book; otherwise every generic book is
		// registered.
		if (bookPhysicsRigidBody == null || genericBooks.Count == 0)
		{
			Debug.LogError("OFFICE doesn't have any physics books setup!");
		}
		else
		{
			if (manager.storyPlayer.livedOfficeFlashback.state)
			{
				new PhysicsBook(bookPhysicsRigidBody, allPhysicBooks);
			}
			else
			{
				foreach( Rigidbody book in genericBooks)
				{	
					new PhysicsBook(book, allPhysicBooks);
				}
			}
		}

		// OFFICER positions
		ToolsActors.SnapActorToTransform(manager.actorFather, manager.officeManager.wayPointFatherStart, true);
		ToolsActors.SnapActorToObjectPivot(manager.actorPlayer, manager.officeManager.objChairAaron);
		manager.actorFatherProperties.SetFatherInitialModelState();	
		
		ForceSitPlayerInChair();
		
		if (manager.storyPlayer.livedOfficeFlashback.state)
		{
			SetOfficeLightSetup(1);
		}
		else
		{
			SetOfficeLightSetup(0);
			// Before the flashback, the father's book group is hidden and the revolver is moved
			// into the father's holster.
			objBookFather.transform.parent.gameObject.SetActive(false);

			// SetParent with worldPositionStays false keeps the old local values, so position and
			// rotation are then set to match the holster exactly.
			objRevolver.transform.SetParent(manager.actorFatherProperties.boneGunHolster, false);
			objRevolver.UpdatePickUpParent(manager.actorFatherProperties.boneGunHolster);
			objRevolver.transform.position = manager.actorFatherProperties.boneGunHolster.position;
			objRevolver.transform.rotation = manager.actorFatherProperties.boneGunHolster.rotation;
		}

		// Clearing this lets the clock stare logic run again after a restart.
		missedBackToReality = false;
		StartOfficeAmbientAudio();
	}

	public void StartOfficeAmbientAudio()
	{
		manager.SetAudioAmbientInstance(AudioEventInstanceID.PS_Office_Top, true, true);
		manager.SetAudioAmbientInstance(AudioEventInstanceID.PS_Office_Right, true, true);
		manager.SetAudioAmbientInstance(AudioEventInstanceID.PS_Office_Left, true, true);
		manager.SetAudioAmbientInstance(AudioEventInstanceID.PS_Office_Right, true, true);
	}

	//---------------------------------------------------
	void Update()
	{
		if (manager.storyFather.InterrogateAaronOfficeStory.isStarted)
		{
			LookAtWallClockManager();
		}

		if (
			!manager.timelineManager.inCutscene &&
			!manager.storyPlayer.isRestarting.state &&
			(officeClockMinutesHand != null && officeClockSecondsHand != null )
		   )
		{
			// The office clock hands copy the world rotation of the wall clock manager's hands;
			// they stay frozen during cutscenes and restarts.
			Vector3 minutesWorldRot = manager.wallClockManager.handMinutes.eulerAngles;
			Vector3 secondsWorldRot = manager.wallClockManager.handSeconds.eulerAngles;
			officeClockMinutesHand.transform.eulerAngles = minutesWorldRot;
			officeClockSecondsHand.transform.eulerAngles = secondsWorldRot;
		}
	}
	//---------------------------------------------------
	void LookAtWallClockManager()
	{
		float staringValue = 0f;

		// Staring counts only while the main menu camera is active, no restart is running and the
		// return to reality has not been missed.
		if (
			(manager.cameraController.currentActiveCam == manager.cameraController.mainMenuCam)
			&& !manager.storyPlayer.isRestarting.state
			&& !missedBackToReality
		)
		{
			if (!playerLookingAtWallClock)
			{
				playerLookingAtWallClock = true;
				playerLookingAtWallClockStartTime = 120f - Mathf.Abs(Story_World.worldTime);
			}

			// Progress runs from 0 when staring starts to 1 at world time zero. Starting at
			// worldTime -60 gives a base of 60; at -30, (120-30-60)/(120-60) = 0.5, so the
			// parameter is 60, and it reaches 120 at zero.
			float remaingTime = (120f - Mathf.Abs(Story_World.worldTime) - playerLookingAtWallClockStartTime) / (120f - playerLookingAtWallClockStartTime);
			staringValue = 120f * remaingTime;

			// Reaching world time zero while staring starts the back-to-reality story.
			if (Story_World.worldTime >= 0f)
			{
				if (!manager.storyFather.startBackToRealityStory.state)
				{
					manager.storyFather.startBackToRealityStory.state = true;
				}
			}
		}
		else
		{
			if (playerLookingAtWallClock)
			{
				playerLookingAtWallClock = false;
			}

			// Looking away after world time has passed zero marks the return as missed; a slowed
			// time scale is also put back to default.
			if ( Story_World.worldTime > 0f)
			{
				missedBackToReality = true;
			}

			if (manager.worldInteractions.timeScaleCurrent == manager.worldInteractions.timeScaleSlow)
			{
				manager.worldInteractions.SetTimescale(World_Interactions.TimeScale.Default);
			}			
		}
		
		// Sent on every call, with 0 whenever the player is not staring.
		FMODUnity.RuntimeManager.StudioSystem.setParameterByName("Office_Room_Stare",staringValue);
	}
	//---------------------------------------------------
	public void StartOfficeAmbience()
	{
	
	}

	//---------------------------------------------------
	[System.Serializable]
	public class PhysicsBook{

		public Rigidbody selectedBook;
		public Vector3 	startBookPos;
		public Quaternion 	startBookRotation;

		/// <summary>
		/// Records the rigidbody's current pose as its reset pose and adds itself to the given
		/// list, so creating a PhysicsBook also registers it.
		/// </summary>
		public PhysicsBook(Rigidbody parentRigidBody, List<PhysicsBook> parentList)
		{
			selectedBook     = parentRigidBody;
			startBookPos	 = parentRigidBody.position;
			startBookRotation = parentRigidBody.rotation;
			parentList.Add(this);
		}

		public void PushBook()
		{
			// Making the body non-kinematic hands it to physics; the impulse is one unit along
			// world forward.
			selectedBook.isKinematic = false;
			selectedBook.AddForce(Vector3.forward, ForceMode.Impulse);
		}

		public void ResetBook()
		{
			// Made kinematic first, so physics stops moving it before the pose is restored.
			selectedBook.isKinematic = true;
			selectedBook.position		= startBookPos;
			selectedBook.rotation 	= startBookRotation;
		}
	}
	
	public List<PhysicsBook> allPhysicBooks = new List<PhysicsBook>();

	public void PushAllBooks()
	{
		OneShotEvent oneShotEventID;
		// The single-book sound matches the lived-flashback setup, in which only one book is
		// registered.
		if ( manager.storyPlayer.livedOfficeFlashback.state)
		{
			oneShotEventID = OneShotEvent.FallingBook;
		}
		else
		{
			oneShotEventID = OneShotEvent.FallingBooks;
		}
		manager.sfxInteractions.PlayOneShotWorldEventInstance(oneShotEventID, manager.actorPlayer.transform.position, AudioObjecType.SfxWorld);
		if (allPhysicBooks != null && allPhysicBooks.Count > 0)
		{
			foreach (PhysicsBook book in allPhysicBooks)
			{
				book.PushBook();
			}
		}
	}
	//---------------------------------------------------
	public void ResetBooks()
	{
		if (allPhysicBooks != null && allPhysicBooks.Count > 0)
		{
			foreach (PhysicsBook book in allPhysicBooks)
			{
				book.ResetBook();
			}
		}
	}
	//---------------------------------------------------
}
