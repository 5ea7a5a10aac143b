/*
 * Runs the combat and state actions of Player_Interactions: knife attacks, suffocation, passing
 * out and sped-up time. Each *Action method takes a PlayerAction and checks preconditions such as
 * distance, facing and pose. If one is missing, it queues a prerequisite through
 * ToolsActions.AddAction and returns. Otherwise it commits by calling SetActiveAction, choosing
 * activeActionAnim and firing the base-layer animator trigger. The matching *Update methods poll
 * animController.IsEndActionAnimIdleState and call EndActiveAction once the animation is over.
 * Attacks on another actor call that actor's own Player_Interactions directly, so both sides read
 * the same story counters to pick animations that belong together.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using FMODUnity;

public partial class Player_Interactions : MonoBehaviour
{
    #region KnifeAttackAction

    /// <summary>
    /// Knife attack where selectedObject is the knife and secondaryObject is the target; a target
    /// equal to this actor's own transform means a self-stab. Every prerequisite (walking, facing,
    /// standing up) is queued with ActionAddType.Start and the method returns, so the checks run
    /// from the top on each call and only a call where all of them pass commits the attack.
    /// </summary>
    public void KnifeAttackAction(PlayerAction newAction)
    {
        // A handcuffed attacker drops this action and plays a can't-do-it-right-now reaction
        // toward the target instead.
        if (playerProperties.isHandcuffed.state == true)
        {
            RemoveFirstActionFromQueue();
            ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.ReactionAction, newAction.secondaryObject, PlayerActionAnims.Reaction_CantDoItRightNowSet, ActionAddType.Start);
            return;
        }
        
        // For a self-stab these components belong to this actor, so the dead and stand-up checks
        // below look at the attacker itself.
        Player_Properties targetPlayerState = newAction.secondaryObject.GetComponent<Player_Properties>();
        Player_Interactions targetInteraction = newAction.secondaryObject.GetComponent<Player_Interactions>();
        Transform targetAction = newAction.secondaryObject;
        // A self-stab walks to the closest StabSelf floor reference rather than to the actor
        // itself. An attack on anyone else becomes uninterruptible from the first call, before the
        // walk starts.
        if (newAction.secondaryObject == transform)
        {
            List<Transform> validTargets = manager.apartmentManager.floorReferenceManager.GetClosestValidFloorReferenceByType(Floor_Reference.FloorRefType.StabSelf, manager.actorPlayer, manager.allActiveSceneActors);
            targetAction = ToolsObject.GetClosestTransform(transform.position, validTargets);
        }
        else
        {
            playerProperties.cantInterruptAction.state = true;
        }
        // goToMarker.atDestination is read right after the marker is set for targetAction; when it
        // is false, the final else branch queues a GoToAction to that same targetAction.
        SetGoToMarkerForSelectedTarget(newAction, targetAction);

        if (goToMarker.atDestination == true)
        {            
            // Stabbing a dead target is cancelled: the action leaves the queue, the
            // uninterruptible flag set above is cleared, and a single thought line is queued
            // instead.
            if (targetPlayerState.isDead.state == true)
            {
                RemoveFirstActionFromQueue();
                playerProperties.cantInterruptAction.state = false;
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SaySingleThoughtAction, newAction.secondaryObject, ActorLineID.stabWifeUnconscious);
                return;
            }
            else if (targetInteraction.activeActionInteraction.activePlayerAction == PlayerActions.StandingUp && targetPlayerState.currentPlayerState == Player_Properties.PlayerStates.OnTheFloor)
            {
                // A target caught standing up from the floor is pushed back down first. A cop
                // whose damage is already above zero is the exception: the attack is cancelled
                // with a busy reaction.
                if (targetPlayerState.actor == Manager.Actors.Cop && targetPlayerState.damage > 0f)
                {
                    RemoveFirstActionFromQueue();
                    playerProperties.cantInterruptAction.state = false;
                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.ReactionAction, newAction.secondaryObject, PlayerActionAnims.Reaction_ActorBusy, ActionAddType.Start);
                    return;
                }
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.ForceBackOnFloorAction, newAction.secondaryObject, ActionAddType.Start);
                return;
            }
            else if (playerProperties.currentPlayerState == Player_Properties.PlayerStates.OnKnees)
            {
                // An attacker on its knees queues StandUpAction ahead of the attack and returns
                // without attacking.
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.StandUpAction, ActionAddType.Start);
                return;
            }

            // A self-stab needs no facing step. The stabbedSelf total picks both the line and the
            // animation: 0 gives _01, 1 gives _02, 2 gives _03, and any higher total gives _04.
            if (newAction.secondaryObject == transform)
            {
                currentAttackObject = newAction.selectedObject;
                if (manager.storyPlayer.stabbedSelf.total == 0)
                {
                    playerProperties.PlayActorEmotionLine(ActorLineID.stabSelf_01);
                    activeActionInteraction.activeActionAnim = PlayerActionAnims.KnifeAttack_Self_01;
                }
                else if (manager.storyPlayer.stabbedSelf.total == 1)
                {
                    playerProperties.PlayActorEmotionLine(ActorLineID.stabSelf_02);
                    activeActionInteraction.activeActionAnim = PlayerActionAnims.KnifeAttack_Self_02;
                }
                else if (manager.storyPlayer.stabbedSelf.total == 2)
                {
                    playerProperties.PlayActorEmotionLine(ActorLineID.stabSelf_03);
                    activeActionInteraction.activeActionAnim = PlayerActionAnims.KnifeAttack_Self_03;
                }
                else
                {
                    playerProperties.PlayActorEmotionLine(ActorLineID.stabSelf_04);
                    activeActionInteraction.activeActionAnim = PlayerActionAnims.KnifeAttack_Self_04;
                }

                ToolsLogs.WriteActorLog(playerProperties.currentActorContent, "Stabbing " + ToolsObject.GetObjectName(newAction.secondaryObject, ToolsObject.NameType.LogLine) + " with " + ToolsObject.GetObjectName(newAction.selectedObject, ToolsObject.NameType.LogLine));

                SetActiveAction(newAction);
                activeActionInteraction.activePlayerAction = PlayerActions.KnifeAttack;
                animController.SetAnimatorTrigger(AnimLayer.BaseLayer, ReturnToIdleStates.None);
                return;
            }
            else if (faceEachOtherComplete == true)
            {
                // faceEachOtherComplete is reset as soon as it is used, so any later attack has to
                // run FaceEachOtherAction again before it can commit.
                faceEachOtherComplete = false;
                // The failed-attack flag is set only when actorPlayer attacks a cop who is neither
                // unconscious nor handcuffed. The flag is not cleared in this method, and the
                // knifeAttackFail check below reads it.
                if (transform == manager.actorPlayer && newAction.secondaryObject == manager.actorCop)
                {
                    if (targetPlayerState.isUnconscious.state == false && targetPlayerState.isHandcuffed.state == false)
                    {
                        manager.knowledgeInteractions.GetKnowledge(manager.storyPlayer.knifeAttackFail);
                        manager.storyPlayer.knifeAttackFail.state = true;
                    }
                }
                currentAttackObject = newAction.selectedObject; 
                
                // The target's pose is captured before the target's knife-attacked action runs. It
                // later decides between the floor and standing-handcuffed cop animations.
                Player_Properties.PlayerStates originalTargetState = targetPlayerState.currentPlayerState;

                // Failure path: the attacker leaves its blocking state and torso animation, then
                // the knifeAttackFail total picks the animation. Totals 1 to 6 map to the _01 to
                // _06 player animations, and any total above 6 picks _05 or _06 at random.
                if (manager.storyPlayer.knifeAttackFail.state == true)
                {
                    EndBlockActorActions();
                    animController.EndTorsoUniqueAnimation();
                    if(manager.storyPlayer.knifeAttackFail.total == 1)
                    {
                        activeActionInteraction.activeActionAnim = PlayerActionAnims.KnifeAttackFail_01_Player;
                    }
                    else if(manager.storyPlayer.knifeAttackFail.total == 2)
                    {
                        activeActionInteraction.activeActionAnim = PlayerActionAnims.KnifeAttackFail_02_Player;
                    }
                    else if (manager.storyPlayer.knifeAttackFail.total == 3)
                    {
                        activeActionInteraction.activeActionAnim = PlayerActionAnims.KnifeAttackFail_03_Player;
                    }
                    else if (manager.storyPlayer.knifeAttackFail.total == 4)
                    {
                        activeActionInteraction.activeActionAnim = PlayerActionAnims.KnifeAttackFail_04_Player;
                    }
                    else if (manager.storyPlayer.knifeAttackFail.total == 5)
                    {
                        activeActionInteraction.activeActionAnim = PlayerActionAnims.KnifeAttackFail_05_Player;
                    }
                    else if (manager.storyPlayer.knifeAttackFail.total == 6)
                    {
                        activeActionInteraction.activeActionAnim = PlayerActionAnims.KnifeAttackFail_06_Player;
                    }
                    else if(manager.storyPlayer.knifeAttackFail.total > 6)
                    {
                        // Random.Range with int arguments excludes the upper bound, so with this
                        // two-entry array randomIndex is 0 or 1.
                        PlayerActionAnims[] playerActionAnims = new PlayerActionAnims[] { PlayerActionAnims.KnifeAttackFail_05_Player, PlayerActionAnims.KnifeAttackFail_06_Player };
                        int randomIndex = Random.Range(0, playerActionAnims.Length);
                        activeActionInteraction.activeActionAnim = playerActionAnims[randomIndex];
                    }

                    // The target is driven directly, not through its queue. Its animation is the
                    // enum member one after the attacker's, so each KnifeAttackFail player member
                    // in PlayerActionAnims must be followed directly by its partner for the
                    // target. Its activePlayerAction becomes KnifeAttack, the case
                    // IsKnifeAttackedUpdate tests for.
                    targetInteraction.animController.EndTorsoUniqueAnimation();
                    targetInteraction.activeActionInteraction.activePlayerAction = PlayerActions.KnifeAttack;
                    targetInteraction.activeActionInteraction.activeActionAnim = activeActionInteraction.activeActionAnim + 1;
                    targetInteraction.animController.SetAnimatorTrigger(AnimLayer.BaseLayer, ReturnToIdleStates.None);

                    ToolsLogs.WriteActorLog(playerProperties.currentActorContent, "Failed knife attack on " + ToolsObject.GetObjectName(newAction.secondaryObject, ToolsObject.NameType.LogLine) + " with " + ToolsObject.GetObjectName(newAction.selectedObject, ToolsObject.NameType.LogLine));
                }
                else
                {
                    // Story Update.
                    if(transform == manager.actorPlayer)
                    {
                        // Knowledge is recorded only when the attacker is actorPlayer. Each target
                        // records its own stab counter, and a stab on actorWife also records
                        // knowledge on the wife's story side.
                        if(newAction.secondaryObject == manager.actorWife)
                        {
                            manager.knowledgeInteractions.GetKnowledge(manager.storyPlayer.stabbedSarah);
                            manager.knowledgeInteractions.GetKnowledge(manager.storyWife.isStabbedByAaron);
                        }
                        else if(newAction.secondaryObject == manager.actorCop)
                        {
                            manager.knowledgeInteractions.GetKnowledge(manager.storyPlayer.stabbedCop);
                        }
                        else if(newAction.secondaryObject == manager.actorFather)
                        {
                            manager.knowledgeInteractions.GetKnowledge(manager.storyPlayer.stabbedAbraham);
                        }
                    }
                    
                    // Cop targets use cop-specific animations and skip the floor reference and the
                    // music sting. On the floor, a cop already stabbed or shot gets the kill
                    // animation; otherwise the stabbedCop total picks _01 to _03 for 1 to 3 and
                    // _04 for anything else. A cop who was not on the floor gets the standing
                    // handcuffed animation.
                    if(newAction.secondaryObject == manager.actorCop)
                    {
                        if(originalTargetState == Player_Properties.PlayerStates.OnTheFloor)
                        {
                            if(targetPlayerState.isStabbed.state == true || targetPlayerState.isShot.state == true)
                            {
                                activeActionInteraction.activeActionAnim = PlayerActionAnims.KnifeAttack_Floor_Kill;
                            }
                            else if(manager.storyPlayer.stabbedCop.total == 1)
                            {
                                activeActionInteraction.activeActionAnim = PlayerActionAnims.KnifeAttack_Floor_01;
                            }
                            else if(manager.storyPlayer.stabbedCop.total == 2)
                            {
                                activeActionInteraction.activeActionAnim = PlayerActionAnims.KnifeAttack_Floor_02;
                            }
                            else if (manager.storyPlayer.stabbedCop.total == 3)
                            {
                                activeActionInteraction.activeActionAnim = PlayerActionAnims.KnifeAttack_Floor_03;
                            }
                            else
                            {
                                activeActionInteraction.activeActionAnim = PlayerActionAnims.KnifeAttack_Floor_04;
                            }
                        }
                        else
                        {
                            activeActionInteraction.activeActionAnim = PlayerActionAnims.KnifeAttack_Standing_Handcuffed;
                        }
                    }
                    else
                    {
                        targetInteraction.ActivateFloorReference(manager.storyPlayer.targetKnifeAttackWaypoint); // Triggers the navmesh linked to the waypoint position.
                        manager.musicInteractions.PlayOneShotMusicStingEvent(MusicStingEvent.Player_KnifeAttack_Wife_Set);

                        // Every non-cop target, not only actorWife, takes this branch, its music
                        // sting and the wife animation set chosen by the wife stab total. Totals 1
                        // to 3 give _02 to _04 and 4 or more give _05. Example: a second stab,
                        // total 2, plays _03.
                        if (manager.storyPlayer.stabbedSarah.total == 1)
                        {
                            activeActionInteraction.activeActionAnim = PlayerActionAnims.KnifeAttack_Wife_02_Player;
                        }
                        else if (manager.storyPlayer.stabbedSarah.total == 2)
                        {
                            activeActionInteraction.activeActionAnim = PlayerActionAnims.KnifeAttack_Wife_03_Player;
                        }
                        else if (manager.storyPlayer.stabbedSarah.total == 3)
                        {
                            activeActionInteraction.activeActionAnim = PlayerActionAnims.KnifeAttack_Wife_04_Player;
                        }
                        else if (manager.storyPlayer.stabbedSarah.total >= 4)
                        {
                            activeActionInteraction.activeActionAnim = PlayerActionAnims.KnifeAttack_Wife_05_Player;
                        }
                    }
                    // The target reacts only when it is conscious. An unconscious target gets no
                    // knife-attacked action from this call, but the attacker still commits below.
                    if(targetPlayerState.isUnconscious.state == false)
                    {
                        EndBlockActorActions();
                        targetInteraction.IsKnifeAttackedAction(transform, newAction.selectedObject, activeActionInteraction.activeActionAnim);
                    }
                    ToolsLogs.WriteActorLog(playerProperties.currentActorContent, "Stabbing " + ToolsObject.GetObjectName(newAction.secondaryObject, ToolsObject.NameType.LogLine) + " with " + ToolsObject.GetObjectName(newAction.selectedObject, ToolsObject.NameType.LogLine));
                }
                // Shared commit for both the failed and the successful attack. KnifeAttackUpdate
                // is the method that clears the uninterruptible flag and currentAttackObject set
                // during this action.
                SetActiveAction(newAction);
                activeActionInteraction.activePlayerAction = PlayerActions.KnifeAttack;
                animController.SetAnimatorTrigger(AnimLayer.BaseLayer, ReturnToIdleStates.None);
            }
            else
            {
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.FaceEachOtherAction, newAction.secondaryObject, ActionAddType.Start);
            }
        }
        else
        {
            ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.GoToAction, targetAction, ActionAddType.Start);
        }
    }

    /// <summary>
    /// Polled while the knife attack plays. When the animation reaches its end idle state, the
    /// first self-stab animation records stabbedSelf knowledge. Then the attack object and the
    /// uninterruptible flag are cleared before the action ends. currentAttackObject must still be
    /// set here, because its name is logged.
    /// </summary>
    public void KnifeAttackUpdate()
    {
        if(animController.IsEndActionAnimIdleState() == true)
        {
            if(activeActionInteraction.activeActionAnim == PlayerActionAnims.KnifeAttack_Self_01)
            {
                manager.knowledgeInteractions.GetKnowledge(manager.storyPlayer.stabbedSelf);
            }
            ToolsLogs.WriteActorLog(playerProperties.currentActorContent, "End of knife attack with " + currentAttackObject.name);
            currentAttackObject = null;
            playerProperties.cantInterruptAction.state = false;
            EndActiveAction();
        }
    }

    /// <summary>
    /// Runs on the target's component, called from the attacker's KnifeAttackAction. The new action
    /// reuses the KnifeAttackAction name but puts the attacker in selectedObject and the knife in
    /// secondaryObject, the reverse of the attacker's own action.
    /// </summary>
    private void IsKnifeAttackedAction(Transform selectedActor, Transform selectedKnife, PlayerActionAnims parentActorAnim)
    {
        ToolsLogs.WriteActorLog(playerProperties.currentActorContent, "Got stabbed.");
        PlayerAction newAction = new PlayerAction();
        newAction.actionName = ActionID.KnifeAttackAction;
        newAction.selectedObject = selectedActor;
        newAction.secondaryObject = selectedKnife;

        SetActiveAction(newAction);

        // A ragdolled target only records IsStabbed as its attacked result. It returns before the
        // animator trigger at the end, so no stab animation starts.
        if(playerProperties.ragdoll.isActive == true || playerProperties.isRagdoll == true)
        {
            playerProperties.currentAttackedResult = Player_Properties.DamageType.IsStabbed;
            return;
        }
        else
        {
            // The wife plays her half of the paired animation, chosen by the same wife stab total
            // as the attacker (1 to 3 give _02 to _04, 4 or more give _05), together with a
            // matching conversation. parentActorAnim is not used in this branch.
            if(transform == manager.actorWife)
            {
                if (manager.storyPlayer.stabbedSarah.total == 1)
                {
                    activeActionInteraction.activeActionAnim = PlayerActionAnims.KnifeAttack_Wife_02_Wife;
                    StartAnimationConversation(newAction, manager.dialogManager.knifeAttack_Wife_02);
                }
                else if (manager.storyPlayer.stabbedSarah.total == 2)
                {
                    activeActionInteraction.activeActionAnim = PlayerActionAnims.KnifeAttack_Wife_03_Wife;
                    StartAnimationConversation(newAction, manager.dialogManager.knifeAttack_Wife_03);
                }
                else if (manager.storyPlayer.stabbedSarah.total == 3)
                {
                    activeActionInteraction.activeActionAnim = PlayerActionAnims.KnifeAttack_Wife_04_Wife;
                    StartAnimationConversation(newAction, manager.dialogManager.knifeAttack_Wife_04);
                }
                else if (manager.storyPlayer.stabbedSarah.total >= 4)
                {
                    activeActionInteraction.activeActionAnim = PlayerActionAnims.KnifeAttack_Wife_05_Wife;
                    StartAnimationConversation(newAction, manager.dialogManager.knifeAttack_Wife_05);
                }
                activeActionInteraction.activePlayerAction = PlayerActions.IsBeingStabbedWife;
            }
            else
            {
                // Other targets copy the attacker's animation, then override it on the floor from
                // the current state of animator layer 0. The handcuffed-unconscious, unconscious
                // and electrocuted idle states each map to their own KnifeAttacked_Floor
                // animation.
                activeActionInteraction.activePlayerAction = PlayerActions.IsBeingStabbed;
                activeActionInteraction.activeActionAnim = parentActorAnim;

                AnimatorStateInfo animatorStateInfo = animController.anim.GetCurrentAnimatorStateInfo(0);
                if(playerProperties.currentPlayerState == Player_Properties.PlayerStates.OnTheFloor)
                {
                    if (animatorStateInfo.fullPathHash == manager.animationManager.onTheFloor_Handcuffed_Unconscious_Idle)
                    {
                        activeActionInteraction.activeActionAnim = PlayerActionAnims.KnifeAttacked_Floor_Handcuffed_Unconscious;
                    }
                    else if (animatorStateInfo.fullPathHash == manager.animationManager.onTheFloor_Unconscious_Idle)
                    {
                        activeActionInteraction.activeActionAnim = PlayerActionAnims.KnifeAttacked_Floor_Unconscious;
                    }
                    else if (animatorStateInfo.fullPathHash == manager.animationManager.onTheFloor_Electrocuted_Idle)
                    {
                        activeActionInteraction.activeActionAnim = PlayerActionAnims.KnifeAttacked_Floor_Electrocuted;
                    }

                    // Those three overrides, each from an incapacitated idle, spawn a torso blood
                    // pool. A floor target in any other state plays a frightened line instead,
                    // using the stronger line when damage is already above zero.
                    if (activeActionInteraction.activeActionAnim == PlayerActionAnims.KnifeAttacked_Floor_Handcuffed_Unconscious || activeActionInteraction.activeActionAnim == PlayerActionAnims.KnifeAttacked_Floor_Unconscious || activeActionInteraction.activeActionAnim == PlayerActionAnims.KnifeAttacked_Floor_Electrocuted)
                    {
                        playerProperties.CreateBloodEmitter(Bone_Properties.BoneType.Torso, BloodEmitterType.Pool, true);
                    }
                    else if (playerProperties.damage > 0f)
                    {
                        playerProperties.PlayActorEmotionLine(ActorLineID.afraidBeingShot03);
                    }
                    else
                    {
                        playerProperties.PlayActorEmotionLine(ActorLineID.afraidBeingShot01);
                    }
                }
            }
        }

        animController.SetAnimatorTrigger(AnimLayer.BaseLayer, ReturnToIdleStates.None);
    }

    /// <summary>
    /// Polled on the attacked side until its animation reaches the end idle state. The KnifeAttack
    /// case is the failed-attack target set up by KnifeAttackAction, and it sets the cop story flag
    /// for the attempted stab. The wife gets a closing line after the _02 to _04 animations; _05
    /// has none.
    /// </summary>
    public void IsKnifeAttackedUpdate()
    {
        if(animController.IsEndActionAnimIdleState() == true)
        {
            if(activeActionInteraction.activePlayerAction == PlayerActions.KnifeAttack)
            {
                manager.storyCop.aaronTriedToStabCop.state = true;
            }
            else if(activeActionInteraction.activePlayerAction == PlayerActions.IsBeingStabbedWife)
            {
                if(activeActionInteraction.activeActionAnim == PlayerActionAnims.KnifeAttack_Wife_02_Wife)
                {
                    playerProperties.PlayActorEmotionLine(ActorLineID.knifeAttack_Wife_02_End);
                }
                else if (activeActionInteraction.activeActionAnim == PlayerActionAnims.KnifeAttack_Wife_03_Wife)
                {
                    playerProperties.PlayActorEmotionLine(ActorLineID.knifeAttack_Wife_03_End);
                }
                else if (activeActionInteraction.activeActionAnim == PlayerActionAnims.KnifeAttack_Wife_04_Wife)
                {
                    playerProperties.PlayActorEmotionLine(ActorLineID.knifeAttack_Wife_04_End);
                }
            }

            EndActiveAction();
        }
    }

    #endregion

    #region UpdatePlayerStoryAction

    /// <summary>
    /// Makes the action active and forwards its selectedText to the task manager as a story
    /// trigger. It has no animation or update step of its own here.
    /// </summary>
    public void UpdatePlayerStoryAction(PlayerAction newAction)
    {
        SetActiveAction(newAction);
        manager.taskManager.UpdateStory(playerProperties.currentActorContent, newAction.selectedText, UpdateStoryType.StoryTrigger);
    }

    #endregion

    #region SuffocateActorAction

    /// <summary>
    /// Suffocation where selectedObject is the victim. Like the knife attack, it queues each
    /// missing prerequisite and returns, re-checking everything on the next call.
    /// </summary>
    public void SuffocateActorAction(PlayerAction newAction)
    {
        Player_Properties targetPlayerState = newAction.selectedObject.GetComponent<Player_Properties>();
        Player_Interactions targetInteraction = newAction.selectedObject.GetComponent<Player_Interactions>();
        // Only a target that is unconscious and not stunned is skipped; a stunned target can still
        // be suffocated even if it is also unconscious.
        if (targetPlayerState.isUnconscious.state == true && targetPlayerState.isStunned.state == false)
        {
            RemoveFirstActionFromQueue();
            ToolsLogs.WriteActorLog(playerProperties.currentActorContent, "Skipping suffocate since target: " + targetPlayerState.actor + " is Unconscious!");
            return;
        }

        // While currentOnKneesActor is set, the attacker queues StandUpAction first.
        if (currentOnKneesActor != null)
        {
            ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.StandUpAction, newAction.selectedObject, ActionAddType.Start);
            return;
        }

        SetGoToMarkerForSelectedTarget(newAction, newAction.selectedObject);
        if (goToMarker.atDestination == true)
        {

            // The floor branch runs when the target is on the floor and is either not standing up
            // or standing up while handcuffed. Any other case drops this action and queues
            // BeatUpAction instead.
            if (targetPlayerState.currentPlayerState == Player_Properties.PlayerStates.OnTheFloor && (targetInteraction.activeActionInteraction.activePlayerAction != PlayerActions.StandingUp ||
                ((targetInteraction.activeActionInteraction.activePlayerAction == PlayerActions.StandingUp && targetPlayerState.isHandcuffed.state == true))))
            {
                Transform triggerRef = ToolsActors.GetActorClosestFloorRefTalkTrigger(transform, newAction.selectedObject, manager.allActiveSceneActors);
                // The attacker must face the target's closest floor talk trigger, with a flat
                // align angle strictly between -5 and 5. Outside that range, AlignToTargetAction
                // is queued toward the same trigger.
                float alignAngle = ToolsObject.GetFlatAlignAngle(transform, triggerRef);
                
                if (alignAngle < 5f && alignAngle > -5f)
                {

                    // Combined with the outer check, this leaves only one pose that can be
                    // suffocated: a handcuffed target on the floor that is not standing up.
                    // Example: a handcuffed target in the middle of standing up, or an uncuffed
                    // target lying still, is forced back on the floor instead.
                    if (targetInteraction.activeActionInteraction.activePlayerAction == PlayerActions.StandingUp && targetPlayerState.isHandcuffed.state == true ||
                        targetInteraction.activeActionInteraction.activePlayerAction != PlayerActions.StandingUp && targetPlayerState.isHandcuffed.state == false)
                    {
                        ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.ForceBackOnFloorAction, newAction.selectedObject, ActionAddType.Start);
                        return;
                    }

                    EndBlockActorActions();
                    playerProperties.PlayActorEmotionLine(ActorLineID.copSuffocatesHusband);
                    ToolsLogs.WriteActorLog(playerProperties.currentActorContent, "Start to Strangle actor " + ToolsObject.GetObjectName(newAction.selectedObject, ToolsObject.NameType.LogLine) + ".");
                    SetActiveAction(newAction);
                    activeActionInteraction.activePlayerAction = PlayerActions.SuffocateActor;
                    // The restartSuffocated total picks _01 to _03 for 0 to 2 and _04 above 2.
                    // IsBeingSuffocatedAction reads the same total, so both actors get animations
                    // with the same number.
                    if (manager.storyPlayer.restartSuffocated.total == 0)
                    {
                        activeActionInteraction.activeActionAnim = PlayerActionAnims.IsSuffocatingActor_01;
                    }
                    else if (manager.storyPlayer.restartSuffocated.total == 1)
                    {
                        activeActionInteraction.activeActionAnim = PlayerActionAnims.IsSuffocatingActor_02;
                    }
                    else if (manager.storyPlayer.restartSuffocated.total == 2)
                    {
                        activeActionInteraction.activeActionAnim = PlayerActionAnims.IsSuffocatingActor_03;
                    }
                    else if (manager.storyPlayer.restartSuffocated.total > 2)
                    {
                        activeActionInteraction.activeActionAnim = PlayerActionAnims.IsSuffocatingActor_04;
                    }
                    manager.musicInteractions.PlayOneShotMusicStingEvent(MusicStingEvent.Cop_Interrogates_Both_SuffocatesPlayer_Set);
                    animController.SetAnimatorTrigger(AnimLayer.BaseLayer, ReturnToIdleStates.None);

                    // The victim is started in the same call, after the attacker's own trigger has
                    // fired.
                    targetInteraction.IsBeingSuffocatedAction(transform);
                }
                else
                {
                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.AlignToTargetAction, triggerRef, ActionAddType.Start);
                }
            }
            else
            {
                RemoveFirstActionFromQueue();
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.BeatUpAction, newAction.selectedObject, ActionAddType.Start);
            }
        }
        else
        {
            ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.GoToAction, newAction.selectedObject, ActionAddType.Start);
        }
    }

    /// <summary>
    /// Victim side of SuffocateActorAction, run on the target's component with the attacker as
    /// selectedObject. It sets the same SuffocateActor player action as the attacker, not a
    /// separate victim action, and picks its animation number from the same counter.
    /// </summary>
    public void IsBeingSuffocatedAction(Transform parentActor)
    {
        PlayerAction newAction = new PlayerAction();
        newAction.actionName = ActionID.SuffocateActorAction;
        newAction.selectedObject = parentActor;

        SetActiveAction(newAction);

        activeActionInteraction.activePlayerAction = PlayerActions.SuffocateActor;
        if (manager.storyPlayer.restartSuffocated.total == 0)
        {
            activeActionInteraction.activeActionAnim = PlayerActionAnims.IsBeingSuffocated_01;
        }
        else if (manager.storyPlayer.restartSuffocated.total == 1)
        {
            activeActionInteraction.activeActionAnim = PlayerActionAnims.IsBeingSuffocated_02;
        }
        else if (manager.storyPlayer.restartSuffocated.total == 2)
        {
            activeActionInteraction.activeActionAnim = PlayerActionAnims.IsBeingSuffocated_03;
        }
        else if (manager.storyPlayer.restartSuffocated.total > 2)
        {
            activeActionInteraction.activeActionAnim = PlayerActionAnims.IsBeingSuffocated_04;
        }
        animController.SetAnimatorTrigger(AnimLayer.BaseLayer, ReturnToIdleStates.None);
        ToolsLogs.WriteActorLog(playerProperties.currentActorContent, "Is Being Suffocated. currentPlayerState: " + playerProperties.currentPlayerState + ", currentPlayerAction: " + activeActionInteraction.activePlayerAction);
    }

    /// <summary>
    /// Office variant, where secondaryObject is the victim. livedOfficeFlashback picks the real or
    /// the dream animation and conversation. StartAnimationConversation receives activeAction,
    /// which SetActiveAction filled two lines earlier.
    /// </summary>
    public void SuffocateOfficeAction(PlayerAction newAction)
    {
        ToolsLogs.WriteActorLog(playerProperties.currentActorContent, "Start SuffocateOfficeAction with " + ToolsObject.GetObjectName(newAction.selectedObject, ToolsObject.NameType.LogLine) + ".");
        
        ResetPlayerActionIdle();
        SetActiveAction(newAction);
        activeActionInteraction.activePlayerAction = PlayerActions.SuffocateActor;
        if (manager.storyPlayer.livedOfficeFlashback.state == true)
        {
            activeActionInteraction.activeActionAnim = PlayerActionAnims.IsSuffocatingActor_OfficeReal;
            StartAnimationConversation(activeAction, manager.dialogManager.useRevolverConversation_Real);
        }
        else
        {
            activeActionInteraction.activeActionAnim = PlayerActionAnims.IsSuffocatingActor_OfficeDream;
            StartAnimationConversation(activeAction, manager.dialogManager.useRevolverConversation_Dream);
        }
        animController.SetAnimatorTrigger(AnimLayer.BaseLayer, ReturnToIdleStates.None);

        // The victim's animation pair is defined with this actor and the animation chosen above
        // before IsSuffocateOffice sets up the victim, so the attacker's animation must already be
        // set at this point.
        Player_Interactions testInteraction = newAction.secondaryObject.GetComponent<Player_Interactions>();
        testInteraction.animController.activeAnimationPairActor.DefineAnimPairForSlaveActor(transform, activeActionInteraction.activeActionAnim);
        testInteraction.IsSuffocateOffice(transform);
        
        // Overrides the trigger values that where being triggered on the Master Actor
        manager.officeManager.objChairAaron.sitProperties.objAnimator.SetTrigger("fallDown");
    }

    /// <summary>
    /// Victim side of the office suffocation. It never calls SetActiveAction, so the victim must
    /// already have an activeAction, whose selectedObject is replaced by the attacker. It also
    /// needs a currentSitObject carrying Obj_Properties_Class, whose sit properties play the same
    /// animation on the seat.
    /// </summary>
    void IsSuffocateOffice(Transform masterActor)
    {
        ToolsLogs.WriteActorLog(playerProperties.currentActorContent, "Is being suffocated in office.");
        activeAction.selectedObject = masterActor;
        activeActionInteraction.activePlayerAction = PlayerActions.SuffocateActor;
        if (manager.storyPlayer.livedOfficeFlashback.state == true)
        {
            activeActionInteraction.activeActionAnim = PlayerActionAnims.IsBeingSuffocated_OfficeReal;
        }
        else
        {
            activeActionInteraction.activeActionAnim = PlayerActionAnims.IsBeingSuffocated_OfficeDream;
        }
        currentSitObject.GetComponent<Obj_Properties_Class>().sitProperties.PlayAnimation(activeActionInteraction.activeActionAnim, transform);
        
        ClearStandUpTriggers();
        animController.SetAnimatorTrigger(AnimLayer.BaseLayer, ReturnToIdleStates.None);
    }

    /// <summary>
    /// Polled during either suffocation, on both actors; the action ends once the animator is back
    /// in its end idle state.
    /// </summary>
    public void SuffocateActorUpdate()
    {
        if (animController.IsEndActionAnimIdleState() == true)
        {
            EndActiveAction();
        }
    }

    #endregion

    #region PassOutAction

    /// <summary>
    /// Moves the actor into a position where it can fall before passing out. Sitting or kneeling
    /// actors queue StandUpAction first. Any actor or pose not matched by the branches below passes
    /// out at once.
    /// </summary>
    public void PassOutAction(PlayerAction newAction)
    {
        ToolsLogs.WriteActorLog(playerProperties.currentActorContent, "Passing out while " + playerProperties.currentPlayerState.ToString());
        if (playerProperties.currentPlayerState == Player_Properties.PlayerStates.SittingDown || playerProperties.currentPlayerState == Player_Properties.PlayerStates.OnKnees)
        {
            ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.StandUpAction, transform, ActionAddType.Start);
        }
        else if(transform == manager.actorWife && playerProperties.currentPlayerState == Player_Properties.PlayerStates.Standing)
        {
            // A standing wife walks to the standing point of the PassOut handcuff floor reference,
            // aligns within -5 to 5, then activates that reference and passes out there.
            Floor_Reference floorRef = manager.apartmentManager.floorReferenceManager.GetHandcuffedFloorReferenceTrigger(transform, FloorRefHandcuffSelectionType.PassOut);
            SetGoToMarkerForSelectedTarget(newAction, floorRef.refStanding);

            if (goToMarker.atDestination == true)
            {
                float alignAngle = ToolsObject.GetFlatAlignAngle(transform, floorRef.refStanding);
                Debug.Log("PassOutAction(" + transform.name + "): CHECK ALIGN AlignAngle: " + alignAngle + " / actorPosition: " + transform.position.ToString("F4"));

                if (alignAngle < 5f && alignAngle > -5f)
                {
                    ActivateFloorReference(floorRef);
                    PassOutImmediately(newAction);
                    return;
                }
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.AlignToTargetAction, floorRef.refStanding, ActionAddType.Start);
            }
            else
            {
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.GoToAction, floorRef.refStanding, ActionAddType.Start);
            }
        }
        else if(transform == manager.actorPlayer && playerProperties.currentPlayerState == Player_Properties.PlayerStates.Standing)
        {
            // A standing player passes out in place only when its standing trigger position is on
            // the nav mesh and no actor is found there. Otherwise it looks toward the closest
            // valid floor position and leaves this action for a later call.
            if(ToolsActors.IsPosInsideNavMesh(playerProperties.triggerStanding.position) == true && ToolsActors.FindActorsAtSelectedPos(transform, manager.allActiveSceneActors, playerProperties.triggerStanding.position) == null)
            {
                PassOutImmediately(newAction);
                return;
            }
            
            List<Vector3> triggerPositions = ToolsActors.GetActorClosestValidFloorPositions(transform, transform.position);
            Vector3 triggerPosition = ToolsActors.GetClosestFacingPos(transform, triggerPositions);
            ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.LookAtPositionAction, triggerPosition, ActionAddType.Start);
        }
        else
        {
            PassOutImmediately(newAction);
        }
    }

    /// <summary>
    /// Commits the pass out. isDruggedOut and the extra 3 damage apply in every pose, including
    /// laying down; for example, damage 1 becomes 4.
    /// </summary>
    private void PassOutImmediately(PlayerAction newAction)
    {
        playerProperties.isDruggedOut.state = true;
        playerProperties.damage += 3f;
        // A laying actor plays no animation: the action leaves the queue, and for actorPlayer the
        // day ends with the drugged restart result.
        if(playerProperties.currentPlayerState == Player_Properties.PlayerStates.LayingDown)
        {
            RemoveFirstActionFromQueue();
            if(transform == manager.actorPlayer)
            {
                manager.storyPlayer.EndDayResult(manager.storyPlayer.restartDrugged);
            }
        }
        else
        {
            SetActiveAction(newAction);
            // Later assignments override earlier ones. Standing starts from the plain animation,
            // handcuffs switch it to the handcuffed one, and the cop replaces either with its
            // blood-loss version and starts the wound conversation.
            if (playerProperties.currentPlayerState == Player_Properties.PlayerStates.Standing)
            {
                activeActionInteraction.activeActionAnim = PlayerActionAnims.PassingOut_Standing;
                if (playerProperties.isHandcuffed.state == true)
                {
                    activeActionInteraction.activeActionAnim = PlayerActionAnims.PassingOut_StandingHandcuffed;
                }

                if (transform == manager.actorCop)
                {
                    activeActionInteraction.activeActionAnim = PlayerActionAnims.PassingOut_Standing_BloodLoss;
                    if (playerProperties.isHandcuffed.state == true)
                    {
                        activeActionInteraction.activeActionAnim = PlayerActionAnims.PassingOut_StandingHandcuffed_BloodLoss;
                    }
                    StartAnimationConversation(activeAction, manager.dialogManager.passOutFromWoundConversation);
                }
            }
            else if (playerProperties.currentPlayerState == Player_Properties.PlayerStates.OnTheFloor)
            {
                // On the floor, a random animation from the set starting at
                // PassingOut_OnTheFloor_01 is used. The cop is the exception: its get-up pass-out
                // animation depends first on handcuffs, then on whether animator layer 0 is in the
                // electrocuted floor idle.
                activeActionInteraction.activeActionAnim = ToolsActions.GetRandomAnimationFromSet(PlayerActionAnims.PassingOut_OnTheFloor_01);
                if (transform == manager.actorCop)
                {
                    if (playerProperties.isHandcuffed.state == true)
                    {
                        activeActionInteraction.activeActionAnim = PlayerActionAnims.Getup_Handcuffed_PassOut;
                    }
                    else if (animController.anim.GetCurrentAnimatorStateInfo(0).fullPathHash == manager.animationManager.onTheFloor_Electrocuted_Idle)
                    {
                        activeActionInteraction.activeActionAnim = PlayerActionAnims.GetUp_Electrocuted_PassOut;
                    }
                    else
                    {
                        activeActionInteraction.activeActionAnim = PlayerActionAnims.GetUp_CutHandcuffs_PassOut;
                    }
                    StartAnimationConversation(activeAction, manager.dialogManager.passOutFromWoundConversation);
                }
            }

            activeActionInteraction.activePlayerAction = PlayerActions.PassingOut;
            animController.SetAnimatorTrigger(AnimLayer.BaseLayer, ReturnToIdleStates.None);
        }
    }

    #endregion

    #region SpeedUpTimeAction

    /// <summary>
    /// Sets the player action and makes the action active, then starts the fade and time change in
    /// a coroutine. In the same call it refreshes the inventory display and hides the dialogue
    /// canvas.
    /// </summary>
    public void SpeedUpTimeAction(PlayerAction newAction)
    {
        activeActionInteraction.activePlayerAction = PlayerActions.SpeedingUpTime;
        SetActiveAction(newAction);
        StartCoroutine("SpeedUpTime"); // For some reason if the method is called normally it will not shut down automatically.
        manager.inventoryManager.RefreshInventoryCanvasDisplay();
        manager.dialogDisplay.canvasDialogues.enabled = false;
        ToolsLogs.WriteActorLog(playerProperties.currentActorContent, LogLineType.Trigger, "SpeedUpTime: START");
    }

    /// <summary>
    /// Fades to opaque over one second and waits one second before changing anything. The wait runs
    /// at the time scale still in effect, because the fast time scale is set only as the last step,
    /// after the stings are paused and the main menu camera is enabled.
    /// </summary>
    public IEnumerator SpeedUpTime()
    {
        Fade.use.Alpha(Fade.FadeType.FadeToOpaque, 1f);
        yield return new WaitForSeconds(1f);
        manager.musicInteractions.SetMusicStingsPausedState(true);
        manager.cameraController.EnableSelectedCam(manager.cameraController.mainMenuCam);
        manager.worldInteractions.SetTimescale(World_Interactions.TimeScale.Fast);
    }

    /// <summary>
    /// Polled during sped-up time. Player input stops it only when timeScaleCurrent equals
    /// timeScaleFast, which happens after SpeedUpTime has finished, and never while the actor is
    /// electrocuted. The restart check runs on every call, whether or not time was stopped.
    /// </summary>
    public void SpeedUpTimeUpdate()
    {
        if (Input_Manager.inputPlayerAction.triggerDown == true 
            && manager.worldInteractions.timeScaleCurrent == manager.worldInteractions.timeScaleFast
            && playerProperties.isElectrocuted.state == false)
        {
            StopSpeedUpTime();
        }

        SpeedUpTimePlayerImmediateRestartUpdate();
    }

    private void SpeedUpTimePlayerImmediateRestartUpdate()
    {
        // Applies only to actorPlayer while electrocuted and while isRestarting is not set, so the
        // end of day is not requested again during a restart already under way. Any one of three
        // conditions ends the day with the electrocuted restart result: the cop is inside, the cop
        // rang the doorbell, or the player is being drugged.
        if (transform == manager.actorPlayer && playerProperties.isElectrocuted.state == true
            && manager.storyPlayer.isRestarting.state == false)
        {
            if (manager.storyCop.copInsideApartment.state == true || manager.storyCop.copRangDoorbell.state == true || playerProperties.isGettingDrugged.state == true)
            {
                manager.storyPlayer.EndDayResult(manager.storyPlayer.restartElectrocuted);
            }
        }
    }

    #endregion
}
