using UnityEngine;

public partial class Story_Wife : MonoBehaviour
{
    // ActorPropertyManager is called on Update: it turns what the wife sees and the state of the apartment into her properties
    // (the twin of Story_Cop.ActorPropertyManager). Properties that the story graphs don't use stay null and are skipped.
    void ActorPropertyManager()
    {
        if (currentBusyDoorTrigger != null)
        {
            if (ToolsActors.FindActorsAtSelectedPos(manager.actorWife, manager.allActiveSceneActors, currentBusyDoorTrigger.position) == null)
            {
                SetWifeProperty(waitingForBusyDoor, false);
                currentBusyDoorTrigger = null;
            }
            else
            {
                SetWifeProperty(waitingForBusyDoor, true);
            }
        }
        else
        {
            SetWifeProperty(waitingForBusyDoor, false);
        }

        // A locked door in her way (HitLockedDoor): the bathroom's starts her reaction to it, as the cop's does his.
        if (playerProperties.hitLockedDoor != null)
        {
            if (playerProperties.hitLockedDoor.doorProperties.location == Manager.currentLocation.Bathroom)
            {
                SetWifeProperty(hitBathroomLockedDoor, true);
            }
            playerProperties.hitLockedDoor = null;
        }

        bool seesAaron = playerProperties.actorsInSight.Contains(manager.actorPlayer);
        PlayerActions aaronAction = manager.actorPlayerInteractions.activeActionInteraction.activePlayerAction;

        SetWifeProperty(wifeHasAaronInSight, seesAaron);
        SetWifeProperty(wifeSeesCopInsideApartment, manager.actorCop != null && playerProperties.actorsInSight.Contains(manager.actorCop) && manager.storyCop.copInsideApartment != null && manager.storyCop.copInsideApartment.state);
        SetWifeProperty(wifeIsDruggedOut, playerProperties.isGettingDrugged.state && playerProperties.isGettingDrugged.total == 0);
        SetWifeProperty(isBeingHandcuffed, playerInteractions.activeActionInteraction.activePlayerAction == PlayerActions.IsBeingHandcuffed);
        SetWifeProperty(isHavingDinner, DinnerWithAaronStory != null && DinnerWithAaronStory.isStarted);

        SetWifeProperty(seeAaronBeingHandcuffed, seesAaron && aaronAction == PlayerActions.IsBeingHandcuffed);
        SetWifeProperty(seesAaronBeingElectrocuted, seesAaron && aaronAction == PlayerActions.IsBeingElectrocuted);
        SetWifeProperty(seeAaronPassOut, seesAaron && manager.actorPlayerProperties.isUnconscious.state);
        SetWifeProperty(seeAaronDying, seesAaron && manager.actorPlayerProperties.isDead.state);
        SetWifeProperty(seeAaronLeaveApartment, seesAaron && !manager.actorPlayerProperties.isInsideApartment.state);

        if (manager.apartmentManager != null)
        {
            Obj_Properties_Class switchBedroom = manager.apartmentManager.switchBedroom;
            Obj_Properties_Class switchLivingRoom = manager.apartmentManager.switchLivingRoom;
            SetWifeProperty(bedroomLightIsOn, switchBedroom != null && switchBedroom.switchProperties.switchActive);
            SetWifeProperty(livingRoomLightIsOn, switchLivingRoom != null && switchLivingRoom.switchProperties.switchActive);
        }

        // The evening: she welcomes Aaron once she knows he is home; dinner follows his question (or her telling him) about it;
        // he sits down at the kitchen table when she calls him; he opens her present (it turns into the baby clothes); the
        // song on the radio after dinner; making love on the bed.
        SetWifeProperty(wantsToWelcomeAaron, (aaronSaidHeIsHome.state || wifeKnowsAaronIsHome.state) && playerProperties.isInsideApartment.state);
        SetWifeProperty(aaronAskedForDinner, toldAaronAboutDinner.state);
        Transform aaronSeat = manager.actorPlayerInteractions.currentSitObject;
        SetWifeProperty(aaronSittingDownAtDinnerTable, aaronSeat != null && aaronSeat.GetComponent<Obj_Properties_Class>().sitProperties.type == Obj_Properties_Class.SitType.Table);
        Story currentStory = playerProperties.currentActorContent.currentStory;
        if (manager.apartmentManager != null)
        {
            SetWifeProperty(aaronOpenedPresent, manager.apartmentManager.objPresent.baseDescription.objectID == ObjectID.BabyClothes);
            SetWifeProperty(realizeSpecialSongPlaying, manager.apartmentManager.objRadio.audioProperties.isPlaying && startedDinnerWithAaron.state && (currentStory == HappyWithPregnancyStory || currentStory == IdleStory));
        }
        SetWifeProperty(isMakingLove, playerInteractions.activeActionInteraction.activePlayerAction == PlayerActions.MakeLove);

        if (manager.currentFlower != null)
        {
            SetWifeProperty(seeBrokenFlower, manager.currentFlower.flowerVariables.plantState == Obj_Properties_Class.PlantState.Broken && playerProperties.LineOfSight(manager.currentFlower.transform));
        }
    }

    private void SetWifeProperty(ActorProperty selectedProperty, bool state)
    {
        if (selectedProperty != null)
            selectedProperty.state = state;
    }
}
