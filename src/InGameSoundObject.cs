/*
 * Drives one instantiated audio prefab through its life. SoundBase adds this component and calls
 * InitSoundObject, which caches the AudioSource, records its starting volume and marks the object
 * READY. From then on, Update runs the handler for its play mode each frame: one-shots play and
 * count down their clip length, loops and BGM play once and wait, and BGM raises its volume while
 * BGM is on. Pause and resume only flip a flag that the handlers act on in the next frame.
 * StopSound starts a linear fade-out; when a one-shot or a fade finishes, the object asks
 * SoundBase to destroy it, which also drops it from SoundBase's list.
 */
using UnityEngine;

/*********************************
 * Description:
 * Associated with a prefab, section out the audio clips from these individual
 * scripts.
 ********************************/

public class InGameSoundObject : MonoBehaviour
{
    /// <summary>
    /// Times are in seconds. BGM fades in over 0.5 s; a loop fades out over 0.5 s, while BGM and
    /// one-shots fade out over 1 s.
    /// </summary>
    const float SOUND_FADE_IN_TIME = 0.5f;
    const float SOUND_FADE_OUT_TIME = 1f;
    const float LOOP_SOUND_FADE_OUT_TIME = 0.5f;
    /// <summary>
    /// Update does nothing until InitSoundObject finds an AudioSource and sets READY, so an object
    /// without one stays silent and is never destroyed by its own updates.
    /// </summary>
    public enum STATE
    {
        INSTANTIATING,
        READY
    };
	
	SoundBase.SoundPlayMode m_playType;

    AudioSource m_audioSource;
    STATE m_state;

    /// <summary>
    /// Pausing resets m_hasPlayed so that the next unpaused frame calls Play again. Only StopSound
    /// sets m_hasStopped, which switches loops and BGM to fading out.
    /// </summary>
    bool m_hasPlayed = false;
    bool m_hasStopped = false;
	bool m_isPaused = false;
	bool m_bgmIsLooping = false;
	
	/// <summary>
	/// Seconds left before a one-shot destroys itself; this counts down only while the sound is not
	/// paused.
	/// </summary>
	float m_clipLength = 0.0f;

    float m_fadeOutTime = 0.0f;
    float m_fadeInTime = 0.0f;
    float m_initialVolume = 0.0f;

    /// <summary>
    /// Read only on the frame a BGM first plays, so it must be set before then; CreateBgmObject
    /// sets it before calling InitSoundObject.
    /// </summary>
    public bool BGMIsLoop
    {
        set { m_bgmIsLooping = value; }
    }

	void Update()
	{
	    if(m_state == STATE.READY)
	    {
	        switch(m_playType)
	        {
	            case SoundBase.SoundPlayMode.ONESHOT:
	                _ProcessOneShotSound();
	                break;
	            case SoundBase.SoundPlayMode.BGM:
	                _ProcessBGM();
	                break;
	            case SoundBase.SoundPlayMode.LOOP:
	                _ProcessLoopSound();
	                break;
	        }

	    }
	}

    void OnDestroy()
    {
        m_audioSource = null;
    }
	
	private void _ProcessOneShotSound()
	{
	    if (m_audioSource != null)
        {
            if (!m_isPaused)
		    {
		          if (!m_hasPlayed)
			      {
                        // If sound effects are off, Play is skipped but the countdown still runs.
                        // The silent object is then destroyed after its clip length, e.g. after
                        // about 72 frames at 60 fps for a 1.2 s clip.
                        if (Main.Instance.SoundManager.ToggleSounds)
			            {
				            m_audioSource.Play();
                        }
				        m_hasPlayed = true;
			      }
			      else if (m_clipLength > 0)
			      {
				        m_clipLength -= Time.deltaTime;
			      }
			      else
			      {
                        SoundBase.Instance.DestroySoundObject(gameObject);
			      }
		     }
		     else
		     {
			        m_audioSource.Pause();

                    m_hasPlayed = false;
		     }
	    }
	}
	
	private void _ProcessLoopSound()
	{
	    if (m_audioSource != null)
        {    
		  if(!m_isPaused)
		  {
		      // Once started, the source keeps playing, so this branch runs only once. If sound
		      // effects were off at the start, nothing plays and the object idles until StopSound.
		      if(!m_audioSource.isPlaying && !m_hasStopped)
		      {
		          if(!m_hasPlayed)
		          {
                      if (Main.Instance.SoundManager.ToggleSounds)
                      {
		                  m_audioSource.Play();
                      }
		              m_audioSource.loop = true;

		              m_hasPlayed = true;
		          }
		      }
		      else if(m_hasStopped)
		      {
		          _DecreaseVolume();
		      }
		  }
          else
          {
              m_audioSource.Pause();
              m_hasPlayed = false;
          }
        }
	}
	
	/// <summary>
	/// Fades in while playing and fades out after StopSound. The fade-in is skipped while BGM is
	/// toggled off, so the volume set by the toggle is left alone; a stopped BGM still fades out.
	/// </summary>
	private void _ProcessBGM()
	{
        if (m_audioSource != null)
        {
            if (!m_isPaused)
            {
                if (!m_audioSource.isPlaying && !m_hasStopped)
                {
                    if (!m_hasPlayed)
                    {
                        if (Main.Instance.SoundManager.ToggleBGM)
                        {
                            m_audioSource.Play();
                        }
                        // Looping is set at the moment Play runs. A non-looping BGM stops at its
                        // end and then sits idle, because m_hasPlayed blocks a replay.
                        if (m_bgmIsLooping)
                        {
                            m_audioSource.loop = true;
                        }

                        m_hasPlayed = true;
                    }
                }
                else if (Main.Instance.SoundManager.ToggleBGM || m_hasStopped)
                {
                    if (m_hasStopped)
                    {
                        _DecreaseVolume();
                    }
                    else
                    {
                        _IncreaseVolume();
                    }

                }
            }
            else
            {
                m_audioSource.Pause();
                m_hasPlayed = false;
            }
        }
	}
	
	/// <summary>
	/// Linear fade over SOUND_FADE_OUT_TIME, or LOOP_SOUND_FADE_OUT_TIME for a loop. With an initial
	/// volume of 0.6 and 0.25 s of a BGM fade left, the volume is 0.15. At zero the object is destroyed.
	/// </summary>
	private void _DecreaseVolume()
	{
	    if(m_fadeOutTime > 0.0f)
	    {
	        m_fadeOutTime -= Time.deltaTime;

	        m_audioSource.volume = m_initialVolume * (m_fadeOutTime / (m_playType == SoundBase.SoundPlayMode.LOOP ? LOOP_SOUND_FADE_OUT_TIME : SOUND_FADE_OUT_TIME));
	    }
	    else
	    {
	        m_fadeOutTime = 0.0f;
            SoundBase.Instance.DestroySoundObject(gameObject);
	    }
	}
	
	/// <summary>
	/// Traced with the 0.5 start volume that CreateBgmObject gives when BGM is on: with 0.25 s of
	/// fade left, the volume is 0.5 + 0.5 × (0.6 − 0.5) = 0.55. When the timer reaches zero, the
	/// volume is set to BGM_MAX_VOLUME, 0.6.
	/// </summary>
	private void _IncreaseVolume()
	{
	    if(m_fadeInTime > 0.0f)
	    {
	        m_fadeInTime -= Time.deltaTime;

            m_audioSource.volume = m_initialVolume + (m_initialVolume * (SoundBase.BGM_MAX_VOLUME - (m_fadeInTime / SOUND_FADE_IN_TIME)));
	    }
	    else
	    {
	        m_fadeInTime = 0.0f;
            m_audioSource.volume = SoundBase.BGM_MAX_VOLUME;
	    }
	}
	

    /// <summary>
    /// Runs once, right after the component is added. The volume SoundBase already set becomes the
    /// base for fades. timeToStart is applied after Stop, so the first Play starts at that offset.
    /// Parenting under SoundBase means Unity destroys this object along with it.
    /// </summary>
    public void InitSoundObject(GameObject audioPrefab, SoundBase.SoundPlayMode playType, float timeToStart)
    {
        m_playType = playType;
		
        // Get the audio source of this game object (this game object shouldn't be emptied)
        if (gameObject.GetComponent<AudioSource>() != null)
        {
            m_audioSource = gameObject.GetComponent<AudioSource>();

            if (m_audioSource != null)
            {
                m_clipLength = m_audioSource.clip.length;
                m_initialVolume = m_audioSource.volume;
                m_fadeInTime = SOUND_FADE_IN_TIME;
                m_audioSource.playOnAwake = false;
				m_audioSource.Stop();
				m_audioSource.time = timeToStart;
            }

            transform.parent = SoundBase.Instance.transform;
            m_state = STATE.READY;
        }
        else
        {
            Debug.LogError("No audio source found in prefab");
        }
    }
	
	/// <summary>
	/// Takes effect on the next Update, which pauses the source and clears m_hasPlayed.
	/// </summary>
	public void PauseSound()
	{
		m_isPaused = true;	
	}

	public void ResumeSound()
	{
		m_isPaused = false;	
	}

	/// <summary>
	/// Records the current volume as the fade start, so a BGM stopped partway through its fade-in
	/// fades down from that level. Requires the AudioSource found by InitSoundObject.
	/// </summary>
	public void StopSound()
	{
        m_hasStopped = true;

        if (m_playType == SoundBase.SoundPlayMode.LOOP)
        {
            m_fadeOutTime = LOOP_SOUND_FADE_OUT_TIME;
        }
        else
        {
            m_fadeOutTime = SOUND_FADE_OUT_TIME;
        }

		m_initialVolume = m_audioSource.volume;
	}

    /// <summary>
    /// Skips the fade and removes the object from SoundBase's list at once.
    /// </summary>
    public void ForceStopSound()
    {
        // Destroy the container -> the audio source automatically stops
        SoundBase.Instance.DestroySoundObject(gameObject);
    }
}
