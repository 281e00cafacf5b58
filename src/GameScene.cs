using UnityEngine;

/// <summary>
/// Builds a normal round (tutorial off): the monster with its sprites, then a GameManager that is
/// given the monster in the same frame. GameManager loads the score, countdown, level-up banner and
/// pause button itself, and Monster loads its backgrounds, eyes and stress bar.
/// </summary>
public class GameScene : Scene
{
	public GameScene()
	{
	}

	public override void Initialize()
	{
		//instantiates monster prefab
		GameObject monster = GameObject.Instantiate(Resources.Load(MONSTER_PREFAB_PATH)) as GameObject;
		Monster monsterInstance = monster.AddComponent<Monster>();

		//loads in all evolution monster textures
		Sprite[] monsterSprites = new Sprite[CHIP_EVOLUTION_PATHS.Length];
		for(int iter = 0; iter < CHIP_EVOLUTION_PATHS.Length; ++iter)
		{
			monsterSprites[iter] = Resources.Load<Sprite>(CHIP_EVOLUTION_PATHS[iter]);
		}
		monsterInstance.MonsterSprites = monsterSprites;

		//sets the texture according to the current evolution level
		monster.GetComponent<SpriteRenderer>().sprite = monsterSprites[EvolutionManager.Instance.MonsterLevel];

		//resizes monster to the screen width
		Vector3 orthoLowerLeft = Camera.main.ViewportToWorldPoint(new Vector3(0, 0, -Camera.main.transform.position.z));
		Vector3 orthoLowerRight = Camera.main.ViewportToWorldPoint(new Vector3(1, 0, -Camera.main.transform.position.z));
		float monsterWidth = monster.renderer.bounds.extents.x * 2;
		float cameraWidth = ((orthoLowerRight - orthoLowerLeft).x);
		if(monsterWidth < cameraWidth)
		{
			monster.transform.localScale *= (cameraWidth / monsterWidth);
		}

		//creates game manager and hands it the monster
		m_gameManagerObj = new GameObject(GAME_MANAGER_NAME);
		m_gameManager = m_gameManagerObj.AddComponent<GameManager>();
		m_gameManager.MonsterObj = monster;
		m_gameManager.MonsterInstance = monsterInstance;
	}
}
