/*
 * Base behaviour for falling cookies: Unity's Start, Update and OnDestroy forward to virtual
 * _Start, _Update and _OnDestroy hooks that subclasses extend by calling the base first. Each
 * unpaused frame the cookie moves downward at its speed and latches a flag once it is below the
 * manager's tutorial height. NotifyDamage subtracts HP. At zero or below it reports the
 * destruction to the cookie manager and credits a break to the game manager only for taps. It then
 * picks a sound from the cookie's type and the cause of the hit.
 */
using UnityEngine;

public class CookieBase : MonoBehaviour
{
	protected int m_hp;
	protected int m_points;
	protected int m_stressOnBreak;
	protected int m_stressOnConsumed;
	protected float m_speed;
	protected float m_tutorialHeight;

	protected bool m_bIsPaused;
	protected bool m_bIsPausedForTutorial;
	public bool IsPausedForTutorial
	{ 
		get{ return m_bIsPausedForTutorial; }
		set{ m_bIsPausedForTutorial = value; }
	}
	public bool IsPaused
	{
		get { return m_bIsPaused; }
		set { m_bIsPaused = value; }
	}

	public int HP
	{
		get{ return m_hp; }
		set{ m_hp = value; }
	}

	public int Points
	{
		get{ return m_points; }
		set{ m_points = value; }
	}

	public int StressOnBreak
	{
		get{ return m_stressOnBreak; }
		set{ m_stressOnBreak = value; }
	}

	public int StressOnConsumed
	{
		get{ return m_stressOnConsumed; }
		set{ m_stressOnConsumed = value; }
	}

	public float Speed
	{
		get{ return m_speed; }
		set{ m_speed = value; }
	}

	protected Transform m_transform;
	protected Transform m_rendererTransform;
	protected SpriteRenderer m_renderer;

	//true once the cookie has fallen below the tutorial height
	protected bool m_passedHalfHeight;
	public bool PassedHalfHeight
	{
		get {return m_passedHalfHeight; }
		set {m_passedHalfHeight = value; }
	}

	void Start()
	{
		_Start();
	}

	void Update()
	{
		// Either pause flag skips _Update, so falling and any subclass per-frame logic both stop
		// for that frame.
		if(IsPaused || IsPausedForTutorial)
		{
			return;
		}
		_Update();
	}

	void OnDestroy()
	{
		_OnDestroy();
	}

	CookieType m_type;
	public CookieType Type
	{
		get{return m_type;}
		set{m_type = value;}
	}

	public void ChangeTagAndLayer(string tag,int layer)
	{
		_ChangeTagAndLayer(transform);
	}

	void _ChangeTagAndLayer(Transform t)
	{
	}

	protected virtual void _FallDown()
	{
		// Speed is in units per second; scaling by deltaTime keeps the fall frame-rate
		// independent, e.g. speed 2 over a 0.02 s frame moves 0.04 units.
		m_transform.Translate(-Vector2.up * m_speed * Time.deltaTime);
		if(!m_passedHalfHeight)
		{
			if(m_transform.position.y < m_tutorialHeight)
			{
				m_passedHalfHeight = true;
			}
		}
	}

	protected virtual void _Start()
	{
		m_transform = transform;
		// Requires a child named Renderer carrying a SpriteRenderer; subclasses swap sprites
		// through m_renderer.
		m_rendererTransform = m_transform.FindChild("Renderer");
		m_renderer = m_rendererTransform.GetComponent<SpriteRenderer>();
		m_tutorialHeight = CookieManager.Instance.TutorialHeight;
	}

	protected virtual void _Update()
	{
		_FallDown();
	}

	protected virtual void _OnDestroy()
	{
		m_transform = null;
		m_rendererTransform = null;
		m_renderer = null;
	}

	public virtual void NotifyDamage(int damage,bool fromTap)
	{
		m_hp -= damage;
		// Zero or below counts as destroyed, so 1 HP taking 3 damage leaves -2 and still breaks.
		if(m_hp <= 0)
		{
			CookieManager.Instance.NotifyCookieDestroyed(gameObject);
			if(fromTap)
			{
				GameManager.Instance.NotifyCookieBreak(this);
			}

			if(m_type == CookieType.RAISIN)
			{
				if(fromTap)
				{
					GameManager.Instance.SfxManager.PlaySFXOneShot(SFXID.SfxClickProper,m_transform.position);
				}
				else
				{
					GameManager.Instance.SfxManager.PlaySFXOneShot(SFXID.SfxConsumeImproper,m_transform.position);
				}
			}
			else if(m_type == CookieType.CHOCO)
			{
				if(fromTap)
				{
					GameManager.Instance.SfxManager.PlaySFXOneShot(SFXID.SfxClickImproper,m_transform.position);
				}
				else
				{
					GameManager.Instance.SfxManager.PlaySFXOneShot(SFXID.SfxConsumeProper,m_transform.position);
				}
			}
		}
	}
}
