using UnityEngine;

/// <summary>
/// The touches as the game reads them: the device's touches. Positions are in screen pixels.
/// </summary>
public class InputHandler : MonoBehaviour
{
	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	public static int TouchCount
	{
		get
		{
			return Input.touchCount;
		}
	}

	// Out of range gives an empty touch, as InputManager asks for touch 0 before any exists.
	public static Touch GetTouch(int index)
	{
		Touch touch = new Touch();

		if(index < Input.touchCount)
		{
			UnityEngine.Touch deviceTouch = Input.GetTouch(index);
			touch.position = deviceTouch.position;
			touch.phase = deviceTouch.phase;
		}

		return touch;
	}
}
