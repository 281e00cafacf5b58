// Stand-in for the Google Play Games sign-in service (not rebuilt): the types that src/ names, with no member,
// since none is called. Written from the calls in src/; not the plugin's own code.
namespace GooglePlayGames.BasicApi
{
	public interface IPlayGamesClient { }
	public class DummyClient : IPlayGamesClient { }
}

namespace GooglePlayGames.BasicApi.Multiplayer
{
	public class Invitation { }
}

namespace GooglePlayGames.Android
{
	public class AndroidClient : GooglePlayGames.BasicApi.IPlayGamesClient { }
}
