/*
 * Singleton MonoBehaviour that owns all audio objects. Awake publishes the instance, and
 * InitializePrefabs turns each SoundFile into a prefab name through the category formats, loading
 * it from Resources at the same array index. CreateSoundObject and CreateBgmObject instantiate
 * copies of those prefabs, set their starting volume from the toggles read through
 * Main.Instance.SoundManager, and attach an InGameSoundObject. Effects are kept in
 * m_soundObjectList for the pause, toggle and clear calls, while the single BGM lives in m_bgm and
 * is reached through the BGM methods. DestroySoundObject is how finished sounds leave the list.
 */
using UnityEngine;
using System.Collections.Generic;

/************************************
 * BGM - 0
 * PLAYER SOUNDS - 1
 * ENVIRONMENTAL SOUNDS - 2
 * SFX - 3
 * FILE NAMING CONVENTION: bg001.wav
 ***********************************/

public class SoundBase : MonoBehaviour 
{
	// const
	const string AUDIO_PREFAB_PATH = "Audio/Prefab/";
	/// <summary>
	/// BGM starts at 0.5 and fades in toward BGM_MAX_VOLUME; effects start at 0.9. Turning a toggle
	/// back on restores 0.9 or 0.6.
	/// </summary>
	const float BGM_INITIAL_VOLUME = 0.5f;
	const float SFX_INITIAL_VOLUME = 0.9f;
    public const float BGM_MAX_VOLUME = 0.6f;

    //singleton to be used for other non monobehaviour scripts
    static SoundBase s_soundSystem = null;

	#region Enums

        public enum SoundPlayMode
        {
            BGM,
            ONESHOT,
            LOOP
        };

        public enum SoundType
        {
            BGM,
            PLAYER,
            ENVIRONMENT,
            SFX
        };

	#endregion 

    // Variables
    string[] m_categoryConvention = new string[] { "bg{0:d3}", "ch{0:d3}", "en{0:d3}", "se{0:d3}" };

	/// <summary>
	/// Holds only the current BGM. It is never added to m_soundObjectList, so list-wide calls reach
	/// it only through the BGM methods.
	/// </summary>
	GameObject m_bgm = null; // playing bgm

    bool m_bIsInitialized = false;

    GameObject[] m_audioPrefabs;

	List<GameObject> m_soundObjectList = new List<GameObject>();

    /// <summary>
    /// Null until Awake runs, so GameSoundManager.Initialize does nothing before then.
    /// </summary>
    public static SoundBase Instance
    {
        get { return s_soundSystem; }
    }

    void Awake()
    {
        s_soundSystem = this;

    }

    /// <summary>
    /// Destroys every tracked object and the BGM and drops the prefab references. The list itself
    /// is set to null.
    /// </summary>
    void OnApplicationQuit()
    {
	    for (int i = 0; i < m_soundObjectList.Count; ++i)
	    {
	        Object.Destroy(m_soundObjectList[i]);
            m_soundObjectList[i] = null;
	    }
		for (int i = 0; m_audioPrefabs != null && i < m_audioPrefabs.Length; ++i)
		{
		    m_audioPrefabs[i] = null;
		}
		m_soundObjectList.Clear();
		m_soundObjectList = null;
		m_audioPrefabs = null;
		
		if (m_bgm != null)
		{
			Destroy(m_bgm);
			m_bgm = null;
		}
    }
	
	/*
	* Function returns the prefab name
	* Ex: bg001.wav
	*/
	string _SoundIdToPrefabName(SoundFile soundID)
	{
	    int type = soundID.SoundType;
		int idx = soundID.SoundIndex;
		
		// The type selects the format by its SoundType value, and d3 pads the index to three
		// digits. So SoundFile(0, 7) gives "bg007" and SoundFile(3, 12) gives "se012"; a type
		// above 3 throws IndexOutOfRangeException.
		return string.Format(m_categoryConvention[type], idx);
	}
	
	#region Initialization Methods

	    GameObject _LoadPrefab(string prefabName)
	    {
		    // A missing prefab logs an error and leaves a null slot. The creation methods later
		    // report that slot with a warning.
		    if(Resources.Load(AUDIO_PREFAB_PATH + prefabName) as GameObject != null)
		    {
			    return Resources.Load(AUDIO_PREFAB_PATH + prefabName) as GameObject;
		    }
		
		    Debug.LogError("Audio prefab with the name of "+prefabName+" doesn't exists.");
		    return null;
	    }

	    /// <summary>
	    /// Slot i receives the prefab for soundArray[i], so the index used by the creation methods
	    /// is the GameSoundName value. Calling this again replaces the whole array.
	    /// </summary>
	    public void InitializePrefabs(SoundFile[] soundArray)
	    {
		    m_audioPrefabs = new GameObject[soundArray.Length];
		    for (int i = 0; i < soundArray.Length; i++)
		    {
                // converts sound id to prefab name
                string prefabName = _SoundIdToPrefabName(soundArray[i]);

		        // Load the prefabs.
		        m_audioPrefabs[i] = _LoadPrefab(prefabName);
		    }

            m_bIsInitialized = true;
	    }

	#endregion

	#region Public Sound Interface

        /// <summary>
        /// An index past the array throws before the null check is reached. The starting volume,
        /// 0.9 or 0 depending on the sound effects toggle, becomes the InGameSoundObject's base for
        /// fading.
        /// </summary>
        public InGameSoundObject CreateSoundObject(int audioPrefabIndex, SoundPlayMode playType, float timeToStart)
	    {
	        // gets the prefab from the list of prefabs we've loaded earlier
	        GameObject audioPrefab = m_audioPrefabs[audioPrefabIndex];

	        if (audioPrefab != null) //assert
	        {
	            GameObject newSoundContainer = (GameObject)Object.Instantiate(audioPrefab);
				if (newSoundContainer.GetComponent<AudioSource> () != null)
				{
				    if (Main.Instance.SoundManager.ToggleSounds)
				    {
					    newSoundContainer.GetComponent<AudioSource> ().volume = SFX_INITIAL_VOLUME;
				    }
                    else
                    {
                        newSoundContainer.GetComponent<AudioSource> ().volume = 0.0f;
                    }
				}
	            newSoundContainer.AddComponent<InGameSoundObject>().InitSoundObject(audioPrefab, playType, timeToStart);

	            m_soundObjectList.Add(newSoundContainer);

	            return newSoundContainer.GetComponent<InGameSoundObject>(); // pass the pointer
	        }
	        
        	Debug.LogWarning("Audio prefab does not exist, you may have inputted the wrong index in GameSoundManager script");
	        return null;
	    }

		/// <summary>
		/// Any current BGM is destroyed at once, without a fade, before the new copy is made.
		/// BGMIsLoop is set before InitSoundObject so that the first Update sees it. If the prefab
		/// is missing, m_bgm is returned unchanged.
		/// </summary>
		public GameObject CreateBgmObject(int audioPrefabIndex, SoundPlayMode playType, float timeToStart, bool isLooping)
		{
		    GameObject audioPrefab = m_audioPrefabs[audioPrefabIndex];
		    if (audioPrefab != null) //assert
		    {
		        if (m_bgm != null)
		        {
			        Destroy(m_bgm);
			        m_bgm = null;
		        }
			
		   		m_bgm = (GameObject)Object.Instantiate(audioPrefab);
		   		if (m_bgm.GetComponent<AudioSource> () != null)
		   		{
                    if (Main.Instance.SoundManager.ToggleBGM)
                    {
			   		    m_bgm.GetComponent<AudioSource> ().volume = BGM_INITIAL_VOLUME;
                    }
                    else
                    {
                        m_bgm.GetComponent<AudioSource> ().volume = 0.0f;
                    }
		   		}
				
				m_bgm.AddComponent<InGameSoundObject>().BGMIsLoop = isLooping;
		    	m_bgm.GetComponent<InGameSoundObject>().InitSoundObject(audioPrefab, playType, timeToStart);
		    }
		    else
		    {
		        Debug.LogWarning("Audio prefab does not exist");
		    }

		    return m_bgm;
		}
	
		/// <summary>
		/// After fading out, the object destroys itself through DestroySoundObject. Unity's
		/// overloaded equality then reports m_bgm as null, so later BGM calls log the warning.
		/// </summary>
		public void StopBGM()
		{
		    if (m_bgm != null)
            {
                m_bgm.GetComponent<InGameSoundObject>().StopSound();
            }
            else
            {
                Debug.LogWarning("There's currently no BGM playing");
            }
		}
		
	    public void PauseBGM()
	    {
		    if (m_bgm != null)
            {
                m_bgm.GetComponent<InGameSoundObject>().PauseSound();
            }
            else
            {
                Debug.LogWarning("There's currently no BGM playing");
            }
	    }

	    public void ResumeBGM()
	    {
		    if (m_bgm != null)
            {
                m_bgm.GetComponent<InGameSoundObject>().ResumeSound();
            }
            else
            {
                Debug.LogWarning("There's currently no BGM playing");
            }
	    }
	
	    /// <summary>
	    /// Effects and BGM pause on their next Update. If there is no BGM, PauseBGM still logs its
	    /// warning.
	    /// </summary>
	    public void PauseAllSounds()
	    {
	        foreach (GameObject sound in m_soundObjectList)
	        {
	            sound.GetComponent<InGameSoundObject>().PauseSound();
	        }

            PauseBGM();
	    }

	    public void ResumeAllSounds()
	    {
	        foreach(GameObject sound in m_soundObjectList)
	        {
	            sound.GetComponent<InGameSoundObject>().ResumeSound();
	        }

            ResumeBGM();
	    }

	    /// <summary>
	    /// Applies only to the current BGM; effects are handled by ToggleSoundEffects.
	    /// </summary>
	    public void ToggleBGM(bool state)
	    {
		    if(m_bgm != null)
		    {
				if (state)
				{
                	m_bgm.GetComponent<AudioSource>().volume = BGM_MAX_VOLUME;
				}
				else
				{
                    m_bgm.GetComponent<AudioSource>().volume = 0.0f;	
				}
		    }
	    }

	    /// <summary>
	    /// Sets every listed object to 0.9 or 0, including a loop that is partway through its
	    /// fade-out.
	    /// </summary>
	    public void ToggleSoundEffects(bool state)
	    {
		    for(int i = 0; i < m_soundObjectList.Count;++i)
		    {
				 if (state)
				{
                	m_soundObjectList[i].GetComponent<AudioSource>().volume = SFX_INITIAL_VOLUME;
				}
				else
				{
                    m_soundObjectList[i].GetComponent<AudioSource>().volume = 0.0f;	
				}
		    }
	    }
	
		// stops everything
		public void ClearAllSounds()
		{
			// Objects are destroyed without a fade. The BGM is not in the list, so it keeps
			// playing.
			foreach(GameObject obj in m_soundObjectList)
			{
				Object.Destroy(obj);
			}
			m_soundObjectList.Clear();
		}

	#endregion

	#region Private Small Helper Methods

		/// <summary>
		/// Removing an object that is not in the list, such as the BGM, does nothing before the
		/// destroy.
		/// </summary>
		public void DestroySoundObject(GameObject soundObjectToDestroy)
		{
			m_soundObjectList.Remove(soundObjectToDestroy);
			Object.Destroy (soundObjectToDestroy);
			soundObjectToDestroy = null;
		}

    #endregion

    #region Properties
        public bool IsInitialized
        {
            get { return m_bIsInitialized; }
        }

        public GameObject BGMGameObject
        {
            get { return m_bgm; }
        }

    #endregion
}
