/*
 * Holds a target reference; Start and Update do nothing.
 */
using UnityEngine;

public class EnvironmentSpawn : MonoBehaviour {
	public GameObject target;

	void Start () {
		
	}
	
	void Update () {
		
		
	}
}
