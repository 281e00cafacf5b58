/// <summary>
/// The first scene that Main opens. No splash art is named anywhere, so it shows nothing and hands on
/// to the title at once.
/// </summary>
public class SplashScene : Scene
{
	public SplashScene()
	{
	}

	public override void Initialize()
	{
		SceneManager.Instance.SetCurrentSceneChild(new TitleScene());
	}
}
