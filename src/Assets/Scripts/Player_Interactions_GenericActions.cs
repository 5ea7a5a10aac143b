/*
 * Starts a generic action for an actor. DoGenericAction first handles early exits: some actions
 * are dropped through RemoveFirstActionFromQueue, and others are put off by pushing a stop-walking
 * or stand-up action first. Otherwise it makes the action active and turns any placeholder "Set"
 * animation into a concrete one, based on posture, seat side, facing angle or another actor's
 * state. The resolved animation then goes to SetGenericActionAnimationConversation, which starts
 * the matching dialog or story side effect; restart animations are capped by
 * GetRestartAnimationTotals there. Last, the animation is stored on activeActionInteraction, the
 * animator trigger fires on the torso or base layer, and the action is logged.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public partial class Player_Interactions : MonoBehaviour {





    /// <summary>
    /// Called only after DoGenericAction has resolved the animation, so the switch sees concrete
    /// animations. For example, Reaction_MakeWifeDeathAccidentalSet arrives here as the
    /// _Handcuffed_Cop variant only when the wife is neither laying down nor drugged out on the
    /// floor. Most cases pass activeAction and a dialog from manager.dialogManager to
    /// StartAnimationConversation. Animations not listed fall out of the switch and start nothing.
    /// </summary>
    private void SetGenericActionAnimationConversation(PlayerAction newAction)
    {
        switch (newAction.selectedActionAnim)
        {
            // The player and standing-player variants share one conversation; the cop variants sit
            // in the do-nothing group at the end.
            case PlayerActionAnims.Reaction_FindsHeIsTheKiller_Player:
            case PlayerActionAnims.Reaction_FindsHeIsTheKiller_Standing_Player:
                StartAnimationConversation(activeAction, manager.dialogManager.findsHeIsTheKillerConversation);
                break;

            case PlayerActionAnims.FatherSpeech_Lap_01_Dream:
                StartAnimationConversation(activeAction, manager.dialogManager.waitForReply_Dream);

                break;

            case PlayerActionAnims.FatherSpeech_Lap_01_Real:
                StartAnimationConversation(activeAction, manager.dialogManager.waitForReply_Real);

                break;

            case PlayerActionAnims.FatherSpeech_Lap_02_Real:
                StartAnimationConversation(activeAction, manager.dialogManager.waitForReply_Book);

                break;

            case PlayerActionAnims.FatherSpeech_ForgetEverything_Father:
                StartAnimationConversation(activeAction, manager.dialogManager.forgetEverythingSpeech);

                break;

            // Besides the dialog, the front door is set to its IdleMomentOpenClose state so it
            // animates alongside this reaction.
            case PlayerActionAnims.Reaction_IdleMoment_ExitApartment_Wife:
                StartAnimationConversation(activeAction, manager.dialogManager.idleMoment_ExitApartment);

                manager.apartmentManager.doorFront.doorProperties.SetDoorState(Obj_Properties_Class.DoorAnimation.IdleMomentOpenClose);

                break;

            // Each cop-search leg plays the wife's solo conversation only when all three flags
            // hold: the wife is handcuffed, the player is hidden in the closet, and
            // wifeKnowsAaronIsHome is still false. Otherwise the search animation runs with no
            // dialog.
            case PlayerActionAnims.CopSearch_FrontDoor_LivingRoom:
                if ( manager.actorWifeProperties.isHandcuffed.state &&
                    manager.storyPlayer.hiddenInCloset.state &&
                    manager.storyWife.wifeKnowsAaronIsHome.state == false)
                {
                    StartAnimationConversation(activeAction, manager.dialogManager.wifeAlone_CopSearchLivingRoomConversation);
                }

                break;

            case PlayerActionAnims.CopSearch_LivingRoom_Bathroom:
                if ( manager.actorWifeProperties.isHandcuffed.state &&
                    manager.storyPlayer.hiddenInCloset.state &&
                    manager.storyWife.wifeKnowsAaronIsHome.state == false)
                {
                    StartAnimationConversation(activeAction, manager.dialogManager.wifeAlone_CopSearchLivingRoomToBathroomConversation);
                }

                break;

            // Both bathroom search variants share the bathroom-door conversation under the same
            // three-flag condition.
            case PlayerActionAnims.CopSearch_Bathroom:
            case PlayerActionAnims.CopSearch_BathroomSwitch_Bathroom:
                if ( manager.actorWifeProperties.isHandcuffed.state &&
                    manager.storyPlayer.hiddenInCloset.state &&
                    manager.storyWife.wifeKnowsAaronIsHome.state == false)
                {
                    StartAnimationConversation(activeAction, manager.dialogManager.wifeAlone_CopSearchBathroomDoorConversation);
                }
                break;

            case PlayerActionAnims.CopSearch_Bathroom_Bedroom:
                if ( manager.actorWifeProperties.isHandcuffed.state &&
                    manager.storyPlayer.hiddenInCloset.state &&
                    manager.storyWife.wifeKnowsAaronIsHome.state == false)
                {
                    StartAnimationConversation(activeAction, manager.dialogManager.wifeAlone_CopSearchBathroomToBedroomConversation);
                }
                break;
            
            case PlayerActionAnims.Reaction_ThankYouForTheWatch:
                StartAnimationConversation(activeAction, manager.dialogManager.reactionCopThankYouForTheWatchConversation);
                break;

            case PlayerActionAnims.Reaction_PlayerFindSameDay:
                StartAnimationConversation(activeAction, manager.dialogManager.reactToSameDayConversation);
                break;

            case PlayerActionAnims.Reaction_KilledAllActors:
                StartAnimationConversation(activeAction, manager.dialogManager.reactionKilledAllActorsConversation);
                break;

            case PlayerActionAnims.Reaction_PanicAtSarahElectrocuted:
                StartAnimationConversation(activeAction, manager.dialogManager.panicAtSarahElectrocutedConversation);
                break;

            case PlayerActionAnims.Reaction_PanicAtSarahElectrocuted_knowsAboutRestart:
                StartAnimationConversation(activeAction, manager.dialogManager.panicAtSarahElectrocutedConversation_knowsAboutRestart);
                break;

            case PlayerActionAnims.Reaction_PanicAtSarahElectrocuted_survivedElectrocution:
                StartAnimationConversation(activeAction, manager.dialogManager.panicAtSarahElectrocutedConversation_survivedElectrocution);
                break;

            case PlayerActionAnims.Reaction_WifeSequence_ConfessPastToAaron_00:
                StartAnimationConversation(activeAction, manager.dialogManager.confessPastToAaronConversation);
                break;

            case PlayerActionAnims.Reaction_WifeSequence_ConfessPastToAaron_01:
                StartAnimationConversation(activeAction, manager.dialogManager.confessPastToAaronConversation_01);
                break;

            case PlayerActionAnims.Reaction_WifeSequence_ConfessPastToAaron_02:
                StartAnimationConversation(activeAction, manager.dialogManager.confessPastToAaronConversation_02);
                break;

            case PlayerActionAnims.Reaction_GetUp_Electrocuted_WifeHelp_Wife:
                StartAnimationConversation(activeAction, manager.dialogManager.askIfAaronIsOk);
                break;

            

            #region SwitchDrainPills
            // All eight pill-use poses share one branch. It acts only when this actor is the
            // player and usedPillsOnMugOnce is false. It passes that flag to GetKnowledge and
            // plays the UsePillsOnMug emotion line.
            case PlayerActionAnims.UsePillsStandingDropSurface:
            case PlayerActionAnims.UsePillsStandingInventory:
            case PlayerActionAnims.UsePillsSitChairInventory:
            case PlayerActionAnims.UsePillsSitCouchLeftInventory:
            case PlayerActionAnims.UsePillsSitCouchRightInventory:
            case PlayerActionAnims.UsePillsSitTableInventory:
            case PlayerActionAnims.UsePillsSitTableDropSurface:
            case PlayerActionAnims.UsePillsSitTableDropSurface_Close:
                if (transform == manager.actorPlayer && !manager.storyPlayer.usedPillsOnMugOnce.state) {
                    manager.knowledgeInteractions.GetKnowledge(manager.storyPlayer.usedPillsOnMugOnce);
                    playerProperties.PlayActorEmotionLine(ActorLineID.UsePillsOnMug);
                }

                break;

            // All drinking poses share one check: this actor is the player, restartDrugged.total
            // is still 0, and the selected mug reports hasSleepingPills. The selected object must
            // carry Obj_Properties_Class for that lookup. Only then does the UseMugWithPills line
            // play; no knowledge flag is passed here.
            case PlayerActionAnims.DrinkWater:
            case PlayerActionAnims.DrinkWater_SitTable_DropSurface:
            case PlayerActionAnims.DrinkWater_SitTable_Inventory:
            case PlayerActionAnims.DrinkWater_SitChair:
            case PlayerActionAnims.DrinkWater_SitCouchRight:
            case PlayerActionAnims.DrinkWater_Sit_CouchLeft:
            case PlayerActionAnims.DrinkWater_Sit_CouchLeft_DropSideTable:
            case PlayerActionAnims.DrinkWater_Sit_CouchLeft_PickDropSideTable:
                if (transform == manager.actorPlayer &&
                    manager.storyPlayer.restartDrugged.total == 0 &&
                    newAction.selectedObject.GetComponent<Obj_Properties_Class>().mugVariables.hasSleepingPills)
                {
                    playerProperties.PlayActorEmotionLine(ActorLineID.UseMugWithPills);
                }

                break;
            #endregion

            // Either actor is snapped to the selected object's position and rotation before the
            // dream-exit animation. Only the player variant starts the conversation, and
            // DoGenericAction registers the pairing on the wife's controller for that variant.
            case PlayerActionAnims.Restart_ExitOfficeDream_Player:
            case PlayerActionAnims.Restart_ExitOfficeDream_Wife:
                ToolsActors.SnapActorToLocation(transform, newAction.selectedObject.position, newAction.selectedObject.rotation, true, true);
                if (newAction.selectedActionAnim == PlayerActionAnims.Restart_ExitOfficeDream_Player)
                {
                    StartAnimationConversation(activeAction, manager.dialogManager.restartExitOfficeDream);
                }

                break;

            // Starts from the watch version of the dialog and switches to the _NoWatch one when
            // copHasWatch is false.
            case PlayerActionAnims.Reaction_MakeWifeDeathAccidental_Handcuffed_Cop:
                actorDialog accidentalDialog = manager.dialogManager.copMakesWifeDeathAccidentalConversation;
                if (!manager.storyCop.copHasWatch.state) {
                    accidentalDialog = manager.dialogManager.copMakesWifeDeathAccidentalConversation_NoWatch;
                }
                StartAnimationConversation(activeAction, accidentalDialog);

                break;

            // Restart animations have numbered variants. selectedTime picks one, is written to the
            // animator's targetID integer, and builds the dialog name. Example: Restart_BeatUp
            // with selectedTime 12 is capped to 10, sets targetID 10 and looks up
            // "Restart_BeatUp_10"; selectedTime 3 gives "Restart_BeatUp_03" because of the "00"
            // format.
            case PlayerActionAnims.Restart_RedeemAll:
            case PlayerActionAnims.Restart_BeatUp:
            case PlayerActionAnims.Restart_Drugged:
            case PlayerActionAnims.Restart_Electrocuted:
            case PlayerActionAnims.Restart_ExitApartment:
            case PlayerActionAnims.Restart_HeadBut:
            case PlayerActionAnims.Restart_OutOfTime:
            case PlayerActionAnims.Restart_ConfessWife:
            case PlayerActionAnims.Restart_LieWife:
            case PlayerActionAnims.Restart_BetrayWife:
            case PlayerActionAnims.Restart_ShotByCop:
            case PlayerActionAnims.Restart_Suffocated:
            case PlayerActionAnims.Restart_Suicide:
            case PlayerActionAnims.Restart_ExitOffice:
                int cTotal = GetRestartAnimationTotals(newAction.selectedActionAnim);

                // Only the upper bound is enforced: values above the total are lowered to it,
                // while lower values, including negatives, pass unchanged.
                if (newAction.selectedTime > cTotal)
                    newAction.selectedTime = cTotal;

                animController.anim.SetInteger("targetID", (int)newAction.selectedTime);

                // The dialog is found by name in manager.clonedAllDialogList, so a restart dialog
                // must follow the animation-name, underscore, two-digit pattern to be matched.
                actorDialog restartDialog = ToolsDialog.GetActorDialogFromString(newAction.selectedActionAnim.ToString() + "_" + newAction.selectedTime.ToString("00"), manager.clonedAllDialogList);
                StartAnimationConversation(activeAction, restartDialog);
                break;

            // Cop- and wife-side counterparts, plus the player's idle moment, get their effects
            // from the animation alone. They are listed so that doing nothing here is explicit.
            case PlayerActionAnims.Reaction_FindsHeIsTheKiller_Cop:
            case PlayerActionAnims.Reaction_FindsHeIsTheKiller_Standing_Cop:
            case PlayerActionAnims.Wife_Interraps_StandOff_OfficeShoot:
            case PlayerActionAnims.Wife_Interraps_StandOff_OfficeShoot_NoWatch:
            case PlayerActionAnims.Wife_Interraps_StandOff_OfficeShoot_WatchActive:
            case PlayerActionAnims.Wife_Interraps_StandOff_OfficeShoot_Fail:
            case PlayerActionAnims.Reaction_IdleMoment_ExitApartment_Player:
                // Do nothing to be handled by animation.
                break;
        }
    }

    /// <summary>
    /// Returns the highest variant index for a restart animation, which the restart branch above
    /// uses to cap selectedTime. Each of the fourteen restart animations routed there has a value
    /// of 10, 5, 4, 3 or 2; any other animation keeps the starting value of 0.
    /// </summary>
    private int GetRestartAnimationTotals(PlayerActionAnims selectedActionAnim)
    {
        int tmpTotal = 0;

        switch (selectedActionAnim)
        {
            case PlayerActionAnims.Restart_BeatUp:
                tmpTotal = 10;

                break;

            case PlayerActionAnims.Restart_ExitOffice:
                tmpTotal = 5;

                break;

            case PlayerActionAnims.Restart_Suffocated:
                tmpTotal = 4;

                break;

            case PlayerActionAnims.Restart_RedeemAll:
            case PlayerActionAnims.Restart_Drugged:
            case PlayerActionAnims.Restart_Electrocuted:
            case PlayerActionAnims.Restart_ExitApartment:
            case PlayerActionAnims.Restart_HeadBut:
            case PlayerActionAnims.Restart_LieWife:
            case PlayerActionAnims.Restart_BetrayWife:
            case PlayerActionAnims.Restart_Suicide:
                tmpTotal = 3;

                break;

            case PlayerActionAnims.Restart_OutOfTime:
            case PlayerActionAnims.Restart_ConfessWife:
            case PlayerActionAnims.Restart_ShotByCop:
                tmpTotal = 2;

                break;
        }

        return tmpTotal;
    }

    /// <summary>
    /// Entry point for a queued generic action, and the order of the checks matters. No-op requests
    /// call RemoveFirstActionFromQueue and return. A walking or seated actor gets a StopGoTo or
    /// StandUp action pushed at the start of its queue and returns, without that call for
    /// newAction. Only past these checks is the action made active and its animation resolved,
    /// dialog started and trigger fired.
    /// </summary>
    private void DoGenericAction(PlayerAction newAction)
    {
        // Distance between this actor's nav pivot and the player actor's. When playerProperties is
        // the player's own component this is 0, which is within the 1.1 limit, so greetings are
        // dropped for the player.
        float currentActorsDist = Vector3.Distance(
            playerProperties.actorNavMeshPivotPosRef.position,
            manager.actorPlayerProperties.actorNavMeshPivotPosRef.position);

        // A stress reaction is skipped when base layer 0 already shows the matching idle: a
        // GetStressed request while in the stressed couch idle, or an EndStressed request while in
        // the plain left or right couch idle.
        if (newAction.selectedActionAnim == PlayerActionAnims.Reaction_GetStressedSet) {
            AnimatorStateInfo state = animController.anim.GetCurrentAnimatorStateInfo(0);

            if (state.fullPathHash == manager.animationManager.sitCouchStressedIdleState) {
                RemoveFirstActionFromQueue();
                return;
            }
        } else if (newAction.selectedActionAnim == PlayerActionAnims.Reaction_EndStressedSet) {
            AnimatorStateInfo state = animController.anim.GetCurrentAnimatorStateInfo(0);

            if (state.fullPathHash == manager.animationManager.sitCouchLeftIdleState ||
                state.fullPathHash == manager.animationManager.sitCouchRightIdleState) {
                RemoveFirstActionFromQueue();
                return;
            }
        }

        // A greeting is dropped when this actor is within 1.1 units of the player. The check runs
        // before the stand-up check, so no stand-up is queued for a greeting that would be
        // skipped.
        if (newAction.selectedActionAnim == PlayerActionAnims.Reaction_WifeSaysHi_DefaultSet ||
            newAction.selectedActionAnim == PlayerActionAnims.Reaction_WifeSaysHi_DoorFrameSet) {
            if (currentActorsDist <= 1.1f) {
                RemoveFirstActionFromQueue();
                return;
            }
        }

        //If currently goint somewhere, stop the action.
        if (activeActionInteraction.activePlayerAction == PlayerActions.GoingTo)
        {
            // StopGoToAction is added at the start of the queue, and the method returns without
            // calling RemoveFirstActionFromQueue, unlike the exits above.
            ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.StopGoToAction, ActionAddType.Start);
            return;
        }

        //If sitting down get up first.
        if (playerProperties.currentPlayerState != Player_Properties.PlayerStates.Standing) {
            // Only GetPresentSet and WifeSaysHi_DefaultSet force a stand-up. Other actions proceed
            // while seated, including WifeSaysHi_DoorFrameSet and the stress, phone-call and
            // surprise sets, which pick seated variants below.
            if (newAction.selectedActionAnim == PlayerActionAnims.Reaction_GetPresentSet ||
                newAction.selectedActionAnim == PlayerActionAnims.Reaction_WifeSaysHi_DefaultSet) {
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.StandUpAction, currentSitObject, ActionAddType.Start);
                return;
            }
        }

        // The blocking actor is the first entry in allActiveSceneActors that is neither this actor
        // nor the selected object. It stays null if there is no such actor, and
        // GetInterruptedValidAnimation receives it as is. This branch only resolves the animation
        // and assigns an ID; it does not call SetActiveAction or fire a trigger.
        if (newAction.selectedActionAnim == PlayerActionAnims.Reaction_InterruptedBlockedActor_Set) {
            Transform blockingActor = null;

            foreach (Transform obj in manager.allActiveSceneActors) {
                if (obj != transform && obj != newAction.selectedObject) {
                    blockingActor = obj;
                    break;
                }
            }

            newAction.selectedActionAnim = GetInterruptedValidAnimation(transform, blockingActor);

            if (newAction.selectedActionAnim == PlayerActionAnims.NONE) {
                RemoveFirstActionFromQueue();
                return;
            }

            // Manager.actionIDCounter is static and shared, and it is incremented before use. For
            // example, a counter at 41 becomes 42 and the action gets 42.
            Manager.actionIDCounter += 1;
            newAction.uniqueActionID = Manager.actionIDCounter;
        } else {
            //Lets set the active action.
            SetActiveAction(newAction);

            // This runs before the animation is resolved. Branches that bail out later, such as
            // GetPresentSet walking away, have already gone through SetActiveAction, which is why
            // that branch calls EndActiveAction.
            activeActionInteraction.activePlayerAction = PlayerActions.GenericAction;

            // Random torso reaction sets are resolved by currentActorReactions. The flag is kept
            // so the trigger at the end uses TorsoLayer instead of BaseLayer.
            bool isTorsoUpperBodyAnimation = currentActorReactions.CheckIfPlayerRandomReactionSet(newAction.selectedActionAnim);

            if (isTorsoUpperBodyAnimation == true) {
                newAction.selectedActionAnim = currentActorReactions.SelectRandomPlayerReactionFromSet(newAction.selectedActionAnim);
            } else if (newAction.selectedActionAnim == PlayerActionAnims.Reaction_WifeSaysHi_DefaultSet ||
                newAction.selectedActionAnim == PlayerActionAnims.Reaction_WifeSaysHi_DoorFrameSet ||
                newAction.selectedActionAnim == PlayerActionAnims.Reaction_CopStopRightThere_01 ||
                newAction.selectedActionAnim == PlayerActionAnims.Reaction_CopStayRightThere_01) {
                // Greetings and the two cop warnings are plain random sets resolved by
                // ToolsActions and played on the base layer.
                newAction.selectedActionAnim = ToolsActions.GetRandomAnimationFromSet(newAction.selectedActionAnim);
            } else if (newAction.selectedActionAnim == PlayerActionAnims.Reaction_GetStressedSet ||
                        newAction.selectedActionAnim == PlayerActionAnims.Reaction_EndStressedSet) {
                // Stress sets need a couch seat. The side comes from the name of the pivot this
                // actor occupies: "TriggerRightSide" means right, any other name means left. When
                // not seated or not on a couch, an error is logged and the animation keeps its
                // unresolved Set value.
                if (currentSitObject == null) {
                    Utilities.LogError("GenericAction() Doing a Reaction_GetStressedSet, but actor is not sitting down!");
                } else {
                    Obj_Properties_Class tmpObjProperties = currentSitObject.GetComponent<Obj_Properties_Class>();

                    if (tmpObjProperties.sitProperties.type == Obj_Properties_Class.SitType.Couch) {
                        if (tmpObjProperties.GetActorCurrentSitPivotProperties(transform).objPivot.name == "TriggerRightSide") {
                            if (newAction.selectedActionAnim == PlayerActionAnims.Reaction_GetStressedSet) {
                                newAction.selectedActionAnim = PlayerActionAnims.Reaction_GetStressed_CouchRight;
                            } else if (newAction.selectedActionAnim == PlayerActionAnims.Reaction_EndStressedSet) {
                                newAction.selectedActionAnim = PlayerActionAnims.Reaction_EndStressed_CouchRight;
                            }
                        } else {
                            if (newAction.selectedActionAnim == PlayerActionAnims.Reaction_GetStressedSet) {
                                newAction.selectedActionAnim = PlayerActionAnims.Reaction_GetStressed_CouchLeft;
                            } else if (newAction.selectedActionAnim == PlayerActionAnims.Reaction_EndStressedSet) {
                                newAction.selectedActionAnim = PlayerActionAnims.Reaction_EndStressed_CouchLeft;
                            }
                        }
                    } else {
                        Utilities.LogError("GenericAction() Doing a Reaction_GetStressedSet, but actors is NOT sitting in the couch! (sitObject: " + tmpObjProperties.sitProperties.type + ")");
                    }
                }
            } else if (newAction.selectedActionAnim == PlayerActionAnims.Reaction_CheckDeadWifeSet) {
                // The wife's state decides the check: OnFloor, or the bed side named by her sit
                // pivot when she is laying down, which needs her currentSitObject set. Any other
                // state logs an error and keeps the Set value.
                Player_Properties wifeProp = newAction.selectedObject.GetComponent<Player_Properties>();
                Player_Interactions wifeInteraction = newAction.selectedObject.GetComponent<Player_Interactions>();

                if (wifeProp.currentPlayerState == Player_Properties.PlayerStates.OnTheFloor) {
                    newAction.selectedActionAnim = PlayerActionAnims.Reaction_CheckDeadWife_OnFloor;
                } else if (wifeProp.currentPlayerState == Player_Properties.PlayerStates.LayingDown) {
                    if (wifeInteraction.currentSitObject.GetComponent<Obj_Properties_Class>().GetActorCurrentSitPivotProperties(newAction.selectedObject).objPivot.name == "TriggerRightSide") {
                        newAction.selectedActionAnim = PlayerActionAnims.Reaction_CheckDeadWife_Bed_Right;
                    } else {
                        newAction.selectedActionAnim = PlayerActionAnims.Reaction_CheckDeadWife_Bed_Left;
                    }
                } else {
                    Utilities.LogError("Cop is REACTING to DeadWife, but wife is NOT on the floor OR laying down!");
                }
            } else if (newAction.selectedActionAnim == PlayerActionAnims.Reaction_EndPhoneCallSet) {
                // Defaults to the standing end-of-call animation, then is refined by seat type and
                // couch side when sitting. A seat type other than table, chair or couch keeps the
                // standing variant.
                newAction.selectedActionAnim = PlayerActionAnims.Reaction_EndPhoneCall_Standing;

                if (playerProperties.currentPlayerState == Player_Properties.PlayerStates.SittingDown) {
                    Obj_Properties_Class tmpObjProperties = currentSitObject.GetComponent<Obj_Properties_Class>();

                    if (tmpObjProperties.sitProperties.type == Obj_Properties_Class.SitType.Table) {
                        newAction.selectedActionAnim = PlayerActionAnims.Reaction_EndPhoneCall_Table;
                    } else if (tmpObjProperties.sitProperties.type == Obj_Properties_Class.SitType.Chair) {
                        newAction.selectedActionAnim = PlayerActionAnims.Reaction_EndPhoneCall_Chair;
                    } else if (tmpObjProperties.sitProperties.type == Obj_Properties_Class.SitType.Couch) {
                        if (tmpObjProperties.GetActorCurrentSitPivotProperties(transform).objPivot.name == "TriggerRightSide") {
                            newAction.selectedActionAnim = PlayerActionAnims.Reaction_EndPhoneCall_CouchRight;
                        } else {
                            newAction.selectedActionAnim = PlayerActionAnims.Reaction_EndPhoneCall_Couch_Left;
                        }
                    }
                }
            } else if (newAction.selectedActionAnim == PlayerActionAnims.Reaction_WifeSurprisedSet) {
                // Defaults to Front. A standing actor flattens the target to y = 0 and picks a
                // side from the flat facing angle. For example, 90 gives Right, -90 gives Left,
                // 150 or -135 gives Back, and anything from -45 to 45 inclusive stays Front.
                newAction.selectedActionAnim = PlayerActionAnims.Reaction_WifeSurprised_Front;

                if (playerProperties.currentPlayerState == Player_Properties.PlayerStates.Standing) {
                    Vector3 tmpPos = newAction.selectedObject.position;
                    Vector3 tmpVector3 = new Vector3(tmpPos.x, 0f, tmpPos.z);

                    float tmpAngle = ToolsObject.GetFlatFacingAngle(transform, tmpVector3);

					// Debug aid that draws a red, 3-unit vertical line at the flattened target
					// point for 5 seconds, visible in the Scene view.
					Debug.DrawLine(tmpVector3, tmpVector3 + Vector3.up * 3f, Color.red, 5.0f);

					if (tmpAngle > 45f && tmpAngle < 135f) {
                        newAction.selectedActionAnim = PlayerActionAnims.Reaction_WifeSurprised_Right;
                    } else if (tmpAngle < -45f && tmpAngle > -135f) {
                        newAction.selectedActionAnim = PlayerActionAnims.Reaction_WifeSurprised_Left;
                    } else if (tmpAngle >= 135f || tmpAngle <= -135f) {
                        newAction.selectedActionAnim = PlayerActionAnims.Reaction_WifeSurprised_Back;
                    }
                } else if (playerProperties.currentPlayerState == Player_Properties.PlayerStates.SittingDown) {
                    Obj_Properties_Class tObjProp = currentSitObject.GetComponent<Obj_Properties_Class>();

                    if (tObjProp.sitProperties.type == Obj_Properties_Class.SitType.Table) {
                        newAction.selectedActionAnim = PlayerActionAnims.Reaction_WifeSurprised_SitTable;
                    } else if (tObjProp.sitProperties.type == Obj_Properties_Class.SitType.Chair) {
                        newAction.selectedActionAnim = PlayerActionAnims.Reaction_WifeSurprised_Chair;
                    } else if (tObjProp.sitProperties.type == Obj_Properties_Class.SitType.Couch) {
                        if (tObjProp.GetActorCurrentSitPivotProperties(transform).objPivot.name == "TriggerRightSide") {
                            newAction.selectedActionAnim = PlayerActionAnims.Reaction_WifeSurprised_CouchRight;
                        } else {
                            newAction.selectedActionAnim = PlayerActionAnims.Reaction_WifeSurprised_CouchLeft;
                        }
                    }
                }
            } else if (newAction.selectedActionAnim == PlayerActionAnims.Reaction_GetPresentSet) {
                // Only the couch's first two sit pivots are considered, so sitPivotList needs at
                // least two entries. The closer one decides which side the actor uses.
                List<Transform> couchSitPivots = new List<Transform>();

                couchSitPivots.Add(manager.apartmentManager.objCouch.sitProperties.sitPivotList[0].objPivot);
                couchSitPivots.Add(manager.apartmentManager.objCouch.sitProperties.sitPivotList[1].objPivot);

                Transform closesTransform = ToolsObject.GetClosestTransform(transform.position, couchSitPivots);

                float tmpDist = Vector3.Distance(transform.position, closesTransform.position);
                float tmpAngle = ToolsObject.GetFlatAlignAngle(playerProperties.actorNavMeshPivotPosRef, closesTransform);

                // Any positive distance, or an angle outside ±5 degrees, sends the actor to
                // waypointBedroom and ends the already-active action. Only an actor exactly on the
                // pivot snaps and plays; for example, a distance of 0.01 already triggers the
                // walk.
                if (tmpDist > 0f || tmpAngle > 5f || tmpAngle < -5f) {
                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.GoToWaypointAction, manager.apartmentManager.waypointBedroom, ActionAddType.Start);
                    EndActiveAction();
                    return;
                } else {
                    ToolsActors.SnapActorToTransform(transform, closesTransform, true);

                    // The side comes from the pivot name and the direction from the bedroom door:
                    // an open door gives the _OUT variant, any other state gives _IN.
                    if (closesTransform.name == "TriggerRightSide") {
                        if (manager.apartmentManager.doorBedroom.doorProperties.doorState == Obj_Properties_Class.DoorState.Open) {
                            newAction.selectedActionAnim = PlayerActionAnims.Reaction_GetPresent_CouchRight_BedroomDoor_OUT;
                        } else {
                            newAction.selectedActionAnim = PlayerActionAnims.Reaction_GetPresent_CouchRight_BedroomDoor_IN;
                        }
                    } else {
                        if (manager.apartmentManager.doorBedroom.doorProperties.doorState == Obj_Properties_Class.DoorState.Open) {
                            newAction.selectedActionAnim = PlayerActionAnims.Reaction_GetPresent_CouchLeft_BedroomDoor_OUT;
                        } else {
                            newAction.selectedActionAnim = PlayerActionAnims.Reaction_GetPresent_CouchLeft_BedroomDoor_IN;
                        }
                    }
                }
            } else if (newAction.selectedActionAnim == PlayerActionAnims.Reaction_MakeWifeDeathAccidentalSet) {
                // Cop and wife animations are chosen as a pair. The wife laying down gives the bed
                // side from her pivot; on the floor and drugged out gives the passed-out pair;
                // anything else keeps the handcuffed pair. Only the handcuffed outcome plays the
                // music sting. The wife is then forced into her matching reaction, with this
                // actor's transform passed along.
                newAction.selectedActionAnim = PlayerActionAnims.Reaction_MakeWifeDeathAccidental_Handcuffed_Cop;

                PlayerActionAnims wifeAnimation = PlayerActionAnims.Reaction_MakeWifeDeathAccidental_Handcuffed_Wife;

                // secondaryObject must be the wife and carry both Player_Properties and
                // Player_Interactions.
                Player_Properties wifeProp = newAction.secondaryObject.GetComponent<Player_Properties>();
                Player_Interactions wifeInteraction = newAction.secondaryObject.GetComponent<Player_Interactions>();

                if (wifeProp.currentPlayerState == Player_Properties.PlayerStates.LayingDown) {
                    if (wifeInteraction.currentSitObject.GetComponent<Obj_Properties_Class>().GetActorCurrentSitPivotProperties(newAction.secondaryObject).objPivot.name == "TriggerRightSide") {
                        newAction.selectedActionAnim = PlayerActionAnims.Reaction_MakeWifeDeathAccidental_BedRight_Cop;
                        wifeAnimation = PlayerActionAnims.Reaction_MakeWifeDeathAccidental_BedRight_Wife;
                    } else {
                        newAction.selectedActionAnim = PlayerActionAnims.Reaction_MakeWifeDeathAccidental_BedLeft_Cop;
                        wifeAnimation = PlayerActionAnims.Reaction_MakeWifeDeathAccidental_BedLeft_Wife;
                    }
                } else if (wifeProp.currentPlayerState == Player_Properties.PlayerStates.OnTheFloor && wifeProp.isDruggedOut.state) {
                    newAction.selectedActionAnim = PlayerActionAnims.Reaction_MakeWifeDeathAccidental_PassedOut_Cop;
                    wifeAnimation = PlayerActionAnims.Reaction_MakeWifeDeathAccidental_PassedOut_Wife;
                }

                if (newAction.selectedActionAnim == PlayerActionAnims.Reaction_MakeWifeDeathAccidental_Handcuffed_Cop) {
                    manager.musicInteractions.PlayOneShotMusicStingEvent(MusicStingEvent.Cop_Interrogates_Wife_MakeDeathAccidental);
                }

                wifeInteraction.ForceActionImmediately(transform, ActionID.ReactionAction, PlayerActions.GenericAction, wifeAnimation);
            }

            // Runs after resolution so the dialog switch sees the concrete animation.
            // activeActionAnim is written right after, so it matches what the trigger below plays.
            SetGenericActionAnimationConversation(newAction);

            activeActionInteraction.activeActionAnim = newAction.selectedActionAnim;

            // For these two animations another actor's controller pairs its animation with this
            // actor. The player's controller handles the wife's exit-apartment idle moment, and
            // the wife's controller handles the player's office-dream exit.
            if (activeActionInteraction.activeActionAnim == PlayerActionAnims.Reaction_IdleMoment_ExitApartment_Wife) {
                manager.actorPlayerInteractions.animController.activeAnimationPairActor.DefineAnimPairForSlaveActor(transform, PlayerActionAnims.Reaction_IdleMoment_ExitApartment_Wife);
            } else if (activeActionInteraction.activeActionAnim == PlayerActionAnims.Restart_ExitOfficeDream_Player) {
                manager.actorWifeInteractions.animController.activeAnimationPairActor.DefineAnimPairForSlaveActor(transform, PlayerActionAnims.Restart_ExitOfficeDream_Player);
            }

            // The trigger layer follows the earlier random-reaction check: torso reactions go to
            // TorsoLayer, everything else to BaseLayer.
            if (isTorsoUpperBodyAnimation == true) {
				animController.SetAnimatorTrigger(AnimLayer.TorsoLayer, ReturnToIdleStates.None);
			} else {
                animController.SetAnimatorTrigger(AnimLayer.BaseLayer, ReturnToIdleStates.None);
            }
        
            // A PickUp object passed as the secondary target, tagged "Object" and not already
            // parented to this actor, gets this actor recorded as its pickUpActionUser. Other tags
            // or object classes are left untouched.
            if (newAction.secondaryObject != null &&
                newAction.secondaryObject.tag == "Object" &&
                newAction.secondaryObject.GetComponent<Obj_Properties_Class>().objectClass == Obj_Properties_Class.objectClassList.PickUp &&
                newAction.secondaryObject.GetComponent<Obj_Properties_Class>().pickUpProperties.objParentContainer != transform) {
                newAction.secondaryObject.GetComponent<Obj_Properties_Class>().pickUpProperties.pickUpActionUser = transform;
            }

            // Builds a line such as "Generic Action [DrinkWater] with <selected> and <secondary>."
            // from the resolved animation. Each object part is added only when that object is
            // present.
            string logLine = "Generic Action [" + newAction.selectedActionAnim + "]";

            if (newAction.selectedObject != null) {
                logLine = logLine + " with " + ToolsObject.GetObjectName(newAction.selectedObject, ToolsObject.NameType.LogLine);
            }

            if (newAction.secondaryObject != null) {
                logLine = logLine + " and " + ToolsObject.GetObjectName(newAction.secondaryObject, ToolsObject.NameType.LogLine);
            }

            ToolsLogs.WriteActorLog(playerProperties.currentActorContent, logLine + ".");
        }
    }
}
