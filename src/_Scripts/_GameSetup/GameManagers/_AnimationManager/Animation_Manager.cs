/*
 * Turns Animator state paths into integer hashes and sorts them into category lists. Other code
 * can then test an Animator's current state by comparing it with a named field or by checking list
 * membership, instead of comparing strings. DefineAnimationStates clears the category lists and
 * runs the per-category define methods. Each of these hashes paths with Animator.StringToHash,
 * stores the hash in a field and adds it to one list. The weighted list is built from fields that
 * the idle step has just set, so the idle step must run first. InitializeAnimationManager only
 * checks that every list is non-empty, and the two lookup methods scan the allAnimStates catalog
 * to map a hash back to a name or record.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Public fields and lists are serialized with the component, so hashes stored earlier persist
/// until DefineAnimationStates overwrites them. A freshly added component starts with every hash at
/// 0 and every list empty, which matches no real state.
/// </summary>
public class Animation_Manager : MonoBehaviour
{
	#region Define Classes //__________________________________________________

	public ExtractedAnimationData extractedAnimData;

	/// <summary>
	/// Serializable record that pairs a readable state name with its hash. Because it is
	/// serializable, the catalog list can be stored with the component and searched by the two
	/// lookup methods at the end of the class.
	/// </summary>
	[Serializable]
	public class AnimationStateCatalog
    {
		/// <summary>
		/// Returned by GetAnimStateNameFromHash when hash matches; nothing in this class checks
		/// that this name actually hashes to the stored hash value.
		/// </summary>
		public string name;
		/// <summary>
		/// Compared with == against the value passed to either lookup method. Both scans stop at
		/// the first match, so a later record with an equal hash is never reached.
		/// </summary>
		public int hash;
		/// <summary>
		/// Carried as data for callers that receive the whole record from
		/// GetAnimStateCatalogFromHash.
		/// </summary>
		public bool hasFixedDuration;
		/// <summary>
		/// Records created in code or newly added to the list start at 1.0; a value stored in
		/// serialized data replaces that default.
		/// </summary>
		public float transitionExitTime = 1.0f; //transition Exit Time
	}

	#endregion

	#region State Indexes																						//_________________________________

	/// <summary>
	/// Four foot-placement phases plus None. As a plain enum the members take the values 0 to 4 in
	/// declaration order, so None is 4 and a default WalkCycleState is ClosedRight.
	/// </summary>
	public enum WalkCycleState
	{
		ClosedRight,
		OpenRight,
		ClosedLeft,
		OpenLeft,
		None
	}

	//!!! new state in animator also needs to be assigned to one of the 5 option lists for getting IK position for weapons	 !!!//

	public int torsoIdleState;
	/// <summary>
	/// Hash of the Idle state on UpperTorsoLayer, not Base Layer. Like torsoIdleState on
	/// TorsoLayer, it sits in allIdleStates even though a full-path hash only matches state info
	/// read from its own layer.
	/// </summary>
	public int torsoNoHeadIdleState;
	/// <summary>
	/// Set by DefineAllIdleStates and read again by DefineAllWeightedStates, so this hash ends up
	/// both in allIdleStates and in allWeigthedIdleStates.
	/// </summary>
	public int idleState;
	public int idleOnPhoneState;

	/// <summary>
	/// Seated idles land in allIdleStates only; DefineAllWeightedStates picks none of them,
	/// including the on-phone variants.
	/// </summary>
	public int sitChairIdleState;
	public int sitChairIdleOnPhoneState;
	public int sitCouchLeftIdleState;
	public int sitCouchLeftIdleOnPhoneState;
	public int sitCouchRightIdleState;
	public int sitCouchRightIdleOnPhoneState;
	public int sitCouchStressedIdleState;
	public int sitIdleTableState;
	public int sitIdleTableOnPhoneState;

	/// <summary>
	/// Its path sits under TalkTo.AnimatedScripts, but it is hashed through AddToAllIdleAnimStates.
	/// It therefore counts as a plain idle and is absent from allTalkToIdleStates.
	/// </summary>
	public int askAboutElizabethIntroLivedOfficeFlashbackIdleState;
	public int passOut_Standing_BloodLoss_IdleState;
	public int passOut_Standing_Handcuffed_BloodLoss_IdleState;
	public int getUp_CutHandcuffs_PassOut_IdleState;
	public int getUp_Electrocuted_PassOut_IdleState;
    public int getUp_Handcuffed_PassOut_IdleState;

    /// <summary>
    /// The left and right lay-down idles and their five numbered pass-out variants each hash a
    /// separate leaf path. Comparing against one of these fields matches only that exact variant,
    /// not the whole group.
    /// </summary>
    public int layDownIdleLeftState;
	public int layDown_PassOut_01_IdleLeftState;
	public int layDown_PassOut_02_IdleLeftState;
	public int layDown_PassOut_03_IdleLeftState;
	public int layDown_PassOut_04_IdleLeftState;
	public int layDown_PassOut_05_IdleLeftState;
	public int layDownIdleRightState;
	public int layDown_PassOut_01_IdleRightState;
	public int layDown_PassOut_02_IdleRightState;
	public int layDown_PassOut_03_IdleRightState;
	public int layDown_PassOut_04_IdleRightState;
	public int layDown_PassOut_05_IdleRightState;
	public int layDownWaitIdleState;
	public int getOnKneesIdleState;

	/// <summary>
	/// Reading idles live in allIdleStates, while the matching ReadBook _End states are hashed
	/// separately into allTransitionWithObjectToIdleStates and have no fields.
	/// </summary>
	public int readingChairIdleState;
	public int readingCouchLeftIdleState;
	public int readingCouchRightIdleState;

	public int eatingIdleState;
	/// <summary>
	/// Assigned directly in DefineAnimationStates rather than through an Add helper. Its path is
	/// the same one hashed into allTransitionWithObjectToIdleStates, so this field equals that list
	/// entry.
	/// </summary>
	public int eatingMeal_End_SpoonToTable;

	/// <summary>
	/// All three mirror idles are also copied into allWeigthedIdleStates after DefineAllIdleStates
	/// sets them.
	/// </summary>
	public int useMirrorGuiltyIdleState;
	public int useMirrorInnocentIdleState;
	public int useMirrorOfficeInnocentIdleState;

	public int onTheFloor_Handcuffed_Idle;
	public int onTheFloor_Handcuffed_Unconscious_Idle;
	public int isLockedIdleState;
	public int lockIdleState;
	public int onTheFloor_PassedOut_Idle;
	public int passOut_Handcuffed_OnTheFloorIdle;
	public int onTheFloor_Unconscious_Idle;
	public int onTheFloor_Electrocuted_Idle;

	/// <summary>
	/// The default container, fridge, cabinet, toilet and drawer idles go into both allIdleStates
	/// and the weighted list. The three ventilation idles, from the same OpenContainer state
	/// machine, go into allIdleStates only.
	/// </summary>
	public int useContainerIdleState;
	public int useVentilationEntryIdleState;
	public int useVentilationBedroomIdleState;
	public int useVentilationBathroomIdleState;
	public int useFridgeIdleState;
	public int useCabinetIdleState;
	public int useToiletIdleState;
	public int useDrawerIdleState;

	/// <summary>
	/// searchActorIdleState and both aim idles are also weighted.
	/// </summary>
	public int searchActorIdleState;
	public int aimIdleState;
	public int aimHeadIdleState;

	/// <summary>
	/// Start and action idles for both participants of the struggle; each goes into allIdleStates
	/// and none into the weighted list.
	/// </summary>
	public int struggleFatherStartIdle;
	public int strugglePlayerStartIdle;
	public int struggleFatherActionIdle;
	public int strugglePlayerActionIdle;

	public int suffocateOfficeDreamFatherIdle;
	public int suffocateOfficeDreamPlayerIdle;
	public int suffocateOfficeRealFatherIdle;
	public int suffocateOfficeRealPlayerIdle;

	/// <summary>
	/// Both hug idles and both give-object idles are also weighted.
	/// </summary>
	public int hugFatherIdle;
	public int hugPlayerIdle;
	public int giveObjectIdleState;
	public int giveObjectMugIdleState;
	/// <summary>
	/// Of the six observe idles, only the standing ones (observeObjectIdle and
	/// observeObjectNPCIdle) are weighted; the seated observe idles are idle-only.
	/// </summary>
	public int observeObjectIdle; //OBS
	public int observeObjectNPCIdle; //OBS
	public int observeObjectSitChairIdle; //OBS
	public int observeObjectSitCouchLeftIdle; //OBS
	public int observeObjectSitCouchRightIdle; //OBS
	public int observeObjectSitTableIdle; //OBS

	/// <summary>
	/// Numbered 02 to 05. Each is its own leaf state under Attacked.KnifeAttacked_Wife, so no
	/// single field covers the whole sequence.
	/// </summary>
	public int knifeAttackWife_02_Idle;
	public int knifeAttackWife_03_Idle;
	public int knifeAttackWife_04_Idle;
	public int knifeAttackWife_05_Idle;

	/// <summary>
	/// isStabbedStanding_Idle hashes a KnifeAttacked path and the isShot fields hash IsShot paths;
	/// all of them are in allIdleStates and none is weighted.
	/// </summary>
	public int isStabbedStanding_Idle;
	public int isShotOnTheFloor_Handcuffed_Head01_Idle;
	public int isShotOnTheFloor_Handcuffed_Head02_Idle;
	public int isShotOnTheFloor_Handcuffed_Torso01_Idle;
	public int isShotOnTheFloor_Handcuffed_Torso02_Idle;
	public int isShotStanding_Idle;
	public int isShotStandingHandcuffed_Idle;

	public int suicide_Fail_Start;
	public int suicide_Fail_End;
	public int suicide_Success_Start;
	public int suicide_Success_End;

	public int suicide_Success_02_Start;
	public int suicide_Success_02_End;

	public int makeWifeDeathAccidental_BedLeft_IdleState;
	public int makeWifeDeathAccidental_BedRight_IdleState;
    public int makeWifeDeathAccidental_Handcuffed_IdleState;
	public int makeWifeDeathAccidental_PassedOut_IdleState;

	#endregion

	#region TalkTo																								//_________________________________

	/// <summary>
	/// Talk fields come in pairs per posture and mood. The _Listen field hashes the .Listen leaf
	/// and the _Idle field hashes the .Neutral leaf of the same sub-state machine; both are added
	/// to allTalkToIdleStates.
	/// </summary>
	public int talk_Standing_Neutral_Listen;
	public int talk_Standing_Neutral_Idle;

	public int talk_Standing_Stressed_Listen;
	public int talk_Standing_Stressed_Idle;

	public int talk_Standing_Angry_Listen;
	public int talk_Standing_Angry_Idle;

	/// <summary>
	/// OnKnees has only Neutral and Angry pairs; DefineTalkToIdleStates hashes no Stressed variant
	/// for it.
	/// </summary>
	public int talk_OnKnees_Neutral_Listen;
	public int talk_OnKnees_Neutral_Idle;

	public int talk_OnKnees_Angry_Listen;
	public int talk_OnKnees_Angry_Idle;

	public int talk_OnTheFloor_Neutral_Listen;
	public int talk_OnTheFloor_Neutral_Idle;

	public int talk_OnTheFloor_Stressed_Listen;
	public int talk_OnTheFloor_Stressed_Idle;

	public int talk_OnTheFloor_Angry_Listen;
	public int talk_OnTheFloor_Angry_Idle;

	public int talk_Chair_Neutral_Listen;
	public int talk_Chair_Neutral_Idle;

	public int talk_Chair_Stressed_Listen;
	public int talk_Chair_Stressed_Idle;

	public int talk_Chair_Angry_Listen;
	public int talk_Chair_Angry_Idle;

	public int talk_CouchStanding_Neutral_Listen;
	public int talk_CouchStanding_Neutral_Idle;

	public int talk_CouchStanding_Stressed_Listen;
	public int talk_CouchStanding_Stressed_Idle;

	public int talk_CouchStanding_Angry_Listen;
	public int talk_CouchStanding_Angry_Idle;

	public int talk_CouchLeft_Right_Neutral_Listen;
	public int talk_CouchLeft_Right_Neutral_Idle;

	public int talk_CouchLeft_Right_Stressed_Listen;
	public int talk_CouchLeft_Right_Stressed_Idle;

	public int talk_CouchLeft_Right_Angry_Listen;
	public int talk_CouchLeft_Right_Angry_Idle;

	public int talk_CouchRight_Left_Neutral_Listen;
	public int talk_CouchRight_Left_Neutral_Idle;

	public int talk_CouchRight_Left_Stressed_Listen;
	public int talk_CouchRight_Left_Stressed_Idle;

	public int talk_CouchRight_Left_Angry_Listen;
	public int talk_CouchRight_Left_Angry_Idle;

	public int talk_CouchStressed_Neutral_Listen;
	public int talk_CouchStressed_Neutral_Idle;

	public int talk_TableLeft_Neutral_Listen;
	public int talk_TableLeft_Neutral_Idle;

	public int talk_TableLeft_Stressed_Listen;
	public int talk_TableLeft_Stressed_Idle;

	public int talk_TableLeft_Angry_Listen;
	public int talk_TableLeft_Angry_Idle;

	public int talk_TableRight_Neutral_Listen;
	public int talk_TableRight_Neutral_Idle;

	public int talk_TableRight_Stressed_Listen;
	public int talk_TableRight_Stressed_Idle;

	public int talk_TableRight_Angry_Listen;
	public int talk_TableRight_Angry_Idle;

	public int talk_TableFront_Neutral_Listen;
	public int talk_TableFront_Neutral_Idle;

	public int talk_TableFront_Stressed_Listen;
	public int talk_TableFront_Stressed_Idle;

	public int talk_TableFront_Angry_Listen;
	public int talk_TableFront_Angry_Idle;

	public int talk_LayingDown_Neutral_Listen;
	public int talk_LayingDown_Neutral_Idle;

	/// <summary>
	/// Despite the Stressed name, DefineTalkToIdleStates fills this pair from the
	/// LayingDown.Inviting state machine.
	/// </summary>
	public int talk_LayingDown_Stressed_Listen;
	public int talk_LayingDown_Stressed_Idle;

	public int talk_LayingDown_Angry_Listen;
	public int talk_LayingDown_Angry_Idle;

	/// <summary>
	/// Talking-to-self has a single Neutral pair, hashed from the Standing_TalkingToSelf state
	/// machine.
	/// </summary>
	public int talk_StandingSelf_Neutral_Listen;
	public int talk_StandingSelf_Neutral_Idle;

	#endregion

	#region Locomotion WalkRun																					//_________________________________

	/// <summary>
	/// The three WalkRun states are hashed directly in DefineAnimationStates and added to no list,
	/// so code can only test for them by comparing against these fields.
	/// </summary>
	public int walkRunState;
	public int walkRun_LockActor_State;
	public int walkRun_LockedActor_State;
	/// <summary>
	/// Side steps and on-spot turns are named for left directions only, and every one of them is
	/// hashed through AddToAllMirroredAnimStates.
	/// </summary>
	public int sideStep_Forward_Left45;
	public int sideStep_Forward_Left90;
	public int sideStep_Forward_Left135;
	public int sideStep_Back_Left45;
	public int sideStep_Back_Left90;
	public int sideStep_Back_Left135;
	public int sideStep_Left45_Forward;
	public int sideStep_Left45_Right45;
	public int sideStep_Left45_Right90;
	public int sideStep_Left45_Right135;
	public int sideStep_Left45_Back;
	public int sideStep_Left45_Left45;
	public int sideStep_Left45_Left90;
	public int sideStep_Left45_Left135;
	public int sideStep_Left90_Forward;
	public int sideStep_Left90_Right45;
	public int sideStep_Left90_Right90;
	public int sideStep_Left90_Right135;
	public int sideStep_Left90_Back;
	public int sideStep_Left90_Left45;
	public int sideStep_Left90_Left90;
	public int sideStep_Left90_Left135;
	public int sideStep_Left135_Forward;
	public int sideStep_Left135_Right45;
	public int sideStep_Left135_Right90;
	public int sideStep_Left135_Right135;
	public int sideStep_Left135_Back;
	public int sideStep_Left135_Left45;
	public int sideStep_Left135_Left90;
	public int sideStep_Left135_Left135;
	public int turnSpot_Left_22;
	public int turnSpot_Left_45;
	public int turnSpot_Left_90;
	public int turnSpot_Left_135;
	public int turnSpot_Left_180;
	/// <summary>
	/// Walk stops are indexed by left turn angle and by the four WalkCycleState foot phases (None
	/// excluded). That gives 4 × 4 = 16 fields, all in allMirroredStates.
	/// </summary>
	public int walkStop_Left45_ClosedRight;
	public int walkStop_Left45_OpenRight;
	public int walkStop_Left45_ClosedLeft;
	public int walkStop_Left45_OpenLeft;
	public int walkStop_Left90_ClosedRight;
	public int walkStop_Left90_OpenRight;
	public int walkStop_Left90_ClosedLeft;
	public int walkStop_Left90_OpenLeft;
	public int walkStop_Left135_ClosedRight;
	public int walkStop_Left135_OpenRight;
	public int walkStop_Left135_ClosedLeft;
	public int walkStop_Left135_OpenLeft;
	public int walkStop_Left180_ClosedRight;
	public int walkStop_Left180_OpenRight;
	public int walkStop_Left180_ClosedLeft;
	public int walkStop_Left180_OpenLeft;

	#endregion

	#region Define States/Indexes																				//_________________________________
	//!!! new state in animator also needs to be assigned to one of these option lists for getting IK position for weapons	 !!!//
	public List<int> allIdleStates = new List<int>();
	/// <summary>
	/// Filled only by DefineTalkToIdleStates, which keeps talk idles separate from allIdleStates.
	/// </summary>
	public List<int> allTalkToIdleStates = new List<int>();
	/// <summary>
	/// Filled from the WaitForActor paths; these hashes are kept only in this list, with no
	/// matching fields.
	/// </summary>
	public List<int> allWaitStates = new List<int>();
	/// <summary>
	/// Holds the hashes of the ReadBook _End and EatMeal_End states listed in
	/// DefineAllTransitionWithObjectToIdleStates.
	/// </summary>
	public List<int> allTransitionWithObjectToIdleStates = new List<int>();
	/// <summary>
	/// A subset of allIdleStates chosen by DefineAllWeightedStates. It holds copies of field
	/// values, so it is only correct if those fields were set beforehand.
	/// </summary>
	public List<int> allWeigthedIdleStates = new List<int>();

	/// <summary>
	/// Catalog searched by both lookup methods. DefineAnimationStates neither clears nor fills it,
	/// so its entries persist across calls as serialized data.
	/// </summary>
	public List<AnimationStateCatalog> allAnimStates = new List<AnimationStateCatalog>();

	/// <summary>
	/// Filled only by DefineAllMirroredStates with the walk-stop, turn-on-spot and side-step
	/// hashes.
	/// </summary>
	public List<int> allMirroredStates = new List<int>();

	//Initialization																							//_________________________________
	public void InitializeAnimationManager()
    {
		// Only validates and builds nothing: it logs one error if any of the seven lists is empty.
		// The six category lists must already be filled by DefineAnimationStates or by serialized
		// data. allAnimStates must also hold at least one record, even though
		// DefineAnimationStates never adds to it.
		if(allAnimStates.Count == 0 || allIdleStates.Count == 0 || allTalkToIdleStates.Count == 0 || allWeigthedIdleStates.Count == 0 || allMirroredStates.Count == 0 || allWaitStates.Count == 0 || allTransitionWithObjectToIdleStates.Count == 0)
        {
			// Logging does not stop execution. Callers carry on with whatever the lists hold, and
			// lookups against an empty list simply find nothing.
			Debug.LogError("InitializeAnimationManager() ERROR: Some lists have not been generated and are empty!");
        }
    }

	/// <summary>
	/// Collects waiting poses for three standing roles and for the table, couch and chair seats,
	/// plus looping variants of the standing ones. AddToAllWaitAnimStates returns nothing, so no
	/// field records these hashes.
	/// </summary>
	private void DefineAllWaitStates()
	{
		AddToAllWaitAnimStates("Base Layer.WaitForActor.Standing_Player");
		AddToAllWaitAnimStates("Base Layer.WaitForActor.Standing_Cop");
		AddToAllWaitAnimStates("Base Layer.WaitForActor.Standing_Wife");
		AddToAllWaitAnimStates("Base Layer.WaitForActor.SitTable_Left");
		AddToAllWaitAnimStates("Base Layer.WaitForActor.SitTable_Right");
		AddToAllWaitAnimStates("Base Layer.WaitForActor.SitTable_Front");
		AddToAllWaitAnimStates("Base Layer.WaitForActor.SitCouch_Left_RightSitting");
		AddToAllWaitAnimStates("Base Layer.WaitForActor.SitCouch_Right_LeftSitting");
		AddToAllWaitAnimStates("Base Layer.WaitForActor.SitCouch_Front");
		AddToAllWaitAnimStates("Base Layer.WaitForActor.SitChair");

        // The _Loop variants are separate Animator states with their own hashes, so a check
        // against allWaitStates matches both the plain and the looping state.
        AddToAllWaitAnimStates("Base Layer.WaitForActor.Standing_Player_Loop");
        AddToAllWaitAnimStates("Base Layer.WaitForActor.Standing_Cop_Loop");
        AddToAllWaitAnimStates("Base Layer.WaitForActor.Standing_Wife_Loop");
    }

	/// <summary>
	/// Each call hashes a TalkTo path, appends it to allTalkToIdleStates and stores the returned
	/// hash in the named field. Field and list therefore agree after this method runs.
	/// </summary>
	private void DefineTalkToIdleStates()
	{
		talk_Standing_Neutral_Listen = AddToAllTalkIdleAnimStates("Base Layer.TalkTo.Standing.Neutral.Listen");
		talk_Standing_Neutral_Idle = AddToAllTalkIdleAnimStates("Base Layer.TalkTo.Standing.Neutral.Neutral");

		talk_Standing_Stressed_Listen = AddToAllTalkIdleAnimStates("Base Layer.TalkTo.Standing.Stressed.Listen");
		talk_Standing_Stressed_Idle = AddToAllTalkIdleAnimStates("Base Layer.TalkTo.Standing.Stressed.Neutral");

		talk_Standing_Angry_Listen = AddToAllTalkIdleAnimStates("Base Layer.TalkTo.Standing.Angry.Listen");
		talk_Standing_Angry_Idle = AddToAllTalkIdleAnimStates("Base Layer.TalkTo.Standing.Angry.Neutral");

		talk_OnKnees_Neutral_Listen = AddToAllTalkIdleAnimStates("Base Layer.TalkTo.OnKnees.Neutral.Listen");
		talk_OnKnees_Neutral_Idle = AddToAllTalkIdleAnimStates("Base Layer.TalkTo.OnKnees.Neutral.Neutral");

		talk_OnKnees_Angry_Listen = AddToAllTalkIdleAnimStates("Base Layer.TalkTo.OnKnees.Angry.Listen");
		talk_OnKnees_Angry_Idle = AddToAllTalkIdleAnimStates("Base Layer.TalkTo.OnKnees.Angry.Neutral");

		talk_OnTheFloor_Neutral_Listen = AddToAllTalkIdleAnimStates("Base Layer.TalkTo.OnTheFloor.Neutral.Listen");
		talk_OnTheFloor_Neutral_Idle = AddToAllTalkIdleAnimStates("Base Layer.TalkTo.OnTheFloor.Neutral.Neutral");

		talk_OnTheFloor_Stressed_Listen = AddToAllTalkIdleAnimStates("Base Layer.TalkTo.OnTheFloor.Stressed.Listen");
		talk_OnTheFloor_Stressed_Idle = AddToAllTalkIdleAnimStates("Base Layer.TalkTo.OnTheFloor.Stressed.Neutral");

		talk_OnTheFloor_Angry_Listen = AddToAllTalkIdleAnimStates("Base Layer.TalkTo.OnTheFloor.Angry.Listen");
		talk_OnTheFloor_Angry_Idle = AddToAllTalkIdleAnimStates("Base Layer.TalkTo.OnTheFloor.Angry.Neutral");

		talk_Chair_Neutral_Listen = AddToAllTalkIdleAnimStates("Base Layer.TalkTo.Chair.Neutral.Listen");
		talk_Chair_Neutral_Idle = AddToAllTalkIdleAnimStates("Base Layer.TalkTo.Chair.Neutral.Neutral");

		talk_Chair_Stressed_Listen = AddToAllTalkIdleAnimStates("Base Layer.TalkTo.Chair.Stressed.Listen");
		talk_Chair_Stressed_Idle = AddToAllTalkIdleAnimStates("Base Layer.TalkTo.Chair.Stressed.Neutral");

		talk_Chair_Angry_Listen = AddToAllTalkIdleAnimStates("Base Layer.TalkTo.Chair.Angry.Listen");
		talk_Chair_Angry_Idle = AddToAllTalkIdleAnimStates("Base Layer.TalkTo.Chair.Angry.Neutral");

		talk_CouchStanding_Neutral_Listen = AddToAllTalkIdleAnimStates("Base Layer.TalkTo.CouchStanding.Neutral.Listen");
		talk_CouchStanding_Neutral_Idle = AddToAllTalkIdleAnimStates("Base Layer.TalkTo.CouchStanding.Neutral.Neutral");

		talk_CouchStanding_Stressed_Listen = AddToAllTalkIdleAnimStates("Base Layer.TalkTo.CouchStanding.Stressed.Listen");
		talk_CouchStanding_Stressed_Idle = AddToAllTalkIdleAnimStates("Base Layer.TalkTo.CouchStanding.Stressed.Neutral");

		talk_CouchStanding_Angry_Listen = AddToAllTalkIdleAnimStates("Base Layer.TalkTo.CouchStanding.Angry.Listen");
		talk_CouchStanding_Angry_Idle = AddToAllTalkIdleAnimStates("Base Layer.TalkTo.CouchStanding.Angry.Neutral");

		talk_CouchLeft_Right_Neutral_Listen = AddToAllTalkIdleAnimStates("Base Layer.TalkTo.CouchLeft_RightSitting.Neutral.Listen");
		talk_CouchLeft_Right_Neutral_Idle = AddToAllTalkIdleAnimStates("Base Layer.TalkTo.CouchLeft_RightSitting.Neutral.Neutral");

		talk_CouchLeft_Right_Stressed_Listen = AddToAllTalkIdleAnimStates("Base Layer.TalkTo.CouchLeft_RightSitting.Stressed.Listen");
		talk_CouchLeft_Right_Stressed_Idle = AddToAllTalkIdleAnimStates("Base Layer.TalkTo.CouchLeft_RightSitting.Stressed.Neutral");

		talk_CouchLeft_Right_Angry_Listen = AddToAllTalkIdleAnimStates("Base Layer.TalkTo.CouchLeft_RightSitting.Angry.Listen");
		talk_CouchLeft_Right_Angry_Idle = AddToAllTalkIdleAnimStates("Base Layer.TalkTo.CouchLeft_RightSitting.Angry.Neutral");

		talk_CouchRight_Left_Neutral_Listen = AddToAllTalkIdleAnimStates("Base Layer.TalkTo.CouchRight_LeftSitting.Neutral.Listen");
		talk_CouchRight_Left_Neutral_Idle = AddToAllTalkIdleAnimStates("Base Layer.TalkTo.CouchRight_LeftSitting.Neutral.Neutral");

		talk_CouchRight_Left_Stressed_Listen = AddToAllTalkIdleAnimStates("Base Layer.TalkTo.CouchRight_LeftSitting.Stressed.Listen");
		talk_CouchRight_Left_Stressed_Idle = AddToAllTalkIdleAnimStates("Base Layer.TalkTo.CouchRight_LeftSitting.Stressed.Neutral");

		talk_CouchRight_Left_Angry_Listen = AddToAllTalkIdleAnimStates("Base Layer.TalkTo.CouchRight_LeftSitting.Angry.Listen");
		talk_CouchRight_Left_Angry_Idle = AddToAllTalkIdleAnimStates("Base Layer.TalkTo.CouchRight_LeftSitting.Angry.Neutral");

		talk_CouchStressed_Neutral_Listen = AddToAllTalkIdleAnimStates("Base Layer.TalkTo.CouchStressed.Neutral.Listen");
		talk_CouchStressed_Neutral_Idle = AddToAllTalkIdleAnimStates("Base Layer.TalkTo.CouchStressed.Neutral.Neutral");

		talk_TableLeft_Neutral_Listen = AddToAllTalkIdleAnimStates("Base Layer.TalkTo.Table_LeftStanding.Neutral.Listen");
		talk_TableLeft_Neutral_Idle = AddToAllTalkIdleAnimStates("Base Layer.TalkTo.Table_LeftStanding.Neutral.Neutral");

		talk_TableLeft_Stressed_Listen = AddToAllTalkIdleAnimStates("Base Layer.TalkTo.Table_LeftStanding.Stressed.Listen");
		talk_TableLeft_Stressed_Idle = AddToAllTalkIdleAnimStates("Base Layer.TalkTo.Table_LeftStanding.Stressed.Neutral");

		talk_TableLeft_Angry_Listen = AddToAllTalkIdleAnimStates("Base Layer.TalkTo.Table_LeftStanding.Angry.Listen");
		talk_TableLeft_Angry_Idle = AddToAllTalkIdleAnimStates("Base Layer.TalkTo.Table_LeftStanding.Angry.Neutral");

		talk_TableRight_Neutral_Listen = AddToAllTalkIdleAnimStates("Base Layer.TalkTo.Table_RightStanding.Neutral.Listen");
		talk_TableRight_Neutral_Idle = AddToAllTalkIdleAnimStates("Base Layer.TalkTo.Table_RightStanding.Neutral.Neutral");

		talk_TableRight_Stressed_Listen = AddToAllTalkIdleAnimStates("Base Layer.TalkTo.Table_RightStanding.Stressed.Listen");
		talk_TableRight_Stressed_Idle = AddToAllTalkIdleAnimStates("Base Layer.TalkTo.Table_RightStanding.Stressed.Neutral");

		talk_TableRight_Angry_Listen = AddToAllTalkIdleAnimStates("Base Layer.TalkTo.Table_RightStanding.Angry.Listen");
		talk_TableRight_Angry_Idle = AddToAllTalkIdleAnimStates("Base Layer.TalkTo.Table_RightStanding.Angry.Neutral");

		talk_TableFront_Neutral_Listen = AddToAllTalkIdleAnimStates("Base Layer.TalkTo.Table_Front.Neutral.Listen");
		talk_TableFront_Neutral_Idle = AddToAllTalkIdleAnimStates("Base Layer.TalkTo.Table_Front.Neutral.Neutral");

		talk_TableFront_Stressed_Listen = AddToAllTalkIdleAnimStates("Base Layer.TalkTo.Table_Front.Stressed.Listen");
		talk_TableFront_Stressed_Idle = AddToAllTalkIdleAnimStates("Base Layer.TalkTo.Table_Front.Stressed.Neutral");

		talk_TableFront_Angry_Listen = AddToAllTalkIdleAnimStates("Base Layer.TalkTo.Table_Front.Angry.Listen");
		talk_TableFront_Angry_Idle = AddToAllTalkIdleAnimStates("Base Layer.TalkTo.Table_Front.Angry.Neutral");

		talk_LayingDown_Neutral_Listen = AddToAllTalkIdleAnimStates("Base Layer.TalkTo.LayingDown.Neutral.Listen");
		talk_LayingDown_Neutral_Idle = AddToAllTalkIdleAnimStates("Base Layer.TalkTo.LayingDown.Neutral.Neutral");

		talk_LayingDown_Stressed_Listen = AddToAllTalkIdleAnimStates("Base Layer.TalkTo.LayingDown.Inviting.Listen");
		talk_LayingDown_Stressed_Idle = AddToAllTalkIdleAnimStates("Base Layer.TalkTo.LayingDown.Inviting.Neutral");

		talk_LayingDown_Angry_Listen = AddToAllTalkIdleAnimStates("Base Layer.TalkTo.LayingDown.Angry.Listen");
		talk_LayingDown_Angry_Idle = AddToAllTalkIdleAnimStates("Base Layer.TalkTo.LayingDown.Angry.Neutral");

		talk_StandingSelf_Neutral_Listen = AddToAllTalkIdleAnimStates("Base Layer.TalkTo.Standing_TalkingToSelf.Neutral.Listen");
		talk_StandingSelf_Neutral_Idle = AddToAllTalkIdleAnimStates("Base Layer.TalkTo.Standing_TalkingToSelf.Neutral.Neutral");
	}


	//Define All Animation States and Hashes																//_________________________________
	public void DefineAnimationStates()
	{
		// Clearing first keeps repeated calls from appending duplicate hashes, because every Add
		// helper uses List.Add without checking membership. allAnimStates is not cleared here and
		// keeps its contents.
		allIdleStates.Clear();
		allTalkToIdleStates.Clear();
		allWeigthedIdleStates.Clear();
		allMirroredStates.Clear();
		allWaitStates.Clear();
		allTransitionWithObjectToIdleStates.Clear();

		// Must come before DefineAllWeightedStates, because that step reads idleState,
		// useFridgeIdleState and the other idle fields. If it ran later, the weighted list would
		// hold whatever those fields held before, which is 0 on a new component.
		DefineAllIdleStates();

		// The mirrored, talk and wait steps each write only their own fields and list, so their
		// order relative to one another does not change the result.
		DefineAllMirroredStates();

		DefineTalkToIdleStates();

		DefineAllWaitStates();

		DefineAllWeightedStates();

		// Transition hashes are computed from literal paths rather than fields, so this step has
		// no ordering requirement.
		DefineAllTransitionWithObjectToIdleStates();

		//add locomotion states																				//_________________________________
		walkRunState = Animator.StringToHash("Base Layer.Locomotion.Walk.WalkRun");
		// LockActor and IsLocked locomotion use their own state machines, so each WalkRun leaf has
		// a distinct full path and is stored and compared separately from walkRunState.
		walkRun_LockActor_State = Animator.StringToHash("Base Layer.Locomotion_LockActor.Walk.WalkRun");
		walkRun_LockedActor_State = Animator.StringToHash("Base Layer.Locomotion_IsLocked.Walk.WalkRun");

		// Same path as the last entry added by DefineAllTransitionWithObjectToIdleStates, so this
		// field holds a hash that is already in that list.
		eatingMeal_End_SpoonToTable = Animator.StringToHash("Base Layer.Eating.EatMeal_End_SpoonToTable");
	}

	/// <summary>
	/// Lists the exit states for reading (chair, left couch, right couch) and for eating (spoon to
	/// inventory, spoon to table); of these, only the spoon-to-table state is also kept in a field.
	/// </summary>
	private void DefineAllTransitionWithObjectToIdleStates()
	{
		allTransitionWithObjectToIdleStates.Add(Animator.StringToHash("Base Layer.Reading.ReadBook_Chair_End"));
		allTransitionWithObjectToIdleStates.Add(Animator.StringToHash("Base Layer.Reading.ReadBook_CouchLeft_End"));
		allTransitionWithObjectToIdleStates.Add(Animator.StringToHash("Base Layer.Reading.ReadBook_CouchRight_End"));

		allTransitionWithObjectToIdleStates.Add(Animator.StringToHash("Base Layer.Eating.EatMeal_End_SpoonToInventory"));
		allTransitionWithObjectToIdleStates.Add(Animator.StringToHash("Base Layer.Eating.EatMeal_End_SpoonToTable"));
	}

	/// <summary>
	/// Copies 19 idle hashes from fields rather than hashing paths again, so every entry is also
	/// present in allIdleStates. If DefineAllIdleStates had not yet run, each entry would be a
	/// stale field value.
	/// </summary>
	private void DefineAllWeightedStates()
	{
		allWeigthedIdleStates.Add(idleState);
		allWeigthedIdleStates.Add(idleOnPhoneState);
		allWeigthedIdleStates.Add(useMirrorGuiltyIdleState);
		allWeigthedIdleStates.Add(useMirrorInnocentIdleState);
		allWeigthedIdleStates.Add(useMirrorOfficeInnocentIdleState);
		allWeigthedIdleStates.Add(useContainerIdleState);
		allWeigthedIdleStates.Add(useFridgeIdleState);
		allWeigthedIdleStates.Add(useCabinetIdleState);
		allWeigthedIdleStates.Add(useToiletIdleState);
		allWeigthedIdleStates.Add(useDrawerIdleState);
		allWeigthedIdleStates.Add(searchActorIdleState);
		allWeigthedIdleStates.Add(aimIdleState);
		allWeigthedIdleStates.Add(aimHeadIdleState);
		allWeigthedIdleStates.Add(hugFatherIdle);
		allWeigthedIdleStates.Add(hugPlayerIdle);
		allWeigthedIdleStates.Add(giveObjectIdleState);
		allWeigthedIdleStates.Add(giveObjectMugIdleState);
		allWeigthedIdleStates.Add(observeObjectIdle);
		allWeigthedIdleStates.Add(observeObjectNPCIdle);
	}

	/// <summary>
	/// Each line hashes one full state path and stores it both in a field and in allIdleStates
	/// through AddToAllIdleAnimStates. Paths must spell the layer, sub-state machine and state
	/// names exactly as in the Animator, since a different string yields a different hash.
	/// </summary>
	private void DefineAllIdleStates()
	{
		idleState = AddToAllIdleAnimStates("Base Layer.Idle");
		idleOnPhoneState = AddToAllIdleAnimStates("Base Layer.Idle_OnPhone");
		// These two torso entries use layer names other than Base Layer, so allIdleStates holds
		// states from three layers.
		torsoIdleState = AddToAllIdleAnimStates("TorsoLayer.Idle");
		torsoNoHeadIdleState = AddToAllIdleAnimStates("UpperTorsoLayer.Idle");

		sitCouchLeftIdleState = AddToAllIdleAnimStates("Base Layer.SitDown.Sit_CouchLeft_Idle");
		sitCouchLeftIdleOnPhoneState = AddToAllIdleAnimStates("Base Layer.SitDown.Sit_CouchLeft_Idle_OnPhone");

		sitCouchRightIdleState = AddToAllIdleAnimStates("Base Layer.SitDown.Sit_CouchRight_Idle");
		sitCouchRightIdleOnPhoneState = AddToAllIdleAnimStates("Base Layer.SitDown.Sit_CouchRight_Idle_OnPhone");

		sitCouchStressedIdleState = AddToAllIdleAnimStates("Base Layer.SitDown.Sit_CouchStressed_Idle");

		sitChairIdleState = AddToAllIdleAnimStates("Base Layer.SitDown.Sit_Chair_Idle");
		sitChairIdleOnPhoneState = AddToAllIdleAnimStates("Base Layer.SitDown.Sit_Chair_Idle_OnPhone");

		sitIdleTableState = AddToAllIdleAnimStates("Base Layer.SitDown.SitTable_Idle");
		sitIdleTableOnPhoneState = AddToAllIdleAnimStates("Base Layer.SitDown.SitTable_Idle_OnPhone");

		//Animated Scripts idle states
		askAboutElizabethIntroLivedOfficeFlashbackIdleState = AddToAllIdleAnimStates("Base Layer.TalkTo.AnimatedScripts.AskAboutElizabethIntro_livedOfficeFlashback_Idle");
		passOut_Standing_BloodLoss_IdleState = AddToAllIdleAnimStates("Base Layer.PassOut.Standing_BloodLoss_Idle");
		passOut_Standing_Handcuffed_BloodLoss_IdleState = AddToAllIdleAnimStates("Base Layer.PassOut.Standing_Handcuffed_BloodLoss_Idle");
		getUp_CutHandcuffs_PassOut_IdleState = AddToAllIdleAnimStates("Base Layer.PassOut.GetUp_CutHandcuffs_PassOut_Idle");
		getUp_Electrocuted_PassOut_IdleState = AddToAllIdleAnimStates("Base Layer.PassOut.GetUp_Electrocuted_PassOut_Idle");
		getUp_Handcuffed_PassOut_IdleState = AddToAllIdleAnimStates("Base Layer.PassOut.Getup_Handcuffed_PassOut_Idle");

		layDownIdleLeftState = AddToAllIdleAnimStates("Base Layer.SitDown.LayDown_Left_Idle");
		layDown_PassOut_01_IdleLeftState = AddToAllIdleAnimStates("Base Layer.SitDown.LayDown_PassOut_Left.01_Idle");
		layDown_PassOut_02_IdleLeftState = AddToAllIdleAnimStates("Base Layer.SitDown.LayDown_PassOut_Left.02_Idle");
		layDown_PassOut_03_IdleLeftState = AddToAllIdleAnimStates("Base Layer.SitDown.LayDown_PassOut_Left.03_Idle");
		layDown_PassOut_04_IdleLeftState = AddToAllIdleAnimStates("Base Layer.SitDown.LayDown_PassOut_Left.04_Idle");
		layDown_PassOut_05_IdleLeftState = AddToAllIdleAnimStates("Base Layer.SitDown.LayDown_PassOut_Left.05_Idle");

		layDownIdleRightState = AddToAllIdleAnimStates("Base Layer.SitDown.LayDown_Right_Idle");
		layDown_PassOut_01_IdleRightState = AddToAllIdleAnimStates("Base Layer.SitDown.LayDown_PassOut_Right.01_Idle");
		layDown_PassOut_02_IdleRightState = AddToAllIdleAnimStates("Base Layer.SitDown.LayDown_PassOut_Right.02_Idle");
		layDown_PassOut_03_IdleRightState = AddToAllIdleAnimStates("Base Layer.SitDown.LayDown_PassOut_Right.03_Idle");
		layDown_PassOut_04_IdleRightState = AddToAllIdleAnimStates("Base Layer.SitDown.LayDown_PassOut_Right.04_Idle");
		layDown_PassOut_05_IdleRightState = AddToAllIdleAnimStates("Base Layer.SitDown.LayDown_PassOut_Right.05_Idle");
		layDownWaitIdleState = AddToAllIdleAnimStates("Base Layer.SitDown.LayDownWait_Idle");

		getOnKneesIdleState = AddToAllIdleAnimStates("Base Layer.GetOnKnees.GetOnKnees_Idle");

		readingChairIdleState = AddToAllIdleAnimStates("Base Layer.Reading.ReadBook_Chair_Idle");
		readingCouchLeftIdleState = AddToAllIdleAnimStates("Base Layer.Reading.ReadBook_CouchLeft_Idle");
		readingCouchRightIdleState = AddToAllIdleAnimStates("Base Layer.Reading.ReadBook_CouchRight_Idle");

		eatingIdleState = AddToAllIdleAnimStates("Base Layer.Eating.EatMeal_Idle");

		useMirrorGuiltyIdleState = AddToAllIdleAnimStates("Base Layer.UseMirror.UseMirrorGuiltyIdle");
		useMirrorInnocentIdleState = AddToAllIdleAnimStates("Base Layer.UseMirror.UseMirrorInnocentIdle");
		useMirrorOfficeInnocentIdleState = AddToAllIdleAnimStates("Base Layer.UseMirror.UseMirrorOfficeInnocentIdle");

		onTheFloor_Handcuffed_Idle = AddToAllIdleAnimStates("Base Layer.OnTheFloor.OnTheFloor_Handcuffed_Idle");
		onTheFloor_Handcuffed_Unconscious_Idle = AddToAllIdleAnimStates("Base Layer.OnTheFloor.OnTheFloor_Handcuffed_Unconscious_Idle");
		onTheFloor_Unconscious_Idle = AddToAllIdleAnimStates("Base Layer.OnTheFloor.OnTheFloor_Unconscious_Idle");
		onTheFloor_Electrocuted_Idle = AddToAllIdleAnimStates("Base Layer.OnTheFloor.OnTheFloor_Electrocuted_Idle");
		onTheFloor_PassedOut_Idle = AddToAllIdleAnimStates("Base Layer.OnTheFloor.OnTheFloor_PassedOut_Idle");

		isLockedIdleState = AddToAllIdleAnimStates("Base Layer.IsLocked.Idle");
		lockIdleState = AddToAllIdleAnimStates("Base Layer.LockActor.Idle");

		// The ventilation idles share the OpenContainer state machine with the container idles but
		// are left out of DefineAllWeightedStates.
		useVentilationEntryIdleState = AddToAllIdleAnimStates("Base Layer.OpenContainer.Idle_VentEntry");
		useVentilationBedroomIdleState = AddToAllIdleAnimStates("Base Layer.OpenContainer.Idle_VentBedroom");
		useVentilationBathroomIdleState = AddToAllIdleAnimStates("Base Layer.OpenContainer.Idle_VentBathroom");

		useContainerIdleState = AddToAllIdleAnimStates("Base Layer.OpenContainer.Idle_Default");
		useFridgeIdleState = AddToAllIdleAnimStates("Base Layer.OpenContainer.Idle_Fridge");
		useCabinetIdleState = AddToAllIdleAnimStates("Base Layer.OpenContainer.Idle_Cabinet");
		useToiletIdleState = AddToAllIdleAnimStates("Base Layer.OpenContainer.Idle_Toilet");
		useDrawerIdleState = AddToAllIdleAnimStates("Base Layer.OpenContainer.Idle_Drawer");

		searchActorIdleState = AddToAllIdleAnimStates("Base Layer.SearchActor.SearchActor_Idle");

		aimIdleState = AddToAllIdleAnimStates("Base Layer.AimGun.AimIdle");
		aimHeadIdleState = AddToAllIdleAnimStates("Base Layer.AimGun.AimHeadIdle");

		struggleFatherStartIdle = AddToAllIdleAnimStates("Base Layer.StruggleFather.StruggleFatherStartIdle");
		strugglePlayerStartIdle = AddToAllIdleAnimStates("Base Layer.StruggleFather.StrugglePlayerStartIdle");

		struggleFatherActionIdle = AddToAllIdleAnimStates("Base Layer.StruggleFather.StruggleFatherActionIdle");
		strugglePlayerActionIdle = AddToAllIdleAnimStates("Base Layer.StruggleFather.StrugglePlayerActionIdle");

		suffocateOfficeRealFatherIdle = AddToAllIdleAnimStates("Base Layer.Suffocate.SuffocateOfficeReal_Father_Idle");
		suffocateOfficeRealPlayerIdle = AddToAllIdleAnimStates("Base Layer.Suffocate.SuffocateOfficeReal_Player_Idle");

		suffocateOfficeDreamFatherIdle = AddToAllIdleAnimStates("Base Layer.Suffocate.SuffocateOfficeDream_Father_Idle");
		suffocateOfficeDreamPlayerIdle = AddToAllIdleAnimStates("Base Layer.Suffocate.SuffocateOfficeDream_Player_Idle");

		hugFatherIdle = AddToAllIdleAnimStates("Base Layer.HugFather.Hug_FatherIdle");
		hugPlayerIdle = AddToAllIdleAnimStates("Base Layer.HugFather.Hug_PlayerIdle");

		giveObjectIdleState = AddToAllIdleAnimStates("Base Layer.DialogActions.GiveObject_Idle");
		giveObjectMugIdleState = AddToAllIdleAnimStates("Base Layer.DialogActions.GiveObject_Mug_Idle"); 

		observeObjectIdle = AddToAllIdleAnimStates("Base Layer.ObservePickUp.ObserveStand_Idle");
		observeObjectNPCIdle = AddToAllIdleAnimStates("Base Layer.ObservePickUp.ObserveStandNPC_Idle");
		observeObjectSitChairIdle = AddToAllIdleAnimStates("Base Layer.ObservePickUp.Observe_Chair_Idle");
		observeObjectSitCouchLeftIdle = AddToAllIdleAnimStates("Base Layer.ObservePickUp.Observe_CouchLeft_Idle");
		observeObjectSitCouchRightIdle = AddToAllIdleAnimStates("Base Layer.ObservePickUp.Observe_CouchRight_Idle");
		observeObjectSitTableIdle = AddToAllIdleAnimStates("Base Layer.ObservePickUp.ObserveSitTable_Idle");

		// The knife-attack idle paths sit two state machines deep, under
		// Attacked.KnifeAttacked_Wife.
		knifeAttackWife_02_Idle = AddToAllIdleAnimStates("Base Layer.Attacked.KnifeAttacked_Wife.KnifeAttack_Wife_02_Wife_Idle");
		knifeAttackWife_03_Idle = AddToAllIdleAnimStates("Base Layer.Attacked.KnifeAttacked_Wife.KnifeAttack_Wife_03_Wife_Idle");
		knifeAttackWife_04_Idle = AddToAllIdleAnimStates("Base Layer.Attacked.KnifeAttacked_Wife.KnifeAttack_Wife_04_Wife_Idle");
		knifeAttackWife_05_Idle = AddToAllIdleAnimStates("Base Layer.Attacked.KnifeAttacked_Wife.KnifeAttack_Wife_05_Wife_Idle");

		isStabbedStanding_Idle = AddToAllIdleAnimStates("Base Layer.Attacked.KnifeAttacked.Standing_Handcuffed_Idle");

		isShotOnTheFloor_Handcuffed_Head01_Idle = AddToAllIdleAnimStates("Base Layer.Attacked.IsShot.OnTheFloor_Handcuffed_Head_01_Idle");
		isShotOnTheFloor_Handcuffed_Head02_Idle = AddToAllIdleAnimStates("Base Layer.Attacked.IsShot.OnTheFloor_Handcuffed_Head_02_Idle");
		isShotOnTheFloor_Handcuffed_Torso01_Idle = AddToAllIdleAnimStates("Base Layer.Attacked.IsShot.OnTheFloor_Handcuffed_Torso_01_Idle");
		isShotOnTheFloor_Handcuffed_Torso02_Idle = AddToAllIdleAnimStates("Base Layer.Attacked.IsShot.OnTheFloor_Handcuffed_Torso_02_Idle");

		isShotStanding_Idle = AddToAllIdleAnimStates("Base Layer.Attacked.IsShot.Standing_03_Idle");
		isShotStandingHandcuffed_Idle = AddToAllIdleAnimStates("Base Layer.Attacked.IsShot.Standing_Handcuffed_Idle");

		// Four variants under GenericAction.MakeWifeDeathAccidental: bed left, bed right,
		// handcuffed and passed out, each a separate idle hash.
		makeWifeDeathAccidental_BedLeft_IdleState = AddToAllIdleAnimStates("Base Layer.GenericAction.MakeWifeDeathAccidental.BedLeft_Wife_Idle");
		makeWifeDeathAccidental_BedRight_IdleState = AddToAllIdleAnimStates("Base Layer.GenericAction.MakeWifeDeathAccidental.BedRight_Wife_Idle");
		makeWifeDeathAccidental_Handcuffed_IdleState = AddToAllIdleAnimStates("Base Layer.GenericAction.MakeWifeDeathAccidental.Handcuffed_Wife_Idle");
		makeWifeDeathAccidental_PassedOut_IdleState = AddToAllIdleAnimStates("Base Layer.GenericAction.MakeWifeDeathAccidental.PassedOut_Wife_Idle");
	}

	/// <summary>
	/// Hashes 51 left-named locomotion states (16 walk stops, 5 on-spot turns and 30 side steps)
	/// and stores each in its field and in allMirroredStates.
	/// </summary>
	private void DefineAllMirroredStates()
	{
		// The angle picks the sub-state machine and the foot phase picks the leaf. For example, a
		// 90 degree stop in the OpenLeft phase hashes WalkStop_Left90.OpenLeft into
		// walkStop_Left90_OpenLeft.
		walkStop_Left45_ClosedRight = AddToAllMirroredAnimStates("Base Layer.Locomotion.Walk.WalkStop.WalkStop_Left45.ClosedRight");
		walkStop_Left45_OpenRight = AddToAllMirroredAnimStates("Base Layer.Locomotion.Walk.WalkStop.WalkStop_Left45.OpenRight");
		walkStop_Left45_ClosedLeft = AddToAllMirroredAnimStates("Base Layer.Locomotion.Walk.WalkStop.WalkStop_Left45.ClosedLeft");
		walkStop_Left45_OpenLeft = AddToAllMirroredAnimStates("Base Layer.Locomotion.Walk.WalkStop.WalkStop_Left45.OpenLeft");

		walkStop_Left90_ClosedRight = AddToAllMirroredAnimStates("Base Layer.Locomotion.Walk.WalkStop.WalkStop_Left90.ClosedRight");
		walkStop_Left90_OpenRight = AddToAllMirroredAnimStates("Base Layer.Locomotion.Walk.WalkStop.WalkStop_Left90.OpenRight");
		walkStop_Left90_ClosedLeft = AddToAllMirroredAnimStates("Base Layer.Locomotion.Walk.WalkStop.WalkStop_Left90.ClosedLeft");
		walkStop_Left90_OpenLeft = AddToAllMirroredAnimStates("Base Layer.Locomotion.Walk.WalkStop.WalkStop_Left90.OpenLeft");

		walkStop_Left135_ClosedRight = AddToAllMirroredAnimStates("Base Layer.Locomotion.Walk.WalkStop.WalkStop_Left135.ClosedRight");
		walkStop_Left135_OpenRight = AddToAllMirroredAnimStates("Base Layer.Locomotion.Walk.WalkStop.WalkStop_Left135.OpenRight");
		walkStop_Left135_ClosedLeft = AddToAllMirroredAnimStates("Base Layer.Locomotion.Walk.WalkStop.WalkStop_Left135.ClosedLeft");
		walkStop_Left135_OpenLeft = AddToAllMirroredAnimStates("Base Layer.Locomotion.Walk.WalkStop.WalkStop_Left135.OpenLeft");

		walkStop_Left180_ClosedRight = AddToAllMirroredAnimStates("Base Layer.Locomotion.Walk.WalkStop.WalkStop_Left180.ClosedRight");
		walkStop_Left180_OpenRight = AddToAllMirroredAnimStates("Base Layer.Locomotion.Walk.WalkStop.WalkStop_Left180.OpenRight");
		walkStop_Left180_ClosedLeft = AddToAllMirroredAnimStates("Base Layer.Locomotion.Walk.WalkStop.WalkStop_Left180.ClosedLeft");
		walkStop_Left180_OpenLeft = AddToAllMirroredAnimStates("Base Layer.Locomotion.Walk.WalkStop.WalkStop_Left180.OpenLeft");

		// On-spot turns come in five sizes: 22, 45, 90, 135 and 180.
		turnSpot_Left_22 = AddToAllMirroredAnimStates("Base Layer.Locomotion.TurnOnSpot.TurnSpot_Left_22");
		turnSpot_Left_45 = AddToAllMirroredAnimStates("Base Layer.Locomotion.TurnOnSpot.TurnSpot_Left_45");
		turnSpot_Left_90 = AddToAllMirroredAnimStates("Base Layer.Locomotion.TurnOnSpot.TurnSpot_Left_90");
		turnSpot_Left_135 = AddToAllMirroredAnimStates("Base Layer.Locomotion.TurnOnSpot.TurnSpot_Left_135");
		turnSpot_Left_180 = AddToAllMirroredAnimStates("Base Layer.Locomotion.TurnOnSpot.TurnSpot_Left_180");

		// The Forward and Back side steps have only the three Left facings, while the Left45,
		// Left90 and Left135 directions each have all eight facings (3 + 3 + 3 × 8 = 30).
		sideStep_Forward_Left45 = AddToAllMirroredAnimStates("Base Layer.Locomotion.SideStep.SideStep_Forward.Face_Left45");
		sideStep_Forward_Left90 = AddToAllMirroredAnimStates("Base Layer.Locomotion.SideStep.SideStep_Forward.Face_Left90");
		sideStep_Forward_Left135 = AddToAllMirroredAnimStates("Base Layer.Locomotion.SideStep.SideStep_Forward.Face_Left135");

		sideStep_Back_Left45 = AddToAllMirroredAnimStates("Base Layer.Locomotion.SideStep.SideStep_Back.Face_Left45");
		sideStep_Back_Left90 = AddToAllMirroredAnimStates("Base Layer.Locomotion.SideStep.SideStep_Back.Face_Left90");
		sideStep_Back_Left135 = AddToAllMirroredAnimStates("Base Layer.Locomotion.SideStep.SideStep_Back.Face_Left135");

		sideStep_Left45_Forward = AddToAllMirroredAnimStates("Base Layer.Locomotion.SideStep.SideStep_Left45.Face_Forward");
		sideStep_Left45_Right45 = AddToAllMirroredAnimStates("Base Layer.Locomotion.SideStep.SideStep_Left45.Face_Right45");
		sideStep_Left45_Right90 = AddToAllMirroredAnimStates("Base Layer.Locomotion.SideStep.SideStep_Left45.Face_Right90");
		sideStep_Left45_Right135 = AddToAllMirroredAnimStates("Base Layer.Locomotion.SideStep.SideStep_Left45.Face_Right135");
		sideStep_Left45_Back = AddToAllMirroredAnimStates("Base Layer.Locomotion.SideStep.SideStep_Left45.Face_Back");
		sideStep_Left45_Left45 = AddToAllMirroredAnimStates("Base Layer.Locomotion.SideStep.SideStep_Left45.Face_Left45");
		sideStep_Left45_Left90 = AddToAllMirroredAnimStates("Base Layer.Locomotion.SideStep.SideStep_Left45.Face_Left90");
		sideStep_Left45_Left135 = AddToAllMirroredAnimStates("Base Layer.Locomotion.SideStep.SideStep_Left45.Face_Left135");

		sideStep_Left90_Forward = AddToAllMirroredAnimStates("Base Layer.Locomotion.SideStep.SideStep_Left90.Face_Forward");
		sideStep_Left90_Right45 = AddToAllMirroredAnimStates("Base Layer.Locomotion.SideStep.SideStep_Left90.Face_Right45");
		sideStep_Left90_Right90 = AddToAllMirroredAnimStates("Base Layer.Locomotion.SideStep.SideStep_Left90.Face_Right90");
		sideStep_Left90_Right135 = AddToAllMirroredAnimStates("Base Layer.Locomotion.SideStep.SideStep_Left90.Face_Right135");
		sideStep_Left90_Back = AddToAllMirroredAnimStates("Base Layer.Locomotion.SideStep.SideStep_Left90.Face_Back");
		sideStep_Left90_Left45 = AddToAllMirroredAnimStates("Base Layer.Locomotion.SideStep.SideStep_Left90.Face_Left45");
		sideStep_Left90_Left90 = AddToAllMirroredAnimStates("Base Layer.Locomotion.SideStep.SideStep_Left90.Face_Left90");
		sideStep_Left90_Left135 = AddToAllMirroredAnimStates("Base Layer.Locomotion.SideStep.SideStep_Left90.Face_Left135");

		sideStep_Left135_Forward = AddToAllMirroredAnimStates("Base Layer.Locomotion.SideStep.SideStep_Left135.Face_Forward");
		sideStep_Left135_Right45 = AddToAllMirroredAnimStates("Base Layer.Locomotion.SideStep.SideStep_Left135.Face_Right45");
		sideStep_Left135_Right90 = AddToAllMirroredAnimStates("Base Layer.Locomotion.SideStep.SideStep_Left135.Face_Right90");
		sideStep_Left135_Right135 = AddToAllMirroredAnimStates("Base Layer.Locomotion.SideStep.SideStep_Left135.Face_Right135");
		sideStep_Left135_Back = AddToAllMirroredAnimStates("Base Layer.Locomotion.SideStep.SideStep_Left135.Face_Back");
		sideStep_Left135_Left45 = AddToAllMirroredAnimStates("Base Layer.Locomotion.SideStep.SideStep_Left135.Face_Left45");
		sideStep_Left135_Left90 = AddToAllMirroredAnimStates("Base Layer.Locomotion.SideStep.SideStep_Left135.Face_Left90");
		sideStep_Left135_Left135 = AddToAllMirroredAnimStates("Base Layer.Locomotion.SideStep.SideStep_Left135.Face_Left135");
	}

	#endregion

	#region Add and remove from lists																			//_________________________________
	/// <summary>
	/// Hashes the path, appends it to allIdleStates and returns the same value so the caller can
	/// store it in a field in one statement. A repeated path is appended again, so duplicates are
	/// avoided only by the Clear calls in DefineAnimationStates and by listing each path once.
	/// </summary>
	private int AddToAllIdleAnimStates(string selectedAnimName)
    {
		// Animator.StringToHash is deterministic, so the same path always gives the same int. That
		// lets hashes computed here be compared with full-path state hashes read from an Animator
		// at runtime.
		int hash = Animator.StringToHash(selectedAnimName);
		allIdleStates.Add(hash);
		return hash;
	}

	/// <summary>
	/// Same pattern as AddToAllIdleAnimStates, but the hash goes into allMirroredStates.
	/// </summary>
	private int AddToAllMirroredAnimStates(string selectedAnimName)
	{
		int hash = Animator.StringToHash(selectedAnimName);
        allMirroredStates.Add(hash);
		return hash;
	}

	/// <summary>
	/// Same pattern again, with the hash appended to allTalkToIdleStates.
	/// </summary>
	private int AddToAllTalkIdleAnimStates(string selectedAnimName)
	{
		int hash = Animator.StringToHash(selectedAnimName);
		allTalkToIdleStates.Add(hash);
		return hash;
	}

	/// <summary>
	/// Unlike the other helpers this returns nothing, which is why wait states exist only as list
	/// entries.
	/// </summary>
	private void AddToAllWaitAnimStates(string selectedAnimName)
    {
		int hash = Animator.StringToHash(selectedAnimName);
		allWaitStates.Add(hash);
	}
	#endregion

	#region Get string from hash

	/// <summary>
	/// Linear scan of allAnimStates that returns the name of the first record whose hash matches.
	/// When none matches it returns the hash as decimal text, so it never returns null; for
	/// example, an unlisted hash -1234 gives "-1234".
	/// </summary>
	public string GetAnimStateNameFromHash(int selectedStateHash)
	{
		// Preset to the number as text so that a miss still gives the caller something printable
		// for logs.
		string returnString = selectedStateHash.ToString();
        foreach (AnimationStateCatalog catalogItem in allAnimStates)
		{
            if (catalogItem.hash == selectedStateHash)
            {
				returnString = catalogItem.name;
				// Stopping at the first match means an earlier record wins when two records share
				// a hash.
				break;
            }
        }
		return returnString;
	}

	/// <summary>
	/// Same linear scan as GetAnimStateNameFromHash, but returns the record itself. On a miss it
	/// logs a warning and returns null, so callers must check the result before reading
	/// transitionExitTime or hasFixedDuration.
	/// </summary>
	public AnimationStateCatalog GetAnimStateCatalogFromHash(int selectedStateFullPathHash)
	{
		foreach (AnimationStateCatalog catalogItem in allAnimStates)
		{
			if (catalogItem.hash == selectedStateFullPathHash)
			{
				return catalogItem;
			}
		}

		//default
		Debug.LogWarning("GetAnimStateTargetStartTime(" + selectedStateFullPathHash + ") State was NOT found in the library!");
		// This miss also happens whenever allAnimStates is empty, since the loop body never runs.
		return null;
	}
	#endregion
}
