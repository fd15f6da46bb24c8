using UnityEngine;

/// <summary>
/// Plays the named clip at a point through an AudioSource of its own.
/// </summary>
public class AudioManager : MonoBehaviour
{
	public static AudioManager Instance;

	public AudioClip[] clips;

	private void Awake()
	{
		Instance = this;
	}

	public void PlayAudio(string clipName, Vector3 location, bool is3D, float volume)
	{
		PlayAudio(clipName, location, is3D, false, volume);
	}

	public void PlayAudio(string clipName, Vector3 location, bool is3D, bool loop, float volume)
	{
		AudioClip clip = System.Array.Find(clips, c => c.name == clipName);
		GameObject sound = new GameObject("Audio " + clipName);
		sound.transform.position = location;

		AudioSource source = sound.AddComponent<AudioSource>();
		source.clip = clip;
		source.volume = volume;
		source.loop = loop;
		source.panLevel = is3D ? 1f : 0f;
		source.Play();

		if (!loop)
		{
			Destroy(sound, clip.length);
		}
	}
}
