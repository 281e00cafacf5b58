/*
 * Holds the plugin's version constants and chooses the Play Games client for the current runtime:
 * a dummy client inside the Unity editor, an Android client everywhere else.
 */
using GooglePlayGames.Android;
using GooglePlayGames.BasicApi;
using UnityEngine;

namespace GooglePlayGames
{
    public class PluginVersion
    {
        public const string VersionString = "0.9.00";
        public const int VersionInt = 2304;
        public const long MinGmsCoreVersionCode = 4234030;
    }

    internal class PlayGamesClientFactory
    {
        internal static IPlayGamesClient GetPlatformPlayGamesClient()
        {
            if (Application.isEditor)
            {
                return new DummyClient();
            }
            else
            {
                return new AndroidClient();
            }
        }
    }
}
