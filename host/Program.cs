// The start: plays the Unity player's part for the game's scripts in src/ (see README).
public static class Program {
	public static int Main(string[] args) {
		System.Console.WriteLine("host: the game's first scene is SceneLoad");
		return 0;
	}
}
