/*
 * Plays a randomly chosen clip from sounds on the attached AudioSource, optionally at Start.
 * Unless overlapSounds is set, a Play call while a clip is still playing does nothing.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class RandomAudioSource : MonoBehaviour
{
	public AudioClip[] sounds;
	public bool overlapSounds;
	public bool playOnWake;

	// Start is called before the first frame update
	public void Start()
	{
		if (this.playOnWake)
		{
			this.Play();
		}
	}

	public void Play()
	{
		AudioSource source = this.GetComponent<AudioSource>();

		if (!source.isPlaying || this.overlapSounds)
		{
			AudioClip clip = this.sounds[Random.Range(0, this.sounds.Length)];
			source.clip = clip;
			source.Play();
		}
	}
}
