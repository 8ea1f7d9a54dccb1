// Stand-in for UnityEngine.Social and UnityEngine.SocialPlatforms (Unity engine): plain .NET replacement so the
// game's scripts run off-engine. No platform is reachable here: every sign-in answers "not signed in".
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        void Authenticate(Action<bool> callback);
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
    }

    public class NotSignedInUser : ILocalUser
    {
        public void Authenticate(Action<bool> callback)
        {
            Debug.Log("Social: sign-in not available here (not signed in).");
            if (callback != null) callback(false);
        }
    }
}

namespace UnityEngine
{
    public static class Social
    {
        class LocalPlatform : ISocialPlatform
        {
            public ILocalUser localUser { get; } = new NotSignedInUser();
        }

        public static ISocialPlatform Active { get; set; } = new LocalPlatform();
        public static ILocalUser localUser { get { return Active.localUser; } }
    }
}
