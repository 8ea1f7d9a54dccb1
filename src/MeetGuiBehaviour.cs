/*
 * Runs a timing gauge in which a club icon slides across a bar, and the X position where the
 * impact happens decides the shot's meet level. Initialize caches the parts of the nice and
 * perfect bars in two BarPartsPack values, sizes them through SelectBarSize and ConfigureBarSize,
 * and places the cursor and effects. StartControl arms the button and effects. Each Update then
 * waits ComputeWaitTime before starting the icon, forces an impact once the icon passes a marker,
 * and consumes button presses buffered by OnImpactButtonDown. OnImpactButtonDown_InFixed runs its
 * judgement once per control, guarded by buttonActionDone. It sets spin, blur, the power
 * coefficient and stamina, and UpdateUiDeleteTimer later resets the gauge and raises
 * ImpactExecuted.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class MeetGuiBehaviour : Singleton<MeetGuiBehaviour>
{
	/// <summary>
	/// Inside-part X scales for the left and right halves of each bar; SelectBarSize reads the nice
	/// and perfect pairs from NORMAL_SCALE or UPGRADED_SCALE and adds or subtracts the impact bias
	/// before applying them.
	/// </summary>
	[System.Serializable]
	public struct MeetGaugeBarScale
	{
		public float missShotBarScaleLeft;
		public float missShotBarScaleRight;

		public float niceShotBarScaleLeft;
		public float niceShotBarScaleRight;

		public float perfectShotBarScaleLeft;
		public float perfectShotBarScaleRight;

		public MeetGaugeBarScale(float missShotBarScaleLeft,
		                         float missShotBarScaleRight,
		                         float niceShotBarScaleLeft,
		                         float niceShotBarScaleRight,
		                         float perfectShotBarScaleLeft,
		                         float perfectShotBarScaleRight)
		{
			this.missShotBarScaleLeft = missShotBarScaleLeft;
			this.missShotBarScaleRight = missShotBarScaleRight;

			this.niceShotBarScaleLeft = niceShotBarScaleLeft;
			this.niceShotBarScaleRight = niceShotBarScaleRight;

			this.perfectShotBarScaleLeft = perfectShotBarScaleLeft;
			this.perfectShotBarScaleRight = perfectShotBarScaleRight;
		}
	}

	/// <summary>
	/// Caches the four named children of one gauge bar plus the box colliders of the two inside
	/// halves, whose bounds widths decide where the side walls go. Being a struct, copies still
	/// reference the same GameObjects, so transform edits through any copy move the same objects.
	/// </summary>
	private struct BarPartsPack
	{
		public GameObject barInsideL;
		public GameObject barInsideR;
		public BoxCollider barInsideLCollider;
		public BoxCollider barInsideRCollider;
		public GameObject barLeftSide;
		public GameObject barRightSide;

		/// <summary>
		/// Each of the four names must exist as a direct child of parent; a missing one leaves
		/// FindChild with nothing, and reading its gameObject then fails.
		/// </summary>
		public void Initialize(GameObject parent)
		{
			barInsideL = parent.transform.FindChild("Inside:L").gameObject;
			barInsideR = parent.transform.FindChild("Inside:R").gameObject;
			barLeftSide = parent.transform.FindChild("LeftSide").gameObject;
			barRightSide = parent.transform.FindChild("RightSide").gameObject;

			barInsideLCollider = barInsideL.GetComponent<BoxCollider>();
			barInsideRCollider = barInsideR.GetComponent<BoxCollider>();
		}

		/// <summary>
		/// Copies each of src's four part transforms onto this pack's matching part through the
		/// CopyFrom extension; SetActivePerfectPotion uses it to start the perfect bar as a
		/// duplicate of the nice bar.
		/// </summary>
		public void CopyFrom(BarPartsPack src)
		{
			barInsideL.transform.CopyFrom(src.barInsideL.transform);
			barInsideR.transform.CopyFrom(src.barInsideR.transform);
			barLeftSide.transform.CopyFrom(src.barLeftSide.transform);
			barRightSide.transform.CopyFrom(src.barRightSide.transform);
		}
	}

	/// <summary>
	/// Order matches barComponentNames, so casting a part to int indexes the name list and a loop
	/// index casts back to a part; GetHitCursorContactBarPart returns null rather than Invalid when
	/// nothing is hit.
	/// </summary>
	public enum GaugeParts
	{
		InsideL,
		InsideR,
		LeftSide,
		RightSide,
		Invalid,
	}

	/// <summary>
	/// The integer value of a level indexes the MeetHoseiTable ranges in GetMeetCoefficient and the
	/// BlurHoseiTable rangeTables, so this order must match those tables.
	/// </summary>
	public enum MeetLevels
	{
		PERFECT_SHOT,
		NICE_SHOT,
		GOOD_SHOT,
		MISS,
		NUM,
	}

	/// <summary>
	/// Fallbacks used by SelectBarSize when the serialized coefficients are zero or negative; each
	/// is multiplied by the summed impact ability to get the bar scale bias.
	/// </summary>
	private const float defaultNiceShotbarCoeff = 0.04f;
	private const float defaultPerfectShotbarCoeff = 0.06f;

	// スイングアニメーションのインパクトフレーム
	public const int swingAnimationImpactFrame = 35;

	/// <summary>
	/// Multiplied by the horizontal resolution scale in ScaleBias to give SCALED_BIAS.
	/// </summary>
	private const float BIAS = 6f;

	[SerializeField] private float leftRatio;
	/// <summary>
	/// Gauge center in reference units; multiplied by resolutionScaleX it becomes the world X at
	/// which both inside halves are anchored and the dividing line for the back-spin blur choice.
	/// </summary>
	[SerializeField] private float centerX;
	[SerializeField] private GameObject clubIcon;

	[SerializeField] private GameObject impactButton;
	[SerializeField] private GameObject hitCursor = null;

	[SerializeField] private GameObject meetGauge_MissShotBar;
	[SerializeField] private GameObject meetGauge_GoodShotBar;
	[SerializeField] private GameObject meetGauge_NiceShotBar;
	[SerializeField] private GameObject meetGauge_PerfectShotBar;

	[SerializeField] private GameObject hitEffect_ShockWave;
	[SerializeField] private GameObject hitEffect_ClubLuminescence;

	/// クラブアイコンの中心からショックウエーブの中心は何倍のクラブアイコンx軸の距離を離す
	[SerializeField] private float DISTANCE_X_CLUB_ICON_TO_SHOCK_WAVE;

	/// <summary>
	/// Reset_ destroys the live impact button and instantiates this prefab in its place, so the
	/// button starts each round from the prefab's state.
	/// </summary>
	[SerializeField] private GameObject impactButtonPrefab;

	/// 基準値
	[SerializeField] private MeetGaugeBarScale NORMAL_SCALE;

	/// 強化時値
	[SerializeField] private MeetGaugeBarScale UPGRADED_SCALE;

	/// <summary>
	/// Serialized widths per ability point; SelectBarSize overwrites a non-positive value with the
	/// default, and that replacement stays in the field.
	/// </summary>
	[SerializeField] private float niceShotbarCoeff;
	[SerializeField] private float perfectShotbarCoeff;
	/// <summary>
	/// Latch set by the first impact of a control; it blocks any second judgement, stops the
	/// forced-impact poll and enables the UI delete timer. Only StartControl clears it.
	/// </summary>
	private bool buttonActionDone = false;
	/// クラブアイコンの再生が始まった
	private bool clubIconStarted = false;
	private MeetLevels meetLevel;
	/// <summary>
	/// Result of GetMeetCoefficient; handed to the player as MeetPowerCoefficient and shown in the
	/// debug GUI.
	/// </summary>
	private float powerCoefficient;
	/// <summary>
	/// Shock wave auto-scaler cached by Initialize; its Scale.x converts the shock wave offset and
	/// the random hit jitter into world units, so Initialize must run before any impact.
	/// </summary>
	private AutoScaleSpriteXY ass;

	/// BarのgameObjectの配列 = [Inside:L, Inside:R, LeftSide, RightSide]
	private ReadOnlyCollection<string> barComponentNames = System.Array.AsReadOnly(new string[] { "Inside:L", "Inside:R", "LeftSide", "RightSide" });
	/// <summary>
	/// Indexed by the integer value of the club's OomakanaBunrui, so each array needs an entry for
	/// every category from Wood to Iron.
	/// </summary>
	[SerializeField] private RangeF[] absSideSpinInfluenceCoeffs;
	[SerializeField] private RangeF[] absTopSpinInfluenceCoeffs;
	/// <summary>
	/// PointCorrection replaces a non-positive value with 10 before using it as an offset.
	/// </summary>
	[SerializeField] private float barCorrection = 0;
	[SerializeField] private tk2dSprite perfectLine = null;
	/// <summary>
	/// World-per-reference-unit X factor set by Initialize (and every frame in unit-test mode);
	/// until then it is 0 and every scaled position collapses to 0.
	/// </summary>
	private float resolutionScaleX;

	/// Meet結果が確定した
	public bool shotFlag = false;

	private LerpAnimation clubIconAnimation;
	private AutoScaleSpriteXY clubIconAutoScale;

	/// <summary>
	/// Rebuilt by Initialize; SelectBarSize, ConfigureBarSize and
	/// PerfectShotNoMannnakaHaGaugeNoDonoatariKa all read these, so they need Initialize first.
	/// </summary>
	private BarPartsPack niceShotBarPartsPack;
	private BarPartsPack perfectShotBarPartsPack;

	/// <summary>
	/// Counts WaitForClubIconStart calls; StartControl sets it back to 0.
	/// </summary>
	private int currentFrame;
	/// <summary>
	/// Seconds accumulated toward the club icon start; InitWaitForCurrentTime and a successful
	/// start reset it, while StartControl and Reset_ leave it as is.
	/// </summary>
	private float currentTime;
	private float SCALED_BIAS;
	private bool unitTestInitializedFlag = false;

	/// <summary>
	/// Flipped by the debug GUI; when true the club icon animation is stopped at the moment of
	/// impact.
	/// </summary>
	private bool stopClubIconOnImpact;

	[SerializeField] private float uiDeleteTime;
	/// <summary>
	/// Seconds since the impact, counted only while buttonActionDone is true; reaching uiDeleteTime
	/// tears the gauge down.
	/// </summary>
	private float uiDeleteTimer;

	/// <summary>
	/// Set by the button event and read in Update; it is not cleared after use, but the
	/// buttonActionDone latch turns the repeated calls into no-ops until StartControl clears both.
	/// </summary>
	private bool impactButtonInput_InUpdate;
	private bool debug_hitCursorIsRight;

	/// <summary>
	/// Its world X, multiplied again by resolutionScaleX, is the threshold past which
	/// PollClubIconPositionIsOver forces an impact.
	/// </summary>
	[SerializeField] private Transform clubIconForceShotPosition;
	[SerializeField] private ImpactAbilityPoint_HabaTyouseiTestYou impactAbilityPoint_HabaTyouseiTestYou;

	/// <summary>
	/// Clears ImpactExecuted on the singleton instance so code polling it does not see a true left
	/// from an earlier shot.
	/// </summary>
	private void Awake()
	{
		Instance.ImpactExecuted = false;
	}

	// Use this for initialization
	void Start()
	{
	}

	public MeetLevels MeetLevel
	{
		get
		{
			return meetLevel;
		}
		set
		{
			meetLevel = value;
		}
	}

	public void InitSingleton()
	{
	}

	/// <summary>
	/// Each call adds another subscription to the current button; Reset_ subscribes its newly
	/// instantiated button on its own.
	/// </summary>
	public void SetButtonEvent()
	{
		impactButton.GetComponent<Button>().ButtonPressedEvent += OnImpactButtonDown;
	}

	/// <summary>
	/// Gets the meet coefficient.
	/// </summary>
	/// <param name="isPatter">パター用の係数を知りたい場合はtrue</param>
	/// <param name="meetLevel">係数を知りたいMeetのレベル</param>
	public float GetMeetCoefficient(bool isPatter, MeetLevels meetLevel, bool preJitCompileOnly)
	{
		// ミート補正テーブル
		var meetHoseiTable = gameObject.GetComponent<MeetHoseiTable>();

		RangeF[] table;
		if (isPatter)
		{
			table = meetHoseiTable.GetPutterMeetHoseiTable();
		}
		else
		{
			table = meetHoseiTable.GetPutterIgaiMeetHoseiTable();
		}

		int index = (int)meetLevel;
		if (0 <= index && index < table.Length)
		{
			float retVal = 0f;

			RangeF range = table[index];
			if (range.max == 1 && range.min == 1)
			{
				return retVal = range.max;
			}

			retVal = UnityEngine.Random.Range(range.min, range.max);
			return retVal;
		}
		else
		{
			Debug.LogError("どのミートのレベルにも属していません");
			return -1;
		}
	}
	
	/// <summary>
	/// Completion callback registered on both hit effects; it deactivates whichever object finished
	/// its clip.
	/// </summary>
	public void ShockWaveEffectCompleteDelegate(tk2dSpriteAnimator sprite, tk2dSpriteAnimationClip clip)
	{
		GameObject go = sprite.gameObject;
		go.SetActive(false);
	}

	/// <summary>
	/// Assigns rather than adds the completion callback, so any earlier handler on that animator is
	/// replaced, then plays and rescales the sprite.
	/// </summary>
	private void StartAnimatableObject(GameObject animatableObject)
	{
		tk2dSpriteAnimator animator = animatableObject.GetComponent<tk2dSpriteAnimator>();
		animator.AnimationCompleted = ShockWaveEffectCompleteDelegate;
		animator.Play();
		AutoScaleSpriteXY ass = animatableObject.GetComponent<AutoScaleSpriteXY>();
		ass.Scaling();
	}

	/// <summary>
	/// バーの大きさを決める
	/// なんか位置もずれるぞ
	/// </summary>
	private void SelectBarSize(bool isUpgrade)
	{
		niceShotbarCoeff = (niceShotbarCoeff <= 0) ? defaultNiceShotbarCoeff : niceShotbarCoeff;
		perfectShotbarCoeff = (perfectShotbarCoeff <= 0) ? defaultPerfectShotbarCoeff : perfectShotbarCoeff;

		MeetGaugeBarScale selectedBarScale = default(MeetGaugeBarScale);
		if (isUpgrade)
		{
			selectedBarScale = UPGRADED_SCALE;
		}
		else
		{
			selectedBarScale = NORMAL_SCALE;
		}

		// Index 0 of the parts currently worn for the player's gender is the id looked up in
		// ClubSetHoseiTable.
		int currentWearHead = Game.Instance.OwnedItemsData.GetCurrentWearParts(StageFlowBase.Instance.PlayerPlayer.player.Gender_)[0];

		ClubSetHosei clubSetHosei = ClubSetHoseiTable.Instance.GetClubSetHosei(currentWearHead);

		int hosei = Game.Instance.PlayerData.AbilityImpact + clubSetHosei.GetImpactHosei();
		float coeff_nice = niceShotbarCoeff;

		float impactBias = (hosei * coeff_nice);

		// Both bar parents go back to X 0 first, so MerikomiZurasi measures the overlap from an
		// unshifted bar instead of one already moved by an earlier call.
		niceShotBarPartsPack.barRightSide.transform.parent.SetPositionX(0);
		perfectShotBarPartsPack.barRightSide.transform.parent.SetPositionX(0);

		// ナイスショットバーの幅の変更
		ConfigureBarSize(ref niceShotBarPartsPack,
			selectedBarScale.niceShotBarScaleLeft + impactBias,
			selectedBarScale.niceShotBarScaleRight - impactBias);

		// Same ability total as for the nice bar; only the coefficient changes to the perfect one.
		hosei = Game.Instance.PlayerData.AbilityImpact + clubSetHosei.GetImpactHosei();
		coeff_nice = perfectShotbarCoeff;

		impactBias = (hosei * coeff_nice);

		// パーフェクトショットバーの幅の変更
		ConfigureBarSize(ref perfectShotBarPartsPack, selectedBarScale.perfectShotBarScaleLeft + impactBias,
											selectedBarScale.perfectShotBarScaleRight - impactBias);

		// ゲージがインパクトボタンと重なっていたら、ゲージを左にずらす
		float impactButtonLeftSideX = GetImpactButtonLeftSideX();
		// Each bar is pushed left separately, so the two bars can end up with different shifts.
		MerikomiZurasi(niceShotBarPartsPack.barRightSide, impactButtonLeftSideX);
		MerikomiZurasi(perfectShotBarPartsPack.barRightSide, impactButtonLeftSideX);


		//ナイスバーとパーフェクトバーの中央線を、バー中央線に合わせる
		Vector3 perfectLinePos = perfectLine.transform.position;
		// Midpoint of the perfect bar's two walls, (R − L) / 2 + L; with L = −100 and R = 60 this
		// gives −20, where the perfect line is placed.
		float center = perfectShotBarPartsPack.barRightSide.transform.position.x;
		center = (center - perfectShotBarPartsPack.barLeftSide.transform.position.x) / 2
			+ perfectShotBarPartsPack.barLeftSide.transform.position.x;
		perfectLinePos.x = center;
		perfectLine.transform.position = perfectLinePos;
	}

	/// <summary>
	/// Overlap is the right wall's X beyond the button threshold. With the wall at 420 and the
	/// threshold at 400, delta is 20, and the bar's parent gets SetPositionX(−20) after
	/// SelectBarSize had given it 0.
	/// </summary>
	private void MerikomiZurasi(GameObject barRightSide, float impactButtonLeftSideX)
	{
		float barRightSideX = barRightSide.transform.position.x;

		if (barRightSideX > impactButtonLeftSideX)
		{
			float delta = barRightSideX - impactButtonLeftSideX;
			barRightSide.transform.parent.SetPositionX(-delta);
		}
	}

	/// <summary>
	/// Threshold is the button collider's left bound plus 10 scaled units, so a bar may overlap the
	/// button by up to 10 units before it is shifted.
	/// </summary>
	private float GetImpactButtonLeftSideX()
	{
		BoxCollider impactButonCollider = impactButton.GetComponent<BoxCollider>();
		float impactButtonLeftSideX = impactButonCollider.bounds.min.x + resolutionScaleX * 10;
		return impactButtonLeftSideX;
	}


	/// <summary>
	/// Debug path, also fired by holding P, that sizes the nice bar from the debug maximum impact
	/// ability and derives the perfect bar from it. Turning it off rebuilds the normal sizes
	/// through Initialize.
	/// </summary>
	public void SetActivePerfectPotion(bool active)
	{

		if (active)
		{
			// Activated while sizing because Unity reports empty collider bounds for inactive
			// objects, and ConfigureBarSize and PutRightSide place walls from those bounds.
			gameObject.SetActive(true);

			MeetGaugeBarScale selectedBarScale = NORMAL_SCALE;

			int hosei = DebugManager.Instance.DebugParams.maxImpactAbilityPoint;
			float coeff_nice = DebugManager.Instance.DebugParams.impactAbilityPointCoeff;

			float impactBias = (hosei * coeff_nice);

			niceShotBarPartsPack.barRightSide.transform.parent.SetPositionX(0);

			// ナイスショットバーの幅の変更
			ConfigureBarSize(ref niceShotBarPartsPack,
				selectedBarScale.niceShotBarScaleLeft + impactBias,
				selectedBarScale.niceShotBarScaleRight - impactBias);

			float impactButtonLeftSideX = GetImpactButtonLeftSideX();
			MerikomiZurasi(niceShotBarPartsPack.barRightSide, impactButtonLeftSideX);

			// The perfect bar starts as an exact copy of the nice bar; the Inside:R X scale is
			// then reduced by 10 (say 40 to 30) and the right wall re-placed, so only its right
			// half is shorter.
			perfectShotBarPartsPack.CopyFrom(niceShotBarPartsPack);
			float barRightNearPixel = 10;
			float perfectShotBarScaleLeft = perfectShotBarPartsPack.barInsideR.transform.localScale.x - barRightNearPixel;

			// パーフェクトショットバーの幅の変更
			perfectShotBarPartsPack.barInsideR.transform.SetLocalScaleX(perfectShotBarScaleLeft);
			PutRightSide(perfectShotBarPartsPack);

			gameObject.SetActive(false);

			//ナイスバーとパーフェクトバーの中央線を、バー中央線に合わせる
			Vector3 perfectLinePos = perfectLine.transform.position;
			float center = perfectShotBarPartsPack.barRightSide.transform.position.x;
			center = (center - perfectShotBarPartsPack.barLeftSide.transform.position.x) / 2
				+ perfectShotBarPartsPack.barLeftSide.transform.position.x;
			perfectLinePos.x = center;
			perfectLine.transform.position = perfectLinePos;
		}
		else
		{
			Initialize();
		}
	}

	/// <summary>
	/// Order matters: the object is activated so collider bounds are valid, the resolution scale is
	/// read before any scaled position, the packs are built before SelectBarSize uses them, and
	/// everything is hidden again at the end.
	/// </summary>
	public void Initialize()
	{
		gameObject.SetActive(true);

		resolutionScaleX = Utility.GetResolutionScale().x;
		ScaleBias();

		{
			{
				niceShotBarPartsPack = new BarPartsPack();
				niceShotBarPartsPack.Initialize(meetGauge_NiceShotBar);
			}
			{
				perfectShotBarPartsPack = new BarPartsPack();
				perfectShotBarPartsPack.Initialize(meetGauge_PerfectShotBar);
			}
			SelectBarSize(false);
		}
		clubIconStarted = false;

		// 動くクラブアイコンの初期化
		clubIconAnimation = clubIcon.GetComponent<LerpAnimation>();
		clubIconAutoScale = clubIcon.GetComponent<AutoScaleSpriteXY>();
		clubIconAutoScale.Scaling();
		hitCursor.GetComponent<AutoScaleSpriteXY>().Scaling();
		hitCursor.SetActive(false);

		hitEffect_ShockWave.GetComponent<AutoScaleSpriteXY>().Scaling();
		ass = hitEffect_ShockWave.GetComponent<AutoScaleSpriteXY>();

		// The cursor and both effects are first placed at the icon's current X, with the shock
		// wave offset by its scale times DISTANCE_X_CLUB_ICON_TO_SHOCK_WAVE, and then hidden.
		float hitEffectPosX = clubIcon.transform.position.x;
		ShowHitCursor(hitEffectPosX);

		ShowHitEffect(hitEffect_ShockWave, hitEffectPosX + ass.Scale.x * DISTANCE_X_CLUB_ICON_TO_SHOCK_WAVE);
		ShowHitEffect(hitEffect_ClubLuminescence, hitEffectPosX);
		hitEffect_ShockWave.SetActive(false);
		hitEffect_ClubLuminescence.SetActive(false);


		gameObject.SetActive(false);
		{
			int n;

			// The result and modCount are discarded; only the call itself is made here.
			HitCursorIsInBar(meetGauge_PerfectShotBar, 0, out n);
		}
		hitCursor.SetActive(false);

		SpinGaugeManager spinGaugeManager = SpinGaugeManager.Instance;
		StageFlowBase stageFlow = StageFlowBase.Instance;
		BlurHoseiTable blurHoseiTable = BlurHoseiTable.Instance;
		InGameGUIManager inGameGui = InGameGUIManager.Instance;
		Game game = Game.Instance;
	}

	/// <summary>
	/// バーの左右の大きさと位置、左右の壁の位置を決める
	/// </summary>
	private void ConfigureBarSize(ref BarPartsPack barPartsPack, float barInsideScaleLeft, float barInsideScaleRight)
	{
		float centerBar = centerX * resolutionScaleX;
		float leftSidePositionX = 0 * resolutionScaleX;

		bool isActive = gameObject.activeInHierarchy;
		bool isSelfActive = gameObject.activeSelf;

		//左の大きさを決める
		GameObject barInsideL = barPartsPack.barInsideL;
		Vector3 scale = barInsideL.transform.localScale;
		scale.x = barInsideScaleLeft;
		barInsideL.transform.localScale = scale;

		//左位置を決める
		Vector3 position = barInsideL.transform.position;
		position.x = centerBar;
		barInsideL.transform.position = position;

		//右の大きさを決める
		GameObject barInsideR = barPartsPack.barInsideR;
		scale = barInsideR.transform.localScale;
		scale.x = barInsideScaleRight;
		barInsideR.transform.localScale = scale;

		//右の位置を決める
		position = barInsideR.transform.position;
		position.x = centerBar;
		barInsideR.transform.position = position;

		PutRightSide(barPartsPack);

		//左の壁を決める
		float barLeftSideX = -(barPartsPack.barInsideLCollider.bounds.size.x);
		GameObject barLeftSide = barPartsPack.barLeftSide;
		position = barLeftSide.transform.position;
		position.x = barLeftSideX + centerBar;
		barLeftSide.transform.position = position;
	}

	/// <summary>
	/// Also used alone after a scale change, because the right wall position depends only on the
	/// current Inside:R bounds width and the scaled center.
	/// </summary>
	private void PutRightSide(BarPartsPack barPartsPack)
	{
		float centerBar = centerX * resolutionScaleX;
		float barInsideRBoundsSizeX = (barPartsPack.barInsideRCollider.bounds.size.x);

		//右の壁を決める
		GameObject barRightSide = barPartsPack.barRightSide;
		var position = barRightSide.transform.position;
		position.x = barInsideRBoundsSizeX + centerBar;
		barRightSide.transform.position = position;
	}

	/// <summary>
	/// Must run after resolutionScaleX is set, as Initialize does.
	/// </summary>
	private void ScaleBias()
	{
		SCALED_BIAS = BIAS * resolutionScaleX;
	}

	/// <summary>
	/// Computes −4r(s + 1) for resolution scale r and inside scale s; r = 1.5 and s = 2 give −18.
	/// </summary>
	private float BarLeftSidePositionXEquation(float insideScale)
	{
		float resolutionX = this.resolutionScaleX;

		float barLeftSidePositionX = -4 * resolutionX * insideScale + -4 * resolutionX;
		return barLeftSidePositionX;
	}

	/// <summary>
	/// Update returns before any gauge logic until this is true; StartControl sets it and Reset_
	/// clears it.
	/// </summary>
	public bool ControlStarted
	{
		get;
		set;
	}

	/// <summary>
	/// Clears the per-shot latches and frame count, shows the button and plays both hit effects.
	/// With preJitCompileOnly the same path runs and then the four saved fields and the button's
	/// active state are written back; the effect animations already started are left running.
	/// </summary>
	public void StartControl(bool preJitCompileOnly)
	{
		// preJitCompile用の現在値コピー
		bool startFlag = this.ControlStarted;
		bool buttonActionDone = this.buttonActionDone;
		bool impactButtonInput_InUpdate = this.impactButtonInput_InUpdate;
		int currentFrame = this.currentFrame;
		bool activeSelf = impactButton.activeInHierarchy;
		// ここまで

		this.ControlStarted = true;

		this.buttonActionDone = false;
		this.impactButtonInput_InUpdate = false;
		this.currentFrame = 0;

		impactButton.SetActive(true);

		StartAnimatableObject(hitEffect_ShockWave);
		StartAnimatableObject(hitEffect_ClubLuminescence);

		if (preJitCompileOnly)
		{
			// preJit用の値戻し
			this.ControlStarted = startFlag;
			this.buttonActionDone = buttonActionDone;
			this.impactButtonInput_InUpdate = impactButtonInput_InUpdate;
			this.currentFrame = currentFrame;
			impactButton.SetActive(activeSelf);
			// ここまで
		}
	}

	/// <summary>
	/// クラブアイコンの始点から目標座標までの距離に対する、
	/// 始点からパーフェクトショットバー左側までの距離の割合
	/// </summary>
	private float PerfectShotNoMannnakaHaGaugeNoDonoatariKa()
	{
		GameObject perfectShotBarLeftSide = perfectShotBarPartsPack.barInsideL;
		float perfectShotBarLeftSideX = perfectShotBarLeftSide.transform.position.x;

		var clubIconStartPointX = clubIconAnimation.StartPosition.x;
		var impactButtonLeftSideX = clubIconAnimation.GetScaledTargetPosition().x;

		float bunbo = impactButtonLeftSideX - clubIconStartPointX;
		float bunsi = perfectShotBarLeftSideX - clubIconStartPointX;
		float kaminaka = bunsi / bunbo;
		return kaminaka;
	}

	/// <summary>
	/// The swing reaches impact at frame 35 of 30 fps, about 1.167 s. Subtracting the ratio times
	/// the icon's move time delays the icon start so that, at constant speed, it reaches the
	/// perfect bar's Inside:L near that moment. A ratio of 0.5 with a 1.0 s move gives a 0.667 s
	/// wait, and a negative result starts the icon on the first tick. Unit-test mode returns a day
	/// so the icon never starts by itself.
	/// </summary>
	private float ComputeWaitTime()
	{
		if (DebugManager.Instance.DebugParams.IsMeetGaugeGuiUnitTest)
		{
			return 86400f;
		}

		float amarinagasa = clubIconAnimation.GetMoveTime();
		float meetgaugeHasibutteruHour = swingAnimationImpactFrame / 30f;

		float nokosareta = PerfectShotNoMannnakaHaGaugeNoDonoatariKa();
		float taimuUpketu = meetgaugeHasibutteruHour - nokosareta * amarinagasa;
		return taimuUpketu;
	}

	public void InitWaitForCurrentTime()
	{
		currentTime = 0f;
	}

	/// <summary>
	/// The frame counter advances on every call, but the timed wait runs only until clubIconStarted
	/// is set.
	/// </summary>
	private void WaitForClubIconStart()
	{
		currentFrame++;

		if (!this.clubIconStarted)
		{
			// Called every Update while control is active; the wait is recomputed each time and
			// the clock advances by Time.deltaTime per call, so the club icon starts once the
			// accumulated time reaches ComputeWaitTime().
			float requestedWaitFrame = ComputeWaitTime();
			currentTime += Time.deltaTime;
			if (currentTime >= requestedWaitFrame)
			{
				StartClubIconMovement();
				currentTime = 0f;
			}
		}
	}

	/// <summary>
	/// Gives the same judgement as a button press, using the icon's X at the moment it crosses the
	/// threshold; after the first impact the latch disables it.
	/// </summary>
	private void PollClubIconPositionIsOver()
	{
		if (buttonActionDone == false)
		{
			float forceImpactBorder = clubIconForceShotPosition.position.x * resolutionScaleX;
			float clubIconX = clubIcon.transform.position.x;

			// 強制打撃位置を越えたら打撃する
			bool isOvered = (clubIconX > forceImpactBorder);

			if (isOvered)
			{
				OnImpactButtonDown_InFixed();
			}
		}
	}

	// Update is called once per frame
	void Update()
	{
		if (DebugManager.Instance.DebugParams.IsMeetGaugeGuiUnitTest)
		{
			this.resolutionScaleX = Utility.GetResolutionScale().x;

			{
				niceShotBarPartsPack = new BarPartsPack();
				niceShotBarPartsPack.Initialize(meetGauge_NiceShotBar);
			}
			{
				perfectShotBarPartsPack = new BarPartsPack();
				perfectShotBarPartsPack.Initialize(meetGauge_PerfectShotBar);
			}
			unitTestInitializedFlag = true;
			SelectBarSize(false);
		}

		if (Input.GetKey(KeyCode.P))
		{
			SetActivePerfectPotion(true);
		}

		if (!ControlStarted)
		{
			return;
		}

		WaitForClubIconStart();
		PollClubIconPositionIsOver();

		if (impactButtonInput_InUpdate)
		{
			OnImpactButtonDown_InFixed();
		}

		UpdateUiDeleteTimer();
	}

	/// <summary>
	/// Debug controls laid out on a 640×960 reference and scaled to the screen; each widget moves
	/// down by 1.5 widget heights, and the labels omit partsY so they sit near the top.
	/// </summary>
	private void OnGUI()
	{
		if (!DebugManager.Instance.DebugParams.DebugGuiEnabled)
		{
			return;
		}

		if (Debug.isDebugBuild && DebugManager.Instance.DebugParams.IsMeetGaugeGuiUnitTest)
		{
			// 640x960を基準にした倍率
			float scaleX = Screen.width / 640f;
			float scaleY = Screen.height / 960f;

			int debugButtonHeightOffset = 0;

			float partsX = 30 * scaleX;
			float partsY = 400 * scaleY;
			float partsW = 128 * scaleX;
			float partsH = 64 * scaleY;

			if (GUI.Button(new Rect(partsX, partsY + partsH * 1.5f * debugButtonHeightOffset++, partsW, partsH), "Reset"))
			{
				Reset_();
			}

			if (GUI.Button(new Rect(partsX, partsY + partsH * 1.5f * debugButtonHeightOffset++, partsW, partsH), "Start"))
			{
				StartControl(false);
			}

			if (GUI.Button(new Rect(partsX, partsY + partsH * 1.5f * debugButtonHeightOffset++, partsW, partsH), "ToggleClubMode"))
			{
				ToggleClubMode();
			}

			GUIStyle writeStyle = new GUIStyle();
			writeStyle.fontSize = 30;
			partsW *= 5;

			GUI.Label(new Rect(partsX, partsH * 1.5f * debugButtonHeightOffset++, partsW, partsH), string.Format("Meetのレベル : {0}", meetLevel), writeStyle);
			GUI.Label(new Rect(partsX, partsH * 1.5f * debugButtonHeightOffset++, partsW, partsH), string.Format("Meetのパワー係数 : {0}", powerCoefficient), writeStyle);
		}
	}

	private void ToggleClubMode()
	{
		stopClubIconOnImpact = !stopClubIconOnImpact;
	}

	public void OnClubAnimationCompleted()
	{
	}

	/// <summary>
	/// Passes the icon's current auto-scale to the animation and sets clubIconStarted, which ends
	/// the waiting in WaitForClubIconStart.
	/// </summary>
	private void StartClubIconMovement()
	{
		clubIconAnimation.StartAnimation(clubIconAutoScale.Scale);
		clubIconStarted = true;
	}

	/// <summary>
	/// Relies on the categories from Wood to Iron being contiguous in Club.OomakanaBunrui, with all
	/// spin-enabled ones between them.
	/// </summary>
	private bool IsMeetSpinEnabledClub(Club.OomakanaBunrui bunrui)
	{
		bool enaled = (Club.OomakanaBunrui.Wood <= bunrui && bunrui <= Club.OomakanaBunrui.Iron);
		return enaled;
	}

	/// <summary>
	/// Replaces the impact button with a fresh prefab instance under this object and re-subscribes
	/// it, rewinds the club icon, hides the cursor and shock wave, and presets MISS with its
	/// coefficient. buttonActionDone is left set, so another impact is blocked until StartControl
	/// runs.
	/// </summary>
	public void Reset_()
	{
		ControlStarted = false;

		DestroyImmediate(impactButton.gameObject);
		impactButton = Instantiate(impactButtonPrefab);
		impactButton.transform.parent = gameObject.transform;

		AutoScaleSpriteXY ass = impactButton.GetComponent<AutoScaleSpriteXY>();
		ass.Scaling();

		Button button = impactButton.GetComponent<Button>();
		button.ButtonPressedEvent += OnImpactButtonDown;

		LerpAnimation clubIconAnimation = clubIcon.GetComponent<LerpAnimation>();
		clubIconAnimation.Stop();
		clubIconAnimation.ResetPosition();

		hitCursor.SetActive(false);

		meetLevel = MeetLevels.MISS;
		this.powerCoefficient = GetMeetCoefficient(StageFlowBase.Instance.GetCurrentClubType() == Club.Type.Patter, MeetLevels.MISS, false);

		tk2dSpriteAnimator oomakanaAnim = hitEffect_ShockWave.GetComponent<tk2dSpriteAnimator>();
		oomakanaAnim.StopAndResetFrame();
		hitEffect_ShockWave.SetActive(false);

		clubIconStarted = false;
	}

	/// <summary>
	/// Activates the object before moving it, so a previously hidden effect becomes visible at the
	/// new X.
	/// </summary>
	private void ShowHitEffect(GameObject obj, float positionX)
	{
		obj.SetActive(true);
		Vector3 hitEffectPos = obj.transform.position;
		hitEffectPos.x = positionX;
		obj.transform.position = hitEffectPos;
	}

	/// <summary>
	/// After an impact, counts up to uiDeleteTime seconds, for example 1.5, then resets,
	/// deactivates this object so Update stops, clears shotFlag and raises ImpactExecuted.
	/// </summary>
	private void UpdateUiDeleteTimer()
	{
		if (gameObject.activeSelf && buttonActionDone)
		{
			this.uiDeleteTimer += Time.deltaTime;
			if (this.uiDeleteTimer >= this.uiDeleteTime)
			{
				Reset_();
				gameObject.SetActive(false);
				this.shotFlag = false;
				this.ImpactExecuted = true;
			}
		}
	}

	public bool ImpactExecuted
	{
		get;
		set;
	}

	/// <summary>
	/// Only buffers the press; the judgement runs on the next Update.
	/// </summary>
	public void OnImpactButtonDown()
	{
		this.impactButtonInput_InUpdate = true;
	}

	/// <summary>
	/// Runs once per control: it decides the meet level from the hit X, then sets spin and blur,
	/// passes the power coefficient to the player, starts the result animation and spends stamina.
	/// </summary>
	public void OnImpactButtonDown_InFixed()
	{
		int modCount = 0;

		if (!buttonActionDone)
		{
			buttonActionDone = true;
			this.uiDeleteTimer = 0f;

			if (stopClubIconOnImpact)
			{
				LerpAnimation clubIconAnimation = clubIcon.GetComponent<LerpAnimation>();
				clubIconAnimation.Stop();
			}

			float hitEffectPosX = clubIcon.transform.position.x;
			// Outside the tutorial the judged X is moved left by a random 0 to 18 units times the
			// shock wave scale; at scale 1.5 that is up to 27 world units, and the cursor and
			// effects show the shifted point.
			if (Game.Instance.ModeInfomation != Game.ModeInfo.Tutorial)
			{
				hitEffectPosX -= (UnityEngine.Random.Range(0f, 18f) * ass.Scale.x);
			}

			ShowHitCursor(hitEffectPosX);
			ShowHitEffect(hitEffect_ShockWave, hitEffectPosX + ass.Scale.x * DISTANCE_X_CLUB_ICON_TO_SHOCK_WAVE);
			ShowHitEffect(hitEffect_ClubLuminescence, hitEffectPosX);

			var currentClubType = StageFlowBase.Instance.GetCurrentClubType();
			Club.OomakanaBunrui oomakanaBunrui = Club.ToOomakanaBunruiIndex(currentClubType);
			int oomakanaBunruiIndex = (int)oomakanaBunrui;
			// Stays MISS unless a bar test below succeeds.
			this.meetLevel = MeetLevels.MISS;

			// Tutorial override: blur is zeroed and the level forced to PERFECT_SHOT, skipping bar
			// tests, spin and random blur, so modCount stays 0.
			if (Game.Instance.ModeInfomation == Game.ModeInfo.Tutorial
				&& TutorialDirectionManager.Instance.GetStageTutorialManager().tutorialStartFlag)
			{
				StageFlowBase.Instance.LiftBlur = 0f;
				StageFlowBase.Instance.BackSpinBlur = 0f;
				this.meetLevel = MeetLevels.PERFECT_SHOT;
			}
			else
			{
				// Perfect is tested before nice so that a point inside both bars counts as
				// perfect.
				if (HitCursorIsInBar(meetGauge_PerfectShotBar, hitEffectPosX, out modCount))
				{
					this.meetLevel = MeetLevels.PERFECT_SHOT;
				}
				else if (HitCursorIsInBar(meetGauge_NiceShotBar, hitEffectPosX, out modCount))
				{
					this.meetLevel = MeetLevels.NICE_SHOT;

					// ウェッジのときは入らない仕様なので
					if (IsMeetSpinEnabledClub(oomakanaBunrui))
					{
						ApplyMeetSpin(meetGauge_NiceShotBar, hitEffectPosX
									  , absSideSpinInfluenceCoeffs[oomakanaBunruiIndex]
									  , absTopSpinInfluenceCoeffs[oomakanaBunruiIndex]);
					}
				}
				else
				{
					// ウェッジのときは入らない仕様なので
					if (IsMeetSpinEnabledClub(oomakanaBunrui))
					{
						// A miss with a spin-enabled club gets full-magnitude spin in one random
						// direction out of four; any value not matching RIGHT, LEFT or TOP falls
						// to the downward case.
						const int maxDirection = 4;
						int randDirection = UnityEngine.Random.Range(0, maxDirection);

						Vector2 sideTopSpin = Vector2.zero;
						if (randDirection == (int)(Direction.Value.RIGHT))
						{
							sideTopSpin.x = absSideSpinInfluenceCoeffs[oomakanaBunruiIndex].max;
						}
						else if (randDirection == (int)(Direction.Value.LEFT))
						{
							sideTopSpin.x = -absSideSpinInfluenceCoeffs[oomakanaBunruiIndex].max;
						}
						else if (randDirection == (int)(Direction.Value.TOP))
						{
							sideTopSpin.y = absTopSpinInfluenceCoeffs[oomakanaBunruiIndex].max;
						}
						else //randomDirection == (int)(Direction.Value.BOTTOM)
						{
							sideTopSpin.y = -absTopSpinInfluenceCoeffs[oomakanaBunruiIndex].max;
						}

						SpinGaugeManager.Instance.SetMeetGaugeSpin(sideTopSpin);
					}
				}

				// The level's integer value indexes the lift and back-spin blur tables, so each
				// needs an entry per level reached here.
				int levelIndex = (int)meetLevel;

				// Lift Spin Blur
				Range liftSpinBlur = BlurHoseiTable.Instance.LiftBlurHosei.rangeTable[levelIndex];

				// Back Spin Blur
				bool isHitCursorRightSideOfCenterBar = (hitEffectPosX >= centerX * resolutionScaleX);
				debug_hitCursorIsRight = isHitCursorRightSideOfCenterBar;

				Range backSpinBlur;
				if (isHitCursorRightSideOfCenterBar)
				{
					backSpinBlur = BlurHoseiTable.Instance.BackSpinTopBlurHosei.rangeTable[levelIndex];
				}
				else
				{
					backSpinBlur = BlurHoseiTable.Instance.BackSpinBackBlurHosei.rangeTable[levelIndex];
				}
				// Range bounds are divided by 100, so a range of 5 to 15 gives a blur between 0.05
				// and 0.15.
				float liftRandom = UnityEngine.Random.Range(liftSpinBlur.min, liftSpinBlur.max) / 100;
				float backSpinRandom = UnityEngine.Random.Range(backSpinBlur.min, backSpinBlur.max) / 100;

				StageFlowBase.Instance.LiftBlur = liftRandom;
				StageFlowBase.Instance.BackSpinBlur = backSpinRandom;
			}

			this.powerCoefficient = GetMeetCoefficient(StageFlowBase.Instance.GetCurrentClubType() == Club.Type.Patter, meetLevel, false);

			var player = StageFlowBase.Instance.PlayerPlayer.player;
			player.MeetPowerCoefficient = powerCoefficient;
			player.MeetDecided = true;

			// If the player's impact has already ended by the time the meet is decided, the shot
			// physics are run here.
			if (player.ImpactIsEnd)
			{
				player.ShotPhysics();
			}

			InGameGUIManager inGameGui = InGameGUIManager.Instance;
			Game game = Game.Instance;

			inGameGui.PlayerPlayerProductionManager
				.StartShotMeetResultAnimation(this.meetLevel, modCount);

			// パターの場合は消費スタミナを半分にする
			float shotStaminaY = 1.0f;
			// A putter spends 0.5 stamina instead of 1, nothing is spent during the course
			// introduction, and the result is clamped at 0 before the gauge is updated.
			if (StageFlowBase.Instance.PlayerPlayer.clubSelecter.CurrentClubType == Club.Type.Patter)
			{
				shotStaminaY = 0.5f;
			}

			Game currentGame = Game.Instance;

			if (!game.CourseIntroduction)
			{
				currentGame.CurrentStaminaPoint -= shotStaminaY;
			}
			if (currentGame.CurrentStaminaPoint <= 0)
			{
				currentGame.CurrentStaminaPoint = 0;
			}

			GaugeManager staminaGauge = IdleGuiManager.Instance.StaminaGauge;
			staminaGauge.CurrentValue = currentGame.CurrentStaminaPoint;
			staminaGauge.InnerUpdate();
		}
	}

	public void OnStartIdle()
	{
	}

	/// <summary>
	/// Tests the four parts in barComponentNames order, using the part's own Y and Z so only X
	/// decides, and stops at the first collider containing the point. On a hit, keyIndex tells
	/// PointCorrection which part it was; on a miss, modCount stays 0.
	/// </summary>
	private bool HitCursorIsInBar(GameObject meetGaugeBar, float hitCursorPositionX, out int modCount)
	{
		modCount = 0;

		int keyIndex = -1;

		bool colliderHit = false;
		foreach (string name in barComponentNames)
		{
			keyIndex++;
			var cachedBarObject = meetGaugeBar.transform.FindChild(name).gameObject;
			BoxCollider barBoxCollider = cachedBarObject.GetComponent<BoxCollider>();

			Vector3 hitPosition = new Vector3(hitCursorPositionX, cachedBarObject.transform.position.y, cachedBarObject.transform.position.z);
			colliderHit = barBoxCollider.bounds.Contains(hitPosition);

			if (colliderHit)
			{
				break;
			}
		}

		if (colliderHit)
		{
			modCount = PointCorrection(meetGaugeBar, hitCursorPositionX, keyIndex);
		}

		return colliderHit;
	}

	/// <summary>
	/// ゲージ内のヒット位置から補正値(0~5)を求める
	/// </summary>
	private int PointCorrection(GameObject meetGaugeBar, float hitCursorPositionX, int n)
	{
		int result = 0;

		// The fallback is written back to the field, so it persists after the first call.
		barCorrection = (barCorrection <= 0) ? 10 : barCorrection;

		float barInsideLPositionX = meetGaugeBar.transform.FindChild(barComponentNames[(int)GaugeParts.InsideL]).transform.localPosition.x;

		//%のスケーリング値
		float scale = 0.05f;

		float allPoint; //基準点から端までの長さ
		float hitPoint; //基準点からヒット位置までの長さ
		float ratio; //%

		// 左右判定
		if (barComponentNames[n] == barComponentNames[(int)GaugeParts.InsideL] ||
			barComponentNames[n] == barComponentNames[(int)GaugeParts.LeftSide])
		{
			var barLeftSide = meetGaugeBar.transform.FindChild(barComponentNames[(int)GaugeParts.LeftSide]).gameObject;
			if (meetGaugeBar.name != "PerfectShotBar")
			{
				barInsideLPositionX = (barInsideLPositionX - meetGauge_PerfectShotBar.transform.FindChild(barComponentNames[(int)GaugeParts.LeftSide]).transform.localPosition.x) / 2;
				barInsideLPositionX = barLeftSide.transform.localPosition.x + barInsideLPositionX + barCorrection;
			}
			// On the perfect bar with Inside:L at 0, LeftSide at −100 and a hit at −60, the ratio
			// is 60 and 60 × 0.05 = 3 after rounding.
			allPoint = barInsideLPositionX - barLeftSide.transform.localPosition.x;
			hitPoint = barInsideLPositionX - hitCursorPositionX;

			ratio = (hitPoint / allPoint) * 100;
			result = (int)Mathf.Round(scale * ratio);
		}
		else if (barComponentNames[n] == barComponentNames[(int)GaugeParts.InsideR] ||
				 barComponentNames[n] == barComponentNames[(int)GaugeParts.RightSide])
		{
			var barRightSide = meetGaugeBar.transform.FindChild(barComponentNames[(int)GaugeParts.RightSide]).gameObject;
			if (meetGaugeBar.name != "PerfectShotBar")
			{
				float perfectBarInsideRPos = meetGauge_PerfectShotBar.transform.FindChild(barComponentNames[(int)GaugeParts.RightSide]).transform.localPosition.x;
				barInsideLPositionX = (perfectBarInsideRPos - barInsideLPositionX) / 2;
				barInsideLPositionX = barRightSide.transform.localPosition.x - barInsideLPositionX - barCorrection;
			}
			allPoint = barRightSide.transform.localPosition.x - barInsideLPositionX;
			hitPoint = hitCursorPositionX - barInsideLPositionX;

			ratio = (hitPoint / allPoint) * 100;
			// This side truncates instead of rounding, so a ratio of 59 gives 2 here but 3 on the
			// left side.
			result = (int)(scale * ratio);
		}

		// Clamps the step into 0 to 5.
		result = (result >= 0) ? ((result <= 5) ? result : 5) : 0;

		return result;
	}

	/// <summary>
	/// ボールのスピンを変更する
	/// </summary>
	/// <param name="meetGaugeBar">ナイスゲージかパーフェクトゲージか</param>
	/// <param name="hitCursorPositionX">ヒットカーソルのX座標</param>
	/// <param name="absSideSpinInfluenceCoeff">ナイスゲージとパーフェクトゲージで
	/// 横スピンが影響を受ける絶対値の最小値と最大値</param>
	/// <param name="absTopSpinInfluenceCoeff">ナイスゲージとパーフェクトゲージで
	/// 縦スピンが影響を受ける絶対値の最小値と最大値</param>
	private void ApplyMeetSpin(GameObject meetGaugeBar, float hitCursorPositionX, RangeF absSideSpinInfluenceCoeff, RangeF absTopSpinInfluenceCoeff)
	{
		GaugeParts? hitIndex = GetHitCursorContactBarPart(meetGaugeBar, hitCursorPositionX);
		if (hitIndex != null)
		{
			Vector2 sideTopSpin = default(Vector2);
			if ((int)GaugeParts.InsideL == (int)hitIndex ||
				GaugeParts.LeftSide == hitIndex)
			{
				sideTopSpin.x = UnityEngine.Random.Range(-absSideSpinInfluenceCoeff.max, -absSideSpinInfluenceCoeff.min);
				sideTopSpin.y = UnityEngine.Random.Range(absTopSpinInfluenceCoeff.min, absTopSpinInfluenceCoeff.max);
			}
			else
			{
				sideTopSpin.x = UnityEngine.Random.Range(absSideSpinInfluenceCoeff.min, absSideSpinInfluenceCoeff.max);
				sideTopSpin.y = UnityEngine.Random.Range(-absTopSpinInfluenceCoeff.max, -absTopSpinInfluenceCoeff.min);
			}

			SpinGaugeManager.Instance.SetMeetGaugeSpin(sideTopSpin);
		}
	}

	/// <summary>
	/// 当たっているゲージの要素を返す。
	/// GaugePartsの値はbarComponentNamesのindexに対応している
	/// </summary>
	private GaugeParts? GetHitCursorContactBarPart(GameObject meetGaugeBar, float hitCursorPositionX)
	{
		bool colliderHit = false;
		for (int i = 0; i < barComponentNames.Count; i++)
		{
			string name = barComponentNames[i];
			var cachedBarObject = meetGaugeBar.transform.FindChild(name).gameObject;
			BoxCollider barBoxCollider = cachedBarObject.GetComponent<BoxCollider>();

			Vector3 hitPosition = new Vector3(hitCursorPositionX, cachedBarObject.transform.position.y, cachedBarObject.transform.position.z);
			colliderHit = barBoxCollider.bounds.Contains(hitPosition);

			if (colliderHit)
			{
				var gaugePart = (GaugeParts)i;
				return gaugePart;
			}
		}

		return null;
	}

	/// <summary>
	/// ショットカーソルを有効化して指定した場所に持ってくる
	/// </summary>
	/// <param name="positionX">PositionX.</param>
	private void ShowHitCursor(float positionX)
	{
		// Rescaled on each call before positioning, so the cursor follows the current resolution
		// scale.
		hitCursor.SetActive(true);

		var ass = hitCursor.GetComponent<AutoScaleSpriteXY>();
		ass.Scaling();
		Vector3 hitCursorPos = hitCursor.transform.position;
		hitCursorPos.x = positionX;
		hitCursor.transform.position = hitCursorPos;
	}

	/// <summary>
	/// Editor aid: draws a vertical line at the scaled gauge center, the X that both bar halves are
	/// anchored to and that splits the back-spin blur choice.
	/// </summary>
	private void OnDrawGizmos()
	{
		Gizmos.color = Color.white;
		float centerX = this.centerX * resolutionScaleX;
		Gizmos.DrawLine(new Vector3(centerX, +999, 0), new Vector3(centerX, -999, 0));
	}
}
