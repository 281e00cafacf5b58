/*
 * Shows 30 animated head frames over a still body sprite, each on its own object. _Initialize
 * loads the frames, lets the base create the "Monster" object, then adds a "Body" child; the
 * overridden glow step parents the glow to that body, and _InitializeSprite raises the head by the
 * body's height. Destroy removes the body before the base removes the monster.
 */
using UnityEngine;

public class Evolution6 : Evolution
{
	private const string SPRITE_PATH = "Menu/Monster/Source/Evolution6/spritesheet_evo06_";
	private const float FPS = 15f;
	private const int FRAME_COUNT = 30;

	private const string BODY_IMAGE_PATH = "Menu/Monster/Source/spritesheet_evolution06_still";
	private const string BODY_NAME = "Body";

	private Sprite m_bodySprite = null;
	private GameObject m_body = null;

	/// <summary>
	/// Head at the monster origin and body 0.2 units below it in the monster's local space, so the
	/// body moves and scales with the head object.
	/// </summary>
	private static readonly Vector3 HEAD_POS = new Vector3(0f, 0f, 0f);
	private static readonly Vector3 BODY_POS = new Vector3(0f, -0.2f, 0f);
	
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

		// Must follow base._Initialize, which creates the m_monster object used as the body's
		// parent.
		_InitializeBody();
	}

	//	Initialize body object and sprite
	private void _InitializeBody()
	{
		if(m_bodySprite == null)
		{
			m_bodySprite = Resources.Load<Sprite>(BODY_IMAGE_PATH);
		}

		if(m_body == null)
		{
			m_body = new GameObject(BODY_NAME);
			if(m_body != null)
			{
				// The target's layer matches the monster's, since the base copies it from the
				// target.
				m_body.layer = m_target.gameObject.layer;
				m_body.transform.parent = m_monster.transform;
				m_body.transform.localPosition = BODY_POS;
				
				SpriteRenderer bodySprite = m_body.AddComponent<SpriteRenderer>();
				if(bodySprite != null){
					bodySprite.sortingLayerID = m_sortingLayer;
					bodySprite.sortingOrder = -1;
					bodySprite.sprite = m_bodySprite;
				}
			}
		}
	}

	//	Initialize glow object and sprite
	protected override void _InitializeGlow(bool results)
	{
		// Without a body no glow is made, so the glow depends on _Initialize having run first.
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
			// With HEAD_POS at zero, the head's height is just the body half-height times the
			// scale; e.g. 2 at results scale 0.75 gives 1.5.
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
