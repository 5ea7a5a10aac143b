using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using FMODUnity;
using FMOD.Studio;
using System.Runtime.InteropServices;
using RenmeVia;
using RenmeVia.Lights;


public class Obj_Properties_Class : MonoBehaviour
{
    public Manager manager;
    private Player_Interactions playerInteractions;
    public bool isDebugOnly = false;
    public bool notInteractive = false;                     // used for objects that are part of cutscenes and shouldn't be touched by the player

    [Header("GLOBAL Properties")]           // DO NOT EDIT THIS HEADER!
    // Defines the object class for each object in the world

    public objectClassList objectClass;

    public enum objectClassList
    {
        None = 0,
        Sit = 1,
        Container = 2,
        DropSurface = 3,
        PickUp = 4,
        Door = 5,
        BoltLock = 6,
        Static = 11,
        Invalid = 12,
    }

    // a brief list of all usable types which help script defining action types
    public enum usableTypeList
    {
        None = 0,
        Gun = 2,
        Clock = 3,
        Book = 4,
        Mug = 6,
        Plate = 8,
        Phone = 9,
        Mirror = 10,
        Knife = 11,
        Peephole = 12,
        Switch = 13,
        Audio = 14,
        ToiletFlush = 15,
        Painting = 16,
        Handcuffs = 17,
        Candle = 18,
        Badge = 19,
        Flower = 20,
        Present = 21,
        Bowl = 22,
        Fork = 23,
    }
    public usableTypeList usableType;

    // received names for all container animation states (other ones can be added).
    // these are usually triggered by calling SetInteger("ContainerAnimation", ###)
    public enum ContainerAnimation
    {
        Open = 0,
        OpenFast = 10,
        Close = 20,
        CloseFast = 30
    }

    // this enum was created ONLY to define time when the special data stripe plane is active (in bedroom)
    public enum SitType
    {
        None,
        Bed,
        Table,
        Couch,
        Chair
    }

    public enum BookAnimation
    {
        None = 0, Open = 1, Close = 2, PageTurn = 3, Reset = 4
    }

    public enum keySetType
    {
        SparePlain,         // not used
        SpareEmbossed,      // master 
        Wife
    }

    public enum DoorState
    {
        None, Opening, Open, Closing, Closed, ForceClosed
    }

    public enum DoorAnimation
    {
        None = 0,
        OpenIn = 10,
        OpenIn_Handcuffed = 11,
        OpenInFast = 12,
        CloseIn = 20,
        CloseIn_Handcuffed = 21,
        OpenOut = 30,
        OpenOut_Handcuffed = 31,
        OpenOutFast = 32,
        CloseOut = 40,
        CloseOut_Handcuffed = 41,
        CloseFast = 42,
        OpenWalkIn = 50,
        OpenWalkOut = 60,
        BreakCareful = 70,
        BreakQuick = 80,
        UseKeyIntro = 90,
        IdleMomentOpenClose = 91,
        SlidingOpen = 100,
        SlidingOpenFast = 101,
        SlidingOpen_Handcuffed = 102,
        SlidingClose = 110,
        SlidingCloseFast = 111,
        SlidingClose_Handcuffed = 112,
        ElevatorIdleOpen = 120,
        ElevatorIdleClose = 121,
        ElevatorOpen = 130,
        ElevatorOpenFast = 131,
        ElevatorClose = 140,
        ElevatorCloseFast = 141
    }

    public enum ObjectTriggerMode
    {
        Default, Remote, RemoteBrokenSwitch
    }

    public ObjBaseDescription baseDescription;

    public basicPropertiesClass basicProperties;
    [System.Serializable]
    public class basicPropertiesClass
    {
        public bool isActive;
        public List<Transform> staticPivotList;     // pivots for NPC and Actors to walk to (The only one for a Floor object)
        public Hotspot currentHotspot = new Hotspot();
        public Transform objSnapCenter;             // (for PickUp objects, this is actually part of the "snap"calculation)
        public Transform textSnapCenter;            // the position edge for text popups to snap to
        public bool textSnapLeftAligned;

        public Camera detailCam;                    // if not NULL, it will enable when using container and instantiate all pop-up
        public Transform detailCamOnlyEnabledObject;// if not NULL, THIS is the only object that will be enabled when the detail cam is true
        public Collider mainCollider;               // the main collider (usually the only one)

        [HideInInspector]
        public float focusCamTimeStart;
    }

    [Header ("OBJECT Properties")]          // Defines the properties for this specific object  (note that absolutely EVERY object has these)
    public containerPropertiesClass containerProperties;
    [System.Serializable]
    public class containerPropertiesClass
    {
        [Header("BASIC Properties")]
        public Transform currentUser;                           // If active, this is who is using this container
        public Animator objAnimator;                        // The animator that controls the flow of this table
        public Transform currentAnimationUser;              // the actor who is actively animating the object
        public List <int> allIdleStates;                    // list of all possible container idle animator loops

        public bool isOpenable;                             // can this container be opened and closed?
        public bool isOpen;                                 // does this container start open?

        public bool hideContentsWhenClosed;                 // the true:  the main container contents (child objects) will disappear once the container is closed.
        [Header("GLOBAL Contents")]
        public GameObject doorContents;                     // If assigned, this will be enabled when the container is OPEN and disabled when it's closed
        public GameObject bodyContents;                     // second container
        public GameObject interiorLights;

        [Header("MISC.")]               // some containers are locked and will play only idle animations

        public bool isLocked;
        public string isLockedDescription;  // in case the container is locked, this is how it will read in popup text
        public bool oneObjectOnly;      // if true, it means the container will only have one child object at a time (like a remote control)

        public AudioObject audioInstance;
        public GameObject audioParent;
        public string audioObjectEventPath;
        public delegate AudioObject PlayOneShotWorldObjectEventInstance(Obj_Properties_Class objProperties, TrackID trackID, GameObject parentObject);
        public PlayOneShotWorldObjectEventInstance playOneShot;

        public bool lightInBathroomVent;

        public List<Transform> totalSlotsList = new List<Transform>();        // Positional slots where items can attach
        public List<Transform> customSlotList = new List<Transform>();
        public List<Transform> currentChildren = new List<Transform>();

        public RefProbe_Manager reflectionProbe;

        public bool useReverseAnimSpeed;
        public float reverseAnimSpeedMultiplier;
        private float startAnimSpeed;
        private float targetAnimSpeed;

        // Start the actual interaction of this container with the player (using a container will also cause animations and other stuff)

        public void OpenContainer(Transform selectedUser, Obj_Properties_Class parentProperties, SFX_Interactions sfxInteractions)
        {   // ==================================================
            currentUser = selectedUser;             // define the current user
            ToolsAudio.StopAudioEvent(audioInstance, false);

            // (Note: some of these commands will get overwritten by animation events said)

            if (isOpenable == true)
            {
                if(isLocked == false)                                          
                    ResetReverseAnimSpeed();

                // change animation to "open" (if not locked this is INSTANT, otherwise it will be after the last animation has finished)
                if (parentProperties.baseDescription.objectID == ObjectID.VentilationGrid)
                {
                    OpenVentilationGrid(parentProperties.baseDescription);
                }
                else
                {
                    currentAnimationUser = selectedUser;
                    objAnimator.SetInteger("ContainerAnimation", 0);
                    objAnimator.SetTrigger("DoAction");
                }
                isOpen = true;
                audioInstance = sfxInteractions.PlayObjectWorldEventInstance(audioObjectEventPath, TrackID.InventoryHighlight, audioParent);
            }

            SetContainerContentsState(true);                // enable any and all container contents effects
        }

        public void CloseContainerReversed(bool isRestarting, SFX_Interactions sfxInteractions, float reverseAnimSpeedMultiplier)
        {
            CloseContainerInternal(isRestarting, sfxInteractions, true, reverseAnimSpeedMultiplier);
        }

        public void CloseContainer(bool isRestarting, SFX_Interactions sfxInteractions)
        {   // ==================================================
            CloseContainerInternal(isRestarting, sfxInteractions, false, 0f);
        }

        public void CloseContainerInternal(bool isRestarting, SFX_Interactions sfxInteractions, bool isReversed, float reverseAnimSpeedMultiplier)
        {
            Transform closeUser = currentUser;          // this command is a bit redundant, but it because the object can also be closed automatically (not by user) and will be a problem
            currentUser = null;                         // define the current user

            ToolsAudio.StopAudioEvent(audioInstance, false);

            if (isOpenable == true)
            {
                if (isLocked == true)
                {   // if the container is locked, simply stop looping the audio
                    ToolsAudio.StopAudioEvent(audioInstance, false);
                }
                else
                {
                    if (isReversed == true)
                    {
                        SetReverseAnimTrigger(reverseAnimSpeedMultiplier);

                        if (objAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime * objAnimator.GetCurrentAnimatorStateInfo(0).length > 0.75f)
                            audioInstance = sfxInteractions.PlayObjectWorldEventInstance(audioObjectEventPath, TrackID.InventorySlideIn, audioParent);
                        else
                            audioInstance = sfxInteractions.PlayObjectWorldEventInstance(audioObjectEventPath, TrackID.CursorHoldRelease, audioParent);
                    }
                    else
                    {
                        ResetReverseAnimSpeed();

                        if (isRestarting == true)
                            objAnimator.SetInteger("ContainerAnimation", 30);       // set the animation immediately (no loud audio)
                        else
                        {
                            // Close the container appropriately
                            objAnimator.SetInteger("ContainerAnimation", 20);       // change animation to "close"
                            audioInstance = sfxInteractions.PlayObjectWorldEventInstance(audioObjectEventPath, TrackID.InventorySlideIn, audioParent);
                        }
                        currentAnimationUser = closeUser;   // needed for when it plays the animation
                        objAnimator.SetTrigger("DoAction");
                    }
                }
                isOpen = false;
            }
            else
            {   // non openable containers still need to react to player actions 
                SetContainerContentsState(false);               // disable any and all container contents effects
            }
        }

        public void OpenVentilationGrid(ObjBaseDescription baseDescription)
        {
            objAnimator.SetInteger("ContainerAnimation", 0);
            objAnimator.SetTrigger("DoAction");
            ToolsAudio.StopAudioEvent(audioInstance, false);
            isLocked = false;
            isOpenable = false;                                 // once it's been opened, it should NEVER close again
        }

        // refresh position and enabled state for each of this container's child objects
        public void SetContainerContentsState(bool state)
        {
            // activate (or disable) the content of this object

            if(doorContents != null)
                doorContents.SetActive(state);
    
            if (bodyContents != null)
                bodyContents.SetActive(state);

            if(state == true)
                RefreshReflectionProbe();

            foreach (Transform childObj in currentChildren)
                childObj.GetComponent<Obj_Properties_Class>().UpdatePickUpObjectRenderProperties();
        }

        public void FridgeInteriorLightUpdate()
        {
            float fridgeDoorAngle = objAnimator.transform.localEulerAngles.y;

            if (fridgeDoorAngle > 3f && fridgeDoorAngle < 90f)      // If fridge door is OPEN, turn light on
            {
                if (interiorLights.activeSelf == false)
                {
                    interiorLights.SetActive(true);
                    RefreshReflectionProbe();
                }
            }
            else
            {
                if (interiorLights.activeSelf == true)
                {
                    interiorLights.SetActive(false);
                    RefreshReflectionProbe();
                }
            }
        }

        private void RefreshInteriorLight(bool state)
        {
            if (state == false || currentUser != null)
                interiorLights.SetActive(state);
        }

        public void RefreshReflectionProbe()
        {
            if (reflectionProbe != null)
            {
                reflectionProbe.RenderStaticReflectionProbe();
            }
        }

        public void ResetContainer(ObjBaseDescription baseDescription)
        {
            SetContainerContentsState(false);

            isOpen = false;

            if (baseDescription.objectID == ObjectID.VentilationGrid)
            {
                isLocked = true;
                isOpenable = true;
            }
            if(objAnimator != null)
            {
                objAnimator.SetInteger("ContainerAnimation", 30);           // close it fast (30)
                objAnimator.SetTrigger("DoAction");
            }
            if (isOpenable == true && isLocked == false)
                ResetReverseAnimSpeed();
        }

        // these functions are used primarily for the office chair so it can be closed slowly or swiftly depending on how active it got
        // it also has the added benefit of slowly accelerating the exit of the cockroach when not in lissten mode
        public void SetReverseAnimTrigger(float speedMultiplier)
        {
            startAnimSpeed = objAnimator.GetCurrentAnimatorStateInfo(0).speed;       // get current state speed (which may be set CUSTOMIZED to the actor)
            targetAnimSpeed = -1f * startAnimSpeed;

            reverseAnimSpeedMultiplier = speedMultiplier;

            useReverseAnimSpeed = true;
        }

        public void ReverseAnimSpeedUpdate()
        {
            // if we're going reverse but have ALREADY hit the target speed...

            if (startAnimSpeed > targetAnimSpeed)
            {
                // "normalizedTime" continues past 100% (which is 1.0f) so to make sure it IGNORES the start of next animation, use 0.9f.
                if (objAnimator.GetNextAnimatorStateInfo(0).normalizedTime < 0.9)     // ("breakpoint")
                {
                    startAnimSpeed = startAnimSpeed - (World_Interactions.worldDeltaTime * reverseAnimSpeedMultiplier);
                    objAnimator.SetFloat("MotionSpeed", startAnimSpeed);
                }
                else
                {
                    startAnimSpeed = targetAnimSpeed;                
                    objAnimator.SetFloat("MotionSpeed", startAnimSpeed);
                    useReverseAnimSpeed = false;
                }
            }
            else
            {   // if reaches target, we are done
                startAnimSpeed = targetAnimSpeed;
                objAnimator.SetFloat("MotionSpeed", startAnimSpeed);
                useReverseAnimSpeed = false;
            }
        }

        public void ResetReverseAnimSpeed()
        {
            useReverseAnimSpeed = false;
            startAnimSpeed = 0f;
            targetAnimSpeed = 0f;

            objAnimator.SetFloat("MotionSpeed", objAnimator.GetCurrentAnimatorStateInfo(0).speed);
        }

        private void GenerateIdleStatesList()
        {   // state-machine loops where animations are looping
            allIdleStates = new List<int>();

            allIdleStates.Add(Animator.StringToHash("Base Layer.Idle_Open"));
            allIdleStates.Add(Animator.StringToHash("Base Layer.Idle_Closed"));
        }

        public void ContainerAnimationUpdate()
        {
            if (currentAnimationUser != null)
            {
                Player_Interactions currentUserInteractions = currentAnimationUser.GetComponent<Player_Interactions>();

                if (currentUserInteractions.activeActionInteraction.activePlayerAction == PlayerActions.Waiting)
                {
                    currentAnimationUser = null;                                            // since this happens outside of main sit display
                    return;
                }
                else if (currentUserInteractions.activeActionInteraction.activePlayerAction == PlayerActions.OpeningContainer ||
                         currentUserInteractions.activeActionInteraction.activePlayerAction == PlayerActions.ClosingContainer)
                {
                    if (allIdleStates.Contains(objAnimator.GetCurrentAnimatorStateInfo(0).fullPathHash) == false)
                        objAnimator.Play(0, 0, currentUserInteractions.animController.anim.GetCurrentAnimatorStateInfo(0).normalizedTime);
                }
            }
        }
    }  // all container properties


    /// <summary>Anything that's a (flat?) surface and where any amount of "PickUp" objects can be placed</summary>
    public dropSurfacePropertiesClass dropSurfaceProperties;
    [System.Serializable]
    public class dropSurfacePropertiesClass
    {
        public TextLineID objName;

        public List<Transform> totalSlotsList = new List<Transform>();      // Total number of possible slots to place objects in
        public List<Transform> customSlotList = new List<Transform>();      // Subset where, if they are taken no other object can be placed
        public List<Transform> currentChildren = new List<Transform>();     // Current list of objects placed on this drop surface
    }

    public staticPropertiesClass staticProperties;
    [System.Serializable]
    public class staticPropertiesClass
    {
        public string isInteractiveDescription;
    }

    public sitPropertiesClass sitProperties;
    [System.Serializable]
    public class sitPropertiesClass
    {
        public SitType type;

        public List<sitPivotProperties> sitPivotList;

        public bool chairValidToSit = true;             // for when the chair stops working during a cutscene (like pushing the chair too roughly)

        public Transform forceSitTrigger;               // Special trigger where wife can only work at office sit
        public Animator objAnimator;                    // The animator that controls the flow of this table
        public Transform parentTable;
        public Transform plateTrigger;
        public Transform glassTrigger;
        public Transform spoonTrigger;

        public bool useReverseAnimSpeed;
        public float reverseAnimSpeedMultiplier;
        private float startAnimSpeed;
        private float targetAnimSpeed;

        public Transform currentAnimationUser;              // the actor who is actively animating the object
        public List<int> allIdleStates;                     // list of all possible container idle animator loops
       
        public PlayerActionAnims lastPlayedChairAnim;       // used for checking validity of chair
        private void SetChairValidity(PlayerActionAnims currentChairAnim)
        {
            lastPlayedChairAnim = currentChairAnim;

            if (lastPlayedChairAnim == PlayerActionAnims.LockActorSitTableLeft ||
                lastPlayedChairAnim == PlayerActionAnims.LockActorSitTableRight ||
                lastPlayedChairAnim == PlayerActionAnims.BeatUpSitTable ||
                lastPlayedChairAnim == PlayerActionAnims.BeatUpSitTable_Right ||
                lastPlayedChairAnim == PlayerActionAnims.BeatUpSitTable_Handcuffed ||
                lastPlayedChairAnim == PlayerActionAnims.StandUpSittingTableRight_Fast ||
                lastPlayedChairAnim == PlayerActionAnims.StandUpSittingTableLeft_Fast)
            {
                chairValidToSit = false;
            }
        }

        public void ResetAnimation()
        {
            GenerateIdleStatesList();

            objAnimator.ResetTrigger("doAction");       // without this, the table remains frozen until animation actions are complete (especially for fainting idle state)

            objAnimator.SetTrigger("reset");            // put it back to idle state

            if(ToolsScenes.activeSceneType != SceneType.Office)
                ResetReverseAnimSpeed();

            currentAnimationUser = null;
            chairValidToSit = true;
            lastPlayedChairAnim = PlayerActionAnims.None;
        }

        public void PlayAnimation(PlayerActionAnims selectedAnimation, Transform currentUser)   // <= needed since a single animation now control multiple objects
        {
            currentAnimationUser = currentUser;

            ResetReverseAnimSpeed();

            objAnimator.SetInteger("PlayerActionAnim", (int)selectedAnimation);
            objAnimator.SetTrigger("doAction");

            SetChairValidity(selectedAnimation);        
        }

        private void GenerateIdleStatesList()
        {   // stat-machine loops where animations are looping
            allIdleStates = new List<int>();

            allIdleStates.Add(Animator.StringToHash("Base Layer.Sit_Idle"));
            allIdleStates.Add(Animator.StringToHash("Base Layer.Idle"));
            allIdleStates.Add(Animator.StringToHash("Base Layer.Locked_Right_Idle"));
            allIdleStates.Add(Animator.StringToHash("Base Layer.Locked_Left_Idle"));
        }

        public void ChairAnimationUpdate() 
        {   // deal with PlayerIdle types right here
            if (currentAnimationUser != null)
            {
                Player_Interactions currentUserInteractions = currentAnimationUser.GetComponent<Player_Interactions>();

                if (currentUserInteractions.activeActionInteraction.activePlayerAction == PlayerActions.Waiting)
                {
                    currentAnimationUser = null;                                            // since this happens outside of main sit display
                    return;
                }
                else if(currentUserInteractions.activeActionInteraction.activePlayerAction == PlayerActions.SittingDown ||
                        currentUserInteractions.activeActionInteraction.activePlayerAction == PlayerActions.StandingUp)
                {   
                    if (allIdleStates.Contains(objAnimator.GetCurrentAnimatorStateInfo(0).fullPathHash) == false)
                        objAnimator.Play(0, 0, currentUserInteractions.animController.anim.GetCurrentAnimatorStateInfo(0).normalizedTime);
                }
            }
        }

        public void SetReverseAnimTrigger(float speedMultiplier)
        {
            startAnimSpeed = objAnimator.GetCurrentAnimatorStateInfo(0).speed;       // get current state speed (which may be set CUSTOMIZED to the actor)
            targetAnimSpeed = -1f * startAnimSpeed;

            reverseAnimSpeedMultiplier = speedMultiplier;

            useReverseAnimSpeed = true;
        }

        public void ReverseAnimSpeedUpdate()
        {
            // if we're going reverse but have ALREADY hit the target speed...

            if (startAnimSpeed > targetAnimSpeed)
            {
                // "normalizedTime" continues past 100% (which is 1.0f) so to make sure it IGNORES the start of next animation, use 0.9f.
                if (objAnimator.GetNextAnimatorStateInfo(0).normalizedTime < 0.9f)     // ("breakpoint")
                {
                    startAnimSpeed = startAnimSpeed - (World_Interactions.worldDeltaTime * reverseAnimSpeedMultiplier);
                    objAnimator.SetFloat("MotionSpeed", startAnimSpeed);
                }
                else
                {
                    startAnimSpeed = targetAnimSpeed;
                    objAnimator.SetFloat("MotionSpeed", startAnimSpeed);
                    useReverseAnimSpeed = false;
                }
            }
            else
            {   // if reaches target, we are done
                startAnimSpeed = targetAnimSpeed;
                objAnimator.SetFloat("MotionSpeed", startAnimSpeed);
                useReverseAnimSpeed = false;
            }
        }

        public void ResetReverseAnimSpeed()
        {
            useReverseAnimSpeed = false;
            startAnimSpeed = 0f;
            targetAnimSpeed = 0f;

            objAnimator.SetFloat("MotionSpeed", objAnimator.GetCurrentAnimatorStateInfo(0).speed);
        }
    } // SIT properties



	[System.Serializable]
	public class sitPivotProperties
	{
		public Transform objPivot;              // Main object pivot
		public Transform goToActorPivot;        // this is where an actor will walk when they want to walk, sit and eat at this pivot
		public Transform currentUser;
	}




	public pickUpPropertiesClass pickUpProperties;
    [System.Serializable]
    public class pickUpPropertiesClass
    {
        public bool canZoomInObject;
        public int zoomInPose;

        public Vector3 zoomInAngle;
        public float zoomInDistanceY;

        public Transform boneHandSnapOffset;        // the exact position and rotation this object will apply to once it's snapped to the player right hand
        public Transform boneHandLeftSnapOffset;    // if null, this object will NOT support being snapping to the left hand

        public bool pickUpImpossibleForPlayer;          // the player cannot pick up OR access this object
        public Transform pickUpActionUser;               // specifically for handcuffs and guns

        public Transform objParentContainer;            // the parent body, or drop surface actor is holding this object in.
        public Transform objParentSlot;                 // the actual parent slot object is holding this object
        public PickUpParent currentParentType;          // keeps track of what this object is currently snapped to (if anything)

        public bool isBroken;
        public GameObject meshParent;
        public AudioObject audioInstance;
        public string audioObjectEventPath;
        public List<MeshRenderer> rendererComponents = new List<MeshRenderer>();       // for when it's in 3d view (these have to be both high res and transparent [in specific intervals])

        public void ResetPickUp()
        {
            pickUpActionUser = null;
            pickUpImpossibleForPlayer = false;
            isBroken = false;
        }
    }
    public enum PickUpParent
    {
        Floor, DropSurface, Container, ActorUI, ActorHand, ActorBody, RemovedFromWorld,
        None,
        NPC,
        World,
    }

    // lock only required if door needs to be locked and unlocked. It also has bolt lock MESH.
    public doorPropertiesClass doorProperties;
    [System.Serializable]
    public class doorPropertiesClass
    {
        public Manager.currentLocation location;
        public Transform rootPivot;

        public DoorState doorState;

        [HideInInspector]
        public Animator doorAnimator;

        private List<int> idleOpenHashList;
        private List<int> idleCloseHashList;
        [HideInInspector]
        public bool isSetupStateChange;     // special key for changing state without adding actions
        private float doorMaximumOpenAngle = 120f;  // the full range a door can go (can be reduced with openAngleLimit)
        public List<Transform> triggersArray = new List<Transform>();       // 0 = Entry / 1 = Exit

        public bool isSlidingDoor;
        public bool isMirrorOpen;
        public float openAngleLimit;                // the actual angle limit a door is allowed to open to
        [Tooltip("If a door is set to FAKE, it won't do any checks for actors around it")]
        public bool isFakeDoor;                     // if this is true, the door doesn't even need a collider
        public bool isAutomatic;                    // is it open and close by itself (elevators, sliding doors)

        public BoxCollider doorCollider;            // all collider options moved from doorMoveTransform to here
        public BoxCollider doorBaseCollider;

        public Transform doorMoveTransform;         // adding individual script to all doors could be a PITA
        public Obj_Properties_Class peepholeObject;

        public Transform currentDoorUser;                                // who's currently using this door
        public bool actorStartedDoorAnimation;
        public List<Transform> idleActorsInDoorFrameArea;
        private float doorSafeAreaExtraWidth = 0.15f;                   // since the safety area is separate from the door, it has to extend at least this much
        private float doorSafeAreaPositionOffset = 0.08f;
        public List<Transform> activeActorsDodgingDoor;

        public bool isLocked;                // if this is TRUE, Open/Close animations will not be applied (also required "forced" Idle Open)
        public bool usesKey;                 // insert effect of using PickUpAction key during dialog replies
        public bool isBroken;                // temporary until door-related animations are setup     |    I assume when true it changes animations / removes collider / etc.
        [HideInInspector]
        public Obj_Properties_Class doorLockObject;             // if default, this variable stays null

        public Transform triggerEntry;       // Entry dest TIP for main door
        public Transform triggerExit;        // Exit dest TIP for main door   
        public Transform triggerSideStepEntry;
        public Transform triggerSideStepExit;
      
        public Transform activeHandleIK;                                       // Default is null
        // IK targets for entry path
        public Transform handleEntryIKLeftHand;
        public Transform handleEntryIKRightHand;
        // IK targets for exit path
        public Transform handleExitIKLeftHand;
        public Transform handleExitIKRightHand;
  
        public List<Transform> shadowMeshTargets;                   // if any door parts cause shadows, they are to be added here
        public AudioObject audioInstance;
        public string audioObjectEventPath;

        public GameObject customDoorShadowBlocker;          // this is a solid, dark box that covers the door hole when closed (when the door mesh is too transparent/flickery), then hides when it's open

        public event System.Action<DoorState> DoorStateChanged;

        public void InitializeDoor(Transform parentDoor, Manager manager)
        {
            idleOpenHashList = new List<int>();
            idleOpenHashList.Add(Animator.StringToHash("Base Layer.Door.IdleOpenIn"));
            idleOpenHashList.Add(Animator.StringToHash("Base Layer.Door.IdleOpenOut"));
            idleOpenHashList.Add(Animator.StringToHash("Base Layer.Door.IdleSlidingOpen"));
            idleOpenHashList.Add(Animator.StringToHash("Base Layer.DoorMirror.IdleOpenIn"));
            idleOpenHashList.Add(Animator.StringToHash("Base Layer.DoorMirror.IdleOpenOut"));
            idleOpenHashList.Add(Animator.StringToHash("Base Layer.DoorMirror.IdleSlidingOpen"));
            idleOpenHashList.Add(Animator.StringToHash("Base Layer.Elevator.IdleElevatorOpen"));

            idleCloseHashList = new List<int>();
            idleCloseHashList.Add(Animator.StringToHash("Base Layer.Door.IdleClose"));
            idleCloseHashList.Add(Animator.StringToHash("Base Layer.Door.IdleSlidingClose"));
            idleCloseHashList.Add(Animator.StringToHash("Base Layer.DoorMirror.IdleClose"));
            idleCloseHashList.Add(Animator.StringToHash("Base Layer.DoorMirror.IdleSlidingClose"));
            idleCloseHashList.Add(Animator.StringToHash("Base Layer.Elevator.IdleElevatorClose"));

            rootPivot = parentDoor;

            if (doorMoveTransform == null)
                Debug.LogError(parentDoor + " is missing a doorMoveTransform!");

            if (doorCollider == null)
            {
                Debug.LogError(parentDoor + " is missing a doorCollider!");
            }

            if (isAutomatic == false)
            {
                if (handleEntryIKLeftHand == null || handleEntryIKRightHand == null || handleExitIKLeftHand == null || handleExitIKRightHand == null)
                    Debug.LogError(parentDoor + " is missing a the door handle IK!");
            }

            triggersArray.Add(triggerEntry);
            triggersArray.Add(triggerExit);

            if (isFakeDoor == false)
            {
                if (isSlidingDoor == false)
                {
                    if (triggerSideStepEntry == null || triggerSideStepExit == null)
                        Debug.LogError(parentDoor + " is missing a triggerSideStep!");
                }
                if (doorBaseCollider == null)
                    Debug.LogError(parentDoor + " is missing a doorBaseCollider!");

                doorAnimator = doorMoveTransform.GetComponent<Animator>();

                if (doorAnimator == null)
                {
                    Debug.LogError(parentDoor + " is missing doorAnimator!");
                }
                else
                {
                    manager.onAwakeAnimatedObjectList.Add(doorAnimator);

                    if (doorLockObject != null)
                    {
                        if (doorAnimator.GetComponent<Obj_Anim_Interactions>() == null)
                            Debug.LogError(parentDoor + " is missing objAnimatorInteractions!");
                    }

                    if (doorState == DoorState.Open)
                    {   // for consistencies sake, let a open/close state stick forever and don't accept null
                        SetDoorState(PlayerActionParameter.Open, manager.sfxInteractions);
                    }
                    else if (doorState == DoorState.Closed)
                    {
                        SetDoorState(PlayerActionParameter.Close, manager.sfxInteractions);
                    }
                    else
                    {
                        Utilities.LogError(parentDoor.parent.name + " Open/Close state is not defined!");
                    }
                }
            }
        }

        public void Reset()
        {
            currentDoorUser = null;
            actorStartedDoorAnimation = false;
            activeActorsDodgingDoor.Clear();
            isBroken = false;

            if (customDoorShadowBlocker != null)
                customDoorShadowBlocker.SetActive(false);
        }


        public void SetDoorState(PlayerActionParameter selectedState, SFX_Interactions sfxInteractions)
        {   // These default animations are always used during setup in the void Awake()
            DoorAnimation newDoorAnimation = DoorAnimation.None;

            if (selectedState == PlayerActionParameter.Open)
            {
                if(isSlidingDoor == true)
                {
                    if(isAutomatic == true)
                        newDoorAnimation = DoorAnimation.ElevatorOpenFast;
                    else
                        newDoorAnimation = DoorAnimation.SlidingOpenFast;
                }
                else if (isMirrorOpen == false)
                    newDoorAnimation = DoorAnimation.OpenInFast;
                else
                    newDoorAnimation = DoorAnimation.OpenOutFast;
            }
            else
            {
                if (isSlidingDoor == true)
                {
                    if (isAutomatic == true)
                        newDoorAnimation = DoorAnimation.ElevatorCloseFast;
                    else
                        newDoorAnimation = DoorAnimation.SlidingCloseFast;
                }
                else
                    newDoorAnimation = DoorAnimation.CloseFast;
            }
            InternalSetDoorState(selectedState, newDoorAnimation, null, sfxInteractions);
        }

        public void SetDoorState(DoorAnimation selectedDoorAnimation)
        {   // this one is purely animation, so it won't trigger any of state related items (sounds / blockers / colliders / etc.)
            PlayDoorAnimation(null, selectedDoorAnimation);    
        }

        public void SetDoorState(PlayerActionParameter selectedState, DoorAnimation selectedDoorAnimation, SFX_Interactions sfxInteractions)
        {
            InternalSetDoorState(selectedState, selectedDoorAnimation, null, sfxInteractions);
        }

        // player triggered events  ( need to know what player animation is on to produce right type of animation)
        public void SetDoorState(PlayerActionParameter selectedState, PlayerActionAnims selectedPlayerAnimation, Transform currentUser,
                                 Obj_Properties_Class parentProperties, SFX_Interactions sfxInteractions)
        {
            if (isFakeDoor == false)
            {   
                // this divides the door into 3 categories, but ideally there should be one for each animation type
                DoorAnimation newDoorAnimation = SetDoorAnimationAndHandIKTarget(currentUser, selectedPlayerAnimation);

                InternalSetDoorState(selectedState, newDoorAnimation, currentUser, sfxInteractions);
            }
        }

        private void InternalSetDoorState(PlayerActionParameter selectedState, DoorAnimation selectedDoorAnimation, Transform currentUser, SFX_Interactions sfxInteractions)
        {
            isSetupStateChange = false;

            if (selectedDoorAnimation == DoorAnimation.CloseFast || selectedDoorAnimation == DoorAnimation.OpenInFast ||
                selectedDoorAnimation == DoorAnimation.OpenOutFast || selectedDoorAnimation == DoorAnimation.SlidingCloseFast ||
                selectedDoorAnimation == DoorAnimation.SlidingOpenFast || selectedDoorAnimation == DoorAnimation.ElevatorOpenFast ||
                selectedDoorAnimation == DoorAnimation.ElevatorCloseFast)
            {   // this is used if the user is setting the door to a specific Open/Close state, rather than the default public state
                isSetupStateChange = true;
            }

            if (selectedState == PlayerActionParameter.Close)
            {   // false == set door state (not user)
                if (isSetupStateChange == false)
                {
                    if(isFakeDoor == false && isAutomatic == false)
                        currentDoorUser = currentUser;
                }

                doorState = DoorState.Closing;
                DoorStateChanged?.Invoke(doorState);

                if (peepholeObject != null) // enable peephole
                {
                    peepholeObject.transform.GetComponent<Collider>().enabled = true;
                    peepholeObject.SetCollidersState(true);
                }
            }
            else if (selectedState == PlayerActionParameter.Open || selectedState == PlayerActionParameter.Break)
            {
                if (!isSetupStateChange)
                {
                    if (isFakeDoor == false && isAutomatic == false)
                    {
                        currentDoorUser = currentUser;
                    }

                    audioInstance.isDoor = true;
                }

                doorState = DoorState.Opening;
                DoorStateChanged?.Invoke(doorState);

                if (peepholeObject != null)  // disable peephole
                    peepholeObject.SetCollidersState(false);

                if(isFakeDoor == false)
                    doorBaseCollider.enabled = false;
            }
            PlayDoorAnimation(currentUser, selectedDoorAnimation);
        }   

        private void PlayDoorAnimation(Transform currentUser, DoorAnimation selectedDoorAnimation)
        {
            if (selectedDoorAnimation != DoorAnimation.None)
            {
                // the mirror state has 5 door types, each one with different animation setup. 
                if (currentUser == null)
                    doorAnimator.SetBool("Mirror", false);

                doorAnimator.ResetTrigger("doAction");          // <= no doubt this will be glaring omission (unless player triggering door sets BOOL back it)
                doorAnimator.ResetTrigger("doActionFast");

                doorAnimator.SetInteger("DoorAnim", (int)selectedDoorAnimation);

                switch (selectedDoorAnimation)
                {
                    case DoorAnimation.OpenInFast:
                    case DoorAnimation.OpenOutFast:
                    case DoorAnimation.CloseFast:
                    case DoorAnimation.SlidingOpenFast:
                    case DoorAnimation.SlidingCloseFast:
                    case DoorAnimation.ElevatorOpenFast:
                    case DoorAnimation.ElevatorCloseFast:
                        doorAnimator.SetTrigger("doActionFast");
                        break;

                    default:
                        doorAnimator.SetTrigger("doAction");
                        break;
                }
            }
        }

        public void DoorAnimationUpdate()       // this is the process that actually links the actions to the state animations
        {
            int doorStateHash = doorAnimator.GetCurrentAnimatorStateInfo(0).fullPathHash;              

            if (currentDoorUser != null)
            {
                Player_Interactions currentUserInteractions = currentDoorUser.GetComponent<Player_Interactions>();

                // the wife's dream exit is not synced here
                if (currentUserInteractions.activeActionInteraction.activeActionAnim != PlayerActionAnims.Restart_ExitOfficeDream_Wife &&
                    (doorState == DoorState.Opening || doorState == DoorState.Closing))
                {   // only manually sync when the door is moving
                    if (idleOpenHashList.Contains(doorStateHash) == false && idleCloseHashList.Contains(doorStateHash) == false)
                    {
                        float startTime = 0f;

                        if (currentUserInteractions.activeActionInteraction.activePlayerAction == PlayerActions.UsingDoor &&
                            currentUserInteractions.animController.actionAnimState == ActionAnimationState.StartAction)
                        {   // [SYNC]
                            actorStartedDoorAnimation = true;
                            
                            AnimatorStateInfo nextState = currentUserInteractions.animController.anim.GetCurrentAnimatorStateInfo(0);

                            if(currentUserInteractions.animController.anim.IsInTransition(0))
                            {
                                nextState = currentUserInteractions.animController.anim.GetNextAnimatorStateInfo(0);
                            }
                            
                            startTime = nextState.normalizedTime;
                            doorAnimator.Play(0, 0, startTime);
                        }
                        else if (actorStartedDoorAnimation == false)
                        { // "breakpoint" <= very important note:  this was causing doors to restart when blocked door state is "cancelled" (especially for ENTRY actions)
                            startTime = 0f;
                            doorAnimator.Play(0, 0, startTime);
                        }
                    }
                }
            }

            // details: after the action animation has ended, the door will go back to respective idle state (either Open/Close):
            // user start time will be 100% and static at the last frame of the animation (and wont be reset back to zero)
            // before that, we need to override it back the the beginning of animation (color does NOT reset)

            if (doorAnimator.IsInTransition(0) == false)    // constantly checks until it hits the end of animation (ensures "last item" is correct one [since this can take some time to process])
            {
                if (doorState == DoorState.Opening && idleOpenHashList.Contains(doorStateHash) == true ||
                    doorState == DoorState.Closing && idleCloseHashList.Contains(doorStateHash) == true)
                {
                    EndDoorAnimation(doorStateHash);
                }
            }
        }

        private void EndDoorAnimation(int endIdleState)
        {
            // these have to clear right after done animating
            currentDoorUser = null;
            actorStartedDoorAnimation = false;
            activeActorsDodgingDoor.Clear();

            if (doorState == DoorState.Closing && idleCloseHashList.Contains(endIdleState) == true)
            {
                doorState = DoorState.Closed;
                DoorStateChanged?.Invoke(doorState);

                if(isFakeDoor == false)
                    doorBaseCollider.enabled = true;
                
                if(customDoorShadowBlocker != null)
                    customDoorShadowBlocker.SetActive(true);
            }
            else if (doorState == DoorState.Opening && idleOpenHashList.Contains(endIdleState) == true)
            {
                doorState = DoorState.Open;
                DoorStateChanged?.Invoke(doorState);
            
                if(customDoorShadowBlocker != null)
                    customDoorShadowBlocker.SetActive(false);
            }
        } 
    
        public void CancelDoorAction(PlayerActionAnims activeActionAnim, Obj_Properties_Class parentProperties, SFX_Interactions sfxInteractions)
        {   // by the end of the action, the door state should now have one of two states (never anything in between)
            ToolsAudio.StopAudioEvent(audioInstance, false);

            if (doorState != DoorState.Opening || ((activeActionAnim != PlayerActionAnims.DoorBreakQuick && activeActionAnim != PlayerActionAnims.DoorBreakQuick_Handcuffed) || isBroken == false))
            {
                if(isSlidingDoor == false)
                {
                    float currentAngle = InternalGetCurrentDoorAngle();

                    if (currentAngle <= 1f)
                        SetDoorState(PlayerActionParameter.Close, sfxInteractions);
                    else if((openAngleLimit != 0f && currentAngle >= openAngleLimit) || (openAngleLimit == 0f && currentAngle >= doorMaximumOpenAngle))
                        SetDoorState(PlayerActionParameter.Open, sfxInteractions);
                }
            }
        }

        public Transform GetClosestDoorTriggerToPos(Vector3 selectedPos)
        {
            if (Vector3.Distance(selectedPos, triggerEntry.position) < Vector3.Distance(selectedPos, triggerExit.position))
                return triggerEntry;
            else
                return triggerExit;
        }

        public Transform GetClosestDoorHandle(Vector3 selectedPos)
        {
            if (Vector3.Distance(selectedPos, triggerEntry.position) < Vector3.Distance(selectedPos, triggerExit.position))
                return handleEntryIKRightHand;
            else
                return handleExitIKRightHand;
        }

        public void LockDoor (ObjectTriggerMode unlockMode, SFX_Interactions sfxInteractions)
        {
            isLocked = true;

            if(doorLockObject != null)
                doorLockObject.boltLockProperties.SetBoltLock(false, unlockMode, sfxInteractions);
        }

        public void UnlockDoor(ObjectTriggerMode unlockMode, SFX_Interactions sfxInteractions)
        {
            isLocked = false;

            if (doorLockObject != null)
                doorLockObject.boltLockProperties.SetBoltLock(true, unlockMode, sfxInteractions);
        }

        public void BreakDoor()
        {   // this processes is shared & when completed with door AND door lock

            isBroken = true;
            isLocked = false;
        }

        public bool DoorStateIsValid(PlayerActionParameter selectedAction)
        {
            if (selectedAction == PlayerActionParameter.Open)
            {
                if (doorState == DoorState.Closed || doorState == DoorState.Closing)
                {   // only a closed door can use this action!
                    return true;
                }
            }
            else if (selectedAction == PlayerActionParameter.Break)
            {
                if (doorState == DoorState.Closed || doorState == DoorState.Closing)
                {
                    return true;
                }
            }
            else if (selectedAction == PlayerActionParameter.Close)
            {
                if (doorState == DoorState.Open || doorState == DoorState.Opening)
                {   // only an OPEN door can use this action!
                    return true;
                }
            }
            return false;
        }

        enum TargetHand
        {
            None, Left, Right
        }
        public DoorAnimation SetDoorAnimationAndHandIKTarget(Transform currentUser, PlayerActionAnims selectedPlayerAnimation)
        {
            DoorAnimation newDoorAnimation = DoorAnimation.None;
            activeHandleIK = null;
            TargetHand targetHandDoor = TargetHand.None;
            // DOOR in animations
            if (selectedPlayerAnimation == PlayerActionAnims.DoorLockedIn || selectedPlayerAnimation == PlayerActionAnims.DoorLockedIn_Handcuffed ||
                selectedPlayerAnimation == PlayerActionAnims.DoorLockedOut || selectedPlayerAnimation == PlayerActionAnims.DoorLockedOut_Handcuffed)
            {   // this one is a 'fake' animation that simply sets it to idle close (but processes the rest of correct user process)
            }
            else if (selectedPlayerAnimation == PlayerActionAnims.DoorOpenWalkIn)
            {
                newDoorAnimation = DoorAnimation.OpenWalkIn;
                targetHandDoor = TargetHand.Left;
            }
            else if (selectedPlayerAnimation == PlayerActionAnims.DoorOpenWalkOut)
            {
                newDoorAnimation = DoorAnimation.OpenWalkOut;
                targetHandDoor = TargetHand.Left;
            }
            else if (selectedPlayerAnimation == PlayerActionAnims.DoorOpenIn || selectedPlayerAnimation == PlayerActionAnims.Restart_ExitOfficeDream_Wife)
            {
                newDoorAnimation = DoorAnimation.OpenIn;
                targetHandDoor = TargetHand.Left;
            }
            else if (selectedPlayerAnimation == PlayerActionAnims.DoorOpenIn_Handcuffed)
            {
                newDoorAnimation = DoorAnimation.OpenIn_Handcuffed;
                targetHandDoor = TargetHand.Left;
            }
            else if (selectedPlayerAnimation == PlayerActionAnims.DoorCloseIn)
            {
                newDoorAnimation = DoorAnimation.CloseIn;
                targetHandDoor = TargetHand.Right;
            }
            else if (selectedPlayerAnimation == PlayerActionAnims.DoorCloseIn_Handcuffed)
            {
                newDoorAnimation = DoorAnimation.CloseIn_Handcuffed;
                targetHandDoor = TargetHand.Right;
            }
            // DOOR out animations
            else if (selectedPlayerAnimation == PlayerActionAnims.DoorOpenOut)
            {
                newDoorAnimation = DoorAnimation.OpenOut;
                targetHandDoor = TargetHand.Left;
            }
            else if (selectedPlayerAnimation == PlayerActionAnims.DoorOpenOut_Handcuffed)
            {
                newDoorAnimation = DoorAnimation.OpenOut_Handcuffed;
                targetHandDoor = TargetHand.Left;
            }
            else if (selectedPlayerAnimation == PlayerActionAnims.DoorCloseOut)
            {
                newDoorAnimation = DoorAnimation.CloseOut;
                targetHandDoor = TargetHand.Right;
            }
            else if (selectedPlayerAnimation == PlayerActionAnims.DoorCloseOut_Handcuffed)
            {
                newDoorAnimation = DoorAnimation.CloseOut_Handcuffed;
                targetHandDoor = TargetHand.Right;
            }

            // DOOR break animations
            else if (selectedPlayerAnimation == PlayerActionAnims.DoorBreakIntro)
            {
                newDoorAnimation = DoorAnimation.BreakCareful;
            }
            else if (selectedPlayerAnimation == PlayerActionAnims.DoorBreakQuick || selectedPlayerAnimation == PlayerActionAnims.DoorBreakQuick_Handcuffed)
            {
                newDoorAnimation = DoorAnimation.BreakQuick;
            }
            else if (selectedPlayerAnimation == PlayerActionAnims.DoorSlideOpenIn || selectedPlayerAnimation == PlayerActionAnims.DoorSlideOpenOut)
            {
                newDoorAnimation = DoorAnimation.SlidingOpen;
            }
            else if (selectedPlayerAnimation == PlayerActionAnims.DoorSlideOpenIn_Handcuffed || selectedPlayerAnimation == PlayerActionAnims.DoorSlideOpenOut_Handcuffed)
            {
                newDoorAnimation = DoorAnimation.SlidingOpen_Handcuffed;
            }
            else if (selectedPlayerAnimation == PlayerActionAnims.DoorSlideCloseIn || selectedPlayerAnimation == PlayerActionAnims.DoorSlideCloseOut)
            {
                newDoorAnimation = DoorAnimation.SlidingClose;
            }
            else if (selectedPlayerAnimation == PlayerActionAnims.DoorSlideCloseIn_Handcuffed || selectedPlayerAnimation == PlayerActionAnims.DoorSlideCloseOut_Handcuffed)
            {
                newDoorAnimation = DoorAnimation.SlidingClose_Handcuffed;
            }

            // ok the last part: make sure it's either min or max animations for mirror openings
            bool mirrorFlipValue = currentUser.GetComponent<AnimController>().DefineMirrorAnimationValue();
            doorAnimator.SetBool("Mirror", mirrorFlipValue);

            if(targetHandDoor != TargetHand.None)
            {
                Transform closestDoorTriggerFromUser = GetClosestDoorTriggerToPos(currentUser.position);

                if (mirrorFlipValue == true)        // door opens right
                {
                    if (closestDoorTriggerFromUser == triggerEntry)
                    {   // outside
                        if (targetHandDoor == TargetHand.Left)      // when failing and using opposite IK, a little "magic" is used to make sure IK doesn't continously switch if player repeatedly fails open
                        {
                            activeHandleIK = handleEntryIKRightHand;
                        }
                        else
                        {
                            if (selectedPlayerAnimation == PlayerActionAnims.DoorCloseIn_Handcuffed)
                                activeHandleIK = handleExitIKRightHand;
                            else
                                activeHandleIK = handleEntryIKLeftHand; 
                        }
                    }
                    else
                    {   // inside
                        if (targetHandDoor == TargetHand.Left)
                            activeHandleIK = handleExitIKRightHand;
                        else
                            activeHandleIK = handleExitIKLeftHand;
                    }
                }
                else
                {
                    if (closestDoorTriggerFromUser == triggerEntry)
                    {   // outside
                        if (targetHandDoor == TargetHand.Left)
                        {
                            activeHandleIK = handleEntryIKLeftHand;
                        }
                        else
                        {
                            if (selectedPlayerAnimation == PlayerActionAnims.DoorCloseIn_Handcuffed)
                                activeHandleIK = handleExitIKRightHand;
                            else
                                activeHandleIK = handleEntryIKRightHand;
                        }
                    }
                    else
                    {   // inside
                        if (targetHandDoor == TargetHand.Left)
                            activeHandleIK = handleExitIKLeftHand;
                        else
                            activeHandleIK = handleExitIKRightHand;
                    }
                }
            }
            return newDoorAnimation;
        }

        public float InternalGetCurrentDoorAngle()
        {
            Vector3 moveTransformAngle = doorMoveTransform.GetChild(0).localEulerAngles;

            float currentDoorAngle = moveTransformAngle.z;

            // mirror angles above the limit back into range
            if (currentDoorAngle > 120f)
                currentDoorAngle = 360f - moveTransformAngle.z;
            return currentDoorAngle;
        }

        public void LimitDoorAngle()    // called from late update
        {
            if(openAngleLimit != 0f)
            {
                if ((InternalGetCurrentDoorAngle()) > openAngleLimit)
                {
                    Transform doorTransform = doorMoveTransform.GetChild(0);
                    Vector3 transformAngle = doorTransform.localEulerAngles;
                    float limitDoorAngle = openAngleLimit;

                    if (isMirrorOpen == true)
                        limitDoorAngle = -limitDoorAngle;

                    doorTransform.localEulerAngles = new Vector3(transformAngle.x, transformAngle.y, limitDoorAngle);
                }
            }
        }

        public bool IsActorInsideDoorMoveArea(Transform selectedActor)
        {
            bool doorAngleIsValid = false;
            string debugText = "";

            // custom check for special sliding doors
            if (isSlidingDoor == true && doorState == DoorState.Open)
            {
                if (IsPosInsideDoorSafeArea(selectedActor.position))
                {
                    doorAngleIsValid = true;
                }
            }
            else
            {
                float doorRadius = doorCollider.size.x;
                float distanceFromDoorPivot = Vector3.Distance(doorMoveTransform.position, selectedActor.position);

                if (distanceFromDoorPivot <= doorRadius)
                {   // we gotta calculate this separately, using doors own forward as the directon & normalizeVectorDirection from actor to door

                    float closeDoorAngle = doorMaximumOpenAngle;

                    if (isMirrorOpen == true)
                        closeDoorAngle = -closeDoorAngle;

                    Vector3 normalizedVectorDirection = selectedActor.position - doorMoveTransform.position;
                    Vector3 doorActorAngle = -doorMoveTransform.up;

                    float doorAngleToActor = Vector3.Angle(normalizedVectorDirection, doorActorAngle);

                    if (doorAngleToActor > 180f)
                        doorAngleToActor = doorAngleToActor - 360f;

                    if (Vector3.Cross(doorActorAngle, normalizedVectorDirection).y < 0)
                        doorAngleToActor = -doorAngleToActor;

                    debugText =
                    "DOOR(" + doorState.ToString().ToUpper() + ") radius: " + doorRadius + " / ACTOR(" + selectedActor.name + ")  doorAngleToActor: " + doorAngleToActor + " distanceFromPivot: " + distanceFromDoorPivot;

                    if (isMirrorOpen == true && doorAngleToActor <= 0f && doorAngleToActor >= closeDoorAngle ||
                        isMirrorOpen == false && doorAngleToActor >= 0f && doorAngleToActor <= closeDoorAngle)
                    {
                        doorAngleIsValid = true;
                    }
                }

                if (doorAngleIsValid == false && IsPosInsideDoorSafeArea(selectedActor.position))
                {
                    doorAngleIsValid = true;
                }
            }

            if(string.IsNullOrEmpty(debugText) == false)
            {
                if (doorAngleIsValid == true)
                    ToolsLogs.WriteActorLog(selectedActor.GetComponent<Player_Properties>().currentActorContent, LogLineType.Detail, "ACTOR INSIDE DOOR AREA:" + debugText);
            }
            return doorAngleIsValid;
        }

        public void UpdateActorsInDoorSafeArea(Manager manager)
        {
            idleActorsInDoorFrameArea.Clear();

            if (doorState == DoorState.Open)
            {
                foreach (Transform sceneActor in manager.allActiveSceneActors)
                {
                    Player_Properties playerProperties = sceneActor.GetComponent<Player_Properties>();

                    if (playerProperties.currentPlayerState == Player_Properties.PlayerStates.Idle &&
                        IsPosInsideDoorSafeArea(playerProperties.actorNavMeshPivotPosRef.position))
                    {
                        idleActorsInDoorFrameArea.Add(sceneActor);
                    }
                }
            }
        }
    
        public bool IsPosInsideDoorSafeArea(Vector3 selectedPos)
        {
            Rect doorHoleRect = new Rect();
            // automatic doors have special setup (since a separate parent moves)
            float parentYRotation = rootPivot.eulerAngles.y;
            
            if (isSlidingDoor == true)
            {
                if (parentYRotation == 0f || parentYRotation == 180f)
                {
                    doorHoleRect.width = doorCollider.size.x + doorSafeAreaExtraWidth;
                    doorHoleRect.height = doorCollider.size.z;
                }
                else
                {
                    doorHoleRect.width = doorCollider.size.z;
                    doorHoleRect.height = doorCollider.size.x + doorSafeAreaExtraWidth;
                }

                    if (isAutomatic == true)
                    {   // this special types of doors have a motor at the top right, so the measurements are difference
                        doorHoleRect.x = rootPivot.position.x;
                        doorHoleRect.y = rootPivot.position.z;

                        if (doorMoveTransform.parent.localEulerAngles.y != 0f)
                            doorHoleRect.x = doorHoleRect.x - doorHoleRect.width;

                        doorHoleRect.y = doorHoleRect.y - (doorHoleRect.height * 0.5f);     // accounts for the half offset collider
                    }
                    else
                    {
                        if (parentYRotation == 0f || parentYRotation == 180f)
                        {
                            doorHoleRect.width = doorCollider.size.x + doorSafeAreaExtraWidth;
                            doorHoleRect.height = doorCollider.size.z;
                        }
                        else
                        {
                            doorHoleRect.width = doorCollider.size.z;
                            doorHoleRect.height = doorCollider.size.x + doorSafeAreaExtraWidth;
                        }

                    doorHoleRect.x = doorMoveTransform.parent.position.x - ((doorHoleRect.width) - doorSafeAreaPositionOffset);
                    doorHoleRect.y = doorMoveTransform.parent.position.z;
                }
            }
            else
            {
                if (parentYRotation == 0f || parentYRotation == 180f)
                {
                    doorHoleRect.width = doorCollider.size.z + 0.15f;
                    doorHoleRect.height = doorCollider.size.x;
                }
                else
                {
                    doorHoleRect.width = doorCollider.size.x;
                    doorHoleRect.height = doorCollider.size.z + 0.15f;
                }

                if(parentYRotation == 90f)
                {
                    doorHoleRect.width = -doorHoleRect.width;
                    doorHoleRect.height = -doorHoleRect.height;
                }
                else if (parentYRotation == 180f)
                    doorHoleRect.width = -doorHoleRect.width;

                if (parentYRotation == 0f || parentYRotation == 180f)
                {
                    doorHoleRect.x = doorMoveTransform.parent.position.x - doorHoleRect.width * 0.5f;
                    doorHoleRect.y = doorMoveTransform.parent.position.z;
                }
                else
                {
                    doorHoleRect.x = doorMoveTransform.parent.position.x;
                    doorHoleRect.y = doorMoveTransform.parent.position.z - doorHoleRect.height * 0.5f;
                }
            }

            ToolsObject.DebugDrawRect(doorHoleRect, Color.magenta);

            Vector2 testPoint = new Vector2(selectedPos.x, selectedPos.z);
            if (doorHoleRect.Contains(testPoint, true))
                 return true;

            return false;
        }

        // forceStepAside is when objects inside door "freshly" enters the door while a new player is opening/closing it
        public Transform GetClosestValidPosOutsideDoorMoveArea(Transform selectedActor, Transform currentDoorUser)
        {
            Transform closestValidTrigger = triggerSideStepEntry;
            // Sliding doors always set to exit (or closest since doors are only wide enough for one person)
            if (isSlidingDoor == true)
            {
                float pivotDistanceFromCurrentDoorUserForward = Vector3.Distance(currentDoorUser.position, triggerExit.position);
                float pivotDistanceFromCurrentDoorUserBack = Vector3.Distance(currentDoorUser.position, triggerEntry.position);

                if (pivotDistanceFromCurrentDoorUserForward < pivotDistanceFromCurrentDoorUserBack)
                    closestValidTrigger = triggerEntry;
                else
                    closestValidTrigger = triggerExit;
            }
            else
            {
            if (doorState == DoorState.Closing)
                {   // this is the refined version of a set tip: only valid if the door is actively being used by somebody else (incoming actor CAN still use current TIP)
                    if (currentDoorUser != null && IsActorInsideDoorMoveArea(currentDoorUser) == true)
                    {   
                      float pivotDistanceFromRoot = Vector3.Distance(selectedActor.position, rootPivot.position);
                      float pivotDistanceFromRootCurrentDoorUser = Vector3.Distance(currentDoorUser.position, rootPivot.position);
                      float pivotDistanceFromMoveTransform = Vector3.Distance(selectedActor.position, doorMoveTransform.position);
                      float pivotDistanceFromMoveTransformCurrentDoorUser = Vector3.Distance(currentDoorUser.position, doorMoveTransform.position);

                            if (pivotDistanceFromRoot < pivotDistanceFromRootCurrentDoorUser ||
                            pivotDistanceFromMoveTransform < pivotDistanceFromMoveTransformCurrentDoorUser)
                            {   // this checks to see if player has actually reached a position that's further away then the next actor... using full "side step" route would be unnatural
                                closestValidTrigger = triggerExit;
                            }
                    }
                    else if(IsPosInsideDoorSafeArea(selectedActor.position) == true)
                    {
                        closestValidTrigger = triggerSideStepExit;
                    }
                }
                // Hinged Doors (who always follow the entry rule)
            }
            return closestValidTrigger;
        }
    }  // DOOR Properties


    public boltLockPropertiesClass boltLockProperties;
    [System.Serializable]
    public class boltLockPropertiesClass
    {
        public bool isOpen;                     // the player cannot access this object and it will be set as (LOCKED) on popup info
        public bool isBroken;                   // no longer attached
        public Obj_Properties_Class parentDoorProperties;

        public Animator objAnimator;
        public GameObject normalLockMesh;
        public GameObject brokenLockMesh;
        public GameObject boltLockMesh;
        public Transform boltLockMeshParent;
        public AudioObject audioInstance;
        public string audioObjectEventPath;

        public void InitializeBoltLock(Obj_Properties_Class thisObjProperties, Manager manager)
        {
            if (objAnimator == null)
                Debug.LogError("ERROR: DoorLock " + thisObjProperties.name + " is missing the objAnimator!");

            if (parentDoorProperties == null)
                Debug.LogError("Bolt Lock " + thisObjProperties.name + " is missing parentDoorProperties!");

            if (normalLockMesh == null || brokenLockMesh == null || boltLockMesh == null)
                Debug.LogError("Bolt Lock " + thisObjProperties.name + " is missing meshes!");
            else
            {
                Rigidbody boltLockMeshRigidBody = boltLockMesh.GetComponent<Rigidbody>();
                BoxCollider boltLockMeshCollider = boltLockMesh.GetComponent<BoxCollider>();
                Obj_CollisionPointer boltLockMeshCollision = boltLockMesh.GetComponent<Obj_CollisionPointer>();
                Obj_Anim_Interactions boltLockObjInteraction = objAnimator.GetComponent<Obj_Anim_Interactions>();

                if (boltLockMeshRigidBody == null || boltLockMeshCollider == null || boltLockMeshCollision == null || boltLockObjInteraction == null)
                    Debug.LogError("Bolt Lock boltLockMesh [" + thisObjProperties.name + "] is missing: rigidBody / boxCollider / objCollisionsPointer / objAnimatorInteractions!");
                else
                {
                    manager.onAwakeAnimatedObjectList.Add(objAnimator);

                    parentDoorProperties.doorProperties.doorLockObject = thisObjProperties;

                    if (parentDoorProperties.doorProperties.usesKey == true)
                        objAnimator.SetInteger("LockType", 1);
                    else
                        objAnimator.SetInteger("LockType", 0);
                    
                    normalLockMesh.SetActive(true);
                    brokenLockMesh.SetActive(false);

                    boltLockMeshRigidBody.isKinematic = true;
                    boltLockMeshRigidBody.mass = 0.3f;
                    boltLockMeshRigidBody.collisionDetectionMode = CollisionDetectionMode.ContinuousDynamic;

                    boltLockMeshParent = boltLockMesh.transform.parent;       // redundant, but proves change of parent
                }
            }
            audioObjectEventPath = ToolsAudio.GetObjectEventPath(thisObjProperties);
        }

        public void BreakBoltLock()
        {
            parentDoorProperties.doorProperties.BreakDoor();

            normalLockMesh.SetActive(false);
            brokenLockMesh.SetActive(true);

            isBroken = true;
            isOpen = true;

            Rigidbody boltLockMeshRigidBody = boltLockMesh.GetComponent<Rigidbody>();
            boltLockMesh.transform.parent = null;

            boltLockMeshRigidBody.isKinematic = false;

            float breakForce = 100f;
            boltLockMeshRigidBody.AddForceAtPosition(boltLockMesh.transform.up * breakForce, boltLockMesh.transform.position);
        }

        public void Reset()
        {
            if (isBroken == true)       // although default is set to false, it's also set to false when door is broken
            {
                // reset DOOR settings
                parentDoorProperties.doorProperties.isBroken = false;

                // reset LOCK settings
                normalLockMesh.SetActive(true);
                brokenLockMesh.SetActive(false);
                isBroken = false;

                Rigidbody boltLockMeshRigidBody = boltLockMesh.GetComponent<Rigidbody>();
                boltLockMeshRigidBody.isKinematic = true;

                boltLockMesh.transform.parent = boltLockMeshParent;
                boltLockMesh.transform.position = boltLockMeshParent.position;
                boltLockMesh.transform.rotation = boltLockMeshParent.rotation;
            }
        }

        public void SetBoltLock(bool openBoltLock, ObjectTriggerMode triggerMode, SFX_Interactions sfxInteractions)
        {
            ContainerAnimation newLockAnimation = ContainerAnimation.Close;
         
            if (openBoltLock == true)
            {
                if(triggerMode == ObjectTriggerMode.Default)
                {   // Play Open sound immediately after pressing button, for a more reactive timing
                    audioInstance = sfxInteractions.PlayObjectWorldEventInstance(audioObjectEventPath, parentDoorProperties.gameObject);
                    newLockAnimation = ContainerAnimation.Open;
                }
                else
                    newLockAnimation = ContainerAnimation.OpenFast;
            }
            else
            {
                if (triggerMode == ObjectTriggerMode.Default)
                {   // for now, always play Closing sound immediately after pressing button
                    audioInstance = sfxInteractions.PlayObjectWorldEventInstance(audioObjectEventPath, parentDoorProperties.gameObject);
                    newLockAnimation = ContainerAnimation.Close;
                }
                else
                    newLockAnimation = ContainerAnimation.CloseFast;
            }

            objAnimator.SetInteger("ContainerAnimation", (int)newLockAnimation);
            objAnimator.SetTrigger("DoAction");

            isOpen = openBoltLock;
            parentDoorProperties.doorProperties.isLocked = !openBoltLock;
        }  

        public bool LockStateIsValid(PlayerActionParameter selectedAction)
        {
            if (parentDoorProperties.doorProperties.doorState == Obj_Properties_Class.DoorState.Closed ||
                parentDoorProperties.doorProperties.doorState == Obj_Properties_Class.DoorState.Closing)
            {
                if (selectedAction == PlayerActionParameter.Open && isOpen == false)
                {   // open the lock if it's currently closed
                    return true;
                }
                else if (selectedAction == PlayerActionParameter.Close && isOpen == true)
                {
                    return true;
                }
            }
            return false;
        }
    }

    public hotspotPropertiesClass hotspotProperties;

    [System.Serializable]
    public class hotspotPropertiesClass
    {
        public Transform hotspotEntry;      // Entrance pivot point to change from apartment to office
        public Transform hotspotExit;       // Exit pivot point for any location change
    }

    public switchPropertiesClass switchProperties;      // Generic switch for gameobjects
    [System.Serializable]
    public class switchPropertiesClass
    {
        public bool switchActive;
        public Transform lastSwitchUser;            // if switch was broken, this will be null

        public Manager.currentLocation location;

        // when true, it will cause a one-time scenario where the whole apartment LIGHTS GO OUT (but only once!)
        public int switchOnTotal;
        public bool isBroken;

        public bool isDisabled;                     // used for (switchOnTotal == 1) when the system is blocked until cutscene event allows player to use the light switch again

        public string audioObjectEventPath;
        public List<Light> switchLights = new List<Light>();                // can have multiple lights assigned to them
        public List<Light> switchExteriorLights = new List<Light>();        // (daylight settings [red & blue)
        public AudioObject audioInstance;

        public bool isNeonLight;        // if turns true, it will disable materiel emission when off (which will cause slight changes to lights being disabled)
        public AudioObject audioBackgroundBuzzInstance;
        public GameObject audioBackgroundBuzzParent;

        public Transform handIKTarget;  // special key for locking in a mesh bone to the IK of the switch hand

        public void Reset()
        {
            switchOnTotal = 0;
            isDisabled = false;
            lastSwitchUser = null;
        }
    }

    public peepHolePropertiesClass peepHoleProperties;
    [System.Serializable]
    public class peepHolePropertiesClass
    {
        public Obj_Properties_Class parentDoorObject;
        public GameObject peepHoleLow;          // shallow / fake transparent
        public GameObject peepHoleHigh;         // open front (not very deep)

        public void Reset()
        {
            SetPeepholeDisplay(false);
        }

        public void SetPeepholeDisplay(bool state)
        {
            if (state == true)
            {
                peepHoleHigh.SetActive(true);
                peepHoleLow.SetActive(false);
            }
            else
            {
                peepHoleHigh.SetActive(false);
                peepHoleLow.SetActive(true);
            }
        }
    }

    public audioPropertiesClass audioProperties;
    [System.Serializable]
    public class audioPropertiesClass
    {
        [HideInInspector]
        public GameObject parentObject;

        public AudioObject musicInstance;
        public AudioObject audioInstance;
        public string audioObjectEventPath;

        /// <summary>Passes through bits of information about a Studio timeline's state</summary>
        public TimelineInfo timelineInfo;
        public GCHandle timelineHandle;
        public FMOD.Studio.EVENT_CALLBACK beatCallback;

        public bool isPlaying;

        public void SetAudioState(bool state)
        {
            float volumeTarget = 0f;
            if(state == true)
                volumeTarget = 1f;

            isPlaying = state;
            musicInstance.eventInstance.setVolume(volumeTarget);
        }

        public void StartRadioMusic()
        {
            // fade-in radio music using the existing track (important: it's the last call, since fade-in sets volume to zero)
            timelineInfo = new TimelineInfo();

            beatCallback = new FMOD.Studio.EVENT_CALLBACK(ToolsAudio.BeatEventCallback);

            timelineHandle = GCHandle.Alloc(this.timelineInfo, GCHandleType.Pinned);
            musicInstance.eventInstance.setUserData(GCHandle.ToIntPtr(timelineHandle));
            musicInstance.eventInstance.setCallback(beatCallback, FMOD.Studio.EVENT_CALLBACK_TYPE.TIMELINE_BEAT | FMOD.Studio.EVENT_CALLBACK_TYPE.TIMELINE_MARKER);

            ToolsAudio.PlayAudioEvent(musicInstance, parentObject);
            musicInstance.eventInstance.setVolume(0f);
        }

        public void Reset()
        {
            SetAudioState(false);

            if(timelineHandle.IsAllocated == true)
                timelineHandle.Free();
        }

        public void Destroy()
        {
            musicInstance.eventInstance.setUserData(System.IntPtr.Zero);
            musicInstance.eventInstance.stop(FMOD.Studio.STOP_MODE.IMMEDIATE);
            musicInstance.eventInstance.release();
            if (timelineHandle.IsAllocated) timelineHandle.Free();
        }
    }


    public buttonPropertiesClass buttonProperties;
    [System.Serializable]
    public class buttonPropertiesClass
    {   // these references "pre-object"
        public int number;
        public Obj_Properties_Class parent;
    }

    [Header("OBJECT Variables")]
    public knifeVariablesClass knifeVariables;
    [System.Serializable]
    public class knifeVariablesClass
    {
        public bool hasBlood;

        public GameObject bloodMesh;

        private bool hasInventoryMesh;

        public void InitializeKnifeProperties(Transform parentTransform)
        {
            if(bloodMesh == null)
                Debug.LogError("InitializeKnifeProperties(" + parentTransform.name + ") is MISSING the blood MESH");
        }

        public void Reset()
        {
            SetBloodState(false);
        }

        public void SetBloodState(bool hasBlood)
        {
            this.hasBlood = hasBlood;
            bloodMesh.SetActive(hasBlood);
        }
    }

    public gunVariablesClass gunVariables;
    [System.Serializable]
    public class gunVariablesClass
    {
        public Transform muzzleFlash;
        public Transform fireTransform;
        public int currentBullets;
    }

    public clockVariablesClass clockVariables;
    [System.Serializable]
    public class clockVariablesClass
    {
        public GameObject clockColor;                   // both shoudl be transparent!
        public GameObject clockBlack;
        public Clock_Manager clockManager;                     // interacting move both clocks at the same time
        public Timeline_PocketWatch timelinePocketWatch;

        public bool startedApartmentFadeToOfficeFlashback;
        public bool startedFadeToOfficeFlashback;
        public bool isFadingToOfficeFlashback;
        public float fadeToOfficeStartTime;
        public float fadeToOfficeEndTime;
        public float fadeToOfficeApartmentAloneMusicTimer;       // 30s timer since sting is a bit longer, this needs to the remaining time to the end
        public bool apartmentAloneMusicStingReady;
        public bool setLastActiveFadeTime;

        public bool playerIsLookingAtWatch;
        public PocketWatchSequences activeTimelineCutscene;

        public AudioObject audioVoicesInstance;
        public bool audioVoiceInstanceIsActive;

        public void InitializeClockVariables(Camera parentCamera, Story_Player storyPlayer)
        {
            clockManager.isWorldObject = true;
            audioVoiceInstanceIsActive = false;

            if(clockManager.isWorldObjectStatic == false)
            {   // don't bother initializing the clock if ita a static fake clock)
                clockManager.parentCamera = parentCamera;

                if (clockManager == null || (clockManager.isWorldObjectStatic == false && (clockColor == null || clockBlack == null)))
                    Debug.LogError("InitializeClock() is missing variables!");

                isFadingToOfficeFlashback = false;
                startedFadeToOfficeFlashback = false;
                fadeToOfficeStartTime = 0f;
                setLastActiveFadeTime = false;

                fadeToOfficeEndTime = 120f;

                clockManager.InitializeClockManager(storyPlayer.livedOfficeFlashback.state);

                if (timelinePocketWatch != null)
                    timelinePocketWatch.InitializeTimelineManager();
            }

            clockManager.SetClockRingsStateFromKnowledge(storyPlayer);
            
            fadeToOfficeApartmentAloneMusicTimer = 30f;
        }

        public void EnableBlackPocketWatch(bool state)
        {
            if( state == true && clockBlack.activeSelf == false)
            {
                clockColor.SetActive(false);
                clockBlack.SetActive(true);
            }
            if (state == false && clockColor.activeSelf == false)
            {
                clockColor.SetActive(true);
                clockBlack.SetActive(false);
            }

        }

        public void StopAtSelectedTime(float targetTime)
        {
            clockManager.currentClockMode = ClockModes.Stopped;
            clockManager.SetClockTime(targetTime, true, true, false);
        }

        public void PlaySequence(PocketWatchSequences selectedSequence)
        {
            if(timelinePocketWatch != null)
            {
                activeTimelineCutscene = selectedSequence;
                timelinePocketWatch.StartSequence(selectedSequence);
            }
            else
                Debug.LogError("PlaySequence(POCKET WATCH): ERROR: This watch does not have a timeline manager!");
        }

        public void EndSequence()
        {
            if (activeTimelineCutscene == PocketWatchSequences.ObserveWatchShake)
                clockManager.SetClockTime(1800f, true, false, false);     // 30 minutes

            activeTimelineCutscene = PocketWatchSequences.None;
        }

        public void SetClockVoicesAudioParent(GameObject selectedParent)
        {
            if (audioVoicesInstance != null && audioVoiceInstanceIsActive == true)
            {
                audioVoicesInstance.parentGameObject = selectedParent;

                FMOD.Studio.PLAYBACK_STATE currentPlayingInstance;
                audioVoicesInstance.eventInstance.getPlaybackState(out currentPlayingInstance);

                if (currentPlayingInstance != FMOD.Studio.PLAYBACK_STATE.STOPPED)
                {   // only attach a non stopped instance
                    RuntimeManager.AttachInstanceToGameObject(audioVoicesInstance.eventInstance, selectedParent.GetComponent<Transform>(), selectedParent.GetComponent<Rigidbody>());
                    Debug.Log("SetClockVoicesAudioParent() new audioInstanceParent: " + selectedParent.name);
                }
            }
        }

        public void UpdateClockVoicesAudio(Vector3 playerPosition, Manager.currentLocation playerLocation, Obj_Properties_Class objProperties, bool inInventory)
        {
            float playerDistance = Vector3.Distance(playerPosition, objProperties.transform.position);

            float validWatchVoiceLocation = 0f;
            Manager.currentLocation objParentLocation = objProperties.basicProperties.currentHotspot.location;

            if (playerLocation == objParentLocation || inInventory == true ||
                (objParentLocation == Manager.currentLocation.Entry && playerLocation == Manager.currentLocation.Kitchen) ||
                objParentLocation == Manager.currentLocation.Bedroom && playerLocation == Manager.currentLocation.Kitchen)
            {
                validWatchVoiceLocation = 1f;
            }

            if (playerIsLookingAtWatch == true)
                playerDistance = 0f;       // earbud (very close volume min)
            else if (inInventory == true)
                playerDistance = 1.5f;     // some semi-close distance (but it doesnt compensate on just how close it is)
            else if (playerDistance <= 0.5f)
                playerDistance = 0.5f;

            audioVoicesInstance.eventInstance.setParameterByName("playerDistanceToWatch", playerDistance, false);
            audioVoicesInstance.eventInstance.setParameterByName("validWatchVoiceLocation", validWatchVoiceLocation, false);
        }
        // ------------------------ end of POCKET WATCH STUFF -------------------------
    }  // these are all the CLOCK VARIABLES

    public handcuffVariablesClass handcuffVariables;
    [System.Serializable]
    public class handcuffVariablesClass
    {
        // Always start with a static handcuff version
        public GameObject handcuffDefault;
        public GameObject handcuffSkinned;
        public Transform boneRoot;
        public Transform boneLeftWrist;
        public Transform boneRightWrist;
        public GameObject colliderParent;
        public Collider colliderInventory;
        public Collider colliderHands;

        public void SetHandcuffState(bool notUsedYet)
        {
            handcuffDefault.SetActive(notUsedYet);
            colliderInventory.enabled = notUsedYet;

            handcuffSkinned.SetActive(!notUsedYet);
            colliderHands.enabled = !notUsedYet;
        }

        public void InitializeHandcuffs()
        {
            if(handcuffDefault == null || handcuffSkinned == null || boneRoot == null || boneLeftWrist == null || boneRightWrist == null || colliderInventory == null || colliderHands == null)
            {
                Debug.LogError("Handcuff assets is missing bones!");
            }
        }
    }

    public bookVariablesClass bookVariables;
    [System.Serializable]
    public class bookVariablesClass
    {
        public Animator objAnimator;

        public void ResetBook()
        {
            objAnimator.SetInteger("bookAction", (int)BookAnimation.Reset);
            objAnimator.SetTrigger("doAction");
        }

        public void SetBookAnim(BookAnimation targetAnim)
        {
            objAnimator.SetInteger("bookAction", (int)targetAnim);
            objAnimator.SetTrigger("doAction");
        }
    }

    public candleVariablesClass candleVariables;
    [System.Serializable]
    public class candleVariablesClass
    {
        public bool isOn;
        public Light light;
        public Material material;

        public Candle_Flicker candleFlicker;
    }

    public mugVariablesClass mugVariables;
    [System.Serializable]
    public class mugVariablesClass
    {
        public enum mugStates
        {
            Empty,
            Full
        }
        public mugStates currentState;
        public bool hasSleepingPills;

        public GameObject mugObject;
        public GameObject waterObject;
        public GameObject pillsObject;
    }

    public plateClass plateVariables;
    [System.Serializable]
    public class plateClass
    {
        public enum plateStates
        {
            Empty,
            Dirty,
            Full
        }
        public plateStates currentState;
        // eat time is a constant that is assigned once an actor grabs an apple (set default to return an error from the start)
        [HideInInspector]
        public float totalEatTime;
        public float currentEatTime;           // counter is raised and lowered while being processed

        public GameObject emptyMesh;
        public GameObject dirtyMesh;
        public GameObject fullMesh;
    }

    public phoneClass phoneVariables;
    [System.Serializable]
    public class phoneClass
    {
        public Manager.Actors owner;
        public Transform currentUser;
      
        public Phone_Interactions phoneInteractions;

        public AudioObject audioInstance;
        public string audioObjectEventPath;

        public float ringingDuration;       // changes based on caller (set ahead of time)
        public bool isRinging;
        public actorDialog phoneCallDialog;    // each phone will have very specific repeat dialogs that get called over and over

        public bool screenShouldBeActive;
        public bool screenIsActive;
        public float screenIsActiveTimer;
        public GameObject phoneLight;
        public GameObject phoneBlackScreen;

        internal void InitializePhone(Obj_Properties_Class objProperties, GameObject audioInstanceParent, List<AudioObject> onAwakeWorldAudioInstances)
        {
            audioObjectEventPath = ToolsAudio.GetObjectEventPath(objProperties) + "Variables";

            SetPhoneRingAudioParent(audioInstanceParent);

            if (phoneInteractions == null)
                Debug.LogError("ERROR: Phone " + audioInstanceParent.name + " is missing its Canvas!");

            if (phoneLight == null || phoneBlackScreen == null)
                Debug.LogError("ERROR: Phone " + audioInstanceParent.name + " is missing the phoneLight!");

            phoneLight.SetActive(false);
            phoneBlackScreen.SetActive(true);
        }

        public void ResetPhone()
        {
            phoneLight.SetActive(false);
            phoneBlackScreen.SetActive(true);

            currentUser = null;
            screenShouldBeActive = false;

            phoneInteractions.StopPhoneRing();
            phoneInteractions.SetInitialState();

            screenIsActiveTimer = 0f;
            screenIsActive = false;
        }

        public void StartPhoneRing(float ringDuration, TextLineID callerID, actorDialog selectedDialog, SFX_Interactions sfxInteractions)
        {
            audioInstance = sfxInteractions.PlayObjectWorldEventInstance(audioObjectEventPath, TrackID.CursorClickDialog, audioInstance.parentGameObject);
            ringingDuration = ringDuration;
            isRinging = true;
            phoneCallDialog = selectedDialog;

            // change display number
            phoneInteractions.menuIncomingDisplayNumber.text = ToolsDialog.GetTextLineFromID(callerID).GetActiveLanguageLineFromGamePrefs();
            phoneInteractions.menuIncomingCall.SetActive(true);

            ToolsLogs.GenericWriteLogHeading(LogLineType.Detail, "PHONE: StartPhoneRing()");
        }

        public void SetPhoneRingAudioParent(GameObject selectedParent)
        {
            audioInstance.parentGameObject = selectedParent;

            FMOD.Studio.PLAYBACK_STATE currentPlayingInstance;
            audioInstance.eventInstance.getPlaybackState(out currentPlayingInstance);

            if (currentPlayingInstance != FMOD.Studio.PLAYBACK_STATE.STOPPED)
            {   // only instate a non stopping instance! (otherwise it causes strange issue where phone continues to play after ending it)
                RuntimeManager.AttachInstanceToGameObject(audioInstance.eventInstance, selectedParent.GetComponent<Transform>(), selectedParent.GetComponent<Rigidbody>());
                Debug.Log("PhoneUpdate(" + owner + ") new audioInstanceParent: " + selectedParent.name);
            }
        }
    }

    public toiletFlushClass toiletFlushVariables;
    [System.Serializable]
    public class toiletFlushClass
    {
        public Obj_Properties_Class parentToilet;
        public System.Collections.IEnumerator toiletFlushCoroutine;
        public Animator handle;
        public Animator waterBottom;
        public bool isFlushing;
    }

    public keyClass keyVariables;
    [System.Serializable]
    public class keyClass
    {
        public keySetType keyType;
        // used from the start
        public GameObject keySetSparePlain;              // normal key set (black)
        public GameObject keySetSpareEmbossed;              // normal key set (red ribbon)
        public GameObject keySetSpareEmbossedFirstPerson;   // for inventory display, different version used (X2 scale size)
        public GameObject keySetWife;

        private void ResetAllKeyModels()
        {
            keySetSparePlain.SetActive(false);
            keySetSpareEmbossed.SetActive(false);
            keySetSpareEmbossedFirstPerson.SetActive(false);

            keySetWife.SetActive(false);
        }

        public void SetKeyModel(keySetType keyType)
        {
            ResetAllKeyModels();

            if (keyType == keySetType.SparePlain)
                keySetSparePlain.SetActive(true);
            else if (keyType == keySetType.SpareEmbossed)
                keySetSpareEmbossed.SetActive(true);
            else if (keyType == keySetType.Wife)
                keySetWife.SetActive(true);
        }

        public void SetKeyModelFirstPersonScale(bool setFirstPerson)
        {
            if(keyType == keySetType.SpareEmbossed)
            {
                ResetAllKeyModels();

                if(setFirstPerson == true)
                    keySetSpareEmbossedFirstPerson.SetActive(true);
                else
                    keySetSpareEmbossed.SetActive(true);
            }
        }
    }

    public paintingClass paintingVariables;
    [System.Serializable]
    public class paintingClass
    {
        public GameObject painting01;
        public GameObject painting02;
        public GameObject painting03;
        public GameObject painting04;

        public void ResetPainting()
        {
            SetPaintingState(1);
        }

        public void SetPaintingState(int selectedState)
        {
            if (painting01 != null)
            {
                if(painting01 != null)
                    painting01.SetActive(false);
                if (painting02 != null)
                    painting02.SetActive(false);
                if (painting03 != null)
                    painting03.SetActive(false);
                if (painting04 != null)
                    painting04.SetActive(false);

                if (selectedState == 1 && painting01 != null)
                    painting01.SetActive(true);
                else if (selectedState == 2  && painting02 != null)
                    painting02.SetActive(true);
                else if (selectedState == 3 && painting03 != null)
                    painting03.SetActive(true);
                else if (selectedState == 4 && painting04 != null)
                    painting04.SetActive(true);
                else
                    Debug.LogError("SetPaintingState(" + selectedState + ") ERROR: Selected invalid painting state");
            }
        }
    }

    // plants and flower
    public enum PlantState
    {   // pretty much same as Flower state, but includes INITIAL known start (healthy), 
        None, Healthy, Normal, Growing, Drying, Dry, Dead, Broken
    }

    public enum FlowerState
    {   // same as plant, only wihtout the none and add needed Dry stated in between wilting flower phases
        None, Baby, Small, Medium, MediumDry, Final, FinalDry, FinalDead
    }

    [System.Serializable]
    public class flowerObject
    {
        public GameObject flowerDahlia_00;
        public GameObject flowerDahlia_01;
        public GameObject flowerDahlia_02;
        public GameObject flowerDahlia_03;
        public GameObject flowerDahlia_03_Dead;
        public GameObject flowerDahlia_03_Dry;
        public GameObject flowerDahlia_Dry;
      
        public void DefineFlowerMesh(FlowerState selectedState)
        {
            GameObject activeMeshObj = null;
            if (selectedState == FlowerState.None)
                activeMeshObj = null;
            else if (selectedState == FlowerState.Baby)
                activeMeshObj = flowerDahlia_00;
            else if (selectedState == FlowerState.Small)
                activeMeshObj = flowerDahlia_01;
            else if (selectedState == FlowerState.Medium)
                activeMeshObj = flowerDahlia_02;
            else if (selectedState == FlowerState.MediumDry)
                activeMeshObj = flowerDahlia_Dry;
            else if (selectedState == FlowerState.Final)
                activeMeshObj = flowerDahlia_03;
            else if (selectedState == FlowerState.FinalDry)
                activeMeshObj = flowerDahlia_03_Dry;
            else if (selectedState == FlowerState.FinalDead)
                activeMeshObj = flowerDahlia_03_Dead;

            //-----------------
            List<GameObject> meshList = new List<GameObject>();

            meshList.Add(flowerDahlia_00);
            meshList.Add(flowerDahlia_01);
            meshList.Add(flowerDahlia_02);
            meshList.Add(flowerDahlia_03);
            meshList.Add(flowerDahlia_03_Dead);
            meshList.Add(flowerDahlia_03_Dry);
            meshList.Add(flowerDahlia_Dry);

            foreach (GameObject modelMesh in meshList)
            {
                if (modelMesh == activeMeshObj)
                    modelMesh.SetActive(true);
                else
                    modelMesh.SetActive(false);
            }
        }
    }

        public flowerVariablesClass flowerVariables;
    [System.Serializable]
    public class flowerVariablesClass
    {
        public PlantState plantState;
        public FlowerState flowerState;
        public int waterLevel;
        public int loopsWithoutWater;

        public flowerObject flower01;     // flower1 ideally should be used only when 1 endings file has been cleared by player
        public flowerObject flower02;
        public flowerObject flower03;

        // flowers and plant mesh must match and they are only active when the scene is FLASHBACK
        public GameObject plantDahlia_Dead;
        public GameObject plantDahlia_Dry;
        public GameObject plantDahlia_Drying;
        public GameObject plantDahlia_Growing;
        public GameObject plantDahlia_Healthy;
        public GameObject plantDahlia_Normal;

        public GameObject vase;
        public GameObject vaseBroken;       // if this is TRUE, it's broken and broken model is used (and plants inside it are destroyed too)

        public void BreakPlantPot()
        {
            waterLevel = 0;
            plantState = PlantState.Broken;
            flowerState = FlowerState.None;

            UpdateMeshes(0);
        }

        private void DefaultFlowerState()
        {
            plantState = PlantState.Healthy;
            flowerState = FlowerState.None;
            waterLevel = 0;
            loopsWithoutWater = 0;

            UpdateMeshes(0);
        }

        public void UpdateFlowerFromLoop(FlowerSettings lastLoopFlower, int endingsTotal)
        {
            if(ToolsScenes.activeSceneType == SceneType.ApartmentAlone)
            {   // always reset to a dry, sad looking flower in aloen
                plantState = PlantState.Dead;
                flowerState = FlowerState.None;

                UpdateMeshes(0);
            }
            else if (ToolsScenes.activeSceneType == SceneType.Office)
            {   // always reset to the last state always in the mother cockroach stuff (for when the secret flowers are revealed)
                plantState = PlantState.Healthy;
                flowerState = FlowerState.Final;

                UpdateMeshes(endingsTotal); 
            }
            else if (lastLoopFlower.isValid == true)
            {
                bool isGrowth = false;
                bool noWaterNoGrow = false;

                if (lastLoopFlower.plantState == PlantState.Broken)
                    lastLoopFlower.plantState = PlantState.Dead;
                else if (lastLoopFlower.waterLevel == 0)
                {
                    
                    if (lastLoopFlower.loopsWithoutWater >= 5)
                    {
                        lastLoopFlower.loopsWithoutWater = 0;
                    }
                    else
                        noWaterNoGrow = true;
                }
                else
                {   // if water level raises to at least 25% from an arbitrary low water level (let's say 6), it will grow over 20s (instead of diying over 30s)
                    if(lastLoopFlower.waterLevel <= 3)
                        isGrowth = true;

                    lastLoopFlower.waterLevel = 0;         // drains water for next loop
                }

                GetStoredFlowerSettings(lastLoopFlower);

                if(noWaterNoGrow == false)
                    SetPlantGrowthState(isGrowth);

                SetFlowerGrowthState(isGrowth);
                UpdateMeshes(endingsTotal);
            }
            else
            {   // Set default values back
                DefaultFlowerState();
            }
        }

        private void GetStoredFlowerSettings(FlowerSettings savedFlower)
        {
            plantState = savedFlower.plantState;
            flowerState = savedFlower.flowerState;
            waterLevel = savedFlower.waterLevel;
            loopsWithoutWater = savedFlower.loopsWithoutWater;
        }

        private void SetPlantGrowthState(bool isGrowing)       // flower inside plant change based on previous loop
        {
            switch (plantState)
            {
                case PlantState.Healthy:
                    if (isGrowing == false)
                        plantState = PlantState.Normal;
                    break;

                case PlantState.Normal:
                    if (isGrowing == true)
                        plantState = PlantState.Healthy;
                    else
                        plantState = PlantState.Drying;
                    break;

                case PlantState.Growing:
                    if (isGrowing == true)
                        plantState = PlantState.Normal;
                    else
                        plantState = PlantState.Dead;
                    break;

                case PlantState.Drying:
                    if (isGrowing == true)
                        plantState = PlantState.Normal;
                    else
                        plantState = PlantState.Dry;
                    break;

                case PlantState.Dry:
                    if (isGrowing == true)
                        plantState = PlantState.Growing;
                    else
                        plantState = PlantState.Dead;
                    break;

                case PlantState.Dead:
                    if (isGrowing == true)
                        plantState = PlantState.Growing;
                    break;

                case PlantState.Broken:
                    if (isGrowing == true)
                        plantState = PlantState.Dead;
                    break;
            }
        }

        private void SetFlowerGrowthState(bool isGrowing)     // flower values should adjust automatically BOTH for water level, persistance and plant being in "DRY" flower visible state
        {
            if (plantState != PlantState.Normal && plantState != PlantState.Healthy)
                isGrowing = false;      // if plant is not growing, nothing can happen - the flower should remain the same under any circumstance

            switch (flowerState)
            {
                case FlowerState.None:
                    if (isGrowing == true)
                        flowerState = FlowerState.Baby;
                    break;

                case FlowerState.Baby:
                    if (isGrowing == true)
                        flowerState = FlowerState.Small;
                    else
                        flowerState = FlowerState.MediumDry;
                    break;

                case FlowerState.Small:
                    if (isGrowing == true)
                        flowerState = FlowerState.Medium;
                    else
                        flowerState = FlowerState.MediumDry;
                    break;

                case FlowerState.Medium:
                    if (isGrowing == true)
                        flowerState = FlowerState.Final;
                    else
                        flowerState = FlowerState.MediumDry;
                    break;

                case FlowerState.MediumDry:
                    if (isGrowing == true)
                        flowerState = FlowerState.Medium;
                    else
                        flowerState = FlowerState.Small;
                    break;

                case FlowerState.Final:
                    if (isGrowing == false)
                        flowerState = FlowerState.FinalDry;
                    break;

                case FlowerState.FinalDry:
                    if (isGrowing == true)
                        flowerState = FlowerState.Final;
                    else
                        flowerState = FlowerState.FinalDead;
                    break;

                case FlowerState.FinalDead:
                    flowerState = FlowerState.None;
                    break;
            }
        }

        public void UpdateMeshes(int endingsTotal)
        {
            if(plantState == PlantState.Broken)
            {
                vaseBroken.SetActive(true);
                vase.SetActive(false);
            }
            else
            {
                vaseBroken.SetActive(false);
                vase.SetActive(true);
            }

            GameObject activeMeshObj = null;
            if (plantState == PlantState.Broken)
                activeMeshObj = null;
            else if (plantState == PlantState.Healthy)
                activeMeshObj = plantDahlia_Healthy;
            else if (plantState == PlantState.Normal)
                activeMeshObj = plantDahlia_Normal;
            else if (plantState == PlantState.Growing)
                activeMeshObj = plantDahlia_Growing;
            else if (plantState == PlantState.Drying)
                activeMeshObj = plantDahlia_Drying;
            else if (plantState == PlantState.Dry)
                activeMeshObj = plantDahlia_Dry;
            else if (plantState == PlantState.Dead)
                activeMeshObj = plantDahlia_Dead;
        
            //-----------------
            List<GameObject> meshList = new List<GameObject>();

            meshList.Add(plantDahlia_Dead);
            meshList.Add(plantDahlia_Dry);
            meshList.Add(plantDahlia_Drying);
            meshList.Add(plantDahlia_Growing);
            meshList.Add(plantDahlia_Healthy);
            meshList.Add(plantDahlia_Normal);

            foreach (GameObject modelMesh in meshList)
            {
                if (modelMesh == activeMeshObj)
                    modelMesh.SetActive(true);
                else
                    modelMesh.SetActive(false);
            }

            if (endingsTotal >= 1)
                flower01.DefineFlowerMesh(flowerState);
            else
                flower01.DefineFlowerMesh(FlowerState.None);

            if (endingsTotal >= 2)
                flower02.DefineFlowerMesh(flowerState);
            else
                flower02.DefineFlowerMesh(FlowerState.None);

            if (endingsTotal == 3)
                flower03.DefineFlowerMesh(flowerState);
            else
                flower03.DefineFlowerMesh(FlowerState.None);
        }
    }

    [System.Serializable]
    public class presentVariablesClass
    {
        public GameObject presentTop;
        public GameObject presentBottom;
        public GameObject babyClothes;
        public Animator objAnimator;
        public Transform boneBabyClothes;
        public Transform boneHandTableSnapOffset;       // for when player holds the present with two hands in first person view

        public bool isOpen;

        public Transform currentAnimationUser;              // the actor who is actively animating the object
        public List<int> allIdleStates;                     // list of all possible container idle animator loops
        public void ResetToPresent(bool state)
        {
            GenerateIdleStatesList();

            currentAnimationUser = null;

            presentTop.SetActive(state);
            presentBottom.SetActive(state);

            objAnimator.ResetTrigger("openPresent");
            objAnimator.ResetTrigger("reset");
            objAnimator.SetTrigger("reset");

            isOpen = !state;

            if (state == true)
                babyClothes.transform.SetParent(boneBabyClothes, false);
            else
                babyClothes.transform.SetParent(objAnimator.transform, false);
        }

        private void GenerateIdleStatesList()
        {   // state-machine loops where animations are looping
            allIdleStates = new List<int>();

            allIdleStates.Add(Animator.StringToHash("Base Layer.Idle"));
        }

        public void PresentAnimationUpdate()
        {
            if (currentAnimationUser != null)
            {
                Player_Interactions currentUserInteractions = currentAnimationUser.GetComponent<Player_Interactions>();

                if (currentUserInteractions.activeActionInteraction.activePlayerAction == PlayerActions.Waiting)
                {
                    currentAnimationUser = null;                                            // since this happens outside of main sit display
                    return;
                }
                else if (currentUserInteractions.activeActionInteraction.activePlayerAction == PlayerActions.StartObservePickUpObject)
                {
                    if (allIdleStates.Contains(objAnimator.GetCurrentAnimatorStateInfo(0).fullPathHash) == false)
                        objAnimator.Play(0, 0, currentUserInteractions.animController.anim.GetCurrentAnimatorStateInfo(0).normalizedTime);
                }
            }
        }
    }

    public presentVariablesClass presentVariables;

    [System.Serializable]
    public class IKTargets
    {
        public Transform leftHand;
        public Transform rightHand;
    }

    [Header("Bones & Colliders")]
    public IKTargets boneTargets;

    public List<Collider> allColliders = new List<Collider>();

    //----------------------------- PUBLIC FUNCTIONS -----------------------------------

    public void TriggerBookAnim(BookAnimation targetAnim)
    {
        bookVariables.SetBookAnim(targetAnim);

        OneShotEvent sfxEvent = OneShotEvent.None;

        if (targetAnim == BookAnimation.Open)
            sfxEvent = OneShotEvent.BookOpen;
        else if (targetAnim == BookAnimation.Close)
            sfxEvent = OneShotEvent.BookClose;
        else if (targetAnim == BookAnimation.PageTurn)
            sfxEvent = OneShotEvent.BookTurnPage;

        manager.sfxInteractions.PlayOneShotWorldEventInstance(sfxEvent, this.transform.position, AudioObjecType.SfxWorld);
    }

    public void SetPresentState(bool state)
    {
        pickUpProperties.canZoomInObject = !state;
        presentVariables.ResetToPresent(state);

        if(state == true)
            baseDescription = ToolsDialog.GenerateObjectBasicDescription(objectClass, ObjectID.Present);
        else
            baseDescription = ToolsDialog.GenerateObjectBasicDescription(objectClass, ObjectID.BabyClothes);
    }

    public void StartOpenPresentAnimation(Transform parentActor, PlayerActionAnims selectedAnim)
    {
        Player_Interactions parentActorInteractions = parentActor.GetComponent<Player_Interactions>();
        Player_Properties parentActorProperties = parentActor.GetComponent<Player_Properties>();

        int animNumber = (int)parentActorInteractions.activeActionInteraction.activeActionAnim;
        presentVariables.objAnimator.ResetTrigger("openPresent");   // <- needed so the open parameter doesn't keep retriggering
        presentVariables.objAnimator.ResetTrigger("reset");

        if (selectedAnim == PlayerActionAnims.ObserveStandingPresent)
        {
            transform.SetParent(parentActor, false);
            var tablePos = parentActor.position;
            tablePos.y = -5;
            Vector3 newTablePos = tablePos;

            parentActorInteractions.goToMarker.goToTransform.position = newTablePos;
            parentActorInteractions.goToMarker.goToTransform.rotation = parentActor.rotation;

            UpdatePickUpParent(parentActorInteractions.goToMarker.goToTransform);   // <= required, because it still adds action behind schedule "IsActorDoingSpecificAction()"
        }
        else if (selectedAnim == PlayerActionAnims.ObserveSittingTablePresent_Grab || parentActorProperties.currentPlayerState == Player_Properties.PlayerStates.SittingDown && parentActorProperties.currentPlayerStateDetail == Player_Properties.PlayerStateDetails.SittingDownTable && selectedAnim == PlayerActionAnims.OpenPresentSet)
        {
            float presentFacingAngle = ToolsObject.GetFlatFacingAngle(parentActorProperties.actorNavMeshPivotPosRef.forward, pickUpProperties.objParentSlot.forward);

            if (pickUpProperties.currentParentType == PickUpParent.DropSurface && presentFacingAngle < 90f && presentFacingAngle > -90f)
            {                                                   // greater or equal to -90 will trigger at 90.00001
                animNumber++;
            }
        }

        presentVariables.objAnimator.SetInteger("PlayerActionAnim", animNumber);
        presentVariables.objAnimator.SetTrigger("openPresent");
        presentVariables.currentAnimationUser = parentActor;

        manager.sfxInteractions.PlayOneShotWorldEventInstance(OneShotEvent.PresentUnwrap, parentActorProperties.boneRightHand.position, parentActor, parentActorInteractions.activeActionInteraction.activePlayerAction, AudioObjecType.SfxWorld);
    }

    public void EndPresentAnimation(Transform parentActor)
    {
        string debugString = "EndPresentAnimation(" + parentActor.name + ") Present open: " + presentVariables.isOpen;
        ToolsLogs.WriteActorLog(parentActor.GetComponent<Player_Properties>().currentActorContent, debugString);

        if (presentVariables.isOpen == true)
        {   // Open present is already called on animation (<= done this way since it's easier)
            SetPresentState(false);
        }
        else
        {
            SetPresentState(true);
        }

        ToolsActors.PlaceInActorInventoryImmediately(this.transform, parentActor);
    }

    // this is called from an animation event
    public void SetOpenPresent()
    {
        manager.knowledgeInteractions.GetKnowledge(manager.storyWorld.presentIsOpen);
        presentVariables.isOpen = true;
       
        if(manager.storyPlayer.observedBabyClothes.state == false)
        {
            manager.knowledgeInteractions.GetKnowledge(manager.storyPlayer.knowsAboutBabyClothes);
        }
    }

    // Enable / Disable all actor raycast colliders (when processing actions)
    public void SetCollidersState(bool state)
    {   // Note: it has to be this way because child objects need to be able to access colliders at lower levels
        if(usableType == usableTypeList.Handcuffs)
        {
            handcuffVariables.colliderParent.SetActive(state);
        }
        else
        {
            foreach (Collider childCollider in allColliders)
            {
                childCollider.enabled = state;
            }
        }
    }

    private void SetCollidersTriggerState(bool state)
    {   // same idea, but for triggers
        foreach (Collider childCollider in allColliders)
        {
            childCollider.isTrigger = state;
        }
    }

    private void SetPickUpRenderState(bool state)
    {
        pickUpProperties.meshParent.SetActive(state);
    }

    private void AddCollidersToList(Transform selectedObject, List<Collider> selectedList)
    {
        // alternative way to detect ALL colliders (since object may be snapped, they may not be accessible from some of these commands)
        Collider[] objColliders = gameObject.GetComponents<Collider>();

        foreach (var childCollider in objColliders)
        {
            selectedList.Add(childCollider);
        }
    }

    private void Awake()
    {
        InitializeObject();
    }

    private void SetObjectInitialDescription()
    {   // all the corrections required for an object's orginal state of description
        // generate a basic idea of what this description is (to fix common brief descriptive additions, like twice or closed or open)
        baseDescription = ToolsDialog.GenerateObjectBasicDescription(objectClass, baseDescription.objectID);

        if (objectClass == objectClassList.DropSurface)
        {   // these are all the static name details that never (or rarely) change
            baseDescription.objName = ToolsDialog.GetTextLineFromID(dropSurfaceProperties.objName, true);
        }
        else if (objectClass == objectClassList.Door)
        {   // since these are so similar, let the ID decide which name type is required
            if (doorProperties.location == Manager.currentLocation.Kitchen)
                baseDescription.objName = ToolsDialog.GetTextLineFromID(TextLineID.ObjDoorFront, true);
            else if (doorProperties.location == Manager.currentLocation.Elevator)
                baseDescription.objName = ToolsDialog.GetTextLineFromID(TextLineID.ObjDoorElevator, true);
        }
        else if (objectClass == objectClassList.Static)     // fake static storm window
        {
            if (baseDescription.objectID == ObjectID.Window)
            {
                baseDescription.objDescription = ActorLineID.StormFar.ToString();
            }
        }
    }

    // Process all the generic stuff for ANY object, and ALL the custom stuff for each object
    private void InitializeObject()
    {
        manager = GameObject.FindWithTag("PlayerInputReader").GetComponent<Manager>();
        playerInteractions = GameObject.Find("ACTOR_PLAYER").GetComponent<Player_Interactions>();

        // grab whichever collider is available on the object and add it to it's own list
        foreach (Collider childCollider in gameObject.GetComponents<Collider>())
        {
            allColliders.Add(childCollider);
        }

        // needed for object colliders that are NOT on the same main object
        foreach (Collider childCollider in gameObject.GetComponentsInChildren<Collider>())
        {
            allColliders.Add(childCollider);
        }

        if (allColliders.Count > 0)
            basicProperties.mainCollider = allColliders[0];
        else
            Utilities.LogError(transform.name + " does not have a COLLIDER!");

        // grab objSnapCenter and (hide it)
        SetupSnapCenter();

        if (isDebugOnly == true && (Debug.isDebugBuild == false || manager.debugMode == false))
        {   // sometimes these are debug versions that SHOULD be destroyed unless running in the editor
            Destroy(gameObject);
        }
        else
        {
            manager.onAwakeAllObjectsList.Add(this);        // for rebooting the world objects later

            SetObjectPivotsAndHotspot();

            if (objectClass == objectClassList.DropSurface)
            {   // get a quick list of all REGULAR and CUSTOM slots (custom will ALWAYS be first in the hierarchy and regular second!)
                foreach (Transform childObj in transform)
                {
                    if (childObj.tag == "Slot_Object")
                    {
                        if (childObj.GetComponent<Slot_Custom>())
                            dropSurfaceProperties.customSlotList.Add(childObj);
                        else
                            dropSurfaceProperties.totalSlotsList.Add(childObj);
                    }
                }
            }
            else if (objectClass == objectClassList.Sit)
            {
                if (sitProperties.type == SitType.None)
                {
                    Debug.LogError(transform.name + " is SIT but doesn't have a TYPE assigned!");
                }
                else if (sitProperties.type == SitType.Table)
                {
                    if (sitProperties.plateTrigger == null || sitProperties.glassTrigger == null || sitProperties.spoonTrigger == null || sitProperties.parentTable == null)
                    {
                        Debug.LogError(transform.name + " is Sit TABLE and it's missing table TRIGGERS!");
                    }

                    // include the sitTable animator into the "asynch detect" list
                    if (sitProperties.objAnimator != null)
                    {
                        manager.onAwakeAnimatedObjectList.Add(sitProperties.objAnimator);
                    }
                }
            }
            else if (objectClass == objectClassList.PickUp)
            {
                if (pickUpProperties.meshParent == null)
                {
                    Debug.LogError(transform.name + " is missing its meshParent!");
                }
                else
                {
                    // quick refresh so clicking off of screen and back onto it doesn't reset eveything
                    Component[] useMeshRenderers = pickUpProperties.meshParent.GetComponentsInChildren(typeof(MeshRenderer));

                    if (useMeshRenderers != null)
                    {
                        foreach (MeshRenderer childMeshRender in useMeshRenderers)
                        {
                            if (childMeshRender.material.shader == Shader.Find("Standard"))
                            {
                                if (childMeshRender.material.GetFloat("_Mode") == 0)          // <= Make sure it's being used in it's final 3d stage (non transparent)
                                    pickUpProperties.rendererComponents.Add(childMeshRender);
                            }
                        }
                    }
                }

                // ALL pick up items can be snapped to right hand
                foreach (Transform childObj in transform)
                {
                    if (childObj.name == "BoneOffset")
                    {
                        pickUpProperties.boneHandSnapOffset = childObj;

                        MeshRenderer debugBoneOffsetMesh = pickUpProperties.boneHandSnapOffset.GetComponent<MeshRenderer>();        
                        if (debugBoneOffsetMesh != null)
                            debugBoneOffsetMesh.enabled = false;
                    }

                    // same idea for left hand hold
                    if (childObj.name == "BoneOffsetLeft")
                    {
                        pickUpProperties.boneHandLeftSnapOffset = childObj;

                        MeshRenderer debugBoneOffsetMesh = pickUpProperties.boneHandLeftSnapOffset.GetComponent<MeshRenderer>();
                        if (debugBoneOffsetMesh != null)
                            debugBoneOffsetMesh.enabled = false;
                    }
                    if (childObj.name == "BoneOffset_DropTable")
                    {
                        MeshRenderer debugBoneOffsetMesh = childObj.GetComponent<MeshRenderer>();
                        if (debugBoneOffsetMesh != null)
                            debugBoneOffsetMesh.enabled = false;
                    }
                }

                if(isDebugOnly == false)
                {
                    if (pickUpProperties.boneHandSnapOffset == null)
                        Utilities.LogError(transform.name + " is a PickUpObject but doesn't have a boneHandSnapOffset!");
                }


                pickUpProperties.audioObjectEventPath = ToolsAudio.GetObjectEventPath(this);

                if (pickUpProperties.canZoomInObject == true || usableType == Obj_Properties_Class.usableTypeList.Phone ||
                    usableType == Obj_Properties_Class.usableTypeList.Book)
                {
                    if (usableType != usableTypeList.Gun)
                    {   // gun requires special physics treatment due to being used as a weapon
                        // rigidbody component
                        Rigidbody objTransformRigidbody = transform.gameObject.GetComponent<Rigidbody>();

                        if (objTransformRigidbody == null)
                        {
                            objTransformRigidbody = transform.gameObject.AddComponent<Rigidbody>();
                        }
                        else
                        {
                            Debug.Log(transform.name + " already has a rigid body");
                        }

                        // mass is wierdly necessary  (sometimes after reboot), so it's not forced anywhere else
                        objTransformRigidbody.isKinematic = true;
                        objTransformRigidbody.constraints = RigidbodyConstraints.FreezeAll;
                    }
                }

                if (usableType == usableTypeList.Handcuffs)
                {
                    SetHandcuffsRigidBodyState();
                    handcuffVariables.InitializeHandcuffs();
                }


                if (usableType == usableTypeList.Plate)
                {
                    plateVariables.totalEatTime = 200;      // constant of time on both Apple and Plate
                    plateVariables.currentEatTime = 0;

                    if (plateVariables.emptyMesh == null || plateVariables.dirtyMesh == null || plateVariables.fullMesh == null)
                        Debug.LogError("ERROR: Bowl is missing swap meshes!");
                }
                else if (usableType == usableTypeList.Mug)
                {
                    if (mugVariables.mugObject == null || mugVariables.waterObject == null || mugVariables.pillsObject == null)
                        Utilities.LogError(transform.name + " is a MUG but is missing parts!");
                }
                else if (usableType == usableTypeList.Phone)
                {
                    phoneVariables.InitializePhone(this, gameObject, manager.onAwakeWorldAudioEventInstances);
                }
                else if (usableType == usableTypeList.Candle)
                {
                    {
                        if (candleVariables.light == null)
                            Debug.LogError("Candle is missing LIGHT source!");
                        else                                            // <- note: only assigned as a variable once during Awake
                            candleVariables.candleFlicker = candleVariables.light.GetComponent<Candle_Flicker>();
                    }
                }
                else if (usableType == usableTypeList.Present)
                {
                    if (presentVariables.presentTop == null || presentVariables.presentBottom == null || presentVariables.babyClothes == null || presentVariables.objAnimator == null ||
                        presentVariables.boneBabyClothes == null || presentVariables.boneHandTableSnapOffset == null)
                        Utilities.LogError(transform.name + " is a PRESENT but is missing parts!");

                    manager.onAwakeAnimatedObjectList.Add(presentVariables.objAnimator);
                }
                else if (usableType == usableTypeList.Knife)
                {
                    knifeVariables.InitializeKnifeProperties(transform);
                }
                else if (usableType == usableTypeList.Book)
                {
                    if (bookVariables.objAnimator == null)
                        Utilities.LogError(transform.name + " is a BOOK but is missing objAnimator!");
                }
            }
            else if (objectClass == objectClassList.Door)
            {
                doorProperties.audioObjectEventPath = ToolsAudio.GetObjectEventPath(this);
                doorProperties.InitializeDoor(transform, manager);
            }
            else if (objectClass == Obj_Properties_Class.objectClassList.BoltLock)
            {
                basicProperties.textSnapCenter = boltLockProperties.parentDoorProperties.basicProperties.textSnapCenter;

                basicProperties.mainCollider.isTrigger = true;
                boltLockProperties.InitializeBoltLock(this, manager);
            }
            else if (objectClass == objectClassList.Container)
            {
                if (containerProperties.objAnimator != null)   // <= validity check
                {
                    manager.onAwakeAnimatedObjectList.Add(containerProperties.objAnimator);
                }

                foreach (Transform childObj in transform)
                {
                    SetupContainerTriggers(childObj);
                }

                if (containerProperties.totalSlotsList.Count == 0 && containerProperties.customSlotList.Count == 0)
                    Debug.LogWarning("Drop Surface " + transform.name + " has NO drop trigger(s)!");

                if (containerProperties.isOpenable)
                {
                    containerProperties.audioParent = basicProperties.objSnapCenter.gameObject;     // <= so all objects can play SFX from their own containers

                    if (containerProperties.isOpenable == true)
                        containerProperties.audioObjectEventPath = ToolsAudio.GetObjectEventPath(this);     // all flavor of container audio is already combined into one variation
                }
            }

            else if (objectClass == objectClassList.Static)
            {
                if (usableType == usableTypeList.Peephole)
                {
                    if (peepHoleProperties.parentDoorObject == null)
                    {
                        Debug.LogError("ERROR: Peephole " + transform.name + " is missing the objAnimator!");
                    }

                    manager.objPeephole = GetComponent<Obj_Properties_Class>();
                    basicProperties.textSnapCenter = peepHoleProperties.parentDoorObject.basicProperties.textSnapCenter;
                }
                else if (usableType == usableTypeList.Audio)
                {
                    audioProperties.parentObject = gameObject;
                    audioProperties.audioObjectEventPath = ToolsAudio.GetObjectEventPath(this);

                    audioProperties.musicInstance = ToolsAudio.CreateAudioEventInstance(ToolsAudio.eventRadioMusic, manager.onAwakeWorldAudioEventInstances, AudioObjecType.MusicWorld);
                }
                else if (usableType == usableTypeList.Switch)
                {
                    switchProperties.audioObjectEventPath = ToolsAudio.GetObjectEventPath(this);

                    if (switchProperties.isNeonLight == true)
                    {
                        switchProperties.audioBackgroundBuzzInstance = ToolsAudio.CreateAudioEventInstance(this, manager.onAwakeWorldAudioEventInstances, AudioObjecType.SfxWorld);

                        if (switchProperties.audioBackgroundBuzzParent == null)
                            Debug.LogError("Switch is NEON but doesnt have a audioBackgroundBuzzParent assigned! -" + transform.name);
                    }

                    if (switchProperties.switchLights.Count == 0)
                        Debug.LogError("No LIGHTS have been assigned to switch " + transform.name);

                    if (switchProperties.handIKTarget == null)
                        Debug.LogError(transform.name + " is missing the handIKTarget");
                }
                else if (usableType == usableTypeList.ToiletFlush)
                {
                    if (toiletFlushVariables.parentToilet == null)
                        Utilities.LogError(transform.name + " is missing a parentToilet!");

                    if (toiletFlushVariables.handle != null)
                        manager.onAwakeAnimatedObjectList.Add(toiletFlushVariables.handle);

                    if (toiletFlushVariables.waterBottom != null)
                        manager.onAwakeAnimatedObjectList.Add(toiletFlushVariables.waterBottom);
                }
            }
        }

        if (objectClass != objectClassList.PickUp && basicProperties.textSnapCenter == null)
        {
            if(objectClass == objectClassList.Door)
                Debug.LogError(transform.name + " is missing a textSnapCenter!");
            Debug.LogError(transform.name + " is missing a textSnapCenter!");
        }
    }

    // Special properties, for items that are no longer usable (handcuffs / gun has to have colliders disabled at start)
    public void ActivateObject()
    {
        basicProperties.isActive = true;
        if (usableType == Obj_Properties_Class.usableTypeList.Candle)
        {
            candleVariables.candleFlicker.InitializeFlicker(this);
        }
        else if (usableType == usableTypeList.Clock)
        {
            if (ToolsScenes.activeSceneType == SceneType.Apartment && manager.storyPlayer.livedOfficeFlashback.state == true && manager.storyPlayer.livedOfficeFlashback.total <= 2)
            {
                clockVariables.audioVoicesInstance = manager.sfxInteractions.PlayOneShotWorldEventInstance(OneShotEvent.Stopwatch_TimeVoices, this.gameObject, AudioObjecType.SfxWorld);
                clockVariables.audioVoiceInstanceIsActive = true;
               
            }
        }
    }

    private void SetHandcuffsRigidBodyState()
    {
        // rigidbody component
        Rigidbody objTransformRigidbody = transform.gameObject.GetComponent<Rigidbody>();

        if (objTransformRigidbody == null)
        {
            objTransformRigidbody = transform.gameObject.AddComponent<Rigidbody>();
        }
        else
        {
            Debug.Log(transform.name + " already has a rigid body");
        }

        // mass is wierdly necessary  (sometimes after reboot), so it's not forced anywhere else
        objTransformRigidbody.isKinematic = true;
        objTransformRigidbody.constraints = RigidbodyConstraints.FreezeAll;
    }

    private void Start()
    {
        if (objectClass == objectClassList.PickUp)
        {
            if (transform.parent != null)
            {   // this is either for objects ON TABLE or inside cupboards or any other container

                if (transform.parent.tag == "Slot_Object")
                {
                    UpdatePickUpParent(transform.parent);
                }
                else if (transform.parent.tag == "Slot_Actor")
                {
                    UpdatePickUpParent(transform.parent);
                }
            }
            else if (pickUpProperties.currentParentType == PickUpParent.Floor)
            {
                SetupPickUpObjectOnFloorProperties(transform);
            }
            else if (pickUpProperties.currentParentType == Obj_Properties_Class.PickUpParent.RemovedFromWorld)
            {
                RemoveObjectFromWorld();
            }
            else
                Debug.LogError("PickUpObject " + transform.name + " is missing a transform.parent! (Unless its supposed to be a RemovedFromWorld Or Floor)");

            UpdatePickUpObjectRenderProperties();
        }
        else if (objectClass == Obj_Properties_Class.objectClassList.BoltLock)
        {
            if (boltLockProperties.isOpen == true)
                boltLockProperties.SetBoltLock(true, ObjectTriggerMode.Remote, manager.sfxInteractions);
            else
                boltLockProperties.SetBoltLock(false, ObjectTriggerMode.Remote, manager.sfxInteractions);
        }

        if (isDebugOnly == false)
        {
            if (objectClass == Obj_Properties_Class.objectClassList.PickUp)
            {
                if (pickUpProperties.objParentContainer == null && pickUpProperties.currentParentType != Obj_Properties_Class.PickUpParent.RemovedFromWorld && pickUpProperties.currentParentType != Obj_Properties_Class.PickUpParent.Floor)
                {
                    Debug.LogError("PickUpObject " + transform.name + " is missing a objParentContainer! (all pick up objects MUST have a parent container Unless they are REMOVED or FLOOR!.");
                }
            }
        }
    }

    public void SetupContainerTriggers(Transform selectedTrigger)
    {
        if (selectedTrigger.tag == "Slot_Object")
        {
            if (selectedTrigger.GetComponent<Slot_Custom>())
                containerProperties.customSlotList.Add(selectedTrigger);
            else
                containerProperties.totalSlotsList.Add(selectedTrigger);
        }
    }

    public bool SetupSnapCenter()
    {
        foreach (Transform childObj in transform)
        {
            if (childObj.name == "SnapCenter" && childObj.parent.tag == "Object")
            {
                basicProperties.objSnapCenter = childObj.transform;
                break;
            }
        }

        if (basicProperties.objSnapCenter == null)
        {
            // let simple multi-container objects (like calendar) do without the offset center for all the skew calculations
            if (objectClass == objectClassList.Static || objectClass == objectClassList.PickUp)
                basicProperties.objSnapCenter = transform;
            else
                Utilities.LogError(transform.name + " doesn't have a objSnapCenter!");       
        }

        if (basicProperties.objSnapCenter == null)
            return false;
        else
            return true;
    }

    private void SetObjectPivotsAndHotspot()
    {
        if (objectClass != objectClassList.PickUp)
        {   // In case world object doesn't have a specific hotspot assigned, it will automatically assign it by X position (this is only needed for cameraTarget, not cameraLook)
            basicProperties.currentHotspot = ToolsObject.GetSelectedPosHotspot(transform.position);

            if (objectClass == objectClassList.DropSurface || objectClass == objectClassList.Static)        // ==> Static
            {
                basicProperties.staticPivotList.Clear();

                foreach (Transform childObj in transform)    // separate list for all possible drop surface pivots
                {
                    if (childObj.tag == "Trigger")
                    {
                        basicProperties.staticPivotList.Add(childObj);
                    }
                }

                // Special condition for peepholes:  (must add their own parent's entry door trigger as additional entry)
                if (usableType == usableTypeList.Peephole)
                {
                    basicProperties.staticPivotList.Add(peepHoleProperties.parentDoorObject.doorProperties.triggerEntry);
                }

                // if there is only one available pivot for static object and it's also an interactive type (Light Switch / object with popup events / etc.)
                if (basicProperties.staticPivotList.Count < 1)
                {
                    Utilities.LogError("Object " + transform.name + " doesn't have enough pivots for actors! (currently only has " + basicProperties.staticPivotList.Count + ").");
                }
            }
            else if (objectClass == objectClassList.Sit)
            {
                foreach (Transform objectPivot in transform)    // separate list for all possible drop surface pivots
                {
                    if (objectPivot.tag == "Trigger")
                    {
                        sitPivotProperties currentSitPivot = new sitPivotProperties();
                        currentSitPivot.objPivot = objectPivot;

                        foreach (Transform childObject in objectPivot)
                        {
                            if (childObject.tag == "Trigger")
                                currentSitPivot.goToActorPivot = childObject;
                        }

                        sitProperties.sitPivotList.Add(currentSitPivot);
                    }
                }
            }
            else if (objectClass == objectClassList.Container || objectClass == objectClassList.BoltLock)   // safety check for wrongful entries
            {   // never setup any auto trigger pivots for this objects!
                if (basicProperties.staticPivotList.Count != 1)
                {
                    Debug.LogError("ERROR: Object " + transform.name + " has incorrect setup staticPivotList!");
                }
            }
        }

        if (objectClass != objectClassList.PickUp)
        {
            // make sure all the positions for an object with pivots are above Y=0
            if (objectClass == objectClassList.Door)
            {
                foreach (Transform doorPivot in doorProperties.triggersArray)
                {
                    if (doorPivot.position.y != 0f)
                        Utilities.LogError(transform.name + " DOOR trigger is BELOW ground! (trigger.position.y = " + doorPivot.position.y);
                }
            }
            else if (objectClass == objectClassList.Sit)
            {
                foreach (sitPivotProperties sitPivot in sitProperties.sitPivotList)
                {
                    float truncateObjPosition = Mathf.Round(sitPivot.objPivot.position.y * 1000f) / 1000f;    // <= this fixes a floating-point error when snapping a weird angled LivingRoom_Couch to Ground
                    float truncateActorTriggerPosition = Mathf.Round(sitPivot.goToActorPivot.position.y * 1000f) / 1000f;

                    if (truncateObjPosition != 0f || truncateActorTriggerPosition != 0f)
                    {
                        if (truncateObjPosition != 0f)
                            Utilities.LogError(transform.name + " objPivot is BELOW ground! (objPivot.position.y = " + sitPivot.objPivot.position.y + ")");

                        if (truncateActorTriggerPosition != 0f)
                            Utilities.LogError(transform.name + " goToActorPivot is BELOW ground! (goToActorPivot.position.y = " + sitPivot.goToActorPivot.position.y + ")");
                    }

                    if (ToolsActors.IsPosInsideNavMesh(sitPivot.objPivot.position) == false || ToolsActors.IsPosInsideNavMesh(sitPivot.goToActorPivot.position) == false)
                    {
                        Utilities.LogError("One of the pivots for " + transform.name + " is TOO FAR from the Navmesh (and actors can't reach it)!");
                    }
                }
            }
            else
            {
                foreach (Transform dropSurfacePivot in basicProperties.staticPivotList)
                {
                    if (Mathf.Round(dropSurfacePivot.position.y * 1000f) / 1000f != 0f)
                        Utilities.LogError(transform.name + " objPivot is BELOW ground! (objPivot.position.y = " + dropSurfacePivot.position.y + ")");

                    if (ToolsActors.IsPosInsideNavMesh(dropSurfacePivot.position) == false)
                    {
                        Utilities.LogError(transform.name + " is TOO FAR from the Navmesh (and actors can't reach it)!");
                    }
                }
            }
        }

        if (objectClass != objectClassList.PickUp && basicProperties.currentHotspot.cameraTarget == null)
        {
            Utilities.LogError(transform.name + " couldn't find a HOTSPOT");
        }
    }

    // CURRENTLY changing layer setting for MESH ONLY to avoid concerns with collider interactions remaining valid
    public void SetPickUpObjectLayer(int selectedLayer)
    {
        gameObject.layer = selectedLayer;

        List<Transform> allMeshes = new List<Transform>(pickUpProperties.meshParent.GetComponentsInChildren<Transform>(true));
        foreach (Transform objTransform in allMeshes)
        {
            objTransform.gameObject.layer = selectedLayer;
        }
    }
    public void UpdatePickUpObjectRenderProperties()
    {
        int selectedPopupLayer = 11;
        if (pickUpProperties.currentParentType == PickUpParent.ActorUI)
            selectedPopupLayer = 17;                    // used for popup state

        SetPickUpObjectLayer(selectedPopupLayer);

        if (pickUpProperties.currentParentType == PickUpParent.ActorUI)
        {   // when displaying in inventory, use custom shader that isn't affecting by EXPOSURE (one that remains bright under all circumstances)
            foreach (MeshRenderer rendererComponent in pickUpProperties.rendererComponents)
            {
                rendererComponent.material.shader = manager.inventoryItemShader;
                rendererComponent.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
            }

            if (usableType == usableTypeList.Candle)
            {
                candleVariables.light.enabled = false;
            }

        }
        else
        {
            foreach (MeshRenderer rendererComponent in pickUpProperties.rendererComponents)
            {
                rendererComponent.material.shader = Shader.Find("Standard");
                rendererComponent.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;
            }

            if (usableType == usableTypeList.Candle)
            {
                candleVariables.light.enabled = true;
            }
        }

        switch (pickUpProperties.currentParentType)
        {
            case PickUpParent.Floor:
            case PickUpParent.ActorHand:
            case PickUpParent.ActorBody:
                {
                    if (pickUpProperties.currentParentType == PickUpParent.ActorHand)
                    {
                        if((usableType == usableTypeList.Book && pickUpProperties.objParentContainer == manager.actorWife) ||
                           (pickUpProperties.objParentContainer == manager.actorPlayer && manager.actorPlayerInteractions.currentPlayerIdle == PlayerActionIdles.ObservePickUpObject)||
                           (usableType == usableTypeList.Gun && pickUpProperties.objParentContainer == manager.actorWife))
                            SetCollidersState(true);
                        else
                            SetCollidersState(false);
                    }
                    else
                        SetCollidersState(true);

                    SetPickUpRenderState(true);
                }
                break;
            case PickUpParent.ActorUI:
                {
                    // - these are the only two refresh states that evaluates the ACTOR scene settings, so it doesnt matter if actor is valid or not
                    if (pickUpProperties.objParentContainer != manager.actorPlayer) // All other actors (cop, wife, father) can disappear in dialogs or secret transitions
                    {
                        if (playerInteractions.currentPlayerIdle == PlayerActionIdles.SearchingActor && playerInteractions.currentPlayerIdleObject == pickUpProperties.objParentContainer && playerInteractions.activeActionInteraction.activePlayerAction != PlayerActions.StopSearchActor)
                        {   // ONLY when you are CURRENTLY SEARCHING the actor you can enable access to the object
                            SetCollidersState(true);
                            SetPickUpRenderState(true);
                        }
                        else
                        {
                            // this one can disappear when in dialog
                            SetPickUpRenderState(false);
                            SetCollidersState(false);
                        }
                    }
                    else
                    {   // this one (player) lingers around and doesn't do anything up until player is busy with dialog (it HAS to disappear or it will block interactions)
                        // update visual state based on dialog user interface element assignments
                        if (manager.actorPlayerInteractions.activeActionInteraction.activePlayerAction == PlayerActions.InDialog &&
                            manager.actorPlayerInteractions.currentConversation.currentDialogInteractions.currentState == DialogStates.DisplayingReplies)
                        {   // here is the important part: once replies are being displayed, this one should always disable (because held objects & dialog replies become just too cluttered, especially inventory
                            SetPickUpRenderState(false);
                            SetCollidersState(false);
                        }
                        else
                        {   // allow this object to be visible and respond again once player finishes his dialog action
                            SetPickUpRenderState(true);
                            SetCollidersState(true);
                        }
                    }
                }
                break;
            case PickUpParent.RemovedFromWorld:
                SetCollidersState(false);
                SetPickUpRenderState(false);
                break;
            case PickUpParent.DropSurface:
            case PickUpParent.Container:
                Obj_Properties_Class parentObjectProperties = pickUpProperties.objParentContainer.GetComponent<Obj_Properties_Class>();

                if (pickUpProperties.currentParentType == PickUpParent.Container)
                {
                    if (parentObjectProperties.containerProperties.currentUser != null && parentObjectProperties.containerProperties.currentUser == manager.actorPlayer &&
                        (parentObjectProperties.containerProperties.isOpenable == false || (parentObjectProperties.containerProperties.isOpenable == true && parentObjectProperties.containerProperties.isOpen == true)))
                    {
                        SetCollidersState(true);
                    }
                    else
                    {
                        SetCollidersState(false);
                    }
                    if (parentObjectProperties.containerProperties.isOpenable == false || (parentObjectProperties.containerProperties.isOpenable == true && parentObjectProperties.containerProperties.hideContentsWhenClosed == false))
                    {
                        SetPickUpRenderState(true);
                    }
                    else if (parentObjectProperties.containerProperties.isOpenable == true)
                    {
                        if (parentObjectProperties.containerProperties.isOpen == true)      // even then, the object has to be close
                            SetPickUpRenderState(true);
                        else
                            SetPickUpRenderState(false);
                    }
                }
                else
                {
                    SetCollidersState(true);
                    SetPickUpRenderState(true);
                }
                break;
        }
    }

    private void LateUpdate()
    {
        if (objectClass == objectClassList.PickUp)
        {
            if (pickUpProperties.currentParentType == PickUpParent.ActorHand)
            {   // necessary or the rotation and position become a bit of a mess

                AlignUsingBoneHandSnapOffset();
            }
        }
        else if(objectClass == objectClassList.Door)
        {
            doorProperties.LimitDoorAngle();
        }
    }

    private void ClockObjectUpdates()
    {
        if (ToolsScenes.activeSceneType == SceneType.Apartment || ToolsScenes.activeSceneType == SceneType.ApartmentAlone)
        {   // DayOne - Apartment & ApartmentAlone scene
            // Special update for FLASBACK OFFICE clock on main observe screen (update color and mode based on main user's location data)
            // Clock shows real-time when in hotspot location, frozen at 10:22 no ticking in apartment & Black clock when outside of apartment (ignore when pocket watch is triggered)
            if (manager.storyPlayer.livedOfficeFlashback.state == true && manager.worldInteractions.showingMainMenu == false)
            {
                // in apartment, user's closeness to clock controls the audio (but only when the clock is active)

                if(clockVariables.audioVoiceInstanceIsActive == true)
                {
                    bool clockIsInInventory = false;

                    if (pickUpProperties.currentParentType == PickUpParent.ActorUI && pickUpProperties.objParentContainer == manager.actorPlayer)
                        clockIsInInventory = true;

                    clockVariables.UpdateClockVoicesAudio(manager.actorPlayerProperties.actorNavMeshPivotPosRef.position, manager.actorPlayerProperties.currentHotspot.location, this, clockIsInInventory);

                    float parameterVolume = 0f;
                    if (clockVariables.startedApartmentFadeToOfficeFlashback == true)
                    {
                        float flashbackProgress = ((float)Story_World.worldTime - clockVariables.fadeToOfficeStartTime) / (float)clockVariables.fadeToOfficeEndTime;
                        parameterVolume = 120f * flashbackProgress;
                    }
                    RuntimeManager.StudioSystem.setParameterByName("Office_Room_Stare", parameterVolume, false);      // <= this stops a bit short, but stops way before the door issue
                }
                
                if (ToolsScenes.activeSceneType == SceneType.Apartment)
                {   // from ApartmentLoop - Apartment only (main script Apartment script) startApartmentFadeToOfficeFlashback = true (player did not sleep and failed all tasks)
                    if (clockVariables.startedApartmentFadeToOfficeFlashback == true)
                    {   // this causes the world to FADE to white and start music & all clocks & in 30 seconds - start the FADE to black & music piano keys (then restart during RUNNING state)
                        ApartmentFadeToOfficeFlashbackUpdate();
                    }
                }
                else if (ToolsScenes.activeSceneType == SceneType.ApartmentAlone)
                {
                    float flashbackTriggerTimer = 60f;
                    if (clockVariables.apartmentAloneMusicStingReady == true)
                    {   // doesn't come to you immediately need to check time here, too
                        if (Story_World.worldTime >= clockVariables.fadeToOfficeApartmentAloneMusicTimer)
                        {
                            manager.musicInteractions.PlayOneShotMusicStingEvent(MusicStingEvent.World_ApartmentAlone_Office_Intro);
                            clockVariables.apartmentAloneMusicStingReady = false;
                        }
                    }
                    else if (Story_World.worldTime < clockVariables.fadeToOfficeApartmentAloneMusicTimer)
                    {   // this one resets the sting if reason to start it disappears prior to it processing
                        clockVariables.apartmentAloneMusicStingReady = true;
                    }

                    if (clockVariables.isFadingToOfficeFlashback == true)
                    {   // This second part of the update is exclusively for APARTMENT ALONE when the clock forces world into Office flashback mode
                        FadeToOfficeFlashbackUpdate();
                    }
                    // For apartment alone only:  30s before player's wake up time
                    else if (Story_World.worldTime >= flashbackTriggerTimer - 30f && clockVariables.startedFadeToOfficeFlashback == false)
                    {   // players can use the watch before this time to mess with things (but only in flashback mode) but it's easier to stop it to start the fade at limited timer
                        if (manager.actorWifeProperties == null || (manager.actorWifeProperties != null && manager.actorWifeProperties.currentActorContent.currentStory != manager.storyWife.ReactToAaronUsingPhoneStory))
                        {   // stop flashback from starting if intercom is happening - this should never happen in office intereom since you havent slept yet!
                            StartApartmentAloneFadeToOfficeFlashback();
                        }
                    }
                }
            }
        }

        // after that, proceed with the normal update (the fist one to handle the state flip back and forth, the second one (secret transition) has to be the very last, since it HAS to over-ride all settings of what happens next
        if (ToolsScenes.activeSceneType == SceneType.ApartmentAlone && manager.timelineManager.inCutscene == false)
        {
            Quaternion newMinuteAngle = clockVariables.clockManager.handMinutes.localRotation;
            Quaternion newSecondAngle = clockVariables.clockManager.handSeconds.localRotation;

            manager.wallClockManager.handMinutes.localRotation = newMinuteAngle;
            manager.wallClockManager.handSeconds.localRotation = newSecondAngle;
        }

        // some of watch dialog names change based on knowledge state (also the held description further below)
        if (manager.storyPlayer.foundTheWatch.state == true)
            baseDescription.objName = ToolsDialog.GetTextLineFromID(TextLineID.ObjWatch, true);           // default: POCKET WATCH
        else
            baseDescription.objName = ToolsDialog.GetTextLineFromID(TextLineID.ObjHidden, true);

        bool isInBathroomVentilationGrid = false;

        if (ToolsScenes.activeSceneType == SceneType.Apartment)
        {   // This disables the blinking watch when it's hidden and the user is not in proximity
            // find out if this TRANSFORM's parent is a CONTAINER, and if so, if it's the bathroom ventilation grid

            if (pickUpProperties.objParentContainer != null && pickUpProperties.objParentContainer.tag == "Object")
            {
                Obj_Properties_Class objParentProperties = pickUpProperties.objParentContainer.GetComponent<Obj_Properties_Class>();

                if(objParentProperties.objectClass == objectClassList.Container)
                {
                    if (objParentProperties.baseDescription.objectID == ObjectID.VentilationGrid)
                    {
                        if (objParentProperties.basicProperties.currentHotspot.location == Manager.currentLocation.Entry)
                        {   // only this hotspot needs to be overridden, since that's where the light is
                            if (objParentProperties.containerProperties.lightInBathroomVent == false)
                            {
                                isInBathroomVentilationGrid = true;
                            }
                        }
                    }
                }
            }
        }

        clockVariables.EnableBlackPocketWatch(isInBathroomVentilationGrid);
    }

    private void Update()
    {   // non-active objects in the world will still process this far, but just won't allow any of the interactions
        if (basicProperties.isActive == true)
        {
            if (objectClass == objectClassList.PickUp)
            {   // these are pick-up objects in the world and how they process dynamically to world changes
                if (usableType == usableTypeList.Clock)
                {
                    ClockObjectUpdates();
                }
                else if (usableType == usableTypeList.Present)
                {
                    presentVariables.PresentAnimationUpdate();
                }
            }
            else if (objectClass == objectClassList.Door)
            {   // make sure to process door stuff only when world is active (and not early in player first-person cutscenes)
                if (doorProperties.doorState == DoorState.Opening || doorProperties.doorState == DoorState.Closing)
                {   // animate only this particular type of door and ONLY during timeOpenAndClose state!

                    if (doorProperties.isSetupStateChange == false)
                    {
                        MakeActorsDodgeMovingDoorArea();
                    }

                    // do this after having checked for invalid colliders
                    doorProperties.DoorAnimationUpdate();
                }
                else if (doorProperties.doorState == DoorState.Open)
                {   // checks the FULL door safe area for Idle actors (each door type has unique way of processing IF between and how relevant the angle is)
                    doorProperties.UpdateActorsInDoorSafeArea(manager);
                }
            }
            else if (objectClass == objectClassList.Container)
            {

                // this check detects if a light source and the watch are both inside the ventilation grid
                if(baseDescription.objectID == ObjectID.VentilationGrid)
                {
                    containerProperties.lightInBathroomVent = false;

                    if (containerProperties.currentChildren.Count > 0)
                    {
                        bool foundInventoryWatch = false;
                        foreach(Transform objectTransform in containerProperties.currentChildren)
                        {
                            Obj_Properties_Class objectProperties = objectTransform.GetComponent<Obj_Properties_Class>();

                            if (objectProperties.baseDescription.objectID == ObjectID.Candle || 
                                ( objectProperties.baseDescription.objectID == ObjectID.Phone && objectProperties.phoneVariables.screenIsActive))
                            {
                                containerProperties.lightInBathroomVent = true;
                            }

                            if (objectProperties.baseDescription.objectID == ObjectID.Watch)
                            {
                                foundInventoryWatch = true;
                            }
                        }

                        // FOUND THE WATCH!
                        if (containerProperties.lightInBathroomVent == true && foundInventoryWatch == true && manager.storyPlayer.foundTheWatch.state == false)
                            manager.knowledgeInteractions.GetKnowledge(manager.storyPlayer.foundTheWatch);
                    }
                }
                else if(baseDescription.objectID == ObjectID.Fridge)
                {
                    containerProperties.FridgeInteriorLightUpdate();
                }

                if (containerProperties.useReverseAnimSpeed == true)
                    containerProperties.ReverseAnimSpeedUpdate();

                containerProperties.ContainerAnimationUpdate();
            }
            else if (objectClass == objectClassList.Sit)
            {
                if (sitProperties.useReverseAnimSpeed == true)
                    sitProperties.ReverseAnimSpeedUpdate();

                sitProperties.ChairAnimationUpdate();

                // this is a special override for breakable chairs (which stop working until refreshed from kitchen) that are installed on
                // TABLE type sitting.  this is happening only AFTER wife has left the table (since "pendingPlayerDestination" becomes null, due to how it's been set on "chairValidToSit = false")
                if (sitProperties.type == SitType.Table && sitProperties.currentAnimationUser == null && sitProperties.chairValidToSit == false)
                {   // chair was rendered unusable
                    if(sitProperties.lastPlayedChairAnim == PlayerActionAnims.StandUpSittingTableRight_Fast || sitProperties.lastPlayedChairAnim == PlayerActionAnims.StandUpSittingTableLeft_Fast ||
                       sitProperties.lastPlayedChairAnim == PlayerActionAnims.LockActorSitTableLeft || sitProperties.lastPlayedChairAnim == PlayerActionAnims.LockActorSitTableRight)
                    {   // Wife biggest variable factor for the chairs is literally if player HAS left chair or not (but only if her cutscene state is invalid & chair is on the ground)
                        // this mini-state also determines direction and speed wife leaves the table, so it can't just be removed and processed in kitchen
                        if (manager.actorPlayerProperties.currentHotspot.location != basicProperties.currentHotspot.location && manager.cameraController.currentActiveCam == manager.cameraController.mainCam)
                        {   // when it's FALSE, this process gets deactivated
                            sitProperties.ResetAnimation();
                        }
                    }
                }
            }

            // Phone object must constantly check for correct ringing tone type, plus is also needed for the screen auto-off timer
            if (usableType == usableTypeList.Phone)
            {
                PhoneUpdate();
            }
        }
    }

    private void PhoneUpdate()
    {
        if (phoneVariables.isRinging == true)
        {
            PhoneRingingUpdate();
        }

        // Controls whether phone screen is on or off
        // Phone screen stays on while in use and turns off 10s after it stops being used
        if (phoneVariables.currentUser != null || phoneVariables.isRinging == true || manager.actorPlayerNavigation.secondarySelection == true &&
            manager.actorPlayerNavigation.draggedSelectedObject != null && manager.actorPlayerNavigation.draggedSelectedObject == transform)
        {   // phone screen should be active if it's being used, it's ringing or it's being dragged around the screen
            phoneVariables.screenShouldBeActive = true;
        }
        else
        {
            phoneVariables.screenShouldBeActive = false;
        }

        if (phoneVariables.screenShouldBeActive == true)
        {
            if (phoneVariables.screenIsActive == false)
            {   // Set state back initially to 10s and reset CANVAS (animation is always frozen behind the white mask)
                phoneVariables.screenIsActiveTimer = 10f;
                phoneVariables.screenIsActive = true;
                phoneVariables.phoneBlackScreen.SetActive(false);
            }
        }
        else if (phoneVariables.screenIsActive == true)
        {
            phoneVariables.screenIsActiveTimer = phoneVariables.screenIsActiveTimer - World_Interactions.worldDeltaTime;

            if (phoneVariables.screenIsActiveTimer <= 0f)
            {
                phoneVariables.screenIsActiveTimer = 0f;
                phoneVariables.screenIsActive = false;
                phoneVariables.phoneBlackScreen.SetActive(true);
            }
        }     
        
        // this will hide or show the interactive menu
        RefreshPhoneCanvasState();

        // Light flare control
        if (phoneVariables.screenIsActive == true)
        {
            if (pickUpProperties.currentParentType != PickUpParent.ActorUI)
            {  // phone light doesnt turn off and on during inventory move
                if (phoneVariables.phoneLight.activeSelf == false)
                {   // ONLY if light bulb is turning from off to on
                    phoneVariables.phoneLight.SetActive(true);  // <= ONLY WHEN OUTSIDE OF INVENTORY

                    if(pickUpProperties.currentParentType == PickUpParent.Container)
                        pickUpProperties.objParentContainer.GetComponent<Obj_Properties_Class>().containerProperties.RefreshReflectionProbe();
                }
            }
            else if(phoneVariables.phoneLight.activeSelf == true)
            {
                phoneVariables.phoneLight.SetActive(false);
            }
        }
        else if (phoneVariables.phoneLight.activeSelf == true)
        {
            phoneVariables.phoneLight.SetActive(false);

            if (pickUpProperties.currentParentType == PickUpParent.Container)
                pickUpProperties.objParentContainer.GetComponent<Obj_Properties_Class>().containerProperties.RefreshReflectionProbe();
        }
    }

    // separate function that allows disabling the phone canvas when showing main menu in any scene
    public void RefreshPhoneCanvasState()
    {
        if (manager.worldInteractions.showingMainMenu == true)
        {
            phoneVariables.phoneInteractions.phoneCanvas.enabled = false;
        }
        else
        {
            if (phoneVariables.screenIsActive == true)
            {
                if ((pickUpProperties.currentParentType == PickUpParent.ActorUI && pickUpProperties.objParentContainer == manager.actorPlayer) || pickUpProperties.currentParentType != PickUpParent.ActorUI)
                {
                    phoneVariables.phoneInteractions.phoneCanvas.enabled = true;
                }
                else
                {
                    phoneVariables.phoneInteractions.phoneCanvas.enabled = false;
                }
            }
            else
                phoneVariables.phoneInteractions.phoneCanvas.enabled = false;
        }
    }

    public void PhoneRingingUpdate()
    {
        phoneVariables.ringingDuration = phoneVariables.ringingDuration - World_Interactions.worldDeltaTime;

        if (phoneVariables.ringingDuration <= 0f)
        {
            phoneVariables.phoneInteractions.StopPhoneRing();       
        }
    }

    private void MakeActorsDodgeMovingDoorArea()
    {
        if (doorProperties.isFakeDoor == false && doorProperties.isAutomatic == false)
        {   // any actors that enter the door animation area must dodge it (immediate check also applies to current user [in case there's more area that actor needs than the automatic safety area])
            foreach (Transform sceneActor in manager.allActiveSceneActors)
            {
                Player_Interactions sceneInteractions = sceneActor.GetComponent<Player_Interactions>();

                if (sceneInteractions.currentLockParent == null && sceneInteractions.currentBlockActionsActor == null && sceneActor != doorProperties.currentDoorUser)
                {
                    if (doorProperties.activeActorsDodgingDoor.Contains(sceneActor) == false)
                    {
                        Player_Properties scenePlayerProperties = sceneActor.GetComponent<Player_Properties>();

                        if (scenePlayerProperties.currentPlayerState == Player_Properties.PlayerStates.Idle || scenePlayerProperties.currentPlayerState == Player_Properties.PlayerStates.Moving)
                        {
                            if (doorProperties.IsActorInsideDoorMoveArea(sceneActor) == true && scenePlayerProperties.isInsideApartment.state == true)
                            {
                                // this command is looped every activeTime until the player clears the area
                                // note, if a second player joins one of the idle state can be removed in order to stack more actors on the trigger
                                ToolsActions.AddAction(scenePlayerProperties.currentActorContent, ActionID.DodgeDoorAction, this.transform, doorProperties.currentDoorUser, ActionAddType.QueueCurrentActive);

                                doorProperties.activeActorsDodgingDoor.Add(sceneActor);
                            }
                        }
                    }
                }
            }
        }
    }

    public void AlignUsingBoneHandSnapOffset()
    {
        if (pickUpProperties.objParentContainer != null && pickUpProperties.currentParentType == PickUpParent.ActorHand)
        {  // do it this way  ( sometimes it avoids called it)
            Transform boneHandSnapOffset = pickUpProperties.boneHandSnapOffset;
            Player_Properties actorUsingObjProperties = pickUpProperties.objParentContainer.GetComponent<Player_Properties>();
            Player_Interactions actorUsingObjInteractions = pickUpProperties.objParentContainer.GetComponent<Player_Interactions>();

            // Logic: I create a TRANSFORM object slaving under Bone Offest, that way I can snap object down to that using local position and rotation of main object 
            // HOWEVER in case the rotation on is there it becomes messed up (the object is snapped at main offset and then reverse engineered by the rotation settings of of itself
            // So I will reset main object rotation first and then SLOWLY (player can't see it since he's viewing scene through aspect window - add the offset rotation back to the object
            // Unfortunately rotation has to be processed last, or the transform become messed up

            if (usableType == Obj_Properties_Class.usableTypeList.Present &&
                presentVariables.isOpen == false && actorUsingObjInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.DropObjectDinnerTable_Present)
            {
                boneHandSnapOffset = presentVariables.boneHandTableSnapOffset;
            }

            string bonehandName = "RIGHT hand!";
            if (transform.parent ==  actorUsingObjProperties.boneLeftHand)
            {
                boneHandSnapOffset = pickUpProperties.boneHandLeftSnapOffset;
                bonehandName = "LEFT hand!";
            }
            if (boneHandSnapOffset == null)
            {
                Debug.LogError("AlignUsingBoneHandSnapOffset(" + transform.name + ") ERROR: MISSING a boneOffset for the " + bonehandName);
            }
            else
            {
                Quaternion tempRotationHandOffset = Quaternion.Inverse(boneHandSnapOffset.localRotation);

                Vector3 tempPositionHandOffset = new Vector3(-boneHandSnapOffset.localPosition.x, -boneHandSnapOffset.localPosition.y, -boneHandSnapOffset.localPosition.z);
                tempPositionHandOffset = tempRotationHandOffset * tempPositionHandOffset;

                transform.localRotation = tempRotationHandOffset;
                transform.localPosition = tempPositionHandOffset;
            }
        }
        // else it's an unparented object (happens a lot)
    }

    private void SetAndPlayPickUpObjectAudio(Transform previousParentContainer, PickUpParent previousParentType, Transform newParentDropSlot)
    {
        ObjectType pickedUpObjectType = ToolsObject.GetObjectSurfaceType(previousParentContainer, previousParentType, newParentDropSlot);
        TrackID trackEvent = TrackID.None;
        Vector3 customSoundPosition = Vector3.zero;
        if (previousParentType == PickUpParent.ActorUI)
        {   // this we CAN play SFX anyway
            trackEvent = TrackID.InventorySlideIn;                  // out transforms parent CANT be set for this one
            pickedUpObjectType = ObjectType.Body;
            customSoundPosition = newParentDropSlot.position;
        }
        else
        {
            if (previousParentType == PickUpParent.ActorHand)
            {
                customSoundPosition = newParentDropSlot.position;
                if (newParentDropSlot.tag == "Floor" || newParentDropSlot.tag == "Slot_Object")
                {
                    trackEvent = TrackID.InventoryHighlight;
                }
                else if (newParentDropSlot.tag == "Slot_Actor")
                {
                    customSoundPosition = previousParentContainer.position;
                    trackEvent = TrackID.InventoryHighlight;
                }
                else if (newParentDropSlot.tag == "Bone")
                {   // hand to hand transfer plays no sound
                }
            }
            else
            {   // in all other cases (entire apartment & office + player being in first person office cutscene)
                trackEvent = TrackID.InventorySlideIn;
                customSoundPosition = transform.position;
            }
        }

        if (pickedUpObjectType != ObjectType.None || trackEvent != TrackID.None)
            pickUpProperties.audioInstance = manager.sfxInteractions.PlayObjectWorldEventInstance(pickUpProperties.audioObjectEventPath, trackEvent, pickedUpObjectType, customSoundPosition);
    }

    public void UpdatePickUpParent(Obj_Properties_Class newPickUpParent)
    {
        if(pickUpProperties.objParentContainer == newPickUpParent.transform)
        {
            Debug.LogWarning("UpdatePickUpParent(" + transform.name + "): Object already parented to selected pickUpParent (" + newPickUpParent.transform.name + ")!");
        }
        else
        {
            List<Transform> availableSlotList = ToolsObject.GetAvailableSlotList(this, newPickUpParent);
            if (availableSlotList.Count > 0)
            {
                UpdatePickUpParent(availableSlotList[0]);
            }
            else
            {
                Debug.LogError("UpdatePickUpParent(" + transform.name + "): Selected pickUpParent (" + newPickUpParent.transform.name + ") doesn't have any available slots!");
            }
        }
    }

    public void UpdatePickUpParent(Transform newParentDropSlot)
    {   // FIRST PART - determine this object's current parent properties (container / body / drop surface / etc.)
        Transform previousParentContainer = pickUpProperties.objParentContainer;
        PickUpParent previousParentType = pickUpProperties.currentParentType;

        pickUpProperties.pickUpActionUser = null;

        if (usableType == usableTypeList.Phone)
        {
            phoneVariables.SetPhoneRingAudioParent(gameObject);     // <= it was right before the PlayOneShot call
        }
        else if (usableType == usableTypeList.Clock)
        {
            clockVariables.SetClockVoicesAudioParent(gameObject);     
        }
        // Audio is only processed when object is transferred to an actor or from one actor to another
        if ((pickUpProperties.currentParentType == PickUpParent.ActorHand && newParentDropSlot.tag != "Slot_Actor") ||
            (pickUpProperties.currentParentType != PickUpParent.ActorHand && newParentDropSlot.tag == "Bone") ||
            (pickUpProperties.currentParentType == PickUpParent.ActorUI && newParentDropSlot.tag == "Slot_Object"))
        {   // SFX_ONLY when it's the player, flashback or apartment, NOT office (that remains silent)
            if (previousParentType != PickUpParent.Floor || (previousParentType == PickUpParent.Floor && newParentDropSlot.tag != "Bone"))
            {
                if(ToolsScenes.activeSceneType != SceneType.Office)
                    SetAndPlayPickUpObjectAudio(previousParentContainer, previousParentType, newParentDropSlot);
            }
        }

        // SECOND PART - update this object to it's new parent (floor or table or different container or slot / hand / etc.)
        if (newParentDropSlot.tag == "Floor")
        {
            SetupPickUpObjectOnFloorProperties(newParentDropSlot);
        }
        else if (newParentDropSlot.tag == "Slot_Object")
        {
            SetupPickUpContainerParentProperties(newParentDropSlot);
        }
        else if (newParentDropSlot.tag == "Slot_Actor")
        {   // process movement to security staff UI, player inventory, wife bag
            SetupPickUpActorParentProperties(newParentDropSlot);
        }
        else if (newParentDropSlot.tag == "Bone")
        {   // process movement to inventory BONE (weapon recovery)
            Player_Properties newParentActorProperties = newParentDropSlot.root.GetComponent<Player_Properties>();

            // Object is either being snapped back from inventory to hand, or placed on spine (removed from game)
            if (newParentDropSlot == newParentActorProperties.boneSpine)
            {
                transform.parent = newParentDropSlot;
                transform.localPosition = new Vector3(-0.1429984f, -0.2110028f, -0.04800704f);
                transform.localRotation = Quaternion.Euler(65.805f, -97.20901f, -6.963f);

                pickUpProperties.currentParentType = PickUpParent.ActorBody;
            }
            else
            {
                transform.SetParent(newParentDropSlot, false);
                AlignUsingBoneHandSnapOffset();
                pickUpProperties.currentParentType = PickUpParent.ActorHand;
            }

            // Actor body and hand should not remove it from inventory, or they will disappear from screen
            pickUpProperties.objParentContainer = newParentDropSlot.root;
            pickUpProperties.objParentSlot = null;
            basicProperties.currentHotspot = newParentActorProperties.currentHotspot;         // no need to assign new pivot, since world pivot is already set

            if (pickUpProperties.currentParentType == PickUpParent.ActorHand)
                pickUpProperties.objParentContainer.GetComponent<Player_Properties>().UpdateInventory(transform, Player_Properties.InventoryUpdateType.Add);
        }

        // THIRD PART - clear out the data from the previous parent
        if (previousParentContainer != null && previousParentContainer.tag == "Character")       // if the parent is the player, let him keep the offset attached it (so container doesn't appear frozen in air)
        {   //unless previous parent type was ActorUI or ActorHand and now it's being held

            if (((previousParentType == PickUpParent.ActorUI || previousParentType == PickUpParent.ActorHand) && previousParentContainer != pickUpProperties.objParentContainer) ||
                (previousParentContainer == pickUpProperties.objParentContainer && pickUpProperties.currentParentType != PickUpParent.ActorUI && pickUpProperties.currentParentType != PickUpParent.ActorHand))
            {
                Player_Properties previousParentActorProperties = previousParentContainer.GetComponent<Player_Properties>();
                previousParentActorProperties.UpdateInventory(transform, Player_Properties.InventoryUpdateType.Remove);
            }
        }
        else if (previousParentType == PickUpParent.Container)
        {   // remove the child id to the container and refresh it's reflection probe
            Obj_Properties_Class previousContainerProperties = previousParentContainer.GetComponent<Obj_Properties_Class>();
            previousContainerProperties.containerProperties.currentChildren.Remove(transform);
            previousContainerProperties.containerProperties.RefreshReflectionProbe();
        }
        else if (previousParentType == PickUpParent.DropSurface)
        {   // remove object from drop surface children
            previousParentContainer.GetComponent<Obj_Properties_Class>().dropSurfaceProperties.currentChildren.Remove(transform);
        }
        else
        {   // neither previous parent existed (Floor or off game scene) - don't bother doing anything
        }

        // For Both CONTAINER and SLOTS
        UpdatePickUpObjectRenderProperties();
        if (previousParentType == PickUpParent.Container)
            previousParentContainer.GetComponent<Obj_Properties_Class>().containerProperties.RefreshReflectionProbe();
    }

    private void SetupPickUpContainerParentProperties(Transform newParentDropSlot)
    {
        transform.parent = newParentDropSlot;
        transform.rotation = newParentDropSlot.rotation;
        transform.position = newParentDropSlot.position;

        Obj_Properties_Class parentObjProperties = newParentDropSlot.parent.GetComponent<Obj_Properties_Class>();
        if(parentObjProperties == null)
        {   // custom slots require a parentObjectProperties script on each one.
            parentObjProperties = newParentDropSlot.GetComponent<Obj_Properties_Pointer>().parentObjectProperties;
        }

        pickUpProperties.objParentContainer = parentObjProperties.transform;
        pickUpProperties.objParentSlot = newParentDropSlot;

        basicProperties.currentHotspot = parentObjProperties.basicProperties.currentHotspot;        // set it back to whatever container has

        if (parentObjProperties.objectClass == objectClassList.Container)
        {
            pickUpProperties.currentParentType = PickUpParent.Container;

            // separate containers add their children in a separate list
            parentObjProperties.containerProperties.currentChildren.Add(transform);
            parentObjProperties.containerProperties.RefreshReflectionProbe();
        }
        else if (parentObjProperties.objectClass == objectClassList.DropSurface)
        {
            pickUpProperties.currentParentType = PickUpParent.DropSurface;
            parentObjProperties.dropSurfaceProperties.currentChildren.Add(transform);
        }
    }

    private void SetupPickUpObjectOnFloorProperties(Transform goToMarkerTransform)
    {   // ---- enables the CharacterCollider2d and set main GFX to local zero
        transform.parent = null;                                                    // this is odd to have to be there instead of just "attaching" to the collider
        transform.eulerAngles = new Vector3(0, goToMarkerTransform.rotation.eulerAngles.y, 0);                      // reset rotations (so main gfx are reset back to zero)
        transform.position = goToMarkerTransform.position;

        pickUpProperties.objParentContainer = null;
        pickUpProperties.objParentSlot = null;

        basicProperties.currentHotspot = ToolsObject.GetSelectedPosHotspot(transform.position);

        pickUpProperties.currentParentType = PickUpParent.Floor;
    }

    public void SnapToParentSlot(Transform actorFreeSlot)
    {
        transform.position = actorFreeSlot.position;
        transform.rotation = actorFreeSlot.rotation;

        // this section only applies to the player's slots in the apartment
        if (ToolsScenes.activeSceneType == SceneType.Apartment && GetSlotParentActor(actorFreeSlot) == manager.actorPlayer)
        {
            if (usableType == usableTypeList.Mug)
            {
                // change the TRANSFORM's local position to modify the mugs position while it's on screen
                transform.localPosition = new Vector3(0, 0, 0.06f);
            }
            else if(usableType == usableTypeList.Knife)
            {
                if (transform == manager.apartmentManager.objKnifeCop)
                    transform.localPosition = new Vector3(0, 0, 0.03f);
            }
        }
    }

    private Transform GetSlotParentActor(Transform actorFreeSlot)
    {
        Transform currentParentObj = null;

        if (actorFreeSlot.parent.name == "Player_UI")
            currentParentObj = manager.actorPlayer;
        else if (actorFreeSlot.parent.name == "Cop_UI")
            currentParentObj = manager.actorCop;
        else if (actorFreeSlot.parent.name == "Wife_UI")
            currentParentObj = manager.actorWife;
        else if (actorFreeSlot.parent.name == "Father_UI")
            currentParentObj = manager.actorFather;

        return currentParentObj;
    }

    private void SetupPickUpActorParentProperties(Transform actorFreeSlot)
    {
        Transform currentActorObj = GetSlotParentActor(actorFreeSlot);

        transform.parent = actorFreeSlot;

        SnapToParentSlot(actorFreeSlot);
      
        pickUpProperties.objParentContainer = currentActorObj;
        pickUpProperties.objParentSlot = actorFreeSlot;

        Player_Properties currentActorProperties = currentActorObj.GetComponent<Player_Properties>();
        basicProperties.currentHotspot = currentActorProperties.currentHotspot;     // redundant, but makes more sense then using the old object's hotspot

        pickUpProperties.currentParentType = PickUpParent.ActorUI;

        if (usableType == usableTypeList.Phone)
        {
            phoneVariables.SetPhoneRingAudioParent(pickUpProperties.objParentContainer.GetComponent<Player_Properties>().bonePelvis.gameObject);     // <= it was right before the PlayOneShot call
        }
        else if (usableType == usableTypeList.Clock)
        {
            clockVariables.SetClockVoicesAudioParent(pickUpProperties.objParentContainer.GetComponent<Player_Properties>().bonePelvis.gameObject);
        }

        currentActorProperties.UpdateInventory(transform, Player_Properties.InventoryUpdateType.Add);
    }

    public void RemoveObjectFromWorld()
    {
        RemoveObjectFromWorld(false);
    }

    // meant for principally removing snapped objects from actors (so gun isn't hanging over the dialog box case)
    public void RemoveObjectFromWorld(bool stopObjectAudio)
    {
        transform.parent = null;
        transform.rotation = Quaternion.Euler(Vector3.zero);
        transform.position = new Vector3(-26f, 0f, 0f);

        // update original object container / actor / drop surface (except if object is coming from floor)
        if (pickUpProperties.objParentContainer != null && pickUpProperties.objParentContainer.tag == "Character")
        {
            Player_Properties actorProperties = pickUpProperties.objParentContainer.GetComponent<Player_Properties>();
            actorProperties.UpdateInventory(transform, Player_Properties.InventoryUpdateType.Remove);

            if (actorProperties.handRightSnappedObject == transform)
                actorProperties.handRightSnappedObject = null;

            else if (actorProperties.handLeftSnappedObject == transform)
                actorProperties.handLeftSnappedObject = null;

        }
        else if (pickUpProperties.currentParentType == PickUpParent.Container)
        {
            pickUpProperties.objParentContainer.GetComponent<Obj_Properties_Class>().containerProperties.currentChildren.Remove(transform);
        }

        // set basic params to null since object has no parent anymore
        pickUpProperties.objParentContainer = null;
        pickUpProperties.objParentSlot = null;

        basicProperties.currentHotspot = null;

        pickUpProperties.currentParentType = PickUpParent.RemovedFromWorld;

        if (manager.isStartingNewLevelSetup == false && baseDescription.objectID == ObjectID.Watch)
        {
            manager.knowledgeInteractions.GetKnowledge(manager.storyWorld.watchIsFlushed);      // this should only trigger in apartment and office
        }

        UpdatePickUpObjectRenderProperties();

        if (usableType == usableTypeList.Phone)
        {
            ToolsAudio.StopAudioEvent(phoneVariables.audioInstance, false);     // <= it was right before the PlayOneShot call
        }
        else if (usableType == usableTypeList.Clock)
        {
            ToolsAudio.StopAudioEvent(clockVariables.audioVoicesInstance, false);
            clockVariables.audioVoiceInstanceIsActive = false;
        }
        else if(usableType == usableTypeList.Handcuffs)
        {   // update parenting on hips (used when removing it from wife hip) avoids bone distortion
            handcuffVariables.boneLeftWrist.parent = handcuffVariables.boneRoot;
            handcuffVariables.boneRightWrist.parent = handcuffVariables.boneRoot;
        }

        if (stopObjectAudio == true)
        {   // currently not used, but it still may be a handy function (every other SFX in World is only played, never stopped)
            ToolsAudio.StopAudioEvent(pickUpProperties.audioInstance, true);
        }

        SceneManager.MoveGameObjectToScene(transform.gameObject, SceneManager.GetActiveScene());  // <== cutscenes were causing old objects (with encounter hotspots) to improper render when new cutscene begins
    }

    public void FireGunFX(bool hasBullets)
    {
        OneShotEvent gunFX = OneShotEvent.GunEmpty;
        if (hasBullets == true)
        {
            gunFX = OneShotEvent.GunFire;
            StartCoroutine(ShowMuzzleFlash(gunVariables.muzzleFlash));
        }
        manager.sfxInteractions.PlayOneShotWorldEventInstance(gunFX, this.gameObject.transform.position, true, AudioObjecType.SfxWorld);
    }

    public IEnumerator ShowMuzzleFlash(Transform selectedMuzzle)
    {
        selectedMuzzle.gameObject.SetActive(true);

        manager.inputManager.VibrateController(RenmeVia.Vibration.VibrationEventType.Gun_Fire);     // gun
        yield return new WaitForSeconds(0.1f);

        selectedMuzzle.gameObject.SetActive(false);
    }

    public void UpdateHandcuffState(bool notUsedYet)
    {
        if (notUsedYet)
        {   // Start face down (so they can be scrunched up in pockets without bending)
            pickUpProperties.pickUpImpossibleForPlayer = false;
        }
        else
        {
            baseDescription.objName = ToolsDialog.GetTextLineFromID(TextLineID.ObjHandcuffsZipped, true);
            pickUpProperties.pickUpImpossibleForPlayer = true;
        }

        handcuffVariables.SetHandcuffState(notUsedYet);
    }
    public void SnapHandcuffsToActorHands(Player_Properties selectedActorProperties)
    {
        manager.sfxInteractions.PlayOneShotWorldEventInstance(OneShotEvent.actorHandcuffZip, selectedActorProperties.gameObject, AudioObjecType.SfxWorld);
        selectedActorProperties.currentHandcuffs = transform;
        UpdateHandcuffState(false);

        // Let the player hold them in hand, but actors belt are more appropriate
        UpdatePickUpParent(selectedActorProperties.boneSpine);

        // snap the cuffs to the actor's wrists (not part of hand bone or it will look terrible)
        handcuffVariables.boneLeftWrist.SetParent(selectedActorProperties.boneLeftArm);
        handcuffVariables.boneLeftWrist.position = selectedActorProperties.boneLeftHand.position;
        handcuffVariables.boneLeftWrist.localRotation = Quaternion.identity;
        handcuffVariables.boneLeftWrist.localEulerAngles = new Vector3(-30f, -90f, -90f);

        handcuffVariables.boneRightWrist.SetParent(selectedActorProperties.boneRightArm);
        handcuffVariables.boneRightWrist.position = selectedActorProperties.boneRightHand.position;
        handcuffVariables.boneRightWrist.localRotation = Quaternion.identity;
        handcuffVariables.boneRightWrist.localEulerAngles = new Vector3(-30f, -90f, 90f);

        selectedActorProperties.isHandcuffed.state = true;
    }

    public void CutHandcuffsFromActorHands(Player_Properties selectedActorProperties)
    {
        selectedActorProperties.currentHandcuffs = null;
        selectedActorProperties.isHandcuffed.state = false;

        RemoveObjectFromWorld();
    }

    public void UpdateMugContentState(mugVariablesClass.mugStates newState)
    {
        mugVariables.currentState = newState;

        if (newState == mugVariablesClass.mugStates.Full)         // enable water liquid / coffee bodies
            mugVariables.waterObject.SetActive(true);
        else if (newState == mugVariablesClass.mugStates.Empty)    // disable water liquid / coffee bodies
            mugVariables.waterObject.SetActive(false);
    }

    public void UpdateMugPillsState(bool hasSleepingPills)
    {
        mugVariables.hasSleepingPills = hasSleepingPills;

        if (mugVariables.hasSleepingPills == true)
        {
            baseDescription.objNameDetail = ToolsDialog.GetTextLineFromID(TextLineID.ObjMugPills, true);
            mugVariables.pillsObject.SetActive(true);
        }
        else
        {
            baseDescription.objNameDetail = new DialogLine();
            mugVariables.pillsObject.SetActive(false);
        }
    }

    public void UpdatePlateState(plateClass.plateStates newState)
    {
        plateVariables.currentState = newState;

        if (newState == plateClass.plateStates.Full)         // Full
        {     // if it has apple food it'll display stuff
            plateVariables.fullMesh.SetActive(true);
            plateVariables.dirtyMesh.SetActive(false);
            plateVariables.emptyMesh.SetActive(false);
        }
        else if (newState == plateClass.plateStates.Dirty)       // Dirty
        {
            plateVariables.fullMesh.SetActive(false);
            plateVariables.dirtyMesh.SetActive(true);
            plateVariables.emptyMesh.SetActive(false);
        }
        else if (newState == plateClass.plateStates.Empty)
        {
            plateVariables.fullMesh.SetActive(false);
            plateVariables.dirtyMesh.SetActive(false);
            plateVariables.emptyMesh.SetActive(true);
        }
    }

    public void UpdateSwitchLightsAndProbes(bool state)     // for lights that may be behind a door when it opens and closes from refreshing the object
    {
        foreach (Light objectLight in switchProperties.switchLights)
        {
            if (objectLight != null)
            {
                LightQualityAdjuster lightAdjuster = objectLight.GetComponent<LightQualityAdjuster>();
                
                if (lightAdjuster != null)
                {
                    lightAdjuster.SetDesiredState(state);
                }
                else
                {
                    objectLight.enabled = state;
                }

            }
        }

        foreach (Light objectLight in switchProperties.switchExteriorLights)
        {
            if (objectLight != null)
            {
                LightQualityAdjuster lightAdjuster = objectLight.GetComponent<LightQualityAdjuster>();

                if (lightAdjuster != null)
                {
                    lightAdjuster.SetDesiredState(!state);
                }
                else
                {
                    objectLight.enabled = !state;
                }
            }
        }

        if (manager != null)
        {
            if (manager.allReflectionProbes.Count > 0)
            {
                foreach (RefProbe_Manager childProbe in manager.allReflectionProbes)
                {
                    childProbe.RenderDynamicReflectionProbe();
                }
            }
            else
                Debug.LogWarning("SetSwitchBasicStateProperties(" + state + "): WARNING:  No probes have been added to manager.allReflectionProbes, are you sure this is correct?!?");

            if(manager.apartmentManager != null)
            {
                manager.apartmentManager.NotifyLightSwitchChanged(this);
            }
        }
        else
            Debug.LogWarning("SetSwitchBasicStateProperties(" + state + "): No instantiated Manager, skipping RenderDynamicReflectionProbe()");
    }

    public void UpdateSwitchState(bool state, ObjectTriggerMode triggerMode, SFX_Interactions sfxInteractions)
    {
        if(triggerMode != ObjectTriggerMode.RemoteBrokenSwitch)
            switchProperties.switchActive = state;

        UpdateSwitchLightsAndProbes(state);

        if (state == true)
        {
            if(switchProperties.isNeonLight == true && switchProperties.isBroken == false)
                ToolsAudio.PlayAudioEvent(switchProperties.audioBackgroundBuzzInstance, TrackID.InventorySlideOut, switchProperties.audioBackgroundBuzzParent);
         
            if (triggerMode == ObjectTriggerMode.Default)
                switchProperties.audioInstance = sfxInteractions.PlayObjectWorldEventInstance(switchProperties.audioObjectEventPath, TrackID.InventoryHighlight, this.gameObject);
        }
        else
        {
            if (triggerMode == ObjectTriggerMode.Default)
                switchProperties.audioInstance = sfxInteractions.PlayObjectWorldEventInstance(switchProperties.audioObjectEventPath, TrackID.InventorySlideIn, this.gameObject);

            if(switchProperties.isNeonLight == true)
                ToolsAudio.StopAudioEvent(switchProperties.audioBackgroundBuzzInstance, false);

            if(switchProperties.isBroken == true && switchProperties.switchOnTotal == 1)
            {
                manager.knowledgeInteractions.GetKnowledge(manager.storyWorld.preparedLightSwitch);
            }
        }
    }

    // turns the broken switch on: briefly cuts all active apartment lights with sparks, then restores them (except on the first use)
    public IEnumerator TurnBrokenSwitchOn(Transform selectedActor)     //  Actor's animations are already processed with the rest of the system
    {
        Player_Interactions actorInteractions = selectedActor.GetComponent<Player_Interactions>();
        Player_Properties actorPlayerProperties = selectedActor.GetComponent<Player_Properties>();

        List<Obj_Properties_Class> currentlyEnabledLightSwitches = new List<Obj_Properties_Class>();
        // SET IT TO ON!
        UpdateSwitchState(true, ObjectTriggerMode.Default, manager.sfxInteractions);    // <= only the first switch in the list should end up active (but not triggered)
      
        foreach (Obj_Properties_Class childSwitch in manager.apartmentManager.apartmentLightSwitches)
        {
            if(childSwitch.switchProperties.switchActive == true)
            {
                currentlyEnabledLightSwitches.Add(childSwitch);

                if(childSwitch == this && switchProperties.switchOnTotal == 1)
                {
                    childSwitch.UpdateSwitchState(false, ObjectTriggerMode.Remote, manager.sfxInteractions);
                }
                else
                    childSwitch.UpdateSwitchState(false, ObjectTriggerMode.RemoteBrokenSwitch, manager.sfxInteractions);   
            }
        }

        if (switchProperties.switchOnTotal == 1)
        {   // first time has a different sound then next 4 times
            manager.sfxInteractions.PlayOneShotWorldEventInstance(OneShotEvent.SwitchElectrocute, this.basicProperties.objSnapCenter.gameObject, AudioObjecType.SfxWorld);
        }
        else
        {
            manager.sfxInteractions.PlayOneShotWorldEventInstance(OneShotEvent.SwitchSpark, this.basicProperties.objSnapCenter.gameObject, AudioObjecType.SfxWorld);
        }

        manager.apartmentManager.switchBedroomSparks.Play();
        manager.apartmentManager.switchBedroomSparksLight.enabled = true;
        yield return new WaitForSeconds(0.1f);
        manager.apartmentManager.switchBedroomSparksLight.enabled = false;

        if (switchProperties.switchOnTotal != 0)
        {
            if (switchProperties.switchOnTotal == 1)
            {
                manager.knowledgeInteractions.GetKnowledge(manager.storyWorld.blewLightSwitch);
                switchProperties.isDisabled = true;
            }
        }

        foreach (Obj_Properties_Class childSwitch in currentlyEnabledLightSwitches)
        {   
            if(childSwitch != this || switchProperties.switchOnTotal != 1)
            {   // this is broken on the first use only
                childSwitch.UpdateSwitchState(true, ObjectTriggerMode.RemoteBrokenSwitch, manager.sfxInteractions);   
            }
        }

        switchProperties.switchOnTotal++;       // increase the number so it can only process block outage scenario ONCE (also it will play different effects in trigger)
    }



    public void ResetToiletFlush()
    {
        if(toiletFlushVariables.isFlushing == true)
        {
            if(toiletFlushVariables.toiletFlushCoroutine != null)
                StopCoroutine(toiletFlushVariables.toiletFlushCoroutine);
        }

        toiletFlushVariables.handle.SetInteger("ContainerAnimation", 10);      // it should already be reset, but if interrupted during flush, it will help to reset it fast
        toiletFlushVariables.handle.SetTrigger("doAction");

        toiletFlushVariables.waterBottom.SetInteger("ContainerAnimation", 10);
        toiletFlushVariables.waterBottom.SetTrigger("doAction");

        toiletFlushVariables.isFlushing = false;
    }

    public void UseToiletFlush()
    {
        toiletFlushVariables.handle.SetTrigger("doAction");            // open animation (always process regardless)
        toiletFlushVariables.handle.SetInteger("ContainerAnimation", 0);        // represents slow openining

        if (toiletFlushVariables.isFlushing == false)
        {
            toiletFlushVariables.toiletFlushCoroutine = FlushToilet();
            StartCoroutine(toiletFlushVariables.toiletFlushCoroutine);
        }
    }

    private IEnumerator FlushToilet()
    {
        toiletFlushVariables.isFlushing = true;

        toiletFlushVariables.waterBottom.SetInteger("ContainerAnimation", 0);        // Animation smoothing is already (removed) by 20%
        toiletFlushVariables.waterBottom.SetTrigger("doAction");

        AudioObject flushingAudio = manager.sfxInteractions.PlayOneShotWorldEventInstance(OneShotEvent.ToiletFlush, this.transform.gameObject, AudioObjecType.SfxWorld);
        float totalFlushingTime = ToolsAudio.GetAudioEventLength(flushingAudio);

        yield return new WaitForSeconds(totalFlushingTime);

        toiletFlushVariables.isFlushing = false;
    }

    public void StartApartmentFadeToOfficeFlashback()
    {   // this direct command line should always be safe to activate here (since it only gets triggered at during INSPECTION PHASE = GAME)
        manager.timelineManager.RefreshMainMenuReflectionProbe(manager.timelineManager.officeReflection);
        manager.musicInteractions.PlayOneShotMusicStingEvent(MusicStingEvent.World_Apartment_Office_Intro);
        manager.timelineManager.SetSelectedCameraTargetTexture(manager.timelineManager.cameraOffice, true);

        clockVariables.fadeToOfficeStartTime = Story_World.worldTime;
        clockVariables.fadeToOfficeEndTime = 30f;

        clockVariables.startedApartmentFadeToOfficeFlashback = true;
    }

    public void ApartmentFadeToOfficeFlashbackUpdate()
    {
        float newFlashBackLength = clockVariables.fadeToOfficeEndTime;
        double newFlashBackElapsed = (double)Story_World.worldTime - (double)clockVariables.fadeToOfficeStartTime;

        if (newFlashBackElapsed > 0)
        {   // these delta times don't work fast enough for early fade to start
            float flashbackProgress = (float)newFlashBackElapsed / (float)newFlashBackLength;

            // 1) Set white plane transparency
            Color newColor0D = manager.timelineManager.canvasRenderToTexturePlane.color;
            newColor0D.a = Mathf.Lerp(0f, 1f, (float)flashbackProgress);
            manager.timelineManager.canvasRenderToTexturePlane.color = newColor0D;  // so BLACK CAM plane can accurately see clocks countdown

            // 2) Set clocks time
            float sinCurve = Mathf.Sqrt(1 - Mathf.Pow(flashbackProgress - 1, 2));
            float clockMindutesSinTimer = Mathf.Lerp(clockVariables.fadeToOfficeStartTime, -120f, sinCurve);
            float clockSecondsSinTimer = Mathf.Lerp(clockVariables.fadeToOfficeStartTime, -720f, sinCurve);

            SetSelectedHandAngle(ClockPartType.HandMinutes, clockMindutesSinTimer, false);
            SetSelectedHandAngle(ClockPartType.HandSeconds, clockSecondsSinTimer, false);

            // do this for WALL CLOCK in observe mode & OLD POCKET WATCH inisde of inventory
            Quaternion newMinuteAngle = clockVariables.clockManager.handMinutes.localRotation;
            Quaternion newSecondAngle = clockVariables.clockManager.handSeconds.localRotation;

            manager.wallClockManager.handMinutes.localRotation = newMinuteAngle;
            manager.wallClockManager.handSeconds.localRotation = newSecondAngle;
        }

        //  Once new length equals total length, we can BOTH flip the clock and SWITCH World mode back to 3D (disabling the 2D canvas)
        if (Story_World.worldTime >= clockVariables.fadeToOfficeStartTime + clockVariables.fadeToOfficeEndTime)
        {

            EndFadeToOfficeFlashback(true);
        }
    }

    // Set analog clock hand position
    public void SetSelectedHandAngle(ClockPartType clockPart, float selectedTime, bool isNegativeTime)
    {   // ================================     // MIN -= 60   /  60 - 6 = 54
        float singleMinuteAngleValue = 6f;      // one minute equals 6 degrees, one second equals .1 degrees, and 6 hours equals 360 degrees

        if (isNegativeTime == true)
        {
            if (clockPart == ClockPartType.HandMinutes)
            {   // some very complicated math starts here (converting player time into clock time)
                clockVariables.clockManager.handMinutes.localRotation = Quaternion.Euler(0f, 0f, ((selectedTime / 60) * -singleMinuteAngleValue));
            }
            if (clockPart == ClockPartType.HandSeconds)
            {
                clockVariables.clockManager.handSeconds.localRotation = Quaternion.Euler(0f, 0f, (selectedTime * -singleMinuteAngleValue));
            }
        }
        else
        {   // some very complicated math starts here (converting player time into clock time)
            if (clockPart == ClockPartType.HandMinutes)
            {   // some very complicated math starts here (converting player time into clock time)
                clockVariables.clockManager.handMinutes.localRotation = Quaternion.Euler(0f, 0f, ((selectedTime / 60) * +singleMinuteAngleValue));
            }
            if (clockPart == ClockPartType.HandSeconds)
            {
                clockVariables.clockManager.handSeconds.localRotation = Quaternion.Euler(0f, 0f, (selectedTime * +singleMinuteAngleValue));
            }

        }
    }

    public void StartApartmentAloneFadeToOfficeFlashback()
    {
        // this direct command line should always be safe to activate here (since it only gets triggered at during INSPECTION PHASE = GAME)
        manager.timelineManager.RefreshMainMenuReflectionProbe(manager.timelineManager.officeReflection);
        manager.timelineManager.SetSelectedCameraTargetTexture(manager.timelineManager.cameraOffice, true);

        clockVariables.fadeToOfficeStartTime = Story_World.worldTime;     // set 
        clockVariables.isFadingToOfficeFlashback = true;
        clockVariables.startedFadeToOfficeFlashback = true;

        // New: set THIS as the start time and start rendering the 3D scene, auto-close the camera (ignore this if the user is inside this story playing secret menu) and flip the camera,
        // block all actions outside of the clock menu and you're done here.
        bool debugPauseClock = false;
        if (manager.cameraController.currentActiveGameCamDuringMenu == manager.cameraController.mainMenuCam || 
            manager.actorPlayerInteractions.activeActionInteraction.activePlayerAction == PlayerActions.SpeedingUpTime ||
            (manager.actorPlayerInteractions.activeActionInteraction.activePlayerAction == PlayerActions.Paused && manager.actorPlayerInteractions.currentPlayerActionAtPausedState == PlayerActions.SpeedingUpTime) ||
            manager.actorPlayerProperties.currentActorContent.currentStory == manager.storyPlayer.FallAsleepStory ||
            manager.actorPlayerProperties.currentActorContent.currentStory == manager.storyPlayer.WakeUpStory ||
            manager.actorPlayerProperties.currentActorContent.currentStory == manager.storyPlayer.WaitForCopStory )
        {   // always pause the flash forward if it happens inside flashback office playground mode or during the early morning setup message
            debugPauseClock = true;
        }
        manager.SetWallClockFadeToOfficeFlashbackClockDials(debugPauseClock);
    }
    public void FadeToOfficeFlashbackUpdate()
    {
        bool isLooking = false;

        double minuteAngle = System.Math.Round(clockVariables.clockManager.handMinutes.localRotation.eulerAngles.z, 0);
      
        if (clockVariables.playerIsLookingAtWatch == true)
        {
            if (clockVariables.clockManager.currentClockMode == ClockModes.GameTimeNegative || 
                (clockVariables.clockManager.currentClockMode == ClockModes.Manual && minuteAngle == clockVariables.clockManager.officeTimeLoopAngle))    // 332
                isLooking = true;
        }

        // note: this is a bit weird, it's not a common action alone mode observing the pocket watch
        if (ToolsScenes.activeSceneType == SceneType.ApartmentAlone)
        {   // this permanent stop appears to work the best out of all the variations (pausing it, hit targetTime and stop & recreating below 10s won't work)
            clockVariables.fadeToOfficeEndTime = 60f;       // this is the TOTAL time, not remaining time (so this is the border, not the total length of the flash!)

            if(isLooking == true)
            {
                if(clockVariables.setLastActiveFadeTime == false)
                {
                    clockVariables.fadeToOfficeStartTime = Story_World.worldTime;   // this was cheap:  total time when starting door should work and be in sync with sting
                    clockVariables.setLastActiveFadeTime = true;
                }
            }
            else
            {
                if(clockVariables.setLastActiveFadeTime == true)    // equals true
                    clockVariables.setLastActiveFadeTime = false;      // instantaneously returns to new number
            }
        }

        // prepare the length (for logic below)
        float newFlashBackLength = clockVariables.fadeToOfficeEndTime - clockVariables.fadeToOfficeStartTime;
        double newFlashBackElapsed = (double)Story_World.worldTime - (double)clockVariables.fadeToOfficeStartTime;

        if(newFlashBackElapsed < 0)
            newFlashBackElapsed = newFlashBackLength;

        float flashbackProgress = (float)newFlashBackElapsed / (float)newFlashBackLength;
        
        // Set white plane transparency
        Color newColor0D = manager.timelineManager.canvasRenderToTexturePlane.color;
      
        if (isLooking == true)
        {
            newColor0D.a = Mathf.Lerp(0f, 1f, (float)flashbackProgress);
        }
        else
            newColor0D.a = 0f;

        manager.timelineManager.canvasRenderToTexturePlane.color = newColor0D;  // <- so BLACK CAM plane can accurately see clocks countdown

        //  Once new length equals total length, we can BOTH flip the clock and SWITCH World mode back to 3D (disabling the 2D canvas)

        if ((ToolsScenes.activeSceneType == SceneType.ApartmentAlone && Story_World.worldTime < clockVariables.fadeToOfficeStartTime) ||     // special end case for pending actinon that gets interuppted
            (ToolsScenes.activeSceneType != SceneType.ApartmentAlone && Story_World.worldTime >= clockVariables.fadeToOfficeEndTime))         // standard case for appartment (loop) which never gets interrupted
        {   // Flip the clock round again
            EndFadeToOfficeFlashback(isLooking);
        }
    }

    // this gets called separately by mannager playerActions in case user is observing albeit broken watch mode
    public void EndFadeToOfficeFlashback(bool fadeIsValid)
    {
        if (clockVariables.clockManager.currentClockMode == ClockModes.GameTimeNegative)
        {   // this is to compensate for DEBUG hand movement (which is much faster then normal)
            clockVariables.StopAtSelectedTime(-120f);  // stop at -120 when switching from negative to plus time
        }

        manager.timelineManager.SetSelectedCameraTargetTexture(manager.timelineManager.cameraOffice, false);

        if (ToolsScenes.activeSceneType == SceneType.ApartmentAlone)
        {
            manager.timelineManager.RefreshMainMenuReflectionProbe(manager.timelineManager.apartmentAloneReflection);
        }
        else if (ToolsScenes.activeSceneType == SceneType.Apartment)
        {
            manager.timelineManager.RefreshMainMenuReflectionProbe(manager.timelineManager.apartmentReflection);
        }

        if (fadeIsValid == true)
        {
            manager.storyPlayer.EndDayResult(manager.storyPlayer.restartFlashbackOffice);       // this advances state back to office (for flash-forward phase) & kills main "FindHomeClock" action (it doesnt actually change scene!)
        }

        clockVariables.isFadingToOfficeFlashback = false;
       
        if(clockVariables.startedApartmentFadeToOfficeFlashback == true && fadeIsValid == false)
        {   // with the early flashback loops, a sting might get triggered but never stopped (except in the first clock flash)
            manager.musicInteractions.StopOneShotMusicEventSting(MusicStingEvent.World_Apartment_Office_Intro);
        }
        clockVariables.startedApartmentFadeToOfficeFlashback = false;

        if (ToolsScenes.activeSceneType == SceneType.ApartmentAlone)
            clockVariables.startedFadeToOfficeFlashback = false;
        else if (ToolsScenes.activeSceneType == SceneType.Apartment)
        {
            manager.wallClockManager.currentClockMode = ClockModes.GameTime;     // reset WORLD CLOCK back
        }
    }

    public sitPivotProperties GetActorCurrentSitPivotProperties(Transform selectedActor)
    {
        foreach (sitPivotProperties sitPivot in sitProperties.sitPivotList)
        {
            if (sitPivot.currentUser == selectedActor)
            {
                return sitPivot;
            }
        }

        Debug.LogError("GetActorCurrentSitTrigger(" + selectedActor.name + ") ERROR: Actor is not using any of the " + transform.name + " pivots!");
        return null;
    }

    public sitPivotProperties GetClosestAvailableSitPivotProperties(Transform selectedActor)
    {
        List<Transform> sitObjPivot = new List<Transform>();

        foreach (sitPivotProperties sitPivot in sitProperties.sitPivotList)
        {
            if (sitPivot.currentUser == null)
            {   // only pivots that no other actor is standing on
                if (ToolsActors.FindActorsAtSelectedPos(selectedActor, manager.allActiveSceneActors, sitPivot.objPivot.position) == null)
                {
                    sitObjPivot.Add(sitPivot.objPivot);
                }
            }
        }

        if (sitObjPivot.Count > 0)
        {
            sitPivotProperties closestSitPivot = null;
            Transform sitWorldTriggerPivot = ToolsObject.GetClosestTransform(selectedActor.GetComponent<Player_Properties>().actorNavMeshPivotPosRef.position, sitObjPivot);

            foreach (sitPivotProperties sitPivot in sitProperties.sitPivotList)
            {
                if (sitPivot.objPivot == sitWorldTriggerPivot)
                {
                    closestSitPivot = sitPivot;
                    break;
                }
            }

            if (selectedActor == manager.actorWife && closestSitPivot != null)
            {  // Bed Trigger Overload logic

                if (sitProperties.type == SitType.Bed && CheckForActorInBedTriggerStripeArea(closestSitPivot))
                {   // now, if they are BOTH taken, it cancels closestSitPivot and automatically allows you to store the object on second trigger
                    foreach (sitPivotProperties sitPivot in sitProperties.sitPivotList)
                    {
                        if (sitPivot.objPivot != closestSitPivot.objPivot)
                        {
                            closestSitPivot = sitPivot;
                            break;
                        }
                    }
                }
                else if (sitProperties.type == SitType.Couch && sitObjPivot.Count > 1)
                {   // special override:  the animation should eventually players the right anim based on TRIGGER location
                    Transform closestSitWorldTriggerPivot = null;
                    foreach(Transform sitTriggerTransform in sitObjPivot)
                    {
                        if(sitTriggerTransform.name == "TriggerLeftSide")
                        {
                            closestSitWorldTriggerPivot = sitTriggerTransform;
                            break;
                        }
                    }

                    if(closestSitWorldTriggerPivot != null)
                    {
                        foreach (sitPivotProperties sitPivot in sitProperties.sitPivotList)
                        {
                            if (sitPivot.objPivot == closestSitWorldTriggerPivot)
                            {
                                closestSitPivot = sitPivot;
                                break;
                            }
                        }
                    }
                }
            }
            return closestSitPivot;
        }

        return null;
    }

    private bool CheckForActorInBedTriggerStripeArea(sitPivotProperties selectedBedTrigger)
    {
        int sitTriggerSideMode = 0;
        if (selectedBedTrigger.objPivot.name == "TriggerLeftSide")
            sitTriggerSideMode = 0;
        else if (selectedBedTrigger.objPivot.name == "TriggerRightSide")
            sitTriggerSideMode = 1;

        // only if player is in this area (it defines TRIGGER, DDD effect / Fade and Wife's dynamic parameter effects for playback), ignore any other processes
        if (ToolsActors.IsPositionInsideBedroomStripeAreas(manager.actorPlayerProperties.actorNavMeshPivotPosRef.position, sitTriggerSideMode) == true)
        {
            return true;
        }
        return false;
    }

    public void ResetObject()
    {   // this only happens for any json anything that is meant to reset when Timeline is rewound back to Game Start (be very specific when adjusting this)

        basicProperties.isActive = false;
        SetObjectInitialDescription();      // this is done before the individual updates, so I can fix individual stuff if needed (like doors)

        if (objectClass == objectClassList.Container)
        {
            containerProperties.ResetContainer(baseDescription);
        }
        else if (objectClass == objectClassList.BoltLock)
        {
            boltLockProperties.Reset();     // this does NOT include the door object (processed separately)
        }
        else if (objectClass == objectClassList.Sit)
        {   // only table should process here, not chairs, or it yanks actors back up local map. Office script calls whole sit reset so table AND chair reset back
            if (sitProperties.type == SitType.Table || ToolsScenes.activeSceneType == SceneType.Office)
            {
                sitProperties.ResetAnimation();
            }
        }
        else if (objectClass == objectClassList.Door)
        {
            doorProperties.Reset();
        }
        else if (objectClass == objectClassList.PickUp)
        {   // carefully sort out which stuff is needed for reset
            RemoveObjectFromWorld();                 // IMPORTANT - this should be the only place where it occurs
            pickUpProperties.ResetPickUp();

            switch (usableType)
            {
                case (usableTypeList.Clock):
                case (usableTypeList.Mirror):
                case (usableTypeList.Candle):
                case (usableTypeList.Badge):
                case (usableTypeList.Flower):
                    break;


                case (usableTypeList.Gun):
                    gunVariables.currentBullets = 6;
                    break;

                case (usableTypeList.Book):
                    bookVariables.ResetBook();
                    break;

                case (usableTypeList.Mug):
                    UpdateMugContentState(mugVariablesClass.mugStates.Empty);
                    UpdateMugPillsState(false);
                    break;

                case (usableTypeList.Plate):
                    UpdatePlateState(plateClass.plateStates.Full);
                    break;

                case (usableTypeList.Phone):
                    phoneVariables.ResetPhone();
                    break;

                case (usableTypeList.Present):
                    SetPresentState(true);
                    pickUpProperties.canZoomInObject = false;   // because it's used in cutscenes, so ignore it if once it's open
                    break;

                case (usableTypeList.Handcuffs):
                    UpdateHandcuffState(true);
                    break;

                case (usableTypeList.Knife):
                    knifeVariables.Reset();
                    break;
            }
        }
        else if (objectClass == objectClassList.Static)
        {

            switch (usableType)
            {
                case (usableTypeList.Clock):        // black clock
                case (usableTypeList.Mirror):       // mirror is never static, but material HAS to react to player actions (claw mirror should both go swivel at start and close to player mirror flipped over)
                case (usableTypeList.Knife):
                case (usableTypeList.Handcuffs):
                case (usableTypeList.Candle):
                case (usableTypeList.Badge):
                case (usableTypeList.Flower):
                    break;

                case (usableTypeList.Peephole):
                    peepHoleProperties.Reset();
                    break;

                case (usableTypeList.Switch):
                    switchProperties.Reset();
                    break;

                case (usableTypeList.Audio):
                    audioProperties.Reset();
                    break;

                case (usableTypeList.ToiletFlush):
                    ResetToiletFlush();
                    break;

                case (usableTypeList.Painting):
                    paintingVariables.ResetPainting();
                    break;

                default:
                    break;
            }
        }
    }

    public void GetOnStateEnter(AnimatorStateInfo newAnimatorState, int layerIndex)
    {   // this function overrides the animation behaviour script (so it can also exist as a separate script)
        Debug.LogWarning("[" + Time.realtimeSinceStartup + "] " + baseDescription.objectID.ToString().ToUpper() + " | OnStateEnter() ");
    }
}
