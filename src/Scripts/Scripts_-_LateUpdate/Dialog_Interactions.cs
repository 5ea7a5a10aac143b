// Runs a conversation on the actor that owns it: steps through the ScriptSteps of the dialog's active Script
// (lines shown and voiced through Dialog_Display, knowledge and story changes, animations, jumps between dialogs),
// then shows the available replies, or leaves through the exit script, and ends the dialog on both actors.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Works as a small state machine. DoDialog picks the active script, Update runs steps until one
/// has to wait, and the end of a script leads to a GoToDialog target, the replies or the end of the
/// conversation. Reply choices come back in through the public Execute methods. isRunning is what
/// keeps Update and EndConversation active.
/// </summary>
public class Dialog_Interactions : MonoBehaviour
{
    private Manager manager;
    private Player_Interactions ownerInteractions;

    [Header("Current Dialog")]
    public actorDialog currentDialog;
    public Script currentScript;
    public DialogStates currentState = DialogStates.Idle;
    /// <summary>
    /// Stack of parent topics, newest last. ShowReplies climbs back through it when a dialog has no
    /// replies left, and ExecutePreviousTopicReply cuts it back to a chosen depth.
    /// </summary>
    public List<actorDialog> dialogTree = new List<actorDialog>();
    public bool endOfDialog;

    [Header("Display Lines")]
    public DisplayDialogLine activeDisplayDialogLine;
    /// <summary>
    /// When set at the start of a dialog and equal to step 1 of its script, that step is not shown
    /// again. It is cleared after the check either way.
    /// </summary>
    public DialogLine activeIntroDialogLine;
    public Manager.Actors lastActorPlayingTalkToAnimation = Manager.Actors.None;
    public bool isSkippingDialogLineAction;

    [Header("Delayed Script Update (ToolsKnowledge)")]
    public actorDialog storedActorDialogUpdate;
    public Script storedScriptUpdate;

    [Header("Animations")]
    public Transform currentAnimationObject;

    /// <summary>
    /// Kept when a reply resumes the dialog (ResumeDialog), so a DescribeObject or
    /// AnimationConversation mode lasts through all of its scripts.
    /// </summary>
    private DialogMode currentMode = DialogMode.None;
    private bool isRunning;
    private bool isExiting;
    /// <summary>
    /// The dialog whose script group advances when the running script finishes. It is null while a
    /// named exit script runs, so no group advances then.
    /// </summary>
    private actorDialog scriptOwnerDialog;
    /// <summary>
    /// Set by a GoToDialog step but only used at the end of the script, where it takes priority
    /// over the replies and the exit.
    /// </summary>
    private actorDialog goToDialog;
    private string exitScriptTitle;
    /// <summary>
    /// Sequence dialogs resolve script titles in the cloned sequence scripts; all others use the
    /// cloned dialog scripts.
    /// </summary>
    private List<Script> activeScriptList;
    private DisplayDialogLine currentStepDisplayLine;
    private AnimController animatingController;
    /// <summary>
    /// Counts down by World_Interactions.worldDeltaTime for Wait, audio and animation states.
    /// </summary>
    private float waitTimer;
    /// <summary>
    /// Knowledge from regular ActorKnowledgeChange steps, granted only when a script finishes and
    /// dropped when the dialog exits or ends.
    /// </summary>
    private List<ActorKnowledge> pendingKnowledgeList = new List<ActorKnowledge>();

    /// <summary>
    /// A line must have shown for more than this many seconds before the player can skip it.
    /// </summary>
    private const float SKIP_MIN_DISPLAY_TIME = 0.5f;
    /// <summary>
    /// Used as the animation timeout when a step gives no duration of its own.
    /// </summary>
    private const float MAX_ANIMATION_WAIT = 3f;

    #region Start Dialog

    /// <summary>
    /// A ResumeDialog call keeps the mode, topic tree, exit script title and exit flags. Any other
    /// mode starts fresh. Open replies are closed first so a new script never runs under them.
    /// </summary>
    public void DoDialog(actorDialog selectedDialog, DialogMode selectedMode)
    {
        InitializeReferences();

        if (selectedMode != DialogMode.ResumeDialog)
        {
            currentMode = selectedMode;
            dialogTree.Clear();
            exitScriptTitle = null;
            isExiting = false;
            endOfDialog = false;
        }

        if (currentState == DialogStates.DisplayingReplies)
        {
            manager.dialogDisplay.EndDisplayReplies();
        }

        StartDialogScript(selectedDialog);
    }

    private void StartDialogScript(actorDialog selectedDialog)
    {
        currentDialog = selectedDialog;
        goToDialog = null;
        // Example: a dialog listed in clonedAllSequencesList takes its scripts, and later its
        // ExecuteScript targets, from clonedAllSequencesScriptList.
        activeScriptList = manager.clonedAllSequencesList.Contains(selectedDialog) ? manager.clonedAllSequencesScriptList : manager.clonedAllScriptsList;

        // The active script is only looked up when the dialog has at least one script name in its
        // group; otherwise it counts as missing.
        Script activeScript = selectedDialog != null && selectedDialog.activeScriptGroup != null && selectedDialog.activeScriptGroup.scriptNamesList.Count > 0
            ? ToolsDialog.GetDialogActiveScript(selectedDialog, activeScriptList) : null;

        if (activeScript == null)
        {
            Utilities.LogError("DoDialog(" + transform.name + "): dialog " + (selectedDialog == null ? "null" : selectedDialog.dialogName) + " has no active script!");
            // isRunning is set first because EndConversation returns at once when it is false, and
            // the owner and joiner still need their dialog ended.
            isRunning = true;
            EndConversation(false);
            return;
        }

        ToolsLogs.GenericWriteLogHeading(LogLineType.Dialog, "DoDialog(" + transform.name + "): " + selectedDialog.dialogName + " [" + activeScript.scriptTitle + "] mode " + currentMode);

        isRunning = true;
        scriptOwnerDialog = selectedDialog;
        RunScript(activeScript, activeScript.scriptPosition);

        //THE INTRO LINE WAS ALREADY SAID WHILE WALKING TO THE PARTNER: WAIT FOR IT INSTEAD OF SAYING IT AGAIN
        if (activeIntroDialogLine != null)
        {
            // If step 1 is the intro line, play resumes at step 2 and adopts the line already on
            // screen. ShowTextLine makes Update wait until that line is gone.
            if (currentScript.scriptPosition <= 1 && currentScript.scriptStepsList.Count > 1 && currentScript.scriptStepsList[1].dialogLine == activeIntroDialogLine)
            {
                currentScript.scriptPosition = 2;
                currentStepDisplayLine = activeDisplayDialogLine;
                currentState = DialogStates.ShowTextLine;
            }
            activeIntroDialogLine = null;
        }
    }

    private void RunScript(Script selectedScript, int startPosition)
    {
        currentScript = selectedScript;
        // Clamped to the step count. Example: a start of 5 on a 3-step script gives 3, so the next
        // ExecuteNextStep ends the script.
        currentScript.scriptPosition = System.Math.Max(0, System.Math.Min(startPosition, currentScript.scriptStepsList.Count));
        currentStepDisplayLine = null;
        currentState = DialogStates.Idle;
    }

    private void InitializeReferences()
    {
        if (manager == null)
        {
            // Found by tag and cached; InitializeReferences runs at the top of every public entry
            // point.
            manager = GameObject.FindWithTag("PlayerInputReader").GetComponent<Manager>();
        }
        if (ownerInteractions == null)
        {
            ownerInteractions = GetComponent<Player_Interactions>();
        }
    }

    #endregion

    #region Update

    private void Update()
    {
        if (!isRunning || currentScript == null)
            return;

        // A paused owner freezes everything, timers included, because the countdowns below are
        // never reached.
        if (ownerInteractions != null && ownerInteractions.activeActionInteraction.activePlayerAction == PlayerActions.Paused)
            return;

        switch (currentState)
        {
            case DialogStates.ShowTextLine:
                // A text line blocks until its display line is disabled, whether it times out, is
                // skipped or is closed.
                if (currentStepDisplayLine != null && currentStepDisplayLine.isEnabled)
                    return;
                break;

            case DialogStates.Waiting:
            case DialogStates.ShowAudioClip:
                waitTimer -= World_Interactions.worldDeltaTime;
                if (waitTimer > 0)
                    return;
                break;

            case DialogStates.PlayingAnimation:
                waitTimer -= World_Interactions.worldDeltaTime;
                // An animation step ends at the first of two events: the timer runs out, or the
                // controller reports the end-of-action idle state. A missing controller leaves
                // only the timer.
                if (waitTimer > 0 && (animatingController == null || !animatingController.IsEndActionAnimIdleState()))
                    return;
                animatingController = null;
                break;

            case DialogStates.DisplayingReplies:
            case DialogStates.DisplayingRepliesOffice:
                // Replies wait for a call from outside (ExecuteDialogReply,
                // ExecutePreviousTopicReply, ExecuteLeaveConversationReply).
                return;
        }

        currentState = DialogStates.Idle;

        //EXECUTE STEPS UNTIL ONE HAS TO WAIT (LINE, WAIT, ANIMATION, REPLIES) OR THE DIALOG ENDS
        int safety = 0;
        // Non-blocking steps (knowledge, jumps, flags) run in the same frame. The cap of 1000
        // stops ExecuteScript steps that jump in a circle from hanging the frame.
        while (isRunning && currentState == DialogStates.Idle && safety++ < 1000)
        {
            ExecuteNextStep();
        }
    }

    #endregion

    #region Script Steps

    private void ExecuteNextStep()
    {
        // Running past the last step ends the script the same way a ScriptEnd step does.
        if (currentScript.scriptPosition >= currentScript.scriptStepsList.Count)
        {
            EndOfScript();
            return;
        }

        ScriptStep step = currentScript.scriptStepsList[currentScript.scriptPosition];
        // The position moves on before the step runs, so ShowScriptLine reads its step at position
        // - 1. A SwitchScript inside the step replaces the script and its position rather than
        // having them moved on again.
        currentScript.scriptPosition++;

        switch (step.stepType)
        {
            case StepType.TextLine:
            case StepType.TextLineEmotion:
                ShowScriptLine(step);
                break;

            case StepType.PlayAudio:
            case StepType.PlayAudioOverlap:
                PlayScriptAudio(step);
                break;

            case StepType.ActorStory:
                {
                    // Actors that are missing or have no Player_Properties skip the step silently,
                    // here and for ResumeStoredTask.
                    ActorContent content = GetActorContent(step.stepActor);
                    if (content != null)
                        content.dialogAssignedStory = ToolsTasks.GetStoryFromString(step.textLine, content.storyList);
                }
                break;

            case StepType.ResumeStoredTask:
                {
                    ActorContent content = GetActorContent(step.stepActor);
                    if (content != null)
                        content.dialogAssignedTaskType = TaskType.ResumeStoredTask;
                }
                break;

            case StepType.ActorKnowledgeChange:
            case StepType.ActorKnowledgeChangeImmediately:
                {
                    ActorKnowledge knowledge = ToolsKnowledge.GetActorKnowledgeByString(step.textLine, manager.knowledgeManager.allActorKnowledge);
                    if (knowledge == null)
                        break;
                    //Regular changes take effect when the script is done; immediate ones now
                    if (step.stepType == StepType.ActorKnowledgeChangeImmediately)
                        manager.knowledgeInteractions.GetKnowledge(knowledge);
                    else
                        pendingKnowledgeList.Add(knowledge);
                }
                break;

            case StepType.PlayAnimOwner:
            case StepType.PlayAnimJoiner:
                PlayScriptAnimation(step);
                break;

            case StepType.Wait:
                waitTimer = step.stepDuration;
                currentState = DialogStates.Waiting;
                break;

            case StepType.ExecuteScriptActorKnowledge:
                {
                    ActorKnowledge knowledge = ToolsKnowledge.GetActorKnowledgeByString(step.textLine, manager.knowledgeManager.allActorKnowledge);
                    // Conditional jump: stepResult is matched against the knowledge state, and
                    // extraTextLine holds the target script. An unknown knowledge name means no
                    // jump.
                    if (knowledge != null && knowledge.state == step.stepResult)
                        SwitchScript(step.extraTextLine);
                }
                break;

            case StepType.ExecuteScript:
                SwitchScript(step.textLine);
                break;

            case StepType.RemoveCurrentDialog:
                currentDialog.removeCurrentDialog = true;
                break;

            case StepType.DialogNeverAvailable:
                currentDialog.neverAvailable = true;
                break;

            case StepType.GoToDialog:
                // Looked up in the same family of lists (sequences or dialogs) as the current
                // dialog.
                goToDialog = ToolsDialog.GetActorDialogFromString(step.textLine, manager.clonedAllSequencesList.Contains(currentDialog) ? manager.clonedAllSequencesList : manager.clonedAllDialogList);
                break;

            case StepType.UpdateCurrentDialogScript:
                {
                    Script newScript = ToolsDialog.GetScriptFromTitle(step.textLine, activeScriptList);
                    if (newScript != null)
                        ToolsDialog.UpdateDialogScript(currentDialog, newScript);
                }
                break;

            case StepType.DialogExitScript:
                // The last DialogExitScript step to run decides which script StartExitScript will
                // use.
                exitScriptTitle = step.textLine;
                break;

            case StepType.EndOfDialog:
                // Sets the flag before EndOfScript, so the conversation ends there instead of
                // showing replies.
                endOfDialog = true;
                EndOfScript();
                break;

            case StepType.ScriptEnd:
                EndOfScript();
                break;

            case StepType.PlayerAction:
                ToolsLogs.GenericWriteLogHeading(LogLineType.Dialog, "Dialog_Interactions(" + currentScript.scriptTitle + "): PlayerAction step '" + step.textLine + "' only runs in sequences.");
                break;

            default:
                //ScriptTitle, DialogTitle, DoesNotGreyOut: nothing to run
                break;
        }
    }

    /// <summary>
    /// Changes the step's shared DialogLine in place, giving it its parent script and, when the
    /// step names one, its speaking actor.
    /// </summary>
    public DialogLine CustomScriptStepTextLineUpdate(Script selectedScript, int selectedStepPosition)
    {
        ScriptStep selectedStep = selectedScript.scriptStepsList[selectedStepPosition];
        DialogLine dialogLine = selectedStep.dialogLine;

        dialogLine.SetParentScript(selectedScript);
        if (selectedStep.stepActor != Manager.Actors.None)
        {
            dialogLine.parentActor = selectedStep.stepActor;
        }

        return dialogLine;
    }

    private void ShowScriptLine(ScriptStep step)
    {
        InitializeReferences();
        isSkippingDialogLineAction = false;

        DialogLine dialogLine = CustomScriptStepTextLineUpdate(currentScript, currentScript.scriptPosition - 1);

        TextDisplayType displayType = step.stepType == StepType.TextLineEmotion ? TextDisplayType.DialogEmotion : TextDisplayType.DialogLine;
        // Every line in DescribeObject mode shows as a thought, emotion lines included.
        if (currentMode == DialogMode.DescribeObject)
        {
            displayType = TextDisplayType.Thought;
        }

        Transform speaker = manager.GetActorFromName(step.stepActor);
        Transform audioSource = speaker;
        // Actors with a head bone voice from the head. A step without a resolvable actor voices
        // from the phone in a call, or else from this object.
        if (speaker != null && speaker.GetComponent<Player_Properties>() != null && speaker.GetComponent<Player_Properties>().boneHead != null)
        {
            audioSource = speaker.GetComponent<Player_Properties>().boneHead;
        }
        else if (speaker == null)
        {
            //PHONE: the voice comes from the phone in use
            audioSource = ownerInteractions != null && ownerInteractions.activePhonecallPhone != null ? ownerInteractions.activePhonecallPhone : transform;
        }

        //AN ANIMATION CONVERSATION'S OWN CLIP IS THE TALKING: ITS LINES PLAY NO TALK-TO ANIMATION OVER IT
        currentStepDisplayLine = manager.dialogDisplay.CreateDisplayDialogLine(dialogLine, displayType, audioSource, speaker != null && currentMode != DialogMode.AnimationConversation);
        // Kept public so other code can read the line on screen; the intro check in
        // StartDialogScript also adopts it.
        activeDisplayDialogLine = currentStepDisplayLine;
        currentState = DialogStates.ShowTextLine;
    }

    private void PlayScriptAudio(ScriptStep step)
    {
        if (step.stepActor == Manager.Actors.Phone)
        {
            TrackID trackID;
            // textLine has to parse as a TrackID name and a call has to be active; otherwise the
            // phone audio step does nothing.
            if (ownerInteractions != null && ownerInteractions.activePhonecallPhone != null && System.Enum.TryParse(step.textLine, out trackID))
            {
                Obj_Properties_Class phoneProperties = ownerInteractions.activePhonecallPhone.GetComponent<Obj_Properties_Class>();
                phoneProperties.phoneVariables.audioInstance = manager.sfxInteractions.PlayObjectWorldEventInstance(phoneProperties.phoneVariables.audioObjectEventPath, trackID, ownerInteractions.activePhonecallPhone.gameObject);
            }
        }
        else
        {
            Transform parentActor = manager.GetActorFromName(step.stepActor);
            GameObject parentObject = parentActor != null ? parentActor.gameObject : gameObject;
            // Without a resolvable actor the one-shot plays on this object.
            manager.sfxInteractions.PlayOneShotWorldEventInstance(step.textLine, step.stepActor, parentObject, AudioObjecType.SfxWorld);
        }
    }

    private void PlayScriptAnimation(ScriptStep step)
    {
        ActorConversation conversation = ownerInteractions != null ? ownerInteractions.currentConversation : null;
        Transform animatedActor = transform;
        if (step.stepType == StepType.PlayAnimJoiner)
        {
            // The joiner is the second entry of dialogActors. Without it, or without
            // Player_Interactions on it, the step is skipped, the state stays Idle and the loop
            // moves on.
            animatedActor = conversation != null && conversation.dialogActors.Count > 1 ? conversation.dialogActors[1] : null;
        }

        Player_Interactions actorInteractions = animatedActor != null ? animatedActor.GetComponent<Player_Interactions>() : null;
        if (actorInteractions == null)
        {
            return;
        }

        currentAnimationObject = null;
        if (step.stepSelectedObject != ObjectID.None)
        {
            Obj_Properties_Class animationObject = manager.GetPickUpObjectFromID(step.stepSelectedObject);
            if (animationObject != null)
                currentAnimationObject = animationObject.transform;
        }

        // The anim is set on the actor's action before the base-layer trigger fires.
        actorInteractions.activeActionInteraction.activeActionAnim = step.stepSelectedAnim;
        currentState = DialogStates.PlayingAnimation;
        animatingController = actorInteractions.animController;
        animatingController.SetAnimatorTrigger(AnimLayer.BaseLayer);
        // Example: a stepDuration of 1.5 waits up to 1.5 s; 0 or less waits up to 3 s. The idle
        // state can end either wait early.
        waitTimer = step.stepDuration > 0 ? step.stepDuration : MAX_ANIMATION_WAIT;
    }

    /// <summary>
    /// Jumps without FinishScript. The old script is marked used and rewound, but the group doesn't
    /// advance, and pending knowledge carries over until the new script finishes.
    /// </summary>
    private void SwitchScript(string scriptTitle)
    {
        Script newScript = ToolsDialog.GetScriptFromTitle(scriptTitle, activeScriptList);
        if (newScript == null)
        {
            return;
        }

        // An unknown title makes the step a no-op and the current script goes on.
        currentScript.isUsed = true;
        currentScript.scriptPosition = 0;
        RunScript(newScript, 0);
    }

    private ActorContent GetActorContent(Manager.Actors selectedActor)
    {
        Transform actor = manager.GetActorFromName(selectedActor);
        if (actor == null || actor.GetComponent<Player_Properties>() == null)
        {
            return null;
        }
        return actor.GetComponent<Player_Properties>().currentActorContent;
    }

    #endregion

    #region End Of Script

    /// <summary>
    /// Runs at the end of every script that completes, exit scripts included, before the next
    /// script, replies or the end.
    /// </summary>
    private void FinishScript()
    {
        currentScript.isUsed = true;
        currentScript.scriptPosition = 0;

        //THE NEXT SCRIPT OF THE GROUP PLAYS NEXT TIME
        if (scriptOwnerDialog != null && scriptOwnerDialog.activeScriptGroup != null)
        {
            scriptOwnerDialog.activeScriptGroup.total++;
        }

        // The list is copied and cleared before knowledge is granted, so the loop reads a list
        // that nothing else adds to.
        List<ActorKnowledge> knowledgeList = new List<ActorKnowledge>(pendingKnowledgeList);
        pendingKnowledgeList.Clear();
        foreach (ActorKnowledge knowledge in knowledgeList)
        {
            manager.knowledgeInteractions.GetKnowledge(knowledge);
        }

        if (storedActorDialogUpdate != null && storedScriptUpdate != null)
        {
            ToolsDialog.UpdateDialogActiveScript(storedActorDialogUpdate, storedScriptUpdate);
        }
        storedActorDialogUpdate = null;
        storedScriptUpdate = null;
    }

    /// <summary>
    /// Order matters: FinishScript applies knowledge first, so GoToDialog targets and the reply
    /// list already see it.
    /// </summary>
    private void EndOfScript()
    {
        FinishScript();

        if (goToDialog != null)
        {
            actorDialog targetDialog = goToDialog;
            // A GoToDialog inside an exit script turns it back into a normal dialog that can reach
            // the replies.
            isExiting = false;
            StartDialogScript(targetDialog);
            return;
        }

        // Exits, EndOfDialog, and the DescribeObject and AnimationConversation modes never offer
        // replies.
        if (isExiting || endOfDialog || currentMode == DialogMode.DescribeObject || currentMode == DialogMode.AnimationConversation)
        {
            EndConversation(false);
            return;
        }

        ShowReplies(currentDialog);
    }

    private void ShowReplies(actorDialog selectedDialog)
    {
        // When a topic runs out of replies, play falls back through dialogTree. Example: a tree of
        // [A, B] and no replies on C tries B, leaving [A], then A, leaving []. A dialog with
        // dontGoToParent stops the climb at itself.
        List<actorDialog> replies = ToolsDialog.GetAvailableRepliesList(selectedDialog, manager.knowledgeManager.allActorKnowledge, manager.clonedAllDialogList);

        //NO REPLIES LEFT: BACK TO THE PARENT TOPICS
        while (replies.Count == 0 && !selectedDialog.dontGoToParent && dialogTree.Count > 0)
        {
            selectedDialog = dialogTree[dialogTree.Count - 1];
            dialogTree.RemoveAt(dialogTree.Count - 1);
            replies = ToolsDialog.GetAvailableRepliesList(selectedDialog, manager.knowledgeManager.allActorKnowledge, manager.clonedAllDialogList);
        }

        if (replies.Count == 0)
        {
            EndConversation(false);
            return;
        }

        currentDialog = selectedDialog;

        // Only conversations that include the player show a reply menu. Between other actors the
        // first reply is chosen at once, which re-enters DoDialog in the same frame.
        if (IsPlayerInConversation())
        {
            currentState = DialogStates.DisplayingReplies;
            manager.dialogDisplay.GenerateDisplayReplies(selectedDialog, replies, transform);
        }
        else
        {
            ExecuteDialogReply(selectedDialog, replies[0]);
        }
    }

    private bool IsPlayerInConversation()
    {
        if (transform == manager.actorPlayer)
            return true;

        ActorConversation conversation = ownerInteractions != null ? ownerInteractions.currentConversation : null;
        return conversation != null && conversation.dialogActors.Contains(manager.actorPlayer);
    }

    #endregion

    #region Replies

    /// <summary>
    /// The parent is only pushed when it isn't already on top, so picking several replies under one
    /// topic stacks it once.
    /// </summary>
    public void ExecuteDialogReply(actorDialog parentDialog, actorDialog selectedDialog)
    {
        InitializeReferences();
        manager.dialogDisplay.EndDisplayReplies();

        if (parentDialog != null && (dialogTree.Count == 0 || dialogTree[dialogTree.Count - 1] != parentDialog))
        {
            dialogTree.Add(parentDialog);
        }

        DoDialog(selectedDialog, DialogMode.ResumeDialog);
    }

    public void ExecutePreviousTopicReply(int dialogTreePosition)
    {
        InitializeReferences();
        manager.dialogDisplay.EndDisplayReplies();

        if (dialogTreePosition < 0 || dialogTreePosition >= dialogTree.Count)
        {
            return;
        }

        actorDialog previousDialog = dialogTree[dialogTreePosition];
        // Example: a tree of [A, B, C] with position 1 shows B's replies and leaves [A].
        // Out-of-range positions only close the reply menu.
        dialogTree.RemoveRange(dialogTreePosition, dialogTree.Count - dialogTreePosition);
        currentState = DialogStates.Idle;
        ShowReplies(previousDialog);
    }

    public void ExecuteLeaveConversationReply()
    {
        InitializeReferences();
        manager.dialogDisplay.EndDisplayReplies();
        StartExitScript();
    }

    public void EndDisplayReplies()
    {
        InitializeReferences();
        manager.dialogDisplay.EndDisplayReplies();
    }

    #endregion

    #region Skip Dialog Line

    public bool IsSkipDialogLineValid(bool checkMinimumDisplayTime)
    {
        if (!isRunning || currentState != DialogStates.ShowTextLine || currentStepDisplayLine == null || !currentStepDisplayLine.isEnabled)
            return false;

        if (!IsPlayerInConversation())
            return false;

        // Example: a line shown for 0.4 s can't be skipped when the minimum is checked; at 0.6 s
        // it can.
        return !checkMinimumDisplayTime || currentStepDisplayLine.currentDisplayDuration > SKIP_MIN_DISPLAY_TIME;
    }

    public void SkipDialogLineAction()
    {
        InitializeReferences();

        if (!IsSkipDialogLineValid(true))
            return;

        isSkippingDialogLineAction = true;
        manager.dialogDisplay.EndDisplayDialogLine(currentStepDisplayLine);
    }

    public void EndSkipDialogLine()
    {
        isSkippingDialogLineAction = false;
    }

    #endregion

    #region Exit Dialog

    public void ExitDialog()
    {
        ExitDialog(false);
    }

    public void ExitDialog(bool exitImmediately)
    {
        if (!isRunning)
            return;

        InitializeReferences();

        // Endings with no exit script: forced, already ending, already exiting, or in the two
        // modes without replies. Anything else closes what is shown and runs an exit script.
        if (exitImmediately || endOfDialog || isExiting || currentMode == DialogMode.DescribeObject || currentMode == DialogMode.AnimationConversation)
        {
            EndConversation(true);
            return;
        }

        if (currentStepDisplayLine != null && currentStepDisplayLine.isEnabled)
        {
            manager.dialogDisplay.EndDisplayDialogLine(currentStepDisplayLine);
        }
        manager.dialogDisplay.EndDisplayReplies();
        StartExitScript();
    }

    //LEAVE THROUGH THE DIALOG'S OWN EXIT SCRIPT, OR THE DEFAULT EXIT DIALOG
    private void StartExitScript()
    {
        // Entering the exit drops any knowledge still pending and any GoToDialog.
        isExiting = true;
        goToDialog = null;
        pendingKnowledgeList.Clear();

        Script exitScript = null;
        scriptOwnerDialog = null;
        if (!string.IsNullOrEmpty(exitScriptTitle))
        {
            // A named exit script has no owner dialog, so no script group advances. The default
            // exit dialog's group does advance, through scriptOwnerDialog.
            exitScript = ToolsDialog.GetScriptFromTitle(exitScriptTitle, manager.clonedAllScriptsList);
        }
        else if (manager.dialogManager.defaultExitDialog != null && manager.dialogManager.defaultExitDialog.activeScriptGroup != null && manager.dialogManager.defaultExitDialog.activeScriptGroup.scriptNamesList.Count > 0)
        {
            exitScript = ToolsDialog.GetDialogActiveScript(manager.dialogManager.defaultExitDialog, manager.clonedAllScriptsList);
            scriptOwnerDialog = manager.dialogManager.defaultExitDialog;
        }

        // With no script, or one with no steps, the conversation ends at once.
        if (exitScript == null || exitScript.scriptStepsList.Count == 0)
        {
            EndConversation(false);
            return;
        }

        activeScriptList = manager.clonedAllScriptsList;
        RunScript(exitScript, 0);
    }

    private void EndConversation(bool wasInterrupted)
    {
        // Because of this guard, repeat calls do nothing. Callers that must end the actors set
        // isRunning first.
        if (!isRunning)
            return;

        isRunning = false;

        if (currentState == DialogStates.DisplayingReplies)
        {
            manager.dialogDisplay.EndDisplayReplies();
        }
        // Only an interruption removes the line on screen; a normal ending leaves it to finish on
        // its own.
        if (wasInterrupted && currentStepDisplayLine != null && currentStepDisplayLine.isEnabled)
        {
            manager.dialogDisplay.EndDisplayDialogLine(currentStepDisplayLine);
        }
        pendingKnowledgeList.Clear();

        currentState = DialogStates.Idle;
        isSkippingDialogLineAction = false;
        isExiting = false;
        goToDialog = null;
        dialogTree.Clear();

        string dialogName = currentDialog != null ? currentDialog.dialogName : "";
        ToolsLogs.GenericWriteLogHeading(LogLineType.Dialog, "EndConversation(" + transform.name + "): " + dialogName + (wasInterrupted ? " [interrupted]" : ""));

        if (ownerInteractions == null)
            return;

        ActorConversation conversation = ownerInteractions.currentConversation;
        if (currentMode == DialogMode.DescribeObject)
        {
            ownerInteractions.EndDescribePickUpObjectAction();
        }
        else if (currentMode == DialogMode.AnimationConversation)
        {
            ownerInteractions.EndAnimationConversation(dialogName);
        }
        else if (conversation != null)
        {
            // The joiner's dialog ends first, and only if it is still in this same conversation
            // and is neither this actor nor actorCopWife. The owner's dialog ends next.
            if (conversation.dialogActors.Count > 1 && conversation.dialogActors[1] != null && conversation.dialogActors[1] != transform && conversation.dialogActors[1] != manager.actorCopWife)
            {
                Player_Interactions joinerInteractions = conversation.dialogActors[1].GetComponent<Player_Interactions>();
                if (joinerInteractions != null && joinerInteractions.currentConversation == conversation)
                {
                    joinerInteractions.EndDialog(wasInterrupted);
                }
            }
            if (ownerInteractions.currentConversation != null)
            {
                ownerInteractions.EndDialog(wasInterrupted);
            }
        }
    }

    /// <summary>
    /// Clears every field directly without calling EndConversation, so it closes no display lines
    /// or replies and ends no actor's dialog.
    /// </summary>
    public void ResetVariables()
    {
        isRunning = false;
        currentMode = DialogMode.None;
        currentDialog = null;
        currentScript = null;
        currentState = DialogStates.Idle;
        dialogTree.Clear();
        endOfDialog = false;
        activeDisplayDialogLine = null;
        activeIntroDialogLine = null;
        currentStepDisplayLine = null;
        lastActorPlayingTalkToAnimation = Manager.Actors.None;
        isSkippingDialogLineAction = false;
        storedActorDialogUpdate = null;
        storedScriptUpdate = null;
        currentAnimationObject = null;
        animatingController = null;
        scriptOwnerDialog = null;
        goToDialog = null;
        exitScriptTitle = null;
        isExiting = false;
        waitTimer = 0;
        pendingKnowledgeList.Clear();
    }

    #endregion
}
