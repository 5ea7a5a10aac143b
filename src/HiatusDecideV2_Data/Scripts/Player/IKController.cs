/*
 * Computes foot and head IK values for an actor each LateUpdate from its Player_Properties state.
 * Whenever the actor is not Moving, the feet ease towards being planted on their idle references.
 * The head target is the nearest actor in sight inside a cone around the body's forward.
 * InitializeIKController must run first because it finds the Player_Properties and Animator; until
 * then LateUpdate returns at once. This class only fills these fields and applies no IK to the
 * animator itself.
 */
using UnityEngine;

/// <summary>
/// Added at runtime to each actor's model: keeps the feet planted on their idle references while the actor stands still,
/// and turns the head towards the closest actor in sight.
/// </summary>
public class IKController : MonoBehaviour
{
    [System.Serializable]
    public class FootIKProperties
    {
        public Transform footBone;
        public Transform idleFootRef;
        public float animationFootWeight;
        public float finalFootWeight;
        /// <summary>
        /// True once finalFootWeight has reached 0.5.
        /// </summary>
        public bool footIsPlanted;
        public Vector3 targetFootRef;
    }

    [System.Serializable]
    public class HeadTrackingTarget
    {
        public Transform xf;
    }

    [Header("Head IK")]
    public bool enableHeadIK = true;
    public HeadTrackingTarget htTarget = new HeadTrackingTarget();
    public float nodWeight;
    public float headLookDeltaDegrees;
    public float maxHeadLookDegrees = 70f;

    [Header("Foot IK")]
    public FootIKProperties leftFootIK = new FootIKProperties();
    public FootIKProperties rightFootIK = new FootIKProperties();
    public float footWeightSpeed = 4f;

    private Player_Properties playerProperties;
    private Animator actorAnimator;

    /// <summary>
    /// Feet start fully planted on their idle references and the head target starts empty.
    /// </summary>
    public void InitializeIKController()
    {
        playerProperties = GetComponentInParent<Player_Properties>();
        actorAnimator = GetComponent<Animator>();

        if (actorAnimator != null)
        {
            leftFootIK.footBone = actorAnimator.GetBoneTransform(HumanBodyBones.LeftFoot);
            rightFootIK.footBone = actorAnimator.GetBoneTransform(HumanBodyBones.RightFoot);
        }
        if (playerProperties != null)
        {
            leftFootIK.idleFootRef = playerProperties.finalIKLeftFootIdleRef;
            rightFootIK.idleFootRef = playerProperties.finalIKRightFootIdleRef;
        }

        htTarget.xf = null;
        ForceFootIKToIdlePos();
    }

    /// <summary>
    /// Plant both feet on their idle references at once (after a snap or the end of a matched animation)
    /// </summary>
    public void ForceFootIKToIdlePos()
    {
        PlantFoot(leftFootIK);
        PlantFoot(rightFootIK);
    }

    private void PlantFoot(FootIKProperties foot)
    {
        foot.animationFootWeight = 1f;
        foot.finalFootWeight = 1f;
        foot.footIsPlanted = true;
        foot.targetFootRef = GetFootTarget(foot);
    }

    private Vector3 GetFootTarget(FootIKProperties foot)
    {
        if (foot.idleFootRef != null)
            return foot.idleFootRef.position;
        // Without an idle reference the target is the foot bone's current position, or the model's
        // own position if there is no foot bone either, so a target always exists.
        return foot.footBone != null ? foot.footBone.position : transform.position;
    }

    void LateUpdate()
    {
        if (playerProperties == null)
            return;

        bool isStandingStill = playerProperties.currentPlayerState != Player_Properties.PlayerStates.Moving;
        UpdateFoot(leftFootIK, isStandingStill);
        UpdateFoot(rightFootIK, isStandingStill);
        UpdateHead();
    }

    private void UpdateFoot(FootIKProperties foot, bool isStandingStill)
    {
        foot.animationFootWeight = isStandingStill ? 1f : 0f;
        // The weight moves by at most footWeightSpeed per second: with 4, a full swing from 0 to 1
        // takes 0.25 s, and the foot counts as planted after 0.125 s.
        foot.finalFootWeight = Mathf.MoveTowards(foot.finalFootWeight, foot.animationFootWeight, footWeightSpeed * Time.deltaTime);
        foot.footIsPlanted = foot.finalFootWeight >= 0.5f;
        foot.targetFootRef = foot.footIsPlanted ? GetFootTarget(foot) : (foot.footBone != null ? foot.footBone.position : transform.position);
    }

    private void UpdateHead()
    {
        Transform head = playerProperties.boneHead;
        Transform closestTarget = null;
        float closestDistance = float.MaxValue;

        if (enableHeadIK && head != null)
        {
            foreach (Transform actor in playerProperties.actorsInSight)
            {
                if (actor == null)
                    continue;

                Player_Properties actorProperties = actor.GetComponent<Player_Properties>();
                Transform lookAt = (actorProperties != null && actorProperties.boneHead != null) ? actorProperties.boneHead : actor;
                // The angle is measured from the head position against the body's forward, not the
                // head's; with maxHeadLookDegrees at 70, an actor at 80° is skipped even when it
                // is the nearest.
                float angle = Vector3.Angle(playerProperties.transform.forward, lookAt.position - head.position);
                float distance = Vector3.Distance(head.position, lookAt.position);
                // Among targets inside the cone the nearest wins, and headLookDeltaDegrees keeps
                // the angle of the best one so far.
                if (angle <= maxHeadLookDegrees && distance < closestDistance)
                {
                    closestDistance = distance;
                    closestTarget = lookAt;
                    headLookDeltaDegrees = angle;
                }
            }
        }

        htTarget.xf = closestTarget;
        if (closestTarget == null)
            headLookDeltaDegrees = 0f;
        // nodWeight eases by one unit per second, so a full fade in or out takes one second.
        nodWeight = Mathf.MoveTowards(nodWeight, closestTarget != null ? 1f : 0f, Time.deltaTime);
    }
}
