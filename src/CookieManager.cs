/*
 * Spawns and tracks the falling cookies as a scene singleton. Initialize loads prefabs, sprites,
 * camera-derived heights and the horizontal spawn band, then _Reset seeds the spawn timer and
 * difficulty from GameParam. Each Update, while unpaused, in a state other than NONE and below the
 * cookie cap, _SpawnCookieManager either counts down a random timer and spawns a normal cookie
 * through _InstantiateCookie, or in the golden phase spawns golden cookies on a fixed interval.
 * ToggleModes moves a phase machine through NORMAL, optionally WAITING, HELL_MODE,
 * SUPER_COOKIE_SPAWN and SUPER_COOKIE, saving spawn timing, fall speed and cap before hell mode
 * and restoring them afterwards. m_cookieList is the shared record of live cookies, and cookie
 * components remove themselves through NotifyCookieDestroyed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CookieManager : MonoBehaviour
{
    /// <summary>
    /// NONE makes Update skip everything, IDLE lets the spawn timer run, SPAWNING is held only
    /// inside _SpawnNormalCookie, and TUTORIAL stops timed normal spawns because both timer
    /// branches require IDLE, while golden spawning does not check the state.
    /// </summary>
    public enum STATE
    {
        NONE,
        IDLE,
        SPAWNING,
        TUTORIAL
    }

    /// <summary>
    /// NORMAL and HELL_MODE both use the timed spawner with their own rates; WAITING holds spawning
    /// until the list is empty; SUPER_COOKIE_SPAWN drips golden cookies; SUPER_COOKIE spawns
    /// nothing until ToggleModes is called again.
    /// </summary>
    private enum Phase
    { 
        NORMAL, 
        WAITING, 
        HELL_MODE,
        SUPER_COOKIE_SPAWN,
        SUPER_COOKIE,
    };

    ///////////////////////////////////

    private const float SCALE_MULTIPLIER = 0.05f;

    private const string CAMO_SPRITE = "Graphics/Game/Object/Source/CAMO_COOKIE_NINJA";
    private const string CHOCO_SPRITE = "Graphics/Game/Object/Source/NEW_CHOCO_COOKIE";

    private const string COOKIE_NAME = "Cookies";

    // production indexes of cookies.
    private const int CHOCOLATE_INDEX = 1;
    /// <summary>
    /// Values are 1-based: _InstantiateCookie reads m_cookiePrefabs[index - 1] and casts the index
    /// to CookieType, so each value must match both the prefab order and the CookieType numbering.
    /// </summary>
    private const int RAISIN_INDEX = 2;
    private const int GOLDEN_INDEX = 5;
    private const int CAMO_INDEX = 3;
    private const int WRAPPED_INDEX = 4;

    /////////////////////

    STATE m_state;

    /// <summary>
    /// Order must line up with the index constants minus one, e.g. RAISIN_INDEX 2 reads entry 1,
    /// the Raisin prefab.
    /// </summary>
    private readonly string[] COOKIES_PREFAB_PATH = new string[]
    {
      "Graphics/Game/Object/Chocolate",
      "Graphics/Game/Object/Raisin",
      "Graphics/Game/Object/Camo",
      "Graphics/Game/Object/Wrapped",
      "Graphics/Game/Object/Golden"
    };

    private GameObject[] m_cookiePrefabs; // chocolate, raisin, camo, wrapped, golden.
    /// <summary>
    /// Live cookies; Update compares its count with m_maxCookieCount, and the WAITING phase waits
    /// for it to become empty.
    /// </summary>
    private List<GameObject> m_cookieList;
    private GameObject m_chipGameObj;
    private GameObject m_cookieParentGameObject;
    private GameParam m_gameParam;

    private bool m_bIsPaused;

    // gameplay parameters
    private int m_raisinPercentage;
    private int m_maxCookieCount;
    /// <summary>
    /// The m_prev fields hold values saved on entering hell mode and restored by the SUPER_COOKIE
    /// branch of ToggleModes.
    /// </summary>
    private int m_prevMaxCookieCount;
    private float m_currentFallSpeed;
    private float m_currentSpeedPercent = 1f;
    private float m_prevFallSpeed;
    private float m_prevMinSpawnTime;
    private float m_prevMaxSpawnTime;
    private float m_minSpawnTime;
    private float m_maxSpawnTime;
    /// <summary>
    /// World-space height from the chip collider's center up to the top of the viewport; fall speed
    /// is this times the speed percent, e.g. 8 × 0.25 gives 2.
    /// </summary>
    private float m_absoluteLength;
    /// <summary>
    /// Camera z, used negated as the viewport depth in every viewport/world conversion.
    /// </summary>
    private float m_camZ;

    /// <summary>
    /// World y of the 80% and 70% viewport heights, computed once in _LoadResources and exposed as
    /// ChangeHeight and TutorialHeight.
    /// </summary>
    private float m_changeHeight;
    private float m_tutorialHeight;

    // gameplay variables
    private float m_cookieSpawnTime;
    /// <summary>
    /// World position of the most recent timed spawn; the next cookie is placed to one side of it.
    /// </summary>
    private Vector3 m_lastCookiePos = Vector3.zero;
    private bool m_isFinishedLoading;
    private Camera m_mainCamera;
    private Sprite m_chocoSprite;
    private Sprite m_camoSprite;
    /// <summary>
    /// While this equals CookieType.NONE, the next cookie's x is drawn from the whole band instead
    /// of relative to the previous one.
    /// </summary>
    private CookieType m_lastCookieType;

    private Phase m_phase;

    /// <summary>
    /// Seconds until the next golden cookie during SUPER_COOKIE_SPAWN; reset to 0.5 after each
    /// spawn.
    /// </summary>
    private float m_goldenTimer = 0.5f;

    /// <summary>
    /// Spawn band bounds set in Initialize: the left edge is viewport x 1 - CookieHorizontalExtents
    /// and the right is CookieHorizontalExtents, e.g. 0.1 and 0.9 for extents 0.9.
    /// </summary>
    private float LeftMaxWorld;
    private float LeftMax;
    private float RightMaxWorld;
    private float RightMax;

    #region Interface

    /// <summary>
    /// Set by Awake and cleared in OnDestroy, so a later Awake replaces an earlier instance.
    /// </summary>
    private static CookieManager s_cookieManager = null;
    public static CookieManager Instance
    {
        get
        {
            return s_cookieManager;
        }
    }
    void Start()
    { }

   

    void Awake()
    {
        s_cookieManager = this;
    }

    /// <summary>
    /// m_state starts as NONE, so nothing here touches m_cookieList until Run or SetTutorial is
    /// called; Initialize must have created the list by then.
    /// </summary>
    void Update()
    {
        if(!IsPaused)
          if (m_state != STATE.NONE)
              if (m_cookieList.Count < m_maxCookieCount)
                  _SpawnCookieManager();
    }

    /// <summary>
    /// Clears the static reference so Instance does not point at the destroyed manager.
    /// </summary>
    void OnDestroy()
    {
        m_cookieList = null;
        m_cookiePrefabs = null;
        s_cookieManager = null;
    }

    #endregion

    /// <summary>
    /// Seeds the per-round values from GameParam and returns to the NORMAL phase. The list is only
    /// cleared, not destroyed, so callers that need the objects gone call _ClearCookies first.
    /// </summary>
    void _Reset(bool isTutorial)
    {
        m_cookieList.Clear();

         m_minSpawnTime = m_gameParam.MinCookieSpawnTime;
         m_maxSpawnTime = m_gameParam.MaxCookieSpawnTime;

        m_cookieSpawnTime = UnityEngine.Random.Range(m_minSpawnTime, m_maxSpawnTime); // first cookie!

        m_raisinPercentage = m_gameParam.InitialRaisinPercentage;
        m_currentSpeedPercent = m_gameParam.SpeedPercentInit;
        // E.g. length 8 and SpeedPercentInit 0.25 give a fall speed of 2.
        m_currentFallSpeed = m_absoluteLength * m_currentSpeedPercent;

        m_maxCookieCount = m_gameParam.MaxCookieCount;

        m_phase =  Phase.NORMAL;
    }

    /// <summary>
    /// Each resource is fetched only while its field is null, so repeated calls keep existing
    /// objects. The chip must be found before the camera block, which reads its BoxCollider2D, and
    /// m_isFinishedLoading is set only after every step has run.
    /// </summary>
    void _LoadResources()
    {
        if (m_cookiePrefabs == null)
        {
            m_cookiePrefabs = new GameObject[COOKIES_PREFAB_PATH.Length];
            for (int i = 0; i < COOKIES_PREFAB_PATH.Length; i++)
            {
                m_cookiePrefabs[i] = Resources.Load(COOKIES_PREFAB_PATH[i]) as GameObject;
            }
        }

        if (m_chipGameObj == null)
            m_chipGameObj = GameObject.Find("Chip(Clone)");

        if (m_mainCamera == null)
        {
            m_mainCamera = Camera.main;
            m_camZ = m_mainCamera.transform.position.z;

            // Viewport y 1 is the top edge; 0.7 and 0.8 are the tutorial and change heights.
            Vector3 cookieEnd = new Vector3(0, 1, -m_camZ);
            Vector3 halfWayPoint = new Vector3(0, 0.7f, -m_camZ);
            Vector3 changePoint = new Vector3(0, 0.8f, -m_camZ);
            Vector3 temp = m_chipGameObj.GetComponent<BoxCollider2D>().center;
            // Only the y difference between the top edge and the collider center is kept.
            m_absoluteLength = (m_mainCamera.ViewportToWorldPoint(cookieEnd) - temp).y;

            m_tutorialHeight = m_mainCamera.ViewportToWorldPoint(halfWayPoint).y;
            m_changeHeight = m_mainCamera.ViewportToWorldPoint(changePoint).y;
        }

        if (m_cookieList == null)
        {
            m_cookieList = new List<GameObject>();
        }

        if (m_camoSprite == null)
        {
            m_camoSprite = Resources.Load<Sprite>(CAMO_SPRITE);
        }

        if (m_chocoSprite == null)
        {
            m_chocoSprite = Resources.Load<Sprite>(CHOCO_SPRITE);
        }

        if (m_cookieParentGameObject == null)
        {
            // Parent object grouping every spawned cookie under this manager.
            m_cookieParentGameObject = new GameObject(COOKIE_NAME);
            m_cookieParentGameObject.transform.parent = this.transform;
        }

        if (m_gameParam == null)
        {
            m_gameParam = GameManager.Instance.Param;
        }

        m_isFinishedLoading = true;
    }

    /// <summary>
    /// Dispatches on phase: NORMAL and HELL_MODE run the random timer, SUPER_COOKIE_SPAWN runs the
    /// golden interval, WAITING calls ToggleModes once every cookie is gone, and SUPER_COOKIE does
    /// nothing. Update has already checked the cap, so golden cookies are limited by
    /// m_maxCookieCount too.
    /// </summary>
    void _SpawnCookieManager()
    {
        if (m_phase != Phase.SUPER_COOKIE && m_phase != Phase.SUPER_COOKIE_SPAWN && m_phase != Phase.WAITING)
        {
            // The timer only counts down in IDLE; the frame after it reaches zero or below spawns
            // one cookie and draws a new delay, e.g. Range(1, 2) might give 1.4 seconds.
            if (m_cookieSpawnTime > 0f && m_state == STATE.IDLE)
                m_cookieSpawnTime -= Time.deltaTime;
            else
                if (m_state == STATE.IDLE)
                {
                    m_state = STATE.SPAWNING;
                    _SpawnNormalCookie();
                    m_cookieSpawnTime = UnityEngine.Random.Range(m_minSpawnTime, m_maxSpawnTime);
                }

        }
        else
            if (m_phase == Phase.SUPER_COOKIE_SPAWN)
            {

                // The first golden cookie waits out whatever remains of the timer, then one
                // follows every 0.5 seconds until the phase changes.
                if (m_goldenTimer > 0f)
                    m_goldenTimer -= Time.deltaTime;
                else
                {
                    _SpawnSuperCookie();
                    m_goldenTimer = 0.5f;
                }
            }
            else
                if (m_phase == Phase.WAITING && m_cookieList.Count <= 0)
                {
                    ToggleModes();
                }

    }

    /// <summary>
    /// Picks chocolate or raisin by raisin percentage, then upgrades one in five: chocolate becomes
    /// wrapped and raisin becomes camo.
    /// </summary>
    void _SpawnNormalCookie()
    {
        int cookieIndex = _GetNormalCookieIndexToSpawn();
        // Integer Range excludes the upper bound, giving 0 to 4, so only 0 passes the check below.
        int thresHold = UnityEngine.Random.Range(0, 5);

        if (thresHold <= 0) // 20%
        {
            if (cookieIndex == CHOCOLATE_INDEX)
                cookieIndex = WRAPPED_INDEX;
            else
                if (cookieIndex == RAISIN_INDEX)
                    cookieIndex = CAMO_INDEX;
        }

        _InstantiateCookie(cookieIndex);
        m_state = STATE.IDLE;
    }

    void _SpawnSuperCookie()
    {
        GameManager.Instance.GameSoundManager.PlaySoundOnce(GameSoundManager.GameSoundName.GoldenCookieSpawn, 0f);
        _InstantiateCookie(GOLDEN_INDEX);
        GameManager.Instance.NotifyGoldenCookieSpawn();
    }

    /// <summary>
    /// Creates the prefab for a 1-based index, places it in the spawn band at the configured
    /// viewport height, configures it and records it. The first cookie lands anywhere in the band;
    /// later ones go left or right of the previous cookie, e.g. extents 0.9 and last x 0.3 give
    /// Range(0.1, 0.3) on the left or Range(0.3, 0.9) on the right.
    /// </summary>
    void _InstantiateCookie(int cookieIndex)
    {
        GameObject cookieObj = null;
        float cookieY = m_gameParam.CookieSpawnHeight;
        float cookieX = 0f;

        cookieObj = Instantiate(m_cookiePrefabs[cookieIndex - 1]) as GameObject;

        // A failed instantiate returns before the list or the last position is touched.
        if (cookieObj == null)
            return;

        cookieObj.transform.parent = m_cookieParentGameObject.transform;
        // The object is named after the cookie type, e.g. index 4 gives the WRAPPED name.
        cookieObj.name = ((CookieType)cookieIndex).ToString();

        if (m_lastCookieType == CookieType.NONE)
        {
            cookieX = UnityEngine.Random.Range(1f - m_gameParam.CookieHorizontalExtents,
                                                    m_gameParam.CookieHorizontalExtents);
        }
        else
        {
            // 0 means left and 1 means right; the checks below force the opposite side when the
            // last cookie lies beyond a band edge.
            int rightOrLeft = UnityEngine.Random.Range(0, 2); 
            Vector3 lastCookie = m_lastCookiePos;

            // from and to both hold the previous cookie's viewport x.
            float from = m_mainCamera.WorldToViewportPoint(new Vector3(lastCookie.x, 0f, -m_camZ)).x;
            float to = m_mainCamera.WorldToViewportPoint(new Vector3(lastCookie.x, 0f, -m_camZ)).x;

            if (from < LeftMax)          
              rightOrLeft = 1;
            else if (to > RightMax)          
              rightOrLeft = 0;
            

            if (rightOrLeft == 0)
                cookieX = UnityEngine.Random.Range(1f - m_gameParam.CookieHorizontalExtents,
                                            from);
            else
                cookieX = UnityEngine.Random.Range(to, m_gameParam.CookieHorizontalExtents);
        }

        // cookieX and cookieY are viewport fractions, converted to world space at the camera's
        // depth.
        Vector3 worldPosition = m_mainCamera.ViewportToWorldPoint(new Vector3(cookieX, cookieY, -m_camZ));
        cookieObj.transform.position = worldPosition;
        _AddCookieComponents(cookieIndex, cookieObj);
        m_cookieList.Add(cookieObj);
        // Read by the next call to pick a side.
        m_lastCookiePos = cookieObj.transform.position;
    }

    /// <summary>
    /// random runs 0 to 99; values up to and including m_raisinPercentage give raisin, e.g. 30
    /// gives raisin for 0 through 30.
    /// </summary>
    int _GetNormalCookieIndexToSpawn()
    {
        int random = UnityEngine.Random.Range(0, 100);
        int cookieIndex = 0;

        if (random <= m_raisinPercentage)
            cookieIndex = RAISIN_INDEX;
        else
            cookieIndex = CHOCOLATE_INDEX;

        return cookieIndex;
    }

    /// <summary>
    /// Adds the behavior component matching the type with its hit points and fall speed, zeroes
    /// stress and points, and records the type for the next placement. Golden cookies get 5 HP and
    /// half speed, wrapped 3, and every other type 1.
    /// </summary>
    void _AddCookieComponents(int cookieIndex, GameObject cookieObj)
    {
        CircleCollider2D circCollider = cookieObj.GetComponent<CircleCollider2D>();
        // Moves the collider center up by three quarters of the fall speed.
        circCollider.center += Vector2.up * m_currentFallSpeed * 0.75f; 

        CookieType cookieType = (CookieType)cookieIndex;
        CookieBase newCookieComponent = null;

        // camo
        if (cookieType == CookieType.CAMO)
        {
            newCookieComponent = cookieObj.AddComponent<CamoCookie>();
            newCookieComponent.HP = 1;
            newCookieComponent.Speed = m_currentFallSpeed;
        }
        // wrapped
        else if (cookieType == CookieType.WRAPPED)
        {
            newCookieComponent = cookieObj.AddComponent<WrappedCookie>();
            newCookieComponent.HP = 3; // triple tap because it's damn tasty when encased under haughty wrappings.
            newCookieComponent.Speed = m_currentFallSpeed;
        }
        // golden
        else if (cookieType == CookieType.GOLDEN)
        {
            newCookieComponent = cookieObj.AddComponent<GoldenCookie>();
            newCookieComponent.HP = 5; // 5 digits of golden fingers
            newCookieComponent.Speed = m_currentFallSpeed * 0.5f;
        }
        // otherwise
        else
        {
            newCookieComponent = cookieObj.AddComponent<CookieBase>();
            newCookieComponent.HP = 1;
            newCookieComponent.Speed = m_currentFallSpeed;
        }

        newCookieComponent.StressOnBreak = 0;
        newCookieComponent.StressOnConsumed = 0;
        newCookieComponent.Points = 0;
        newCookieComponent.Type = cookieType;
        m_lastCookieType = newCookieComponent.Type;
    }

    /// <summary>
    /// Takes entries from the front, removing each from the list before destroying it.
    /// </summary>
    void _ClearCookies()
    {
        while (m_cookieList.Count > 0)
        {
            GameObject cookieObj = m_cookieList[0];
            m_cookieList.RemoveAt(0);
            ResourceLib.SafeDestroy(ref cookieObj);
        }
    }

    #region public methods

    public bool IsFinishedLoading()
    {
        return m_isFinishedLoading;
    }

    /// <summary>
    /// Starts timed spawning on the next Update.
    /// </summary>
    public void Run()
    {
        m_state = STATE.IDLE;
    }

    /// <summary>
    /// Stops Update from spawning without freezing the cookies already falling; ChangeStatePaused
    /// does that.
    /// </summary>
    public void Pause()
    {
        m_state = STATE.NONE;
    }

    /// <summary>
    /// _LoadResources must run first because the band bounds need the camera, m_camZ and
    /// m_gameParam. The bounds are recomputed on every call, and _Reset runs only once loading has
    /// completed.
    /// </summary>
    public void Initialize(bool isTutorial)
    {
        _LoadResources();
        LeftMaxWorld = m_mainCamera.ViewportToWorldPoint(new Vector3(1f - m_gameParam.CookieHorizontalExtents, 0f, -m_camZ)).x;
        LeftMax = m_mainCamera.WorldToViewportPoint(new Vector3(LeftMaxWorld, 0f, -m_camZ)).x;
        RightMaxWorld = m_mainCamera.ViewportToWorldPoint(new Vector3(m_gameParam.CookieHorizontalExtents, 0f, -m_camZ)).x;
        RightMax = m_mainCamera.WorldToViewportPoint(new Vector3(RightMaxWorld, 0f, -m_camZ)).x;
        if (m_isFinishedLoading)
        {
            _Reset(isTutorial);
        }
    }

    /// <summary>
    /// Raises difficulty: raisin share and cookie cap grow up to their limits, spawn delays shrink
    /// to their floors. The speed percent first drops by RushPercentIncrease because the
    /// SUPER_COOKIE branch of ToggleModes restores the fall speed but not the percent, which still
    /// carries the hell-mode rush, e.g. 0.3 plus rush 0.1 is 0.4, back to 0.3, then plus 0.05 gives
    /// 0.35 unless capped.
    /// </summary>
    public void IncreaseLevel()
    {

        m_raisinPercentage = m_raisinPercentage + m_gameParam.RaisinPercentageIncrement;

        m_raisinPercentage = Mathf.Min(m_raisinPercentage, m_gameParam.RaisinPercentageLimit);

        m_currentSpeedPercent = m_currentSpeedPercent - m_gameParam.RushPercentIncrease;
        m_currentSpeedPercent = Mathf.Min(m_gameParam.SpeedPercentCap,
                                              m_currentSpeedPercent + m_gameParam.SpeedPercentIncrease);
        m_currentFallSpeed = m_absoluteLength * m_currentSpeedPercent;

        m_maxCookieCount = m_maxCookieCount + m_gameParam.MaxCookieCountIncrement;

        m_maxCookieCount = Mathf.Min(m_maxCookieCount, m_gameParam.MaxCookieCountLimit);

        m_minSpawnTime = Mathf.Max(m_minSpawnTime - m_gameParam.MinCookieSpawnTimeDecrement,
                                        m_gameParam.MinCookieSpawnTimeFloor);

        m_maxSpawnTime = Mathf.Max(m_maxSpawnTime - m_gameParam.MaxCookieSpawnTimeDecrement,
                                         m_gameParam.MaxCookieSpawnTimeFloor);

        GameManager.Instance.NotifyLevelAdvancement();
    }

    /// <summary>
    /// Advances the phase: HELL_MODE to SUPER_COOKIE_SPAWN, then to SUPER_COOKIE, which
    /// GoldenCookie advances on destruction outside the tutorial, restoring saved values and
    /// leveling up. NORMAL enters hell mode at once when no cookies are live, otherwise waits in
    /// WAITING until _SpawnCookieManager sees the list empty and calls back here.
    /// </summary>
    public void ToggleModes()
    {
        if (m_phase == Phase.HELL_MODE)
        {
            m_phase = Phase.SUPER_COOKIE_SPAWN;
        }
        else if (m_phase == Phase.SUPER_COOKIE_SPAWN)
        {
            m_phase = Phase.SUPER_COOKIE;
        }
        else if (m_phase == Phase.NORMAL)
        { 
          
            if (m_cookieList.Count <= 0)
            {
                // Saved so the SUPER_COOKIE branch can restore the pre-hell values.
                m_prevMinSpawnTime = m_minSpawnTime;
                m_prevMaxSpawnTime = m_maxSpawnTime;

                m_minSpawnTime = m_gameParam.HellModeMinSpawnRate;
                m_maxSpawnTime = m_gameParam.HellModeMaxSpawnRate;

                m_prevFallSpeed = m_currentFallSpeed;
                m_currentSpeedPercent = m_currentSpeedPercent + m_gameParam.RushPercentIncrease;
                m_currentFallSpeed = m_absoluteLength * m_currentSpeedPercent;

                m_prevMaxCookieCount = m_maxCookieCount;
                m_maxCookieCount = m_gameParam.HellModeMaxCookieCount;

                GameManager.Instance.NotifyHellMode();
                m_phase = Phase.HELL_MODE;
            }
            else
            {
                m_phase = Phase.WAITING;
            }
        }
        else if (m_phase == Phase.SUPER_COOKIE)
        {
            // m_currentSpeedPercent is left as it is; IncreaseLevel removes the rush from it.
            m_minSpawnTime = m_prevMinSpawnTime;
            m_maxSpawnTime = m_prevMaxSpawnTime;
            m_currentFallSpeed = m_prevFallSpeed; 
            m_maxCookieCount = m_prevMaxCookieCount;
            m_phase = Phase.NORMAL;
            m_state = STATE.IDLE; // whichever
            // Instance is this manager while it is the registered singleton.
            Instance.IncreaseLevel();

        }
        else if (m_phase == Phase.WAITING)
        {
            // Same hell-mode entry as the NORMAL branch, reached once the list has emptied.
            m_prevMinSpawnTime = m_minSpawnTime;
            m_prevMaxSpawnTime = m_maxSpawnTime;

            m_minSpawnTime = m_gameParam.HellModeMinSpawnRate;
            m_maxSpawnTime = m_gameParam.HellModeMaxSpawnRate;

            m_prevFallSpeed = m_currentFallSpeed;
            m_currentSpeedPercent = m_currentSpeedPercent + m_gameParam.RushPercentIncrease;
            m_currentFallSpeed = m_absoluteLength * m_currentSpeedPercent;

            m_prevMaxCookieCount = m_maxCookieCount;
            m_maxCookieCount = m_gameParam.HellModeMaxCookieCount;

            GameManager.Instance.NotifyHellMode();
            m_phase = Phase.HELL_MODE;
        }
    }

    /// <summary>
    /// Called by cookie components when their hit points run out; removing first keeps the count
    /// that drives the cap and the WAITING check current.
    /// </summary>
    public void NotifyCookieDestroyed(GameObject cookieToDestroy)
    {
        m_cookieList.Remove(cookieToDestroy);
        Destroy(cookieToDestroy);
    }

    /// <summary>
    /// Sets the manager flag that stops Update and freezes every live cookie; the null check skips
    /// entries whose objects are already destroyed.
    /// </summary>
    public void ChangeStatePaused()
    {
        IsPaused = true;
        foreach (GameObject cookieObj in m_cookieList)
        {
            if(cookieObj != null)
              cookieObj.GetComponent<CookieBase>().IsPaused = true;
        }
    }

    public void ChangeStateUnpaused()
    {
        IsPaused = false;
        foreach (GameObject cookieObj in m_cookieList)
        {
            if (cookieObj != null)
              cookieObj.GetComponent<CookieBase>().IsPaused = false;
        }
    }

    /// <summary>
    /// Freezes cookies through their tutorial flag only, leaving the manager's IsPaused and
    /// spawning untouched.
    /// </summary>
    public void PauseForTutorial()
    {
        foreach (GameObject cookieObj in m_cookieList)
        {
            if (cookieObj != null)
              cookieObj.GetComponent<CookieBase>().IsPausedForTutorial = true;
        }
    }

    public void UnPauseForTutorial()
    {
        foreach (GameObject cookieObj in m_cookieList)
        {
            if (cookieObj != null)
              cookieObj.GetComponent<CookieBase>().IsPausedForTutorial = false;
        }
    }

    /// <summary>
    /// Stops spawning and destroys every live cookie without changing m_state or the phase.
    /// </summary>
    public void ChangeStateResult()
    {
        IsPaused = true;
        _ClearCookies();
    }

    /// <summary>
    /// Cookies are destroyed before _Reset, whose Clear would otherwise drop their references and
    /// leave them in the scene.
    /// </summary>
    public void ResetParameters(bool isTutorial)
    {
        IsPaused = false;
        m_state = STATE.NONE;
        _ClearCookies();
        _Reset(isTutorial);
    }

    #endregion

    public bool IsPaused
    {
      get { return m_bIsPaused; }
      set { m_bIsPaused = value; }
    }

    /// <summary>
    /// World y at 80% of the viewport height, computed in _LoadResources.
    /// </summary>
    public float ChangeHeight
    {
        get { return m_changeHeight; }
    }

    public float TutorialHeight
    {
        get { return m_tutorialHeight; }
    }

    public Sprite CamoSprite
    {
        get { return m_camoSprite; }
    }

    public Sprite ChocoSprite
    {
        get { return m_chocoSprite; }
    }

    /// <summary>
    /// Timed normal spawning stops in this state; tutorial cookies come from the Spawn methods
    /// below.
    /// </summary>
    public void SetTutorial()
    {
        m_state = STATE.TUTORIAL;
    }

    /// <summary>
    /// Tutorial spawns go to viewport x 0.5, offset the collider by the full fall speed rather than
    /// 0.75 of it, skip the last-position and last-type tracking, join m_cookieList so pause and
    /// clear reach them, and hand the component back through the ref parameter.
    /// </summary>
    public void SpawnChoco(ref CookieBase cookie)
    {
        GameObject cookieObj = null;
        cookieObj = Instantiate(m_cookiePrefabs[CHOCOLATE_INDEX - 1]) as GameObject;
        Vector3 worldPosition = m_mainCamera.ViewportToWorldPoint(new Vector3(0.5f, m_gameParam.CookieSpawnHeight,
                                                                     -m_camZ));
        cookieObj.transform.position = worldPosition;
        cookieObj.transform.parent = m_cookieParentGameObject.transform;
        cookieObj.name = "TUTORIAL CHOCO";

        // Add comp
        CookieBase chocolate = cookieObj.AddComponent<CookieBase>();
        chocolate.Type = CookieType.CHOCO;
        chocolate.HP = 1;
        chocolate.Speed = m_currentFallSpeed;

        // collider
        CircleCollider2D collider = cookieObj.GetComponent<CircleCollider2D>();
        collider.center += Vector2.up * m_currentFallSpeed;

        m_cookieList.Add(cookieObj);
        cookie = chocolate;
    }

    /// <summary>
    /// Same tutorial placement as SpawnChoco, with the raisin prefab and a plain CookieBase.
    /// </summary>
    public void SpawnRaisin(ref CookieBase cookie)
    {
        GameObject cookieObj = null;
        cookieObj = Instantiate(m_cookiePrefabs[RAISIN_INDEX - 1]) as GameObject;
        Vector3 worldPosition = m_mainCamera.ViewportToWorldPoint(new Vector3(0.5f, m_gameParam.CookieSpawnHeight,
                                                                     -m_camZ));
        cookieObj.transform.position = worldPosition;
        cookieObj.transform.parent = m_cookieParentGameObject.transform;
        cookieObj.name = "TUTORIAL RAISIN";

        // Add comp
        CookieBase raisin = cookieObj.AddComponent<CookieBase>();
        raisin.Type = CookieType.RAISIN;
        raisin.HP = 1;
        raisin.Speed = m_currentFallSpeed;

        // collider
        CircleCollider2D collider = cookieObj.GetComponent<CircleCollider2D>();
        collider.center += Vector2.up * m_currentFallSpeed;

        m_cookieList.Add(cookieObj);
        cookie = raisin;
    }

    /// <summary>
    /// Tutorial wrapped cookie with 3 HP and the WrappedCookie behavior.
    /// </summary>
    public void SpawnWrapper(ref CookieBase cookie)
    {
        GameObject cookieObj = null;
        cookieObj = Instantiate(m_cookiePrefabs[WRAPPED_INDEX - 1]) as GameObject;
        Vector3 worldPosition = m_mainCamera.ViewportToWorldPoint(new Vector3(0.5f, m_gameParam.CookieSpawnHeight,
                                                                     -m_camZ));
        cookieObj.transform.position = worldPosition;
        cookieObj.transform.parent = m_cookieParentGameObject.transform;
        cookieObj.name = "TUTORIAL WRAPPER";

        // Add comp
        CookieBase wrapper = cookieObj.AddComponent<WrappedCookie>();
        wrapper.Type = CookieType.WRAPPED;
        wrapper.HP = 3;
        wrapper.Speed = m_currentFallSpeed;

        // collider
        CircleCollider2D collider = cookieObj.GetComponent<CircleCollider2D>();
        collider.center += Vector2.up * m_currentFallSpeed;

        m_cookieList.Add(cookieObj);
        cookie = wrapper;
    }

    /// <summary>
    /// Tutorial camo cookie with 1 HP and the CamoCookie behavior.
    /// </summary>
    public void SpawnCamo(ref CookieBase cookie)
    {
        GameObject cookieObj = null;
        cookieObj = Instantiate(m_cookiePrefabs[CAMO_INDEX - 1]) as GameObject;
        Vector3 worldPosition = m_mainCamera.ViewportToWorldPoint(new Vector3(0.5f, m_gameParam.CookieSpawnHeight,
                                                                     -m_camZ));
        cookieObj.transform.position = worldPosition;
        cookieObj.transform.parent = m_cookieParentGameObject.transform;
        cookieObj.name = "TUTORIAL CAMO";

        // Add comp
        CookieBase camo = cookieObj.AddComponent<CamoCookie>();
        camo.Type = CookieType.CAMO;
        camo.HP = 1;
        camo.Speed = m_currentFallSpeed;

        // collider
        CircleCollider2D collider = cookieObj.GetComponent<CircleCollider2D>();
        collider.center += Vector2.up * m_currentFallSpeed;

        m_cookieList.Add(cookieObj);
        cookie = camo;
    }

    /// <summary>
    /// Tutorial golden cookie: 5 HP and half fall speed as in normal play, but the collider offset
    /// uses the full fall speed.
    /// </summary>
    public void SpawnGolden(ref CookieBase cookie)
    {
        GameObject cookieObj = null;
        cookieObj = Instantiate(m_cookiePrefabs[GOLDEN_INDEX - 1]) as GameObject;
        Vector3 worldPosition = m_mainCamera.ViewportToWorldPoint(new Vector3(0.5f, m_gameParam.CookieSpawnHeight,
                                                                     -m_camZ));
        cookieObj.transform.position = worldPosition;
        cookieObj.transform.parent = m_cookieParentGameObject.transform;
        cookieObj.name = "TUTORIAL GOLDEN";

        // Add comp
        CookieBase gold = cookieObj.AddComponent<GoldenCookie>();
        gold.Type = CookieType.GOLDEN;
        gold.HP = 5;
        gold.Speed = m_currentFallSpeed * 0.5f;

        // collider
        CircleCollider2D collider = cookieObj.GetComponent<CircleCollider2D>();
        collider.center += Vector2.up * m_currentFallSpeed;

        m_cookieList.Add(cookieObj);
        cookie = gold;
    }
}
