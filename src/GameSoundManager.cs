/*
 * Front end for the sound system. Callers name a sound with a GameSoundName value, which picks its
 * SoundFile in m_soundArray and also serves as the prefab index passed to the SoundBase singleton.
 * Initialize must run after SoundBase.Instance exists, because it hands the whole array to
 * InitializePrefabs, which loads one prefab per entry in the same order. Each play call checks the
 * SoundFile's category: BGM entries go only through PlayBGM, and all others go through
 * PlayLoopSound or PlaySoundOnce. The toggle flags are stored here and pushed to SoundBase, and
 * new sounds read them back through Main.Instance.SoundManager.
 */
using UnityEngine;

/********************************
 * Description:
 * Interface class for the Sound System (which is 
 * SoundBase.cs).
 *******************************/

public class GameSoundManager
{
    /// <summary>
    /// Each member's numeric value is the position of its SoundFile in m_soundArray and of its
    /// loaded prefab, so members and array entries must change together. With 23 of each, Levelup
    /// (8) maps to SoundFile(3, 2).
    /// </summary>
    public enum GameSoundName
    {
        // BGM Music
        MainMenu = 0,
        GameplayNormal,
        GameplayStress1,
        GameplayStress2,
        HellMode,
        ResultsMusic,
        TutorialMusic,

        // sfx sounds
        StressTransition,
        Levelup,
        CookieBreak,
        WrapperBreak,
        HitMiss,
        WrongMove,
        GoldenCookieSpawn,
        Heart,
        BrokenHeart,
        CountdownTick,
        CountdownFinish,
        ButtonClicked,
        ResultsCalculation,
        ResultsCalculationFinish,
        PanelChange,
        EvolutionSound,
    };

    /// <summary>
    /// Makes the first PlayBGM call set both PrevBGM and CurBGM to the new sound, instead of
    /// keeping the GameplayNormal default as the previous one.
    /// </summary>
    bool m_firstBGMPlay = true;

    // To add sounds, just follow the convention and they will be loaded in automatically
    SoundFile[] m_soundArray = new SoundFile[] 
	{
        // BGM
		new SoundFile(0, 1),
		new SoundFile(0, 2),
		new SoundFile(0, 3),
		new SoundFile(0, 4),
        new SoundFile(0, 5),
        new SoundFile(0, 6),
        new SoundFile(0, 7),
		
		// SFX
		new SoundFile(3, 1),
		new SoundFile(3, 2),
		new SoundFile(3, 3),
		new SoundFile(3, 4),
		new SoundFile(3, 5),
        new SoundFile(3, 6),
        new SoundFile(3, 7),
        new SoundFile(3, 8),
        new SoundFile(3, 9),
        new SoundFile(3, 10),
        new SoundFile(3, 11),
        new SoundFile(3, 12),
        new SoundFile(3, 13),
        new SoundFile(3, 14),
        new SoundFile(3, 15),
        new SoundFile(3, 16)
	};
	
    /// <summary>
    /// Both flags start on and change only through ToggleBGMOnOff and ToggleSound, which also push
    /// the value to SoundBase.
    /// </summary>
    bool m_toggleBGM = true;
    bool m_toggleSoundEffects = true;
	
	// what is the previous and current BGM
	GameSoundName m_prevBGM = GameSoundName.GameplayNormal;
	GameSoundName m_curBGM = GameSoundName.GameplayNormal;

    #region Properties 

	    public GameSoundName PrevBGM
	    {
		    get { return m_prevBGM; }// returns the prev bgm
		    set { m_prevBGM = value; } // sets the prev bgm
	    }

	    public GameSoundName CurBGM // gets and sets the current bgm
	    {
		    get { return m_curBGM; }
		    set { m_curBGM = value; }
	    }

	    public bool ToggleBGM // To turn off BGM
	    {
	        get { return m_toggleBGM; }
	    }

	    public bool ToggleSounds // To turn off SFX
	    {
	        get { return m_toggleSoundEffects; }
	    }

        public bool IsInitialized
        {
            get { return SoundBase.Instance.IsInitialized; }
        }

        public GameObject BGMGameObject
        {
            get { return SoundBase.Instance.BGMGameObject; }
        }

    #endregion

    public void Initialize()
    {
        if(SoundBase.Instance != null)
        {
            SoundBase.Instance.InitializePrefabs(m_soundArray); // loads all the sounds
        }
    }
	
    #region SoundControlMethods.

	    /// <summary>
	    /// The returned object is the handle for StopSound (fade out) or ForceStopSound. It is null
	    /// for a BGM name or for a prefab that failed to load.
	    /// </summary>
	    public InGameSoundObject PlayLoopSound(GameSoundName soundName, float timeToStart = 0f)
	    {
	        SoundFile soundID = SoundNameToSoundID(soundName);
	
	        if(soundID.SoundType != (int)SoundBase.SoundType.BGM)
	        {
	            // Creates a SoundObject
	  			return SoundBase.Instance.CreateSoundObject((int)soundName, SoundBase.SoundPlayMode.LOOP, timeToStart);	
	        }
	        else
	        {
	            Debug.LogWarning("Playing a BGM using PlaySound function is not allowed");
	        }
	        
	        return null;
	    }
	
	    /// <summary>
	    /// The object destroys itself once the full clip length has counted down. timeToStart is an
	    /// offset in seconds into the clip.
	    /// </summary>
	    public InGameSoundObject PlaySoundOnce(GameSoundName soundName, float timeToStart = 0f)
	    {
	       SoundFile soundID = SoundNameToSoundID(soundName);
	
	        // Not BGM
	        if(soundID.SoundType != (int)SoundBase.SoundType.BGM)
	        {
	           
	        	return SoundBase.Instance.CreateSoundObject((int)soundName, SoundBase.SoundPlayMode.ONESHOT, timeToStart);	
	        }
	        else
	        {
	            Debug.LogWarning("Playing a BGM using PlaySound function is not allowed");
	        }
	        
	        return null;
	    }
	
		/// <summary>
		/// Records PrevBGM and CurBGM, then asks SoundBase to replace any current BGM with this
		/// one. Returns null for a non-BGM name.
		/// </summary>
		public GameObject PlayBGM(GameSoundName soundName, float timeToStart, bool isLooping)
	    {
			if(m_firstBGMPlay)
			{
				m_prevBGM = soundName;
				m_curBGM = soundName;
				m_firstBGMPlay = false;
			}
			else
			{
				m_prevBGM = m_curBGM;
				m_curBGM = soundName;
			}
			
	       SoundFile soundID = SoundNameToSoundID(soundName);
		   GameObject returnGameObject = null;
		
	    
	        // BGM
	        if(soundID.SoundType == (int)SoundBase.SoundType.BGM)
	        {
	             returnGameObject = SoundBase.Instance.CreateBgmObject((int)soundName, SoundBase.SoundPlayMode.BGM, timeToStart, isLooping);
		    }
	        else
	        {
	            Debug.LogWarning("You can only play BGM using PlayBGM function");
	        }
			
			return returnGameObject;
	    }

	    public void PauseBGM()
	    {
	        SoundBase.Instance.PauseBGM();
	    }

	    public void ResumeBGM()
	    {
	        SoundBase.Instance.ResumeBGM();
	    }
	
		public void StopBGM()
		{
			SoundBase.Instance.StopBGM();
		}

	    public void PauseAllSounds()
	    {
	        SoundBase.Instance.PauseAllSounds();
	    }

	    public void ResumeAllSounds()
	    {
	        SoundBase.Instance.ResumeAllSounds();
	    }
		
		public void ClearAllSounds()
		{
			SoundBase.Instance.ClearAllSounds();
		}

	    /// <summary>
	    /// Sets the current BGM's volume to 0.6 or 0. BGM objects created later read the flag
	    /// through Main.Instance.SoundManager to start at 0.5 or muted.
	    /// </summary>
	    public void ToggleBGMOnOff(bool toggle)
	    {
	        m_toggleBGM = toggle;
	        SoundBase.Instance.ToggleBGM(m_toggleBGM);
	    }

	    /// <summary>
	    /// Changes only sounds already in SoundBase's list, setting them to 0.9 or 0. The BGM is
	    /// not affected.
	    /// </summary>
	    public void ToggleSound(bool toggle)
	    {
	        m_toggleSoundEffects = toggle;
	        SoundBase.Instance.ToggleSoundEffects(m_toggleSoundEffects);
	    }

    #endregion

    /*
	*  Converts the enum sound names to their respective index
	*/
	public SoundFile SoundNameToSoundID(GameSoundName soundName)
	{
		// A value outside 0 to 22, such as an integer cast to GameSoundName, throws
		// IndexOutOfRangeException.
		return m_soundArray[(int)soundName];
	}
}
