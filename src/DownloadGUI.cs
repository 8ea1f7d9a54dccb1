/*
 * Shows download progress as a percentage text and a bar whose x scale grows up to 30.5. At Start
 * it loads one tip text from Resources, in Japanese or English depending on LanguageManager.
 */
using UnityEngine;

//ダウンロード画面クラス
public class DownloadGUI : MonoBehaviour
{
    private const float maxScale = 30.5f;
    private const float maxTimeScale = 3.0f;
    private const string subTitleName = "/help/Help_title_";
    private const string messageName = "/dl/Tips_";
    private const string tipsImageName = "tips_";

    [SerializeField]
    private tk2dSprite loadBarObject = null;
    [SerializeField]
    private tk2dSprite tipsObject = null;
    [SerializeField]
    private UnityEngine.UI.Text percentNum = null;
    [SerializeField]
    private UnityEngine.UI.Text subTitle = null;
    [SerializeField]
    private UnityEngine.UI.Text message = null;

    private float timeScale;
    /// <summary>
    /// Starts at -1 so that the first ChangeTips call shows tip 0.
    /// </summary>
    private int tipsNum = -1;
    private string languageName = "jp";

    //初期化処理
    void Start()
    { 
        // Runs only once here, so one tip is shown per Start.
        ChangeTips();
    }

    // Update is called once per frame
    void Update()
    {
    }

    //ヒントを順番に変更する
    private void ChangeTips()
    {
        // Cycles through 0 to 4: after 4, it wraps back to 0.
        tipsNum++;
        if(tipsNum >= 5)
        {
            tipsNum = 0;
        }

        if(LanguageManager.Instance.inLanguage == SystemLanguage.Japanese)
        {
            languageName = "jp";
        }
        else
        {
            languageName = "en";
        }

        //メッセージをリソースからロードして入れる
        string targetMessage = messageName + string.Format("{0, 0}", tipsNum).PadLeft(2, '0');
        // For tip 3 in Japanese this loads "Text/jp/dl/Tips_03", as PadLeft makes the number two
        // digits.
        TextAsset _t = Resources.Load("Text/" + languageName + targetMessage) as TextAsset;

        // Reads _t without a null check, so the asset must exist at that path.
        message.text = _t.text;
    }

    //ダウンロード割合を変更する
    public void IncreaseBar(float percent)
    {
        // Expects percent from 0 to 1 and truncates, so 0.456 shows "45％".
        int intPercent = (int)(percent * 100);
        percentNum.text = intPercent.ToString() + "％";
        // Mathf.Lerp clamps percent to the range 0 to 1, so the scale stays between 0 and 30.5;
        // 0.456 gives about 13.9.
        loadBarObject.transform.SetLocalScaleX(Mathf.Lerp(0f, maxScale, percent));
    }
}
