/*
 * Turns an actor's chosen item use into queued actions. UsePickUpObject handles using a held
 * object alone or combining it with a second object, and CombineObjectWithActor handles offering
 * an object to the wife, the cop or the father. FilterAnimationForGenericAction maps a generic
 * animation set to a concrete variant. Every action is added to the currentActorContent of the
 * actor this component sits on, and both decision methods bracket what they queue between
 * GroupSelectedActions Start and End markers. The decisions read shared story flags, actor states
 * and object properties through the Manager resolved in Awake, so Awake must run before either
 * method is called.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.AI;
using UnityEngine.EventSystems;

public class Use_Interactions : MonoBehaviour
{
    // Script references
    private Manager manager;
    /// <summary>
    /// Holds the acting actor's currentActorContent, which is the queue that every AddAction call
    /// here targets. It also supplies that actor's inventory, posture and handcuff state. It is
    /// read from the same GameObject in Awake.
    /// </summary>
    private Player_Properties playerProperties;
    /// <summary>
    /// Supplies the seat the actor currently occupies (currentSitObject) and the current idle. The
    /// bowl, spoon and sitting-animation branches depend on these values.
    /// </summary>
    private Player_Interactions playerInteractions;
    /// <summary>
    /// Always taken from the object named ACTOR_PLAYER, even when this component is on another
    /// actor. It is used only to forward a left click on the cop when the cop does not accept an
    /// offered object.
    /// </summary>
    private Player_Navigation playerNavigation;

    /// <summary>
    /// UsePickUpObject uses the primary object on its own. CombineObject pairs it with a secondary
    /// object, which must then be non-null with Obj_Properties_Class, because the combine branches
    /// read its objectID without a null check.
    /// </summary>
    public enum InteractionTypes { UsePickUpObject, CombineObject };

    /// <summary>
    /// All four references are resolved here and nowhere else. Calling a decision method before
    /// Awake leaves them null.
    /// </summary>
    public void Awake()
    {
        // Needs a GameObject tagged PlayerInputReader carrying Manager, and a GameObject named
        // ACTOR_PLAYER carrying Player_Navigation. Player_Interactions and Player_Properties must
        // be on this same GameObject.
        manager = GameObject.FindWithTag("PlayerInputReader").GetComponent<Manager>();
        playerNavigation = GameObject.Find("ACTOR_PLAYER").GetComponent<Player_Navigation>();
        playerInteractions = GetComponent<Player_Interactions>();
        playerProperties = GetComponent<Player_Properties>();
    }

    /// <summary>
    /// Branches first on the primary object's ID and then on the action type, queuing the specific
    /// actions for known pairs. Cases with no special handling set shouldDropItem, and the tail
    /// then queues a fallback thought or reaction. currentObject must carry Obj_Properties_Class.
    /// secondaryObject may be null only for UsePickUpObject.
    /// </summary>
    public void UsePickUpObject(Use_Interactions.InteractionTypes selectedAction, Transform currentObject, Transform secondaryObject)
    {
        // Marks that no specific action was chosen. The block after the switch then looks up a
        // default line, from the object's description for a use or from the combine table for a
        // combination.
        bool shouldDropItem = false;

        Obj_Properties_Class currentObjectProperties = null;
        currentObjectProperties = currentObject.GetComponent<Obj_Properties_Class>();

        Obj_Properties_Class secondaryObjectProperties = null;
        // The secondary object is optional, so its properties stay null for a plain use. Combine
        // branches dereference it unconditionally.
        if (secondaryObject != null)
        {
            secondaryObjectProperties = secondaryObject.GetComponent<Obj_Properties_Class>();
        }
        
        // --------------------------------------
        ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.GroupSelectedActions, PlayerActionParameter.Start);
        // --------------------------------------

        switch (currentObjectProperties.baseDescription.objectID)
        {
            // 01 - BabyClothes
            case ObjectID.BabyClothes:

                // Using the baby clothes only describes them. Any combination falls through to the
                // default combine line.
                switch (selectedAction)
                {
                    case InteractionTypes.UsePickUpObject:

                        // [Go Over]
                        ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.DescribePickUpObjectAction, manager.dialogManager.observeBabyClothes);

                        break;

                    case InteractionTypes.CombineObject:

                        shouldDropItem = true;

                        break;
                }

                break;

            // 02 - Book
            case ObjectID.Book:

                switch (selectedAction)
                {
                    case InteractionTypes.UsePickUpObject:

                        // Grants both knowledge entries before queuing the conversation with the
                        // cop's wife, so they are in place by the time that dialog runs.
                        manager.knowledgeInteractions.GetKnowledge(manager.storyPlayer.knowsAboutBookOnMeditations);
                        manager.knowledgeInteractions.GetKnowledge(manager.storyPlayer.learnedAboutBookQuote);

                        ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.TalkToAction, manager.actorCopWife, manager.dialogManager.checkedBookWife);

                        break;

                    case InteractionTypes.CombineObject:

                        shouldDropItem = true;

                        break;
                }

                break;

            // 03 - Bowl
            case ObjectID.Bowl:

                switch (selectedAction)
                {
                    case InteractionTypes.UsePickUpObject:

                        // Eating needs five conditions, checked in this order: the bowl is Full,
                        // the actor is seated, the seat is a table, the table's plate slot is free
                        // or already holds this bowl, and a spoon is on the table or in the
                        // inventory. The first condition that fails picks its own thought line. A
                        // bowl that is not Full falls back to the default use line.
                        if (currentObjectProperties.plateVariables.currentState == Obj_Properties_Class.plateClass.plateStates.Full)
                        {
                            if (playerInteractions.currentSitObject != null)
                            {
                                if (playerInteractions.currentSitObject.GetComponent<Obj_Properties_Class>().sitProperties.type == Obj_Properties_Class.SitType.Table)
                                {
                                    // The plate slot counts as free when it has no children. It
                                    // also passes when it is the very slot the bowl already sits
                                    // in, so a bowl already placed on this table can be eaten
                                    // from.
                                    if (playerInteractions.currentSitObject.GetComponent<Obj_Properties_Class>().sitProperties.plateTrigger.childCount == 0 || playerInteractions.currentSitObject.GetComponent<Obj_Properties_Class>().sitProperties.plateTrigger == currentObjectProperties.pickUpProperties.objParentSlot)
                                    {
                                        // The spoon can come from either place. For example, with
                                        // the table's spoon slot empty but a Spoon in
                                        // currentInventory, GetInventoryItemByID is non-null and
                                        // eating proceeds.
                                        if (playerInteractions.currentSitObject.GetComponent<Obj_Properties_Class>().sitProperties.spoonTrigger.childCount > 0 || ToolsObject.GetInventoryItemByID(ObjectID.Spoon, playerProperties.currentInventory) != null)
                                        {
                                            // A carried bowl is first queued to drop onto the
                                            // table's parentTable. Only then is the meal queued,
                                            // so the eat action always finds the bowl on the
                                            // table.
                                            if (playerProperties.currentInventory.Contains(currentObjectProperties))
                                            {
                                                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.DropObjectAction, currentObject, playerInteractions.currentSitObject.GetComponent<Obj_Properties_Class>().sitProperties.parentTable);
                                            }

                                            ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.EatMealAction, currentObject);
                                        }
                                        else
                                        {
                                            ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SaySingleThoughtAction, ActorLineID.UseBowlGetSpoon);
                                        }
                                    }
                                    else
                                    {
                                        ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SaySingleThoughtAction, ActorLineID.UseBowlHavePlate);
                                    }
                                }
                                else
                                {
                                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SaySingleThoughtAction, ActorLineID.UseBowlSitTable);
                                }
                            }
                            else
                            {
                                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SaySingleThoughtAction, ActorLineID.UseBowlSitDown);
                            }
                        }
                        else
                        {
                            shouldDropItem = true;
                        }

                        break;

                    case InteractionTypes.CombineObject:

                        // Combining the bowl with a spoon re-queues a plain use of the bowl, so
                        // eating goes through the same seat checks. The sink accepts only a Full
                        // or Dirty bowl. Other bowl states and other targets get the default
                        // combine line.
                        switch (secondaryObjectProperties.baseDescription.objectID)
                        {
                            case ObjectID.Spoon:

                                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.UsePickUpObjectAction, currentObject);

                                break;

                            case ObjectID.Sink:

                                if (currentObjectProperties.plateVariables.currentState == Obj_Properties_Class.plateClass.plateStates.Full || currentObjectProperties.plateVariables.currentState == Obj_Properties_Class.plateClass.plateStates.Dirty)
                                {
                                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.UseInteractionAction, currentObject, secondaryObject, PlayerActionAnims.EmptyBowl);
                                }
                                else
                                {
                                    shouldDropItem = true;
                                }

                                break;

                            default:

                                shouldDropItem = true;

                                break;
                        }

                        break;
                }

                break;

            // 04 - Candle
            case ObjectID.Candle:

                // Candles and handcuffs have no handling of their own, so both actions fall
                // through to the default lines.
                switch (selectedAction)
                {
                    case InteractionTypes.UsePickUpObject:

                        shouldDropItem = true;

                        break;

                    case InteractionTypes.CombineObject:

                        shouldDropItem = true;

                        break;
                }

                break;

            // 05 - Handcuffs
            case ObjectID.Handcuffs:

                switch (selectedAction)
                {
                    case InteractionTypes.UsePickUpObject:

                        shouldDropItem = true;

                        break;

                    case InteractionTypes.CombineObject:

                        shouldDropItem = true;

                        break;
                }

                break;

            // 06 - Keys
            case ObjectID.Keys:

                switch (selectedAction)
                {
                    case InteractionTypes.UsePickUpObject:

                        // Using the keys describes them only while the actor is in the
                        // ObservePickUpObject idle. Otherwise the default use line is chosen.
                        if (playerInteractions.currentPlayerIdle == PlayerActionIdles.ObservePickUpObject)
                        {
                            ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.DescribePickUpObjectAction, manager.dialogManager.observeKeys);
                        }
                        else
                        {
                            shouldDropItem = true;
                        }

                        break;

                    case InteractionTypes.CombineObject:

                        switch (secondaryObjectProperties.baseDescription.objectID)
                        {
                            case ObjectID.VentilationGrid:

                                // Only a locked grid reacts. An unlocked grid queues nothing and
                                // does not set shouldDropItem, so no fallback line is said either.
                                if (secondaryObjectProperties.containerProperties.isLocked)
                                {
                                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.UnlockContainerAction, secondaryObject, currentObject);
                                }

                                break;

                            case ObjectID.Door:

                                // Check if the door can be unlocked..
                                if (secondaryObjectProperties.doorProperties.usesKey)
                                {
                                    // Is it a bolt lock?
                                    // Get the pivot closer to the door
                                    Transform closestDoorTrigger = secondaryObjectProperties.doorProperties.GetClosestDoorTriggerToPos(playerProperties.actorNavMeshPivotPosRef.position);
                                    // The lock trigger nearest the actor's nav mesh pivot decides
                                    // the side. When it equals the lock object's first static
                                    // pivot, the actor is at the bolt, so the bolt is toggled. Any
                                    // other trigger leads to the key lock.
                                    Obj_Properties_Class secondaryDoorLockProperties = secondaryObjectProperties.doorProperties.doorLockObject;

                                    if (secondaryDoorLockProperties.basicProperties.staticPivotList[0] == closestDoorTrigger)
                                    {
                                        // The bolt action gets the opposite of its current state:
                                        // an open bolt is closed, and a closed bolt is opened.
                                        if (secondaryDoorLockProperties.boltLockProperties.isOpen)
                                        {
                                            ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.UseBoltLockAction, PlayerActionParameter.Close, secondaryObjectProperties.doorProperties.doorLockObject.transform);
                                        }
                                        else
                                        {
                                            ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.UseBoltLockAction, PlayerActionParameter.Open, secondaryObjectProperties.doorProperties.doorLockObject.transform);
                                        }
                                        
                                    }
                                    else
                                    {
                                        // The key lock is used only in the Apartment and
                                        // ApartmentAlone scene types, and only once the matching
                                        // story has started (or, in Apartment, in debug mode).
                                        // Before that, setting the intro flag replaces the key
                                        // action. Other scene types queue nothing here.
                                        if (ToolsScenes.activeSceneType == SceneType.Apartment)
                                        {
                                            if (manager.storyPlayer.FirstDayInsideStory.isStarted || manager.storyPlayer.GetHomeStory.isStarted || manager.debugMode)
                                            {
                                                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.UseKeyLockAction, secondaryObject);
                                            }
                                            else
                                            {
                                                manager.storyWorld.startFirstDayIntro.state = true;
                                            }
                                        }
                                        else if (ToolsScenes.activeSceneType == SceneType.ApartmentAlone)
                                        {
                                            if (manager.storyPlayer.FirstDayInsideAloneStory.isStarted)
                                            {
                                                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.UseKeyLockAction, secondaryObject);
                                            }
                                            else
                                            {
                                                manager.storyWorld.startFirstDayIntroAlone.state = true;
                                            }
                                        }
                                        
                                    }

                                    

                                }
                                // If not, play the normal line assigned
                                else
                                {
                                    // For doors that take no key, a locked door gives a thought
                                    // chosen by the door's location. An unlocked door gives the
                                    // held object's own description line, looked up in the cloned
                                    // sequence list.
                                    if (secondaryObjectProperties.doorProperties.isLocked)
                                    {
                                        if (secondaryObjectProperties.doorProperties.location == Manager.currentLocation.Outside)
                                        {
                                            ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SaySingleThoughtAction, ActorLineID.doorLockedCorridor);
                                        }
                                        else
                                        {
                                            ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SaySingleThoughtAction, ActorLineID.lockOnTheOtherSide);
                                        }

                                    }
                                    else
                                    {
                                        ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SaySingleThoughtAction, ToolsDialog.GetDialogLineFromID(currentObjectProperties.baseDescription.objDescription, manager.clonedAllSequencesScriptList));
                                    }


                                }

                                break;

                            default:

                                shouldDropItem = true;

                                break;
                        }

                        break;
                }

                break;

            // 07 - Knife
            case ObjectID.Knife:

                switch (selectedAction)
                {
                    case InteractionTypes.UsePickUpObject:

                        // Using the knife alone queues an attack with this actor's own transform
                        // as the second argument.
                        ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.KnifeAttackAction, currentObject, this.transform);

                        break;

                    case InteractionTypes.CombineObject:

                        switch (secondaryObjectProperties.baseDescription.objectID)
                        {
                            case ObjectID.Flower:

                                // A flower already in the Broken state gets the default combine
                                // line. Any other plant state queues the vase-breaking animation.
                                if (secondaryObjectProperties.flowerVariables.plantState == Obj_Properties_Class.PlantState.Broken)
                                {
                                    shouldDropItem = true;
                                }
                                else
                                {
                                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.UseInteractionAction, currentObject, secondaryObject, PlayerActionAnims.BreakVase);
                                }

                                break;

                            case ObjectID.VentilationGrid:

                                if (secondaryObjectProperties.containerProperties.isLocked)
                                {
                                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.UnlockContainerAction, secondaryObject, currentObject);
                                }

                                break;

                            case ObjectID.Handcuffs:

                                // Handcuffs that the player cannot pick up are released through
                                // their parent container. Otherwise the inventory version of the
                                // knife-on-handcuffs animation plays.
                                if (secondaryObjectProperties.pickUpProperties.pickUpImpossibleForPlayer)
                                {
                                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.HandcuffReleaseAction, currentObject, secondaryObjectProperties.pickUpProperties.objParentContainer);
                                }
                                else
                                {
                                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.UseInteractionAction, currentObject, secondaryObject, PlayerActionAnims.UseKnife_HandcuffsInventory);
                                }

                                break;

                            case ObjectID.Switch:

                                // A random cut animation is drawn from the set first. It is
                                // replaced by the electrocution animation only when the switch is
                                // broken, active and not disabled, so all three flags must hold.
                                PlayerActionAnims cutWiresAnim = ToolsActions.GetRandomAnimationFromSet(PlayerActionAnims.UseKnifeSwitch_01);
                                if (secondaryObjectProperties.switchProperties.isBroken && secondaryObjectProperties.switchProperties.switchActive && !secondaryObjectProperties.switchProperties.isDisabled)
                                {
                                    cutWiresAnim = PlayerActionAnims.UseKnifeSwitch_Electrocuted;
                                }

                                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.UseInteractionAction, currentObject, secondaryObject, cutWiresAnim);

                                break;

                            case ObjectID.Sink:

                                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.UseInteractionAction, currentObject, secondaryObject, PlayerActionAnims.UseKnife_WashSink);

                                break;

                            default:

                                shouldDropItem = true;

                                break;
                        }

                        break;
                }

                break;

            // 08 - Mug
            case ObjectID.Mug:

                switch (selectedAction)
                {
                    case InteractionTypes.UsePickUpObject:

                        // [Go Over]
                        if (currentObjectProperties.mugVariables.currentState == Obj_Properties_Class.mugVariablesClass.mugStates.Full)
                        {
                            // Only a Full mug can be drunk from, with this actor as the target.
                            // Any other state gets the default use line.
                            ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.UseInteractionAction, currentObject, this.transform, PlayerActionAnims.DrinkWater);
                        }
                        else
                        {
                            shouldDropItem = true;
                        }

                        break;

                    case InteractionTypes.CombineObject:

                        switch (secondaryObjectProperties.baseDescription.objectID)
                        {
                            case ObjectID.Sink:

                                // A Full mug is emptied into the sink and an Empty mug is filled.
                                // Other mug states queue nothing and do not set shouldDropItem.
                                if (currentObjectProperties.mugVariables.currentState == Obj_Properties_Class.mugVariablesClass.mugStates.Full)
                                {
                                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.UseInteractionAction, currentObject, secondaryObject, PlayerActionAnims.EmptyMug);
                                }
                                else if (currentObjectProperties.mugVariables.currentState == Obj_Properties_Class.mugVariablesClass.mugStates.Empty)
                                {
                                    // This component can also sit on the wife. When it does, and
                                    // her current story is one of the two glass-of-water stories,
                                    // the fill animation that drinks and drops on a surface is
                                    // used instead of the plain fill.
                                    if (this.transform == manager.actorWife)
                                    {
                                        // To keep the wife story flow working.
                                        if (manager.actorWifeProperties.currentActorContent.currentStory == manager.storyWife.GrabGlassWaterStory || manager.actorWifeProperties.currentActorContent.currentStory == manager.storyWife.DrinkGlassWaterStory)
                                        {
                                            ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.UseInteractionAction, currentObject, secondaryObject, PlayerActionAnims.FillMug_Drink_DropOnSurface);
                                        }
                                        else
                                        {
                                            ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.UseInteractionAction, currentObject, secondaryObject, PlayerActionAnims.FillMug);
                                        }
                                    }
                                    else
                                    {
                                        ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.UseInteractionAction, currentObject, secondaryObject, PlayerActionAnims.FillMug);
                                    }
                                }

                                break;

                            case ObjectID.Pills:

                                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SortObjectCombinationAction, secondaryObject, currentObject);

                                break;

                            case ObjectID.Mug:

                                // Mixing two empty mugs that both hold pills has no meaningful
                                // result, so a reaction plays. This check comes first, so that
                                // case never reaches the swap below.
                                if (currentObjectProperties.mugVariables.currentState == Obj_Properties_Class.mugVariablesClass.mugStates.Empty && currentObjectProperties.mugVariables.hasSleepingPills && secondaryObjectProperties.mugVariables.hasSleepingPills)
                                {
                                    // Call addAction with playerActionAnims: Reaction_ThatMakesNoSense
                                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.ReactionAction, PlayerActionAnims.Reaction_ThatMakesNoSenseSet);
                                }
                                else if (currentObjectProperties.mugVariables.currentState == Obj_Properties_Class.mugVariablesClass.mugStates.Full && secondaryObjectProperties.mugVariables.currentState == Obj_Properties_Class.mugVariablesClass.mugStates.Empty || currentObjectProperties.mugVariables.currentState == Obj_Properties_Class.mugVariablesClass.mugStates.Empty && currentObjectProperties.mugVariables.hasSleepingPills == true && secondaryObjectProperties.mugVariables.hasSleepingPills == false)
                                {
                                    // Because && binds tighter than ||, the swap runs in two
                                    // cases: the held mug is Full and the other is Empty, or the
                                    // held mug is Empty with pills while the other has none. For
                                    // example, Full with Empty swaps, but Empty with Full falls
                                    // back.
                                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.UseInteractionAction, currentObject, secondaryObject, PlayerActionAnims.SwapMugWater);
                                }
                                else
                                {
                                    shouldDropItem = true;
                                }

                                break;

                            case ObjectID.Flower:

                                // [Check if mug is empty]
                                if (currentObjectProperties.mugVariables.currentState == Obj_Properties_Class.mugVariablesClass.mugStates.Full)
                                {
                                    // If the plant is already broken, don't do anything
                                    if (secondaryObjectProperties.flowerVariables.plantState == Obj_Properties_Class.PlantState.Broken)
                                    {
                                        // Watering needs a Full mug and an unbroken plant. Either
                                        // failing gets the default combine line.
                                        shouldDropItem = true;
                                    }
                                    else
                                    {
                                        ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.UseInteractionAction, currentObject, secondaryObject, PlayerActionAnims.WaterPlant);
                                    }
                                }
                                else
                                {
                                    shouldDropItem = true;
                                }

                                break;

                            default:

                                shouldDropItem = true;

                                break;
                        }

                        break;
                }

                break;

            // 09 - Newspaper
            case ObjectID.Newspaper:

                switch (selectedAction)
                {
                    case InteractionTypes.UsePickUpObject:

                        // The knowledge entry is granted before the description is queued.
                        manager.knowledgeInteractions.GetKnowledge(manager.storyPlayer.sawPolaroidDate);

                        ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.DescribePickUpObjectAction, manager.dialogManager.analyseNewspaper);

                        break;

                    case InteractionTypes.CombineObject:

                        shouldDropItem = true;

                        break;
                }

                break;

            // 10 - Phone
            case ObjectID.Phone:

                switch (selectedAction)
                {
                    case InteractionTypes.UsePickUpObject:

                        // Using the phone queues nothing and does not set shouldDropItem, so only
                        // the group markers are added.
                        break;

                    case InteractionTypes.CombineObject:

                        shouldDropItem = true;

                        break;
                }

                break;

            // 11 - Pills
            case ObjectID.Pills:

                switch (selectedAction)
                {
                    case InteractionTypes.UsePickUpObject:

                        shouldDropItem = true;

                        break;

                    case InteractionTypes.CombineObject:

                        switch (secondaryObjectProperties.baseDescription.objectID)
                        {
                            case ObjectID.Mug:

                                // [Check if the mug has pills already]
                                if (secondaryObjectProperties.mugVariables.hasSleepingPills)
                                {
                                    // Pills go into a mug only once. A mug that already has
                                    // sleeping pills gets a thought line instead of the pill
                                    // animation.
                                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SaySingleThoughtAction, ActorLineID.UsePillsAlreadyFull);
                                }
                                else
                                {
                                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.UseInteractionAction, currentObject, secondaryObject, PlayerActionAnims.UsePillsSet);
                                }

                                break;

                            case ObjectID.Bowl:

                                // Combining pills with a bowl says the pills' own description line
                                // rather than the combine table entry.
                                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SaySingleThoughtAction, ToolsDialog.GetDialogLineFromID(currentObjectProperties.baseDescription.objDescription, manager.clonedAllSequencesScriptList));

                                break;

                            case ObjectID.Sink:

                                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.UseInteractionAction, currentObject, secondaryObject, PlayerActionAnims.DropPillsSink);

                                break;

                            default:

                                shouldDropItem = true;

                                break;
                        }

                        break;
                }

                break;

            // 12 - Spare Keys
            case ObjectID.KeyBox:

                switch (selectedAction)
                {
                    case InteractionTypes.UsePickUpObject:

                        // Send the spare keys to the actor's inventory
                        currentObjectProperties.RemoveObjectFromWorld();

                        // Send the house keys as well (because happened by accident)
                        if (manager.apartmentManager.objHouseKeys.pickUpProperties.currentParentType == Obj_Properties_Class.PickUpParent.RemovedFromWorld)
                        {
                            // The spare house keys are placed straight into this actor's inventory
                            // only while they are in the RemovedFromWorld state. Keys already
                            // placed elsewhere are left alone.
                            ToolsActors.PlaceInActorInventoryImmediately(manager.apartmentManager.objHouseKeys.transform, this.transform);
                        }

                        // Mark the tutorial as "showed to player" in case it hasn't been done yet
                        manager.apartmentManager.Tutorial_UseInventoryItem_03.isCompleted = true;

                        // The sound is attached to the player actor's right-hand bone from
                        // Manager, not to this component's actor. The queued observe and describe
                        // actions then present the house keys, not the key box.
                        manager.sfxInteractions.PlayOneShotWorldEventInstance(OneShotEvent.PresentUnwrap, manager.actorPlayerProperties.boneRightHand.gameObject, AudioObjecType.SfxWorld);
                        ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.ObservePickUpObjectAction, manager.apartmentManager.objHouseKeys.transform);
                        ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.DescribePickUpObjectAction, manager.dialogManager.observeKeys);

                        break;

                    case InteractionTypes.CombineObject:

                        shouldDropItem = true;

                        break;
                }

                break;

            case ObjectID.Present:

                switch (selectedAction)
                {
                    case InteractionTypes.UsePickUpObject:

                        // The present can only be opened after the baby clothes have been
                        // observed. Until then, using it only observes it.
                        if (manager.storyPlayer.observedBabyClothes.state)
                        {
                            ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.UseInteractionAction, currentObject, PlayerActionAnims.OpenPresentSet);
                        }
                        else
                        {
                            ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.ObservePickUpObjectAction, currentObject);
                        }

                        break;

                    case InteractionTypes.CombineObject:

                        shouldDropItem = true;

                        break;
                }

                break;

            // 13 - Revolver
            case ObjectID.Revolver:

                switch (selectedAction)
                {
                    case InteractionTypes.UsePickUpObject:

                        // Firing targets the player actor held by Manager. Combining the revolver
                        // with anything says a fixed thought.
                        ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.FireGunAction, currentObject, manager.actorPlayer);

                        break;

                    case InteractionTypes.CombineObject:

                        ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SaySingleThoughtAction, ActorLineID.useRevolverInInventoryItem);

                        break;
                }

                break;

            // 14 - Spoon
            case ObjectID.Spoon:

                switch (selectedAction)
                {
                    case InteractionTypes.UsePickUpObject:

                        shouldDropItem = true;

                        break;

                    case InteractionTypes.CombineObject:
                        
                        switch (secondaryObjectProperties.baseDescription.objectID)
                        {
                            case ObjectID.Bowl:

                                // Store the spoon in the secondary object and play the eating animation
                                if (playerProperties.currentInventory.Contains(secondaryObjectProperties) || (playerInteractions.currentSitObject != null && playerInteractions.currentSitObject.GetComponent<Obj_Properties_Class>().sitProperties.type == Obj_Properties_Class.SitType.Table && playerInteractions.currentSitObject.GetComponent<Obj_Properties_Class>().sitProperties.plateTrigger == secondaryObjectProperties.pickUpProperties.objParentSlot))
                                {
                                    // Taken when the bowl is carried, or sits in the plate slot of
                                    // the table the actor is seated at. Otherwise the bowl is
                                    // first queued for pickup and then used, so the use action
                                    // always finds it within reach.
                                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.UsePickUpObjectAction, secondaryObject);
                                }
                                else
                                {
                                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.PickUpObjectAction, secondaryObject);
                                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.UsePickUpObjectAction, secondaryObject);
                                }

                                break;

                            case ObjectID.Mug:

                                // A spoon only stirs a Full mug. Any other mug state gets the
                                // default combine line.
                                if (secondaryObjectProperties.mugVariables.currentState == Obj_Properties_Class.mugVariablesClass.mugStates.Full)
                                {
                                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.UseInteractionAction, currentObject, secondaryObject, PlayerActionAnims.StirMugWaterSet);
                                }
                                else
                                {
                                    shouldDropItem = true;
                                }

                                break;

                            case ObjectID.VentilationGrid:

                                if (secondaryObjectProperties.containerProperties.isLocked)
                                {
                                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.UnlockContainerAction, secondaryObject, currentObject);
                                }

                                break;

                            default:

                                shouldDropItem = true;

                                break;
                        }

                        break;
                }

                break;

            // 15 - Watch
            case ObjectID.Watch:

                switch (selectedAction)
                {
                    case InteractionTypes.UsePickUpObject:

                        // Either flashback flag switches the watch description to its stopped
                        // variant.
                        if (currentObjectProperties.clockVariables.startedFadeToOfficeFlashback || currentObjectProperties.clockVariables.startedApartmentFadeToOfficeFlashback)
                        {
                            ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.DescribePickUpObjectAction, manager.dialogManager.analysePocketWatchStopped);
                        }
                        else
                        {
                            ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.DescribePickUpObjectAction, manager.dialogManager.analysePocketWatch);
                        }

                        break;

                    case InteractionTypes.CombineObject:

                        shouldDropItem = true;

                        break;
                }

                break;
        }

        // Fallback path. A combine looks up the pair in the combine table. A use looks up the
        // object's own description.
        if (shouldDropItem == true)
        {
            DialogLine currentDialogLine = new DialogLine();
            ObjectIDLine currentObjectIDLine = new ObjectIDLine();

            if (selectedAction == InteractionTypes.CombineObject)
            {
                currentObjectIDLine = ToolsDialog.GetObjectIDLineFromCombine(currentObjectProperties, secondaryObjectProperties);

                // A Reaction entry carries an animation name instead of speech. The dialog lookup
                // is therefore skipped, and currentDialogLine keeps the fresh, non-null instance.
                if (currentObjectIDLine.combinationType != CombinationType.Reaction)
                {
                    currentDialogLine = ToolsDialog.GetDialogLineFromObjectIDLine(currentObjectIDLine);
                }
            }
            else if (selectedAction == InteractionTypes.UsePickUpObject)
            {
                // For a use, currentObjectIDLine stays the freshly built instance, so the Reaction
                // branch below depends only on what a combine lookup returned.
                currentDialogLine = ToolsDialog.GetDialogLineFromID(currentObjectProperties.baseDescription.objDescription, manager.clonedAllSequencesScriptList);
            }

            // If we're dealing with a reaction string, play the correct animation set
            if (currentObjectIDLine.combinationType == CombinationType.Reaction)
            {
                // The entry's en_US text is parsed as a PlayerActionAnims member name. Enum.Parse
                // throws ArgumentException if the text is not a member name.
                PlayerActionAnims playerActionAnims = (PlayerActionAnims)System.Enum.Parse(typeof(PlayerActionAnims), currentObjectIDLine.selectedLine.en_US);
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.ReactionAction, currentObject, secondaryObject, playerActionAnims);
            }
            else if (currentDialogLine == null)
            {
                // When the lookup returns null, only an error is logged and nothing is queued
                // inside the group.
                Utilities.LogError("UsePickUpObject(" + currentObject.name + ") useDefaultLine BUT there isn't one assigned! Skipping action.");
            }
            else if (string.IsNullOrEmpty(currentDialogLine.GetActiveLanguageLineFromGamePrefs()))
            {
                string errorLog = "UsePickUpObject(" + currentObject.name + ") useDefaultLine BUT there isn't one assigned! - ";
                if (selectedAction == InteractionTypes.CombineObject)
                {
                    errorLog = errorLog + selectedAction.ToString() + " with " + secondaryObject.name;
                }
                else if (selectedAction == InteractionTypes.UsePickUpObject)
                {
                    errorLog = errorLog + selectedAction.ToString() + ".";
                }

                Utilities.LogError(errorLog);

                // A line that exists but has no text in the active language is logged, with the
                // secondary object's name for combines. The actor then plays the generic reaction,
                // so the player still sees a response.
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.ReactionAction, currentObject, secondaryObject, PlayerActionAnims.Reaction_ThatMakesNoSenseSet);
            }
            else
            {
                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SaySingleThoughtAction, currentDialogLine);
            }

        }
        // --------------------------------------
        ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.GroupSelectedActions, PlayerActionParameter.End);

        // Only combinations are written to the actor log. Plain uses are not logged.
        if (selectedAction == InteractionTypes.CombineObject)
        {
            ToolsLogs.WriteActorLog(playerProperties.currentActorContent, "Use Action [" + selectedAction.ToString() + "] " + ToolsObject.GetObjectName(currentObject, ToolsObject.NameType.LogLine) + " and " + ToolsObject.GetObjectName(secondaryObject, ToolsObject.NameType.LogLine) + ".");
        }

    }

    /// <summary>
    /// Chooses what happens when the acting actor offers selectedObject to selectedActor. Branches
    /// may queue a dialog or reaction directly, forward a click to navigation, set a story flag, or
    /// fill selectedLine or newLine. The tail then wraps a filled line in the per-actor fail or
    /// success dialog. selectedActor must carry Player_Properties.
    /// </summary>
    public void CombineObjectWithActor(Transform selectedObject, Transform selectedActor)
    {
        Obj_Properties_Class currentObjectProperties = selectedObject.GetComponent<Obj_Properties_Class>();
        Player_Properties secondaryActorProperties = selectedActor.GetComponent<Player_Properties>();

        // --------------------------------------
        ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.GroupSelectedActions, PlayerActionParameter.Start);
        // --------------------------------------

        DialogLine selectedLine = new DialogLine();
        DialogLine newLine = new DialogLine();

        // Only Wife, Cop and Father are handled. Any other actor value queues nothing between the
        // group markers, and both lines stay empty.
        switch (secondaryActorProperties.actor)
        {
            // Wife
            case Manager.Actors.Wife:

                // Dinner
                if (manager.apartmentManager.dinnerItemsList.Contains(currentObjectProperties) && manager.storyWife.PrepareDinnerStory.isStarted && !manager.storyWife.DinnerWithAaronStory.isStarted && !manager.storyWife.knowsCopIsHome.state && !manager.storyWife.gaveUpDinner.state)
                {
                    // A dinner item during dinner preparation wins over every other wife rule.
                    // This holds only while dinner with Aaron has not started, the wife does not
                    // know the cop is home, and dinner has not been given up.
                    selectedLine = ToolsDialog.GetDialogLineFromID(ActorLineID.giveWifeDinnerItem);
                }
                // Event requires giving the object to the actor
                else if (ToolsTasks.IsStoryInProgress(manager.storyWife.WaitForCopArrivalStory, manager.actorWifeProperties.currentActorContent))
                {
                    // While the wife is waiting for the cop, any offered object opens that dialog
                    // instead of an item-specific response.
                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.TalkToAction, manager.actorWife, manager.dialogManager.startDialogWife_waitForCopArrival);
                }
                else
                {
                    if (ToolsTasks.IsStoryInProgress(manager.storyWife.ReactToDoorbellStory, manager.actorWifeProperties.currentActorContent) || ToolsTasks.IsStoryInProgress(manager.storyWife.AnswerDoorStory, manager.actorWifeProperties.currentActorContent))
                    {
                        // During the doorbell or answer-door stories, only the paper clipping, the
                        // pocket watch and a knife are considered. Anything else gets "not the
                        // right time".
                        if (currentObjectProperties != manager.apartmentManager.objPaperClipping && currentObjectProperties != manager.apartmentManager.objPocketWatch && currentObjectProperties.baseDescription.objectID != ObjectID.Knife)
                        {
                            ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.TalkToAction, manager.actorWife, manager.dialogManager.notTheRightTime);
                            // This break leaves the actor switch, because that switch is the
                            // innermost one enclosing it. The per-object switch is skipped, and
                            // the tail runs with selectedLine and newLine still empty.
                            break;
                        }
                    }

                    switch (currentObjectProperties.baseDescription.objectID)
                    {
                        // 01 - Keys
                        case ObjectID.Keys:
                            selectedLine = ToolsDialog.GetDialogLineFromID(ActorLineID.giveWifeKeys);
                            break;

                        // 02 - Baby Clothes
                        // 09 - Present
                        case ObjectID.BabyClothes:
                        case ObjectID.Present:

                            // While the cop is interrogating Aaron, showing clothes or the present
                            // is routed to the cop. The reasoning dialog is used in the three
                            // innocence-related cop stories, a busy reaction when the cop is
                            // outside, and the interrogation dialog otherwise.
                            if (manager.storyCop.isInterrogatingAaron.state)
                            {
                                if (manager.actorCopProperties.currentActorContent.currentStory == manager.storyCop.ReactToSarahInnocenceStory || 
                                    manager.actorCopProperties.currentActorContent.currentStory == manager.storyCop.CheckPhotoInFridgeStory ||
                                    manager.actorCopProperties.currentActorContent.currentStory == manager.storyCop.BelieveSarahInnocenceStory)
                                {
                                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.TalkToAction, manager.actorCop, manager.dialogManager.startDialogWife_Reasoning);

                                }
                                else if (manager.actorCopProperties.isInsideApartment.state == false)
                                {
                                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.ReactionAction, manager.actorWife, PlayerActionAnims.Reaction_ActorBusy);
                                }
                                else
                                {
                                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.TalkToAction, manager.actorCop, manager.dialogManager.startDialogWife_Interrogation);
                                }
                            }
                            else if (currentObjectProperties.baseDescription.objectID == ObjectID.Present)
                            {
                                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.TalkToAction, manager.actorWife, manager.dialogManager.showPresentWife);
                            }
                            else if (currentObjectProperties.baseDescription.objectID == ObjectID.BabyClothes)
                            {
                                if (manager.storyPlayer.heardAboutNannyName.state && !manager.storyPlayer.knowsAaronIsKiller.state)
                                {
                                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.TalkToAction, manager.actorWife, manager.dialogManager.showBabyClothesWife_heardAboutNannyName);
                                }
                                else
                                {
                                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.TalkToAction, manager.actorWife, manager.dialogManager.showBabyClothesWife);
                                }
                            }

                            break;

                        // 05 - Handcuffs
                        case ObjectID.Handcuffs:

                            // When this component is on the player, handcuffing the wife is
                            // refused with a thought line. Any other acting actor performs the
                            // handcuff action.
                            if (this.transform == manager.actorPlayer)
                            {
                                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SaySingleThoughtAction, selectedActor, ActorLineID.actionNoNeedForHandcuffs);
                            }
                            else
                            {
                                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.HandcuffAction, selectedObject, selectedActor);
                            }

                            break;

                        // 15 - Watch
                        case ObjectID.Watch:

                            // An unconscious wife gets a thought line. After that, the
                            // interrogation routing used for the clothes applies, and only then
                            // the plain watch dialog.
                            if (manager.actorWifeProperties.isUnconscious.state)
                            {
                                // [Move] to list
                                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SaySingleThoughtAction, ActorLineID.giveWifeWatch_unconscious);
                            }
                            else if (manager.storyCop.isInterrogatingAaron.state)
                            {
                                if (manager.actorCopProperties.currentActorContent.currentStory == manager.storyCop.ReactToSarahInnocenceStory || 
                                    manager.actorCopProperties.currentActorContent.currentStory == manager.storyCop.CheckPhotoInFridgeStory ||
                                    manager.actorCopProperties.currentActorContent.currentStory == manager.storyCop.BelieveSarahInnocenceStory)
                                {
                                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.TalkToAction, manager.actorCop, manager.dialogManager.startDialogWife_Reasoning);
                                }
                                else if (manager.actorCopProperties.isInsideApartment.state == false)
                                {
                                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.ReactionAction, manager.actorWife, PlayerActionAnims.Reaction_ActorBusy);
                                }
                                else
                                {
                                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.TalkToAction, manager.actorCop, manager.dialogManager.startDialogWife_Interrogation);
                                }
                            }
                            else
                            {
                                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.TalkToAction, manager.actorWife, manager.dialogManager.showWatchWife);
                            }

                            break;

                        // 09 - Newspaper
                        case ObjectID.Newspaper:

                            if (manager.actorWifeProperties.isUnconscious.state)
                            {
                                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SaySingleThoughtAction, ActorLineID.giveWifeNewspaper_unconscious);
                            }
                            else if (manager.storyWife.knowsCopIsHome.state)
                            {
                                selectedLine = ToolsDialog.GetDialogLineFromID(ActorLineID.giveWifeNewspaper_knowsCopIsHome);
                            }
                            else
                            {
                                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.TalkToAction, manager.actorWife, manager.dialogManager.showNewspaperWife);
                            }
                            
                            break;

                        // 10 - Phone
                        case ObjectID.Phone:
                            
                            // The phone is the only wife case that fills newLine, so it alone goes
                            // through the success dialog in the tail.
                            newLine = ToolsDialog.GetDialogLineFromID(ActorLineID.giveWifePhone);

                            break;

                        // 08 - Mug
                        case ObjectID.Mug:

                            // The checks run in a fixed order. "Mine" applies during dinner. If
                            // she has not drunk, come to believe in the restart, or been
                            // confronted or confessed, the remaining checks pick between later,
                            // too late, complained about pills, empty mug, and the two thirsty
                            // dialogs. Otherwise she is not thirsty. An Empty mug offered before
                            // the doorbell story starts yields giveWifeMug_empty.
                            if (manager.storyWife.isHavingDinner.state)
                            {
                                selectedLine = ToolsDialog.GetDialogLineFromID(ActorLineID.giveWifeMug_mine);
                            }
                            else if (!manager.storyWife.drankGlassOfWater.state && !manager.storyWife.believesInRestart.state && !manager.storyWife.confrontedAboutHerPast.state && !manager.storyWife.confessedHerPast.state)
                            {
                                if (manager.storyWife.ReactToDoorbellStory.isStarted)
                                {
                                    selectedLine = ToolsDialog.GetDialogLineFromID(ActorLineID.giveWifeMug_later);
                                }
                                else if (ToolsTasks.IsStoryInProgress(manager.storyWife.GrabGlassWaterStory, manager.actorWifeProperties.currentActorContent) && manager.storyWife.selectedGlassWaterObj != null && manager.actorWifeProperties.currentInventory.Contains(manager.storyWife.selectedGlassWaterObj))
                                {
                                    selectedLine = ToolsDialog.GetDialogLineFromID(ActorLineID.giveWifeMug_tooLate);
                                }
                                else if (manager.storyWife.complainedAboutPills.state)
                                {
                                    selectedLine = ToolsDialog.GetDialogLineFromID(ActorLineID.giveWifeMug_complainedAboutPills);
                                }
                                else if (currentObjectProperties.mugVariables.currentState != Obj_Properties_Class.mugVariablesClass.mugStates.Full)
                                {
                                    selectedLine = ToolsDialog.GetDialogLineFromID(ActorLineID.giveWifeMug_empty);
                                }
                                else if (manager.actorWifeProperties.currentActorContent.currentStory == manager.storyWife.GrabGlassWaterStory)
                                {
                                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.TalkToAction, selectedObject, selectedActor, manager.dialogManager.giveWaterWifeThirsty_grabGlassWater);
                                }
                                else
                                {
                                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.TalkToAction, selectedObject, selectedActor, manager.dialogManager.giveWaterWifeThirsty);
                                }
                            }
                            else
                            {
                                selectedLine = ToolsDialog.GetDialogLineFromID(ActorLineID.giveWifeMug_notThirsty);
                            }

                            break;

                        // 11 - Pills
                        case ObjectID.Pills:
                            
                            selectedLine = ToolsDialog.GetDialogLineFromID(ActorLineID.giveWifePills);

                            break;

                        // 14 - Spoon
                        case ObjectID.Spoon:

                            if (manager.storyWife.isHavingDinner.state)
                            {
                                selectedLine = ToolsDialog.GetDialogLineFromID(ActorLineID.giveWifeSpoon);
                            }
                            else
                            {
                                selectedLine = ToolsDialog.GetDialogLineFromID(ActorLineID.giveWifeSpoon_notNow);
                            }

                            break;
                            
                        // 03 - Bowl
                        case ObjectID.Bowl:

                            if (manager.storyWife.isHavingDinner.state)
                            {
                                selectedLine = ToolsDialog.GetDialogLineFromID(ActorLineID.giveWifeBowl);
                            }
                            else
                            {
                                // Outside dinner, the bowl dialog switches to its empty variant
                                // for any plate state other than Full.
                                actorDialog showBowlDialog = manager.dialogManager.showBowlWife;
                                if (currentObjectProperties.plateVariables.currentState != Obj_Properties_Class.plateClass.plateStates.Full)
                                {
                                    showBowlDialog = manager.dialogManager.showBowlWifeEmpty;
                                }
                                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.TalkToAction, selectedObject, manager.actorWife, showBowlDialog);
                            }

                            break;

                        // Default
                        default:

                            selectedLine = ToolsDialog.GetDialogLineFromID(ActorLineID.giveWifeDefault);

                            break;

                    }
                }


                
                break;
            // Cop
            case Manager.Actors.Cop:

                switch (currentObjectProperties.baseDescription.objectID)
                {
                    // 10 - Phone
                    case ObjectID.Phone:

                        // Which dialog the cop gets depends on who owns the phone. The wife's
                        // phone opens a dialog if the cop is handcuffed or waiting for Aaron's
                        // phone, and otherwise refuses. The cop's own phone opens a dialog only
                        // while he is handcuffed.
                        if (currentObjectProperties.phoneVariables.owner == Manager.Actors.Wife)
                        {
                            if (manager.actorCopProperties.isHandcuffed.state || manager.actorCopProperties.currentActorContent.currentStory == manager.storyCop.WaitForAaronToBringPhoneStory)
                            {
                                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.TalkToAction, manager.actorCop, manager.dialogManager.showWifePhoneToCop);
                            }
                            else
                            {
                                selectedLine = ToolsDialog.GetDialogLineFromID(ActorLineID.giveCopPhone_refuse);
                                // Besides setting the refusal line, the cop is treated as
                                // left-clicked through the player's navigation, as with the other
                                // cop cases that do not accept the object.
                                playerNavigation.MouseLeftClick(selectedActor);
                            }
                        }
                        else if (currentObjectProperties.phoneVariables.owner == Manager.Actors.Cop)
                        {
                            if (manager.actorCopProperties.isHandcuffed.state)
                            {
                                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.TalkToAction, manager.actorCop, manager.dialogManager.showPhoneToCop);
                            }
                            else
                            {
                                playerNavigation.MouseLeftClick(selectedActor);
                            }
                        }

                        break;

                    // 09 - Present
                    case ObjectID.Present:

                        if (manager.actorCopProperties.isHandcuffed.state)
                        {
                            ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.TalkToAction, manager.actorCop, manager.dialogManager.showPresentToCop);
                        }
                        else
                        {
                            playerNavigation.MouseLeftClick(selectedActor);
                        }

                        break;

                    // 2 - Baby Clothes
                    case ObjectID.BabyClothes:

                        if (manager.actorCopProperties.isHandcuffed.state)
                        {
                            ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.TalkToAction, manager.actorCop, manager.dialogManager.showBabyClothesToCop);
                        }
                        else if (manager.storyPlayer.heardAboutNannyName.state && manager.actorCopProperties.currentActorContent.currentStory == manager.storyCop.CopWantsToLeaveHouseStory && manager.actorCopProperties.isInsideApartment.state && !manager.storyPlayer.livedOfficeFlashback.state)
                        {
                            // Under these four conditions, only the redemption story flag is set
                            // and no action is queued.
                            manager.storyPlayer.showBabyClothesCopRedeemed.state = true;
                        }
                        else
                        {
                            playerNavigation.MouseLeftClick(selectedActor);
                        }
                        

                        break;

                    // 05 - Handcuffs
                    case ObjectID.Handcuffs:
                        ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.HandcuffAction, selectedObject, selectedActor);
                        break;

                    // 15 - Watch
                    case ObjectID.Watch:

                        // The first condition that holds wins: waiting for the watch, then
                        // redeemed (split by the wife's current story), then handcuffed, then the
                        // plain watch dialog.
                        if (manager.storyCop.waitingForWatch.state)
                        {
                            ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.TalkToAction, manager.actorCop, manager.dialogManager.showWatchCop_waitingForAaronToGiveHimWatch);
                        }
                        else if (manager.storyCop.copIsRedeemed.state)
                        {
                            if (manager.actorWifeProperties.currentActorContent.currentStory == manager.storyWife.AskCopToWaitStory || manager.actorWifeProperties.currentActorContent.currentStory == manager.storyWife.AskAaronForWatchStory)
                            {
                                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.TalkToAction, manager.actorCop, manager.dialogManager.showWatchCop_afterRedeem_wifeWaiting);
                            }
                            else
                            {
                                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.TalkToAction, manager.actorCop, manager.dialogManager.showWatchCop_afterRedeem);
                            }
                        }
                        else if (manager.actorCopProperties.isHandcuffed.state)
                        {
                            ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.TalkToAction, manager.actorCop, manager.dialogManager.showWatchCop_Handcuffed);
                        }
                        else
                        {
                            ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.TalkToAction, manager.actorCop, manager.dialogManager.showWatchCop);
                        }

                        break;

                    // 09 - Newspaper
                    case ObjectID.Newspaper:

                        // [Move] to list
                        if (manager.storyCop.isInterrogatingAaron.state)
                        {
                            // During the interrogation, the newspaper dialog needs the player to
                            // already know about the watch. Otherwise a thought line is said.
                            if (manager.storyPlayer.knowsAboutWatch.state)
                            {
                                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.TalkToAction, manager.actorCop, manager.dialogManager.showNewspaperToCop_duringInterrogation);
                            }
                            else
                            {
                                ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.SaySingleThoughtAction, ActorLineID.giveCopNewspaper_knowsNothing);
                            }

                        }
                        else if (manager.actorCopProperties.isHandcuffed.state)
                        {
                            ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.TalkToAction, manager.actorCop, manager.dialogManager.showNewspaperToCop);
                        }
                        else
                        {
                            playerNavigation.MouseLeftClick(selectedActor);
                        }

                        break;

                    // Default
                    default:

                        selectedLine = ToolsDialog.GetDialogLineFromID(ActorLineID.giveCopDefault);

                        break;
                }

                break;

            // Father
            case Manager.Actors.Father:

                // Every object offered to the father uses the cop's default give line.
                switch (currentObjectProperties.baseDescription.objectID)
                {
                    default:

                        selectedLine = ToolsDialog.GetDialogLineFromID(ActorLineID.giveCopDefault);

                        break;
                }

                break;
        }

        //--------------------

        // Display a dynamic line
        if (!string.IsNullOrEmpty(selectedLine.GetActiveLanguageLineFromGamePrefs()))
        {
            // Here isHandcuffed belongs to the acting actor, not the cop. A handcuffed actor
            // giving to the cop gets the reasoning dialog only in the two innocence stories, and
            // the interrogation dialog otherwise.
            if (selectedActor == manager.actorCop && playerProperties.isHandcuffed.state)
            {
                if (manager.actorCopProperties.currentActorContent.currentStory == manager.storyCop.ReactToSarahInnocenceStory || manager.actorCopProperties.currentActorContent.currentStory == manager.storyCop.BelieveSarahInnocenceStory)
                {
                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.TalkToAction, manager.actorCop, manager.dialogManager.startDialogWife_Reasoning);
                }
                else
                {
                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.TalkToAction, manager.actorCop, manager.dialogManager.startDialogCop_Interrogation);
                }
            }
            else
            {
                // The wife's fail dialog is the default and is replaced only for the cop, so the
                // father also uses the wife's fail dialog.
                actorDialog giveDialogFail = manager.dialogManager.giveObjectWife_fail;
                if (selectedActor == manager.actorCop)
                {
                    giveDialogFail = manager.dialogManager.giveObjectCop_fail;
                }

                // An interrogating cop who is not compassionate ignores the item line and restarts
                // the interrogation dialog.
                if (selectedActor == manager.actorCop && manager.storyCop.isInterrogatingAaron.state && !manager.storyCop.isCompassionate.state)
                {
                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.TalkToAction, manager.actorCop, manager.dialogManager.startDialogCop_Interrogation);
                }
                else
                {
                    // The template is the first script named in the dialog's default group,
                    // fetched from the cloned script list. Writing into the clone leaves the
                    // source script list unchanged.
                    Script currentFailScript = ToolsDialog.GetScriptFromTitle(giveDialogFail.defaultScriptGroup.scriptNamesList[0], manager.clonedAllScriptsList);

                    // The chosen line is written into index 3, the fourth step, so the fail
                    // template must have at least four steps. UpdateDialogActiveScript is called
                    // before the talk action is queued, so the dialog carries this line.
                    currentFailScript.scriptStepsList[3].dialogLine = selectedLine;
                    ToolsDialog.UpdateDialogActiveScript(giveDialogFail, currentFailScript);
                    ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.TalkToAction, selectedObject, selectedActor, giveDialogFail);
                }

            }
        }
        // Display a presentable
        else if (!string.IsNullOrEmpty(newLine.GetActiveLanguageLineFromGamePrefs()))
        {
            // Mirrors the fail path, using the success template with newLine written into the same
            // fourth step.
            actorDialog giveDialogSuccess = manager.dialogManager.giveObjectWife_success;
            if (selectedActor == manager.actorCop)
            {
                giveDialogSuccess = manager.dialogManager.giveObjectCop_success;
            }

            Script currentSuccessScript = ToolsDialog.GetScriptFromTitle(giveDialogSuccess.defaultScriptGroup.scriptNamesList[0], manager.clonedAllScriptsList);
            currentSuccessScript.scriptStepsList[3].dialogLine = newLine;
            ToolsDialog.UpdateDialogActiveScript(giveDialogSuccess, currentSuccessScript);
            ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.TalkToAction, selectedObject, selectedActor, giveDialogSuccess);
        }


        // --------------------------------------
        ToolsActions.AddAction(playerProperties.currentActorContent, ActionID.GroupSelectedActions, PlayerActionParameter.End);

        // Unlike UsePickUpObject, every offer is logged, including ones that only forwarded a
        // click.
        ToolsLogs.WriteActorLog(playerProperties.currentActorContent, "Combined " + ToolsObject.GetObjectName(selectedObject, ToolsObject.NameType.LogLine) + " with actor " + ToolsObject.GetObjectName(selectedActor, ToolsObject.NameType.LogLine) + ".");
    }

    /// <summary>
    /// Maps a generic set animation to the concrete variant for the actor's posture and for where
    /// the object sits. Only the pills, stir and swap sets (with a secondary object) and the
    /// present set (without one) are mapped. Anything else returns None and logs an error.
    /// </summary>
    public PlayerActionAnims FilterAnimationForGenericAction(PlayerAction newAction)
    {

        // The incoming animation is only read. The result is returned for the caller to apply.
        PlayerActionAnims currentAnimPhase = newAction.selectedActionAnim;

        PlayerActionAnims newAnimPhase = PlayerActionAnims.None;

        // SWAP OBJECT
        Obj_Properties_Class currentObjectProperties;
        // The secondary object's parent type decides the variant. ActorUI means the object is held
        // in the inventory, and anything else means it rests on a surface.
        if (newAction.secondaryObject != null)
        {
            currentObjectProperties = newAction.secondaryObject.GetComponent<Obj_Properties_Class>();

            // SITTING
            if (playerProperties.currentPlayerState == Player_Properties.PlayerStates.SittingDown)
            {
                // SITTING - PLAYER HAS OBJECT - LAP
                if (currentObjectProperties.pickUpProperties.currentParentType == Obj_Properties_Class.PickUpParent.ActorUI)
                {
                    // For a held object while seated, the seat detail picks the variant. For
                    // example, UsePillsSet at a table gives UsePillsSitTableInventory. A seat
                    // detail other than table, chair or couch leaves None.
                    if (playerProperties.currentPlayerStateDetail == Player_Properties.PlayerStateDetails.SittingDownTable)
                    {
                        if (currentAnimPhase == PlayerActionAnims.UsePillsSet)
                        {
                            newAnimPhase = PlayerActionAnims.UsePillsSitTableInventory;
                        }
                        else if (currentAnimPhase == PlayerActionAnims.StirMugWaterSet)
                        {
                            newAnimPhase = PlayerActionAnims.StirMugWaterSitTableInventory;
                        }
                        else if (currentAnimPhase == PlayerActionAnims.SwapMugWater)
                        {
                            newAnimPhase = PlayerActionAnims.SwapMugWaterSitTableInventory;
                        }
                    }
                    else if (playerProperties.currentPlayerStateDetail == Player_Properties.PlayerStateDetails.SittingDownChair)
                    {
                        if (currentAnimPhase == PlayerActionAnims.UsePillsSet)
                        {
                            newAnimPhase = PlayerActionAnims.UsePillsSitChairInventory;
                        }
                        else if (currentAnimPhase == PlayerActionAnims.StirMugWaterSet)
                        {
                            newAnimPhase = PlayerActionAnims.StirMugWaterSitChairInventory;
                        }
                        else if (currentAnimPhase == PlayerActionAnims.SwapMugWater)
                        {
                            newAnimPhase = PlayerActionAnims.SwapMugWaterSitChairInventory;
                        }
                    }
                    else if (playerProperties.currentPlayerStateDetail == Player_Properties.PlayerStateDetails.SittingDownCouch)
                    {
                        if (currentAnimPhase == PlayerActionAnims.UsePillsSet)
                        {
                            newAnimPhase = PlayerActionAnims.UsePillsSitCouchLeftInventory;
                        }
                        else if (currentAnimPhase == PlayerActionAnims.StirMugWaterSet)
                        {
                            newAnimPhase = PlayerActionAnims.StirMugWaterSitCouchLeftInventory;
                        }
                        else if (currentAnimPhase == PlayerActionAnims.SwapMugWater)
                        {
                            newAnimPhase = PlayerActionAnims.SwapMugWaterSitCouchLeftInventory;
                        }
                        

                        // The couch-left variant is assigned first and then overwritten when the
                        // actor's sit pivot is named TriggerRightSide. The order matters: the
                        // right-side check must come after the left default.
                        if (playerInteractions.currentSitObject.GetComponent<Obj_Properties_Class>().GetActorCurrentSitPivotProperties(this.transform).objPivot.name == "TriggerRightSide")
                        {
                            if (currentAnimPhase == PlayerActionAnims.UsePillsSet)
                            {
                                newAnimPhase = PlayerActionAnims.UsePillsSitCouchRightInventory;
                            }
                            else if (currentAnimPhase == PlayerActionAnims.StirMugWaterSet)
                            {
                                newAnimPhase = PlayerActionAnims.StirMugWaterSitCouchRightInventory;
                            }
                            else if (currentAnimPhase == PlayerActionAnims.SwapMugWater)
                            {
                                newAnimPhase = PlayerActionAnims.SwapMugWaterSitCouchRightInventory;
                            }
                        }

                    }
                }
                else
                {
                    // For an object on a surface while seated, the seat detail is not checked. The
                    // _Close variant is used when the object sits in the seat's glass slot. This
                    // reads currentSitObject, so a seat must be set.
                    if (currentAnimPhase == PlayerActionAnims.UsePillsSet)
                    {
                        if (currentObjectProperties.pickUpProperties.objParentSlot == playerInteractions.currentSitObject.GetComponent<Obj_Properties_Class>().sitProperties.glassTrigger)
                        {
                            newAnimPhase = PlayerActionAnims.UsePillsSitTableDropSurface_Close;
                        }
                        else
                        {
                            newAnimPhase = PlayerActionAnims.UsePillsSitTableDropSurface;
                        }
                    }
                    else if (currentAnimPhase == PlayerActionAnims.StirMugWaterSet)
                    {
                        if (currentObjectProperties.pickUpProperties.objParentSlot == playerInteractions.currentSitObject.GetComponent<Obj_Properties_Class>().sitProperties.glassTrigger)
                        {
                            newAnimPhase = PlayerActionAnims.StirMugWaterSitTableDropSurface_Close;
                        }
                        else
                        {
                            newAnimPhase = PlayerActionAnims.StirMugWaterSitTableDropSurface;
                        }
                    }
                    else if (currentAnimPhase == PlayerActionAnims.SwapMugWater)
                    {
                        if (currentObjectProperties.pickUpProperties.objParentSlot == playerInteractions.currentSitObject.GetComponent<Obj_Properties_Class>().sitProperties.glassTrigger)
                        {
                            newAnimPhase = PlayerActionAnims.SwapMugWaterSitTableDropSurface_Close;
                        }
                        else
                        {
                            newAnimPhase = PlayerActionAnims.SwapMugWaterSitTableDropSurface;
                        }
                    }
                }
                
            }
            else
            {
                // When standing, only the held-or-surface split matters. For example,
                // StirMugWaterSet with the mug on a surface gives StirMugWaterStandingDropSurface.
                if (currentObjectProperties.pickUpProperties.currentParentType == Obj_Properties_Class.PickUpParent.ActorUI)
                {
                    if (currentAnimPhase == PlayerActionAnims.UsePillsSet)
                    {
                        newAnimPhase = PlayerActionAnims.UsePillsStandingInventory;
                    }
                    else if (currentAnimPhase == PlayerActionAnims.StirMugWaterSet)
                    {
                        newAnimPhase = PlayerActionAnims.StirMugWaterStandingInventory;
                    }
                    else if (currentAnimPhase == PlayerActionAnims.SwapMugWater)
                    {
                        newAnimPhase = PlayerActionAnims.SwapMugWaterStandingInventory;
                    }
                }
                else
                {
                    if (currentAnimPhase == PlayerActionAnims.UsePillsSet)
                    {
                        newAnimPhase = PlayerActionAnims.UsePillsStandingDropSurface;
                    }
                    else if (currentAnimPhase == PlayerActionAnims.StirMugWaterSet)
                    {
                        newAnimPhase = PlayerActionAnims.StirMugWaterStandingDropSurface;
                    }
                    else if (currentAnimPhase == PlayerActionAnims.SwapMugWater)
                    {
                        newAnimPhase = PlayerActionAnims.SwapMugWaterStandingDropSurface;
                    }
                }
            }

        }
        else
        {
            // Without a secondary object, only the present set is mapped. The one call in this
            // class that queues OpenPresentSet passes no secondary object. At a table, a present
            // lying on a drop surface gets the grab variant.
            if (currentAnimPhase == PlayerActionAnims.OpenPresentSet)
            {
                if (playerProperties.currentPlayerState == Player_Properties.PlayerStates.SittingDown)
                {
                    if (playerProperties.currentPlayerStateDetail == Player_Properties.PlayerStateDetails.SittingDownTable)
                    {
                        if (newAction.selectedObject.GetComponent<Obj_Properties_Class>().pickUpProperties.currentParentType == Obj_Properties_Class.PickUpParent.DropSurface)
                        {
                            newAnimPhase = PlayerActionAnims.OpenPresent_SitTable_Grab;
                        }
                        else
                        {
                            newAnimPhase = PlayerActionAnims.OpenPresent_SitTable;
                        }
                        
                    }
                    else
                    {
                        newAnimPhase = PlayerActionAnims.OpenPresent_Sit;
                    }
                }
                else
                {
                    newAnimPhase = PlayerActionAnims.OpenPresent_Standing;
                }
            }
        }

        // None is still returned after logging, so callers receive None for any unmapped
        // combination.
        if (newAnimPhase == PlayerActionAnims.None)
        {
            Debug.LogError("FilterAnimationForGenericAction(" + currentAnimPhase.ToString() + ") ERROR: Could not find a child playerActionAnim!");
        }

        return newAnimPhase;
    }

}
