using UnityEngine;

/// <summary>
/// Builds the tutorial level: monster, stress bar, background, score, pause button and countdown
/// sprites. It then hands them to a GameManager set to tutorial mode.
/// </summary>
public class TutorialScene : Scene 
{
	public TutorialScene()
	{
	
	}

    public override bool IsInitialized
    {
        // Becomes true only after Initialize has added both manager components.
        get { return m_gameManager != null && m_tutorialManager != null; }
    }

    /// <summary>
    /// All scene objects are created before the GameManager so their references can be handed to
    /// it. Those references are assigned only when the GameManager component is created in this
    /// call.
    /// </summary>
    public override void Initialize()
    {
			//instantiates monster prefab
			GameObject monster = GameObject.Instantiate (Resources.Load (MONSTER_PREFAB_PATH)) as GameObject;
			Monster monsterInstance = monster.AddComponent<Monster>();

			//loads stress bar
	  		GameObject stress = GameObject.Instantiate (Resources.Load (STRESSBAR_PREFAB)) as GameObject;
	   		// Keeps the prefab's own depth, because the viewport conversion below puts z at the
	   		// camera plane.
	   		float depth = stress.transform.position.z;

			//adjusts position of stress bar based on chip width
			 Vector3 temp = Camera.main.ViewportToWorldPoint(new Vector3(0.01f, 0.35f));		
			 GameObject chip = stress.transform.FindChild("Chip").gameObject;

			 Vector3 chipBounds = chip.renderer.bounds.extents;
			 temp.z = depth;
			 // Moves the bar right by half the chip width so the chip's left edge sits at 1% of
			 // screen width. For example, a viewport x of -2.7 and a chip extent of 0.3 give a
			 // centre at -2.4.
			 stress.transform.position = temp + Vector3.right *chipBounds.x;


			// Four slots, matching the four loads below and the 0..3 random pick.
			Sprite[] backgroundSprites = new Sprite[4];
			Sprite[] monsterSprites = new Sprite[CHIP_EVOLUTION_PATHS.Length];

			//loads the 4 background textures
			backgroundSprites[0] = Resources.Load<Sprite>(KITCHEN_TEXTURE);
        	backgroundSprites[1] = Resources.Load<Sprite>(CUPBOARD_TEXTURE);
        	backgroundSprites[2] = Resources.Load<Sprite>(KITCHEN2_TEXTURE);
        	backgroundSprites[3] = Resources.Load<Sprite>(LIVINGROOM_TEXTURE);

		    //loads in all evolution monster textures
			for(int iter = 0; iter < CHIP_EVOLUTION_PATHS.Length; ++iter)
			{
				monsterSprites[iter] = Resources.Load<Sprite>(CHIP_EVOLUTION_PATHS[iter]);
			}

			//saves sprites onto monster object
			monsterInstance.BackgroundSprites = backgroundSprites;
			monsterInstance.MonsterSprites = monsterSprites;
			monsterInstance.StressBarObj = stress;

			//sets the texture according to the current evolution level (0  -  Chip)
			monster.GetComponent<SpriteRenderer>().sprite = monsterSprites[EvolutionManager.Instance.MonsterLevel];

			//sets background randomly
			int backgroundIter = UnityEngine.Random.Range(0,4);
			// Random.Range with int arguments excludes the upper bound, so the index is 0..3 and
			// stays inside the four-entry array.
			monster.transform.FindChild("BackGround").GetComponent<SpriteRenderer>().sprite = backgroundSprites[backgroundIter];

	    	//sets eye texture
			Sprite eyeSprite = Resources.Load<Sprite> (INITIAL_EYE_PATH);
			monster.transform.FindChild ("Eyes").GetComponent<SpriteRenderer> ().sprite = eyeSprite;

			//loads in the rest of the prefabs
			GameObject scorePrefab = Resources.Load<GameObject> (SCORE_DIALOG_PATH);
			GameObject countPrefab = Resources.Load<GameObject> (COUNTDOWN_TEXT_PATH);
			GameObject lvlUpPrefab = Resources.Load<GameObject> (LEVEL_UP_PATH);
			GameObject pauseButtonPrefab = Resources.Load<GameObject> (PAUSE_BUTTON_PATH);

			//sets up GameOver score
			//instantiate score prefab object
			GameObject scoreObj = GameObject.Instantiate (scorePrefab) as GameObject;
			float scoreDepth = scoreObj.transform.position.z;

			//set position of score prefab
			Vector3 scorePos = Camera.main.ViewportToWorldPoint (new Vector3 (0.01f, 0.99f));
			scorePos.z = scoreDepth;
			GameObject scoreBack = scoreObj.transform.FindChild ("Background").gameObject;
			Vector3 scoreBackBounds = scoreBack.renderer.bounds.extents;
			// Anchors the score's top-left corner at viewport (0.01, 0.99) by moving right by half
			// the width and down by half the height.
			scoreObj.transform.position = scorePos + new Vector3 (scoreBackBounds.x, -scoreBackBounds.y, 0);
			
			//set position of score
			TextMesh scoreText = scoreObj.transform.FindChild ("ScoreText").GetComponent<TextMesh> ();
			scoreText.text = "0";
			
			//sets up pause button
			//instantiate pause button prefab object
			GameObject pauseButtonObj = GameObject.Instantiate (pauseButtonPrefab) as GameObject;
			float pauseDepth = pauseButtonObj.transform.position.z;

			//set position of pause button prefab
			Vector3 pausePos = Camera.main.ViewportToWorldPoint (new Vector3 (0.99f, 0.99f));
			Vector3 pauseBackgroundBounds = pauseButtonObj.renderer.bounds.extents;
			// Subtracting the extents puts the button's top-right corner at viewport (0.99, 0.99).
			// The depth is restored afterwards.
			pausePos -= new Vector3 (pauseBackgroundBounds.x,pauseBackgroundBounds.y, 0);
			pausePos.z = pauseDepth;
			pauseButtonObj.transform.position = pausePos;

			//loads in countdown sprites
			Sprite[] sprites = Resources.LoadAll<Sprite> (COUNTDOWN_SPRITE_PATH);
			
			//Resizes Monster
			Vector3 orthoLowerLeft = Camera.main.ViewportToWorldPoint (new Vector3 (0, 0, -Camera.main.transform.position.z));
			Vector3 orthoLowerRight = Camera.main.ViewportToWorldPoint (new Vector3 (1, 0, -Camera.main.transform.position.z));
			float monsterWidth = monster.renderer.bounds.extents.x * 2;
			// World width of the screen at the camera's distance from the z = 0 plane.
			float cameraWidth = ((orthoLowerRight - orthoLowerLeft).x);		
     		// Only enlarges, never shrinks, and scales all axes uniformly. A 4-unit monster on a
     		// 6-unit screen is scaled by 1.5.
     		if(monsterWidth < cameraWidth)
     		{
     			monster.transform.localScale *= (cameraWidth/monsterWidth);
     		}

     		//creates gamemanager if it hasnt been created
			if(m_gameManagerObj == null)
			{	
				// Existing manager objects are reused, so repeated calls do not create duplicates.
				m_gameManagerObj = new GameObject(GAME_MANAGER_NAME);
			}

			//creates tutorial manager if it hasnt been created
			if(m_tutorialManagerObj == null)
			{
				m_tutorialManagerObj = new GameObject(TUTORIAL_MANAGER_NAME);	
			}
			
			//create a TutorialManager script component on the object
			if(m_tutorialManagerObj != null && m_tutorialManager == null)
			{
				m_tutorialManager = m_tutorialManagerObj.AddComponent<TutorialManager>();
			}
			

			//create a GameManager script component on the object
			if(m_gameManagerObj != null && m_gameManager == null)
			{
				//creates game manager
				m_gameManager = m_gameManagerObj.AddComponent<GameManager>();
						
				//saves prefabs/objects onto game manager after creation
				m_gameManager.MonsterObj = monster;
				// The score prefab and its instance are both passed on, and so are the pause
				// prefab and its instance.
				m_gameManager.MonsterInstance = monsterInstance;
				m_gameManager.CountPrefab = countPrefab;
				m_gameManager.ScorePrefab = scorePrefab;
				m_gameManager.ScoreText = scoreText;
				m_gameManager.ScoreObj = scoreObj;
				m_gameManager.LevelUpPrefab = lvlUpPrefab;
				m_gameManager.PauseButtonPrefab = pauseButtonPrefab;
				m_gameManager.PauseButtonObj = pauseButtonObj;
				m_gameManager.CountSpriteResource = sprites;
			}

			//sets - to tutorial mode
			m_gameManager.IsTutorial = true;
    }
}
