// The host: plays the Unity player's part. It builds the Main and Level scenes, runs frames and feeds
// them the player's commands, one a line on standard input, printing the screen after each.
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Host {

	public static string Start()
	{
		// Invariant culture makes float.Parse read the commands' decimals with a point, and makes
		// the screen print values such as a volume of 0.4 the same way on every machine.
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		Engine.levels["Main"] = BuildMain;
		Engine.levels["Level"] = BuildLevel;
		// LoadLevel only records the name. The first Engine.Frame clears the scene and calls
		// BuildMain, and the later frames let the new scripts run Awake, Start and Update before
		// the title is printed.
		Application.LoadLevel("Main");
		return Frames(5);
	}

	static void Main()
	{
		System.Console.WriteLine(Start());
		string line;
		// Reading stops at the end of input, or once a command has made the game quit.
		while (!Engine.quit && (line = System.Console.ReadLine()) != null)
			System.Console.WriteLine(Run(line));
	}

	// click NAME, touch NAME, key KEY, wait SECONDS, move NAME X Y, turn NAME DEGREES.
	public static string Run(string line)
	{
		// Empty entries are dropped, so extra spaces are harmless. The second word is looked up
		// only among active objects.
		string[] w = line.Split(' ', System.StringSplitOptions.RemoveEmptyEntries);
		GameObject target = w.Length > 1 ? GameObject.Find(w[1]) : null;
		float frames = 5;
		try {
			// A known command whose object is missing fails its when clause and falls to default.
			// It then gets the same error text as an unknown command.
			switch (w.FirstOrDefault()) {
				case "click" when target != null:
					Input.mousePosition = ScreenPoint(target);
					Input.fire1 = true;
					break;
				case "touch" when target != null:
					Input.touches = new[] { new Touch { position = ScreenPoint(target), phase = TouchPhase.Ended } };
					break;
				case "key":
					// A key name that KeyCode lacks throws ArgumentException, and a missing word
					// throws IndexOutOfRangeException. Both are SystemExceptions and are caught
					// below.
					Input.key = System.Enum.Parse<KeyCode>(w[1]);
					break;
				case "wait":
					// Seconds become frames of Engine.frame: wait 1 adds 1 / 0.02 = 50 frames to
					// the 5. A fraction such as wait 0.03 gives 6.5, which the loop in Frames runs
					// as 7 frames.
					frames += float.Parse(w[1]) / Engine.frame;
					break;
				case "move" when target != null:
					// Only x and y change and z is kept. The values are world coordinates, which
					// the position setter turns into local ones under a parent.
					target.transform.position = new Vector3(float.Parse(w[2]), float.Parse(w[3]), target.transform.position.z);
					break;
				case "turn" when target != null:
					Vector3 angles = target.transform.localEulerAngles;
					target.transform.localEulerAngles = new Vector3(angles.x, float.Parse(w[2]), angles.z);
					break;
				default:
					throw new System.FormatException();
			}
		} catch (System.SystemException) { // a missing or malformed argument
			return "unknown command or name: " + line;
		}
		return Frames(frames);
	}

	static Vector3 ScreenPoint(GameObject target)
	{
		// Input positions carry an offset from the camera because Camera.ScreenPointToRay adds the
		// camera's position back, so the ray starts at the target itself.
		return target.transform.position - GameObject.Find("Main Camera").transform.position;
	}

	// Runs the frames, then prints the level, the playing sounds, the active buttons and the texts.
	static string Frames(float count)
	{
		// Quit is checked before each frame, so a frame that quits ends the run early and the
		// screen is just quit.
		for (int i = 0; i < count && !Engine.quit; i++) Engine.Frame();
		if (Engine.quit) return "quit";
		var active = Engine.Active();
		string screen = "[" + Application.loadedLevelName + "] timeScale " + Time.timeScale + "; sounds: "
			+ string.Join(", ", active.SelectMany(g => g.GetComponents<AudioSource>()).Where(s => s.isPlaying).Select(s => s.clip.name + " " + s.volume))
			+ "\n  buttons: " + string.Join(", ", active.Where(g => g.layer == 8 && g.GetComponent<Collider>()?.enabled == true).Select(g => g.name));
		// A TextMesh with null or empty text adds no line.
		foreach (TextMesh text in active.SelectMany(g => g.GetComponents<TextMesh>()).Where(t => !string.IsNullOrEmpty(t.text)))
			screen += "\n  " + text.name + ": " + text.text;
		return screen;
	}

	static void BuildMain()
	{
		// Components are added in the listed order, and Engine sends Awake, Start and Update to
		// them in that order within the object.
		new GameObject("GeneralScript", typeof(Cookies), typeof(SoundManager), typeof(GeneralScript));
		new GameObject("Main CameraAll");
		new GameObject("Interfete");
		AddCamera();
	}

	static void BuildLevel()
	{
		new GameObject("LevelManager", typeof(Cookies), typeof(SoundManager), typeof(TimeManager), typeof(LevelManager));
		AddCamera();
		GameObject terrain = new GameObject("Endless 2D Terrain", typeof(TerrainDisplayer), typeof(Prefaburi), typeof(EnvironmentSpawn));
		// Off the track, below and above it; LevelManager keeps them under the car.
		GameObject checkEndGame = new GameObject("CheckEndGame");
		// Left and Right sit 10 below and 10 above CheckEndGame, relative to it, so they move with
		// it.
		Add("Left", 0, -10, checkEndGame, typeof(BoxCollider));
		Add("Right", 0, 10, checkEndGame, typeof(BoxCollider));
		GameObject car = Add("Car", 0, 0, null, typeof(BoxCollider), typeof(CheckEndGame));
		car.tag = "Player";
		car.transform.localEulerAngles = new Vector3(0, 90, 0);
		GameObject hud = new GameObject("Interfata");
		Add("Score", -6, 8, hud, typeof(TextMesh), typeof(ScoreManager));
		// Layer 8 is what LayerMask.NameToLayer gives for Menu Items, and it is the layer Frames
		// lists as buttons.
		Add("Pause_btn", 6, 8, hud, typeof(BoxCollider)).layer = 8;
		for (int x = 10; x <= 30; x += 10)
			Add("Coin", x, 0, null, typeof(SphereCollider), typeof(CoinsManager), typeof(RotateAround), typeof(Renderer));
		// The obstacle at x = 50 is a scene object, and it is also the only entry of the obstacle
		// list given to Prefaburi.
		GameObject obstacle = Add("MeshPiece", 50, 0, null, typeof(BoxCollider));
		terrain.GetComponent<EnvironmentSpawn>().target = car;
		terrain.GetComponent<Prefaburi>().prefabObstacole = new[] { obstacle };
	}

	static void AddCamera()
	{
		GameObject camera = new GameObject("Main Camera", typeof(Camera), typeof(ButtonsManager));
		camera.GetComponent<ButtonsManager>().cam = camera.GetComponent<Camera>();
	}

	/// <summary>
	/// x and y are relative to the parent, or world coordinates when parent is null. z is always 0.
	/// </summary>
	static GameObject Add(string name, float x, float y, GameObject parent, params System.Type[] components)
	{
		GameObject g = new GameObject(name, components);
		g.transform.parent = parent?.transform;
		g.transform.localPosition = new Vector3(x, y, 0);
		return g;
	}
}
