/*
 * Shows 36 animated head frames over a still body sprite, each on its own object. _Initialize
 * loads the frames, lets the base create the "Monster" object, then adds a "Body" child; the
 * overridden glow step attaches the glow to that body, and _InitializeSprite places the head using
 * the body's height. Destroy removes the body before handing over to the base.
 */
using UnityEngine;

public class Evolution5 : Evolution
{
	private const string SPRITE_PATH = "Menu/Monster/Source/Evolution5/spritesheet_evo05_";
	private const float FPS = 15f;
	private const int FRAME_COUNT = 36;
	
	private const string BODY_IMAGE_PATH = "Menu/Monster/Source/spritesheet_evolution05_still";
	private const string BODY_NAME = "Body";
	
	private Sprite m_bodySprite = null;
	private GameObject m_body = null;

	/// <summary>
	/// HEAD_POS is the monster object's offset from the target; BODY_POS is relative to the
	/// monster, so the monster's scale also applies to it.
	/// </summary>
	private static readonly Vector3 HEAD_POS = new Vector3(1.35f, 1f, 0f);
	private static readonly Vector3 BODY_POS = new Vector3(-1.8f, -1f, 0f);

	private string SpritePath(int num)
	{
		return SPRITE_PATH + num.ToString("00");
	}
	
	protected override void _Initialize()
	{
		if(m_arrSprite == null)
		{
			m_arrSprite = new Sprite[FRAME_COUNT];
			for(int i = 0; i < FRAME_COUNT; ++i)
			{
				m_arrSprite[i] = Resources.Load<Sprite>(SpritePath((i + 1)));
			}
		}
		
		m_fps = FPS;
		m_frameCount = FRAME_COUNT;
		
		base._Initialize();

		// Runs after base._Initialize because the body is parented to the monster object, and
		// before the glow step, which returns early while m_body is null.
		_InitializeBody();
	}

	//	Initialize body object and sprite
	private void _InitializeBody()
	{
		if(m_monster == null){
			return;
		}

		if(m_bodySprite == null)
		{
			m_bodySprite = Resources.Load<Sprite>(BODY_IMAGE_PATH);
		}

		if(m_body == null)
		{
			m_body = new GameObject(BODY_NAME);
			if(m_body != null)
			{
				m_body.layer = m_monster.gameObject.layer;
				m_body.transform.parent = m_monster.transform;
				m_body.transform.localPosition = BODY_POS;
	
				SpriteRenderer bodySprite = m_body.AddComponent<SpriteRenderer>();
				if(bodySprite != null){
					bodySprite.sortingLayerID = m_sortingLayer;
					// Order -1 keeps the body behind the head at the default order 0 and in front
					// of the glow at -2.
					bodySprite.sortingOrder = -1;
					bodySprite.sprite = m_bodySprite;
				}
			}
		}
	}

	//	Initialize glow object and sprite
	protected override void _InitializeGlow(bool results)
	{
		if(m_body == null){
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
		
		if(m_glowRotator == null)
		{
			GameObject glowObj = new GameObject(GLOW_NAME);
			if(glowObj != null)
			{
				m_glowRotator = new Rotator(glowObj.transform, Vector3.forward, GLOW_ROTATE_SPEED);
				
				glowObj.layer = m_body.gameObject.layer;
				glowObj.transform.parent = m_body.transform;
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
	protected override void _InitializeSprite()
	{
		if(m_monster != null &&
			m_spriteRenderer != null &&
			m_arrSprite != null &&
			m_bodySprite != null)
		{
			Sprite initSprite = m_arrSprite[0];
			m_spriteRenderer.sprite =  initSprite;

			Vector3 position = HEAD_POS;
			// Lifts the head by the body's half-height at the current scale; e.g. a body
			// half-height of 2 at title scale 1 gives y = 1 + 2 = 3.
			position.y += m_bodySprite.bounds.extents.y * m_scale;
			m_monster.transform.localPosition = position;

			m_spriteAnimator = new SpriteAnimator(m_spriteRenderer,
			                                      m_arrSprite,
			                                      m_fps,
			                                      0,
			                                      m_frameCount - 1,
			                                      0);
		}
	}

	public override void Destroy()
	{
		ResourceLib.SafeDestroy(ref m_body);

		base.Destroy();
	}
}
