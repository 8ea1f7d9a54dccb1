/*
 * Places a follow camera behind one transform and aims it past another, along the camera's own
 * heading. The heading is a yaw angle relative to the parent. Callers set a wanted angle, and
 * LateUpdate eases the current angle toward it at a speed chosen by NowState. It then rebuilds the
 * position and look point from distance, height and a look-ahead that grows with the predicted
 * shot length. UpdateImmediately skips the easing and snaps to the player's base angle.
 */
using UnityEngine;

/// <summary>
/// アイドル中のプレイヤー（操作する人）のカメラ。
/// MoveTarget（プレイヤー）の後ろに付き、LookTarget（ボール）の先、打球の飛ぶ方向を見る。
/// 向きは親基準のヨー角で、ShotAreaButton がドラッグ中に SetWantedAngle_StateWait で指定する。
/// </summary>
public class PlayerCamera : CameraBase
{
	public enum State
	{
		Move,		// ドラッグでカメラを回している
		ShotWait,	// ショット開始から打つまで。動かさない
		Wait,		// アイドル待ち
	}

	[SerializeField]
	private float[] distances = new float[] { 4.0f, 6.5f };	// CameraType ごとのプレイヤーからの距離
	[SerializeField]
	private float[] heights = new float[] { 1.8f, 3.5f };		// CameraType ごとの高さ
	[SerializeField]
	private float lookHeight = 0.5f;
	[SerializeField]
	private float lookAheadRate = 0.1f;	// 予測飛距離(m)に対する注視点の先行き
	[SerializeField]
	private float maxLookAhead = 15.0f;
	[SerializeField]
	private float waitFollowSpeed = 6.0f;	// Wait 中の回転追従（1/秒）
	[SerializeField]
	private float moveFollowSpeed = 20.0f;	// Move 中の回転追従（1/秒）

	private float wantedAngle;
	private float currentAngle;

	/// <summary>
	/// カメラ設定の番号（Game.FirstCameraNo）。距離と高さの組を選ぶ。
	/// </summary>
	public new int CameraType { get; set; }

	public Transform MoveTarget { get; set; }

	public Transform LookTarget { get; set; }

	public State NowState { get; set; }

	/// <summary>
	/// 予測飛距離（ヤード）。ParabolaTrail が毎フレーム書き込む。
	/// </summary>
	public float ShotMigrationLength { get; set; }

	void Awake()
	{
		NowState = State.Wait;
		if (Singleton<StageFlowBase>.Instance != null)
		{
			Singleton<StageFlowBase>.Instance.RegisterPlayerCamera(this);
		}
	}

	/// <summary>
	/// 狙う向き（親基準のヨー角、度）を指定する。
	/// </summary>
	public void SetWantedAngle_StateWait(float angle)
	{
		wantedAngle = angle;
	}

	/// <summary>
	/// 補間せず、プレイヤーの向きに合わせた位置へすぐ移す。
	/// </summary>
	public void UpdateImmediately(bool preJitCompileOnly)
	{
		if (preJitCompileOnly)
		{
			return;
		}
		if (MoveTarget != null)
		{
			Player player = MoveTarget.GetComponent<Player>();
			if (player != null)
			{
				wantedAngle = player.BaseRotateAngle;
			}
		}
		currentAngle = wantedAngle;
		ApplyPose();
	}

	void LateUpdate()
	{
		if (NowState == State.ShotWait)
		{
			return;
		}
		float speed = (NowState == State.Move) ? moveFollowSpeed : waitFollowSpeed;
		// Each frame closes a fixed share of the remaining gap, taking the short way round 360
		// degrees. At 60 fps the share is about 0.1 with speed 6 and about 0.33 with speed 20. A
		// very long frame clamps the share to 1, so the angle never overshoots.
		currentAngle += Mathf.DeltaAngle(currentAngle, wantedAngle) * Mathf.Clamp01(speed * Time.deltaTime);
		ApplyPose();
	}

	private void ApplyPose()
	{
		if (MoveTarget == null || LookTarget == null)
		{
			return;
		}
		int index = Mathf.Clamp(CameraType, 0, distances.Length - 1);
		float parentYaw = (transform.parent != null) ? transform.parent.eulerAngles.y : 0.0f;
		Quaternion yaw = Quaternion.Euler(0.0f, parentYaw + currentAngle, 0.0f);
		Vector3 forward = yaw * Vector3.forward;

		transform.position = MoveTarget.position - forward * distances[index] + Vector3.up * heights[Mathf.Min(index, heights.Length - 1)];

		// 遠くへ飛ばす時ほど先を見る
		float lookAhead = Mathf.Min(ShotMigrationLength * Utility.YARD_TO_METER * lookAheadRate, maxLookAhead);
		// Once the yards are converted, a 100 m prediction puts the look point 10 m beyond the
		// ball, and anything from 150 m on hits the 15 m cap with the default fields.
		Vector3 lookPoint = LookTarget.position + forward * lookAhead + Vector3.up * lookHeight;
		transform.LookAt(lookPoint);
	}
}
