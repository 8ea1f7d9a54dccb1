/*
 * Drives the in-game GUI during a round. It shows and hides the main, idle, pause,
 * hole-introduction and snapshot panels. It passes pause and retire choices on to the
 * StageFlowBase, Game, ScoreCardManager and DependencyProc singletons, and reserves AdMob ads
 * around retries and quits. OpenClearTarget opens the clear-target banner; it closes either at
 * once, when start animations are skipped, or after CloseClearTarget's two-second delay, and in
 * both cases the closing starts the game-start animation on the player's ProductionManager.
 * SetVisibleMainGUIFixIN and SetVisibleMainGUIFixOut share two lists and must be called in that
 * order to hide and then restore the main GUI.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class InGameGUIManager : Singleton<InGameGUIManager>
{
    [SerializeField]
    private GuiOffsetterByAdMob guiOffsetterByAdMob;
    [SerializeField]
    private GameObject snapShotGUI;
    [SerializeField]
    private GameObject snapOkButton;
    [SerializeField]
    private GameObject snapShareButton;
    [SerializeField]
    private GameObject snapLogo;
    [SerializeField]
    private GameObject idleGUI;
    [SerializeField]
    private PauseMenu pauseGUI;
    [SerializeField]
    private GameObject lookdownGUI;
    [SerializeField]
    private ShotAreaButton shotArea;
    [SerializeField]
    private NumberCounter shotsNumbers;
    [SerializeField]
    private GameLimitNumbers gameLimitNumbers;
    [SerializeField]
    private GameObject pauseButton;
    [SerializeField]
    private GameObject mainGUI;
    [SerializeField]
    private GameObject touchCover;
    [SerializeField]
    private GameObject clearTarget;
    [SerializeField]
    private GameObject[] LimitNum;
    [SerializeField]
    private GameObject holeIntroductionGui;
    /// <summary>
    /// PlayerPlayerProductionManager reads index 0 as the player's ProductionManager;
    /// GetProductionManager returns any entry by index.
    /// </summary>
    [SerializeField]
    private ProductionManager[] productionManagers;
    [SerializeField]
    private GameObject monitorGuiCamera;
    public HoleInfoGuiManager m_ShotInfo;

    public float StartDispMonitorTime = 0.5f;
    public float NpcShotStartTime = 0.5f;

    /// <summary>
    /// ShowPauseMenu sets this when pausing outside the player's turn; ClosePauseMenu clears it
    /// only when it is the player's turn.
    /// </summary>
    public bool pauseCpuFlg;

    /// <summary>
    /// SnapshotGameObjectLink stores this, and OnPressShareButton passes it to SnapCheckShare.
    /// </summary>
    private bool finalResultFlag;

    /// <summary>
    /// OnQuitButtonPressed indexes these by game mode: 0 Practice, 1 Career, 2 MatchPlay, 3 any
    /// other mode.
    /// </summary>
    private string[] mMessageName = new string[] { "Absence_Practice", "Absence_Career", "Absence_MatchPlay", "Absence_Tournament" };
    private const string mPracticeRetireMessage = "プラクティスを途中でやめますか？";
    private const string mCarrierRetireMessage = "途中で棄権すると、\nプレイデータは削除されます。\nキャリアを途中で棄権しますか？";
    private const string mTournamentRetireMessage = "途中で棄権すると、\nプレイデータは削除されます。\nトーナメントを途中で棄権しますか？";
    private const string mMatchPlayRetireMessage = "途中で棄権すると、\nプレイデータは削除されます。\nマッチプレイを途中で棄権しますか？";
    public GameObject m_AbsenceGUI;
    public Text m_RetireText;
    public TrainPutter m_TrainPutter;

    // Use this for initialization
    void Start() {
        // The ad-banner offset is applied first. A GameMode still at None becomes Practice, so
        // mode checks such as the retire-message lookup do not fall into their final else branch.
        guiOffsetterByAdMob.Execute();
        if (Singleton<Game>.Instance.GameMode == GameModes.None)
            Singleton<Game>.Instance.GameMode = GameModes.Practice;
    }
    /// <summary>
    /// Filled by SetVisibleMainGUIFixIN and replayed by SetVisibleMainGUIFixOut. Entries are
    /// removed once FixOut has replayed them.
    /// </summary>
    private List<GameObject> OnObject = new List<GameObject>();
    /// <summary>
    /// Holds children of the Idle window hidden by SetVisibleMainGUIFixIN; FixOut restores and
    /// clears it together with OnObject.
    /// </summary>
    private List<GameObject> OnIdleObject = new List<GameObject>();
    // Update is called once per frame
    void Update() {

        // Shot info is refreshed every frame while m_ShotInfo is assigned, except during course
        // introduction, which OnRetryButtonPressedSub switches on.
        if (m_ShotInfo && !Singleton<Game>.Instance.CourseIntroduction)
            m_ShotInfo.setShotInfo();
    }
    public enum LanguageType
    {
        Japanese,
        English,
    }

    /// <summary>
    /// The idle GUI and the shot area share one visibility flag here; SetVisibleShotArea toggles
    /// the shot area alone.
    /// </summary>
    public void SetVisibleIdle(bool visible)
    {
        idleGUI.SetActive(visible);
        shotArea.gameObject.SetActive(visible);
    }

    public void SetVisibleShotArea(bool visible, bool preJitCompileOnly)
    {
        if (preJitCompileOnly)
            return;
        shotArea.gameObject.SetActive(visible);
    }

    public enum LimitLanguage
    {
        Japanese,
        English,
    }


    /// <summary>
    /// Builds the mission sprite name and the counter root name from the limit type and language.
    /// For example, Stroke in Japanese gives the sprite game_moji_stroke_jp and the root
    /// LimitNum_jp, and any other limit type uses time. Every language other than Japanese takes
    /// the English branch.
    /// </summary>
    public void OpenClearTarget(StageFlowBase.LimitType limitType, int limitNum)
    {
        string limitSpriteName = "game_moji_";
        string limitObjectRoot = "LimitNum";
        switch (limitType)
        {
            case StageFlowBase.LimitType.Stroke:
                limitSpriteName += "stroke";
                break;
            default:
                limitSpriteName += "time";
                break;
        }
        if (LanguageManager.Instance.inLanguage == SystemLanguage.Japanese)
        {
            limitSpriteName += "_jp";
            limitObjectRoot += "_jp";
            // LimitNum is indexed by LimitLanguage, so element 0 must be the Japanese root and
            // element 1 the English one, each with a MissionText child carrying a tk2dSprite.
            LimitNum[(int)LimitLanguage.Japanese].SetActive(true);

            tk2dSprite missionText =
                LimitNum[(int)LimitLanguage.Japanese].transform.Find("MissionText").GetComponent<tk2dSprite>();
            missionText.SetSprite(limitSpriteName);
        }
        else
        {
            limitSpriteName += "_en";
            limitObjectRoot += "_en";
            LimitNum[(int)LimitLanguage.English].SetActive(true);
            tk2dSprite missionText =
                LimitNum[(int)LimitLanguage.English].transform.Find("MissionText").GetComponent<tk2dSprite>();
            missionText.SetSprite(limitSpriteName);
        }

        // The counter is found under clearTarget by the root name built above, so clearTarget
        // needs children LimitNum_jp and LimitNum_en, each with a NumberCounter.
        NumberCounter limitNumCounter =
            clearTarget.transform.Find(limitObjectRoot).GetComponent<NumberCounter>();
        limitNumCounter.SetNum(limitNum);

        Vector2 endPos = Vector2.one;
        FallBouncingAnimation fallBouncingAnimation =
            clearTarget.GetComponent<FallBouncingAnimation>();
        fallBouncingAnimation.StartAnimation(endPos);
        clearTarget.SetActive(true);

        // When start animations are skipped, the banner is hidden at once and the game-start
        // animation begins; otherwise it stays until CloseClearTarget's delay ends.
        if (Singleton<DebugManager>.Instance.DebugParams.SkipGameStartAnimations)
        {
            OnClearTargetAnimationEnd();
        }
    }

    public void ShowPauseMenu()
    {

        // Pausing during another player's turn stops that turn's start animation and records the
        // interruption in pauseCpuFlg.
        if (!Singleton<StageFlowBase>.Instance.PlayerPlayer.IsTurnPlayer)
        {
            Singleton<StageFlowBase>.Instance.PlayerPlayer.ProductionManager_.TurnStartAnimation_.Deactivate();
            pauseCpuFlg = true;
        }
        Singleton<SoundManager>.Instance.PlaySE("Decide");
        mainGUI.SetActive(false);
        Singleton<ScoreCardManager>.Instance.OpenScoreCardPause();
        Singleton<Game>.Instance.IsPause = true;
    }

    public void ClosePauseMenu()
    {
        Singleton<SoundManager>.Instance.PlaySE("Cancel");
        mainGUI.SetActive(true);
        Singleton<ScoreCardManager>.Instance.CloseAll();
        Singleton<Game>.Instance.IsPause = false;


        // Outside the player's turn, play resumes by handing the latest addressed player to
        // IdleNextPlayer; on the player's own turn only the flag is cleared.
        if (!Singleton<StageFlowBase>.Instance.PlayerPlayer.IsTurnPlayer)
        {
            PlayerKanrenMatomari playKanren = Singleton<DependencyProc>.Instance.LatestAddressedPlayer;
            Singleton<DependencyProc>.Instance.IdleNextPlayer(playKanren, null);

        }
        else
        {
            pauseCpuFlg = false;
        }
    }


    public void CloseLookdown()
    {
    }

    public void OpenClubSelectMenu()
    {
    }

    public void CloseClubSelectMenu()
    {
    }

    public void CloseClearTarget()
    {
        // The coroutine is started by its string name, so renaming ClearTargetCoroutine would
        // break this call without a compile error.
        StartCoroutine("ClearTargetCoroutine");
    }

    void OnClearTargetAnimationEnd()
    {
        clearTarget.SetActive(false);
        PlayerPlayerProductionManager.GameStartAnimation();
    }

    IEnumerator ClearTargetCoroutine()
    {
        yield return new WaitForSeconds(2.0f);
        OnClearTargetAnimationEnd();
    }

    public void OpenClubSelectHelp()
    {
    }

    public void SetVisibleSpinControlle(bool visible)
    {
    }

    public ShotAreaButton ShotArea
    {
        get
        {
            return shotArea;
        }
    }

    //残りストローク数の設定
    public void SetShotsNum(int num)
    {
        shotsNumbers.SetNum(num);
    }

    public void SetShotsNumActive(bool active)
    {
        shotsNumbers.gameObject.SetActive(active);
    }

    #region GameLimitNumbers

    public void SetVisibleGameLimit(bool active)
    {
        gameLimitNumbers.gameObject.SetActive(active);
    }

    public void SetGameLimitType(StageFlowBase.LimitType limitType)
    {
        gameLimitNumbers.SetLimitType(limitType);
    }

    public void SetGameLimitTime(float time)
    {
        gameLimitNumbers.SetTime(time);
    }

    public void SetGameLimitStroke(int num)
    {
        gameLimitNumbers.SetStroke(num);
    }

    #endregion

    public void SetVisiblePauseButton(bool visible)
    {
        pauseButton.SetActive(visible);
    }

    public void OnStartHoleIntroduction()
    {
        Singleton<InGameGUIManager>.Instance.SetCanTouch(true);

    }

    public void OnEndHoleIntroduction()
    {
        Singleton<InGameGUIManager>.Instance.SetCanTouch(false);
    }

    public void SetVisibleMainGUI(bool visible)
    {
        mainGUI.SetActive(visible);
    }

    /// <summary>
    /// Hides every active child of mainGUI except the one named Idle, then every active child of
    /// Idle except Debug_ParabolaTrailWithBlur, and records each hidden object for
    /// SetVisibleMainGUIFixOut. mainGUI must have a child named Idle, because idleWindow is
    /// dereferenced after the first loop. Objects that were already inactive are not recorded, so
    /// FixOut leaves them hidden.
    /// </summary>
    public void SetVisibleMainGUIFixIN()
    {
        GameObject idleWindow = null;
        foreach (Transform childTransform in mainGUI.transform)
        {
            if (childTransform.name != "Idle"&&childTransform.gameObject.activeInHierarchy)
            {
                childTransform.gameObject.SetActive(false);
                OnObject.Add(childTransform.gameObject);
            }
            else if (childTransform.name == "Idle")
            {
               idleWindow= childTransform.gameObject;
            }
        }

        foreach (Transform childTransform in idleWindow.transform)
        {
            if (childTransform.gameObject.activeInHierarchy)
            {

                if (childTransform.name != "Debug_ParabolaTrailWithBlur")
                {
                    childTransform.gameObject.SetActive(false);
                    OnIdleObject.Add(childTransform.gameObject);
                }
                else {
                    childTransform.gameObject.SetActive(true);
                }
            }
        }
    }

    /// <summary>
    /// Re-enables only what FixIN recorded, then empties both lists so the next FixIN starts fresh.
    /// Without a prior FixIN, the call does nothing.
    /// </summary>
    public void SetVisibleMainGUIFixOut()
    {
        for (int i = 0; i < OnObject.Count; i++)
                OnObject[i].SetActive(true);
        for (int j = 0; j < OnIdleObject.Count; j++)
            OnIdleObject[j].SetActive(true);
        OnObject.Clear();
        OnIdleObject.Clear();

    }

    /// <summary>
    /// Opening also calls Open on the introduction manager and sets touch through
    /// OnStartHoleIntroduction; closing goes through OnEndHoleIntroduction.
    /// </summary>
    public void SetVisibleHoleIntroductionGui(bool visible)
    {
        holeIntroductionGui.SetActive(visible);
        if (visible)
        {
            holeIntroductionGui.GetComponent<HoleIntroductionGuiManager>().Open();
            Singleton<InGameGUIManager>.Instance.OnStartHoleIntroduction();
        }
        else
            Singleton<InGameGUIManager>.Instance.OnEndHoleIntroduction();

    }

    public void HoleIntroductionWindSet(int windLevel)
    {
        holeIntroductionGui.GetComponent<HoleIntroductionGuiManager>().WindSet(windLevel);
    }

    /// <summary>
    /// The flag is inverted: allowing touch hides touchCover, and disallowing touch shows it.
    /// </summary>
    public void SetCanTouch(bool val)
    {
        touchCover.SetActive(!val);
    }

    /// <summary>
    /// This method and OnEndScoreCardPause mirror each other: this one blocks touch and hides the
    /// main GUI, and the other deactivates the ScoreCardManager object and restores both.
    /// </summary>
    public void OnPressScoreCard()
    {

        SetCanTouch(false);
        SetVisibleMainGUI(false);
    }

    public void OnEndScoreCardPause()
    {
        Singleton<ScoreCardManager>.Instance.gameObject.SetActive(false);
        SetVisibleMainGUI(true);
        SetCanTouch(true);
    }

    void OnRetryButtonPressed()
    {
        Singleton<SoundManager>.Instance.PlaySE("Decide");

        // An interstitial is reserved unless the game is upgraded or one-shot retry is on; the
        // retry itself then runs immediately.
        if (!Singleton<Game>.Instance.IsUpgrade
            && !Singleton<DebugManager>.Instance.DebugParams.RetryOneShot)
        {
            //広告マネージャに、動画か記録画面広告再生のフラグを立てる。
            AdMobInterstitialManager.Instance.ReserveFlag = true;
        }
        OnRetryButtonPressedSub();

    }

    /// <summary>
    /// Polls once per frame until the interstitial stops showing, waits one more frame, then runs
    /// the retry.
    /// </summary>
    IEnumerator WaitOnRetryButtonPressed()
    {
        while (AdMobInterstitialManager.Instance.Showing)
        {
            yield return new WaitForEndOfFrame();
        }
        yield return new WaitForEndOfFrame();
        OnRetryButtonPressedSub();
        yield return null;
    }

    private void OnRetryButtonPressedSub()
    {
        // Setting CourseIntroduction stops Update from refreshing the shot info.
        Singleton<Game>.Instance.CourseIntroduction = true;

        // GameObject.Find returns only an active object named Face, which is hidden if one is
        // found.
        GameObject obj = GameObject.Find("Face");
        if (obj)
        { obj.SetActive(false); }


        // One-shot retry undoes the pause state itself before replaying a single shot; the normal
        // path restarts the whole stage.
        if (Singleton<DebugManager>.Instance.DebugParams.RetryOneShot)
        {
            mainGUI.SetActive(true);
            Singleton<ScoreCardManager>.Instance.CloseAll();
            Singleton<Game>.Instance.IsPause = false;
            Singleton<StageFlowBase>.Instance.RetryOneShot();
        }
        else
        {
            Singleton<StageFlowBase>.Instance.Restart();
        }
        //リセット後、長方形広告を再チェック


        AdmobRectangleManager.Instance.ReserveFlag = true;
    }

    /// <summary>
    /// Picks the retire text by game mode and language, then shows the absence dialog; for example,
    /// Career in Japanese loads Text/jp/Absence_Career. Resources.Load returns null for a missing
    /// path, so each of these text assets must exist.
    /// </summary>
    void OnQuitButtonPressed()
    {
        Singleton<SoundManager>.Instance.PlaySE("Decide");

        string jsonPath = null;
        if (Singleton<Game>.Instance.GameMode == GameModes.Practice)
        {
            jsonPath = mMessageName[0];
        }
        else if (Singleton<Game>.Instance.GameMode == GameModes.Career)
        {
            jsonPath = mMessageName[1];
        }
        else if (Singleton<Game>.Instance.GameMode == GameModes.MatchPlay)
        {
            jsonPath = mMessageName[2];
        }
        else
        {
            jsonPath = mMessageName[3];
        }

        string language = null;
        if (LanguageManager.Instance.inLanguage == SystemLanguage.Japanese)
        {
            language = "jp/";
        }
        else
        {
            language = "en/";
        }


        TextAsset objectText =
                    Resources.Load("Text/" + language + jsonPath) as TextAsset;
        m_RetireText.text = objectText.text;

        m_AbsenceGUI.SetActive(true);
    }


    /// <summary>
    /// Reserves an interstitial unless the game is upgraded, then returns to the title at once.
    /// </summary>
    void RetireButtonYesPressed()
    {
        Singleton<SoundManager>.Instance.PlaySE("Decide");
        if (!Singleton<Game>.Instance.IsUpgrade)
        {
            //広告マネージャに、動画か記録画面広告再生のフラグを立てる。
            AdMobInterstitialManager.Instance.ReserveFlag = true;
        }
        RetireButtonYesPressedSub();

    }

    /// <summary>
    /// Waits until the interstitial stops showing, plus one more frame, before returning to the
    /// title.
    /// </summary>
    IEnumerator WaitRetireButtonYesPressed()
    {
        while (AdMobInterstitialManager.Instance.Showing)
        {
            yield return new WaitForEndOfFrame();
        }
        yield return new WaitForEndOfFrame();
        RetireButtonYesPressedSub();
        yield return null;
    }

    private void RetireButtonYesPressedSub()
    {
        // Returns to the title, asks the rectangle ad manager to check again, then hides the
        // retire dialog.
        Singleton<StageFlowBase>.Instance.GotoTitle();

        //リセット後、長方形広告を再チェック
        AdmobRectangleManager.Instance.ReserveFlag = true;


        m_AbsenceGUI.SetActive(false);
    }

    void RetireButtonNoPressed()
    {
        Singleton<SoundManager>.Instance.PlaySE("Cancel");
        m_AbsenceGUI.SetActive(false);
    }

    #region SnapShot画像生成

    /// <summary>
    /// Showing the snapshot resets it to the OK and Share buttons with the logo hidden; hiding only
    /// deactivates the root object.
    /// </summary>
    public void DisplaySnapshot(bool flag)
    {
        snapShotGUI.SetActive(flag);
        if (flag)
        {
            snapOkButton.SetActive(true);
            snapShareButton.SetActive(true);
            snapLogo.SetActive(false);
        }
    }
    //他のスクリプトとの接続を設定
    public void SnapshotGameObjectLink(GameObject okButton, GameObject shareButton, GameObject logo, bool active)
    {

        // The parent of the previously linked OK button is hidden before the references are
        // swapped, so later display and press handlers act on the caller's objects.
        snapOkButton.transform.parent.gameObject.SetActive(false);
        snapOkButton = okButton;
        snapShareButton = shareButton;
        snapLogo = logo;
        finalResultFlag = active;
    }
    //Logoの表示管理
    public void DisplaySnapshotLogo(bool flag)
    {
        snapLogo.SetActive(flag);
    }

    //次へのボタンを表示
    public void DisplayOkForNext()
    {

        // Shows only the OK button and moves it to world x 0, keeping its y and z.
        snapShotGUI.SetActive(true);
        snapLogo.SetActive(false);
        snapShareButton.SetActive(false);
        snapOkButton.SetActive(true);
        Vector3 tempPos = snapOkButton.transform.position;
        tempPos.x = 0;
        snapOkButton.transform.position = tempPos;
    }

    void OnPressOkButton()
    {
        DisplaySnapshot(false);
        Singleton<StageFlowBase>.Instance.PlayerPlayer.SnapCheckOk();
    }

    void OnPressShareButton()
    {
        // Leaves only the logo visible, then passes finalResultFlag to SnapCheckShare.
        snapOkButton.SetActive(false);
        snapShareButton.SetActive(false);
        snapLogo.SetActive(true);
        Singleton<StageFlowBase>.Instance.PlayerPlayer.SnapCheckShare(finalResultFlag);
    }

    #endregion

    /// <summary>
    /// index must lie within the serialized productionManagers array.
    /// </summary>
    public ProductionManager GetProductionManager(int index)
    {
        return productionManagers[index];
    }

    public ProductionManager PlayerPlayerProductionManager
    {
        get
        {
            return productionManagers[0];
        }
    }

    public void SetMonitorGuiCameraActive(bool active)
    {
        monitorGuiCamera.SetActive(active);
    }
}
