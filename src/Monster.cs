/*
 * Drives the monster's look, its eye animation, a random background and a stress bar.
 * _LoadResources does one loading step per call and sets m_isFinishedLoading only after every step
 * is done. The caller therefore has to call LoadResources() repeatedly until IsFinishedLoading()
 * is true; Start makes only the first call. Cookies that enter the trigger are consumed and add
 * stress by type, and NotifyCookieBreak adds stress for cookies that were broken. Initialize()
 * creates and places the stress bar, Run() starts the eye loop, and Reset() clears the bar and
 * picks a new background.
 */
using UnityEngine;

public class Monster : MonoBehaviour {
	private const string STRESSBAR_PREFAB 				= "Menu/InGame/NewStressBar";
	private const string CUPBOARD_TEXTURE 				= "Graphics/Game/Map/background_cupboard";
	private const string KITCHEN2_TEXTURE 				= "Graphics/Game/Map/background_kitchen2";
	private const string KITCHEN_TEXTURE 				= "Graphics/Game/Map/background_kitchen";
    private const string LIVINGROOM_TEXTURE             = "Graphics/Game/Map/background_livingRoom";

	/// <summary>
	/// The nine eye frames that Update cycles through, loaded by path from a Resources folder.
	/// </summary>
	private string[] m_eyeSpritePathArray = {
		"Graphics/Game/Character/Source/spritesheet_gameFace_01",
		"Graphics/Game/Character/Source/spritesheet_gameFace_02",
		"Graphics/Game/Character/Source/spritesheet_gameFace_03",
		"Graphics/Game/Character/Source/spritesheet_gameFace_04",
		"Graphics/Game/Character/Source/spritesheet_gameFace_05",
		"Graphics/Game/Character/Source/spritesheet_gameFace_06",
		"Graphics/Game/Character/Source/spritesheet_gameFace_07",
		"Graphics/Game/Character/Source/spritesheet_gameFace_08",
		"Graphics/Game/Character/Source/spritesheet_gameFace_09"
	};

	private const string EYE_TEXTURES = "Graphics/Game/Character/Source/spritesheet_gameFace (2)";

	private const float MIN_REACTION_TIME = 1f;
	private const float MAX_REACTION_TIME = 3f;

	/// <summary>
	/// With these values, a full pass over the nine eye frames takes a little over 0.45 s, followed
	/// by a 0.5 s pause.
	/// </summary>
	private const float ANIMATION_TIME = 0.05f;
	private const float ANIMATION_LAG_TIME = 0.5f;

    /// <summary>
    /// Consumed cookies read this array at (int)type - 1, a broken CHOCO reads it at (int)type, and
    /// a broken WRAPPED cookie reads slot 1; an index outside 0..4 throws IndexOutOfRangeException.
    /// </summary>
    private int[] m_stressDamages = new int[]{1, 1, 1, 2, 3};

	enum STATE
	{
		IDLE,
		RUNNING,
		PAUSED,
		STOP
	};

	private STATE m_state;
	private STATE m_prevState;

	private GameObject m_stressBarPrefab;
	private GameObject m_stressBarObj;
	private Vector3 m_stressWorldPos = Vector3.zero;

	private float m_animationTimer;
	private float m_animationLagTimer;
	private float m_stressLevel;

	private int m_currentTexture;
	private int m_textureLength;
	private bool m_isFinishedLoading;
	/// <summary>
	/// Set when loading finishes, right after the random background is chosen, and cleared by
	/// Run(); Reset() picks a new background only while it is false.
	/// </summary>
	private bool m_changedTexture;

	private SpriteRenderer m_monsterRenderer;
	private SpriteRenderer m_eyeRenderer;
    private SpriteRenderer m_backgroundRenderer;

	private StressBar m_stressBar;

	private Sprite[] m_monsterSprites;
	private Sprite[] m_eyeSprites;
	private Sprite[] m_backgroundSprites;

	void Start () {
		_LoadResources ();
	}

	#region Internal methods
	/// <summary>
	/// Each call finds the first missing piece, fills only that one and returns, in this order:
	/// background renderer, monster renderer, eye renderer, background sprites, eye sprites, stress
	/// bar prefab, initial background, then the finished flags. Pieces assigned through the setters
	/// beforehand are skipped.
	/// </summary>
	private void _LoadResources() {
        if (m_backgroundRenderer == null)
        {
            m_backgroundRenderer = transform.FindChild("BackGround").GetComponent<SpriteRenderer>();
        } else if (m_monsterRenderer == null) {
			m_monsterRenderer = GetComponent<SpriteRenderer>();
		} else if (m_eyeRenderer == null) {
			m_eyeRenderer = transform.FindChild("Eyes").GetComponent<SpriteRenderer>();
		} else if (m_backgroundSprites == null) {
			m_backgroundSprites = new Sprite[4];
			m_backgroundSprites[0] = Resources.Load<Sprite>(KITCHEN_TEXTURE);
			m_backgroundSprites[1] = Resources.Load<Sprite>(CUPBOARD_TEXTURE);
			m_backgroundSprites[2] = Resources.Load<Sprite>(KITCHEN2_TEXTURE);
            m_backgroundSprites[3] = Resources.Load<Sprite>(LIVINGROOM_TEXTURE);
		} else if (m_eyeSprites == null) {
			m_eyeSprites = new Sprite[m_eyeSpritePathArray.Length]; 
			for (int i=0;i<m_eyeSpritePathArray.Length;i++){
				m_eyeSprites[i] = Resources.Load<Sprite>(m_eyeSpritePathArray[i]);
			}
			
			m_textureLength = m_eyeSprites.Length;
		} else if (m_stressBarPrefab == null ) {
			m_stressBarPrefab = Resources.Load<GameObject> (STRESSBAR_PREFAB);
		} else if (m_backgroundRenderer.sprite == null) {
			// Range(int, int) excludes its upper bound, so the index is 0 to 3, matching the four
			// background sprites.
			int index = UnityEngine.Random.Range(0, 4);
			m_backgroundRenderer.sprite = m_backgroundSprites[index];
		} else {
			m_isFinishedLoading = true;
			m_changedTexture = true;
		}
    }		

	void Update () {
		if (m_state == STATE.RUNNING) {
            // Example: m_currentTexture starts at 0, and each step past 0.05 s shows frame
            // m_currentTexture % 9. After nine steps it reaches 9, which shows frame 0 again and
            // stops advancing. The else branch then waits 0.5 s and resets the counter to 0.
            if (m_currentTexture < m_textureLength)
            {
                m_animationTimer += Time.deltaTime;

                if (m_animationTimer > ANIMATION_TIME)
                {
                    m_currentTexture++;
                    m_eyeRenderer.sprite = m_eyeSprites[m_currentTexture % m_textureLength];
                    m_animationTimer = 0f;
                }
            }
            else
            {
                m_animationLagTimer += Time.deltaTime;
                if (m_animationLagTimer > ANIMATION_LAG_TIME)
                {
                    m_animationLagTimer = 0f;
                    m_currentTexture = 0;
                }
            }
		}
	}

    void OnDestroy()
    {
        ResourceLib.SafeDestroy(ref m_stressBarObj);
        m_stressBarObj = null;
        m_stressDamages = null;

        m_stressBar = null;
    }
	#endregion
	
	void OnTriggerEnter2D (Collider2D col){
		CookieBase cBase = col.GetComponent<CookieBase> ();
        // Read before the cookie check so that the WRAPPED case can suppress stress during the
        // tutorial.
        bool isTutorial = GameManager.Instance != null && GameManager.Instance.IsTutorial;

		if (cBase != null){
            // Deals the cookie's full HP, with false where a tap in InputManager passes true.
            cBase.NotifyDamage(cBase.HP, false);
            // Every per-type effect below is skipped when GameManager or its SfxManager is
            // missing.
            if (GameManager.Instance != null && GameManager.Instance.SfxManager != null)
            {
                switch (cBase.Type)
                {
                    case CookieType.CHOCO:
                        GameManager.Instance.OnChocoCookieConsume(cBase.Type);
                        break;

                    case CookieType.RAISIN:
                        _ApplyStress(m_stressDamages[(int)cBase.Type - 1]);
                        break;

                    case CookieType.GOLDEN:
                        _ApplyStress(m_stressDamages[(int)cBase.Type - 1]);
                        break;

                    case CookieType.CAMO:
                        _ApplyStress(m_stressDamages[(int)cBase.Type - 1]);
                        break;

                    case CookieType.WRAPPED:
                        WrappedCookie wCookie = cBase.GetComponent<WrappedCookie>();
                        // A cookie that is still wrapped adds stress outside the tutorial; an
                        // unwrapped one adds no stress and reports the consume to TutorialManager
                        // when it exists.
                        if (wCookie.Wrapped)
                        {
                            if (!isTutorial)
                                _ApplyStress(m_stressDamages[(int)cBase.Type - 1]);
                        }
                        else
                        {
                            if (TutorialManager.Instance != null)
                            {
                                TutorialManager.Instance.OnWrappedCookieConsume();
                            }  
                        }
                        break;

                    default:
                        break;
                }
            }
		}
	}

	/// <summary>
	/// m_stressLevel grows on every call, but the bar update and the WrongMove sound happen only
	/// while a StressBar is attached.
	/// </summary>
	private void _ApplyStress(int amount) {
		m_stressLevel += amount; 
		if (m_stressBar != null) {
            m_stressBar.AddStress(amount);
            GameManager.Instance.GameSoundManager.PlaySoundOnce(GameSoundManager.GameSoundName.WrongMove, 0f);
		}
	}
	
	private void _Initialize() {
		// The bar is created only once the prefab has loaded and no bar exists, so repeated calls
		// reuse the same bar and only re-initialize it.
		if (m_stressBarPrefab != null && m_stressBarObj == null) {
			m_stressBarObj = Instantiate(m_stressBarPrefab) as GameObject;

			float z = m_stressBarObj.transform.position.z;
			// Viewport (0.01, 0.35) is 1% in from the left edge and 35% up from the bottom. The
			// prefab's own z is kept, and the bar is moved right by the Chip's half-width.
			m_stressWorldPos = Camera.main.ViewportToWorldPoint (new Vector3(0.01f, 0.35f));
			GameObject chip = m_stressBarObj.transform.FindChild ("Chip").gameObject;
			Vector3 ext = chip.renderer.bounds.extents;
            
            m_stressWorldPos.z = z;
			m_stressBarObj.transform.position = m_stressWorldPos + Vector3.right * ext.x;
		}

		if (m_stressBarObj != null) {
			if ( m_stressBar == null) {
				m_stressBar = m_stressBarObj.AddComponent<StressBar>();
			}
			m_stressBar.Initialize();
		}
	}


	public void LoadResources() {
		_LoadResources ();
	}
	
	public bool IsFinishedLoading() {
		return m_isFinishedLoading;
	}
	
	/// <summary>
	/// If Pause() is called twice before UnPause(), PAUSED is stored as the previous state and
	/// UnPause() leaves the monster paused.
	/// </summary>
	public void Pause() {
		m_prevState = m_state;
		m_state = STATE.PAUSED;
	}
	
	public void UnPause() {
		m_state = m_prevState;
		m_prevState = STATE.PAUSED;
	}
	
	public void Run() {
		m_state = STATE.RUNNING;
		m_changedTexture = false;
	}

	/// <summary>
	/// Only broken CHOCO and WRAPPED cookies add stress here; every other type adds none.
	/// </summary>
	public void NotifyCookieBreak(CookieBase cBase) {

        CookieType type = cBase.Type;

        switch (type)
        {
            case CookieType.CHOCO:
                _ApplyStress(m_stressDamages[(int)type]);
                break;

            case CookieType.RAISIN:
                break;

            case CookieType.GOLDEN:
                break;

            case CookieType.CAMO:
                break;

            case CookieType.WRAPPED:
                _ApplyStress(m_stressDamages[1]);
                break;

            default:
                break;
        }
	}



	public void Initialize() {
		_Initialize ();
	}

	public void Reset() {
		if (m_stressBar != null) {
			m_stressBar.Reset();
		}

		// The loop re-rolls until it picks a sprite other than the one already shown, so the
		// background visibly changes.
		if (m_backgroundRenderer != null && !m_changedTexture) {
			int index = UnityEngine.Random.Range(0,4);
			while (m_backgroundRenderer.sprite == m_backgroundSprites[index]) {
				index = UnityEngine.Random.Range(0, 4);
			}
			m_backgroundRenderer.sprite = m_backgroundSprites[index];
		}

        if (m_monsterSprites != null && m_monsterRenderer != null && EvolutionManager.Instance != null)
        {
            // MonsterSprites must have been set and must hold a slot for every MonsterLevel value,
            // or this index throws.
            m_monsterRenderer.sprite = m_monsterSprites[EvolutionManager.Instance.MonsterLevel];
        }
	}
	
	public void HideStressBar() {
		ResourceLib.SafeDestroy (ref m_stressBarObj);
		m_stressBarObj = null;
	}
	
	/// <summary>
	/// Updates the bar only, without changing m_stressLevel or playing the WrongMove sound that
	/// _ApplyStress plays.
	/// </summary>
	public void AddTutorialStress(int amount) {
		if (m_stressBar != null) {
			m_stressBar.AddStress(amount);
		}
	}

	/// <summary>
	/// If set before loading reaches that step, the Resources loading of backgrounds is skipped.
	/// The array needs at least four entries because the background indices run from 0 to 3.
	/// </summary>
	public Sprite[] BackgroundSprites {
		set { m_backgroundSprites = value; }
	}

	public Sprite[] MonsterSprites {
        set { m_monsterSprites = value; }
	}

	public GameObject StressBarObj {
		// Every set adds another StressBar component to the given object and makes it the active
		// bar; a null value throws.
		set { 
			m_stressBarObj = value;
			m_stressBar = m_stressBarObj.AddComponent<StressBar>();
			m_stressBar.Initialize();
		}
	}
}
