#pragma warning disable 108
public enum SceneLoadType {
	SceneLoaded = 0,
	/// <summary>
	/// SceneReset is the only value distinct from the scene-load names.
	/// </summary>
	SceneReset = 1,
	// Other names the scripts use for the load of a scene (their setup on a scene load): the same value.
	NewGame = SceneLoaded,
	NewLocation = SceneLoaded,
	SceneIsLoading = SceneLoaded,
	GameInitialization = SceneLoaded,
	GameInitialize = SceneLoaded,
	MainMenuToCutscene = SceneLoaded,
}
