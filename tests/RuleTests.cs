/*
 * Checks the game's rules against a live run: most tests build a Play with a fresh data folder and
 * seeded random, boot it, drive it with taps and frames, and read state back from the game's
 * singletons, the log and the scene. The scene-stack test uses SceneManager alone with recording
 * scenes, with no Play.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The rules and error paths that the jobs rest on.</summary>
public class RuleTests
{
	[Fact]
	public void AMissingSaveIsANewGameAndASavedOneIsReadBack()
	{
		// No save bytes are passed, so no SavedData folder is made and the game boots as a new
		// game with the tutorial on.
		using(Play play = new Play())
		{
			Assert.Contains("There is no save file!", play.Log);
			Assert.False(File.Exists(play.SavePath));
			Assert.True(DataManager.Instance.CheckIfNewGame());
			Assert.False(DataManager.Instance.IsSkipTutorial);
			play.Tap(Play.SETTINGS_ARROW);
			Assert.Equal("settings_cleardata_disable", play.Sprite("TitleScreen(Clone)/Settings/Clear Data"));
			DataManager.Instance.Score = 321;
			DataManager.Instance.TotalChocoCookies = 45;
			DataManager.Instance.Save();
			// 24 bytes is six 4-byte ints, the layout that Play.Save writes and Play.Saved reads.
			Assert.Equal(24, new FileInfo(play.SavePath).Length);
			// Booting again in the same Play keeps GAME_DATA_PATH, so the values come back from
			// the file just written.
			Boot.Start();
			play.Wait(1);
			Assert.False(DataManager.Instance.CheckIfNewGame());
			Assert.Equal(321, DataManager.Instance.Score);
			Assert.Equal(45, DataManager.Instance.TotalChocoCookies);
		}
	}

	[Fact]
	public void EvolutionLevelsAndProgressAtTheThresholds()
	{
		using(Play play = new Play(Play.Save()))
		{
			EvolutionManager evolution = EvolutionManager.Instance;
			// Level n starts at thresholds[n]; one cookie fewer must give level n - 1.
			int[] thresholds = { 0, 100, 400, 1000, 2500, 5000, 10000, 100000 };
			for(int level = 0; level < thresholds.Length; ++level)
			{
				DataManager.Instance.TotalChocoCookies = thresholds[level];
				evolution.UpdateMonsterLevel();
				Assert.Equal(level, evolution.MonsterLevel);
				if(level > 0)
				{
					DataManager.Instance.TotalChocoCookies = thresholds[level] - 1;
					evolution.UpdateMonsterLevel();
					Assert.Equal(level - 1, evolution.MonsterLevel);
				}
			}
			// The expected values fit the share of the current band: 250 is (250-100)/(400-100) =
			// 0.5, 1000 starts a band at 0, and past the top it holds at 1.
			Assert.Equal(0.5f, evolution.GetCookiePercentage(250));
			Assert.Equal(0f, evolution.GetCookiePercentage(1000));
			Assert.Equal(1f, evolution.GetCookiePercentage(250000));
			DataManager.Instance.TotalChocoCookies = 150000;
			evolution.UpdateMonsterLevel();
			Assert.Equal(0, evolution.CookiesBeforeEvolution);
			Assert.Equal("COOKIE (KING)", evolution.MonsterName);
		}
	}

	[Fact]
	public void StressChangesTheFaceAndTheMusicAndEndsTheRoundWhenFull()
	{
		using(Play play = new Play(Play.Save()))
		{
			// Waits 5 seconds after Play so the round is running before stress is added.
			play.Tap(Play.PLAY, 5);
			Monster monster = GameManager.Instance.MonsterInstance;
			string face = "NewStressBar(Clone)/Chip";
			monster.AddTutorialStress(1);
			Assert.Equal("Stress-Bar_Monster_Concerned", play.Sprite(face));
			monster.AddTutorialStress(5);
			// PlayWell runs frames, so the bar, face and music catch up with the added stress.
			play.PlayWell(2);
			Assert.Equal("Stress-Bar_Monster_Alarmed", play.Sprite(face));
			Assert.True(play.Sounds.ContainsKey("bg003"));
			monster.AddTutorialStress(6);
			play.PlayWell(2);
			Assert.Equal("Stress-Bar_Monster_Dead", play.Sprite(face));
			Assert.True(play.Sounds.ContainsKey("bg004"));
			// The Dead face does not end the round; only a full bar, at 18 stress in all here,
			// brings Results after a wait.
			Assert.Null(play.Find("Results(Clone)"));
			monster.AddTutorialStress(6);
			Assert.Equal("NewPlay_StressBar_FULL_17", play.Sprite("NewStressBar(Clone)/BarVal"));
			play.Wait(1);
			Assert.NotNull(play.Find("Results(Clone)"));
		}
	}

	[Fact]
	public void TapsBreakUnwrapAndCrackCookiesByTheirKind()
	{
		using(Play play = new Play(Play.Save()))
		{
			play.Tap(Play.PLAY, 5);
			play.PlayWell(0.1f);
			CookieBase wrapped = null, golden = null, choco = null;
			// The spawn fills the ref variable; the short wait comes before tapping at the
			// collider centre.
			CookieManager.Instance.SpawnWrapper(ref wrapped);
			play.Wait(0.3f);
			play.TapWorld(Play.HitPoint(wrapped));
			// The first tap only unwraps, leaving a chocolate sprite and a happy face; the second
			// destroys it.
			Assert.False(((WrappedCookie)wrapped).Wrapped);
			Assert.Equal("NEW_CHOCO_COOKIE", wrapped.transform.FindChild("Renderer").GetComponent<SpriteRenderer>().sprite.name);
			Assert.Equal("Stress-Bar_Monster_Happy", play.Sprite("NewStressBar(Clone)/Chip"));
			play.TapWorld(Play.HitPoint(wrapped));
			// Unity's bool conversion of a GameObject is false once it is destroyed.
			Assert.False(wrapped.gameObject);
			Assert.Equal("Stress-Bar_Monster_Concerned", play.Sprite("NewStressBar(Clone)/Chip"));

			CookieManager.Instance.SpawnGolden(ref golden);
			play.Wait(0.3f);
			// Each of four taps shows crack n, and the fifth breaks the golden cookie.
			for(int crack = 1; crack <= 4; ++crack)
			{
				play.TapWorld(Play.HitPoint(golden));
				Assert.True(golden.transform.FindChild("Crack " + crack).gameObject.activeSelf);
			}
			play.TapWorld(Play.HitPoint(golden));
			Assert.False(golden.gameObject);
			Assert.Contains(play.All<Transform>(), t => t.name == "SfxGoldenClickProper(Clone)");

			CookieManager.Instance.SpawnChoco(ref choco);
			play.Wait(0.3f);
			// Tapping chocolate, meant to be eaten, plays the improper-click sound.
			play.TapWorld(Play.HitPoint(choco));
			Assert.False(choco.gameObject);
			Assert.Contains(play.All<Transform>(), t => t.name == "SfxClickImproper(Clone)");
		}
	}

	/// <summary>A scene that records what the scene manager asks of it.</summary>
	class RecordingScene : Scene
	{
		public readonly List<string> Calls = new List<string>();
		public override void Initialize() { Calls.Add("Initialize"); }
		public override void Update(float deltaTime) { Calls.Add("Update"); }
		public override void OnDeactivate() { Calls.Add("OnDeactivate"); }
		public override void OnReactivate() { Calls.Add("OnReactivate"); }
	}

	[Fact]
	public void TheSceneStackInitializesOnceDeactivatesAndReactivates()
	{
		SceneManager.CreateInstance();
		SceneManager scenes = SceneManager.Instance;
		RecordingScene bottom = new RecordingScene(), top = new RecordingScene();
		scenes.SetCurrentSceneChild(bottom);
		scenes.Update(0.1f);
		scenes.SetCurrentSceneChild(top);
		// Pushing a scene does not deactivate the one below at once; that happens on the next
		// Update.
		Assert.Equal(new[] { "Initialize", "Update" }, bottom.Calls);
		scenes.Update(0.1f);
		scenes.NotifyExit();
		Assert.Equal(new[] { "Initialize", "Update" }, top.Calls);
		scenes.Update(0.1f);
		// After NotifyExit, one Update deactivates then reactivates the bottom scene and updates
		// it, while the exited top gets no further Update.
		Assert.Equal(new[] { "Initialize", "Update", "OnDeactivate", "OnReactivate", "Update" }, bottom.Calls);
		Assert.Equal(new[] { "Initialize", "Update" }, top.Calls);
	}
}
