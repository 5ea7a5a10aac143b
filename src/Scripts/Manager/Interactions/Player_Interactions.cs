/*
 * Turns numbered animation steps into game-state changes for the actor that owns this component.
 * The one method reads the actor's active action, its animation id and its selected and secondary
 * objects. It then applies damage, object states, sounds, camera switches, queued dialog and day
 * endings for that moment. Many branches reach through the shared manager into other actors, the
 * revolver, doors and story flags, so one actor's event can change another actor. The state number
 * passed in each call picks which step of a multi-step animation runs, and the branches assume
 * each numbered step is sent at its own point of the clip.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Timeline;

public partial class Player_Interactions : MonoBehaviour
{
    /// <summary>
    /// Dispatches first on activePlayerAction, then, inside most cases, on activeActionAnim and the
    /// step number. Nothing is returned; every effect lands on this actor, on the objects held in
    /// activeAction, or on actors and story flags reached through manager. A step value that a case
    /// does not test does nothing in that case.
    /// </summary>
    public void TriggerAnimEvent(int state)
    {
        // Both lookups start null and are filled only for objects tagged "Object". Cases that read
        // them, such as door, lock, mug, plant and pill handling, expect the action's objects to
        // carry that tag and an Obj_Properties_Class component.
        Obj_Properties_Class selectedPickupProperties = null;
        Obj_Properties_Class secondaryObjectProperties = null;

        if (activeAction.selectedObject != null && activeAction.selectedObject.tag == "Object")
        {
            selectedPickupProperties = activeAction.selectedObject.GetComponent<Obj_Properties_Class>();
        }

        if (activeAction.secondaryObject != null && activeAction.secondaryObject.tag == "Object")
        {
            secondaryObjectProperties = activeAction.secondaryObject.GetComponent<Obj_Properties_Class>();
        }

        // The log suffix is "." when nothing is selected, otherwise " with <name>.", for example "
        // with Mug." for a selected object named Mug.
        string options = ".";
        if (activeAction.selectedObject != null)
        {
            options = " with " + activeAction.selectedObject.name + ".";
        }

        // One log line is written for every call before any branch runs, so the actor log records
        // each step even for actions that do nothing here.
        ToolsLogs.WriteActorLog(playerProperties.currentActorContent, LogLineType.Animation, ("TriggerAnimEvent() ACTION: " + activeActionInteraction.activePlayerAction.ToString() + options));
         
        // The cases are keyed on the broad action only; the exact animation id and the step number
        // are checked inside the cases that need them.
        switch (activeActionInteraction.activePlayerAction)
        {
            // These actions have no work to do at their events. The switch has no default branch,
            // so an action that is listed nowhere also gets only the log line.
            case PlayerActions.Waiting:
            case PlayerActions.StoppingGoTo:
            case PlayerActions.BeatingUpActor:
            case PlayerActions.IsBeingHandcuffed:
            case PlayerActions.IsBeingHandcuffReleased:
            case PlayerActions.StopObservePickUpObject:
                break;

            // In dialog, the animation id tells which scripted moment is playing: handing over an
            // object, drinking water, the end-of-day question, or the phone-call scene with the
            // cop.
            case PlayerActions.InDialog:

                if (activeActionInteraction.activeActionAnim == PlayerActionAnims.GiveObjectSuccess || activeActionInteraction.activeActionAnim == PlayerActionAnims.GiveObjectMugSuccess)
                {
                    // The player's right-hand slot is cleared first, then the dialog's current
                    // animation object is snapped to the dialog partner.
                    playerProperties.handRightSnappedObject = null;
                    ToolsActors.SnapItemToHand(currentConversation.currentDialogInteractions.currentAnimationObject, currentDialogPartner);
                }
                else if (activeActionInteraction.activeActionAnim == PlayerActionAnims.GetMug_DrinkWater_Standing || activeActionInteraction.activeActionAnim == PlayerActionAnims.GetMug_DrinkWater_Chair
                    || activeActionInteraction.activeActionAnim == PlayerActionAnims.GetMug_DrinkWater_CouchLeft || activeActionInteraction.activeActionAnim == PlayerActionAnims.GetMug_DrinkWater_CouchRight)
                {
                    // This drinks from the glass stored on the wife story, not from the action's
                    // selected object.
                    DrinkGlassOfWater(manager.storyWife.selectedGlassWaterObj.transform, activeActionInteraction.activePlayerAction);
                }
                else if (activeActionInteraction.activeActionAnim == PlayerActionAnims.WifeSequence_WhatDoWeDoNow_Player)
                {
                    // Ends the day with the restartRedeemedAll result.
                    manager.storyPlayer.EndDayResult(manager.storyPlayer.restartRedeemedAll);
                }
                else if (activeActionInteraction.activeActionAnim == PlayerActionAnims.CarlaCallsCop_Listen || activeActionInteraction.activeActionAnim == PlayerActionAnims.CarlaCallsCop_StopCop)
                {
                    // Step 0 snaps the cop's phone into the cop actor's hand, passing 0 as the
                    // hand argument. Step 1 places this actor's held item into its inventory.
                    if (state == 0)
                    {
                        ToolsActors.SnapItemToHand(manager.apartmentManager.objPhoneCop.transform, 0, manager.actorCop);
                    }
                    else if (state == 1)
                    {
                        playerProperties.PlaceItemInInventory();
                    }
                }

                break;

            case PlayerActions.Handcuffing:

                // Handcuffing needs both objects. The selected object supplies the handcuffs'
                // properties, and the secondary object must be an actor with Player_Properties
                // whose hands receive the cuffs.
                activeAction.selectedObject.GetComponent<Obj_Properties_Class>().SnapHandcuffsToActorHands(activeAction.secondaryObject.GetComponent<Player_Properties>());
                break;

            case PlayerActions.HandcuffReleasing:

                // Releasing takes the cuffs from the cuffed actor's currentHandcuffs rather than
                // from the selection, so it cuts whatever cuffs that actor is wearing.
                Player_Properties handcuffedActor = activeAction.secondaryObject.GetComponent<Player_Properties>();
                handcuffedActor.currentHandcuffs.GetComponent<Obj_Properties_Class>().CutHandcuffsFromActorHands(handcuffedActor);
                break;

            case PlayerActions.StartObservePickUpObject:

                // Only a present is opened when observation starts; any other picked-up object is
                // left unchanged.
                if (selectedPickupProperties.baseDescription.objectID == ObjectID.Present)
                {
                    selectedPickupProperties.SetOpenPresent();
                }
                break;

            case PlayerActions.IsBeingBeatUp:

                // The damage depends on the pose saved before the hit. On the floor, a hit adds 1
                // damage and 3 to the stun total. Standing, it adds 3 damage and no stun time.
                // Example: with damage 2 and stun total 0, a grounded hit gives damage 3 and stun
                // 3, and a standing hit gives damage 5 and stun 0.
                if (actorModeBeforeHit == Player_Properties.PlayerStates.OnTheFloor) //player is grounded
                {
                    playerProperties.damage++;
                    playerProperties.isStunned.total += 3f;
                }
                else
                {
                    playerProperties.damage += 3f;
                }

                // Stun is flagged on every beating, grounded or not; only the grounded branch
                // lengthens its total.
                playerProperties.isStunned.state = true;

                // When this actor is the player and the cop is handcuffed, the result is recorded
                // as a head-butt instead of an ordinary beating.
                if (transform == manager.actorPlayer && manager.actorCopProperties.isHandcuffed.state)
                {
                    playerProperties.currentAttackedResult = Player_Properties.DamageType.IsHeadButted;
                }
                else
                {
                    playerProperties.currentAttackedResult = Player_Properties.DamageType.IsBeatUp;
                }

                break;
            case PlayerActions.IsBeingStabbed:

                // The knife held as the secondary object is bloodied on every stab, before any
                // damage is applied.
                activeAction.secondaryObject.GetComponent<Obj_Properties_Class>().knifeVariables.SetBloodState(true);
                // The cop lying on the floor who is neither stabbed nor shot takes 2.5; every
                // other stab takes 3. Example: the unhurt cop on the floor goes from 0 to 2.5
                // damage, and the same cop standing goes from 0 to 3.
                if (transform == manager.actorCop && playerProperties.currentPlayerState == Player_Properties.PlayerStates.OnTheFloor && !playerProperties.isStabbed.state && !playerProperties.isShot.state)
                {
                    playerProperties.damage += 2.5f;
                }
                else
                {
                    playerProperties.damage += 3f;
                }

                // Only a standing victim is switched to ragdoll; an actor already on the floor
                // keeps its animated pose.
                if(playerProperties.currentPlayerState == Player_Properties.PlayerStates.Standing)
                {
                    playerProperties.isRagdoll = true;
                }

                playerProperties.currentAttackedResult = Player_Properties.DamageType.IsStabbed;

                break;

            case PlayerActions.IsBeingElectrocuted:

                // Step 0 flips the switch named by the action, using the action's parameter. Step
                // 1 sets the wife-falls-from-electrocution flag, but only in the Apartment scene
                // and only when this actor is the wife.
                if(state == 0)
                {
                    FlipSwitchAnimEvent(activeAction.selectedObject, activeAction.extraParameter);
                }
                else if (state == 1)
                {
                    if(ToolsScenes.activeSceneType == SceneType.Apartment && transform == manager.actorWife
                        && activeActionInteraction.activePlayerAction == PlayerActions.IsBeingElectrocuted)
                    {
                        manager.storyWife.sarahFallOnFloorFromElectrocution.state = true;
                    }
                }

                break;

            case PlayerActions.KnifeAttack:
                
                // The cop's fourth fail animation is handled apart from every other knife
                // animation. Step 0 puts the revolver in the cop's hand. Step 1 fires it loudly
                // and marks the player as shot, with the shot texture and a torso blood spurt.
                if (activeActionInteraction.activeActionAnim == PlayerActionAnims.KnifeAttackFail_04_Cop)
                {
                    if (state == 0)
                    {
                        ToolsActors.SnapItemToHand(manager.apartmentManager.objRevolver.transform, manager.actorCop);
                    }
                    else if (state == 1)
                    {
                        manager.apartmentManager.objRevolver.FireGunFX(true);
                        manager.actorPlayerProperties.SetActorTexture(TextureState.Player_IsShot);
                        manager.actorPlayerProperties.CreateBloodEmitter(Bone_Properties.BoneType.Torso, BloodEmitterType.Spurt, true);

                    }
                }
                else
                {
                    if (state == 0)
                    {
                        // At step 0 the player's fail and self-stab animations are resolved here.
                        // The break at the end of that block leaves the whole switch, so the
                        // shared checks below run only for other animations or other actors.
                        if (transform == manager.actorPlayer)
                        {
                            //PLAYER FAIL
                            if(activeActionInteraction.activeActionAnim == PlayerActionAnims.KnifeAttackFail_01_Player || activeActionInteraction.activeActionAnim == PlayerActionAnims.KnifeAttackFail_02_Player
                                || activeActionInteraction.activeActionAnim == PlayerActionAnims.KnifeAttackFail_03_Player || activeActionInteraction.activeActionAnim == PlayerActionAnims.KnifeAttackFail_04_Player
                                || activeActionInteraction.activeActionAnim == PlayerActionAnims.KnifeAttackFail_05_Player || activeActionInteraction.activeActionAnim == PlayerActionAnims.KnifeAttackFail_06_Player
                                || activeActionInteraction.activeActionAnim == PlayerActionAnims.KnifeAttackFail_07A_Player || activeActionInteraction.activeActionAnim == PlayerActionAnims.KnifeAttackFail_07B_Player
                                || activeActionInteraction.activeActionAnim == PlayerActionAnims.KnifeAttack_Self_02 || activeActionInteraction.activeActionAnim == PlayerActionAnims.KnifeAttack_Self_03
                                || activeActionInteraction.activeActionAnim == PlayerActionAnims.KnifeAttack_Self_04)
                            {
                                // Each of these outcomes clears the knife-attack-fail story flag
                                // and adds 3 damage before the result type is chosen.
                                manager.storyPlayer.knifeAttackFail.state = false;
                                playerProperties.damage += 3f;

                                // Self-stabs count as stabbing, fail 04 records a gunshot from the
                                // cop's revolver, and the remaining fails count as a beating.
                                if (activeActionInteraction.activeActionAnim == PlayerActionAnims.KnifeAttack_Self_02 || activeActionInteraction.activeActionAnim == PlayerActionAnims.KnifeAttack_Self_03
                                || activeActionInteraction.activeActionAnim == PlayerActionAnims.KnifeAttack_Self_04)
                                {
                                    playerProperties.currentAttackedResult = Player_Properties.DamageType.IsStabbed;
                                }
                                else if (activeActionInteraction.activeActionAnim == PlayerActionAnims.KnifeAttackFail_04_Player)
                                {
                                    // A new GunShot is stored on the player story, with the cop as
                                    // shooter and the revolver's transform as the gun.
                                    manager.storyPlayer.gunShot = new Manager.GunShot(manager.actorCop, manager.apartmentManager.objRevolver.transform);
                                    playerProperties.currentAttackedResult = Player_Properties.DamageType.IsShot;
                                }
                                else
                                {
                                    // At this point the animation can only be fail 07A or 07B.
                                    // Fails 01 to 06 are excluded here, and the self-stabs and
                                    // fail 04 were taken above, so only those two send the player
                                    // into ragdoll.
                                    if(activeActionInteraction.activeActionAnim != PlayerActionAnims.KnifeAttackFail_01_Player && activeActionInteraction.activeActionAnim != PlayerActionAnims.KnifeAttackFail_02_Player
                                    && activeActionInteraction.activeActionAnim != PlayerActionAnims.KnifeAttackFail_03_Player && activeActionInteraction.activeActionAnim != PlayerActionAnims.KnifeAttackFail_04_Player
                                    && activeActionInteraction.activeActionAnim != PlayerActionAnims.KnifeAttackFail_05_Player && activeActionInteraction.activeActionAnim != PlayerActionAnims.KnifeAttackFail_06_Player)
                                    {
                                        playerProperties.isRagdoll = true;
                                    }
                                    playerProperties.currentAttackedResult = Player_Properties.DamageType.IsBeatUp;
                                }

                                break;
                            }
                        }
                        // The secondary object must be an actor with Player_Interactions. If it is
                        // playing the same animation id, both strike at once and nothing is
                        // triggered. Otherwise the floor-attack animations end this actor's
                        // blocking and then pass the hit to the victim.
                        if (activeAction.secondaryObject.GetComponent<Player_Interactions>().activeActionInteraction.activeActionAnim == activeActionInteraction.activeActionAnim)
                        {
                            //Both attack at the same time
                        }
                        else if (activeActionInteraction.activeActionAnim == PlayerActionAnims.KnifeAttack_Floor_01 || activeActionInteraction.activeActionAnim == PlayerActionAnims.KnifeAttack_Floor_02 || activeActionInteraction.activeActionAnim == PlayerActionAnims.KnifeAttack_Floor_03 || activeActionInteraction.activeActionAnim == PlayerActionAnims.KnifeAttack_Floor_04 || activeActionInteraction.activeActionAnim == PlayerActionAnims.KnifeAttack_Floor_Kill)
                        {
                            EndBlockActorActions();
                            // The victim's IsKnifeAttackedAction receives the attacker's
                            // transform, the selected object as the weapon, and the attacker's
                            // animation id.
                            activeAction.secondaryObject.GetComponent<Player_Interactions>().IsKnifeAttackedAction(transform, activeAction.selectedObject, activeActionInteraction.activeActionAnim);
                        }
                    }
                    else if (state == 1)
                    {
                        // Step 1 is the wound moment of a self-stab. It grants the stabbed-self
                        // knowledge, adds 3 damage and picks a texture by variant: 03 uses the
                        // slit-throat texture, while 02 and 04 use the stab texture.
                        if (activeActionInteraction.activeActionAnim == PlayerActionAnims.KnifeAttack_Self_02 || activeActionInteraction.activeActionAnim == PlayerActionAnims.KnifeAttack_Self_04)
                        {
                            manager.knowledgeInteractions.GetKnowledge(manager.storyPlayer.stabbedSelf);
                            playerProperties.damage += 3f;
                            playerProperties.SetActorTexture(TextureState.Player_StabSelf);
                        }
                        else if (activeActionInteraction.activeActionAnim == PlayerActionAnims.KnifeAttack_Self_03)
                        {
                            manager.knowledgeInteractions.GetKnowledge(manager.storyPlayer.stabbedSelf);
                            playerProperties.damage += 3f;
                            playerProperties.SetActorTexture(TextureState.Player_ThroatSlit);
                        }
                    }
                    else if (state == 2)
                    {
                        // Step 2 bloodies the selected knife for fails 03 to 06 on any actor, but
                        // for fail 02 only when this actor is the player. The player test is
                        // grouped with the first clause alone, so it does not limit the other
                        // four.
                        if ((transform == manager.actorPlayer && activeActionInteraction.activeActionAnim == PlayerActionAnims.KnifeAttackFail_02_Player)
                        || activeActionInteraction.activeActionAnim == PlayerActionAnims.KnifeAttackFail_03_Player || activeActionInteraction.activeActionAnim == PlayerActionAnims.KnifeAttackFail_04_Player
                        || activeActionInteraction.activeActionAnim == PlayerActionAnims.KnifeAttackFail_05_Player || activeActionInteraction.activeActionAnim == PlayerActionAnims.KnifeAttackFail_06_Player)
                        {
                            activeAction.selectedObject.GetComponent<Obj_Properties_Class>().knifeVariables.SetBloodState(true);
                        }
                    }
                }
                break;
            case PlayerActions.GettingShot:
                // Shooting steps are handled by GettingShotAnimEvent, which receives the same step
                // number.
                GettingShotAnimEvent(state);
                break;
            case PlayerActions.MakeLove:

                // Step 0 starts the make-love conversation for the current action. Step 1 ends the
                // day with the lie-to-wife restart.
                if (state == 0)
                {
                    StartAnimationConversation(activeAction, manager.dialogManager.makeLoveConversation);
                }
                else if (state == 1)
                {
                    manager.storyPlayer.EndDayResult(manager.storyPlayer.restartLieWife);
                }

                break;

            case PlayerActions.IsForcedBackOnFloor:
            case PlayerActions.ForcingActorBackOnFloor:

                // Whichever actor runs this event takes 3 damage, the one forcing as well as the
                // one forced, since both actions share this case.
                playerProperties.damage += 3f;
                // targetID is read from the animator's integer parameter. For the two get-up
                // animations, 1 gives suffocation and any other value gives a beating. Example:
                // targetID 1 with ForceBackOnFloor_GetUpElectrocuted gives IsSuffocated, and
                // targetID 0 gives IsBeatUp. Every other animation here gives IsBeatUp.
                int targetID = animController.anim.GetInteger("targetID");
                if (activeActionInteraction.activeActionAnim == PlayerActionAnims.ForceBackOnFloor_GetUpCutHandcuffs_Cop 
                    || activeActionInteraction.activeActionAnim == PlayerActionAnims.ForceBackOnFloor_GetUpElectrocuted)
                {
                    if(targetID == 1)
                    {
                        playerProperties.currentAttackedResult = Player_Properties.DamageType.IsSuffocated;
                    }
                    else
                    {
                        playerProperties.currentAttackedResult = Player_Properties.DamageType.IsBeatUp;
                    }                    
                }
                else
                {
                    playerProperties.currentAttackedResult = Player_Properties.DamageType.IsBeatUp;
                }

                break;

            case PlayerActions.PassingOut:

                // Only the player passing out ends the day, and both paths use restartDrugged. At
                // step 0 the day ends in any pose; at step 1 it ends only when the player is
                // standing.
                if (transform == manager.actorPlayer && playerProperties.currentPlayerState == Player_Properties.PlayerStates.Standing && state == 1)
                {
                    manager.storyPlayer.EndDayResult(manager.storyPlayer.restartDrugged);
                }
                else if (transform == manager.actorPlayer && state == 0)
                {
                    manager.storyPlayer.EndDayResult(manager.storyPlayer.restartDrugged);
                }

                break;

            case PlayerActions.IsBeingStabbedWife:

                // Everything happens at step 0: 3 damage, the stab result, and blood on the
                // secondary object. That object must be tagged Object so that
                // secondaryObjectProperties is set.
                if (state == 0)
                {
                    playerProperties.damage += 3f;
                    playerProperties.currentAttackedResult = Player_Properties.DamageType.IsStabbed;
                    secondaryObjectProperties.knifeVariables.SetBloodState(true);
                    // Variants 02 and 03 set the stab texture on both this actor and the player.
                    // Variant 04 sets the slit-throat texture on this actor only, and 05 sets it
                    // on both. Any other variant leaves textures unchanged.
                    if (activeActionInteraction.activeActionAnim == PlayerActionAnims.KnifeAttack_Wife_02_Wife || activeActionInteraction.activeActionAnim == PlayerActionAnims.KnifeAttack_Wife_03_Wife)
                    {
                        playerProperties.SetActorTexture(TextureState.Wife_Stabbed);
                        manager.actorPlayerProperties.SetActorTexture(TextureState.Wife_Stabbed);
                    }
                    else if (activeActionInteraction.activeActionAnim == PlayerActionAnims.KnifeAttack_Wife_04_Wife)
                    {
                        playerProperties.SetActorTexture(TextureState.Wife_ThroatSlit);
                    }
                    else if (activeActionInteraction.activeActionAnim == PlayerActionAnims.KnifeAttack_Wife_05_Wife)
                    {
                        playerProperties.SetActorTexture(TextureState.Wife_ThroatSlit);
                        manager.actorPlayerProperties.SetActorTexture(TextureState.Wife_ThroatSlit);
                    }
                }

                break;

            case PlayerActions.UsingKeyLock:

                // The player's key use depends on location. Outside the apartment it unlocks the
                // selected door. Inside, it starts the scene's opening timeline, and in the
                // Apartment scene it first ends tutorial mode. Other actors start the door's sound
                // and then toggle the lock.
                if(transform == manager.actorPlayer)
                {
                    if (!playerProperties.isInsideApartment.state)
                    {
                        selectedPickupProperties.doorProperties.UnlockDoor(Obj_Properties_Class.ObjectTriggerMode.Default, manager.sfxInteractions);
                    }
                    else if (ToolsScenes.activeSceneType == SceneType.Apartment)
                    {
                        // The tutorial step is marked complete and the mode flag is cleared, so a
                        // later key use inside skips this block.
                        if (manager.storyPlayer.inTutorialMode)
                        {
                            manager.apartmentManager.Tutorial_ReviewControls_05.isCompleted = true;
                            manager.storyPlayer.inTutorialMode = false;
                        }
                        manager.timelineManager.StartSequence(TimelineSequences.Apartment_Start);
                    }
                    else if (ToolsScenes.activeSceneType == SceneType.ApartmentAlone)
                    {
                        manager.timelineManager.StartSequence(TimelineSequences.ApartmentAlone_Start);
                    }
                }
                else
                {
                    Obj_Properties_Class props = selectedPickupProperties;

                    // The door's sound starts before its state changes. Then the lock flips: a
                    // locked door is unlocked and an unlocked one is locked.
                    props.doorProperties.audioInstance = manager.sfxInteractions.PlayObjectWorldEventInstance(props.doorProperties.audioObjectEventPath, TrackID.InventorySlideOut, gameObject);

                    if (props.doorProperties.isLocked)
                    {
                        props.doorProperties.UnlockDoor(Obj_Properties_Class.ObjectTriggerMode.Default, manager.sfxInteractions);
                    }
                    else
                    {
                        props.doorProperties.LockDoor(Obj_Properties_Class.ObjectTriggerMode.Default, manager.sfxInteractions);
                    }
                }

                break;

            case PlayerActions.UsingBoltLock:

                // The open animations of the bolt and the door lock set the bolt with true, and
                // the close animations set it with false. Closing in the Apartment scene also
                // records this actor as actorLockedInBathroom.
                if (activeActionInteraction.activeActionAnim == PlayerActionAnims.BoltLockOpen || activeActionInteraction.activeActionAnim == PlayerActionAnims.DoorLockOpen)
                {
                    selectedPickupProperties.boltLockProperties.SetBoltLock(true, Obj_Properties_Class.ObjectTriggerMode.Default, manager.sfxInteractions);
                }
                else if (activeActionInteraction.activeActionAnim == PlayerActionAnims.BoltLockClose || activeActionInteraction.activeActionAnim == PlayerActionAnims.DoorLockClose)
                {
                    selectedPickupProperties.boltLockProperties.SetBoltLock(false, Obj_Properties_Class.ObjectTriggerMode.Default, manager.sfxInteractions);
                    if (ToolsScenes.activeSceneType == SceneType.Apartment)
                    {
                        manager.apartmentManager.actorLockedInBathroom = transform;
                    }
                }

                break;

                // Only the four locked-door bump animations do work here. Any other door
                // animation, or a door that turns out to be unlocked, ends the active action at
                // once.
                case PlayerActions.UsingDoor:

                if(activeActionInteraction.activeActionAnim == PlayerActionAnims.DoorLockedIn 
                    || activeActionInteraction.activeActionAnim == PlayerActionAnims.DoorLockedIn_Handcuffed 
                    || activeActionInteraction.activeActionAnim == PlayerActionAnims.DoorLockedOut
                    || activeActionInteraction.activeActionAnim == PlayerActionAnims.DoorLockedOut_Handcuffed)
                {
                    Obj_Properties_Class doorObject = selectedPickupProperties;

                    // A locked door plays its sound, reacts according to the door's location, and
                    // then logs the action parameter together with the door's name.
                    if (doorObject.doorProperties.isLocked)
                    {
                        doorObject.doorProperties.audioInstance = manager.sfxInteractions.PlayObjectWorldEventInstance(doorObject.doorProperties.audioObjectEventPath, TrackID.CursorClickDialog, gameObject);

                        // For an apartment door, HitLockedDoor runs first. If the wife is in her
                        // crying-in-bathroom story, she queues a random leave-the-door-alone line
                        // aimed at the player. Otherwise the player's global actions are cleared,
                        // and while reactToBoltLock is unset and the actor stands at a kitchen
                        // hotspot, that knowledge is granted and a lock-on-the-other-side thought
                        // is queued.
                        if (doorObject.doorProperties.location == Manager.currentLocation.Apartment)
                        {
                            playerProperties.HitLockedDoor(doorObject);

                            if (ToolsScenes.activeSceneType == SceneType.Apartment && manager.actorWifeProperties.currentActorContent.currentStory == manager.storyWife.CryInBathroomStory)
                            {
                                ToolsActions.AddAction(manager.actorWifeProperties.currentActorContent, ActionID.SayLineAction, manager.actorPlayer,
                                ToolsDialog.GetRandomLineFromDialog(manager.dialogManager.leaveDoorAlone_Random), ActionAddType.QueueCurrentActive);
                            }
                            else
                            {
                                if (transform == manager.actorPlayer)
                                {
                                    ClearGlobalActions();
                                }
                                //if player says "lock on the other side" lock first time from inside
                                if (!manager.storyPlayer.reactToBoltLock.state && playerProperties.currentHotspot.location == Manager.currentLocation.Kitchen)
                                {
                                    manager.knowledgeInteractions.GetKnowledge(manager.storyPlayer.reactToBoltLock);
                                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SaySingleThoughtAction, ActorLineID.lockOnTheOtherSide);
                                }
                            }
                            
                        }
                        else
                        {
                            // Other doors get tutorial reactions only in the Apartment scene, on
                            // the first day (restartDay.total is 0), and while the actor stands
                            // outside. In every other case the actor just thinks that the door is
                            // locked.
                            if(ToolsScenes.activeSceneType == SceneType.Apartment 
                                && manager.storyPlayer.restartDay.total == 0 && playerProperties.currentHotspot.location == Manager.currentLocation.Outside)
                            {
                                //Tutorial dialog
                                if (doorObject == manager.apartmentManager.doorFront)
                                {
                                    // The front-door line, addressed to the cop's wife actor, is
                                    // chosen in this order: tried-before if that flag is set,
                                    // has-key if the house keys are in the inventory,
                                    // knows-about-keys if they were found, and otherwise the plain
                                    // hint. Example: a first try with the keys in the inventory
                                    // gives tutorial_OpenDoor_HasKey.
                                    if (!manager.storyPlayer.triedLockedFrontDoor.state)
                                    {
                                        if (playerProperties.currentInventory.Contains(manager.apartmentManager.objHouseKeys))
                                        {
                                            ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.TalkToAction, manager.actorCopWife, manager.dialogManager.tutorial_OpenDoor_HasKey);
                                        }
                                        else if(manager.storyPlayer.tutorial_FoundKeys.state)
                                        {
                                            ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.TalkToAction, manager.actorCopWife, manager.dialogManager.tutorial_OpenDoor_knowsAboutKeys);
                                        }
                                        else
                                        {
                                            ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.TalkToAction, manager.actorCopWife, manager.dialogManager.tutorial_OpenDoor);
                                        }
                                    }
                                    else
                                    {
                                        ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.TalkToAction, manager.actorCopWife, manager.dialogManager.tutorial_OpenDoor_TriedLockedDoor);
                                    }
                                }//Level1 neighbor
                                else if(doorObject == manager.apartmentManager.doorNeighborLeft)
                                {
                                    // The left neighbor's door starts the baby crying; the right
                                    // neighbor's door starts the empty-neighbor dialog.
                                    manager.apartmentManager.StartBabyCry();
                                }//Level2 neighbor
                                else if(doorObject == manager.apartmentManager.doorNeighborRight)
                                {
                                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.TalkToAction, manager.actorCopWife, manager.dialogManager.neighbourEmpty);
                                }
                            }
                            else
                            {
                                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SaySingleThoughtAction, ActorLineID.doorLocked);
                            }
                        }

                        // The log joins the action parameter and the door's log name with a space,
                        // for example "Open Front" for a parameter printed as Open and a door
                        // named Front.
                        ToolsLogs.WriteActorLog(playerProperties.currentActorContent, activeAction.extraParameter + " " + ToolsObject.GetObjectName(activeAction.selectedObject, ToolsObject.NameType.LogLine));
                    }
                    else
                    {
                        EndActiveAction();
                    }
                }
                else
                {
                    EndActiveAction();
                }

                break;

            case PlayerActions.GenericAction:

                // Generic actions group many unrelated scripted animations, and each case below is
                // keyed on one exact animation id.
                switch (activeActionInteraction.activeActionAnim)
                {
                    // These reaction animations only end the day, each with its own restart
                    // result.
                    case PlayerActionAnims.Reaction_IdleMoment_ExitApartment_Player:

                        manager.storyPlayer.EndDayResult(manager.storyPlayer.restartIdleMoment);
                        break;

                    case PlayerActionAnims.Reaction_FindsHeIsTheKiller_Player:
                    case PlayerActionAnims.Reaction_FindsHeIsTheKiller_Standing_Player:

                        manager.storyPlayer.EndDayResult(manager.storyPlayer.restartFlashbackOffice);
                        break;

                    case PlayerActionAnims.Reaction_MakeWifeDeathAccidental_BedLeft_Cop:
                    case PlayerActionAnims.Reaction_MakeWifeDeathAccidental_BedRight_Cop:
                    case PlayerActionAnims.Reaction_MakeWifeDeathAccidental_PassedOut_Cop:
                        // For the bed and passed-out variants, step 0 clears the right-hand slot
                        // and snaps the revolver into the wife's hand with argument 0. Step 1
                        // stores a new gun target on the wife, fires the revolver loudly, and
                        // marks her shot with a texture and a result.
                        if(state == 0)
                        {
                            playerProperties.handRightSnappedObject = null;
                            ToolsActors.SnapItemToHand(manager.apartmentManager.objRevolver.transform, 0, manager.actorWife);
                        }
                        else if(state == 1)
                        {
                            currentGunTarget = new GunTarget();
                            currentGunTarget.targetObject = manager.actorWife;
                            manager.apartmentManager.objRevolver.FireGunFX(true);
                            manager.actorWifeProperties.SetActorTexture(TextureState.Wife_Shot);
                            manager.actorWifeProperties.currentAttackedResult = Player_Properties.DamageType.IsShot;

                        }
                        break;

                    case PlayerActionAnims.Reaction_MakeWifeDeathAccidental_Handcuffed_Cop:
                        // The handcuffed variant runs five steps. At 0 the wife is shot, with 3
                        // damage and the handcuffed music sting stopped. At 1 the cop's knife is
                        // snapped into this actor's hand, at 2 her cuffs are cut, at 3 the held
                        // item goes to inventory, and at 4 the revolver is handed to the wife.
                        if (state == 0)
                        {
                            currentGunTarget = new GunTarget();
                            currentGunTarget.targetObject = manager.actorWife;
                            manager.apartmentManager.objRevolver.FireGunFX(true);
                            manager.actorWifeProperties.SetActorTexture(TextureState.Wife_Shot);
                            manager.actorWifeProperties.damage += 3f;
                            manager.actorWifeProperties.currentAttackedResult = Player_Properties.DamageType.IsShot;
                            manager.musicInteractions.StopOneShotMusicEventSting(MusicStingEvent.Wife_Handcuffed_Alone);

                        }
                        else if (state == 1)
                        {
                            ToolsActors.SnapItemToHand(manager.apartmentManager.objKnifeCop.transform, transform);
                        }
                        else if (state == 2)
                        {
                            manager.actorWifeProperties.currentHandcuffs.GetComponent<Obj_Properties_Class>().CutHandcuffsFromActorHands(manager.actorWifeProperties);

                        }
                        else if (state == 3)
                        {
                            playerProperties.PlaceItemInInventory();
                        }
                        else if (state == 4)
                        {
                            playerProperties.handRightSnappedObject = null;
                            ToolsActors.SnapItemToHand(manager.apartmentManager.objRevolver.transform, 0, manager.actorWife);
                        }
                        
                        break;

                    case PlayerActionAnims.Reaction_MakeWifeDeathAccidental_Handcuffed_Wife:
                    case PlayerActionAnims.Reaction_MakeWifeDeathAccidental_BedLeft_Wife:
                    case PlayerActionAnims.Reaction_MakeWifeDeathAccidental_BedRight_Wife:
                    case PlayerActionAnims.Reaction_MakeWifeDeathAccidental_PassedOut_Wife:

                        // On the wife's side, the selected object is removed from her inventory
                        // and the revolver is snapped to her hand. Only after that is her
                        // handRightSnappedObject cleared.
                        playerProperties.UpdateInventory(activeAction.selectedObject, Player_Properties.InventoryUpdateType.Remove);
                        ToolsActors.SnapItemToHand(manager.apartmentManager.objRevolver.transform, transform);
                        playerProperties.handRightSnappedObject = null;

                        break;

                    case PlayerActionAnims.Restart_ExitOfficeDream_Wife:

                        // Closes the bathroom door through SetDoorState, passing the DoorOpenIn
                        // animation and this actor as the one acting.
                        manager.apartmentManager.doorBathroom.doorProperties.SetDoorState(PlayerActionParameter.Close,
                            PlayerActionAnims.DoorOpenIn, transform, manager.apartmentManager.doorBathroom, manager.sfxInteractions);

                        break;

                    case PlayerActionAnims.Restart_ExitOfficeDream_Player:

                        manager.storyPlayer.EndDayResult(manager.storyPlayer.restartExitOffice);
                        break;

                    case PlayerActionAnims.UseKnife_WashSink:

                        // Washing clears the knife's blood only if it has any, and the fill-mug
                        // one-shot sound is played at the knife's position.
                        if (selectedPickupProperties.knifeVariables.hasBlood)
                        {
                            selectedPickupProperties.knifeVariables.SetBloodState(false);
                        }

                        manager.sfxInteractions.PlayOneShotWorldEventInstance(OneShotEvent.FillMug, activeAction.selectedObject.position, transform, activeActionInteraction.activePlayerAction, AudioObjecType.SfxWorld);
                        break;

                    case PlayerActionAnims.CopSearch_BathroomSwitch_Bathroom: //AP01 Lights
                    case PlayerActionAnims.CopSearch_LivingRoomSwitch: //AP02 Lights

                        // Both cop-search switch animations turn on the light switch of the
                        // hotspot the actor is standing at, not a selected object.
                        FlipSwitchAnimEvent(playerProperties.currentHotspot.lightSwitch.transform, PlayerActionParameter.On);
                        
                        break;

                    case PlayerActionAnims.UseKnife_HandcuffsInventory:

                        // Step 0 snaps the secondary object into this actor's hand with index 1.
                        // Step 1 removes that object from the world.
                        if (state == 0)
                        {
                            ToolsActors.SnapItemToHand(activeAction.secondaryObject, 1, transform);
                        }
                        else if(state == 1)
                        {
                            secondaryObjectProperties.RemoveObjectFromWorld();
                        }
                        break;

                    case PlayerActionAnims.ToiletFlush:

                        selectedPickupProperties.UseToiletFlush();
                        break;

                    case PlayerActionAnims.UseKnifeSwitch_Electrocuted:

                        if (state == 0)
                        {
                            // Step 0 starts the broken-switch coroutine on this component, so it
                            // runs only while this MonoBehaviour stays active. Step 1 ends the day
                            // with the electrocuted result.
                            StartCoroutine(secondaryObjectProperties.TurnBrokenSwitchOn(transform));
                        }
                        else if (state == 1)
                        {
                            manager.storyPlayer.EndDayResult(manager.storyPlayer.restartElectrocuted);
                        }

                        break;

                    case PlayerActionAnims.OpenPresent_Standing:
                    case PlayerActionAnims.OpenPresent_Sit:
                    case PlayerActionAnims.OpenPresent_SitTable:
                    case PlayerActionAnims.OpenPresent_SitTable_Grab:


                        selectedPickupProperties.SetOpenPresent();
                        break;

                    case PlayerActionAnims.WaterPlant:

                        // Watering always grants the water-plant trophy knowledge. The
                        // grow-all-flowers trophy also needs a healthy plant at its final flower
                        // stage and exactly 3 completed endings. Example: a healthy plant at its
                        // final stage with 2 endings gives only the first trophy.
                        manager.knowledgeInteractions.GetKnowledge(manager.storyPlayer.trophyWaterPlant);

                        if(secondaryObjectProperties.flowerVariables.plantState == Obj_Properties_Class.PlantState.Healthy 
                            &&  secondaryObjectProperties.flowerVariables.flowerState == Obj_Properties_Class.FlowerState.Final
                            && ToolsKnowledge.GetTotalCompletedEndings(manager.storyPlayer) == 3)
                        {
                            manager.knowledgeInteractions.GetKnowledge(manager.storyPlayer.trophyGrowAllFlowers);
                        }

                        // The sound plays at the plant's position. Then the mug is emptied and the
                        // plant's water level rises by one, for example from 2 to 3.
                        manager.sfxInteractions.PlayOneShotWorldEventInstance(OneShotEvent.WaterPlants, activeAction.secondaryObject.position, transform, activeActionInteraction.activePlayerAction, AudioObjecType.SfxWorld);
                        selectedPickupProperties.UpdateMugContentState(Obj_Properties_Class.mugVariablesClass.mugStates.Empty);
                        secondaryObjectProperties.flowerVariables.waterLevel++;
                        break;

                    case PlayerActionAnims.BreakVase:

                        manager.sfxInteractions.PlayOneShotWorldEventInstance(OneShotEvent.BreakVase, activeAction.secondaryObject.position, transform, activeActionInteraction.activePlayerAction, AudioObjecType.SfxWorld);

                        secondaryObjectProperties.flowerVariables.BreakPlantPot();
                        break;

                    case PlayerActionAnims.EmptyBowl:

                        selectedPickupProperties.UpdatePlateState(Obj_Properties_Class.plateClass.plateStates.Empty);
                        break;

                    case PlayerActionAnims.EmptyMug:

                        // Emptying a mug clears both its liquid state and its pills flag.
                        selectedPickupProperties.UpdateMugContentState(Obj_Properties_Class.mugVariablesClass.mugStates.Empty);
                        selectedPickupProperties.UpdateMugPillsState(false);

                        break;

                    case PlayerActionAnims.FillMug:
                    case PlayerActionAnims.FillMug_Drink_DropOnSurface:

                        // Step 0 fills the mug. Step 1, used by the fill-and-drink variant, drinks
                        // from the selected object.
                        if (state == 0)
                        {
                            selectedPickupProperties.UpdateMugContentState(Obj_Properties_Class.mugVariablesClass.mugStates.Full);
                        }
                        else if (state == 1)
                        {
                            DrinkGlassOfWater(activeAction.selectedObject, activeActionInteraction.activePlayerAction);
                        }
                        break;

                    case PlayerActionAnims.DrinkWater:

                    case PlayerActionAnims.DrinkWater_SitTable_DropSurface:
                    case PlayerActionAnims.DrinkWater_SitTable_Inventory:
                    case PlayerActionAnims.DrinkWater_SitChair:
                    case PlayerActionAnims.DrinkWater_SitCouchRight:
                    case PlayerActionAnims.DrinkWater_Sit_CouchLeft:

                    case PlayerActionAnims.DrinkWater_Sit_CouchLeft_DropSideTable:
                    case PlayerActionAnims.DrinkWater_Sit_CouchLeft_PickDropSideTable:


                        // All the drink variants share one handler and pass the selected object
                        // and the current action to DrinkGlassOfWater.
                        DrinkGlassOfWater(activeAction.selectedObject, activeActionInteraction.activePlayerAction);

                        break;

                    case PlayerActionAnims.UseRadio:

                        // Play starts the sound only when the object is silent, and Stop acts only
                        // when it is playing, so a repeated command does nothing. Both branches
                        // store a new event instance and keep radioIsPlaying in the world story in
                        // step with the object. The player's first radio use also grants
                        // usedRadioOnce.
                        if (activeAction.extraParameter == PlayerActionParameter.Play && !selectedPickupProperties.audioProperties.isPlaying)
                        {
                            selectedPickupProperties.audioProperties.audioInstance = manager.sfxInteractions.PlayObjectWorldEventInstance(selectedPickupProperties.audioProperties.audioObjectEventPath, selectedPickupProperties.transform.gameObject);
                            selectedPickupProperties.audioProperties.SetAudioState(true);
                            if (transform == manager.actorPlayer && !manager.storyPlayer.usedRadioOnce.state)
                            {
                                manager.knowledgeInteractions.GetKnowledge(manager.storyPlayer.usedRadioOnce);
                            }
                            manager.storyWorld.radioIsPlaying.state = true;

                        }
                        else if (activeAction.extraParameter == PlayerActionParameter.Stop && selectedPickupProperties.audioProperties.isPlaying)
                        {
                            selectedPickupProperties.audioProperties.audioInstance = manager.sfxInteractions.PlayObjectWorldEventInstance(selectedPickupProperties.audioProperties.audioObjectEventPath, selectedPickupProperties.transform.gameObject);
                            selectedPickupProperties.audioProperties.SetAudioState(false);
                            manager.storyWorld.radioIsPlaying.state = false;
                        }
                        // The log line is written even when neither branch ran.
                        ToolsLogs.WriteActorLog(playerProperties.currentActorContent, ("Set " + activeAction.extraParameter.ToString() + " on audio object " + ToolsObject.GetObjectName(activeAction.selectedObject, ToolsObject.NameType.LogLine) + "."));

                        break;

                    

                    case PlayerActionAnims.SwapMugWaterStandingDropSurface:
                    case PlayerActionAnims.SwapMugWaterStandingInventory:
                    case PlayerActionAnims.SwapMugWaterSitChairInventory:
                    case PlayerActionAnims.SwapMugWaterSitCouchLeftInventory:
                    case PlayerActionAnims.SwapMugWaterSitCouchRightInventory:
                    case PlayerActionAnims.SwapMugWaterSitTableInventory:
                    case PlayerActionAnims.SwapMugWaterSitTableDropSurface:
                    case PlayerActionAnims.SwapMugWaterSitTableDropSurface_Close:

                        // Swapping moves the selected mug's contents into the secondary mug. Water
                        // moves only if the selected mug is full. The empty-with-pills sound plays
                        // only when both mugs are empty and the selected one has pills. Example: a
                        // full selected mug with pills and an empty target leave the selected mug
                        // empty without pills and the target full with pills, with the plain swap
                        // sound.
                        OneShotEvent oneShotSwap = OneShotEvent.SwapMugWater;

                        if(selectedPickupProperties.mugVariables.currentState == Obj_Properties_Class.mugVariablesClass.mugStates.Empty
                            && selectedPickupProperties.mugVariables.hasSleepingPills && secondaryObjectProperties.mugVariables.currentState == Obj_Properties_Class.mugVariablesClass.mugStates.Empty)
                        {
                            oneShotSwap = OneShotEvent.SwapMugEmptyWithPills;
                        }

                        if(selectedPickupProperties.mugVariables.currentState == Obj_Properties_Class.mugVariablesClass.mugStates.Full)
                        {
                            selectedPickupProperties.UpdateMugContentState(Obj_Properties_Class.mugVariablesClass.mugStates.Empty);

                            secondaryObjectProperties.UpdateMugContentState(Obj_Properties_Class.mugVariablesClass.mugStates.Full);
                        }

                        // The pills flag is copied before it is cleared on the selected mug; in
                        // the reverse order the target would always receive false.
                        secondaryObjectProperties.UpdateMugPillsState(selectedPickupProperties.mugVariables.hasSleepingPills);

                        selectedPickupProperties.UpdateMugPillsState(false);
                        
                        manager.sfxInteractions.PlayOneShotWorldEventInstance(oneShotSwap, activeAction.selectedObject.position, transform, activeActionInteraction.activePlayerAction, AudioObjecType.SfxWorld);

                        break;

                    case PlayerActionAnims.StirMugWaterStandingDropSurface:
                    case PlayerActionAnims.StirMugWaterStandingInventory:
                    case PlayerActionAnims.StirMugWaterSitChairInventory:
                    case PlayerActionAnims.StirMugWaterSitCouchLeftInventory:
                    case PlayerActionAnims.StirMugWaterSitCouchRightInventory:
                    case PlayerActionAnims.StirMugWaterSitTableInventory:
                    case PlayerActionAnims.StirMugWaterSitTableDropSurface:
                    case PlayerActionAnims.StirMugWaterSitTableDropSurface_Close:

                        manager.sfxInteractions.PlayOneShotWorldEventInstance(OneShotEvent.StirMugWater, activeAction.selectedObject.position, transform, activeActionInteraction.activePlayerAction, AudioObjecType.SfxWorld);
                        break;

                    case PlayerActionAnims.DropPillsSink:

                        manager.sfxInteractions.PlayOneShotWorldEventInstance(OneShotEvent.DropPillsSink, activeAction.secondaryObject.position, transform, activeActionInteraction.activePlayerAction, AudioObjecType.SfxWorld);
                        break;

                    case PlayerActionAnims.UsePillsStandingDropSurface:
                    case PlayerActionAnims.UsePillsStandingInventory:
                    case PlayerActionAnims.UsePillsSitChairInventory:
                    case PlayerActionAnims.UsePillsSitCouchLeftInventory:
                    case PlayerActionAnims.UsePillsSitCouchRightInventory:
                    case PlayerActionAnims.UsePillsSitTableInventory:
                    case PlayerActionAnims.UsePillsSitTableDropSurface:
                    case PlayerActionAnims.UsePillsSitTableDropSurface_Close:

                        // The sound starts as None and is chosen from the secondary object's type
                        // and fullness. Only mugs get their pills flag set; a plate just plays a
                        // sound. Whatever the type, the secondary object is stored as the wife
                        // story's objectWithPills.
                        OneShotEvent oneShotPills = OneShotEvent.None;

                        if(secondaryObjectProperties.usableType == Obj_Properties_Class.usableTypeList.Plate)
                        {
                            if(secondaryObjectProperties.plateVariables.currentState == Obj_Properties_Class.plateClass.plateStates.Full)
                            {
                                oneShotPills = OneShotEvent.UsePillsPlateFull;
                            }
                            else
                            {
                                oneShotPills = OneShotEvent.UsePillsPlateEmpty;
                            }
                            
                        }
                        else if(secondaryObjectProperties.usableType == Obj_Properties_Class.usableTypeList.Mug)
                        {
                            if(secondaryObjectProperties.mugVariables.currentState == Obj_Properties_Class.mugVariablesClass.mugStates.Full)
                            {
                                oneShotPills = OneShotEvent.UsePillsMugFull;
                            }
                            else
                            {
                                oneShotPills = OneShotEvent.UsePillsMugEmpty;
                            }

                            secondaryObjectProperties.UpdateMugPillsState(true);
                        }


                        manager.sfxInteractions.PlayOneShotWorldEventInstance(oneShotPills, activeAction.selectedObject.position, transform, activeActionInteraction.activePlayerAction, AudioObjecType.SfxWorld);
                        manager.storyWife.objectWithPills = activeAction.secondaryObject;

                        break;
                }

                break;

            case PlayerActions.UsingSwitch:

                // Step 0 flips the selected switch using the action's parameter.
                if (state == 0)
                {
                    FlipSwitchAnimEvent(activeAction.selectedObject, activeAction.extraParameter);
                }
                else if (state == 1)
                {
                    if (ToolsScenes.activeSceneType == SceneType.Apartment && transform == manager.actorWife
                        && activeActionInteraction.activePlayerAction == PlayerActions.IsBeingElectrocuted)
                    {
                        manager.storyWife.sarahFallOnFloorFromElectrocution.state = true;
                    }
                }

                break;

            case PlayerActions.ClosingContainer:
            case PlayerActions.PickingObject:
            case PlayerActions.WaitForDoor:
            case PlayerActions.WaitForDoorToMove:
            case PlayerActions.DescribePickUpObject:
            case PlayerActions.StartEating:
            case PlayerActions.DancingStart:
            case PlayerActions.DancingStartPartner:

                break;

            case PlayerActions.StopEating:

                // Stopping eating parents the selected object to the spoon trigger of the seat in
                // currentSitObject, so that seat must carry Obj_Properties_Class with sit
                // properties.
                Transform spoonTrigger = currentSitObject.GetComponent<Obj_Properties_Class>().sitProperties.spoonTrigger;
                selectedPickupProperties.UpdatePickUpParent(spoonTrigger);
                break;

            case PlayerActions.GettingOnKnees:

                // Only the player, while searching another actor, switches to the search camera
                // aimed at that actor.
                if (currentPlayerIdle == PlayerActionIdles.SearchingActor && transform == manager.actorPlayer)
                {
                    manager.cameraController.searchActorCamTargetActor = currentPlayerIdleObject;
                    manager.cameraController.EnableSelectedCam(manager.cameraController.searchActorCam);
                }
                break;


            case PlayerActions.OpeningContainer:

                // Opening a container shows the container's detail camera, and only for the
                // player.
                if (transform == manager.actorPlayer)
                {
                    manager.cameraController.EnableSelectedCam(selectedPickupProperties.basicProperties.detailCam);
                }

                break;

            case PlayerActions.UnlockContainer:

                // The container is opened with this actor as opener and with its own properties.
                selectedPickupProperties.containerProperties.OpenContainer(transform, selectedPickupProperties, manager.sfxInteractions);

                break;

            case PlayerActions.SuffocateActor:
                // In the office, step 0 pushes all books, and step 1 adds 3 damage with a shot
                // result for the two office suffocation animations. Elsewhere, only the four
                // IsBeingSuffocated variants add 3 damage with a suffocation result, at any step.
                if(ToolsScenes.activeSceneType == SceneType.Office)
                {
                    if (state == 0)
                    {
                        manager.officeManager.PushAllBooks();
                    }
                    else if(state == 1)
                    {
                        if(activeActionInteraction.activeActionAnim == PlayerActionAnims.IsSuffocatingActor_OfficeReal || activeActionInteraction.activeActionAnim == PlayerActionAnims.IsSuffocatingActor_OfficeDream)
                        {
                            playerProperties.damage += 3f;
                            playerProperties.currentAttackedResult = Player_Properties.DamageType.IsShot;
                        }
                    }
                }
                else
                {
                    if (activeActionInteraction.activeActionAnim == PlayerActionAnims.IsBeingSuffocated_01 || activeActionInteraction.activeActionAnim == PlayerActionAnims.IsBeingSuffocated_02
                    || activeActionInteraction.activeActionAnim == PlayerActionAnims.IsBeingSuffocated_03 || activeActionInteraction.activeActionAnim == PlayerActionAnims.IsBeingSuffocated_04)
                    {
                        playerProperties.damage += 3f;
                        playerProperties.currentAttackedResult = Player_Properties.DamageType.IsSuffocated;
                    }
                }


                break;

            case PlayerActions.CancelUnlockContainer:

                // Cancelling an unlock sends only the player back to the main camera.
                if (transform == manager.actorPlayer)
                {
                    manager.cameraController.EnableSelectedCam(manager.cameraController.mainCam);
                }

                break;

            case PlayerActions.StartReading:

                // Starting and stopping reading open and close the wife's book object, whichever
                // actor is reading.
                manager.apartmentManager.objBookWife.TriggerBookAnim(Obj_Properties_Class.BookAnimation.Open);
                break;

            case PlayerActions.StopReading:

                manager.apartmentManager.objBookWife.TriggerBookAnim(Obj_Properties_Class.BookAnimation.Close);
                break;

            case PlayerActions.FireGunSelf:

                // With 0 bullets the revolver's firing effects still play, but with shotLoud
                // false.
                bool shotLoud = true;
                if(manager.apartmentManager.objRevolver.gunVariables.currentBullets == 0)
                {
                    shotLoud = false;
                }

                // The failed suicide uses steps 0, 1 and 4. Step 0 applies the wound, the line,
                // the texture, the shot, the music and the knowledge. Step 1 moves the go-to
                // marker under the revolver and reparents the gun to it. Step 4 ends the day.
                if (activeActionInteraction.activeActionAnim == PlayerActionAnims.Suicide_Fail)
                {
                    if (state == 0)
                    {
                        playerProperties.damage += 3f;
                        playerProperties.PlayActorEmotionLine(ActorLineID.Suicide_Fail_End);
                        playerProperties.SetActorTexture(TextureState.Player_SuicideFail);
                        manager.apartmentManager.objRevolver.FireGunFX(shotLoud);
                        manager.musicInteractions.PlayOneShotMusicStingEvent(MusicStingEvent.Player_Suicide_Fail);
                        manager.knowledgeInteractions.GetKnowledge(manager.storyPlayer.shotSelf);
                    }
                    else if(state == 1)
                    {
                        // The marker takes the gun's x and z, a fixed height of 0.0116, and only
                        // the gun's yaw. Example: a gun at (1.2, 0.9, -3) rotated (10, 90, 5)
                        // gives a marker at (1.2, 0.0116, -3) rotated (0, 90, 0).
                        Vector3 snapPos = new Vector3(manager.apartmentManager.objRevolver.transform.position.x, 0.0116f, manager.apartmentManager.objRevolver.transform.position.z);
                        goToMarker.goToTransform.position = snapPos;
                        goToMarker.goToTransform.rotation = Quaternion.Euler(0f, manager.apartmentManager.objRevolver.transform.eulerAngles.y, 0f);
                        manager.apartmentManager.objRevolver.UpdatePickUpParent(goToMarker.goToTransform);
                    }
                    else if (state == 4)
                    {
                        manager.storyPlayer.EndDayResult(manager.storyPlayer.restartShotHimself);
                    }

                }
                else if (activeActionInteraction.activeActionAnim == PlayerActionAnims.Suicide_Success_01
                    || activeActionInteraction.activeActionAnim == PlayerActionAnims.Suicide_Success_01_EmptyGun || activeActionInteraction.activeActionAnim == PlayerActionAnims.Suicide_Success_02)
                {
                    // The success variants apply the hit at step 1 and end the day at step 2. Any
                    // other FireGunSelf animation only fires the gun.
                    if (state == 1)
                    {
                        playerProperties.damage += 3f;
                        manager.apartmentManager.objRevolver.FireGunFX(shotLoud);
                        playerProperties.SetActorTexture(TextureState.Player_SuicideSuccess);
                        manager.knowledgeInteractions.GetKnowledge(manager.storyPlayer.shotSelf);
                    }
                    else if (state == 2)
                    {
                        manager.storyPlayer.EndDayResult(manager.storyPlayer.restartShotHimself);
                    }
                }
                else
                {
                    manager.apartmentManager.objRevolver.FireGunFX(shotLoud);
                }

                break;
        }
    }
}
