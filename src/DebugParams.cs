/*
 * Holds tuning and debug values in a ScriptableObject asset that is edited in the Inspector. Most
 * values are read-only properties, and a few setters change the asset instance while the game
 * runs. Shot blur and the stamina cap are computed from these values together with player ability
 * data read from the Game singleton. Patter start mode moves the tee, player and ball next to the
 * goal and selects the Patter club, and turning it off reloads the current scene. Small helpers
 * find child objects and cups and round floats to a given number of decimal places.
 */
using UnityEngine;
using System;
using System.Linq;

public class DebugParams : ScriptableObject
{
	[SerializeField]
	bool isDebugMode;

	[SerializeField]
	bool debugGuiEnabled;

	[SerializeField]
	bool skipGameStartAnimations;

	[SerializeField]
	bool skipHoleIntroduction;

	[SerializeField]
	int useCupIndex;

	[SerializeField]
	bool isPatterStartMode;

	[SerializeField]
	bool isMeetGaugeGuiUnitTest;

	[SerializeField]
	float controlBlurRandomDegrees;

	[TooltipAttribute("これにチェックが入っている時はぶれ最大時の軌跡とぶれ用マーカー（ランディングエリアの半径とだいたいあう場所に止まる）をもうひとつ表示し、ショットボタンを押した時はぶれ用マーカーへのぶれで打つようになります")]
	public bool DebugBlurSimulation;

	[TooltipAttribute("プレイヤーのコントロールアビリティポイントが最大（maxControlAbilityPointと同じ）の時にどのくらいぶれてほしいかをこの値で調整してください。0以上で。")]
	public float ControlBlurRatioScale;

	/// <summary>
	/// ComputeBlurRatio divides by this value. At 0 the division gives NaN, and the blur then falls
	/// back to 0.
	/// </summary>
	[Range(0, 99)]
	public int maxControlAbilityPoint;

	/// <summary>
	/// This is the upper clamp for the club set control value in ComputeBlurRatio. At 0 the sub
	/// ratio becomes 0/0, and the blur falls back to 0.
	/// </summary>
	[Range(0, 99)]
	public int maxControlAbilityPointSub;

	[Range(0, 99)]
	public int playerControlAbilityPoint;

	/// <summary>
	/// Each ability ratio in [0,1] is mapped linearly onto [minBlurRatio,1] before the two are
	/// multiplied, so this is the lowest value either factor can take.
	/// </summary>
	[TooltipAttribute("どれだけコントロールアビリティポイントが高くても、このくらいはぶれるという値、全くぶれなくするなら0にしてください")]
	[Range(0f, 1f)]
	public float minBlurRatio;

	public float ControlBlurRandomDegrees{
		get{ return controlBlurRandomDegrees;}
		set{controlBlurRandomDegrees = value;}
	}

	[Range(0f, 4f)]
	[TooltipAttribute("ロード時間。シーンを読んだときに一気に読むため待ち時間がいる。ないならゼロにしてください")]
	public float LoadTime;

	[TooltipAttribute("スキップボタンを押した時に、一度現在のモニターを非表示にしてから、次の人に切り替えてモニターを再表示するまでの時間")]
	[Range(0f, 3f)]
	public float SkipIntervalTimeSeconds;

	[TooltipAttribute("対戦者のショットが始まってから、スキップボタンが出現するまでの時間")]
	[Range(0f, 7f)]
	public float SkipButtonAppearTimeSeconds;

	[TooltipAttribute("カップイン前のスキップ待ち時間")]
	public float cupInBeforeTime = 0.5f;

	[TooltipAttribute("カップイン後のスキップ待ち時間")]
	public float cupInAfterTime = 0.7f;

	[TooltipAttribute("スキップボタンを押した時に、一度現在のモニターを非表示にしてから、次の人に切り替えてモニターを再表示するまでの時間")]
	[Range(0f, 45f)]
	public int LiveCameraWiteBall;

	[Range(1, 100)]
	[TooltipAttribute("傾斜スピードの倍率。")]
	public float inclinationSpeed;

	[Range(0, 8)]
	[TooltipAttribute("傾斜スピードの少数桁。")]
	public int inclinationNumberOfDigits;

	[TooltipAttribute("トライアル始まり待ち時間。")]
	public float startTrialWaitTime;

	[TooltipAttribute("トライアル終了待ち時間。")]
	public float endTrialWaitTime;

	[TooltipAttribute("Cpuの名前位置")]
	public float offsetNameTextY;

	[TooltipAttribute("メンバー紹介でのアニメの待ち時間")]
	public float waitAnimationTime;

	[TooltipAttribute("結果でのアニメの待ち時間")]
	public float endAnimationWaitTime;

	[Range(0,99)]
	public int maxImpactAbilityPoint;

	[Range(0, 99)]
	public int playerImpactAbilityPoint;

	[Range(0f, 0.15f)]
	public float impactAbilityPointCoeff;

	[Range(1, 99)]
	[TooltipAttribute("スタミナゲージの動作テストで使ってるだけです")]
	public int staminaAbilityPointMax;

	[Range(0, 99)]
	[TooltipAttribute("スタミナゲージの動作テストで使ってるだけです")]
	public int staminaAbilityPoint;

	[TooltipAttribute("スタミナゲージの動作テストで使ってるだけです。スタミナにアビリティを全く振ってない場合のスタミナ最大値")]
	[Range(1, 99)]
	public int staminaMin;

	[Range(1, 99)]
	[TooltipAttribute("スタミナゲージの動作テストで使ってるだけです。スタミナにアビリティを最大まで振った場合のスタミナ最大値")]
	public int staminaMax;

	[Range(0f, 1f)]
	[TooltipAttribute("スタミナが残りどのくらい（比率で0～1）以下になったらショットが弱くなってしまうか")]
	public float lowStaminaThreshold;

	[TooltipAttribute("スタミナが残りlowStaminaThreshold以下の時にショットがどのくらい弱くなってしまうかの係数")]
	[Range(0f, 1f)]
	public float lowStaminaShotCoeff;



	/// <summary>
	/// Returns a blur amount that grows as the AbilitySpin value and the club set control value
	/// fall below their maximums, scaled by ControlBlurRatioScale and then either picked at random
	/// or taken at full size.
	/// </summary>
	public float ComputeBlurRatio(bool useMaxBlurRatio, bool holeMapGuideIsActive){
		{
			int abilityImpactPoint = Singleton<Game>.Instance.PlayerData.AbilitySpin;
			// Uses the control value of the first current wear part for the player's gender, so
			// that list must have at least one entry.
			int clubSetControlHosei = Singleton<ClubSetHoseiTable>.Instance.GetClubSetHosei( Singleton<Game>.Instance.OwnedItemsData.GetCurrentWearParts(Singleton<StageFlowBase>.Instance.PlayerPlayer.player.Gender_)[0] ).GetControlHosei();
			
			int maxPoint = maxControlAbilityPoint;
			// Clamping keeps abilityRatio within [0,1] as long as maxControlAbilityPoint is
			// positive.
			int impactAbilityPoint = Mathf.Clamp(abilityImpactPoint, 0, maxPoint);
			
			int maxPointSub = maxControlAbilityPointSub;
			int controlPoint = Mathf.Clamp(clubSetControlHosei, 0, maxPointSub);
			//スライダのアビリティ値は間違ってないので残しておいてください 
			float abilityRatio = (maxControlAbilityPoint - impactAbilityPoint) / (float)maxControlAbilityPoint;//[0<=abilityRatio<=1]
			
			float abilityRatioSub = (maxControlAbilityPointSub - controlPoint) / (float)maxControlAbilityPointSub;//[0<=abilityRatio<=1]
			if(abilityRatio < 0f) abilityRatio = 0f;
			// Example: max 99 and spin 33 give 66/99 ≈ 0.667. With minBlurRatio 0.1 that maps to
			// 0.9*0.667+0.1 = 0.7. A sub max of 10 and control 5 give 0.5, which maps to 0.55. The
			// product is 0.385, and a scale of 2 makes 0.77.
			float ratio = (1f-minBlurRatio) * abilityRatio + minBlurRatio;
			float ratioSub = (1f-minBlurRatio) * abilityRatioSub + minBlurRatio;
			ratio *= ratioSub;
			ratio *= ControlBlurRatioScale;
			// A zero maximum gives 0/0 and so NaN, and resetting it to 0 makes the shot unblurred
			// instead of passing NaN on.
			if( float.IsNaN(ratio) || float.IsPositiveInfinity(ratio) ){
				ratio = 0f;
			}
			// Random.Range with float bounds includes both ends, so a normal shot blurs by
			// anything from none up to the full ratio.
			float pickedRatio = UnityEngine.Random.Range(0f, ratio);
			float blurRatio = pickedRatio;
			// Debug simulation and callers asking for the maximum skip the random pick and take
			// the upper bound, which is 0.77 in the example above.
			if(DebugBlurSimulation || useMaxBlurRatio){
				blurRatio = ratio;
			}
			// An active hole map guide halves the result after the pick, so even the maximum
			// drops, from 0.77 to 0.385.
			if(holeMapGuideIsActive){
				blurRatio /= 2f;
			}
			return blurRatio;
		}
	}

	/// <summary>
	/// Interpolates between staminaMin and staminaMax by AbilityStamina divided by
	/// staminaAbilityPointMax. Mathf.Lerp clamps that fraction to [0,1], so points above the
	/// maximum give staminaMax. Example: min 20, max 60 and ability 50 of 99 give about 40.2.
	/// </summary>
	public float ComputeStaminaMax(){
		float staminaRatio = (float)Singleton<Game>.Instance.PlayerData.AbilityStamina / (float)staminaAbilityPointMax;
		float staminaMax = Mathf.Lerp((float)staminaMin, (float)this.staminaMax, staminaRatio);
		return staminaMax;
	}



	public bool IsDebugMode { get { return isDebugMode; } }
	
	public bool DebugGuiEnabled {
		get{ return debugGuiEnabled;}
		set{ debugGuiEnabled = value;}
	}
	
	public bool SkipGameStartAnimations { get { return skipGameStartAnimations; } }

	public bool SkipHoleIntroduction { get { return skipHoleIntroduction; } }

	public int UseCupIndex { get { return useCupIndex; } }

	public bool IsMeetGaugeGuiUnitTest { get { return isMeetGaugeGuiUnitTest; } }

	public bool IsPatterStartMode { get { return isPatterStartMode; } }

	[SerializeField]
	public int useClubSetIndex;
	public int UseClubSetIndex { get { return useClubSetIndex; } }

	[SerializeField]
	public bool strokeOverEnabled;
	public bool StrokeOverEnabled { get { return strokeOverEnabled; } }

	[SerializeField]
	bool isGirlStart;
	public bool IsGirlStart { get { return isGirlStart; } }

	[SerializeField]
	float idleCameraRotationSpeedDegree;
	public float IdleCameraRotationSpeedDegree
	{
		get
		{
			return idleCameraRotationSpeedDegree;
		}
	}

	[SerializeField]
	bool useDebugPar;
	public bool UseDebugPar { get { return useDebugPar; } }

	[SerializeField]
	bool skipScoreAnimation;
	public bool SkipScoreAnimation { get { return skipScoreAnimation; } }

	[SerializeField]
	[Range(-1, 9)]	// 風速はクソ良い/良い/普通/悪い/クソ悪い（良い：1～3.99 悪い：4～6.99）だが、広く設定できるように0～9の範囲とする。指定しないならば-1
	int initialWindSpeedLevel;
	public int InitialWindSpeedLevel { get { return initialWindSpeedLevel; } }
	public bool DebugInitialWindSpeedLevelEnabled() { return initialWindSpeedLevel >= 0; }//-1でなければ有効

	[SerializeField]
	bool windSpeedRandomChangeEnabled;
	public bool WindSpeedRandomChangeEnabled { get { return windSpeedRandomChangeEnabled; } }

	[Range(-1, 7)]	// 0～7は北から時計回りの8方向。指定しないならば-1
	[SerializeField]
	int initialWindDirectionIndex_North0Clockwise;
	public int InitialWindDirectionIndex_North0Clockwise { get { return initialWindDirectionIndex_North0Clockwise; } }
	public bool DebugInitialWindDirectionEnabled() { return initialWindDirectionIndex_North0Clockwise >= 0; }//-1でなければ有効

	[SerializeField]
	bool windDirectionRandomChangeEnabled;
	public bool WindDirectionRandomChangeEnabled { get { return windDirectionRandomChangeEnabled; } }

	[SerializeField]
	bool disableWindEffect;
	public bool DisableWindEffect { get { return disableWindEffect; } }

	[SerializeField]
	bool isDebugPerfectShot;
	public bool IsDebugPerfectShot
	{
		get{ return isDebugPerfectShot; }
		set{ isDebugPerfectShot = value; }
	}

	[SerializeField]
	bool dispDebugShotInfo;
	public bool DispDebugShotInfo
	{
		get{ return dispDebugShotInfo; }
		set{ dispDebugShotInfo = value; }
	}
	
	[SerializeField]
	bool disableGroundSpin;
	public bool DisableGroundSpin { get { return disableGroundSpin; } }
	
	[SerializeField]
	bool disableMeetSpin;
	public bool DisableMeetSpin { get { return disableMeetSpin; } }
	
	[SerializeField]
	bool disableIconSpin;
	public bool DisableIconSpin { get { return disableIconSpin; } }

	[SerializeField]
	GameModes gameMode;
	public GameModes GameMode
	{
		get { return gameMode; }
		set { gameMode = value; }
	}

	[SerializeField]
	bool disableGridBackFaceCulling;
	public bool DisableGridBackFaceCulling { get { return disableGridBackFaceCulling; } }

	[SerializeField]
	bool disableGrid;

	public bool DisableGrid {
		get { return disableGrid; }
		set { disableGrid = value; }
	}

	/// <summary>
	/// Clears the flag and then reloads the current scene by name, which discards the placement
	/// EnablePatterStart made to objects in that scene.
	/// </summary>
	public void DisablePatterStart()
	{
		isPatterStartMode = false;
		Singleton<Game>.Instance.LoadNextScene(Singleton<Game>.Instance.NowSceneName);
	}

	/// <summary>
	/// Sets up a short putting situation. The tee, player and ball move to a point near the goal,
	/// the ball is dropped onto the ground below it, and then the camera, club, pin flag and player
	/// state are refreshed for that spot. The scene needs an object named null_tee and one tagged
	/// Player.
	/// </summary>
	public void EnablePatterStart()
	{
		isPatterStartMode = true;

		GameObject teeObj = GameObject.Find("null_tee");
		Vector3 touchDownPosition = teeObj.transform.position;
		// The point is 2.6 units behind the goal, opposite the tee's facing, and 0.3 units up. The
		// tee's orientation therefore decides which side of the hole play starts from.
		touchDownPosition = Singleton<StageFlowBase>.Instance.GoalPosition - teeObj.transform.forward * 2.6f + Vector3.up * 0.3f;
		teeObj.transform.position = touchDownPosition;

		GameObject playerObject = GameObject.FindGameObjectWithTag("Player");
		var player = playerObject.GetComponent<Player>();
		player.transform.position = touchDownPosition;

		var ball = Singleton<StageFlowBase>.Instance.PlayerPlayer.ball;
		ball.transform.position = touchDownPosition;

		RaycastHit hit;
		var ray = touchDownPosition;
		// The downward ray starts 10 units above the point, so ground somewhat higher than the
		// point is still hit. Only colliders on the Ground layer count.
		ray.y += 10;//高さ
		// If nothing is hit, the ball stays at the unsnapped point and its ground is not changed.
		if( Physics.Raycast( ray, -Vector3.up, out hit, float.PositiveInfinity, 1<<LayerMask.NameToLayer("Ground") ) )
		{
			Vector3 pos = hit.point;
			// Lifts the ball by half its radius above the hit point.
			pos.y += ball.Radius * 0.5f;
			ball.transform.position = pos;
			ball.DontGoThroughThings_SetPreviousPosition(pos);

			var ground = hit.collider.gameObject.GetComponent<Ground>();
			ball.ChangeGround(ground);
			Singleton<DependencyProc>.Instance.OnBallPositionChanged(ball.Owner, false);
		}

		// These steps read the ball's final position, so they must run after the snapping above.
		player.FaceToGoal( Singleton<StageFlowBase>.Instance.PlayerPlayer.ball.transform.position );
		player.UpdatePosition();
		Singleton<StageFlowBase>.Instance.PlayerCamera.UpdateImmediately( false );

		// Switches the first player entry to the Patter club within that player's current club
		// set.
		Singleton<StageFlowBase>.Instance.GetPlayerKanren( 0 ).ChangeClub( Club.Type.Patter, Singleton<StageFlowBase>.Instance.PlayerKanrenArray[ 0 ].player.clubSetNum );

		Singleton<StageFlowBase>.Instance.PollDistancePinFlagToBall( Singleton<StageFlowBase>.Instance.PlayerPlayer.ball.transform.position );
		Singleton<StageFlowBase>.Instance.PlayerPlayer.IdlePlayer();
	}

	/// <summary>
	/// Returns the GameObject of every descendant Transform that passes predicate, inactive ones
	/// included, leaving out objectTransform itself. The order follows GetComponentsInChildren, and
	/// no match gives an empty array.
	/// </summary>
	public static GameObject[] GetGameObjectsInChildren(Transform objectTransform, Func<Transform, bool> predicate)
	{
		var result = objectTransform.GetComponentsInChildren<Transform>(true)
			.Where(element => element != objectTransform).Where(predicate)//子のコンポーネントの中で自身のtransformではなければ
				.Select(element => element.gameObject)//GameObjectの配列として保持
					.ToArray();
		return result;
	}

	/// <summary>
	/// Returns a one-element array holding null_cup_000. It is taken from under the first of
	/// map_hole's first two children whose name starts with map. map_hole must have at least two
	/// children.
	/// </summary>
	public GameObject[] GetCupCandidates()
	{
		var holeObject = GameObject.Find("map_hole");
		Transform holeTransform = null;
		var mapTransforms = new Transform[]{ holeObject.transform.GetChild(0), holeObject.transform.GetChild(1) };
		for(int i = 0; i < mapTransforms.Length; i++)
		{
			if(mapTransforms[i].name.StartsWith("map"))
			{
				holeTransform = mapTransforms[i];
				break;
			}
		}
		var result = new GameObject[]{ holeTransform.FindChild("null_cup_000").gameObject };
		return result;
	}

	/// <summary>
	/// Truncates toward zero at iDigits decimal places, using Floor for positive values and Ceil
	/// otherwise. Example: 1.2345 with 2 digits becomes 123.45, floors to 123 and gives 1.23, while
	/// -1.2345 gives -1.23.
	/// </summary>
	public float ToRoundDown(float dValue, int iDigits)
	{
		var dValue2 = Mathf.Pow(10, iDigits);
		
		if (dValue > 0)
		{
			return Mathf.Floor(dValue * dValue2) / dValue2;
		}
		else
		{
			return Mathf.Ceil(dValue * dValue2) / dValue2;
		}
	}
	
	/// <summary>
	/// Rounds half away from zero at iDigits decimal places. Example: 1.25 with 1 digit becomes
	/// 12.5 + 0.5 = 13, floors to 13 and gives 1.3, while -1.25 gives the ceiling of -13, so -1.3.
	/// </summary>
	public float ToHalfAdjust(float dValue, int iDigits)
	{
		var dValue2 = Mathf.Pow(10, iDigits);
		
		if (dValue > 0)
		{
			return Mathf.Floor(dValue * dValue2 + 0.5f) / dValue2;
		}
		else
		{
			return (float)(Math.Ceiling(dValue * dValue2 - 0.5f) / dValue2);
		}
	}

	[SerializeField]
	bool tournamentOneHoleResult;
	public bool TournamentOneHoleResult { get { return tournamentOneHoleResult; } }

	[SerializeField]
	float putterDonokuraiOkuNeraukaYards;
	public float PutterDonokuraiOkuNeraukaYards { get { return putterDonokuraiOkuNeraukaYards; } }

	[TooltipAttribute("デバッグ用データを登録する")]
	public bool tournamentDebugRegister;

	[TooltipAttribute("NPCデータ(オンライン用)を登録する")]
	public bool tournamentNPCRegister;

	[SerializeField]
	public bool DebugNpcGuiEnabled;

	[SerializeField]
	public bool UseDebugNpc;

	[Range(-5, 10)]
	public int Npc0score;

	[Range(0, 10)]
	public int Npc0num;

	[Range(-5, 10)]
	public int Npc1score;

	[Range(0, 10)]
	public int Npc1num;

	[SerializeField]
	public bool RetryOneShot;

	[SerializeField]
	public float ThroughCupSpeed = 2f;

	[SerializeField]
	public bool NpcUseThroughCup;

	[SerializeField]
	public bool ParKeepSkipToHole18;

	[TooltipAttribute("無理やり一日経過")]
	public bool BonusPassTimeFlag;

	[TooltipAttribute("常にリワードをもらう")]
	public bool TournamentRewardFlag;

	[TooltipAttribute("常にリワードをもらう")]
	public int TournamentRewardNum = 1;

	[TooltipAttribute("amazon識別用フラグ")]
	public bool amazonAppFlag;

	[TooltipAttribute("AssetBundle識別用バージョン管理")]
	public int assetBundleVersion;
}
