// The start: the boot scene of the game and the phone, as a Unity player would load it. It makes the
// "Main Camera" (orthographic, size 5, at (0, 0, -10)) and the "Main" object with the game's Main component.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;

public static class Boot
{
	/// <summary>The phone's portrait screen, in pixels.</summary>
	public const int SCREEN_WIDTH = 720, SCREEN_HEIGHT = 1280;

	/// <summary>Empties the engine, then loads the boot scene.</summary>
	public static void Start()
	{
		Engine.Reset();
		GameObject camera = new GameObject("Main Camera");
		camera.AddComponent<Camera>();
		camera.transform.position = new Vector3(0, 0, -10);
		new GameObject("Main").AddComponent<Main>();
	}

	/// <summary>Runs the frames of so many seconds of game time.</summary>
	public static void Wait(float seconds)
	{
		for(float t = 0; t < seconds && !Engine.QuitRequested; t += Time.deltaTime) Engine.Frame();
	}

	/// <summary>Runs frames until the fed input is used up.</summary>
	public static void Flush()
	{
		while(Engine.InputPending && !Engine.QuitRequested) Engine.Frame();
	}

	/// <summary>Where a world point is on the phone's screen, in pixels from the bottom left.</summary>
	public static Vector2 ScreenPoint(Vector3 world)
	{
		Vector3 viewport = Camera.main.WorldToViewportPoint(world);
		return new Vector2(viewport.x * SCREEN_WIDTH, viewport.y * SCREEN_HEIGHT);
	}

	/// <summary>The screen: camera position, every active sprite and text on the screen from back to front, the sounds playing.</summary>
	public static string Show()
	{
		StringBuilder screen = new StringBuilder();
		Camera cam = Camera.main;
		screen.AppendLine("camera " + cam.transform.position);
		int invisible = LayerMask.NameToLayer("SFXInvisible");
		List<GameObject> drawn = Engine.Objects.Where(go => go.activeInHierarchy && go.layer != invisible
			&& ((go.GetComponent<SpriteRenderer>() != null && go.GetComponent<SpriteRenderer>().sprite != null) || go.GetComponent<TextMesh>() != null)).ToList();
		foreach(GameObject go in drawn.OrderBy(g => g.renderer != null ? g.renderer.sortingLayerID : 0)
			.ThenBy(g => g.renderer != null ? g.renderer.sortingOrder : 0).ThenByDescending(g => g.transform.position.z))
		{
			Vector2 at = ScreenPoint(go.transform.position);
			SpriteRenderer sprite = go.GetComponent<SpriteRenderer>();
			TextMesh text = go.GetComponent<TextMesh>();
			bool hasSprite = sprite != null && sprite.sprite != null;
			Vector2 min = hasSprite ? ScreenPoint(sprite.bounds.min) : at, max = hasSprite ? ScreenPoint(sprite.bounds.max) : at;
			if(max.x < 0 || min.x > SCREEN_WIDTH || max.y < 0 || min.y > SCREEN_HEIGHT) continue;
			string what = hasSprite ? "sprite " + sprite.sprite.name : "";
			if(text != null) what += (what.Length > 0 ? " " : "") + "text \"" + text.text + "\"";
			string size = hasSprite ? string.Format(" size {0:F0}x{1:F0}", max.x - min.x, max.y - min.y) : "";
			screen.AppendLine(string.Format("  {0}: {1} at ({2:F0}, {3:F0}){4} layer {5}", Engine.PathOf(go), what, at.x, at.y, size, go.layer));
		}
		foreach(GameObject go in Engine.Objects)
		{
			AudioSource source = go.GetComponent<AudioSource>();
			if(source != null && source.isPlaying)
			{
				screen.AppendLine(string.Format("  sound {0} volume {1:F2} time {2:F2}", source.clip.name, source.volume, source.time));
			}
		}
		return screen.ToString();
	}
}
