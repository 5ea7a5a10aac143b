// The level that is running, and the loading of another level (its main scene and its static scene, additively).
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class ToolsScenes
{
    public static SceneType activeSceneType = SceneType.Start; // until the first level is loaded (Music_Interactions and SFX_Interactions wait for it)

    // The scene pair of each level, as SceneLoader.LoadInitialScene loads it.
    static string GetMainSceneName(SceneType sceneType)
    {
        switch (sceneType)
        {
            case SceneType.Office: return "Office";
            case SceneType.ApartmentAlone: return "Apartment_Alone";
            default: return "Apartment_02";
        }
    }

    static string GetStaticSceneName(SceneType sceneType)
    {
        switch (sceneType)
        {
            case SceneType.Office: return "Library_Static";
            case SceneType.ApartmentAlone: return "Apartment_Alone_Static";
            default: return "Apartment_Static";
        }
    }

    // Unloads the running level and loads the selected one; Manager.OnSceneLoaded sets it active and starts its setup.
    public static void LoadNewScene(SceneType selectedScene, Manager manager)
    {
        manager.StartCoroutine(LoadNewSceneCoroutine(selectedScene, manager));
    }

    static IEnumerator LoadNewSceneCoroutine(SceneType selectedScene, Manager manager)
    {
        ToolsLogs.GenericWriteLogHeading(LogLineType.Manager, "LoadNewScene(" + activeSceneType + " -> " + selectedScene + ")");

        manager.isLoadingNewLevel = true;
        // The level's actors and the world rest while it is left: their stories start again in the new level (World_Interactions.StartActiveScene)
        foreach (ActorContent actorContent in manager.knowledgeManager.allActorsContent)
            actorContent.isActive = false;
        // and the hall's tutorial ends with the level it is shown in (the next day in the hall starts it again: Story_Player.DoElevatorStart)
        manager.storyPlayer.inTutorialMode = false;
        SceneManager.SetActiveScene(SceneManager.GetSceneByName("PersistentData"));

        if (activeSceneType != SceneType.None)
        {
            // The level's actors go with its scenes, and no level runs until the new one is set up (Manager.OnSceneLoaded, BuildActorReferences)
            manager.allActiveSceneActors.Clear();
            SceneType unloadedSceneType = activeSceneType;
            activeSceneType = SceneType.None;

            AsyncOperation unloadMain = SceneManager.UnloadSceneAsync(GetMainSceneName(unloadedSceneType));
            AsyncOperation unloadStatic = SceneManager.UnloadSceneAsync(GetStaticSceneName(unloadedSceneType));

            while ((unloadMain != null && !unloadMain.isDone) || (unloadStatic != null && !unloadStatic.isDone))
                yield return null;
        }

        manager.selectedMainSceneToLoad = selectedScene;
        manager.totalScenesLoading = manager.totalScenesLoading + 2;

        AsyncOperation loadMain = SceneManager.LoadSceneAsync(GetMainSceneName(selectedScene), LoadSceneMode.Additive);
        while (!loadMain.isDone)
            yield return null;

        AsyncOperation loadStatic = SceneManager.LoadSceneAsync(GetStaticSceneName(selectedScene), LoadSceneMode.Additive);
        while (!loadStatic.isDone)
            yield return null;
    }
}
