/*
 * Turns touches into cookie hits. While the state is READY, each Update converts every touch that
 * began this frame to world space and probes a circle of ColliderRadius there. An unpaused
 * CookieBase that is hit takes TapDamage, with a break sound unless it is WRAPPED. An empty probe
 * plays a miss effect and sound. Initialize() must run before Run(), because Update uses the
 * camera and GameParam that Initialize() caches.
 */
using UnityEngine;

public class InputManager : MonoBehaviour {

	public enum STATE {
		NONE,
		READY
	};

	private STATE m_state;

	private Vector2 m_mousePos = Vector2.zero;
	private Camera m_mainCamera;

	private GameParam m_gameParam;

	/// <summary>
	/// This initializer calls InputHandler.GetTouch(0) when the component is constructed; Update
	/// overwrites the value for each touch.
	/// </summary>
	private InputHandler.Touch m_mouseTouch = InputHandler.GetTouch (0);

	private static InputManager s_instance = null;
	public static InputManager Instance { get { return s_instance; } }

	void Start () {
	}
	
	void Update () {
		if (m_state == STATE.READY) {
			for (int i = 0; i<InputHandler.TouchCount; ++i){
				m_mouseTouch = InputHandler.GetTouch(i);
				TouchPhase phase = m_mouseTouch.phase;
				if (phase == TouchPhase.Began) {
					// The Vector3 from ScreenToWorldPoint is narrowed to Vector2, which drops z;
					// the miss effect is placed at this stored position.
					m_mousePos = m_mainCamera.ScreenToWorldPoint(m_mouseTouch.position);
					_CheckCollision(m_mousePos);
				}
			}
		}
	}

    void Awake()
    {
        s_instance = this;
    }

    void OnDestroy()
    {
        s_instance = null;
    }

    public void Initialize() {
		m_mainCamera = Camera.main;
		m_gameParam = GameManager.Instance.Param;
	}
	
	public void Run() {
		m_state = STATE.READY;
	}
	
	public void Pause() {
		m_state = STATE.NONE;
	}

	private void _CheckCollision(Vector2 mousePos) {
		Collider2D col = Physics2D.OverlapCircle(mousePos, m_gameParam.ColliderRadius);
		_ManageCollision(col);
	}
	
	private void _ManageCollision(Collider2D col) {
	    // Touches are ignored while GameManager reports it is not running, even when this manager
	    // is READY.
	    if (GameManager.Instance.IsRunning)
	    {
	        if (col != null)
	        {
	            CookieBase cBase = col.GetComponent<CookieBase>();
	            if (cBase != null)
	            {
	                if (!cBase.IsPaused)
	                {
	                    cBase.NotifyDamage(m_gameParam.TapDamage, true);

	                    if (cBase.Type != CookieType.WRAPPED)
	                    {
	                        GameManager.Instance.GameSoundManager.PlaySoundOnce(GameSoundManager.GameSoundName.CookieBreak, 0f);
	                    }
	                }
	            }
	        }
	        else
	        {
	            GameManager.Instance.SfxManager.PlaySFXOneShot(SFXID.SfxClickMiss, m_mousePos, Space.World);
	            GameManager.Instance.GameSoundManager.PlaySoundOnce(GameSoundManager.GameSoundName.HitMiss, 0f);

	        }
	    }
	}
}
