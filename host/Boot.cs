// The start: the boot scene of the game and the phone, as a Unity player would load it. It makes the
// "Main Camera" (orthographic, size 5, at (0, 0, -10)) and the "Main" object with the game's Main component.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;

public static class Boot
{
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

	/// <summary>The screen: camera position, every active sprite and text on or near the screen from back to front, the sounds playing.</summary>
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
			Vector3 at = cam.WorldToScreenPoint(go.transform.position);
			if(at.x < -Screen.width / 2 || at.x > Screen.width * 1.5f || at.y < -Screen.height / 2 || at.y > Screen.height * 1.5f) continue;
			SpriteRenderer sprite = go.GetComponent<SpriteRenderer>();
			TextMesh text = go.GetComponent<TextMesh>();
			string what = sprite != null && sprite.sprite != null ? "sprite " + sprite.sprite.name : "";
			if(text != null) what += (what.Length > 0 ? " " : "") + "text \"" + text.text + "\"";
			string size = "";
			if(sprite != null && sprite.sprite != null)
			{
				Bounds b = sprite.bounds;
				size = string.Format(" size {0:F0}x{1:F0}", b.size.x * Screen.height / (2 * cam.orthographicSize), b.size.y * Screen.height / (2 * cam.orthographicSize));
			}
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
