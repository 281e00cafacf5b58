/*
 * Loads the level-up prefab from Resources and instantiates it in Start, and offers Play, Pause,
 * UnPause and Stop for an Animation. Each control does nothing while m_anim is null. Pausing sets
 * the speed of every animation state to 0, and unpausing sets it back to 1.
 */
using UnityEngine;

public class LevelUpUI : MonoBehaviour
{
	const string PREFAB_PATH = "Menu/InGame/LevelUp";
	
	GameObject m_prefab;
	GameObject m_uiObj;
	
	Animation m_anim;
	
	// Use this for initialization
	void Start ()
	{
		m_prefab = Resources.Load(PREFAB_PATH) as GameObject;
		
		m_uiObj = GameObject.Instantiate(m_prefab) as GameObject;
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}
	
	public void Play()
	{
		if (m_anim != null) {
			m_anim.Play();
		}
	}
	
	public void Pause()
	{
		if (m_anim != null) {
			foreach (AnimationState state in m_anim) {
				state.speed = 0.0f;
			}
		}
	}
	
	public void UnPause()
	{
		if (m_anim != null) {
			foreach (AnimationState state in m_anim) {
				state.speed = 1.0f;
			}
		}
	}
	
	public void Stop()
	{
		if (m_anim != null) {
			m_anim.Stop();
		}
	}
}
