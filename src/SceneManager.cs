using System.Collections.Generic;

/// <summary>
/// A stack of scenes: the top one is updated. A child put over the current scene deactivates it, and
/// an exit pops the top and reactivates the one under it. Main, the scenes (while the stack is being
/// updated) and GameManager make these requests, so each is kept and carried out at the start of the
/// next Update.
/// </summary>
public class SceneManager
{
	private static SceneManager s_instance = null;

	private List<Scene> m_scenes = new List<Scene>();
	private Scene m_pendingChild = null;
	private bool m_pendingExit = false;

	public static SceneManager Instance
	{
		get { return s_instance; }
	}

	// Each boot starts with an empty stack.
	public static void CreateInstance()
	{
		s_instance = new SceneManager();
	}

	// Puts a child scene over the current one.
	public void SetCurrentSceneChild(Scene scene)
	{
		m_pendingChild = scene;
	}

	// The top scene exits; the one under it comes back.
	public void NotifyExit()
	{
		m_pendingExit = true;
	}

	public void Update(float deltaTime)
	{
		if(m_pendingExit)
		{
			m_pendingExit = false;
			_PopScene();
		}

		if(m_pendingChild != null)
		{
			Scene child = m_pendingChild;
			m_pendingChild = null;
			_PushScene(child);
		}

		if(m_scenes.Count > 0)
		{
			m_scenes[m_scenes.Count - 1].Update(deltaTime);
		}
	}

	private void _PushScene(Scene scene)
	{
		if(m_scenes.Count > 0)
		{
			m_scenes[m_scenes.Count - 1].OnDeactivate();
		}

		// Each scene is initialized once, when it is first put on top.
		m_scenes.Add(scene);
		scene.Initialize();
	}

	private void _PopScene()
	{
		if(m_scenes.Count == 0)
		{
			return;
		}

		m_scenes.RemoveAt(m_scenes.Count - 1);

		if(m_scenes.Count > 0)
		{
			m_scenes[m_scenes.Count - 1].OnReactivate();
		}
	}
}
