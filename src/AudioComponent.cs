/*
 * Plays sound effects on this object through an AudioSource that Start adds with playOnAwake off.
 * AE_SoundEventByName loads an SFX clip by asset name and plays it, replacing whatever clip was
 * set before.
 */
using UnityEngine;

public class AudioComponent : MonoBehaviour
{
	private AudioSource m_PlaySound;

	void Start()
	{
		m_PlaySound = gameObject.AddComponent<AudioSource>();
		m_PlaySound.playOnAwake = false;
	}

	public bool IsPlaying
	{
		get { return m_PlaySound != null && m_PlaySound.isPlaying; }
	}

	public void StopSound()
	{
		if (IsPlaying)
		{
			m_PlaySound.Stop();
		}
	}

	void AE_SoundEventByName(string assetName)
	{
		AudioClip clip = ResourceManager.LoadAudioClip(AudioClipType.SFX_SequenceBind, assetName);
		if (clip != null)
		{
			m_PlaySound.clip = clip;
			m_PlaySound.Play();
		}
	}
}
