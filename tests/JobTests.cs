using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>One short test for each job of the game, played from the boot scene with taps.</summary>
public class JobTests
{
	[Fact]
	public void BootCreatesTheManagersAndOpensTheTitleWithItsMusic()
	{
		using(Play play = new Play(Play.Save()))
		{
			foreach(string manager in new[] { "DataManager", "DebugManager", "SoundBase", "SfxManager", "AdManager", "UIManager", "FacebookManager" })
			{
				Assert.NotNull(play.Find(manager));
			}
			Assert.NotNull(play.Find("TitleScreen(Clone)"));
			// With the default save the title track bg001 plays at 0.6, and no Chocolate copy
			// exists yet.
			Assert.Equal(0.6f, play.Sounds["bg001"]);
			Assert.Null(play.Find("Chocolate(Clone)"));
			Assert.DoesNotContain("Error", play.Log);
		}
	}

	[Fact]
	public void TitlePagesMoveByArrowsSwipesAndBack()
	{
		using(Play play = new Play(Play.Save()))
		{
			// The settings arrow moves the camera below x -5 and plays se015. Back from the side
			// page returns it to 0. Back on the title page itself ends in Application.Quit.
			play.Tap(Play.SETTINGS_ARROW);
			Assert.True(play.CameraX < -5);
			Assert.True(play.Sounds.ContainsKey("se015"));
			play.Back();
			Assert.Equal(0, play.CameraX);
			// The two swipes go opposite ways: the first leaves the camera past x 5, and the
			// second brings it back to 0.
			play.Swipe(500, 300);
			Assert.True(play.CameraX > 5);
			play.Swipe(300, 500);
			Assert.Equal(0, play.CameraX);
			play.Back();
			Assert.True(Engine.QuitRequested);
		}
	}

	[Fact]
	public void SettingsTogglesApplyAndSave()
	{
		using(Play play = new Play(Play.Save()))
		{
			play.Tap(Play.SETTINGS_ARROW);
			// Music, effects and tutorial taps in turn give {0, 0, 1, 1, 0, 0}, with index 2 at 1
			// after the music tap and index 3 at 1 after the effects tap. A second music tap
			// restores 0.6 and sets index 2 back to 0.
			play.Tap(Play.BG_MUSIC);
			play.Tap(Play.SFX);
			play.Tap(Play.TUTORIAL);
			Assert.Equal("settings_bgm_disable", play.Sprite("TitleScreen(Clone)/Settings/BG Music"));
			Assert.Equal(0f, play.Sounds["bg001"]);
			Assert.Equal(new[] { 0, 0, 1, 1, 0, 0 }, play.Saved);
			play.Tap(Play.BG_MUSIC);
			Assert.Equal(0.6f, play.Sounds["bg001"]);
			Assert.Equal(0, play.Saved[2]);
		}
	}

	[Fact]
	public void ClearDataResetsTheProgress()
	{
		using(Play play = new Play(Play.Save(highScore: 500, cookies: 120, newEvolution: true)))
		{
			play.Tap(Play.SETTINGS_ARROW);
			play.Tap(Play.CLEAR_DATA, 1);
			Assert.NotNull(play.Find("TitleScreen(Clone)/Settings/ClearDialog/ClearDialog(Clone)/PopUp/Yes"));
			// Before this tap the save held 500 and 120. Afterwards it is {0, 0, 0, 0, 1, 0}, the
			// dialog copy is gone and Clear Data shows its disabled sprite.
			play.Tap(new Vector2(258, 602), 1);
			Assert.Equal(new[] { 0, 0, 0, 0, 1, 0 }, play.Saved);
			Assert.Null(play.Find("TitleScreen(Clone)/Settings/ClearDialog/ClearDialog(Clone)"));
			Assert.Equal("settings_cleardata_disable", play.Sprite("TitleScreen(Clone)/Settings/Clear Data"));
		}
	}

	[Fact]
	public void CreditsScrollAndCloseOnATap()
	{
		using(Play play = new Play(Play.Save()))
		{
			play.Tap(Play.SETTINGS_ARROW);
			play.Tap(Play.CREDITS, 2);
			GameObject credits = play.Find("TitleScreen(Clone)/Settings/CreditsDialog/CreditsDialog(Clone)/Credits");
			float y = credits.transform.position.y;
			play.Wait(1);
			Assert.True(credits.transform.position.y > y);
			play.Tap(new Vector2(360, 640), 1);
			Assert.Null(play.Find("TitleScreen(Clone)/Settings/CreditsDialog/CreditsDialog(Clone)"));
		}
	}

	[Fact]
	public void EulaAndPrivacyPolicyOpenTheirPages()
	{
		using(Play play = new Play(Play.Save()))
		{
			play.Tap(Play.SETTINGS_ARROW);
			play.Tap(Play.EULA);
			play.Tap(Play.PRIVACY);
			Assert.Contains("OpenURL http://studio.example/legal/mobile_eula.php", play.Log);
			Assert.Contains("OpenURL http://studio.example/legal/mobile_privacy_policy.php", play.Log);
		}
	}

	[Fact]
	public void StatusPageShowsTheSavedNumbersAndTheMonstersProgress()
	{
		using(Play play = new Play(Play.Save(highScore: 1234, cookies: 150)))
		{
			play.Tap(Play.STATUS_ARROW);
			// The bar shows 250 for 150 saved cookies and question marks for 100000, and its title
			// is EvolutionManager's MonsterName.
			play.Tap(new Vector2(234, 896), 1);
			Assert.Equal("1234", play.Text("TitleScreen(Clone)/Status/HighScore/PopUp/Text"));
			Assert.Equal("150", play.Text("TitleScreen(Clone)/Status/Cookie/PopUp/Text"));
			Assert.Equal("250", play.Text("TitleScreen(Clone)/Status/StatusBar/Text"));
			Assert.Equal(EvolutionManager.Instance.MonsterName, play.Text("TitleScreen(Clone)/Status/StatusBar/Title"));
		}
		using(Play play = new Play(Play.Save(cookies: 100000)))
		{
			Assert.Equal("??????", play.Text("TitleScreen(Clone)/Status/StatusBar/Text"));
		}
	}

	[Fact]
	public void TitleMonsterIsTheEvolutionOfTheSavedTotalWithRaysWhenNew()
	{
		using(Play play = new Play(Play.Save(cookies: 1000, newEvolution: true)))
		{
			// With 1000 cookies the sheet is evo04, and with 999 it is evo03, so a total exactly
			// on 1000 already counts as the next stage. The Glow rays exist only when the save
			// marks the evolution as new.
			Assert.StartsWith("spritesheet_evo04_", play.Sprite("TitleScreen(Clone)/Start/Monster/Monster"));
			Assert.Equal("animation_rays_front", play.Sprite("TitleScreen(Clone)/Start/Monster/Monster/Glow"));
		}
		using(Play play = new Play(Play.Save(cookies: 999)))
		{
			Assert.StartsWith("spritesheet_evo03_", play.Sprite("TitleScreen(Clone)/Start/Monster/Monster"));
			Assert.Null(play.Find("TitleScreen(Clone)/Start/Monster/Monster/Glow"));
		}
	}

	[Fact]
	public void TutorialPlaysThroughToANormalRound()
	{
		using(Play play = new Play(Play.Save(skipTutorial: false)))
		{
			// The tutorial runs only because skipTutorial is false. After four seconds with no
			// tap, no SfxConsumeProper effect has appeared.
			play.Tap(Play.PLAY, 1);
			play.Back(1.5f);
			play.Tap(Play.RESET, 1);
			Assert.NotNull(play.Find("TutorialManager"));
			Assert.True(play.Sounds.ContainsKey("bg007"));
			Assert.Equal("Tut_choco", play.Sprite("PlayerRegDialog(Clone)/Text"));
			play.Wait(4);
			Assert.DoesNotContain(play.All<Transform>(), t => t.name == "SfxConsumeProper(Clone)");
			play.PlayWell(90, () => play.Find("PlayerStressDialog(Clone)") != null);
			play.Back(1.5f);
			play.Tap(Play.RESET, 1);
			play.PlayWell(90, () => play.Find("PlayerStressDialog(Clone)") != null);
			play.Wait(4.5f);
			Assert.Equal("Tut_stress2", play.Sprite("PlayerStressDialog(Clone)/Text"));
			// Once TutorialManager is gone, IsTutorial is false and IsSkipTutorial true, and five
			// seconds later an ordinary round is running.
			play.PlayWell(90, () => play.Find("TutorialManager") == null);
			Assert.Null(play.Find("TutorialManager"));
			Assert.False(GameManager.Instance.IsTutorial);
			Assert.True(DataManager.Instance.IsSkipTutorial);
			play.Wait(5);
			Assert.True(GameManager.Instance.IsRunning);
		}
	}

	[Fact]
	public void ARoundCountsDownDropsCookiesAndScores()
	{
		using(Play play = new Play(Play.Save()))
		{
			play.Tap(Play.PLAY, 1);
			// The countdown starts on ui_countdown_1 with se010. Three seconds later the round
			// runs, and three seconds of play must score at least 20 and leave cookies.
			Assert.Equal("ui_countdown_1", play.Sprite("CountDownSprite(Clone)"));
			Assert.True(play.Sounds.ContainsKey("se010"));
			play.Wait(3);
			Assert.True(GameManager.Instance.IsRunning);
			play.PlayWell(3);
			Assert.True(int.Parse(play.Text("Score(Clone)/ScoreText")) >= 20);
			Assert.True(play.All<CookieBase>().Any());
			play.Tap(new Vector2(20, 1100), 0);
			Assert.True(play.Sounds.ContainsKey("se005"));
			Assert.Contains(play.All<Transform>(), t => t.name == "SfxClickMiss(Clone)");
		}
	}

	[Fact]
	public void HellModeThenTheGoldenCookieThenLevelUp()
	{
		using(Play play = new Play(Play.Save()))
		{
			play.Tap(Play.PLAY, 4);
			play.PlayWell(40, () => GameManager.Instance.InHellMode);
			Assert.True(GameManager.Instance.InHellMode);
			play.Wait(1.5f);
			Assert.True(play.Sounds.ContainsKey("bg005"));
			bool golden = false;
			// Each check ors the sighting into golden, so a golden cookie seen at any moment
			// counts even if it is gone once LevelUp appears.
			play.PlayWell(40, () => (golden |= play.All<GoldenCookie>().Any()) && play.Find("LevelUp(Clone)") != null);
			Assert.True(golden);
			Assert.NotNull(play.Find("LevelUp(Clone)"));
			play.Wait(0.1f);
			Assert.True(play.Sounds.ContainsKey("se002"));
			play.Wait(2);
			Assert.Null(play.Find("LevelUp(Clone)"));
			Assert.True(GameManager.Instance.IsRunning);
		}
	}

	[Fact]
	public void PauseResumesResetsAndExits()
	{
		using(Play play = new Play(Play.Save()))
		{
			play.Tap(Play.PLAY, 5);
			play.Tap(Play.PAUSE_BUTTON, 1.5f);
			Assert.True(GameManager.Instance.IsPaused());
			play.Tap(Play.RESUME, 1);
			Assert.Null(play.Find("PauseDialog(Clone)"));
			play.Wait(5.5f);
			Assert.True(GameManager.Instance.IsRunning);
			play.Back(1.5f);
			play.Tap(Play.RESET, 1);
			Assert.Equal("0", play.Text("Score(Clone)/ScoreText"));
			play.Wait(8);
			Assert.True(play.Sounds.ContainsKey("bg003"));
			play.Back(1.5f);
			// A tap at (488, 448) on the pause screen sets save index 2 to 1, as the title's music
			// toggle does. EXIT then clears GameManager.Instance and returns to the title.
			play.Tap(new Vector2(488, 448));
			Assert.Equal(1, play.Saved[2]);
			play.Tap(Play.EXIT, 1.5f);
			Assert.Null(GameManager.Instance);
			Assert.NotNull(play.Find("TitleScreen(Clone)"));
		}
	}

	[Fact]
	public void GameOverShowsTheResultsSavesThemAndRetries()
	{
		using(Play play = new Play(Play.Save(highScore: 10, sfxMuted: true)))
		{
			play.Tap(Play.PLAY, 4);
			play.Wait(40);
			Assert.NotNull(play.Find("Results(Clone)"));
			// After forty seconds the results total, save index 0 and save index 1 follow
			// TotalScore and CookiesConsumed. With effects muted, the retry tap starts no se012
			// source.
			Assert.Equal(((int)GameManager.Instance.TotalScore).ToString(), play.Text("Results(Clone)/Dialog/Total/Text"));
			Assert.Equal((int)GameManager.Instance.TotalScore, play.Saved[0]);
			Assert.Equal((int)GameManager.Instance.CookiesConsumed, play.Saved[1]);
			play.Tap(Play.RESULTS_RETRY, 0);
			Assert.DoesNotContain(play.All<AudioSource>(), s => s.clip.name == "se012");
			play.Wait(1);
			Assert.Null(play.Find("Results(Clone)"));
			Assert.NotNull(play.Find("CountDownSprite(Clone)"));
			play.Wait(40);
			play.Tap(Play.RESULTS_EXIT, 1.5f);
			Assert.NotNull(play.Find("TitleScreen(Clone)"));
		}
	}

	[Fact]
	public void FacebookSharesTheEvolutionWhenTheMonsterEvolvedElseTheScore()
	{
		using(Play play = new Play(Play.Save()))
		{
			play.Tap(Play.PLAY, 4);
			play.Wait(40);
			play.Tap(Play.RESULTS_FB, 1);
			Assert.Contains("OpenURL https://www.facebook.com/sharer/sharer.php?quote=I%20scored%20" + (int)GameManager.Instance.TotalScore, play.Log);
		}
		using(Play play = new Play(Play.Save(cookies: 92))) // eats 8: the total lands on the threshold 100
		{
			play.Tap(Play.PLAY, 4);
			play.Wait(50);
			// From 92 cookies the monster reaches level 1 and index 5 is set to 1. The quote then
			// names level 2, one more than MonsterLevel, with the cookie total from index 1.
			Assert.Equal(1, EvolutionManager.Instance.MonsterLevel);
			Assert.Equal(1, play.Saved[5]);
			play.Tap(Play.RESULTS_FB, 1);
			Assert.Contains("OpenURL https://www.facebook.com/sharer/sharer.php?quote=My%20monster%20evolved%20to%20level%202%20after%20eating%20" + play.Saved[1], play.Log);
		}
	}

	[Fact]
	public void EveryFifthAdRequestShowsAnAd()
	{
		using(Play play = new Play(Play.Save()))
		{
			play.Tap(Play.PLAY, 5);
			for(int i = 0; i < 5; ++i)
			{
				// Each pass checks that no ad has been shown yet, then pauses and resumes. After
				// the fifth pass the log holds exactly one Advertisement.Show line.
				Assert.DoesNotContain("Advertisement.Show", play.Log);
				play.Back(1.5f);
				play.Tap(Play.RESUME, 4);
			}
			Assert.Single(play.Log.Split('\n'), line => line.Trim() == "Advertisement.Show");
		}
	}

	[Fact]
	public void SoundKeepsOneTrackEndsOneShotsPausesAndKeepsTheSavedMute()
	{
		using(Play play = new Play(Play.Save(musicMuted: true)))
		{
			// With music muted, the bg001 source exists at volume 0 but is absent from Sounds. The
			// one-shot se015 is gone one second after it plays.
			Assert.Equal(0f, play.All<AudioSource>().Single(s => s.clip.name == "bg001").volume);
			Assert.False(play.Sounds.ContainsKey("bg001"));
			play.Tap(Play.STATUS_ARROW);
			Assert.True(play.Sounds.ContainsKey("se015"));
			play.Wait(1);
			Assert.False(play.Sounds.ContainsKey("se015"));
			Assert.DoesNotContain(play.All<AudioSource>(), s => s.clip.name == "se015");
			play.Back();
			play.Tap(Play.PLAY, 1.5f);
			Assert.DoesNotContain(play.All<AudioSource>(), s => s.clip.name == "bg001");
		}
		using(Play play = new Play(Play.Save(sfxMuted: true)))
		{
			play.Tap(Play.SETTINGS_ARROW);
			play.Tap(Play.TUTORIAL, 0.2f);
			Assert.DoesNotContain(play.All<AudioSource>(), s => s.clip.name.StartsWith("se"));
		}
		using(Play play = new Play(Play.Save()))
		{
			play.Tap(Play.PLAY, 0.2f);
			// Shortly after Play the title track is still above 0.4. By five seconds bg002 is the
			// only bg key, and it drops on pause and returns on resume.
			Assert.True(play.Sounds["bg001"] > 0.4f);
			play.Wait(4.8f);
			Assert.Equal(new[] { "bg002" }, play.Sounds.Keys.Where(k => k.StartsWith("bg")));
			play.Back(1.5f);
			Assert.DoesNotContain("bg002", play.Sounds.Keys);
			play.Tap(Play.RESUME, 4);
			Assert.True(play.Sounds.ContainsKey("bg002"));
			play.Wait(2.5f);
			Assert.True(play.All<AudioSource>().Single(s => s.clip.name == "bg003").time > 2);
		}
	}

	[Fact]
	public void EffectsPlayWhereAskedPauseWithTheGameAndAreDisposedWhenDone()
	{
		using(Play play = new Play(Play.Save()))
		{
			play.Tap(Play.PLAY, 5);
			play.Tap(new Vector2(20, 1100), 0);
			// The miss effect sits two levels under SfxManager, and Boot.ScreenPoint maps it back
			// to the tap within two decimals. The bool conversion turns false once the effect is
			// destroyed, four seconds after resuming.
			Transform effect = play.All<Transform>().Single(t => t.name == "SfxClickMiss(Clone)");
			Assert.Equal("SfxManager", effect.parent.parent.name);
			Vector2 at = Boot.ScreenPoint(effect.position);
			Assert.Equal(20, at.x, 2);
			Assert.Equal(1100, at.y, 2);
			play.Back(2);
			Assert.True(effect.gameObject);
			play.Tap(Play.RESUME, 4);
			Assert.False(effect.gameObject);
		}
	}

	[Fact]
	public void TheSaveIsKeptAcrossStarts()
	{
		using(Play play = new Play(Play.Save(highScore: 77, cookies: 5)))
		{
			play.Tap(Play.SETTINGS_ARROW);
			play.Tap(Play.BG_MUSIC);
			play.Tap(Play.TUTORIAL);
			// Boot.Start restarts on the same in-memory PlayerPrefs, so the muted music, the
			// tutorial sprite and {77, 5, 1, 0, 0, 0} carry over.
			Boot.Start();
			play.Wait(1);
			Assert.False(play.Sounds.ContainsKey("bg001"));
			Assert.Equal("settings_bgm_disable", play.Sprite("TitleScreen(Clone)/Settings/BG Music"));
			Assert.Equal("settings_tutorial_enable", play.Sprite("TitleScreen(Clone)/Settings/Tutorial"));
			Assert.Equal(new[] { 77, 5, 1, 0, 0, 0 }, play.Saved);
		}
	}

	[Fact]
	public void PartsForScenesWorkThroughTheStandIns()
	{
		using(Play play = new Play(Play.Save()))
		{
			new GameObject("Tester").AddComponent<URLTester>();
			play.Tap(Play.PLAY, 2);
			new GameObject("Sample").AddComponent<SampleSound>();
			new GameObject("LevelUpUI").AddComponent<LevelUpUI>();
			play.Wait(0.5f);
			Assert.NotNull(play.Find("LevelUp(Clone)"));
			Assert.Single(play.Log.Split('\n'), line => line.Trim() == "OpenURL http://google.com");
			Assert.True(play.Sounds.ContainsKey("bg001"));
			// A new AndroidAd starts visible, and showing and hiding it each leave a BannerView
			// line in the log.
			AndroidAd ad = new AndroidAd();
			Assert.True(ad.IsVisible());
			ad.Hide();
			Assert.False(ad.IsVisible());
			Assert.Contains("BannerView.Show", play.Log);
			Assert.Contains("BannerView.Hide", play.Log);
		}
	}
}
