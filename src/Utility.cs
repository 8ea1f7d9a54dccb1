/*
 * Static helpers for the golf game. It holds frame-time and unit constants and builds text
 * resource paths. It classifies the stance slope with downward ground raycasts, reads the GUI
 * camera for resolution and 3D-to-2D projection, and estimates carry distance from shot power. It
 * also looks up scene tables, applies the double-par stroke cap and sorts parallel name/score
 * arrays. The static constructor calls OnHolePlayInitialize, which caches the GUICamera object and
 * its components. GetResolutionScale and WorldSpacePositionToScreenSpace read those cached fields,
 * so they reflect whatever OnHolePlayInitialize found on its last run. Carry distance is computed
 * in a chain: CalcMaxShotPower, then power divided by ball mass as the initial velocity, then
 * ComputeLandingTime under gravity.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

public static class Utility
{
	public const int FRAME_PER_SECOND = 30;
	/// <summary>
	/// Fixed step of 1/30 s; GetDeltaTime returns this constant, not a measured frame time.
	/// </summary>
	public const float DELTA_TIME = 1f / FRAME_PER_SECOND;	//0.033333335~;
	public const float METER_TO_YARD = 1.0936f;
	/// <summary>
	/// The two length factors are reciprocals of each other: 1 / 0.9144 ≈ 1.0936.
	/// </summary>
	public const float YARD_TO_METER = 0.9144f;
	public const float JIMEN_YORI_SUKOSI_UKASU_VALUE = 0.03f;
	public const int MAP_MESH_NAME_END_NUM_DIGITS = 3;

	/// <summary>
	/// Example: a ball at 10 m/s is 10 × 2.2369363 ≈ 22.37 mph.
	/// </summary>
	public const float METER_PER_SECOND_TO_MILES_PER_HOUR	= 2.2369363f;	//[m/sec] を [mile/hour] に変換する係数。miles per hourは「毎時何マイルか」

	public const string HOLE_INTRO_CAMERA_TRANSFORMS_NAME = "HoleIntroductionCameraBezierCurveTransforms";

	public const float CUP_HEIGHT_LENGTH = 0.1473f;//カップのモデル自体の高さ。
	public const float CUP_RADIUS = 0.078f;//カップ半径。

	//Sorting Layer、Layer の名前
	public const string PLAYER_SORTING_LAYER_NAME	= "PlayerSortingLayer";
	public const string OBPolygonLayerName			= "OBPolygon";
	public const string WaterHazardLayerName		= "WaterHazard";

	//Textファイルパス
	public const string TEXT_PATH_COMMON = "common/";
	public const string TEXT_PATH_STAGE = "stage/";

	/// <summary>
	/// Stays null until OnHolePlayInitialize finds an object named GUICamera in the loaded scene.
	/// </summary>
	private static GameObject guiCamera = null;
	public static GameObject GuiCamera { get { return guiCamera; } }

	private static tk2dCamera guiCamera_Tk2dCamera = null;
	private static Camera guiCamera_Camera = null;

	/// <summary>
	/// Each mask has a single bit set for one named layer; the slope checks below pass
	/// GROUND_ONLY_LAYER_MASK so their rays ignore every other layer.
	/// </summary>
	public static readonly int GROUND_ONLY_LAYER_MASK = 1 << LayerMask.NameToLayer("Ground"); //地面レイヤーだけを対象にする場合のレイヤーマスク
	public static readonly int WATER_HAZARD_ONLY_LAYER_MASK = 1 << LayerMask.NameToLayer(WaterHazardLayerName); //池ハザードレイヤーだけを対象にする場合のレイヤーマスク
	public static readonly int GUI_ONLY_LAYER_MASK = 1 << LayerMask.NameToLayer("GUI"); //GUIレイヤーだけを対象にする場合のレイヤーマスク


	/// <summary>
	/// Runs once, on first use of Utility, so the camera lookup happens then; after a scene change
	/// the cached references stay as they were until OnHolePlayInitialize is called again.
	/// </summary>
	static Utility()
	{
		OnHolePlayInitialize();
	}

	public static void OnHolePlayInitialize()
	{
		// Only guiCamera is overwritten when the object is missing; the two component fields keep
		// their earlier values in that case.
		guiCamera = GameObject.Find("GUICamera");
		if (guiCamera != null)
		{
			guiCamera_Tk2dCamera = guiCamera.GetComponent<tk2dCamera>();
			guiCamera_Camera = guiCamera.GetComponent<Camera>();
		}
	}

	public static float GetDeltaTime()
	{
		return DELTA_TIME;
	}

	public static string GetGameModeTextPath()
	{
		return GetGameModeTextPath(Singleton<Game>.Instance.GameMode);
	}

	/// <summary>
	/// Maps the mode to an entry of GameModeText.text under "common/"; Practice and any unlisted
	/// mode both use entry 1.
	/// </summary>
	public static string GetGameModeTextPath(GameModes mode)
	{
		string root = TEXT_PATH_COMMON + GameModeText.text[ 1 ];

		switch(mode)
		{
		case GameModes.Practice:	root = TEXT_PATH_COMMON + GameModeText.text[ 1 ];	break;
		case GameModes.MatchPlay:	root = TEXT_PATH_COMMON + GameModeText.text[ 4 ];	break;
		case GameModes.Tournament:	root = TEXT_PATH_COMMON + GameModeText.text[ 3 ];	break;
		case GameModes.Career:		root = TEXT_PATH_COMMON + GameModeText.text[ 2 ];	break;
		default:					root = TEXT_PATH_COMMON + GameModeText.text[ 1 ];	break;
		}

		return root;
	}

	public static string GetCourseTextPath()
	{
		string root = TEXT_PATH_STAGE + "course";
		return root;
	}

	public static string GetCareerRoundTextPath()
	{
		string root = TEXT_PATH_COMMON + "carrier_tournament_name";
		return root;
	}

	public static string GetTournamentNamePath()
	{
		string root = "tournament/name";
		return root;
	}







	/// <summary>
	/// Casts two rays straight down from 5 m above: one under the player and one 0.26 m to the
	/// player's right, then compares the ground heights. Example with epsilon 0.02: ground under
	/// player 1.00, right point 0.95, difference 0.05 &gt; 0.02 and right is lower, so
	/// TumasakiSagari. A ray that misses leaves its height at 0, and the comparison still runs with
	/// that 0.
	/// </summary>
	public static TumasakiSagari IsTumasakiSagari(float approxEpsilonMeter, Transform playerTransform)
	{
		Vector3 playerPosition = playerTransform.position;
		float tumasakiPositionY = 0f;
		float firstPositionY = 0f;
		
		Vector3 rayStartPosition = playerPosition + new Vector3( 0f, 5f, 0f );
		RaycastHit hit;
		// With a 5 m lift and 20 m length, ground up to 15 m below the player's position can be
		// hit.
		bool isHit = Physics.Raycast( rayStartPosition, Vector3.down, out hit, 20f, GROUND_ONLY_LAYER_MASK );
		if( isHit )
		{
			Vector3 tumasakiPosition = hit.point;
			firstPositionY = tumasakiPosition.y;
		}

		Vector3 tumasakiOffset = playerTransform.right * 0.26f ; //プレイヤーの右に26cm移動させる
		rayStartPosition = playerPosition + tumasakiOffset + new Vector3( 0f, 5f, 0f );
		isHit = Physics.Raycast( rayStartPosition, Vector3.down, out hit, 20f, GROUND_ONLY_LAYER_MASK );
		
		if( isHit )
		{
			tumasakiPositionY = hit.point.y;
		}

		TumasakiSagari dir;
		// The epsilon test is inclusive, so a difference exactly equal to approxEpsilonMeter
		// counts as Flat.
		if( Mathf.Abs( tumasakiPositionY - firstPositionY ) <= approxEpsilonMeter )
		{
			dir = TumasakiSagari.Flat;
		}
		else if( tumasakiPositionY < firstPositionY )
		{
			dir = TumasakiSagari.TumasakiSagari;
		}
		else
		{
			dir = TumasakiSagari.TumasakiAgari;
		}
		return dir;
	}





	/// <summary>
	/// Samples the ground 0.26 m in front of and 0.26 m behind the player along forward. A front
	/// point higher by more than the epsilon gives HidariAsiAgari, and a lower one gives
	/// HidariAsiSagari. A missed ray is logged as an error, but classification still proceeds with
	/// 0 for that height.
	/// </summary>
	public static HidariAsiAgari IsHidariAsiAgari( float approxEpsilonMeter, Transform playerTransform )
	{
		// The 5 m lift is folded into this position, so both ray origins below already start above
		// the ground.
		Vector3 playerPosition = playerTransform.position + new Vector3( 0f, 5f, 0f );
		RaycastHit hit;
		Vector3 hidariPosition = playerTransform.forward * 0.26f; // プレイヤーの前方に26cm移動
		bool isHit = Physics.Raycast( playerPosition + hidariPosition, Vector3.down, out hit, 20f, GROUND_ONLY_LAYER_MASK );
		float hidariPositionY = 0f;
		float migiPositionY = 0f;

		if( isHit )
		{
			Vector3 hidariPositionHit = hit.point;
			hidariPositionY = hidariPositionHit.y;
		}

		bool isHitMigi = Physics.Raycast( playerPosition - hidariPosition, Vector3.down, out hit, 20f, GROUND_ONLY_LAYER_MASK );
		if( isHitMigi )
		{
			migiPositionY = hit.point.y;
		}

		if( ! isHit || ! isHitMigi )
		{
			Debug.LogError( "左足上がりチェックでレイが地面に当たらないエラー" );
		}

		HidariAsiAgari dir;
		if( Mathf.Abs( hidariPositionY - migiPositionY ) <= approxEpsilonMeter )
		{
			dir = HidariAsiAgari.Flat;
		}
		else if( hidariPositionY > migiPositionY )
		{
			dir = HidariAsiAgari.HidariAsiAgari;
		}
		else
		{
			dir = HidariAsiAgari.HidariAsiSagari;
		}
		return dir;
	}

	public enum TumasakiSagari
	{
		TumasakiSagari,
		TumasakiAgari,
		Flat,
	}

	public enum HidariAsiAgari
	{
		HidariAsiAgari,
		HidariAsiSagari,
		Flat,
	}





	/// <summary>
	/// ヒエラルキーの「tee」オブジェクトを返す。
	/// </summary>
	public static GameObject FindTee()
	{
		GameObject game_object = GameObject.Find("tee");
		return game_object;
	}







	/// <summary>
	/// Example: "Hole003" gives suffix "003", parsed 3, returned 2; a name like "Hole12" gives
	/// suffix "e12", which fails to parse and returns -1.
	/// </summary>
	public static int SceneNameToHoleIndex( string holeName )
	{
		return SuffixToIndex( holeName, 3/*シーン名の末尾1～3桁の数字*/);
	}

	/// <summary>
	/// Scans Course0Infos and then Course1Infos for an exact scene-name match; the first match sets
	/// both indices, and no match sets both to -1.
	/// </summary>
	public static bool FindHoleIndexBySceneName( string sceneName, out int courseIndex, out int holeIndex )
	{
		YardTable yardTable = FindYardTable();
		HoleInfo[][] holeInfosList = {
			yardTable.Course0Infos,
			yardTable.Course1Infos
		};

        for (int i = 0; i < holeInfosList.Length; i++)
        {
            for (int j = 0; j < holeInfosList[i].Length; j++)
            {
                HoleInfo info = holeInfosList[i][j];
                if (sceneName == info.SceneName)
                {
                    courseIndex = i;
                    holeIndex = j;
                    return true;
                }
            }
		}

		//該当シーン名無かったので失敗
		courseIndex = holeIndex = -1;
		return false;
	}

	/// <summary>
	/// Takes the last numDigits characters, parses them and subtracts one to give a zero-based
	/// index. Example: "course_007" with 3 digits gives 7 - 1 = 6. A suffix of "000" also yields
	/// -1, the same value as a parse failure. A string shorter than numDigits makes Substring throw
	/// ArgumentOutOfRangeException.
	/// </summary>
	public static int SuffixToIndex( string str, int numDigits )
	{
		string suffix = str.Substring( str.Length - numDigits, numDigits );
		int index;
		if( ! int.TryParse( suffix, out index ) )
		{
			Debug.LogWarning( "名前から添え字にするのに失敗しました。" );
			return -1;
		}

		index--;

		return index;
	}

	public static PlayerCamera FindPlayerCamera()
	{
		GameObject gameObj = GameObject.Find("PlayerCamera");
		if (gameObj == null) return null;	// 非アクティブの間は見つからない（ParabolaTrail は見つかるまで探し直す）
		PlayerCamera cameraArm = gameObj.GetComponent<PlayerCamera>();
		return cameraArm;
	}




	/// <summary>
	/// Unlike GetResolutionScale, these three lookups search for GUICamera on every call instead of
	/// using the cached fields.
	/// </summary>
	public static Vector2 GetNativeResolution()
	{
		GameObject game_object_gui_camera = GameObject.Find("GUICamera");
		tk2dCamera tk2d_camera_2d = game_object_gui_camera.GetComponent<tk2dCamera>();
		return tk2d_camera_2d.NativeResolution;
	}

	public static Vector2 GetTargetResolution()
	{
		GameObject game_object_gui_camera = GameObject.Find("GUICamera");
		tk2dCamera tk2d_camera_2d = game_object_gui_camera.GetComponent<tk2dCamera>();
		return tk2d_camera_2d.TargetResolution;
	}

	/// <summary>
	/// Example: native 960×640 on a 1920×1280 screen gives (2, 2); the division is in float because
	/// NativeResolution is a float vector.
	/// </summary>
	public static Vector2 GetScreenResolutionScale()
	{
		GameObject game_object_gui_camera = GameObject.Find("GUICamera");
		tk2dCamera tk2d_camera_2d = game_object_gui_camera.GetComponent<tk2dCamera>();
		Vector2 scale;
		scale.x = Screen.width / tk2d_camera_2d.NativeResolution.x;
		scale.y = Screen.height / tk2d_camera_2d.NativeResolution.y;
		return scale;
	}

	/// <summary>
	/// ネイティブ解像度に対する、現在の目標解像度(ターゲット解像度)の割合を返す。
	/// どちらもtk2dCamera(OrthogonalCameraObject直下についているスクリプト)の
	/// プロパティである。
	/// </summary>
	public static Vector2 GetResolutionScale()
	{
		Vector2 scale;
		// Example: target 1920×1080 over native 960×540 gives (2, 2).
		scale.x = guiCamera_Tk2dCamera.TargetResolution.x / guiCamera_Tk2dCamera.NativeResolution.x;
		scale.y = guiCamera_Tk2dCamera.TargetResolution.y / guiCamera_Tk2dCamera.NativeResolution.y;
		return scale;
	}


	/// <summary>
	/// 存在するカメラ(例えばPerspectiveというカメラ)を使って、
	/// それの３Ｄ空間上の座標から、画面上の2D空間の座標を得る。
	/// それをtk2dカメラ(OrthogonalCamera)の世界に投影する。
	/// </summary>
	/// <param name="perspectiveCamera3d"></param>
	/// <param name="worldSpacePosition"></param>
	/// <returns></returns>
	public static Vector3 WorldSpacePositionToScreenSpace(Camera perspectiveCamera3d, Vector3 worldSpacePosition)
	{
		Camera tk2d_camera_2d = guiCamera_Camera;


        // ビューポート座標(ビューポート空間上の座標)を取得
		Vector3 viewPoint = perspectiveCamera3d.WorldToViewportPoint(worldSpacePosition);

		// ビューポート座標→ワールド座標
		Vector3 worldSpaceRatePos = tk2d_camera_2d.ViewportToWorldPoint( viewPoint );

		return worldSpaceRatePos;
	}





	/// <summary>
	/// 引数のプレイヤーが置いてある座標と、カップの座標の距離を調べる。
	/// </summary>
	/// <param name="position"></param>
	/// <returns></returns>
	public static float ComputeDistanceToCup(Vector3 position)
	{
		// Distance is straight-line in 3D, so a height difference between ball and cup adds to it.
		Vector3 goalPosition	= Singleton< StageFlowBase >.Instance.GoalPosition;
		float distance			= Vector3.Distance( goalPosition, position );
		return distance;
	}

	/// <summary>
	/// 現在のクラブの係数などを加味して、飛距離の最大値(打つための力)を得る。
	/// </summary>
	/// <param name="maxShotPower"></param>
	/// <param name="clubSelecter"></param>
	/// <param name="playerTransform"></param>
	/// <returns></returns>
	public static Vector3 CalcMaxShotPower( float maxShotPower, ClubSelecter clubSelecter, Transform playerTransform )
	{
		// クラブ反映
		float powerRate = clubSelecter.
			GetPowerRate( clubSelecter.CurrentClubType );
		
			// Tilts the player's forward direction about its right axis by ClubAngle degrees; the
			// negative sign raises it, because positive rotation about a right axis pitches down
			// in Unity. The power magnitude is maxShotPower × powerRate, for example 100 × 0.8 =
			// 80.
			Vector3 dir = Quaternion.AngleAxis( -clubSelecter.ClubAngle, playerTransform.right ) *
			playerTransform.forward;
		
		// パワーゲージの値。ショット前のパワーの最大値。
		Vector3 power = dir.normalized * maxShotPower * powerRate;

		return power;
	}

	/// <summary>
	/// 移動速度から計算するのではなく、パワーから最大飛距離を割り出す。
	/// </summary>
	/// <param name="player"></param>
	/// <param name="ballRigidbody"></param>
	/// <returns></returns>

	public static float ComputeCarryDistance(Player player, Rigidbody ballRigidbody)
	{
		Vector3 maxShotPower = Utility.CalcMaxShotPower(
			player.GetMaxShotPowerCoefficient(),
			player.GetClubSelecter(),
			player.transform
		);
		// Treats the power vector as an impulse, so dividing by mass gives the launch velocity;
		// for example, power 80 on a mass of 0.5 gives speed 160.
		Vector3 initial_velocity = maxShotPower / ballRigidbody.mass;
        float carryDistance = Utility.ComputeCarryDistance(initial_velocity);
		return carryDistance;
	}

	public static float ComputeCarryDistance()
	{
		// Finds the ball and the player by tag on every call, then defers to the two-argument
		// overload.
		GameObject gameObj = GameObject.FindWithTag("Ball");
		Rigidbody ball_rigidbody = gameObj.GetComponent<Rigidbody>();
		Player player = GameObject.FindWithTag("Player").GetComponent<Player>();
		return ComputeCarryDistance(player, ball_rigidbody);
	}


	/// <summary>
	/// ボールの投げた初速を考慮して打った場合のキャリーの距離を計算する。
	/// </summary>
	/// <param name="initialVelocity"></param>
	/// <returns></returns>
	public static float ComputeCarryDistance(Vector3 initialVelocity)
	{
		// Horizontal distance is horizontal speed times flight time; y is dropped from the vector,
		// and the formula includes no drag or spin.
		float currentLandingTime = ComputeLandingTime(initialVelocity);
		Vector3 carryDistanceVector = Vector3.zero;
		carryDistanceVector.x = initialVelocity.x * currentLandingTime;
		carryDistanceVector.z = initialVelocity.z * currentLandingTime;
		return carryDistanceVector.magnitude;
	}

	public static float ComputeLandingTime(Vector3 initial_velocity)
	{
		// Time to the apex is vy / g, and doubling it assumes landing at launch height. Example:
		// vy 19.62 with g 9.81 gives 2 s up and 4 s in the air. A downward vy gives a negative
		// time.
		float a = initial_velocity.y / Physics.gravity.magnitude;
		float landing_time = 2.0f * a;
		return landing_time;
	}






	/// <summary>
	/// 水平方向{x,z}を０～３５９度として、引数の角度(度)に応じて、「それを表す水平方向ベクトル」を返す。
	/// </summary>
	/// <param name="eulerAngleYDegree"></param>
	/// <returns></returns>
	public static Vector3 DegreeToDirectionHorizontal(float eulerAngleYDegree)
	{
		// 0° gives (0, 0, 1), along +z, and 90° gives (1, 0, 0); the result always has unit length
		// and y = 0.
		Vector3 dir;
		dir = new Vector3();
		float eulerAngleY = eulerAngleYDegree * Mathf.Deg2Rad;
		dir.x = Mathf.Sin(eulerAngleY);
		dir.z = Mathf.Cos(eulerAngleY);
		dir.y = 0f;
		return dir;
	}

	public static float DirectionHorizontalToRadian(Vector3 directionHorizontal)
	{
		// Inverse of DegreeToDirectionHorizontal, but the result is in radians, from -π to π, with
		// +z as 0.
		return Mathf.Atan2(directionHorizontal.x, directionHorizontal.z);
	}





	/// <summary>
	/// 「1 とか -1」をランダムに返す。
	/// </summary>
	public static int GetRandomSign()
	{
		// The int overload of Range excludes its upper bound, so only 0 or 1 is drawn, with equal
		// odds.
		int i = UnityEngine.Random.Range(0, 2);
		if (i == 0)
		{
			return -1;
		}
		return 1;
	}




	/// <summary>
	/// 引数originを原点として、引数の方向directionにdistanceでレイを飛ばして判定する。
	/// </summary>
	/// <param name="origin"></param>
	/// <param name="direction"></param>
	/// <param name="hit"></param>
	/// <param name="distance"></param>
	/// <param name="layerMask"></param>
	/// <returns></returns>
	public static bool RaycastWrapper(Vector3 origin, Vector3 direction, out RaycastHit hit, float distance, int layerMask)
	{
		return Physics.Raycast(origin, direction, out hit, distance, layerMask);
	}






	/// <summary>
	/// ヤードテーブルスクリプトをプレハブから探し出してそれをとってくる。
	/// </summary>
	public static YardTable FindYardTable()
	{
		// Looks for the instantiated prefab by its "(Clone)" name and returns null when none is in
		// the scene; the four lookups below follow the same pattern.
		GameObject game_object = GameObject.Find("YardTable(Clone)");
		if(game_object == null)
		{
			return null;
		}
		return game_object.GetComponent<YardTable>();
	}
	
	/// <summary>
	/// YardTableと同じような仕組みで、パーテーブルを得るユーティリティ関数。
	/// </summary>
	/// <returns></returns>
	public static ParTable FindParTable()
	{
		GameObject game_object = GameObject.Find("ParTable(Clone)");
		if(game_object == null)
		{
			return null;
		}
		return game_object.GetComponent<ParTable>();
	}
	
	/// <summary>
	/// YardTableと同じような仕組みで、モードインフォテーブルを得るユーティリティ関数。
	/// </summary>
	/// <returns></returns>
	public static ModeInfoTable FindModeInfoTable()
	{
		GameObject game_object = GameObject.Find("ModeInfoTable(Clone)");
		if(game_object == null)
		{
			return null;
		}
		return game_object.GetComponent<ModeInfoTable>();
	}

	public static NpcDataTable FindNpcDataTable()
	{
		GameObject game_object = GameObject.Find("NpcDataTable(Clone)");
		if(game_object == null)
		{
			return null;
		}
		return game_object.GetComponent<NpcDataTable>();
	}

	public static RewardInfoTable FindRewardInfoDataTable()
	{
		GameObject game_object = GameObject.Find("RewardInfoTable(Clone)");
		if(game_object == null)
		{
			return null;
		}
		return game_object.GetComponent<RewardInfoTable>();
	}

	/// <summary>
	/// Vector3(2つの地面上の座標の差のベクトル)を引数にとって、
	/// その向きが何度なのかを返す。
	/// </summary>
	/// <param name="direction"></param>
	/// <returns></returns>
	public static float DirectionToDegreeZX(Vector3 direction)
	{
		// Example: (1, 0, 0) gives 90 and (0, 0, -1) gives 180; the range is -180 to 180.
		float radian = Mathf.Atan2(direction.x, direction.z);
		float degreeZX = radian * 180.0f / Mathf.PI;
		return degreeZX;
	}

	static public void SetLayerRecursively(GameObject obj, string layerName)
	{
		int layer = LayerMask.NameToLayer(layerName);
		SetLayerRecursively(obj, layer);
	}

	/// <summary>
	/// Walks depth-first through every descendant, setting the same layer on the whole hierarchy.
	/// </summary>
	static public void SetLayerRecursively (GameObject obj, int layer)
	{
		if (obj == null)
		{
			return;
		}

		obj.layer = layer;

		foreach (Transform child in obj.transform)
		{
			if (child == null)
			{
				continue;
			}
			Utility.SetLayerRecursively (child.gameObject, layer);
		}
	}

	public static bool IsStrokeOver(int par, int numStrokes)
	{
		// Example: at par 4 the hole is over once strokes reach 8.
		bool isOver = numStrokes >= (par * 2);
		return isOver;
	}

	public static int IsStrokeOverCorrection(int shotCount, int par)
	{
		int doublePar = par * 2;
		// Caps the count at double par: par 4 with 10 shots returns 8.
		int isOverCorrection = shotCount > doublePar ? doublePar : shotCount;
		return isOverCorrection;
	}

	public static ComputeScore.Scores GetHoleScore(int shotCount, int par)
	{
		int doublePar = par * 2;
		// Applies the same double-par cap before scoring, so 10 shots on a par 4 are scored as 8.
		int score = shotCount > doublePar ? doublePar : shotCount;
		ComputeScore.Scores scores = ComputeScore.Execute(par, score);
		return scores;
	}

	public static bool IsArrayRangeCheck<T>(T[] array, int num)
	{
		int arrayNum = 0;
		// Counts elements by enumeration, which gives the same number as array.Length.
		foreach (T obj in array)
		{
			arrayNum++;
		}
		if (num < 0)
		{
			Debug.LogError("配列の添え字に0以下の数値が入れられようとしています。");
			return false;
		}
		// Because the comparison uses >=, num equal to the length is rejected as one past the last
		// index.
		if (num >= arrayNum)
		{
			Debug.LogError("配列の最大数より大きい数値が添え字に使用されようとしています。");
			return false;
		}
		return true;
	}

	/// <summary>
	/// Draws from [min, max) until the value is not already in selectList; an empty list accepts
	/// the first draw. The range needs at least one value absent from the list for the loop to end.
	/// </summary>
	public static int GetRandomSelect(List<int> selectList, int min, int max)
	{
		int sel = 0;
		do
		{
			sel = UnityEngine.Random.Range(min, max);
		}
		while (selectList.Count > 0 && selectList.IndexOf(sel) >= 0);
		return sel;
	}

	public static void SortArrayCharacterAndNum(ref string[] character, ref int[] num)
	{
		// Names become dictionary keys, so a duplicate name makes Add throw ArgumentException; num
		// must be at least as long as character.
		Dictionary<string, int> dictionary = new Dictionary<string, int>();
		for (int i = 0; i < character.Length; i++)
		{
			dictionary.Add(character[i], num[i]);
		}

		// Rows are reordered by score ascending and written back in place over both arrays.
		var sortedDict = dictionary.OrderBy(x => x.Value);
		int index = 0;
		foreach (KeyValuePair<string, int> v in sortedDict)
		{
			character[index] = v.Key;
			num[index] = v.Value;
			index++;
		}

		dictionary.Clear();
	}

	public static void SortArrayCharacterAndNum_Descending(ref string[] character, ref int[] num)
	{
		Dictionary<string, int> dictionary = new Dictionary<string, int>();
		for (int i = 0; i < character.Length; i++)
		{
			dictionary.Add(character[i], num[i]);
		}

		// Same as the ascending version, except rows are ordered by score descending.
		var sortedDict = dictionary.OrderByDescending(x => x.Value);
		int index = 0;
		foreach (KeyValuePair<string, int> v in sortedDict)
		{
			character[index] = v.Key;
			num[index] = v.Value;
			index++;
		}

		dictionary.Clear();
	}

	/// <summary>
	/// Sorts the rows, then places the first sorted row in the middle and alternates the remaining
	/// rows left and right outward. Example with sorted a, b, c, d, e: middle is 2, so a goes to 2,
	/// b to 1, c to 3, d to 0, e to 4. sortLevel true sorts descending first, and false sorts
	/// ascending.
	/// </summary>
	public static void SortMiddle(ref string[] character, ref int[] num, Boolean sortLevel)
	{
		// Fewer than three rows or mismatched lengths leave both arrays untouched.
		if (character.Length < 3 || num.Length < 3 || num.Length != character.Length)
		{
			return;
		}

		if (sortLevel)
		{
			Utility.SortArrayCharacterAndNum_Descending(ref character, ref num);
		}
		else
		{
			Utility.SortArrayCharacterAndNum(ref character, ref num);
		}
		//中央の成績を先に持ってくるためのソート
		string[] characterCopy = new string[character.Length];
		int[] numCopy = new int[num.Length];
		for (int i = 0; i < character.Length; i++)
		{
			characterCopy[i] = new string(character[i].ToCharArray());
			numCopy[i] = 0;
			numCopy[i] = num[i];
		}
		int middle = character.Length / 2;
		num[middle] = numCopy[0];
		character[middle] = characterCopy[0];

		// For an even length the last pass fills only the left slot: with 4 entries, middle is 2
		// and index 0 receives the last sorted entry.
		for (int i = 0; i < middle; i++)
		{
			character[middle - (1 + i)] = characterCopy[(i * 2) + 1];
			num[middle - (1 + i)] = numCopy[(i * 2) + 1];
			if (middle + (1 + i) < character.Length)
			{
				character[middle + (1 + i)] = characterCopy[(i * 2) + 2];
				num[middle + (1 + i)] = numCopy[(i * 2) + 2];
			}
		}
	}
}
