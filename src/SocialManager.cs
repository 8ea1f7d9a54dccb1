/*
 * Tracks sign-in to the social platform through Google Play Games and holds per-achievement ids
 * chosen by platform. LogIn activates Play Games and starts authentication; the callback sets the
 * flag that Authenticated exposes and that each report or UI method checks first. The score and
 * achievement report methods also return early in the editor.
 */
using UnityEngine;
using GooglePlayGames;

/// <summary>
/// 達成度の情報
/// </summary>
[System.Serializable]
public class AchievementInfo
{
    // フィールド 

    [SerializeField]
    private string name;    // 任意の名前

    [SerializeField]
    private string id;

    [SerializeField]
    private string id_Android;

    [SerializeField]
    private float num;      // 達成数値

    // メソッド 

    /// <summary>
    /// 名前
    /// </summary>
    public string Name { get { return name; } }

    /// <summary>
    /// Android builds read id_Android; every other platform, including the editor, reads id.
    /// </summary>
    public string ID
    {
        get
        {
            if(Application.platform == RuntimePlatform.Android)
            {
                return id_Android;
            }
            return id;
        }
    }

    /// <summary>
    /// 達成数値
    /// </summary>
    public float Num { get { return num; } }
}

/// <summary>
/// ソーシャルゲーム機能ヘッダー
/// </summary>
public class SocialManager : Singleton<SocialManager>
{
    private void Awake()
    {
        // Instance comes from the Singleton base; when it is this object, it survives scene loads,
        // and any other copy destroys its own GameObject.
        if (Instance == this)
        {
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    // Use this for initialization
    void Start ()
    {
    }

    // フィールド 

    [SerializeField]
    private AchievementInfo[] achievements;

    /// <summary>
    /// Set to true only by OnAuthentication on success, and cleared by LogIn and LogOut.
    /// </summary>
    private bool mAuthenticated;

    /// <summary>
    /// Game CenterまたはGoogle Play Gamesへのログイン処理
    /// </summary>
    public void LogIn()
    {
        //iOSの場合は自動的にログインする
        //Androidの場合はActivateを呼ぶことでログインする
        mAuthenticated = false;

        // Activate makes Play Games the active Social platform, so Social.localUser below goes
        // through it; because the flag was cleared first, reports stay blocked until
        // OnAuthentication reports success.
        PlayGamesPlatform.Activate();
        Social.localUser.Authenticate(this.OnAuthentication);
    }

    public void LogOut()
    {
        ((PlayGamesPlatform)Social.Active).SignOut();
        // The cast above needs Social.Active to be a PlayGamesPlatform, which holds once LogIn has
        // called Activate; otherwise it throws before this flag is cleared.
        this.mAuthenticated = false;
        Debug.Log("ログアウトボタンがタッチされました。");
    }

    /// <summary>
    /// スコア登録
    /// </summary>
    /// <param name="leaderboardID"></param>
    /// <param name="score"></param>
    public void ReportScore(string leaderboardID, long score)
    {
        if (!mAuthenticated)
        {
            return;
        }

        if (Application.isEditor)
        {
            return;
        }
    }

    /// <summary>
    /// 特定の実績達成時に報告する
    /// </summary>
    /// <param name="name"></param>
    public void ReportAchievement(string name)
    {
        if (!mAuthenticated)
        {
            return;
        }

        if (Application.isEditor)
        {
            return;
        }
    }

    /// <summary>
    /// 特定の実績達成状況を報告する
    /// </summary>
    /// <param name="name"></param>
    /// <param name="num"></param>
    public void ReportAchievement(string name ,float num)
    {
        if (!mAuthenticated)
        {
            return;
        }

        if (Application.isEditor)
        {
            return;
        }
    }

    /// <summary>
    /// スコアUIリーダーボードを強制的に開かせる
    /// </summary>
    public void ShowLeaderboardUI()
    {
        if (!mAuthenticated)
            return;
    }

    /// <summary>
    /// 実績UIを強制的に開かせる
    /// </summary>
    public void ShowAchievementsUI()
    {
        if (!mAuthenticated)
            return;
    }

    /// <summary>
    /// 承認のためのコールバック
    /// </summary>
    /// <param name="success"></param>
    private void OnAuthentication(bool success)
    {
        // A failed attempt only logs, leaving mAuthenticated false from LogIn.
        if (success)
        {
            mAuthenticated = true;          // 再接続で複数回呼ばれる可能性があるので冗長に再設定
            Debug.Log("complete login to social.");
        }
        else
        {
            Debug.Log("failed login.");
        }
    }

    /// <summary>
    /// 一回目のスコア登録のためのコールバック
    /// </summary>
    /// <param name="success"></param>
    private void OnReportedScore(bool success)
    {
        if (success)
        {
            Debug.Log("success report score.");
        }
        else
        {
            Debug.Log("failed report score.");
        }
    }

    /// <summary>
    /// 実績報告のためのコールバック
    /// </summary>
    /// <param name="success"></param>
    private void OnReportedProgress(bool success)
    {
        if (success)
        {
            Debug.Log("success report progress.");
        }
        else
        {
            Debug.Log("failed report progress.");
        }
    }

    /// <summary>
    /// 認証取れてるかどうか
    /// </summary>
    public bool Authenticated { get { return mAuthenticated; } }
}
