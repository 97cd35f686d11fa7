/*
 * Drives the game through the host's commands and checks the printed screens, the preferences file
 * and some script fields. Before each test the constructor deletes the preferences file, returns
 * every static field to its first value through NewProcess, and captures console output, so the ad
 * and OpenURL lines can be asserted while print output is discarded. Play starts again from the
 * title and Run continues the current scene; each returns only the screen after its last command.
 * Preferences a test needs are written before Play or Host.Start. Tests run one at a time because
 * they share these statics and the file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test drives the scenes that the host builds, with the host's commands, from a fresh load
// with no saved progress.
public class GameTests {

	/// <summary>
	/// The Level screen right after loading: music at volume 0.4 and no buttons yet. Tests append
	/// what a later screen adds.
	/// </summary>
	const string levelStart = "[Level] timeScale 1; sounds: Music 0.4\n  buttons: ";
	readonly StringWriter output = new StringWriter();

	public GameTests()
	{
		// PlayerPrefs reads this file in the working directory, so deleting it leaves no saved
		// progress.
		File.Delete("PlayerPrefs.txt");
		// xUnit creates a new instance for each test, so this reset runs before every test.
		NewProcess();
		Console.SetOut(output);
		// print writes to the error stream, which is dropped here, so output holds only console
		// lines such as the ad's.
		Console.SetError(TextWriter.Null);
	}

	// The scripts and the engine keep static state. A new process has every static at its first value,
	// and a fresh, empty collection where the first value was one; saved progress stays in its file.
	static readonly Dictionary<FieldInfo, object> firstValues = typeof(GeneralScript).Assembly.GetTypes()
		.Where(t => !t.ContainsGenericParameters)
		.SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
		.Where(f => !f.IsLiteral && !f.IsInitOnly).ToDictionary(f => f, f => f.GetValue(null));

	static void NewProcess()
	{
		// Nulls, strings and value types get their first value back. Any other field gets a new
		// empty object of its declared type, or an empty array for arrays, so filled lists start
		// empty again. Constant and readonly fields were excluded. firstValues is filled when the
		// class is first used, before any test has run.
		foreach (var (field, value) in firstValues)
			field.SetValue(null, value == null || value is string || field.FieldType.IsValueType ? value
				: field.FieldType.IsArray ? Array.CreateInstance(field.FieldType.GetElementType(), 0)
				: Activator.CreateInstance(field.FieldType));
	}

	/// <summary>
	/// Aggregate ignores each previous screen, so Play returns only the last command's screen, or
	/// the title when given no commands.
	/// </summary>
	static string Play(params string[] commands) => commands.Aggregate(Host.Start(), (screen, command) => Host.Run(command));
	/// <summary>
	/// Returns an empty string when given no commands.
	/// </summary>
	static string Run(params string[] commands) => commands.Aggregate("", (screen, command) => Host.Run(command));

	[Fact]
	public void StartShowsTheTitleWithMusicAndLoadsProgress()
	{
		// Values saved before Host.Start are what the title loads, as the last two asserts show.
		PlayerPrefs.SetInt("totalCoinsForSpent", 25);
		PlayerPrefs.SetInt("engineNumber", 2);
		const string title = "[Main] timeScale 1; sounds: Music 1\n  buttons: Next, More_btn";
		Assert.Equal(title, Host.Start());
		// Two more seconds, 100 frames plus the usual 5, leave the title unchanged.
		Assert.Equal(title, Run("wait 2"));
		Assert.Equal(25, GeneralScript.totalCoinsForSpent);
		Assert.Equal(2, Upgrade.engineNumber);
	}

	[Fact]
	public void NextOnTheTitleShowsTheUpgradeScreenWithTheCoins()
	{
		PlayerPrefs.SetInt("totalCoinsForSpent", 25);
		Assert.EndsWith("buttons: Engine_btn, Break_btn, Suspension_btn, Buy_btn, Back, Next\n  CoinsTotal: 25 $", Play("click Next"));
	}

	[Fact]
	public void BackEscapeOrATouchOnBackReturnToTheTitle()
	{
		Assert.EndsWith("buttons: Next, More_btn", Play("click Next", "click Back"));
		Assert.EndsWith("buttons: Next, More_btn", Run("click Next", "key Escape"));
		// touch goes through Input.touches instead of the mouse and Fire1, and reaches the same
		// buttons.
		Assert.EndsWith("buttons: Next, More_btn", Run("touch Next", "touch Back"));
	}

	[Fact]
	public void EscapeOnTheTitleAsksToExit()
	{
		// Escape adds Yes and No to the title's buttons, and No removes them again.
		Assert.EndsWith("buttons: Next, More_btn, Yes, No", Play("key Escape"));
		Assert.EndsWith("buttons: Next, More_btn", Run("click No"));
		Assert.EndsWith("buttons: Next, More_btn, Yes, No", Run("key Escape"));
		// Yes quits, so Frames returns just quit.
		Assert.Equal("quit", Run("click Yes"));
	}

	[Fact]
	public void EachUpgradeButtonShowsItsLevelAndNextPrice()
	{
		PlayerPrefs.SetInt("breakNumber", 1);
		PlayerPrefs.SetInt("suspensionNumber", 3);
		// Prices follow (level + 1) * 10: level 0 costs 10 and level 1 costs 20, while level 3
		// shows max.
		Assert.EndsWith("UpgradeText: Engine level 0, next: 10 $", Play("click Next", "click Engine_btn"));
		Assert.EndsWith("UpgradeText: Brake level 1, next: 20 $", Run("click Break_btn"));
		Assert.EndsWith("UpgradeText: Suspension level 3, max", Run("click Suspension_btn"));
	}

	[Fact]
	public void YesBuyPaysAndRaisesTheLevelAndNoBuyPaysNothing()
	{
		PlayerPrefs.SetInt("totalCoinsForSpent", 25);
		Play("click Next", "click Engine_btn");
		Assert.Contains("Yes_Buy, No_Buy", Run("click Buy_btn"));
		// Buying engine level 1 for 10 leaves 25 - 10 = 15 coins, and the next price becomes 20.
		const string bought = "buttons: Engine_btn, Break_btn, Suspension_btn, Buy_btn, Back, Next\n  CoinsTotal: 15 $\n  UpgradeText: Engine level 1, next: 20 $";
		Assert.EndsWith(bought, Run("click Yes_Buy"));
		// Refusing leaves the coins and the level as they were.
		Assert.EndsWith(bought, Run("click Buy_btn", "click No_Buy"));
	}

	[Fact]
	public void ACategoryStopsAtLevelThreeWhereNothingIsPaid()
	{
		PlayerPrefs.SetInt("totalCoinsForSpent", 100);
		PlayerPrefs.SetInt("breakNumber", 2);
		// From brake level 2 the price is (2 + 1) * 10 = 30, so 100 becomes 70.
		Assert.Contains("CoinsTotal: 70 $", Play("click Next", "click Break_btn", "click Buy_btn", "click Yes_Buy"));
		// At level 3 the price is 0, so a second purchase changes neither the coins nor the level.
		Assert.EndsWith("CoinsTotal: 70 $\n  UpgradeText: Brake level 3, max", Run("click Buy_btn", "click Yes_Buy"));
		Assert.Equal(3, Upgrade.breakNumber);
	}

	[Fact]
	public void MoreOpensTheStorePage()
	{
		Play("click More_btn");
		// Application.OpenURL writes the address to the console, which output captures.
		Assert.Contains("OpenURL market://search?q=pub:Sample Publisher", output.ToString());
	}

	[Fact]
	public void NextOnTheUpgradeScreenSavesAndStartsTheLevel()
	{
		PlayerPrefs.SetInt("totalCoinsForSpent", 25);
		Play("click Next", "click Engine_btn", "click Buy_btn", "click Yes_Buy");
		Assert.Equal(levelStart, Run("click Next"));
		Assert.Equal(15, PlayerPrefs.GetInt("totalCoinsForSpent"));
		Assert.Equal(1, PlayerPrefs.GetInt("engineNumber"));
	}

	[Fact]
	public void ProgressOutlivesTheProcessUntilRessetAll()
	{
		PlayerPrefs.SetInt("totalCoinsForSpent", 25);
		// After buying suspension for 10, the car collects the coin at x = 10 for 5 and then hits
		// the obstacle at x = 50. That saves 25 - 10 + 5 = 20 coins.
		Play("click Next", "click Suspension_btn", "click Buy_btn", "click Yes_Buy", "click Next", "wait 1", "move Car 10 0", "move Car 50 0");
		// Statics reset while the file stays, as after a restart of the game.
		NewProcess();
		Assert.EndsWith("CoinsTotal: 20 $\n  UpgradeText: Suspension level 1, next: 20 $", Play("click Next", "click Suspension_btn"));
		GameObject.Find("GeneralScript").GetComponent<Cookies>().RessetAll();
		// After RessetAll and another reset, the title loads no coins.
		NewProcess();
		Assert.EndsWith("CoinsTotal: 0 $", Play("click Next"));
	}

	[Fact]
	public void TheLevelShowsItsHudAfterOneSecond()
	{
		Assert.Equal(levelStart, Play("click Next", "click Next"));
		Assert.False(LevelManager.carAutoAccelerate);
		// wait 1 runs 55 frames, after which the pause button and the score appear.
		Assert.Equal(levelStart + "Pause_btn\n  Score: 0 $", Run("wait 1"));
		Assert.True(LevelManager.carAutoAccelerate);
		Assert.Equal(0, GameObject.Find("LevelManager").GetComponent<TimeManager>().levelTime);
	}

	[Fact]
	public void PauseStopsTimeAndEachPressTogglesIt()
	{
		Play("click Next", "click Next", "wait 1");
		// Pausing sets timeScale to 0 and lists only the pause menu's buttons; the Score text is
		// no longer shown.
		Assert.Equal("[Level] timeScale 0; sounds: Music 0.4\n  buttons: Resume_Pause, Restart_Pause, Main_Pause", Run("click Pause_btn"));
		Assert.Equal(levelStart + "Pause_btn\n  Score: 0 $", Run("click Resume_Pause"));
		// Escape toggles the pause the same way.
		Assert.Contains("timeScale 0", Run("key Escape"));
		Assert.Contains("timeScale 1", Run("key Escape"));
	}

	[Fact]
	public void ThePauseMenuRestartsTheLevelOrOpensTheMenu()
	{
		Play("click Next", "click Next", "wait 1", "click Pause_btn");
		Assert.Equal(levelStart, Run("click Restart_Pause"));
		Assert.EndsWith("sounds: Music 1\n  buttons: Next, More_btn", Run("wait 1", "click Pause_btn", "click Main_Pause"));
	}

	[Fact]
	public void ACoinPaysFiveOnceThenFadesMovesOffAndIsGone()
	{
		Play("click Next", "click Next", "wait 1");
		GameObject coin = GameObject.Find("Coin");
		// Moving the car onto the coin at x = 10 pays 5. Right after, the coin has moved beyond x
		// = 10 and begun to fade.
		Assert.EndsWith("Score: 5 $", Run("move Car 10 0"));
		Assert.Equal(5, GeneralScript.totalCoinsForSpent);
		Assert.True(coin.transform.position.x > 10 && coin.GetComponent<Renderer>().material.color.a < 1);
		Run("move Car 0 0");
		// Touching the coin again at its new place pays nothing more.
		Assert.EndsWith("Score: 5 $", Run("move Car " + coin.transform.position.x + " " + coin.transform.position.y));
		Run("wait 0.5");
		// Half a second later the coin is no longer among the active objects.
		Assert.DoesNotContain(coin, Engine.Active());
	}

	[Fact]
	public void ACoinSpinsAroundXAtItsSpeed()
	{
		Play("click Next", "click Next");
		Transform coin = GameObject.Find("Coin").transform;
		float before = coin.localEulerAngles.x;
		// 50 frames of 0.02 seconds make one second at timeScale 1, and the coin turns 10 degrees
		// about x, checked to three decimals.
		for (int i = 0; i < 50; i++) Engine.Frame();
		Assert.Equal(10, coin.localEulerAngles.x - before, 3);
	}

	[Fact]
	public void HittingAnObstacleShowsTheLostScreenOnceAndStopsTime()
	{
		PlayerPrefs.SetInt("totalCoinsForSpent", 25);
		Play("click Next", "click Next", "wait 1", "move Car 10 0");
		// The coin at x = 10 raised 25 to 30. The obstacle at x = 50 then brings the lost screen's
		// buttons while timeScale is still 1.
		Assert.Equal(levelStart + "NextLevel, RestartLevel\n  Score: 30 $", Run("move Car 50 0"));
		// The ad line is the only console output of the whole test.
		Assert.Equal("interstitial ad shows", output.ToString().Trim());
		Assert.Equal(30, PlayerPrefs.GetInt("totalCoinsForSpent"));
		// A second later, time has stopped.
		Assert.Contains("timeScale 0", Run("wait 1"));
		// Reaching the lower end-game collider afterwards brings no second lost screen.
		Assert.EndsWith("buttons: NextLevel, RestartLevel\n  Score: 30 $", Run("move Car 0 -10"));
	}

	[Fact]
	public void TurningOverLosesAndStopsTimeTwoSecondsLater()
	{
		Play("click Next", "click Next", "wait 1");
		// Turning the car to 200 degrees about y shows the lost screen at once. Time stops only
		// after two more seconds.
		Assert.Contains("buttons: NextLevel, RestartLevel", Run("turn Car 200"));
		Assert.Contains("timeScale 1", Run("wait 1"));
		Assert.Contains("timeScale 0", Run("wait 1"));
	}

	[Fact]
	public void TheLostScreenRestartsTheLevelOrOpensTheMenu()
	{
		Play("click Next", "click Next", "wait 1", "move Car 0 -10");
		Assert.Equal(levelStart, Run("click RestartLevel"));
		// Reaching the upper collider at y = 10 also loses, and NextLevel then returns to the
		// title.
		Assert.EndsWith("sounds: Music 1\n  buttons: Next, More_btn", Run("wait 1", "move Car 0 10", "click NextLevel"));
	}

	[Fact]
	public void TheEndGameCollidersFollowTheCarOnX()
	{
		Play("click Next", "click Next", "move Car 35 3");
		// CheckEndGame takes the car's x but keeps y and z at 0.
		Assert.Equal(new Vector3(35, 0, 0), GameObject.Find("CheckEndGame").transform.position);
	}

	[Fact]
	public void ResetPrefabPutsTheChildrenBackWhereTheFirstCallFoundThem()
	{
		// Built directly, outside any host scene, and driven by direct calls without frames.
		GameObject piece = new GameObject("Piece", typeof(ResetPrefab));
		Transform child = new GameObject("Child").transform;
		child.parent = piece.transform;
		child.localPosition = new Vector3(1, 2, 0);
		piece.GetComponent<ResetPrefab>().ResetPrefabPos();
		child.localPosition = new Vector3(5, 5, 0);
		child.Rotate(new Vector3(0, 90, 0));
		// The second call restores the local position and angles that the first call recorded.
		piece.GetComponent<ResetPrefab>().ResetPrefabPos();
		Assert.Equal(new Vector3(1, 2, 0), child.localPosition);
		Assert.Equal(new Vector3(), child.localEulerAngles);
	}

	[Fact]
	public void TheTerrainHoldsWhatTheInspectorGives()
	{
		Play("click Next", "click Next");
		GameObject terrain = GameObject.Find("Endless 2D Terrain");
		// The host's builder set these fields, as an inspector would.
		Assert.Same(GameObject.Find("Car"), terrain.GetComponent<EnvironmentSpawn>().target);
		Assert.Same(GameObject.Find("MeshPiece"), terrain.GetComponent<Prefaburi>().prefabObstacole.Single());
	}
}
