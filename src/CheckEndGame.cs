/*
 * Ends the run by freezing time after a delay when this object's yaw leaves the 0–180 degree range
 * or it touches certain named colliders.
 */
using UnityEngine;

public class CheckEndGame : MonoBehaviour {

	void Update () {
		if(transform.localEulerAngles.y > 0 &&  transform.localEulerAngles.y < 180)
		{
		}
		else
		{
			// The playerLost check keeps Lose from being queued again on every later frame.
			if(LevelManager.playerLost ==false)
			{
			Invoke("Lose",2);
			LevelManager.playerLost =true;
			}
			
		}
	}
	
	void OnTriggerEnter(Collider other) {
		if(other.collider.name == "Left" || other.collider.name == "Right" || other.collider.name == "MeshPiece" || other.collider.name == "D_Wall_1")
		{
			
			Invoke("Lose",1);
			LevelManager.playerLost =true;
		}
		
	}
	private void Lose()
	{
	
		Time.timeScale = 0;
	}
}
