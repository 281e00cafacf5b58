using UnityEngine;

/// <summary>
/// Shows a stress meter made of a sliding bar and a monster face. Initialize finds the BarVal and
/// Chip child renderers, loads the bar sprite sheet and four faces, and resets everything to zero.
/// AddStress raises the level, moves the face forward at set thresholds and notifies GameManager at
/// two of them, moves the bar up one fixed step per point, and picks the bar sprite by level.
/// Reaching MAX_STRESS_LEVEL tops out the bar and reports game over. Initialize must run before
/// AddStress or Reset.
/// </summary>
public class StressBar : MonoBehaviour 
{
	private const string BAR_VALUE_SPRITE_PATH 	= "Graphics/Common/NewPlay_StressBar_FULL";
	private const string MONSTER_ALARMED_PATH	= "Graphics/Common/Stress-Bar_Monster_Alarmed";
	private const string MONSTER_CONCERNED_PATH	= "Graphics/Common/Stress-Bar_Monster_Concerned";
	private const string MONSTER_DEAD_PATH		= "Graphics/Common/Stress-Bar_Monster_Dead";
	private const string MONSTER_HAPPY_PATH 	= "Graphics/Common/Stress-Bar_Monster_Happy";
	/// <summary>
	/// The bar sprite index equals the stress level and tops out at 17, so the sheet needs at least
	/// 18 sprites.
	/// </summary>
	private const int MAX_STRESS_LEVEL			= 18;
	private const int STRESS_LEVEL1_INDEX		= 1;
	private const int STRESS_LEVEL2_INDEX		= 2;
	
	//--------------------------------
	private SpriteRenderer m_barValueRenderer;
	private SpriteRenderer m_monsterRenderer;
	
	private Sprite[] m_valueSprites;
	private Sprite[] m_monsterSprites;
	
	private int m_currStress;
	private int m_currMonster;
	private Transform m_barTransform;
	/// <summary>
	/// The bar's local y at zero stress. Each stress point above the first raises it by
	/// m_addBarPos.
	/// </summary>
	private float m_initBarPos = -1.467f;
	private float m_addBarPos = 0.0825f;
	
	//--------------------------------
	#region Monobehaviour
	void Awake( ) {}
	
	void Start( ) {}
	#endregion
	
	//--------------------------------
	#region Members
	private void _Reset()
	{
		m_currStress 			= 0;
		m_currMonster 			= 0;
		m_initBarPos 			= -1.467f;
		
		m_barTransform			= m_barValueRenderer.transform;
		m_barTransform.localPosition = new Vector3(0.0f, m_initBarPos, -0.1f);
		
		// An empty sprite shows an empty bar at zero stress.
		m_barValueRenderer.sprite = null;
		m_monsterRenderer.sprite = m_monsterSprites[m_currMonster];
	}
	
	public void Reset()
	{
		_Reset ();
	}
	
	public void Initialize()
	{
		// The result of FindChild is used without a check, so both children must exist.
		if (m_barValueRenderer == null)
			m_barValueRenderer 	= transform.FindChild("BarVal").renderer as SpriteRenderer;
		
		if (m_monsterRenderer == null)
			m_monsterRenderer 	= transform.FindChild("Chip").renderer as SpriteRenderer;

		if (m_valueSprites == null)
			m_valueSprites 		= Resources.LoadAll<Sprite> (BAR_VALUE_SPRITE_PATH);
		
		if (m_monsterSprites == null) {
			// The index is the face stage: 0 happy, 1 concerned, 2 alarmed, 3 dead. m_currMonster
			// indexes into this array directly.
			m_monsterSprites = new Sprite[4];
			m_monsterSprites[0] = Resources.Load<Sprite> (MONSTER_HAPPY_PATH);
			m_monsterSprites[1] = Resources.Load<Sprite> (MONSTER_CONCERNED_PATH);
			m_monsterSprites[2] = Resources.Load<Sprite> (MONSTER_ALARMED_PATH);
			m_monsterSprites[3] = Resources.Load<Sprite> (MONSTER_DEAD_PATH);
		}
		
		_Reset();
	}

	public void AddStress(int amount)
	{
		int prevStress 	= m_currStress;
		
		// update stress
		m_currStress 		+= amount;
		
		// check monster
		if ((m_currStress) > 0 && m_currMonster == 0) 
		{
			m_currMonster++;
			m_monsterRenderer.sprite = m_monsterSprites[m_currMonster];					
		} 
		if ((m_currStress) > 5 && m_currMonster == 1) 
		{
			m_currMonster++;
			m_monsterRenderer.sprite = m_monsterSprites[m_currMonster];
			GameManager.Instance.NotifyStressAdvancement(STRESS_LEVEL1_INDEX);
		}
		if ((m_currStress) > 11 && m_currMonster == 2) 
		{
			m_currMonster++;
			m_monsterRenderer.sprite = m_monsterSprites[m_currMonster];
			GameManager.Instance.NotifyStressAdvancement(STRESS_LEVEL2_INDEX);
		}

		// update bar
		if (m_currStress < MAX_STRESS_LEVEL)
		{
			// At a level of 1 or less, the bar is placed at a fixed y. Above that it moves
			// relative to where it is. For example, 0 plus 1 gives y = -1.32, and a further 1
			// gives -1.32 + 0.0825 = -1.2375.
			if ((m_currStress) > 1)
			{
				m_barTransform.localPosition += (Vector3.up * m_addBarPos * amount);
			}
			else
			{
				m_barTransform.localPosition = new Vector3(m_barTransform.localPosition.x, -1.32f, m_barTransform.localPosition.z);		
			}
			
			m_barValueRenderer.sprite 				= m_valueSprites[m_currStress];
		}
		
		if (m_currStress >= MAX_STRESS_LEVEL)
		{
			// max; a bar already full stays on its last step
			prevStress = Mathf.Min(prevStress, MAX_STRESS_LEVEL-1);
			// Only the steps left up to level 17 are added, so the bar stops on the top sprite.
			// For example, going from 15 to 20 moves 2 steps and shows sprite 17. An earlier level
			// of 18 or more is capped to 17, which gives 0 steps.
			amount = (MAX_STRESS_LEVEL-prevStress-1);
			m_barTransform.localPosition += (Vector3.up * m_addBarPos * amount);
			m_barValueRenderer.sprite 				= m_valueSprites[prevStress+amount];	
			
			// Sent on every call while stress is at or above the maximum, not only the first time.
			GameManager.Instance.NotifyGameOver();
		}
	}
	#endregion
}
