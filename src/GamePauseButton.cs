/*
 * Passes a mouse click released over this object's collider on to the game manager's pause
 * handler.
 */
using UnityEngine;

public class GamePauseButton : MonoBehaviour
{
	void OnMouseUpAsButton()
	{
		GameManager gameManager = GameManager.Instance;
		if(gameManager != null){
			gameManager.OnPauseButtonValueChange();
		}
	}
}
