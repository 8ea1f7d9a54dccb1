// Stand-in for GooglePlayGames.PlayGamesPlatform (Google Play Games plug-in): no service is reachable here, so its
// user is never signed in.
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        static PlayGamesPlatform instance;

        public static PlayGamesPlatform Instance { get { return instance ?? (instance = new PlayGamesPlatform()); } }

        public ILocalUser localUser { get; } = new NotSignedInUser();

        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            return Instance;
        }

        public void SignOut() { }
    }
}
