using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One run of the game as the host starts it: the same boot scene and frame loop, a fresh GAME_DATA_PATH,
/// a fixed Random.seed, the log captured.
/// </summary>
public sealed class Play : IDisposable
{
	public static readonly Vector2 PLAY = new Vector2(360, 256), SETTINGS_ARROW = new Vector2(69, 90), STATUS_ARROW = new Vector2(651, 90);
	public static readonly Vector2 BG_MUSIC = new Vector2(360, 1024), SFX = new Vector2(360, 896), TUTORIAL = new Vector2(360, 768);
	public static readonly Vector2 CLEAR_DATA = new Vector2(360, 640), CREDITS = new Vector2(360, 512), EULA = new Vector2(236, 320), PRIVACY = new Vector2(492, 320);
	public static readonly Vector2 PAUSE_BUTTON = new Vector2(662, 1216), RESUME = new Vector2(360, 896), RESET = new Vector2(360, 768), EXIT = new Vector2(360, 640);
	public static readonly Vector2 RESULTS_EXIT = new Vector2(130, 320), RESULTS_FB = new Vector2(360, 320), RESULTS_RETRY = new Vector2(590, 320);

	readonly string m_dataPath = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
	readonly StringWriter m_log = new StringWriter();
	readonly TextWriter m_console = Console.Out;

	/// <summary>Saved data: high score, cookie total, then the music-muted, sfx-muted, skip-tutorial and new-evolution flags.</summary>
	public static byte[] Save(int highScore = 0, int cookies = 0, bool musicMuted = false, bool sfxMuted = false, bool skipTutorial = true, bool newEvolution = false)
	{
		return new[] { highScore, cookies, musicMuted ? 1 : 0, sfxMuted ? 1 : 0, skipTutorial ? 1 : 0, newEvolution ? 1 : 0 }.SelectMany(BitConverter.GetBytes).ToArray();
	}

	public Play(byte[] save = null, bool boot = true)
	{
		Environment.SetEnvironmentVariable("GAME_DATA_PATH", m_dataPath);
		if(save != null)
		{
			Directory.CreateDirectory(Path.Combine(m_dataPath, "SavedData"));
			File.WriteAllBytes(SavePath, save);
		}
		Console.SetOut(m_log);
		UnityEngine.Random.seed = 7;
		if(boot) { Boot.Start(); Wait(1); }
	}

	public void Dispose()
	{
		Console.SetOut(m_console);
		if(Directory.Exists(m_dataPath)) Directory.Delete(m_dataPath, true);
	}

	public string SavePath { get { return Path.Combine(m_dataPath, "SavedData", "SaveData.bin"); } }
	public int[] Saved { get { byte[] b = File.ReadAllBytes(SavePath); return Enumerable.Range(0, 6).Select(i => BitConverter.ToInt32(b, i * 4)).ToArray(); } }
	public string Log { get { return m_log.ToString(); } }

	public void Wait(float seconds) { Boot.Wait(seconds); }
	public void Tap(Vector2 p, float then = 0.5f) { Engine.Tap(p.x, p.y); Boot.Flush(); Wait(then); }
	public void Back(float then = 0.5f) { Engine.Back(); Boot.Flush(); Wait(then); }
	public void Swipe(float x1, float x2) { Engine.Swipe(x1, 640, x2, 640); Boot.Flush(); Wait(0.5f); }

	/// <summary>Taps the world point where it is on screen now.</summary>
	public void TapWorld(Vector3 world, float then = 0)
	{
		Tap(Boot.ScreenPoint(world), then);
	}

	public GameObject Find(string path) { return Engine.Objects.FirstOrDefault(go => Engine.PathOf(go) == path && go.activeInHierarchy); }
	public IEnumerable<T> All<T>() where T : Component { return Engine.Objects.Select(go => go.GetComponent<T>()).Where(c => c != null); }
	public string Sprite(string path) { SpriteRenderer r = Find(path).GetComponent<SpriteRenderer>(); return r.sprite == null ? null : r.sprite.name; }
	public string Text(string path) { return Find(path).GetComponent<TextMesh>().text; }
	public float CameraX { get { return Camera.main.transform.position.x; } }

	/// <summary>The clips playing now, with their volumes.</summary>
	public Dictionary<string, float> Sounds
	{
		get
		{
			Dictionary<string, float> playing = new Dictionary<string, float>();
			foreach(AudioSource s in All<AudioSource>()) if(s.isPlaying) playing[s.clip.name] = s.volume;
			return playing;
		}
	}

	/// <summary>Where a cookie is tapped: its circle collider's centre.</summary>
	public static Vector3 HitPoint(CookieBase cookie)
	{
		CircleCollider2D c = cookie.GetComponent<CircleCollider2D>();
		Vector3 scale = cookie.transform.localScale;
		return cookie.transform.position + new Vector3(c.center.x * scale.x, c.center.y * scale.y, 0);
	}

	/// <summary>
	/// Plays as a good player would for so long: taps every raisin and camo cookie, unwraps each wrapped one, cracks the
	/// golden one, and lets the chocolate be eaten.
	/// </summary>
	public void PlayWell(float seconds, Func<bool> until = null)
	{
		for(float t = 0; t < seconds && (until == null || !until()); t += Time.deltaTime)
		{
			CookieBase target = All<CookieBase>().Where(c => c.Type != CookieType.CHOCO && !(c is WrappedCookie && !((WrappedCookie)c).Wrapped)
				&& Camera.main.WorldToViewportPoint(HitPoint(c)).y < 1).OrderBy(c => c.transform.position.y).FirstOrDefault();
			if(target == null) { Engine.Frame(); continue; }
			TapWorld(HitPoint(target));
			t += Time.deltaTime;
		}
	}
}
