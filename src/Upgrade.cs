using UnityEngine;

/// <summary>
/// On the UpgradeScreen's root. Holds the upgrade levels and the chosen category; Update takes the
/// buttons' flags and shows that category's level and the price of its next level.
/// </summary>
public class Upgrade : MonoBehaviour {

	public static bool engineIsPress, breakIsPress, suspensionIsPress;

	// Levels go from 0 to 3.
	public static int engineNumber, breakNumber, suspensionNumber;

	// 1 engine, 2 brake, 3 suspension.
	public static int upgradeCategory;
	public static int buyPrice;

	TextMesh upgradeText;

	void Start () {
		upgradeText = GameObject.Find("UpgradeText").GetComponent<TextMesh>();
	}

	void Update () {
		if(engineIsPress)
		{
			engineIsPress = false;
			ShowCategory(1, "Engine", engineNumber);
		}
		if(breakIsPress)
		{
			breakIsPress = false;
			ShowCategory(2, "Brake", breakNumber);
		}
		if(suspensionIsPress)
		{
			suspensionIsPress = false;
			ShowCategory(3, "Suspension", suspensionNumber);
		}
	}

	void ShowCategory(int category, string title, int level)
	{
		upgradeCategory = category;
		// Each level costs more than the one before; at level 3 there is nothing left to buy.
		buyPrice = level < 3 ? (level + 1) * 10 : 0;
		upgradeText.text = title + " level " + level + (level < 3 ? ", next: " + buyPrice + " $" : ", max");
	}
}
