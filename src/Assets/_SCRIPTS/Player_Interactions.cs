/*
 * Carries out one actor's object and body actions: ending the observation of a held object or
 * phone, describing an object through dialog, using pick-up and static objects, reading, eating at
 * a table and forcing another actor back onto the floor. Most actions follow the same three steps:
 * an Action method sets activeActionInteraction's action and animation and fires an animator
 * trigger, an Update method waits for the animator's end-action idle state, and an End method
 * stores items, resets the idle state and ends the active action. The shared fields
 * currentPlayerIdle, currentPlayerIdleObject and currentSitObject link starting and stopping
 * calls. When a prerequisite is missing, several methods insert that prerequisite at the front of
 * the queue and leave the current action in place.
 */
using Rewired;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Timeline;

public partial class Player_Interactions : MonoBehaviour
{
    /// <summary>
    /// Only acts when the idle object carries Obj_Properties_Class and is a phone. It then hides
    /// the phone's contact list. Null or non-phone idle objects pass through untouched.
    /// </summary>
    void StopObservingPhone()
    {
        if (currentPlayerIdleObject != null)
        {
            if (currentPlayerIdleObject.GetComponent<Obj_Properties_Class>())
            {
                Obj_Properties_Class imageObjProperties = currentPlayerIdleObject.GetComponent<Obj_Properties_Class>();
                if (imageObjProperties.usableType == Obj_Properties_Class.usableTypeList.Phone)
                {
                    // The phone's user is cleared only when no call is active, so an ongoing call
                    // keeps its assigned user.
                    if (activePhonecallPhone == null)
                    {
                        imageObjProperties.phoneVariables.currentUser = null;
                    }
                    imageObjProperties.phoneVariables.phoneInteractions.DisplayPhoneContactList(false);
                }
            }
        }
    }

    /// <summary>
    /// Starts the stop-observe animation for the object currently held as the idle object. The
    /// finishing work happens later, in StopObservePickUpObjectEnd, which
    /// StopObservePickUpObjectUpdate calls.
    /// </summary>
    public void StopObservePickUpObjectAction()
    {
        // The active action is pointed at the idle object before any other step, so the object
        // being put away is the action's target.
        activeAction.selectedObject = currentPlayerIdleObject;

        StopObservingPhone();

        ToolsLogs.WriteActorLog(playerProperties.currentActorContent, "Stopped observing " + ToolsObject.GetObjectName(currentPlayerIdleObject, ToolsObject.NameType.LogLine));
        activeActionInteraction.activePlayerAction = PlayerActions.StopObservePickUpObject;
        activeActionInteraction.activeActionAnim = PlayerActionAnims.StopObserveDefault;
        // The phone variant replaces the default stop animation only while a call is in progress.
        if (activePhonecallPhone != null)
        {
            activeActionInteraction.activeActionAnim = PlayerActionAnims.StopObservePhone;
        }
        // The trigger is fired after the animation is chosen, so the animator plays whichever
        // variant was picked above.
        animController.SetAnimatorTrigger(AnimLayer.BaseLayer, ReturnToIdleStates.None);

        // Camera changes apply only to the controlled player actor, so other actors running this
        // code leave the view alone.
        if (transform == manager.actorPlayer)
        {
            manager.cameraController.EnableSelectedCam(manager.cameraController.mainCam);
        }
    }

    /// <summary>
    /// Does nothing until the animator reports the end-action idle state, so it has to be called
    /// repeatedly until the stop animation finishes.
    /// </summary>
    public void StopObservePickUpObjectUpdate()
    {
        if (animController.IsEndActionAnimIdleState())
        {
            StopObservePickUpObjectEnd();
        }
    }

    public void StopObservePickUpObjectEnd()
    {
        // Closes the dialog line and ends the active action that DescribePickUpObjectAction may
        // have opened, before the idle state is reset.
        EndDescribePickUpObjectAction();

        // For the player, keys are switched back from their first-person scale. The Keys check
        // reads currentPlayerIdleObject, so this must run before ResetPlayerActionIdle below.
        if (transform == manager.actorPlayer && currentPlayerIdleObject.GetComponent<Obj_Properties_Class>().baseDescription.objectID == ObjectID.Keys)
        {
            currentPlayerIdleObject.GetComponent<Obj_Properties_Class>().keyVariables.SetKeyModelFirstPersonScale(false);
        }

        ResetPlayerActionIdle();

        if (transform == manager.actorPlayer)
        {
            manager.cameraController.EnableSelectedCam(manager.cameraController.mainCam);
        }
    }

    /// <summary>
    /// Opens a describe-object dialog for the selected object. The conversation has no second
    /// actor, and the dialog runs in DescribeObject mode. EndDescribePickUpObjectAction closes it.
    /// </summary>
    public void DescribePickUpObjectAction(PlayerAction newAction)
    {
        SetActiveAction(newAction);
        activeActionInteraction.activePlayerAction = PlayerActions.DescribePickUpObject;

        // activeAction is read after SetActiveAction(newAction) has run, so the conversation is
        // built from the state of this action.
        currentConversation = new ActorConversation(transform, null, newAction.selectedDialog, dialogInteractions, activeAction);
        dialogInteractions.DoDialog(newAction.selectedDialog, DialogMode.DescribeObject);
    }

    /// <summary>
    /// Closes the dialog line that is currently shown and ends the active action, then drops the
    /// conversation so no stale dialog reference remains.
    /// </summary>
    public void EndDescribePickUpObjectAction()
    {
        manager.dialogDisplay.EndDisplayDialogLine(dialogInteractions.activeDisplayDialogLine);
        EndActiveAction();
        currentConversation = null;
    }

    /// <summary>
    /// Tries to use a held object. A handcuffed player is refused with a thought or a reaction, and
    /// an actor who is walking is stopped first. In all other cases the action is removed from the
    /// queue and handed to useInteractions.
    /// </summary>
    public void UsePickUpObjectAction(PlayerAction newAction)
    {
        Obj_Properties_Class selectedObjectProperties = newAction.selectedObject.GetComponent<Obj_Properties_Class>();

        // The handcuff block applies only to the controlled player. Other actors skip straight to
        // the walking check.
        if(transform == manager.actorPlayer && playerProperties.isHandcuffed.state)
        {
            RemoveFirstActionFromQueue();
            // Trying to use the handcuffs themselves gives a spoken thought. Any other object
            // plays the can't-do-it-right-now reaction at the front of the queue.
            if(selectedObjectProperties.usableType == Obj_Properties_Class.usableTypeList.Handcuffs)
            {
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SaySingleThoughtAction, ActorLineID.useVentilation_Locked);
            }
            else
            {
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.ReactionAction, PlayerActionAnims.Reaction_CantDoItRightNowSet, ActionAddType.Start);
            }
            return;
        }

        // While walking, a StopGoTo action is inserted in front and this action stays queued, so
        // it is not removed here.
        if (activeActionInteraction.activePlayerAction == PlayerActions.GoingTo)
        {
            ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.StopGoToAction, ActionAddType.Start);
            return;
        }

        ToolsLogs.WriteActorLog(playerProperties.currentActorContent, "Using object " + ToolsObject.GetObjectName(newAction.selectedObject, ToolsObject.NameType.LogLine) + ".");
        // The action leaves the queue before the use interaction starts, so that interaction
        // begins with this action already gone.
        RemoveFirstActionFromQueue();
        useInteractions.UsePickUpObject(Use_Interactions.InteractionTypes.UsePickUpObject, newAction.selectedObject, null);
    }

    /// <summary>
    /// Selecting the static object already in use stops the interaction. Otherwise the actor walks
    /// to the object, turns to face it and then uses it. The walk and turn steps insert their own
    /// actions in front and keep this action queued.
    /// </summary>
    public void UseStaticObjectAction(PlayerAction newAction)
    {
        Obj_Properties_Class selectedObjectProperties = newAction.selectedObject.GetComponent<Obj_Properties_Class>();

        //Stop interaction.
        if (currentPlayerIdle == PlayerActionIdles.UsingStaticObject && newAction.selectedObject == currentPlayerIdleObject)
        {
            RemoveFirstActionFromQueue();
            ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.StopUseStaticObjectAction, ActionAddType.Start);
            return;
        }

        // Fills goToMarker for this target. The atDestination flag and goToTransform read below
        // come from this call.
        SetGoToMarkerForSelectedTarget(newAction, newAction.selectedObject);

        if (goToMarker.atDestination)
        {
            // Facing counts as aligned only for angles strictly between -5 and 5. For example, 4.9
            // passes, while 5 or -6 causes an AlignToTarget action to be queued.
            float angle = ToolsObject.GetFlatAlignAngle(transform, goToMarker.goToTransform);
            if (angle < 5 && angle > -5)
            {
                //Allow actions with no detail cams. e.g. Poison, Doors, etc.
                if (selectedObjectProperties.usableType == Obj_Properties_Class.usableTypeList.ToiletFlush)
                {
                    RemoveFirstActionFromQueue();
                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.UseInteractionAction, newAction.selectedObject, PlayerActionAnims.ToiletFlush, ActionAddType.Start);
                }
                //Block interaction with items that have no detail cams. e.g Electrical Box, Air Vents, etc.
                else if (selectedObjectProperties.basicProperties.detailCam == null)
                {
                    RemoveFirstActionFromQueue();
                    if (selectedObjectProperties.baseDescription.objectID != ObjectID.Sink)
                    {
                        ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SaySingleThoughtAction, ToolsDialog.GetDialogLineFromID(selectedObjectProperties.baseDescription.objDescription, manager.clonedAllSequencesScriptList), ActionAddType.Start);
                    }
                }
                else
                {
                    //End action queue and go.
                    RemoveFirstActionFromQueue();
                    // Entering the detail camera and recording the idle state and object lets a
                    // later selection of this same object reach the stop branch at the top.
                    manager.cameraController.EnableSelectedCam(selectedObjectProperties.basicProperties.detailCam);
                    currentPlayerIdle = PlayerActionIdles.UsingStaticObject;
                    currentPlayerIdleObject = newAction.selectedObject;

                    //If the Player looked at Trophy painting in the Apartment, they know about the safe password in hallway.
                    if (ToolsScenes.activeSceneType == SceneType.Apartment && transform == manager.actorPlayer && selectedObjectProperties.usableType == Obj_Properties_Class.usableTypeList.Painting)
                    {
                        manager.storyPlayer.TriggerTrophyPaintingKnowledge(selectedObjectProperties);
                    }
                }
                // Logged for all three aligned cases, including the blocked no-detail-camera case.
                ToolsLogs.WriteActorLog(playerProperties.currentActorContent, "Using " +ToolsObject.GetObjectName(newAction.selectedObject, ToolsObject.NameType.LogLine));
            }
            else
            {
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.AlignToTargetAction, goToMarker.goToTransform, ActionAddType.Start);
            }
        }
        else
        {
            ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.GoToAction, newAction.selectedObject, ActionAddType.Start);
        }
    }

    /// <summary>
    /// Leaves the static object. The cursor is placed over it and the main camera is restored
    /// before the idle state is reset. The object is read from currentPlayerIdleObject before
    /// ResetPlayerActionIdle runs.
    /// </summary>
    public void StopUseStaticObjectAction()
    {
        ToolsLogs.WriteActorLog(playerProperties.currentActorContent, "Stopped using static object " + ToolsObject.GetObjectName(currentPlayerIdleObject, ToolsObject.NameType.LogLine));
        Obj_Properties_Class currentPlayerIdleObjectProperties = currentPlayerIdleObject.GetComponent<Obj_Properties_Class>();

        PlaceCursorOverObject(currentPlayerIdleObjectProperties);
        manager.cameraController.EnableSelectedCam(manager.cameraController.mainCam);
        ResetPlayerActionIdle();
    }

    /// <summary>
    /// Handles an object that another actor is using, with a different response for each actor.
    /// selectedAction only provides the name written to the log.
    /// </summary>
    void ReactToBusyStaticObject(PlayerAction selectedAction, Transform selectedObject)
    {
        Obj_Properties_Class newObjectProperties = selectedObject.GetComponent<Obj_Properties_Class>();

        ToolsLogs.WriteActorLog(playerProperties.currentActorContent, LogLineType.Detail, "Reacting to busy object " + ToolsObject.GetObjectName(selectedAction.selectedObject, ToolsObject.NameType.LogLine));

        if (transform == manager.actorPlayer)
        {
            //If idle, react straight away
            if (playerProperties.currentActorContent.currentTask == playerProperties.currentActorContent.IdleTask)
            {
                ClearActionQueue();
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.ReactionAction, selectedObject, PlayerActionAnims.Reaction_CantDoItRightNowSet, ActionAddType.Start);
            }
            //If Busy, wait until idle then react.
            else
            {
                // A busy player gets a one-second wait queued behind the current active action
                // instead of a reaction.
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.WaitAction, 1f, ActionAddType.QueueCurrentActive);
            }
            return;
        }
        else if (transform == manager.actorWife)
        {
            // For a pick-up object, the wife waits on the container the object sits in. For any
            // other object, she waits on the object itself.
            if (newObjectProperties.objectClass == Obj_Properties_Class.objectClassList.PickUp)
            {
                manager.storyWife.currrentWaitObject = newObjectProperties.pickUpProperties.objParentContainer;
            }
            else
            {
                manager.storyWife.currrentWaitObject = selectedObject;
            }
            ToolsLogs.WriteActorLog(playerProperties.currentActorContent, LogLineType.Detail, "ReactToBusyStaticObject(" + selectedObject.name + "): Assigning 'currrentWaitObject' as " + manager.storyWife.currrentWaitObject.name);
        }
        else
        {
            // Actors other than the player and the wife only log an error and return.
            Utilities.LogError(transform.name + " tried to use " + newObjectProperties.baseDescription.objName.GetActiveLanguageLineFromGamePrefs() + ", but its being used by another actor");
            return;
        }
    }

    /// <summary>
    /// Starts reading the selected book. The actor must be sitting on a couch or a chair, and must
    /// not already be reading this book.
    /// </summary>
    public void ReadBookAction(PlayerAction newAction)
    {
        // Rejected cases are removed from the queue without any other effect. Examples: standing,
        // sitting at a table, or selecting the book already being read.
        if ((currentPlayerIdle == PlayerActionIdles.Reading && currentPlayerIdleObject == newAction.selectedObject) || (playerProperties.currentPlayerState != Player_Properties.PlayerStates.SittingDown || (playerProperties.currentPlayerState == Player_Properties.PlayerStates.SittingDown && currentSitObject.GetComponent<Obj_Properties_Class>().sitProperties.type != Obj_Properties_Class.SitType.Couch && currentSitObject.GetComponent<Obj_Properties_Class>().sitProperties.type != Obj_Properties_Class.SitType.Chair)))
        {
            RemoveFirstActionFromQueue();
            return;
        }
        // The idle state and object are set before SetActiveAction. StopReadingEnd later reads the
        // object back.
        currentPlayerIdle = PlayerActionIdles.Reading;
        currentPlayerIdleObject = newAction.selectedObject;
        ToolsLogs.WriteActorLog(playerProperties.currentActorContent, "Started to read book " + ToolsObject.GetObjectName(newAction.selectedObject, ToolsObject.NameType.LogLine));
        SetActiveAction(newAction);
        activeActionInteraction.activePlayerAction = PlayerActions.StartReading;
        Obj_Properties_Class currentSitObjectProperties = currentSitObject.GetComponent<Obj_Properties_Class>();
        if (currentSitObjectProperties.sitProperties.type == Obj_Properties_Class.SitType.Chair)
        {
            activeActionInteraction.activeActionAnim = PlayerActionAnims.StartRead_Chair;
        }
        else if (currentSitObjectProperties.sitProperties.type == Obj_Properties_Class.SitType.Couch)
        {
            // On a couch, the side comes from the name of the actor's sit pivot. The exact name
            // "TriggerRightSide" gives the right-side animation, and any other name gives the
            // left-side one.
            if (currentSitObjectProperties.GetActorCurrentSitPivotProperties(transform).objPivot.name == "TriggerRightSide")
            {
                activeActionInteraction.activeActionAnim = PlayerActionAnims.StartRead_CouchRight;
            }
            else
            {
                activeActionInteraction.activeActionAnim = PlayerActionAnims.StartRead_CouchLeft;
            }
        }
        animController.SetAnimatorTrigger(AnimLayer.BaseLayer, ReturnToIdleStates.None);
    }

    /// <summary>
    /// Starts the stop-reading animation. activeActionAnim is left as it is here, and
    /// StopReadingUpdate finishes the work once the animation ends.
    /// </summary>
    public void StopReadingAction()
    {
        activeActionInteraction.activePlayerAction = PlayerActions.StopReading;
        animController.SetAnimatorTrigger(AnimLayer.BaseLayer, ReturnToIdleStates.None);
    }

    /// <summary>
    /// Waits for the animator's end-action idle state and then runs StopReadingEnd once.
    /// </summary>
    void StopReadingUpdate()
    {
        if (animController.IsEndActionAnimIdleState())
        {
            StopReadingEnd();
        }
    }

    void StopReadingEnd()
    {
        // The book goes back into the inventory first. The log reads currentPlayerIdleObject
        // before the idle reset clears that state.
        playerProperties.PlaceItemInInventory();
        ToolsLogs.WriteActorLog(playerProperties.currentActorContent, "Stopped reading book " + ToolsObject.GetObjectName(currentPlayerIdleObject, ToolsObject.NameType.LogLine));
        ResetPlayerActionIdle();
        EndActiveAction();
    }

    /// <summary>
    /// Starts eating at a table, using a spoon taken from the selection, the table or the
    /// inventory. If no spoon is available, a pick-up of the spoon is queued in front and this
    /// action stays queued.
    /// </summary>
    public void EatMealAction(PlayerAction newAction)
    {
        // The actor must be sitting at a table and must not already be eating from this object.
        // Rejected cases are removed from the queue.
        if ((currentPlayerIdle == PlayerActionIdles.Eating && currentPlayerIdleObject == newAction.selectedObject) || (playerProperties.currentPlayerState != Player_Properties.PlayerStates.SittingDown || (playerProperties.currentPlayerState == Player_Properties.PlayerStates.SittingDown && currentSitObject.GetComponent<Obj_Properties_Class>().sitProperties.type != Obj_Properties_Class.SitType.Table)))
        {
            RemoveFirstActionFromQueue();
            return;
        }

        Obj_Properties_Class selectedPlayerSitObjectProperties = currentSitObject.GetComponent<Obj_Properties_Class>();
        Obj_Properties_Class foodObjectProperties = newAction.selectedObject.GetComponent<Obj_Properties_Class>();

        Transform selectedSpoon = null;
        // Spoon lookup order: the selected object if it is a spoon, then the first child of the
        // table's spoon trigger, then a spoon found in the inventory.
        if (foodObjectProperties.baseDescription.objectID == ObjectID.Spoon)
        {
            selectedSpoon = foodObjectProperties.transform;
        }
        //Check if there is already a spoon on the table, use it. Otherwise grab it from the inventory.
        else if (selectedPlayerSitObjectProperties.sitProperties.spoonTrigger.childCount > 0)
        {
            selectedSpoon = selectedPlayerSitObjectProperties.sitProperties.spoonTrigger.GetChild(0);
        }
        //If there is no spoon in the table, grab it from the inventory.
        else
        {
            selectedSpoon = ToolsObject.GetInventoryItemByID(ObjectID.Spoon, playerProperties.currentInventory);
        }

        // Eating starts only if the chosen spoon is in the inventory or the table already holds a
        // spoon.
        if (playerProperties.currentInventory.Contains(selectedSpoon.GetComponent<Obj_Properties_Class>()) || selectedPlayerSitObjectProperties.sitProperties.spoonTrigger.childCount > 0)
        {
            ToolsLogs.WriteActorLog(playerProperties.currentActorContent, "Started eating from " + ToolsObject.GetObjectName(newAction.selectedObject, ToolsObject.NameType.LogLine));
            SetActiveAction(newAction);
            currentPlayerIdle = PlayerActionIdles.Eating;
            currentPlayerIdleObject = newAction.selectedObject;

            //If spoon is on the table...
            if (selectedPlayerSitObjectProperties.sitProperties.spoonTrigger.childCount > 0)
            {
                //Spoon or Bowl in hand...
                if ((foodObjectProperties.baseDescription.objectID == ObjectID.Spoon && foodObjectProperties.pickUpProperties.objParentSlot == selectedPlayerSitObjectProperties.sitProperties.spoonTrigger) || foodObjectProperties.baseDescription.objectID == ObjectID.Bowl)
                {
                    activeActionInteraction.activeActionAnim = PlayerActionAnims.EatStart_SpoonTable;
                }
                else
                {
                    activeActionInteraction.activeActionAnim = PlayerActionAnims.EatStart_SpoonInventory;
                }
            }
            else
            {
                activeActionInteraction.activeActionAnim = PlayerActionAnims.EatStart_SpoonInventory;
            }

            // After SetActiveAction has run, newAction's target is changed from the food to the
            // spoon.
            newAction.selectedObject = selectedSpoon;
            activeActionInteraction.activePlayerAction = PlayerActions.StartEating;
            animController.SetAnimatorTrigger(AnimLayer.BaseLayer, ReturnToIdleStates.None);
        }
        else
        {
            ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.PickUpObjectAction, selectedSpoon, ActionAddType.Start);
        }
    }

    /// <summary>
    /// Only acts while eating. The object in the right hand becomes the action's target, and the
    /// stop animation depends on whether the table's spoon trigger still holds a spoon.
    /// </summary>
    public void StopEatMealAction()
    {
        if (currentPlayerIdle == PlayerActionIdles.Eating)
        {
            Obj_Properties_Class selectedPlayerSitObjectProperties = currentSitObject.GetComponent<Obj_Properties_Class>();

            activeAction.selectedObject = playerProperties.handRightSnappedObject;
            // If the trigger holds a spoon, the hand spoon goes back to the inventory. If the
            // trigger is empty, the spoon is put on the table.
            if (selectedPlayerSitObjectProperties.sitProperties.spoonTrigger.childCount > 0)
            {
                activeActionInteraction.activeActionAnim = PlayerActionAnims.EatStop_SpoonToInventory;
            }
            else
            {
                activeActionInteraction.activeActionAnim = PlayerActionAnims.EatStop_SpoonToTable;
            }
            activeActionInteraction.activePlayerAction = PlayerActions.StopEating;
            animController.SetAnimatorTrigger(AnimLayer.BaseLayer, ReturnToIdleStates.None);
        }
    }

    /// <summary>
    /// Waits for the animator's end-action idle state and then runs StopEatingImmediately.
    /// </summary>
    void StopEatMealUpdate()
    {
        if (animController.IsEndActionAnimIdleState())
        {
            StopEatingImmediately();
        }
    }

    /// <summary>
    /// Stores the held item, logs using the idle object, then resets the idle state and ends the
    /// action. The log has to run before the reset.
    /// </summary>
    void StopEatingImmediately()
    {
        playerProperties.PlaceItemInInventory();
        ToolsLogs.WriteActorLog(playerProperties.currentActorContent, "Stopped eating from " + ToolsObject.GetObjectName(currentPlayerIdleObject, ToolsObject.NameType.LogLine));
        ResetPlayerActionIdle();
        EndActiveAction();
    }

    /// <summary>
    /// Forces a target actor who is getting up back onto the floor. The target's current state on
    /// animator layer 0 or its action animation selects a paired animation, and both actors play it
    /// with a shared motion state.
    /// </summary>
    public void ForceBackOnFloorAction(PlayerAction newAction)
    {
        Player_Interactions targetActorPlayerInteractions = newAction.selectedObject.GetComponent<Player_Interactions>();
        Player_Properties targetActorPlayerProperties = newAction.selectedObject.GetComponent<Player_Properties>();
        AnimatorStateInfo targetAnimState = targetActorPlayerInteractions.animController.anim.GetCurrentAnimatorStateInfo(0);

        bool forceImmediateGetUpFrame0 = false;
        // This extra check applies only when the player forces the cop. The angle is measured from
        // the cop to a scene reference found by its path.
        if (transform == manager.actorPlayer && newAction.selectedObject == manager.actorCop)
        {
            GameObject getUpStandingRef = GameObject.Find("FloorRefPrefab_Electrocuted/Ref_Standing");
            float alignToWifeAngle = ToolsObject.GetFlatAlignAngle(manager.actorCop, getUpStandingRef.transform);

            //If Cop is on the floor and not electrocuted(doing another floor action) and within range, play getup frame 0.
            if (targetAnimState.fullPathHash != manager.animationManager.onTheFloor_Handcuffed_Idle && targetAnimState.fullPathHash != manager.animationManager.onTheFloor_Electrocuted_Idle && targetAnimState.fullPathHash != manager.animationManager.onTheFloor_Unconscious_Idle)
            {
                // If the cop is not in any of the three floor idle states, the immediate frame-0
                // get-up is chosen when the cop's animation is Default or when the angle is
                // outside -5 to 5. For example, an angle of 7 selects it.
                if (targetActorPlayerInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.Default || alignToWifeAngle > 5 || alignToWifeAngle < -5)
                {
                    forceImmediateGetUpFrame0 = true;
                }
            }

            // If the cop is already playing a forced get-up animation, this action is cancelled so
            // it does not start a second time.
            if (targetActorPlayerInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.ForceBackOnFloor_GetUpHandcuffed || targetActorPlayerInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.ForceBackOnFloor_GetUpCutHandcuffs_Player || targetActorPlayerInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.ForceBackOnFloor_GetUpCutHandcuffs_Cop || targetActorPlayerInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.ForceBackOnFloor_GetUpElectrocuted)
            {
                Debug.Log("Cancel ForceBackOnFloor because I'm already doing it!");
                RemoveFirstActionFromQueue();
                return;
            }
        }

        if (forceImmediateGetUpFrame0 == true)
        {
            // In the immediate case, blocking is ended and the whole queue is cleared. No paired
            // animation is played.
            EndBlockActorActions();
            ClearActionQueue();
        }
        else
        {
            // The target's float motion state is truncated to an int, so 1.7 becomes 1. A value of
            // 0 is raised to 1, so targetID is never 0 from here.
            int currentGetUpState = (int)targetActorPlayerInteractions.animController.anim.GetFloat("motionState");
            if (currentGetUpState == 0)
            {
                currentGetUpState = 1;
            }

            // A seated or non-standing forcer first queues StandUp in front. This action stays
            // queued so it can run once the actor is standing.
            if (playerProperties.currentPlayerState != Player_Properties.PlayerStates.Standing)
            {
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.StandUpAction, currentSitObject, ActionAddType.Start);
                return;
            }

            SetActiveAction(newAction);
            activeActionInteraction.activePlayerAction = PlayerActions.ForcingActorBackOnFloor;
            //If target actor is currrently handcuffed, or is the Cop and is playing a GetUp_Handcuffed or GetUp_Handcuffed_Slow...
            if (targetAnimState.fullPathHash == manager.animationManager.onTheFloor_Handcuffed_Idle || targetActorPlayerInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.GetUpHandcuffed || targetActorPlayerInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.GetUpHandcuffed_Slow)
            {
                //Forcing to getup from Handcuffed to Standing.
                activeActionInteraction.activeActionAnim = PlayerActionAnims.ForceBackOnFloor_GetUpHandcuffed;
            }
            //If target actor is currrently onTheFlor_Electrocuted or onTheFloor_Electrocuted Idle/Bleeding...
            else if (targetAnimState.fullPathHash == manager.animationManager.onTheFloor_Electrocuted_Idle || targetActorPlayerInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.GetUpElectrocuted_Cop || targetActorPlayerInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.GetUpElectrocuted_Cop_Bleeding)
            {
                //Forcing to getup from Electrocuted to Standing.
                activeActionInteraction.activeActionAnim = PlayerActionAnims.ForceBackOnFloor_GetUpElectrocuted;
            }

            //If target actor is currently onTheFloor_Unconscious...
            else if (targetAnimState.fullPathHash == manager.animationManager.onTheFloor_Unconscious_Idle || targetActorPlayerInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.GetUpFast_Cop || targetActorPlayerInteractions.activeActionInteraction.activeActionAnim == PlayerActionAnims.GetUpFast_Player)
            {
                //Forcing to getup from OnTheFloor Unconscious to Standing.
                if (newAction.selectedObject == manager.actorCop)
                {
                    // The unconscious case picks a cop or player variant based on who is being
                    // forced.
                    activeActionInteraction.activeActionAnim = PlayerActionAnims.ForceBackOnFloor_GetUpCutHandcuffs_Cop;
                }
                else
                {
                    activeActionInteraction.activeActionAnim = PlayerActionAnims.ForceBackOnFloor_GetUpCutHandcuffs_Player;
                }
            }
            else
            {
                Utilities.LogError("ForceBackOnFloorAction(" + ToolsActors.GetActorName(newAction.selectedObject, ToolsObject.NameType.LogLine) + ") ERROR: Unexpected animation: " + targetActorPlayerInteractions.activeActionInteraction.activeActionAnim.ToString());
            }

            //End the target actor's active action, then make it play the matching forced animation.
            targetActorPlayerInteractions.EndActiveAction();
            // The target's own action is ended before it is made to play the forced animation
            // chosen here, with the same motion state.
            targetActorPlayerInteractions.IsForcedBackOnFloorImmediately(currentGetUpState, activeActionInteraction.activeActionAnim, transform);
            
            // Both animators receive the same targetID, which keeps the two paired animations on
            // matching states.
            animController.anim.SetInteger("targetID", currentGetUpState);
            animController.SetAnimatorTrigger(AnimLayer.BaseLayer, ReturnToIdleStates.None);
            ToolsLogs.WriteActorLog(playerProperties.currentActorContent, "Forcing back on floor" +ToolsActors.GetActorName(newAction.selectedObject, ToolsObject.NameType.LogLine) + ".");
        }
    }

    /// <summary>
    /// Runs on the actor being forced. It creates an action that points back at the forcing actor
    /// and plays the animation the forcer chose with the same targetID.
    /// </summary>
    public void IsForcedBackOnFloorImmediately(int currentGetUpState, PlayerActionAnims targetActionAnim, Transform targetActor)
    {
        PlayerAction newIsForcedBackOnFloorAction = new PlayerAction
        {
            actionName = ActionID.ForceBackOnFloorAction,
            selectedObject = targetActor,
        };
        SetActiveAction(newIsForcedBackOnFloorAction);

        activeActionInteraction.activePlayerAction = PlayerActions.IsForcedBackOnFloor;
        activeActionInteraction.activeActionAnim = targetActionAnim;

        animController.anim.SetInteger("targetID", currentGetUpState);
        animController.SetAnimatorTrigger(AnimLayer.BaseLayer, ReturnToIdleStates.None);
    }

    /// <summary>
    /// Ends the active action once the end-action idle state is reached, but only for the
    /// handcuffed forced get-up. Other forced animations are not ended here.
    /// </summary>
    void ForceBackOnFloorUpdate()
    {
        if (animController.IsEndActionAnimIdleState() && activeActionInteraction.activeActionAnim == PlayerActionAnims.ForceBackOnFloor_GetUpHandcuffed)
        {
            EndActiveAction();
        }
    }
}
