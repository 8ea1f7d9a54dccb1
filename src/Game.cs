/*
 * Game is the one long-lived object that holds the golf game's shared state. It makes sure the
 * data-table objects exist, loads SaveData, exposes each section of SaveData through properties,
 * and tracks the current round: the hole scene list, the best score per hole, the round counters
 * and the good-play points. Awake keeps only the registered singleton, then loads saved data,
 * applies the sound settings and seeds the screen history. Scene changes go through LoadNextScene,
 * which records the target and starts a fade whose callback loads it. A round begins with one of
 * the InitializeHoleList overloads. GoToNextHole, GoToPracticeNextHole and GotoRetry then move the
 * counters forward and load the next scene.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

using System.IO;

/// <summary>
/// Other code reaches the live object through Singleton&lt;Game&gt;.Instance, and Awake compares
/// that instance with this one to decide which copy survives.
/// </summary>
public class Game : Singleton<Game>
{
	//　アプリのバージョン番号 (例えばiOSはInfo.plistを訂正しないといけないなど。　それをやるのが大変なので決め打ち)
	public const double AppVersion = 0;

	//　所持金の上限
	public const int MaxMoney = 999999;

	//　消費アイテムの番号
	public const int StaminaPotion = 0;
	public const int PerfectPotion = 1;
	public const int HallMapGuide = 2;
	public const int PuttingBall = 3;

	/// <summary>
	/// Update sets this every frame from the device language: Japanese maps to Japanese, and any
	/// other language maps to English.
	/// </summary>
	public enum LanguageIndex//言語設定
	{
		Japanese,
		English,
	}


	//　ゲーム場でのモード設定
	public enum ModeInfo
	{
		/// <summary>
		/// mModeInfo is initialised to 0, so ModeInfomation reads Practice until something assigns
		/// it.
		/// </summary>
		Practice, //練習
		Carrier, //キャリア
		Tournament, //トーナメント
		MatchPlay, //対戦
		MainMenu,//メニュー画面
		Tutorial,//チュートリアル
	}
    //　ゲーム場でのキャリアのカウント数
    public const int CarrierRoundNum = 6; //キャリア用ラウンド

	//     ランキング
	public enum TournamentRanking
	{
		/// <summary>
		/// mTournamentRanking starts at 0, so TournamentRankingReturn reads TournamentDetailScreen
		/// by default.
		/// </summary>
		TournamentDetailScreen,//詳細画面
		ExitTournamentDetailScreen,//詳細画面終了
	}

	//     トーナメント報酬
	public enum TournamentRewards
	{
		Tournament1,
		Tournament2,
		Tournament3,
		Tournament4,
		Tournament5,
		Tournament6,
		Tournament7,
		Tournament8
	}

	public enum TournamentBaseType//トーナメントタイプ
	{
		Stroke,//ストローク
		ChipIn,//チップイン
		/// <summary>
		/// Num comes after the two real types, so its value is 2 and it can serve as their count.
		/// </summary>
		Num,
	}
	public enum TournamentLimitType//トーナメントタイプ
	{
		/// <summary>
		/// NoLimit is both the field default and the value the GameMode setter writes back on every
		/// assignment.
		/// </summary>
		NoLimit,//制限なし
		EvenIron,//アイアン制限
		ItemUnavailable,//アイテム使用不可
	}

	/// <summary>
	/// Awake instantiates each of these prefabs only when no object with the matching "(Clone)"
	/// name is already in the scene.
	/// </summary>
	[SerializeField] GameObject yardTablePrefab;                //　テーブルのプレハブ（InGame用）
	[SerializeField] GameObject parTablePrefab;                 //　テーブルのプレハブ（InGame用）
	[SerializeField] GameObject modeInfoTablePrefab;            //  テーブルのプレハブ（InGame用）
	[SerializeField] GameObject npcTablePrefab;                 //  テーブルのプレハブ（InGame用）
	[SerializeField] GameObject rewardInfoTablePrefab;          //  テーブルのプレハブ（InGame用）
	[SerializeField]
	private ItemInfoTable itemInfoTablePrefab;                  //  テーブルのプレハブ（InGame用）

    /// <summary>
    /// Created only on the surviving singleton and parented under it, so it lives as long as Game
    /// does across scene loads.
    /// </summary>
    private ItemInfoTable itemInfoTable;                        //  インスタンス
	/// <summary>
	///  ItemInfoTableを管理するプロパティ
	/// </summary>
	public ItemInfoTable ItemInfoTable_ { get { return itemInfoTable; } }

	/// <summary>
	/// LoadNextScene writes this field and CompleteFadeOut loads it once the fade has finished.
	/// </summary>
	SceneIdentifier nextSceneIdentifier;                //　次のシーン
	SceneName nowSceneName;                 //　今のシーン



	/// <summary>
	/// アプリケーション内で利用する内部クラス
	/// </summary>
	[SerializeField]
	private SaveData saveData = new SaveData();    // 　アプリケーション内の多数のパラメータを管理するクラス　書き込み、読み込みもこれでやってる
	int mStageNo;  //     ステージ番号
	int mPlayerNo; //　キャラクタークラスのコア画像<PlayerCore.CharacterObjects>のゲームオブジェクトの設定対応の数値
	int mFirstCameraNo;                             //　ステージが始まった時の、カメラのStateを指定
	/// <summary>
	/// Indexes the per-course arrays behind NormalClubInfo, PowerClubInfo, AimClubInfo and
	/// LastUseClub, so ClassType must hold a real course type before any of them is read. It is
	/// separate from CurrentCourseType.
	/// </summary>
	CourseSelect.CourseTypes mClassType=CourseSelect.CourseTypes.Num;//　ゴルフコースの種類　一応　Numにしておく
	bool mIsPause;//    ポーズをする(true:ポーズ[止まる],false:再生[動かす])

	/// <summary>
	/// Turns vSync off so that targetFrameRate takes effect, then ties the physics step and
	/// Time.maximumDeltaTime to one 1/60 s frame, so a long frame advances game time by at most one
	/// step. timeScale is reset to normal speed.
	/// </summary>
	void SetKoteiFps60() {
		QualitySettings.vSyncCount = 0;
		Application.targetFrameRate = 60;
		Time.fixedDeltaTime = 1.0f / 60.0f;
		Time.maximumDeltaTime = 1.0f / 60.0f;
		Time.timeScale = 1;
	}
	/// <summary>
	/// Same as the 60 fps version, except that the step and the cap come from
	/// Utility.GetDeltaTime(). Start calls this one.
	/// </summary>
	void SetKoteiFps30() {
		QualitySettings.vSyncCount = 0;
		Application.targetFrameRate = 30;
		Time.fixedDeltaTime = Utility.GetDeltaTime();
		Time.maximumDeltaTime = Utility.GetDeltaTime();
		Time.timeScale = 1;
	}

	//　再生スタート（起動時!!）
	void Awake()
	{
		// With multi-touch off, only one finger is reported, which matches GetTouchPosition
		// reading touch 0.
		Input.multiTouchEnabled = false;
		// Assigns the field directly rather than through GameMode, so mLimitType is not touched
		// here.
		gameMode = GameModes.Menu;
		BallPositionTraceBuffer.Initialize();

		//////////////  プレハブのチェック   ///////////////
		//配置済みであればスルー、存在してなければ生成
		GameObject yard = GameObject.Find("YardTable(Clone)");
		// Unity names spawned copies "<prefab>(Clone)". Finding one means a table left over from
		// an earlier load is reused rather than spawned a second time.
		if (yard == null)
			Instantiate(yardTablePrefab, Vector3.zero, Quaternion.identity);
		GameObject par = GameObject.Find("ParTable(Clone)");
		if (par == null)
			Instantiate(parTablePrefab, Vector3.zero, Quaternion.identity);
		GameObject mode = GameObject.Find("ModeInfoTable(Clone)");
		if (mode == null)
			Instantiate(modeInfoTablePrefab, Vector3.zero, Quaternion.identity);
		GameObject npc = GameObject.Find("NpcDataTable(Clone)");
		if (npc == null)
			Instantiate(npcTablePrefab, Vector3.zero, Quaternion.identity);
		GameObject reward = GameObject.Find("RewardInfoTable(Clone)");
		if (reward == null)
			Instantiate(rewardInfoTablePrefab, Vector3.zero, Quaternion.identity);
        Debug.Log("あうぇいく前インデックス:" + currentHoleIndex);
		// Only the instance registered as Singleton<Game>.Instance goes on. Any other copy
		// destroys its whole GameObject and returns before Load, so saved data is loaded once.
		if (Singleton<Game>.Instance == this) {
			if (itemInfoTable == null) {
				itemInfoTable = Instantiate(itemInfoTablePrefab) as ItemInfoTable;
				itemInfoTable.transform.parent = this.transform;
			}
			// Keeps this object, its child item table and all round state alive across scene
			// loads.
			DontDestroyOnLoad(this);
		} else {
			Destroy(this.gameObject);
			return;
		}
        Debug.Log("あうぇいく後インデックス:" + currentHoleIndex);

		// Must come before the name check, the tutorial flags and the sound setup, because all of
		// them read values from saveData.
		Load();
		// 名前がない場合
		if (PlayerData.Name == string.Empty || PlayerData.Name == null) {
			// Random.Range with int arguments excludes the upper bound, giving 0–99999, and "D5"
			// pads to five digits. For example, 42 becomes "user00042".
			saveData.playerData.Name = "user" + UnityEngine.Random.Range(0, 100000).ToString("D5");
			PlayerData.Name = saveData.playerData.Name;
		}
		//　チュートリアルのフラグの設定 
		if (IsTutorialPlayed) {	//　IsTutorialPlayedはsaveファイルから取って来ている
			// Once the saved tutorial-played flag is set, both saved tutorial stage flags are
			// forced to true as well.
			FlagTutorial1 = true;  // なので、全部終わってると思われる
			FlagTutorial2 = true;
		}

		//　音楽関係の音量設定
		Singleton<SoundManager>.Instance.BGMVolume = BGMVolume;
		Singleton<SoundManager>.Instance.SEVolume = SEVolume;
		// Applies the saved on/off switches, the same calls the BGMFlag and SEFlag setters make.
		Singleton<SoundManager>.Instance.BGMExtinguish(saveData.systemData.BGMFlag);
		Singleton<SoundManager>.Instance.SEExtinguish(saveData.systemData.SEFlag);

		//　画面遷移の履歴
		screenTransitionHistory = new Stack<ScreenTransitionInfo>();
		ScreenTransitionHistory.Push(ScreenTransitionInfo.MakeSimple(Screens.ApplicationStart));

		// ここから先はHole00xからの飛びで起動する際の初期化処理（for debug）
		int courseIndex; int holeIndex;
		// When the app is started directly in a hole scene, the course type and hole list are
		// taken from that scene's name. NewInitializeHoleListFromScene leaves an existing holeList
		// alone.
		if (Utility.FindHoleIndexBySceneName(Application.loadedLevelName, out courseIndex, out holeIndex)) {
			CurrentCourseType = (CourseSelect.CourseTypes)courseIndex;
			NewInitializeHoleListFromScene(courseIndex, holeIndex);
		}
	}

	void Start()
	{
		//　デフォルトはポーズなし
		IsPause = false;

		//　デフォルトの遊び方はチュートリアル無しの状態
		IsTutorial = false;

		//　処理を軽くしたのでデッフォルトに戻す　
		SetKoteiFps30();

        // The field initializer leaves 21 null slots, so Start fills each one with an empty
        // FaceUserInfo that other code can write into.
        for (int i = 0; i < faceUserInfo.Length; i++) {
            faceUserInfo[i] = new FaceUserInfo();
        }
    }

    /// <summary>
    /// Pairs a user name with a screen-space Rect.
    /// </summary>
    public class FaceUserInfo {
        public string userName;
        public Rect faceObjInfo;
    }
    public FaceUserInfo[] faceUserInfo = new FaceUserInfo[21];


    /// <summary>
    /// pauseStatus is not checked, so data is written both when the app goes to the background and
    /// when it returns.
    /// </summary>
    void OnApplicationPause(bool pauseStatus)
	{
		Save();
	}



	//  毎フレーム、端末の言語から言語設定を更新する
	void Update() {

        // 使用している端末の言語の取得
        SystemLanguage language = LanguageManager.Instance.inLanguage;

        // getLangaugeIndex returns the value chosen here, so it follows the device language on the
        // next frame after that language changes.
        switch (language)
        {
            /*
             * 日本語
             * その他：English
             */
            case SystemLanguage.Japanese:
                mLangaugeIndex = LanguageIndex.Japanese;
                break;
            default:
                mLangaugeIndex = LanguageIndex.English;
                break;
        }
	}

    public SceneIdentifier NextSceneIdentifier { set { nextSceneIdentifier = value; } get { return nextSceneIdentifier; } }
	public SceneName NowSceneName { set { nowSceneName = value; } get { return nowSceneName; } }

	public bool IsPause
	{
		set {
		}
		get { return mIsPause; }
	}


	//////////　以下プロパティ関連_////////////
	/// <summary>
	/// プレイヤーの所持金データロード保存先のプロパティ
	/// </summary>
	public int PlayerMoney {
		// Reads and writes the saved money directly, so a change is only kept after Save.
		get {
			return saveData.playerData.Money;
		}
		set {
			// A negative value is stored as 0; for example, subtracting 80 from 50 leaves 0, not
			// -30.
			if (value < 0) {
				value = 0;
			}
			saveData.playerData.Money = value;
		}
	}

	/// <summary>
	/// NormalClubInfoプロパティ
	/// </summary>
	public SaveData.ClubInfo NormalClubInfo
	{
		// Each course type has its own club entry, chosen by ClassType, so switching ClassType
		// switches the clubs returned.
		get { return saveData.normalClubInfo[(int)mClassType]; }
	}


	/// <summary>
	/// PowerClubInfoプロパティ
	/// </summary>
	public SaveData.ClubInfo PowerClubInfo
	{
		get { return saveData.powerClubInfo[(int)mClassType]; }
	}


	/// <summary>
	/// AimClubInfoプロパティ
	/// </summary>
	public SaveData.ClubInfo AimClubInfo
	{
		get { return saveData.aimClubInfo[(int)mClassType]; }
	}

	/// <summary>
	///  LastUseClubの取得、設定
	/// </summary>
	public Club.Type LastUseClub
	{
		// Both read and write go to the slot for the current ClassType.
		get { return saveData.lastClubType[(int)mClassType]; }
		set { saveData.lastClubType[(int)mClassType] = value; }
	}

	/// <summary>
	/// GolfClassプロパティ
	/// </summary>
	public CourseSelect.CourseTypes ClassType
	{
		set { mClassType = value; }
		get { return mClassType; }
	}

	/// <summary>
	/// StageNoプロパティ
	/// </summary>
	public int StageNo
	{
		set { mStageNo = value; }
		get { return mStageNo; }
	}

	/// <summary>
	/// PlayerNoプロパティ
	/// </summary>
	public int PlayerNo
	{
		set { mPlayerNo = value; }
		get { return mPlayerNo; }
	}

	/// <summary>
	/// FirstCameraNoプロパティ
	/// </summary>
	public int FirstCameraNo
	{
		set { mFirstCameraNo = value; }
		get { return mFirstCameraNo; }
	}

	//　リトライ回数取得・セット
	public int RetryCount { set { mRetryCount = value; } get { return mRetryCount; } }

	//　打数取得・セット
	public int ShotCount { set { mShotCount = value; } get { return mShotCount; } }

	//　Admobの経過時間リセット用
	public float AdmobElapsedTime { set { mAdmobElapsedTime = value; } get { return mAdmobElapsedTime; } }

	//　リトライ回数
	int mRetryCount;

	//　打数
	int mShotCount;

    float mAdmobElapsedTime;

	//　チュートリアルを遊んでいるかのフラグ
	bool mIsTutorial;
	bool mIsRetry;
	/// <summary>
	/// IsTutorial lives only in this object, and Start resets it to false. IsTutorialPlayed and the
	/// two flags below read and write saveData, so they persist after Save.
	/// </summary>
	public bool IsTutorial { set { mIsTutorial = value; } get { return mIsTutorial; } }
	public bool IsTutorialPlayed { set { saveData.playerData.IsTutorialPlayed = value; } get { return saveData.playerData.IsTutorialPlayed; } }

	public bool FlagTutorial1 { set { saveData.flagsData.FlagTutorialFirst = value; } get { return saveData.flagsData.FlagTutorialFirst; } }
	public bool FlagTutorial2 { set { saveData.flagsData.FlagTutorialSecond = value; } get { return saveData.flagsData.FlagTutorialSecond; } }

	/// <summary>
	/// BGMフラグゲット／セット
	/// </summary>
	public bool BGMFlag
	{
		// The sound change takes effect at once through SoundManager, and the stored flag only
		// reaches storage on the next Save.
		set {
			Singleton<SoundManager>.Instance.BGMExtinguish(value);
			saveData.systemData.BGMFlag = value;
		}
		get { return saveData.systemData.BGMFlag; }
	}

	/// <summary>
	/// SEフラグゲット／セット
	/// </summary>
	public bool SEFlag
	{
		set {
			Singleton<SoundManager>.Instance.SEExtinguish(value);
			saveData.systemData.SEFlag = value;
		}
		get { return saveData.systemData.SEFlag; }
	}

	/// <summary>
	/// BGM音量ゲット／セット
	/// </summary>
	public float BGMVolume
	{
		// Stored as a whole percentage, and the cast truncates. For example, 0.756 is stored as 75
		// and read back as 0.75.
		set { saveData.systemData.BGMVolume = (int)(value * 100.0f); }
		get { return ((float)(saveData.systemData.BGMVolume)) / 100.0f; }
	}

	/// <summary>
	/// SE音量ゲット／セット
	/// </summary>
	public float SEVolume
	{
		// Same percentage storage as BGMVolume: 0.5 is stored as 50.
		set { saveData.systemData.SEVolume = (int)(value * 100.0f); }
		get { return ((float)(saveData.systemData.SEVolume)) / 100.0f; }
	}

	/// <summary>
	/// バージョンアップフラグのゲット／セット
	/// </summary>
	public bool IsUpgrade
	{
		// When true, IsUnlockStage reports every stage as unlocked without consulting stage data.
		get { return saveData.systemData.IsUpgrade; }
		set { saveData.systemData.IsUpgrade = value; }
	}

	/// <summary>
	/// プレイヤーデータのゲット
	/// </summary>
	public SaveData.PlayerData PlayerData
	{
		// This getter and the section getters below it read saveData each time they are called, so
		// after InitSave they return the sections of the new SaveData.
		get { return saveData.playerData; }
	}

	/// <summary>
	/// ステージデータのゲット
	/// </summary>
	public SaveData.StageData StageData
	{
		get { return saveData.stageData; }
	}

	/// <summary>
	/// システムデータのゲット／セット
	/// </summary>
	public SaveData.SystemData SystemData
	{
		get { return saveData.systemData; }
	}

	/// <summary>
	/// アイテム所持系データのゲット／セット
	/// </summary>
	public SaveData.OwnedItemsData OwnedItemsData
	{
		get { return saveData.ownedItemsData; }
	}

	/// <summary>
	/// ホールリプレイデータのゲット／セット
	/// </summary>
	public HoleReplayParams HoleReplayData
	{
		// The setter swaps the whole object. AddHoleReplayToTournamentReplayData stores whatever
		// this holds at the moment it is called.
		get { return saveData.holeReplayParams; }
		set { saveData.holeReplayParams = value; }
	}

	/// <summary>
	/// プレイヤーの成績データのゲット／セット
	/// </summary>
	public SaveData.PerformanceData PerformanceData
	{
		get { return saveData.performanceData; }
	}

	/// <summary>
	/// キャリア用のデータゲット／セット
	/// </summary>
	public SaveData.CarrierData CarrierData
	{
		get { return saveData.m_CarrierData; }
	}

	public SaveData.CommunicationData CommunicationData
	{
		get { return saveData.m_Communication; }
	}

    public SaveData.NiftyCloudData NiftyCloudData
    {
        get
        {
            return saveData.m_NiftyCloud;
        }
    }
    

	/// <summary>
	/// 対戦データのゲット
	/// </summary>
	public SaveData.MatchPlayData MatchPlayData
	{
		get
		{
			return saveData.m_MatchPlay;
		}
	}


	/// <summary>
	/// トーナメント用のデータゲット／セット
	/// </summary>
	public SaveData.TournamentData TournamentData
	{
		get { return saveData.m_Tournament; }
	}

	/// <summary>
	/// アセットバージョン用のデータゲット／セット
	/// </summary>
	public SaveData.VersionAssetInfo VersionAssetInfo
	{
		get { return saveData.versionAssetData; }
	}

	/// <summary>
	/// クリック回数
	/// </summary>
	public int ClickCount
	{
		get { return saveData.oneClickData.ClickCount; }
		set { saveData.oneClickData.ClickCount = value; }
	}

	/// <summary>
	/// プレゼント用フラグ
	/// </summary>
	public int PresentFlag
	{
		get { return saveData.presentData.PresentFlag; }
		set { saveData.presentData.PresentFlag = value; }
	}

	/// <summary>
	/// 個人宛プレゼント用フラグ
	/// </summary>
	public int PersonalPresentFlag
	{
		get { return saveData.presentData.PersonalPresentFlag; }
		set { saveData.presentData.PersonalPresentFlag = value; }
	}
	//////////　以下プロパティ関連!

	/// <summary>
	/// プラットフォームによって処理を変更する
	/// </summary>
	/// <returns></returns>
	public static Vector3 GetTouchPosition()
	{
		// On Android and iPhone this returns the first touch, or Vector3.zero when no finger is
		// down. Everywhere else, including the editor, it returns the mouse position. A touch's
		// Vector2 becomes a Vector3 with z = 0.
		if (Application.platform == RuntimePlatform.Android ||
			Application.platform == RuntimePlatform.IPhonePlayer) {
			if (Input.touchCount > 0) {
				return Input.GetTouch(0).position;
			}
			return Vector3.zero;
		}
		return Input.mousePosition;
	}

	/// <summary>
	/// 戻り値度単位で開始終点座標から指定軸の回転方向のベクトルを求め
	/// 始点座標、ベクトル、終点座標を表す直線と軸を中に含むベクトルと直行する平面を交差させた、平面上での指定軸の回転方向取得。
	/// </summary>
	/// <param name="fromDirection">始点座標。</param>
	/// <param name="toDirection">終点座標。</param>
	/// <param name="axis">回転軸</param>
	public static float AxisAngleOnAxisPlane(Vector3 origin, Vector3 fromDirection, Vector3 toDirection, Vector3 axis)
	{
		// Removes the part of toDirection that lies along axis, which projects it onto the plane
		// perpendicular to axis; this assumes axis has unit length. For example, with axis
		// (0,1,0), the vector (1,1,0) becomes (1,0,0).
		Vector3 toDir2 = toDirection - axis * Vector3.Dot(axis, toDirection);

		toDirection.Normalize();
		toDir2.Normalize();
		// Dot products of unit vectors can fall just outside [-1, 1] through rounding, and Acos
		// would then return NaN. The clamp prevents that. fromDirection is not normalized here, so
		// callers pass a unit vector.
		float angle = (float)(Mathf.Acos(Mathf.Clamp(Vector3.Dot(fromDirection, toDir2), -1F, 1F)));
		// The sign comes from which side of the axis×from plane the projected target lies on, so
		// the result runs from -180 to 180 degrees. For example, from (0,0,1) about axis (0,1,0)
		// toward (1,0,0): the cross product is (1,0,0), the dot is positive, and the result is
		// +90.
		float dir = (Vector3.Dot(Vector3.Cross(axis, fromDirection), toDir2) >= 0.0F) ? Mathf.Rad2Deg : -Mathf.Rad2Deg;

		return (float)(angle * dir);
	}

	//  ロード＆ネクスト　
	public void LoadNextScene(string sceneName)
	{
		// Both names are set before the fade, so NowSceneName already names the scene being
		// entered, which is what GotoRetry reloads. The fade is told to call back the method named
		// "CompleteFadeOut" on this object.
		NextSceneIdentifier = new SceneName(sceneName);
		NowSceneName = new SceneName(sceneName);

		Singleton<Fade>.Instance.FadeOut(Singleton<Fade>.Instance.DefaultFadeTime, gameObject, "CompleteFadeOut");
	}

	// ロード＆ネクスト　シーンネット
	public void LoadNextScene(SceneName sceneIdentifier)
	{
		// The same SceneName instance serves as both the next scene and the current scene.
		NextSceneIdentifier = sceneIdentifier;
		NowSceneName = sceneIdentifier;

		Singleton<Fade>.Instance.FadeOut(Singleton<Fade>.Instance.DefaultFadeTime, gameObject, "CompleteFadeOut");
	}

	//シーンやデータの保存を初期化して
	public void InitSave() {
		// Deletes the stored data, replaces saveData with a fresh instance and loads again, then
		// repeats Awake's default-name step. Unlike Awake, it does not reapply the sound settings
		// or the tutorial flags.
		saveData.DeleteData();//　データ削除
		this.saveData = null;
		this.saveData = new SaveData();
		Load();
		if (PlayerData.Name == string.Empty || PlayerData.Name == null) {
			saveData.playerData.Name = "user" + UnityEngine.Random.Range(0, 100000).ToString("D5");
			PlayerData.Name = saveData.playerData.Name;
		}
	}

	//フェードアウト完了後、次のシーンを読み込む
	void CompleteFadeOut()
	{
		// Runs after the fade started by LoadNextScene has finished, and loads the scene recorded
		// in nextSceneIdentifier.
		IsPause = false;
		nextSceneIdentifier.LoadLevel();

	}

	//  メニュー画面へ戻る
	public void LoadMenuScene() {
		// The fade calls back CompleteFadeTitle by name instead of CompleteFadeOut.
		Singleton<Fade>.Instance.FadeOut(Singleton<Fade>.Instance.DefaultFadeTime, gameObject, "CompleteFadeTitle");
	}

	void CompleteFadeTitle()//　指定されたsceneを呼び出して読み込む
	{
		//チュートリアルで帰ってきた場合が含まれていないようなので追加。
		if (SystemData.TutorialFlag && !SystemData.FirstStartUp) {
			if (Singleton<TutorialDirectionManager>.Instance) {
				if (Singleton<TutorialDirectionManager>.Instance.GetStageTutorialManager()) {
					if (Singleton<TutorialDirectionManager>.Instance.GetStageTutorialManager().menuMoveFlag) {
						StartCoroutine ("LoadMainMenuAsync");
					} else {
						Singleton<TutorialDirectionManager>.Instance.GoToTutorial();
					}
				}
				else
				{
					Singleton<TutorialDirectionManager>.Instance.GoToTutorial();
				}
			}
		} else {
			StartCoroutine("LoadMainMenuAsync");
		}
	}

	/// <summary>
	/// The first start-up goes to CharacterSelect, and later start-ups go to MainMenu.
	/// </summary>
	IEnumerator LoadMainMenuAsync()//　非同期でメインメニューを読み込む
	{
		AsyncOperation ao = (SystemData.FirstStartUp) ?
		UnityEngine.SceneManagement.SceneManager.LoadSceneAsync("CharacterSelect") :
			UnityEngine.SceneManagement.SceneManager.LoadSceneAsync("MainMenu");
		// With activation held back, Unity stops the reported progress at 0.9 and does not switch
		// scenes until activation is allowed.
		ao.allowSceneActivation = false;//　ここで待ち

		// Checked once per end of frame. The scene switches only when loading has reached 0.9 and
		// NCMBEventManager reports that no sync is in progress.
		while (ao.progress < 0.9f || Singleton<NCMBEventManager>.Instance.IsSyncConnecting()) {
			yield return new WaitForEndOfFrame();
		}

		ao.allowSceneActivation = true;//　許可がきた
		yield return null;
	}

	//　広告でインスタンスマネージャーでのDelegateの登録した瞬間　実行
	void OpenInterstitial(string msg) {
		AdMobInterstitialManager.Instance.Showing = true;
	}
	//　広告でインスタンスマネージャーでのDelegateの登録で終了した瞬間　実行
	void CloseInterstitial(string msg) {
		Debug.Log("adViewController CloseInterstitial called");
		AdMobInterstitialManager.Instance.Showing = false;
		AdMobInterstitialManager.Instance.requestInterstitial();
		if (AdMobInterstitialManager.Instance.IsShowBanner()) {
			AdMobManager.instance.show();
			AdMobManager.instance.refresh();
		} else {
			AdMobManager.instance.hideNormal();
		}
		AdMobInterstitialManager.Instance.WaitReturn();
	}

	/// <summary>
	///  ゲームデータの保存、書き出し
	/// </summary>
	public void Save()
	{
		Debug.Log("Save開始");
		// Writing is left to SaveData; this method only adds log lines around it.
		saveData.Save();
		Debug.Log("Save終了");
	}

	/// <summary>
	///  ゲームデータの保存、書き出し_ニフティ
	/// </summary>
	public void SaveNifty()
	{
		Debug.Log("SaveNifty開始");
		saveData.SaveNiftyCloudData();
		Debug.Log("SaveNifty終了");
	}

	/// <summary>
	///  ゲームデータの読み込み
	/// </summary>
	public void Load()
	{
		Debug.Log("Load開始");
		// Loads into the current saveData; Awake and InitSave call this before reading any saved
		// value.
		saveData.Load();
		Debug.Log("Load終了");
	}

	/// <summary>
	/// 指定クラスの指定ステージまで解放されているかのどうか
	/// </summary>
	/// <param name="classType">クラス種別</param>
	/// <param name="stageNo">指定ステージ</param>
	/// <returns></returns>
	public bool IsUnlockStage(CourseSelect.CourseTypes classType, int stageNo)
	{
		// The upgrade flag wins first. Otherwise the flag comes from stageData for that course
		// index, and stageNo must be a valid index into that array.
		if (IsUpgrade) {
			return true;
		}
		int classNo = (int)classType;
		return saveData.stageData.GetStageClearInfos(classNo)[stageNo].IsUnlock;
	}

	/// <summary>
	/// 指定クラスを指定ステージまで解放する
	/// </summary>
	/// <param name="classType">クラス種別</param>
	/// <param name="stageNo">解放ステージ</param>
	/// <returns></returns>
	public void UnlockStage(CourseSelect.CourseTypes classType, int stageNo)
	{
		// Only Zero and One are handled; any other course type, such as Num, leaves the data
		// unchanged.
		switch (classType) {
			case CourseSelect.CourseTypes.Zero:
				saveData.lightClassInfo[stageNo].IsUnlock = true;
				break;
			case CourseSelect.CourseTypes.One:
				saveData.middleClassInfo[stageNo].IsUnlock = true;
				break;
		}
	}

	/// <summary>
	/// キャリア：指定したクラスの指定ステージのクリアランクを取得する
	/// </summary>
	/// <param name="classType">クラス種別</param>
	/// <param name="stageNo">指定ステージ</param>
	/// <returns></returns>
	public int GetClearRank(CourseSelect.CourseTypes classType, int stageNo)
	{
		// Ranks come from the same per-course clear info that IsUnlockStage reads, and the change
		// is not saved until Save runs.
		int classNo = (int)classType;
		return saveData.stageData.GetStageClearInfos(classNo)[stageNo].SinglePlayClearRank;
	}

	public int GetClearScore(CourseSelect.CourseTypes classType, int stageNo)
	{
		int classNo = (int)classType;
		return saveData.stageData.GetStageClearInfos(classNo)[stageNo].SinglePlayClearScore;
	}

	/// <summary>
	/// キャリア:指定したクラスの指定ステージのクリアランクを設定する
	/// </summary>
	/// <param name="classType">クラス種別</param>
	/// <param name="stageNo">指定ステージ</param>
	/// <param name="volume">設定値</param>
	/// <returns></returns>
	public void SetClearRank(CourseSelect.CourseTypes classType, int stageNo, int volume)
	{
		// Writes the value as given, with no comparison against the earlier rank.
		int classNo = (int)classType;
		saveData.stageData.GetStageClearInfos(classNo)[stageNo].SinglePlayClearRank = volume;
	}

	/// <summary>
	/// キャリア:指定したクラスの指定ステージのクリアスコアを設定する
	/// </summary>
	/// <param name="classType">クラス種別</param>
	/// <param name="stageNo">指定ステージ</param>
	/// <param name="volume">設定値</param>
	/// <returns></returns>
	public void SetClearScore(CourseSelect.CourseTypes classType, int stageNo, int volume)
	{
		int classNo = (int)classType;
		saveData.stageData.GetStageClearInfos(classNo)[stageNo].SinglePlayClearScore = volume;
	}

	/// <summary>
	/// キャリア:指定したクラスのクリアしたステージ数を返します
	/// </summary>
	/// <param name="classType">クラス種別</param>
	/// <returns></returns>
	public int GetClearCourseNum(CourseSelect.CourseTypes classType)
	{
		// Counts stages with a rank above 0 among the first mCourseNum[(int)classType] stages. For
		// example, ranks {2, 0, 3} give 2. Because mCourseNum has two entries, (int)classType must
		// be 0 or 1.
		int result = 0;

		for (int i = 0; i < mCourseNum[(int)classType]; ++i) {
			if (GetClearRank(classType, i) > 0) {
				result++;
			}
		}
		return result;
	}

	/// <summary>
	/// キャリア：リプレイデータのファイル名を決める
	/// </summary>
	public void WriteReplayData(int courseIndex, int holeIndex)
	{
		// The file name is built from course, hole and the current hole score, and the folder from
		// GetReplayDataPath.
		BinaryWriterHelp.CreateReplayDirectory(courseIndex, holeIndex);

		string path = GetReplayDataPath(courseIndex, holeIndex);
		//　データファイル名
		string name = BinaryWriterHelp.ReplayDataFileName(courseIndex, holeIndex,Singleton<Game>.Instance.GetCurrentHoleScore());
        
		int no = 0;
		// Tries suffixes 0–99 and keeps the first one with no file. For example, if suffixes 0 and
		// 1 exist, no becomes 2. If all 100 exist, no stays at 0.
		for (int i = 0; i < 100; ++i) {
			//　パス・データファイル名を結合
			string fullPath = path + name + i.ToString() + SaveData.ReplatDataExtension;

			//　ファイルが無いか？
			if (!File.Exists(fullPath)) {

				no = i;
				break;
			}
		}
		//　ファイル名を作る
		name = name + no.ToString();
	}

	public void AddHoleReplayToTournamentReplayData()
	{   
        // The slot is ContinuityHoleCount, so this must run before GoToNextHole or
        // GoToPracticeNextHole advances that counter; otherwise the hole lands in the next hole's
        // slot.
        saveData.roundReplayParams.HoleReplayParamsContainer[Singleton<Game>.Instance.ContinuityHoleCount] = saveData.holeReplayParams;
	}

	public void WriteTournamentReplayData(int tournamentNo)
	{
		// Directory.CreateDirectory does nothing when the folder already exists. Files are named
		// like "TournamentReplay3_" plus a suffix, found with the same 0–99 probe as
		// WriteReplayData.
		string path = GetResourceTournamentReplayDataPath(tournamentNo);
		Directory.CreateDirectory(path);

        //例 TournamentReplay1_0
		string name = "TournamentReplay" + tournamentNo.ToString() + "_";
		int no = 0;
		for (int i = 0; i < 100; ++i) {
			//　パス・データファイル名を結合
			string fullPath = path + name + i.ToString() + SaveData.ReplatDataExtension;

            //　ファイルが無いか？
            if (!File.Exists(fullPath)) {
                no = i;
                break;
            }
        }

		//　ファイル名を作る
		name = name + no.ToString();
	}

	/// <summary>
	/// キャリア：対戦相手の特定コースのプレイ結果の取得
	/// </summary>
	public HoleReplayParams ReadNpcReplayData(int courseIndex,int holeIndex)
	{	
		// The replay folder is created first, and the returned data comes from the NPC data table,
		// not from a file on disk.
		BinaryWriterHelp.CreateReplayDirectory(courseIndex, holeIndex);

        return Utility.FindNpcDataTable().GetReplayHoleParams(courseIndex, holeIndex);
	}

	/// <summary>
	/// キャリア：指定したクラスのパーフェクトクリアしたステージ数を返します
	/// </summary>
	/// <param name="classType">クラス種別</param>
	/// <returns></returns>
	public int GetPerfectCourseNum(CourseSelect.CourseTypes classType)
	{
		int result = 0;

		// Uses the same loop as GetClearCourseNum but counts only ranks of 3 or higher. For
		// example, ranks {2, 0, 3} give 1.
		for (int i = 0; i < mCourseNum[(int)classType]; ++i) {
			if (GetClearRank(classType, i) >= 3) {
				result++;
			}
		}
		return result;
	}

	/// <summary>
	/// キャリア用
	/// </summary>
	/// <param name="courseInfo"></param>
	public void AddBallCourseList(HoleInfo courseInfo)
	{
		// The list is created at declaration, so this guard only matters if something has set it
		// to null.
		if (mBallCourseList == null) {
			Debug.Log("course list is null");
			return;
		}
		mBallCourseList.Add(courseInfo);
	}

	public int SelectPassCount
	{
		get {
			return selectPassCount; 
		}
		set { 
			selectPassCount = value; 
		}
	}
	/// <summary>
	/// Starts at -2 until a screen assigns SelectPassCount.
	/// </summary>
	private int selectPassCount = -2;

	public void SaveHoleReplayData(int outputIndex)
	{
		saveData.SaveHoleReplayData(outputIndex);
	}

	public void CreateHoleReplayDataDirectories()
	{
		saveData.CreateHoleReplayDataDirectories();
	}

	public bool HoleReplayFileExists(int playerIndexInArray)
	{
		return saveData.HoleReplayFileExists(playerIndexInArray);
	}

	public void InitializeRoundReplayData()
	{
		saveData.InitializeRoundReplayData();
	}

	//　以下変数です。
	int[] mCourseNum		= new int[2];	//　ゴルフ場所のステージ数
	List<HoleInfo> mBallCourseList = new List<HoleInfo>();	//キャリアで移動中出力するための値

	//　パスのあたり
	/// <summary>
	/// Examples=GetDocumentPath() + "Assets/Resources/HoleReplayData/"
	/// </summary>
	/// <returns>The document path.</returns>
	public static string GetDocumentPath()
	{
		// On phones the base is the app's persistent data folder plus a slash. In the editors and
		// on any other platform no base is added, so the paths built from it stay relative.
		switch (Application.platform)
		{
		case RuntimePlatform.Android:
		case RuntimePlatform.IPhonePlayer:
			return Application.persistentDataPath + "/";
		case RuntimePlatform.WindowsEditor:
		case RuntimePlatform.OSXEditor:
            return string.Empty;
		}
		return string.Empty;
	}


	/// <summary>
	/// hole is zero-based, but the folder number is one-based with two digits. For example, course
	/// 1 and hole 4 give ".../Course1/Hole05/".
	/// </summary>
	public static string GetReplayDataPath(int course, int hole)
	{
		string result = GetDocumentPath() + "Assets/Resources/HoleReplayData/";
		result += "Course" + course.ToString() + "/";
		result += "Hole" + (hole + 1).ToString("D2") + "/";
		return result;
	}

	/// <summary>
	/// The same folder layout, relative to a Resources folder, in the form Resources.Load paths
	/// use.
	/// </summary>
	public static string GetResourceReplayDataPath(int course, int hole)
	{
		string result = "HoleReplayData/";
		result += "Course" + course.ToString() + "/";
		result += "Hole" + (hole + 1).ToString("D2") + "/";
		return result;
	}

	/// <summary>
	/// Returns the same folder for every tournament number; the number only appears in the file
	/// names that WriteTournamentReplayData builds.
	/// </summary>
	public static string GetResourceTournamentReplayDataPath(int tournamentNo)
	{
		string result = GetDocumentPath() + "TournamentReplayData/";
		return result;
	}

	public int HoleSelectScreen_LastOpenedPageIndex {get; set;}

	public string LastPlayHoleSceneName { get; set; }


	/// <summary>
	/// 画面遷移の履歴を取得、設定する
	/// </summary>
	public Stack<ScreenTransitionInfo> ScreenTransitionHistory
	{
		get { return screenTransitionHistory; }
		set { screenTransitionHistory = value; }
	}
	Stack<ScreenTransitionInfo> screenTransitionHistory;

	/// <summary>
	/// 現在のゲームモード取得＆セット
	/// </summary>
	public GameModes GameMode
	{
		// The setter resets LimitType, so set LimitType after GameMode. Setting the limit first
		// and the mode second drops the limit.
		get { return gameMode; }
		// 制限はラウンドごと: トーナメントは TournamentDetailScreen.TournamentInit がルールから付け直す
		set { gameMode = value; mLimitType = TournamentLimitType.NoLimit; }
	}
	GameModes gameMode;

	public ModeInfoTable.TounamentInfo TournamentInfo { get; set; }

	/// <summary>
	/// Null until one of the initializers runs. Several methods return early or give null while it
	/// is null.
	/// </summary>
	public SceneName[] holeList;
	/// <summary>
	/// One entry per holeList entry, indexed by continuityHoleCount. int.MaxValue marks a hole with
	/// no score yet.
	/// </summary>
	int[] holeListScore;

	/// <summary>
	/// int.MaxValue means the score for the current hole is not yet known; IsLastHole relies on
	/// this.
	/// </summary>
	int currentHoleScore;
	int continuityHoleMax;  // 連続プレイ数
	/// <summary>
	/// The position within the round: it indexes holeListScore and, in GoToNextHole and GameStart,
	/// holeList.
	/// </summary>
	int continuityHoleCount;
	int parKeepHoleCount;   // パーキープ数

	/// <summary>
	/// The zero-based hole number read from a scene name by GetHoleNumber, not necessarily the
	/// position in holeList. GoodPointHoleUpdate uses it to tell the out half from the in half.
	/// </summary>
	int currentHoleIndex;
	int currentNo;
	int startHoleIndex;
	int goodPlayPoint;
	/// <summary>
	/// A snapshot of goodPlayPoint taken when a hole starts. GotoRetry restores it, and
	/// GoodPlayPointoneHole measures from it.
	/// </summary>
	int stackGoodPoint;
	int playerOderIndex;
	bool firstGameFlag;

    int playerRank;
    int playerWeeklyRank;
    TournamentParams selectProfile;

    int tournamentPlayerTurnCount;
    int tournamentNpcTurnCount;
    int tournamentPlayerMoveCount;
    int tournamentNpcMoveCount;

    RoundReplayParams roundReplayParams;
    HoleInfo[] tournamentHoleList;

    /// <summary>
    /// As serialized fields, their contents and sizes can come from the scene or prefab rather than
    /// these initializers.
    /// </summary>
    [SerializeField] RankingParams[] rankingTopPlayer = new RankingParams[20];
    [SerializeField] RankingParams[] rankingWeeklyPlayer = new RankingParams[20];
    [SerializeField] RankingParams[] rankingLatestPlayer = new RankingParams[10];
    [SerializeField] RoundReplayParams[] latestPlayerEquipment = new RoundReplayParams[10];
    [SerializeField] int[] rankingNowTop100 = new int[100];
    [SerializeField] int[] selectTournamentNpc = new int[5];

    [SerializeField] SyouhiItemProductTable syouhiItemProductTable;
    /// <summary>
    /// GotoRetry copies all 99 entries into the owned item counts, and Array.CopyTo requires that
    /// destination array to have at least 99 slots.
    /// </summary>
    public int[] stackOwnedSyouhiItemsCount = new int[99];// 消費アイテムの持ち物商品数を格納する

    int mPreHoleIndex=-1;
	/// <summary>
	/// Holds one entry per player, filled from PlayerKanrenArray when moving to the next hole, so
	/// that array must not have more than three entries.
	/// </summary>
	public int[] parSaveScore = new int[3];
	/// <summary>
	/// 999 is the start value here and the value InitializeHoleList(HoleInfo[]) resets these to.
	/// </summary>
	int stackScoreIn=999;
	int stackScoreOut=999;
	int goodPointIn;
	int goodPointOut;
    private int purchaseEndFlag = -1;
    int migrationParameter;
    string migrationId;
    string migrationPassword;

	private int nowAssetVersion= -1;

    #region トーナメントinit

    public int GetHoleListEachScore(int holeListIndex)
	{
		// Returns the raw entry, so an unplayed hole reads as int.MaxValue.
		int sum = holeListScore[holeListIndex];

		return sum;
	}
    public int[] GetHoleScoreArray()
    {
        // Returns the stored array itself, not a copy, so writes into it change the round's
        // scores.
        return holeListScore;
    }

	public int GetHoleSumScore()
	{
		int sum = 0;
		// Unplayed holes are skipped so that their int.MaxValue does not overflow the sum. For
		// example, {4, 5, MaxValue} gives 9.
		foreach (int point in holeListScore) {
			if (point == int.MaxValue) {
				continue;
			}
			sum += point;
		}
		return sum;
	}
	/// <summary>
	/// 現在のゲームモードのシーンから、配列何番目かを取得する。
	/// </summary>
	/// <returns></returns>
	public int GetHoleNumber()
	{

		// Scans from the highest hole down and returns the first i whose three-digit number
		// appears in the current scene name. For example, "hole012" gives 11, provided
		// Golf2Define.HoleNum is at least 12. If nothing matches, it logs an error and returns 0,
		// the same value as hole 1.
		for (int i = Golf2Define.HoleNum - 1; i >= 0; i--) {
			if (NowSceneName.GetSceneName().ToString().IndexOf((i + 1).ToString("D3")) >= 0) {
				return i;
			}
		}
		Debug.LogError("ホールが見つかりませんでした");
		return 0;
	}

	/// <summary>
	/// 現在のゲームモードのシーンから、配列何番目かを取得する。
	/// </summary>
	/// <returns></returns>
	public int GetHoleNumber(int holeIndex)
	{
		for (int i = Golf2Define.HoleNum - 1; i >= 0; i--) {
			// The range check sits inside the loop, so an out-of-range holeIndex stops on the
			// first pass, logs two errors and returns 0.
			if (holeList.Length <= holeIndex) {
				Debug.LogError("配列外参照");
				break;
			}
			if (holeList[holeIndex].GetSceneName().ToString().IndexOf((i + 1).ToString("D3")) >= 0) {
				return i;
			}
		}
		Debug.LogError("ホールが見つかりませんでした");
		return 0;
	}

	/// <summary>
	/// スコア入れる
	/// </summary>
	/// <param name="score"></param>
	public void SetCurrentHoleScore(int score)
	{
		currentHoleScore = score;
	}

	/// <summary>
	/// 現在のホール番号をから、そのプレイ結果を保存。
	/// (後に記載しているが、連続して１８ホールやるのが標準仕様)
	/// </summary>
	/// <param name="score"></param>
	public void SetHoleHighScore(int score)
	{
		if (holeList != null) {
			// Lower is better, so a score is kept only if it beats the stored one; the
			// int.MaxValue start lets the first score in. For example, with 5 stored, 4 replaces
			// it and 6 does not, except in Practice mode, where every score overwrites.
			if (holeListScore[continuityHoleCount] > score || Singleton<Game>.Instance.gameMode == GameModes.Practice) {
				holeListScore[continuityHoleCount] = score;
			}
		}
	}

	/// <summary>
	/// スコア差す
	/// </summary>
	/// <returns>The current hole score.</returns>
	public int GetCurrentHoleScore()
	{
		return currentHoleScore;
	}

	/// <summary>
	/// ホール配列の何番目のゲームシーン名を取得する
	/// </summary>
	/// <returns>The hole index.</returns>
	public string GetHoleListEachSceneName(int index)
	{

		// Gives null instead of throwing when no round has been set up.
		if (holeList == null) {
			return null;
		}
		SceneName n = holeList[index];
		string appendString = n.GetSceneName();
		return appendString;
	}

	public int ContinuityHoleMax { get { return continuityHoleMax; } set { continuityHoleMax = value; } }
	public int ContinuityHoleCount { get { return continuityHoleCount; } set { continuityHoleCount = value; } }
	// パーキープカウントホール数
	public int ParKeepHoleCount { get { return parKeepHoleCount; } set { parKeepHoleCount = value; } }
	public int CurrentHoleIndex { get { return currentHoleIndex; } set { currentHoleIndex = value; } }
	public int CurrentNo { get { return currentNo; } set { currentNo = value; } }
	public int StartHoleIndex { get { return startHoleIndex; } set { startHoleIndex = value; } }
	/// <summary>
	/// Needs an initialized holeList; it dereferences the field without a null check.
	/// </summary>
	public int GetNumHoleListElements()
	{
		return holeList.Length;
	}
	public int GoodPlayPoint { get { return goodPlayPoint; } set { goodPlayPoint = value; } }
	public int GoodPlayPointoneHole
	{
		get
		{
			// Gives the points earned on the current hole, floored at 0. For example, total 130
			// with snapshot 100 gives 30, and total 90 with snapshot 100 gives 0. A zero snapshot
			// returns the whole total.
			if (stackGoodPoint != 0) {
				return goodPlayPoint < stackGoodPoint ? 0 : goodPlayPoint - stackGoodPoint;
			} else {
				return goodPlayPoint;
			}
		}
	}

	public int PlayerOderIndex { get { return playerOderIndex; } set { playerOderIndex = value; } }
	/// <summary>
	/// True after InitializeHoleList(HoleInfo[]); set to false by GoToNextHole,
	/// GoToPracticeNextHole and GotoRetry.
	/// </summary>
	public bool IsFirstGameFlag { get { return firstGameFlag; } }

    public int TournamentPlayerTurnCount { get { return tournamentPlayerTurnCount; } set { tournamentPlayerTurnCount = value; } }
    public int TournamentNpcTurnCount { get { return tournamentNpcTurnCount; } set { tournamentNpcTurnCount = value; } }
    public int TournamentPlayerMoveCount { get { return tournamentPlayerMoveCount; } set { tournamentPlayerMoveCount = value; } }
    public int TournamentNpcMoveCount { get { return tournamentNpcMoveCount; } set { tournamentNpcMoveCount = value; } }

    public RankingParams[] RankingTopPlayer { get { return rankingTopPlayer; } set { rankingTopPlayer = value; } }
    public RankingParams[] RankingWeeklyPlayer { get { return rankingWeeklyPlayer; } set { rankingWeeklyPlayer = value; } }
    public RankingParams[] RankingLatestPlayer { get { return rankingLatestPlayer; } set { rankingLatestPlayer = value; } }
    public RoundReplayParams[] LatestPlayerEquipment { get { return latestPlayerEquipment; } set { latestPlayerEquipment = value; } }
    public int[] RankingNowTop100 { get { return rankingNowTop100; } set { rankingNowTop100 = value; } }
    public int[] SelectTournamentNpc { get { return selectTournamentNpc; } set { selectTournamentNpc = value; } }

    public int PlayerRank { get { return playerRank; } set { playerRank = value; } }
    public int PlayerWeeklyRank { get { return playerWeeklyRank; } set { playerWeeklyRank = value; } }
    public TournamentParams SelectProfile { get { return selectProfile; } set { selectProfile = value; } }


	/// <summary>
	/// 現在のホール番号をゼロに戻して、すべてのホール配列を初期化する。
	/// ゲームマネンジャーの名前に紐づいているシーン名になる。
	/// </summary>
	public void InitializeHoleList()
	{
		// Sets up a fixed nine-scene round, marks every score unplayed, and loads the first hole
		// at once without a fade. The round counters are not reset here.
		holeList = new SceneName[9] {
			new SceneName("hole001"),
			new SceneName("hole002"),
			new SceneName("hole003"),
			new SceneName("hole004"),
			new SceneName("hole005"),
			new SceneName("hole006"),
			new SceneName("hole007"),
			new SceneName("hole008"),
			new SceneName("hole009")
		};
		holeListScore = new int[holeList.Length];
		for (int i = 0; i < holeListScore.Length; i++) {
			holeListScore[i] = int.MaxValue;
		}

		currentHoleIndex = 0;
		//シーン読み込み
		holeList[currentHoleIndex].LoadLevel();
	}

	/// <summary>
	/// 現在のゲームシーンから、ホール配列やインデックスの初期化処理
	/// </summary>
	public void InitializeHoleListFromScene()
	{
		// Does nothing if a list already exists. Otherwise the first entry is the scene that is
		// loaded right now, and the hole index is taken from the end of that scene's name.
		if (holeList == null) {
			holeList = new SceneName[9] {
		        new SceneName(Application.loadedLevelName),
				new SceneName("hole002"),
				new SceneName("hole003"),
				new SceneName("hole004"),
				new SceneName("hole005"),
				new SceneName("hole006"),
				new SceneName("hole007"),
				new SceneName("hole008"),
				new SceneName("hole009")
			};
			holeListScore = new int[holeList.Length];
			for (int i = 0; i < holeListScore.Length; i++) {
				holeListScore[i] = int.MaxValue;
			}
			currentHoleIndex = Utility.SuffixToIndex(Application.loadedLevelName,3);
		}
	}


    /// <summary>
    /// 現在のゲームシーンから、ホール配列やインデックスの初期化処理
    /// </summary>
    public void NewInitializeHoleListFromScene(int courseIndex, int holeIndex)
    {
        // Builds Golf2Define.HoleNum entries from the yard table's holes for courseIndex, so that
        // course must supply at least that many. An existing list is kept as it is, including the
        // current hole index.
        YardTable yardTable = Utility.FindYardTable();
        HoleInfo[] hoInfos = yardTable.GetCourseInfos(courseIndex);

        if(holeList == null) {
            holeList = new SceneName[Golf2Define.HoleNum];
            for (int i = 0; i < holeList.Length; i++) {
                holeList[i] = new SceneName(hoInfos[i].SceneName);
            }
            holeListScore = new int[holeList.Length];
            for (int i = 0; i < holeListScore.Length; i++) {
                holeListScore[i] = int.MaxValue;
            }

            currentHoleIndex = holeIndex;
        }
    }

    /// <summary>
    /// 現在のコースタイプを特定する
    /// </summary>
    public CourseSelect.CourseTypes CurrentCourseType { get; set; }

    /// <summary>
    /// 現在のコースIndexを特定する
    /// </summary>
    public int CurrentCourseIndex
    {
        get
        {
            // Num selects a rotating course: the parity of EventCourseDay / 12 (integer division)
            // chooses 0 or 1. For example, 30 gives 2, so course 0; 40 gives 3, so course 1.
            if (CurrentCourseType == CourseSelect.CourseTypes.Num) {
                int no = Singleton<NCMBEventManager>.Instance.EventCourseDay/12;
                if (no % 2 == 0) {
                    return 0;
                } else {
                    return 1;
                }
            } else {
                return (int)CurrentCourseType;
            }
        }
    }

    /// <summary>
    /// 指定されたホール情報からホール配列を初期化する
    /// </summary>
    /// <param name="holeInfos">Hole info.</param>
    public void InitializeHoleList(HoleInfo[] holeInfos)
	{
		//基本ルールの設定画面で指定されたスタミナを設定
		CurrentStaminaPoint = Singleton<DebugManager>.Instance.DebugParams.ComputeStaminaMax();

		// Resets everything a round needs: the stamina from the debug rules, the scene list,
		// unplayed scores, counters, points and the par counts. continuityHoleMax is left at 0,
		// which IsLastHole treats as last, so callers that know the length set it afterward.
		List<SceneName> list = new List<SceneName>();

		for (int i = 0; i < holeInfos.Length; i++) {
			string sceneName = holeInfos[i].SceneName;
			list.Add(new SceneName(sceneName));
		}
		holeList = list.ToArray();
		holeListScore = new int[holeList.Length];
		for (int i = 0; i < holeListScore.Length; i++) {
			holeListScore[i] = int.MaxValue;
		}
		currentHoleScore = int.MaxValue;
		continuityHoleCount = 0;  //プレイ中のコース値
		parKeepHoleCount = 0;     //いくつのコースでのスコア達成か
		continuityHoleMax = 0;    //基本ルールの設定画面で選択されたコースの設定
		firstGameFlag = true;
		stackGoodPoint = 0;
		goodPlayPoint = 0;
		StackScoreIn = 999;
		StackScoreOut = 999;

		for (int i = 0; i < 3; i++) {
			Singleton<Game>.Instance.parSaveScore[i] = 0;
		}
	}

	/// <summary>
	/// ローカルランキング用の初期化処理
	/// </summary>
	/// <param name="info"></param>
	/// <param name="no"></param>
	public void InitializeHoleList(ModeInfoTable.StageInfo info, int no)
	{
		// Sets the stage, player and camera fields first, then builds the list, then derives the
		// hole index from the first list entry. That order matters because GetHoleNumber(0) reads
		// holeList.
		Singleton<Game>.Instance.StageNo = info.startHole;
		Singleton<Game>.Instance.PlayerNo = Singleton<Game>.Instance.PlayerData.CurrentUseCharacterGender;
        Singleton<Game>.Instance.FirstCameraNo = 0;
        CurrentCourseType = info.courseType;
		Singleton<Game>.Instance.CurrentNo = no;
		Singleton<Game>.Instance.StartHoleIndex = info.startHole;

		Singleton<Game>.Instance.InitializeHoleList(info.holeInfo);
		Singleton<Game>.Instance.CurrentHoleIndex = GetHoleNumber(0);

		continuityHoleCount = 0;
		parKeepHoleCount = 0;
		// Must come after the InitializeHoleList call above, which resets this value to 0.
		continuityHoleMax = info.holeInfo.Length;
		stackGoodPoint = 0;
		goodPlayPoint = 0;
		goodPointIn = 0;
		goodPointOut = 0;

		for (int i = 0; i < 3; i++) {
			Singleton<Game>.Instance.parSaveScore[i] = 0;
		}
	}

	/// <summary>
	/// トーナメント用 奇数偶数ホールの処理
	/// </summary>
	/// <param name="info"></param>
	/// <param name="no"></param>
	/// <param name="OddEvenFlag"></param>
	public void InitializeHoleListTournament(ModeInfoTable.StageInfo info, int no, bool OddEvenFlag)
	{	
		Singleton<Game>.Instance.StageNo = info.startHole;
		Singleton<Game>.Instance.PlayerNo = Singleton<Game>.Instance.PlayerData.CurrentUseCharacterGender;
        Singleton<Game>.Instance.FirstCameraNo = 0;

        CurrentCourseType = info.courseType;
		Singleton<Game>.Instance.CurrentNo = no;
		Singleton<Game>.Instance.StartHoleIndex = info.startHole;

		// The second random list is used only when OddEvenFlag is set and that list is non-empty.
		// continuityHoleMax below comes from info.holeInfo either way.
		if (OddEvenFlag && (info.holeInfoRandomSecond.Length != 0)) {
			Singleton<Game>.Instance.InitializeHoleList(info.holeInfoRandomSecond);
		} else {
			Singleton<Game>.Instance.InitializeHoleList(info.holeInfo);
		}

		Singleton<Game>.Instance.CurrentHoleIndex = GetHoleNumber(0);

		continuityHoleCount = 0;
		parKeepHoleCount = 0;
		continuityHoleMax = info.holeInfo.Length;
		stackGoodPoint = 0;
		goodPlayPoint = 0;
		goodPointIn = 0;
		goodPointOut = 0;

		for (int i = 0; i < 3; i++) {
			Singleton<Game>.Instance.parSaveScore[i] = 0;
		}
	}

	/// <summary>
	/// 前半(Out)・後半(In)のグッドポイントを更新する
	/// </summary>
	public void GoodPointHoleUpdate()
	{
		// Holes with index 0–8 add the current hole's points to Out, and index 9 and above add
		// them to In. For example, index 10 with 30 points raises GoodPointIn by 30.
		GoodPointOut = currentHoleIndex >= 9 ? GoodPointOut : GoodPointOut + GoodPlayPointoneHole;
		GoodPointIn = currentHoleIndex <= 8 ? GoodPointIn : GoodPointIn + GoodPlayPointoneHole;
	}

	/// <summary>
	/// 自由練習、スコアタック用の処理
	/// </summary>
	public void GoToPracticeNextHole()
	{
		if (holeList == null) {
			return;
		}

		//プレイヤーの称号情報の更新（これもデータ保存する）
		Singleton<Game>.Instance.PlayerData.UpdateTitleNameRankUp();
		// Uses the index of the hole just finished, so this must come before currentHoleIndex is
		// incremented below.
		GoodPointOut= currentHoleIndex >= 9 ? GoodPointOut : GoodPointOut + GoodPlayPointoneHole;
		GoodPointIn = currentHoleIndex <= 8 ? GoodPointIn : GoodPointIn + GoodPlayPointoneHole;

		// The snapshot is taken after the points have been credited, so the next hole's per-hole
		// points start from zero.
		stackGoodPoint = goodPlayPoint;
		currentHoleIndex++;
		continuityHoleCount++;
		// Keeping continuityHoleMax one above the counter makes IsLastHole's test pass. For
		// example, with count 3 and max 4, 3 >= 3.
		continuityHoleMax = continuityHoleCount + 1;

		for (int i = 0; i < Singleton<StageFlowBase>.Instance.PlayerKanrenArray.Length; i++) {
			Singleton<Game>.Instance.parSaveScore[i] = Singleton<StageFlowBase>.Instance.PlayerKanrenArray[i].parSaveCount;
		}

		firstGameFlag = false;
		// Here currentHoleIndex, not continuityHoleCount, chooses the scene. Past the end of
		// holeList no scene is loaded.
		if (currentHoleIndex < holeList.Length) {
            // ロードシーン
			LoadNextScene(holeList[currentHoleIndex]);
		}
	}

	/// <summary>
	///  キャリア:ラウンド用の処理
	/// </summary>
	public void GoToNextHole()
	{
		if (holeList == null) {
			return;
		}
		//プレイヤーの称号情報の更新（これもデータ保存する）
		Singleton<Game>.Instance.PlayerData.UpdateTitleNameRankUp();

		// Snapshots the points before moving on, so GotoRetry on the next hole restores this
		// value.
		stackGoodPoint = goodPlayPoint;

        int no;
        for (no = 0; no < Singleton<StageFlowBase>.Instance.PlayerKanrenArray.Length; no++) {
            Singleton<Game>.Instance.parSaveScore[no] = Singleton<StageFlowBase>.Instance.PlayerKanrenArray[no].parSaveCount;
        }

		// The debug flag is cleared at once, so the skip happens only once. It pads the
		// current-ranking player's score list with zeros and moves both counters to 17. For
		// example, with parKeepHoleCount 3, 17 - 3 - 1 gives 13 zeros.
		if (Singleton<DebugManager>.Instance.DebugParams.ParKeepSkipToHole18) {
			Singleton<DebugManager>.Instance.DebugParams.ParKeepSkipToHole18 = false;

			// １８ホール肩塗りのデバッグ用(特に理由がない限り、使わないほうがよいと思います)
			int num = 17 - parKeepHoleCount - 1;
			while (num > 0) {
				num--;

				int ranking = Singleton<ScoreManager>.Instance.GetPlayerRanking();
				List<ScoreManager.ScoreInfo> players = Singleton<ScoreManager>.Instance.GetAllScore();
				players[ranking].listScore.Add(0);
			}
			continuityHoleCount = 17; // 進行中のホール数。パーでない場合に、増加していくホール。
			parKeepHoleCount = 17;  //　パー状態のホール数が増える。

		} else {
			// 本来は、こちらの記載となっている
			continuityHoleCount++;
			parKeepHoleCount++;
		}

		int courseOffset = 0;

		if (CurrentCourseType == CourseSelect.CourseTypes.Num) {
			// On the rotating course, reaching HoleNum wraps the counter to 0. If the par-keep
			// count is still within HoleNum, the first HoleNum scores of the current-ranking
			// player are appended to the par-keep record, and then the round scores are reset.
			if (continuityHoleCount >= Golf2Define.HoleNum) {
                //18ホール前に戻る
				continuityHoleCount = 0;
                //パーキープ含め18H以内ならばＯＫ
				if (ParKeepHoleCount <= Golf2Define.HoleNum) {
                    // parKeepScoreにParKeepScoreを代入
					ScoreManager.ScoreInfo parKeepScore = Singleton<ScoreManager>.Instance.GetParKeepScore();
					List<ScoreManager.ScoreInfo> players = Singleton<ScoreManager>.Instance.GetAllScore();
					int ranking = Singleton<ScoreManager>.Instance.GetPlayerRanking();
                    //ホールの配列分代入
					for (int i = 0; i < Golf2Define.HoleNum; i++) {
						parKeepScore.listScore.Add(players[ranking].listScore[i]);
					}
				}

				Singleton<ScoreManager>.Instance.ResetScoreRound();
			}

            //チャレンジラウンドの場合は
            //前半と後半でオフセット計算してから、
            //hole000をへらして、
            //hole10-hole18に飛ばすようす。
			int no_1 = Singleton<NCMBEventManager>.Instance.EventCourseDay / 12;
			// An odd EventCourseDay / 12 shifts every holeList index by HoleNum, so this course
			// needs a holeList of at least 2 × HoleNum entries.
			if (no_1 % 2 == 1) {
				courseOffset = 1;
			}
		}
		// For example, count 5 with offset 1 reads the scene at holeList[HoleNum + 5]. The hole
		// score is reset to unknown so that IsLastHole waits for the new result.
		currentHoleIndex = GetHoleNumber((continuityHoleCount % Golf2Define.HoleNum) + (courseOffset * Golf2Define.HoleNum));
		currentHoleScore = int.MaxValue;
		firstGameFlag = false;

		if (continuityHoleCount < holeList.Length) {
			LoadNextScene(holeList[(continuityHoleCount % Golf2Define.HoleNum) + (courseOffset * Golf2Define.HoleNum)]);
		}
	}

	/// <summary>
	/// トーナメント出場：ストロークプレー&チップに共通処理
	/// </summary>
	public void GotoRetry()
	{
        //プレイヤーの称号情報の更新（これもデータ保存する）
        Singleton<Game>.Instance.PlayerData.UpdateTitleNameRankUp();
		Singleton<Game>.Instance.RetryCount++;
		// Drops any points earned in the failed attempt by restoring the snapshot taken when the
		// hole started.
		Singleton<Game>.Instance.goodPlayPoint = stackGoodPoint;
		if (!Singleton<StageFlowBase>.Instance.PlayerPlayer.player.Tee_.teeflag) {
            //一旦テーにいる状態とリセットするために、テーに戻る、持ち物周辺。
    		stackOwnedSyouhiItemsCount.CopyTo(Singleton<Game>.Instance.OwnedItemsData.OwnedSyouhiItemsCount, 0);
		}
        // Set before the reload so that the reloaded hole shows its course introduction.
        Singleton<Game>.Instance.CourseIntroduction = true;

		// クリアしていなければ、ティーにいる時にボールを消費する。
		if (StageFlowBase.Instance.PlayerPlayer.IsStageClear) {
		} else if (StageFlowBase.Instance.PlayerPlayer.player.Tee_.teeflag) {
			// A ball is used up only when the stage is not cleared and the player is on the tee.
			StageFlowBase.Instance.PlayerPlayer.player.BallConsumption();
		}


		Singleton<ScoreManager>.Instance.DeleteScore();  // 一打打ち出したときにスコア記録を削除？
		firstGameFlag = false;

		// NowSceneName was set by the LoadNextScene call that entered this hole, so the same hole
		// is loaded again through the usual fade.
		LoadNextScene(NowSceneName);
	}

	/// <summary>
	/// 一日一回のデイリーチャレンジ用のゲームスタートの処理
	/// </summary>
	public void GameStart()
	{
		int courseOffset = 0;
		if (CurrentCourseType == CourseSelect.CourseTypes.Num) {
			int no = Singleton<NCMBEventManager>.Instance.EventCourseDay / 12;
			if (no % 2 == 1) {
				courseOffset = 1;
			}
		}

		// Uses the same course offset as GoToNextHole but without the modulo, so
		// continuityHoleCount must be below HoleNum here.
		Singleton<Game>.Instance.LoadNextScene(holeList[continuityHoleCount + (courseOffset * Golf2Define.HoleNum)]);
	}


	/// <summary>
	/// ストローク対戦:次のホールがあるか
	/// </summary>
	public bool IsNextHole()
	{
		// Compares the hole number taken from a scene name with the list length, not with the
		// round position.
		if (currentHoleIndex < holeList.Length) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// ストローク対戦:ラウンド最後や最終ホール
	/// </summary>
	public bool IsLastHole()
	{
		Debug.Log("Check Is Last Hole.");
		Debug.Log("Check Is Last Hole. isdebugmode:" + Singleton<DebugManager>.Instance.DebugParams.IsDebugMode);
		Debug.Log("Check Is Last Hole. tournamentoneholeend:" + Singleton<DebugManager>.Instance.DebugParams.TournamentOneHoleResult);

		if (Singleton<Game>.Instance.GameMode == GameModes.Tournament || Singleton<Game>.Instance.GameMode == GameModes.Career) {
			// In Tournament and Career, the debug switch can end the round after any hole.
			if (Singleton<DebugManager>.Instance.DebugParams.IsDebugMode && Singleton<DebugManager>.Instance.DebugParams.TournamentOneHoleResult) {
				Debug.Log("Is Last Hole true by Debug Mode");
				return true;
			}
		}


		// Tournament on the rotating course: the check for int.MaxValue comes first because that
		// value is also above 0. Any known positive score then ends the round, and a score of 0 or
		// less does not.
		if (Singleton<Game>.Instance.GameMode == GameModes.Tournament && CurrentCourseType == CourseSelect.CourseTypes.Num) {
			if (currentHoleScore == int.MaxValue) { // HOLEスコアまだ分かってないよ。

				return false;

			} else if (currentHoleScore > 0) {

				return true;

			} else {

				return false;

			} 

		} else {
			// Elsewhere the round ends on the final position or when no length was set. For
			// example, with max 9, count 8 is last and count 7 is not.
			if (continuityHoleCount >= continuityHoleMax - 1 || continuityHoleMax == 0) {
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// トーナメント用の初期化処理
	/// </summary>
	/// <param name="holeInfos"></param>
	public void InitializeTournamentMode(HoleInfo[] holeInfos, string name)
	{
		// Keeps the hole list and starts a named round replay, then loads the first hole directly.
		// There is no fade, and neither holeList nor NowSceneName is changed; holeInfos must not
		// be empty.
		tournamentHoleList = holeInfos;
		roundReplayParams = new RoundReplayParams();
		roundReplayParams.Name = name;
		SceneName n = new SceneName(holeInfos[0].SceneName);
		n.LoadLevel();
	}

	public SyouhiItemProductTable SyouhiItemProductTable {
		get {
			return syouhiItemProductTable;
		}
	}
    #endregion

	/// <summary>
	/// Set from the debug rules by InitializeHoleList(HoleInfo[]).
	/// </summary>
	public float CurrentStaminaPoint { get; set; }
    public float stackCurrentStaminaPoint { get; set; }

	//キャリア用Set/Get
	string mPreSceneName;
	CourseSelect.CourseTypes mPreCourseType;

	public string PreSceneName { get { return mPreSceneName; } set { mPreSceneName = value; } }
	public CourseSelect.CourseTypes PreCourseType { get { return mPreCourseType; } set { mPreCourseType = value; } }

	public int PreHoleIndex { get { return mPreHoleIndex; } set { mPreHoleIndex = value; } }

	public LanguageIndex getLangaugeIndex() { return mLangaugeIndex; }

    public ModeInfo ModeInfomation { get { return mModeInfo; } set { mModeInfo = value; } }

    public int TournamentSelectNum { get; set; }
	public int TournamentNum { get; set; }
    public int TournamentNowSelect { get; set; }
    public int TournamentRound { get; set; }
    public int finalTournamentEventNum { get; set; }
    public int finalTournamentNum { get; set; }

	public TournamentRanking TournamentRankingReturn { get { return mTournamentRanking; } set { mTournamentRanking = value; } }

	public int CurrentCarrierNo { get { return mCarrierCurrentNo; } set { mCarrierCurrentNo = value; } }

	public int CurrentTournamentNo { get { return mTournamentNo; } set { mTournamentNo = value; } }

	public int CurrentMatchNo { get { return mMatchPlayNo; } set { mMatchPlayNo = value; } }

	public TournamentLimitType LimitType { get { return mLimitType; } set { mLimitType = value; } }

	public TournamentBaseType TournamentBase { get { return mTournamentBaseType; } set { mTournamentBaseType = value; } }

	public bool ConfirmationWindowFlg { get { return mConfirmationWindowFlg; } set { mConfirmationWindowFlg = value; } }
	public bool PracticeNpcFlg { get { return mPracticeNpcFlg; } set { mPracticeNpcFlg = value; } }
    int mMatchPlayNo = 0;//!走らせる番号
	int mTournamentNo = 0;
    int mCarrierCurrentNo = 0;
	ModeInfo mModeInfo = 0;
	TournamentRanking mTournamentRanking = 0;
	/// <summary>
	/// Reads Japanese until the first Update picks the device language.
	/// </summary>
	LanguageIndex mLangaugeIndex = 0;
	TournamentLimitType mLimitType = TournamentLimitType.NoLimit;
	TournamentBaseType mTournamentBaseType = TournamentBaseType.Stroke;
	bool mConfirmationWindowFlg = false;
	bool mPracticeNpcFlg = false;
    public int StageCourseNum { get { return mStageCourseNum; } set { mStageCourseNum = value; } }
	int mStageCourseNum = 0;
    public NpcDataTable.NpcData MatchNpcData { get { return mMatchNpcData; } set { mMatchNpcData = value; } }
	NpcDataTable.NpcData mMatchNpcData;

	//キャリア用Set/Get
	/// <summary>
	/// セレクト画面から渡された値からラウンドの総合ホール数選定。
	/// </summary>
	public int TournamentSelect { get { return mTournamentNum; } set { mTournamentNum = value; } }

	public bool MemberIntroduction { get { return mMemberIntroduction; } set { mMemberIntroduction = value; } }


	/// <summary>
	/// コース紹介
	/// </summary>
	public bool CourseIntroduction { get { return mCourseIntroduction; } set { mCourseIntroduction = value; } }



	bool mMemberIntroduction = false;
	bool mCourseIntroduction = false;

	/// <summary>
	/// Backs TournamentSelect, which is a different value from the auto-property TournamentNum.
	/// </summary>
	int mTournamentNum = 0;//トーナメント

    /// <summary>
    /// ランク称号の文言（日本語、英語）を格納する
    /// </summary>
    public string[,] RankTitle = new string[,]
    {
        {"ビギナーC","Beginner C"},
        {"ビギナーB","Beginner B"},
        {"ビギナーA","Beginner A"},
        {"アマチュアC","Amateur C"},
        {"アマチュアB","Amateur B"},
        {"アマチュアA","Amateur A"},
        {"セミプロC","Semi-Pro C"},
        {"セミプロB","Semi-Pro B"},
        {"セミプロA","Semi-Pro A"},
        {"プロC","Pro C"},
        {"プロB","Pro B"},
        {"プロA","Pro A"},
    };

	public int StackScoreIn { get { return stackScoreIn; } set { stackScoreIn = value; } }
	public int StackScoreOut { get { return stackScoreOut; } set { stackScoreOut = value; } }
	public int GoodPointIn { get { return goodPointIn; } set { goodPointIn = value; } }
	public int GoodPointOut { get { return goodPointOut; } set { goodPointOut = value; } }
	/// <summary>
	/// Defaults to true until StrokeOverEnabled is assigned.
	/// </summary>
	bool mStrokeOverEnabled=true;//ストロークオーバーしているかの判別
	public bool StrokeOverEnabled { get { return mStrokeOverEnabled; } set { mStrokeOverEnabled = value; } }

    //機種変更の引き継ぎ用ID
    public string MigrationId{
        // Held only in memory, not in saveData, so it is not kept across a restart.
        set{ migrationId=value;}
        get{ return migrationId;}

    }
    //機種変更の引き継ぎ用password
    public string MigrationPassword{
        set{ migrationPassword=value;}
        get{ return migrationPassword;}

    }
    //機種変更の引き継ぎ用処理の内容
    public int MigrationParameter {
        set{ migrationParameter=value;}
        get{ return migrationParameter;}
    }
    /// <summary>
    /// 一連の購入動作が終了したかを示すフラグ
    /// </summary>
    public int PurchaseEndFlag {
        // -1 until purchase code assigns a value.
        get {
            return purchaseEndFlag;
        }
        set {
            purchaseEndFlag = value;
        }
    }
    /// <summary>
    /// 今現在のアセットバージョン
    /// </summary>
    public int NowAssetVersion {
        // -1 until a version is assigned.
        get {
            return nowAssetVersion;
        }
        set {
            nowAssetVersion = value;
        }
    }
}
