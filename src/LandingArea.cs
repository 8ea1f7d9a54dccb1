/*
 * Sizes and spins a landing-circle marker and tracks whether it overlaps an object tagged "OB".
 * ComputeCircleScaleScale stores a scale factor through SetControlBlurScaleEffect. Update applies
 * defaultScale times that factor to x and z on every frame and leaves y unchanged.
 */
using System;
using UnityEngine;

/// <summary>
/// 着弾ブラーのエフェクト用inspector
/// </summary>
public class LandingArea : MonoBehaviour
{
	private float controlBlurScaleEffect;
	/// <summary>
	/// ブラーの増殖を良い感じに設定
	/// </summary>
	[HideInInspector]
	[SerializeField]
	private float controlBlurRatioClubAngleScale;


	/// <summary>
	/// ブラー値が小さ目になるように調整
	/// </summary>
	[HideInInspector]
	[SerializeField]
	private float controlBlurRatioClubRollScale;

	/// <summary>
	/// ブラーの野郎を膨らましたり減らしたりする調整
	/// </summary>
	[HideInInspector]
	public float controlBlurRatioClubRollScalePow;
	/// <summary>
	/// 空気抵抗とか考慮させたブラー
	/// </summary>
	[HideInInspector]
	[SerializeField]
	private float controlBlur_To_LandingAreaScale;
	/// <summary>
	/// ランダムでブラーを出すやつ
	/// </summary>
	private float debug_ControlBlurRandomDegrees;

	/// <summary>
	/// These are the two ends of the club-type interpolation in SetControlBlurScaleEffect:
	/// maxDifference for club index 0 and minDifference for index 11.
	/// </summary>
	[SerializeField]
	private float maxDifference, minDifference;

	/// <summary>
	/// defaultで1以下の浮動小数点に設定してくだされ。ほんと。
	/// </summary>
	[SerializeField]
	[HideInInspector]
	private float defaultScale = 0.1f;


	[SerializeField]
	private float circleRotationSpeed;

	/// <summary>
	/// OBエリアに入ってるならtrue
	/// </summary>
	private bool isTriggerEnter = false;

	// Use this for initialization
	void Start()
	{
	}

	/// <summary>
	/// The incoming value only becomes a multiplier after division by
	/// DebugParams.ControlBlurRatioScale. The size comes from club type and shot power. Club index
	/// 0 gives maxDifference and index 11 gives minDifference. For Ironsw, 5 is taken off that
	/// minimum end. Mathf.Lerp clamps t, so indices above 11 act as 11. Power rate 0 then gives 0.6
	/// and rate 1 gives difference, before the result is multiplied by the debug factor.
	/// </summary>
	private void SetControlBlurScaleEffect(float value, float CurrentShotPowerRate)
	{
		var debugNum = value / Singleton<DebugManager>.Instance.DebugParams.ControlBlurRatioScale;
		float adjust = Singleton<StageFlowBase>.Instance.GetCurrentClubType()== global::Club.Type.Ironsw?  -5f : 0;
		var difference = Mathf.Lerp(maxDifference, minDifference+ adjust, (int)Singleton<StageFlowBase>.Instance.GetCurrentClubType()/11f);
		value = Mathf.Lerp(0.6f,difference, CurrentShotPowerRate);
		controlBlurScaleEffect = value;
		controlBlurScaleEffect *= debugNum;
	}

	/// <summary>
	/// 着弾円のスケールを計算する
	/// </summary>
	/// <param name="predictedDistanceMeter">CurrentShotPredictedResult.distance</param>
	public void ComputeCircleScaleScale(float predictedDistanceMeter,
		float thisClubRollF,
		float thisClubElevationAngle,
		float maxClubElevationAngle,
		float CurrentShotPowerRate)
	{
		var stageFlow = Singleton<StageFlowBase>.Instance;
		int clubNum = (int)stageFlow.GetCurrentClubType();
		float resultAngle = -thisClubElevationAngle + maxClubElevationAngle;
		float controlBlurRatioClub_AngleComponent = controlBlurRatioClubAngleScale * resultAngle * predictedDistanceMeter;


		float resultRollF01 = Mathf.Pow(thisClubRollF * 100, controlBlurRatioClubRollScalePow) * 0.01f;
		float controlBlurRatioClub_RollComponent =
			controlBlurRatioClubRollScale *
			resultRollF01 * predictedDistanceMeter;


		// The ratio depends on whether the hole-map guide item is active for the player.
		this.SetControlBlurScaleEffect(Singleton<DebugManager>.Instance.DebugParams.
			ComputeBlurRatio(true, stageFlow.PlayerPlayer.ItemStatus_.HoleMapGuideIsActive),
			CurrentShotPowerRate);
	}

	void Update()
	{
		// Until ComputeCircleScaleScale has run, controlBlurScaleEffect is 0, so x and z are set
		// to 0.
		Vector3 scale = this.transform.localScale;
		scale.x = this.defaultScale * this.controlBlurScaleEffect;
		scale.z = this.defaultScale * this.controlBlurScaleEffect;
		this.transform.localScale = scale;

		// The turn is circleRotationSpeed degrees per frame, not per second, so the spin speed
		// changes with frame rate.
		this.transform.Rotate(0, circleRotationSpeed, 0);

		if (Singleton<IdleGuiManager>.Instance != null
		    && Singleton<IdleGuiManager>.Instance.ShotButton.gameObject.activeInHierarchy
		    && Singleton<DebugManager>.Instance.DebugParams.DebugBlurSimulation)
		{
		}
	}

	public bool IsTriggertEnter { get { return this.isTriggerEnter; } }

	/// <summary>
	/// Stay sets the flag on each physics step of overlap. Leaving any OB collider clears it, even
	/// while another OB collider still overlaps, until the next stay sets it again.
	/// </summary>
	void OnTriggerStay(Collider other)
	{
		if (other.tag == "OB")
		{
			this.isTriggerEnter = true;
		}
	}

	void OnTriggerExit(Collider other)
	{
		if (other.tag == "OB")
		{
			this.isTriggerEnter = false;
		}
	}

}
