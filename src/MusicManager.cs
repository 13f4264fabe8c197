using UnityEngine;

/// <summary>
/// Plays the level music on this object's AudioSource from the start, and sound effects on a second
/// source so that muting the music leaves them audible.
/// </summary>
public class MusicManager : MonoBehaviour {
	public AudioClip levelMusic, bossMusic, levelClearSound;
	AudioSource music, sounds;

	void Awake ()
	{
		music = GetComponent<AudioSource> ();
		sounds = gameObject.AddComponent<AudioSource> ();
		music.clip = levelMusic;
		music.Play ();
	}

	public void PlayClip (AudioClip clip)
	{
		sounds.PlayOneShot (clip);
	}

	public void PlayBossMusic ()
	{
		music.clip = bossMusic;
		music.Play ();
	}

	public void MuteMusic (bool mute)
	{
		music.mute = mute;
	}

	public void PlayLevelClearSound ()
	{
		sounds.PlayOneShot (levelClearSound);
	}
}
