/*
 * Holds inspector-assigned prefab arrays grouped by kind, such as plants, rocks, ruins and coins,
 * and has no behaviour of its own.
 */
using UnityEngine;

[System.Serializable]

public class  Prefaburi : MonoBehaviour{


	public GameObject[] prefabMargini1;
	public GameObject[] prefabMargini2;
	
	public GameObject[] prefabPlants;
	
	public GameObject[] prefabRocks;
	
	public GameObject[] prefabRuins;

	public GameObject[] prefabObstacole;

	public GameObject[] prefabCoins;

}
