/*
 * Captures the screen as a PNG and shares it with localized text, then restores the result screen.
 * OnPressShareButton hides the OK and share buttons, shows the logo, and starts StartSnapShot.
 * StartSnapShot reads the rendered frame, writes the image when the SDK flag is off, sets
 * isSharing and calls facebookShareAction. That call starts sendShareImage, which clears
 * isSharing. StartSnapShot waits for that, brings the buttons back and notifies TournamentGUI.
 */
using UnityEngine;
using System.Collections;
using System.IO;

public class SocialShare : MonoBehaviour
{
    [SerializeField]
    private GameObject okButton;
    [SerializeField]
    private GameObject shareButton;
    [SerializeField]
    private GameObject logo;

    [SerializeField]
    private TournamentGUI tournamentGUI;

    private Texture2D texSS;

    //SDK３.１以降のみtrue
    private bool isUseFacebookSDK;
    //シェア中かどうか
    private bool isSharing;

	void Start () 
    {
	}
	
	void Update () 
    {
	}

    private void OnPressShareButton()
    {
        DisplaySnapshot(false);
        StartCoroutine("StartSnapShot");
    }

    //Facebookシェアボタンを押した時の処理
    private void facebookShareAction()
    {
        if (isUseFacebookSDK == false)
        {
            StartCoroutine(sendShareImage());
        }
    }

    //オブジェクトを表示し呈する処理
    private void DisplaySnapshot(bool active)
    {
        okButton.SetActive(active);
        shareButton.SetActive(active);
        // The logo is shown exactly while the buttons are hidden, so the captured image carries
        // the logo and not the buttons.
        logo.SetActive(!active);
    }

    //スクリーンショット撮影
    private IEnumerator StartSnapShot()
    {
        int width = Screen.width;
        int height = Screen.height;
        this.texSS = new Texture2D(width, height, TextureFormat.RGB24, false);

        // Read screen contents into the texture    
        yield return new WaitForEndOfFrame();

        // This runs after the end-of-frame wait, so ReadPixels copies the finished frame. It
        // copies the full screen into the texture from its origin.
        texSS.ReadPixels(new Rect(0, 0, width, height), 0, 0);
        texSS.Apply();

        if (isUseFacebookSDK == false)
        {
            // Encode texture into PNG
            byte[] screenshot = texSS.EncodeToPNG();
            File.WriteAllBytes(Application.persistentDataPath + "/shareimage.png", screenshot);
            yield return new WaitForSeconds(2);
        }

        isSharing = true;

        facebookShareAction();

        // Polls once per frame. The buttons stay hidden and the tournament callback waits until
        // isSharing becomes false.
        while (isSharing == true) { yield return new WaitForEndOfFrame(); }

        DisplaySnapshot(true);

        tournamentGUI.tournamentRewardOkButtonPressed();
    }

    //シェア画像を画像添付形式でポスト
    private IEnumerator sendShareImage()
    {
        //画像を保存してシェアウインドウを開く処理はここから
        yield return new WaitForEndOfFrame();

        //Facebookシェア時のみないので除外
        if (isUseFacebookSDK == false)
        {
            string pass = Application.persistentDataPath + "/shareimage.png";

            // In the editor no share opens, but isSharing is still cleared below so StartSnapShot
            // can finish.
            if (!Application.isEditor)
            {
                //第１引数：シェアする文章。第2引数：添付URL
                if (LanguageManager.Instance.inLanguage == SystemLanguage.Japanese)
                {
                    // The text depends on the current language, and the saved PNG path is passed
                    // as the attachment.
                    SocialConnector.Share("ゴルフデイズ \n", "https://play.google.com/store/apps/details?id=com.example.golf \n", pass);        

                }
                else
                {
                    SocialConnector.Share("Golf Days \n", "https://play.google.com/store/apps/details?id=com.example.golf \n", pass);        
                }
            }

            isSharing = false;
        }
    }
}
