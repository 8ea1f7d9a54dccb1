/*
 * Builds a page address from targetURL, a platform tag, a language tag and ".html", then opens it
 * with Application.OpenURL. Android and iPhone get their own tags, and every other platform, the
 * editor included, gets the iPad tag. Japanese gets its own suffix and every other language the
 * English one. The achievement is reported only when the social manager is signed in.
 */
using UnityEngine;

/// <summary>
/// más juegos
/// </summary>
public class MoreGameView : MonoBehaviour {

    [SerializeField] private string targetURL = null;
    
	/// <summary>
    /// URLで開きつづく
    /// </summary>
	public void OpenURL()
    {
        string platformString;
        switch (Application.platform)
        {
            case RuntimePlatform.Android:
            {
                platformString = "android";
                break;
            }
            case RuntimePlatform.IPhonePlayer:
            {
                platformString = "iphone";
                break;
            }
            default:
            {
                platformString = "ipad";
                break;
            }
        }
        
        string language;
        switch (LanguageManager.Instance.inLanguage)
        {
            case SystemLanguage.Japanese:
            {
                language = "_jp";
                break;
            }
            default:
            {
                language = "_en";
                break;
            }
        }
        
        if(Singleton<SocialManager>.Instance.Authenticated)
        {
            Singleton<SocialManager>.Instance.ReportAchievement ("Repeater");
        }
        
        Application.OpenURL(targetURL + platformString + language + ".html");
    }
}
