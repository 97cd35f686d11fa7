/*
 * Drives the menu scene. Start loads saved progress, shows the title screen and starts the music;
 * Update then polls static button flags set elsewhere and clears each one in the frame it is
 * handled. Screens are prefabs loaded from Resources and parented under "Interfete", and
 * currentInterface records which one is showing so Next and Back know where to go. Buying
 * subtracts Upgrade.buyPrice and raises the level of the category named by
 * Upgrade.upgradeCategory.
 */
using UnityEngine;

public class GeneralScript : MonoBehaviour {

	public static bool firstTime = true;
	
	public static bool 	pausePress = true;
	
	Cookies		   cookies;
	GameObject 	   maincamera,carCamera;
	GameObject     interfete,environment;
	GameObject     masina;
	public static  string currentInterface;
	public static  bool isBackPress;
	public static  bool isNextPress;

	public static  bool isBuyPress;
	public static  bool yesBuyPress;
	public static  bool noBuyPress;

	public static int totalCoinsForSpent;

	public static int wasRated, gameCompleted;
	
	TextMesh coinsText;


	void Start () {
		 Screen.sleepTimeout = SleepTimeout.NeverSleep;

		 Screen.fullScreen = true;

		cookies = GameObject.Find("GeneralScript").GetComponent<Cookies>();

		maincamera = GameObject.Find("Main Camera");
		carCamera = GameObject.Find("Main CameraAll");
		interfete = GameObject.Find("Interfete");
		

		GameObject titleScreen = Instantiate(Resources.Load("TitleScreen")) as GameObject;
		titleScreen.transform.parent = GameObject.Find("Interfete").transform;

		currentInterface = "TitleScreen";

        startSound();

        // LoadGame runs after the title screen is built and overwrites the coin total and upgrade
        // levels with any saved values.
        cookies.LoadGame();
	}
	
	void Update () {

		if(isBuyPress == true)
		{
			isBuyPress = false;
			 ButtonsManager.interfataDeschisa = true;
			GameObject popUp = Instantiate(Resources.Load("PopUpBuy")) as GameObject;
			popUp.transform.parent = GameObject.Find("Interfete").transform;
			
			currentInterface = "PopUpBuy";

		}

		//buy Scene
		if(yesBuyPress == true|| noBuyPress==true)
		{
			if(yesBuyPress == true)
			{
				totalCoinsForSpent -= Upgrade.buyPrice;
				// coinsText is assigned only when Next leaves the title screen, so this line
				// depends on that having happened first.
				coinsText.text = totalCoinsForSpent.ToString() + " $";

				if(Upgrade.upgradeCategory == 1)
				{
					// Each category stops at level 3: for example, engineNumber 2 becomes 3, and
					// after that the check blocks further increments.
					if (Upgrade.engineNumber < 3) {
						Upgrade.engineNumber++;
						Upgrade.engineIsPress = true;
					}

				}
				else if(Upgrade.upgradeCategory == 2)
				{
					if (Upgrade.breakNumber < 3) {
						Upgrade.breakNumber++;
						Upgrade.breakIsPress = true;
					}

				}
				else if(Upgrade.upgradeCategory == 3)
				{
					if (Upgrade.suspensionNumber < 3) {
						Upgrade.suspensionNumber++;
						Upgrade.suspensionIsPress = true;
					}

				}
			}
			yesBuyPress = false;
			noBuyPress = false;
			// Both yes and no close the popup and return to the upgrade screen.
			Destroy(GameObject.Find("PopUpBuy(Clone)"));
			

			

			currentInterface = "UpgradeScreen";



		}

		if(isNextPress == true)
		{
			isNextPress = false;
			if(currentInterface == "TitleScreen")
			{
				Destroy(GameObject.Find("TitleScreen(Clone)"));
				
				GameObject upgradeScreen = Instantiate(Resources.Load("UpgradeScreen")) as GameObject;
				upgradeScreen.transform.parent = GameObject.Find("Interfete").transform;
				
				currentInterface = "UpgradeScreen";
				coinsText = GameObject.Find("CoinsTotal").GetComponent<TextMesh>();
				coinsText.text = totalCoinsForSpent.ToString() + " $";
			}
			else 
			{
				// From any screen other than the title, Next loads the Level scene and saves
				// progress.
				Application.LoadLevel("Level");
				cookies.SaveGame();
			}
			

		}

		

		if(isBackPress == true)
		{
			isBackPress = false;
			// Back acts only on the upgrade screen; on other screens the flag is just cleared.
			if(currentInterface == "UpgradeScreen")
			{
				Destroy(GameObject.Find("UpgradeScreen(Clone)"));
				
				GameObject titleScreen = Instantiate(Resources.Load("TitleScreen")) as GameObject;
				titleScreen.transform.parent = GameObject.Find("Interfete").transform;
				
				currentInterface = "TitleScreen";
			}
		}
		else
		{
			// This branch runs on every frame without a Back press, so startSound is called on
			// each of those frames.
			isBackPress = false;



            startSound();
			print ("agaeg");
		}

		



	}

	void startSound()
	{
		GameObject.Find ("GeneralScript").GetComponent<SoundManager>().SetCamera(GameObject.Find("Main CameraAll"));

		GameObject.Find ("GeneralScript").GetComponent<SoundManager>().AddLoopSound( "Music", true, 1f, true );



	}

}
