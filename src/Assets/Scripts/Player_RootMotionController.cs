/*
 * Drives one actor's Animator and decides, on each animator move callback, whether the transform
 * follows the NavMeshAgent, the animation's root motion, the root rotation only, a target-matching
 * request, or nothing. InitializeAnimController wires the sibling components and the manager and
 * has to run before Update or UpdateControlMode can do any work. Callers push parameters through
 * SetAnimStates and fire action or return-to-idle triggers through SetAnimatorTrigger. The
 * animator's state-enter and state-exit callbacks then feed GetOnStateEnter and GetOnStateExit,
 * which advance actionAnimState until IsEndActionAnimIdleState consumes the end of the action. A
 * nested pair record snaps a partner's animation to the same normalized time as its parent's.
 */
using UnityEngine;
using UnityEngine.AI;


/// <summary>
/// The components it reads (Player_Properties, Player_Interactions, AnimMatchTarget and the
/// NavMeshAgent) sit on this GameObject, while the Animator is fetched from
/// playerProperties.actorModel. The object this script moves can therefore differ from the object
/// that carries the Animator.
/// </summary>
public class AnimController : MonoBehaviour
{
    /// <summary>
    /// The agent only plans and simulates movement. UpdateControlMode clears updatePosition and
    /// updateRotation on every call, and then either copies the agent's nextPosition into the
    /// transform or writes the transform's position back into nextPosition.
    /// </summary>
    protected NavMeshAgent                  agent;
    /// <summary>
    /// Null until InitializeAnimController runs. While it is null, Update does nothing and
    /// UpdateControlMode logs an error instead of moving the actor.
    /// </summary>
    public Animator                         anim;

    private Player_Properties               playerProperties;
    private Player_Interactions             playerInteractions;

    public AnimMatchTarget                  animMatchTarget;

    /// <summary>
    /// Resolved from the object tagged PlayerInputReader. It supplies the animation manager's
    /// idle-state table and state hashes, the world pause flag read by GetControlMode, and the
    /// scene objects used by the mirroring rules.
    /// </summary>
    private Manager                         manager;

    /// <summary>
    /// GetControlMode produces None, NavMeshAgent, RootMotion, Rotation or TargetMatching, and each
    /// of these selects one branch in UpdateControlMode.
    /// </summary>
    public enum ControlMode { None, NavMeshAgent, RootMotion, Rotation, TargetMatching, StandardIdle }
    /// <summary>
    /// Refreshed from the base layer at the start of every Update. ReverseAnimUpdate reads its
    /// normalizedTime and SetAnimatorTrigger copies its speed into MotionSpeed, so both see the
    /// values sampled in this frame's Update.
    /// </summary>
    public AnimatorStateInfo currentAnimBaseState;
    public AnimatorStateInfo nextAnimBaseState;
    public int currentAnimBaseStateHash;
    public int nextAnimBaseStateHash;
    public AnimatorStateInfo currentAnimTorsoState;
    public bool isStoppingAgent = false;

    [Header("AnimState Debug")]
    public bool waitingForArrivalIdle = false;
    /// <summary>
    /// The last base-layer idle hash sampled when a trigger was set. SetAnimIdleState overwrites it
    /// only when the sampled state appears in the idle table, so any other state leaves the
    /// previous idle in place.
    /// </summary>
    public int currentSetAnimIdleState;
    /// <summary>
    /// The state hash that the sampled layer was in, or was blending into, at the moment of the
    /// last trigger. ResetAnimIdleStateCheck zeroes it.
    /// </summary>
    public int triggerStateHash;
    public bool leftTriggerState;
    /// <summary>
    /// The layer of the most recent SetAnimatorTrigger call, stored as an int cast from AnimLayer.
    /// SetAnimIdleState samples this layer.
    /// </summary>
    public int lastLayerIndexTrigger = 0;

    [Header("Reverse Animation")]
    public bool useReverseAnimSpeed = false;
    /// <summary>
    /// The per-second rate at which ReverseAnimUpdate lowers MotionSpeed. The same value is passed
    /// to the sit-object and container reverse calls. With 6 and a world delta of 1/60 s, the speed
    /// drops by 0.1 each frame.
    /// </summary>
    public float reverseAnimSpeedMultiplier = 6.0f;
    /// <summary>
    /// During a reverse ramp this holds the speed currently written to MotionSpeed. It starts at
    /// the base state's speed and moves toward targetAnimSpeed, which is its negation.
    /// SetAnimatorTrigger zeroes both values.
    /// </summary>
    public float startAnimSpeed;
    public float targetAnimSpeed;

    /// <summary>
    /// Can lag behind GetControlMode while the base layer is in a transition. A change to None is
    /// the one exception and applies at once.
    /// </summary>
    public ControlMode currentControlMode;
    /// <summary>
    /// The layer of the last state that went through SetActionAnimState.
    /// SetAnimatorToForcedTargetIdleState checks it to decide whether a torso return-to-idle is
    /// still needed when the base layer is already idle.
    /// </summary>
    public AnimLayer actionAnimTargetLayer;
    /// <summary>
    /// Tracks the progress of the current action animation. SetActionAnimState advances it on each
    /// state enter, SetAnimatorToForcedTargetIdleState and SetAnimStateForced force it, and
    /// IsEndActionAnimIdleState and ResetAnimController return it to AtIdle.
    /// </summary>
    public ActionAnimationState actionAnimState = ActionAnimationState.AtIdle;

    /// <summary>
    /// Holds one pending timing sync between this actor and a parent actor: the base-layer state
    /// the parent must be in and the state this actor must be in. While parentActor is set, Update
    /// calls UpdateActiveAnimStateTimeToParentPairAnim every frame until both states line up. It
    /// then seeks this actor to the parent's normalized time once and calls Reset. A null
    /// parentActor means no pair is pending.
    /// </summary>
    [System.Serializable]
    public class AnimationPairActor
    {
        public Transform parentActor;

        public int parentActorAnimPathHash;
        public int targetChildAnimPathHash;
        
        public PlayerActionAnims parentActorActionAnim;
        public PlayerActions parentActorAction;


        /// <summary>
        /// Clears every field. A null parentActor is what stops Update from attempting the sync.
        /// </summary>
        public void Reset()
        {
            parentActor = null;

            parentActorActionAnim = PlayerActionAnims.None;
            parentActorAction = PlayerActions.Idle;

            parentActorAnimPathHash = 0;
            targetChildAnimPathHash = 0;
        }

        /// <summary>
        /// Pairs two animations that are named explicitly. An already active pair is logged and
        /// cleared first. The parent hash is resolved before the child hash. If the master anim is
        /// unknown, the lookup calls Reset, which nulls parentActor, so no sync runs even though
        /// targetChildAnimPathHash is still assigned afterwards.
        /// </summary>
        public void DefineAnimPair(Transform masterActor, PlayerActionAnims masterActorActionAnim, PlayerActionAnims slaveActorActionAnim)
        {
            if (parentActor != null)
            {
                // LogActiveAction reads the old pair's fields for its warning and then resets
                // them. It must therefore run before any of the new values are written.
                LogActiveAction(masterActor.ToString(), masterActorActionAnim.ToString());
            }
            
            this.parentActor = masterActor;
            parentActorActionAnim   = masterActorActionAnim;
            parentActorAnimPathHash = GetPlayerActionAnimPathHash(masterActorActionAnim);
            targetChildAnimPathHash = GetPlayerActionAnimPathHash(slaveActorActionAnim);
        }


        /// <summary>
        /// Maps a give-object or get-object anim to the full path hash of its state under Base
        /// Layer.DialogActions. Animator.StringToHash produces the same value as
        /// AnimatorStateInfo.fullPathHash, so the result can be compared directly. Any other anim
        /// resets the whole pair, logs an error and returns 0.
        /// </summary>
        private int GetPlayerActionAnimPathHash(PlayerActionAnims targetAnim)
        {
            int targetAnimState = 0;

            if (targetAnim == PlayerActionAnims.GiveObjectSuccess)
            {
                targetAnimState = Animator.StringToHash("Base Layer.DialogActions.GiveObject_Success");
            }
            else if (targetAnim == PlayerActionAnims.GiveObjectMugSuccess)
            {
                targetAnimState = Animator.StringToHash("Base Layer.DialogActions.GiveObject_Mug_Success");
            }
            else if (targetAnim == PlayerActionAnims.GetObject_Standing)
            {
                targetAnimState = Animator.StringToHash("Base Layer.DialogActions.GetObject_Standing");
            }
            else if (targetAnim == PlayerActionAnims.GetObject_Chair)
            {
                targetAnimState = Animator.StringToHash("Base Layer.DialogActions.GetObject_Chair");
            }
            else if (targetAnim == PlayerActionAnims.GetObject_CouchLeft_Standing)
            {
                targetAnimState = Animator.StringToHash("Base Layer.DialogActions.GetObject_CouchLeft_Standing");
            }
            else if (targetAnim == PlayerActionAnims.GetObject_CouchRight_Standing)
            {
                targetAnimState = Animator.StringToHash("Base Layer.DialogActions.GetObject_CouchRight_Standing");
            }
            else if (targetAnim == PlayerActionAnims.GetObject_TableLeft_Standing)
            {
                targetAnimState = Animator.StringToHash("Base Layer.DialogActions.GetObject_TableLeft_Standing");
            }
            else if (targetAnim == PlayerActionAnims.GetObject_TableRight_Standing)
            {
                targetAnimState = Animator.StringToHash("Base Layer.DialogActions.GetObject_TableRight_Standing");
            }
            else if (targetAnim == PlayerActionAnims.GetObject_CouchStressed)
            {
                targetAnimState = Animator.StringToHash("Base Layer.DialogActions.GetObject_CouchStressed");
            }
            else
            {
                // Reset clears parentActor and both hashes, including any parent hash assigned
                // earlier in DefineAnimPair.
                Reset();
                Utilities.LogError("GetPlayerActionAnimPathHash(" + targetAnim.ToString() + ") but no HASH was found! Cancelling pairing");
            }

            return targetAnimState;
        }


        /// <summary>
        /// Chooses both hashes from the master's anim alone. Each branch gives the state the
        /// parentActor plays and the counterpart state this actor must be in. The strings must
        /// match the controller's layer and sub-state-machine paths exactly, or the fullPathHash
        /// comparisons in UpdateActiveAnimStateTimeToParentPairAnim never succeed and the pair
        /// stays pending indefinitely. An unmatched anim resets the pair and logs an error.
        /// </summary>
        public void DefineAnimPairForSlaveActor(Transform masterActor, PlayerActionAnims masterActorActionAnim)
        {
            if (parentActor != null)
            {
                LogActiveAction(masterActor.ToString(), masterActorActionAnim.ToString());
            }

            this.parentActor                = masterActor;
            parentActorActionAnim           = masterActorActionAnim;

            // In each branch the parent path carries the same suffix as the master anim, and the
            // child path names the other participant in the same scene. New entries should follow
            // that rule so that the parent hash is the state the master actually plays.
            if (masterActorActionAnim == PlayerActionAnims.GetUp_Electrocuted_WifeHelp_Player)
            {
                parentActorAnimPathHash     = Animator.StringToHash("Base Layer.StandingUp.GetUp_Electrocuted_WifeHelp_Player");
                targetChildAnimPathHash     = Animator.StringToHash("Base Layer.GenericAction.Reactions_Wife.GetUp_Electrocuted_WifeHelp_Wife");
            }
            else if (masterActorActionAnim == PlayerActionAnims.Reaction_IdleMoment_ExitApartment_Wife)
            {
                parentActorAnimPathHash     = Animator.StringToHash("Base Layer.GenericAction.IdleMoment_ExitApartment_Wife");
                targetChildAnimPathHash     = Animator.StringToHash("Base Layer.GenericAction.IdleMoment_ExitApartment_Player");
            }
            else if (masterActorActionAnim == PlayerActionAnims.IsSuffocatingActor_OfficeReal)
            {
                parentActorAnimPathHash     = Animator.StringToHash("Base Layer.Suffocate.SuffocateOfficeReal_Father_Start");
                targetChildAnimPathHash     = Animator.StringToHash("Base Layer.Suffocate.SuffocateOfficeReal_Player_Start");
            }
            else if (masterActorActionAnim == PlayerActionAnims.IsSuffocatingActor_OfficeDream)
            {
                parentActorAnimPathHash     = Animator.StringToHash("Base Layer.Suffocate.SuffocateOfficeDream_Father_Start");
                targetChildAnimPathHash     = Animator.StringToHash("Base Layer.Suffocate.SuffocateOfficeDream_Player_Start");
            }
            else if (masterActorActionAnim == PlayerActionAnims.Restart_ExitOfficeDream_Player)
            {
                parentActorAnimPathHash     = Animator.StringToHash("Base Layer.GenericAction.Restart.ExitOffice_Dream_01_Player");
                targetChildAnimPathHash     = Animator.StringToHash("Base Layer.GenericAction.Restart.ExitOffice_Dream_01_Wife");
            }
            else if (masterActorActionAnim == PlayerActionAnims.MakeLoveStart_Player_BedFront)
            {
                parentActorAnimPathHash     = Animator.StringToHash("Base Layer.MakeLove.MakeLove_Start_BedFront_Player");
                targetChildAnimPathHash     = Animator.StringToHash("Base Layer.MakeLove.Restart.MakeLove_Start_BedFront_Wife");
            }
            else if (masterActorActionAnim == PlayerActionAnims.MakeLoveStart_Player_BedLeft)
            {
                parentActorAnimPathHash     = Animator.StringToHash("Base Layer.MakeLove.MakeLove_Start_BedLeft_Player");
                targetChildAnimPathHash     = Animator.StringToHash("Base Layer.MakeLove.Restart.MakeLove_Start_BedLeft_Wife");
            }
            else if (masterActorActionAnim == PlayerActionAnims.MakeLoveStart_Player_BedRight)
            {
                parentActorAnimPathHash     = Animator.StringToHash("Base Layer.MakeLove.MakeLove_Start_BedRight_Player");
                targetChildAnimPathHash     = Animator.StringToHash("Base Layer.MakeLove.Restart.MakeLove_Start_BedRight_Wife");
            }
            else if (masterActorActionAnim == PlayerActionAnims.KissActor_Standing_01_Wife)
            {
                // The kiss entries all live under Base Layer.DialogActions.KissActor. The master
                // side is the parent and the other actor's start state is the child.
                parentActorAnimPathHash     = Animator.StringToHash("Base Layer.DialogActions.KissActor.WifeKissStart_Standing_01_Wife");
                targetChildAnimPathHash     = Animator.StringToHash("Base Layer.DialogActions.KissActor.WifeKissStart_Standing_01_Player");
            }
            else if (masterActorActionAnim == PlayerActionAnims.KissActor_Standing_02_Wife)
            {
                parentActorAnimPathHash     = Animator.StringToHash("Base Layer.DialogActions.KissActor.WifeKissStart_Standing_02_Wife");
                targetChildAnimPathHash     = Animator.StringToHash("Base Layer.DialogActions.KissActor.WifeKissStart_Standing_02_Player");
            }
            else if (masterActorActionAnim == PlayerActionAnims.KissActor_Standing_03_Wife)
            {
                parentActorAnimPathHash     = Animator.StringToHash("Base Layer.DialogActions.KissActor.WifeKissStart_Standing_03_Wife");
                targetChildAnimPathHash     = Animator.StringToHash("Base Layer.DialogActions.KissActor.WifeKissStart_Standing_03_Player");
            }
            else if (masterActorActionAnim == PlayerActionAnims.KissActor_SitTable_Wife)
            {
                parentActorAnimPathHash     = Animator.StringToHash("Base Layer.DialogActions.KissActor.WifeKissStart_SitTable_Wife");
                targetChildAnimPathHash     = Animator.StringToHash("Base Layer.DialogActions.KissActor.WifeKissStart_SitTable_Player");
            }
            else if (masterActorActionAnim == PlayerActionAnims.KissActor_SitCouchLeft_Wife)
            {
                parentActorAnimPathHash     = Animator.StringToHash("Base Layer.DialogActions.KissActor.WifeKissStart_CouchLeft_Wife");
                targetChildAnimPathHash     = Animator.StringToHash("Base Layer.DialogActions.KissActor.WifeKissStart_CouchLeft_Player");
            }
            else if (masterActorActionAnim == PlayerActionAnims.KissActor_SitCouchRight_Wife)
            {
                parentActorAnimPathHash     = Animator.StringToHash("Base Layer.DialogActions.KissActor.WifeKissStart_CouchRight_Wife");
                targetChildAnimPathHash     = Animator.StringToHash("Base Layer.DialogActions.KissActor.WifeKissStart_CouchRight_Player");
            }
            else if (masterActorActionAnim == PlayerActionAnims.KissActor_Chair_Wife)
            {
                parentActorAnimPathHash     = Animator.StringToHash("Base Layer.DialogActions.KissActor.WifeKissStart_Chair_Wife");
                targetChildAnimPathHash     = Animator.StringToHash("Base Layer.DialogActions.KissActor.WifeKissStart_Chair_Player");
            }
            else if (masterActorActionAnim == PlayerActionAnims.KissActor_SetTable_Master)
            {
                parentActorAnimPathHash     = Animator.StringToHash("Base Layer.DialogActions.KissActor.HelpWithTable_Wife");
                targetChildAnimPathHash     = Animator.StringToHash("Base Layer.DialogActions.KissActor.HelpWithTable_Player");
            }
            else if (masterActorActionAnim == PlayerActionAnims.KissPassionately_Standing_Master)
            {
                // For the passionate kiss variants, the Master path is the parent and the matching
                // Slave path is the child. The seat position is the only part that differs between
                // branches.
                parentActorAnimPathHash     = Animator.StringToHash("Base Layer.DialogActions.KissPassionately.KissPassionately_Standing_Master");
                targetChildAnimPathHash     = Animator.StringToHash("Base Layer.DialogActions.KissPassionately.KissPassionately_Standing_Slave");
            }
            else if (masterActorActionAnim == PlayerActionAnims.KissPassionately_SitTable_Master)
            {
                parentActorAnimPathHash     = Animator.StringToHash("Base Layer.DialogActions.KissPassionately.KissPassionately_SitTable_Master");
                targetChildAnimPathHash     = Animator.StringToHash("Base Layer.DialogActions.KissPassionately.KissPassionately_SitTable_Slave");
            }
            else if (masterActorActionAnim == PlayerActionAnims.KissPassionately_SitCouchLeft_Master)
            {
                parentActorAnimPathHash     = Animator.StringToHash("Base Layer.DialogActions.KissPassionately.KissPassionately_SitCouchLeft_Master");
                targetChildAnimPathHash     = Animator.StringToHash("Base Layer.DialogActions.KissPassionately.KissPassionately_SitCouchLeft_Slave");
            }
            else if (masterActorActionAnim == PlayerActionAnims.KissPassionately_SitCouchRight_Master)
            {
                parentActorAnimPathHash     = Animator.StringToHash("Base Layer.DialogActions.KissPassionately.KissPassionately_SitCouchRight_Master");
                targetChildAnimPathHash     = Animator.StringToHash("Base Layer.DialogActions.KissPassionately.KissPassionately_SitCouchRight_Slave");
            }
            else if (masterActorActionAnim == PlayerActionAnims.KissPassionately_Chair_Master)
            {
                parentActorAnimPathHash     = Animator.StringToHash("Base Layer.DialogActions.KissPassionately.KissPassionately_Chair_Master");
                targetChildAnimPathHash     = Animator.StringToHash("Base Layer.DialogActions.KissPassionately.KissPassionately_Chair_Slave");
            }
            else if (masterActorActionAnim == PlayerActionAnims.CopIntBoth_knowsAboutCopAndFather_false_Cop)
            {
                // The animated dialog scripts share the Base Layer.TalkTo.AnimatedScripts prefix.
                // The state named after the master anim is the parent, and the other participant's
                // state with the same scene name is the child.
                parentActorAnimPathHash     = Animator.StringToHash("Base Layer.TalkTo.AnimatedScripts.CopIntBoth_knowsAboutCopAndFather_false_Cop");
                targetChildAnimPathHash     = Animator.StringToHash("Base Layer.TalkTo.AnimatedScripts.CopIntBoth_knowsAboutCopAndFather_false_Wife");
            }
            else if (masterActorActionAnim == PlayerActionAnims.CopIntBoth_ReleaseBoth_Cop)
            {
                parentActorAnimPathHash     = Animator.StringToHash("Base Layer.TalkTo.AnimatedScripts.CopIntBoth_ReleaseBoth_Cop");
                targetChildAnimPathHash     = Animator.StringToHash("Base Layer.TalkTo.AnimatedScripts.CopIntBoth_ReleaseBoth_Wife");
            }
            else if (masterActorActionAnim == PlayerActionAnims.CopIntBoth_understandsCopMotivations_false_Cop)
            {
                parentActorAnimPathHash     = Animator.StringToHash("Base Layer.TalkTo.AnimatedScripts.CopIntBoth_understandsCopMotivations_false_Cop");
                targetChildAnimPathHash     = Animator.StringToHash("Base Layer.TalkTo.AnimatedScripts.CopIntBoth_understandsCopMotivations_false_Wife");
            }
            else if (masterActorActionAnim == PlayerActionAnims.CopIntBoth_understandsCopMotivations_true_Cop)
            {
                parentActorAnimPathHash     = Animator.StringToHash("Base Layer.TalkTo.AnimatedScripts.CopIntBoth_understandsCopMotivations_true_Cop");
                targetChildAnimPathHash     = Animator.StringToHash("Base Layer.TalkTo.AnimatedScripts.CopIntBoth_understandsCopMotivations_true_Wife");
            }
            else if (masterActorActionAnim == PlayerActionAnims.CopInterrogatesSarah_Cop)
            {
                parentActorAnimPathHash     = Animator.StringToHash("Base Layer.TalkTo.AnimatedScripts.CopInterrogatesSarah_Cop");
                targetChildAnimPathHash     = Animator.StringToHash("Base Layer.TalkTo.AnimatedScripts.CopInterrogatesSarah_Wife");
            }
            else if (masterActorActionAnim == PlayerActionAnims.FinalDialogWithCop_heardBrotherIsKiller_false_Wife)
            {
                parentActorAnimPathHash     = Animator.StringToHash("Base Layer.TalkTo.AnimatedScripts.FinalDialogWithCop_heardBrotherIsKiller_false_Wife");
                targetChildAnimPathHash     = Animator.StringToHash("Base Layer.TalkTo.AnimatedScripts.FinalDialogWithCop_heardBrotherIsKiller_false_Cop");
            }
            else if (masterActorActionAnim == PlayerActionAnims.WifeConfessionLong_learnsSheIsInnocent_Wife)
            {
                parentActorAnimPathHash     = Animator.StringToHash("Base Layer.TalkTo.AnimatedScripts.WifeConfessionLong_learnsSheIsInnocent_Wife");
                targetChildAnimPathHash     = Animator.StringToHash("Base Layer.TalkTo.AnimatedScripts.WifeConfessionLong_learnsSheIsInnocent_Player");
            }
            else if (masterActorActionAnim == PlayerActionAnims.WifeConfessionLong_Wife)
            {
                parentActorAnimPathHash     = Animator.StringToHash("Base Layer.TalkTo.AnimatedScripts.WifeConfessionLong_Wife");
                targetChildAnimPathHash     = Animator.StringToHash("Base Layer.TalkTo.AnimatedScripts.WifeConfessionLong_Player");
            }
            else if (masterActorActionAnim == PlayerActionAnims.WifeSequence_WhatDoWeDoNow_Wife)
            {
                parentActorAnimPathHash     = Animator.StringToHash("Base Layer.TalkTo.AnimatedScripts.WifeSequence_WhatDoWeDoNow_Wife");
                targetChildAnimPathHash     = Animator.StringToHash("Base Layer.TalkTo.AnimatedScripts.WifeSequence_WhatDoWeDoNow_Player");
            }
            else if (masterActorActionAnim == PlayerActionAnims.OfficeEndSequence_AskAboutElizabethIntro_Father)
            {
                parentActorAnimPathHash     = Animator.StringToHash("Base Layer.TalkTo.AnimatedScripts.OfficeEndSequence_AskAboutElizabethIntro_Father");
                targetChildAnimPathHash     = Animator.StringToHash("Base Layer.TalkTo.AnimatedScripts.OfficeEndSequence_AskAboutElizabethIntro_Player");
            }
            else if (masterActorActionAnim == PlayerActionAnims.OfficeEndSequence_AskAboutElizabethIntro_livedOfficeFlashback_Father)
            {
                parentActorAnimPathHash     = Animator.StringToHash("Base Layer.TalkTo.AnimatedScripts.OfficeEndSequence_AskAboutElizabethIntro_livedOfficeFlashback_Father");
                targetChildAnimPathHash     = Animator.StringToHash("Base Layer.TalkTo.AnimatedScripts.OfficeEndSequence_AskAboutElizabethIntro_livedOfficeFlashback_Player");
            }
            else if (masterActorActionAnim == PlayerActionAnims.OfficeEndSequence_AaronBeAlone_01_Father)
            {
                parentActorAnimPathHash     = Animator.StringToHash("Base Layer.TalkTo.AnimatedScripts.OfficeEndSequence_AaronBeAlone_01_Father");
                targetChildAnimPathHash     = Animator.StringToHash("Base Layer.TalkTo.AnimatedScripts.OfficeEndSequence_AaronBeAlone_01_Player");
            }
            else if (masterActorActionAnim == PlayerActionAnims.OfficeEndSequence_AaronBeAlone_02_Father)
            {
                parentActorAnimPathHash     = Animator.StringToHash("Base Layer.TalkTo.AnimatedScripts.OfficeEndSequence_AaronBeAlone_02_Father");
                targetChildAnimPathHash     = Animator.StringToHash("Base Layer.TalkTo.AnimatedScripts.OfficeEndSequence_AaronBeAlone_02_Player");
            }
            else if (masterActorActionAnim == PlayerActionAnims.LockActorStanding_Player_01)
            {
                // The locking entries pair a state under Base Layer.LockActor on the parent with
                // the state of the same name under Base Layer.IsLocked on this actor.
                parentActorAnimPathHash     = Animator.StringToHash("Base Layer.LockActor.Player_01");
                targetChildAnimPathHash     = Animator.StringToHash("Base Layer.IsLocked.Player_01");
            }
            else if (masterActorActionAnim == PlayerActionAnims.LockActorStanding_Player_02)
            {
                parentActorAnimPathHash     = Animator.StringToHash("Base Layer.LockActor.Player_02");
                targetChildAnimPathHash     = Animator.StringToHash("Base Layer.IsLocked.Player_02");
            }
            else if (masterActorActionAnim == PlayerActionAnims.LockActorStanding_Random_01)
            {
                parentActorAnimPathHash     = Animator.StringToHash("Base Layer.LockActor.Random_01");
                targetChildAnimPathHash     = Animator.StringToHash("Base Layer.IsLocked.Random_01");
            }
            else if (masterActorActionAnim == PlayerActionAnims.LockActorStanding_Random_02)
            {
                parentActorAnimPathHash     = Animator.StringToHash("Base Layer.LockActor.Random_02");
                targetChildAnimPathHash     = Animator.StringToHash("Base Layer.IsLocked.Random_02");
            }
            else if (masterActorActionAnim == PlayerActionAnims.LockActorStanding_Random_03)
            {
                parentActorAnimPathHash     = Animator.StringToHash("Base Layer.LockActor.Random_03");
                targetChildAnimPathHash     = Animator.StringToHash("Base Layer.IsLocked.Random_03");
            }
            else if (masterActorActionAnim == PlayerActionAnims.LockActorStanding_Random_04)
            {
                parentActorAnimPathHash     = Animator.StringToHash("Base Layer.LockActor.Random_04");
                targetChildAnimPathHash     = Animator.StringToHash("Base Layer.IsLocked.Random_04");
            }
            else if (masterActorActionAnim == PlayerActionAnims.LockActorStanding_Random_05)
            {
                parentActorAnimPathHash     = Animator.StringToHash("Base Layer.LockActor.Random_05");
                targetChildAnimPathHash     = Animator.StringToHash("Base Layer.IsLocked.Random_05");
            }
            else if (masterActorActionAnim == PlayerActionAnims.LockActorCloset_01)
            {
                parentActorAnimPathHash     = Animator.StringToHash("Base Layer.LockActor.Closet_01");
                targetChildAnimPathHash     = Animator.StringToHash("Base Layer.IsLocked.Closet_01");
            }
            else if (masterActorActionAnim == PlayerActionAnims.LockActorCloset_02)
            {
                parentActorAnimPathHash     = Animator.StringToHash("Base Layer.LockActor.Closet_02");
                targetChildAnimPathHash     = Animator.StringToHash("Base Layer.IsLocked.Closet_02");
            }
            else if (masterActorActionAnim == PlayerActionAnims.LockActorCloset_03)
            {
                parentActorAnimPathHash     = Animator.StringToHash("Base Layer.LockActor.Closet_03");
                targetChildAnimPathHash     = Animator.StringToHash("Base Layer.IsLocked.Closet_03");
            }
            else if (masterActorActionAnim == PlayerActionAnims.LockActorSitChair)
            {
                parentActorAnimPathHash     = Animator.StringToHash("Base Layer.LockActor.Sit_Chair");
                targetChildAnimPathHash     = Animator.StringToHash("Base Layer.IsLocked.Sit_Chair");
            }
            else if (masterActorActionAnim == PlayerActionAnims.LockActorSitCouchLeft)
            {
                parentActorAnimPathHash     = Animator.StringToHash("Base Layer.LockActor.Sit_CouchLeft");
                targetChildAnimPathHash     = Animator.StringToHash("Base Layer.IsLocked.Sit_CouchLeft");
            }
            else if (masterActorActionAnim == PlayerActionAnims.LockActorSitCouchRight)
            {
                parentActorAnimPathHash     = Animator.StringToHash("Base Layer.LockActor.Sit_CouchRight");
                targetChildAnimPathHash     = Animator.StringToHash("Base Layer.IsLocked.Sit_CouchRight");
            }
            else if (masterActorActionAnim == PlayerActionAnims.LockActorSitTableLeft)
            {
                parentActorAnimPathHash     = Animator.StringToHash("Base Layer.LockActor.Sit_TableLeft");
                targetChildAnimPathHash     = Animator.StringToHash("Base Layer.IsLocked.Sit_TableLeft");
            }
            else if (masterActorActionAnim == PlayerActionAnims.LockActorSitTableRight)
            {
                parentActorAnimPathHash     = Animator.StringToHash("Base Layer.LockActor.Sit_TableRight");
                targetChildAnimPathHash     = Animator.StringToHash("Base Layer.IsLocked.Sit_TableRight");
            }
            else if (masterActorActionAnim == PlayerActionAnims.LockActorBedCorner)
            {
                parentActorAnimPathHash     = Animator.StringToHash("Base Layer.LockActor.BedCorner");
                targetChildAnimPathHash     = Animator.StringToHash("Base Layer.IsLocked.BedCorner");
            }
            else if (masterActorActionAnim == PlayerActionAnims.BeatUpStanding)
            {
                // The beat-up entries pair a Base Layer.BeatUp state on the parent with a state
                // under Base Layer.Attacked.IsBeatUp on this actor. The floor kick and punch
                // variants map to the handcuffed floor states on this actor.
                parentActorAnimPathHash     = Animator.StringToHash("Base Layer.BeatUp.StandingActor");
                targetChildAnimPathHash     = Animator.StringToHash("Base Layer.Attacked.IsBeatUp.Standing");
            }
            else if (masterActorActionAnim == PlayerActionAnims.BeatUpStanding_Fast)
            {
                parentActorAnimPathHash     = Animator.StringToHash("Base Layer.BeatUp.StandingActor_Fast");
                targetChildAnimPathHash     = Animator.StringToHash("Base Layer.Attacked.IsBeatUp.Standing_Fast");
            }
            else if (masterActorActionAnim == PlayerActionAnims.BeatUpStanding_Handcuffed)
            {
                parentActorAnimPathHash     = Animator.StringToHash("Base Layer.BeatUp.Handcuffed_StandingActor");
                targetChildAnimPathHash     = Animator.StringToHash("Base Layer.Attacked.IsBeatUp.Standing_AttackerHandcuffed");
            }
            else if (masterActorActionAnim == PlayerActionAnims.BeatUpCloset)
            {
                parentActorAnimPathHash     = Animator.StringToHash("Base Layer.BeatUp.Closet");
                targetChildAnimPathHash     = Animator.StringToHash("Base Layer.Attacked.IsBeatUp.Closet");
            }
            else if (masterActorActionAnim == PlayerActionAnims.BeatUpCloset_Handcuffed)
            {
                parentActorAnimPathHash     = Animator.StringToHash("Base Layer.BeatUp.Handcuffed_Closet");
                targetChildAnimPathHash     = Animator.StringToHash("Base Layer.Attacked.IsBeatUp.Closet_AttackerHandcuffed");
            }
            else if (masterActorActionAnim == PlayerActionAnims.BeatUpSitChair)
            {
                parentActorAnimPathHash     = Animator.StringToHash("Base Layer.BeatUp.SitChairActor");
                targetChildAnimPathHash     = Animator.StringToHash("Base Layer.Attacked.IsBeatUp.SitDown_Chair");
            }
            else if (masterActorActionAnim == PlayerActionAnims.BeatUpSitChair_Handcuffed)
            {
                parentActorAnimPathHash     = Animator.StringToHash("Base Layer.BeatUp.Handcuffed_SitChairActor");
                targetChildAnimPathHash     = Animator.StringToHash("Base Layer.Attacked.IsBeatUp.SitDown_Chair_AttackerHandcuffed");
            }
            else if (masterActorActionAnim == PlayerActionAnims.BeatUpSitCouchLeft)
            {
                parentActorAnimPathHash     = Animator.StringToHash("Base Layer.BeatUp.SitCouchLeftActor");
                targetChildAnimPathHash     = Animator.StringToHash("Base Layer.Attacked.IsBeatUp.SitDown_CouchLeft");
            }
            else if (masterActorActionAnim == PlayerActionAnims.BeatUpSitCouchLeft_Handcuffed)
            {
                parentActorAnimPathHash     = Animator.StringToHash("Base Layer.BeatUp.Handcuffed_SitCouchLeftActor");
                targetChildAnimPathHash     = Animator.StringToHash("Base Layer.Attacked.IsBeatUp.SitDown_CouchLeft_AttackerHandcuffed");
            }
            else if (masterActorActionAnim == PlayerActionAnims.BeatUpSitCouchRight)
            {
                parentActorAnimPathHash     = Animator.StringToHash("Base Layer.BeatUp.SitCouchRightActor");
                targetChildAnimPathHash     = Animator.StringToHash("Base Layer.Attacked.IsBeatUp.SitDown_CouchRight");
            }
            else if (masterActorActionAnim == PlayerActionAnims.BeatUpSitCouchRight_Handcuffed)
            {
                parentActorAnimPathHash     = Animator.StringToHash("Base Layer.BeatUp.Handcuffed_SitCouchRightActor");
                targetChildAnimPathHash     = Animator.StringToHash("Base Layer.Attacked.IsBeatUp.SitDown_CouchRight_AttackerHandcuffed");
            }
            else if (masterActorActionAnim == PlayerActionAnims.BeatUpSitTable)
            {
                parentActorAnimPathHash     = Animator.StringToHash("Base Layer.BeatUp.SitTableActor_Left");
                targetChildAnimPathHash     = Animator.StringToHash("Base Layer.Attacked.IsBeatUp.SitDown_Table_Left");
            }
            else if (masterActorActionAnim == PlayerActionAnims.BeatUpSitTable_Right)
            {
                parentActorAnimPathHash     = Animator.StringToHash("Base Layer.BeatUp.SitTableActor_Right");
                targetChildAnimPathHash     = Animator.StringToHash("Base Layer.Attacked.IsBeatUp.SitDown_Table_Right");
            }
            else if (masterActorActionAnim == PlayerActionAnims.BeatUpSitTable_Handcuffed)
            {
                parentActorAnimPathHash     = Animator.StringToHash("Base Layer.BeatUp.Handcuffed_SitTableActor");
                targetChildAnimPathHash     = Animator.StringToHash("Base Layer.Attacked.IsBeatUp.SitDown_Table_AttackerHandcuffed");
            }
            else if (masterActorActionAnim == PlayerActionAnims.BeatUpOnTheFloor_Kick_01)
            {
                parentActorAnimPathHash     = Animator.StringToHash("Base Layer.BeatUp.OnTheFloorActor_Kick_01");
                targetChildAnimPathHash     = Animator.StringToHash("Base Layer.Attacked.IsBeatUp.OnTheFloor_Handcuffed_Kick_01");
            }
            else if (masterActorActionAnim == PlayerActionAnims.BeatUpOnTheFloor_Kick_02)
            {
                parentActorAnimPathHash     = Animator.StringToHash("Base Layer.BeatUp.OnTheFloorActor_Kick_02");
                targetChildAnimPathHash     = Animator.StringToHash("Base Layer.Attacked.IsBeatUp.OnTheFloor_Handcuffed_Kick_02");
            }
            else if (masterActorActionAnim == PlayerActionAnims.BeatUpOnTheFloor_Kick_03)
            {
                parentActorAnimPathHash     = Animator.StringToHash("Base Layer.BeatUp.OnTheFloorActor_Kick_03");
                targetChildAnimPathHash     = Animator.StringToHash("Base Layer.Attacked.IsBeatUp.OnTheFloor_Handcuffed_Kick_03");
            }
            else if (masterActorActionAnim == PlayerActionAnims.BeatUpOnTheFloor_Punch_01)
            {
                parentActorAnimPathHash     = Animator.StringToHash("Base Layer.BeatUp.OnTheFloorActor_Punch_01");
                targetChildAnimPathHash     = Animator.StringToHash("Base Layer.Attacked.IsBeatUp.OnTheFloor_Handcuffed_Punch_01");
            }
            else if (masterActorActionAnim == PlayerActionAnims.BeatUpOnTheFloor_Punch_02)
            {
                parentActorAnimPathHash     = Animator.StringToHash("Base Layer.BeatUp.OnTheFloorActor_Punch_02");
                targetChildAnimPathHash     = Animator.StringToHash("Base Layer.Attacked.IsBeatUp.OnTheFloor_Handcuffed_Punch_02");
            }
            else if (masterActorActionAnim == PlayerActionAnims.BeatUpOnTheFloor_Punch_03)
            {
                parentActorAnimPathHash     = Animator.StringToHash("Base Layer.BeatUp.OnTheFloorActor_Punch_03");
                targetChildAnimPathHash     = Animator.StringToHash("Base Layer.Attacked.IsBeatUp.OnTheFloor_Handcuffed_Punch_03");
            }
            else if (masterActorActionAnim == PlayerActionAnims.BeatUpOnTheFloor_Punch_04)
            {
                parentActorAnimPathHash     = Animator.StringToHash("Base Layer.BeatUp.OnTheFloorActor_Punch_04");
                targetChildAnimPathHash     = Animator.StringToHash("Base Layer.Attacked.IsBeatUp.OnTheFloor_Handcuffed_Punch_04");
            }
            else
            {
                // No hashes exist for this anim, so the pair is dropped entirely rather than left
                // half-defined.
                Reset();
                Utilities.LogError("DefineAnimPairForSlaveActor(" + masterActorActionAnim.ToString() + ") but no HASH was found! Cancelling pairing");
            }
        }

        /// <summary>
        /// This overload is keyed by a PlayerActions value instead of an anim. Only DancingStart
        /// has hashes, and any other action resets the pair and logs an error. It stores
        /// parentActorAction rather than parentActorActionAnim, so a later warning shows whichever
        /// of the two fields was last set.
        /// </summary>
        public void DefineAnimPairForSlaveActor(Transform masterActor, PlayerActions masterActorTargetAction)
        {
            if (parentActor != null)
            {
                LogActiveAction(masterActor.ToString(), masterActorTargetAction.ToString());
            }

            this.parentActor    = masterActor;
            parentActorAction   = masterActorTargetAction;

            if (masterActorTargetAction == PlayerActions.DancingStart)
            {
                parentActorAnimPathHash = Animator.StringToHash("Base Layer.Dance.DanceLead_Sequence");
                targetChildAnimPathHash = Animator.StringToHash("Base Layer.Dance.DancePartner_Sequence");
            }
            else
            {
                Reset();
                Utilities.LogError("DefineAnimPairForSlaveActor(" + masterActorTargetAction.ToString() + ") but no HASH was found! Cancelling pairing");
            }
        }

        /// <summary>
        /// Warns that a new pair is replacing an active one, then resets. Every caller checks that
        /// parentActor is non-null first, so the parentActor.ToString() inside the message has an
        /// object to describe.
        /// </summary>
        private void LogActiveAction(string targetActor, string targetAction)
        {
            Utilities.LogWarning
                ("SetPaired(" + targetActor + "/" + targetAction + "). " +
                    "ERROR: There is already an ACTIVE pair (" + parentActorAction.ToString() + " /" + parentActorActionAnim.ToString() + ") with " + parentActor.ToString() + "! " +
                    "Cancelling OLD pair.");

            Reset();
        }
    }


    /// <summary>
    /// Created together with the component so Update can read parentActor without a null check.
    /// ResetAnimController clears it.
    /// </summary>
    public AnimationPairActor activeAnimationPairActor                  = new AnimationPairActor();
    private float defaultMatchTargetEndTime                             = 0.9f;

    public bool waitForActiveMatchTarget                                = false;


    // IDs
    public int setAnimatorTriggerActiveStateUniqueID;
    /// <summary>
    /// Copied from onStateEnterUniqueAnimID and onStateEnterNewStateHash at the moment
    /// SetAnimatorTrigger runs. It records which base-layer state entry was current when the
    /// trigger was issued.
    /// </summary>
    public int setAnimatorTriggerActiveStateHash;
    
    /// <summary>
    /// Incremented on every base-layer state enter, so each entry gets a distinct ID even when the
    /// same state hash repeats. The value is also copied into an active match-target request.
    /// InitializeAnimController resets it to 0.
    /// </summary>
    public int onStateEnterUniqueAnimID;
    public int onStateEnterNewStateHash;
    /// <summary>
    /// The torso intro animation currently requested, or None. StartTorsoUniqueAnimation sets it,
    /// and EndTorsoUniqueAnimation and ResetAnimController clear it.
    /// </summary>
    public PlayerTorsoIntroActionAnims activeTorsoUniqueAnim;
    public Transform activeTorsoUniqueAnimIKTarget;
    

    /// <summary>
    /// The position at the previous Update, used for a finite-difference velocity. Vector3 defaults
    /// to zero, so the first sample is measured from the world origin.
    /// </summary>
    private Vector3 _prevPosition;
    public Vector3 velocity;
    public Vector3 thisFrameVelocity;
    public Vector3 lastFrameVelocity;

    /// <summary>
    /// Speed in units per second at or below which an agent-driven actor counts as stopped for the
    /// stuck check in Update.
    /// </summary>
    public float stoppedAgentVelocityTreshold = 0.001f;
    /// <summary>
    /// Recomputed on every Update. It is true only when the actor is agent-driven, outside a
    /// base-layer transition, nearly stationary and currently hitting another actor through
    /// currentHitActor.
    /// </summary>
    public bool agentIsStuckOnActorWhileMoving = false;


    // Animator Parameters
    public float blendFactor = 0.3f;



    //---------------------------------------------------------------------------------------------------------------------------------------------------------
    //---  INITIALIZE                                                                                                                                       ---
    //---------------------------------------------------------------------------------------------------------------------------------------------------------  

    public void InitializeAnimController()
    {
        // The order of these assignments matters. The manager and playerProperties must exist
        // before anim is read from the actor model, and ResetAnimController then uses both anim
        // and manager.animationManager.
        manager                 = GameObject.FindWithTag("PlayerInputReader").GetComponent<Manager>();

        playerProperties        = this.GetComponent<Player_Properties>();
        playerInteractions      = this.GetComponent<Player_Interactions>();
        
        animMatchTarget         = this.GetComponent<AnimMatchTarget>();
        agent                   = GetComponent<NavMeshAgent>();
        anim                    = playerProperties.actorModel.GetComponent<Animator>();

        ResetAnimController();


        // Restarts the state-enter counter, so the first base-layer state enter after
        // initialization gets ID 1.
        onStateEnterUniqueAnimID            = 0;
        onStateEnterNewStateHash            = 0;

        // The match-target helper is initialized after the reset. GetOnStateEnter and
        // UpdateControlMode both read its matchTargetRequest.
        animMatchTarget.InitializeAnimMatchTarget();
        waitForActiveMatchTarget            = false;
    }


    public void ResetAnimController()
    {
        // Returns to no movement control, the base layer and AtIdle, so the next state enter
        // starts the action state machine from the beginning.
        currentControlMode                  = ControlMode.None;
        actionAnimTargetLayer               = AnimLayer.BaseLayer;
        actionAnimState                     = ActionAnimationState.AtIdle;

        // Crossfades layer 3 into the torso idle-without-head state over 0.1 seconds of fixed
        // time, starting at normalized time 0. GetOnStateEnter also handles layer 3 separately.
        anim.CrossFadeInFixedTime(manager.animationManager.torsoNoHeadIdleState, 0.1f, 3, 0);
        activeTorsoUniqueAnim               = PlayerTorsoIntroActionAnims.None;
        activeTorsoUniqueAnimIKTarget       = null;

        // Clears a stop trigger that an earlier EndTorsoUniqueAnimation may have left pending, so
        // it cannot fire after the reset.
        anim.ResetTrigger("stopActionIntro");

        // Resets the handcuffed-standing animator flag so a reset actor does not stay in
        // handcuffed poses.
        anim.SetBool("isHandcuffedStanding", false);

        // Drops any pending pair sync.
        activeAnimationPairActor.Reset();
    }



    //---------------------------------------------------------------------------------------------------------------------------------------------------------
    //---  PER FRAME METHODS                                                                                                                                ---
    //---------------------------------------------------------------------------------------------------------------------------------------------------------  

    void Update()
    {
        // Update does nothing until InitializeAnimController has assigned anim. It caches the base
        // and torso state info that later methods read in this frame, publishes the current idle
        // hash, runs the reverse ramp and pair sync, and then recomputes velocity and the stuck
        // flag.
        if (anim != null)
        {
            // Current and next infos are kept separately because during a blend the next state is
            // the destination. Outside a transition the next info's fullPathHash is 0.
            currentAnimBaseState            = anim.GetCurrentAnimatorStateInfo((int)AnimLayer.BaseLayer);
            nextAnimBaseState               = anim.GetNextAnimatorStateInfo((int)AnimLayer.BaseLayer);

            currentAnimBaseStateHash        = currentAnimBaseState.fullPathHash;
            nextAnimBaseStateHash           = nextAnimBaseState.fullPathHash;

            currentAnimTorsoState           = anim.GetCurrentAnimatorStateInfo((int)AnimLayer.TorsoLayer);
            
            // Remove FadeIn and FadeOut to Prevent layer weight issue
            anim.SetLayerWeight((int)AnimLayer.TorsoLayer, 1.0f);


            // Only idle states are published. While an action state plays, currentIdleStateHash
            // keeps the last idle hash that was published.
            if (manager.animationManager.allIdleStates.Contains(currentAnimBaseState.fullPathHash))
            {
                anim.SetInteger("currentIdleStateHash", currentAnimBaseState.fullPathHash);
            }


            // The ramp runs only after SetReverserAnimTrigger has enabled it, and it switches
            // itself off on reaching its target. Any SetAnimatorTrigger call also turns it off.
            if (useReverseAnimSpeed)
            {
                ReverseAnimUpdate();
            }

            // A pending pair is checked every frame until both actors reach the expected states.
            // After that the pair resets itself.
            if (activeAnimationPairActor.parentActor != null)
            {
                UpdateActiveAnimStateTimeToParentPairAnim(activeAnimationPairActor);
            }


            if (Time.timeScale > 1.0f)
            {
                anim.SetFloat("AngularSpeed", 0);
            }
            else
            {
                anim.SetFloat("AngularSpeed", 0);
            }

            // Velocity must be updated before the stuck check below, which compares its magnitude
            // against the threshold.
            SetActorVelocity();

            // Cleared on every frame so the flag reflects only this frame. The check is skipped
            // entirely while time runs faster than normal speed.
            agentIsStuckOnActorWhileMoving = false;
            if (Time.timeScale <= 1.0f &&
                playerProperties.actorAgent.enabled &&
                currentControlMode == ControlMode.NavMeshAgent &&
                !anim.IsInTransition((int)AnimLayer.BaseLayer) &&
                (velocity.magnitude <= stoppedAgentVelocityTreshold) && 
                playerProperties.currentHitActor != null)
            {
                agentIsStuckOnActorWhileMoving = true;
            }
        }
    }


    private void LateUpdate()
    {
    }



    //---------------------------------------------------------------------------------------------------------------------------------------------------------
    //---  METHODS                                                                                                                                          ---
    //---------------------------------------------------------------------------------------------------------------------------------------------------------  

    protected void SetPlayerDestination()
    {
        // Casts a ray from the main camera through the player's input position. On a hit the agent
        // is sent to the hit point; on a miss the destination stays unchanged.
        Ray ray             = Camera.main.ScreenPointToRay(Input_Manager.inputPlayerAction.rawPosition);
        RaycastHit hit;

        if (Physics.Raycast(ray, out hit))
        {
            agent.destination = hit.point;
        }
    }

    private void SetActorVelocity()
    {
        // Velocity is the displacement since the last Update divided by the frame time. For
        // example, moving 0.05 units in a 0.02 s frame gives 2.5 units per second.
        velocity        = (transform.position - _prevPosition) / Time.deltaTime;
        _prevPosition   = transform.position;
    }


    /// <summary>
    /// All transform movement for the current control mode goes through UpdateControlMode from this
    /// animation callback, where anim.deltaPosition and anim.rootRotation hold the root motion for
    /// this frame.
    /// </summary>
    public void OnAnimatorMove()
    {
        UpdateControlMode();
    }


    /// <summary>
    /// Decides the driver from the world pause, lock parenting, the agent path and the active
    /// action. A paused world, or being parented to the current lock parent, yields None. Having an
    /// agent path always gives NavMeshAgent. Otherwise a long list of action and anim combinations
    /// selects animation-driven movement, a shorter list selects Rotation, and everything else is
    /// None.
    /// </summary>
    private ControlMode GetControlMode()
    {
        ControlMode targetMode = ControlMode.None;

        if (!manager.worldInteractions.worldIsPaused)
        {
            // The actor can move unless its transform is currently childed to its lock parent. A
            // lock parent that is set but is not yet the transform's parent still allows movement.
            if (playerInteractions.currentLockParent == null || transform.parent != playerInteractions.currentLockParent)
            {
                if (agent.hasPath)
                {
                    targetMode = ControlMode.NavMeshAgent;

                    // A path that appears outside the GoingTo MoveAgent step, while the action is
                    // not Paused, is logged with full context. The mode is still NavMeshAgent in
                    // that case.
                    if ((playerInteractions.activeActionInteraction.activePlayerAction != PlayerActions.GoingTo ||
                        playerInteractions.activeActionInteraction.activeGoToActionStep != GoToActionSteps.MoveAgent) &&
                        playerInteractions.activeActionInteraction.activePlayerAction != PlayerActions.Paused)
                    {
                        Debug.LogError(this.transform.name + ": Agent has path automatically! - currentControlMode: " + targetMode + " / hasPath: " + agent.hasPath.ToString() + " / path.corners.Length: " + agent.path.corners.Length + " / currentPlayerAction: " + playerInteractions.activeActionInteraction.activePlayerAction + " / activeInteraction.activeGoToActionStep: " + playerInteractions.activeActionInteraction.activeGoToActionStep + " / currentPlayerActionAnim: " + playerInteractions.activeActionInteraction.activeActionAnim);
                    }
                }
                else
                {
                    // && binds tighter than ||, so the timeScale and lock-parent tests apply only
                    // to the first GoingTo clause. Every other grouped clause is tested whatever
                    // the time scale. Adding an action or anim to this list lets its animation
                    // move the actor. Leaving one out means None, and then neither root motion nor
                    // the agent moves this transform while it plays.
                    if (Time.timeScale <= 1.0f &&
                            playerInteractions.activeActionInteraction.activePlayerAction == PlayerActions.GoingTo &&
                                playerInteractions.activeActionInteraction.activeGoToActionStep != GoToActionSteps.EndGoTo && playerInteractions.currentLockParent == null ||

                            (playerInteractions.activeActionInteraction.activePlayerAction == PlayerActions.IsBeingHandcuffReleased &&
                                playerProperties.currentPlayerState == Player_Properties.PlayerStates.Standing) ||

                            (playerInteractions.activeActionInteraction.activePlayerAction == PlayerActions.GenericAction &&
                                (playerInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.DoorBreakIntro ||

                                    playerInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.CopSearch_Bathroom ||
                                    playerInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.CopSearch_BathroomSwitch_Bathroom ||
                                    playerInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.CopSearch_Bathroom_Bedroom ||
                                    playerInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.CopSearch_Bathroom_LivingRoom ||
                                    playerInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.CopSearch_Bathroom_Closet ||
                                    playerInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.CopSearch_Bedroom_DeadWife_Left ||
                                    playerInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.CopSearch_Bedroom_DeadWife_Right ||
                                    playerInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.CopSearch_Bedroom_Empty ||
                                    playerInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.CopSearch_BedroomSwitch_DeadWife_Left ||
                                    playerInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.CopSearch_BedroomSwitch_DeadWife_Right ||
                                    playerInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.CopSearch_BedroomSwitch_Empty ||
                                    playerInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.CopSearch_Bedroom_LivingRoom ||
                                    playerInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.CopSearch_FrontDoor_LivingRoom ||
                                    playerInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.CopSearch_LivingRoom_Bathroom ||
                                    playerInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.CopSearch_LivingRoom_Closet ||
                                    playerInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.CopSearch_LivingRoom_Closet_NoDoorUse ||
                                    playerInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.CopSearch_LivingRoomSwitch ||

                                    playerInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.Reaction_CopStopRightThere_01 ||
                                    playerInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.Reaction_CopStopRightThere_02 ||
                                    playerInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.Reaction_CopStopRightThere_03 ||

                                    playerInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.Reaction_WifeSaysHi_DoorFrame_01 ||
                                    playerInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.Reaction_WifeSaysHi_DoorFrame_02 ||
                                    playerInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.Reaction_WifeSaysHi_DoorFrame_03 ||
                                    playerInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.Reaction_WifeSaysHi_DoorFrame_04 ||
                                    playerInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.Reaction_WifeSaysHi_DoorFrame_05 ||

                                    playerInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.Reaction_GetUp_Electrocuted_WifeHelp_Wife ||

                                    playerInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.Reaction_GetPresent_CouchLeft_BedroomDoor_IN ||
                                    playerInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.Reaction_GetPresent_CouchLeft_BedroomDoor_OUT ||
                                    playerInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.Reaction_GetPresent_CouchRight_BedroomDoor_IN ||
                                    playerInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.Reaction_GetPresent_CouchRight_BedroomDoor_OUT ||
                                    playerInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.Reaction_WifeSequence_SwitchToCouch ||

                                    playerInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.Reaction_ReleaseFromLocked_01 ||
                                    playerInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.Reaction_ReleaseFromLocked_02 ||

                                    playerInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.Reaction_InterruptedBlockedActor_Set ||
                                    playerInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.Reaction_InterruptedBlockedActor_Back ||
                                    playerInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.Reaction_InterruptedBlockedActor_Right45 ||
                                    playerInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.Reaction_InterruptedBlockedActor_Right90 ||
                                    playerInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.Reaction_InterruptedBlockedActor_Right135 ||
                                    playerInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.Reaction_InterruptedBlockedActor_Left45 ||
                                    playerInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.Reaction_InterruptedBlockedActor_Left90 ||
                                    playerInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.Reaction_InterruptedBlockedActor_Left135 ||

                                    playerInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.Reaction_IdleMoment_ExitApartment_Player ||
                                    playerInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.Reaction_IdleMoment_ExitApartment_Wife ||

                                    playerInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.Reaction_WifeSequence_ConfessPastToAaron_00 ||
                                    playerInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.Reaction_WifeSequence_ConfessPastToAaron_01 ||
                                    playerInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.Reaction_WifeSequence_ConfessPastToAaron_02 ||

                                    playerInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.Reaction_KilledAllActors ||
                                    playerInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.Reaction_PanicAtSarahElectrocuted ||
                                    playerInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.Reaction_PanicAtSarahElectrocuted_knowsAboutRestart ||
                                    playerInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.Reaction_PanicAtSarahElectrocuted_survivedElectrocution ||

                                    playerInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.Reaction_FindsHeIsTheKiller_Standing_Player ||
                                    playerInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.Reaction_FindsHeIsTheKiller_Standing_Cop ||

                                    playerInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.Restart_ExitOfficeDream_Player ||
                                    playerInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.Restart_ExitOfficeDream_Wife ||
                                    playerInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.Restart_RedeemAll ||
                                    playerInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.Restart_BeatUp ||
                                    playerInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.Restart_Drugged ||
                                    playerInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.Restart_Electrocuted ||
                                    playerInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.Restart_ExitApartment ||
                                    playerInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.Restart_HeadBut ||
                                    playerInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.Restart_OutOfTime ||
                                    playerInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.Restart_ConfessWife ||
                                    playerInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.Restart_LieWife ||
                                    playerInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.Restart_BetrayWife ||
                                    playerInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.Restart_ShotByCop ||
                                    playerInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.Restart_Suffocated ||
                                    playerInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.Restart_Suicide ||
                                    playerInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.Restart_ExitOffice ||

                                    playerInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.FatherSpeech_Lap_01_Dream ||
                                    playerInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.FatherSpeech_Lap_01_Real ||
                                    playerInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.FatherSpeech_Lap_02_Real)) ||

                            (playerInteractions.activeActionInteraction.activePlayerAction == PlayerActions.UsingDoor &&
                                (playerInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.DoorOpenWalkIn ||
                                 playerInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.DoorOpenWalkOut ||
                                 playerInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.DoorOpenIn ||
                                 playerInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.DoorOpenIn_Handcuffed ||
                                 playerInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.DoorOpenOut ||
                                 playerInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.DoorOpenOut_Handcuffed ||
                                 playerInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.DoorCloseIn ||
                                 playerInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.DoorCloseIn_Handcuffed ||
                                 playerInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.DoorCloseOut ||
                                 playerInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.DoorCloseOut_Handcuffed ||
                                 playerInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.DoorBreakQuick ||
                                 playerInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.DoorBreakQuick_Handcuffed ||
                                 playerInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.DoorSlideOpenIn_Handcuffed ||
                                 playerInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.DoorSlideCloseIn_Handcuffed ||
                                 playerInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.DoorSlideOpenOut_Handcuffed ||
                                 playerInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.DoorSlideCloseOut_Handcuffed ||
                                 playerInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.DoorLockedIn_Handcuffed ||
                                 playerInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.DoorLockedOut_Handcuffed)) ||

                            (playerInteractions.activeActionInteraction.activePlayerAction == PlayerActions.UsingKeyLock &&
                            playerInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.UseKeyDoorIntro) ||

                            ((playerInteractions.activeActionInteraction.activePlayerAction == PlayerActions.BeatingUpActor || playerInteractions.activeActionInteraction.activePlayerAction == PlayerActions.IsBeingBeatUp) &&
                            (playerInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.BeatUpCloset_Handcuffed ||
                            playerInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.BeatUpCloset ||
                            playerInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.BeatUpCloset ||
                            playerInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.BeatUpSitCouchLeft ||

                            playerInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.BeatUpSitCouchRight ||
                            playerInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.BeatUpSitChair ||
                            playerInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.BeatUpSitTable ||
                            playerInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.BeatUpSitTable_Right))||

                            (playerInteractions.activeActionInteraction.activePlayerAction == PlayerActions.DroppingObject &&
                            playerInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.DropObjectHandcuffed) ||

                            (playerInteractions.activeActionInteraction.activePlayerAction == PlayerActions.SittingDown &&
                                (playerInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.LayingDownRight ||
                                playerInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.LayingDownLeft ||
                                playerInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.LayingDown_PassOut_Right ||
                                playerInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.LayingDown_PassOut_Left ||
                                playerInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.MakeLoveWait)) ||

                            (playerInteractions.activeActionInteraction.activePlayerAction == PlayerActions.MakeLove &&
                                (playerInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.MakeLoveStart_Player_BedFront ||
                                playerInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.MakeLoveStart_Player_BedLeft ||
                                playerInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.MakeLoveStart_Player_BedRight)) ||

                            (playerInteractions.activeActionInteraction.activePlayerAction == PlayerActions.InDialog &&
                                (playerInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.CarlaCallsCop_Listen ||
                                playerInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.CarlaCallsCop_StopCop ||
                                playerInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.CopIntBoth_knowsAboutCopAndFather_false_Cop ||
                                playerInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.CopIntBoth_knowsAboutCopAndFather_false_Wife ||
                                playerInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.CopIntBoth_ReleaseBoth_Cop ||
                                playerInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.CopIntBoth_ReleaseBoth_Wife ||
                                playerInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.CopIntBoth_understandsCopMotivations_false_Cop ||
                                playerInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.CopIntBoth_understandsCopMotivations_false_Wife ||
                                playerInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.CopIntBoth_understandsCopMotivations_true_Cop ||
                                playerInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.CopIntBoth_understandsCopMotivations_true_Wife ||

                                playerInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.FinalDialogWithCop_heardBrotherIsKiller_false_Cop ||
                                playerInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.FinalDialogWithCop_heardBrotherIsKiller_false_Wife ||

                                playerInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.CopInterrogatesSarah_Cop ||
                                playerInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.CopInterrogatesSarah_Wife ||

                                playerInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.OfficeEndSequence_AaronBeAlone_01_Father ||
                                playerInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.OfficeEndSequence_AaronBeAlone_01_Player ||
                                playerInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.OfficeEndSequence_AaronBeAlone_02_Father ||
                                playerInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.OfficeEndSequence_AaronBeAlone_02_Player ||

                                playerInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.OfficeEndSequence_AskAboutElizabethIntro_Father ||
                                playerInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.OfficeEndSequence_AskAboutElizabethIntro_Player ||

                                playerInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.WifeConfessionLong_learnsSheIsInnocent_Player ||
                                playerInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.WifeConfessionLong_learnsSheIsInnocent_Wife ||
                                playerInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.WifeConfessionLong_Player ||
                                playerInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.WifeConfessionLong_Wife ||
                                playerInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.WifeSequence_WhatDoWeDoNow_Player ||
                                playerInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.WifeSequence_WhatDoWeDoNow_Wife)) ||

                            (playerInteractions.activeActionInteraction.activePlayerAction == PlayerActions.StandingUp &&
                                (playerInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.StandUpSittingTableLeft_Fast ||
                                playerInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.StandUpSittingTableRight_Fast ||
                                playerInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.GetUpHandcuffed ||
                                playerInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.GetUpHandcuffed_Slow ||

                                playerInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.GetUp_Electrocuted_WifeHelp_Player ||

                                playerInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.StandUpLayingRight ||
                                playerInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.StandUpLayingLeft ||
                                playerInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.MakeLoveWaitStop ||

                                playerInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.LayingDownRight ||
                                playerInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.LayingDownLeft)) ||

                            (playerInteractions.activeActionInteraction.activePlayerAction == PlayerActions.DancingStart ||
                                playerInteractions.activeActionInteraction.activePlayerAction == PlayerActions.DancingStartPartner) ||

                                playerInteractions.activeActionInteraction.activePlayerAction == PlayerActions.KnifeAttack ||
                                playerInteractions.activeActionInteraction.activePlayerAction == PlayerActions.IsBeingStabbedWife ||

                                playerInteractions.activeActionInteraction.activePlayerAction == PlayerActions.IsLockingActor ||
                                playerInteractions.activeActionInteraction.activePlayerAction == PlayerActions.IsBeingLocked ||

                            (playerInteractions.activeActionInteraction.activePlayerAction == PlayerActions.Handcuffing &&
                                (playerInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.HandcuffingStanding_WifeDefault ||
                                playerInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.HandcuffingStanding_WifeKnowsSheIsInnocent ||
                                playerInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.HandcuffingStanding_01 ||
                                playerInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.HandcuffingStanding_02 ||
                                playerInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.HandcuffingStanding_03 ||
                                playerInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.HandcuffingStanding_04 ||
                                playerInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.HandcuffingStanding_05 ||
                                playerInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.HandcuffingStanding_06 ||
                                playerInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.HandcuffingStanding_Cooperates)) ||

                                playerInteractions.activeActionInteraction.activePlayerAction == PlayerActions.LookingAtTarget ||
                                playerInteractions.activeActionInteraction.activePlayerAction == PlayerActions.AligningToTarget)

                    {
                        // An active match-target request takes priority over plain root motion for
                        // every action in the list above.
                        if (animMatchTarget.matchTargetRequest != null && animMatchTarget.matchTargetRequest.activeMatchTargetRequest)
                        {
                            targetMode = ControlMode.TargetMatching;
                        }
                        else if (playerInteractions.activeActionInteraction.activePlayerAction == PlayerActions.GoingTo &&
                                 playerInteractions.activeActionInteraction.activeGoToActionStep == GoToActionSteps.StoppingAgent ||

                                 playerInteractions.currentBlockActionsBlocker != null &&
                                 playerInteractions.currentLockParent == null &&
                                 playerInteractions.activeActionInteraction.activePlayerAction != PlayerActions.IsBeingHandcuffReleased)

                        {
                            targetMode = ControlMode.None;
                        }
                        else
                        {
                            targetMode = ControlMode.RootMotion;
                        }
                    }
                    else if ((playerInteractions.activeActionInteraction.activePlayerAction == PlayerActions.SittingDown   &&
                                playerInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.SitDownForced) ||

                                playerInteractions.activeActionInteraction.activePlayerAction == PlayerActions.IsBeingElectrocuted ||

                            (playerInteractions.activeActionInteraction.activePlayerAction == PlayerActions.StandingUp &&
                                (playerInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.GetUpElectrocuted_Cop   ||
                                playerInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.GetUpElectrocuted_Cop_Bleeding ||
                                playerInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.GetUp_Electrocuted_Player ||
                                playerInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.GetUp_Electrocuted_WifeHelp_Player)) ||
                                
                                playerInteractions.activeActionInteraction.activePlayerAction == PlayerActions.GenericAction &&
                                playerInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.UseKnifeSwitch_Electrocuted)
                    {
                        targetMode = ControlMode.Rotation;
                    }
                    else
                    {
                        targetMode = ControlMode.None;
                    }
                }
            }
        }

        return targetMode;
    }


    public void UpdateControlMode()
    {
        // Needs both the animator and the agent. Before InitializeAnimController has run, every
        // call logs an error instead of moving.
        if (anim && agent)
        {
            ControlMode targetControlMode = GetControlMode();

            if (targetControlMode != currentControlMode)
            {
                // A new mode is adopted only outside a base-layer transition, so a blend keeps its
                // previous driver until it finishes. Switching to None is exempt and stops
                // movement at once.
                if (!anim.IsInTransition((int)AnimLayer.BaseLayer) || targetControlMode == ControlMode.None)
                {
                    currentControlMode                  = targetControlMode;
                }
            }

            // Done on every call so the agent never writes to the transform. This method owns
            // position and rotation in every mode.
            agent.updatePosition        = false;
            agent.updateRotation        = false;

            if (currentControlMode != ControlMode.NavMeshAgent)
            {
                // yawSpeed is the angular velocity carried by SmoothDampAngle. Clearing it outside
                // agent mode makes the next agent phase start turning from rest.
                yawSpeed = 0.0f;
            }

            if (currentControlMode != ControlMode.None)
            {
                if (currentControlMode == ControlMode.NavMeshAgent)
                {
                    // Under fast-forward, with timeScale above 1, the agent branch does nothing,
                    // so the transform stays still for that frame.
                    if (Time.timeScale <= 1.0f)
                    {
                        Vector3 positionDelta = agent.nextPosition - transform.position;

                        // Forward movement is slowed while turning fast. The yaw rate divided by
                        // 180 is clamped to 0..0.75, and the move is scaled by one minus that
                        // value. At 90 degrees per second the actor covers 50% of the delta; at
                        // 135 or more it covers 25%, and never less.
                        float yawSpeed_                         = Mathf.Clamp(Mathf.Abs(yawSpeed) / 180.0f, 0.0f, 0.75f);
                        transform.position                      += (1.0f - yawSpeed_) * positionDelta;
                        // Height is pinned to 0 in agent and root-motion modes, so the actor stays
                        // at y = 0 whatever the navmesh or the animation supplies.
                        transform.position                      = new Vector3(transform.position.x, 0, transform.position.z);

                        positionDelta.y                         = 0;
                        // Heading uses only the horizontal delta. Below a length of 0.001 (a
                        // squared length of 1e-6) the current heading is kept rather than looking
                        // along a near-zero vector.
                        if (positionDelta.sqrMagnitude > 1.0e-6f)
                        {
                            float yawCurrent    = transform.rotation.eulerAngles.y;
                            float yawDesired    = Quaternion.LookRotation(positionDelta).eulerAngles.y;
                            // Eases toward the travel heading with a smoothing time of 0.25 s,
                            // keeping the angular velocity between frames in yawSpeed. Only yaw is
                            // kept, so the actor never pitches or rolls.
                            float yaw           = Mathf.SmoothDampAngle(yawCurrent, yawDesired, ref yawSpeed, 0.25f);
                            transform.rotation  = Quaternion.Euler(0.0f, yaw, 0.0f);
                        }
                    }
                }
                else if (currentControlMode == ControlMode.RootMotion)
                {
                    // Adds the animator's per-frame root displacement, flattens the height, and
                    // then takes the animator's absolute root rotation instead of accumulating a
                    // rotation delta.
                    transform.position              += anim.deltaPosition;
                    transform.position              = new Vector3(transform.position.x, 0, transform.position.z);
                    transform.rotation              = anim.rootRotation;
                }
                else if (currentControlMode == ControlMode.TargetMatching)
                {
                    // A request that has no easing yet gets one chosen from the current
                    // interaction before its first movement update.
                    if (animMatchTarget.matchTargetRequest.targetEaseType == EaseType._none)
                    {
                        animMatchTarget.matchTargetRequest.SetEaseType(playerInteractions);
                    }

                    animMatchTarget.MatchTargetMovementUpdate(this.transform);
                }
                else if (currentControlMode == ControlMode.Rotation)
                {
                    transform.rotation              = anim.rootRotation;
                }

                if (currentControlMode != ControlMode.NavMeshAgent)
                {
                    // Keeps the agent's simulated position on the actor whenever something else
                    // has moved it. A later switch to NavMeshAgent then starts from where the
                    // actor stands.
                    agent.nextPosition              = transform.position;
                }
            }
        }
        else
        {
            Debug.LogError("INVALID ControlMode state!");
        }
    }


    /// <summary>
    /// Angular velocity state for SmoothDampAngle in the agent branch, in degrees per second. Its
    /// magnitude also scales down forward movement.
    /// </summary>
    private float yawSpeed;

    public enum StateType { ToIdle, ToAction }


    /// <summary>
    /// Copies posture, action, idle, dialog and condition flags into animator integers and bools.
    /// SetAnimatorTrigger calls this just before setting a trigger, so the transitions out of the
    /// triggered state read up-to-date values.
    /// </summary>
    public void SetAnimStates()
    {
        if (anim != null)
        {
            anim.SetInteger("PlayerState", (int)playerProperties.currentPlayerState);
            anim.SetInteger("PlayerStateDetail", (int)playerProperties.currentPlayerStateDetail);

            // While the action is Paused the PlayerAction parameter is not updated, so the
            // animator keeps seeing the action that was running before the pause.
            if (playerInteractions.activeActionInteraction.activePlayerAction != PlayerActions.Paused)
            {
                anim.SetInteger("PlayerAction", (int)playerInteractions.activeActionInteraction.activePlayerAction);
            }

            // The dialog state stays Idle unless a conversation exists with at least one dialog
            // actor. Only then is the conversation's current dialog state sent.
            DialogStates dialogState = DialogStates.Idle;

            if (playerInteractions.currentConversation != null && playerInteractions.currentConversation.dialogActors != null && playerInteractions.currentConversation.dialogActors.Count > 0)
            {
                dialogState = playerInteractions.currentConversation.currentDialogInteractions.currentState;
            }
            anim.SetInteger("DialogState", (int)dialogState);

            anim.SetInteger("PlayerActionIdle", (int)playerInteractions.currentPlayerIdle);
            anim.SetInteger("PlayerActionAnim", (int)playerInteractions.activeActionInteraction.activeActionAnim);

            anim.SetBool("isUnconscious", playerProperties.isUnconscious.state);
            anim.SetBool("isHandcuffed", playerProperties.isHandcuffed.state);
            anim.SetBool("isElectrocuted", playerProperties.isElectrocuted.state);
        }
    }



    /// <summary>
    /// Decides the Mirror parameter for the next trigger from the action, the anim and where the
    /// actors are placed. The top-level branches are mutually exclusive by action: seated dialog
    /// kisses, side-step turns, floor and beat-up or suffocation pairs, and then doors plus a few
    /// anims that always mirror. Anything unmatched returns false.
    /// </summary>
    public bool DefineMirrorAnimationValue()
    {
        bool newSetAnimatorTriggerMirrorState = false;

        if (playerInteractions.activeActionInteraction.activePlayerAction == PlayerActions.InDialog &&
            playerInteractions.currentDialogPartner != null)
        {
            Player_Properties playerPartnerProperties = playerInteractions.currentDialogPartner.GetComponent<Player_Properties>();
            Player_Interactions playerPartnerInteractions = playerInteractions.currentDialogPartner.GetComponent<Player_Interactions>();
            
            // In dialog, the seated kiss mirrors when this actor, or the partner for the
            // partner-side anim, sits on one specific chair held by the apartment manager. The
            // first case also requires the apartment scene.
            if (ToolsScenes.activeSceneType == SceneType.Apartment &&
                playerProperties.currentPlayerState == Player_Properties.PlayerStates.SittingDown && playerInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.KissActor_SitTable_Player && playerInteractions.currentSitObject == manager.apartmentManager.objChairAaron.transform) 
            {
                newSetAnimatorTriggerMirrorState = true;
            }
            else if (playerInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.KissActor_SitTable_Wife &&
                playerPartnerProperties.currentPlayerState == Player_Properties.PlayerStates.SittingDown && playerPartnerInteractions.currentSitObject == manager.apartmentManager.objChairAaron.transform)
            {
                newSetAnimatorTriggerMirrorState = true;
            }
        }
        else if (playerInteractions.activeActionInteraction.activePlayerAction == PlayerActions.GoingTo && playerInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.SideStepAndTurn)
        {
            // Mirrors when the turn trigger points almost straight behind on the negative side
            // (below -157.5) while the flat direction is near 0 (within ±15) or near ±180 (beyond
            // ±157.5). For example, flat 10 with turn -170 mirrors, while flat 90 or turn -120
            // does not.
            float triggerDirection = anim.GetFloat("turnDirection");
            float flatDirection     = anim.GetFloat("flatDirection");
            

            if (((flatDirection < 15.0f && flatDirection > -15.0f) || (flatDirection < -157.5f || flatDirection > 157.5f)) && triggerDirection < -157.5f)
            {
                newSetAnimatorTriggerMirrorState = true;
            }
        }
        else if (playerInteractions.activeActionInteraction.activePlayerAction == PlayerActions.ForcingActorBackOnFloor ||
                 playerInteractions.activeActionInteraction.activePlayerAction == PlayerActions.IsForcedBackOnFloor ||

                 playerInteractions.activeActionInteraction.activePlayerAction == PlayerActions.BeatingUpActor ||
                 playerInteractions.activeActionInteraction.activePlayerAction == PlayerActions.IsBeingBeatUp ||
                 
                 playerInteractions.activeActionInteraction.activePlayerAction == PlayerActions.SuffocateActor)
        {
            // Works out which actor acts and which is the target. By default the selected object
            // acts and this transform is the target. For the acting side of forcing or beating,
            // and for the numbered suffocation anims, the roles are swapped.
            Transform activePlayerTransform = playerInteractions.activeAction.selectedObject;
            Transform targetPlayerTransform = transform;

            if (playerInteractions.activeActionInteraction.activePlayerAction == PlayerActions.ForcingActorBackOnFloor ||
                playerInteractions.activeActionInteraction.activePlayerAction == PlayerActions.BeatingUpActor         ||
                playerInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.IsSuffocatingActor_01   ||
                playerInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.IsSuffocatingActor_02   ||
                playerInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.IsSuffocatingActor_03   ||
                playerInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.IsSuffocatingActor_04)
            {
                activePlayerTransform       = transform;
                targetPlayerTransform       = playerInteractions.activeAction.selectedObject;
            }

            // For a target lying on the floor, the anim mirrors when the talk trigger closest to
            // the acting actor is the target's right-side floor reference.
            if (targetPlayerTransform.GetComponent<Player_Properties>().currentPlayerState == Player_Properties.PlayerStates.OnTheFloor)
            {
                Transform actorFloorRefClosestTalkTrigger   = ToolsActors.GetActorClosestFloorRefTalkTrigger(activePlayerTransform, targetPlayerTransform, manager.allActiveSceneActors);
                Transform partnerTestActorRefRightTransform = targetPlayerTransform.GetComponent<Player_Properties>().activeActorFloorRef.refTalkRight;

                if (actorFloorRefClosestTalkTrigger == partnerTestActorRefRightTransform)
                {
                    newSetAnimatorTriggerMirrorState = true;
                }
            }

            // The handcuffed table beat-up mirrors on both sides when the target sits on a
            // specific chair held by the apartment manager in the apartment scene.
            if (ToolsScenes.activeSceneType == SceneType.Apartment &&
                targetPlayerTransform.GetComponent<Player_Properties>().currentPlayerState == Player_Properties.PlayerStates.SittingDown &&
                targetPlayerTransform.GetComponent<Player_Interactions>().currentSitObject.GetComponent<Obj_Properties_Class>() == manager.apartmentManager.objChairSarah)
            {

                if (playerInteractions.activeActionInteraction.activePlayerAction == PlayerActions.IsBeingBeatUp && playerInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.BeatUpSitTable_Handcuffed ||
                    playerInteractions.activeActionInteraction.activePlayerAction == PlayerActions.BeatingUpActor && playerInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.BeatUpSitTable_Handcuffed)
                {
                    newSetAnimatorTriggerMirrorState = true;
                }
            }
        }
        else
        {
            if (playerInteractions.activeActionInteraction.activePlayerAction == PlayerActions.UsingDoor)
            {
                if (playerInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.DoorOpenWalkIn ||
                    playerInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.DoorOpenWalkOut ||
                    playerInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.DoorOpenIn ||
                    playerInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.DoorOpenIn_Handcuffed ||
                    playerInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.DoorOpenOut ||
                    playerInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.DoorOpenOut_Handcuffed ||
                    playerInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.DoorCloseIn ||
                    playerInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.DoorCloseIn_Handcuffed ||
                    playerInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.DoorCloseOut ||
                    playerInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.DoorCloseOut_Handcuffed ||
                    playerInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.DoorBreakQuick ||
                    playerInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.DoorBreakQuick_Handcuffed ||
                    playerInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.DoorBreakIntro)
                {
                    // The door object comes from the action's selected object, and the facing test
                    // uses the door's moving part.
                    Obj_Properties_Class.doorPropertiesClass playerInteractionDoorProperties = playerInteractions.activeAction.selectedObject.GetComponent<Obj_Properties_Class>().doorProperties;

                    bool playerFacingDoorForwards = true;
                    // A positive flat align angle between the actor and the door counts as facing
                    // the door backwards. The closing-out and locked-out anims mirror when facing
                    // forwards, and every other listed door anim mirrors when facing backwards.
                    if (ToolsObject.GetFlatAlignAngle(transform, playerInteractionDoorProperties.doorMoveTransform) > 0.0f)
                    {
                        playerFacingDoorForwards = false;
                    }
                    
                    if (playerInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.DoorCloseOut ||
                        playerInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.DoorCloseOut_Handcuffed ||
                        playerInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.DoorLockedOut ||
                        playerInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.DoorLockedOut_Handcuffed)
                    {
                        if (playerFacingDoorForwards)
                        {
                            newSetAnimatorTriggerMirrorState = true;
                        }
                    }
                    else
                    {
                        if (!playerFacingDoorForwards)
                        {
                            newSetAnimatorTriggerMirrorState = true;
                        }
                    }
                }
            }
            
            // These three action and anim combinations always mirror, independent of placement.
            if (playerInteractions.activeActionInteraction.activePlayerAction == PlayerActions.PassingOut && playerInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.PassingOut_StandingHandcuffed ||
                playerInteractions.activeActionInteraction.activePlayerAction == PlayerActions.IsBeingStabbed && playerInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.BeingStabbedLayingMirror ||
                playerInteractions.activeActionInteraction.activePlayerAction == PlayerActions.GettingShot  && playerInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.GettingShotLayingMirror)
            {
                newSetAnimatorTriggerMirrorState = true;
            }
        }

        return newSetAnimatorTriggerMirrorState;
    }


    /// <summary>
    /// Plays the interrupted action backwards. The target speed is the negation of the base layer's
    /// current speed, so 1 becomes -1, and each Update lowers MotionSpeed toward it. Table sits and
    /// unlocked openable containers are also reversed with the same multiplier. The method records
    /// the idle state but fires no trigger itself.
    /// </summary>
    public void SetReverserAnimTrigger(PlayerActions interruptedActiveAction)
    {
        startAnimSpeed              = anim.GetCurrentAnimatorStateInfo(0).speed;
        targetAnimSpeed             = -startAnimSpeed;
        useReverseAnimSpeed         = true;

        if (interruptedActiveAction == PlayerActions.SittingDown)
        {
            Obj_Properties_Class sitObject  = playerInteractions.currentSitObject.GetComponent<Obj_Properties_Class>();

            if (sitObject.sitProperties.type == Obj_Properties_Class.SitType.Table)
            {
                sitObject.sitProperties.SetReverseAnimTrigger(reverseAnimSpeedMultiplier);
            }
        }
        else if (interruptedActiveAction == PlayerActions.OpeningContainer)
        {
            Obj_Properties_Class containerObj = playerInteractions.currentPlayerIdleObject.GetComponent<Obj_Properties_Class>();

            if (containerObj.containerProperties.isOpenable && !containerObj.containerProperties.isLocked)
            {
                containerObj.containerProperties.CloseContainerReversed(
                    manager.storyPlayer.isRestarting.state,
                    manager.sfxInteractions,
                    reverseAnimSpeedMultiplier
                    );
            }
        }


        SetAnimIdleState(playerInteractions.activeActionInteraction);
    }


    private void ReverseAnimUpdate()
    {
        // Lowers the speed by world delta time times the multiplier while it is still above the
        // target and the state is before 90% of its length. With a multiplier of 6 at 1/60 s per
        // frame, a speed of 1 reaches -1 in about 20 frames. Once either condition fails, the
        // speed snaps to the target and the ramp ends.
        if (startAnimSpeed > targetAnimSpeed && currentAnimBaseState.normalizedTime < 0.9)
        {
            startAnimSpeed -= World_Interactions.worldDeltaTime * reverseAnimSpeedMultiplier;
            anim.SetFloat("MotionSpeed", startAnimSpeed);
        }
        else
        {
            startAnimSpeed          = targetAnimSpeed;
            anim.SetFloat("MotionSpeed", startAnimSpeed);
            useReverseAnimSpeed     = false;
        }
    }



    // Torso Animations ---------------------------

    public void SetAnimatorToForcedTargetIdleState(ReturnToIdleStates targetIdleState = ReturnToIdleStates.None)
    {
        // None means using whatever idle fits the current action and posture, as computed by
        // GetCurrentIdleState.
        if (targetIdleState == ReturnToIdleStates.None)
        {
            targetIdleState = GetCurrentIdleState();
        }

        // Samples both the current state and the transition's destination, so a transition already
        // heading into the target idle is not triggered again.
        int currentAnimStateHash    = anim.GetCurrentAnimatorStateInfo((int)AnimLayer.BaseLayer).fullPathHash;
        bool inTransition           = anim.IsInTransition((int)AnimLayer.BaseLayer);
        int nextAnimStateHash       = anim.GetNextAnimatorStateInfo((int)AnimLayer.BaseLayer).fullPathHash;

        int targetIdleAnimStateHash = GetIdleHashFromReturnToIdleState(targetIdleState);

        string currentAnimString    = manager.animationManager.GetAnimStateNameFromHash(currentAnimStateHash).Replace("Base Layer.", "");
        string nextAnimString       = manager.animationManager.GetAnimStateNameFromHash(nextAnimStateHash).Replace("Base Layer.", "");
        
        // Set before triggering. SetAnimatorTrigger turns ForcedToIdle into Interrupted when an
        // action other than Idle is still active.
        actionAnimState             = ActionAnimationState.ForcedToIdle;
        // Fires the base return-to-idle only if the base layer is neither at the target idle nor
        // blending into it. An unmapped target gives hash 0, which never equals a real state, so
        // in that case the trigger always fires.
        if ((!inTransition && currentAnimStateHash != targetIdleAnimStateHash) || (inTransition && nextAnimStateHash != targetIdleAnimStateHash))
        {
            Debug.Log("SetAnimStateForced(" + transform.name + "): -> ForcedToIdle. Current State:  " + currentAnimString + ", next State: " + nextAnimString + ", inTransition: " + anim.IsInTransition((int)AnimLayer.BaseLayer));

            SetAnimatorTrigger(AnimLayer.BaseLayer, targetIdleState);
        }
        else
        {
            // The base layer is already idle, but the last tracked action ran on the torso layer,
            // so only the torso layer is sent back to idle.
            if (actionAnimTargetLayer == AnimLayer.TorsoLayer)
            {
                SetAnimatorTrigger(AnimLayer.TorsoLayer, targetIdleState);
            }
            else
            {
                Debug.Log("SetAnimStateForced(" + transform.name + "): -> ForcedToIdle. SKIPPING SINCE ITS THE SAME STATE! Current State:  " + currentAnimString + ", next State: " + nextAnimString + ", inTransition: " + anim.IsInTransition((int)AnimLayer.BaseLayer));
            }
        }
    }


    /// <summary>
    /// This is the single place where animation triggers are fired, and the order of its steps
    /// matters. It first does idle bookkeeping, clears old triggers and the return index, sets the
    /// mirror and speed, cancels the reverse ramp, refreshes posture and animator parameters, and
    /// randomizes the idle offset. Only then does it set exactly one trigger for the chosen layer
    /// and kind.
    /// </summary>
    public void SetAnimatorTrigger(AnimLayer selectedAnimLayer, ReturnToIdleStates returnToIdleState = ReturnToIdleStates.None)
    {
        // Records which state-enter ID and hash were current when this trigger was issued.
        setAnimatorTriggerActiveStateUniqueID            = onStateEnterUniqueAnimID;
        setAnimatorTriggerActiveStateHash                = onStateEnterNewStateHash;


        // A forced return while a real action is still active is downgraded to Interrupted, so
        // SetActionAnimState can either settle to AtIdle or restart the action.
        if (actionAnimState == ActionAnimationState.ForcedToIdle && playerInteractions.activeActionInteraction.activePlayerAction != PlayerActions.Idle)
        {
            actionAnimState     = ActionAnimationState.Interrupted;
        }


        // Runs before lastLayerIndexTrigger is updated further down, so it samples the layer of
        // the previous trigger.
        SetAnimIdleState(playerInteractions.activeActionInteraction);


        // Clears the base and torso action triggers and the base return trigger, so a stale one
        // cannot fire alongside the new trigger.
        anim.ResetTrigger("doAction");
        anim.ResetTrigger("doActionTorso");
        anim.ResetTrigger("doReturnToIdle");

        // Zero means no return target. It is set again below only for a base-layer return.
        anim.SetInteger("ReturnToIdleStates", 0);

        anim.SetBool("Mirror", DefineMirrorAnimationValue());
        // MotionSpeed takes the base state's speed cached in this frame's Update, which overwrites
        // any negative speed left by a reverse ramp.
        anim.SetFloat("MotionSpeed", currentAnimBaseState.speed);

        startAnimSpeed              = 0;
        targetAnimSpeed             = 0;

        useReverseAnimSpeed         = false;

        lastLayerIndexTrigger       = (int)selectedAnimLayer;

        // Posture is recomputed before SetAnimStates pushes it, so the transitions of the new
        // trigger see the current state.
        playerProperties.DefinePlayerCurrentMode();

        SetAnimStates();

        // Gives the idleCycleOffset parameter a new random value in 0..1 on every trigger.
        anim.SetFloat("idleCycleOffset", Random.Range(0f, 1f));

        // A base-layer return passes its target as the ReturnToIdleStates integer together with
        // doReturnToIdle. A torso return uses doReturnToIdleTorso and leaves the integer at 0.
        if (selectedAnimLayer == AnimLayer.BaseLayer)
        {
            if (returnToIdleState != ReturnToIdleStates.None)
            {
                anim.SetInteger("ReturnToIdleStates", (int)returnToIdleState);
                anim.SetTrigger("doReturnToIdle");
            }
            else
            {
                anim.SetTrigger("doAction");
            }
        }
        else if (selectedAnimLayer == AnimLayer.TorsoLayer)
        {
            if (returnToIdleState != ReturnToIdleStates.None)
            {
                anim.SetTrigger("doReturnToIdleTorso");
            }
            else
            {
                anim.SetTrigger("doActionTorso");
            }
        }

        // The log line records the action, anim, posture and a few animator floats at trigger
        // time, for the actor log and the console.
        string debugLogString = "SetAnimatorTrigger(" + playerProperties.actor + " / " + selectedAnimLayer + ") " +
            playerInteractions.activeActionInteraction.activePlayerAction + "[" + (int)playerInteractions.activeActionInteraction.activePlayerAction + "] - " +
            playerInteractions.activeActionInteraction.activeActionAnim + "[" + (int)playerInteractions.activeActionInteraction.activeActionAnim + "] / " +
            "CurrentAction: [" + playerInteractions.activeAction.actionName + "] / " +
            "PlayerState: " + playerProperties.currentPlayerState + "[" + (int)playerProperties.currentPlayerState + "] / " +
            "PlayerStateDetail: " + playerProperties.currentPlayerStateDetail + "[" + (int)playerProperties.currentPlayerStateDetail + "] / " +
            "inTransition(0): " + anim.IsInTransition((int)AnimLayer.BaseLayer).ToString().ToUpper() + " / "  + "remainingDistance: " + anim.GetFloat("remainingDistance") + " / " + "Direction: " + anim.GetFloat("Direction");

        ToolsLogs.WriteActorLog(playerProperties.currentActorContent, LogLineType.Animation, debugLogString);
        Debug.Log(debugLogString);
    }


    private void SetAnimIdleState(PlayerInteraction activeInteraction)
    {
        // Clears the previous trigger's bookkeeping first, so triggerStateHash always describes
        // this call.
        ResetAnimIdleStateCheck();
        
        // During a transition the destination state is recorded; otherwise the current state is
        // recorded.
        if (anim.IsInTransition(lastLayerIndexTrigger))
        {
            triggerStateHash                = anim.GetNextAnimatorStateInfo(lastLayerIndexTrigger).fullPathHash;
        }
        else
        {
            triggerStateHash                = anim.GetCurrentAnimatorStateInfo(lastLayerIndexTrigger).fullPathHash;
        }

        int animState                       = anim.GetCurrentAnimatorStateInfo(lastLayerIndexTrigger).fullPathHash;
        // This uses the current state, not the next one, so currentSetAnimIdleState can lag behind
        // a transition into an idle.
        if (manager.animationManager.allIdleStates.Contains(animState))
        {
            currentSetAnimIdleState = animState;
        }

        string debugLogString =
            "SetAnimIdleState (" + transform.name.ToUpper() + ")  / " +
            "STATE: " + activeInteraction.activePlayerAction + " [" + activeInteraction.activeActionAnim + "] " + DebugAnimState(lastLayerIndexTrigger) + " / " +
            "triggerStateHash: " + manager.animationManager.GetAnimStateNameFromHash(triggerStateHash);

        ToolsLogs.WriteActorLog(playerProperties.currentActorContent, LogLineType.Animation, debugLogString);
    }
    

    /// <summary>
    /// Clears the trigger hash and the two arrival flags together. SetAnimIdleState calls it before
    /// sampling.
    /// </summary>
    public void ResetAnimIdleStateCheck()
    {
        triggerStateHash                = 0;
        leftTriggerState                = false;
        waitingForArrivalIdle           = false;
    }

    /// <summary>
    /// Builds a log fragment with the transition flag and the current state's name. The next
    /// state's name is appended only while the layer is in a transition.
    /// </summary>
    public string DebugAnimState(int layerIndex)
    {
        string animState = " / IsInTransition: " + anim.IsInTransition(layerIndex).ToString().ToUpper() + " / CURRENT: " + manager.animationManager.GetAnimStateNameFromHash(anim.GetCurrentAnimatorStateInfo(layerIndex).fullPathHash);

        if (anim.IsInTransition(layerIndex))
        {
            animState += " / NEXT: " + manager.animationManager.GetAnimStateNameFromHash(anim.GetNextAnimatorStateInfo(layerIndex).fullPathHash);
        }

        return animState;
    }


    private void UpdateActiveAnimStateTimeToParentPairAnim(AnimationPairActor selectedAnimationPairActor)
    {
        // This method runs each Update while a pair is pending. It waits until the parent's base
        // layer is in parentActorAnimPathHash and this actor's base layer is in
        // targetChildAnimPathHash. Until both are true nothing changes, and it tries again next
        // frame.
        Player_Interactions parentActorInteractions = selectedAnimationPairActor.parentActor.GetComponent<Player_Interactions>();
        AnimController      activeParentAnimController = selectedAnimationPairActor.parentActor.GetComponent<AnimController>();

        AnimatorStateInfo   selectedParentAnimStateInfo     = activeParentAnimController.anim.GetCurrentAnimatorStateInfo(0);

        if (parentActorInteractions.activeActionInteraction != null && selectedParentAnimStateInfo.fullPathHash == selectedAnimationPairActor.parentActorAnimPathHash)
        {
            int childActorState                 = anim.GetCurrentAnimatorStateInfo(0).fullPathHash;
            if (childActorState == selectedAnimationPairActor.targetChildAnimPathHash)
            {
                float parentActorCurrentTime    = selectedParentAnimStateInfo.normalizedTime;
                float selfActorCurrentTime      = anim.GetCurrentAnimatorStateInfo(0).normalizedTime;
                string animStateName            = manager.animationManager.GetAnimStateNameFromHash(childActorState);


                Debug.Log("SetTimeToPairedAnim(" + transform.name + " : " + animStateName + ") Current anim (" + playerInteractions.activeActionInteraction.activeActionAnim + ") with normalized time (" + selfActorCurrentTime + ") will match parent (" + selectedAnimationPairActor.parentActor + ") anim (" + parentActorInteractions.activeActionInteraction.activeActionAnim + ") with time (" + parentActorCurrentTime + ")");

                // A state hash of 0 keeps this actor in its current state and only moves its
                // normalized time to the parent's. For example, a parent at 0.35 puts this actor
                // at 0.35 of its own state.
                anim.Play(0, 0, parentActorCurrentTime);
                
                // The sync happens once. Resetting the pair stops further checks.
                selectedAnimationPairActor.Reset();
            }
        }
    }


    public void GetOnStateExit(AnimatorStateInfo newAnimatorState, int layerIndex)
    {
        // When this actor is the manager's cop actor and is being forced back onto the floor, it
        // is snapped to a floor reference found by its scene path on leaving the state.
        if (transform == manager.actorCop && playerInteractions.activeActionInteraction.activePlayerAction == PlayerActions.IsForcedBackOnFloor)
        {
            GameObject copFloorRef              = GameObject.Find("FloorRefPrefab_Electrocuted/Ref_Standing");
            ToolsActors.SnapActorToTransform(transform, copFloorRef.transform, true);
        }


        // The handcuffed torso state is updated on every state exit, whatever the layer or actor.
        playerProperties.SetExitAnimHandcuffedTorsoState(newAnimatorState);
    }


    public void SetAnimStateForced()
    {
        int currentAnimStateHash    = anim.GetCurrentAnimatorStateInfo((int)AnimLayer.BaseLayer).fullPathHash;
        int nextAnimStateHash       = anim.GetNextAnimatorStateInfo((int)AnimLayer.BaseLayer).fullPathHash;

        string currentAnimString = manager.animationManager.GetAnimStateNameFromHash(currentAnimStateHash).Replace("Base Layer.", "");
        string nextAnimString = manager.animationManager.GetAnimStateNameFromHash(nextAnimStateHash).Replace("Base Layer.", "");

        // Marks the running action as interrupted without firing any trigger. The next state enter
        // then resolves to AtIdle or StartAction.
        actionAnimState     = ActionAnimationState.Interrupted;

        Debug.Log("SetAnimStateForced(" + transform.name + "): -> Interrupted. Current State:  " + currentAnimString + ", next State: " + nextAnimString + ", inTransition: " + anim.IsInTransition((int)AnimLayer.BaseLayer));
    }


    public void GetOnStateEnter(AnimatorStateInfo newAnimatorState, int layerIndex)
    {
        // Layer 0 bookkeeping runs first. After that, layer 3 only checks the torso intro, while
        // every other layer, the base layer included, goes through SetActionAnimState and the
        // handcuffed torso update.
        if (layerIndex == 0)
        {
            // Gives this base-layer entry a new unique ID, even when the same state is entered
            // twice in a row.
            onStateEnterUniqueAnimID++;
            onStateEnterNewStateHash                = newAnimatorState.fullPathHash;

            // An active match-target request is bound to the state that was just entered, by both
            // ID and hash.
            if (animMatchTarget.matchTargetRequest.activeMatchTargetRequest)
            {
                animMatchTarget.matchTargetRequest.targetStateUniqueID = onStateEnterUniqueAnimID;
                animMatchTarget.matchTargetRequest.targetAnimStateHash = newAnimatorState.fullPathHash;
            }

            // Outside a reverse ramp, each new base state resets MotionSpeed to its own speed.
            // During a ramp, the ramp keeps control of the value.
            if (!useReverseAnimSpeed)
            {
                anim.SetFloat("MotionSpeed", newAnimatorState.speed);
            }
        }

        if (layerIndex == 3)
        {
            // Entering a layer-3 state ends a shoulder-grab intro. Other torso intros are not
            // ended here.
            if (activeTorsoUniqueAnim == PlayerTorsoIntroActionAnims.Intro_TalkShoulderGrab)
            {
                EndTorsoUniqueAnimation();
            }
        }

        else
        {
            AnimLayer selectedAnimLayer             = (AnimLayer)layerIndex;

            // State tracking runs only for an actor whose content is active. During dialog it is
            // skipped unless the dialog is playing an animation.
            if (playerProperties.currentActorContent.isActive)
            {
                if (playerInteractions.activeActionInteraction.activePlayerAction == PlayerActions.InDialog && playerInteractions.currentConversation               != null &&
                                                                                                               playerInteractions.currentConversation.currentDialogInteractions != null &&
                                                                                                               playerInteractions.currentConversation.currentDialogInteractions.currentState != DialogStates.PlayingAnimation)
                {
                    // Ignore, still playing talking animations in special dialog animation (kissing moment, giving objects, etc.)
                }
                else
                {
                    SetActionAnimState(newAnimatorState, selectedAnimLayer);
                }
            }


            playerProperties.SetEnterAnimHandcuffedTorsoState(newAnimatorState, actionAnimState);
        }
    }


    /// <summary>
    /// Classifies the entered state as ToIdle or ToAction and advances actionAnimState. From AtIdle
    /// an action starts. From StartAction an idle ends it. Interrupted and ForcedToIdle settle to
    /// AtIdle on an idle, and Interrupted restarts on an action. EndAction must be consumed by
    /// IsEndActionAnimIdleState before the next state enter, or an error is logged.
    /// </summary>
    private void SetActionAnimState(AnimatorStateInfo newAnimatorState, AnimLayer targetLayer)
    {
        bool setErrorState          = false;
        bool setWarning             = false;


        // Recorded even when actionAnimState does not change, so the forced-idle logic knows which
        // layer last entered a state.
        actionAnimTargetLayer       = targetLayer;

        string animLayerPrefix      = "Base Layer.";
        if (targetLayer == AnimLayer.TorsoLayer)
        {
            animLayerPrefix         = "TorsoLayer";
        }

        string currentAnimString    = manager.animationManager.GetAnimStateNameFromHash(newAnimatorState.fullPathHash).Replace(animLayerPrefix, "");
        AnimatorStateInfo getOnStateExitStateInfo;

        // Reads the base layer's current state whatever targetLayer is. The result is used only
        // for log text.
        getOnStateExitStateInfo                     = anim.GetCurrentAnimatorStateInfo((int)AnimLayer.BaseLayer);

        string getOnStateExitAnimString             = manager.animationManager.GetAnimStateNameFromHash(getOnStateExitStateInfo.fullPathHash).Replace(animLayerPrefix, "");

        string nextAnimString                       = manager.animationManager.GetAnimStateNameFromHash(anim.GetNextAnimatorStateInfo((int)targetLayer).fullPathHash);

        StateType stateType                         = StateType.ToAction;
        // On the base layer, any state in the idle table counts as idle. On the torso layer, only
        // the torso idle state counts, and only while a GenericAction anim lies strictly between
        // the two enum bounds below. Otherwise a torso idle is still treated as an action.
        if ((targetLayer == AnimLayer.BaseLayer && manager.animationManager.allIdleStates.Contains(newAnimatorState.fullPathHash)) ||
            (targetLayer == AnimLayer.TorsoLayer && newAnimatorState.fullPathHash == manager.animationManager.torsoIdleState))
        {
            if (targetLayer == AnimLayer.TorsoLayer && playerInteractions.activeActionInteraction.activePlayerAction == PlayerActions.GenericAction &&
                playerInteractions.activeActionInteraction.activeActionAnim > PlayerActionAnims.DoorCloseOut_FromBack_Handcuffed &&
                playerInteractions.activeActionInteraction.activeActionAnim < PlayerActionAnims.Restart_ExitOfficeDream_Player)
            {
                stateType = StateType.ToIdle;
            }
            else if (targetLayer == AnimLayer.BaseLayer)
            {
                stateType                           = StateType.ToIdle;
            }
        }

        string basicStateLog = "SetActionAnimState(" + playerProperties.actor + ") " +
                                                "[[" + getOnStateExitAnimString + " -> " + stateType + " -> " + currentAnimString + "]]";

        string debugLog = basicStateLog + " : ";


        // Starting an action from AtIdle when no PlayerAction is active still moves to
        // StartAction, but logs a warning.
        if (actionAnimState == ActionAnimationState.AtIdle)
        {
            if (stateType == StateType.ToAction)
            {
                actionAnimState             = ActionAnimationState.StartAction;

                debugLog                    += " AtIdle -> StartAction";

                if (playerInteractions.activeActionInteraction.activePlayerAction == PlayerActions.Idle)
                {
                    setWarning              = true;
                    debugLog                += " (No activePlayerAction was STARTED!)";
                }
            }
            else
            {
                debugLog                    += " AtIdle -> Waiting";
            }
        }
        else if (actionAnimState == ActionAnimationState.Interrupted)
        {
            if (stateType == StateType.ToIdle)
            {
                debugLog                    += " Interrupted -> AtIdle";
                actionAnimState             = ActionAnimationState.AtIdle;
            }
            else if (stateType == StateType.ToAction)
            {
                actionAnimState             = ActionAnimationState.StartAction;
                debugLog                    += " Interrupted -> StartAction";
            }
        }

        else if (actionAnimState == ActionAnimationState.ForcedToIdle)
        {
            if (stateType == StateType.ToIdle)
            {
                actionAnimState             = ActionAnimationState.AtIdle;
                debugLog                    += " ForcedToIdle -> AtIdle";
            }
            else
            {
                debugLog                    += " ForcedToIdle -> Waiting";
            }
        }

        else if (actionAnimState == ActionAnimationState.StartAction)
        {
            // An idle entered after StartAction means the action has finished. EndAction then
            // waits until IsEndActionAnimIdleState reads it.
            if (stateType == StateType.ToIdle)
            {
                debugLog                    += " StartAction -> EndAction";
                actionAnimState             = ActionAnimationState.EndAction;
            }
            else
            {
                debugLog                    += " StartAction -> Waiting";
            }
        }
        else if (actionAnimState == ActionAnimationState.EndAction)
        {
            // Reaching another state enter while still in EndAction means the end was never
            // consumed. The state is left as it is and an error is logged.
            setErrorState = true;
            debugLog += " EndAction -> ERROR: IsEndActionAnimIdleState() was never triggered.";
        }


        debugLog += " (Action: " + playerInteractions.activeActionInteraction.activePlayerAction +
                    ", ActionAnim: " + playerInteractions.activeActionInteraction.activeActionAnim +
                    ",  AnimID: " + onStateEnterUniqueAnimID +
                    ")";

        // The severity follows the transition: an error for an unconsumed end, a warning for an
        // action without a PlayerAction, and a normal log otherwise.
        if (setErrorState)
        {
            Utilities.LogError(debugLog);
        }
        else if (setWarning)
        {
            Utilities.LogWarning(debugLog);
        }
        else
        {
            Debug.Log(debugLog);
        }
    }


    /// <summary>
    /// Polled to learn whether the current action's animation has returned to idle. A ragdoll ends
    /// the action straight away without touching actionAnimState. Otherwise EndAction is consumed
    /// once and reset to AtIdle, so a second call returns false.
    /// </summary>
    public bool IsEndActionAnimIdleState()
    {
        bool setActionEnded         = false;


        if(playerProperties.ragdoll.isActive || playerProperties.isRagdoll)
        {
            setActionEnded          = true;
        }

        else if (actionAnimState == ActionAnimationState.EndAction)
        {
            setActionEnded          = true;
            actionAnimState         = ActionAnimationState.AtIdle;
        }


        if (setActionEnded)
        {
            Debug.Log("IsEndActionAnimIdleState(" + playerProperties.actor + " ) ACTION END: " + playerInteractions.activeActionInteraction.activePlayerAction + " -> AtIdle!");
        }

        return setActionEnded;
    }



    public void StartTorsoUniqueAnimation(PlayerTorsoIntroActionAnims selectedAnimation)
    {
        // Starts a torso intro with no IK target.
        StartTorsoUniqueAnimation(selectedAnimation, null);
    }

    public void StartTorsoUniqueAnimation(PlayerTorsoIntroActionAnims selectedAnimation, Transform selectedTarget)
    {
        // If an intro is already active and a different one is requested, the pending stop trigger
        // is cleared so it cannot cancel the new intro. Requesting the same intro again simply
        // fires doActionIntro once more.
        if (activeTorsoUniqueAnim != PlayerTorsoIntroActionAnims.None)
        {
            PlayerTorsoIntroActionAnims currentTorsoAnim = (PlayerTorsoIntroActionAnims)anim.GetInteger("PlayerIntroActionAnims");
            if (currentTorsoAnim != selectedAnimation)
            {
                Debug.Log("StartTorsoUniqueAnimation(" + transform.name + "): Interrupting Torso Animation " + currentTorsoAnim + ".");

                anim.ResetTrigger("stopActionIntro");
            }
        }


        // The IK target is replaced even when null is passed, so an intro without a target clears
        // the previous one.
        activeTorsoUniqueAnimIKTarget       = selectedTarget;
        activeTorsoUniqueAnim               = selectedAnimation;
        anim.SetInteger("PlayerIntroActionAnims", (int)selectedAnimation);
        anim.SetTrigger("doActionIntro");
    }


    public void EndTorsoUniqueAnimation()
    {
        // Clears the intro state, withdraws any pending start trigger, sets the intro integer to 0
        // and fires the stop trigger.
        if (activeTorsoUniqueAnim != PlayerTorsoIntroActionAnims.None)
        {
            activeTorsoUniqueAnimIKTarget       = null;
            activeTorsoUniqueAnim               = PlayerTorsoIntroActionAnims.None;
            anim.ResetTrigger("doActionIntro");
            anim.SetInteger("PlayerIntroActionAnims", 0);
            anim.SetTrigger("stopActionIntro");
        }
        else
        {
            // With no intro active the call changes nothing. The error is logged only for actors
            // that are not handcuffed.
            if (playerProperties.isHandcuffed.state == false)
            {
                Debug.LogError("EndTorsoUniqueAnimation(" + transform.name + "): But no Torso animation is active!");
            }
        }
    }


    /// <summary>
    /// Maps a return-to-idle target to the animator state hash held by the animation manager.
    /// Several reading and eating variants share one idle hash. Values without a branch, None
    /// included, return 0 and log an error.
    /// </summary>
    private int GetIdleHashFromReturnToIdleState(ReturnToIdleStates targetIdleStateAnim)
    {
        int animStateHash       = 0;
        
        if (targetIdleStateAnim == ReturnToIdleStates.Main_Idle)
        {
            animStateHash       = manager.animationManager.idleState;
        }


        // CHAIR - TABLE - COUCH - BED - FLOOR |||||||||||||||||||||||||||||||||||||||||||||
        else if (targetIdleStateAnim == ReturnToIdleStates.SitChair_Idle ||
            targetIdleStateAnim == ReturnToIdleStates.SitChair_ReadingToIdle)
        {
            animStateHash       = manager.animationManager.sitChairIdleState;
        }
        else if (targetIdleStateAnim == ReturnToIdleStates.SitTable_Idle ||
                 targetIdleStateAnim == ReturnToIdleStates.SitTable_EatingToIdle_Inventory ||
                 targetIdleStateAnim == ReturnToIdleStates.SitTable_EatingToIdle_Table)
        {
            animStateHash       = manager.animationManager.sitIdleTableState;
        }

        else if (targetIdleStateAnim == ReturnToIdleStates.SitCouchLeft_Idle ||
            targetIdleStateAnim == ReturnToIdleStates.SitCouchLeft_ReadingToIdle)
        {
            animStateHash       = manager.animationManager.sitCouchLeftIdleState;
        }
        else if (targetIdleStateAnim == ReturnToIdleStates.SitCouchRight_Idle ||
            targetIdleStateAnim == ReturnToIdleStates.SitCouchRight_ReadingToIdle)
        {
            animStateHash       = manager.animationManager.sitCouchRightIdleState;
        }
        else if (targetIdleStateAnim == ReturnToIdleStates.SitCouchStressed_Idle)
        {
            animStateHash       = manager.animationManager.sitCouchStressedIdleState;
        }

        else if (targetIdleStateAnim == ReturnToIdleStates.LayDownLeft_Idle)
        {
            animStateHash       = manager.animationManager.layDownIdleLeftState;
        }
        else if (targetIdleStateAnim == ReturnToIdleStates.LayDownRight_Idle)
        {
            animStateHash       = manager.animationManager.layDownIdleRightState;
        }
        else if (targetIdleStateAnim == ReturnToIdleStates.LayDownWait_Idle)
        {
            animStateHash       = manager.animationManager.layDownWaitIdleState;
        }

        else if (targetIdleStateAnim == ReturnToIdleStates.OnTheFloor_Handcuffed_Idle)
        {
            animStateHash       = manager.animationManager.onTheFloor_Handcuffed_Idle;
        }
        else if (targetIdleStateAnim == ReturnToIdleStates.OnTheFloor_Handcuffed_Unconscious_Idle)
        {
            animStateHash       = manager.animationManager.onTheFloor_Handcuffed_Unconscious_Idle;
        }
        else if (targetIdleStateAnim == ReturnToIdleStates.OnTheFloor_Unconscious_Idle)
        {
            animStateHash       = manager.animationManager.onTheFloor_Unconscious_Idle;
        }
        else if (targetIdleStateAnim == ReturnToIdleStates.OnTheFloor_Electrocuted_Idle)
        {
            animStateHash       = manager.animationManager.onTheFloor_Electrocuted_Idle;
        }

        else if (targetIdleStateAnim == ReturnToIdleStates.OnTheFloor_PassedOut_Idle)
        {
            animStateHash       = manager.animationManager.onTheFloor_PassedOut_Idle;
        }

        else if (targetIdleStateAnim == ReturnToIdleStates.WifeDeathAccidental_Handcuffed_Idle)
        {
            animStateHash       = manager.animationManager.makeWifeDeathAccidental_Handcuffed_IdleState;
        }
        else if (targetIdleStateAnim == ReturnToIdleStates.WifeDeathAccidental_BedRight_Idle)
        {
            animStateHash       = manager.animationManager.makeWifeDeathAccidental_BedRight_IdleState;
        }
        else if (targetIdleStateAnim == ReturnToIdleStates.WifeDeathAccidental_BedLeft_Idle)
        {
            animStateHash       = manager.animationManager.makeWifeDeathAccidental_BedLeft_IdleState;
        }

        else if(targetIdleStateAnim == ReturnToIdleStates.WifeDeathAccidental_PassedOut_Idle)
        {
            animStateHash           = manager.animationManager.makeWifeDeathAccidental_PassedOut_IdleState;
        }

        else if (targetIdleStateAnim == ReturnToIdleStates.OnTheKnees_Idle)
        {
            animStateHash           = manager.animationManager.getOnKneesIdleState;
        }


        // OBJECT USAGE|||||||||||||||||||||||||||||||||||||||||||||
        else if (targetIdleStateAnim == ReturnToIdleStates.Main_OnPhone_Idle)
        {
            animStateHash           = manager.animationManager.idleOnPhoneState;
        }
        else if (targetIdleStateAnim == ReturnToIdleStates.SitChair_OnPhone_Idle)
        {
            animStateHash           = manager.animationManager.sitChairIdleOnPhoneState;
        }
        else if (targetIdleStateAnim == ReturnToIdleStates.SitTable_OnPhone_Idle)
        {
            animStateHash           = manager.animationManager.sitIdleTableOnPhoneState;
        }
        else if (targetIdleStateAnim == ReturnToIdleStates.SitCouchLeft_OnPhone_Idle)
        {
            animStateHash           = manager.animationManager.sitCouchLeftIdleOnPhoneState;
        }
        else if (targetIdleStateAnim == ReturnToIdleStates.SitCouchRight_OnPhone_Idle)
        {
            animStateHash           = manager.animationManager.sitCouchRightIdleOnPhoneState;
        }

        // OTHERS -----------------------------------------------------------------------------------------------------------
        else if (targetIdleStateAnim == ReturnToIdleStates.askAboutElizabethIntro_LivedOfficeFlashback_Idle)
        {
            animStateHash           = manager.animationManager.askAboutElizabethIntroLivedOfficeFlashbackIdleState;
        }
        else if (targetIdleStateAnim == ReturnToIdleStates.WalkRun)
        {
            animStateHash           = manager.animationManager.walkRunState;
        }
        else if (targetIdleStateAnim == ReturnToIdleStates.WalkRun_LockActor)
        {
            animStateHash           = manager.animationManager.walkRun_LockActor_State;
        }

        else if (targetIdleStateAnim == ReturnToIdleStates.Lock_Idle)
        {
            animStateHash           = manager.animationManager.lockIdleState;
        }
        else if (targetIdleStateAnim == ReturnToIdleStates.IsLocked_Idle)
        {
            animStateHash           = manager.animationManager.isLockedIdleState;
        }

        else if (targetIdleStateAnim == ReturnToIdleStates.UseContainer_Fridge_Idle)
        {
            animStateHash           = manager.animationManager.useFridgeIdleState;
        }
        else if (targetIdleStateAnim == ReturnToIdleStates.UseContainer_VentBathroom_Idle)
        {
            animStateHash           = manager.animationManager.useVentilationBathroomIdleState;
        }
        else if (targetIdleStateAnim == ReturnToIdleStates.UseContainer_VentBedroom_Idle)
        {
            animStateHash           = manager.animationManager.useVentilationBedroomIdleState;
        }
        else if (targetIdleStateAnim == ReturnToIdleStates.UseContainer_VentEntry_Idle)
        {
            animStateHash           = manager.animationManager.useVentilationEntryIdleState;
        }

        // A result of 0 signals that no hash was found. Callers comparing it against real state
        // hashes therefore never match.
        if (animStateHash == 0)
        {
            Debug.LogError("GetReturnToIdleStateFromHash(" + animStateHash + ") ERROR: animStateHas was not found!");
        }

        return animStateHash;
    }


    /// <summary>
    /// Picks the return-to-idle target, checking the active action first and the posture second.
    /// The branches are else-if, so the first match wins, and any case that nothing matches falls
    /// back to Main_Idle.
    /// </summary>
    public ReturnToIdleStates GetCurrentIdleState()
    {
        ReturnToIdleStates currentIdleState                     = ReturnToIdleStates.Main_Idle;

        // An idle, conscious actor is resolved only from its idle activity and the current
        // animator state. The posture branches further down are not reached for such an actor.
        if (playerInteractions.activeActionInteraction.activePlayerAction == PlayerActions.Idle &&
            !playerProperties.isUnconscious.state)
        {
            int animState                                       = anim.GetCurrentAnimatorStateInfo((int)AnimLayer.BaseLayer).fullPathHash;

            // During a transition the destination state is used, so an actor blending into a phone
            // or observe idle is treated as already there.
            if (anim.IsInTransition((int)AnimLayer.BaseLayer))
            {
                animState                                       = anim.GetNextAnimatorStateInfo((int)AnimLayer.BaseLayer).fullPathHash;
            }


            // Observing an object maps the seated observe idles back to the plain seated idles. A
            // standing observe idle stays Main_Idle.
            if (playerInteractions.currentPlayerIdle == PlayerActionIdles.ObservePickUpObject)
            {
                if (animState == manager.animationManager.observeObjectSitChairIdle)
                {
                    currentIdleState                            = ReturnToIdleStates.SitChair_Idle;
                }
                else if (animState == manager.animationManager.observeObjectSitTableIdle)
                {
                    currentIdleState                            = ReturnToIdleStates.SitTable_Idle;
                }
                else if (animState == manager.animationManager.observeObjectSitCouchLeftIdle)
                {
                    currentIdleState                            = ReturnToIdleStates.SitCouchLeft_Idle;
                }
                else if (animState == manager.animationManager.observeObjectSitCouchRightIdle)
                {
                    currentIdleState                            = ReturnToIdleStates.SitCouchRight_Idle;
                }
            }

            else if (playerInteractions.currentPlayerIdle == PlayerActionIdles.Eating)
            {
                // Eating resolves by whether the sit object's spoon trigger still holds a child.
                // Any child selects the inventory variant, and no child selects the table variant.
                if (playerInteractions.currentSitObject.GetComponent<Obj_Properties_Class>().sitProperties.spoonTrigger.childCount > 0)
                {
                    currentIdleState                            = ReturnToIdleStates.SitTable_EatingToIdle_Inventory;
                }
                else
                {
                    currentIdleState                            = ReturnToIdleStates.SitTable_EatingToIdle_Table;
                }
            }
            else if (playerInteractions.activePhonecallPhone != null)
            {
                if (playerProperties.currentPlayerState == Player_Properties.PlayerStates.Standing)
                {
                    currentIdleState                            = ReturnToIdleStates.Main_OnPhone_Idle;
                }
                else if (playerProperties.currentPlayerState == Player_Properties.PlayerStates.SittingDown)
                {
                    Obj_Properties_Class sitObj                 = playerInteractions.currentSitObject.GetComponent<Obj_Properties_Class>();

                    if (sitObj.sitProperties.type == Obj_Properties_Class.SitType.Table)
                    {
                        currentIdleState                        = ReturnToIdleStates.SitTable_OnPhone_Idle;
                    }
                    else if (sitObj.sitProperties.type == Obj_Properties_Class.SitType.Chair)
                    {
                        currentIdleState                        = ReturnToIdleStates.SitChair_OnPhone_Idle;
                    }
                    else if (sitObj.sitProperties.type == Obj_Properties_Class.SitType.Couch)
                    {
                        // The couch side comes from the pivot name: TriggerRightSide means right,
                        // and any other pivot name means left. The bed branches further down
                        // follow the same rule.
                        if (sitObj.GetActorCurrentSitPivotProperties(transform).objPivot.name == "TriggerRightSide")
                        {
                            currentIdleState                    = ReturnToIdleStates.SitCouchRight_OnPhone_Idle;
                        }
                        else
                        {
                            currentIdleState                    = ReturnToIdleStates.SitCouchLeft_OnPhone_Idle;
                        }
                    }
                }
            }
            else if (playerInteractions.currentPlayerIdle == PlayerActionIdles.Reading)
            {
                Obj_Properties_Class sitObj                     = playerInteractions.currentSitObject.GetComponent<Obj_Properties_Class>();
                // Reading defaults to the chair variant. Only a couch overrides it with a
                // side-specific variant.
                currentIdleState                                = ReturnToIdleStates.SitChair_ReadingToIdle;
                if (sitObj.sitProperties.type == Obj_Properties_Class.SitType.Couch)
                {
                    if (sitObj.GetActorCurrentSitPivotProperties(transform).objPivot.name == "TriggerRightSide")
                    {
                        currentIdleState                        = ReturnToIdleStates.SitCouchRight_ReadingToIdle;
                    }
                    else
                    {
                        currentIdleState                        = ReturnToIdleStates.SitCouchLeft_ReadingToIdle;
                    }
                }
            }
            else if (playerInteractions.currentPlayerIdle == PlayerActionIdles.Idle &&
                        (animState == manager.animationManager.idleOnPhoneState ||
                         animState == manager.animationManager.sitChairIdleOnPhoneState             ||
                         animState == manager.animationManager.sitCouchLeftIdleOnPhoneState         ||
                         animState == manager.animationManager.sitCouchRightIdleOnPhoneState        ||
                         animState == manager.animationManager.sitIdleTableOnPhoneState
                         ))
            {
                // With a plain Idle activity while an on-phone idle is still playing, the matching
                // idle without the phone is returned.
                if (animState == manager.animationManager.idleOnPhoneState)
                {
                    currentIdleState                            = ReturnToIdleStates.Main_Idle;
                }
                else if (animState == manager.animationManager.sitChairIdleOnPhoneState)
                {
                    currentIdleState                            = ReturnToIdleStates.SitChair_Idle;
                }
                else if (animState == manager.animationManager.sitCouchLeftIdleOnPhoneState)
                {
                    currentIdleState                            = ReturnToIdleStates.SitCouchLeft_Idle;
                }
                else if (animState == manager.animationManager.sitCouchRightIdleOnPhoneState)
                {
                    currentIdleState                            = ReturnToIdleStates.SitCouchRight_Idle;
                }
                else if (animState == manager.animationManager.sitIdleTableOnPhoneState)
                {
                    currentIdleState                            = ReturnToIdleStates.SitTable_Idle;
                }
            }
        }

        else if (playerInteractions.activeActionInteraction.activePlayerAction == PlayerActions.SittingDown)
        {
            // While sitting down is in progress, the target follows the sit object's type, and
            // beds map to lying idles. A stressed couch sit takes priority over the side.
            Obj_Properties_Class sitObj                         = playerInteractions.currentSitObject.GetComponent<Obj_Properties_Class>();

            if (sitObj.sitProperties.type == Obj_Properties_Class.SitType.Table)
            {
                currentIdleState                                = ReturnToIdleStates.SitTable_Idle;
            }
            else if (sitObj.sitProperties.type == Obj_Properties_Class.SitType.Chair)
            {
                currentIdleState                                = ReturnToIdleStates.SitChair_Idle;
            }
            else if (sitObj.sitProperties.type == Obj_Properties_Class.SitType.Couch)
            {
                if (playerInteractions.activeSitDownCouchStressed)
                {
                    currentIdleState                            = ReturnToIdleStates.SitCouchStressed_Idle;
                }
                else if (sitObj.GetActorCurrentSitPivotProperties(transform).objPivot.name == "TriggerRightSide")
                {
                    currentIdleState                            = ReturnToIdleStates.SitCouchRight_Idle;
                }
                else
                {
                    currentIdleState                            = ReturnToIdleStates.SitCouchLeft_Idle;
                }
            }
            else if (sitObj.sitProperties.type == Obj_Properties_Class.SitType.Bed)
            {
                if (sitObj.GetActorCurrentSitPivotProperties(transform).objPivot.name == "TriggerRightSide")
                {
                    currentIdleState                            = ReturnToIdleStates.LayDownRight_Idle;
                }
                else
                {
                    currentIdleState                            = ReturnToIdleStates.LayDownLeft_Idle;
                }
            }
        }
        else if (playerInteractions.activeActionInteraction.activePlayerAction == PlayerActions.StandingUp)
        {
            // Only handcuffed actors on the floor get a target here. Unhandcuffed actors on the
            // floor log an error and keep Main_Idle, and any other posture keeps Main_Idle without
            // a log.
            if (playerProperties.currentPlayerState == Player_Properties.PlayerStates.OnTheFloor)
            {
                if (playerProperties.isHandcuffed.state)
                {
                    currentIdleState                            = ReturnToIdleStates.OnTheFloor_Handcuffed_Idle;
                }
                else
                {
                    Debug.LogError("ForceReturnToCurrentIdle(" + transform.name + "): Actor is standing up from floor BUT is NOT handcuffed! He should be attacking the actor that is blocking him!");
                }
            }
        }
        else if (playerProperties.currentPlayerState == Player_Properties.PlayerStates.OnTheFloor)
        {
            // An unconscious actor on the floor maps by state detail: electrocuted, or the default
            // detail split by handcuffs. Other details keep Main_Idle. A conscious actor on the
            // floor always gets the handcuffed floor idle.
            if (playerProperties.isUnconscious.state)
            {
                if (playerProperties.currentPlayerStateDetail == Player_Properties.PlayerStateDetails.OnTheFloorElectrocuted)
                {
                    currentIdleState                            = ReturnToIdleStates.OnTheFloor_Electrocuted_Idle;
                }
                else if (playerProperties.currentPlayerStateDetail == Player_Properties.PlayerStateDetails.OnTheFloorDefault && playerProperties.isUnconscious.state)
                {
                    if (playerProperties.isHandcuffed.state)
                    {
                        currentIdleState                        = ReturnToIdleStates.OnTheFloor_Handcuffed_Unconscious_Idle;
                    }
                    else
                    {
                        currentIdleState                        = ReturnToIdleStates.OnTheFloor_Unconscious_Idle;
                    }
                }
            }
            else
            {
                currentIdleState                                = ReturnToIdleStates.OnTheFloor_Handcuffed_Idle;
            }

        }
        else if (playerProperties.currentPlayerState == Player_Properties.PlayerStates.OnKnees)
        {
            currentIdleState                                = ReturnToIdleStates.OnTheKnees_Idle;
        }
        else if (playerProperties.currentPlayerState == Player_Properties.PlayerStates.SittingDown)
        {
            // The seated posture is read from the state detail rather than the sit object. A couch
            // then uses the stressed flag first, followed by the pivot side.
            if (playerProperties.currentPlayerStateDetail == Player_Properties.PlayerStateDetails.SittingDownTable)
            {
                currentIdleState                                = ReturnToIdleStates.SitTable_Idle;
            }
            else if (playerProperties.currentPlayerStateDetail == Player_Properties.PlayerStateDetails.SittingDownChair)
            {
                currentIdleState                                = ReturnToIdleStates.SitChair_Idle;
            }
            else if (playerProperties.currentPlayerStateDetail == Player_Properties.PlayerStateDetails.SittingDownCouch)
            {
                if (playerInteractions.activeSitDownCouchStressed)
                {
                    currentIdleState                            = ReturnToIdleStates.SitCouchStressed_Idle;
                }
                else if (playerInteractions.currentSitObject.GetComponent<Obj_Properties_Class>().GetActorCurrentSitPivotProperties(transform).objPivot.name == "TriggerRightSide")
                {
                    currentIdleState                            = ReturnToIdleStates.SitCouchRight_Idle;
                }
                else
                {
                    currentIdleState                            = ReturnToIdleStates.SitCouchLeft_Idle;
                }
            }
        }
        else if (playerProperties.currentPlayerState == Player_Properties.PlayerStates.LayingDown)
        {
            // The three lying details map one-to-one. Any other lying detail keeps Main_Idle.
            if (playerProperties.currentPlayerStateDetail == Player_Properties.PlayerStateDetails.LayingDownLeft)
            {
                currentIdleState                                = ReturnToIdleStates.LayDownLeft_Idle;
            }
            else if (playerProperties.currentPlayerStateDetail == Player_Properties.PlayerStateDetails.LayingDownRight)
            {
                currentIdleState                                = ReturnToIdleStates.LayDownRight_Idle;
            }
            else if (playerProperties.currentPlayerStateDetail == Player_Properties.PlayerStateDetails.LayingDownMakeLove)
            {
                currentIdleState                                = ReturnToIdleStates.LayDownWait_Idle;
            }
        }

        else if (playerProperties.currentPlayerState == Player_Properties.PlayerStates.Standing &&
            playerInteractions.currentPlayerIdle == PlayerActionIdles.UsingContainer &&
            playerInteractions.currentPlayerIdleObject != null)
        {
            // A standing actor using a container gets that container's idle: the fridge by object
            // ID, and ventilation grids by the location of their hotspot, where a Kitchen grid
            // uses the entry idle. Other containers or locations keep Main_Idle.
            Obj_Properties_Class containerProperties        = playerInteractions.currentPlayerIdleObject.GetComponent<Obj_Properties_Class>();


            if (containerProperties.baseDescription.objectID == ObjectID.Fridge)
            {
                currentIdleState                            = ReturnToIdleStates.UseContainer_Fridge_Idle;
            }
            else if (containerProperties.baseDescription.objectID == ObjectID.VentilationGrid)
            {
                if (containerProperties.basicProperties.currentHotspot.location == Manager.currentLocation.Bedroom)
                {
                    currentIdleState                        = ReturnToIdleStates.UseContainer_VentBedroom_Idle;
                }
                else if (containerProperties.basicProperties.currentHotspot.location == Manager.currentLocation.Bathroom)
                {
                    currentIdleState                        = ReturnToIdleStates.UseContainer_VentBathroom_Idle;
                }
                else if (containerProperties.basicProperties.currentHotspot.location == Manager.currentLocation.Kitchen)
                {
                    currentIdleState                        = ReturnToIdleStates.UseContainer_VentEntry_Idle;
                }
            }
        }

        return currentIdleState;
    }

}
