using UnityEngine;

/********************************
 * Description: 
 * Example of calling sound within a scene
 *******************************/

public class SampleSound : MonoBehaviour {

	/// <summary>
	/// This new manager never calls Initialize, so the call only works if SoundBase prefabs were
	/// already loaded elsewhere.
	/// </summary>
	void Start () {
		
        GameSoundManager gsm = new GameSoundManager();
        gsm.PlayBGM(GameSoundManager.GameSoundName.MainMenu, 0.0f, true);

	}
	
}
