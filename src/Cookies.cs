/*
 * Persists the coin total and the three upgrade levels through PlayerPrefs. SaveGame writes them;
 * LoadGame reads each key that exists and otherwise stores the current static value as its
 * default.
 */
using UnityEngine;

public class Cookies : MonoBehaviour {

	public void RessetAll()
	{
		// Removes every PlayerPrefs key, including keys not written by this class.
		PlayerPrefs.DeleteAll();
	}
	
	public void SaveGame()
	{
		PlayerPrefs.SetInt("totalCoinsForSpent", GeneralScript.totalCoinsForSpent);
		PlayerPrefs.SetInt("engineNumber", Upgrade.engineNumber);
	    PlayerPrefs.SetInt("breakNumber", Upgrade.breakNumber);
	    PlayerPrefs.SetInt("suspensionNumber", Upgrade.suspensionNumber);
		
		print("game was saved");
	}
	public void LoadGame()
	{
		// With no saved data, every branch falls to SetInt, so the statics keep their in-memory
		// values and those become the saved defaults.
		if (PlayerPrefs.HasKey("totalCoinsForSpent")) {
			GeneralScript.totalCoinsForSpent = PlayerPrefs.GetInt ("totalCoinsForSpent");
		} else {
			PlayerPrefs.SetInt ("totalCoinsForSpent", GeneralScript.totalCoinsForSpent);
		}
		
		if (PlayerPrefs.HasKey ("engineNumber")) {
			Upgrade.engineNumber = PlayerPrefs.GetInt ("engineNumber");
		} else {
			PlayerPrefs.SetInt ("engineNumber", Upgrade.engineNumber);
		}
		
		if (PlayerPrefs.HasKey ("breakNumber")) {
			Upgrade.breakNumber = PlayerPrefs.GetInt ("breakNumber");
		} else {
			PlayerPrefs.SetInt ("breakNumber", Upgrade.breakNumber);
		}
		
		if (PlayerPrefs.HasKey ("suspensionNumber")) {
			Upgrade.suspensionNumber = PlayerPrefs.GetInt ("suspensionNumber");
		} else {
			PlayerPrefs.SetInt ("suspensionNumber", Upgrade.suspensionNumber);
		}
	}
}
