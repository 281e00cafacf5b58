/*
 * Builds and animates a menu monster sprite under a given parent transform, with an optional
 * rotating glow behind it. InitializeTitle and InitializeResults set the sorting layer and scale,
 * then run _Initialize, which subclasses override to load their frames before the base creates the
 * "Monster" object, then _InitializeGlow and _InitializeSprite, which read those shared protected
 * fields. The caller then drives playback through Play, Stop and Update(deltaTime), which forward
 * to the animator and glow rotator once they exist.
 */
using UnityEngine;

public class Evolution
{
	private const string MONSTER_NAME = "Monster";

	protected const string GLOW_TITLE_SPRITE_PATH 	= "Menu/Title/Source/Start/animation_rays_front";
	protected const string GLOW_RESULT_SPRITE_PATH 	= "Menu/Results/Source/animation_rays_result";
	protected const float GLOW_ROTATE_SPEED 		= 5f;
	protected const string GLOW_NAME 				= "Glow";

	protected Transform m_target = null;

	protected GameObject m_monster = null;
	protected SpriteRenderer m_spriteRenderer = null;

	protected SpriteAnimator m_spriteAnimator = null;
	protected Sprite[] m_arrSprite = null;
	protected int m_frameCount = 0;
	protected float m_fps = 0f;

	protected float m_scale = 0f;
	protected int m_sortingLayer = 1;

	protected Sprite m_titleGlowSprite 		= null;
	protected Sprite m_resultsGlowSprite 	= null;

	protected Rotator m_glowRotator = null;

	public void InitializeTitle(Transform target, bool newMonster)
	{
		// The layer and scale are set before _Initialize because the renderers created there read
		// m_sortingLayer, and _InitializeSprite uses m_scale.
		m_sortingLayer = 1;
		m_scale = 1f;

		m_target = target;
		_Initialize();
		if(newMonster){
			_InitializeGlow(false);
		}
		_InitializeSprite();
	}

	public void InitializeResults(Transform target, bool newMonster)
	{
		m_sortingLayer = 4;
		m_scale = 0.75f;

		m_target = target;
		_Initialize();
		if(newMonster){
			_InitializeGlow(true);
		}
		if(m_spriteRenderer != null){
			// Set, not multiplied, so a second call keeps the single results scale that the
			// offset in _InitializeSprite assumes.
			m_spriteRenderer.transform.localScale = new Vector3(m_scale, m_scale, m_scale);
		}
		_InitializeSprite();
	}

	//	Initialize
	protected virtual void _Initialize()
	{
		// Without a target the base creates no monster object, so the glow and sprite steps that
		// follow find null fields and skip their work.
		if(m_target == null)
		{
			return;
		}

		if(m_monster == null)
		{
			m_monster = new GameObject(MONSTER_NAME);
			if(m_monster != null){
				m_monster.transform.parent = m_target;
				m_monster.layer = m_target.gameObject.layer;
				
				m_spriteRenderer = m_monster.AddComponent<SpriteRenderer>();
				m_spriteRenderer.sortingLayerID = m_sortingLayer;
			}
		}
	}

	//	Initialize glow
	protected virtual void _InitializeGlow(bool results)
	{
		if(m_monster == null){
			return;
		}

		if(!results &&
				m_titleGlowSprite == null)
		{
			m_titleGlowSprite = Resources.Load<Sprite>(GLOW_TITLE_SPRITE_PATH);
		}
		if(results &&
				m_resultsGlowSprite == null)
		{
			m_resultsGlowSprite = Resources.Load<Sprite>(GLOW_RESULT_SPRITE_PATH);
		}

		// Only the first call builds the glow, so a later call in the other mode keeps the first
		// glow sprite even though the other one gets loaded.
		if(m_glowRotator == null)
		{
			GameObject glowObj = new GameObject(GLOW_NAME);
			if(glowObj != null)
			{
				m_glowRotator = new Rotator(glowObj.transform, Vector3.forward, GLOW_ROTATE_SPEED);
				
				glowObj.layer = m_monster.gameObject.layer;
				glowObj.transform.parent = m_monster.transform;
				glowObj.transform.localPosition = Vector3.zero;

				SpriteRenderer glowSprite = glowObj.AddComponent<SpriteRenderer>();
				if(glowSprite != null){
					glowSprite.sortingLayerID = m_sortingLayer;
					glowSprite.sortingOrder = -2;
					
					if(!results){
						glowSprite.sprite = m_titleGlowSprite;
					}else{
						glowSprite.sprite = m_resultsGlowSprite;
					}
				}
			}
		}
	}

	//	Init monster sprite
	protected virtual void _InitializeSprite()
	{
		if(m_spriteRenderer != null &&
			m_arrSprite != null)
		{
			Sprite initSprite = m_arrSprite[0];
			m_spriteRenderer.sprite =  initSprite;

			Vector3 position = Vector3.zero;
			// Bounds extents are half the sprite's size, so this lifts the monster until its
			// bottom edge rests on the target origin; e.g. a half-height of 2 at results scale
			// 0.75 gives y = 1.5.
			position.y += initSprite.bounds.extents.y * m_scale;
			m_monster.transform.localPosition = position;

			// Frame indices 0 to m_frameCount - 1 are passed, e.g. 0 to 28 for 29 frames.
			m_spriteAnimator = new SpriteAnimator(m_spriteRenderer,
			                                      m_arrSprite,
			                                      m_fps,
			                                      0,
			                                      m_frameCount - 1,
			                                      0);
		}
	}

	public GameObject MonsterObj
	{
		get
		{
			return m_monster;
		}
	}

	public virtual void Destroy()
	{
		ResourceLib.SafeDestroy(ref m_monster);
	}

	public void Play()
	{
		if(m_spriteAnimator != null){
			m_spriteAnimator.Play();
		}
	}
	
	public void Stop()
	{
		if(m_spriteAnimator != null){
			m_spriteAnimator.Stop();
		}
	}

	/// <summary>
	/// Calls before an initialize succeeds do nothing, since the animator and rotator are only
	/// created there.
	/// </summary>
	public void Update(float deltaTime)
	{
		if(m_spriteAnimator != null){
			m_spriteAnimator.Update(deltaTime);
		}
		if(m_glowRotator != null){
			m_glowRotator.Update(deltaTime);
		}
	}
}
