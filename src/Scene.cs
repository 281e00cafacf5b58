using UnityEngine;

/// <summary>
/// Base of every scene that SceneManager stacks. The constants and manager fields are shared by the
/// scenes that build a level (TutorialScene and GameScene).
/// </summary>
public class Scene
{
	#region Constants
	protected const string STRESSBAR_PREFAB			= "Menu/InGame/NewStressBar";
	protected const string KITCHEN_TEXTURE			= "Graphics/Game/Map/background_kitchen";
	protected const string CUPBOARD_TEXTURE			= "Graphics/Game/Map/background_cupboard";
	protected const string KITCHEN2_TEXTURE			= "Graphics/Game/Map/background_kitchen2";
	protected const string LIVINGROOM_TEXTURE		= "Graphics/Game/Map/background_livingRoom";

	protected const string SCORE_DIALOG_PATH		= "Menu/InGame/Score";
	protected const string COUNTDOWN_TEXT_PATH		= "Menu/InGame/CountDownSprite";
	protected const string PAUSE_BUTTON_PATH		= "Menu/InGame/PauseButton";
	protected const string COUNTDOWN_SPRITE_PATH	= "Graphics/Common/ui_countdown";
	protected const string LEVEL_UP_PATH			= "Menu/InGame/LevelUp";

	// The prefab's leaf name must stay "Chip": CookieManager finds the instance as "Chip(Clone)".
	protected const string MONSTER_PREFAB_PATH		= "Graphics/Game/Character/Chip";
	protected const string INITIAL_EYE_PATH			= "Graphics/Game/Character/Source/spritesheet_gameFace_01";

	// One in-game body sprite for each monster level, indexed by EvolutionManager.MonsterLevel.
	protected static readonly string[] CHIP_EVOLUTION_PATHS = {
		"Graphics/Game/Character/Source/spritesheet_gameBody_01",
		"Graphics/Game/Character/Source/spritesheet_gameBody_02",
		"Graphics/Game/Character/Source/spritesheet_gameBody_03",
		"Graphics/Game/Character/Source/spritesheet_gameBody_04",
		"Graphics/Game/Character/Source/spritesheet_gameBody_05",
		"Graphics/Game/Character/Source/spritesheet_gameBody_06",
		"Graphics/Game/Character/Source/spritesheet_gameBody_07",
		"Graphics/Game/Character/Source/spritesheet_gameBody_08"
	};

	protected const string GAME_MANAGER_NAME		= "GameManager";
	protected const string TUTORIAL_MANAGER_NAME	= "TutorialManager";
	#endregion

	#region Managers
	protected GameObject m_gameManagerObj;
	protected GameObject m_tutorialManagerObj;
	protected GameManager m_gameManager;
	protected TutorialManager m_tutorialManager;
	#endregion

	public Scene()
	{
	}

	public virtual bool IsInitialized
	{
		get { return false; }
	}

	// Called once, when SceneManager first puts the scene on top.
	public virtual void Initialize()
	{
	}

	// Called every frame while the scene is on top.
	public virtual void Update(float deltaTime)
	{
	}

	// Called when a child scene is put over this one.
	public virtual void OnDeactivate()
	{
	}

	// Called when the scene over this one exits.
	public virtual void OnReactivate()
	{
	}
}
