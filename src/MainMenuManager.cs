/*
 * Decides which title sub-screen to show on entry and handles the button presses that switch
 * between them. Start reads the latest entry of the game's ScreenTransitionHistory and the current
 * ModeInfomation, shows one screen (main menu, hole select, career, match play or the tournament
 * flow) and turns off the rest. Button handlers set the mode, push history entries, toggle the
 * screen objects and show or hide ads. A tournament shortcut press starts network requests and
 * sets a flag; Update waits for the sync to end and calls StartTournament, which checks the
 * results before opening the detail screen.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// タイトル画面
/// </summary>
public class MainMenuManager : MonoBehaviour
{
    /// <summary>
    /// 最初からプレイ時表示ロゴ
    /// </summary>
    /// <value>イベントの時間.</value>
    [SerializeField] private float gameStartTime = 5.0f;

    /// <summary>
    /// メインメニュー画面
    /// </summary>
    [SerializeField] private GameObject mainMenuScreen = null;

    /// <summary>
    /// コース選択画面
    /// </summary>
	[SerializeField] private GameObject courseSelectScreen = null;

    /// <summary>
    /// ホール選択画面
    /// </summary>
	[SerializeField] private GameObject holeSelectScreen = null;

    /// <summary>
    /// プロフィール画面
    /// </summary>
	[SerializeField] private GameObject profileScreen = null;

    /// <summary>
    /// トーナメント画面
    /// </summary>
	[SerializeField] private GameObject tournamentGuiScreen = null;

    /// <summary>
    /// 対決モード画面
    /// </summary>
	[SerializeField] private GameObject matchPlayScreen = null;
	/// <summary>
	/// Career mode screen; Start and the career button activate it, and its CareerScreen component
	/// is opened, reopened at the current career entry, or closed from here.
	/// </summary>
	[SerializeField] private GameObject careerScreen = null;
    /// <summary>
    /// リーダーボード画面
    /// </summary>
	[SerializeField] private GameObject leaderboardScreen = null;

    /// <summary>
    /// Short cut for tournament select.
    /// </summary>
    [SerializeField] private TournamentGUI tournamentSelectScreen = null;

    /// <summary>
    /// 小トーナメント選択画面
    /// </summary>
    [SerializeField] private TournamentDetailScreen tournamentDetailScreen = null;

    /// <summary>
    /// 最終トーナメント選択画面.
    /// </summary>
    [SerializeField] private TournamentDetailScreen endTournamentDetailScreen = null;
	public TournamentRankingGUI m_TournamentRankingGUI = null;

    /// <summary>
    /// プレイヤー装備の確認用ウィンドウ
    /// </summary>
    [SerializeField] private GameObject equipmentConfirmationWindow = null;

    /// <summary>
    /// 男性キャラクター
    /// </summary>
    [SerializeField]private PlayerModelCustom Man= null;

    /// <summary>
    /// 女性キャラクタ.
    /// </summary>
    [SerializeField] private PlayerModelCustom Girl= null;

    [SerializeField] private GameObject npcAll= null;

    /// <summary>
    /// プレイヤー
    /// </summary>
    [SerializeField] private GameObject Npc= null;


    /// <summary>
    /// ボールカーペットプレハブ.
    /// </summary>
    [SerializeField] private GameObject yardTablePrefab= null;

    /// <summary>
    /// Objects turned off while the help or data migration scene is loaded additively and turned
    /// back on by CloseHelp; each element is dereferenced, so none may be left unassigned.
    /// </summary>
    [SerializeField] private GameObject[] hall;

    /// <summary>
    /// ボールカーペットプレハブ.
    /// </summary>
    [SerializeField] private GameObject parTablePrefab= null;

    /// <summary>
    /// トーナメントExit GUI
    /// </summary>
    public GameObject m_TournamentExit = null;

    /// <summary>
    /// トーナメントロゴ.
    /// </summary>
    public GameObject m_TournamentSelect = null;

    /// <summary>
    /// プロフィールタブ.
    /// </summary>
	public GameObject m_ProfileTab = null;

    /// <summary>
    /// ステータスタブ.
    /// </summary>
	public GameObject m_StatusTab = null;

    /// <summary>
    /// トロフィーカンバンタブ.
    /// </summary>
	public GameObject m_TrophyTab = null;

    /// <summary>
    /// ヘルプ画面タブ.
    /// </summary>
	public GameObject m_HelpTab = null;

    /// <summary>
    /// Name of the scene loaded additively by OpenHelp or OpenDataMigrationManager, kept so
    /// CloseHelp unloads that same scene.
    /// </summary>
    private string screenName = "";

    /// <summary>
    /// Set by OnPressTournamentShortCutButton; while it is true, Update waits for the event manager
    /// to stop syncing and then calls StartTournament, clearing the flag first.
    /// </summary>
    private bool isTournamentButtonPressed = false;

    /// <summary>
    /// Limits the NPC event data refresh in Update to one request per tournament start attempt;
    /// StartTournament resets it.
    /// </summary>
    private bool isNpcUpdate = false;

    /// <summary>
    /// Activated by OpenDataMigrationManager after the additive scene has loaded.
    /// </summary>
    public GameObject m_DataMigrationManager = null;

    /// <summary>
    /// Opened each time a mode is chosen; StartTournament skips it once when logflg is false.
    /// </summary>
    public ModeInfoDialog m_ModeInfoDialog;

	/// <summary>
	/// When false, the next StartTournament does not open the mode dialog; Start clears it on the
	/// return from customize to tournament select, and StartTournament sets it back to true after
	/// passing its checks.
	/// </summary>
	private bool logflg = true;


    /// <summary>
    /// simple debug. change target tournament number.
    /// </summary>
    private int debugNo = 0;

    /// <summary>
    /// 大トーナメント番号
    /// </summary>
    private int tournamentIndex = 0;

    /// <summary>
    /// The is OK button pressed.
    /// </summary>
    private bool isOkButtonPressed = false;

    /// <summary>
    /// init.
    /// </summary>
    private void Awake()
    {
        // BGMを再生
		Singleton<SoundManager>.Instance.PlayBGM("TitleBGM", SoundManager.BGMType.Primary);
		// The environment sound loops on the secondary channel while the title BGM plays on the
		// primary one.
		Singleton<SoundManager>.Instance.PlaySEToLoop("EnvironmentBGM", SoundManager.BGMType.Secondary, 1.0f);

        // 現在ブランケットがシーン上に無ければ
        GameObject yardTable = GameObject.Find("YardTable(Clone)");
        // The lookup uses the name Unity gives an instantiated copy, so a yard table already
        // present in the scene is not created a second time.
        if (yardTable == null)
        {
            // ブランケットを生成
            Object.Instantiate(yardTablePrefab, new Vector3(0.0f, 0.0f, 0.0f), Quaternion.identity);
        }
        
        // Same check and creation for the par table.
        GameObject parTable = GameObject.Find("ParTable(Clone)");
        if (parTable == null)
        {
            // ブランケットを生成
            Object.Instantiate(parTablePrefab, new Vector3(0.0f, 0.0f, 0.0f), Quaternion.identity);
        }

        
    }

    /// <summary>
    /// Picks the entry screen from the history and the mode. A pending data migration takes
    /// priority over everything. previousScreen stays MainMenu except on a return from customize,
    /// where it becomes the screen customize was opened from; the switch at the end uses it to
    /// decide whether to fade in.
    /// </summary>
    private void Start()
    {
		// With this default, the fade-in switch below runs its default case for every path except
		// the three customize-return screens it lists.
		Screens previousScreen = Screens.MainMenu;
        var history = Singleton<Game>.Instance.ScreenTransitionHistory;
        // The latest history entry tells which screen led back into this scene.
        ScreenTransitionInfo currentScreenInfo = history.Peek();
        // Checked before any screen setup: the migration coroutine is started and Start returns,
        // so the fade-in switch and the GoodPlayPoint reset below do not run.
        if (Singleton<Game>.Instance.SystemData.DataMigrationingFlag)
        {
            // Started by name; the coroutine hides the course objects and the menu, then loads the
            // migration scene.
            StartCoroutine("OpenDataMigrationManager");
            return;
        }
        else
        if (currentScreenInfo.screen == Screens.SinglePlay)
        {
            // シングルプレイから戻るならStart時点は遷移元を考慮して起動
            OnReturnFromSinglePlay();
        }
        else if (currentScreenInfo.screen == Screens.Customize)
        {
            // カスタマイズ画面から戻る場合は遷移元は別途取得
			ScreenTransitionInfo customizedFromScreenInfo = history.Skip(1).Take(1).ToArray()[0];
            // On a return from customize the history's second entry, read just above, is the
            // screen customize was opened from. ToArray()[0] needs at least two entries. Using
            // that screen as previousScreen lets hole select, tournament select and career skip
            // the fade-in below.
            previousScreen = customizedFromScreenInfo.screen;
            // Restores hole select on the course and stage that were stored before customizing.
            if (customizedFromScreenInfo.screen == Screens.HoleSelect)
            {
                mainMenuScreen.GetComponent<MainMenuScreen>().DisablePlayer();
                mainMenuScreen.SetActive(false);
                courseSelectScreen.SetActive(false);
                holeSelectScreen.SetActive(true);
                profileScreen.SetActive(false);
                matchPlayScreen.SetActive(false);
                careerScreen.SetActive(false);
                // The stored course number is cast to CourseTypes; TouchWindowPublic then
                // reselects the stored stage on that course.
                holeSelectScreen.GetComponent<CourseSelect>().Open((CourseSelect.CourseTypes)Singleton<Game>.Instance.StageCourseNum);
                holeSelectScreen.GetComponent<CourseSelect>().TouchWindowPublic(Singleton<Game>.Instance.StageNo);
            }
            else if (customizedFromScreenInfo.screen == Screens.TournamentSelect)
            {
                mainMenuScreen.GetComponent<MainMenuScreen>().DisablePlayer();
                // The tournament sprite is refreshed before the tournament shortcut is replayed.
                mainMenuScreen.GetComponent<MainMenuScreen>().UpdateTournamentSprite();
                mainMenuScreen.SetActive(false);
                courseSelectScreen.SetActive(false);
                holeSelectScreen.SetActive(false);
                profileScreen.SetActive(false);
                matchPlayScreen.SetActive(false);
                careerScreen.SetActive(false);
				// Makes the StartTournament call reached from this shortcut skip the mode dialog
				// once.
				logflg = false;
                // Re-requests data for the stored selection number; the detail screen is opened
                // later by Update and StartTournament once syncing stops.
                OnPressTournamentShortCutButton(Singleton<Game>.Instance.TournamentSelectNum);
                tournamentDetailScreen.StartPressed_Locker();
            }
                // カーリアーモードから戻る場合は
                 else if(Singleton<Game>.Instance.ModeInfomation == Game.ModeInfo.Carrier)
            {
                // This branch and the two after it test the mode, not the history's second entry.
                // In career mode, the career screen reopens at the current career entry and its
                // round screen is started.
                mainMenuScreen.GetComponent<MainMenuScreen>().DisablePlayer();
                mainMenuScreen.SetActive(false);
                courseSelectScreen.SetActive(false);
                holeSelectScreen.SetActive(false);
                profileScreen.SetActive(false);
                matchPlayScreen.SetActive(false);
                careerScreen.SetActive(true);
                careerScreen.transform.GetComponent<CareerScreen>().OnButtonButtonPressed(Singleton<Game>.Instance.CurrentCarrierNo);
                // Found by name, so an active object called CarrierGUI with a CarrierGUI component
                // must exist once the career screen is on.
                var guiScreen = GameObject.Find("CarrierGUI").GetComponent<CarrierGUI>();
                
                guiScreen.RoundScreenStartPressed_Locker();
            }
            // 選手権モードから戻る場合は何もしない
            else if(Singleton<Game>.Instance.ModeInfomation == Game.ModeInfo.Tournament)
            {
                // In tournament mode every listed screen is switched off here and nothing is
                // reopened; the check after this chain still hides the player because the menu is
                // inactive.
                mainMenuScreen.SetActive(false);
                courseSelectScreen.SetActive(false);
                holeSelectScreen.SetActive(false);
                profileScreen.SetActive(false);
                matchPlayScreen.SetActive(false);
                careerScreen.SetActive(false);
            }

            // 対決モードに戻る場合
            else if(Singleton<Game>.Instance.ModeInfomation == Game.ModeInfo.MatchPlay)
            {
                // Match play mode reactivates its screen and calls NowHoleMatch on it.
                mainMenuScreen.GetComponent<MainMenuScreen>().DisablePlayer();
                mainMenuScreen.SetActive(false);
                courseSelectScreen.SetActive(false);
                holeSelectScreen.SetActive(false);
                profileScreen.SetActive(false);
                matchPlayScreen.SetActive(true);
                careerScreen.SetActive(false);
                matchPlayScreen.transform.GetComponent<MatchPlayScreen>().NowHoleMatch();
            }else{
                // Any other mode falls back to the main menu.
                mainMenuScreen.SetActive(true);
                courseSelectScreen.SetActive(false);
                holeSelectScreen.SetActive(false);
                profileScreen.SetActive(false);
                matchPlayScreen.SetActive(false);
                careerScreen.SetActive(false);
            }
        }
        else
        {
            // ゲームから戻るなら初期画面にもどす
            // カーリアー
            if(Singleton<Game>.Instance.ModeInfomation == Game.ModeInfo.Carrier)
            {
                // Returning from a game: career and match play only switch their screens on,
                // without the reopen calls used on the customize path.
                mainMenuScreen.GetComponent<MainMenuScreen>().DisablePlayer();
                mainMenuScreen.SetActive(false);
                courseSelectScreen.SetActive(false);
                holeSelectScreen.SetActive(false);
                profileScreen.SetActive(false);
                matchPlayScreen.SetActive(false);
                careerScreen.SetActive(true);
            }else if(Singleton<Game>.Instance.ModeInfomation == Game.ModeInfo.Tournament)
            {
                mainMenuScreen.GetComponent<MainMenuScreen>().DisablePlayer();
                mainMenuScreen.SetActive(false);
                courseSelectScreen.SetActive(false);
                holeSelectScreen.SetActive(false);
                profileScreen.SetActive(false);
                matchPlayScreen.SetActive(false);
                careerScreen.SetActive(false);
                // The event id is EventCourseDay plus the stored selection number. Its NPC data
                // refresh runs first, and WaitTournamentReturn opens the detail screen once that
                // sync ends.
                Singleton<NCMBEventManager>.Instance.UpdateNPCEventData(Singleton<NCMBEventManager>.Instance.EventCourseDay + Singleton<Game>.Instance.TournamentSelectNum);
                StartCoroutine("WaitTournamentReturn");
            }
            else if(Singleton<Game>.Instance.ModeInfomation == Game.ModeInfo.MatchPlay)
            {
                mainMenuScreen.GetComponent<MainMenuScreen>().DisablePlayer();
                mainMenuScreen.SetActive(false);
                courseSelectScreen.SetActive(false);
                holeSelectScreen.SetActive(false);
                profileScreen.SetActive(false);
                matchPlayScreen.SetActive(true);
                careerScreen.SetActive(false);
            }else{
                // Other modes, including Practice, land on the main menu.
                mainMenuScreen.SetActive(true);
                courseSelectScreen.SetActive(false);
                holeSelectScreen.SetActive(false);
                profileScreen.SetActive(false);
                matchPlayScreen.SetActive(false);
                careerScreen.SetActive(false);
            }
            // Of the history paths, only this game-return branch hides the banner.
            AdMobManager.instance.hideNormal();
        }

        // The player is invisible while the main menu is not active.
        if (!mainMenuScreen.activeSelf)
        {
            // Both character models are hidden, whichever one is in use. DisablePlayer is called
            // even when a branch above already called it.
            Man.SetVisible(false);
            Girl.SetVisible(false);
            mainMenuScreen.GetComponent<MainMenuScreen>().DisablePlayer();
        }

        // フェードインするかどうか
        switch (previousScreen)
        {
            // Customize returns to these three screens skip the fade-in. Every other path fades in
            // unless the mode is Tournament; on the tournament game-return path,
            // WaitTournamentReturn does the fade after its data arrives.
            case Screens.HoleSelect:
            case Screens.TournamentSelect:
            case Screens.Career:
                break;
            default:
                if(Singleton<Game>.Instance.ModeInfomation != Game.ModeInfo.Tournament )
                {
                    Singleton<Fade>.Instance.FadeIn();
                }
                break;
        }
        //カーリアー初期化
        Singleton<Game>.Instance.GoodPlayPoint = 0;
    } // End of start.
    /// <summary>
    /// Yields one frame at a time until the event manager stops syncing. It shows error window 0 if
    /// the network is not prepared, then opens the detail screen for the stored TournamentNum and
    /// fades in whether or not the error window was shown.
    /// </summary>
    private IEnumerator WaitTournamentReturn()
    {
        while(Singleton<NCMBEventManager>.Instance.IsSyncConnecting())
        {
            yield return null;
        }
        if(!Singleton<NCMBEventManager>.Instance.IsPreparedNetwork())
        {
            //Error
            Singleton<NCMBEventManager>.Instance.OpenErrorWindow(0,null);
        }
        // Opened with the same extra arguments, 0 and int.MinValue, that StartTournament passes.
        tournamentDetailScreen.Open(Singleton<Game>.Instance.TournamentNum,0,int.MinValue);
        Singleton<Fade>.Instance.FadeIn();
        yield break;
    }

    /// <summary>
    /// トーナメントデータ取得待ち処理
    /// </summary>
    private void Update()
    {
        // Does nothing until a shortcut press has set the flag and the event manager has stopped
        // syncing; only then does it either request one NPC refresh or start the tournament.
        if ( isTournamentButtonPressed && !Singleton<NCMBEventManager>.Instance.IsSyncConnecting())
        {
            // NPCデータが更新されているか確認。
            MainMenuScreen mainMenuScr = mainMenuScreen.GetComponent<MainMenuScreen>();
            // The NPC refresh is requested only if all of these hold: the debug registration flag
            // is off, the event date is not updated, there is no connection error, fewer than 5
            // ranking entries came back, and no refresh has been requested yet. The early return
            // leaves the flag set, so a later frame starts the tournament once that sync ends.
            if (!Singleton<DebugManager>.Instance.DebugParams.tournamentNPCRegister && !mainMenuScr.IsUpdatedEventDate() && !Singleton<NCMBEventManager>.Instance.IsConnectError() && Singleton<NCMBEventManager>.Instance.RankingCount < 5 && !isNpcUpdate)
            {
                // Set before the request, so the next idle frame goes on to StartTournament
                // instead of refreshing again.
                isNpcUpdate = true;
                Singleton<NCMBEventManager>.Instance.UpdateNPCEventData(Singleton<NCMBEventManager>.Instance.EventCourseDay + Singleton<Game>.Instance.TournamentSelectNum);
                return;
            }

            // Cleared before StartTournament, so one press leads to one start attempt even if
            // StartTournament returns early on an error.
            isTournamentButtonPressed = false;
            StartTournament();
        }
    }
    // メインメニュー画面でシングルプレイボタンを押したとき
    public void OnSinglePlayButtonPressed ()
    {
        Singleton<SoundManager>.Instance.PlaySE ("Decide");
        // In Practice mode GetCurrentOpenScreenType reports HoleSelect once course select is
        // hidden.
        Singleton<Game>.Instance.ModeInfomation = Game.ModeInfo.Practice;
        m_ModeInfoDialog.openDialog();
        mainMenuScreen.SetActive (false);
        courseSelectScreen.SetActive (true);
        courseSelectScreen.GetComponent<CourseSelectScreen>().Open();

		// The banner ad is shown only while IsUpgrade is false; the other mode buttons use the
		// same check.
		if (!Singleton<Game>.Instance.IsUpgrade) {
			AdMobManager.instance.show ();
		}

		GoogleAnalyticsV3.instance.LogEvent("MainMenu","Practice",null,0);
    }
    
    // メインメニューでトーナメントボタンを押したとき
    public void OnTournamentButtonPressed ()
    {
        Singleton<SoundManager>.Instance.PlaySE ("Decide");
        Singleton<Game>.Instance.ModeInfomation = Game.ModeInfo.Tournament;
        m_ModeInfoDialog.openDialog();
        // The history entry is pushed before the menu is hidden, so GetCurrentOpenScreenType still
        // sees the menu active and records MainMenu.
        Singleton<Game>.Instance.ScreenTransitionHistory.Push(ScreenTransitionInfo.MakeSimple(GetCurrentOpenScreenType()));
        mainMenuScreen.SetActive (false);
        if (!Singleton<Game>.Instance.IsUpgrade) {
            AdMobManager.instance.show ();
        }
    }

    //切り替えテスト用
    // メインメニューでカスタマイズボタンを押したとき
    private void OnCustomizeButtonPressed ()
    {
        // The NPC object is hidden before the scene change.
        Npc.gameObject.SetActive (false);

        Singleton<SoundManager>.Instance.PlaySE ("Decide");

        AdMobManager.instance.hideNormal();
        // Pushed so that, on the way back, Start can read the entry below the top of the history
        // to learn where customize was opened from.
        var currentOpenScreenType = GetCurrentOpenScreenType();
            var screenInfoForTransition = ScreenTransitionInfo.MakeSimple(currentOpenScreenType);
        Singleton<Game>.Instance.ScreenTransitionHistory.Push(screenInfoForTransition);
        Singleton<Game>.Instance.LoadNextScene ("NewCustomizeScreenTest");
    }

    // メインメニュー画面でプロフィールボタンを押したとき
    private void OnProfileButtonPressed ()
    {
        Singleton<SoundManager>.Instance.PlaySE ("Decide");
        mainMenuScreen.SetActive (false);
        profileScreen.SetActive (true);
        // プロフィールを開く場合はプロフィールタブだけ有効.
        m_ProfileTab.SetActive(true);
        // Only the profile tab is left on; the status and trophy tabs are switched off before
        // ProfileScreen.Open runs.
        m_StatusTab.SetActive(false);
        m_TrophyTab.SetActive(false);
        profileScreen.GetComponent<ProfileScreen>().Open();
    }
    /// <summary>
    /// Fades out and disables every collider under the main menu, so no other menu button reacts
    /// while OpenHelp runs; OnButton re-enables them.
    /// </summary>
    private void OnHelpButtonPressed ()
    {
        Singleton<SoundManager>.Instance.PlaySE ("Decide");
        Singleton<Fade>.Instance.FadeOut();
        Collider[] childrenCollider = this.mainMenuScreen.transform.GetComponentsInChildren<Collider>();
        foreach (var child in childrenCollider)
        {
            child.enabled = false;
        }
        StartCoroutine("OpenHelp");
    }
    /// <summary>
    /// Sets both introduction flags and waits half a second for the fade-out. It then hides the
    /// hall objects and the menu, loads the scene additively, waits again and fades in with the
    /// help tab showing. MemberIntroduction is cleared at the end, while CourseIntroduction stays
    /// set until CloseHelp.
    /// </summary>
    private IEnumerator OpenHelp()
    {
        Singleton<Game>.Instance.CourseIntroduction = true;
        Singleton<Game>.Instance.MemberIntroduction = true;
        yield return new WaitForSeconds(0.5f);
        for(int i = 0; i < hall.Length; i++ )
        {
            hall[i].SetActive(false);
        }
        mainMenuScreen.SetActive(false);
        string sceneName = "hole003";
        screenName = sceneName;
        // Additive loading keeps this manager and the title objects alive next to the loaded
        // scene, which is how CloseHelp can restore them.
        SceneManager.LoadScene(sceneName, LoadSceneMode.Additive);
        yield return new WaitForSeconds(0.5f);
        Singleton<Fade>.Instance.FadeIn();
        m_HelpTab.SetActive(true);
        Singleton<Game>.Instance.MemberIntroduction = false;
        yield break;
    }
    /// <summary>
    /// Follows the OpenHelp sequence without the first half-second wait and without a fade-out, and
    /// ends by showing the data migration manager instead of the help tab.
    /// </summary>
    private IEnumerator OpenDataMigrationManager()
    {
        Singleton<Game>.Instance.CourseIntroduction = true;
        Singleton<Game>.Instance.MemberIntroduction = true;
        for (int i = 0; i < hall.Length; i++)
        {
            hall[i].SetActive(false);
        }
        mainMenuScreen.SetActive(false);
        
        string sceneName = "hole003";
        screenName = sceneName;
        SceneManager.LoadScene(sceneName, LoadSceneMode.Additive);
        yield return new WaitForSeconds(0.5f);
        Singleton<Fade>.Instance.FadeIn();
        m_DataMigrationManager.SetActive(true);
        Singleton<Game>.Instance.MemberIntroduction = false;
        yield break;
    }
    /// <summary>
    /// Reverses OpenHelp: it fades out, restores the hall objects, unloads the stored scene and
    /// clears CourseIntroduction. After half a second it hides the help tab, shows the menu and
    /// fades in.
    /// </summary>
    private IEnumerator CloseHelp()
    {
        Singleton<Fade>.Instance.FadeOut();
        yield return new WaitForSeconds(0.5f);
        for(int i = 0; i < hall.Length; i++ )
        {
            hall[i].SetActive(true);
        }
        // screenName must still hold the name set when the scene was loaded, or the wrong scene is
        // unloaded.
        SceneManager.UnloadScene(screenName);
        Singleton<Game>.Instance.CourseIntroduction = false;
        yield return new WaitForSeconds(0.5f);
        m_HelpTab.SetActive(false);
        mainMenuScreen.SetActive(true);
        Singleton<Fade>.Instance.FadeIn();
    }

    // メインメニュー画面で対決モードボタンを押したとき
    private void OnMatchPlayButtonPressed ()
    {
        Singleton<SoundManager>.Instance.PlaySE ("Decide");
        // Setting MatchPlay before the screen opens makes GetCurrentOpenScreenType report
        // MatchPlay once the menu is hidden.
        Singleton<Game>.Instance.ModeInfomation = Game.ModeInfo.MatchPlay;
        m_ModeInfoDialog.openDialog();
        if (!Singleton<Game>.Instance.IsUpgrade) {
            AdMobManager.instance.show ();
        }

        mainMenuScreen.SetActive (false);
        matchPlayScreen.SetActive (true);

		GoogleAnalyticsV3.instance.LogEvent("MainMenu","MatchPLay",null,0);


    }
    // メインメニュー画面でカーリアーモードボタンを押したとき
    private void OnCareerButtonPressed ()
    {
        Singleton<SoundManager>.Instance.PlaySE ("Decide");
        // Carrier mode is what Start checks to reopen the career screen on return.
        Singleton<Game>.Instance.ModeInfomation = Game.ModeInfo.Carrier;
        m_ModeInfoDialog.openDialog();
        if (!Singleton<Game>.Instance.IsUpgrade) {
            AdMobManager.instance.show ();
        }
        mainMenuScreen.SetActive (false);
        careerScreen.SetActive (true);
        // Open runs after activation, so the CareerScreen component is enabled when it is called.
        careerScreen.GetComponent<CareerScreen>().Open();

		GoogleAnalyticsV3.instance.LogEvent("MainMenu","Tournament",null,0);

    }

    // メインメニュー画面でリーダーボードボタンを押したとき
    private void OnLeaderBoardButtonPressed ()
    {
        Singleton<SoundManager>.Instance.PlaySE ("Decide");

        // The menu colliders stay disabled while the leaderboard is open, until OnButton
        // re-enables them.
        Collider[] childrenCollider = this.mainMenuScreen.transform.GetComponentsInChildren<Collider>();
        foreach (var child in childrenCollider)
        {
            child.enabled = false;
        }
        // The leaderboard is opened through IndexOpen(true); the main menu object itself stays
        // active.
        leaderboardScreen.GetComponent<LeaderboardScreen>().IndexOpen(true);

        if (!Singleton<Game>.Instance.IsUpgrade) {
            AdMobManager.instance.show ();
        }
        AdmobRectangleManager.Instance.ShowLoading();
        GoogleAnalyticsV3.instance.LogEvent("MainMenu","Leaderboard",null,0);
    }

    /// <summary>
    /// Re-enables every collider under the main menu, undoing what the help, leaderboard and
    /// tournament shortcut handlers disabled; StartTournament does the same at its start.
    /// </summary>
    public void OnButton()
    {
        Collider[] childrenCollider = this.mainMenuScreen.transform.GetComponentsInChildren<Collider>();
        foreach (var child in childrenCollider)
        {
            child.enabled = true;
        }

    }

    /// <summary>
    /// 現在の画面種類を判定して返す
    /// </summary>
    private Screens GetCurrentOpenScreenType()
    {
        // Order matters: a visible main menu or course select wins, then the mode decides.
        // Practice maps to HoleSelect before the profile check, so in Practice mode an open
        // profile screen is reported as HoleSelect. The confirmation flag is reached only in modes
        // not listed above, such as MainMenu, and Invalid is the fallback. Example: in MatchPlay
        // mode with the menu and course select hidden, the result is MatchPlay.
        if (mainMenuScreen.activeInHierarchy == true)        return Screens.MainMenu;
        if (courseSelectScreen.activeInHierarchy == true)    return Screens.CourseSelect;
        if (Singleton<Game>.Instance.ModeInfomation == Game.ModeInfo.Practice) return Screens.HoleSelect;
        if (profileScreen.activeInHierarchy == true)         return Screens.Profile;
        if (Singleton<Game>.Instance.ModeInfomation == Game.ModeInfo.MatchPlay)       return Screens.MatchPlay;
        if (Singleton<Game>.Instance.ModeInfomation == Game.ModeInfo.Carrier)     return Screens.Career;
        if (Singleton<Game>.Instance.ModeInfomation == Game.ModeInfo.Tournament)     return Screens.TournamentSelect;
		//確認ダイアログから戻るならば、ホール選択へ
		if (Singleton<Game>.Instance.ConfirmationWindowFlg)	return Screens.HoleSelect;
        return Screens.Invalid;
    }

    //コース選択画面で戻るボタンを押した時
    public void CourseSelectScreen_OnBackButtonPressed ()
    {
        Singleton<SoundManager>.Instance.PlaySE ("Cancel");
        // Resetting the mode to MainMenu means Start and GetCurrentOpenScreenType no longer treat
        // the player as being in practice.
        Singleton<Game>.Instance.ModeInfomation = Game.ModeInfo.MainMenu;
        courseSelectScreen.SetActive (false);
        mainMenuScreen.SetActive (true);
        AdMobManager.instance.hideNormal();
    }
    //人造池ボタン
    public void OnCourse0ButtonPressed ()
    {
        // Decide is played here and again inside OnCourseButtonPressed.
        Singleton<SoundManager>.Instance.PlaySE ("Decide");
        OnCourseButtonPressed(0);
    }
    //セルビーナスティック（メット氏選んだ）ボタン
    public void OnCourse1ButtonPressed ()
    {
        Singleton<SoundManager>.Instance.PlaySE ("Decide");
        OnCourseButtonPressed(1);
    }
    /// <summary>
    /// courseIndex is cast straight to CourseTypes, so 0 and 1 must be valid values of that enum;
    /// the hole list starts on page 0.
    /// </summary>
    private void OnCourseButtonPressed (int courseIndex)
    {
        Singleton<SoundManager>.Instance.PlaySE ("Decide");
        courseSelectScreen.SetActive (false);
        holeSelectScreen.SetActive (true);
        var courseSelect = holeSelectScreen.GetComponent<CourseSelect>();
        courseSelect.Open((CourseSelect.CourseTypes)courseIndex);
        courseSelect.ChangePage(0);

    }

    //ホール選択画面で戻るボタンを押した時
    public void HoleSelectScreen_OnBackButtonPressed ()
    {
        Singleton<SoundManager>.Instance.PlaySE ("Cancel");
        holeSelectScreen.SetActive (false);
        courseSelectScreen.SetActive (true);
        courseSelectScreen.GetComponent<CourseSelectScreen>().Open();
    }
    ///　ゲームコースが終了後
    public void OnReturnFromSinglePlay()
    {
        // Opens hole select on the course last played and turns to the page that holds the last
        // played hole.
        courseSelectScreen.SetActive(false);
        mainMenuScreen.SetActive(false);
        holeSelectScreen.SetActive(true);
        var courseSelect = holeSelectScreen.GetComponent<CourseSelect>();
        courseSelect.Open(Singleton<Game>.Instance.CurrentCourseType);

        // The index comes from the last hole's scene name; despite the variable's name, it is a
        // hole index that ChangePageByHoleIndex maps to a page.
        int currentPageIndex = Utility.SceneNameToHoleIndex(Singleton<Game>.Instance.LastPlayHoleSceneName);
        // Change page to current page.
        courseSelect.ChangePageByHoleIndex(currentPageIndex);
        // The banner returns for players without the upgrade.
        if (!Singleton<Game>.Instance.IsUpgrade) {
            AdMobManager.instance.show ();
        }
    }

    //トーナメント選択画面で戻るボタンを押した時
    public void TournamentSelectScreen_OnBackButtonPressed ()
    {
        Singleton<SoundManager>.Instance.PlaySE ("Cancel");
        Singleton<Game>.Instance.ModeInfomation = Game.ModeInfo.MainMenu;
        mainMenuScreen.SetActive (true);
        AdMobManager.instance.hideNormal();
    }

    //プロフィール選択画面で戻るボタンを押した時
    public void ProfileScreen_OnBackButtonPressed ()
    {
        Singleton<SoundManager>.Instance.PlaySE ("Cancel");
        Singleton<Game>.Instance.ModeInfomation = Game.ModeInfo.MainMenu;
        profileScreen.GetComponent<ProfileScreen>().Close();
        mainMenuScreen.SetActive (true);

        // Without the upgrade, this back button shows an interstitial, while the other back
        // buttons hide the banner.
        if (!Singleton<Game>.Instance.IsUpgrade) {
            AdMobInterstitialManager.Instance.show (false);
        }
    }
    
    //対決モード選択画面で戻るボタンを押した時
    public void MatchPlayScreen_OnBackButtonPressed ()
    {
        Singleton<SoundManager>.Instance.PlaySE ("Cancel");
        Singleton<Game>.Instance.ModeInfomation = Game.ModeInfo.MainMenu;
        // The match play screen is closed through its component before the menu is shown.
        matchPlayScreen.GetComponent<MatchPlayScreen>().Close();
        mainMenuScreen.SetActive (true);
        AdMobManager.instance.hideNormal();
    }
    //カーリアーモード選択画面で戻るボタンを押した時
    public void CareerScreen_OnBackButtonPressed ()
    {
        Singleton<SoundManager>.Instance.PlaySE ("Cancel");
        Singleton<Game>.Instance.ModeInfomation = Game.ModeInfo.MainMenu;
        // The career screen is closed the same way, and the mode is reset before the menu appears.
        careerScreen.GetComponent<CareerScreen>().Close();
        mainMenuScreen.SetActive (true);
        AdMobManager.instance.hideNormal();
    }

    /// <summary>
    /// エンドレスExit.
    /// </summary>
    public void ExitTournamentButtonPressed()
    {
        Singleton<SoundManager>.Instance.PlaySE("Decide");
        mainMenuScreen.SetActive(false);
        // The page is reset to 0 only when a FinishIndexGUI is attached, so the exit screen opens
        // on its first page.
        var screen = m_TournamentExit.GetComponent<FinishIndexGUI>();
        if (screen)
        {
            screen.SetCurrentPage(0);
        }
        m_TournamentExit.SetActive(true);
    }
    /// <summary>
    /// エンドレスExitからの戻り.
    /// </summary>
    public void ExitTournamentBackButtonPressed()
    {
        Singleton<SoundManager>.Instance.PlaySE("Cancel");
        mainMenuScreen.SetActive(true);
        m_TournamentExit.SetActive(false);
    }
    /// <summary>
    /// gui.
    /// </summary>
    private void OnGUI()
    {
        // Draws only in debug builds, and only while the main menu is active.
        if (!Debug.isDebugBuild || !mainMenuScreen.activeInHierarchy)
        {
            return;
        }
        // Positions and sizes are multiplied by the resolution scale; the button width grows by 9
        // scaled units per character of its label.
        var gAreaScale = Utility.GetScreenResolutionScale();
        Vector2 gAreaTop = new Vector2(135f, 96f);
        ValueOffsetter gOffset = new ValueOffsetter(gAreaTop.y * gAreaScale.y, 64f * gAreaScale.y);

        string str = "Tournament番号" + debugNo;
        if (GUI.Button(new Rect(gAreaTop.x * gAreaScale.x,
		                        gOffset.GetValueAndOffset(),
		                        str.Length * 9 * gAreaScale.x,
                                64f * gAreaScale.y),
                       str))
        {
            // Wraps from 11 back to 0 (11 → 12 → 0), so debugNo stays within 0 to 11 and offsets
            // every shortcut selection.
            debugNo++;
            if (debugNo >= 12)
            {
                debugNo = 0;
            }
        }
    }
    public void OnPressTournamentShortCutButton0()
    {
        // Shortcut 0 and shortcut 1 below differ only in the number passed and the analytics
        // label.
        OnPressTournamentShortCutButton(0);
		GoogleAnalyticsV3.instance.LogEvent("MainMenu","WorldTournament_01",null,0);
    }
    public void OnPressTournamentShortCutButton1()
    {
        OnPressTournamentShortCutButton(1);
		GoogleAnalyticsV3.instance.LogEvent("MainMenu","WorldTournament_02",null,0);
    }
    /// <summary>
    /// Starts a tournament entry. It computes the tournament slot and round and fires requests for
    /// time, event data and own rank. It then disables the menu colliders and sets the flag that
    /// Update polls; StartTournament finishes the entry after syncing ends.
    /// </summary>
    public void OnPressTournamentShortCutButton(int no)
    {
        // debugNo is 0 unless the debug OnGUI button changed it, so release builds use the number
        // passed in.
        no += debugNo;
        Singleton<Game>.Instance.TournamentSelectNum = no;
        Singleton<SoundManager>.Instance.PlaySE("Decide");
        // Example: with EventCourseDay 25 and no 1 the sum is 26, so the tournament index is 26 %
        // 12 = 2 and the round below is 26 / 12 = 2.
        int nowTournamentIndex = (Singleton<NCMBEventManager>.Instance.EventCourseDay + no) % 12;
        Singleton<Game>.Instance.TournamentRound = (Singleton<NCMBEventManager>.Instance.EventCourseDay + no) / 12;
        Singleton<NCMBEventManager>.Instance.GetNiftyTime();
        // The event id passed to both requests is the same EventCourseDay + no sum used above.
        Singleton<NCMBEventManager>.Instance.GetEventData(Singleton<NCMBEventManager>.Instance.EventCourseDay + no, 5);
        Singleton<NCMBEventManager>.Instance.GetEventOwnRank(Singleton<NCMBEventManager>.Instance.EventCourseDay + no);//大トーナメント順位取得
        tournamentIndex = nowTournamentIndex;
        Singleton<Game>.Instance.TournamentNowSelect = nowTournamentIndex;
        isTournamentButtonPressed = true;
        // Colliders stay disabled until StartTournament or OnButton turns them back on.
        Collider[] childrenCollider = this.mainMenuScreen.transform.GetComponentsInChildren<Collider>();
        foreach (var child in childrenCollider)
        {
            child.enabled = false;
        }
    }
    /// <summary>
    /// Re-enables the menu colliders first, so every early return leaves the menu usable. It then
    /// checks in order: forced update (window 6), outdated version (5), updated event date (1,
    /// after refreshing the sprite), connection error (0) and state 2 (10). The first two checks
    /// apply only without a connection error. Only when all checks pass does it enter tournament
    /// mode.
    /// </summary>
    public void StartTournament()
    {
        Collider[] childrenCollider = this.mainMenuScreen.transform.GetComponentsInChildren<Collider>();
        foreach (var child in childrenCollider)
        {
            child.enabled = true;
        }
        //Err Msg Result NG
        if(!Singleton<NCMBEventManager>.Instance.IsConnectError() && Singleton<NCMBEventManager>.Instance.IsForcedUpdate())
        {
            Singleton<NCMBEventManager>.Instance.OpenErrorWindow(6,null);
            return;
        }
        //Err Msg Result NG
        if(!Singleton<NCMBEventManager>.Instance.IsConnectError() && !Singleton<NCMBEventManager>.Instance.IsLatestVersion())
        {
            Singleton<NCMBEventManager>.Instance.OpenErrorWindow(5,null);
            return;
        }

        MainMenuScreen mainMenuScr = mainMenuScreen.GetComponent<MainMenuScreen>();
        // Reset so the next shortcut press may request an NPC refresh again.
        isNpcUpdate = false;
        // NPCデータが更新されているか確認。ダメならネットワークエラーウィンドウを表示
        if (mainMenuScr.IsUpdatedEventDate())
        {
            mainMenuScr.UpdateTournamentSprite();
            // Err Msg Network 1
            Singleton<NCMBEventManager>.Instance.OpenErrorWindow(1,null);
            return;
        }
        //Err Msg Result NG
        if (Singleton<NCMBEventManager>.Instance.IsConnectError())
        {
            Singleton<NCMBEventManager>.Instance.OpenErrorWindow(0,null);
            return;
        }
        //トーナメント中止
        if(Singleton<NCMBEventManager>.Instance.GetState()==2)
        {
            Singleton<NCMBEventManager>.Instance.OpenErrorWindow(10,null);
            return;
        }

        Singleton<Game>.Instance.ModeInfomation = Game.ModeInfo.Tournament;
        // logflg is restored right after being read, so a false value suppresses the dialog for
        // exactly one start.
        if(logflg)
        {
            m_ModeInfoDialog.openDialog();
        }
        logflg = true;

        // トロフィーカンバンを開く.
        tournamentDetailScreen.Open(tournamentIndex, 0, int.MinValue);


        // Stored so WaitTournamentReturn reopens this same tournament after a game.
        Singleton<Game>.Instance.TournamentNum = tournamentIndex;
        mainMenuScreen.SetActive (false);
    }

    public void OnPressShortCutBackButton()
    {
        Singleton<SoundManager>.Instance.PlaySE ("Cancel");
        Singleton<Game>.Instance.ModeInfomation = Game.ModeInfo.MainMenu;
        mainMenuScreen.SetActive (true);
    }
    public void OnPressEndTournamentBackbutton()
    {
        // Shows the exit GUI without playing a sound or hiding the main menu.
        m_TournamentExit.SetActive(true);
    }

    /// <summary>
    /// 決定ボタン押下処理
    /// </summary>
    public void OnOkButtonPressed()
    {
        Singleton<SoundManager>.Instance.PlaySE("Decide");

        // シーン遷移1回の処理
        isOkButtonPressed = true;
    }

    /// <summary>
    /// ゲーム開始待ち処理
    /// </summary>
    private IEnumerator WaitGameStart()
    {
        // 決定ボタンが押されるまで
        while (true)
        {
            // Polls once per frame until OnOkButtonPressed sets the flag.
            if (isOkButtonPressed)
            {
                break;
            }

            yield return 0;
        }
        // Cleared before GameStart, so a later wait needs a new press.
        isOkButtonPressed = false;
        Singleton<Game>.Instance.GameStart();
        AdmobRectangleManager.Instance.ReserveFlag = true;

    }
}
