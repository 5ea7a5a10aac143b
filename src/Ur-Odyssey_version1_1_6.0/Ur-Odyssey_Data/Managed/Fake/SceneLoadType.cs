#pragma warning disable 108
public enum SceneLoadType {
	SceneLoaded = 0,
	SceneReset = 1,
	NewGame = 2,
	NewLocation = 3,
	SceneIsLoading = 4,
	GameInitialization = 5,
	GameInitialize = GameInitialization,
	MainMenuToCutscene = 6,
}
