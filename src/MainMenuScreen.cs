/*
 * Sets up the main menu each time it is enabled. It shows the model for the player's chosen gender
 * with its shadows, resets and restarts that model's animators, and fills in name, level and
 * coins. It also picks the two tournament thumbnails, the reward icon and the ended markers from
 * the event manager's course day. Update keeps the rank title, medal and coin text current every
 * frame, and OnDisable hides both models again. IsUpdatedEventDate lets a caller detect that the
 * course day no longer matches the one cached by UpdateTournamentSprite.
 */
using UnityEngine;
using UnityEngine.UI;
using NCMB;

public class MainMenuScreen : MonoBehaviour
{
    [SerializeField]
    private PlayerModelCustom playerMan;
    [SerializeField]
    private PlayerModelCustom playerGirl;
    [SerializeField]
    private GameObject shadowMan;
    [SerializeField]
    private GameObject shadowGirl;
    [SerializeField]
    private string animationStateName;

    [SerializeField]
    private Text m_TitleRankText;
    [SerializeField]
    private tk2dSprite m_MedalSprite;

    [SerializeField]
    private Text TextUserName;
    [SerializeField]
    private Text TextLv;
    [SerializeField]
    private Text TextCoin;

    [SerializeField]
    private tk2dSprite spriteTournament00;
    [SerializeField]
    private tk2dSprite spriteTournament01;

    [SerializeField]
    private GameObject rewardIcon;

    [SerializeField]
    private GameObject spriteTournament_end00;
    [SerializeField]
    private GameObject spriteTournament_end01;

    private int nowEventNum00;
    private int nowEventNum01;

    /// <summary>
    /// Gender 0 selects the male model; any other value selects the female one.
    /// </summary>
    private PlayerModelCustom GetPlayer()
    {
        if (Singleton<Game>.Instance.PlayerData.CurrentUseCharacterGender == 0)
        {
            return playerMan;
        }
        else
        {
            return playerGirl;
        }
    }

    public static void SetVisibleShadow(PlayerModelCustom pmc, bool visible)
    {
        // Looks up a child named CharacterShadow under the model's parent, so each model must sit
        // under a parent that has one.
        pmc.transform.parent.FindChild("CharacterShadow").gameObject.SetActive(visible);
    }

    /// <summary>
    /// Only the chosen model's parent is activated here; the other parent is left as it was, and
    /// DisablePlayer is what deactivates both.
    /// </summary>
    private void SetVisibleGender()
    {
        if (Singleton<Game>.Instance.PlayerData.CurrentUseCharacterGender == 0)
        {
            playerMan.SetVisible(true);
            playerMan.transform.parent.gameObject.SetActive(true);
            SetVisibleShadow(playerMan, true);
            playerGirl.SetVisible(false);
            SetVisibleShadow(playerGirl, false);

            shadowMan.SetActive(true);
            shadowGirl.SetActive(false);
        }
        else
        {
            playerMan.SetVisible(false);
            playerGirl.transform.parent.gameObject.SetActive(true);
            SetVisibleShadow(playerMan, false);
            playerGirl.SetVisible(true);
            SetVisibleShadow(playerGirl, true);

            shadowMan.SetActive(false);
            shadowGirl.SetActive(true);
        }
    }

    public void OnEnable()
    {
        SetVisibleGender();//どっちをアクティブにするか
        GetPlayer().ApplyGender();//衣装反映
        GetPlayer().ResetPos();

        PlayerModelCustom pmc = GetPlayer();
        Animator[] animators = pmc.GetComponentsInChildren<Animator>();
        // The first animator is placed at the local origin with no rotation, and each later one
        // copies it, so all of them line up before the Wait state replays from its start with
        // ResultFlag set.
        for (int i = 0; i < animators.Length; i++)
        {
            if (i == 0)
            {
                animators[i].transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
                animators[i].transform.localRotation = Quaternion.identity;
            }
            else
            {
                animators[i].transform.localPosition = animators[0].transform.localPosition;
                animators[i].transform.localRotation = animators[0].transform.localRotation;
            }

            animators[i].SetBool("ResultFlag", true);
            animators[i].Play("Wait", -1, 0.0f);
        }

        GameObject.Find("MainMenuManager").GetComponent<MainMenuManager>().OnButton();

        Debug.Log("MainMenuScreen.OnEnable");
        SetVisibleShadow(pmc, true);

        //プレイヤー情報
        TextUserName.text = Singleton<Game>.Instance.PlayerData.Name;
        TextLv.text = Singleton<Game>.Instance.PlayerData.Lv.ToString();
        // Filled from PlayerData.Money here, but Update rewrites this text from PlayerMoney every
        // frame.
        TextCoin.text = Singleton<Game>.Instance.PlayerData.Money.ToString();

        UpdateTournamentSprite();

        // During a data migration the fade is cleared at once with a zero-length fade-out.
        if (Singleton<Game>.Instance.SystemData.DataMigrationingFlag)
        {
            Singleton<Fade>.Instance.FadeOut(0.0f);
        }
    }

    private void OnDisable()
    {
        DisablePlayer();
    }

    /// <summary>
    /// Each model is checked for null separately, so the method still hides whichever one is
    /// assigned.
    /// </summary>
    public void DisablePlayer()
    {
        if (playerMan != null)
        {
            playerMan.ResetPos();
            playerMan.transform.parent.gameObject.SetActive(false);
            SetVisibleShadow(playerMan, false);
            shadowMan.SetActive(false);
        }
        if (playerGirl != null)
        {
            playerGirl.ResetPos();
            playerGirl.transform.parent.gameObject.SetActive(false);
            SetVisibleShadow(playerGirl, false);
            shadowGirl.SetActive(false);
        }
    }

    public void UpdateTournamentSprite()
    {
        string tmpThumbString = "menu_tour_";
        // Thumbnails cycle through twelve events: course day 13 gives menu_tour_01 for the current
        // slot and menu_tour_02 for the next one, each with a _jp or _en suffix.
        int tmpDay = NCMBEventManager.Instance.EventCourseDay % 12;
        nowEventNum00 = tmpDay;
        tmpThumbString += tmpDay.ToString("D2");

        if (LanguageManager.Instance.inLanguage == SystemLanguage.Japanese)
        {
            tmpThumbString += "_jp";
        }
        else
        {
            tmpThumbString += "_en";
        }
        spriteTournament00.SetSprite(tmpThumbString);

        string tmpThumbString1 = "menu_tour_";
        tmpDay = (NCMBEventManager.Instance.EventCourseDay + 1) % 12;
        nowEventNum01 = tmpDay;
        tmpThumbString1 += tmpDay.ToString("D2");

        if (LanguageManager.Instance.inLanguage == SystemLanguage.Japanese)
        {
            tmpThumbString1 += "_jp";
        }
        else
        {
            tmpThumbString1 += "_en";
        }

        spriteTournament01.SetSprite(tmpThumbString1);

        // 報酬受け取りがまだのもがあるかいなか
        if (rewardIcon)
        {
            bool tmpIsRewardNumMoreThanOne = false;
            // Looks back over the ten blocks before the current day for a reward still flagged in
            // the round that block last ran. With course day 13, i = 0 gives block 0 in round 1
            // and i = 1 gives block 11 in round 0; the first match turns the icon on.
            for (int i = 0; i < 10; i++)
            {
                int tmpBlockNum = (NCMBEventManager.Instance.EventCourseDay - 1 - i + 12) % 12;
                int tmpRoundNum = (NCMBEventManager.Instance.EventCourseDay - 1 - tmpBlockNum) / 12;
                if (Singleton<Game>.Instance.CommunicationData.TournamentRound[tmpBlockNum] == tmpRoundNum &&
                    Singleton<Game>.Instance.CommunicationData.TournamentRewardFlag[tmpBlockNum] == true)
                {
                    tmpIsRewardNumMoreThanOne = true;
                    break;
                }
            }

            if (tmpIsRewardNumMoreThanOne)
            {
                rewardIcon.SetActive(true);
            }
            else
            {
                rewardIcon.SetActive(false);
            }
        }

        // The current-day marker appears once the event has ended or the course day is more than
        // one past the last day. The next-day marker appears one day earlier, as soon as the
        // course day passes the last day.
        if(NCMBEventManager.Instance.GetState() == (int)NCMBEventManager.State.END || NCMBEventManager.Instance.EventCourseDay > NCMBEventManager.Instance.EventLastDay + 1)
        {
            spriteTournament_end00.SetActive(true);
        }

        if (NCMBEventManager.Instance.GetState() == (int)NCMBEventManager.State.END || NCMBEventManager.Instance.EventCourseDay > NCMBEventManager.Instance.EventLastDay)
        {
            spriteTournament_end01.SetActive(true);
        }
    }

    /// <summary>
    /// Compares the cached current thumbnail number with the course day modulo twelve, so it
    /// reports a change only when the displayed event would differ.
    /// </summary>
    public bool IsUpdatedEventDate()
    {
        int tmpDay = NCMBEventManager.Instance.EventCourseDay % 12;
        if (nowEventNum00 != tmpDay)
        {
            return true;
        }
        return false;
    }

    void Start()
    {
        // During the tutorial, when the stage tutorial manager flags a menu move, the tutorial
        // advances one event and imports the camera as the menu starts.
        if (Singleton<Game>.Instance.SystemData.TutorialFlag &&
            Singleton<TutorialDirectionManager>.Instance.GetStageTutorialManager().menuMoveFlag)
        {
            Singleton<TutorialDirectionManager>.Instance.GetStageTutorialManager().NextEvent();
            Singleton<TutorialDirectionManager>.Instance.GetStageTutorialManager().ImportCamera();
        }
    }

    void Update()
    {
        // RankTitle is indexed by title rank and language index. The same rank, two digits wide,
        // also names the medal sprite, so rank 3 uses medal_03.
        m_TitleRankText.text = Singleton<Game>.Instance.RankTitle[(int)Singleton<Game>.Instance.PlayerData.GetTitleRank(), (int)Singleton<Game>.Instance.getLangaugeIndex()];
        int tmpIndex = (int)Singleton<Game>.Instance.PlayerData.GetTitleRank();

        m_MedalSprite.SetSprite( "medal_" + tmpIndex.ToString("D2"));

        TextCoin.text = Singleton<Game>.Instance.PlayerMoney.ToString();

    }

    void OnGUI()
    {
        #region 言語切替デバッグ
        // Debug builds only: the button is sized against a 640 by 960 reference screen, switches
        // between Japanese and English and reloads the MainMenu scene.
        if (Debug.isDebugBuild)
        {
            float rateWidth = Screen.width / 640f;
            float rateHeight = Screen.height / 960f;

            var posY = 10f;
            var offset = new ValueOffsetter(100f, 80f);

            string textChangeLanguage = LanguageManager.Instance.inLanguage != SystemLanguage.Japanese ? "言語切替_日本語" : "言語切替_英語";
            SystemLanguage changeLanguage = LanguageManager.Instance.inLanguage != SystemLanguage.Japanese ?
                SystemLanguage.Japanese : SystemLanguage.English;

            if (GUI.Button(new Rect(posY, offset.GetValue() * rateHeight, 128f * rateWidth, 64f * rateHeight), textChangeLanguage))
            {
                LanguageManager.Instance.SetLanguage(changeLanguage);
                UnityEngine.SceneManagement.SceneManager.LoadScene("MainMenu");  
            }
        }
        #endregion
    }
}
