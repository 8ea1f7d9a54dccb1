using UnityEngine;

/// <summary>
/// One click view.
/// </summary>
public class OneClickView : MonoBehaviour {

    [SerializeField] private string targetURL = null;
    [SerializeField] private tk2dSprite clickSprite = null;
    
	// Use this for initialization
	private void Start () 
    {
	    
	}
	
	// Update is called once per frame
	private void Update ()
    {
        // Once ClickCount exceeds 3, that is after four counted clicks, the view turns itself off
        // on the next frame.
        if(Singleton<Game>.Instance.ClickCount >3)
        {
            this.gameObject.SetActive(false);
            return;
        }
	}
    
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

        string goods;
        // Counts 0 to 3 pick the four page tags in order. The default case applies only above 3,
        // where the check below opens no page.
        switch(Singleton<Game>.Instance.ClickCount)
        {
            case 0:
            {
                goods = "_gt2";
                break;
            }
            case 1:
            {
                goods = "_bass2";
                break;
            }
            case 2:
            {
                goods = "_dog";
                break;
            }
            case 3:
            {
                goods = "_dogstyle";
                break;
            }
            default:
            {
                goods = "_bass2";
                break;
            }
        }
        // Each click increments the count and saves it before the browser opens, so each page is
        // opened once in order across sessions. Example: with count 2, the dog tag is used and the
        // count becomes 3.
        if(Singleton<Game>.Instance.ClickCount <= 3)
        {
            Singleton<Game>.Instance.ClickCount++;
            Singleton<Game>.Instance.Save();
            Application.OpenURL(targetURL + platformString + goods + language + ".html");
        }
        
    }
}
