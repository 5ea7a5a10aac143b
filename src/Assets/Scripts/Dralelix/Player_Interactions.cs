using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public partial class Player_Interactions : MonoBehaviour
{
    //------------------------------------
    //-ACTION: DoReactionAction.
    public void DoReactionAction(PlayerAction newAction) {
        bool isPickUpObject = false;
        bool isApproachCharacter = false;
        // Computed once before filtering; it gates the handcuff stage, the non-Idle shortcut and
        // the invalid-marker fallback below.
        bool playerRandomValidateResult = currentActorReactions.CheckIfPlayerRandomReactionSet(newAction.selectedActionAnim);

        //STEP 2: Check target to see if it is valid for the action (if required) and what type it is.
        //(The only operation without a target is the Cop Restraining Player action).
        Transform tempTarget = newAction.selectedObject;   //By default, we refer to this Object (units, cop restraining action).
        // A secondary object, when present, replaces the selected one as the target for every
        // check below.
        if (newAction.secondaryObject != null) {
            tempTarget = newAction.secondaryObject; //Only for Cop Shoot cat or body.
        }
        if (tempTarget != null) {
            if (tempTarget.tag == "Object") {   //1: Source of action is an Object.
                //Cannot interact with an Object if it is in the SittingDown state, so avoid search original action reactions.
                if (newAction.selectedActionAnim != PlayerActionAnims.Reaction_WifeSurprisedSet && newAction.selectedActionAnim != PlayerActionAnims.Reaction_IdleMoment_ExitApartment_Wife && newAction.selectedActionAnim != PlayerActionAnims.Reaction_IdleMoment_ExitApartment_Player && !(newAction.selectedActionAnim == PlayerActionAnims.Reaction_ThatMakesNoSenseSet && playerProperties.currentPlayerState == Player_Properties.PlayerStates.SittingDown)) {
                    // Object-tagged transforms are expected to carry Obj_Properties_Class; the
                    // line below dereferences it without a check.
                    Obj_Properties_Class objProperties = tempTarget.GetComponent<Obj_Properties_Class>();
                    // Any object that is not a PickUp qualifies. A PickUp qualifies only when
                    // parented to a Container, a DropSurface or nothing; any other parent type
                    // leaves the flag false and sends the action to the generic path.
                    if (objProperties.objectClass != Obj_Properties_Class.objectClassList.PickUp ||
                        (objProperties.objectClass == Obj_Properties_Class.objectClassList.PickUp && objProperties.pickUpProperties.currentParentType == Obj_Properties_Class.PickUpParent.Container) ||
                        (objProperties.objectClass == Obj_Properties_Class.objectClassList.PickUp && objProperties.pickUpProperties.currentParentType == Obj_Properties_Class.PickUpParent.DropSurface) ||
                        (objProperties.objectClass == Obj_Properties_Class.objectClassList.PickUp && objProperties.pickUpProperties.currentParentType == Obj_Properties_Class.PickUpParent.None)) {
                        //Only changes to response to animation the 3 standard ones. No operation involves a PickUp that is held by the Player, but should
                        //consider scenarios where the PickUp object could be in the custody of a character, though.
                        isPickUpObject = true;
                    }
                }
            } else if (tempTarget.tag == "Character") { //2: Source of action is a Character.
                // These reactions make the actor turn to face the character. The second list
                // treats the character like an object to walk to. A character reaction in neither
                // list leaves both flags false and plays at once through the generic path.
                if (newAction.selectedActionAnim == PlayerActionAnims.Reaction_CopSeesDeadWife ||
                newAction.selectedActionAnim == PlayerActionAnims.Reaction_CopFindAaronInCloset ||
                newAction.selectedActionAnim == PlayerActionAnims.Reaction_CopStopRightThere_01 ||
                newAction.selectedActionAnim == PlayerActionAnims.Reaction_CopStopRightThere_02 ||
                newAction.selectedActionAnim == PlayerActionAnims.Reaction_CopStopRightThere_03 ||
                newAction.selectedActionAnim == PlayerActionAnims.Reaction_WifeSaysHi_Default_01 ||
                newAction.selectedActionAnim == PlayerActionAnims.Reaction_WifeSaysHi_Default_02 ||
                newAction.selectedActionAnim == PlayerActionAnims.Reaction_WifeSaysHi_Default_03 ||
                newAction.selectedActionAnim == PlayerActionAnims.Reaction_WifeSaysHi_Default_04 ||
                newAction.selectedActionAnim == PlayerActionAnims.Reaction_WifeSaysHi_Default_05 ||
                newAction.selectedActionAnim == PlayerActionAnims.Reaction_CopHusbandIsHome ||
                newAction.selectedActionAnim == PlayerActionAnims.Reaction_CopStayRightThere_01 ||
                newAction.selectedActionAnim == PlayerActionAnims.Reaction_CopStayRightThere_02 ||
                newAction.selectedActionAnim == PlayerActionAnims.Reaction_PlayerSeeWifeBeingHandcuffed ||
                newAction.selectedActionAnim == PlayerActionAnims.Reaction_WifeSequence_ConfessPastToAaron_00 ||
                newAction.selectedActionAnim == PlayerActionAnims.Reaction_WifeSequence_ConfessPastToAaron_01 ||
                newAction.selectedActionAnim == PlayerActionAnims.Reaction_WifeSequence_ConfessPastToAaron_02 ||
                newAction.selectedActionAnim == PlayerActionAnims.Reaction_ActorBusy) {
                    //Character is clicked.
                    //For simplicity, only some standard reactions should make the player look at the target, but this is not mandatory.
                    //Of course, there are some reactions that should not trigger a forced look at target at they are not head to head.
                    //The character's index should use as fallback the closest side when the selected one is too far. E.g. Wife on TV should
                    //be looke at from the bathroom, so the closest side to Player should use. Side is not required that much for Cop.
                    if (newAction.selectedPosition == Vector3.zero) {
                    // Vector3.zero marks an unset position, so a position that is truly at the
                    // world origin is recomputed. Once set, it survives the LookAtPositionAction
                    // re-run below.
                    newAction.selectedPosition = ToolsObject.GetLookAtTargetStaticPos(transform, tempTarget.transform);
                    }
                    isApproachCharacter = true;
                } else if (newAction.selectedActionAnim == PlayerActionAnims.Reaction_CheckDeadWifeSet ||
                newAction.selectedActionAnim == PlayerActionAnims.Reaction_MakeWifeDeathAccidentalSet ||
                newAction.selectedActionAnim == PlayerActionAnims.Reaction_ThankYouForTheWatch ||
                newAction.selectedActionAnim == PlayerActionAnims.Reaction_KilledAllActors ||
                newAction.selectedActionAnim == PlayerActionAnims.Reaction_PanicAtSarahElectrocuted ||
                newAction.selectedActionAnim == PlayerActionAnims.Reaction_PanicAtSarahElectrocuted_knowsAboutRestart ||
                newAction.selectedActionAnim == PlayerActionAnims.Reaction_PanicAtSarahElectrocuted_survivedElectrocution) {
                    //Source of action is some special characters Object that should always play their reaction when clicked, regardless of
                    //Object position because the expected behaviour is to move the Cops and Wife to the Actor's special action location.
                    isPickUpObject = true;
                }
            } else {    //3: For controller only, where you can click the Actor itselft.
                // Any tag other than "Object" or "Character" counts as a pick-up target.
                isPickUpObject = true;
            }
        }
        //----------------
        //STEP 3: Filtering end.

        //--------
        //STAGE 1: A handcuffed Player on the floor has to cut the handcuffs first.
        //--------
        if (playerRandomValidateResult && playerProperties.isHandcuffed.state && playerProperties.currentPlayerState == Player_Properties.PlayerStates.OnTheFloor) {
            RemoveFirstActionFromQueue();
            ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SaySingleThoughtAction, ActorLineID.actionCutHandcuffsFirst, ActionAddType.Start);
            return;
        }

        //--------
        //STAGE 2: Individual random reactions.
        //--------
        if (newAction.selectedActionAnim == PlayerActionAnims.Reaction_ActorBusy && playerProperties.currentPlayerState != Player_Properties.PlayerStates.Idle) {
            ActorLineID tempLineID = ActorLineID.startDialogCop_Busy;
            // The busy line is the wife's only when the wife was clicked; every other target gets
            // the cop's line.
            if (newAction.selectedObject == manager.actorWife) {
                tempLineID = ActorLineID.startDialogWife_Busy;
            }

            RemoveFirstActionFromQueue();
            ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SayLineAction, manager.actorCop, tempLineID);
            return;
        }

        // An Idle actor, or an action that is not a random reaction set, goes to the else branch.
        // This includes Reaction_ActorBusy while Idle.
        if (playerRandomValidateResult && playerProperties.currentPlayerState != Player_Properties.PlayerStates.Idle) {
            //-------
            //STAGE 2.1: First individual Player shortcut, only for Player. This is done here and not in -CopRestrainedByPlayer()- to avoid wrong reactions when using Controller.
            RemoveFirstActionFromQueue();
            ActorLineID reactionLineID = GetAudioLineFromReactionSet(newAction.selectedActionAnim);
            // The first action is already removed at this point, so a None result ends the method
            // without playing anything.
            if (reactionLineID != ActorLineID.None) {
                playerProperties.PlayActorEmotionLine(reactionLineID);
                return;
            }
        } else {
            //--------
            //STAGE 3: Generic random reactions.
            //--------
            if (!isPickUpObject && !isApproachCharacter) {
                DoGenericAction(newAction);
                return;  //Get out automatically without continuing the method.
            }

            //--------
            //STAGE 4: Individual pickUps / Character random reactions.
            //--------
            if ((isPickUpObject || isApproachCharacter) && playerProperties.currentPlayerState != Player_Properties.PlayerStates.Moving && playerProperties.currentPlayerState != Player_Properties.PlayerStates.Idle) {
                //Need to give the Player a chance to stand up, we don't want random reactions remaining stuck on SittingDown state.
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.StandUpAction, ActionAddType.Start);
                return;
            }

            //If we are using a Controller, the pick up may be behind the player.
            if (isApproachCharacter) {
                float tempFacingAngle = ToolsObject.GetFlatFacingAngle(transform, newAction.selectedPosition);
                // Facing counts as within 5 degrees either side, with both bounds excluded.
                if (tempFacingAngle < 5f && tempFacingAngle > -5f) {
                    DoGenericAction(newAction);
                    return; //Get out automatically without continuing the method.
                } else {
                    //Look at the character, then launch the action.
                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.LookAtPositionAction, newAction.selectedPosition, ActionAddType.Start);
                    return;
                }
            }

            if (isPickUpObject) {
                //-----------------
                //Raycasts may be unreliable when pickUps are children of static colliders, so we fall back to transform pos comparisons instead.
                SetGoToMarkerForSelectedTarget(newAction, tempTarget);
                if (goToMarker.atDestination) {
                    float tempFacingAngle = ToolsObject.GetFlatAlignAngle(transform, goToMarker.goToTransform);
                    if (tempFacingAngle < 5f && tempFacingAngle > -5f) {
                        // Blocked actors are released before the reaction plays, so they are not
                        // left waiting on this actor.
                        if (currentBlockActionsActor != null) {
                            EndBlockActorActions();
                        }
                        DoGenericAction(newAction);
                        return; //Get out automatically without continuing the method.
                    } else {
                        //Launch a simple alignment to target, and next update the method will release the protective stop.
                        ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.AlignToTargetAction, goToMarker.goToTransform, ActionAddType.Start);
                        return;
                    }
                } else if (goToMarker.isInvalid && playerRandomValidateResult) {
                    DoGenericAction(newAction);
                    return; //Get out automatically without continuing the method. This is just a fallback.
                } else {
                    // The reaction stays queued and repeats until the marker reports
                    // atDestination.
                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.GoToAction, tempTarget, ActionAddType.Start);
                    return;
                }
            }
        }
    }

    //-METHOD: GetAudioLineFromReactionSet()
    //Method to calculate audio name from an animation name of the kind BaseName + _0 + random from number calculated after a range.
    ActorLineID GetAudioLineFromReactionSet(PlayerActionAnims selectedAnimation) {
        string textToBuild = selectedAnimation.ToString();
        int endTextRange = 0;
        if (selectedAnimation == PlayerActionAnims.Reaction_ThatMakesNoSenseSet) {
            endTextRange = 6;
        } else if (selectedAnimation == PlayerActionAnims.Reaction_WhyWouldIDoThatSet) {
            endTextRange = 4;
        } else if (selectedAnimation == PlayerActionAnims.Reaction_NotDoingThatSet) {
            endTextRange = 4;
        } else if (selectedAnimation == PlayerActionAnims.Reaction_ThatWontWorkSet) {
            endTextRange = 6;
        } else if (selectedAnimation == PlayerActionAnims.Reaction_CantDoItRightNowSet) {
            endTextRange = 6;
        }

        // The int overload of Random.Range excludes its maximum, so a range of 6 rolls 1 to 5 and
        // a range of 4 rolls 1 to 3. Only the five sets listed above get a range.
        int randomValue = Random.Range(1, endTextRange);
        // Every "Set" in the enum name becomes "_0" and the roll is appended, e.g.
        // Reaction_ThatMakesNoSenseSet with a roll of 3 gives Reaction_ThatMakesNoSense_03. Only
        // one digit follows "_0", so a set's range must stay at 10 or less to keep that form.
        ActorLineID lineToPlay = ToolsDialog.GetActorLineIDFromString(textToBuild.Replace("Set", "_0") + randomValue.ToString(), false);
        if (lineToPlay == ActorLineID.None) {
            Debug.LogError("GetAudioLineFromReactionSet(" + selectedAnimation.ToString() + ") ERROR: Could not find the corresponding audio file");
        }
        return lineToPlay;
        //-----------------
    }

    /// <summary>
    /// Returns where a search animation has to start (isStart true) or where it ends. Animations
    /// without a case return null, and CopSearch_LivingRoomSwitch uses the same waypoint for both.
    /// </summary>
    Transform GetCopSearchPosition(PlayerActionAnims selectedAnim, bool isStart) {
        Transform expectedPosition = null;
        switch (selectedAnim) {
            case PlayerActionAnims.CopSearch_Bathroom:
            case PlayerActionAnims.CopSearch_BathroomSwitch_Bathroom:
                if (isStart) {
                    expectedPosition = manager.apartmentManager.doorBathroom.doorProperties.triggerExit;
                } else {
                    expectedPosition = manager.apartmentManager.waypointBathroomDoor_Out_Rotated;
                }
                break;
            case PlayerActionAnims.CopSearch_Bathroom_Bedroom:
                if (isStart) {
                    expectedPosition = manager.apartmentManager.waypointBathroomDoor_Out_Rotated;
                } else {
                    expectedPosition = manager.apartmentManager.doorBedroom.doorProperties.triggerExit;
                }
                break;
            case PlayerActionAnims.CopSearch_Bathroom_LivingRoom:
                if (isStart) {
                    expectedPosition = manager.apartmentManager.waypointBathroomDoor_Out_Rotated;
                } else {
                    expectedPosition = manager.apartmentManager.waypointLivingRoom;
                }
                break;
            case PlayerActionAnims.CopSearch_Bathroom_Closet:
                if (isStart) {
                    expectedPosition = manager.apartmentManager.waypointBathroomDoor_Out_Rotated;
                } else {
                    expectedPosition = manager.apartmentManager.doorCloset.doorProperties.triggerExit;
                }
                break;
            case PlayerActionAnims.CopSearch_Bedroom_DeadWife_Left:
            case PlayerActionAnims.CopSearch_Bedroom_DeadWife_Right:
            case PlayerActionAnims.CopSearch_Bedroom_Empty:
                if (isStart) {
                    expectedPosition = manager.apartmentManager.doorBedroom.doorProperties.triggerExit;
                } else {
                    expectedPosition = manager.apartmentManager.waypointBedroomDoor_Out_Rotated;
                }
                break;
            case PlayerActionAnims.CopSearch_BedroomSwitch_DeadWife_Left:
            case PlayerActionAnims.CopSearch_BedroomSwitch_DeadWife_Right:
            case PlayerActionAnims.CopSearch_BedroomSwitch_Empty:
                if (isStart) {
                    // Requires the bedroom switch to have at least one static pivot.
                    expectedPosition = manager.apartmentManager.switchBedroom.basicProperties.staticPivotList[0].transform; //Cop goes to turn on switch.
                } else {
                    expectedPosition = manager.apartmentManager.waypointBedroomDoor_Out_Rotated;
                }
                break;
            case PlayerActionAnims.CopSearch_Bedroom_LivingRoom:
                if (isStart) {
                    expectedPosition = manager.apartmentManager.waypointBedroomDoor_Out_Rotated;
                } else {
                    expectedPosition = manager.apartmentManager.waypointLivingRoom;
                }
                break;
            case PlayerActionAnims.CopSearch_FrontDoor_LivingRoom:
                if (isStart) {
                    expectedPosition = manager.apartmentManager.waypointFrontDoor_Out_Rotated;
                } else {
                    expectedPosition = manager.apartmentManager.waypointLivingRoom;
                }
                break;
            case PlayerActionAnims.CopSearch_LivingRoom_Bathroom:
                if (isStart) {
                    expectedPosition = manager.apartmentManager.waypointLivingRoom;
                } else {
                    expectedPosition = manager.apartmentManager.doorBathroom.doorProperties.triggerExit;
                }
                break;
            case PlayerActionAnims.CopSearch_LivingRoom_Closet:
            case PlayerActionAnims.CopSearch_LivingRoom_Closet_NoDoorUse:
                if (isStart) {
                    expectedPosition = manager.apartmentManager.waypointLivingRoom;
                } else {
                    expectedPosition = manager.apartmentManager.doorCloset.doorProperties.triggerExit;
                }
                break;
            case PlayerActionAnims.CopSearch_LivingRoomSwitch:
                if (isStart) {
                    expectedPosition = manager.apartmentManager.waypointFrontDoor_Out_Rotated;
                } else {
                    expectedPosition = manager.apartmentManager.waypointFrontDoor_Out_Rotated;
                }
                break;
        }
        return expectedPosition;
    }

    public void DoCopSearchAction(PlayerAction newAction) {
        // A living room switch that is already on leaves this search nothing to do, so it is
        // dropped.
        if (newAction.selectedActionAnim == PlayerActionAnims.CopSearch_LivingRoomSwitch && manager.apartmentManager.switchLivingRoom.switchProperties.switchActive) {
            RemoveFirstActionFromQueue();
            return;
        }

        //Select the target based on the desired action of the cop and the active state of the light switches.
        Transform goToTransform = GetCopSearchPosition(newAction.selectedActionAnim, true);
        // The end point is only used by the far-away fallback at the bottom.
        Transform destinationTransform = GetCopSearchPosition(newAction.selectedActionAnim, false);

        SetGoToMarkerForSelectedTarget(newAction, goToTransform);
        float tempFacingAngle = ToolsObject.GetFlatAlignAngle(transform, goToMarker.goToTransform);
        if (goToMarker.atDestination) {
            if (tempFacingAngle < 5f && tempFacingAngle > -5f) {
                Obj_Properties_Class tempDoorToOpen = null;
                // Only the plain bathroom search and the three plain bedroom searches open a door;
                // the switch variants and the other routes never do.
                if (newAction.selectedActionAnim == PlayerActionAnims.CopSearch_Bathroom) {
                    tempDoorToOpen = manager.apartmentManager.doorBathroom;
                } else if (newAction.selectedActionAnim == PlayerActionAnims.CopSearch_Bedroom_DeadWife_Left ||
                            newAction.selectedActionAnim == PlayerActionAnims.CopSearch_Bedroom_DeadWife_Right ||
                            newAction.selectedActionAnim == PlayerActionAnims.CopSearch_Bedroom_Empty) {
                    tempDoorToOpen = manager.apartmentManager.doorBedroom;
                }

                // The door is checked before the light switch, so the bathroom switch variant is
                // only chosen once the door is already open. The search stays queued behind
                // UseDoorAction and runs again afterwards.
                if (tempDoorToOpen != null && tempDoorToOpen.doorProperties.doorState != Obj_Properties_Class.DoorState.Open) {
                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.UseDoorAction, PlayerActionParameter.Open, tempDoorToOpen.transform, ActionAddType.Start);
                    return;
                } else if (newAction.selectedActionAnim == PlayerActionAnims.CopSearch_Bathroom && manager.apartmentManager.switchBathroom.switchProperties.switchActive == false) {
                    // Rewriting the animation on newAction itself means DoGenericAction plays the
                    // switch variant rather than the plain bathroom search.
                    newAction.selectedActionAnim = PlayerActionAnims.CopSearch_BathroomSwitch_Bathroom;
                } else if (newAction.selectedActionAnim == PlayerActionAnims.CopSearch_LivingRoom_Closet && manager.apartmentManager.doorFront.doorProperties.doorState == Obj_Properties_Class.DoorState.Open) {
                    // With the front door open, the variant that does not use the door is played
                    // instead.
                    newAction.selectedActionAnim = PlayerActionAnims.CopSearch_LivingRoom_Closet_NoDoorUse;
                }

                DoGenericAction(newAction);
                return; //Get out automatically without continuing the method.
            } else {
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.AlignToTargetAction, goToTransform, ActionAddType.Start);
                return;
            }
        }

        // Only these animation and location pairs walk to the start waypoint and keep the search
        // queued for another try. Any other pair, including every search not named here (e.g.
        // CopSearch_FrontDoor_LivingRoom or CopSearch_LivingRoom_Closet), falls through and skips
        // straight to the end point.
        if ((newAction.selectedActionAnim == PlayerActionAnims.CopSearch_Bathroom && playerProperties.currentHotspot.location != Manager.currentLocation.LivingRoom) ||
            (newAction.selectedActionAnim == PlayerActionAnims.CopSearch_BathroomSwitch_Bathroom && playerProperties.currentHotspot.location != Manager.currentLocation.LivingRoom) ||
            (newAction.selectedActionAnim == PlayerActionAnims.CopSearch_Bathroom_Bedroom && playerProperties.currentHotspot.location == Manager.currentLocation.LivingRoom) ||
            (newAction.selectedActionAnim == PlayerActionAnims.CopSearch_Bathroom_Closet && playerProperties.currentHotspot.location == Manager.currentLocation.LivingRoom) ||
            (newAction.selectedActionAnim == PlayerActionAnims.CopSearch_Bathroom_LivingRoom && playerProperties.currentHotspot.location == Manager.currentLocation.LivingRoom) ||
            (newAction.selectedActionAnim == PlayerActionAnims.CopSearch_Bedroom_DeadWife_Left && playerProperties.currentHotspot.location != Manager.currentLocation.Bedroom) ||
            (newAction.selectedActionAnim == PlayerActionAnims.CopSearch_Bedroom_DeadWife_Right && playerProperties.currentHotspot.location != Manager.currentLocation.Bedroom) ||
            (newAction.selectedActionAnim == PlayerActionAnims.CopSearch_Bedroom_Empty && playerProperties.currentHotspot.location != Manager.currentLocation.Bedroom) ||
            (newAction.selectedActionAnim == PlayerActionAnims.CopSearch_BedroomSwitch_DeadWife_Left && playerProperties.currentHotspot.location != Manager.currentLocation.Bedroom) ||
            (newAction.selectedActionAnim == PlayerActionAnims.CopSearch_BedroomSwitch_DeadWife_Right && playerProperties.currentHotspot.location != Manager.currentLocation.Bedroom) ||
            (newAction.selectedActionAnim == PlayerActionAnims.CopSearch_BedroomSwitch_Empty && playerProperties.currentHotspot.location != Manager.currentLocation.Bedroom) ||
            (newAction.selectedActionAnim == PlayerActionAnims.CopSearch_Bedroom_LivingRoom && playerProperties.currentHotspot.location == Manager.currentLocation.Bedroom)) {
            // The search action stays queued, so it is evaluated again once the waypoint is
            // reached.
            ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.GoToWaypointAction, PlayerActionParameter.AlignToWaypoint, goToTransform, ActionAddType.Start);
            return;
        }

        ToolsLogs.WriteActorLog(playerProperties.currentActorContent, "CopSearchAction(" + newAction.selectedActionAnim + ") Too far from target [" + goToTransform.name + "] so doing a GoToWaypoint to destination [" + destinationTransform.name + "].");
        // The search is removed before the walk is queued, so after this fallback the search
        // animation never plays.
        RemoveFirstActionFromQueue();
        ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.GoToWaypointAction, PlayerActionParameter.AlignToWaypoint, destinationTransform, ActionAddType.Start);
        return;
    }

    //------------------------------------
    //-ACTION: UseInteractionAction.
    public void UseInteractionAction(PlayerAction newAction) {
        //Localize the variables on base action because they are used a lot.
        PlayerActionAnims tempActionName = newAction.selectedActionAnim;

        //STEP 1: This action only works if there are no limitations imposed, e.g. Handcuffs.
        if (playerProperties.isHandcuffed.state) {
            // A handcuffed actor gets a refusal reaction in place of the interaction.
            RemoveFirstActionFromQueue();
            ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.ReactionAction, PlayerActionAnims.Reaction_NotDoingThatSet, ActionAddType.Start);
            return;
        }

        //STEP 2: Custom filtering for base actions.
        Obj_Properties_Class selectedObjectProperties = newAction.selectedObject != null ? newAction.selectedObject.GetComponent<Obj_Properties_Class>() : null;
        Obj_Properties_Class secondaryObjectProperties = null;
        // Only these four actions are remapped by the filter. tempActionName keeps the original
        // name, so later checks on OpenPresentSet still match after the remap.
        if (tempActionName == PlayerActionAnims.UsePillsSet || tempActionName == PlayerActionAnims.StirMugWaterSet || tempActionName == PlayerActionAnims.SwapMugWater || tempActionName == PlayerActionAnims.OpenPresentSet) {
            newAction.selectedActionAnim = useInteractions.FilterAnimationForGenericAction(newAction);
        }
        if (newAction.secondaryObject != null && newAction.secondaryObject.tag == "Object") {
            secondaryObjectProperties = newAction.secondaryObject.GetComponent<Obj_Properties_Class>();
        }

        //STEP 3: Validate End Condition. Make sure this compared source object fits the action and props provided.
        if ((newAction.selectedActionAnim == PlayerActionAnims.FillMug && selectedObjectProperties.mugVariables.currentState != Obj_Properties_Class.mugVariablesClass.mugStates.Empty) ||
            (newAction.selectedActionAnim == PlayerActionAnims.FillMug_Drink_DropOnSurface && selectedObjectProperties.mugVariables.currentState != Obj_Properties_Class.mugVariablesClass.mugStates.Empty) ||
            (newAction.selectedActionAnim == PlayerActionAnims.EmptyMug && selectedObjectProperties.mugVariables.currentState != Obj_Properties_Class.mugVariablesClass.mugStates.Full) ||
            (newAction.selectedActionAnim == PlayerActionAnims.DrinkWater && selectedObjectProperties.mugVariables.currentState != Obj_Properties_Class.mugVariablesClass.mugStates.Full) ||
            (newAction.selectedActionAnim == PlayerActionAnims.EmptyBowl && selectedObjectProperties.plateVariables.currentState == Obj_Properties_Class.plateClass.plateStates.Empty) ||
            (newAction.selectedActionAnim == PlayerActionAnims.SwapMugWater && ((selectedObjectProperties.mugVariables.currentState == Obj_Properties_Class.mugVariablesClass.mugStates.Empty && selectedObjectProperties.mugVariables.hasSleepingPills == false) ||
            (selectedObjectProperties.mugVariables.currentState == Obj_Properties_Class.mugVariablesClass.mugStates.Full && secondaryObjectProperties != null && secondaryObjectProperties.mugVariables.currentState == Obj_Properties_Class.mugVariablesClass.mugStates.Full))) ||
            (newAction.selectedActionAnim == PlayerActionAnims.WaterPlant && selectedObjectProperties.mugVariables.currentState != Obj_Properties_Class.mugVariablesClass.mugStates.Full) ||
            (newAction.selectedActionAnim == PlayerActionAnims.WaterPlant && secondaryObjectProperties.flowerVariables.plantState == Obj_Properties_Class.PlantState.Broken) ||
            (newAction.selectedActionAnim == PlayerActionAnims.BreakVase && secondaryObjectProperties.flowerVariables.plantState == Obj_Properties_Class.PlantState.Broken) ||
            (newAction.selectedActionAnim == PlayerActionAnims.DoorBreakIntro && secondaryObjectProperties.doorProperties.doorState != Obj_Properties_Class.DoorState.Closed) ||
            (tempActionName == PlayerActionAnims.OpenPresentSet && selectedObjectProperties.baseDescription.objectID == ObjectID.BabyClothes)) {
            RemoveFirstActionFromQueue();
            return;
        }

        //STEP 4: Some objects are impossible to interact with for the Player.
        if (transform == manager.actorPlayer) {
            //These objects will compare using gameObject variables, so must be static and not children from GOs that can change, e.g. a pill bottle that can be moved arround the scene, or a pick up mug that can change name and be a selection of mugs.
            //The selection of the mug must be done when originating the action.
            if (secondaryObjectProperties != null && secondaryObjectProperties.objectClass == Obj_Properties_Class.objectClassList.PickUp) {
                // Blocked when the pick-up is marked impossible for the Player, or when another
                // actor already holds it as its action user.
                if (secondaryObjectProperties.pickUpProperties.pickUpImpossibleForPlayer || (secondaryObjectProperties.pickUpProperties.pickUpActionUser != null && secondaryObjectProperties.pickUpProperties.pickUpActionUser != transform)) {
                    RemoveFirstActionFromQueue();
                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SaySingleThoughtAction, ToolsDialog.GetDialogLineFromID("Spoon_pickUpImpossible", manager.clonedAllSequencesScriptList), ActionAddType.Start);
                    return;
                }
            }
        }

        //Opening a present while seated requires standing up first.
        if (tempActionName == PlayerActionAnims.OpenPresentSet && newAction.selectedActionAnim == PlayerActionAnims.OpenPresent_Sit) {
            // The Set name is restored so that the filter picks again once the actor is standing;
            // the action stays queued behind StandUpAction.
            newAction.selectedActionAnim = tempActionName;
            ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.StandUpAction, newAction.selectedObject, ActionAddType.Start);
            return;
        }

        //STEP 5: Final check before deciding how to process the action.
        if (newAction.selectedObject == null || newAction.selectedActionAnim == PlayerActionAnims.UseKnife_HandcuffsInventory ||
            newAction.selectedActionAnim == PlayerActionAnims.DrinkWater ||
            newAction.selectedActionAnim == PlayerActionAnims.SwapMugWater ||
            newAction.selectedActionAnim == PlayerActionAnims.UsePillsStandingInventory ||
            newAction.selectedActionAnim == PlayerActionAnims.UsePillsSitChairInventory ||
            newAction.selectedActionAnim == PlayerActionAnims.UsePillsSitCouchLeftInventory ||
            newAction.selectedActionAnim == PlayerActionAnims.UsePillsSitCouchRightInventory ||
            newAction.selectedActionAnim == PlayerActionAnims.UsePillsSitTableInventory ||
            newAction.selectedActionAnim == PlayerActionAnims.UsePillsSitTableDropSurface ||
            newAction.selectedActionAnim == PlayerActionAnims.UsePillsSitTableDropSurface_Close ||
            tempActionName == PlayerActionAnims.OpenPresentSet) {
                //-------
                //Inventory actions, or no object selected: the action is launched directly where the actor stands.
                if (newAction.selectedActionAnim == PlayerActionAnims.DrinkWater && currentSitObject != null) {
                    Obj_Properties_Class tempCurrentSitObject = currentSitObject.GetComponent<Obj_Properties_Class>();
                    if (tempCurrentSitObject.sitProperties.type == Obj_Properties_Class.SitType.Table) {
                        // Anything parented under the glass trigger selects the drop-surface
                        // variant; an empty trigger selects the inventory variant.
                        if (tempCurrentSitObject.sitProperties.glassTrigger.childCount > 0) {
                            newAction.selectedActionAnim = PlayerActionAnims.DrinkWater_SitTable_DropSurface;
                        } else {
                            newAction.selectedActionAnim = PlayerActionAnims.DrinkWater_SitTable_Inventory;
                        }
                    } else if (tempCurrentSitObject.sitProperties.type == Obj_Properties_Class.SitType.Chair) {
                        newAction.selectedActionAnim = PlayerActionAnims.DrinkWater_SitChair;
                    } else if (tempCurrentSitObject.sitProperties.type == Obj_Properties_Class.SitType.Couch) {
                        // The couch side is chosen by pivot name; any name other than
                        // "TriggerRightSide" counts as the left side.
                        if (tempCurrentSitObject.GetActorCurrentSitPivotProperties(transform).objPivot.name == "TriggerRightSide") {
                            newAction.selectedActionAnim = PlayerActionAnims.DrinkWater_SitCouchRight;
                        } else {
                            newAction.selectedActionAnim = PlayerActionAnims.DrinkWater_Sit_CouchLeft;
                            // Only the wife uses the side-table variants. She picks the mug up
                            // from the coffee table if it already sits there, and otherwise drops
                            // it there.
                            if (transform == manager.actorWife) {
                                if (selectedObjectProperties.pickUpProperties.objParentContainer == manager.apartmentManager.objCoffeeTable.transform) {
                                    newAction.selectedActionAnim = PlayerActionAnims.DrinkWater_Sit_CouchLeft_PickDropSideTable;
                                } else {
                                newAction.selectedActionAnim = PlayerActionAnims.DrinkWater_Sit_CouchLeft_DropSideTable;
                                }
                            }
                        }
                    }

                    //Select the slot where the mug is dropped, but only where it is needed.
                    if (newAction.selectedActionAnim == PlayerActionAnims.DrinkWater_Sit_CouchLeft_DropSideTable) {
                        List<Transform> tempAvailableSlots = ToolsObject.GetAvailableSlotList(newAction.selectedObject, manager.apartmentManager.objCoffeeTable.transform);
                        // Picks the free coffee table slot closest to the pelvis. Squared distance
                        // keeps the same order as real distance without a square root. First()
                        // throws InvalidOperationException if no slot is free.
                        selectedDropSlot = tempAvailableSlots.OrderBy(tempTransform => (playerProperties.bonePelvis.position - tempTransform.position).sqrMagnitude).First();
                    } else if (newAction.selectedActionAnim == PlayerActionAnims.DrinkWater_Sit_CouchLeft_PickDropSideTable) {
                        // Picking up and dropping again reuses the slot the mug already occupies.
                        selectedDropSlot = selectedObjectProperties.pickUpProperties.objParentSlot;
                    } else if (newAction.selectedActionAnim == PlayerActionAnims.DrinkWater_SitTable_DropSurface || newAction.selectedActionAnim == PlayerActionAnims.DrinkWater_SitTable_Inventory) {
                        selectedDropSlot = tempCurrentSitObject.sitProperties.glassTrigger;
                    }
                }

                //This is an action that shortens the execution by jumping directly to action resolution (without need to capture TempForcedAction or get the actors and locations).
                DoGenericAction(newAction);

                // The present animation starts after DoGenericAction and receives the original Set
                // name.
                if (tempActionName == PlayerActionAnims.OpenPresentSet) {
                    selectedObjectProperties.StartOpenPresentAnimation(transform, tempActionName);
                }
                return;
        } else {
            //-------
            //The actor will first go to the target, align to it and then fire the anim.
            Transform sourceTransform = newAction.selectedObject; //Default is object.
            if (newAction.secondaryObject != null) {
                sourceTransform = newAction.secondaryObject;
            }
            SetGoToMarkerForSelectedTarget(newAction, sourceTransform);
            if (goToMarker.atDestination) {
                float tempFacingAngle = ToolsObject.GetFlatAlignAngle(transform, goToMarker.goToTransform);
                // && binds tighter than ||, so this reads as "aligned within 5 degrees, or the
                // target is the actor itself"; self-targeted actions never align first.
                if (tempFacingAngle < 5f && tempFacingAngle > -5f || ReferenceEquals(sourceTransform, transform)) {
                    //Spoon drop animation required the drop slot, so now we select the closest one from the possible ones.
                    if (newAction.selectedActionAnim == PlayerActionAnims.FillMug_Drink_DropOnSurface) {
                        List<Transform> tempAvailableSlots = ToolsObject.GetAvailableSlotList(newAction.selectedObject, manager.apartmentManager.ObjCounterOven.transform);
                        // Same closest-slot rule on the oven counter; First() throws if the
                        // counter has no free slot.
                        selectedDropSlot = tempAvailableSlots.OrderBy(tempTransform => (playerProperties.bonePelvis.position - tempTransform.position).sqrMagnitude).First();
                    }

                    DoGenericAction(newAction);
                    return; //Get out automatically without continuing the method.
                } else {
                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.AlignToTargetAction, goToMarker.goToTransform, ActionAddType.Start);
                    return;
                }
            }

            //CASE: When target is far away or it goes to structure that is tagged but not the specific collider.
            ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.GoToAction, sourceTransform, ActionAddType.Start);
            return;
        }
    }

    //METHOD: Snaps the actor to the selected location and launches the action.
    public void LongSequenceAction(PlayerAction newAction) {
        // Requires a selected object; the actor takes both its position and its rotation.
        ToolsActors.SnapActorToLocation(transform, newAction.selectedObject.position, newAction.selectedObject.rotation, true, true);
        DoGenericAction(newAction);
    }

    /// <summary>
    /// Returns None when no candidate end position passes the checks below.
    /// </summary>
    PlayerActionAnims GetInterruptedValidAnimation(Transform thisActor, Transform interruptingActor)
    {
        //NOTE: Conditions to meet.
        //-----
        //1: The position should be inside the NavMesh and free of actors.
        //2: The position should not be Outside and should be on the same hotspot where the Player is.
        //-----

        //NOTE: Available animations with the correct distances to target.
        //-----
        PlayerActionAnims selectedClip = PlayerActionAnims.None;
        List<ValidEndPosition> canReactionPositionList = new List<ValidEndPosition>();
        List<ValidEndPosition> validEndPosList = new List<ValidEndPosition>();
        canReactionPositionList.Add(new ValidEndPosition(PlayerActionAnims.Reaction_InterruptedBlockedActor_Back, thisActor));
        canReactionPositionList.Add(new ValidEndPosition(PlayerActionAnims.Reaction_InterruptedBlockedActor_Right45, thisActor));
        canReactionPositionList.Add(new ValidEndPosition(PlayerActionAnims.Reaction_InterruptedBlockedActor_Right90, thisActor));
        canReactionPositionList.Add(new ValidEndPosition(PlayerActionAnims.Reaction_InterruptedBlockedActor_Right135, thisActor));
        canReactionPositionList.Add(new ValidEndPosition(PlayerActionAnims.Reaction_InterruptedBlockedActor_Left45, thisActor));
        canReactionPositionList.Add(new ValidEndPosition(PlayerActionAnims.Reaction_InterruptedBlockedActor_Left90, thisActor));
        canReactionPositionList.Add(new ValidEndPosition(PlayerActionAnims.Reaction_InterruptedBlockedActor_Left135, thisActor));
        foreach (ValidEndPosition tempAction in canReactionPositionList) {
            Manager.currentLocation tempHotspot = ToolsObject.GetSelectedPosHotspot(tempAction.endPos).location;

            // A candidate must lie on the NavMesh, have no actor at its end point, not be Outside,
            // and share the Player's current hotspot.
            if (ToolsActors.IsPosInsideNavMesh(tempAction.endPos) && ToolsActors.FindActorsAtSelectedPos(thisActor, manager.allActiveSceneActors, tempAction.endPos) == null &&
                tempHotspot != Manager.currentLocation.Outside && tempHotspot == playerProperties.currentHotspot.location) {
                validEndPosList.Add(tempAction);
            } else {
                // Rejected positions are drawn red for 5 seconds in the Scene view only.
                Debug.DrawLine(tempAction.endPos, thisActor.position, Color.red, 5f);
            }
        }
        //-----

        //NOTE: Checks how close is the position to the other actor to give precedence to longer distances.
        //-----
        if (validEndPosList.Count > 0) {
            List<float> tempFinalDistancesToTarget = new List<float>();
            foreach (ValidEndPosition tempAction in validEndPosList) {
                // Distance is measured to the interrupting actor's NavMesh pivot, which requires
                // that actor to have Player_Properties.
                tempFinalDistancesToTarget.Add(Vector3.Distance(tempAction.endPos, interruptingActor.GetComponent<Player_Properties>().actorNavMeshPivotPosRef.position));
            }

            //NOTE: Retrieve the info from the farthest available point (given the NavMesh constraints)
            //-----
            int selectedDestinationRef = tempFinalDistancesToTarget.IndexOf(tempFinalDistancesToTarget.Max());
            selectedClip = validEndPosList[selectedDestinationRef].endPosAnimation;
            Debug.DrawLine(validEndPosList[selectedDestinationRef].endPos, thisActor.position, Color.blue, 5f);
            // The chosen entry is removed so that only the unchosen valid positions are drawn
            // green below.
            validEndPosList.RemoveAt(selectedDestinationRef);

            //NOTE: Just draw the discarded positions in green.
            //-----
            foreach (ValidEndPosition tempEndPos in validEndPosList) {
                Debug.DrawLine(tempEndPos.endPos, thisActor.position, Color.green, 5f);
            }
        }

        return selectedClip;
    }
}
