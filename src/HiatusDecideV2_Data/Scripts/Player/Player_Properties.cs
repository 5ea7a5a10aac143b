/*
 * Keeps the per-actor state of one scene character (Player, Wife, Cop or Father) and runs its
 * per-frame bookkeeping. InitializePlayerProperties must run first. On GameInitialize it finds the
 * Manager, spawns the model and helper markers, looks up decal meshes and humanoid bones, and
 * lists the other actors; on every load it resets flags, ragdoll, textures, NavMesh agent and
 * hotspot. Update then checks sight to other actors, counts down drugging, electrocution and stun,
 * derives the posture and hands pending attack results to the actor's story object. Other methods
 * switch decals, inventory, cloth, expressions, emotion lines and blood emitters, using fields
 * filled at initialization.
 */
using FMOD.Studio;
using Obi;
using System;
using System.Collections.Generic;
using System.Linq;
using RenmeVia;
using RenmeVia.ObiBlood;
using UnityEngine;
using UnityEngine.AI;
public class Player_Properties : MonoBehaviour
{
    private Manager manager;
    private Player_Interactions playerInteractions;
    /// <summary>
    /// Added to the model and initialized inside SetupAvatarBones, so it stays at its Inspector
    /// value when no model prefab is assigned.
    /// </summary>
    public IKController IKController;
    /// <summary>
    /// Items the actor holds. UpdateInventory is the method that changes it, and it refuses
    /// duplicates. InventoryFreeSlots reads each item's objParentSlot from here to tell which UI
    /// slots are taken.
    /// </summary>
    public List<Obj_Properties_Class> currentInventory = new List<Obj_Properties_Class>();
    [Header("Basic Properties")]
    public Manager.Actors actor;
    public Color actorColor;
    public GameObject actorModelPrefab;
    public Transform actorModel;
    public bool usesCloth;
    public Cloth actorClothComponent;
    /// <summary>
    /// Damping captured once at initialization so SetActorClothPausedState can restore it after
    /// pausing forces damping to 1.
    /// </summary>
    public float actorClothInitialDamping;
    [Header("Decal Skinned Meshes")]
    public SkinnedMeshRenderer wifeShotInHead;
    public SkinnedMeshRenderer wifeStabbedChest;
    public SkinnedMeshRenderer wifeSlicedNeck;
    public SkinnedMeshRenderer playerSuicideFail;
    public SkinnedMeshRenderer playerSuicideHead;
    public SkinnedMeshRenderer playerStabTorso;
    public SkinnedMeshRenderer playerSliceNeck;
    public SkinnedMeshRenderer playerWifeBloodStains;
    public SkinnedMeshRenderer copShotHead;
    public SkinnedMeshRenderer copShotLeg_Left;
    public SkinnedMeshRenderer copShotLeg_Right;
    public SkinnedMeshRenderer copShotArm_Left;
    public SkinnedMeshRenderer copShotArm_Right;
    public SkinnedMeshRenderer copShotTorso;
    public SkinnedMeshRenderer fatherShotTorso;
    /// <summary>
    /// Cleared by ResetGlobalProperties. While it is true, Update keeps recomputing the hotspot and
    /// DefinePlayerCurrentMode reports OnTheFloor.
    /// </summary>
    public bool isRagdoll;
    public Ragdoll ragdoll;
    public Rigidbody actorRigidBody;
    public PhysicMaterial actorPhysicMaterial;
    /// <summary>
    /// Fetched with GetComponent in InitializeAgentProperties, which replaces any Inspector value
    /// before the agent is configured.
    /// </summary>
    public NavMeshAgent actorAgent;
    public AgentState currentAgentState;
    public AgentCarveObstacle actorAgentObstacle;
    public Transform actorFloorWaypoint;
    /// <summary>
    /// Set to null on GameInitialize. When it and its refPelvis are both non-null,
    /// DefinePlayerCurrentMode treats the actor as on the floor.
    /// </summary>
    public Floor_Reference activeActorFloorRef;
    [Header("Blend shapes")]
    public PlayerExpression selectedPlayerExpression;
    /// <summary>
    /// Last expression written to the head mesh. PlayerExpressionManager compares it with
    /// selectedPlayerExpression so blend shapes are rewritten only when the selection changes.
    /// </summary>
    private PlayerExpression currentPlayerExpression;
    private SkinnedMeshRenderer headSkinnedMeshRenderer;
    [Header("Triggers")]
    public Transform actorNavMeshPivotPosRef;
    public Transform triggerStanding;
    public Transform triggerRagdoll;
    public Transform finalIKLeftFootIdleRef;
    public Transform finalIKRightFootIdleRef;
    public Transform debugActorRadiusGuide;
    /// <summary>
    /// First locked door recorded by HitLockedDoor. Later hits are ignored while this is non-null.
    /// </summary>
    public Obj_Properties_Class hitLockedDoor;
    [Header("Inventory Slots")]
    public Transform playerInventoryParent;
    /// <summary>
    /// Filled on GameInitialize with every direct child of playerInventoryParent, in hierarchy
    /// order. The list is appended to and never cleared first.
    /// </summary>
    public List<Transform> totalPlayerUI_Slots;
    public AudioObject currentRoomTone;
    [Header("Audio Properties")]
    public AudioObject instancePlayerFootsteps = new AudioObject();
    public Vector3 boneHeadEyeOffset = new Vector3(-0.05f, 0.05f, 0f);
    [Header("Bones")]
    public Transform boneHead;
    public Transform boneNeck;
    public Transform boneSpine;
    public Transform bonePelvis;
    public Transform boneRightIndexProximal;
    public Transform boneRightHand;
    public Transform boneLeftHand;
    public Transform boneRightArm;
    public Transform boneLeftArm;
    public Transform boneRightUpperArm;
    public Transform boneLeftShoulder;
    public Transform boneLeftFoot;
    public Transform boneRightFoot;
    public Transform boneGunHolster;
    public Transform boneIKTargetRightHandLocked;
    public Transform boneIKTargetLeftHandLocked;
    public Transform boneIKTargetRightHandForcedBackOnFloor;
    public Transform boneIKTargetTopLeftShoulder_TalkGrab;
    public Transform bloodTarget_Torso;
    public Transform bloodTarget_Back;
    public Transform bloodTarget_Head;
    public Transform bloodTarget_Neck;
    public Transform bloodTarget_Arm;
    public Transform bloodTarget_Leg;
    /// <summary>
    /// Every model transform that carries a CapsuleCollider, collected by SetupAvatarBones.
    /// </summary>
    public List<Transform> actorBonesList = new List<Transform>();
    [Header("Line of Sight")]
    public List<Transform> raycastBoneList;
    /// <summary>
    /// Built once on GameInitialize with one entry per other scene actor. ActorsInSight tests each
    /// entry every frame.
    /// </summary>
    public List<ActorInSight> allOtherActors = new List<ActorInSight>();
    /// <summary>
    /// Cleared and rebuilt by ActorsInSight every frame, so it only reflects the latest check.
    /// </summary>
    public List<Transform> actorsInSight = new List<Transform>();
    public Transform closestActorInSight;
    public Transform actorBlockingPath;
    public Vector3 actorBlockingPathPosition;
    [Header("Actor details")]
    public string actorName;
    public Hotspot currentHotspot;
    public Transform handRightSnappedObject;
    public Transform handLeftSnappedObject;
    public Hotspot transformHotspot;
    public PlayerStates currentPlayerState;
    public PlayerStateDetails currentPlayerStateDetail;
    public bool isOverlapping;
    [Header("GLOBAL PROPERTIES")]
    public List<ActorProperty> globalProperties;
    public List<ActorProperty> customProperties;
    public ActorProperty isElectrocuted;
    public ActorProperty isDruggedOut;
    public ActorProperty isUnconscious;
    public ActorProperty isStunned;
    public ActorProperty isShot;
    public ActorProperty isShotArm;
    public ActorProperty isShotLeg;
    public ActorProperty isStabbed;
    public ActorProperty isDead;
    public ActorProperty isHandcuffed;
    public ActorProperty isHandcuffedStanding;
    public Transform currentHandcuffs;
    public ActorProperty isGettingDrugged;
    public ActorProperty isBusy;
    public ActorProperty isInsideApartment;
    public ActorProperty isStressed;
    public ActorProperty cantInterruptAction;
    public ActorProperty isInvisible;
    public TalkState forcedDebugTalkState;
    public int forceDebugTalkAnimation;
    [Header("Damage")]
    public Bone_Properties.BoneObject hitBone;
    /// <summary>
    /// Accumulated hit damage. Once it reaches maxDamage, Update marks the actor dead.
    /// IsAttackedUpdate also treats 3 or more as heavy damage. ResetGlobalProperties sets it back
    /// to 0.
    /// </summary>
    public float damage;
    public float maxDamage = 3;
    [Header("Navmesh")]
    public float currentAgentRadius;
    public float defaultAgentRadius;
    public float stationaryAgentRadius;
    public float animAgentRadius;
    [Header("AUDIO Emotions")]
    public ActorEmotionalState activeActorEmotionalState;
    public DisplayDialogLine activeActorEmotionLine;
    public ActorContent currentActorContent;
    public bool skipClearActionQueue;
    /// <summary>
    /// Pending attack outcome. Any value other than None makes Update call IsAttackedUpdate, which
    /// consumes the value and resets it to None.
    /// </summary>
    public DamageType currentAttackedResult;
    /// <summary>
    /// Character collider currently overlapping this actor's trigger, tracked by OnTriggerEnter and
    /// OnTriggerExit. Only one is held at a time.
    /// </summary>
    public Transform currentHitActor;
    /// <summary>
    /// Passed each active frame to the task manager's ManageExpireActorPropertyList. Cleared on
    /// every initialization.
    /// </summary>
    public List<ActorProperty> expiredActorPropertyList = new List<ActorProperty>();
    /// <summary>
    /// Radii used by SetNavMeshAgentState. The tiny minimum is applied first on every call; the 0.2
    /// maximum is used only for the Obstacle and Moving states.
    /// </summary>
    public float agentMinRadiusSize = 0.0001f;
    public float agentMaxRadiusSize = 0.2f;
    /// <summary>
    /// Objects registered for removal. DeleteInstantiatedObjects destroys them on a scene reset.
    /// </summary>
    public List<GameObject> instantiatedObjectsList = new List<GameObject>();

    /// <summary>
    /// Picks the localized name line for the actor. Cop and Wife each have two names and switch to
    /// the _02 line once the player's story holds the matching knowledge flag, so calling this
    /// again after that flag flips refreshes actorName. An actor outside the four cases passes
    /// TextLineID.None to the lookup.
    /// </summary>
    public void UpdateActorNameString()
    {
        TextLineID textLineID = TextLineID.None;

        switch (actor)
        {
            case Manager.Actors.Cop:
                if (manager.storyPlayer.knowsAboutCop.state == true)
                {
                    textLineID = TextLineID.NameCop_02;
                }
                else
                {
                    textLineID = TextLineID.NameCop_01;
                }
                break;
            case Manager.Actors.Wife:
                if (manager.storyPlayer.knowsAaronIsKiller.state == true)
                {
                    textLineID = TextLineID.NameWife_02;
                }
                else
                {
                    textLineID = TextLineID.NameWife_01;
                }
                break;
            case Manager.Actors.Player:
                textLineID = TextLineID.NamePlayer;
                break;
            case Manager.Actors.Father:
                textLineID = TextLineID.NameFather;
                break;
        }

        actorName = ToolsDialog.GetTextLineFromID(textLineID, true).GetActiveLanguageLineFromGamePrefs();
    }

    /// <summary>
    /// Setup entry point, called with the scene load type. The GameInitialize branch does the
    /// one-time work that Update relies on: manager, playerInteractions, the model, bones and
    /// ragdoll. Any other load type skips straight to the shared reset tail, which uses the objects
    /// created in that first pass.
    /// </summary>
    public void InitializePlayerProperties(SceneLoadType sceneLoadType)
    {
        if (sceneLoadType == SceneLoadType.GameInitialize)
        {
            manager = GameObject.FindWithTag("PlayerInputReader").GetComponent<Manager>();
            playerInteractions = GetComponent<Player_Interactions>();
            // Runs before the rest of the setup so actorAgent is fetched and configured before
            // stoppingDistance is written to it below.
            InitializeAgentProperties();
            selectedPlayerExpression = PlayerExpression.None;
            currentPlayerExpression = PlayerExpression.None;
            handRightSnappedObject = null;
            handLeftSnappedObject = null;
            currentHitActor = null;
            // The actor role and its inventory UI root come from the GameObject's exact name. A
            // name that matches none of the four keeps whatever actor and playerInventoryParent
            // were set in the Inspector.
            if (transform.name == "ACTOR_PLAYER")
            {
                actor = Manager.Actors.Player;
                playerInventoryParent = GameObject.Find("Player_UI").transform;
            }
            else if (transform.name == "ACTOR_WIFE")
            {
                actor = Manager.Actors.Wife;
                playerInventoryParent = GameObject.Find("Wife_UI").transform;
            }
            else if (transform.name == "ACTOR_COP")
            {
                actor = Manager.Actors.Cop;
                playerInventoryParent = GameObject.Find("Cop_UI").transform;
            }
            else if (transform.name == "ACTOR_FATHER")
            {
                actor = Manager.Actors.Father;
                playerInventoryParent = GameObject.Find("Father_UI").transform;
            }
            // Needs actor to be set by the name checks above, as does the ActorEmotionalState
            // created next.
            UpdateActorNameString();

            activeActorEmotionalState = new ActorEmotionalState(actor);

            // Presets read by SetAgentRadius: 0.24 for default movement, 0.1 when standing still
            // and 0.01 while an animation or a lock needs actors close together.
            actorAgent.stoppingDistance = 0.001f;
            defaultAgentRadius = 0.24f;
            animAgentRadius = 0.01f;
            stationaryAgentRadius = 0.1f;

            // The trigger prefab is parented to the actor so that the name search below can find
            // Trigger_Standing, Trigger_Ragdoll and the two idle-foot IK references among the
            // actor's descendants. When several children share a name, the last one visited wins.
            GameObject actorTriggers = Instantiate(manager.actorTriggerPrefab, transform.position, transform.rotation);
            actorTriggers.transform.parent = transform;
            actorTriggers.name = "TRIGGERS";

            foreach (Transform child in GetComponentsInChildren<Transform>())
            {
                if (child.name == "Trigger_Standing")
                {
                    triggerStanding = child;
                }
                if (child.name == "Trigger_Ragdoll")
                {
                    triggerRagdoll = child;
                }
                if (child.name == "Ref_IK_Idle_RightFoot")
                {
                    finalIKRightFootIdleRef = child;
                }
                if (child.name == "Ref_IK_Idle_LeftFoot")
                {
                    finalIKLeftFootIdleRef = child;
                }
            }
            activeActorFloorRef = null;

            if (actorPhysicMaterial == null)
            {
                Utilities.LogError(transform.name + " is missing actorPhysicMaterial!");
            }

            
            // The go-to marker is created at the actor's pose but is not parented to it, so it
            // stays in place while the actor walks toward it. Its idle-foot references are taken
            // from its direct children only.
            GameObject actorGoToWaypoint = Instantiate(manager.actorGoToMarkerPrefab, transform.position, transform.rotation);
            actorGoToWaypoint.name = "GoToMarker_" + transform.name;
            playerInteractions.goToMarker = new GoToProperties();
            playerInteractions.goToMarker.goToTransform = actorGoToWaypoint.transform;
            playerInteractions.goToMarker.goToTransform.position = transform.position;
            playerInteractions.goToMarker.goToTransform.rotation = transform.rotation;
            
            foreach (Transform child in playerInteractions.goToMarker.goToTransform)
            {                
                if (child.name == "Ref_IK_Idle_RightFoot")
                {
                    playerInteractions.goToMarker.rightFootIdleRef = child;
                }
                else if (child.name == "Ref_IK_Idle_LeftFoot")
                {
                    playerInteractions.goToMarker.leftFootIdleRef = child;
                }
            }
            // The floor waypoint is also left unparented. The radius guide below is parented to
            // the actor and moves with it.
            GameObject actorFloorWaypointObj = Instantiate(manager.actorWaypointFloorPrefab, transform.position, transform.rotation);
            actorFloorWaypointObj.name = "WaypointFloor_" + transform.name;
            actorFloorWaypoint = actorFloorWaypointObj.transform;            

            GameObject actorRadiusGuide = Instantiate(manager.actorRadiusGuidePrefab, transform.position, transform.rotation);
            actorRadiusGuide.name = "Radius_Guide";
            debugActorRadiusGuide = actorRadiusGuide.transform;
            debugActorRadiusGuide.parent = transform;

            // Audio            
            instancePlayerFootsteps = ToolsAudio.CreateAudioEventInstance(ToolsAudio.eventFootsteps, manager.worldAudioEventInstances, AudioObjecType.Footsteps);

            // Model setup only happens when a prefab is assigned. Without one, the decal meshes,
            // bones, IK targets and ragdoll are not assigned here and keep their Inspector values.
            if (actorModelPrefab != null)
            {
                GameObject actorObj = Instantiate(actorModelPrefab, transform, false);
                actorModel = actorObj.transform;

                // Every actor model is driven by the single animator controller held by the
                // Manager.
                actorModel.GetComponent<Animator>().runtimeAnimatorController = manager.playerAnimatorController;

                // Decal meshes are looked up by exact child names for each role. Transform.Find
                // returns null for a missing name, and the GetComponent call on that null throws,
                // which stops the initialization. The Player's meshes are skipped in the Office
                // scene, and SetActorTexture only touches them in the Apartment scene.
                if (actor == Manager.Actors.Wife)
                {
                    wifeShotInHead = actorModel.Find("SkinnedDecalMesh_Suicide").GetComponent<SkinnedMeshRenderer>();
                    wifeStabbedChest = actorModel.Find("SkinnedDecalMesh_Stabbed").GetComponent<SkinnedMeshRenderer>();
                    wifeSlicedNeck = actorModel.Find("SkinnedDecalMesh_ThroathCut").GetComponent<SkinnedMeshRenderer>();
                }
                else if (actor == Manager.Actors.Cop)
                {
                    copShotHead = actorModel.Find("SkinnedDecalMesh_Shot_Head").GetComponent<SkinnedMeshRenderer>();
                    copShotLeg_Left = actorModel.Find("SkinnedDecalMesh_Shot_Leg_Left").GetComponent<SkinnedMeshRenderer>();
                    copShotLeg_Right = actorModel.Find("SkinnedDecalMesh_Shot_Leg_Right").GetComponent<SkinnedMeshRenderer>();
                    copShotArm_Left = actorModel.Find("SkinnedDecalMesh_Shot_Arm_Left").GetComponent<SkinnedMeshRenderer>();
                    copShotArm_Right = actorModel.Find("SkinnedDecalMesh_Shot_Arm_Right").GetComponent<SkinnedMeshRenderer>();
                    copShotTorso = actorModel.Find("SkinnedDecalMesh_Shot_Torso").GetComponent<SkinnedMeshRenderer>();
                }
                else if (actor == Manager.Actors.Father)
                {
                    fatherShotTorso = actorModel.Find("SkinnedDecalMesh_Shot").GetComponent<SkinnedMeshRenderer>();
                }
                else if (actor == Manager.Actors.Player && ToolsScenes.activeSceneType != SceneType.Office)
                {
                    // updateWhenOffscreen keeps the arms mesh skinning and its bounds updated even
                    // when Unity judges the mesh to be outside the camera view.
                    actorModel.Find("Arms").GetComponent<SkinnedMeshRenderer>().updateWhenOffscreen = true;
                    playerSuicideFail = actorModel.Find("SkinnedDecalMesh_Suicide_Fail").GetComponent<SkinnedMeshRenderer>();
                    playerSuicideHead = actorModel.Find("SkinnedDecalMesh_Suicide_01").GetComponent<SkinnedMeshRenderer>();
                    playerStabTorso = actorModel.Find("SkinnedDecalMesh_StabSelf").GetComponent<SkinnedMeshRenderer>();
                    playerSliceNeck = actorModel.Find("SkinnedDecalMesh_SlitThroat").GetComponent<SkinnedMeshRenderer>();
                    playerWifeBloodStains = actorModel.Find("SkinnedDecalMesh_Splatter").GetComponent<SkinnedMeshRenderer>();
                }

                // A single pass over the model finds three things: the head mesh used for
                // expressions, the cloth component (whichever of the three cloth names is visited
                // last) and the gun holster bone.
                foreach (Transform child in actorModel.GetComponentsInChildren<Transform>())
                {
                    if (child.name == "Head")
                    {
                        headSkinnedMeshRenderer = child.GetComponent<SkinnedMeshRenderer>();
                    }
                    if (child.name == "Tie_Cloth" || child.name == "Cop_Final_Cloth" || child.name == "Wife_Hair_Cloth_Bottom")
                    {
                        actorClothComponent = child.GetComponent<Cloth>();
                    }
                    if (child.name == "GunBone")
                    {
                        boneGunHolster = child;
                    }
                }

                // usesCloth is derived from whether a cloth was found. It gates both cloth
                // methods, so actors without one skip them.
                if (actorClothComponent != null)
                {
                    usesCloth = true;
                    actorClothInitialDamping = actorClothComponent.damping;
                }
                // Must run after the model is instantiated and before the shared tail below, which
                // calls into the Ragdoll component this method adds.
                SetupAvatarBones();
            }
            else
            {
                // This issue will only happen at start.
                Utilities.LogError(transform.name + " is missing actorModel!");
            }
            // Set up inventory slots
            foreach (Transform slot in playerInventoryParent)
            {
                totalPlayerUI_Slots.Add(slot);
            }
            
            // Initialize actors other than self
            foreach (Transform searchActor in manager.allActiveSceneActors)
            {
                // Each other scene actor becomes an ActorInSight built from its
                // currentActorContent, so those components must already hold their content when
                // this actor initializes. The actor itself is excluded.
                if (searchActor != transform)
                {
                    ActorInSight actor = new ActorInSight(searchActor.GetComponent<Player_Properties>().currentActorContent);
                    allOtherActors.Add(actor);
                }
            }           
        }
        // Shared tail, run for every load type. It clears path blocking, sight and expiry lists,
        // then resets the properties, interactions, textures, ragdoll, emotion line, attack
        // result, agent state and hotspot.
        actorBlockingPath = null;
        actorBlockingPathPosition = Vector3.zero;
        // The NavMesh pivot defaults to the actor root. DefineActorHotspot and the debug ray in
        // Update both read its position.
        actorNavMeshPivotPosRef = transform;
        // Runs before SetActorTexture, which reads isHandcuffed, so the new flag objects must
        // exist first.
        ResetGlobalProperties();
        actorsInSight.Clear();
        expiredActorPropertyList.Clear();
        playerInteractions.InitializePlayerInteractions(sceneLoadType);
        // Default hides every decal mesh of this actor in the Apartment and Office scenes.
        SetActorTexture(TextureState.Default);
        // Only a scene reset destroys leftover spawned objects and cancels any running ragdoll
        // action. This happens before the ragdoll variables are reset.
        if (sceneLoadType == SceneLoadType.SceneReset)
        {
            DeleteInstantiatedObjects();
            ragdoll.CancelRagdollAction();
        }
        ragdoll.ResetRagdollVariables();
        StopActorEmotionLine();
        currentAttackedResult = DamageType.None;
        SetNavMeshAgentState(AgentState.Obstacle);
        // A fresh Hotspot gives DefineActorHotspot a new value to compare the actor's current
        // position against.
        currentHotspot = new Hotspot();
        DefineActorHotspot();
    }

    /// <summary>
    /// Chooses which torso and hair variant of the Father model is visible. All three parts are
    /// hidden first. If the office flashback has been lived, the real torso shows, and the hair
    /// shows only when restartBeAlone.total is 0. Otherwise the dream torso and the hair show. If
    /// any of the three children is missing, the method logs and returns, leaving visibility as it
    /// was.
    /// </summary>
    public void SetFatherInitialModelState()
    {
        Transform torso_D = actorModel.Find("Torso_Dream");
        Transform torso_R = actorModel.Find("Torso_Real");
        Transform hair = actorModel.Find("Player/Player Pelvis/Player Spine/Player Spine1/Player Neck/Player Head/Father_Hair");

        if (torso_D == null || torso_R == null || hair == null)
        {
            Debug.LogError("SetFatherInitialModelState() Torso could not be found!");
            return;
        }

        torso_D.gameObject.SetActive(false);
        torso_R.gameObject.SetActive(false);
        hair.gameObject.SetActive(false);

        if (manager.storyPlayer.livedOfficeFlashback.state == true)
        {
            torso_R.gameObject.SetActive(true);
            if (manager.storyPlayer.restartBeAlone.total == 0)
            {
                hair.gameObject.SetActive(true);
            }
        }
        else
        {
            torso_D.gameObject.SetActive(true);
            hair.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Replaces every flag with a new ActorProperty and passes globalProperties to each
    /// constructor; electrocution gets 40 and drugging 60 as an extra argument. Because the fields
    /// receive new objects, any reference kept to an old ActorProperty no longer follows this
    /// actor's state. damage returns to 0 and isRagdoll to false. Clearing playedEmotionLines lets
    /// the one-shot arm and leg reactions play again.
    /// </summary>
    private void ResetGlobalProperties()
    {
        isElectrocuted = new ActorProperty("isElectrocuted", 40, globalProperties);
        isDruggedOut = new ActorProperty("isDruggedOut", globalProperties);
        isUnconscious = new ActorProperty("isUnconscious", globalProperties);
        isDead = new ActorProperty("isDead", globalProperties);
        isHandcuffed = new ActorProperty("isHandcuffed", globalProperties);
        isHandcuffedStanding = new ActorProperty("isHandcuffedStanding", globalProperties);
        isGettingDrugged = new ActorProperty("isGettingDrugged", 60, globalProperties);
        isBusy = new ActorProperty("isBusy", globalProperties);
        isInsideApartment = new ActorProperty("isInsideApartment", globalProperties);
        isStressed = new ActorProperty("isStressed", globalProperties);
        isStunned = new ActorProperty("isStunned", globalProperties);
        isShot = new ActorProperty("isShot", globalProperties);
        isShotArm = new ActorProperty("isShotArm", globalProperties);
        isShotLeg = new ActorProperty("isShotLeg", globalProperties);
        isStabbed = new ActorProperty("isStabbed", globalProperties);
        cantInterruptAction = new ActorProperty("cantInterruptAction", globalProperties);
        isInvisible = new ActorProperty("isInvisible", globalProperties);
        damage = 0;
        playedEmotionLines.Clear();
        isRagdoll = false;
    }

    /// <summary>
    /// Passing true sets isInvisible and disables every SkinnedMeshRenderer on active objects under
    /// the model; false re-enables them. ActorsInSight skips other actors whose isInvisible is
    /// true, so this also hides the actor from sight checks.
    /// </summary>
    public void SetActorIsInvisible(bool isVisible)
    {
        isInvisible.state = isVisible;
        foreach (SkinnedMeshRenderer skin in actorModel.GetComponentsInChildren(typeof(SkinnedMeshRenderer)))
        {
            skin.enabled = !isVisible;
        }
    }

    /// <summary>
    /// Pausing sets damping to 1 and turns off gravity and tethers, so the cloth stops reacting.
    /// Resuming restores the damping captured at initialization and turns both back on. Actors
    /// without cloth are unaffected.
    /// </summary>
    public void SetActorClothPausedState(bool isPaused)
    {
        if (usesCloth == true)
        {
            if (isPaused == true)
            {
                actorClothComponent.damping = 1;
                actorClothComponent.useGravity = false;
                actorClothComponent.useTethers = false;
            }
            else
            {
                actorClothComponent.damping = actorClothInitialDamping;
                actorClothComponent.useGravity = true;
                actorClothComponent.useTethers = true;
            }
        }
    }

    /// <summary>
    /// Also reachable from the component's context menu in the editor. ClearTransformMotion stops
    /// pending transform changes from feeding into the cloth simulation, so a sudden move of the
    /// actor does not drag the cloth.
    /// </summary>
    [ContextMenu("ResetActorCloth")]
    public void ResetActorCloth()
    {
        if (usesCloth == true)
        {
            actorClothComponent.ClearTransformMotion();
        }
    }

    /// <summary>
    /// Prepares the model's skeleton for raycasts, physics and IK. Every transform under the model,
    /// including inactive ones, gets the Bone tag and the actor's layer, and those with a
    /// CapsuleCollider go into actorBonesList. Named bone fields come from the Animator's humanoid
    /// mapping, which yields null for bones the avatar lacks. The method then adds joints, the
    /// IKController, Anim_Interactions and Ragdoll components, and creates the IK and blood target
    /// transforms.
    /// </summary>
    private void SetupAvatarBones()
    {
        // Heres where were need to get all the bones from a character avatar in order to do raycast, getting head position, etc
        Component[] bones = actorModel.gameObject.GetComponentsInChildren<Transform>(true);

        actorModel.tag = "Bone";
        actorModel.gameObject.layer = gameObject.layer;
        foreach (Transform bone in bones)
        {
            bone.tag = "Bone";
            bone.gameObject.layer = gameObject.layer;
            if (bone.GetComponent<CapsuleCollider>())
            {
                actorBonesList.Add(bone);
            }
        }

        boneHead = actorModel.GetComponent<Animator>().GetBoneTransform(HumanBodyBones.Head);
        boneNeck = actorModel.GetComponent<Animator>().GetBoneTransform(HumanBodyBones.Neck);
        boneSpine = actorModel.GetComponent<Animator>().GetBoneTransform(HumanBodyBones.Spine);
        bonePelvis = actorModel.GetComponent<Animator>().GetBoneTransform(HumanBodyBones.Hips);

        boneRightUpperArm = actorModel.GetComponent<Animator>().GetBoneTransform(HumanBodyBones.RightUpperArm);
        boneRightHand = actorModel.GetComponent<Animator>().GetBoneTransform(HumanBodyBones.RightHand);
        boneRightArm = actorModel.GetComponent<Animator>().GetBoneTransform(HumanBodyBones.RightLowerArm);
        boneRightIndexProximal = actorModel.GetComponent<Animator>().GetBoneTransform(HumanBodyBones.RightIndexProximal);

        boneLeftHand = actorModel.GetComponent<Animator>().GetBoneTransform(HumanBodyBones.LeftHand);
        boneLeftArm = actorModel.GetComponent<Animator>().GetBoneTransform(HumanBodyBones.LeftLowerArm);
        boneLeftShoulder = actorModel.GetComponent<Animator>().GetBoneTransform(HumanBodyBones.LeftUpperArm);

        boneLeftFoot = actorModel.GetComponent<Animator>().GetBoneTransform(HumanBodyBones.LeftFoot);
        boneRightFoot = actorModel.GetComponent<Animator>().GetBoneTransform(HumanBodyBones.RightFoot);

        //Add bones to the list so we can use it later to do raycast to the player

        raycastBoneList.Add(boneHead);
        // Raycast targets are appended rather than replaced, so this list grows by six entries
        // each time the method runs. Null bones are then logged.
        raycastBoneList.Add(bonePelvis);
        raycastBoneList.Add(boneRightHand);
        raycastBoneList.Add(boneLeftHand);
        raycastBoneList.Add(actorModel.GetComponent<Animator>().GetBoneTransform(HumanBodyBones.RightFoot));
        raycastBoneList.Add(actorModel.GetComponent<Animator>().GetBoneTransform(HumanBodyBones.LeftFoot));

        foreach (Transform bone in raycastBoneList)
        {
            if (bone == null)
            {
                Utilities.LogError(transform.name + " has missing bones!");
            }
        }

        // Each hand gets a FixedJoint connected to its lower-arm rigidbody, with preprocessing
        // off, and the hand's rigidbody mass is set to 2.
        FixedJoint RightHand = boneRightHand.gameObject.AddComponent<FixedJoint>();
        RightHand.connectedBody = actorModel.GetComponent<Animator>().GetBoneTransform(HumanBodyBones.RightLowerArm).GetComponent<Rigidbody>();
        RightHand.enablePreprocessing = false;
        RightHand.GetComponent<Rigidbody>().mass = 2;
        
        FixedJoint LeftHand = boneLeftHand.gameObject.AddComponent<FixedJoint>();
        LeftHand.connectedBody = actorModel.GetComponent<Animator>().GetBoneTransform(HumanBodyBones.LeftLowerArm).GetComponent<Rigidbody>();
        LeftHand.enablePreprocessing = false;
        LeftHand.GetComponent<Rigidbody>().mass = 2;

        // InitializeIKController is called directly after AddComponent, so the controller is ready
        // within this same call.
        IKController = actorModel.gameObject.AddComponent<IKController>();
        IKController.InitializeIKController();

        Anim_Interactions actorAnimInteractions = actorModel.gameObject.AddComponent<Anim_Interactions>();

        // The Ragdoll component is created here. InitializePlayerProperties' shared tail calls
        // ResetRagdollVariables on it right after.
        ragdoll = actorModel.gameObject.AddComponent<Ragdoll>();

        // IK and blood targets are fixed offsets from humanoid bones, created by
        // CreateBodyTransformTarget. The numbers are local position in units and local Euler
        // rotation in degrees relative to the parent bone.
        boneIKTargetRightHandLocked = CreateBodyTransformTarget("IKTarget_Locked_RightHand", HumanBodyBones.RightShoulder, new Vector3(-0.0773f, 0.0903f, -0.0371f), new Vector3(7.234f, 115.307f, 112.922f));
        boneIKTargetLeftHandLocked = CreateBodyTransformTarget("IKTarget_Locked_LeftHand", HumanBodyBones.RightLowerArm, new Vector3(-0.2206804f, 0.06300056f, 0.00109756f), new Vector3(2.68f, -76.665f, 107.814f));

        boneIKTargetRightHandForcedBackOnFloor = CreateBodyTransformTarget("IKTarget_BackOnFloor_RightHand", HumanBodyBones.Spine, new Vector3(-0.508f, -0.057f, -0.018f), new Vector3(-42.866f, -76.018010f, 90.340f));

        Vector3 tempTopLeftPos = new Vector3(-0.4097f, 0.0805f, 0.1914f);
        Vector3 tempTopLeftRot = new Vector3(-153.160f, 48.536990f, -74.052980f);
    

        // The Player's model gets its own offset for the talk/grab target. Other actors use the
        // defaults set just above.
        if (transform == manager.actorPlayer)
        {
            tempTopLeftPos = new Vector3(-0.4326f, 0.0928f, 0.2045f);
            tempTopLeftRot = new Vector3(-26.84f, -131.463f, 105.947f);
        }

        // This one is mainly used for talk to (both to grab) and the grab handcuffs.
        boneIKTargetTopLeftShoulder_TalkGrab = CreateBodyTransformTarget("IKTarget_TopLeftShoulder_TalkGrab", HumanBodyBones.Spine, tempTopLeftPos, tempTopLeftRot);

        // Blood target
        bloodTarget_Torso = CreateBodyTransformTarget("BloodTarget_Torso", HumanBodyBones.Spine, new Vector3(-0.184f, 0.087f, 0.012f), new Vector3(-132.739f, 212.732f, -121.453f));
        // This one is on the back 
        bloodTarget_Back = CreateBodyTransformTarget("BloodTarget_Back", HumanBodyBones.Spine, new Vector3(-0.374f, -0.055f, -0.004f), new Vector3(72.226010f, 256.265f, 342.099f));
        // This one is in the side of the face. 
        bloodTarget_Head = CreateBodyTransformTarget("BloodTarget_Head", HumanBodyBones.Head, new Vector3(-0.1354f, 0.0567f, 0f), new Vector3(-170.932f, 0.000f, -264.286f));

        bloodTarget_Neck = CreateBodyTransformTarget("BloodTarget_Neck", HumanBodyBones.Neck, new Vector3(-0.041f, 0.0000f, 0.0000f), new Vector3(-111.783f, 268.461f, -180.000f));
        bloodTarget_Arm = CreateBodyTransformTarget("BloodTarget_Arm", HumanBodyBones.RightUpperArm, new Vector3(-0.176f, 0.000f, 0f), new Vector3(-83.535f, 0f, -90.000f));
        bloodTarget_Leg = CreateBodyTransformTarget("BloodTarget_Leg", HumanBodyBones.RightUpperLeg, new Vector3(-0.130f, 0f, 0f), new Vector3(-90.000f, 0.000f, -90.000f));
    }

    /// <summary>
    /// Creates an empty GameObject under the given humanoid bone, then writes its local position
    /// and Euler angles. The result therefore depends only on the parent bone's pose, whatever
    /// SetParent did to its world placement. If the avatar lacks that bone, the parent is null, the
    /// object stays at the scene root, and the values act as world coordinates.
    /// </summary>
    private Transform CreateBodyTransformTarget(string name, HumanBodyBones parentBone, Vector3 targetLocalPos, Vector3 targetLocalRotation)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(actorModel.GetComponent<Animator>().GetBoneTransform(parentBone));
        go.transform.localPosition = targetLocalPos;
        go.transform.localEulerAngles = targetLocalRotation;
        return go.transform;
    }

    /// <summary>
    /// Maps a gunshot to a decal state. The Player and Father each have one shot decal. The Cop's
    /// decal follows hitBone.boneType: Head, Torso, Arm or Leg. For the Wife, or for a Cop hit on
    /// another bone type, no texture changes.
    /// </summary>
    public void SetIsShotTexture()
    {
        if (actor == Manager.Actors.Player)
        {
            SetActorTexture(TextureState.Player_IsShot);
        }
        else if (actor == Manager.Actors.Cop)
        {
            if (hitBone.boneType == Bone_Properties.BoneType.Head)
            {
                SetActorTexture(TextureState.Cop_ShotHead);
            }
            else if (hitBone.boneType == Bone_Properties.BoneType.Torso)
            {
                SetActorTexture(TextureState.Cop_ShotTorso);
            }
            else if (hitBone.boneType == Bone_Properties.BoneType.Arm)
            {
                SetActorTexture(TextureState.Cop_ShotArm);
            }
            else if (hitBone.boneType == Bone_Properties.BoneType.Leg)
            {
                SetActorTexture(TextureState.Cop_ShotLeg);
            }
        }
        else if (actor == Manager.Actors.Father)
        {
            SetActorTexture(TextureState.Father_Shot);
        }
    }

    /// <summary>
    /// Shows at most one decal mesh for the actor. Each branch first hides all of that actor's
    /// decal meshes and then enables the one that matches selectedState, so Default, or a state
    /// that belongs to another actor, leaves every decal hidden. Only the Apartment scene drives
    /// Player, Wife and Cop decals, and only the Office scene drives the Father's. In any other
    /// scene the call does nothing.
    /// </summary>
    public void SetActorTexture(TextureState selectedState)
    {
        if (ToolsScenes.activeSceneType == SceneType.Apartment)
        {
            if (actor == Manager.Actors.Player)
            {
                playerSuicideFail.gameObject.SetActive(false);
                playerSuicideHead.gameObject.SetActive(false);
                playerStabTorso.gameObject.SetActive(false);
                playerSliceNeck.gameObject.SetActive(false);
                playerWifeBloodStains.gameObject.SetActive(false);

                if (selectedState == TextureState.Player_SuicideFail)
                {
                    playerSuicideFail.gameObject.SetActive(true);
                }
                else if (selectedState == TextureState.Player_SuicideSuccess)
                {
                    playerSuicideHead.gameObject.SetActive(true);
                }
                else if (selectedState == TextureState.Wife_Stabbed || selectedState == TextureState.Wife_ThroatSlit)
                {
                    // The Wife's stabbed and throat-slit states put the blood splatter decal on
                    // the Player model.
                    playerWifeBloodStains.gameObject.SetActive(true);
                }
                else if (selectedState == TextureState.Player_IsShot || selectedState == TextureState.Player_StabSelf)
                {
                    // Being shot and stabbing oneself share the same torso decal on the Player.
                    playerStabTorso.gameObject.SetActive(true);
                }
                else if (selectedState == TextureState.Player_ThroatSlit)
                {
                    playerSliceNeck.gameObject.SetActive(true);
                }
            }

            if (actor == Manager.Actors.Wife)
            {
                wifeShotInHead.gameObject.SetActive(false);
                wifeStabbedChest.gameObject.SetActive(false);
                wifeSlicedNeck.gameObject.SetActive(false);

                if (selectedState != TextureState.Default)
                {
                    if (selectedState == TextureState.Wife_Stabbed)
                    {
                        wifeStabbedChest.gameObject.SetActive(true);
                    }
                    else if (selectedState == TextureState.Wife_ThroatSlit)
                    {
                        wifeSlicedNeck.gameObject.SetActive(true);
                    }
                    else if (selectedState == TextureState.Wife_Shot)
                    {
                        wifeShotInHead.gameObject.SetActive(true);
                    }
                }
            }            

            if (actor == Manager.Actors.Cop)
            {
                copShotHead.gameObject.SetActive(false);
                copShotLeg_Left.gameObject.SetActive(false);
                copShotLeg_Right.gameObject.SetActive(false);
                copShotArm_Left.gameObject.SetActive(false);
                copShotArm_Right.gameObject.SetActive(false);
                copShotTorso.gameObject.SetActive(false);

                if (selectedState == TextureState.Cop_ShotTorso)
                {
                    copShotTorso.gameObject.SetActive(true);
                }
                else if (selectedState == TextureState.Cop_ShotHead)
                {
                    copShotHead.gameObject.SetActive(true);
                }
                else if (selectedState == TextureState.Cop_ShotLeg)
                {
                    // The Cop's shot leg and arm decals switch side with isHandcuffed: the right
                    // side when cuffed, the left side otherwise.
                    if (isHandcuffed.state == true)
                    {
                        copShotLeg_Right.gameObject.SetActive(true);
                    }
                    else
                    {
                        copShotLeg_Left.gameObject.SetActive(true);
                    }
                }
                else if (selectedState == TextureState.Cop_ShotArm)
                {
                    if (isHandcuffed.state == true)
                    {
                        copShotArm_Right.gameObject.SetActive(true);
                    }
                    else
                    {
                        copShotArm_Left.gameObject.SetActive(true);
                    }
                }
            }
        }

        else if (ToolsScenes.activeSceneType == SceneType.Office)
        {
            if (actor == Manager.Actors.Father)
            {
                fatherShotTorso.gameObject.SetActive(false);
                if (selectedState == TextureState.Father_Shot)
                {
                    fatherShotTorso.gameObject.SetActive(true);
                }
            }
        }
    }

    /// <summary>
    /// Checks whether an object recorded as snapped to a hand has been reparented away from that
    /// hand bone. If so, PlaceHandSnappedObjectsInInventoryImmediately is called. Empty hand slots
    /// are ignored, so this only fires on an actual mismatch.
    /// </summary>
    private void CheckIfHandSnappedObjectsIsInvalid()
    {
        if ((handRightSnappedObject != null && handRightSnappedObject.parent != boneRightHand) || (handLeftSnappedObject != null && handLeftSnappedObject.parent != boneLeftHand))
        {
            ToolsActors.PlaceHandSnappedObjectsInInventoryImmediately(transform);
        }
    }

    /// <summary>
    /// Recomputes isUnconscious from the four conditions on each call, so it cannot stay true once
    /// electrocution, drugging, death and stun are all false. While the Wife is unconscious, the
    /// Wife story's confession flag is cleared.
    /// </summary>
    public void SetUnconsciousState()
    {
        if (isElectrocuted.state == true || isDruggedOut.state == true || isDead.state == true || isStunned.state == true)
        {
            isUnconscious.state = true;

            if (actor == Manager.Actors.Wife)
            {
                if (manager.storyWife.aaronConfessedToWife.state == true)
                {
                    manager.storyWife.aaronConfessedToWife.state = false;
                }
            }
        }
        else
        {
            isUnconscious.state = false;
        }
    }

    /// <summary>
    /// Per-frame driver. Hand-snap validation and sight checks run for every actor; everything else
    /// runs only while currentActorContent is active. Order matters. The hotspot and unconscious
    /// state are refreshed before the death, drugging, electrocution and stun timers. The posture
    /// is derived after those timers, and pending attack results are handled last so they see this
    /// frame's state.
    /// </summary>
    void Update()
    {
        // DEBUGGER -- Debug -- Code block below is used to debug the actor NavMesh Agent - helps identify indirectly stuck situation
        if (manager != null && actorNavMeshPivotPosRef != null)
        {
            if (transform == manager.actorWife)
            {
                Debug.DrawRay(actorNavMeshPivotPosRef.position, actorNavMeshPivotPosRef.up, Color.cyan);
            }
        }
        // END OF - DEBUGGER

        CheckIfHandSnappedObjectsIsInvalid();
        ActorsInSight();

        if (currentActorContent.isActive == true)
        {
            if (manager == null)
            {
                Debug.LogError(currentActorContent.name + " has NULL Manager!");
            }
            else
            {
                // The Manager's task manager processes this actor's expired properties and
                // triggers. If manager is null this is logged and skipped, and the calls after it
                // still run.
                manager.taskManager.ManageExpireActorPropertyList(expiredActorPropertyList);
                manager.taskManager.ManageActorTriggerList(currentActorContent, manager);
            }
            
            UpdateCurrentEmotionalState();
            PlayerExpressionManager();
            SetPlayerCurrentRoomTone();

            // The hotspot is recomputed only while the actor can change position: walking, playing
            // a non-idle action animation, or ragdolled.
            if (currentPlayerState == PlayerStates.Moving || playerInteractions.activeActionInteraction.activeActionAnim != PlayerActionAnims.Idle || ragdoll.isActive == true || isRagdoll == true)
            {
                DefineActorHotspot();
            }

            SetUnconsciousState();

            // Death fires once. Damage at or above maxDamage (3 by default) on a living actor
            // stops the Breathing emotion, sets isDead and clears global actions, and the isDead
            // check keeps this from repeating. For example, damage rising from 2 to 3 kills on the
            // next active frame.
            if (damage >= maxDamage && isDead.state == false)
            {
                StopActorEmotionalState(EmotionalState.Breathing);
                isDead.state = true;
                playerInteractions.ClearGlobalActions();
            }

            // Drugging counts total down by the world delta time until the actor is drugged out;
            // for example, total 1.0 with a 0.02 step reaches 0 after 50 frames. At zero, total is
            // clamped. The story's playerIsDruggedOut is set only for the Player, and only when
            // the current action is none of the listed ones. Otherwise total dips below zero, is
            // clamped again, and the check repeats each frame until the action changes.
            if (isGettingDrugged.state == true && isDruggedOut.state == false)
            {
                isGettingDrugged.total = isGettingDrugged.total - World_Interactions.worldDeltaTime;
                if (isGettingDrugged.total <= 0)
                {
                    isGettingDrugged.total = 0;
                    if (transform == manager.actorPlayer && playerInteractions.activeActionInteraction.activePlayerAction != PlayerActions.StandingUp 
                        && playerInteractions.activeActionInteraction.activePlayerAction != PlayerActions.IsBeingBeatUp && playerInteractions.activeActionInteraction.activePlayerAction != PlayerActions.IsBeingElectrocuted 
                        && playerInteractions.activeActionInteraction.activePlayerAction != PlayerActions.KnifeAttack && playerInteractions.activeActionInteraction.activePlayerAction != PlayerActions.GettingShot 
                        && playerInteractions.activeActionInteraction.activePlayerAction != PlayerActions.Handcuffing && playerInteractions.activeActionInteraction.activePlayerAction != PlayerActions.IsBeingHandcuffed 
                        && playerInteractions.activeActionInteraction.activePlayerAction != PlayerActions.HandcuffReleasing && playerInteractions.activeActionInteraction.activePlayerAction != PlayerActions.IsBeingLocked 
                        && playerInteractions.activeActionInteraction.activePlayerAction != PlayerActions.StopSearchActor && playerInteractions.activeActionInteraction.activePlayerAction != PlayerActions.FireGun 
                        && playerInteractions.activeActionInteraction.activePlayerAction != PlayerActions.StopUseGun && playerInteractions.activeActionInteraction.activePlayerAction != PlayerActions.FireGunSelf
                        && playerInteractions.activeActionInteraction.activePlayerAction != PlayerActions.GettingOnKnees && playerInteractions.activeActionInteraction.activePlayerAction != PlayerActions.ForcingActorBackOnFloor 
                        && playerInteractions.activeActionInteraction.activePlayerAction != PlayerActions.IsForcedBackOnFloor)
                    {
                        manager.storyPlayer.playerIsDruggedOut.state = true;
                    }
                }
            }

            // Electrocution timing is skipped for the Wife. For other actors the timer counts down
            // only while total is non-zero. On reaching zero, the flag clears, Breathing stops,
            // and the unconscious state is recomputed straight away.
            if (transform != manager.actorWife)
            {
                // Deals with Electrocution while standing
                if (isElectrocuted.state == true)
                {
                    if (isElectrocuted.total != 0)
                    {
                        isElectrocuted.total -= World_Interactions.worldDeltaTime;
                        if (isElectrocuted.total <= 0)
                        {
                            isElectrocuted.total = 0;
                            isElectrocuted.state = false;
                            StopActorEmotionalState(EmotionalState.Breathing);
                            SetUnconsciousState();
                            Debug.Log("Done being electrocuted!");
                        }
                    }
                }
            }

            // A stun ends when its timer runs out or when the actor dies, whichever comes first.
            if (isStunned.state == true)
            {
                isStunned.total = isStunned.total - World_Interactions.worldDeltaTime;
                if (isStunned.total <= 0 || isDead.state == true)
                {
                    isStunned.state = false;
                    isStunned.total = 0;
                }
            }
            DefinePlayerCurrentMode();

            // While the actor is using a peephole, the action is cancelled as soon as the
            // peephole's parent door is no longer Closed.
            if (playerInteractions.currentPlayerIdle == PlayerActionIdles.UsingStaticObject)
            {
                Obj_Properties_Class selectedObj = playerInteractions.currentPlayerIdleObject.GetComponent<Obj_Properties_Class>();
                if (selectedObj.usableType == Obj_Properties_Class.usableTypeList.Peephole)
                {
                    if (selectedObj.peepHoleProperties.parentDoorObject.doorProperties.doorState != Obj_Properties_Class.DoorState.Closed)
                    {
                        playerInteractions.CancelActiveAction();
                    }
                }
            }

            // A pending attack is applied at once when the actor's own active action is one of the
            // four listed. Otherwise it waits until ToolsActors.CanActionBeInterrupted allows it.
            // An unapplied result stays set and is retried next frame, since only IsAttackedUpdate
            // resets it.
            if (currentAttackedResult != DamageType.None)
            {
                if (playerInteractions.activeAction.actionName == ActionID.ForceBackOnFloorAction || playerInteractions.activeAction.actionName == ActionID.BeatUpAction || playerInteractions.activeAction.actionName == ActionID.FireGunAction || playerInteractions.activeAction.actionName == ActionID.KnifeAttackAction)
                {
                    IsAttackedUpdate();
                }
                else
                {
                    if (ToolsActors.CanActionBeInterrupted(this, playerInteractions))
                    {
                        IsAttackedUpdate();
                    }
                }
            }
        }
    }

    /// <summary>
    /// For a handcuffed actor, sets the animator bool isHandcuffedStanding when a state is entered
    /// at an action's end, at forced idle, at idle, or with no action state during a GoTo. On the
    /// floor it is set only while the actor is standing up; off the floor it is set in all those
    /// cases. Actors that are not handcuffed are left alone.
    /// </summary>
    public void SetEnterAnimHandcuffedTorsoState(AnimatorStateInfo newAnimatorState, ActionAnimationState actionAnimState)
    {
        if (isHandcuffed.state == true)
        {
            manager.animationManager.GetAnimStateNameFromHash(newAnimatorState.fullPathHash);

            // List of Anim States that allow you to fix the animator state
            if (actionAnimState == ActionAnimationState.EndAction || actionAnimState == ActionAnimationState.ForcedToIdle || actionAnimState == ActionAnimationState.AtIdle
                || (actionAnimState == ActionAnimationState.None && (playerInteractions.activeAction.actionName == ActionID.GoToAction)))
            {
                if (currentPlayerState == PlayerStates.OnTheFloor && (playerInteractions.activeActionInteraction.activePlayerAction == PlayerActions.StandingUp))
                {
                    playerInteractions.animController.anim.SetBool("isHandcuffedStanding", true);
                }
                else if (currentPlayerState != PlayerStates.OnTheFloor)
                {
                    playerInteractions.animController.anim.SetBool("isHandcuffedStanding", true);
                }
            }
        }
    }

    /// <summary>
    /// For a handcuffed actor that has just reached an idle or wait animator state, clears
    /// isHandcuffedStanding if the active action is one of the listed ones. StandingUp clears it
    /// only when the animation is not GetUpOnKnees.
    /// </summary>
    public void SetExitAnimHandcuffedTorsoState(AnimatorStateInfo newAnimatorState)
    {
        if (isHandcuffed.state == true)
        {
            manager.animationManager.GetAnimStateNameFromHash(newAnimatorState.fullPathHash);
            if (manager.animationManager.allIdleStates.Contains(newAnimatorState.fullPathHash) || manager.animationManager.allWaitStates.Contains(newAnimatorState.fullPathHash))
            {
                PlayerActions endQueueAction = playerInteractions.activeActionInteraction.activePlayerAction;
                if (endQueueAction == PlayerActions.HandcuffReleasing || endQueueAction == PlayerActions.IsBeingHandcuffed || endQueueAction == PlayerActions.IsBeingHandcuffReleased || endQueueAction == PlayerActions.UsingDoor
                    || endQueueAction == PlayerActions.PickingObject || endQueueAction == PlayerActions.DroppingObject || endQueueAction == PlayerActions.BeatingUpActor || endQueueAction == PlayerActions.GettingShot 
                    || (endQueueAction == PlayerActions.StandingUp && playerInteractions.activeActionInteraction.activeActionAnim != PlayerActionAnims.GetUpOnKnees)
                    || endQueueAction == PlayerActions.KnifeAttack
                    )
                {
                    playerInteractions.animController.anim.SetBool("isHandcuffedStanding", false);
                }
            }
        }
    }

    /// <summary>
    /// Fetches the NavMeshAgent and sets acceleration to 100, auto-braking off and low-quality
    /// avoidance. It then puts the agent in the Obstacle state, which enables it at the maximum
    /// radius.
    /// </summary>
    private void InitializeAgentProperties()
    {
        actorAgent = GetComponent<NavMeshAgent>();
        actorAgent.acceleration = 100;
        actorAgent.autoBraking = false;
        actorAgent.obstacleAvoidanceType = ObstacleAvoidanceType.LowQualityObstacleAvoidance;
        SetNavMeshAgentState(AgentState.Obstacle);
    }

    /// <summary>
    /// Always shrinks the radius to agentMinRadiusSize first. For Obstacle or Moving it then
    /// enables the agent and widens it to agentMaxRadiusSize. Disabled and Floor keep the tiny
    /// radius and leave the enabled flag as it was. With the defaults, Floor gives 0.0001 and
    /// Moving gives 0.2.
    /// </summary>
    public void SetNavMeshAgentState(AgentState state)
    {
        actorAgent.radius = agentMinRadiusSize;
        if (state == AgentState.Obstacle || state == AgentState.Moving)
        {
            actorAgent.enabled = true;
            actorAgent.radius = agentMaxRadiusSize;
        }

        currentAgentState = state;
    }

    /// <summary>
    /// In Unity a lower avoidancePriority is more important. Actors involved in a block action (40)
    /// therefore take precedence over stressed actors (50), which take precedence over the rest
    /// (60).
    /// </summary>
    private void AgentPriorityManager()
    {
        if (playerInteractions.currentBlockActionsActor != null || playerInteractions.currentBlockActionsBlocker != null)
        {
            actorAgent.avoidancePriority = 40;
        }
        else if (isStressed.state == true)
        {
            actorAgent.avoidancePriority = 50;
        }
        else
        {
            actorAgent.avoidancePriority = 60;
        }
    }

    /// <summary>
    /// Returns one of the presets set during initialization, checked in this order. Standing still
    /// gives 0.1. In dialog it gives 0.01 while an animation plays and 0.24 at idle. Blocking,
    /// being locked or having a lock parent gives 0.01. Anything else gives 0.24.
    /// </summary>
    private float SetAgentRadius()
    {
        if (currentPlayerState == PlayerStates.Standing)
        {
            return stationaryAgentRadius;
        }
        if (playerInteractions.activeActionInteraction.activePlayerAction == PlayerActions.InDialog)
        {
            if (playerInteractions.activeActionInteraction.activeActionAnim != PlayerActionAnims.Idle)
            {
                return animAgentRadius;
            }
            else
            {
                return defaultAgentRadius;
            }
        }
        if (playerInteractions.currentBlockActionsBlocker != null || playerInteractions.currentLockedActor != null || playerInteractions.currentLockParent != null)
        {
            return animAgentRadius;
        }
        return defaultAgentRadius;
    }

    /// <summary>
    /// Records and logs only the first locked door hit. Repeated hits are ignored until
    /// hitLockedDoor is set back to null.
    /// </summary>
    public void HitLockedDoor(Obj_Properties_Class selectedDoor)
    {
        if (hitLockedDoor == null)
        {
            ToolsLogs.WriteActorLog(currentActorContent, "HitLockedDoor (" + ToolsObject.GetObjectName(selectedDoor.transform, ToolsObject.NameType.LogLine) + ")");
            hitLockedDoor = selectedDoor;
        }        
    }

    /// <summary>
    /// Looks up the hotspot at the pivot position. Only when the location changes does it replace
    /// currentHotspot and recompute isInsideApartment.
    /// </summary>
    public void DefineActorHotspot()
    {
        Hotspot selectedHotspot = ToolsObject.GetSelectedPosHotspot(actorNavMeshPivotPosRef.position);
        if (currentHotspot.location != selectedHotspot.location)
        {
            currentHotspot = selectedHotspot;
            isInsideApartment.state = ToolsActors.IsInsideApartment(currentHotspot.location);
        }
    }

    /// <summary>
    /// Derives the posture from the first branch that matches, in priority order: on the floor,
    /// then sitting or lying on a sit object, then on knees, then standing or moving. The floor
    /// branch covers a handcuffed get-up, a floor reference with a pelvis, any ragdoll, or a dead
    /// stabbed actor. It sets OnTheFloorDefault only when handcuffed or when no detail is set, so
    /// another existing floor detail is kept. The OnKnees branch leaves the detail untouched.
    /// </summary>
    public void DefinePlayerCurrentMode()
    {
        if ((playerInteractions.activeActionInteraction.activePlayerAction == PlayerActions.StandingUp &&
            (playerInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.GetUpHandcuffed
            || playerInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.GetUpHandcuffed_Slow))
            || (activeActorFloorRef != null && activeActorFloorRef.refPelvis != null)
            || ragdoll.isActive == true || isRagdoll == true || (isDead.state == true && isStabbed.state == true))
        {
            currentPlayerState = PlayerStates.OnTheFloor;
            if (isHandcuffed.state == true || currentPlayerStateDetail == PlayerStateDetails.None)
            {
                currentPlayerStateDetail = PlayerStateDetails.OnTheFloorDefault;
            }
        }
        else if (playerInteractions.currentSitObject != null)
        {
            // A bed means LayingDown. Other sit types mean SittingDown with one detail per type,
            // and an unlisted type keeps the previous detail.
            Obj_Properties_Class currentSittingObj = playerInteractions.currentSitObject.GetComponent<Obj_Properties_Class>();
            if (currentSittingObj.sitProperties.type == Obj_Properties_Class.SitType.Bed)
            {
                currentPlayerState = PlayerStates.LayingDown;
                // The make-love detail applies to the Wife when she is not being drugged or
                // drugged out. It applies to the Player when the Wife's detail already says so, so
                // the Player's result depends on whether the Wife updated earlier this frame.
                // Otherwise the side comes from whether the actor's bed pivot is named
                // TriggerRightSide.
                if ((transform == manager.actorWife && isGettingDrugged.state == false && isDruggedOut.state == false) || (transform == manager.actorPlayer && manager.actorWifeProperties.currentPlayerStateDetail == PlayerStateDetails.LayingDownMakeLove))
                {
                    currentPlayerStateDetail = PlayerStateDetails.LayingDownMakeLove;
                }
                else if (currentSittingObj.GetActorCurrentSitPivotProperties(transform).objPivot.name == "TriggerRightSide")
                {
                    currentPlayerStateDetail = PlayerStateDetails.LayingDownRight;
                }
                else
                {
                    currentPlayerStateDetail = PlayerStateDetails.LayingDownLeft;
                }
            }
            else
            {
                currentPlayerState = PlayerStates.SittingDown;
                if (currentSittingObj.sitProperties.type == Obj_Properties_Class.SitType.Table)
                {
                    currentPlayerStateDetail = PlayerStateDetails.SittingDownTable;
                }
                else if (currentSittingObj.sitProperties.type == Obj_Properties_Class.SitType.Chair)
                {
                    currentPlayerStateDetail = PlayerStateDetails.SittingDownChair;
                }
                else if (currentSittingObj.sitProperties.type == Obj_Properties_Class.SitType.Couch)
                {
                    currentPlayerStateDetail = PlayerStateDetails.SittingDownCouch;
                }
            }
        }
        else if (playerInteractions.currentOnKneesActor != null)
        {
            currentPlayerState = PlayerStates.OnKnees;
        }
        else
        {
            // A parented actor gets the Parented detail and counts as Moving when its parent's
            // action is GoingTo, even if its own action is not.
            if (transform.parent != null)
            {
                currentPlayerStateDetail = PlayerStateDetails.Parented;
            }
            else
            {
                currentPlayerStateDetail = PlayerStateDetails.None;
            }

            if (playerInteractions.activeActionInteraction.activePlayerAction == PlayerActions.GoingTo || (currentPlayerStateDetail == PlayerStateDetails.Parented && transform.parent.GetComponent<Player_Interactions>().activeActionInteraction.activePlayerAction == PlayerActions.GoingTo))
            {
                currentPlayerState = PlayerStates.Moving;
            }
            else
            {
                currentPlayerState = PlayerStates.Standing;
            }
        }
    }

    /// <summary>
    /// Decides whether this actor sees an object, casting from the head bone. An unconscious viewer
    /// gets false without any ray, as does an object that is removed from the world, in a UI slot,
    /// in a hand, or inside a closed openable container. In the same hotspot, objects on a drop
    /// surface or held by an NPC count as seen at once. Otherwise two checks run and either one
    /// counts as seen: RaycastToObject against the main collider's centre, and a ray toward
    /// objSnapCenter.
    /// </summary>
    public bool LineOfSight(Transform selectedObject)
    {
        Vector3 rayCastStart = boneHead.position;

        bool isFullyHidden = false;
        bool isPartiallyHidden = false;

        Obj_Properties_Class selectedProperties = selectedObject.GetComponent<Obj_Properties_Class>();
        if (isUnconscious.state == false)
        {
            if (selectedProperties.pickUpProperties.currentParentType != Obj_Properties_Class.PickUpParent.RemovedFromWorld && selectedProperties.pickUpProperties.currentParentType != Obj_Properties_Class.PickUpParent.ActorUI && selectedProperties.pickUpProperties.currentParentType != Obj_Properties_Class.PickUpParent.ActorHand)
            {
                if (selectedProperties.pickUpProperties.currentParentType != Obj_Properties_Class.PickUpParent.Container || (selectedProperties.pickUpProperties.currentParentType == Obj_Properties_Class.PickUpParent.Container && (selectedProperties.pickUpProperties.objParentContainer.GetComponent<Obj_Properties_Class>().containerProperties.isOpenable == false || selectedProperties.pickUpProperties.objParentContainer.GetComponent<Obj_Properties_Class>().containerProperties.isOpen == true)))
                {
                    if (selectedProperties.basicProperties.currentHotspot.location == currentHotspot.location && (selectedProperties.pickUpProperties.currentParentType == Obj_Properties_Class.PickUpParent.DropSurface || selectedProperties.pickUpProperties.currentParentType == Obj_Properties_Class.PickUpParent.NPC))
                    {
                        return true;
                    }
                    else
                    {
                        isFullyHidden = ToolsObject.RaycastToObject(selectedObject, rayCastStart, selectedProperties.basicProperties.mainCollider.bounds.center, manager.maskColliderLineOfSight);
                        RaycastHit hitLookAt;
                        // The snap-centre ray reaches at most 10 units. A miss leaves hitLookAt at
                        // its default distance of 0, so a miss never counts as seen unless the
                        // centre sits at the eye.
                        Physics.Raycast(rayCastStart, selectedProperties.basicProperties.objSnapCenter.position - rayCastStart, out hitLookAt, 10, manager.maskColliderLineOfSight);

                        // Both distances are rounded to 2 decimals before comparing, so a hit up
                        // to about 0.005 units short still counts. Example: with the centre 1.50
                        // away, a hit at 1.497 rounds to 1.50 and counts as seen, while a hit at
                        // 0.80 on something in front does not.
                        double actualDistanceToCenter = System.Math.Round(Vector3.Distance(rayCastStart, selectedProperties.basicProperties.objSnapCenter.position), 2);
                        // This works for most objects
                        if (System.Math.Round(hitLookAt.distance, 2) >= actualDistanceToCenter)
                        {
                            isPartiallyHidden = true;
                        }
                        else
                        {
                            isPartiallyHidden = false;
                        }
                    }
                }
            }
        }

        if (isFullyHidden == true || isPartiallyHidden == true)
        {
            // For non-player viewers only, a pickup in an openable, open container whose current
            // user is the Player is reported unseen even though a check succeeded.
            if (transform != manager.actorPlayer) // REVISED BEHAVIOR If the player is hidden behind the door, actors won't see the player; meanwhile if the player is hidden, actor will continue to see the player
            {
                if (selectedObject.tag == "Object")
                {
                    if (selectedObject.GetComponent<Obj_Properties_Class>().objectClass == Obj_Properties_Class.objectClassList.PickUp)
                    {
                        if (selectedObject.GetComponent<Obj_Properties_Class>().pickUpProperties.currentParentType == Obj_Properties_Class.PickUpParent.Container)
                        {
                            if (selectedObject.GetComponent<Obj_Properties_Class>().pickUpProperties.objParentContainer.GetComponent<Obj_Properties_Class>().containerProperties.isOpenable == true)
                            {
                                if (selectedObject.GetComponent<Obj_Properties_Class>().pickUpProperties.objParentContainer.GetComponent<Obj_Properties_Class>().containerProperties.isOpen == true)
                                {
                                    // REVISED BEHAVIOR If the actor/s is/are observing the player pickup an object that is inside a closet, the actor won't see him/her picking the item.
                                    if (selectedObject.GetComponent<Obj_Properties_Class>().pickUpProperties.objParentContainer.GetComponent<Obj_Properties_Class>().containerProperties.currentUser == manager.actorPlayer)
                                    {
                                        return false;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Rebuilds actorsInSight each frame. Nothing is added while the content is inactive, the actor
    /// is unconscious or dead, or the world is paused, and in that case closestActorInSight keeps
    /// its last value. Other actors flagged invisible are skipped. The nearest seen actor is picked
    /// by squared distance, which orders the same as true distance without a square root.
    /// </summary>
    public void ActorsInSight() // Looks for the actors in the world and see is the actor is in sight and also return the actor's raycast boneList. This function is currently used in Lockpick mechanic when trying to check for actor's in sight, and also in when actor search for actors in sight
    {
        actorsInSight.Clear();

        // Actor eliminate from the equation if its unconsiuos, dead, not listed in active content.
        if (currentActorContent.isActive == true
            && isUnconscious.state == false && isDead.state == false && manager.worldInteractions.worldIsPaused == false)
        {
            closestActorInSight = null;

            if (isUnconscious.state == false)
            {
                List<Transform> opaqueDoorsListInSight = new List<Transform>();

                // This code blocks ensures that if the actor is getting closer to aparment 2 while aaron is entering, they look through the door used to see through it and see Aaron enter whiie this process is ongoing. 
                if (transform == manager.actorCop && currentActorContent.currentStory == manager.storyCop.CopEntersApartmentStory)
                {
                    // Only for the Cop in CopEntersApartmentStory, hinged non-automatic doors are
                    // collected when they are opening or closing, swung past 10 degrees either
                    // way, and themselves pass LineOfSight. An actor using one of these doors
                    // counts as seen even when no bone ray reaches it.
                    foreach (Obj_Properties_Class door in manager.allDoorsList)
                    {
                        if (door.doorProperties.doorState == Obj_Properties_Class.DoorState.Opening || door.doorProperties.doorState == Obj_Properties_Class.DoorState.Closing)
                        {
                            if (door.doorProperties.isSlidingDoor == false && door.doorProperties.isAutomatic == false)
                            {
                                if (door.doorProperties.InternalGetCurrentDoorAngle() > 10 || door.doorProperties.InternalGetCurrentDoorAngle() < -10)
                                {
                                    if (LineOfSight(door.transform) == true)
                                    {
                                        opaqueDoorsListInSight.Add(door.transform);
                                    }
                                }
                            }                            
                        }
                    }
                }
                // This also adds the in sight condition to look at the other actors at their raycast bones
                foreach (ActorInSight searchActor in allOtherActors)
                {
                    if (searchActor.actorContent.playerProperties.isInvisible.state == false)
                    {
                        if (LineOfSightActor(searchActor) == true || (transform == manager.actorCop && currentActorContent.currentStory == manager.storyCop.CopEntersApartmentStory
                            && searchActor.actorContent.playerInteractions.activeActionInteraction.activePlayerAction == PlayerActions.UsingDoor && opaqueDoorsListInSight.Contains(searchActor.actorContent.playerInteractions.activeAction.selectedObject)))
                        {
                            actorsInSight.Add(searchActor.actorContent.actorTransform);
                        }
                    }
                }

                if (actorsInSight.Count > 0)
                {
                    closestActorInSight = actorsInSight.OrderBy(t => (transform.position - t.position).sqrMagnitude).First();
                }
                else
                {
                    closestActorInSight = null;
                }

                opaqueDoorsListInSight.Clear();
            }
        }
    }

    /// <summary>
    /// Casts from the head bone to each of the target's raycast bones. Each ray's length equals the
    /// distance to that bone, so only blockers in between count. A bone is visible if nothing is
    /// hit or the hit collider is that bone, and the first visible bone ends the loop. A Player
    /// hidden in a closet is never seen. A seen actor in a different hotspot is dropped again when
    /// the door connecting the two hotspots is Closed; with no connecting door, the sighting
    /// stands.
    /// </summary>
    public bool LineOfSightActor(ActorInSight possibleActor) // This function returns the raycast bone list to see if actor/player is in sight or not. It also return if the player is in the same location as the actor
    {
        Vector3 rayCastStart = boneHead.position;
        RaycastHit hit;
        bool eyesOnActor = false;

        if (possibleActor.actorContent.actor != Manager.Actors.Player || manager.storyPlayer.hiddenInCloset.state == false)
        {
            foreach (Transform actorBone in possibleActor.raycastBoneList)
            {
                bool rayLookAtActorBone = Physics.Raycast(rayCastStart, actorBone.position - rayCastStart, out hit, Vector3.Distance(rayCastStart, actorBone.position), manager.maskColliderLineOfSight);
                if (rayLookAtActorBone == false || (rayLookAtActorBone == true && hit.collider.transform == actorBone))
                {
                    // With the debug line-of-sight option on, clear rays are drawn green and
                    // blocked rays black.
                    if (manager.guiDebug.showLineOfSight.isEnabled)
                    {
                        Debug.DrawRay(rayCastStart, actorBone.position - rayCastStart, Color.green);
                    }
                    eyesOnActor = true;
                    break;
                }
                else
                {
                    if (manager.guiDebug.showLineOfSight.isEnabled)
                    {
                        Debug.DrawRay(rayCastStart, actorBone.position - rayCastStart, Color.black);
                    }
                }
            }
        }

        // REVISED_BEHAVIOR: in case that other actors or player are in another location but share the same line of sight, they won't be able to see each other.
        if (eyesOnActor == true)
        {
            if (possibleActor.actorContent.playerProperties.currentHotspot.location != currentHotspot.location)
            {
                Obj_Properties_Class connectionDoor = ToolsActors.GetConnectionDoor(playerInteractions.manager, currentHotspot, possibleActor.actorContent.playerProperties.currentHotspot);
                if (connectionDoor != null)
                {
                    if (connectionDoor.doorProperties.doorState == Obj_Properties_Class.DoorState.Closed)
                    {
                        eyesOnActor = false; // Use this part of the code to determine if an actor is in the same location and if the door is closed then they do not see each other
                    }
                }
            }
        }

        return eyesOnActor;
    }

    /// <summary>
    /// Returns the UI slots that no inventory item references as its objParentSlot, sorted by name.
    /// Sorting uses default string comparison, so a name ending in 10 sorts before one ending in 2.
    /// The list is re-sorted after each addition, which gives the same final order as sorting once.
    /// </summary>
    public List<Transform> InventoryFreeSlots()
    {
        List<Transform> freeSlots = new List<Transform>();
        List<Transform> occupiedSlots = new List<Transform>();

        foreach (Obj_Properties_Class item in currentInventory)
        {
            occupiedSlots.Add(item.pickUpProperties.objParentSlot);
        }

        foreach (Transform slot in totalPlayerUI_Slots)
        {
            if (occupiedSlots.Contains(slot) == false)
            {
                if (freeSlots.Contains(slot) == false)
                {
                    freeSlots.Add(slot);
                    freeSlots = freeSlots.OrderBy(t => t.name).ToList();
                }
            }
        }
        return freeSlots;
    }

    public enum InventoryUpdateType
    {
        Add,
        Remove
    }

    // This function adds or remnoves the item from the currentInventory, and also checks if the watch has been found to send a knowledge once it happens.
    public void UpdateInventory(Transform selectedObject, InventoryUpdateType updateType)
    {
        // Add ignores an item already held, and Remove ignores one not held. In both cases the
        // inventory manager still refreshes its slots when manager is set.
        Obj_Properties_Class selectedProperties = selectedObject.GetComponent<Obj_Properties_Class>();

        if (updateType == InventoryUpdateType.Add && currentInventory.Contains(selectedProperties) == false)
        {
            currentInventory.Add(selectedProperties);
            // Picking up the Watch as the Player grants the foundTheWatch knowledge only the first
            // time, while that flag is still false.
            if (selectedProperties.baseDescription.objectID == ObjectID.Watch && actor == Manager.Actors.Player)
            {
                if (manager.storyPlayer.foundTheWatch.state == false)
                {
                    manager.knowledgeInteractions.GetKnowledge(manager.storyPlayer.foundTheWatch);
                }
            }
        }
        else if (updateType == InventoryUpdateType.Remove && currentInventory.Contains(selectedProperties) == true)
        {
            if (actor != Manager.Actors.Player) // to fix a npc potential error that happen when inputmode is gamepad and npc have items in her/his inventory. because NPC don't receive button input
            { //while having ui navigation focus, inputmode is gamepad and gameloop is out of sync with button input and UI navigation, NPC doesn't have an appropriate button input to function through button (north)
                if (Input_Manager.currentInputMode == Input_Manager.InputMode.Gamepad)
                {
                    if (manager != null)
                    {
                        manager.inventoryManager.NotifyNPCItemRemoved();
                    }
                }
            }
            currentInventory.Remove(selectedProperties);
        }
        if (manager != null)
        {
            manager.inventoryManager.UpdateSlots();
        }
    }

    /// <summary>
    /// Called every active frame. It writes blend shapes only when selectedPlayerExpression differs
    /// from the last applied one.
    /// </summary>
    private void PlayerExpressionManager()
    {
        if (currentPlayerExpression != selectedPlayerExpression)
        {
            currentPlayerExpression = selectedPlayerExpression;
            UpdateCurrentBlendShape(selectedPlayerExpression);
        }
    }

    /// <summary>
    /// Sets the blend shape whose index equals the expression's numeric value to 100 and every
    /// other shape to 0. Example with three shapes: Angry (2) gives 0, 0, 100, and None (999)
    /// matches no index, so all three go to 0. Skipped when no child named Head was found.
    /// </summary>
    private void UpdateCurrentBlendShape(PlayerExpression selectedExpression)
    {
        if (headSkinnedMeshRenderer != null)
        {
            int blendShapeCount = headSkinnedMeshRenderer.sharedMesh.blendShapeCount;
            for (int i = 0; i < blendShapeCount; i++)
            {
                float blendShapeValue = 0;
                if (i == (int)selectedExpression)
                {
                    blendShapeValue = 100;
                }
                headSkinnedMeshRenderer.SetBlendShapeWeight(i, blendShapeValue);
            }
        }
    }

    /// <summary>
    /// Outcome stored in currentAttackedResult. IsAttackedUpdate sets isStabbed or isShot for the
    /// matching values and passes every value to the actor's story.
    /// </summary>
    public enum DamageType
    {
        None,
        IsShot,
        IsBeatUp,
        IsStabbed,
        IsSuffocated,
        IsHeadButted
    }

    /// <summary>
    /// Applies and consumes currentAttackedResult. At 3 or more damage, a running stun is cancelled
    /// and the action idle is reset. Stab and shot results set their flags. The result is then
    /// logged and passed to the story object that matches this actor's transform. Finally it is
    /// reset to None so Update does not apply it twice.
    /// </summary>
    public void IsAttackedUpdate()
    {
        if (damage >= 3)
        {
            if (isStunned.state == true)
            {
                isStunned.state = false;
                isStunned.total = 0;
            }
            playerInteractions.ResetPlayerActionIdle();
        }
        if (currentAttackedResult == DamageType.IsStabbed)
        {
            isStabbed.state = true;
        }
        else if (currentAttackedResult == DamageType.IsShot)
        {
            isShot.state = true;
        }  

        ToolsLogs.WriteActorLog(currentActorContent, "IsAttackedUpdate(" + currentAttackedResult + ") Damage: " + damage + ".");
        if (transform == manager.actorCop)
        {
            manager.storyCop.DoAttackedResult(currentAttackedResult);
        }
        else if (transform == manager.actorWife)
        {
            manager.storyWife.DoAttackedResult(currentAttackedResult);
        }
        else if (transform == manager.actorPlayer)
        {
            manager.storyPlayer.DoAttackedResult(currentAttackedResult);
        }
        else if (transform == manager.actorFather)
        {
            manager.storyFather.DoAttackedResult(currentAttackedResult);
        }
        
        currentAttackedResult = DamageType.None;
    }

    /// <summary>
    /// For the Player only, and only when a room tone is set, pushes the player's hotspot location
    /// into the FMOD event parameter CurrentLocation as the enum's integer value.
    /// </summary>
    public void SetPlayerCurrentRoomTone()
    {
        if (actor == Manager.Actors.Player)
        {
            if (currentRoomTone != null)
            {
                Manager.currentLocation selectedLocation = Manager.currentLocation.None;
                selectedLocation = manager.actorPlayerProperties.currentHotspot.location;
                currentRoomTone.eventInstance.setParameterByName("CurrentLocation", (int)selectedLocation);
            }
        }
    }

    /// <summary>
    /// When either hand holds a snapped object, logs both names with their parents and moves the
    /// objects into the inventory. For the Player it then highlights the new inventory item, unless
    /// the action is StopObservePickUpObject.
    /// </summary>
    public void PlaceItemInInventory()
    {
        if (handRightSnappedObject != null || handLeftSnappedObject != null)
        {
            string logRightHand = "";
            string logLeftHand = "";
            if (handRightSnappedObject != null)
            {
                string rightObjPosition = "";
                if (handRightSnappedObject.parent != null)
                {
                    rightObjPosition = "(" + handRightSnappedObject.parent.name + ")";
                }
                logRightHand = handRightSnappedObject.name + rightObjPosition;
            }
            if (handLeftSnappedObject != null)
            {
                string leftObjPosition = "";
                if (handLeftSnappedObject.parent != null)
                {
                    leftObjPosition = "(" + handLeftSnappedObject.parent.name + ")";
                }
                logLeftHand = handLeftSnappedObject.name + leftObjPosition;
            }
            ToolsLogs.WriteActorLog(currentActorContent, LogLineType.Animation, "PlaceItemInInventory() " + logRightHand + logLeftHand);        

            ToolsActors.PlaceHandSnappedObjectsInInventoryImmediately(transform);

            if (transform == manager.actorPlayer)
            {
                if (playerInteractions.activeActionInteraction.activePlayerAction != PlayerActions.StopObservePickUpObject)
                {
                    manager.inventoryManager.HighlightNewInventoryItem();
                }
            }
        }
    }

    /// <summary>
    /// Finds the script whose title equals the line ID's name in the Manager's cloned script list
    /// and plays its step 1. Arm and leg shot reactions play only once until ResetGlobalProperties
    /// clears playedEmotionLines; every other line can repeat. Each play is recorded in the list. A
    /// missing script is logged and null is returned.
    /// </summary>
    public DisplayDialogLine PlayActorEmotionLine(ActorLineID selectedLineID)
    {
        Script script = ToolsDialog.GetScriptFromTitle(selectedLineID.ToString(), manager.clonedAllSequencesScriptList);
        if (script != null)
        {
            if (selectedLineID == ActorLineID.reactBeingShotArm || selectedLineID == ActorLineID.reactBeingShotLeg)
            {
                if (playedEmotionLines.Contains(selectedLineID) == true)
                {
                    return null;
                }
            }
            playedEmotionLines.Add(selectedLineID);
            return PlayActorEmotionLine(script, 1, selectedLineID.ToString());
        }
        else
        {
            Utilities.LogError("GetDialogLineFromID(" + selectedLineID.ToString() + "): ERROR: Script was not found!");
            return null;
        }
    }

    /// <summary>
    /// Integer Random.Range excludes the upper bound, so the step is picked from 1 to Count minus
    /// 1, and step 0 is never chosen.
    /// </summary>
    public DisplayDialogLine PlayRandomActorEmotionLineFromScript(Script selectedScript)
    {
        int rndStepIndex = UnityEngine.Random.Range(1, selectedScript.scriptStepsList.Count);

        return PlayActorEmotionLine(selectedScript, rndStepIndex, selectedScript.scriptTitle);
    }

    /// <summary>
    /// Copies the chosen step's dialog line with Clone, attaches the script as its parent, and
    /// creates the on-screen line anchored to the head bone. The text style follows step 1's type,
    /// not the chosen step's: a TextLine at step 1 gives ActorEmotionText, otherwise ActorEmotion.
    /// The display line is stored both here and on Dialog_Interactions.
    /// </summary>
    public DisplayDialogLine PlayActorEmotionLine(Script selectedScript, int selectedStep, string selectedLineID)
    {
        DialogLine dialogLine = new DialogLine();
        dialogLine.Clone(selectedScript.scriptStepsList[selectedStep].dialogLine);
        dialogLine.SetParentScript(selectedScript);

        TextDisplayType textType = TextDisplayType.ActorEmotion;

        if (selectedScript.scriptStepsList[1].stepType == StepType.TextLine)
        {
            textType = TextDisplayType.ActorEmotionText;
        }
        manager.guiDebug.AddDialogLineToDialogTimeline(dialogLine);

        activeActorEmotionLine = manager.dialogDisplay.CreateDisplayDialogLine(dialogLine, textType, boneHead, true);
        GetComponent<Dialog_Interactions>().activeDisplayDialogLine = activeActorEmotionLine;

        ToolsLogs.WriteActorLog(currentActorContent, LogLineType.Dialog, "Play EMOTION Line [ " + selectedLineID + "] (" + dialogLine.parentActor.ToString() + "): " + dialogLine.en_US);

        return activeActorEmotionLine;
    }

    /// <summary>
    /// Ends an enabled emotion line and clears the reference. A dead actor keeps playing the four
    /// stabSelf lines and Suicide_Fail_End, so those finish after the death. A disabled line stays
    /// referenced.
    /// </summary>
    public void StopActorEmotionLine()
    {
        if (activeActorEmotionLine != null)
        {
            if (activeActorEmotionLine.isEnabled == true)
            {
                if (isDead.state == false || (isDead.state == true && ((activeActorEmotionLine.dialogLine.parentScriptTitle != ActorLineID.stabSelf_01.ToString()) && (activeActorEmotionLine.dialogLine.parentScriptTitle != ActorLineID.stabSelf_02.ToString()) &&
                    (activeActorEmotionLine.dialogLine.parentScriptTitle != ActorLineID.stabSelf_03.ToString()) && (activeActorEmotionLine.dialogLine.parentScriptTitle != ActorLineID.stabSelf_04.ToString()) &&
                    (activeActorEmotionLine.dialogLine.parentScriptTitle != ActorLineID.Suicide_Fail_End.ToString()))))
                {
                    manager.dialogDisplay.EndDisplayDialogLine(activeActorEmotionLine);
                    activeActorEmotionLine = null;
                }
            }
        }
    }

    /// <summary>
    /// The three overloads all funnel into InternalStartActorEmotionalState. Unless an argument is
    /// given, they default to no loop, no story tie and no knowledge dependency.
    /// </summary>
    public void StartActorEmotionalState(EmotionalState targetState, bool isLoopable, ActorProperty dependencyKnowledge)
    {
        InternalStartActorEmotionalState(targetState, isLoopable, false, dependencyKnowledge);
    }

    public void StartActorEmotionalState(EmotionalState targetState)
    {
        InternalStartActorEmotionalState(targetState, false, false, null);
    }

    public void StartActorEmotionalState(EmotionalState targetState, bool isLoopable, bool usesActiveStory)
    {
        InternalStartActorEmotionalState(targetState, isLoopable, usesActiveStory, null);
    }

    /// <summary>
    /// Starting the state that is already playing does nothing; a different playing state is
    /// stopped and reset first. usesActiveStory stores the current story title, and
    /// dependencyKnowledge snapshots its state. UpdateCurrentEmotionalState later uses these to
    /// stop the emotion when the story changes or that state flips. If SetNewState yields no audio
    /// line, an error is logged and nothing plays.
    /// </summary>
    private void InternalStartActorEmotionalState(EmotionalState targetState, bool isLoopable, bool usesActiveStory, ActorProperty dependencyKnowledge)
    {
        if (activeActorEmotionalState.dialogLine != null)
        {
            if (activeActorEmotionalState.dialogLine.isEnabled == true)
            {
                if (activeActorEmotionalState.emotionalState == targetState)
                {
                    return; // Trying to start the same state shouldn't do anything
                }
                else
                {
                    StopActorEmotionLine();
                    activeActorEmotionalState.ResetState();
                }
            }
        }

        string currentTitle = "";
        if (usesActiveStory == true)
        {
            currentTitle = currentActorContent.currentStory.title;
        }

        if (dependencyKnowledge != null)
        {
            activeActorEmotionalState.parentKnowledge = dependencyKnowledge;
            activeActorEmotionalState.parentKnowledgeStartState = dependencyKnowledge.state;
        }
        activeActorEmotionalState.SetNewState(targetState, currentTitle, isLoopable);

        if (activeActorEmotionalState.currentAudioEmotion != ActorLineID.None)
        {
            activeActorEmotionalState.dialogLine = PlayActorEmotionLine(activeActorEmotionalState.currentAudioEmotion);
            ToolsLogs.WriteActorLog(currentActorContent, LogLineType.Audio, "StartActorEmotionalState(" + actor.ToString() + "): Started to play state " + targetState.ToString() + ".");
        }
        else
        {
            Debug.LogError("StartActorEmotionalState(" + actor.ToString() + "): ERROR! Could not find a valid TextLineID for the state " + targetState.ToString() + ".");
        }
    }

    /// <summary>
    /// Stops only if targetState is the active emotion, so stopping Breathing leaves a different
    /// running emotion untouched.
    /// </summary>
    public void StopActorEmotionalState(EmotionalState targetState)
    {
        if (activeActorEmotionalState.emotionalState == targetState)
        {
            StopActorEmotionLine();
            activeActorEmotionalState.ResetState();
            ToolsLogs.WriteActorLog(currentActorContent, LogLineType.Audio, "StopActorEmotionalState(" + actor.ToString() + "): Started to play " + targetState.ToString() + ".");
        }
    }

    /// <summary>
    /// Lines played since the last reset. Only the arm and leg shot reactions are checked against
    /// it.
    /// </summary>
    private List<ActorLineID> playedEmotionLines = new List<ActorLineID>();

    /// <summary>
    /// Keeps the active emotion in step with its context each frame. It stops the emotion when the
    /// stored story title no longer matches the current story, or when its knowledge dependency has
    /// changed. During any dialog or conversation the emotion line is silenced. Outside dialog,
    /// when the actor's active display line is not this emotion's script, the emotion line is
    /// played again.
    /// </summary>
    private void UpdateCurrentEmotionalState()
    {
        if (activeActorEmotionalState.emotionalState != EmotionalState.None)
        {
            if (activeActorEmotionalState.currentEmotionStoryTitle != null && activeActorEmotionalState.currentEmotionStoryTitle != "")
            {
                if (activeActorEmotionalState.currentEmotionStoryTitle != currentActorContent.currentStory.title)
                {
                    StopActorEmotionalState(activeActorEmotionalState.emotionalState);
                    return;
                }
            }

            if (activeActorEmotionalState.parentKnowledge != null)
            {
                if (activeActorEmotionalState.parentKnowledge.state != activeActorEmotionalState.parentKnowledgeStartState)
                {
                    StopActorEmotionalState(activeActorEmotionalState.emotionalState);
                    return;
                }
            }

            bool isInDialog = false;
            bool isEmotionalStateDialog = false;

            if (playerInteractions.dialogInteractions.activeDisplayDialogLine != null && playerInteractions.dialogInteractions.activeDisplayDialogLine.dialogLine != null)
            {
                if (playerInteractions.dialogInteractions.activeDisplayDialogLine.dialogLine.parentScriptTitle == activeActorEmotionalState.currentAudioEmotion.ToString())
                {
                    isEmotionalStateDialog = true;
                }
            }

            if (playerInteractions.activeAction.actionName == ActionID.SayLineAction || playerInteractions.activeAction.actionName == ActionID.SaySingleThoughtAction
                || playerInteractions.activeAction.actionName == ActionID.TalkToAction || playerInteractions.activeActionInteraction.activePlayerAction == PlayerActions.InDialog
                || (playerInteractions.dialogInteractions.activeDisplayDialogLine != null && playerInteractions.dialogInteractions.activeDisplayDialogLine.isEnabled == true && isEmotionalStateDialog == false)
                || (playerInteractions.currentConversation != null && playerInteractions.currentConversation.dialogActors != null && playerInteractions.currentConversation.dialogActors.Count > 0))
            {
                isInDialog = true;
            }

            if (isInDialog == true)
            {
                StopActorEmotionLine();
            }
            else
            {
                if (isInDialog == false && isEmotionalStateDialog == false)
                {
                    PlayActorEmotionLine(activeActorEmotionalState.currentAudioEmotion);
                }
            }
        }
    }

    /// <summary>
    /// Spawns an Obi blood emitter of the given type at the blood target for the bone. With
    /// checkForDuplicates, an existing emitter for the same actor, bone and type ends the call. A
    /// new Pool stops every existing Pool in the Manager's list, from any actor, including pools
    /// met before a duplicate is found.
    /// </summary>
    public void CreateBloodEmitter(Bone_Properties.BoneType selectedBoneType, BloodEmitterType emitterType, bool checkForDuplicates = true)
    {
        foreach (BloodEmitter actorBloodEmitter in manager.activeBloodEmitterList)
        {
            if (checkForDuplicates == true)
            {
                if (actorBloodEmitter.parentActor == actor && actorBloodEmitter.boneType == selectedBoneType && actorBloodEmitter.emitterType == emitterType)
                {
                    return;
                }
            }

            // Any new blood pool will clear the old ones from the floor for performance purposes
            if (emitterType == BloodEmitterType.Pool && actorBloodEmitter.emitterType == BloodEmitterType.Pool)
            {
                actorBloodEmitter.StopEmitter();
            }
        }

        Transform targetTransform = null;
        // Torso, Back, Neck, Head, Arm and Leg map to the targets made in SetupAvatarBones. Any
        // other bone type leaves the target null.
        if (selectedBoneType == Bone_Properties.BoneType.Torso)
        {
            targetTransform = bloodTarget_Torso;
        }
        else if (selectedBoneType == Bone_Properties.BoneType.Back)
        {
            targetTransform = bloodTarget_Back;
        }
        else if (selectedBoneType == Bone_Properties.BoneType.Neck)
        {
            targetTransform = bloodTarget_Neck;
        }
        else if (selectedBoneType == Bone_Properties.BoneType.Head)
        {
            targetTransform = bloodTarget_Head;
        }
        else if (selectedBoneType == Bone_Properties.BoneType.Arm)
        {
            targetTransform = bloodTarget_Arm;
        }
        else if (selectedBoneType == Bone_Properties.BoneType.Leg)
        {
            targetTransform = bloodTarget_Leg;
        }

        GameObject bloodEmitterObj = null;

        ObiBloodSettings bloodSettings = manager.bloodProfiles.CurrentSettings;
        // Each type uses its own simulate-time override when that is above 0, and the profile's
        // maxSimulateTime otherwise. Example: with max 5, an override of 0 gives 5 and an override
        // of 2 gives 2.
        float bloodSimulateTimeEmit = bloodSettings.maxSimulateTime;

        if (emitterType == BloodEmitterType.Drip)
        {
            bloodEmitterObj = Instantiate(bloodSettings.obiBloodEmitterPrefab);
            bloodSimulateTimeEmit = bloodSettings.bloodSimulateOverride > 0 ? bloodSettings.bloodSimulateOverride : bloodSimulateTimeEmit;
        }
        else if (emitterType == BloodEmitterType.Pool)
        {
            bloodEmitterObj = Instantiate(bloodSettings.obiBloodPoolEmitterPrefab);
            bloodSimulateTimeEmit = bloodSettings.bloodPoolSimulateOverride > 0 ? bloodSettings.bloodPoolSimulateOverride : bloodSimulateTimeEmit;
        }
        else if (emitterType == BloodEmitterType.Spurt)
        {
            bloodEmitterObj = Instantiate(bloodSettings.obiBloodSpurtEmitterPrefab);
            bloodSimulateTimeEmit = bloodSettings.bloodSpurtSimulateOverride > 0 ? bloodSettings.bloodSpurtSimulateOverride : bloodSimulateTimeEmit;
        }
        else if (emitterType == BloodEmitterType.Punch)
        {
            bloodEmitterObj = Instantiate(bloodSettings.obiBloodPunchEmitterPrefab);
            bloodSimulateTimeEmit = bloodSettings.bloodPunchSimulateOverride > 0 ? bloodSettings.bloodPunchSimulateOverride : bloodSimulateTimeEmit;
        }

        bloodEmitterObj.name = "BloodEmitter_" + selectedBoneType.ToString() + "_" + emitterType.ToString() + "_" + transform.name;

        BloodEmitter newBloodEmitter = new BloodEmitter(actor, selectedBoneType, targetTransform, bloodEmitterObj, emitterType, bloodSimulateTimeEmit);
        // The emitter's particle renderer is attached to the main, secondary and search-actor
        // cameras so the blood appears in each view.
        newBloodEmitter.AddParticleRendererToCamera(manager.cameraController.mainCam);
        newBloodEmitter.AddParticleRendererToCamera(manager.cameraController.secondaryCam);
        newBloodEmitter.AddParticleRendererToCamera(manager.cameraController.searchActorCam);

        manager.RegisterBloodEmitter(newBloodEmitter);

        // The sound track is chosen by casting the emitter type straight to TrackID, so the two
        // enums must keep matching numeric values.
        TrackID eventTrackID = (TrackID)emitterType;
        manager.sfxInteractions.PlayOneShotReactionEventInstance(OneShotEvent.BloodEmitter, eventTrackID, newBloodEmitter.bloodEmitter.gameObject, AudioObjecType.SfxWorld);

        ToolsLogs.WriteActorLog(currentActorContent, LogLineType.Detail, "CreateBloodEmitter of type " + emitterType.ToString() + " for bone " + selectedBoneType.ToString() + ".");
    }

    /// <summary>
    /// Walks the list backwards and removes each object's Animator from the Manager's animated list
    /// before destroying the object, then clears the list. Destroy takes effect at the end of the
    /// frame.
    /// </summary>
    public void DeleteInstantiatedObjects()
    {
        for (int i = instantiatedObjectsList.Count - 1; i >= 0; i--)
        {
            GameObject instObj = instantiatedObjectsList[i];
            Animator anim = instObj.GetComponent<Animator>();
            ObiParticleRenderer particleRenderer = instObj.GetComponent<ObiParticleRenderer>();

            if (anim != null)
            {
                if (manager.animatedObjectList.Contains(anim))
                {
                    manager.animatedObjectList.Remove(anim);
                }
            }
            Destroy(instObj);
        }
        instantiatedObjectsList.Clear();
    }

    /// <summary>
    /// Tracks the last overlapping collider tagged Character. A new one replaces the previous one.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Character")
        {
            Transform target = other.transform;
            if (target != currentHitActor)
            {
                currentHitActor = target;
                Debug.Log("OnTriggerEnter(" + transform.name + ") hit " + other.transform.name + ".");
            }
        }
    }

    /// <summary>
    /// Clears currentHitActor only when the leaving collider is the tracked one, so another
    /// collider exiting does not reset it.
    /// </summary>
    private void OnTriggerExit(Collider other)
    {
        if (currentHitActor != null && other.transform == currentHitActor)
        {
            currentHitActor = null;
            Debug.Log("OnTriggerExit(" + transform.name + ") hit " + other.transform.name + ".");
        }
    }

    /// <summary>
    /// raycastBoneList holds the target's own list object rather than a copy, so bones that target
    /// adds to its list later are seen here too.
    /// </summary>
    [Serializable]
    public class ActorInSight //This class is used to define which actor are in the scene and also return the raycast boneList to see of the actor see or not another actor.
    {
        public ActorContent actorContent;

        public bool inSight;
        public List<Transform> raycastBoneList;
        public List<Transform> bonesInSight;

        public ActorInSight(ActorContent selectedContent)
        {
            actorContent = selectedContent;
            raycastBoneList = selectedContent.playerProperties.raycastBoneList;
            bonesInSight = new List<Transform>();
        }
    }

    /// <summary>
    /// Named screen rectangle. The three-argument constructor adds the new instance to the given
    /// list, so constructing it also registers it.
    /// </summary>
    [Serializable]
    public class DialogRectangle
    {
        public string name;
        public Rect rect;

        public DialogRectangle()
        {

        }

        public DialogRectangle(string name, Rect rect, List<DialogRectangle> selectedList)
        {
            this.name = name;
            this.rect = rect;
            selectedList.Add(this);
        }
    }

    /// <summary>
    /// In SetNavMeshAgentState, Obstacle and Moving enable the agent at full radius, while Disabled
    /// and Floor shrink it. AgentCarveObstacle enables its standing obstacle for Obstacle and its
    /// floor obstacle for Floor.
    /// </summary>
    public enum AgentState
    {
        Disabled,
        Floor,
        Moving,
        Obstacle
    }

    //-----------------------------------------------An attempt to prevent pathfinding and navigation disruption by applying dynamic nav_obstacles when needed-----------------------------------------------


    [Serializable]
    public class AgentCarveObstacle
    {
        /// <summary>
        /// Master switch: SetObstacleState changes nothing while it is false.
        /// </summary>
        public bool isEnabled;
        public NavMeshObstacle standing;
        public NavMeshObstacle OnTheFloor;

        /// <summary>
        /// Needs children named Standing and OnTheFloor with NavMeshObstacle components, and starts
        /// with both disabled.
        /// </summary>
        public AgentCarveObstacle(GameObject parentObject)
        {
            standing = parentObject.transform.Find("Standing").GetComponent<NavMeshObstacle>();
            OnTheFloor = parentObject.transform.Find("OnTheFloor").GetComponent<NavMeshObstacle>();
            ResetState();
        }

        public void ResetState()
        {
            standing.enabled = false;
            OnTheFloor.enabled = false;
        }

        /// <summary>
        /// Turns both obstacles off, then enables the standing one for Obstacle or the floor one
        /// for Floor. Moving and Disabled leave both off.
        /// </summary>
        internal void SetObstacleState(AgentState state)
        {
            if (isEnabled == true)
            {
                ResetState();
                if (state == AgentState.Obstacle)
                {
                    standing.enabled = true;
                }
                else if (state == AgentState.Floor)
                {
                    OnTheFloor.enabled = true;
                }
            }
        }
    }

    /// <summary>
    /// Idle, None, Normal and PlayerIsn_tMoving all equal Standing (0), so they compare equal to it
    /// and cannot appear as separate case labels in one switch. No member has the value 2.
    /// </summary>
    public enum PlayerStates
    {
        Standing = 0,
        Moving = 1,
        SittingDown = 3,
        LayingDown = 4,
        OnTheFloor = 5,
        OnKnees = 6,
        Idle = Standing,
        None = Standing,
        Normal = Standing,
        PlayerIsn_tMoving = Standing,
        GettingUp = 7,
    }

    /// <summary>
    /// DefinePlayerCurrentMode sets these together with currentPlayerState. None and Parented are
    /// the details used by its standing/moving branch.
    /// </summary>
    public enum PlayerStateDetails
    {
        None = 0,
        SittingDownChair = 11,
        SittingDownCouch = 12,
        SittingDownTable = 20,
        LayingDownRight = 30,
        LayingDownLeft = 40,
        LayingDownMakeLove = 50,
        Parented = 60,
        OnTheFloorElectrocuted = 70,
        OnTheFloorDefault = 80
    }

    public enum Hands { Right, Left }

    /// <summary>
    /// Blink, Scared and Angry are blend-shape indices on the head mesh, used by
    /// UpdateCurrentBlendShape. None is 999, so it matches no index and clears every shape.
    /// </summary>
    public enum PlayerExpression
    {
        None = 999,
        Blink = 0,
        Scared = 1,
        Angry = 2
    }
}
