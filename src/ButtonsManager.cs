/*
 * Turns Escape presses and taps or clicks on "Menu Items" colliders into screen changes. Each
 * frame Update handles Escape by current interface and scene, then raycasts from cam through every
 * ended touch, or through the mouse on a Fire1 press when nothing touches. Buttons matches the hit
 * collider's name and sets static flags on GeneralScript, Upgrade and LevelManager, or loads a
 * scene, quits or opens a store page.
 */
using UnityEngine;

public class ButtonsManager : MonoBehaviour {

	/// <summary>
	/// Flipped by Escape on the title screen and by the "No" button, it tracks whether the exit
	/// screen is up.
	/// </summary>
	public static bool isExitPress;

	private GameObject statsInterface;
	private GameObject musicButonStop;
	private GameObject fxButonStop;
	private GameObject musicButonPlay;
	private GameObject fxButonPlay;
	private GameObject exitScreen;
	private GeneralScript generalScript;
	private LevelManager levelManager;
	private string url;
	private RaycastHit hit;
	public Camera cam;

	public static bool interfataDeschisa = false;


	// Use this for initialization
	void Start () 
	{
		// Only the "Main" or "Level" scene fills its reference; elsewhere both stay null.
		if(Application.loadedLevelName=="Main"){
			generalScript = GameObject.Find("GeneralScript").GetComponent<GeneralScript>();
		}
		else if(Application.loadedLevelName=="Level"){
			levelManager = GameObject.Find("LevelManager").GetComponent<LevelManager>();
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (Input.GetKeyDown (KeyCode.Escape)) 
		{
			if(GeneralScript.currentInterface=="TitleScreen"){
				isExitPress = !isExitPress;
				toggleExit();
			}
			if(GeneralScript.currentInterface == "UpgradeScreen")
			{
				GeneralScript.isBackPress = true;
			}
			if(Application.loadedLevelName == "Level")
			{
				if(!LevelManager.interfataDeschisa)
				{
					print("apare pauza");	
					LevelManager.inPauseScreen = true;
				}
			}
			
		}
		if(Input.touchCount>0)
		{
			// Every touch casts its own ray, so two touches ending in one frame can call Buttons
			// twice.
			for(int i = 0;i<Input.touchCount;i++)
			{
				Touch t = Input.GetTouch(i);
				Ray ray = cam.ScreenPointToRay(t.position);
				if(Physics.Raycast(ray, out hit, Mathf.Infinity, 1 << LayerMask.NameToLayer("Menu Items")) && t.phase == TouchPhase.Ended)
				{
					Buttons();
				}
			}
		}
		else
		{
			Ray ray = cam.ScreenPointToRay(Input.mousePosition);
			if(Physics.Raycast(ray, out hit, Mathf.Infinity, 1 << LayerMask.NameToLayer("Menu Items")) && Input.GetButtonDown("Fire1"))
			{
				Buttons();
			}
		}

	}

	private 
	void toggleExit()
	{
		
		if (isExitPress)
		{
			print ("exit screen on");
			// Removal later finds this instance by its "(Clone)" name.
			exitScreen = Instantiate (Resources.Load ("ExitScreen")) as GameObject;
			exitScreen.transform.parent = GameObject.Find ("Interfete").transform;
		} else 
		{
			print ("exit screen off");
			Destroy (GameObject.Find ("ExitScreen(Clone)"));
		}
	}
	private 
	void Buttons() 
	{
		print (hit.collider.name);
		// These Contains checks are not exclusive: a name holding several substrings sets every
		// matching flag, while the buy and exit answers need an exact name.
		if (hit.collider.name.Contains ("Back"))
		{
			GeneralScript.isBackPress = true;
		}
		if (hit.collider.name.Contains ("Next"))
		{
			GeneralScript.isNextPress = true;
		}
		if (hit.collider.name.Contains ("Engine_btn"))
		{
			Upgrade.engineIsPress = true;
		}
		if (hit.collider.name.Contains ("Break_btn"))
		{
			Upgrade.breakIsPress = true;

		}
		if (hit.collider.name.Contains ("Suspension_btn"))
		{
			Upgrade.suspensionIsPress = true;

		}
		if (hit.collider.name.Contains("Buy_btn"))
		{
			print (hit.collider.name);
			GeneralScript.isBuyPress = true;
		}
		if(hit.collider.name.Contains("Pause_btn"))
		{
			LevelManager.inPauseScreen = true;
		}
		if(hit.collider.name.Contains("Main_Pause"))
		{
			Application.LoadLevel("Main");
			// Static fields survive the scene load, so isBackPress is still set when Main starts.
			GeneralScript.isBackPress = true;
		}
		if(hit.collider.name.Contains("Restart_Pause"))
		{
			Application.LoadLevel("Level");
		}
		if(hit.collider.name.Contains("Resume_Pause"))
		{
			LevelManager.inPauseScreen = true;
		}
		if(hit.collider.name.Contains("NextLevel"))
		{
			Application.LoadLevel("Main");
			GeneralScript.isBackPress = true;
		}
		if(hit.collider.name.Contains("RestartLevel"))
		{
			Application.LoadLevel("Level");
		}
		if (hit.collider.name=="No_Buy")
		{
			interfataDeschisa = false;
			GeneralScript.noBuyPress = true;
		}
		if (hit.collider.name=="Yes_Buy")
		{
			interfataDeschisa = false;
			GeneralScript.yesBuyPress = true;
		}
		if (hit.collider.name == "No")
		{		
			Destroy(GameObject.Find("ExitScreen(Clone)"));
			interfataDeschisa = false;
			// Flipping back lets the next Escape on the title screen open the exit screen again.
			isExitPress= !isExitPress;
		}
		if(hit.collider.name == "Yes")
		{
			Application.Quit();
		}
		if(hit.collider.name == "More_btn")
		{
			Application.OpenURL("market://search?q=pub:Sample Publisher");

		}
	}
}
