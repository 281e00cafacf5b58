using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Owns the visual effects: loads one effect prefab for each SFXID, plays one-shots through SFXCtrl
/// as children of this object, ticks them every frame and disposes them when they end.
/// </summary>
public class SFXManager : MonoBehaviour
{
	private const string SFX_PREFAB_PATH = "Graphics/SFX/";

	private GameObject[] m_prefabs = new GameObject[(int)SFXID.Size];
	private List<SFXCtrl> m_sfxList = new List<SFXCtrl>();
	private bool m_isPaused = false;

	// Drops every effect and every loaded prefab.
	public void Reset()
	{
		DisposeAllSFX();
		m_prefabs = new GameObject[(int)SFXID.Size];
	}

	// Loads the prefabs still missing; polled until IsFinishedLoading.
	public void Load()
	{
		for(int i = 0; i < m_prefabs.Length; ++i)
		{
			_LoadPrefab((SFXID)i);
		}
	}

	public bool IsFinishedLoading()
	{
		foreach(GameObject prefab in m_prefabs)
		{
			if(prefab == null)
			{
				return false;
			}
		}

		return true;
	}

	private GameObject _LoadPrefab(SFXID id)
	{
		if(m_prefabs[(int)id] == null)
		{
			m_prefabs[(int)id] = Resources.Load<GameObject>(SFX_PREFAB_PATH + id.ToString());
		}

		return m_prefabs[(int)id];
	}

	public void PlaySFXOneShot(SFXID id, Vector3 position, Space space = Space.World)
	{
		SFXCtrl sfx = new SFXCtrl(this);

		if(!sfx.Create(_LoadPrefab(id), true, id))
		{
			return;
		}

		sfx.SetPosition(position, space);
		m_sfxList.Add(sfx);

		if(m_isPaused)
		{
			sfx.Pause();
		}
	}

	void Update()
	{
		if(m_isPaused)
		{
			return;
		}

		// An effect that ends disposes itself through DisposeSFX during its update.
		foreach(SFXCtrl sfx in m_sfxList.ToArray())
		{
			sfx.Update(Time.deltaTime);
		}
	}

	public void Pause()
	{
		m_isPaused = true;

		foreach(SFXCtrl sfx in m_sfxList)
		{
			sfx.Pause();
		}
	}

	public void UnPause()
	{
		m_isPaused = false;

		foreach(SFXCtrl sfx in m_sfxList)
		{
			sfx.UnPause();
		}
	}

	public void StopAllSFX()
	{
		foreach(SFXCtrl sfx in m_sfxList)
		{
			sfx.Stop();
		}
	}

	public void DisposeAllSFX()
	{
		foreach(SFXCtrl sfx in m_sfxList)
		{
			sfx.Dispose();
		}

		m_sfxList.Clear();
		m_isPaused = false;
	}

	public void DisposeSFX(SFXCtrl sfx)
	{
		sfx.Dispose();
		m_sfxList.Remove(sfx);
	}

	public int TotalCount()
	{
		return m_sfxList.Count;
	}
}
