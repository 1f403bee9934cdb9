// Each test starts a new run of the game: the engine reset, the example's scenes and prefabs registered, and what Debug.Log says kept in Log.
public abstract class GameTest : IDisposable {
	readonly TextWriter console = Console.Out;
	readonly StringWriter output = new StringWriter();

	protected GameTest () {
		Scenes.Register();
		Host.Reset();
		Random.seed = 1;
		Help.showHelp = 0;
		HelpDescription.showTime = 0;
		Shop.showItemFirst = false;
		ChangeScene.lastSceneName = null;
		AudioController.StopMusic();
		Console.SetOut(output);
	}

	public void Dispose () {
		Console.SetOut(console);
	}

	protected string Log { get { return output.ToString(); } }

	// Typed commands, as the player gives them to example/; what show and prefs print comes back.
	protected static string Run (params string[] commands) {
		return string.Concat(commands.Select(Commands.Run));
	}

	protected static void Open (string scene) {
		Host.Load(scene);
		Host.Frame();
	}

	protected static T Get<T> (string name) where T : Component {
		return GameObject.Find(name).GetComponent<T>();
	}

	// The game scene of a level, reached through Loading as OnPlay goes there; with skip, the mission intro is skipped.
	protected static GameRunCtrl Play (int level, bool skip = true) {
		PlayerPrefs.SetInt("NowLevel", level);
		Open("Loading");
		Host.Play(1.2f);
		Host.Play(0.2f);
		if (skip) {
			Run("send GameRunCtrl SkipMissionInfo");
		}
		return GameRunCtrl.GetSingle();
	}
}
