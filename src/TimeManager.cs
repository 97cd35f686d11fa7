using UnityEngine;

/// <summary>
/// Counts the level's time; PauseTimer stops the count.
/// </summary>
public class TimeManager : MonoBehaviour {

	public float levelTime;
	bool paused;

	public void PauseTimer()
	{
		paused = true;
	}

	void Update () {
		if(!paused)
		{
			levelTime += Time.deltaTime;
		}
	}
}
