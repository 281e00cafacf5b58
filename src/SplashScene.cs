/// <summary>
/// The first scene that Main opens. No splash art is named anywhere, so it shows nothing and hands on
/// to the title at once.
/// </summary>
public class SplashScene : Scene
{
	private bool m_isInitialized = false;

	public SplashScene()
	{
	}

	public override bool IsInitialized
	{
		get { return m_isInitialized; }
	}

	public override void Initialize()
	{
		SceneManager.Instance.SetCurrentSceneChild(new TitleScene());
		m_isInitialized = true;
	}
}
