// Stand-in for SocialConnector (native share plug-in): writes what would be shared to the log.
using UnityEngine;

public static class SocialConnector
{
    public static void Share(string text, string url, string textureUrl)
    {
        Debug.Log(string.Format("SocialConnector.Share: text \"{0}\", url \"{1}\", image \"{2}\"", text, url, textureUrl));
    }
}
