/*
 * Coordinates turn order and shared displays within a hole, reading the players array from
 * StageFlowBase. Start links each player's parts and sets up its wind, and InitGameStart faces
 * everyone toward the cup and picks the first shooter. IdleNextPlayer runs after shots to hand the
 * turn to the farthest unfinished player. For the operated player, it delays the shot button until
 * the turn-start banner's display time has passed. Other members refresh the cup-distance, lie and
 * pin-flag displays when a ball moves, redraw the predicted trajectory and landing circle, delay
 * the skip button, aim opponent name billboards and cycle the replay output slot.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// ホール内の進行を取り持つ。StageFlowBase が Awake で作った打者たち（PlayerKanrenMatomari）を Start で
/// 互いに参照させ、誰の番か（カップから一番遠い、まだ終わっていない人）を決めて番を回す。
/// ほかに、ボール位置が変わった時の表示（カップまでの距離・ライ・ピンフラッグ）、予測軌道と着弾円、
/// 番の始まりの演出とスキップボタンの遅延表示、対戦相手の名前表示、リプレイの出力先を受け持つ。
/// </summary>
public class DependencyProc : Singleton<DependencyProc>
{
	[SerializeField]
	private GroundSlope groundSlope;						// ボールのライ表示
	[SerializeField]
	private CupDistanceDisplay cupDistanceDisplay;
	[SerializeField]
	private CurrentShotDistanceDisplay currentShotDistanceDisplay;
	[SerializeField]
	private HeightDifferenceDisplay heightDifferenceDisplay;
	[SerializeField]
	private ParabolaTrail debug_BlurParabolaTrail;		// ぶれ最大時の軌跡（DebugBlurSimulation 用）

	/// <summary>
	/// 対戦相手のショット中に出す情報。
	/// </summary>
	public GameObject npcShotInfo;

	/// <summary>
	/// 予測軌道を引いた時の初速（プレイヤー基準の向き）とショットパワー。
	/// </summary>
	public Vector3 afterInitialVelocity;
	public float afterPowerRate;

	/// <summary>
	/// パワーアップを使った。次のフレームで軌道を引き直す。
	/// </summary>
	public bool powerUpflg;

	/// <summary>
	/// Starts empty so the billboard loop works before SetOpponentNameBillboards is called. A null
	/// argument there is also turned into an empty array.
	/// </summary>
	private CameraBillboard[] opponentNameBillboards = new CameraBillboard[0];
	/// <summary>
	/// The handle of the pending skip-button coroutine, kept so a new request can stop the old one
	/// first.
	/// </summary>
	private Coroutine skipButtonCoroutine;
	/// <summary>
	/// Non-null while the operated player's shot button is waiting on the turn-start banner.
	/// IdleNextPlayer checks it so the same turn is not started twice.
	/// </summary>
	private Coroutine shotButtonCoroutine;
	/// <summary>
	/// Set by IdleNextPlayerPlayer after IdlePlayerPlayer has already put the player in address.
	/// IdleNextPlayer reads and clears it so that IdlePlayer is not called a second time.
	/// </summary>
	private bool playerPlayerIsWaiting;		// 自分は次のショットの構えで、対戦相手の番を待っている
	/// <summary>
	/// Together with lastAnnouncedTime, this stops a repeat banner for the same player while the
	/// previous banner is still within its display time.
	/// </summary>
	private PlayerKanrenMatomari lastAnnouncedPlayer;
	private float lastAnnouncedTime;

	public ParabolaTrail Debug_BlurParabolaTrail { get { return debug_BlurParabolaTrail; } }

	/// <summary>
	/// 今打っている（打とうとしている）人の配列番号。誰の番でもない時は -1。
	/// </summary>
	public int ActivePlayerIndex { get; private set; }

	/// <summary>
	/// 最後にアドレスした人。
	/// </summary>
	public PlayerKanrenMatomari LatestAddressedPlayer { get; set; }

	/// <summary>
	/// 操作する人の Player。
	/// </summary>
	public Player Player { get; set; }

	/// <summary>
	/// ホールのリプレイを書き出す番号（1, 2）。-1 なら書き出さない。
	/// </summary>
	public int HoleReplayDataOutputIndex { get; private set; }

	void Awake()
	{
		// -1 means it is nobody's turn. It is set in Awake so the value holds before any Start
		// runs.
		ActivePlayerIndex = -1;
		HoleReplayDataOutputIndex = -1;
	}

	void Start()
	{
		// Without a stage flow there is nothing to link, and Start returns.
		PlayerKanrenMatomari[] players = Players();
		if (players == null)
		{
			return;
		}
		// StageFlowBase.Awake で作られた打者・ボール・クラブ・カメラを結び付け、ティーに並べる
		for (int i = 0; i < players.Length; i++)
		{
			players[i].OtagaiSansyouSaseau();
			// 風はホールごとに打者単位で決める（プレイヤーは YardTable、NPC はリプレイデータ）
			players[i].WindManager.Initialize(Singleton<Game>.Instance.GetHoleNumber(), players[i].IsPlayer, players[i]);
		}
	}

	void Update()
	{
		// The flag is cleared before the redraw, so one request gives one redraw, and a flag set
		// during UpdateTrail waits for a later Update.
		if (powerUpflg)
		{
			powerUpflg = false;
			UpdateTrail();
		}
	}

	#region 番の管理

	/// <summary>
	/// ホールのプレー開始（ホール紹介の後）。全員をカップへ向け、最初の人を決める。
	/// </summary>
	public void InitGameStart()
	{
		PlayerKanrenMatomari[] players = Players();
		if (players == null)
		{
			return;
		}
		LatestAddressedPlayer = null;
		playerPlayerIsWaiting = false;
		for (int i = 0; i < players.Length; i++)
		{
			// Nobody holds the turn flag until IdleNextPlayer assigns it; here only
			// ActivePlayerIndex is chosen.
			players[i].IsTurnPlayer = false;
			players[i].player.FaceToGoal(players[i].ball.transform.position);
			players[i].player.UpdatePosition();
		}
		// On the tee all balls are within 1 cm of each other, so this picks the first unfinished
		// player in the array.
		ActivePlayerIndex = SearchNextPlayer(players).IndexInArray;

		PlayerKanrenMatomari playerPlayer = Singleton<StageFlowBase>.Instance.PlayerPlayer;
		// The cup distance shown is the operated player's, whoever shoots first.
		SetCupDistance(playerPlayer.ball.transform.position);
		PlayerCamera playerCamera = Singleton<StageFlowBase>.Instance.PlayerCamera;
		if (playerCamera != null)
		{
			playerCamera.UpdateImmediately(false);
		}
	}

	/// <summary>
	/// 次に打つ人。まだ終わっていない人のうちカップから一番遠い人（同じなら配列の前の人）。
	/// 全員終わっていれば操作する人を返す。
	/// </summary>
	public PlayerKanrenMatomari SearchNextPlayer(PlayerKanrenMatomari[] players)
	{
		Vector3 goal = Singleton<StageFlowBase>.Instance.GoalPosition;
		PlayerKanrenMatomari result = null;
		// farthest starts at 0, but the first unfinished player is always taken through the result
		// == null test.
		float farthest = 0.0f;
		for (int i = 0; i < players.Length; i++)
		{
			if (players[i].IsStageClear)
			{
				continue;
			}
			Vector3 d = players[i].ball.transform.position - goal;
			d.y = 0.0f;
			float distance = d.magnitude;
			// 1cm 未満の差は同じ距離とみなす（ティーでは全員同じ位置）
			if (result == null || distance > farthest + 0.01f)
			{
				result = players[i];
				farthest = distance;
			}
		}
		// When everyone has finished, the fallback is players[0], so the array must not be empty.
		return (result != null) ? result : players[0];
	}

	/// <summary>
	/// まだホールを終えていない人数。
	/// </summary>
	public int MadaOwattenaiNinzu()
	{
		PlayerKanrenMatomari[] players = Players();
		if (players == null)
		{
			return 0;
		}
		int count = 0;
		for (int i = 0; i < players.Length; i++)
		{
			if (!players[i].IsStageClear)
			{
				count++;
			}
		}
		return count;
	}

	/// <summary>
	/// current の番を終え、次の人（stackPlayer が決まっていればその人）をアイドルにする。
	/// 誰かの打球がまだ止まっていない時は何もしない（止まった時にまた呼ばれる）。
	/// </summary>
	public void IdleNextPlayer(PlayerKanrenMatomari current, PlayerKanrenMatomari stackPlayer = null)
	{
		PlayerKanrenMatomari[] players = Players();
		if (players == null)
		{
			return;
		}
		for (int i = 0; i < players.Length; i++)
		{
			PlayerKanrenMatomari p = players[i];
			if (!p.IsStageClear && p.IsAddressKaraBallTomarumadeNojoutai)
			{
				return;
			}
		}
		// When nobody is left, every turn flag is cleared and -1 marks the hole as having no
		// active shooter.
		if (MadaOwattenaiNinzu() == 0)
		{
			ActivePlayerIndex = -1;
			for (int i = 0; i < players.Length; i++)
			{
				players[i].IsTurnPlayer = false;
			}
			return;
		}

		// A given stackPlayer takes precedence over the distance rule unless that player has
		// already finished.
		PlayerKanrenMatomari next = stackPlayer;
		if (next == null || next.IsStageClear)
		{
			next = SearchNextPlayer(players);
		}
		// 自分の番の始まりを待っている最中なら二重に始めない
		if (next.IsPlayer && next.IsTurnPlayer && shotButtonCoroutine != null)
		{
			return;
		}
		for (int i = 0; i < players.Length; i++)
		{
			// Exactly one player, compared by reference, is flagged as the turn player.
			players[i].IsTurnPlayer = (players[i] == next);
		}
		ActivePlayerIndex = next.IndexInArray;

		if (next.IsPlayer)
		{
			SetNpcShotInfoActive(false);
			// If the operated player is already waiting in address from IdleNextPlayerPlayer,
			// IdlePlayer is not called again. The flag is reset in either case.
			bool alreadyIdle = playerPlayerIsWaiting;
			playerPlayerIsWaiting = false;
			if (!alreadyIdle)
			{
				next.IdlePlayer();
			}
			// 打数オーバーや OB の戻し中はここで番を始めない
			if (next.IsStageClear || next.IsGameOver || next.IsOb)
			{
				return;
			}
			TurnStartAnimation(next);
			// The coroutine handle doubles as the marker that a turn is starting, which is checked
			// above. The coroutine clears it when its wait ends.
			shotButtonCoroutine = StartCoroutine(WaitEnablePlayerPlayerShotButton(next));
		}
		else
		{
			// The opponent info is shown only while the operated player is still playing the hole.
			SetNpcShotInfoActive(!Singleton<StageFlowBase>.Instance.PlayerPlayer.IsStageClear);
			next.IdlePlayer();
		}
	}

	/// <summary>
	/// 操作する人のボールが止まり、次が対戦相手の時。自分は次のショットの構えで待ち、相手を映してから相手の番にする。
	/// </summary>
	public void IdleNextPlayerPlayer(PlayerKanrenMatomari owner)
	{
		owner.IdlePlayerPlayer();
		if (owner.IsStageClear || owner.IsGameOver || owner.IsOb)
		{
			return;
		}
		// Read by the next IdleNextPlayer call so that the operated player is not idled twice.
		playerPlayerIsWaiting = true;
		Singleton<IdleGuiManager>.Instance.WaitLiveCamera();
	}

	private IEnumerator WaitEnablePlayerPlayerShotButton(PlayerKanrenMatomari playerPlayer)
	{
		yield return new WaitForSeconds(GetTurnStartAnimationDispTime());
		shotButtonCoroutine = null;
		// The turn may have moved on, or the hole ended, during the wait, so both are checked
		// before the button is enabled.
		if (playerPlayer.IsTurnPlayer && !playerPlayer.IsStageClear)
		{
			playerPlayer.EnablePlayerPlayerShotButton();
		}
	}

	/// <summary>
	/// 操作する人がカップインの演出を終え、まだ対戦相手が残っている。
	/// 残りの相手は全画面の演出に切り替え、自分はカップのそばで見守る。
	/// </summary>
	public void OnPlayerPlayerClearAnimationEnd()
	{
		PlayerKanrenMatomari[] players = Players();
		if (players == null)
		{
			return;
		}
		ProductionManager productionManager = Singleton<InGameGUIManager>.Instance.PlayerPlayerProductionManager;
		for (int i = 0; i < players.Length; i++)
		{
			if (!players[i].IsPlayer && !players[i].IsStageClear)
			{
				players[i].OnPlayerPlayerClearAnimationEnd(productionManager);
			}
		}
		// The operated player is sent to wait near the cup with slot 0, the same slot values
		// SetOpponentWatchingMode alternates between.
		Singleton<StageFlowBase>.Instance.PlayerPlayer.StayGoalPeripheral(SearchNextPlayer(players), 0);
		SetNpcShotInfoActive(false);
	}

	/// <summary>
	/// 残りが操作する人だけになった。終わった対戦相手はカップのまわりで見守る。
	/// </summary>
	public void SetOpponentWatchingMode()
	{
		PlayerKanrenMatomari[] players = Players();
		if (players == null)
		{
			return;
		}
		PlayerKanrenMatomari playerPlayer = Singleton<StageFlowBase>.Instance.PlayerPlayer;
		int no = 0;
		for (int i = 0; i < players.Length; i++)
		{
			if (!players[i].IsPlayer && players[i].IsStageClear)
			{
				// no % 2 gives 0, 1, 0, … across the finished opponents in array order, so
				// neighbouring watchers get different slots.
				players[i].StayGoalPeripheral(playerPlayer, no % 2);
				players[i].player.PlayAnimation("Wait");
				no++;
			}
		}
		SetNpcShotInfoActive(false);
	}

	/// <summary>
	/// 対戦相手のアニメーション速度を元に戻す。
	/// </summary>
	public void SetOpponentAnimatorSpeed1()
	{
		PlayerKanrenMatomari[] players = Players();
		if (players == null)
		{
			return;
		}
		for (int i = 0; i < players.Length; i++)
		{
			if (players[i].IsPlayer)
			{
				continue;
			}
			Animator[] animators = players[i].player.GetAnimators();
			if (animators == null)
			{
				continue;
			}
			for (int j = 0; j < animators.Length; j++)
			{
				animators[j].speed = 1.0f;
			}
		}
	}

	#endregion

	#region 番の始まりの演出とスキップボタン

	public float GetTurnStartAnimationDispTime()
	{
		TurnStartAnimation animation = TurnStartAnimationOfPlayerPlayer();
		// Returns 0 when the operated player has no production manager or banner, which makes the
		// shot-button wait immediate.
		return (animation != null) ? animation.GetDisplayTimeSeconds() : 0.0f;
	}

	/// <summary>
	/// 「○○の番」の表示。同じ人の表示中に重ねて呼ばれた時は出し直さない。
	/// </summary>
	public void TurnStartAnimation(PlayerKanrenMatomari turnPlayer)
	{
		TurnStartAnimation animation = TurnStartAnimationOfPlayerPlayer();
		if (animation == null || turnPlayer == null)
		{
			return;
		}
		// For example, with a 2-second banner shown at time 10, a call for the same player at 11.5
		// is ignored, but a call at 12 restarts it, and so does a call for another player.
		if (turnPlayer == lastAnnouncedPlayer && Time.time - lastAnnouncedTime < animation.GetDisplayTimeSeconds())
		{
			return;
		}
		lastAnnouncedPlayer = turnPlayer;
		lastAnnouncedTime = Time.time;

		bool playerAlreadyCupIn = Singleton<StageFlowBase>.Instance.PlayerPlayer.IsStageClear;
		// The previous banner is cleared before a new one starts.
		animation.Deactivate();
		if (turnPlayer.IsPlayer)
		{
			animation.StartAnimation(turnPlayer.PlayerName, playerAlreadyCupIn);
		}
		else
		{
			// 顔は対戦相手3人分（配列番号1～3）
			int faceIndex = Mathf.Clamp(turnPlayer.IndexInArray - 1, 0, 2);
			animation.StartNpcAnimation(turnPlayer.PlayerName, turnPlayer.PlayerName, faceIndex, playerAlreadyCupIn);
		}
	}

	/// <summary>
	/// 対戦相手の番の流れの中で、次の人を知らせる。
	/// </summary>
	public void TurnStartAnimationCPU(PlayerKanrenMatomari nextPlayer)
	{
		TurnStartAnimation(nextPlayer);
		// The opponent info shows only for an opponent's turn, and only while the operated player
		// has not holed out.
		SetNpcShotInfoActive(!nextPlayer.IsPlayer && !Singleton<StageFlowBase>.Instance.PlayerPlayer.IsStageClear);
	}

	/// <summary>
	/// delay + additionalDelay 秒後にスキップボタンを出す。それまでは隠しておく。
	/// </summary>
	public void Wait_DelayedSkipButtonShowHide(float delay, float additionalDelay)
	{
		// Any earlier pending show is cancelled, so only the latest delay applies.
		StopDelayedSkipButtonShowHide();
		skipButtonCoroutine = StartCoroutine(DelayedSkipButtonShowHide(delay + additionalDelay));
	}

	public void StopDelayedSkipButtonShowHide()
	{
		if (skipButtonCoroutine != null)
		{
			StopCoroutine(skipButtonCoroutine);
			skipButtonCoroutine = null;
		}
	}

	private IEnumerator DelayedSkipButtonShowHide(float seconds)
	{
		GameObject skipButton = Singleton<IdleGuiManager>.Instance.SkipButton;
		skipButton.SetActive(false);
		yield return new WaitForSeconds(seconds);
		skipButtonCoroutine = null;
		// 自分の番（カップイン前）にはスキップするものがない
		PlayerKanrenMatomari playerPlayer = Singleton<StageFlowBase>.Instance.PlayerPlayer;
		// Visibility is decided from the state when the wait ends, not when it began.
		skipButton.SetActive(!playerPlayer.IsTurnPlayer || playerPlayer.IsStageClear);
	}

	#endregion

	#region ボール位置と表示

	/// <summary>
	/// ボールが動いた。飛んでいる間（isFlying）は打った位置からの距離、止めて置き直した時はカップまでの距離を出す。
	/// </summary>
	public void OnBallPositionChanged(PlayerKanrenMatomari owner, bool isFlying = true)
	{
		Vector3 position = owner.ball.transform.position;
		if (isFlying)
		{
			if (cupDistanceDisplay != null)
			{
				// While the ball flies, the distance is measured horizontally from
				// RetryBallPosition, and height is ignored.
				Vector3 d = position - owner.RetryBallPosition;
				d.y = 0.0f;
				// false selects the display's flight-distance state, whereas SetCupDistance passes
				// true.
				cupDistanceDisplay.SetStateAndDistance(false, d.magnitude);
			}
		}
		else
		{
			SetCupDistance(position);
		}
		// Only the operated player's ball drives the lie display, but the pin-flag poll below runs
		// for every player's ball.
		if (owner.IsPlayer && groundSlope != null)
		{
			groundSlope.OnBallPositionChanged();
		}
		Singleton<StageFlowBase>.Instance.PollDistancePinFlagToBall(position);
	}

	/// <summary>
	/// ホール開始時、打たずにボールを置いた（空ショット）。ティーの上なのでライ表示は初期状態。
	/// </summary>
	public void OnBallPositionChangedEemptiness(PlayerKanrenMatomari owner, Vector3 position)
	{
		SetCupDistance(position);
		if (owner.IsPlayer)
		{
			GroundSlopeInit();
		}
		Singleton<StageFlowBase>.Instance.PollDistancePinFlagToBall(position);
	}

	/// <summary>
	/// OB やリトライで操作する人のボールが元の位置に戻った。
	/// </summary>
	public void OnObBallPositionReset()
	{
		Vector3 position = Singleton<StageFlowBase>.Instance.PlayerPlayer.ball.transform.position;
		SetCupDistance(position);
		Singleton<StageFlowBase>.Instance.PollDistancePinFlagToBall(position);
	}

	public void SetCupDistance(Vector3 ballPosition)
	{
		if (cupDistanceDisplay == null)
		{
			return;
		}
		// Unlike the flight distance, this is the full 3D distance, including the height
		// difference.
		float distance = Vector3.Distance(ballPosition, Singleton<StageFlowBase>.Instance.GoalPosition);
		cupDistanceDisplay.SetStateAndDistance(true, distance);
	}

	/// <summary>
	/// ライ表示を初期状態（ティー）にする。
	/// </summary>
	public void GroundSlopeInit()
	{
		if (groundSlope != null)
		{
			groundSlope.InitGroundSlope();
		}
	}

	/// <summary>
	/// ライ表示を戻し、今のボール位置で出し直す。
	/// </summary>
	public void GroundSlopeReset()
	{
		if (groundSlope != null)
		{
			groundSlope.ResetGroundSlope();
			groundSlope.OnBallPositionChanged();
		}
	}

	#endregion

	#region 予測軌道

	/// <summary>
	/// 今のクラブ・パワー・向き・スピンで予測軌道を引き直し、着弾円と距離表示、拡大グリッドを合わせる。
	/// </summary>
	public void UpdateTrail()
	{
		PlayerKanrenMatomari playerPlayer = Singleton<StageFlowBase>.Instance.PlayerPlayer;
		// A Player set on this object overrides the operated player's own Player. The ball and its
		// mass always come from the operated player.
		Player player = (Player != null) ? Player : playerPlayer.player;
		ShotAreaButton shotArea = Singleton<InGameGUIManager>.Instance.ShotArea;
		if (shotArea != null)
		{
			shotArea.UpdateTrail(true);
		}

		Transform ball = playerPlayer.ball.transform;
		float mass = playerPlayer.ball.GetComponent<Rigidbody>().mass;
		// Dividing by the ball's Rigidbody mass turns the CalcShotPower value into the initial
		// velocity.
		Vector3 initialVelocity = player.CalcShotPower() / mass;
		afterPowerRate = player.ShotPowerRate;
		// Stored in the player's local space so afterInitialVelocity does not depend on which way
		// the player faces.
		afterInitialVelocity = player.transform.InverseTransformDirection(initialVelocity);

		if (debug_BlurParabolaTrail != null && Singleton<DebugManager>.Instance.DebugParams.DebugBlurSimulation)
		{
			debug_BlurParabolaTrail.UpdateTrail(ball.position, player.CalcShotPowerAddBlur() / mass, player.transform.forward, player.transform.right, true);
		}

		ComputeLandingAreaScale();

		ParabolaTrail trail = Singleton<IdleGuiManager>.Instance.GetParabolaTrail();
		if (trail != null)
		{
			if (currentShotDistanceDisplay != null)
			{
				currentShotDistanceDisplay.SetNumber(trail.MigrationLength);
			}
			if (heightDifferenceDisplay != null)
			{
				// The predicted marker's height above the ball, converted from meters to yards.
				heightDifferenceDisplay.SetNumber((trail.CurrentMarkerPosition.y - ball.position.y) * Utility.METER_TO_YARD);
			}
		}
		Singleton<IdleGuiManager>.Instance.SetZoomGridPosition();
	}

	/// <summary>
	/// 予測飛距離とクラブから着弾円の大きさを計算し直す。
	/// </summary>
	public void ComputeLandingAreaScale()
	{
		ParabolaTrail trail = Singleton<IdleGuiManager>.Instance.GetParabolaTrail();
		if (trail == null)
		{
			return;
		}
		PlayerKanrenMatomari playerPlayer = Singleton<StageFlowBase>.Instance.PlayerPlayer;
		ClubSelecter clubSelecter = playerPlayer.clubSelecter;
		Club.Type clubType = clubSelecter.CurrentClubType;

		// Scans every club type from Wood1 up to, but not including, Num for the largest shot
		// angle.
		float maxClubElevationAngle = float.MinValue;
		for (Club.Type type = Club.Type.Wood1; type < Club.Type.Num; type++)
		{
			maxClubElevationAngle = Mathf.Max(maxClubElevationAngle, clubSelecter.GetShotAngle(type));
		}
		float[] clubRollF = trail.GetClubRollF();
		// Clamped so that a club type past the end of the roll table uses the last entry instead
		// of throwing.
		float rollF = clubRollF[Mathf.Clamp((int)clubType, 0, clubRollF.Length - 1)];

		// MigrationLength はヤード、着弾円はメートルで計算する
		trail.GetLandingArea().ComputeCircleScaleScale(trail.MigrationLength / Utility.METER_TO_YARD, rollF,
			clubSelecter.GetShotAngle(clubType), maxClubElevationAngle, playerPlayer.player.ShotPowerRate);
	}

	#endregion

	#region 名前表示とリプレイ

	public void SetOpponentNameBillboards(CameraBillboard[] billboards)
	{
		opponentNameBillboards = (billboards != null) ? billboards : new CameraBillboard[0];
	}

	/// <summary>
	/// 操作する人の画面のカメラが変わった。対戦相手の名前をそのカメラに向ける。
	/// </summary>
	public void OnChangePlayerPlayerCamera_ApplyBillboard(Camera camera)
	{
		for (int i = 0; i < opponentNameBillboards.Length; i++)
		{
			if (opponentNameBillboards[i] != null)
			{
				opponentNameBillboards[i].TargetCamera = camera;
			}
		}
	}

	/// <summary>
	/// リプレイの書き出し先を -1（なし）→ 1 → 2 → -1 と切り替える（デバッグ用）。
	/// </summary>
	public void OnChangeHoleReplayOutputIndex()
	{
		// Any value other than -1 or 1 goes back to -1, so the cycle runs -1, 1, 2, -1 and returns
		// to -1 from any unexpected value.
		switch (HoleReplayDataOutputIndex)
		{
			case -1:
				HoleReplayDataOutputIndex = 1;
				break;
			case 1:
				HoleReplayDataOutputIndex = 2;
				break;
			default:
				HoleReplayDataOutputIndex = -1;
				break;
		}
		Debug.Log("HoleReplayDataOutputIndex = " + HoleReplayDataOutputIndex);
	}

	#endregion

	private void SetNpcShotInfoActive(bool active)
	{
		if (npcShotInfo != null)
		{
			npcShotInfo.SetActive(active);
		}
	}

	private TurnStartAnimation TurnStartAnimationOfPlayerPlayer()
	{
		PlayerKanrenMatomari playerPlayer = Singleton<StageFlowBase>.Instance.PlayerPlayer;
		// Returns null when there is no operated player or no production manager, and callers
		// treat that as having no banner.
		if (playerPlayer == null || playerPlayer.ProductionManager_ == null)
		{
			return null;
		}
		return playerPlayer.ProductionManager_.TurnStartAnimation_;
	}

	private static PlayerKanrenMatomari[] Players()
	{
		StageFlowBase stageFlow = Singleton<StageFlowBase>.Instance;
		return (stageFlow != null) ? stageFlow.PlayerKanrenArray : null;
	}
}
