#pragma warning disable 108
public enum SceneLoadType {
	SceneLoaded = 0,
	SceneReset = 1
}
