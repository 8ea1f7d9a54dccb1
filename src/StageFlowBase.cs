/*
 * Runs one golf hole scene from setup to exit as a scene-wide singleton. Awake builds one
 * PlayerKanrenMatomari per participant, with index 0 always the user and higher indexes NPCs, then
 * picks a cup and places the pin flag on it. Start runs Init, renders the result faces, begins the
 * hole introduction and starts a delayed fade-in. When the introduction ends,
 * OnEndHoleIntroduction switches to the player camera, primes stamina and the GUI, and starts the
 * hole timer. StageClear and GotoTitle end the hole. Other components read par, course tuning,
 * start and goal points and cameras through its properties, so Awake must run before they query
 * players or the goal.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Linq;

/// <summary>
/// Serialized fields hold per-scene tuning set in the inspector. The static clearFlag is shared by
/// every instance and keeps its value across scene loads.
/// </summary>
public class StageFlowBase : Singleton<StageFlowBase>
{
	const int staminaAbilityPointMax = 99;	// スタミナの能力ポイントの最大値 ( 能力 ☆11 の時 )
	const int staminaMin = 35;				// 能力 ☆1 の時の スタミナ の値
	const int staminaMax = 99;				// 能力 ☆11 の時の スタミナ の値
	const float BALL_MAGUNITUDE_RATE = 0.18f;

	//海の当たり判定用オブジェクト
	[SerializeField]
	private GameObject seaSurfaceTrigger;

	/// <summary>
	/// Toggled together with seaSurfaceTrigger by SwitchSeaSurfaceTrigger, so both must be assigned
	/// for the course types that method handles.
	/// </summary>
	[SerializeField]
	private GameObject seaSurfaceOBTrigger;

	/// <summary>
	/// True from the end of Start until WaitFadeIn's delay has passed and the fade-in begins.
	/// </summary>
	public bool				waitFlag;
	/// <summary>
	/// Delay before the fade-in. It is 0 when there are fewer score entries than HoleMember outside
	/// match play, and the debug LoadTime otherwise.
	/// </summary>
	private float			waitTime;

	[SerializeField]
	private GameObject		holeIntroductionCamera;

	/// <summary>
	/// Cleared in Awake and set once OnEndHoleIntroduction has run.
	/// </summary>
	private bool			holeIntroductionHasFinished;
	/// <summary>
	/// Stroke makes Awake pass strokeLimit to the GUI as the limit, except in tutorials. Unlimited
	/// sends only the type.
	/// </summary>
	public enum  LimitType
	{
	  Stroke,
	  Unlimited,
	}
	[SerializeField]
	private LimitType	limitType = LimitType.Unlimited;

	/// <summary>
	/// Debug GUI toggle. True makes the StageClear button clear the user alone; false cups every
	/// participant's ball.
	/// </summary>
	static bool clearFlag = false;



	/*
	 * ゲーム用GUI
	 */
	[SerializeField]
	private float	timeLimit;				// 制限時間

	/// <summary>
	/// Also the backing value of Par. Init overwrites it from the par table unless the debug par is
	/// in use.
	/// </summary>
	[SerializeField]
	private int		strokeLimit;				// OBになるまでの打数

	/// <summary>
	/// Inspector-set reward data, exposed read-only through Reward; unlockStageNo defaults to -1
	/// and bonusCoin to 100.
	/// </summary>
	[System.Serializable]
	public class ClearReward
	{
		[SerializeField]
		private CourseSelect.CourseTypes unlockClass;
		
		[SerializeField]
		private int bonusCoin	= 100;		//ボーナスコイン
		[SerializeField]
		private int unlockStageNo  = -1;	//解除するステージNo
		public int BonusCoin		{ get {return bonusCoin;}}
		public CourseSelect.CourseTypes UnlockClass  { get {return unlockClass;}}
		public int UnlockStageID    { get {return unlockStageNo;}}
	}

	[SerializeField]
	private ClearReward clearReward;

	/// <summary>
	/// Indexed by the int value of Ground.Type, so it needs an entry for every type passed to
	/// GetGroundShotPowerRateMin.
	/// </summary>
	[SerializeField]
	private float[] groundShotPowerRateMin;

	/// <summary>
	/// Indexed the same way as groundShotPowerRateMin, through GetGroundShotPowerRateMax.
	/// </summary>
	[SerializeField]
	private float[] groundShotPowerRateMax;

	[SerializeField]
	private string leaderboadID; //ランキングID

	/// <summary>
	/// Returned by LeaderboardID on Android; every other platform gets leaderboadID.
	/// </summary>
	[SerializeField]
	private string leaderboardID_Android; //ランキングID

	/// <summary>
	/// Set at the end of Awake to the user's ball from playerKanrenArray[0] and returned by the
	/// Ball property.
	/// </summary>
	protected Ball mBall;
	/// <summary>
	/// Prefab from which InstantiateBall makes every participant's ball.
	/// </summary>
	[SerializeField]
	private GameObject ball_00;

	/// <summary>
	/// club_girl and club_boy are passed together to InstantiateClubSelecter, which receives the
	/// participant's gender to go with them.
	/// </summary>
	[SerializeField]
	private GameObject club_girl;

	[SerializeField]
	private GameObject club_boy;

	/// <summary>
	/// Assigned only by RegisterPlayerCamera. Awake and Init dereference it, so that registration
	/// has to happen before them.
	/// </summary>
	protected PlayerCamera mPlayerCamera;
	protected LookdownCamera mLookdownCamera;

	/// <summary>
	/// Camera roles; the player, bird view and hole introduction cameras are the ones this class
	/// switches itself.
	/// </summary>
	public enum CameraTypes
	{
		PlayerCamera , 	//プレイヤー
		BirdViewCamera,	//俯瞰
		BallCamera,		//結果ボール追尾
		GameEndCamera,	//エンド
		HoleIntroductionCamera,
		Unknown
	}

	/// <summary>
	/// Swapped in and out as the user's current camera by the two Transition_ methods.
	/// </summary>
	[SerializeField]
	protected BirdViewCamera birdViewCamera;

	/// <summary>
	/// Set only through RegisterStartPoint; StartPoint, StartPosition and StartEulerAngles read it.
	/// </summary>
	protected Transform mStartPoint;
	/// <summary>
	/// Set by DecideRandomCup to the chosen cup's trigger transform; GoalPosition reads it.
	/// </summary>
	protected Transform mGoalPoint;

	/// <summary>
	/// Enabled by CreateFace while the face models exist and turned off again by WaitRenderTexture
	/// 0.1 s later.
	/// </summary>
	[SerializeField]
	private GameObject screenShotCamera;
	/// <summary>
	/// Turned on after the face models are destroyed and turned off again in GotoTitle.
	/// </summary>
	[SerializeField]
	private GameObject displayFaceCamera;

	private bool mIsGameOver;		// ゲーム終了フラグ（mIsTimeOver・m_IsStageClear のどちらか）
	private bool isTimeOver;		// 制限時間切れ・ストローク数が多い（どちらかが true になると mIsGameOver が true）
	private bool isStageClear;		// ステージクリア（ハイスコア更新）

	/// <summary>
	/// Camera most recently made current by the start, result-direction or lookdown methods.
	/// </summary>
	private CameraBase mCurrentCamera;

	private bool isTutorialShotFlag;
	/// <summary>
	/// Guards OnEndHoleIntroduction so its fade-in completion route runs only on the first call.
	/// </summary>
	private bool isCompleteFadeIn;

	//---------------------------------
	// 空気抵抗
	//---------------------------------

	[SerializeField]
	private float constBackLift = 0.01f;	// 定数バックリフト
	[SerializeField]
	private float constTopLift = 0.01f;		// 定数トップリフト
	[SerializeField]
	private float constBackSpin = 0.01f;	// 定数バックスピン
	[SerializeField]
	private float constTopSpin = 0.01f;		// 定数トップスピン
	[SerializeField]
	private float constSideSpin = 0.03f;	// 定数横スピン傾き

	[SerializeField]
	private float airResistance = 0.003f;	// 空気抵抗
	[SerializeField]
	private float windEffectRate = 1.0f;	// 風の影響を受ける割合
	[SerializeField]
	private float roughShotRate = 0.7f;		// ラフショットでの、リフト・スピン減少割合
	[SerializeField]
	private float bunkerShotRate = 0.5f;	// バンカーショットでの、リフト・スピン減少割合
	[SerializeField]
	private float greenGravity = -20.0f;	// グリーンに乗っている間の重力加速度
	[SerializeField]
	private float changeBallCameraTime = 2.0f;	// ボールカメラに切り替わるまでの時間
	[SerializeField]
	private float patterCameraChangeRate = 0.6f;	// パターの切り替わる 半径に対する割合
	[SerializeField]
	private float patterFrictionAdjust = 2.1f;	// パターを打ち終わった直後の摩擦力

	//--------------------------------
	// エフェクト
	//--------------------------------

	public float LiftBlur { get; set; }			// リフト
	public float BackSpinBlur { get; set; }		// バックスピン



	/// <summary>
	/// pinFlagInstance is created from this prefab on the first PutPinFlag.
	/// </summary>
	[SerializeField]
	private GameObject pinFlag;			// ピンフラッグのプレハブ
	/// <summary>
	/// Created on the first PutPinFlag and reused afterwards. PollDistancePinFlagToBall and
	/// SetPinFlagAngle need it to exist already.
	/// </summary>
	private GameObject pinFlagInstance;
	/// <summary>
	/// Ball-to-flag distance above which the flag is shown.
	/// </summary>
	[SerializeField]
	private float DISTANCE_PIN_FLAG_TO_BALL;

	/// <summary>
	/// ピンフラッグ（ホールのゴール位置）を表示する。
	/// </summary>
	/// <param name="position"> ホールのゴール位置 </param>
	public void PutPinFlag( Vector3 position )
	{
		// Reusing the existing flag means repeated calls move one instance instead of spawning
		// more.
		if ( pinFlagInstance != null )
		{
			pinFlagInstance.transform.position = position;
		}
		else
		{
			// ピンフラッグの生成
			pinFlagInstance = Instantiate( pinFlag, position, Quaternion.identity ) as GameObject;
		}
	}

	/// <summary>
	/// Shows the flag only while the ball is farther away than DISTANCE_PIN_FLAG_TO_BALL and hides
	/// it near the hole. With a threshold of 5, a ball 3 units away hides the flag and one 8 units
	/// away shows it.
	/// </summary>
	public void PollDistancePinFlagToBall( Vector3 ballPos )
	{
		float distance = Vector3.Distance( ballPos, pinFlagInstance.transform.position );
		bool outOfScope = ( distance > DISTANCE_PIN_FLAG_TO_BALL );
		// SetActive is called only when the state changes, so per-frame polling does no redundant
		// toggling.
		if ( pinFlagInstance.activeInHierarchy != outOfScope )
		{
			pinFlagInstance.SetActive( outOfScope );
		}
	}





	/**
	 * pinFlag の角度を変更する。
	 **/
	public void SetPinFlagAngle( float worldSpaceYDegrees )
	{
		// Keeps only the Y rotation; X and Z are set to 0 so the flag stays upright.
		pinFlagInstance.transform.eulerAngles = new Vector3( 0.0f, worldSpaceYDegrees, 0.0f );
	}




	/**
	 * 衝突判定レイヤー変更
	 **/
	void SetGroundLayerToMapCollisions()
	{
		// Moves every active object under each colision_map* child of map_hole onto the Ground
		// layer, leaving OBPolygon and WaterHazard objects on their own layers so OB and water
		// checks still see them. Only direct children of each colision_map object are visited, and
		// inactive ones keep their layer.
		int obPolyLayer = LayerMask.NameToLayer( "OBPolygon" );
		int waterHazardLayer = LayerMask.NameToLayer( "WaterHazard" );
		int groundLayer = LayerMask.NameToLayer( "Ground" );

		// GameObject.Find returns null when no active map_hole exists, and the loop below then
		// throws.
		GameObject mapHole = GameObject.Find( "map_hole" );
		for ( int i = 0; i < mapHole.transform.childCount; i++ )
		{
			Transform child = mapHole.transform.GetChild( i );

			if ( child.name.StartsWith( "colision_map" ) )
			{
				foreach ( Transform elem in child.transform )
				{
					if ( elem.gameObject.activeInHierarchy == true
						&& elem.gameObject.layer != obPolyLayer
						&& elem.gameObject.layer != waterHazardLayer 
						)
					{
						elem.gameObject.layer = groundLayer;
					}
				}
			}
		}
	}



	/**
	 * 海のトリガーを表・裏・表裏で切り替える。
	 **/
	void SwitchSeaSurfaceTrigger()
	{
		// Front (Zero) keeps both sea triggers on and back (One) turns both off. Num, the grand
		// course, enables them only for course index 0. Any other course type leaves them as
		// placed in the scene.
		switch ( Singleton<Game>.Instance.CurrentCourseType )
		{
		case CourseSelect.CourseTypes.Zero: // front
			seaSurfaceTrigger.SetActive ( true );
			seaSurfaceOBTrigger.SetActive ( true );
			break;
		case CourseSelect.CourseTypes.One: // back
			seaSurfaceTrigger.SetActive ( false );
			seaSurfaceOBTrigger.SetActive ( false );
			break;
		case CourseSelect.CourseTypes.Num: // grand
			if ( Singleton<Game>.Instance.CurrentCourseIndex == 0 )
			{
				seaSurfaceTrigger.SetActive ( true );
				seaSurfaceOBTrigger.SetActive ( true );
			}
			else
			{
				seaSurfaceTrigger.SetActive ( false );
				seaSurfaceOBTrigger.SetActive ( false );
			}
			break;
		}
	}


	private Transform nullCup;//スコアカウント用のカップ
	/// <summary>
	/// Set by DecideRandomCup to the chosen cup's trigger transform.
	/// </summary>
	public Transform NullCup
	{
		get
		{
			return nullCup;
		}
		set
		{
			nullCup = value;
		}
	}

	/// <summary>
	/// Chosen by DecideRandomCup as an index into the Goal-tagged cups; it also forms the cup_###
	/// object names.
	/// </summary>
	private int selectedCupIndex = 0; // カップのindex 0~2

	/// <summary>
	/// Stays null unless Init finds an IdleCameraDirectionPoints object in the scene.
	/// </summary>
	private IdleCameraDirectionPoints idleCameraDirectionPoints;

	/// <summary>
	/// One entry per participant, built in Awake and sized by the player count Awake settles on.
	/// </summary>
	PlayerKanrenMatomari[] playerKanrenArray;


	[SerializeField]
    private GameObject opponentNameText_OnBallScreenPosition_Prefab;

	[SerializeField]
	public float[]			m_GroundBackSpinRate;					// 地上の残存バックスピン率

	/// <summary>
	/// Both first-shot flags are reset to false by ConfigureMapSortingLayer during Init.
	/// </summary>
	private bool			m_IsNpcFirstShot;		// NPCがファーストショットを打っているかどうか
	private bool			m_IsPlayerFirstShot;	// Player（ユーザー）がファーストショットを打っているかどうか

	[ SerializeField ] private GameStartDirection			gameStartDirection;				//ゲームスタート演出クラス
	[ SerializeField ] private TournamentGameStartDirection 	tournamentGameStartDirection;	//トーナメントスタート演出クラス
	[ SerializeField ] private PracticeResultDirection 		practiceResultDirection;		//リザルト演出クラス
	[ SerializeField ] private TournamentResultDirection 	tournamentResultDirection;
	[ SerializeField ] private CarrierResultDirection 		carrierResultDirection;
	[ SerializeField ] private TutorialManager				tutorialManager;
	/// <summary>
	/// Awake indexes these by participant number and CreateFace uses only slot 0; each holds six
	/// slots.
	/// </summary>
	[ SerializeField ] private GameObject[]					player_girls = new GameObject[6];
	[ SerializeField ] private GameObject[]					player_boys = new GameObject[6];
	/// <summary>
	/// Face models made by CreateFace and destroyed by DeleteFace, one slot per counted member.
	/// </summary>
	private Player[]										facePlayer = new Player[6];

	/*クラブ紐付け標識*/
	bool [] mIsTiedClub = new bool[13];                 //クラブ紐付け用の変数

	/// <summary>
	/// Always the user's entry at index 0.
	/// </summary>
	public PlayerKanrenMatomari PlayerPlayer
	{
		get {return playerKanrenArray[0]; }
	}

	public void WordSave()
	{
		Singleton<Game>.Instance.Save();
	}


	/// <summary>
	/// Picks one cup at random among the Goal-tagged objects and hides every cup. It then re-shows
	/// only the chosen trigger, mesh and decal, turns that trigger into the goal (layer, box
	/// collider, NullCup, goal point) and puts the pin flag on it. Awake calls it after the players
	/// exist because the debug patter-start branch uses PlayerKanrenArray[0].
	/// </summary>
	private void DecideRandomCup()
	{
		GameObject[] cup = GameObject.FindGameObjectsWithTag("Goal");

		int selectRandCupNum = cup.Length;

		// The int overload of Random.Range excludes the upper bound, so three cups give 0, 1 or 2.
		// Zero cups give 0, and the First lookup below then throws.
		selectedCupIndex = Random.Range( 0, selectRandCupNum );

		// In debug mode a UseCupIndex of 0 or more replaces the random pick; a negative value
		// keeps it.
		if ( Singleton<DebugManager>.Instance.DebugParams.IsDebugMode )
		{
			int index = Singleton<DebugManager>.Instance.DebugParams.UseCupIndex;
			if ( index >= 0 )
			{
				selectedCupIndex = index;
			}
		}



		// Only active renderers and colliders are collected. The loop below indexes them by the
		// Goal array's positions, so each list must hold at least as many entries as there are
		// Goal objects.
		GameObject[] modelCups = GameObject.FindGameObjectsWithTag( "CupRenderer" )
			.Where( elem => elem.activeInHierarchy == true )
			.ToArray();
		GameObject[] modelCupDecals = GameObject.FindGameObjectsWithTag( "CupCollider" )
			.Where( elem => elem.activeInHierarchy == true )
			.ToArray();
		// 認識されないカップを非表示にするために全部オフにしとく
		bool OffOn;
		// Every Goal trigger, mesh and decal is turned off first so that no unchosen cup can
		// register a hit.
		for( int i = 0; i < selectRandCupNum; i++ )
		{
			OffOn = false;
			cup[i].SetActive(OffOn);
			modelCups[i].SetActive(OffOn);
			modelCupDecals[i].SetActive(OffOn);
		}

		// 選ばれたindexのカップだけを表示する
		string cupMeshName = "cup_" + selectedCupIndex.ToString( "000" );
		// Names follow the index: index 2 gives the mesh cup_002 and the trigger null_cup_002. The
		// objects are matched by these exact names.
		string collisionTriggerCupName = "null_" + cupMeshName;
		GameObject randomcup = null;
		OffOn = true;


		// The arrays still reference the objects deactivated above, so they can be searched and
		// re-enabled here. Tag and name lookups on GameObject skip inactive objects. First throws
		// if no entry carries the expected name.
		randomcup = cup.First( cup_ => cup_.name == collisionTriggerCupName );
		randomcup.SetActive(OffOn);
		modelCups.First( cup_ => cup_.name == cupMeshName ).SetActive(OffOn);
		modelCupDecals.First( cup_ => cup_.name == cupMeshName ).SetActive(OffOn);
		//========================================
		// スコア取得用のNullCupオブジェクト（以下略
		//========================================
		
		randomcup.layer = LayerMask.NameToLayer( "GoalTrigger" );//Goalレイヤーに変更
		
		// NullCup, the goal point and the pin flag all use this same trigger transform.
		NullCup = randomcup.transform;
		
		// The added trigger is 1 wide, 2 tall and 1 deep, centered 1.03 below the pivot, so it
		// spans from 0.03 to 2.03 below the cup origin.
		randomcup.AddComponent<BoxCollider>();//BOXColiderを追加
		BoxCollider box = randomcup.GetComponent<BoxCollider>();
		box.isTrigger = true;
		box.size = new Vector3( 1, 2, 1 );
		box.center = new Vector3( 0, -1.03f, 0 );

		RegisterGoalPoint( randomcup.transform );
		PutPinFlag( randomcup.transform.position );

		// In patter-start debug mode with a fixed cup, the tee moves 2.6 units back along its own
		// forward from the goal and 0.1 up, and the user switches to the putter for its club set.
		if ( Singleton<DebugManager>.Instance.DebugParams.IsDebugMode )
		{
			// 打ちたいカップで練習できるように改造
			if ( Singleton<DebugManager>.Instance.DebugParams.IsPatterStartMode )
			{
				if ( Singleton<DebugManager>.Instance.DebugParams.UseCupIndex >= 0 )
				{
					GameObject nullTee = GameObject.Find( "null_tee" );

					var stage = Singleton<StageFlowBase>.Instance;
					nullTee.transform.position = stage.GoalPosition - nullTee.transform.forward * 2.6f + Vector3.up * 0.1f;
					stage.PlayerKanrenArray[0].clubSelecter.ChangeClub(
						Club.Type.Patter,
						stage.PlayerKanrenArray[0].player.clubSetNum );
				}
			}
		}
	}

    /// <summary>
    /// Builds the hole's participants before any Start runs. It settles the player count from the
    /// replay files and game mode, then creates each participant's clubs, ball, player model and
    /// layers, plus a name billboard for each NPC, and finally picks the cup. When
    /// MemberIntroduction is set the whole setup is skipped, and Start skips as well.
    /// </summary>
    private void Awake()
    {
		if( Singleton<Game>.Instance.MemberIntroduction == true )
		{
			return;
		}
		holeIntroductionHasFinished = false;
		SceneName stage = new SceneName( Application.loadedLevelName );
		Singleton<Game>.Instance.NextSceneIdentifier = stage;

		// Outside tutorials, touch stays off until DirectionStart or the debug path of
		// ClearTargetStopTime turns it back on.
		if( Singleton<Game>.Instance.IsTutorial == false )
			Singleton<InGameGUIManager>.Instance.SetCanTouch( false );//タッチ出来ないようにする
        SetGroundLayerToMapCollisions();

		SwitchSeaSurfaceTrigger();

		InGameGUIManager guiManager = Singleton<InGameGUIManager>.Instance;
		guiManager.SetGameLimitType( limitType );

		// The enum values are compared as ints. Tutorials don't get the stroke limit pushed here,
		// but Init's Par setter may still push it later.
		if ( ( ( int )limitType ) == ( ( int )LimitType.Stroke ) && Singleton<Game>.Instance.IsTutorial == false )
		{
			guiManager.SetGameLimitStroke( strokeLimit );
		}

		Singleton<SoundManager>.Instance.PlayBGM( "GameBGM", SoundManager.BGMType.Primary );


        string envSoundName = "Birds";
        // Course index 0 plays EnvironmentBGM on the secondary channel; every other index plays
        // Birds.
        if ( Singleton<Game>.Instance.CurrentCourseIndex == 0) // フロントなら
        {
            envSoundName = "EnvironmentBGM";
        }
        Singleton<SoundManager>.Instance.PlaySEToLoop( envSoundName, SoundManager.BGMType.Secondary, 1.0f );
		Singleton<SoundManager>.Instance.RestartSE( SoundManager.BGMType.Secondary );

		// All 13 club tie flags start true.
		for ( int i = 0; i < mIsTiedClub.Length; i++ )
		{
			mIsTiedClub[i] = true;
		}

		// Default of three participants; the checks below may lower it or replace it.
		int mPlayerCount = 3;
		// Slot 0 holds the user's own name. The other slots are replaced from ScoreManager for
		// each NPC actually used.
		string[] playerName_ = new string[6]{ Singleton<Game>.Instance.PlayerData.Name, "轟豪ががが", "じゃじゃじゃ", "a", "b", "c" };
		int[] playerNpcId_ = new int[3]{ -2, 0, 0 };

		// If either NPC replay file (1 or 2) is missing, the hole falls back to solo play. When
		// both are missing, the replay directories are created.
		bool isExist0 = Singleton<Game>.Instance.HoleReplayFileExists( 1 );
		bool isExist1 = Singleton<Game>.Instance.HoleReplayFileExists( 2 );
		if( isExist0 == false || isExist1 == false )
		{
			mPlayerCount = 1;

			if( isExist0 == false && isExist1 == false )
			{
				Singleton<Game>.Instance.CreateHoleReplayDataDirectories(); // ディレクトリを作る
			}
		}

		// Tells whether NPC replay data is enabled for this course and hole. In Career, Practice
		// and MatchPlay, false forces a single player.
		bool isCheckID = Utility.FindNpcDataTable().IsReplayDataEnable( Singleton<Game>.Instance.CurrentCourseIndex, Singleton<Game>.Instance.GetHoleNumber() );

		// Tournament always uses three participants, overriding the replay-file fallback. Practice
		// uses the number of score entries. Tutorial is always solo and hands its manager to
		// TutorialDirectionManager.
		if( Singleton<Game>.Instance.GameMode == GameModes.Career )
		{
			mPlayerCount = (isCheckID == false) ? 1 : Golf2Define.HoleMember;
		}
		else if( Singleton<Game>.Instance.GameMode == GameModes.Tournament )
		{
			mPlayerCount = 3;
		}
		else if( Singleton<Game>.Instance.GameMode == GameModes.Practice )
		{
			mPlayerCount = ( isCheckID == false ) ? 1 : Singleton<ScoreManager>.Instance.GetAllScore().Count;
		}
		else if( Singleton<Game>.Instance.GameMode == GameModes.MatchPlay )
		{
			mPlayerCount = ( isCheckID == false ) ? 1 : Golf2Define.MatchPlayModePlayerNum;
		}
		else if ( Singleton<Game>.Instance.GameMode == GameModes.Tutorial )
		{
			mPlayerCount = 1;
			Singleton<TutorialDirectionManager>.Instance.SetStageTutorialManager( tutorialManager );
		}
		// Practice with no recorded scores would give 0, so at least the user is always created.
		if( mPlayerCount == 0 )
		{
			mPlayerCount = 1;
		}

		// The NPC in slot c + 1 takes its name and id from ScoreManager member c. playerNpcId_ has
		// three slots, which fits counts up to three.
		for( int c = 0; c < mPlayerCount - 1; c++ )
		{
			playerName_[c + 1] = Singleton<ScoreManager>.Instance.GetPlayerMemberName( c );
			playerNpcId_[c + 1] = Singleton<ScoreManager>.Instance.GetPlayerMemberNum( c );
		}

		playerKanrenArray = new PlayerKanrenMatomari[mPlayerCount];

		// cameraBillboards stays null when the user plays alone, and DependencyProc then receives
		// that null.
		int npcCount = mPlayerCount - 1;

		CameraBillboard[] cameraBillboards = null;
		if ( npcCount > 0 )
		{
			cameraBillboards = new CameraBillboard[npcCount];
		}

		int LatestPlayerRankNo = 0;
		// Each participant gets a bare GameObject with a PlayerKanrenMatomari. Its clubs, ball and
		// player model are made in that order, and the ball and player are then pointed back at
		// their owner.
		for ( int cnt = 0; cnt < playerKanrenArray.Length; cnt++ )
		{
			GameObject gameObj = new GameObject();

			// The user's gender comes from the current character. NPCs take theirs from
			// ScoreManager equipment data; in Tournament, the latest ranking player's equipment
			// replaces it when that entry is enabled.
			Player.Gender sex = ( Player.Gender )Singleton<Game>.Instance.PlayerData.CurrentUseCharacterGender;

			bool isPlayer_ = ( cnt == 0 );
			string playerName = playerName_[cnt];
			if( !isPlayer_ )
			{
				sex = Singleton<ScoreManager>.Instance.GetPlayerMemberEquipData( cnt - 1 ).Gender;
				if( Singleton<Game>.Instance.GameMode == GameModes.Tournament && Singleton<Game>.Instance.RankingLatestPlayer[Singleton<Game>.Instance.SelectTournamentNpc[cnt - 1]].IsEnablePlayer() )
				{
					LatestPlayerRankNo = Singleton<Game>.Instance.SelectTournamentNpc[cnt - 1];
					sex = Singleton<Game>.Instance.LatestPlayerEquipment[LatestPlayerRankNo].Gender;
				}
			}

			playerKanrenArray[cnt] = gameObj.AddComponent<PlayerKanrenMatomari>();
			playerKanrenArray[cnt].IndexInArray = cnt;
			playerKanrenArray[cnt].IsPlayer = isPlayer_;
			playerKanrenArray[cnt].PlayerName = playerName;

			playerKanrenArray[cnt].InstantiateClubSelecter( this.club_boy, this.club_girl, this.transform.position, sex, cnt );

			playerKanrenArray[cnt].InstantiateBall( this.ball_00, this.transform.position, cnt );

			playerKanrenArray[cnt].npcId = playerNpcId_[cnt];

			// Gender 0 selects the boy prefab. The prefab slot is the participant index, so each
			// participant needs a filled slot in player_boys or player_girls.
			playerKanrenArray[cnt].InstantiatePlayer( ( ( int )sex == 0 ? this.player_boys[cnt] : this.player_girls[cnt] ), sex, cnt );

			playerKanrenArray[cnt].player.Owner = playerKanrenArray[cnt];
			playerKanrenArray[cnt].ball.Owner = playerKanrenArray[cnt];

			playerKanrenArray[cnt].SetReplayData( cnt );

			playerKanrenArray[cnt].SetLayer( cnt );
			// Only the user's ball camera is bound to its owner; NPCs get a floating name label
			// instead.
			if ( cnt == 0 )
			{
				playerKanrenArray[cnt].player.GetBallCamera().Owner = playerKanrenArray[cnt];
			}
			else
			{
				GameObject mItemCountNameText_OnBallScreenPositionTxt;
				// The label is parented to the OpponentNameCanvas_OnBallScreenPosition canvas,
				// pushed to z 100 and aimed at the player camera. It is stored for DependencyProc
				// and left hidden.
				mItemCountNameText_OnBallScreenPositionTxt = UnityEngine.Object.Instantiate( opponentNameText_OnBallScreenPosition_Prefab );
				GameObject UICanvas_;
				UICanvas_ = GameObject.Find( "OpponentNameCanvas_OnBallScreenPosition" );
				mItemCountNameText_OnBallScreenPositionTxt.transform.parent = UICanvas_.transform;
				Text text = mItemCountNameText_OnBallScreenPositionTxt.GetComponent< Text >();
				Vector3 p = text.rectTransform.position;
				p.z = 100.0f;
				text.rectTransform.position = p;
				text.text = playerKanrenArray[cnt].PlayerName;
				CameraBillboard cameraBillboard = mItemCountNameText_OnBallScreenPositionTxt.GetComponent< CameraBillboard >();
				cameraBillboard.TargetCamera = PlayerCamera.GetComponent< Camera >();
				cameraBillboards[cnt-1] = cameraBillboard;
				mItemCountNameText_OnBallScreenPositionTxt.gameObject.SetActive( false );
				playerKanrenArray[cnt].NameTextOnBallScreenPosition = text;

				// On the grand course an NPC starts out cleared when ParKeepHoleCount exceeds that
				// ranking entry's best score and the best score is not INVALID_SCORE. A count of 5
				// against a best of 3 marks it cleared.
				if( Singleton<Game>.Instance.CurrentCourseType == CourseSelect.CourseTypes.Num )	//グランドならば
				{
					if( Singleton<Game>.Instance.ParKeepHoleCount > Singleton<Game>.Instance.RankingLatestPlayer[Singleton<Game>.Instance.SelectTournamentNpc[cnt - 1]].BestScore &&
					   Singleton<Game>.Instance.RankingLatestPlayer[Singleton<Game>.Instance.SelectTournamentNpc[cnt - 1]].BestScore != RankingParams.INVALID_SCORE	)
					{
						playerKanrenArray[cnt].IsStageClear = true;
					}
				}
			}

			// Only three production managers are used: participants 0 to 2 get their own, and any
			// later participant shares index 2.
			if( cnt > 2 )
			{
				playerKanrenArray[cnt].ProductionManager_ = Singleton<InGameGUIManager>.Instance.GetProductionManager( 2 ); // NPCへの参照渡し
			}
			else
			{
				playerKanrenArray[cnt].ProductionManager_ = Singleton<InGameGUIManager>.Instance.GetProductionManager( cnt ); // NPCへの参照渡し
			}
			// Each participant gets its own WindManager on its GameObject.
			playerKanrenArray[cnt].WindManager = playerKanrenArray[cnt].gameObject.AddComponent< WindManager >();
		}
		Singleton<DependencyProc>.Instance.SetOpponentNameBillboards( cameraBillboards );

		// mBall always refers to the user's ball.
		mBall = playerKanrenArray[0].ball;

        // Runs after the loop because its debug branch changes the user's club through
        // PlayerKanrenArray[0].
        DecideRandomCup();

		// チュートリアルで初回プレイの場合、初回アニメーションアクションを呼ぶ
		if ( Singleton<Game>.Instance.IsTutorial == true && Singleton<Game>.Instance.RetryCount == 0 )
		{
			// Only the first tutorial attempt, with RetryCount 0, plays the intro animation.
			Singleton<InGameGUIManager>.Instance.PlayerPlayerProductionManager.StartTutorialAnimation();
		}

		// Needs RegisterPlayerCamera to have run already, because mPlayerCamera is set only there.
		mPlayerCamera.CameraType = Game.Instance.FirstCameraNo;

		isTutorialShotFlag = true;
    }

	/**
	 * マップとカップのソーティングレイヤーを設定する。
	 **/
	private void ConfigureMapSortingLayer()
	{
		// Uses the first child under map_hole whose name starts with map; its ground and every
		// cup* child render on the BG sorting layer. The [0] index and FindChild require those
		// objects to exist.
		Transform mapHole = GameObject.Find( "map_hole" ).transform;
		GameObject map = DebugParams.GetGameObjectsInChildren( mapHole, elem => elem.name.StartsWith( "map" ) )[0];
		GameObject ground = map.transform.FindChild( "ground" ).gameObject;
		MeshRenderer groundRenderer = ground.GetComponent<MeshRenderer>();
		groundRenderer.sortingLayerName = "BG";

		foreach ( GameObject cup in DebugParams.GetGameObjectsInChildren( map.transform, elem => elem.name.StartsWith( "cup" ) ) )
		{
			MeshRenderer cupRenderer = cup.GetComponent<MeshRenderer>();
			cupRenderer.sortingLayerName = "BG";
		}

		// Init calls this method, so the first-shot flags are reset here at the start of each
		// hole.
		m_IsNpcFirstShot = false;
		m_IsPlayerFirstShot = false;
	}

    /// <summary>
    /// Skipped during MemberIntroduction, like Awake. Otherwise Init prepares the cameras and GUI,
    /// CreateFace renders the result faces, the hole introduction begins, and WaitFadeIn starts
    /// once waitTime is chosen.
    /// </summary>
    void Start()
    {
		if( Singleton<Game>.Instance.MemberIntroduction == true )
		{
			return;
		}

        Init();

		CreateFace();

		// InnerStart alone is used with fewer score entries than HoleMember, in MatchPlay or
		// Practice, or when this is not the first game. Otherwise DirectionStart runs, which also
		// re-enables touch.
		if( Singleton<ScoreManager>.Instance.GetAllScore().Count < Golf2Define.HoleMember || Singleton<Game>.Instance.GameMode == GameModes.MatchPlay || Singleton<Game>.Instance.GameMode == GameModes.Practice || Singleton<Game>.Instance.IsFirstGameFlag == false )
		{
	        InnerStart();
		}
		else
		{
			DirectionStart();
		}

		waitTime = 0;

		// Waits 0 s with fewer entries than HoleMember outside MatchPlay; every other case waits
		// the debug LoadTime.
		if( Singleton<ScoreManager>.Instance.GetAllScore().Count < Golf2Define.HoleMember && Singleton<Game>.Instance.GameMode != GameModes.MatchPlay )
		{
			waitTime = 0;
		}
		else
		{
			waitTime = Singleton<DebugManager>.Instance.DebugParams.LoadTime;
		}
		waitFlag = true;
		// The coroutine is started by name, so renaming WaitFadeIn breaks this call without a
		// compile error.
		StartCoroutine ("WaitFadeIn");
    }

	private IEnumerator WaitFadeIn()
	{
		yield return new WaitForSeconds(waitTime);
		waitFlag = false;
		// CompleteFadeIn on this GameObject is named as the callback for when the fade finishes.
		Singleton<Fade>.Instance.FadeIn( Singleton<Fade>.Instance.DefaultFadeTime, base.gameObject, "CompleteFadeIn" );
	}	

	/// <summary>
	/// Called from Start. It sets sorting layers, resolves par and copies it to every participant,
	/// and hides the player camera, the hole introduction camera and both start directions. It also
	/// resets GUI visibility and initializes the optional idle camera points and MeetGuiBehaviour.
	/// </summary>
	private void Init()
	{
		ConfigureMapSortingLayer();

		// Setting Par also pushes the stroke limit to the GUI. With UseDebugPar, the inspector
		// strokeLimit is kept.
		if ( Singleton<DebugManager>.Instance.DebugParams.UseDebugPar == false )
		{
			Par = Utility.FindParTable().GetHolePar( Singleton<Game>.Instance.CurrentCourseIndex, Singleton<Game>.Instance.CurrentHoleIndex );
		}
		// 各プレイヤーの基準打数
		foreach ( PlayerKanrenMatomari p in playerKanrenArray )
		{
			p.Par = Par;
		}

		mPlayerCamera.SetActive( false );
		holeIntroductionCamera.SetActive ( false );//一応呼び出して初期化しとく
		gameStartDirection.gameObject.SetActive (false);//ゲームスタートへの移動防止
		tournamentGameStartDirection.gameObject.SetActive (false);//ゲームスタートへの移動防止

		Singleton<InGameGUIManager>.Instance.SetVisibleMainGUIFixIN();

		Singleton<InGameGUIManager>.Instance.SetVisibleHoleIntroductionGui( false );

		GameObject idleCameraDirectionPoints_go = GameObject.Find( "IdleCameraDirectionPoints" );
		if ( idleCameraDirectionPoints_go != null )
		{
			idleCameraDirectionPoints = idleCameraDirectionPoints_go.GetComponent<IdleCameraDirectionPoints>();
			idleCameraDirectionPoints.Initialize();
		}

		Singleton<MeetGuiBehaviour>.Instance.InitSingleton();
	}//end of Init()

	/// <summary>
	/// Begins the hole introduction through InnerStart, then re-enables the touch input that Awake
	/// turned off.
	/// </summary>
	public void DirectionStart()
	{
		if( Singleton<Game>.Instance.GameMode == GameModes.Tournament )
		{
			InnerStart();
		}
		else
		{
			InnerStart();
		}
		Singleton<InGameGUIManager>.Instance.SetCanTouch( true );//タッチ出来るようにする

	}//end of DirectionStart()

	/// <summary>
	/// Each result-direction method only makes that direction's camera the current one.
	/// </summary>
	public void PracticeDirectionStart()
	{
		mCurrentCamera = practiceResultDirection.GetCamera ();
	}

	public void TournamentDirectionStart()
	{
		mCurrentCamera = tournamentResultDirection.GetCamera ();
	}

	public void CareerDirectionStart()
	{
		mCurrentCamera = carrierResultDirection.GetCamera ();
	}

	/// <summary>
	/// Enables the HoleIntroductionCamera component, its object and its GUI; OnEndHoleIntroduction
	/// reverses all three.
	/// </summary>
	public void InnerStart()
	{
		holeIntroductionCamera.GetComponent<HoleIntroductionCamera>().enabled = true;

		holeIntroductionCamera.SetActive ( true );
		mCurrentCamera = holeIntroductionCamera.GetComponent< HoleIntroductionCamera >();
		Singleton<InGameGUIManager>.Instance.SetVisibleHoleIntroductionGui( true );
	}

	/// <summary>
	/// Waits for time seconds, or 0.001 s when start animations are skipped in debug mode. It then
	/// enables touch if start animations are skipped, or otherwise plays the user's game-start
	/// animation. Debug mode also enables touch after the wait in either case.
	/// </summary>
	IEnumerator ClearTargetStopTime(float time)
	{
		if( Singleton<DebugManager>.Instance.DebugParams.IsDebugMode == true && Singleton<DebugManager>.Instance.DebugParams.SkipGameStartAnimations == true )
		{
			yield return new WaitForSeconds( 0.001f );
		}
		else
		{
			yield return new WaitForSeconds( time );
		}
		
		if( Singleton<DebugManager>.Instance.DebugParams.IsDebugMode == true )
		{
			Singleton<InGameGUIManager>.Instance.SetCanTouch( true );//タッチ出来るようにする
		}
		
		if( Singleton<DebugManager>.Instance.DebugParams.SkipGameStartAnimations == true )
		{
			Singleton<InGameGUIManager>.Instance.SetCanTouch( true );//タッチ出来るようにする
		}
		else
		{
			Singleton<InGameGUIManager>.Instance.PlayerPlayerProductionManager.GameStartAnimation();
		}
	}
	
	/// <summary>
	/// Waits, then plays the retry animation on the user's production manager.
	/// </summary>
	IEnumerator ShowStartAnimation(float time )
	{
		yield return new WaitForSeconds( time );
		
		Singleton<InGameGUIManager>.Instance.PlayerPlayerProductionManager.StartRetryAnimation();
	}

	/// <summary>
	/// The retry and first-play routes both start ClearTargetStopTime with no delay. Game's shot
	/// count is then reset to 0.
	/// </summary>
	void CompleteFadeInSub()
	{
		if ( Singleton<Game>.Instance.RetryCount <= 0 )
		{
			StartCoroutine( "ClearTargetStopTime", 0.0f );
		}
		else
		{
			StartCoroutine( "ClearTargetStopTime", 0.0f );
		}
		Singleton<Game>.Instance.ShotCount = 0;
	}

	/// <summary>
	/// In Career mode, ScoreManager checks for the end of the hole every frame.
	/// </summary>
	void Update()
	{
		if ( Singleton<Game>.Instance.GameMode == GameModes.Career )
		{
			Singleton<ScoreManager>.Instance.CheckHoleEnd();
		}

	}

	/// <summary>
	/// Callback target for the fade; it only logs.
	/// </summary>
	void CompleteFadeIn()
	{
		Debug.Log( "CompleteFadeIn先頭" );
	}

	/// <summary>
	/// ホールイントロダクション完了後のイベント。
	/// </summary>
	public void OnEndHoleIntroduction()
	{
		// Called when the hole introduction finishes. On the first call it picks the start route:
		// upgraded users continue at once, others on a retry wait in WaitInterstitial for the
		// interstitial to close, and first plays continue at once. Every call then switches
		// cameras, primes stamina and the GUI, and starts the hole timer.
		Debug.Log( "OnEndHoleIntroductionStart" );
		if ( isCompleteFadeIn == false )
		{
			Debug.Log( "if( !isCompleteFadeIn ) 通過" );
			isCompleteFadeIn = true;
			Debug.Log( "Game.Instance.IsUpgrade = " + Singleton<Game>.Instance.IsUpgrade );
			if ( Singleton<Game>.Instance.IsUpgrade == true )
			{
				Debug.Log( "Game.Instance.IsUpgrade" );
				CompleteFadeInSub();
			}
			else
			{
				Debug.Log( "広告出す" );
				if ( Singleton<Game>.Instance.RetryCount > 0 )
				{
					Debug.Log( "リトライルート" );
					StartCoroutine( "WaitInterstitial" );
				}
				else
				{
					Debug.Log( "初回ルート" );
					CompleteFadeInSub();
				}
			}
		}

		Singleton<SoundManager>.Instance.PlaySE( "Drive_Shot", 0 );
		Singleton<SoundManager>.Instance.PlaySE( "Iron_Shot", 0 );

		holeIntroductionCamera.SetActive( false );
		Singleton<InGameGUIManager>.Instance.SetVisibleHoleIntroductionGui( false );

		Utility.OnHolePlayInitialize();

		mPlayerCamera.SetActive( true );
		mCurrentCamera = holeIntroductionCamera.GetComponent< HoleIntroductionCamera >();

		holeIntroductionHasFinished = true;

		Singleton<InGameGUIManager>.Instance.SetVisibleMainGUIFixOut();

		GaugeManager stamina = Singleton<IdleGuiManager>.Instance.StaminaGauge;

		Singleton<MeetGuiBehaviour>.Instance.Initialize();
		Singleton<MeetGuiBehaviour>.Instance.OnImpactButtonDown_InFixed();

		Singleton<InGameGUIManager>.Instance.PlayerPlayerProductionManager.InitAnime();//プレイヤーのアニメーション初期化

		// Tutorial refills stamina to ComputeStaminaMax before the gauge reads it; other modes
		// keep the stored stamina.
		if ( Singleton<Game>.Instance.GameMode == GameModes.Tutorial )
		{
			stamina.CurrentValue = Singleton<Game>.Instance.CurrentStaminaPoint = ComputeStaminaMax();
		}
		stamina.CurrentValue = Singleton<Game>.Instance.CurrentStaminaPoint;
		// Snapshots stamina and consumable item counts into Game's stack fields at the start of
		// the hole.
		Singleton<Game>.Instance.stackCurrentStaminaPoint = Singleton<Game>.Instance.CurrentStaminaPoint;
		Singleton<Game>.Instance.OwnedItemsData.OwnedSyouhiItemsCount.CopyTo( Singleton<Game>.Instance.stackOwnedSyouhiItemsCount, 0 );

		// MaxValue is set after CurrentValue, and InnerUpdate then applies both.
		stamina.MaxValue = ComputeStaminaMax();//スタミナの最大値を設定
		stamina.InnerUpdate();//スタミナを初期化
		
		Singleton<Game>.Instance.CourseIntroduction = false;

		// Primes the user's shot state and shot power. Clearing hasChanged means the next change
		// flag comes only from real ball movement.
		PlayerPlayer.ShotBallEemptiness( Vector3.zero );
		PlayerPlayer.player.CalcShotPower();
		PlayerPlayer.ball.transform.hasChanged = false;// 次はボールが動かない限り呼ばれない

		Singleton<DependencyProc>.Instance.OnBallPositionChangedEemptiness( PlayerPlayer, PlayerPlayer.ball.transform.position );
		Singleton<DependencyProc>.Instance.InitGameStart();

		// Tournament 5 restores parSaveCount for the first three participants; Tournament always
		// creates three.
		if( Singleton<Game>.Instance.GameMode == GameModes.Tournament && Singleton<Game>.Instance.CurrentTournamentNo == 5 )
		{
			for( int i = 0; i < 3; ++i )
			{
				Singleton<StageFlowBase>.Instance.PlayerKanrenArray[i].parSaveCount = Singleton<Game>.Instance.parSaveScore[i];
			}
		}

		Singleton<IdleGuiManager>.Instance.GetUseScore().UpdateInfo();

		//タイム開始
		Singleton<ScoreManager>.Instance.TimeStart();
	}

	//----------------------------------------
	/// 能力値から、スタミナの最大値を計算して返す
	//----------------------------------------
	public float ComputeStaminaMax()
	{
		// AbilityStamina is divided by 99 and used to interpolate from 35 to 99. Mathf.Lerp
		// clamps, so 0 gives 35, 99 or more gives 99, and 66 gives 35 + 64 × 0.667 ≈ 77.7.
		float x      = Singleton<Game>.Instance.PlayerData.AbilityStamina / (float)staminaAbilityPointMax;
		float result = Mathf.Lerp ( staminaMin, staminaMax, x );
		return result;
	}
	
	void OnGUI()
    {
		// In debug builds a Debug button toggles the debug GUI, and the rest is drawn only while
		// DebugGuiEnabled is set. Positions are authored for a 540 (toggle) or 640 (panel) by 960
		// layout and scaled to the screen. On a 1080-wide screen the toggle sits at x = 440 × 2 =
		// 880.
		if ( Debug.isDebugBuild )
		{
			float ContentScale = (float)Screen.width/(float)540;
			float GuiScaleY = (float)Screen.height/(float)960;
			ValueOffsetter offset = new ValueOffsetter(100, 80);
			if (GUI.Button(new Rect(440*ContentScale, 336*GuiScaleY, 100*ContentScale, 40*GuiScaleY), "Debug")) {
				Singleton<DebugManager>.Instance.DebugParams.DebugGuiEnabled = !Singleton<DebugManager>.Instance.DebugParams.DebugGuiEnabled;
			}
		}

		if( Singleton<DebugManager>.Instance.DebugParams.DebugGuiEnabled == false )
			return;

		if ( Debug.isDebugBuild )
		{
			float ContentScale = (float)Screen.width/(float)640;
			float GuiScaleY = (float)Screen.height/(float)960;

			float UseX = 10;

			ValueOffsetter offset = new ValueOffsetter(100, 80);

			if ( GUI.Button( new Rect( UseX * ContentScale + 150 * ContentScale, offset.GetValue() * GuiScaleY, 128 * ContentScale, 64 * GuiScaleY ), "１万コイン増" ) )
			{
				Singleton<Game>.Instance.PlayerMoney += 10000;
				Singleton<Game>.Instance.Save();
			}

			string label = "3人でclear";
			if( clearFlag == true )
			{
				label = "1人でclear";
			}

			if ( GUI.Button( new Rect( UseX * ContentScale * ContentScale, offset.GetValue() * GuiScaleY - 80, 128 * ContentScale, 64 * GuiScaleY ), label ) )
			{
				clearFlag = !clearFlag;
			}

			if ( GUI.Button( new Rect( UseX * ContentScale, offset.GetValueAndOffset() * GuiScaleY, 128 * ContentScale, 64 * GuiScaleY ), "StageClear" ) )
			{
				// Ignored while the shot button wait cover is shown. With clearFlag, the user
				// alone cups in and clears after 0.5 s. Otherwise every participant's ball is
				// cupped, and the user's ball is consumed first if the user had already cleared.
				if( Singleton<IdleGuiManager>.Instance.ShotButtonWaitCover.activeInHierarchy == false )
				{
					if ( clearFlag == true )
					{
						PlayerPlayer.ball.OnCupIn( false );

						PlayerPlayer.player.BallConsumption();
						PlayerPlayer.StageClear( 0.5f );
					}
					else
					{
						// クリアしていない時にここを通った場合の処理
						if ( PlayerPlayer.IsStageClear == true )
						{
							PlayerPlayer.player.BallConsumption();
						}

						PlayerPlayer.shotflag = true;
						for ( int i = 0; i < playerKanrenArray.Length; i++ )
						{
							playerKanrenArray[i].ball.OnCupIn( false );
						}
					}
				}
			}

			if ( GUI.Button( new Rect( UseX * ContentScale + 150 * ContentScale, offset.GetValue() * GuiScaleY, 128 * ContentScale, 64 * GuiScaleY ), "千コイン減" ) )
			{
				Singleton<Game>.Instance.PlayerMoney -= 1000;
				Singleton<Game>.Instance.Save();
			}

			if ( GUI.Button( new Rect( UseX * ContentScale + 300 * ContentScale, 100 * GuiScaleY, 128 * ContentScale, 64 * GuiScaleY ), "スタミナ+1" ) )
			{
				Singleton<Game>.Instance.CurrentStaminaPoint += 1.0f;
			}
			if ( GUI.Button( new Rect( UseX * ContentScale + 300 * ContentScale, 180 * GuiScaleY, 128 * ContentScale, 64 * GuiScaleY ), "スタミナ-1" ) )
			{
				Singleton<Game>.Instance.CurrentStaminaPoint -= 1.0f;
			}

			if ( GUI.Button( new Rect( UseX * ContentScale,   offset.GetValueAndOffset() * GuiScaleY, 128 * ContentScale, 64 * GuiScaleY ), "RestartScene" ) )
			{
				Singleton<Game>.Instance.CourseIntroduction = true;
				Singleton<Game>.Instance.LoadNextScene( Singleton<Game>.Instance.NowSceneName );
			}

			if ( Singleton<DebugManager>.Instance.DebugParams.IsPatterStartMode )
			{
				if ( GUI.Button( new Rect( UseX * ContentScale,   offset.GetValueAndOffset() * GuiScaleY, 300 * ContentScale, 64 * GuiScaleY ), "ティーから始める(今はパターから始めている)" ) )
				{
					Singleton<DebugManager>.Instance.DebugParams.DisablePatterStart();
				}
			}
			else
			{
				if ( GUI.Button( new Rect( UseX * ContentScale,   offset.GetValueAndOffset() * GuiScaleY, 300 * ContentScale, 64 * GuiScaleY ), "パターから始める(今はティーから始めている)" ) )
				{
					Singleton<DebugManager>.Instance.DebugParams.EnablePatterStart();
				}
			}

			if ( Debug.isDebugBuild )
			{
				float w = 150;
				Vector2 pos1 = new Vector2( UseX * ContentScale, offset.GetValueAndOffset() * GuiScaleY );
				// The shot count buttons change both Game's count and the user's count and refresh
				// the displayed number.
				if ( GUI.Button( new Rect( pos1.x, pos1.y, w * ContentScale, 64 * GuiScaleY ), "打数を増やす" ) )
				{
					Singleton<Game>.Instance.ShotCount += 1;
					PlayerPlayer.ShotCount += 1;
					PlayerPlayer.ShotCountDisplay = PlayerPlayer.ShotCount;
					Singleton<InGameGUIManager>.Instance.SetShotsNum( PlayerPlayer.ShotCount );
				}

				Vector2 pos2 = new Vector2( UseX * ContentScale, offset.GetValueAndOffset() * GuiScaleY );
				if ( GUI.Button( new Rect( pos2.x, pos2.y, w * ContentScale, 64 * GuiScaleY ), "打数を減らす" ) )
				{
					Singleton<Game>.Instance.ShotCount -= 1;
					PlayerPlayer.ShotCount -= 1;
					PlayerPlayer.ShotCountDisplay = PlayerPlayer.ShotCount;
					Singleton<InGameGUIManager>.Instance.SetShotsNum( PlayerPlayer.ShotCount );
				}

				// The upgrade buttons save the flag and hide or show ads through AdMobManager to
				// match.
				if ( GUI.Button( new Rect( UseX * ContentScale,   offset.GetValueAndOffset() * GuiScaleY, w * ContentScale, 64 * GuiScaleY ), "ｱｯﾌﾟｸﾞﾚｰﾄﾞ" ) )
				{
					Singleton<Game>.Instance.SystemData.IsUpgrade = true;
					Singleton<Game>.Instance.Save();
					AdMobManager.instance.SetUpgrade( true );
					AdMobManager.instance.hide();
				}

				if ( GUI.Button( new Rect( UseX * ContentScale,   offset.GetValueAndOffset() * GuiScaleY, w * ContentScale, 64 * GuiScaleY ), "ﾀﾞｳﾝｸﾞﾚｰﾄﾞ" ) )
				{
					Singleton<Game>.Instance.SystemData.IsUpgrade = false;
					Singleton<Game>.Instance.Save();
					AdMobManager.instance.SetUpgrade( false );
					AdMobManager.instance.show();
				}

		        if ( GUI.Button( new Rect( UseX * ContentScale + w * ContentScale, offset.GetValue() * GuiScaleY, w * ContentScale * 2, 64 * GuiScaleY ), "ﾘﾌﾟﾚｲ出力index変更" ) )
		        {
		            Singleton<DependencyProc>.Instance.OnChangeHoleReplayOutputIndex();
		        }

				if ( Singleton<DebugManager>.Instance.DebugParams.IsDebugPerfectShot == true )
				{
					if ( GUI.Button( new Rect( UseX * ContentScale,   offset.GetValueAndOffset() * GuiScaleY, w * ContentScale, 64 * GuiScaleY ), "必ずパーフェクトOffに" ) )
					{
						Singleton<DebugManager>.Instance.DebugParams.IsDebugPerfectShot = false;
					}
				}
				else
				{
					if ( GUI.Button( new Rect( UseX * ContentScale,  offset.GetValueAndOffset() * GuiScaleY, w * ContentScale, 64 * GuiScaleY ), "必ずパーフェクトOnに" ) )
					{
						Singleton<DebugManager>.Instance.DebugParams.IsDebugPerfectShot = true;
					}
				}

				if ( Singleton<DebugManager>.Instance.DebugParams.DispDebugShotInfo == true )
				{
					if ( GUI.Button( new Rect( UseX * ContentScale, offset.GetValueAndOffset() * GuiScaleY, w * ContentScale, 64 * GuiScaleY ), "ショット情報Offに" ) )
					{
						Singleton<DebugManager>.Instance.DebugParams.DispDebugShotInfo = false;
					}
				}
				else
				{
					if ( GUI.Button( new Rect( UseX * ContentScale, offset.GetValueAndOffset() * GuiScaleY, w * ContentScale, 64 * GuiScaleY ), "ショット情報Onに" ) )
					{
						Singleton<DebugManager>.Instance.DebugParams.DispDebugShotInfo = true;
					}
				}

				// The grid buttons sit to the right of the two shot count buttons, reusing their
				// positions.
				if ( GUI.Button( new Rect( pos1.x + w * ContentScale, pos1.y, w * ContentScale, 64 * GuiScaleY ), "グリッドOn" ) )
				{
					Singleton<IdleGuiManager>.Instance.Debug_SetZoomGridActive( true );
				}

				if ( GUI.Button( new Rect( pos2.x + w * ContentScale, pos2.y, w * ContentScale, 64 * GuiScaleY ), "グリッドOff" ) )
				{
					Singleton<IdleGuiManager>.Instance.Debug_SetZoomGridActive( false );
				}
			}
		}
    }

	/// <summary>
	/// Runs every frame. The elapsed time is stored on Game rather than here. Each time it passes
	/// 30 s it resets, and the ad refreshes unless the user is upgraded or running in the editor.
	/// </summary>
	IEnumerator UpdateAdmob()
	{
		while ( true )
		{
			Singleton<Game>.Instance.AdmobElapsedTime += Time.deltaTime;
			if ( Singleton<Game>.Instance.AdmobElapsedTime > 30.0f )
			{
				Singleton<Game>.Instance.AdmobElapsedTime = 0.0f;
				if ( Singleton<Game>.Instance.IsUpgrade == false && Application.isEditor == false )
				{
					AdMobManager.instance.refresh();
				}
			}
			yield return 0;
		}
	}

	/// <summary>
	/// Checks each frame and continues to CompleteFadeInSub once no interstitial is showing; if
	/// none is showing at the first check, it continues immediately.
	/// </summary>
	IEnumerator WaitInterstitial()
	{
		while ( true )
		{
			if ( AdMobInterstitialManager.Instance.Showing == false )
			{
				CompleteFadeInSub();
				break;
			}
			yield return 0;
		}
	}

	public void Restart()
	{
		Singleton<Game>.Instance.GotoRetry();
	}//end of Restart()

	public void RetryOneShot()
	{
		playerKanrenArray[0].RetryOneShotProcess();
	}

	/// <summary>
	/// Does nothing after a time over. Otherwise it marks the stage cleared, starts the
	/// UpdateStageClear coroutine by name with the given delay, stops the user's ball camera, hides
	/// the main GUI and plays the clear sound.
	/// </summary>
	public void StageClear( float firstWaitSeconds )
	{
		if( isTimeOver == true )//時間切れならリターンする
			return;

		isStageClear = true;

		StartCoroutine( "UpdateStageClear", firstWaitSeconds );
		playerKanrenArray[0].player.GetBallCamera().StopStartBallCamera();

		Singleton<InGameGUIManager>.Instance.SetVisibleMainGUI( false );

		Singleton<SoundManager>.Instance.PlaySE( "GameClear" );
	}//end of StageClear()

	/// <summary>
	/// Par and strokeLimit are the same value, and every set also updates the GUI's stroke limit.
	/// </summary>
	public int Par
	{
		get
		{
			return strokeLimit;
		}
		set
		{
			strokeLimit = value;
			Singleton<InGameGUIManager>.Instance.SetGameLimitStroke( strokeLimit );
		}
	}

	/// <summary>
	/// Reads the user's own count, not Game.ShotCount.
	/// </summary>
	public int ShotCount
	{
		get
		{
			return PlayerPlayer.ShotCount;
		}
	}

	/// <summary>
	/// Ends the hole through the same StageClear path with no delay.
	/// </summary>
	public void StrokeOver()
	{
		StageClear( 0.0f );
	}

    /// <summary>
    /// Leaves the hole for MainMenu. A cleared user gets the title rank update; otherwise a ball
    /// still on the tee is consumed. Stamina is refilled to ComputeStaminaMax and saved before the
    /// scene records are updated.
    /// </summary>
    public void GotoTitle()
    {
        if (playerKanrenArray[0].clear == true)
        {
            Singleton<Game>.Instance.PlayerData.UpdateTitleNameRankUp();
        }
        else if (playerKanrenArray[0].player.Tee_.teeflag == true)
        {
            playerKanrenArray[0].player.BallConsumption();
        }
        Singleton<Game>.Instance.CurrentStaminaPoint = this.ComputeStaminaMax();
		Singleton<Game>.Instance.Save();

		// Practice returns to SinglePlay and saves the best score and good point records for the
		// course; other modes return to ApplicationStart.
		if( Singleton<Game>.Instance.GameMode == GameModes.Practice )
		{
			Singleton<Game>.Instance.ScreenTransitionHistory.Push( ScreenTransitionInfo.MakeSimple( Screens.SinglePlay ) );
			Singleton<Game>.Instance.PerformanceData.UpdateBestScore( Singleton<Game>.Instance.StackScoreIn, Singleton<Game>.Instance.StackScoreOut, ( CourseSelect.CourseTypes )Singleton<Game>.Instance.StageCourseNum );
			Singleton<Game>.Instance.GoodPointHoleUpdate();
			Singleton<Game>.Instance.PerformanceData.UpdateBestGoodPoint( Singleton<Game>.Instance.GoodPointIn, Singleton<Game>.Instance.GoodPointOut, ( CourseSelect.CourseTypes )Singleton<Game>.Instance.StageCourseNum );
			Singleton<Game>.Instance.Save();
		}
		else
		{
			Singleton<Game>.Instance.ScreenTransitionHistory.Push( ScreenTransitionInfo.MakeSimple( Screens.ApplicationStart ) );
		}

        string stageName;
		// Builds the scene name from the hole index: index 0 on course Zero gives hole001, and on
		// any other course map2_hole001.
		int num = Singleton<Game>.Instance.CurrentHoleIndex + 1;
        if (Singleton<Game>.Instance.CurrentCourseType == CourseSelect.CourseTypes.Zero)
        {
            stageName = "hole" + num.ToString("D3");
        }
        else
        {
            stageName = "map2_hole" + num.ToString("D3");
        }

		Singleton<Game>.Instance.LastPlayHoleSceneName = stageName;
        Singleton<ScoreManager>.Instance.ResetScore();

		displayFaceCamera.SetActive( false );

		if( Singleton<Game>.Instance.GameMode == GameModes.Tournament )
		{
			// The tournament event id is TournamentNum + TournamentRound × 12, so tournament 3 in
			// round 1 gives 15. The value 20 is passed as the second argument.
			Singleton<NCMBEventManager>.Instance.GetEventData( Singleton<Game>.Instance.TournamentNum + Singleton<Game>.Instance.TournamentRound * 12, 20 );
			Singleton<NCMBEventManager>.Instance.GetEventOwnRank( Singleton<Game>.Instance.TournamentNum + Singleton<Game>.Instance.TournamentRound * 12 );
		}

		Singleton<Game>.Instance.LoadNextScene( "MainMenu" );
    }

	/// <summary>
	/// True only for Tee ground on the user's first shot, outside patter-start debug mode.
	/// </summary>
	public bool IsTeeShotGround( Ground.Type groundType )
	{
		if ( 
				( groundType == Ground.Type.Tee ) && (PlayerPlayer.ShotCount == 1) && 
				(!Singleton<DebugManager>.Instance.DebugParams.IsPatterStartMode)
			)
		{
			return true;
		}
		return false;
	}

	public Ball Ball
	{
		get
		{
			return mBall;
		}
	}

	public Club.Type GetCurrentClubType()
	{
		return playerKanrenArray[0].clubSelecter.CurrentClubType;
	}

	/// <summary>
	/// Uses the int value of the type as the array index.
	/// </summary>
	public float GetGroundShotPowerRateMin( Ground.Type type )
	{
		return groundShotPowerRateMin[( int )type];
	}

	public float GetGroundShotPowerRateMax( Ground.Type type )
	{
		return groundShotPowerRateMax[( int )type];
	}

	/// <summary>
	/// Stores the camera and hides it; Awake and Init expect this to have happened.
	/// </summary>
	public void RegisterPlayerCamera( PlayerCamera playerCamera )
	{
		mPlayerCamera = playerCamera;
		mPlayerCamera.SetActive( false );
	}

	public void RegisterLookdownCamera( LookdownCamera lookdownCamera )
	{
		mLookdownCamera = lookdownCamera;
		mLookdownCamera.SetActive( false );
	}

	/// <summary>
	/// true shows the lookdown camera and hides the player camera, and false does the reverse.
	/// mCurrentCamera becomes the lookdown camera either way.
	/// </summary>
	public void SetActiveLookdownCamera( bool active )
	{
		mLookdownCamera.SetActive( active );
		mPlayerCamera.SetActive( !active );
		mCurrentCamera = mLookdownCamera;
	}

	// プレイヤーカメラの状態を変えたいときはここを読んで
	public void SetPlayerCameraState( PlayerCamera.State state, bool preJitCompileOnly )
	{
		// Returns before touching any state, so a call with true changes nothing.
		if ( preJitCompileOnly )
		{
			return;
		}

		mPlayerCamera.NowState = state;
	}

	public PlayerCamera PlayerCamera
	{
		get
		{
			return mPlayerCamera;
		}
	}

	/// <summary>
	/// Instantiates a face model for each counted member at y -100, dresses it, sets its result
	/// expression and moves it to layer Player0. It then enables screenShotCamera and lets
	/// WaitRenderTexture tear everything down. The count is the number of score entries, or 3 in
	/// Career.
	/// </summary>
	public void CreateFace()
	{
		int mPlayerCount = Singleton<ScoreManager>.Instance.GetAllScore().Count;
		if ( Singleton<Game>.Instance.GameMode == GameModes.Career )
		{
			mPlayerCount = 3;
		}

		for( int c = 0; c < mPlayerCount; c++ )
		{
			//ここでグラフィックの読み込みを行ってる
			Player.Gender sex = ( Player.Gender )Singleton<Game>.Instance.PlayerData.CurrentUseCharacterGender;
			// In Career the user sits at PlayerOderIndex % 3. When that is 0, the other slots map
			// to member c - 1; otherwise every other slot uses member c.
			if ( Singleton<Game>.Instance.GameMode == GameModes.Career )
			{
				if ( Singleton<Game>.Instance.PlayerOderIndex % 3 == 0 )
				{
					if ( c != Singleton<Game>.Instance.PlayerOderIndex % 3 )
					{
						sex = Singleton<ScoreManager>.Instance.GetPlayerMemberEquipData( c - 1 ).Gender;
					}
				}
				else
				{
					if ( c != Singleton<Game>.Instance.PlayerOderIndex % 3 )
					{
						sex = Singleton<ScoreManager>.Instance.GetPlayerMemberEquipData( c ).Gender;
					}
				}
			}
			else
			{
				if(c != 0)
					sex = Singleton<ScoreManager>.Instance.GetPlayerMemberEquipData( c-1 ).Gender;
			}

			//ここでメンバーの顔データを確定している
			if( c != 0 && Singleton<Game>.Instance.GameMode == GameModes.Tournament && Singleton<Game>.Instance.RankingLatestPlayer[Singleton<Game>.Instance.SelectTournamentNpc[c - 1]].IsEnablePlayer() )
			{
				sex = Singleton<Game>.Instance.LatestPlayerEquipment[Singleton<Game>.Instance.SelectTournamentNpc[c - 1]].Gender;
			}

			RoundReplayParams roundReplayParams = new RoundReplayParams();
			roundReplayParams.PrepareCurrentWearParts();
			roundReplayParams.CurrentWearParts[7] = UnityEngine.Random.Range( 0, 1 );//髪型のID
			roundReplayParams.CurrentWearParts[6] = -1;//目のメイクID
			roundReplayParams.CurrentWearParts[5] = -1;//口のメイクID
			roundReplayParams.CurrentWearParts[2] = UnityEngine.Random.Range( 0, 3 );//小物ID

			Vector3 pos_ = Vector3.zero;
			// Models are spaced one unit apart in rows of three. c 0, 1 and 2 go to x 2, 1 and 0
			// at y -100, and c 3 starts a new row at x 2, y -102.
			pos_.x = 2 - 1 * ( c % 3 );
			pos_.y = -100 - 2 * ( c / 3 );
			GameObject createObj = Instantiate( ( ( int )sex == 0 ? player_boys[0] : player_girls[0] ), pos_, Quaternion.identity ) as GameObject;
			if ( createObj != null )
			{
				facePlayer[c] = createObj.GetComponent<Player>();
				// The user's slot is dressed from its own data, with null parameters. Other slots
				// copy member or ranking equipment.
				if( c == Singleton<Game>.Instance.PlayerOderIndex % 3 )
				{
					facePlayer[c].ModelWearPartsUpdate( null );
				}
				else
				{
					if(Singleton<Game>.Instance.GameMode == GameModes.Tournament)
					{
						if(!Singleton<Game>.Instance.RankingLatestPlayer[Singleton<Game>.Instance.SelectTournamentNpc[c - 1]].IsEnablePlayer())
						{
							roundReplayParams = Singleton<ScoreManager>.Instance.GetPlayerMemberEquipData( c-1 );
						}
						else
						{
							roundReplayParams = Singleton<Game>.Instance.LatestPlayerEquipment[Singleton<Game>.Instance.SelectTournamentNpc[c-1]];
						}
					}
					else if( Singleton<Game>.Instance.PlayerOderIndex % 3 == 0)
					{
						roundReplayParams = Singleton<ScoreManager>.Instance.GetPlayerMemberEquipData( c-1 );
					}
					else
					{
						roundReplayParams = Singleton<ScoreManager>.Instance.GetPlayerMemberEquipData( c );
					}
					facePlayer[c].ModelWearPartsUpdate( roundReplayParams );
				}

				facePlayer[c].StartFinalResult( 5, 0 );

				// In MatchPlay, a user win gives the user FinalResultA and opponents FinalResultC,
				// and a loss swaps them. Neither case leaves the expression set by
				// StartFinalResult.
				if( Singleton<Game>.Instance.GameMode == GameModes.MatchPlay )
				{
					if ( Singleton<ScoreManager>.Instance.IsMatchPlayPlayerWin() == true )
					{
						if( c == 0 )
						{
							facePlayer[c].ChangeFaceFinalResult( Player.FinalResultAnimationType.FinalResultA, 0 );
						}
						else
						{
							facePlayer[c].ChangeFaceFinalResult( Player.FinalResultAnimationType.FinalResultC, 0 );
						}
					}
					else if( Singleton<ScoreManager>.Instance.IsMatchPlayPlayerLose() == true )
					{
						if( c == 0 )
						{
							facePlayer[c].ChangeFaceFinalResult( Player.FinalResultAnimationType.FinalResultC, 0 );
						}
						else
						{
							facePlayer[c].ChangeFaceFinalResult( Player.FinalResultAnimationType.FinalResultA, 0 );
						}
					}
				}

				//レイヤー変更
				string layerName = "Player0";
				int layerNo = LayerMask.NameToLayer( layerName );
				Utility.SetLayerRecursively( createObj, layerNo );
			}
		}
		screenShotCamera.SetActive(true);
		StartCoroutine( "WaitRenderTexture" );
	}

	/// <summary>
	/// One 0.1 s pause gives screenShotCamera time to render before the models are removed and the
	/// display camera is shown.
	/// </summary>
	private IEnumerator WaitRenderTexture()
	{
		yield return new WaitForSeconds(0.1f);
		screenShotCamera.SetActive(false);
		DeleteFace();
		displayFaceCamera.SetActive(true);
	}
	
	/// <summary>
	/// Recomputes the count the same way CreateFace does, so the two must stay in step. Each face's
	/// tee and model are destroyed.
	/// </summary>
	private void DeleteFace()
	{		
		int mPlayerCount = Singleton<ScoreManager>.Instance.GetAllScore().Count;
		if ( Singleton<Game>.Instance.GameMode == GameModes.Career )
		{
			mPlayerCount = 3;
		}
		
		for( int c = 0; c < mPlayerCount; c++ )
		{
			Destroy(facePlayer[c].Tee_.gameObject);
			Destroy(facePlayer[c].gameObject);
		}
	}

	public void RegisterStartPoint( Transform point )
	{
		mStartPoint = point;
	}

	public void RegisterGoalPoint( Transform point )
	{
		mGoalPoint = point;
	}
	
	public Transform StartPoint
	{
		get
		{
			return mStartPoint;
		}
	}

	/// <summary>
	/// RegisterStartPoint must have run before this or StartEulerAngles is read.
	/// </summary>
	public Vector3 StartPosition
	{
		get
		{
			return mStartPoint.position;
		}
	}

	public Vector3 StartEulerAngles
	{
		get
		{
			return mStartPoint.eulerAngles;
		}
	}

	public Vector3 GoalPosition
	{
		get
		{
			return mGoalPoint.position;
		}
	}

	/// <summary>
	/// Read-only accessors for the inspector-set flight, spin and ground tuning fields declared
	/// above.
	/// </summary>
	public float ConstBackLift
	{
		get
		{
		    return constBackLift;
		}
	}

	public float ConstTopLift
	{
		get
		{
		    return constTopLift;
		}
	}

	public float ConstBackSpin
	{
		get
		{
		    return constBackSpin;
		}
	}

	public float ConstTopSpin
	{
		get
		{
		    return constTopSpin;
		}
	}

	public float ConstSideSpin
	{
		get
		{
		    return constSideSpin;
		}
	}

	public float AirResistance
	{
		get
		{
		    return airResistance;
		}
	}

	public float WindEffectRate
	{
		get
		{
		    return windEffectRate;
		}
	}

	public float RoughShotRate
	{
		get
		{
		    return roughShotRate;
		}
	}

	public float BunkerShotRate
	{
		get
		{
		    return bunkerShotRate;
		}
	}

	public float GreenGravity
	{
		get
		{
		    return greenGravity;
		}
	}

	public float PatterFrictionAdjust
	{
		get
		{
		    return patterFrictionAdjust;
		}
	}

	public bool IsGameOver
	{
		get
		{
			return mIsGameOver;
		}
		set
		{
			mIsGameOver = value;
		}
	}

	public ClearReward Reward
	{
		get
		{
		    return clearReward;
		}
	}

	public ClubSelecter ClubSelecter
	{
		get
		{
		    return playerKanrenArray[0].clubSelecter;
		}
	}

	/// <summary>
	/// Android returns the Android leaderboard ID; every other platform returns leaderboadID.
	/// </summary>
	public string LeaderboardID
	{
		get
		{
			if ( Application.platform == RuntimePlatform.Android )
			{
			    return leaderboardID_Android;
			}
			else
			{
			    return leaderboadID;
			}
		}
	}
	
	public bool IsOb
	{
		get;
		set;
	}

	public int SelectedCupIndex
	{
		get
		{
			return selectedCupIndex;
		}
	}

	public IdleCameraDirectionPoints IdleCameraDirectionPoints_
	{
		get
		{
			return idleCameraDirectionPoints;
		}
	}

	/// <summary>
	/// Hides whatever camera the user currently has and makes the bird view camera current.
	/// </summary>
	public void Transition_PlayerCamera_To_BirdViewCamera()
	{
		PlayerPlayer.CurrentCamera.gameObject.SetActive( false );
		PlayerPlayer.CurrentCamera = birdViewCamera;
		birdViewCamera.gameObject.SetActive( true );
	}

	/// <summary>
	/// Returns to the user's idle camera. It must carry a PlayerCamera, because it is cast and
	/// updated immediately.
	/// </summary>
	public void Transition_BirdViewCamera_To_PlayerCamera()
	{
		PlayerPlayer.CurrentCamera.gameObject.SetActive( false );
		PlayerPlayer.CurrentCamera = PlayerPlayer.player.GetIdleCamera().GetComponent<CameraBase>();
		PlayerPlayer.CurrentCamera.gameObject.SetActive( true );
		PlayerCamera playerCamera = PlayerPlayer.CurrentCamera as PlayerCamera;
		playerCamera.UpdateImmediately( false );
	}

	public PlayerKanrenMatomari GetPlayerKanren( int index )
	{
		return playerKanrenArray[index];
	}

	public PlayerKanrenMatomari[] PlayerKanrenArray
	{
		get
		{
			return playerKanrenArray;
		}
	}

	/// <summary>
	/// Returns strokes relative to par: par 4 with 5 shots gives 4 - 5 = -1, negated to +1, and 3
	/// shots give -1.
	/// </summary>
	public int CalcPlayerScore()
	{
		int score = Par - PlayerPlayer.ShotCount;
		score = -score;
		return score;
	}

	/// <summary>
	/// Finds the participant by name, and the first match wins if names repeat. An NPC is first
	/// corrected with the last entry of the score list, which must not be empty. With no array the
	/// result is 0; with no name match, it is the user's count.
	/// </summary>
	public int CalcPlayerStroke( ScoreManager.ScoreInfo info )
	{
		if ( playerKanrenArray == null )
		{
			return 0;
		}

		foreach ( PlayerKanrenMatomari plyr in playerKanrenArray )
		{
			if ( info.playerName == plyr.PlayerName )
			{
				if ( plyr.IsPlayer == false )
				{
					plyr.CorrectionStrokePoint( info.listScore[info.listScore.Count - 1] );
				}
				return plyr.ShotCount;
			}
		}

		return PlayerPlayer.ShotCount;
	}

	/// <summary>
	/// Reset at the start of each hole by ConfigureMapSortingLayer and set from outside through
	/// these properties.
	/// </summary>
	public bool IsNpcFirstShot
	{
		get
		{
			return m_IsNpcFirstShot;
		}
		set
		{
			m_IsNpcFirstShot = value;
		}
	}
	
	public bool IsPlayerFirstShot
	{
		get
		{
			return m_IsPlayerFirstShot;
		}
		set
		{
			m_IsPlayerFirstShot = value;
		}
	}
}
