/*
 * Runs the practice-mode hole selection screen. Start tags every hole of both courses with its
 * course and index and registers it with the Game singleton. Open picks a course's hole list, and
 * ChangePage fills the fixed row of windows for one page. Touching a window writes the chosen hole
 * into Game and shows the mode window; the solo or NPC button then runs MemberScene, which hides
 * the course sheets, loads the hole scene additively and opens equipment confirmation. StartGame
 * then either starts play or prepares the NPC displays, and ReturnPlayerSelect runs ReturnScene to
 * unload the hole scene and restore this screen.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System;
using System.Collections;
using System.Collections.Generic;

public class CourseSelect : MonoBehaviour
{
    [SerializeField]
    OwnCompanyAdsCirculation ownCompanyAds;
    [SerializeField]
    private MainMenuManager mainMenuManager;
    //--------state----------------
    [SerializeField]
    private GameObject memberScreen;
    [SerializeField]
    private DisplayUserInfo[] npcDisplay;
    [SerializeField]
    private YardTable yardTable;
    [SerializeField]
    private CourseInfoWindow[] windows;
    /// <summary>
    /// Set by Open and read by ChangePage and the touch handlers, so Open must run before any of
    /// them.
    /// </summary>
    private CourseTypes currentCourseType;
    private HoleInfo[] currentCourseInfos;
    private int currentPage;
    [SerializeField]
    private tk2dSprite nextPageButton;
    [SerializeField]
    private tk2dSprite prevPageButton;
    /// <summary>
    /// Bounds for page cycling in NextPage and PrevPage; these do not depend on maxPage, which Open
    /// computes from the hole count.
    /// </summary>
    private const int MaxPages = 6;
    private const int MinPages = 0;
    private int maxPage;

    [Tooltip("コースごとのサムネイル画像ファイル名のベース（末尾にホール番号とかつけて完成するもの）。コース数分必要")]
    [SerializeField]
    private string[] baseSpriteNames;

    [SerializeField]
    private GameObject selectPracticeModeWindow;
    [SerializeField]
    private GameObject equipmentConfirmationWindow;

    public enum CourseTypes
    {
        Zero = 0,
        One,
        /// <summary>
        /// Num is the number of courses (2), not a selectable course.
        /// </summary>
        Num,
    }


    [SerializeField]
    private GameObject[] Course;
    /// <summary>
    /// Every Transform under this object, including its own, cached in Start for ReturnPlayerSelect
    /// and ReturnScene to toggle.
    /// </summary>
    private Transform[] children;

    //選択対象番号
    private int selectMember = 0;
    /// <summary>
    /// 0 for solo play, 1 for play with NPCs; MemberScene passes it to EquipmentConfirmation, which
    /// copies it into selectMember for StartGame.
    /// </summary>
    private int selectMemberStack = 0;

    /// <summary>
    /// Name of the hole scene loaded additively by MemberScene, kept so ReturnScene can unload it.
    /// </summary>
    private string screenName;

    /// <summary>
    /// Shuffled in place by WithNpcPlay and never reset, so each shuffle starts from the previous
    /// order.
    /// </summary>
    private int[] randArray = new int[] { 0, 1, 2 };

    private void Start()
    {
        children = this.GetComponentsInChildren<Transform>();//子要素を全てとる

        HoleInfo[] course0HoleInfos = yardTable.Course0Infos;
        HoleInfo[] course1HoleInfos = yardTable.Course1Infos;

        // StageNo is the index within its own course, so both courses number their holes from 0.
        for (int i = 0; i < course0HoleInfos.Length; i++)
        {
            course0HoleInfos[i].CourseType = CourseTypes.Zero;
            course0HoleInfos[i].StageNo = i;
            Singleton<Game>.Instance.AddBallCourseList(course0HoleInfos[i]);
        }
        for (int i = 0; i < course1HoleInfos.Length; i++)
        {
            course1HoleInfos[i].CourseType = CourseTypes.One;
            course1HoleInfos[i].StageNo = i;
            Singleton<Game>.Instance.AddBallCourseList(course1HoleInfos[i]);
        }
    }

    //指定したコースを開く
    public void Open(CourseTypes classType)
    {


        // Any other value, such as Num, leaves currentCourseInfos as it was.
        switch (classType)
        {
            case CourseTypes.Zero:
                currentCourseInfos = yardTable.Course0Infos;
                break;
            case CourseTypes.One:
                currentCourseInfos = yardTable.Course1Infos;
                break;
        }
        currentCourseType = classType;
        // Reopens on the page holding the stored stage: with 3 windows and StageNo 7, page is 7 /
        // 3 = 2.
        currentPage = Singleton<Game>.Instance.StageNo / windows.Length;
        // Ceiling division: 18 holes over 3 windows gives 6 pages, 10 holes gives 3 + 1 = 4.
        maxPage = currentCourseInfos.Length / windows.Length + ((currentCourseInfos.Length % windows.Length) > 0 ? 1 : 0);

        gameObject.SetActive(true);
        ChangePage(currentPage);

        //コースタイプとそのコースの選択中のホール番号を記憶しておく
        Singleton<Game>.Instance.StageCourseNum = (int)classType;
    }

    public void ChangePageByHoleIndex(int holeIndex)
    {
        // Integer division picks the page: with 3 windows, hole 5 is on page 1.
        int page = holeIndex / windows.Length;
        ChangePage(page);
    }

    public void ChangePage(int page)
    {
        for (int i = 0; i < windows.Length; i++)
        {
            // Window 2 on page 1 with 3 windows maps to hole index 5, shown to the player as stage
            // 6.
            int index = i + page * windows.Length;
            // Windows past the end of the list are hidden, so the last page may show fewer holes.
            if (index >= currentCourseInfos.Length)
            {
                windows[i].gameObject.SetActive(false);
                continue;
            }
            windows[i].gameObject.SetActive(true);

            windows[i].SetStageNo(index + 1);
            windows[i].SetSinglePlayClearRank(Singleton<Game>.Instance.GetClearRank(currentCourseType, index));
            // Holes at or beyond Golf2Define.HoleNum get no new thumbnail. Otherwise the name is
            // the course's base plus a two-digit index, so index 4 appends "04".
            if (index < Golf2Define.HoleNum)
            {
                int courseNum = (int)currentCourseType;
                windows[i].SetThumbnail(baseSpriteNames[courseNum] + string.Format("{0:D2}", index));
            }
            // With IsUpgrade set, every hole shows as unlocked, whatever the per-stage state.
            if (Singleton<Game>.Instance.IsUpgrade)
            {
                windows[i].SetIsUnlock(true);
            }
            else
            {
                windows[i].SetIsUnlock(Singleton<Game>.Instance.IsUnlockStage(currentCourseType, index));
            }
        }

        currentPage = page;
    }

    public void TouchWindowPublic(int stageIndex)
    {
        // Takes a hole index, not a window index, and restores the page stored in Game by
        // TouchWindow. It then goes straight to MemberScene, with Game's existing PracticeNpcFlg
        // choosing solo or NPC play.
        currentPage = Singleton<Game>.Instance.HoleSelectScreen_LastOpenedPageIndex;

        int holeIndex = stageIndex;

        Singleton<Game>.Instance.GameMode = GameModes.Practice;
        Singleton<Game>.Instance.StageNo = holeIndex;
        Singleton<Game>.Instance.PlayerNo = Singleton<Game>.Instance.PlayerData.CurrentUseCharacterGender;
        Singleton<Game>.Instance.FirstCameraNo = 0;
        Singleton<Game>.Instance.CurrentCourseType = currentCourseType;
        Singleton<Game>.Instance.CurrentHoleIndex = holeIndex;
        Singleton<Game>.Instance.StartHoleIndex = holeIndex;
        Singleton<Game>.Instance.PlayerOderIndex = 0;
        Singleton<Game>.Instance.InitializeHoleList(currentCourseInfos);
        // Count and max one apart limit the run to this single hole; MemberScene loads
        // holeList[ContinuityHoleCount].
        Singleton<Game>.Instance.ContinuityHoleCount = holeIndex;
        Singleton<Game>.Instance.ContinuityHoleMax = holeIndex + 1;

        SceneName sceneName = new SceneName(currentCourseInfos[holeIndex].SceneName);

        selectPracticeModeWindow.SetActive(true);

        // Both branches keep the flag's value; only selectMemberStack differs, 0 for solo and 1
        // for NPCs.
        if (Singleton<Game>.Instance.PracticeNpcFlg == false)
        {
            Singleton<Game>.Instance.PracticeNpcFlg = false;
            Singleton<SoundManager>.Instance.PlaySE("Decide");
            selectMemberStack = 0;
        }
        else
        {
            Singleton<Game>.Instance.PracticeNpcFlg = true;
            Singleton<SoundManager>.Instance.PlaySE("Decide");
            selectMemberStack = 1;
        }

        StartCoroutine("MemberScene");
    }


    /// <summary>
    /// Stores the current page in Game so that TouchWindowPublic can later restore it.
    /// </summary>
    private void TouchWindow(int windowIndex)
    {
        Singleton<SoundManager>.Instance.PlaySE("Decide");
        Singleton<Game>.Instance.HoleSelectScreen_LastOpenedPageIndex = currentPage;

        // Window index plus page offset gives the hole index, as in ChangePage.
        int holeIndex = windowIndex + currentPage * windows.Length;

        Singleton<Game>.Instance.GameMode = GameModes.Practice;
        Singleton<Game>.Instance.StageNo = holeIndex;
        Singleton<Game>.Instance.PlayerNo = Singleton<Game>.Instance.PlayerData.CurrentUseCharacterGender;
        Singleton<Game>.Instance.FirstCameraNo = 0;
        Singleton<Game>.Instance.CurrentCourseType = currentCourseType;
        Singleton<Game>.Instance.CurrentHoleIndex = holeIndex;
        Singleton<Game>.Instance.StartHoleIndex = holeIndex;
        Singleton<Game>.Instance.PlayerOderIndex = 0;
        Singleton<Game>.Instance.InitializeHoleList(currentCourseInfos);
        Singleton<Game>.Instance.ContinuityHoleCount = holeIndex;
        Singleton<Game>.Instance.ContinuityHoleMax = holeIndex + 1;

        SceneName sceneName = new SceneName(currentCourseInfos[holeIndex].SceneName);

        selectPracticeModeWindow.SetActive(true);
    }

    /// <summary>
    /// Parameterless entry points for windows 0 to 2.
    /// </summary>
    private void TouchWindow0()
    {
        TouchWindow(0);
        Singleton<SoundManager>.Instance.PlaySE("Decide");
    }

    private void TouchWindow1()
    {
        TouchWindow(1);
        Singleton<SoundManager>.Instance.PlaySE("Decide");
    }

    private void TouchWindow2()
    {
        TouchWindow(2);
        Singleton<SoundManager>.Instance.PlaySE("Decide");
    }

    /// <summary>
    /// Hides this screen and the mode window, then shows confirmation with this object set as its
    /// StateTransition.
    /// </summary>
    private void EquipmentConfirmation(int No)
    {
        selectMember = No;
        gameObject.SetActive(false);

        selectPracticeModeWindow.SetActive(false);
        equipmentConfirmationWindow.SetActive(true);
        equipmentConfirmationWindow.GetComponent<ConfirmationManager>().StateTransition = this.gameObject;
    }

    public void OnPressSinglePlayButton()
    {
        // 広告予約
        if (AdmobRectangleManager.Instance) { AdmobRectangleManager.Instance.ReserveFlag = true; }

        // GAログ
        GoogleAnalyticsV3.instance.LogEvent("Practice", "Play_by_oneself", null, 0);

        // Solo play: the flag and selectMemberStack are both cleared before the fade and
        // MemberScene.
        Singleton<Game>.Instance.PracticeNpcFlg = false;
        Singleton<SoundManager>.Instance.PlaySE("Decide");
        selectMemberStack = 0;

        AdMobManager.instance.hideNormal();
        Singleton<Fade>.Instance.FadeOut();
        StartCoroutine("MemberScene");
    }

    public void StartGame()
    {
        Singleton<SoundManager>.Instance.PlaySE("Decide");
        // 0 starts the game at once, 1 goes through WithNpcPlay, and any other value does nothing.
        switch (selectMember)
        {
            case 0:
                Singleton<Game>.Instance.GameStart();
                AdmobRectangleManager.Instance.ReserveFlag = true;
                break;
            case 1:
                WithNpcPlay();
                break;
        }
    }

    public void OnPressWithNpcPlayButton()
    {
        // 広告予約
        if (AdmobRectangleManager.Instance) { AdmobRectangleManager.Instance.ReserveFlag = true; }

        // GAログ
        GoogleAnalyticsV3.instance.LogEvent("Practice", "Play_by_3", null, 0);

        // NPC play: the flag is set and selectMemberStack becomes 1, which StartGame later routes
        // to WithNpcPlay.
        Singleton<Game>.Instance.PracticeNpcFlg = true;
        Singleton<SoundManager>.Instance.PlaySE("Decide");
        selectMemberStack = 1;

        AdMobManager.instance.hideNormal();
        Singleton<Fade>.Instance.FadeOut();
        StartCoroutine("MemberScene");
    }

    /// <summary>
    /// Resets practice scores and hands this screen, the mode window, the confirmation window and
    /// the member screen to MemberWaitAnimation, with waitFlag set. It then fills and orders the
    /// NPC displays and starts the game wait on mainMenuManager.
    /// </summary>
    private void WithNpcPlay()
    {
        Singleton<ScoreManager>.Instance.InitPracticeScore();
        Singleton<NCMBEventManager>.Instance.AddSyncConnectingCount_Load(1);
        equipmentConfirmationWindow.GetComponent<MemberWaitAnimation>().oldTrans = this.gameObject;
        equipmentConfirmationWindow.GetComponent<MemberWaitAnimation>().oldTrans2 = selectPracticeModeWindow;
        equipmentConfirmationWindow.GetComponent<MemberWaitAnimation>().oldTrans3 = equipmentConfirmationWindow;
        equipmentConfirmationWindow.GetComponent<MemberWaitAnimation>().mainTrans = memberScreen;
        equipmentConfirmationWindow.GetComponent<MemberWaitAnimation>().waitFlag = true;
        equipmentConfirmationWindow.GetComponent<ConfirmationManager>().StopModel();

        List<ScoreManager.ScoreInfo> npcScore = Singleton<ScoreManager>.Instance.GetNpcScore();

        //NpcDataをセットする
        for (int i = 0; i < Golf2Define.HoleMember - 1; i++)
        {
            // One display slot per NPC, HoleMember - 1 in all, so npcDisplay needs at least that
            // many entries.
            NpcDataTable.NpcData tmpNpcdata = Singleton<ScoreManager>.Instance.GetPlayerMemberNpcData(i);

            npcDisplay[i].SetInfo(tmpNpcdata, i);
        }

        int m;
        int v;
        int tmp;
        int mABC;


        // Fisher-Yates shuffle from the last slot down. With m = 3 it swaps slot 2 with a random
        // slot from 0 to 2, then with m = 2 it swaps slot 1 with slot 0 or 1. Random.Range's
        // integer upper bound is exclusive, and each pass reseeds Unity's generator from the
        // clock.
        for (m = randArray.Length; m > 1; m--)
        {

            DateTime time = System.DateTime.Now;
            UnityEngine.Random.seed = time.Hour * 60 + DateTime.Now.Minute + DateTime.Now.Second + DateTime.Now.Millisecond;


            v = UnityEngine.Random.Range(0, m);

            tmp = randArray[m - 1];
            randArray[m - 1] = randArray[v];
            randArray[v] = tmp;
        }

        for (mABC = 0; mABC < Golf2Define.HoleMember - 1; mABC++)
        {
            // Each display gets its own slot index and the same shuffled order.
            npcDisplay[mABC].SetComparisonAnime(mABC, randArray);
            npcDisplay[mABC].CameraActive(false);
        }


        equipmentConfirmationWindow.GetComponent<MemberWaitAnimation>().npcDisplay = npcDisplay;

        // Touch stays disabled while WaitGameStart runs on mainMenuManager's object rather than
        // this one.
        Singleton<Fade>.Instance.DisableTouch();
        mainMenuManager.StartCoroutine("WaitGameStart");
    }

    public void ReturnPlayerSelect()
    {
        Singleton<Fade>.Instance.FadeOut();
        // Matches by name, so this object and any child with the same name stay active.
        for (int i = 0; i < children.Length; i++)
        {
            if (children[i].name != this.transform.name)
            {
                children[i].gameObject.SetActive(false);
            }
        }

        // This object must be active for StartCoroutine to run ReturnScene.
        this.gameObject.SetActive(true);
        StartCoroutine("ReturnScene");
    }

    private IEnumerator MemberScene()
    {
        // CourseIntroduction stays true until ReturnScene clears it; MemberIntroduction is cleared
        // once the hole scene is up.
        Singleton<Game>.Instance.CourseIntroduction = true;
        Singleton<Game>.Instance.MemberIntroduction = true;

        //各ボタンなどのコース選択画面
        yield return new WaitForSeconds(0.5f);
        for (int i = 0; i < Course.Length; i++)	//コース選択画面（CourseSheet）
        {
            Course[i].gameObject.SetActive(false);
        }
        //各ホール画面追加の基とする
        string name = Singleton<Game>.Instance.holeList[Singleton<Game>.Instance.ContinuityHoleCount].GetSceneName();

        name = Singleton<CourseSelectManager>.Instance.rewriteSceneName(name);
        // 再生終了後の復帰用
        screenName = name;

        // Loaded additively so the menu scene stays loaded underneath; the name passes through
        // CourseSelectManager first and is stored for unloading.
        SceneManager.LoadScene(name, LoadSceneMode.Additive);

    

        yield return new WaitForSeconds(0.5f);

        Singleton<Fade>.Instance.FadeIn();

        Singleton<Game>.Instance.MemberIntroduction = false;

        EquipmentConfirmation(selectMemberStack);
    }

    private IEnumerator ReturnScene()
    {
        yield return new WaitForSeconds(0.5f);

        // Unloads the hole scene, then waits before restoring the course sheets and every child.
        SceneManager.UnloadScene(screenName);

        Singleton<Game>.Instance.CourseIntroduction = false;

        yield return new WaitForSeconds(0.5f);
        for (int i = 0; i < Course.Length; i++)
        {
            Course[i].gameObject.SetActive(true);
        }

        for (int i = 0; i < children.Length; i++)
        {
            children[i].gameObject.SetActive(true);
        }
        // Reactivating every child also showed the hidden windows, so ChangePage reapplies each
        // window's shown or hidden state.
        ChangePage(currentPage);

        selectPracticeModeWindow.SetActive(true);

        Singleton<Fade>.Instance.FadeIn();
    }

    public void CloseModeWindow()
    {
        Singleton<SoundManager>.Instance.PlaySE("Cancel");
        selectPracticeModeWindow.SetActive(false);
    }

    private void TouchTutorial()
    {
        Singleton<Game>.Instance.IsTutorial = true;
        Singleton<Game>.Instance.LoadNextScene("tutorial");
    }

    private void NextPage()
    {
        Singleton<SoundManager>.Instance.PlaySE("Decide");

        YardTable yardTable = Utility.FindYardTable();
        int numTable = yardTable.NumTableElements((int)currentCourseType) - 1;

        int ChangePageNum = Mathf.Min(numTable, currentPage - 1);

        // Wraps from the last fixed page back to the first: page 5 goes to 0, whatever the
        // course's hole count.
        currentPage = ((MaxPages > (currentPage + 1)) ? currentPage + 1 : MinPages);
        ChangePage(currentPage);
    }

    private void PrevPage()
    {
        Singleton<SoundManager>.Instance.PlaySE("Decide");
        // Wraps backward: page 0 goes to MaxPages - 1, which is 5.
        currentPage = ((MinPages <= (currentPage - 1)) ? currentPage - 1 : MaxPages - 1);
        int changePageNum2 = Mathf.Max(MinPages, currentPage);
        ChangePage(changePageNum2);
    }
}
