/*
 * Spins the object about its local x axis at speed degrees per second.
 */
using UnityEngine;

public class RotateAround : MonoBehaviour {

	public int speed = 10;	

	void Start () {
		
	}
	
	void Update () {
		transform.Rotate(new Vector3(Time.deltaTime * speed,0,0));
	}
}
