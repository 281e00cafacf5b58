using UnityEngine;

/// <summary>
/// Shares the player's results: composes the post from the numbers and opens Facebook's share page
/// for it in the browser.
/// </summary>
public class FacebookManager : MonoBehaviour
{
	private const string SHARE_URL = "https://www.facebook.com/sharer/sharer.php?quote=";

	private static FacebookManager s_instance = null;

	private URLOpener m_urlOpener = null;

	public static FacebookManager Instance
	{
		get { return s_instance; }
	}

	void Awake()
	{
		s_instance = this;
	}

	void OnDestroy()
	{
		s_instance = null;
	}

	public void Initialize()
	{
		m_urlOpener = new URLOpener();
	}

	public void ShareEvolution(uint cookieCount, int monsterLevel)
	{
		_Share(string.Format("My monster evolved to level {0} after eating {1} cookies!", monsterLevel + 1, cookieCount));
	}

	public void ShareScore(uint score)
	{
		_Share(string.Format("I scored {0} points!", score));
	}

	private void _Share(string post)
	{
		m_urlOpener.OpenURL(SHARE_URL + System.Uri.EscapeDataString(post));
	}
}
