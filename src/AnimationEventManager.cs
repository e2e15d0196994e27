/*
 * Plays sound effects requested by animation events. Start gives the object its own AudioSource,
 * and each event calls AE_SoundEventByName with an asset name, which loads that SFX clip and plays
 * it, but only while IsEnabled is true.
 */
using UnityEngine;

//------------------------------------------------------------------------------
//	AnimationEventByAudioResource
//	- 애니메이션 이벤트에서 사운드 정보를 받아
//	  사운드를 재생하는 역할
//------------------------------------------------------------------------------
public class AnimationEventManager : MonoBehaviour
{
	private AudioSource	m_PlaySound;
	public string		m_SoundName;
	/// <summary>
	/// Starts false, so every sound event is ignored until something sets IsEnabled.
	/// </summary>
	private bool		m_IsEnabled = false;
	
	//-----------------------------------------
	//	프로퍼티
	//-----------------------------------------
	public bool IsEnabled
	{
		get
		{
			return m_IsEnabled;
		}
		
		set
		{
			m_IsEnabled = value;
		}
	}
	
	public bool IsPlaying
	{
		get
		{
			const bool kPlaying = true;
			return (m_PlaySound != null)	&&
					(m_PlaySound.isPlaying == kPlaying);
		}
	}
	
	/// <summary>
	/// Stops only a source that exists and is currently playing.
	/// </summary>
	public void StopSound()
	{
		if(IsPlaying == true)
		{
			m_PlaySound.Stop();
		}
	}
	
	//------------------------------------------------------------------------------
	//	Animation Event Handler
	//------------------------------------------------------------------------------
	private void AE_SoundEventByName( string assetName )
	{
		if( IsEnabled == false )
		{
			return;
		}
		
		// Recorded before loading, so the name is kept even when no clip is found for it.
		m_SoundName = assetName;
		
		AudioClip varAudioClip = ResourceManager.LoadAudioClip(AudioClipType.SFX_SequenceBind,  assetName);
		
		if(varAudioClip != null)
		{
			m_PlaySound.clip = varAudioClip;
			m_PlaySound.Play( );
		}
	}
	
	void Start()
	{
		m_PlaySound = gameObject.AddComponent<AudioSource>();
		m_PlaySound.playOnAwake = false;
	}
}
