/*
 * Shows the detail panel for one selected tournament and drives the move from that panel into a
 * round. Open fills the reward counters, the top-three ranking, the player's own rank and score
 * and the remaining time, then activates the panel; it also stores the tournament number and round
 * parity that TournamentInit reads later, so Open must run first. StartPressed asks the event
 * manager for fresh data, and WaitTournamentStart waits for syncing to finish and checks that the
 * selection still matches the current event before MemberScene initialises the tournament, loads
 * the hole scene additively and shows the equipment confirmation window. ReturnSelect and
 * ReturnScene undo MemberScene, and Buttonflag blocks repeated presses while a start is in
 * progress.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections.ObjectModel;
using System.Collections.Generic;

/// <summary>
/// トーナメントの詳細画面クラス
/// </summary>
public class TournamentDetailScreen : MonoBehaviour
{
    /// <summary>
    /// Root folder under Resources for the localized text assets; SetLanguageText appends a
    /// language folder and "common/" to it.
    /// </summary>
    private const string itemTextDirectory = "Text/";
    /// <summary>
    /// Japanese rank suffix, appended directly after the number, so rank 3 shows as "3位".
    /// </summary>
    private const string rankName_jp = "位";

    [SerializeField]
    private TournamentSelectScreen tournamentSelectScreen;
    [SerializeField]
    private GameObject[] m_DetailScreenChild = null;
    [SerializeField]
    private Text[] playerName = new Text[3];
    [SerializeField]
    private Text[] playerScore = new Text[3];
    [SerializeField]
    private GameObject m_MemberScreen = null;
    [SerializeField]
    private DisplayUserInfoTournament[] npcDisplay = null;
    [SerializeField]
    private GameObject m_NonPlayerChara = null;
    [SerializeField]
    TournamentButton tournamentInfo = null;
    [SerializeField]
    AutoTextSetter descriptionText = null;
    [SerializeField]
    UnityNumberCounter firstRewardNum = null;
    [SerializeField]
    UnityNumberCounter secondRewardNum = null;
    [SerializeField]
    UnityNumberCounter thirdRewardNum = null;
    [SerializeField]
    UnityNumberCounter fourthRewardNum = null;
    [SerializeField]
    UnityNumberCounter fifthRewardNum = null;
    [SerializeField]
    UnityNumberCounter participationCoinNum = null;
    [SerializeField]
    Text myRank = null;
    [SerializeField]
    Text myScore = null;
    [SerializeField]
    Text endTimeHour = null;
    [SerializeField]
    Text endTimeMinute = null;
    [SerializeField]
    MainMenuManager mainMenuManager = null;
    [SerializeField]
    GameObject m_EquipmentConfirmationWindow = null;
    [SerializeField]
    GameObject[] Course = null;

    /// <summary>
    /// Filled by SetLanguageText; entry i receives the text loaded from textData[i], so textObjct
    /// and textData must keep the same order and length.
    /// </summary>
    List<Text> tournament_Message = new List<Text>();
    /// <summary>
    /// Set when a start begins and cleared on error, on enable and on ReturnSelect; while set,
    /// StartPressed and StartPressed_Locker ignore presses.
    /// </summary>
    bool Buttonflag = false;
    /// <summary>
    /// True when the round used in Open is odd (round 1 gives (1 + 1) % 2 == 0); passed to
    /// InitializeHoleListTournament in TournamentInit.
    /// </summary>
    bool OddEvenFlag = false;
    string[] textObjct = {
        "WindAveText",
        "FirstText",
        "SecondText",
        "ThirdText",
        "FourthText",
        "FifthText",
        "AllText"
    };

    string[] textData = {
        "average_wind",
        "rank_1",
        "rank_2",
        "rank_3",
        "rank_4Tournament",
        "rank_5Tournament",
        "rank_6"
    };

    /// <summary>
    /// Tournament number given to Open; TournamentInit uses it to index the tournament and stage
    /// tables, and WaitTournamentStart compares it with the current event number.
    /// </summary>
    int selectButton = 0;
    /// <summary>
    /// Shuffled in place by StartGame and kept as a field, so each shuffle starts from the previous
    /// order.
    /// </summary>
    int[] randArray = { 0, 1, 2 };
    /// <summary>
    /// Name of the scene that MemberScene loads additively; ReturnScene unloads it by this name.
    /// </summary>
    string screenName = null;
    int number = 0;

    /// <summary>
    /// Analytics label per event number; WaitTournamentStart indexes it with a value reduced modulo
    /// 12, matching its twelve entries.
    /// </summary>
    readonly ReadOnlyCollection<string> tournamentName_Analytics = new ReadOnlyCollection<string>(
    new string[] {
        "TropicalCup",
        "CTTHChampionship",
        "IslandOpen",
        "LongCourseCup",
        "WorldChallenge",
        "ParSave",
        "NorthHills",
        "CTTHCompetition",
        "ForestValleyChampionship",
        "HardCourseCup",
        "WorldOpen",
        "LimitedOpen",
    });

    /// <summary>
    /// English ordinal suffixes; every rank from 4 up uses the last entry.
    /// </summary>
    readonly ReadOnlyCollection<string> rankName_En = new ReadOnlyCollection<string>(
        new string[]
        {
            "st",
            "nd",
            "rd",
            "th",
        }
   );


    void Start()
    {

    }

    void OnEnable()
    {
        // Clears the press guard whenever the panel is reactivated, so a panel closed mid-start
        // accepts input again.
        Buttonflag = false;
    }

    void Update()
    {

    }

    /// <summary>
    /// データから言語用のテキストを読み込んで設定
    /// </summary>
    public void SetLanguageText()
    {
        for (int i = 0; i < textObjct.Length; i++)
        {
            // Looks up each label under the RoundInfoCanvas child by the object names in
            // textObjct.
            tournament_Message.Add(transform.FindChild("RoundInfoCanvas").FindChild(textObjct[i]).GetComponent<Text>());
        }

        string st = "en/";
        // Any language other than Japanese falls back to the English folder.
        if (LanguageManager.Instance.inLanguage == SystemLanguage.Japanese) st = "jp/";

        for (int i = 0; i < textObjct.Length; i++)
        {
            // For Japanese and index 1 this gives "Text/jp/common/rank_1".
            string filePath = itemTextDirectory + st + "common/" + textData[i];
            TextAsset textFile = Resources.Load(filePath) as TextAsset;
            tournament_Message[i].text = textFile.text;
        }
    }

    /// <summary>
    /// 選択されたトーナメントの詳細画面を表示する
    /// </summary>
    /// <param name="no">選択したトーナメントの番号</param>
    public void Open(int no, int holedingNum, int round = int.MinValue)
    {
        if (round == int.MinValue)
        {
            // Without an explicit round, the parity comes from the game's current tournament
            // round.
            OddEvenFlag = (Singleton<Game>.Instance.TournamentRound + 1) % 2 == 0;
        }
        else
        {
            OddEvenFlag = (round + 1) % 2 == 0;
        }

        Buttonflag = false;
        selectButton = no;
        // Records the selection before anything else, because TournamentInit and
        // WaitTournamentStart rely on selectButton.
        tournamentInfo.SetTounamentInfo(no, holedingNum);

        ModeInfoTable.TounamentInfo info = Utility.FindModeInfoTable().GetTournamentInfo[no];
        
        descriptionText.LoadText(no);

        RewardInfoTable rewardInfoTable = Utility.FindRewardInfoDataTable();
        firstRewardNum.SetNum(rewardInfoTable.GetTournamentCoin(1));
        secondRewardNum.SetNum(rewardInfoTable.GetTournamentCoin(2));
        thirdRewardNum.SetNum(rewardInfoTable.GetTournamentCoin(3));
        fourthRewardNum.SetNum(rewardInfoTable.GetTournamentCoin(11));
        fifthRewardNum.SetNum(rewardInfoTable.GetTournamentCoin(31));
        participationCoinNum.SetNum(rewardInfoTable.GetTournamentCoin(9999));

        // 得点をfloat型として取得するか？
        bool floatingScoreFlag = false;
        // Tournaments 1 and 7 store scores as hundredths, so they are shown with two decimals.
        if (no == 1 || no == 7)
        {
            floatingScoreFlag = true;
        }

        
        for (int num = 0; num < 3; num++)
        {
            // A slot counts as filled only if its best score is above the invalid marker;
            // otherwise name and score are blanked.
            if (Singleton<Game>.Instance.RankingTopPlayer[num].BestScore > RankingParams.INVALID_SCORE)
            {
                // A non-negative NPC id means the entry is a computer player, so its name comes
                // from the localized career NPC text rather than the stored player name.
                if(Singleton<Game>.Instance.RankingTopPlayer[num].NpcId >= 0 )
		        {
			        RankingParams parameters = Singleton<Game>.Instance.RankingTopPlayer[num];
                    string npcText = AutoTextSetter.GetLocalizationText("Character/career_npc", Singleton<Game>.Instance.RankingTopPlayer[num].NpcId, NpcDataTable.CareerNpcNum);
			        playerName[num].text = npcText;
                    parameters.PlayerName = npcText;

                } else {
        		    playerName[num].text = Singleton<Game>.Instance.RankingTopPlayer[num].PlayerName;
                }
                if (floatingScoreFlag == true)
                {
                    // Example: a stored best score of 1234 becomes 12.34 and displays as "12.34".
                    float tmpScore = Singleton<Game>.Instance.RankingTopPlayer[num].BestScore / 100F;
                    playerScore[num].text = tmpScore.ToString("F2");
                }
                else
                {
                    playerScore[num].text = Singleton<Game>.Instance.RankingTopPlayer[num].BestScore.ToString();
                }
            }
            else
            {
                playerName[num].text = string.Empty;
                playerScore[num].text = string.Empty;
            }
        }

        // 日本語の順位表記法判定
        string rankNameEng = null;
        if (LanguageManager.Instance.inLanguage == SystemLanguage.Japanese) { rankNameEng = rankName_jp; }
        else
        {
            // Maps the rank to a suffix index: rank 1 gives 0 ("st"), 3 gives 2 ("rd"), and any
            // rank of 4 or more is clamped to 3 ("th"); a rank below 1 falls back to index 0.
            int rankNum = (Singleton<Game>.Instance.PlayerRank - 1) >= 0
                ? (Singleton<Game>.Instance.PlayerRank < rankName_En.Count ? (Singleton<Game>.Instance.PlayerRank - 1) : (rankName_En.Count - 1))
                : 0;
            rankNameEng = rankName_En[rankNum];
        }

        // A rank of -1 means the player has no ranking yet, so both rank and score show "-".
        if (Singleton<Game>.Instance.PlayerRank != -1)
        {
            myRank.text = Singleton<Game>.Instance.PlayerRank.ToString() + rankNameEng;
            if (floatingScoreFlag == true)
            {
                // The player's own score for this tournament is read from the communication data
                // and scaled the same way as the ranking scores.
                float tmpScore = Singleton<Game>.Instance.CommunicationData.TournamentScore[no] / 100F;
                myScore.text = tmpScore.ToString("F2");
            }
            else
            {
                myScore.text = Singleton<Game>.Instance.CommunicationData.TournamentScore[no].ToString();
            }
        }
        else
        {
            myRank.text = "-";
            myScore.text = "-";

        }

        // Panels without the end-time fields skip the countdown display.
        if (endTimeHour != null)
        {
            // When the selected tournament index is 1, a full day is added to the remaining hours;
            // 5 hours left shows as "29".
            if (Singleton<Game>.Instance.TournamentSelectNum == 1)
            {
                int tmpHour = (24 + Singleton<NCMBEventManager>.Instance.RemainTimeHour);
                // "D2" pads to two digits, so 5 becomes "05".
                endTimeHour.text = tmpHour.ToString("D2");
            }
            else
            {
            endTimeHour.text = Singleton<NCMBEventManager>.Instance.RemainTimeHour.ToString("D2");
        }
        }
        if (endTimeMinute != null)
        {
            endTimeMinute.text = Singleton<NCMBEventManager>.Instance.RemainTimeMinute.ToString("D2");
        }

        // Reloads the localized labels on every open, after the language may have changed.
        this.SetLanguageText();

        gameObject.SetActive(true);
    }

    /// <summary>
    /// 決定ボタン
    /// </summary>
    public void StartGame()
    {
        Singleton<NCMBEventManager>.Instance.AddSyncConnectingCount_Load(1);

        // Points the wait animation at the confirmation window and the member screen before it
        // runs.
        m_EquipmentConfirmationWindow.GetComponent<MemberWaitAnimation>().oldTrans = m_EquipmentConfirmationWindow;
        m_EquipmentConfirmationWindow.GetComponent<MemberWaitAnimation>().mainTrans = m_MemberScreen;
        m_EquipmentConfirmationWindow.GetComponent<MemberWaitAnimation>().waitFlag = true;

        // Fills the two opponent slots; SelectTournamentNpc[num] picks which latest ranking entry
        // each slot shows.
        for (int num = 0; num < 2; num++)
        {
            NpcDataTable.NpcData npc;
            npc = Singleton<ScoreManager>.Instance.GetPlayerMemberNpcData(num);

            // When that ranking entry is a real player, its latest recorded equipment replaces the
            // NPC's own equipment.
            if (Singleton<Game>.Instance.RankingLatestPlayer[Singleton<Game>.Instance.SelectTournamentNpc[num]].IsEnablePlayer())
            {
                RoundReplayParams equipmentInfo = Singleton<Game>.Instance.LatestPlayerEquipment[Singleton<Game>.Instance.SelectTournamentNpc[num]];
                npc.equipmentInfo = equipmentInfo;
            }
            npcDisplay[num].SetInfo(npc, num, Singleton<Game>.Instance.RankingLatestPlayer[Singleton<Game>.Instance.SelectTournamentNpc[num]].IsEnablePlayer());
        }

        // Fisher–Yates shuffle of the three entries: i = 3 swaps the last with one of indexes 0–2,
        // then i = 2 swaps index 1 with index 0 or 1.
        for (int i = randArray.Length; i > 1; i--)
        {
            System.DateTime date = System.DateTime.Now;
            // The seed is rebuilt from the clock on each pass, so both draws use the time at that
            // moment.
            Random.seed = (date.Hour * 60) + System.DateTime.Now.Minute + System.DateTime.Now.Second + System.DateTime.Now.Millisecond;
            int ramdomNum = Random.Range(0, i);
            int temp = randArray[i - 1];
            randArray[i - 1] = randArray[ramdomNum];
            randArray[ramdomNum] = temp;
        }

        for (int num = 0; num < 2; num++)
        {
            npcDisplay[num].CameraActive(false);
            // Each display receives the shuffled order, so both opponents share the same
            // comparison animation sequence.
            npcDisplay[num].SetComparisonAnime(num, randArray);
        }
        m_EquipmentConfirmationWindow.GetComponent<MemberWaitAnimation>().npcDisplayTournament = npcDisplay;

        m_EquipmentConfirmationWindow.GetComponent<MemberWaitAnimation>().tournamentFlag = true;
        // The coroutine is started by name on the menu manager, so it keeps running whatever
        // happens to this panel.
        mainMenuManager.StartCoroutine("WaitGameStart");
        Singleton<Fade>.Instance.DisableTouch();
    }

    /// <summary>
    /// バックボタン
    /// </summary>
    public void ReturnSelect()
    {
        Singleton<Fade>.Instance.FadeOut();
        Buttonflag = false;
        // ReturnScene reverses MemberScene, so it expects screenName to hold the scene MemberScene
        // loaded.
        StartCoroutine("ReturnScene");
    }

    /// <summary>
    /// 決定ボタンを押した時の処理
    /// </summary>
    public void StartPressed()
    {
        Singleton<SoundManager>.Instance.PlaySE("Decide");
        // Presses are accepted only when no sync is running and no start is already in progress.
        if ((Singleton<NCMBEventManager>.Instance.IsSyncConnecting() == false) &&
            (Buttonflag == false))
        {
            Singleton<NCMBEventManager>.Instance.GetNiftyTime();
            // Requests the ranking data for the event whose number is the course day plus the
            // selected tournament index.
            Singleton<NCMBEventManager>.Instance.GetEventDataTop100(Singleton<NCMBEventManager>.Instance.EventCourseDay 
                                                                   + Singleton<Game>.Instance.TournamentSelectNum);
            // Set before the coroutine starts, so a second tap during the wait is ignored.
            Buttonflag = true;
            Singleton<Fade>.Instance.DisableTouch();
            StartCoroutine("WaitTournamentStart");
        }
    }

    /// <summary>
    /// 他プレイヤー通信の完了を待ってゲーム開始
    /// </summary>
    IEnumerator WaitTournamentStart()
    {
        // Waits until the requests from StartPressed have finished.
        yield return new WaitWhile(() => Singleton<NCMBEventManager>.Instance.IsSyncConnecting());

        // Example: course day 25 with selection index 1 gives (25 + 1) % 12 = 2, so the check
        // passes only if tournament 2 was opened.
        int nowEventNo = (Singleton<NCMBEventManager>.Instance.EventCourseDay + Singleton<Game>.Instance.TournamentSelectNum) % 12;
        if (nowEventNo != this.selectButton)
        {
            // The selection no longer matches the running event, so the error is shown, the guard
            // is cleared and touch is restored without starting.
            Singleton<NCMBEventManager>.Instance.OpenErrorWindow(1, gameObject);
            Buttonflag = false;
            Singleton<Fade>.Instance.EnableTouch();
            yield break;
        }

        // 更新に失敗した場合エラーを起こす
        if (Singleton<NCMBEventManager>.Instance.IsConnectError())
        {
            // A failed update cancels the start in the same way, with the other error type.
            Singleton<NCMBEventManager>.Instance.OpenErrorWindow(0);
            Buttonflag = false;
            Singleton<Fade>.Instance.EnableTouch();
            yield break;
        }

        // googleanalytics用
        GoogleAnalyticsV3.instance.LogEvent("WorldTournament", this.tournamentName_Analytics[nowEventNo], null, 0);

        // 強制的に広告を飛ばすフラグを立てる
        if( AdmobRectangleManager.Instance )
        {
            // Tells the ad manager to skip the next rectangle ad.
            AdmobRectangleManager.Instance.ReserveFlag = true;
        }

        Singleton<Fade>.Instance.FadeOut();
        gameObject.SetActive(true);
        StartCoroutine("MemberScene");
        yield break;
    }

    /// <summary>
    /// ワールドトーナメントロック解除
    /// </summary>
    public void StartPressed_Locker()
    {
        Singleton<SoundManager>.Instance.PlaySE("Decide");
        if (Buttonflag) return;
    
        // Keeps the object active so the coroutines started here can run.
        gameObject.SetActive(true);
        // Set after SetActive: OnEnable clears it when the screen was closed.
        Buttonflag = true;
        StartCoroutine("MemberScene");
    }

    /// <summary>
    /// 対戦表を表示する
    /// </summary>
    IEnumerator MemberScene()
    {
        // Both flags are raised before the wait; MemberIntroduction is cleared again once the
        // confirmation window is shown.
        Singleton<Game>.Instance.CourseIntroduction = true;
        Singleton<Game>.Instance.MemberIntroduction = true;

        yield return new WaitForSeconds(0.5f);

        // Hides the detail panel's own children and the course objects while the hole scene loads;
        // ReturnScene shows them again.
        for (int num = 0; num < m_DetailScreenChild.Length; num++)
        {
            if (m_DetailScreenChild[num])
            {
                m_DetailScreenChild[num].SetActive(false);
            }
        }

        for (int num = 0; num < Course.Length; num++)
        {
            Course[num].gameObject.SetActive(false);
        }

        // Initialisation waits until any pending sync is done, because TournamentInit reads the
        // event data.
        yield return new WaitWhile(() => Singleton<NCMBEventManager>.Instance.IsSyncConnecting());
        TournamentInit();
        int isForest = 0;
        // For this course type, odd event rounds (course day divided by 12) use the second block
        // of holes; course day 17 gives round 1, so the index is ContinuityHoleCount + HoleNum.
        if (Singleton<Game>.Instance.CurrentCourseType == CourseSelect.CourseTypes.Num)
        {
           int round = Singleton<NCMBEventManager>.Instance.EventCourseDay / 12;
           if(round % 2 == 1) isForest = 1;
       }
        string name = Singleton<Game>.Instance.holeList[Singleton<Game>.Instance.ContinuityHoleCount + Golf2Define.HoleNum * isForest].GetSceneName();

        // 特定のホールのみ差し替える
        name = Singleton<CourseSelectManager>.Instance.rewriteSceneName(name);
        screenName = name;

        // Additive loading keeps the menu scene alive underneath the hole scene.
        SceneManager.LoadScene(name, LoadSceneMode.Additive);

        yield return new WaitForSeconds(0.5f);
        m_EquipmentConfirmationWindow.SetActive(true);
        Singleton<Fade>.Instance.FadeIn();
        Singleton<Game>.Instance.MemberIntroduction = false;
        m_EquipmentConfirmationWindow.SetActive(true);
    }

    /// <summary>
    /// 前の画面に戻る
    /// </summary>
    IEnumerator ReturnScene()
    {
        // The delay gives the fade-out started by ReturnSelect time to finish before the panel is
        // restored.
        yield return new WaitForSeconds(0.5f);

        for (int num = 0; num < m_DetailScreenChild.Length; num++)
        {
            if (m_DetailScreenChild[num])
            {
                m_DetailScreenChild[num].SetActive(true);
            }
        }

        for (int num = 0; num < Course.Length; num++)
        {
            Course[num].gameObject.SetActive(true);
        }

        // Removes the hole scene that MemberScene added.
        SceneManager.UnloadScene(screenName);
        Singleton<Game>.Instance.CourseIntroduction = false;
        yield return new WaitForSeconds(0.5f);
        m_EquipmentConfirmationWindow.SetActive(false);
        Singleton<Fade>.Instance.FadeIn();
    }

    /// <summary>
    /// トーナメントのゲーム開始初期化処理
    /// </summary>
    public void TournamentInit()
    {
        //ゲームモードを”トーナメント”に変更
        Singleton<Game>.Instance.GameMode = GameModes.Tournament;
        // Resets the turn order so the round starts with the first player.
        Singleton<Game>.Instance.PlayerOderIndex = 0;

        //トーナメント情報から開催コース情報を取得
        ModeInfoTable.StageInfo[] stageInfo = Utility.FindModeInfoTable().GetTournamentStageInfo;
        // The tournament settings are stored before the rule check below reads them.
        Singleton<Game>.Instance.TournamentInfo = Utility.FindModeInfoTable().GetTournamentInfo[selectButton];
        //奇数番アイアンのルールはウッドと偶数番アイアンを外す制限（GameMode を変えると制限なしに戻る）
        if (Singleton<Game>.Instance.TournamentInfo.tournamrntRule == Golf2Define.TournamentRule.OddIron)
        {
            Singleton<Game>.Instance.LimitType = Game.TournamentLimitType.EvenIron;
        }
        
        //選択されたトーナメントの設定を元にホールを作成する
        Singleton<Game>.Instance.InitializeHoleListTournament(stageInfo[selectButton], selectButton, OddEvenFlag);

        // Scores are reset after the hole list is built for the selected stage and round parity.
        Singleton<ScoreManager>.Instance.InitTournamentScore();

        Singleton<Game>.Instance.InitializeRoundReplayData();
    }

    /// <summary>
    /// 終了
    /// </summary>
    public void Close()
    {
        // Deactivating also stops this panel's running coroutines.
        gameObject.SetActive(false);
    }

    public void OnBackButtonPressed()
    {
        Singleton<SoundManager>.Instance.PlaySE("Cancel");
        this.Close();

        
        // Whether the end-time field is assigned decides which back handler on the main menu runs.
        if (endTimeHour != null)
        {
            // トーナメントスクリーンを出さずに戻る
            mainMenuManager.OnPressShortCutBackButton();
        }
        else
        {
            mainMenuManager.OnPressEndTournamentBackbutton();
        }
    }
}
