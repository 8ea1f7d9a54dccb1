/*
 * Runs the idle phase between shots. OnStartIdle sets up the shot area and camera from the player,
 * shows the shot button, sets isIdle and draws the predicted trajectory. While idle, Update polls
 * the change flags of the shot area, spin gauge, camera control, club select and player aim,
 * clears each one, and redraws at most once per frame. The end and press handlers clear isIdle and
 * hide the buttons and zoom grid. WaitLiveCamera shows the next opponent, then hands the turn over
 * after a delay.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// ホール内でショットとショットの間（アイドル中）に出すGUIをまとめる。
/// ショットボタンとその待ちカバー、スキップボタン、スタミナゲージ、クラブ選択、拡大グリッド、
/// 予測軌道、カメラ操作ゲージ、対戦相手のモニター表示。
/// アイドル中は毎フレーム ShotAreaButton などの変化を見て、変わった時だけ軌道を引き直す。
/// </summary>
public class IdleGuiManager : Singleton<IdleGuiManager>
{
	[SerializeField]
	private GameObject shotButton;
	[SerializeField]
	private GameObject shotButtonWaitCover;	// 自分の番でない間、ショットボタンを押せなくするカバー
	[SerializeField]
	private GameObject skipButton;
	[SerializeField]
	private GaugeManager staminaGauge;
	[SerializeField]
	private ClubSelect clubSelect;
	[SerializeField]
	private ParabolaTrail parabolaTrail;
	[SerializeField]
	private CameraControlGui cameraControlGui;
	[SerializeField]
	private PutterGridManager putterGridManager;	// 拡大グリッド（ホールマップガイド）
	[SerializeField]
	private float zoomGridYards = 5.0f;				// 拡大グリッドの奥行き（ヤード）
	[SerializeField]
	private UserScore useScore;
	[SerializeField]
	private GameObject monitorUi;					// 対戦相手のプレーを映すモニターの枠
	[SerializeField]
	private GameObject yardDisplay;					// カップまでの距離表示
	[SerializeField]
	private float waitLiveCameraTime = 2.0f;		// 次の対戦相手を映してからショットを始めるまでの秒数

	/// <summary>
	/// Gates Update's polling. The OnStartIdle methods set it, and the end and press handlers clear
	/// it.
	/// </summary>
	private bool isIdle;
	private bool zoomGridActive;
	/// <summary>
	/// The first zoom grid placement configures the grid through OnStartIdleTest; later placements
	/// only move it.
	/// </summary>
	private bool zoomGridConfigured;
	/// <summary>
	/// The last seen BallOrbit.y; Update redraws when it differs.
	/// </summary>
	private float previousBallOrbitY;
	private Coroutine liveCameraCoroutine;

	public GameObject ShotButton { get { return shotButton; } }
	public GameObject ShotButtonWaitCover { get { return shotButtonWaitCover; } }
	public GameObject SkipButton { get { return skipButton; } }
	public GaugeManager StaminaGauge { get { return staminaGauge; } }
	public ClubSelect ClubSelect { get { return clubSelect; } }
	public float WaitLiveCameraTime { get { return waitLiveCameraTime; } }

	/// <summary>
	/// 予測軌道が最初に地面に当たる位置。ParabolaTrail が書き込む。
	/// </summary>
	public Vector3 OneBoundPosition { get; set; }

	public ParabolaTrail GetParabolaTrail()
	{
		return parabolaTrail;
	}

	public CameraControlGui GetCameraControlGui()
	{
		return cameraControlGui;
	}

	public UserScore GetUseScore()
	{
		return useScore;
	}

	/// <summary>
	/// アイドル開始。ショットパワーの初期値（0～1）でショットエリアを合わせ、軌道を引く。
	/// </summary>
	public void OnStartIdle(float shotPowerRate)
	{
		Player player = Singleton<StageFlowBase>.Instance.PlayerPlayer.player;
		ShotAreaButton shotArea = Singleton<InGameGUIManager>.Instance.ShotArea;
		if (shotArea != null)
		{
			shotArea.SetRatio(shotPowerRate, player);
			shotArea.OnStartIdle(player.BaseRotateAngle);
		}
		else
		{
			// Without a shot area the power goes straight to the player, clamped. For example, 1.3
			// becomes 1.
			player.ShotPowerRate = Mathf.Clamp01(shotPowerRate);
		}
		if (parabolaTrail != null)
		{
			parabolaTrail.OnStartIdle();
		}
		PlayerCamera playerCamera = Singleton<StageFlowBase>.Instance.PlayerCamera;
		if (playerCamera != null)
		{
			playerCamera.SetWantedAngle_StateWait(player.BaseRotateAngle);
		}
		SetActiveSafe(shotButton, true);
		// 前のショットで押された状態から戻す
		Button button = shotButton != null ? shotButton.GetComponent<Button>() : null;
		if (button != null)
		{
			button.Reset_();
		}
		// The baseline is recorded before isIdle is set, so the first Update does not see a false
		// change.
		previousBallOrbitY = player.BallOrbit.y;
		isIdle = true;
		// Draws the trajectory right away instead of waiting for a change.
		UpdateParabolaTrail();
	}

	/// <summary>
	/// ボールが止まった時など、アイドル用の表示をしまう。
	/// </summary>
	public void OnEndIdle()
	{
		isIdle = false;
		SetActiveSafe(shotButton, false);
		HideZoomGrid();
	}

	/// <summary>
	/// トライアルボールを戻した後のアイドル再開。クラブと向きはそのまま。
	/// </summary>
	public void OnStartIdle_forTrial()
	{
		Singleton<InGameGUIManager>.Instance.SetVisibleShotArea(true, false);
		SetActiveSafe(shotButton, true);
		isIdle = true;
		UpdateParabolaTrail();
	}

	/// <summary>
	/// トライアルボールの自動ショット開始。
	/// </summary>
	public void OnEndIdle_forTrial()
	{
		isIdle = false;
		SetActiveSafe(shotButton, false);
		Singleton<InGameGUIManager>.Instance.SetVisibleShotArea(false, false);
		if (parabolaTrail != null)
		{
			parabolaTrail.SetEnabled(false, false);
		}
		HideZoomGrid();
	}

	/// <summary>
	/// ショットボタンが押された。ショットの条件を記録してアイドルを抜ける。
	/// </summary>
	public void OnShotButtonPressed(bool preJitCompileOnly)
	{
		// A pre-compile call returns before any state changes.
		if (preJitCompileOnly)
		{
			return;
		}
		isIdle = false;
		Singleton<StageFlowBase>.Instance.PlayerPlayer.player.StoreShotParams_OnShotButtonPressed();
		Singleton<StageFlowBase>.Instance.PlayerPlayer.player.StartShot(false);	// スイング開始（インパクトは Player.FixedUpdate）
		SetActiveSafe(shotButton, false);
		SetActiveSafe(skipButton, false);
		HideZoomGrid();
	}

	/// <summary>
	/// スピンゲージを閉じた。スピンが変わったので軌道を引き直す。
	/// </summary>
	public void OnSpinEndButtonPressed()
	{
		SpinGaugeManager spinGauge = Singleton<SpinGaugeManager>.Instance;
		if (spinGauge != null)
		{
			spinGauge.SetVisible(false);
		}
		UpdateParabolaTrail();
	}

	public void UpdateParabolaTrail()
	{
		Singleton<DependencyProc>.Instance.UpdateTrail();
	}

	/// <summary>
	/// 対戦相手のプレーを映すモニターの表示切替。
	/// </summary>
	public void SwitchMonitorUiActive(bool active)
	{
		SetActiveSafe(monitorUi, active);
		Singleton<InGameGUIManager>.Instance.SetMonitorGuiCameraActive(active);
	}

	/// <summary>
	/// カップまでの距離表示を出し直す。
	/// </summary>
	public void ActiveYard()
	{
		SetActiveSafe(yardDisplay, true);
		Singleton<DependencyProc>.Instance.SetCupDistance(Singleton<StageFlowBase>.Instance.PlayerPlayer.ball.transform.position);
	}

	/// <summary>
	/// 次に打つ対戦相手をしばらく映してから、その人の番にする。
	/// </summary>
	public void WaitLiveCamera()
	{
		// Stopping the earlier wait keeps only one handover pending and restarts the delay.
		if (liveCameraCoroutine != null)
		{
			StopCoroutine(liveCameraCoroutine);
		}
		liveCameraCoroutine = StartCoroutine(WaitLiveCameraCoroutine());
	}

	private IEnumerator WaitLiveCameraCoroutine()
	{
		DependencyProc dependencyProc = Singleton<DependencyProc>.Instance;
		PlayerKanrenMatomari nextPlayer = dependencyProc.SearchNextPlayer(Singleton<StageFlowBase>.Instance.PlayerKanrenArray);
		// Only an NPC next player is initialized and gets the skip button scheduled for 1.1× the
		// wait. For example, a 2 s wait gives 2.2 s, which outlasts the handover.
		if (nextPlayer.IsPlayer == false)
		{
			nextPlayer.InitNpcNpc();
			dependencyProc.Wait_DelayedSkipButtonShowHide(0.0f, waitLiveCameraTime * 1.1f);
		}
		dependencyProc.TurnStartAnimationCPU(nextPlayer);

		yield return new WaitForSeconds(waitLiveCameraTime);

		// Cleared before the handover, so a WaitLiveCamera triggered from there does not stop a
		// finished coroutine.
		liveCameraCoroutine = null;
		// LatestAddressedPlayer is read after the wait, not when the wait starts.
		dependencyProc.IdleNextPlayer(dependencyProc.LatestAddressedPlayer, nextPlayer);
	}

	/// <summary>
	/// 拡大グリッド（ホールマップガイド）の表示切替。
	/// </summary>
	public void SetZoomGridActive(bool active)
	{
		zoomGridActive = active;
		if (active)
		{
			SetZoomGridPosition();
		}
		else
		{
			HideZoomGrid();
		}
	}

	public void Debug_SetZoomGridActive(bool active)
	{
		// The debug flag holds the inverse of the visibility.
		Singleton<DebugManager>.Instance.DebugParams.DisableGrid = !active;
		SetZoomGridActive(active);
	}

	/// <summary>
	/// 拡大グリッドを予測落下地点に置き、打つ方向に向ける。
	/// </summary>
	public void SetZoomGridPosition()
	{
		// Does nothing unless the grid is enabled and both the grid and the trajectory are
		// assigned.
		if (!zoomGridActive || putterGridManager == null || parabolaTrail == null)
		{
			return;
		}
		Transform player = Singleton<StageFlowBase>.Instance.PlayerPlayer.player.transform;
		Vector3 markerPosition = parabolaTrail.CurrentMarkerPosition;
		putterGridManager.HeightGridInstantiaterSetActive(true);
		if (!zoomGridConfigured)
		{
			// The first placement uses the player's yaw and zoomGridYards of depth.
			putterGridManager.OnStartIdleTest(markerPosition, player.eulerAngles.y, zoomGridYards);
			zoomGridConfigured = true;
		}
		putterGridManager.GetHeightGridInstantiater().UpdateZoomGridPosition(markerPosition, player.forward);
	}

	void Update()
	{
		if (!isIdle)
		{
			return;
		}
		PlayerKanrenMatomari playerPlayer = Singleton<StageFlowBase>.Instance.PlayerPlayer;
		if (playerPlayer == null || playerPlayer.player == null)
		{
			return;
		}
		Player player = playerPlayer.player;
		bool changed = false;

		ShotAreaButton shotArea = Singleton<InGameGUIManager>.Instance.ShotArea;
		if (shotArea != null)
		{
			// Execute runs every idle frame so that input is handled before the power change is
			// checked.
			shotArea.Execute();
			if (shotArea.ShotPowerRateIsChanged())
			{
				player.ShotPowerRate = shotArea.CurrentShotPowerRate;
				// Updating the previous value stops the same change from being counted again next
				// frame.
				shotArea.UpdatePreviousShotPowerRate();
				changed = true;
			}
		}

		SpinGaugeManager spinGauge = Singleton<SpinGaugeManager>.Instance;
		if (spinGauge != null)
		{
			spinGauge.Interpolation();
			if (spinGauge.UiSpinHasChanged())
			{
				spinGauge.UpdatePreviousUiSpinRatio();
				changed = true;
			}
		}

		if (cameraControlGui != null && cameraControlGui.RatioHasChanged)
		{
			cameraControlGui.RatioHasChanged = false;
			changed = true;
		}

		if (clubSelect != null && clubSelect.ClubHasChanged)
		{
			clubSelect.ClubHasChanged = false;
			changed = true;
		}

		if (player.AngleHasChanged || player.BallOrbit.y != previousBallOrbitY)
		{
			// The angle flag is cleared here, so each aim change triggers exactly one redraw.
			player.AngleHasChanged = false;
			previousBallOrbitY = player.BallOrbit.y;
			changed = true;
		}

		// Several changes in one frame still cause only one redraw.
		if (changed)
		{
			UpdateParabolaTrail();
		}
	}

	private void HideZoomGrid()
	{
		if (putterGridManager != null)
		{
			putterGridManager.HeightGridInstantiaterSetActive(false);
		}
	}

	private static void SetActiveSafe(GameObject target, bool active)
	{
		if (target != null)
		{
			target.SetActive(active);
		}
	}
}
