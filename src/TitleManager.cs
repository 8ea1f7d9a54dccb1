/*
 * Runs the title screen. Start requests an interstitial for non-upgraded players, plays the title
 * BGM, and jumps to MainMenu while a data migration is in progress. Update works in stages: it
 * waits for the NCMB sync to finish, fades in, and checks for a forced update that then blocks the
 * screen. It then decides whether the benefits reward popup is due, and only after that, with the
 * fade done, does a tap start the game. TouchGameStart sends a first launch to the tutorial and
 * any later launch to the menu scene.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class TitleManager : MonoBehaviour
{
    [SerializeField] private GameObject TitleGUI_Jp;

    [SerializeField] private GameObject TitleGUI_En;

    [SerializeField] private GameObject LoginWindow;

    [SerializeField]
    //課題3.1以降追加　起動時に設定が未実施の場合、最初のオープニングにて設定を実施
    private GameObject start;

    [SerializeField] private TitleTutorial tutorial;

    [SerializeField] private BenefitsReward benefitsReward;

    private bool isTouchTitle;

    /// <summary>
    /// Set when the reward check cannot apply (no network, or the reward flag is already set), so a
    /// tap can go through.
    /// </summary>
    private bool isBenefitsRewardFalse;

    private bool isNeedUpdate;

    /// <summary>
    /// Starts true, so the first frames only wait for the sync to finish.
    /// </summary>
    private bool isPreparingBoot = true;

    private bool isStartAssetBundle;

    [SerializeField]
    private GameObject updateDialog;

    /// <summary>
    /// Threshold for showing the reward popup, compared with RemainReleaseTime.
    /// </summary>
    [SerializeField] private int RewardDays;

    //課題1.2とりわけ重点
    private void Start()
    {
        if (!Singleton<Game>.Instance.IsUpgrade)
        {
            AdMobInterstitialManager.Instance.requestInterstitial();
        }

        Singleton<SoundManager>.Instance.PlayBGM("TitleBGM", SoundManager.BGMType.Primary);
        //課題　1.7 データ移行処理の追加（ここから）
        if (Singleton<Game>.Instance.SystemData.DataMigrationingFlag)
        {
            SceneManager.LoadScene("MainMenu");

            Singleton<Fade>.Instance.FadeOut(0.0f);
        }
        //課題　1.7 データ移行処理の追加（ここまで）
    }

    private void Update()
    {
        if (isPreparingBoot)
        {
            // While sync is running, each frame returns here. The frame it ends, the screen fades
            // in once, and the forced-update check runs only if the network is ready.
            if (!Singleton<NCMBEventManager>.Instance.IsSyncConnecting())
            {
                Singleton<Fade>.Instance.FadeIn();
                isPreparingBoot = false;

                if (Singleton<NCMBEventManager>.Instance.IsPreparedNetwork())
                {
                    isNeedUpdate = Singleton<NCMBEventManager>.Instance.IsForcedUpdate();
                    if (isNeedUpdate)
                    {
                        updateDialog.SetActive(true);
                    }
                }
            }
            return;
        }

        // A forced update stops all later title logic for this scene and leaves the update dialog
        // as the only thing active.
        if (isNeedUpdate)
        {
            return;
        }

        //課題02.2スプラッシュ基本構成案　おすすめ無料アプリ広告処理（ここから）

        if (!Singleton<NCMBEventManager>.Instance.IsSyncConnecting())
        {
            if (Singleton<NCMBEventManager>.Instance.IsPreparedNetwork())
            {
                // Checked every frame once sync is idle. Example with RewardDays 7:
                // RemainReleaseTime 5 shows the popup, while 10 sets the flag and saves, so the
                // popup never appears again.
                if (!Singleton<Game>.Instance.SystemData.BenefitsRewardFlag)
                {
                    if (Singleton<NCMBEventManager>.Instance.RemainReleaseTime <= RewardDays)
                    {
                        //MGRFixQ#1 1 ボタン配置後ここから
                        benefitsReward.gameObject.SetActive(true);
                    }
                    else
                    {
                        Singleton<Game>.Instance.SystemData.BenefitsRewardFlag = true;
                        Singleton<Game>.Instance.Save();
                    }
                }
                else
                {
                    isBenefitsRewardFalse = true;
                }
            }
            else
            {
                isBenefitsRewardFalse = true;
            }
        }
        //課題02.2スプラッシュ基本構成案　おすすめ無料アプリ広告処理（ここまで）

        if (!isTouchTitle && !Singleton<Fade>.Instance.fadeflag)
        {
            // Taps are ignored until the reward question is settled and while the popup is open.
            if (!Singleton<Game>.Instance.SystemData.BenefitsRewardFlag && !isBenefitsRewardFalse)
            {
                //MGRFixQ#1 ここまで
                return;
            }
            if (benefitsReward.gameObject.activeInHierarchy)
            {
                return;
            }
            if (Input.GetMouseButtonDown(0))
            {
                Singleton<SoundManager>.Instance.PlaySE("Decide");
                // isTouchTitle blocks a second start from a later click. A pending profile change
                // is sent before leaving the title.
                isTouchTitle = true;
                if (Singleton<Game>.Instance.PerformanceData.IsProfileUpdated)
                {
                    Singleton<NCMBEventManager>.Instance.SetProfileData();
                }
                TouchGameStart();
            }
        }
    }

    private void TouchGameStart()
    {
        // On first startup the tutorial is initialized in this scene and the start object is
        // hidden; otherwise the menu scene loads.
        if (Singleton<Game>.Instance.SystemData.FirstStartUp)
        {
            tutorial.StartInit();
            start.SetActive(false);
        }
        else
        {
            Singleton<Game>.Instance.LoadMenuScene();
        }
    }

    private void TouchOK()
    {
        Singleton<SocialManager>.Instance.LogIn();
        LoginWindow.SetActive(false);
    }

    private void TouchCancel()
    {
        // Cancel also logs out an already authenticated user before closing the login window.
        if (Singleton<SocialManager>.Instance.Authenticated)
        {
            Singleton<SocialManager>.Instance.LogOut();
        }
        LoginWindow.SetActive(false);
    }

    private IEnumerator StartLoadAssetBundle()
    {
        yield return StartCoroutine(AssetBundleManager.Instance.LoadAssetBundleCoroutine());
    }

    private void OnGUI()
    {
        if (!Debug.isDebugBuild)
        {
            return;
        }

        //TitleManager
        var offset_x = Screen.width / 640f;
        // Scale factors against a 640x960 layout, as in the other debug GUIs.
        var offset_y = Screen.height / 960f;

        var valueOffsetter = new ValueOffsetter(100.0f, 80.0f);
        const float margin = 10.0f;

        string lang;
        SystemLanguage nextLanguage;
        // The button offers the other language and reloads Title, so the screen rebuilds in that
        // language.
        if (LanguageManager.Instance.inLanguage == SystemLanguage.Japanese)
        {
            lang = "言語切替_英語";
            nextLanguage = SystemLanguage.English;
        }
        else
        {
            lang = "言語切替_日本語";
            nextLanguage = SystemLanguage.Japanese;
        }
        if (GUI.Button(new Rect(margin, valueOffsetter.GetValue() * offset_y, 128.0f * offset_x, 64.0f * offset_y), lang))
        {
            LanguageManager.Instance.SetLanguage(nextLanguage);
            SceneManager.LoadScene("Title");
        }
    }
}
