/*
 * Moves an actor's root toward a requested position and rotation across part of an animation
 * state. RequestMatchTarget records the target and the animator state. MatchTargetUpdate, driven
 * by Update, waits until the animator reaches that state, then
 * SetOfficialMatchTargetValuesAndMakeItActive works out how long the blend lasts.
 * MatchTargetMovementUpdate is called from outside with the object to move; it advances the shared
 * timer and writes position and rotation, and EndMatchTargetRequest finishes or abandons the blend
 * and clears the request. InitializeAnimMatchTarget must run first because every other method uses
 * the references it caches.
 */
using UnityEngine;
using Obi;
public class AnimMatchTarget : MonoBehaviour
{
    public MatchTargetRequest matchTargetRequest;

    Manager manager;
    AnimController animController;
    Player_Properties playerProperties;
    Player_Interactions playerInteractions;

    public void InitializeAnimMatchTarget()
    {
        // The manager is found through the tagged scene object, so a scene without that tag makes
        // this line throw.
        manager = GameObject.FindWithTag("PlayerInputReader").GetComponent<Manager>();
        animController = GetComponent<AnimController>();
        playerProperties = GetComponent<Player_Properties>();
        playerInteractions = GetComponent<Player_Interactions>();
    }

    private void Update()
    {
        MatchTargetUpdate();
    }


    public void RequestMatchTarget(PlayerInteraction activeActionInteraction, Vector3 selectedPos, Quaternion selectedRotation, float deltaDegrees = 0.0f)
    {
        // This text is used only by the fast-timescale log below.
        string currentAction = playerInteractions.activeAction.actionName + " (" + playerInteractions.activeActionInteraction.activeActionAnim.ToString() + " [" + playerInteractions.activeActionInteraction.activeGoToActionStep.ToString() + "])";

        // An active request is only logged here; execution continues and the new request replaces
        // it.
        if (matchTargetRequest != null && matchTargetRequest.activeMatchTargetRequest)
        {
            Utilities.LogError("MatchTargetRequest(" + transform.root.name + ") ERROR: There is already a matchTarget in progress!");
        }

        AnimatorStateInfo currentStateInfo = animController.anim.GetCurrentAnimatorStateInfo(0);
        AnimatorStateInfo nextStateInfo = animController.anim.GetNextAnimatorStateInfo(0);
        // The current state is the default, and the next state replaces it while a transition is
        // running.
        AnimatorStateInfo selectedAnimStateInfo = currentStateInfo;

        // if we're on a transition, use the nextStateInfo, which is what we're transitioning too
        if (animController.anim.IsInTransition(0))
        {
            selectedAnimStateInfo = nextStateInfo;
        }

        // The constructor stores the actor's present pose as the start pose, but the request stays
        // inactive until the flag is set at the end of this method.
        matchTargetRequest = new MatchTargetRequest(transform,
                                                    selectedPos,
                                                    selectedRotation,
                                                    animController.onStateEnterUniqueAnimID,
                                                    selectedAnimStateInfo.fullPathHash,
                                                    animController.anim.IsInTransition(0),
                                                    deltaDegrees);

        // we can't do the interpolation for fast time scaled animations, so just snap to the target
        if (Time.timeScale > 1.0f)
        {
            Debug.Log("RequestMatchTarget(" + transform.root.name + ") Timescale is fast so skipping MatchTarget and Snapping player to destination. | " + currentAction);
            // The actor is snapped here and EndMatchTargetRequest(true) snaps it again to the
            // stored end pose and clears the request, so a request made at fast timescale never
            // becomes active.
            ToolsActors.SnapActorToPointWithRotation(transform, selectedPos, selectedRotation, true);
            EndMatchTargetRequest(true);
            return;
        }

        // MatchTargetUpdate and MatchTargetMovementUpdate act on the request only once this flag
        // is true.
        matchTargetRequest.activeMatchTargetRequest = true;
    }


    /// <summary>
    /// The timer is forced to the full duration first. A complete match snaps to the end pose,
    /// while an abandoned one resets foot IK instead; then the request is cleared and
    /// Player_Interactions gets the outcome. matchTargetRequest must not be null here.
    /// </summary>
    public void EndMatchTargetRequest(bool completeMatch)
    {
        matchTargetRequest.currentLerpTime = matchTargetRequest.interpolationDuration;

        if (completeMatch)
        {
            // snap the pawn to the end, the MatchTarget will gradually do it, but the time it takes to gradually normalize is a little slow
            ToolsActors.SnapActorToPointWithRotation(transform, matchTargetRequest.endPos, matchTargetRequest.endRotation, false);
        }
        else
        {
            playerProperties.IKController.ForceFootIKToIdlePos();
        }

        // Clear zeroes the flags, timer and duration but keeps the start pose, end pose and clip.
        matchTargetRequest.Clear();
        playerInteractions.MatchTargetEnd(completeMatch);
    }


    void MatchTargetUpdate()
    {
        if (matchTargetRequest != null && matchTargetRequest.activeMatchTargetRequest)
        {
            // if we're running in fast timescale, it will be too hard to interpolate properly so just snap and quit
            if (Time.timeScale > 1.0f)
            {
                EndMatchTargetRequest(true);
                return;
            }

            // A pending request turns into a running blend only when three things hold: a state
            // entered after the request has been reached (its unique ID is higher than the stored
            // one), any transition the request began in has finished, and the stored hash matches
            // the current or next state.
            if (!matchTargetRequest.activeMatchingTarget)
            {
                // new requests will have a total weight of 0 until the animations officially transition
                if (matchTargetRequest.requestMatchTargetStateId < animController.onStateEnterUniqueAnimID)
                {
                    // This reduces to: the request was not made during a transition, or no
                    // transition is running now.
                    if ((!matchTargetRequest.requestDuringTransition) || (matchTargetRequest.requestDuringTransition && !animController.anim.IsInTransition(0)))
                    {
                        AnimatorStateInfo currentStateInfo = animController.anim.GetCurrentAnimatorStateInfo(0);
                        AnimatorStateInfo nextStateInfo = animController.anim.GetNextAnimatorStateInfo(0);

                        if (matchTargetRequest.targetAnimStateHash == currentStateInfo.fullPathHash || matchTargetRequest.targetAnimStateHash == nextStateInfo.fullPathHash)
                        {
                            SetOfficialMatchTargetValuesAndMakeItActive();
                        }
                    }
                }
            }
        }
    }


    /// <summary>
    /// Derives the blend length from where the selected state is in its playback and from its exit
    /// time, then restarts the timer from the actor's pose at this moment.
    /// </summary>
    void SetOfficialMatchTargetValuesAndMakeItActive()
    {
        AnimatorStateInfo currentStateInfo = animController.anim.GetCurrentAnimatorStateInfo(0);
        AnimatorStateInfo nextStateInfo = animController.anim.GetNextAnimatorStateInfo(0);
        string currentAnimState = manager.animationManager.GetAnimStateNameFromHash(currentStateInfo.fullPathHash);
        string nextAnimState = manager.animationManager.GetAnimStateNameFromHash(nextStateInfo.fullPathHash);
        bool inTransition = animController.anim.IsInTransition(0);

        Debug.Log("START MatchTarget(" + transform.name + "):  current ANIM: " + currentAnimState + " next ANIM: " + nextAnimState + " InTransition: " + inTransition + " AnimID = " + animController.onStateEnterUniqueAnimID);

        // if we're on a transition, use the nextStateInfo, which is what we're transitioning too
        AnimatorStateInfo selectedAnimStateInfo = currentStateInfo;
        if (animController.anim.IsInTransition(0))
        {
            selectedAnimStateInfo = nextStateInfo;
        }

        // This is a TEMP FIX to get around the issue where the problem happens with animations that don't use ROOT motion - such as some transition states
        float effectiveTargetTimeToUse = 1.0f;
        // For the three walk/run states the scale stays 1, so every time below is a normalized
        // fraction. Otherwise the state length converts them to seconds.
        if (selectedAnimStateInfo.fullPathHash != manager.animationManager.walkRunState &&
            selectedAnimStateInfo.fullPathHash != manager.animationManager.walkRun_LockActor_State &&
            selectedAnimStateInfo.fullPathHash != manager.animationManager.walkRun_LockedActor_State)
        {
            effectiveTargetTimeToUse = selectedAnimStateInfo.length;
        }

        float targetAnimTime = selectedAnimStateInfo.normalizedTime * effectiveTargetTimeToUse;
        Animation_Manager.AnimationStateCatalog stateCatalog = manager.animationManager.GetAnimStateCatalogFromHash(selectedAnimStateInfo.fullPathHash);
        float interpolationExitTime = 0.0f;
        // A missing catalog entry or a zero exit time falls back to the request's default
        // normalized exit time of 0.7.
        if (stateCatalog != null)
        {
            interpolationExitTime = stateCatalog.transitionExitTime;
        }
        if (interpolationExitTime == 0.0f)
        {
            interpolationExitTime = matchTargetRequest.defaultNormalizedExitTime;
        }

        float interpolationExitANormalizedTime = interpolationExitTime * effectiveTargetTimeToUse;
        float totalAnimDuration = effectiveTargetTimeToUse - 0;
        // shorten the duration because the lerp is supposed to end before the animation ends
        float animRemainingTime = totalAnimDuration - (interpolationExitANormalizedTime);

        // This reduces to (exitTime - normalizedTime) * scale. Example: length 2, normalizedTime
        // 0.1, exit 0.7 gives 2 - (0.6 + 0.2) = 1.2 seconds.
        float remainingInterpolationDuration = effectiveTargetTimeToUse - ((animRemainingTime) + targetAnimTime);
        // When little or no time is left before the exit point, the blend runs to the end of the
        // state instead. Example: length 1, normalizedTime 0.6, exit 0.7 gives 0.1, which becomes
        // 1 - 0.6 = 0.4.
        if (remainingInterpolationDuration <= 0.2f)
        {
            float previousInterpolationDuration = remainingInterpolationDuration;
            remainingInterpolationDuration = effectiveTargetTimeToUse - targetAnimTime;
            Debug.LogWarning("START MatchTarget(" + transform.name + "): remainingInterpolationDuration is < 0 (" + previousInterpolationDuration + "). Changing it to the END of anim (" + remainingInterpolationDuration + "). ANIM: " + manager.animationManager.GetAnimStateNameFromHash(selectedAnimStateInfo.fullPathHash));
        }

        matchTargetRequest.interpolationDuration = remainingInterpolationDuration;
        // A value above 5 is only logged and kept. NaN fails every comparison, so it needs its own
        // check and is replaced with 1.
        if (matchTargetRequest.interpolationDuration > 5.0f)
        {
            Debug.LogError("SetOfficialMatchTargetValuesAndMakeItActive(): Interpolation is too high: " + matchTargetRequest.interpolationDuration);
        }
        else if (float.IsNaN(matchTargetRequest.interpolationDuration))
        {
            Debug.LogError("SetOfficialMatchTargetValuesAndMakeItActive(): Interpolation value is INVALID!");
            matchTargetRequest.interpolationDuration = 1.0f;
        }

        matchTargetRequest.currentLerpTime = 0.0f;
        matchTargetRequest.startPos = transform.position;
        matchTargetRequest.startRotation = transform.rotation;
        // The rotation curve of this clip shapes the rotation blend in MatchTargetMovementUpdate
        // and PredictTransform.
        matchTargetRequest.clipToReadRotationFrom = manager.animationManager.extractedAnimData.PickClip(animController.anim);
        matchTargetRequest.activeMatchingTarget = true;
    }


    /// <summary>
    /// Call this once per frame with the transform to drive. It runs as soon as the request is
    /// active, whether or not the animator state has been reached yet.
    /// </summary>
    public void MatchTargetMovementUpdate(Transform selectedObject)
    {
        if (matchTargetRequest != null && matchTargetRequest.activeMatchTargetRequest)
        {
            bool alignOrLookingAt = false;
            if ((playerInteractions.activeActionInteraction.activePlayerAction == PlayerActions.AligningToTarget || playerInteractions.activeActionInteraction.activePlayerAction == PlayerActions.LookingAtTarget))
            {
                alignOrLookingAt = true;
            }

            // playermovement clears rotation targets while moving, and needs to be disconnected when we're in the turn transition, so make sure we do the final position set and then clear
            // so important for go to, but also for lookingAt or AligningToTarget actions where we don't want to clear while we're in an idle turning movement transition
            if (!alignOrLookingAt && animController.anim.IsInTransition(0))
            {
                // alignOrLookingAt is always false inside this branch, so inTurnIdle becomes true
                // only when the current state is in allIdleStates. The method then returns without
                // advancing the timer or touching the pose.
                bool inTurnIdle = false;
                if (alignOrLookingAt 
                    || 
                    (!alignOrLookingAt && animController.anim.IsInTransition(0) && manager.animationManager.allIdleStates.Contains(animController.anim.GetCurrentAnimatorStateInfo(0).fullPathHash)))
                {
                    inTurnIdle = true;
                }

                if (inTurnIdle)
                {
                    // instead of ending this, leave it on so the rotation stays equal with the angle. When we end the interaction we clear it
                    return;
                }
            }

            // The timer freezes while the world is paused, so the blend resumes where it stopped.
            if (!manager.worldInteractions.worldIsPaused)
            {
                matchTargetRequest.currentLerpTime += Time.deltaTime;
            }
            // The 0.001 tolerance absorbs float error. After EndMatchTargetRequest clears the
            // request the rest of this call still runs: the duration is 0, so normalized is 1, and
            // the start pose is re-read, so the position lands on endPos.
            if (matchTargetRequest.currentLerpTime >= matchTargetRequest.interpolationDuration - 0.001f)
            {
                EndMatchTargetRequest(true);
            }

            // The start pose is captured on the first movement call, so the blend begins from
            // wherever the actor is at that moment.
            if (!matchTargetRequest.getLatestActorPosition)
            {
                matchTargetRequest.startPos = transform.position;
                matchTargetRequest.startRotation = transform.rotation;
                matchTargetRequest.getLatestActorPosition = true;
            }

            // A zero duration yields 1 instead of a division by zero.
            float normalized = matchTargetRequest.interpolationDuration < Mathf.Epsilon ? 1.0f : matchTargetRequest.currentLerpTime / matchTargetRequest.interpolationDuration;
            float normalizedRotation = normalized;

            if (!alignOrLookingAt)
            {
                selectedObject.position = Vector3.Lerp(matchTargetRequest.startPos, matchTargetRequest.endPos, normalized);
                // The height is forced to 0, so the blend moves the object only along the ground
                // plane.
                selectedObject.position = new Vector3(selectedObject.position.x, 0.0f, selectedObject.position.z);
            }
            float normalizedRotationSample = manager.animationManager.extractedAnimData.GetNormalizedRotation(matchTargetRequest.clipToReadRotationFrom, normalizedRotation);
            // A positive deltaDegrees turns the start rotation about world up by sample *
            // deltaDegrees (for example, sample 0.5 with 90 gives 45 degrees). A zero or negative
            // value slerps from the start rotation to the end rotation.
            selectedObject.rotation = matchTargetRequest.deltaDegrees > Mathf.Epsilon ? Quaternion.AngleAxis(normalizedRotationSample * matchTargetRequest.deltaDegrees, Vector3.up) * matchTargetRequest.startRotation : Quaternion.Slerp(matchTargetRequest.startRotation, matchTargetRequest.endRotation, normalizedRotationSample);

            // These draw debug rays in the editor, green for the start pose and red for the
            // target.
            DrawLine(matchTargetRequest.startPos, matchTargetRequest.startRotation, Color.green);
            DrawLine(matchTargetRequest.endPos, matchTargetRequest.endRotation, Color.red);
        }
    }


    /// <summary>
    /// Estimates the pose predictionSeconds ahead without changing any state. The refs stay
    /// unchanged unless the blend is running.
    /// </summary>
    public void PredictTransform(float predictionSeconds, ref Vector3 position, ref Quaternion rotation)
    {
        if (matchTargetRequest == null || !matchTargetRequest.activeMatchingTarget)
        {
            return;
        }

        // The time is clamped to the duration. Example: timer 0.5, prediction 0.2, duration 1
        // gives 0.7, which easeOutCubic maps to 0.973 and easeInQuad maps to 0.49.
        float normalized = Mathf.Min(matchTargetRequest.currentLerpTime + predictionSeconds, matchTargetRequest.interpolationDuration) / matchTargetRequest.interpolationDuration;
        float normalizedRotation = normalized;

        if (matchTargetRequest.targetEaseType == EaseType.EaseOut)
        {
            normalized = matchTargetRequest.easeOutCubic(normalized);
        }
        else if (matchTargetRequest.targetEaseType == EaseType.EaseIn)
        {
            normalized = matchTargetRequest.easeInQuad(normalized);
        }

        // Easing affects only the position. The rotation below uses the unclamped-curve sample
        // taken from the raw fraction.
        position = Vector3.Lerp(matchTargetRequest.startPos, matchTargetRequest.endPos, normalized);

        float normalizedRotationCurveSample = manager.animationManager.extractedAnimData.GetNormalizedRotation(matchTargetRequest.clipToReadRotationFrom, normalizedRotation);
        // This always slerps toward endRotation, even when the live blend rotates by deltaDegrees.
        rotation = Quaternion.Slerp(matchTargetRequest.startRotation, matchTargetRequest.endRotation, normalizedRotationCurveSample);
    }


    void DrawLine(Vector3 targetPos, Quaternion targetRotation, Color targetColor)
    {
        Vector3 dir = targetRotation * Vector3.forward;
        // The ray runs half a unit along the rotation's forward direction.
        Vector3 targetPoint = targetPos + (dir.normalized * 0.5f);

        Debug.DrawLine(targetPos, targetPoint, targetColor);
    }


    /// <summary>
    /// Shared state for one match-target blend: it is written by RequestMatchTarget, activated by
    /// SetOfficialMatchTargetValuesAndMakeItActive, advanced by MatchTargetMovementUpdate and reset
    /// by Clear.
    /// </summary>
    [System.Serializable]
    public class MatchTargetRequest
    {
        /// <summary>
        /// activeMatchTargetRequest marks a pending or running request, and activeMatchingTarget
        /// turns true only once the target state has been reached and the duration set.
        /// </summary>
        public bool activeMatchTargetRequest;
        public bool activeMatchingTarget;
        public bool requestDuringTransition;
        /// <summary>
        /// The animator's unique state-enter ID at request time; activation waits for a higher one.
        /// </summary>
        public int requestMatchTargetStateId;
        public int requestMatchTargetAnimStateHash;
        public int targetStateUniqueID;
        /// <summary>
        /// MatchTargetUpdate compares this against the current and next state hashes; Clear sets it
        /// to 0.
        /// </summary>
        public int targetAnimStateHash;
        public float currentLerpTime;
        public float interpolationDuration;
        /// <summary>
        /// Normalized exit time used when the state catalog gives none.
        /// </summary>
        public float defaultNormalizedExitTime = 0.7f;
        public EaseType targetEaseType;
        public float deltaDegrees;

        public Vector3 startPos;
        public Quaternion startRotation;
        public Vector3 endPos;
        public Quaternion endRotation;
        public PlayerInteraction matchTargetActiveActionInteraction;
        /// <summary>
        /// This stays false until the first movement call copies the actor's live pose into
        /// startPos and startRotation.
        /// </summary>
        public bool getLatestActorPosition;
        public AnimationClip clipToReadRotationFrom;


        public MatchTargetRequest(Transform parentActor, Vector3 targetPosition, Quaternion targetRotation, int onStateEnterAnimID, int currentAnimBaseStateHash, bool inTransition, float aDeltaDegrees)
        {
            deltaDegrees = aDeltaDegrees;

            startPos = parentActor.position;
            startRotation = parentActor.rotation;
            endPos = targetPosition;
            endRotation = targetRotation;
            requestDuringTransition = inTransition;
            requestMatchTargetStateId = onStateEnterAnimID;
            requestMatchTargetAnimStateHash = currentAnimBaseStateHash;
            // Placeholder duration; SetOfficialMatchTargetValuesAndMakeItActive replaces it.
            interpolationDuration = 1.0f;
        }
        /// <summary>
        /// Resets the flags, timer, ease and rotation amount, but keeps the poses, the clip and
        /// requestDuringTransition.
        /// </summary>
        public void Clear()
        {
            targetEaseType = EaseType.None;

            activeMatchTargetRequest = false;
            activeMatchingTarget = false;
            currentLerpTime = 0.0f;
            interpolationDuration = 0.0f;
            requestMatchTargetStateId = 0;
            requestMatchTargetAnimStateHash = 0;
            targetAnimStateHash = 0;
            targetAnimStateHash = 0;
            deltaDegrees = 0.0f;
            getLatestActorPosition = false;
        }
        /// <summary>
        /// Starts fast and ends slow: 0.5 maps to 0.875.
        /// </summary>
        public float easeOutCubic(float x)
        {
            return 1.0f - Mathf.Pow(1.0f - x, 3);
        }
        public float easeInCubic(float x)
        {
            return x * x * x;
        }

        /// <summary>
        /// Starts slow and ends fast: 0.5 maps to 0.25.
        /// </summary>
        public float easeInQuad(float x)
        {
            return x * x;
        }



        /// <summary>
        /// Picks an ease from the active interaction: ease-in when a go-to starts with
        /// turn-to-walk, ease-out while stopping the agent, and for look or align actions a choice
        /// by turn angle. Every other case stays linear.
        /// </summary>
        public void SetEaseType(Player_Interactions playerInteractions)
        {
            PlayerInteraction interaction = playerInteractions.activeActionInteraction;
            targetEaseType = EaseType.Linear;

            // this starts a slow start / fast end
            if (interaction.activePlayerAction == PlayerActions.GoingTo
                && interaction.activeGoToActionStep == GoToActionSteps.Start
                && interaction.activeActionAnim == PlayerActionAnims.TurnToWalk)
            {
                targetEaseType = EaseType.EaseIn;

                return;
            }

            if (interaction.activePlayerAction == PlayerActions.GoingTo
                && interaction.activeGoToActionStep == GoToActionSteps.StoppingAgent)
            {
                targetEaseType = EaseType.EaseOut;

                return;
            }

            if (interaction.activePlayerAction == PlayerActions.LookingAtTarget
                || interaction.activePlayerAction == PlayerActions.AligningToTarget)
            {
                float turnAngle = playerInteractions.animController.anim.GetFloat("turnDirection");
                // Turns narrower than 112.5 degrees either way stay linear (for example, 90), and
                // wider ones such as 135 ease out.
                if (turnAngle < 112.5f && turnAngle > -112.5f)
                {
                    targetEaseType = EaseType.Linear;

                    return;
                }

                targetEaseType = EaseType.EaseOut;
            }
        }
    }
}
