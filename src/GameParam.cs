/*
 * Holds the game's tuning numbers as plain public fields: cookie fall speed, raisin odds, spawn
 * timing, per-type cookie stats, hell mode, tap handling and point thresholds. The field
 * initializers give one set of values, and Init() then overwrites most of them with different
 * ones. Code that reads a value before Init() runs can therefore see another number than code that
 * reads it after; CookieFallSpeedLimit, for example, is 10 before and 1000 after. InputManager
 * reads ColliderRadius and TapDamage through GameManager.Instance.Param.
 */
using UnityEngine;

public class GameParam {
	public float MonsterMouthHeight;
	public int MaxStressLevel;
	public float Gravity;
	public float BackgroundSwitchInterval;
	
	/// <summary>
	/// Init() replaces these three with 5, 1 and 1000, so the limit of 10 only holds on an instance
	/// whose Init() was never called.
	/// </summary>
	public float CookieInitialFallSpeed = 2.5f;
	public float CookieFallSpeedIncrement = 1.5f;
	public float CookieFallSpeedLimit = 10f;

	/// <summary>
	/// Init() keeps the starting 50 but sets the increment to 1 and the limit to 65.
	/// </summary>
	public int InitialRaisinPercentage = 50;
	public int RaisinPercentageIncrement = 5;
	public int RaisinPercentageLimit = 80;

	public float MinCookieSpawnTime = 0.25f;
	public float MaxCookieSpawnTime = 0.75f;
	public float MinCookieSpawnTimeDecrement = 0.05f;
	public float MaxCookieSpawnTimeDecrement = 0.05f;
	public float MaxCookieSpawnTimeFloor = 0.1f;
	public float MinCookieSpawnTimeFloor = 0.6f;

    /// <summary>
    /// Init() never assigns the four speed-percent fields, so they keep these initializer values.
    /// </summary>
    public float SpeedPercentIncrease = 0.2f;
    public float RushPercentIncrease = 0.2f;
    public float SpeedPercentInit = 1.2f;
    public float SpeedPercentCap = 10.0f;

    public float CookieSpawnHeight = 1.05f;
    public float CookieHorizontalExtents = 0.8f;	

	public int MaxCookieCount = 15;
	public int MaxCookieCountIncrement = 2;
	public int MaxCookieCountLimit = 35;

	/// <summary>
	/// Each per-type array is indexed by casting CookieType to int and holds one slot for each
	/// CookieType before SIZE.
	/// </summary>
	public float[] CookieSize = new float[(int)CookieType.SIZE];
	public int[] CookieHP = new int[(int)CookieType.SIZE];
	public int[] CookiePoints = new int[(int)CookieType.SIZE];
	public int[] CookieStressOnBreak = new int[(int)CookieType.SIZE];
	public int[] CookieStressOnConsume = new int[(int)CookieType.SIZE];

	public float ScoreMultiplier = 2f;
	/// <summary>
	/// Init() resets LevelDurationMin to 10 but leaves LevelDurationMax at its initializer value of
	/// 15.
	/// </summary>
	public float LevelDurationMin = 10f;
	public float LevelDurationMax = 15f;
	
	public float HellModeDuration = 10f;
	public float HellModeMinSpawnRate = 0.15f;
	public float HellModeMaxSpawnRate = 0.3f;
    public float HellModeFallSpeed = 2.5f;
	public int HellModeMaxCookieCount = 30;
	
	public int TapDamage = 1;
	
	public float ColliderRadius = 0.2f;
	
	/// <summary>
	/// Fixed at ten entries; Init() fills indices 0 through 9, and nothing here resizes the array.
	/// </summary>
	public int[] PointRequirements = new int[10];
	
	/// <summary>
	/// Writes into the arrays that already exist instead of allocating new ones, so a reference to
	/// CookieSize or another per-type array taken earlier sees the new values. Calling it a second
	/// time writes the same numbers again.
	/// </summary>
	public void Init() {
        CookieInitialFallSpeed = 5f;
        CookieFallSpeedIncrement = 1f;
        CookieFallSpeedLimit = 1000f;
        InitialRaisinPercentage = 50;
        RaisinPercentageIncrement = 1;
        RaisinPercentageLimit = 65;

        MinCookieSpawnTime = 0.25f;
        MaxCookieSpawnTime = 0.75f;
        MinCookieSpawnTimeDecrement = 0.05f;
        MaxCookieSpawnTimeDecrement = 0.05f;
        MaxCookieSpawnTimeFloor = 0.1f;
        MinCookieSpawnTimeFloor = 0.6f;
        CookieSpawnHeight = 1.1f;
        CookieHorizontalExtents = 0.8f;

        MaxCookieCount = 15;
        MaxCookieCountIncrement = 2;
        MaxCookieCountLimit = 35;

        // Only NONE, CHOCO, RAISIN, GOLDEN and CAMO are filled; any other CookieType keeps the
        // array default of 0 or 0f.
        CookieSize[(int)CookieType.NONE] = 1f;
        CookieSize[(int)CookieType.CHOCO] = 1f;
        CookieSize[(int)CookieType.RAISIN] = 1f;
        CookieSize[(int)CookieType.GOLDEN] = 1f;
        CookieSize[(int)CookieType.CAMO] = 1f;

        CookieHP[(int)CookieType.NONE] = 1;
        CookieHP[(int)CookieType.CHOCO] = 1;
        CookieHP[(int)CookieType.RAISIN] = 1;
        CookieHP[(int)CookieType.GOLDEN] = 1;
        CookieHP[(int)CookieType.CAMO] = 1;

        CookiePoints[(int)CookieType.NONE] = 0;
        CookiePoints[(int)CookieType.CHOCO] = 0;
        CookiePoints[(int)CookieType.RAISIN] = 0;
        CookiePoints[(int)CookieType.GOLDEN] = 0;
        CookiePoints[(int)CookieType.CAMO] = 0;

        CookieStressOnBreak[(int)CookieType.NONE] = 0;
        CookieStressOnBreak[(int)CookieType.CHOCO] = 0;
        CookieStressOnBreak[(int)CookieType.RAISIN] = 0;
        CookieStressOnBreak[(int)CookieType.GOLDEN] = 0;
        CookieStressOnBreak[(int)CookieType.CAMO] = 0;

        CookieStressOnConsume[(int)CookieType.NONE] = 0;
        CookieStressOnConsume[(int)CookieType.CHOCO] = 0;
        CookieStressOnConsume[(int)CookieType.RAISIN] = 0;
        CookieStressOnConsume[(int)CookieType.GOLDEN] = 0;
        CookieStressOnConsume[(int)CookieType.CAMO] = 0;

        // These four fields have no initializer and so already hold 0 before Init() assigns 0
        // explicitly.
        MonsterMouthHeight = 0f;
		MaxStressLevel = 0;
		Gravity = 0f;
        // Raised from the initializer's 2.
        ScoreMultiplier = 10f;
        LevelDurationMin = 10f;

        HellModeDuration = 10f;
        HellModeMinSpawnRate = 0.15f;
        HellModeMaxSpawnRate = 0.2f;
        HellModeFallSpeed = 2.0f;
        HellModeMaxCookieCount = 30;

        TapDamage = 1;
        // InputManager uses this as the radius of the circle it probes around each tap, up from
        // the initializer's 0.2.
        ColliderRadius = 0.25f;

        BackgroundSwitchInterval = 0f;

        // The top entry, 1,000,000,000, is below int.MaxValue (2,147,483,647), so another factor
        // of ten would not fit in an int.
        PointRequirements[0] = 10;
        PointRequirements[1] = 100;
        PointRequirements[2] = 1000;
        PointRequirements[3] = 10000;
        PointRequirements[4] = 10000;
        PointRequirements[5] = 100000;
        PointRequirements[6] = 1000000;
        PointRequirements[7] = 10000000;
        PointRequirements[8] = 100000000;
        PointRequirements[9] = 1000000000;
	}
}
