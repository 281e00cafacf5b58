using UnityEngine;

/// <summary>
/// The touches as the game reads them: the device's touches, or the mouse where there are none
/// (button 0 pressed: Began, held: Moved, released: Ended). Positions are in screen pixels.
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
			if(Input.touchCount > 0)
			{
				return Input.touchCount;
			}

			return (Input.GetMouseButtonDown(0) || Input.GetMouseButton(0) || Input.GetMouseButtonUp(0)) ? 1 : 0;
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
		else if(index == 0 && TouchCount == 1)
		{
			touch.position = Input.mousePosition;
			touch.phase = Input.GetMouseButtonDown(0) ? TouchPhase.Began : (Input.GetMouseButtonUp(0) ? TouchPhase.Ended : TouchPhase.Moved);
		}

		return touch;
	}
}
