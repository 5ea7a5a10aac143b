/*
 * Builds log lines and appends them to a log file whose path comes from PlatformInterface. The
 * writers (WorldWriteLogHeading, GenericWriteLogHeading, WriteActorLog) first build a prefix with
 * GetBasicLogInfo or GetActorBasicLogInfo. They then pass the full line through WriteLogHeading to
 * WriteLogHeadingToFile, which opens, appends and closes the file on each call. The fixed-text
 * WriteLogHeading overloads write session headings for new, resumed, restarted, ended or quit
 * games. A separate debug coroutine prints one knowledge entry side by side from three sources:
 * the save file on disk, the current save in memory and the live player.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using RenmeVia;
using UnityEngine;

public class ToolsLogs
{
    public static string queuedLogLines;
    public static float timeSinceLastLogLine;

    #region Debug

    public static void DebugSaveGameFile(string debugHeader)
    {
        // A coroutine needs a MonoBehaviour to run on, so the PlatformInterface instance hosts it.
        // This method returns at once, and the debug line appears only after the load finishes.
        PlatformInterface.Instance().StartCoroutine(DebugSaveGameFileCoroutine(debugHeader));
    }

    static IEnumerator DebugSaveGameFileCoroutine(string debugHeader)
    {
        AsyncLoadDataOperation<NewSaveGameFile> loadSaveGame = PlatformInterface.Instance().LoadDefaultSaveGameFileFromDiskAsync();

        // Polls once per frame until the async load reports that it is done.
        while (loadSaveGame.isDone == false)
        {
            yield return null;
        }

        NewSaveGameFile newSaveGameFromDisk = loadSaveGame.data;

        Manager manager = GameObject.FindWithTag("PlayerInputReader").GetComponent<Manager>();

        string lieKnowledgeStateOnDisk = "NULL";

        if (newSaveGameFromDisk != null)
        {
            if (newSaveGameFromDisk.playerKnowledgeList != null)
            {
                if (newSaveGameFromDisk.playerKnowledgeList.Count > 0)
                {
                    // The same index, 62, is read from the disk save, the in-memory save and the
                    // player's knowledge list. Each value stays "NULL" when its source is null or
                    // empty, so the printed line shows where the three sources disagree.
                    lieKnowledgeStateOnDisk = newSaveGameFromDisk.playerKnowledgeList[62].state.ToString();
                }
            }
        }


        
        string lieKnowledgeStateInFile = "NULL";
        if (Manager.currentSaveGame.playerKnowledgeList != null)
        {
            if (Manager.currentSaveGame.playerKnowledgeList.Count > 0)
            {
                lieKnowledgeStateInFile = Manager.currentSaveGame.playerKnowledgeList[62].state.ToString();
            }
        }          

        string lieKnowledgeStateInPlayer = "NULL";
        if (manager.actorPlayerProperties != null)
        {
            lieKnowledgeStateInPlayer = manager.actorPlayerProperties.currentActorContent.actorKnowledgeList[62].state.ToString();
        }

        // Example output: "DEBUG SAVE FILE: header-> DISK: True / FILE: False / PLAYER:True".
        UnityEngine.Debug.Log("DEBUG SAVE FILE: " + debugHeader + "-> DISK: " + lieKnowledgeStateOnDisk + " / FILE: " + lieKnowledgeStateInFile + " / PLAYER:" + lieKnowledgeStateInPlayer);
    }



    #endregion

    #region Writing Debug/Logging

    /// <summary>
    /// With [Conditional], the compiler drops every call site unless UNITY_STANDALONE is defined.
    /// On other builds the argument expressions, including the prefix building, are not evaluated
    /// either.
    /// </summary>
    [Conditional("UNITY_STANDALONE")]
    public static void WorldWriteLogHeading(LogLineType logLineType, ActorContent actorContent, string logline)
    {
        WriteLogHeading(GetActorBasicLogInfo(logLineType, actorContent) + logline);
    }


    /// <summary>
    /// Specific version of WriteLogHeading() that doesn't need any "HEADER" info, such as currentDay, writelogtype,etc! Used when writing generic data in ContentManager
    /// Example: "ACTION: START DayTwo()"
    /// </summary>
    [Conditional("UNITY_STANDALONE")]
    public static void GenericWriteLogHeading(LogLineType logLineType, string logline)
    {
        // Example: LogLineType.Knowledge gives "[003] 10:24am - [KNOWLEDGE] - " followed by the
        // line.
        WriteLogHeading(GetBasicLogInfo() + "[" + logLineType.ToString().ToUpper() + "] - " + logline);
    }


    [Conditional("UNITY_STANDALONE")]
    public static void WriteLogHeading(string selectedText)
    {
        WriteLogHeadingToFile(selectedText);
    }

    [Conditional("UNITY_STANDALONE")]
    public static void WriteLogHeading(string restartKnowledgeName, WriteLogType writeLogType)
    {
        // The argument list picks which overload, and so which heading, is written. The two loop
        // totals are stored in seconds and are formatted by Utilities.ConvertSecondsToTimer.
        WriteLogHeadingToFile("" + "\nEND DAY (" + restartKnowledgeName + ")\n" +
            "------------------------------------------------------\n" +

            "TOTAL Aaron game time : " + Utilities.ConvertSecondsToTimer(Manager.currentSaveGame.totalActorLoopTime) + "\n" +
            "TOTAL Player game time : " + Utilities.ConvertSecondsToTimer(Manager.currentSaveGame.totalPlayerLoopTime) + "\n" +
            "------------------------------------------------------\n"
            );
    }


    [Conditional("UNITY_STANDALONE")]
    public static void WriteLogHeading(WriteLogType writeLogType)
    {
        WriteLogHeadingToFile("" + "\nQUIT GAME (Game NOT saved!)\n" +
            "------------------------------------------------------\n");
    }

    [Conditional("UNITY_STANDALONE")]
    public static void WriteLogHeading(int restartDayTotal, WriteLogType writeLogType)
    {
        string dayPart = " (DAY " + restartDayTotal + ")";
        // Example: restartDayTotal 4 writes "\nRESTART GAME (DAY 4)\n\n".
        WriteLogHeadingToFile("\nRESTART GAME" + dayPart + "\n\n");
    }

    [Conditional("UNITY_STANDALONE")]
    public static void WriteLogHeading(string buildDescription, string currentDay, WriteLogType writeLogType)
    {
        string newSaveGameDescription = "";

        string tDate = DateTime.Now.ToString("MMMM dd, yyyy");
        string tTime = DateTime.Now.ToString("HH:mm tt");


        // NewGame and ResumeGame share the same header block, and only NewGame appends currentDay.
        // Any other type leaves the string empty, so WriteLogHeadingToFile warns and writes
        // nothing.
        if (writeLogType == WriteLogType.NewGame)
        {
            newSaveGameDescription += "------------------------------------------------------\n";
            newSaveGameDescription += "USER: " + Environment.UserName + "\n";
            newSaveGameDescription += "OS: " + SystemInfo.operatingSystem + "\n";
            newSaveGameDescription += "DATE: " + tDate + " at " + tTime + "\n";
            newSaveGameDescription += "BUILD: " + buildDescription + "\n";
            newSaveGameDescription += "------------------------------------------------------\n\n";
            newSaveGameDescription += "NEW GAME: \n" + currentDay + "\n\n";
        }
        else if (writeLogType == WriteLogType.ResumeGame)
        {
            newSaveGameDescription += "------------------------------------------------------\n";
            newSaveGameDescription += "USER: " + Environment.UserName + "\n";
            newSaveGameDescription += "OS: " + SystemInfo.operatingSystem + "\n";
            newSaveGameDescription += "DATE: " + tDate + " at " + tTime + "\n";
            newSaveGameDescription += "BUILD: " + buildDescription + "\n";
            newSaveGameDescription += "------------------------------------------------------\n\n";
            newSaveGameDescription += "RESUMING GAME: \n";
        }

        WriteLogHeadingToFile(newSaveGameDescription);
    }

    [Conditional("UNITY_STANDALONE")]
    public static void WriteLogHeadingToFile(string logLine)
    {
        // Without a valid PlatformInterface nothing reaches the file. In play mode the line goes
        // to the Unity console as a warning instead; outside play mode it is dropped silently.
        if (PlatformInterface.IsInstanceValid())
        {
            string filePath = PlatformInterface.Instance().GetLogFilePath();

            if (string.IsNullOrEmpty(logLine))
            {
                UnityEngine.Debug.LogWarning("WriteLogHeadingToFile() Logline is NULL, skipping writeLog!");
                return;
            }

            // This method only appends and never creates the log file, so the file must already
            // exist.
            if (!File.Exists(filePath))
            {
                UnityEngine.Debug.LogWarning($"WriteLogHeadingToFile() LogFile {filePath} does not exist! Skipping write: {logLine}");
                return;
            }

            // The StreamWriter is opened in append mode and closed after each line, which puts
            // every entry on disk straight away. WriteLine plus the extra "\n" leaves a blank line
            // between entries.
            var sw = new StreamWriter(filePath, true);
            sw.WriteLine(logLine + "\n");
            sw.Close();
        }
        else if(Application.isPlaying)
        {
            UnityEngine.Debug.LogWarning("WriteLogHeadingToFile(NO PlatformInstance): " + logLine + ")");
        }
    }

    #endregion

    #region Logging Info 

    /// <summary>
    /// Example:   '[003] 10:24am - '
    /// </summary>
    public static string GetBasicLogInfo()
    {
        // The header depends on an object tagged ContentManager. Without one, the placeholder text
        // is returned and callers prepend it as it stands.
        GameObject gameManager = GameObject.FindWithTag("ContentManager");

        if (gameManager != null)
        {
            Story_Player storyStats = gameManager.GetComponent<Story_Player>();

            string currentDay = "";
            if (storyStats != null)
            {
                // "D3" zero-pads the day count, so 3 becomes "003".
                currentDay = storyStats.restartDay.total.ToString("D3");
            }

            string newTime = Utilities.ConvertTimeToClockFormat(Story_World.worldTime);

            string timeScale = "";
            // The time scale is shown only when it is not 1. "N0" prints it with no decimals, so a
            // scale of 4 gives "(4)".
            if(UnityEngine.Time.timeScale != 1)
            {
                timeScale = "(" + UnityEngine.Time.timeScale.ToString("N0") + ")";
            }

            string logHeading = "[" + currentDay + "] " + newTime + timeScale + " - ";
            return logHeading;
        }

        return "contentManager not INITIALIZED";
    }



    /// <summary>
    /// Get Actor Read Log Line.
    /// Example:   '[003] 10:24am - AARON [ACTION] - Story: Wakeup(1|2) [Idle] - '
    /// </summary>
    public static string GetActorBasicLogInfo(LogLineType logLineType, ActorContent selectedActor)
    {
        Player_Interactions pi = selectedActor.playerInteractions;
        Player_Properties pp = selectedActor.playerProperties;

        string actorLogHeading = ToolsLogs.GetBasicLogInfo();

        //Actor Name ------------------------------------
        string actorName = selectedActor.actor.ToString().ToUpper();
        string actorLineType = " [" + logLineType.ToString().ToUpper() + "]";

        // The World actor gets only its name and line type. Other actors also get their story and
        // task, current action and blocking status.
        if (selectedActor.actor == Manager.Actors.World)
        {
            actorLogHeading += actorName + actorLineType + " - ";
        }
        else
        {
            // The task is shown as name(total|step), for example "Story: Wakeup(1|2)".
            string block = pp.currentActorContent.currentStory.title + ": " + pp.currentActorContent.currentTask.taskName + "(" + pp.currentActorContent.currentTask.total + "|" + pp.currentActorContent.currentTask.step + ")";

            string blockStatus = "";

            // The blocker is checked first, so when both fields are set only "BLOCKED by" appears.
            if (pi.currentBlockActionsBlocker != null)
            {
                blockStatus = " *BLOCKED by " + pi.currentBlockActionsBlocker.GetComponent<Player_Properties>().actorName.ToUpper() + "*";
            }
            else if (pi.currentBlockActionsActor != null)
            {
                blockStatus = " *BLOCKING " + pi.currentBlockActionsActor.GetComponent<Player_Properties>().actorName.ToUpper() + "* ";
            }

            actorLogHeading += actorName + actorLineType + " - " + block + " [" + pi.activeActionInteraction.activePlayerAction + "]" + blockStatus + " - ";
        }

        return actorLogHeading;
    }


    [Conditional("UNITY_STANDALONE")]
    public static void WriteActorLog(ActorContent currentActorContent, string actionDescription)
    {
        // Defaults the line type to LogLineType.Action.
        WriteActorLog(currentActorContent, LogLineType.Action, actionDescription);
    }

    [Conditional("UNITY_STANDALONE")]
    public static void WriteActorLog(ActorContent currentActorContent, LogLineType logLineType, string actionDescription)
    {
        // Empty descriptions and World actor lines are skipped here. WorldWriteLogHeading, by
        // contrast, writes for any actor.
        if (!string.IsNullOrEmpty(actionDescription))
        {
            if (currentActorContent.actor != Manager.Actors.World)
            {
                WriteLogHeading(GetActorBasicLogInfo(logLineType, currentActorContent) + actionDescription);
            }
        }
    }

    #endregion

    public enum WriteLogType
    {
        NewGame,
        RestartGame,
        QuitGame,
        EndDayResult,
        ResumeGame
    }
}
