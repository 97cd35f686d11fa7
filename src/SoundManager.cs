using UnityEngine;

/// <summary>
/// Plays looping sounds on the object that SetCamera picks. The menu asks every frame, so a clip that
/// already plays there is not added again.
/// </summary>
public class SoundManager : MonoBehaviour {

	GameObject soundCamera;

	public void SetCamera(GameObject camera)
	{
		soundCamera = camera;
	}

	public void AddLoopSound(string clipName, bool loop, float volume, bool play)
	{
		foreach (AudioSource playing in soundCamera.GetComponents<AudioSource>())
		{
			if (playing.isPlaying && playing.clip.name == clipName) return;
		}
		AudioSource source = soundCamera.AddComponent<AudioSource>();
		source.clip = Resources.Load(clipName) as AudioClip;
		source.loop = loop;
		source.volume = volume;
		if (play) source.Play();
	}
}
