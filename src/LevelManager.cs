/*
 * Runs the driving level. Start saves progress, resets the static flags, hides the in-game
 * interface, and after one second lets the car accelerate. Update keeps the end-game checker under
 * the car's x, opens the lost screen once playerLost is set, and toggles pause when inPauseScreen
 * is raised. Pausing works by setting Time.timeScale to 0, and resuming sets it back to 1.
 */
using UnityEngine;

public class LevelManager : MonoBehaviour {

	public static bool 	interfataDeschisa;
	public static bool 	isPaused;//folosita atunci cand apasu pe pauza
	public static bool 	inPauseScreen;
	public static bool 	carAutoAccelerate;


	GameObject pauseMenu;

	GameObject masina;

	GameObject interfata;

	GameObject EndGameColliders;

	TextMesh coinsText;


	ButtonsManager buttonsManager; 
	TimeManager timeManager;
	TerrainDisplayer terrainDisplayer;

	Cookies cookies;

	public static bool playerLost = false;


	void Start () {
		
	
        AdmobAd.Instance().LoadInterstitialAd(true);
		cookies = GameObject.Find("LevelManager").GetComponent<Cookies>();


		cookies.SaveGame();

		
		terrainDisplayer = GameObject.Find("Endless 2D Terrain").GetComponent<TerrainDisplayer>();

		timeManager = gameObject.GetComponent<TimeManager>();

		EndGameColliders = GameObject.Find("CheckEndGame");
		
		masina = GameObject.Find("Car");

		interfata = GameObject.Find("Interfata");
		interfata.SetActive(false);
		
		interfataDeschisa 		= false; 

		// Static fields keep their values across scene loads, so they are cleared here so each run
		// starts fresh.
		reseteazaVariabileStatice();
		
		GeneralScript.currentInterface = "Level";

		timeManager.PauseTimer();


		// Restores time in case the previous run ended with time frozen by CheckEndGame or the
		// pause menu.
		Time.timeScale = 1;

		Invoke("StartCar",1);

		startSound();
		
		
	}
	
	void reseteazaVariabileStatice()
	{
		interfataDeschisa 		= false; 
		isPaused 				= false; 
		inPauseScreen 			= false; 
		carAutoAccelerate 		= false; 
	    playerLost = false;
	}
	
	void StartCar()
	{
		carAutoAccelerate = true; 
	
		interfata.SetActive(true);
		

	}
	
	void Update () {



		// Only x follows the car; y and z stay at zero.
		EndGameColliders.transform.position = new Vector3(masina.transform.position.x,0,0);
		
		// levelLost sets interfataDeschisa to true, so the lost screen is built only once.
		if(playerLost == true &&interfataDeschisa == false )
		{
			levelLost();
		}

		if(inPauseScreen == true)
		{
			togglePause();

			// togglePause reads isPaused before it is flipped, so a false value opens the menu and
			// a true value closes it.
			isPaused = !isPaused;
			inPauseScreen = false;
		}


	}
	
	void levelLost()
	{
		print ("lost Screen");
			
		interfataDeschisa = true;
		interfata.SetActive(false);
		carAutoAccelerate=false;
		cookies.SaveGame();
        AdmobAd.Instance().ShowInterstitialAd();

		Instantiate(Resources.Load("LostScreen"));
			coinsText = GameObject.Find("Score").GetComponent<TextMesh>();
			coinsText.text = GeneralScript.totalCoinsForSpent.ToString() + " $";
	}

	public void togglePause()
	{
		if(isPaused == true)
		{
			Destroy(GameObject.Find("PauseMenu(Clone)"));
			interfata.SetActive(true);
			Time.timeScale = 1;
		} else {
			
			GameObject menu = Instantiate(Resources.Load("PauseMenu")) as GameObject;
			menu.transform.parent = GameObject.Find("Main Camera").transform;
			interfata.SetActive(false);
			Time.timeScale = 0;
		}
	}

	void startSound()
	{
		GameObject.Find ("LevelManager").GetComponent<SoundManager>().SetCamera(GameObject.Find("Main Camera"));
		GameObject.Find ("LevelManager").GetComponent<SoundManager>().AddLoopSound( "Music", true, 0.4f, true );
	}



}
