/*
 * Tracks the player's monster level from the data manager's chocolate cookie total and builds the
 * matching Evolution for the title or results screen. Awake registers the shared instance, and
 * Initialize must run afterwards to fetch DataManager.Instance; until then UpdateMonsterLevel
 * returns early and level and count stay 0. The level is an index into an eight-entry threshold
 * table, and the progress, name and requirement getters all read that index, so they reflect the
 * last UpdateMonsterLevel call.
 */
using UnityEngine;

public class EvolutionManager : MonoBehaviour
{
	private static EvolutionManager m_instance = null;

	private DataManager m_dataManager = null;

	private int m_totalCookieCount = 0;
	private int m_monsterLevel = 0;

	/// <summary>
	/// Starts true; GetTitleMonster sets it true again, and the public setter lets callers clear
	/// it.
	/// </summary>
	private bool m_seenNewEvolution = true;

	public static EvolutionManager Instance
	{
		get
		{
			return m_instance;
		}
	}

	//	Array of monster xp needed per level up
	static readonly int[] m_arrMonsterXP = new int[]{ 0, 100, 400, 1000, 2500, 5000, 10000, 100000 };

	static readonly string[] m_arrNameList = new string[]{
		"COOKIE NIBBLER",
		"COOKIE CHEWER",
		"COOKIE CRUNCHER",
		"COOKIE GOBBLER",
		"COOKIE DEVOURER",
		"COOKIE INHALER",
		"COOKIE DESTROYER",
		"COOKIE (KING)",
	};
	
	void Awake()
	{
		m_instance = this;
	}

	void OnDestroy()
	{
		m_instance = null;
	}

	// Initialize
	public void Initialize()
	{
		m_dataManager = DataManager.Instance;
	}


	//	Updates the monster and xp level
	public void UpdateMonsterLevel()
	{
		if(m_dataManager == null){
			return;
		}
	
		m_totalCookieCount = m_dataManager.TotalChocoCookies;
	
		// Scans from the highest threshold down and stops at the first one the total reaches; e.g.
		// 1200 cookies passes 100000 through 2500, matches 1000 and gives level 3. A negative
		// total matches none and leaves the previous level.
		for(int i = m_arrMonsterXP.Length - 1; i >= 0; i--)
		{
			if(m_totalCookieCount >= m_arrMonsterXP[i])
			{
				m_monsterLevel = i;
				break;
			}
		}
	}

	//	Monster level getter
	public int MonsterLevel
	{
		get
		{
			return m_monsterLevel;
		}
	}

	//	Max monster level getter
	public int MaxMonsterLevel
	{
		get
		{
			return m_arrMonsterXP.Length - 1;
		}
	}

	//	Current required xp for current level
	public int CurrentCookieRequirement
	{
		get
		{
			return m_arrMonsterXP[m_monsterLevel];
		}
	}

	//	Current required xp for next level
	public int NextCookieRequirement
	{
		get
		{
			int index = m_monsterLevel + 1;
			// Clamps at the last index, so at level 7 the next requirement equals the current
			// 100000.
			index = (index >= m_arrMonsterXP.Length)? m_arrMonsterXP.Length - 1:index;
			return m_arrMonsterXP[index];
		}
	}

	//	Cookie count getter
	public int CookieCount
	{
		get
		{
			return m_totalCookieCount;
		}
	}
	
	//	Returns the amount of cookies before level up
	public int CookiesBeforeEvolution
	{
		get
		{
			int cookiesBefore = NextCookieRequirement - CookieCount;
			// Clamped to 0, so a total beyond the top threshold reports no cookies left.
			cookiesBefore = (cookiesBefore < 0)? 0:cookiesBefore;
			return cookiesBefore;
		}
	}
	
	public float GetCookiePercentage(int cookieCount)
	{
		// Totals at or above the final threshold return 1 here, so the levels found below always
		// have a strictly higher next threshold and the division never divides by zero.
		if(cookieCount >= m_arrMonsterXP[m_arrMonsterXP.Length - 1]){
			return 1f;
		}
		
		float percentage = 0;
		int monsterLevel = 0;
		int nextMonsterLevel = 0;

		for(int i = m_arrMonsterXP.Length - 1; i >= 0; i--)
		{
			if(cookieCount >= m_arrMonsterXP[i])
			{
				monsterLevel = i;
				break;
			}
		}
		
		if(monsterLevel < m_arrMonsterXP.Length - 1){
			nextMonsterLevel = monsterLevel + 1;
		}else{
			nextMonsterLevel = monsterLevel;
		}
		
		percentage = cookieCount - m_arrMonsterXP[monsterLevel];
		
		// Fraction of the way from the current threshold to the next, in float; e.g. 1750 cookies
		// gives (1750 - 1000) / (2500 - 1000) = 0.5.
		percentage /= (m_arrMonsterXP[nextMonsterLevel] - m_arrMonsterXP[monsterLevel]);
		
		return percentage;
	}

	public float CurrentCookiePercentage
	{
		get
		{
			float percentage = 0;
			
			percentage = m_totalCookieCount - CurrentCookieRequirement;
			
			percentage /= (NextCookieRequirement - CurrentCookieRequirement);
			
			// At the top level both requirements are 100000, so the float division above gives NaN
			// or infinity, which this replaces with 1.
			if(MonsterLevel == (m_arrMonsterXP.Length - 1)){
				percentage = 1;
			}
			return percentage;
		}
	}

	//	Monster name for current level
	public string MonsterName
	{
		get
		{
			return m_arrNameList[m_monsterLevel];
		}
	}

	public Evolution GetTitleMonster(Transform monster, bool hasGlow)
	{
		if(monster == null){
			return null;
		}
		
		// Building the title monster marks the new evolution as seen; the results path leaves the
		// flag alone.
		HasSeenNewEvolution = true;
		
		UpdateMonsterLevel();

		Evolution newEvolution = null;
		
		// Level n maps to Evolution(n + 1); level 0 falls to the default and gets Evolution1.
		switch(m_monsterLevel)
		{
		case 1:		//	Evolution 2
			newEvolution = new Evolution2();
			break;
			
		case 2:		//	Evolution 3
			newEvolution = new Evolution3();
			break;
			
		case 3:		//	Evolution 4
			newEvolution = new Evolution4();
			break;
			
		case 4:		//	Evolution 5
			newEvolution = new Evolution5();
			break;
			
		case 5:		//	Evolution 6
			newEvolution = new Evolution6();
			break;
			
		case 6:		//	Evolution 7
			newEvolution = new Evolution7();
			break;
			
		case 7:		//	Evolution 8
			newEvolution = new Evolution8();
			break;
			
		default:	//	Evolution 1
			newEvolution = new Evolution1();
			break;
		}

		if(newEvolution != null){
			newEvolution.InitializeTitle(monster, hasGlow);
		}

		return newEvolution;
	}
	
	public bool HasSeenNewEvolution
	{
		get
		{
			return m_seenNewEvolution;
		}
		set
		{
			m_seenNewEvolution = value;
		}
		
	}

	public Evolution GetResultsMonster(Transform monster, bool hasGlow)
	{
		if(monster == null){
			return null;
		}
		
		UpdateMonsterLevel();
		
		Evolution newEvolution = null;
		
		switch(m_monsterLevel)
		{
		case 1:		//	Evolution 2
			newEvolution = new Evolution2();
			break;
			
		case 2:		//	Evolution 3
			newEvolution = new Evolution3();
			break;
			
		case 3:		//	Evolution 4
			newEvolution = new Evolution4();
			break;
			
		case 4:		//	Evolution 5
			newEvolution = new Evolution5();
			break;
			
		case 5:		//	Evolution 6
			newEvolution = new Evolution6();
			break;
			
		case 6:		//	Evolution 7
			newEvolution = new Evolution7();
			break;
			
		case 7:		//	Evolution 8
			newEvolution = new Evolution8();
			break;
			
		default:	//	Evolution 1
			newEvolution = new Evolution1();
			break;
		}
		
		if(newEvolution != null){
			newEvolution.InitializeResults(monster, hasGlow);
			// Only the root monster object moves to the "PopUp" layer; its body and glow children
			// keep the layer copied from the target when they were created.
			newEvolution.MonsterObj.layer = LayerMask.NameToLayer("PopUp");
		}
		
		return newEvolution;
	}
}
