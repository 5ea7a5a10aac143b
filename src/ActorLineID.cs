/*
 * Lists every world and action line id as one flat enum with no explicit values, so each member
 * equals its position counted from None at 0, and the last one, Emotion_Cop_Work_Struggle, is 472.
 * The #region blocks and // headings only group names in the editor and change no value.
 * [Serializable] lets Unity's serializer store fields of this type, and it keeps enum fields as
 * integers. Inserting, removing or reordering a member therefore renumbers every member after it
 * in any data that holds these as integers, while adding a member at the end leaves existing
 * values alone.
 */
using System;

/// <summary>
/// SerializableAttribute comes from the System namespace, which is why the using directive above is
/// needed.
/// </summary>
[Serializable]
/// <summary>ID for all world and action lines triggered by actions.</summary>
public enum ActorLineID
{
    /// <summary>
    /// None is 0, so default(ActorLineID) and any unassigned field of this type read as None;
    /// casting an int outside 0 to 472 still compiles but gives an unnamed value for which
    /// Enum.IsDefined returns false.
    /// </summary>
    None,
    #region orderAaronToLeaveRoom
    /// <summary>
    /// First real id, value 1: the three room-suffixed members take 1 to 3, and the numbered ones
    /// after them take 4 to 6.
    /// </summary>
    orderAaronToLeaveRoom_Bathroom,
    orderAaronToLeaveRoom_Bedroom,
    orderAaronToLeaveRoom_LivingRoom,
    orderAaronToLeaveRoom02,
    orderAaronToLeaveRoom03,
    orderAaronToLeaveRoom04,
    #endregion
    #region actorWhisper
    #region door
    /// <summary>
    /// Regions nest here (actorWhisper holds door and interactions) but do not affect numbering, so
    /// this member is 7, directly after orderAaronToLeaveRoom04 at 6.
    /// </summary>
    lockOnTheOtherSide,
    #endregion
    #region interactions
    /// <summary>
    /// doorLocked through fullObject take 8 to 11.
    /// </summary>
    doorLocked,
    doorObjectBusy,
    doorLockedCorridor,
    fullObject,
    #endregion
    #endregion
    #region useVentilation
    /// <summary>
    /// Value 12; a region that holds a single member only groups it.
    /// </summary>
    useVentilation_Locked,
    #endregion
    #region proveRestart
    #region Null
    /// <summary>
    /// The Null block runs from 13 to 31, one member per object name; a member added at its end
    /// would take 32 and push proveRestartThunder_Default and everything after it up by one.
    /// </summary>
    proveRestartNull_BabyClothes,
    proveRestartNull_Bowl,
    proveRestartNull_Candle,
    proveRestartNull_Keys,
    proveRestartNull_Knife,
    proveRestartNull_Phone,
    proveRestartNull_Pills,
    proveRestartNull_Spoon,
    proveRestartNull_Bed,
    proveRestartNull_ArmChair,
    proveRestartNull_Chair,
    proveRestartNull_Couch,
    proveRestartNull_Painting,
    proveRestartNull_Radio,
    proveRestartNull_Sink,
    proveRestartNull_Switch,
    proveRestartNull_ToiletFlush,
    proveRestartNull_Window,
    proveRestartNull_Flower,
    #endregion
    #region Thunder
    /// <summary>
    /// The five Thunder members are 32 to 36, in the order written.
    /// </summary>
    proveRestartThunder_Default,
    proveRestartThunder_LessMinute,
    proveRestartThunder_LessHalfMinute,
    proveRestartThunder_AnySecond,
    proveRestartThunder_WaitForIt,
    #endregion
    #region Others
    /// <summary>
    /// These take 37 to 40. The text after an #endregion is ignored, because each #endregion closes
    /// the innermost open region whatever label it carries.
    /// </summary>
    proveRestart_alreadyUsedWatch,
    proveRestart_alreadyUsedStorm,
    proveRestart_alreadyUsedPresent,
    proveRestart_wifePhone,
    #endregion
    #endregion proveRestart
    #region lovemakingDialog
    #region resume
    /// <summary>
    /// The resume members take 41 to 46, alternating Owner and Joiner for each actor suffix, so the
    /// Owner members are 41, 43 and 45 and the Joiner members 42, 44 and 46; that pattern comes
    /// only from position.
    /// </summary>
    resumeDialogOwner_Player,
    resumeDialogJoiner_Player,
    resumeDialogOwner_Wife,
    resumeDialogJoiner_Wife,
    resumeDialogOwner_Cop,
    resumeDialogJoiner_Cop,
    #endregion
    #endregion
    #region restartFirstTime
    /// <summary>
    /// Value 47; the reactToActorUnconscious block after it takes 48 to 50.
    /// </summary>
    restartFirstTime,
    #endregion
    #region reactToActorUnconscious
    talkWifeUnconscious,
    talkCopUnconscious,
    talkCopDead,
    #endregion
    #region superHappy
    reactSwitchSparks,
    #endregion
    /// <summary>
    /// Sits outside any region at 52, between reactSwitchSparks (51) and the notFallAsleep pair
    /// (53, 54); a member does not need a region.
    /// </summary>
    goToSleep,
    #region notFallAsleep
    notFallAsleep,
    notFallAsleepCop,
    #endregion
    /// <summary>
    /// Value 55, followed by useLightswitch at 56.
    /// </summary>
    firstDayInside,
    #region useLightswitch
    useLightswitch,
    #endregion
    #region mirrorScene
    /// <summary>
    /// 57 and 58, the last values before the watchLocation members begin at 59.
    /// </summary>
    sarahDeadSobbing,
    playerStressedBreathing,
    #endregion
    // actorActionChats
    #region watchLocation
    #region onActor
    confessWatchLocationToCop_onActor_Husband,
    /// <summary>
    /// The onActor pair is 59 and 60; members with similar names elsewhere are separate members
    /// with their own values.
    /// </summary>
    confessWatchLocationToCop_onActor_Wife,
    #endregion
    #region onWife
    confessWatchLocationToCop_onWife,
    #endregion
    #region onPlayer
    confessWatchLocationToCop_onPlayer,
    #endregion
    #region flushed
    confessWatchLocationToCop_flushed_Wife,
    #endregion
    #region containers
    /// <summary>
    /// Two regions are both called containers, one holding _Wife members and one holding _Player
    /// members; region names may repeat, but member names must be unique within the enum.
    /// </summary>
    watchLocation_Container_Clothes_Wife,
    watchLocation_Container_Drawer_Wife,
    watchLocation_Container_Fridge_Wife,
    watchLocation_Container_MedicineCabinet_Wife,
    watchLocation_Container_ToiletSeat_Wife,
    #endregion
    #region dropSurfaces
    watchLocation_DropSurface_Counter_Wife,
    watchLocation_DropSurface_Table_Wife,
    watchLocation_DropSurface_Drawer_Wife,
    #endregion
    #region vents
    confessWatchLocation_Vent_Bedroom_Wife,
    confessWatchLocation_Vent_Bathroom_Wife,
    confessWatchLocation_Vent_Kitchen_Wife,
    #endregion
    #region containers
    /// <summary>
    /// The _Player container, drop-surface and vent members repeat the 11 _Wife members in the same
    /// order, so each _Player member is 11 above its _Wife twin:
    /// watchLocation_Container_Clothes_Wife is 64 and watchLocation_Container_Clothes_Player is 75.
    /// </summary>
    watchLocation_Container_Clothes_Player,
    watchLocation_Container_Drawer_Player,
    watchLocation_Container_Fridge_Player,
    watchLocation_Container_MedicineCabinet_Player,
    watchLocation_Container_ToiletSeat_Player,
    #endregion
    #region dropSurfaces
    watchLocation_DropSurface_Counter_Player,
    watchLocation_DropSurface_Table_Player,
    watchLocation_DropSurface_Drawer_Player,
    #endregion
    #region vents
    confessWatchLocation_Vent_Bedroom_Player,
    confessWatchLocation_Vent_Bathroom_Player,
    confessWatchLocation_Vent_Kitchen_Player,
    #endregion
    #endregion
    // actorActionChats
    startDialogWife_Busy,
    /// <summary>
    /// 87, right after startDialogWife_Busy at 86; the repeated // actorActionChats heading above
    /// them is a plain comment and changes no value.
    /// </summary>
    startDialogCop_Busy,
    noMoreQuestionsCop,
    noMoreQuestionsWife,
    // actorActionWorld
    actionCantUseGun,
    #region locks
    /// <summary>
    /// The locks, handcuffs and useClosetNoSpace members run from 91 to 96, straight on from
    /// actionCantUseGun at 90.
    /// </summary>
    actionLockIsBroken,
    actionBoltLockBroken,
    #endregion
    #region handcuffs
    actionAlreadyHandcuffed,
    actionCutHandcuffsFirst,
    actionNoNeedForHandcuffs,
    #endregion
    useClosetNoSpace,
    // actorHeartChats
    stabWifeUnconscious,
    // actorOnActorResponses
    reactCopBreakDoor,
    // actorRestartDialogs
    waitInCloset01,
    /// <summary>
    /// waitInCloset01 to 03 are 99 to 101; a run like this stays numerically adjacent only while
    /// nothing is inserted between its members.
    /// </summary>
    waitInCloset02,
    waitInCloset03,
    callWifeToStab,
    askedWifeAboutBook_After,
    // actorResponses
    #region give
    #region cop
    giveCopNewspaper_knowsNothing,
    /// <summary>
    /// The give region nests cop and wife subregions; give ids run from
    /// giveCopNewspaper_knowsNothing at 104 to giveWifeDefault at 123.
    /// </summary>
    giveCopPhone_refuse,
    giveCopDefault,
    #endregion
    #region wife
    #region newspaper
    giveWifeNewspaper_knowsCopIsHome,
    giveWifeNewspaper_unconscious,
    #endregion
    giveWifeWatch_unconscious,
    giveWifeDinnerItem,
    #region keys
    giveWifeKeys,
    #endregion
    #region phone
    giveWifePhone,
    #endregion
    #region mug
    /// <summary>
    /// The six mug members are 113 to 118, in the order written.
    /// </summary>
    giveWifeMug_mine,
    giveWifeMug_later,
    giveWifeMug_tooLate,
    giveWifeMug_empty,
    giveWifeMug_notThirsty,
    giveWifeMug_complainedAboutPills,
    #endregion
    #region pills
    giveWifePills,
    #endregion
    #region spoon
    giveWifeSpoon,
    giveWifeSpoon_notNow,
    #endregion
    #region bowl
    giveWifeBowl,
    #endregion
    giveWifeDefault,
    #endregion
    #endregion
    /// <summary>
    /// Value 124; it comes after both give regions close, so it is outside them.
    /// </summary>
    useRevolverInInventoryItem,
    #region unconscious
    #region wife
    /// <summary>
    /// Unconscious members: the wife variants are 125 to 128 and the cop variants 129 and 130.
    /// </summary>
    wifeUnconsciousIsShot,
    wifeUnconsciousIsElectrocuted,
    wifeUnconsciousIsDruggedOut,
    wifeUnconsciousIsStabbed,
    #endregion
    #region cop
    copUnconsciousIsDead,
    copUnconsciousIsElectrocuted,
    #endregion
    #endregion
    // actorResponseChains
    wifeIsInnocent,
    reactToPastItem01,
    reactToPastItem02,
    wifeWait,
    leaveBathroom,
    #region react Thunder
    /// <summary>
    /// reactThunder01 and 02 are 136 and 137.
    /// </summary>
    reactThunder01,
    reactThunder02,
    #endregion actorHeartChats
    #region interjectThirsty
    checkForWater,
    honeyReactionWater,
    #endregion
    reactBathroomDoorClosed,
    lookForAaron01,
    lookForAaron02,
    #region actorHeartChats
    #region realizePresentMissing
    /// <summary>
    /// lookForAaron03 and 04 (143, 144) sit in a different region from 01 and 02 (141, 142), but
    /// the four values stay consecutive.
    /// </summary>
    lookForAaron03,
    lookForAaron04,
    realizeMissingPresent,
    realizeMissingPresentDrawer,
    #endregion realizePresentMissing
    #endregion actorHeartChats
    /// <summary>
    /// Value 147; the three // headings below it have no members under them, so
    /// callAaronLookForAaron follows at 148.
    /// </summary>
    genericGreet,
    // actorSingleResponses
    // actorOwnLineResponses
    // actorResponsesPlayAnims
    callAaronLookForAaron,
    callAaronComplaintDinner,
    // actorResponseReactions
    noMorePatience,
    /// <summary>
    /// thankYou through whatIsIt take 151 to 159.
    /// </summary>
    thankYou,
    whereYouGoing,
    happyWithPregancy,
    mugIsFilled,
    complaintLightBedroom01,
    complaintLightBedroom02,
    goToSleep01,
    goToSleep02,
    whatIsIt,
    // actorLooksStares
    #region actorsEndinput
    ignoreVentOpening,
    /// <summary>
    /// reactToVent01 to 03 are 161 to 163, after ignoreVentOpening at 160.
    /// </summary>
    reactToVent01,
    reactToVent02,
    reactToVent03,
    #endregion
    reactToStopVent01,
    reactToStopVent02,
    // actorsQuips
    foundPastItem,
    closeFrontDoor01,
    closeFrontDoor02,
    closeFrontDoor03,
    /// <summary>
    /// reactCopInside01 to 05 are 170 to 174, and reactCopInside06 is 175 under the next heading;
    /// the heading splits the run visually but not its numbering.
    /// </summary>
    reactCopInside01,
    reactCopInside02,
    reactCopInside03,
    reactCopInside04,
    reactCopInside05,
    // actorSpeakAticipation
    reactCopInside06,
    reactToDoorbell01,
    #region actorSingleResponses
    reactToDoorbell02,
    reactToDoorbell03,
    reactToDoorbell04,
    reactToDoorbell05,
    reactToDoorbell06,
    #endregion
    // actorDialogChains
    answerDoor,
    /// <summary>
    /// The // actorDialogChains heading appears three times; answerDoor is 182, and the members
    /// after it continue without a gap to 186.
    /// </summary>
    refuseAnswerDoor01,
    refuseAnswerDoor02,
    callAaronScared_Handcuffed,
    callAaronScared_Electrocuted,
    // actorOwnLineResponses
    panicAtBeingHandcuffed01,
    /// <summary>
    /// panicAtBeingHandcuffed01 is 187, and the five panicAtAaronHandcuffed members are 188 to 192.
    /// </summary>
    panicAtAaronHandcuffed01,
    panicAtAaronHandcuffed02,
    panicAtAaronHandcuffed03,
    panicAtAaronHandcuffed04,
    panicAtAaronHandcuffed05,
    // actorDialogChains
    happyAaronRecovered,
    // actorContextChains
    needToSitDownRestart,
    needToSitDownInnocent,
    // interjectBelieveRestart
    believeInRestartSit01,
    believeInRestartSit02,
    // interjectSheIsInnocent
    knowSheIsInnocent01,
    knowSheIsInnocent02,
    // actorDialogChains
    askAaronForWatch,
    askCopWait,
    wifeImpressed,
    reactAaronCloset01,
    reactAaronCloset02,
    reactAaronCloset03,
    reactAaronCloset04,
    reactAaronCloset05,
    reactAaronCloset06,
    reactToMusic01,
    reactToMusic02,
    reactToMusic03,
    waitingMakeLove,
    reactBusyObject01,
    reactBusyObject02,
    reactBusyObject03,
    praiseTableIntro,
    praiseTableHalf,
    praiseTableMugs,
    praiseTablePlates,
    whereAreTheCandles,
    reactToBrokenVase_believesRestart,
    reactToBrokenVase,
    /// <summary>
    /// missingDinnerItems takes 223 to 231 and returnDinnerItems 232 to 238. Only
    /// missingDinnerItems has Water and WaterOne, so twins with the same suffix are not a fixed
    /// distance apart: the Mugs pair is 224 and 233, the Spoon pair 231 and 238.
    /// </summary>
    missingDinnerItems_Default,
    missingDinnerItems_Mugs,
    missingDinnerItems_Mug,
    missingDinnerItems_Water,
    missingDinnerItems_WaterOne,
    missingDinnerItems_Plates,
    missingDinnerItems_Plate,
    missingDinnerItems_Spoons,
    missingDinnerItems_Spoon,
    returnDinnerItems_Default,
    returnDinnerItems_Mugs,
    returnDinnerItems_Mug,
    returnDinnerItems_Plates,
    returnDinnerItems_Plate,
    returnDinnerItems_Spoons,
    returnDinnerItems_Spoon,
    wrongDinnerMood_noMusic,
    wrongDinnerMood_noMusicNoLights,
    wrongDinnerMood_tooMuchLight,
    wrongDinnerMood_noLights,
    passOutDruggedGroanWife,
    passOutDruggedGroanPlayer,
    fallOnFloorPainPlayer,
    fallOnFloorPainWife,
    // actorKnifeAttackChat
    knifeAttack_Wife_02_End,
    /// <summary>
    /// The knifeAttack_Wife members run from _02_End at 247 to _04_End at 249.
    /// </summary>
    knifeAttack_Wife_03_End,
    knifeAttack_Wife_04_End,
    WifeReact_RelaxedSigh_Set,
    WifeReact_Laughing_Set,
    /// <summary>
    /// WifeReact_Laughing_01 to _05 are 252 to 256, after the two _Set members at 250 and 251.
    /// </summary>
    WifeReact_Laughing_01,
    WifeReact_Laughing_02,
    WifeReact_Laughing_03,
    WifeReact_Laughing_04,
    WifeReact_Laughing_05,
    copHandcuffActor,
    answerPhoneReaction,
    interruptAnswerPhone,
    // copHouse
    searchHouse01,
    /// <summary>
    /// searchHouse01 to 06 are 260 to 265.
    /// </summary>
    searchHouse02,
    searchHouse03,
    searchHouse04,
    searchHouse05,
    searchHouse06,
    searchBathroom01,
    searchBathroom02,
    searchBathroomEnough,
    introductionToWife,
    interrogateNoMorePatience,
    arrestBothImmediately01,
    arrestBothImmediately02,
    stopAaronAfterSarah,
    holdRightThere,
    stopAaronFromGettingUp,
    reactSarahInnocence,
    waitAaronConfess,
    startLeaveHouse01,
    startLeaveHouse02,
    reactKnifeAttackFail,
    killAaronHandcuffed01,
    askForWatch,
    waitAaronToLeaveLocation,
    prepareRoomWife,
    copSurprisedReaction,
    searchApartment_JustUs,
    copAskActorToStop,
    reactToBusyDoorCop,
    aaronCooperates,
    // copApartment
    copWantsLeaveHouse01,
    copWantsLeaveWifeWait,
    copWantsLeaveHouse02,
    #region copShooting
    /// <summary>
    /// The copShooting region holds 293 to 303; its #endregion closes it by position, not by its
    /// label.
    /// </summary>
    reactBeingShot,
    reactBeingShotDamage,
    reactBeingShotArm,
    reactBeingShotLeg,
    afraidBeingShot01,
    afraidBeingShot02,
    afraidBeingShot03,
    afraidBeingShotDead,
    reactAaronLeaving01,
    reactAaronLeaving02,
    reactCopsArriving,
    #endregion copShooting
    husbandIsHome,
    copGrabsWatchVent,
    seePhotoInFridge,
    noPhotoInFridge,
    copElectrocutedGetUp,
    copElectrocutedGetUp_Bleeding,
    // actorWorldLines
    unconsciousBreathing,
    // actorPhoneLines
    #region cellphone
    ReactToAaronUsingPhone,
    /// <summary>
    /// ReactToAaronUsingPhone and this member are 311 and 312.
    /// </summary>
    ReactToAaronUsingPhone_TrustAaron,
    #endregion
    // Generic responses
    #region genericResponses
    #region action
    #region doesntIgnore
    #region passive
    Reaction_ThatMakesNoSense_01,
    /// <summary>
    /// genericResponses nests several levels of subregions; Reaction_ThatMakesNoSense_01 is 313,
    /// and the Reaction_ members end at 338.
    /// </summary>
    Reaction_ThatMakesNoSense_02,
    Reaction_ThatMakesNoSense_03,
    Reaction_ThatMakesNoSense_04,
    Reaction_ThatMakesNoSense_05,
    Reaction_ThatMakesNoSense_06,
    #endregion
    #region arrogant
    Reaction_WhyWouldIDoThat_01,
    Reaction_WhyWouldIDoThat_02,
    Reaction_WhyWouldIDoThat_03,
    Reaction_WhyWouldIDoThat_04,
    #endregion
    #region Afraid
    Reaction_NotDoingThat_01,
    Reaction_NotDoingThat_02,
    Reaction_NotDoingThat_03,
    Reaction_NotDoingThat_04,
    #endregion Afraid
    #endregion doesntIgnore
    #region doesIgnore
    #region passive
    /// <summary>
    /// ThatWontWork_01 to 06 are 327 to 332. Each Reaction_ group is one consecutive run, but the
    /// groups differ in length: six, four, four, six and six.
    /// </summary>
    Reaction_ThatWontWork_01,
    Reaction_ThatWontWork_02,
    Reaction_ThatWontWork_03,
    Reaction_ThatWontWork_04,
    Reaction_ThatWontWork_05,
    Reaction_ThatWontWork_06,
    #endregion
    #region arrogant
    Reaction_CantDoItRightNow_01,
    Reaction_CantDoItRightNow_02,
    Reaction_CantDoItRightNow_03,
    Reaction_CantDoItRightNow_04,
    Reaction_CantDoItRightNow_05,
    Reaction_CantDoItRightNow_06,
    #endregion
    #region action
    /// <summary>
    /// From here to UseVentilationTooDark at 382, members sit in regions nested deep inside
    /// genericResponses; nesting depth has no bearing on their values.
    /// </summary>
    actorMaleBreathingHeavily,
    actorMaleShockPain,
    copSuffocatesHusband,
    Suicide_Fail_Start,
    Suicide_Fail_End,
    Suicide_Success_01_Start,
    Suicide_Success_02_Start,
    stabSelf_01,
    stabSelf_02,
    stabSelf_03,
    stabSelf_04,
    #region eyeballs
    actorFunnyLaugh,
    actorGruntPain,
    actorWifeHumming,
    actorWifeHumming_Dinner,
    actorWifeCrying,
    actorWifeSleeping,
    actorKiss,
    actorKiss_Medium,
    actorKiss_Long,
    actorKiss_Cheek,
    #region actionReactions
    actorMaleHeyGrunt,
    actorFemaleSurprised,
    actorFemaleSurprisedThunder,
    actorWifeStartled,
    actorMaleStartled,
    actorScreamFather,
    actorStruggleOffice,
    #region StruggleWithCop
    copEffortGrunt_01,
    copEffortGrunt_02,
    #endregion StruggleWithCop
    #endregion actionReactions
    #region interuptions
    interruptLineWife,
    interruptLineCop,
    interruptLineHusband,
    #endregion interuptions
    #endregion eyeballs
    #endregion action
    #region objectUse
    #region bowl
    /// <summary>
    /// The UseBowl members are 372 to 375, the pills members 376 to 378 and the switch members 379
    /// to 382.
    /// </summary>
    UseBowlGetSpoon,
    UseBowlHavePlate,
    UseBowlSitTable,
    UseBowlSitDown,
    #endregion
    #region pills
    UseMugWithPills,
    UsePillsAlreadyFull,
    UsePillsOnMug,
    #endregion
    #region switch
    StormFar,
    StormGettingCloser,
    StormHeavyRain,
    UseVentilationTooDark,
    #endregion
    #endregion objectUse

    #endregion passive
    #endregion doesIgnore
    #endregion arragant
    #region emotions
    #region Wife
    #region Kiss
    /// <summary>
    /// The emotions region starts here at 383, and Emotion_ members continue to the last value,
    /// 472.
    /// </summary>
    Emotion_Wife_Kiss_Light,
    Emotion_Wife_Kiss_Quick,
    #endregion Kiss
    #endregion Wife
    #region Sarah
    #region Reaction
    Emotion_Sarah_Surprised_Whoa,
    Emotion_Sarah_SuffocateStruggle,
    Emotion_Sarah_StruggleCutHanduffs,
    Emotion_Sarah_StruggleArmLocked,
    Emotion_Sarah_Stabbed,
    #endregion reaction
    #region NotReaction
    /// <summary>
    /// Sarah's NotReaction group, 390 to 403, is the largest run under Sarah.
    /// </summary>
    Emotion_Sarah_Smile,
    Emotion_Sarah_Relieved,
    Emotion_Sarah_Punched_Stomach,
    Emotion_Sarah_Punched_Face,
    Emotion_Sarah_PassOut_Drugged,
    Emotion_Sarah_Kicked_Stomach,
    Emotion_Sarah_Interested,
    Emotion_Sarah_Gasp,
    Emotion_Sarah_FallToFloor,
    Emotion_Sarah_Excited,
    Emotion_Sarah_Curious,
    Emotion_Sarah_BleedOut,
    Emotion_Sarah_Happy,
    Emotion_Sarah_Eating,
    #endregion NotReaction
    #region Punch
    Emotion_Sarah_Punch_Stagger_Quick,
    Emotion_Sarah_Punch_Stagger,
    #endregion Punch
    #region Struggle
    Emotion_Sarah_Struggle,
    Emotion_Sarah_Handcuffed_Quick,
    Emotion_Sarah_Handcuffed_Long,
    #region Shot
    Emotion_Sarah_Shot_Arm,
    #endregion Shot
    #region Kiss
    Emotion_Sarah_KissStartInterrupted,
    Emotion_Sarah_KissStartLaugh,
    #endregion Kiss
    #region PainShockLong
    Emotion_Sarah_Pain_ShockLong,
    #endregion PainShockLong
    #region Knife
    Emotion_Sarah_Knife_Wince,
    #endregion Knife
    #endregion Struggle
    #endregion Sarah
    #region Aaron
    #region Atack/Attacked
    Emotion_Aaron_Kicked_Stomach,
    Emotion_Aaron_Punched_Face,
    Emotion_Aaron_Punched_Stomach,
    Emotion_Aaron_Attack_Quick,
    Emotion_Aaron_Attack_Tiny,
    #endregion Atack/Attacked
    #region Struggle
    Emotion_Aaron_Struggle,
    Emotion_Aaron_Suicide_Success,
    #endregion Struggle
    #region Reaction
    /// <summary>
    /// Value 421; the Reaction subregion runs to Emotion_Aaron_Work_Struggle at 449 and holds a
    /// Kiss subregion at 443 to 446.
    /// </summary>
    Emotion_Aaron_Breath_Heavy,
    Emotion_Aaron_Eating,
    Emotion_Aaron_FallToFloor,
    Emotion_Aaron_Laugh,
    Emotion_Aaron_LayDown,
    Emotion_Aaron_Observe,
    Emotion_Aaron_PassOut_Choke,
    Emotion_Aaron_PassOut_Drugged,
    Emotion_Aaron_Sigh,
    Emotion_Aaron_StruggleArmLocked,
    Emotion_Aaron_StruggleCutHanduffs,
    Emotion_Aaron_Sip,
    Emotion_Aaron_Punch_Stagger,
    Emotion_Aaron_Punch_Stagger_Quick,
    Emotion_Aaron_Sigh_Relief,
    Emotion_Aaron_Kiss_Moan,
    Emotion_Aaron_Handcuffed_Long,
    Emotion_Aaron_Handcuffed_Quick,
    Emotion_Aaron_Shot_Arm,
    Emotion_Aaron_Breathing_Scared,
    Emotion_Aaron_Push,
    Emotion_Aaron_SexyStand,
    #region Kiss
    Emotion_Aaron_Kiss_Gentle,
    Emotion_Aaron_KissStartHappy,
    Emotion_Aaron_KissStartNo,
    Emotion_Aaron_KissStartSurprise,
    #endregion kiss
    Emotion_Aaron_Pain_ShockLong,
    Emotion_Aaron_Knife_Wince,
    Emotion_Aaron_Work_Struggle,
    #endregion Reaction
    #endregion Aaron
    #region Cop
    #region Punch & Attack
    /// <summary>
    /// The Cop block starts at 450 and groups its members under Punch &amp; Attack, Pain Shock,
    /// Startled, Struggle and Reaction.
    /// </summary>
    Emotion_Cop_Grunt,
    Emotion_Cop_Punched,
    Emotion_Cop_Punched_Light,
    Emotion_Cop_Stabbed_Harsh,
    Emotion_Cop_Stabbed_Quick,
    #endregion Punch & Attack
    #region Pain Shock
    Emotion_Cop_Pain_ShockLong,
    Emotion_Cop_Pain_ShockQuick,
    #endregion Pain Shock
    #region Startled
    Emotion_Cop_Startled,
    #endregion Startled
    #region Struggle
    Emotion_Cop_StruggleArmLock,
    Emotion_Cop_StruggleFight,
    Emotion_Cop_LongSigh,
    Emotion_Cop_Push,
    Emotion_Cop_Punch_Stagger,
    Emotion_Cop_Punch_Stagger_Quick,
    Emotion_Cop_FallToFloor,
    Emotion_Cop_Struggle,
    #endregion Struggle
    #region Reaction
    Emotion_Cop_Shot_Arm,
    Emotion_Cop_Breathing_Scared,
    Emotion_Cop_Kicked_Stomach,
    Emotion_Cop_Punched_Face,
    Emotion_Cop_Punched_Stomach,
    Emotion_Cop_Knife_Wince,
    /// <summary>
    /// Value 472, the highest in the enum; a member added after it takes 473 and changes no
    /// existing value.
    /// </summary>
    Emotion_Cop_Work_Struggle,
    #endregion Reaction
    #endregion Cop
    #endregion emotions
}
