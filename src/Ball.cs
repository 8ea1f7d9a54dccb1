/*
 * Simulates a golf ball's flight, roll and stop on a Unity Rigidbody whose built-in gravity is
 * switched off. Each FixedUpdate runs one of two steps. While the body is kinematic,
 * KinematicFallIntoCup drops the ball into the cup. Otherwise JimaePhysicsUpdate applies spin,
 * lift, drag, wind, rolling resistance and gravity, and raycasts over the step catch tunnelling,
 * OB and water. WaitShotEnd_InFixed then decides whether the ball has settled. Shot starts a shot,
 * while the collision and trigger callbacks track the contact Ground and the bounce count.
 * Settling or a cup-in passes control to the owner's scoring, replay and turn flow through
 * OnEndGroundAnimation or OnCupIn.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;
using System.Xml.Serialization;

public class Ball : MonoBehaviour {

	/// <summary>
	/// Shrinks the "over the hole" circle in HankeiInaiNaraAnaNiOtiruHeSenni to 0.078 - 0.7 ×
	/// radius. With a radius of 0.02, the ball's centre must come within 0.064 m of the cup
	/// horizontally before capture or the inside-rim reflection is considered.
	/// </summary>
	private const float TYOUSEI_ATAI = 0.7f; // 穴の半径に比べてボールの半径が大きすぎる問題の緩和目的、半径に掛ける数

	/// <summary>
	/// Custom gravity, since Awake disables the Rigidbody's own. JimaePhysicsUpdate reapplies it as
	/// a force every step of a shot, and KinematicFallIntoCup integrates it by hand.
	/// </summary>
	private Vector3 gravity;

	/// <summary>
	/// Single-layer bitmasks built in Start from layer names. FixedUpdate's OB and water raycasts
	/// use them.
	/// </summary>
	private int OB_SURINUKE_ONLY_LAYER_MASK;
	private int WATER_HAZARD_ONLY_LAYER_MASK;
	[SerializeField] private float PHYSICS_TIME_STEP_COEFFICIENT_0_KARA_1 = 0;

	private int speedKingIndex;
	/// <summary>
	/// While this is false and no shot is in progress, Update keeps the body asleep and returns
	/// before any trail or position work.
	/// </summary>
	bool preJitCompileOnly = false;
	/// <summary>
	/// When set, OnCupIn skips the cup-in sound but otherwise behaves the same.
	/// </summary>
	[System.NonSerialized] public bool nearPinSkip = false;

    /// <summary>
    /// The per-player record this ball reports to. Almost every callback dereferences it, so it
    /// must be assigned before the first Update or physics callback.
    /// </summary>
    public PlayerKanrenMatomari Owner
    {
        get;
        set;
    }
    /// <summary>
    /// 現在設定されているGround。
    /// </summary>
    Ground mContactGround;
    /// <summary>
    /// The ground touched on the first bounce of the current shot, recorded in OnCollisionEnter
    /// when boundCount reaches 1. It picks the rolling-resistance table and decides whether
    /// GreenGravity replaces normal gravity.
    /// </summary>
    Ground mOneBoundGround;
    private bool boundFlag = false;
    private List<Collider> boundingVolumeStayGroundColliders = new List<Collider>();
    /// <summary>
    /// Becomes true once the kinematic fall reaches the cup's height. While the body is kinematic
    /// after a shot, WaitShotEnd_InFixed treats it as the stop condition.
    /// </summary>
    bool cupInEnd;
    /// <summary>
    /// Passed by ref into ComputeScore on every stop and cup-in, so the scoring can tell whether
    /// this ball has already reached the green.
    /// </summary>
    bool onGreenAlready = false;
    /// <summary>
    /// Linear and angular thresholds used by WaitShotEnd_InFixed for the stop test. Awake also
    /// feeds sleepVelocity to the Rigidbody, giving an angular sleep value of 0.3 × 10 = 3.0.
    /// </summary>
    float sleepVelocity = 0.3f;
    float sleepAngularVelocity = 3.0f;
    bool mIsShoted;
    Vector3 mNowSpinPower;
	/// <summary>
	/// Set once the ball has been bounced off the cup rim. It blocks further rim reflections until
	/// Shot or a trial retry clears it.
	/// </summary>
	bool reflectFlag;
    private bool previousFrameOnCup;
    /// <summary>
    /// Ball position after the previous cup check. It is the start of the segment tested against
    /// the rim circle, and Shot resets it so a new shot never sweeps from an old spot.
    /// </summary>
    private Vector3 previousFramePosition;
    /// <summary>
    /// End points of the last non-kinematic step, drawn by OnDrawGizmos.
    /// </summary>
    private Vector3 gizmoPreviousPosition;
    private Vector3 gizmoPosition;
    private GameObject debug_marker;
    private string contactGameObjectName;

	bool waitShotEnd;
    /// <summary>
    /// NPCのボールが停止した時に立てるフラグ
    /// </summary>
    public bool nearPinGroundStopFlag;
    /// <summary>
    /// Set when FixedUpdate detects a water landing. Stop scoring and the saved replay then report
    /// Ground.Type.Water instead of the contact ground. Shot and the replay save clear it.
    /// </summary>
    bool waterHazard = false;

    // stop timer
    float stopTimer;

    int BallCount;

    // ラフで止まる判定の場合にsleepVelocityにかける係数(これを大きくすると、ラフに止まる率が高くなる）
    [SerializeField] float ROUGH_STOP_MAGNITUDE_ADJUST_COEFFICIENT;

    public enum WeightType {
        Light,
        Middle,
        Heavy
    }

    // 半径
    [SerializeField]
    float radius;

    // 地面と止まる時のしきい値
    [SerializeField]
    float sleepMagnitude;

    [SerializeField]
    string impactSEName;

    TrailRenderer mTrailRenderer;

    [SerializeField] float trailEnableSpeed = 20.0f; // トレイルの表示可能スピード

    /// <summary>
    /// Rolling-resistance coefficients per club, indexed by (int)CurrentClubType. Each table has 13
    /// entries, so club type values must stay below 13. JimaePhysicsUpdate decelerates by
    /// coefficient × speed² against the horizontal direction of travel. For example, 5 m/s on green
    /// with club 0 gives 0.035 × 25 = 0.875 m/s².
    /// </summary>
    public float[] clubResistanceGreen = {
        0.035f,
        0.037f,
        0.0346f,
        0.045f,
        0.041f,
        0.045f,
        0.05f,
        0.065f,
        0.09f,
        0.16f,
        0.200f,
        0.3f,
        0.3f,
    };
    /// <summary>
    /// Used when the first bounce landed on Fairway. The value at index 4 is far lower than its
    /// neighbours, so that club rolls out much further on fairway.
    /// </summary>
    public float[] clubResistanceFairWay = {
        0.063f,
        0.067f,
        0.054f,
        0.062f,
        0.002f,
        0.04f,
        0.030f,
        0.04f,
        0.07f,
        0.08f,
        0.200f,
        0.3f,
        0.000f,
    };

    /// <summary>
    /// Used for every first-bounce ground that is neither Green nor Fairway, including Bunker.
    /// Several clubs have zero resistance here.
    /// </summary>
    public float[] clubResistanceRough = {
        0.195f,
        0.187f,
        0.200f,
        0.180f,
        0.080f,
        0.030f,
        0.000f,
        0.000f,
        0.000f,
        0.020f,
        0.000f,
        0.003f,
        0.000f,
    };

    /// <summary>
    /// DontGoThroughThings_Start overwrites this with the ground and Obstacle layers, so the
    /// inspector value only matters before Start.
    /// </summary>
    public LayerMask layerMask = -1; //everything
    /// <summary>
    /// Fraction of minimumExtent left as a gap when a tunnelling step is snapped back. With 0.1,
    /// partialExtent is 90% of the smallest half-size.
    /// </summary>
    public float skinWidth = 0.1f; //probably doesn't need to be changed 

    public bool sendTriggerMessage;

    /// <summary>
    /// Smallest half-extent of the child collider's bounds. A step whose squared length exceeds
    /// sqrMinimumExtent triggers the anti-tunnelling raycast. For example, an extent of 0.02 gives
    /// 0.0004 and a snap-back distance of 0.018.
    /// </summary>
    float minimumExtent;
    float partialExtent;
    float sqrMinimumExtent;
    /// <summary>
    /// Rigidbody position at the end of the previous non-kinematic step, where all three
    /// FixedUpdate raycasts start. It must be resynced through
    /// DontGoThroughThings_SetPreviousPosition whenever the ball is teleported, or the next step
    /// would sweep across the jump.
    /// </summary>
    Vector3 previousPosition;
    Rigidbody myRigidbody;
    Collider myCollider;
    Vector3 windAddForce = Vector3.zero;
    Vector3 onCollisionForce = Vector3.zero;

    Vector3 jimaeVelocity = Vector3.zero;
    Vector3 jimaeKuuchuVelocity = Vector3.zero;
    Vector3 jimaeKorogariVelocity = Vector3.zero;
    Vector3 jimaeKuuchuAccel = Vector3.zero;

    Vector3 playerForward = Vector3.zero;
    Vector3 playerRight = Vector3.zero;
    float debugLogBackSpin = 0.0f;
    float debugLogSideSpin = 0.0f;
    float debugLogJimaeVeloMagnitude = 0.0f;
    int replayPosDifferentCount;

    public bool renderflag;

    /// <summary>
    /// Yard distances from Owner.PreviousBallPosition: to the first bounce, to the current
    /// position, and their difference as the roll.
    /// </summary>
    float oneBoundDistance;
    float totalDistance;
    float rollDistance;

    private float[] speedKing = new float[900];
    /// <summary>
    /// Set by a bounce that applies spin and cleared at the start of every FixedUpdate, so it only
    /// marks collisions from the current physics step.
    /// </summary>
    bool onCollision;

    /// <summary>
    /// Each value indexes effetPrefabs. Num is the count and sizes that array, so new effects must
    /// be added before Num with a matching prefab slot.
    /// </summary>
    public enum EffectType {
        Splash,
        SandDust,
        Bunker,

        ReefRough00,
        ReefRough01,
        ReefRough02,
        ReefRough03,
        ReefRough04,

        ReefFairway00,
        ReefFairway01,
        ReefFairway02,
        ReefFairway03,
        ReefFairway04,

        Num
    }

    /// <summary>
    /// A value set here lasts only until the next JimaePhysicsUpdate of a shot, which always
    /// reassigns gravity. KinematicFallIntoCup uses it unchanged.
    /// </summary>
    public Vector3 Gravity {
        set {
            gravity = value;
        }
    }
	public Vector3 GetGravity {
        get {
            return gravity;
        }
	}

	/// <summary>
	/// Disables engine gravity in favour of the custom vector, sets the sleep thresholds and puts
	/// the body to sleep. FixedUpdate then skips all work until Shot wakes it.
	/// </summary>
	void Awake()
	{
		gravity = new Vector3(0, -9.81f, 0);
		GetComponent<Rigidbody>().useGravity = false;
		GetComponent<Rigidbody>().sleepVelocity = sleepVelocity;			//ボールの静止判定値
		GetComponent<Rigidbody>().sleepAngularVelocity = sleepVelocity*10; 	//ボールの角度における静止判定
        GetComponent<Rigidbody>().Sleep();
        for (int i = 0;i < speedKing.Length;i++) speedKing[i] = 0;
	}

    /// <summary>
    /// Caches the layer masks, trail and body, then sets the trail widths.
    /// DontGoThroughThings_Start runs last and needs a collider on a child object.
    /// </summary>
    void Start() {

        OB_SURINUKE_ONLY_LAYER_MASK = 1 << LayerMask.NameToLayer("OBPolygon");
        WATER_HAZARD_ONLY_LAYER_MASK = 1 << LayerMask.NameToLayer("WaterHazard");

        mTrailRenderer = GetComponent<TrailRenderer>();
        mTrailRenderer.enabled = false;
        if( mTrailRenderer == null ) {
            Debug.LogError( "no trailRenderer in "+this.gameObject.name );
        }

        mIsShoted = false;

        stopTimer = 0.0f;

        myRigidbody = GetComponent<Rigidbody>();

        mTrailRenderer.startWidth = 0.33f;
        mTrailRenderer.endWidth = 0.12f;

        DontGoThroughThings_Start();
    }

    /// <summary>
    /// Coroutine that waits 0.01 s and then zeroes the local x and z, keeping y. This recentres the
    /// ball on its parent.
    /// </summary>
    IEnumerator BallPositionAjust() {
        yield return new WaitForSeconds(0.01f);

        Vector3 localPos = transform.localPosition;
        transform.localPosition = new Vector3(0.0f, localPos.y, 0.0f);
    }

    public void	Initialize() {

    }

    void OnDestroy() {
        float max = speedKing.Max();
    }
    private Vector3 kinematicVelocity = Vector3.zero;
    // すぐに穴に落ちる速度
    private float SUGU_ANANI_OTIRU_SPEED = 2f;

    /// <summary>
    /// Reapplies the serialized inertia tensor every frame, so nothing else can keep a different
    /// one. Before a shot the body is held asleep.
    /// </summary>
    void Update()
    {
		myRigidbody.inertiaTensor = inertiaTensor;
        if(!mIsShoted && !preJitCompileOnly) {
            myRigidbody.Sleep();
            return;
        }

        if (mTrailRenderer != null) {
            // スピードが一定以上ならトレイルに線を引く
            mTrailRenderer.enabled = (GetComponent<Rigidbody>().velocity.magnitude > trailEnableSpeed );

            if ((Owner.clubSelecter.CurrentClubType == Club.Type.Patter)) {
                mTrailRenderer.enabled = false;
            }
        }

        // トレイルの線分を減らす
        LinearInterpolation( ref FadeOutParam, 0.65f/100.0f );

        mTrailRenderer.time = PreFadeOutTime * (1.0f - FadeOutParam) + NewFadeOutTime * FadeOutParam;

        // Position changes are reported only for the player's ball, or for any ball once the
        // player has cleared. On course index 0, positions at or below y = 0 are not reported, but
        // hasChanged is still reset.
        if (Owner.IsPlayer || Singleton<StageFlowBase>.Instance.PlayerPlayer.IsStageClear)
        {
            if (transform.hasChanged)
            {
                if (transform.position.y <= 0 && Singleton<Game>.Instance.CurrentCourseIndex == 0) {
                }else {
                    Singleton<DependencyProc>.Instance.OnBallPositionChanged(Owner);
                }
                transform.hasChanged = false;
            }
        }
    }

    /// <summary>
    /// Adds rate while t ≤ 1, so t can overshoot by less than one rate. For example, 0.9987 +
    /// 0.0065 = 1.0052, and the next call sets it back to 1.
    /// </summary>
    private void LinearInterpolation( ref float t, float rate ) {
        if ( t <= 1.0f ) {
            t = t + rate;
        }else {
            t = 1.0f;
        }
    }

    /// <summary>
    /// Exposed as IsCupIn. It is set by a finished cup-in, a forced cup-in or the near-pin finish,
    /// and it keeps OnCupIn and the Goal trigger from finishing the hole twice.
    /// </summary>
    bool mIsClear;

    /// <summary>
    /// 通常のカップイン
    /// </summary>
    public void OnCupIn( bool isSkip = false ) {
        // Returns early if already finished. Several player cases (active trial ball, trial lock,
        // final block or training putter, or no shotflag) only reset the ball to rest and return
        // without clearing. An NPC ball is hidden first.
        if( mIsClear ) {
            return;
        }

        // カップインのSE
        if (!nearPinSkip)
        {
            Singleton<SoundManager>.Instance.PlaySE("Cup_In");
        }

        if (Owner.IsPlayer)
        {
            // A trial ball that drops in is not scored. Its state is reset and the owner's
            // RetryShot coroutine restarts the shot.
            if (Owner.ItemStatus_.TrialBallIsActive)
            {
                cupInEnd = false;
                myRigidbody.isKinematic = false;
                myRigidbody.Sleep();
                Owner.ItemStatus_.TrialBallIsActive = false;
                Owner.ball.IntentionShotDone = false;

                SetShadowActive(true);
                stopTimer = 0.0f;

                Owner.StartCoroutine("RetryShot");
                return;
            }
        }
        else
        {
            //NPCなら姿を見せないようにする
            gameObject.SetActive(false);
        }

        // With the trial lock on, the ball is returned to a resting, non-kinematic state and the
        // hole does not end.
        if (Owner.IsPlayer && Owner.ItemStatus_.TrialBallIsLock)
        {
            cupInEnd = false;
            stopTimer = 0.0f;

            myRigidbody.isKinematic = false;
            SetShadowActive(true);
 
            myRigidbody.Sleep();

            renderflag = false;

            return;
        }
        // The final-block trial or the visible putter trainer gives one retry through
        // RetryShot_Ones and clears the final-block flag.
        if (Owner.IsPlayer && (Owner.ItemStatus_.TrialBallIsfinalbloc || Singleton<InGameGUIManager>.Instance.m_TrainPutter.gameObject.activeInHierarchy))
        {
            cupInEnd = false;
            stopTimer = 0.0f;

            myRigidbody.isKinematic = false;
            SetShadowActive(true);

            myRigidbody.Sleep();

            Owner.RetryShot_Ones();

            Owner.ItemStatus_.TrialBallIsfinalbloc = false;

            renderflag = false;

            return;
        }

        // A player cup-in without shotflag set only resets the ball, so nothing is scored or
        // cleared.
        if (Owner.IsPlayer && !Owner.shotflag)
        {
            stopTimer = 0.0f;

            myRigidbody.isKinematic = false;
            SetShadowActive(true);

            cupInEnd = false;
            myRigidbody.Sleep();

            renderflag = false;

            return;
        }

        // From here the hole really ends. The flag is set before anything else so a re-entrant
        // trigger returns at the top.
        mIsClear = true;

        ForceStopWaitShotEnd_InFixed();

        GetComponentInChildren<MeshRenderer>(true).enabled = false;   // an NPC's ball is already hidden (inactive) here

        // Scores the chip-in using the contact ground type, which defaults to Green when there is
        // none. The ball's stop position is appended to the hole replay, and that replay becomes
        // the game's current one.
        if (Owner.IsPlayer)
        {
            Ground.Type groundType = Ground.Type.Green;
            if (mContactGround) {
                groundType = mContactGround.GetType();
            }
            bool firstOnGreen;
            int addGoodPlayPoint;
            ComputeScore.GreenOnGoodPlayPointTypes greenOnGoodPlayPointTypes = ComputeGreenGoodPlayPoint_CupIn(groundType, out firstOnGreen, out addGoodPlayPoint);
            // Only a ball on the GolfBall0 layer adds to the global good-play total. The owner
            // still records the points either way.
            if (gameObject.layer == LayerMask.NameToLayer("GolfBall0"))
            {
                Singleton<Game>.Instance.GoodPlayPoint += addGoodPlayPoint;
            }

            Owner.clear = true;
            Owner.lastGetGoodpoint = addGoodPlayPoint;
            Owner.lastGoodPlayPointTypes = greenOnGoodPlayPointTypes;

            Player player = Owner.player;
            player.ShotReplayParams.BallStopPosition = transform.position;
            player.HoleReplayParams.ShotReplayParamsContainer.Add(player.ShotReplayParams);
            Singleton<Game>.Instance.HoleReplayData = player.HoleReplayParams;
        }

        // A skip clears the stage at once, while a normal cup-in gives StageClear a 0.5 delay.
        if (isSkip) {
            Owner.StageClear(0f);
        }else {
            Owner.StageClear(0.5f);
        }
    }

    /// <summary>
    /// 強制的なカップイン
    /// </summary>
    public void OnForciblyCupIn() {
        // Ends the hole without the trial checks, the sound, the physics stop or any good-play
        // scoring. It still records the replay stop position and clears with no delay.
        mIsClear = true;

        GetComponentInChildren<MeshRenderer>().enabled = false;


        if (Owner.IsPlayer) {

            Owner.clear = true;

            Player player = Owner.player;
            player.ShotReplayParams.BallStopPosition = transform.position;
            player.HoleReplayParams.ShotReplayParamsContainer.Add(player.ShotReplayParams);
            Singleton<Game>.Instance.HoleReplayData = player.HoleReplayParams;
        }


        Owner.StageClear(0f);
    }

    void OnCollisionEnter(Collision c) {
        // Putts are ignored completely, so a putter shot never raises boundCount and never gets a
        // first-bounce ground.
        if(Owner.clubSelecter.CurrentClubType == Club.Type.Patter) {
            return;
        }

        Ground ground = c.collider.gameObject.GetComponent<Ground>();
        // Multiplies the spin impulse, and is set to zero on Bunker so a bunker landing kills the
        // spin. Sound is chosen by ground type, and grass is silent while the owner is in water.
        float isBunkerIntResult = 1.0f;
        if(ground != null) {
            if(ground.GetType() == Ground.Type.Green || ground.GetType() == Ground.Type.Rough || ground.GetType() == Ground.Type.Fairway) {
                if (!Owner.waterHazardFlag)
                {
                    Singleton<SoundManager>.Instance.PlaySE("Grass");
                }
            }
            else if (ground.GetType() == Ground.Type.Bunker) {
                Singleton<SoundManager>.Instance.PlaySE("Sand");
                isBunkerIntResult = 0.0f;
            }
            // Bounces count only during a shot. The first one stores the carry distance and
            // ground, and spin impulses apply on bounces 1 and 2 only.
            if (mIsShoted) {
                boundCount++;
                if (boundCount == 1) {
                    Vector3 pos = transform.position;
                    Vector3 prevPos = Owner.PreviousBallPosition;
                    Vector3 toBall = pos - prevPos;
                    oneBoundDistance = toBall.magnitude * Utility.METER_TO_YARD;
                    mOneBoundGround = ground;
                }

                if ( boundCount < 3 ) {
                    // バックスピン
                    Vector3 playerForward = Owner.player.transform.forward;
                    float vMagnitude = GetComponent<Rigidbody>().velocity.magnitude;

                    float addX = 0.0f;
                    float addZ = 0.0f;

                    float SideSpin = Singleton<StageFlowBase>.Instance.ConstSideSpin;
                    float BackSpin = Singleton<StageFlowBase>.Instance.ConstBackSpin;
                    float backSpin;
                    float sideSpin;
					// Player spin is the negated gauge ratio plus the negated slope ratio plus the
					// meet-gauge spin. It is then scaled by the worn club set's percentage (an
					// effect of 20 gives ×1.2), the player's spinBallEffect and the bunker factor.
					if( Owner.IsPlayer ) {
						Vector2 SpinRatio_curr = Singleton<SpinGaugeManager>.Instance.GetSpinRatio();
						backSpin = (-SpinRatio_curr.y) + (-Singleton<SpinGaugeManager>.Instance.GetGroundSlopeSpinRatio().y) + Singleton<SpinGaugeManager>.Instance.GetMeetGaugeSpin().y;
						sideSpin = (-SpinRatio_curr.x) + (-Singleton<SpinGaugeManager>.Instance.GetGroundSlopeSpinRatio().x) + Singleton<SpinGaugeManager>.Instance.GetMeetGaugeSpin().x;

						sideSpin = sideSpin * ( Singleton<ClubSetHoseiTable>.Instance.GetClubSetHosei (Singleton<Game>.Instance.OwnedItemsData.GetCurrentWearParts(Singleton<StageFlowBase>.Instance.PlayerPlayer.player.Gender_)[0]).sideSpinEffect / 100.0f + 1.0f );
						backSpin = backSpin * ( Singleton<ClubSetHoseiTable>.Instance.GetClubSetHosei (Singleton<Game>.Instance.OwnedItemsData.GetCurrentWearParts(Singleton<StageFlowBase>.Instance.PlayerPlayer.player.Gender_)[0]).backSpinEffect / 100.0f + 1.0f );
						backSpin = backSpin * Owner.player.spinBallEffect * isBunkerIntResult;
						sideSpin = sideSpin * Owner.player.spinBallEffect * isBunkerIntResult;
					} else {
						// Other balls use the spin stored in their replay. A near-pin tournament
						// uses zero, except one specific tournament and hole pair that gets 0.5
						// back spin.
						Vector2 spin;
						if (Singleton<Game>.Instance.GameMode == GameModes.Tournament && Singleton<Game>.Instance.TournamentInfo.gameKind == Golf2Define.GameKind.NearPin) {
								spin.x = 0;
								spin.y = 0;
								if (Singleton<Game>.Instance.TournamentNum == 7 && Singleton<Game>.Instance.ContinuityHoleCount == 2)
								{
									spin.y = 0.5f;
								}
						} else {
						spin = Owner.GetCurrentShotReplayParams ().Spin ; //リプレイのスピン
						}
						backSpin = spin.y;
						sideSpin = spin.x;
					}


                    // Negative back spin is topspin, which swaps the strength constant for
                    // ConstTopSpin.
                    if( backSpin < 0.0f) {
                        BackSpin = Singleton<StageFlowBase>.Instance.ConstTopSpin;
                    }
					if( mContactGround != null )
                    {
                        // Ground type values above 10 are clamped to 10 before indexing
                        // m_GroundBackSpinRate. With no contact ground the rate is skipped and
                        // only logged.
                        int indexs = (int)mContactGround.GetType() ;                        
                        if (indexs > 10)  {
                            Debug.Log("out of range ball groundType:" + indexs);
                            indexs = 10;
                        }

                        BackSpin *= (Singleton<StageFlowBase>.Instance.m_GroundBackSpinRate[indexs]);
                    }
                    else 
                    {
                        Debug.Log(" ball.OnCollisionEnter mContactGround is null!!!");
                    }

                    // The ×1000 and ×0.001 cancel, so the impulse is -forward × 30 × backSpin ×
                    // BackSpin. For example, with forward (0,0,1), backSpin 0.5 and BackSpin 0.1,
                    // the impulse is z = -1.5.
                    addX -= playerForward.x * 30.0f *(backSpin) * BackSpin;
                    addZ -= playerForward.z * 30.0f *(backSpin) * BackSpin;

                    Vector3 addForce;
                    addForce.x = addX * 1000;
                    addForce.y = 0;
                    addForce.z = addZ * 1000;

                    GetComponent<Rigidbody>().AddForce(addForce * 0.001f, ForceMode.Impulse);
                    
                    boundFlag = true;
                    onCollision = true;
                }
            }
        }
        

        if (Owner.clubSelecter.CurrentClubType != Club.Type.Patter || reflectFlag)
        {
            // Switches to the green camera when the contact ground is a Green whose object is not
            // named "green".
            if (ContactGround != null && ContactGround.GetType() == Ground.Type.Green && !IsTeeGreen())
            {
                Owner.player.OnGreenBallCamera();
            }
        }
    }

    void OnTriggerEnter(Collider other) {

        // カップインしたらゲーム進行させる
        if (other.tag == "Goal" && !mIsClear )  {
            OnCupIn();
        } else if (other.tag == "WaterHazard") {
            Owner.OB( false , true );
        } else if (other.tag == "Territory")
        {

        }

        Ground ground = other.gameObject.GetComponent<Ground>();
        // A ground trigger only changes the contact ground during a shot while the player is not
        // idle. Switching from an existing ground first lifts the ball by 1 cm.
        if (ground != null && !Owner.player.StateIsIdle &&  mIsShoted)
        {
            if (mContactGround != null) {
                Vector3 pos = transform.position;
                pos.y += 0.01f;
                transform.position = pos;
            }
            ChangeGround(ground);
        }
    }

    /// <summary>
    /// Replaces physics during the drop: velocity += gravity × dt, then position += velocity × dt.
    /// The kinematicVelocity captured at the switch carries the entry speed.
    /// </summary>
    private void KinematicFallIntoCup() 
    {	
        Vector3 pos = transform.position;

        Vector3 accel = gravity * Utility.GetDeltaTime();
        kinematicVelocity += accel;
        Vector3 velo = kinematicVelocity * Utility.GetDeltaTime();
        pos += velo;
        transform.position = pos;

        int cupIndex = Singleton<StageFlowBase>.Instance.SelectedCupIndex;
        Vector3 cupPos = Singleton<StageFlowBase>.Instance.NullCup.position;
        Vector3 horizontalBallToCup = transform.position - cupPos;
        horizontalBallToCup.y = 0;
        // The cup radius minus the ball radius is the furthest the ball's centre may be from the
        // cup's axis. For example, a radius of 0.021 gives 0.057 m.
        float CUP_RADIUS = 0.156f/2 - radius;

        // A ball outside that circle and still moving outward is pinned to the circle, and its
        // horizontal velocity is zeroed, so it falls straight down.
        if (horizontalBallToCup.magnitude > CUP_RADIUS && Vector3.Dot(horizontalBallToCup, kinematicVelocity) > 0 ) 
        {
            float toBallMagnitude = horizontalBallToCup.magnitude;
            Vector3 pushVer = horizontalBallToCup.normalized * CUP_RADIUS ;
            kinematicVelocity.x = kinematicVelocity.z = 0;
            Vector3 newPos = transform.position;
            newPos.x = cupPos.x + pushVer.x;
            newPos.z = cupPos.z + pushVer.z;
            transform.position = newPos;
        }
        if (horizontalBallToCup.magnitude <= CUP_RADIUS) 
        {
            SetShadowActive(false);
        }
        // The cup-in fires when the ball drops below the cup's origin height. The ball is held at
        // that height and OnCupIn runs.
        if (cupPos.y > pos.y)
        {
            pos.y = cupPos.y;
            transform.position = pos;
            cupInEnd = true;

            OnCupIn();            
        }
    }

    /// <summary>
    /// Uses the first RoundShadow under this object, including inactive ones, so one must exist. It
    /// only calls SetActive when the state actually changes.
    /// </summary>
    public void SetShadowActive(bool active)
    {
        RoundShadow[] roundShadow = this.gameObject.GetComponentsInChildren<RoundShadow>(true);
        if (roundShadow[0].gameObject.activeInHierarchy != active)
        {
            roundShadow[0].gameObject.SetActive(active);
        }
    }

    /// <summary>
    /// Runs every non-kinematic fixed step from WaitShotEnd_InFixed. It decides whether the ball
    /// drops (by switching the body to kinematic, so FixedUpdate calls KinematicFallIntoCup next),
    /// lips out off the inside of the rim, or bounces off the rim edge crossed during this step.
    /// </summary>
    private void HankeiInaiNaraAnaNiOtiruHeSenni()
    {
        Rigidbody rigid = myRigidbody;
        if (rigid.IsSleeping()) {
            return;
        }
        if( rigid.isKinematic ) {
            return;
        }

        Vector3 vel = rigid.velocity;
        // Above ThroughCupSpeed a player ball (and an NPC ball when NpcUseThroughCup is set) skips
        // all cup handling. Only the segment start is moved, so the next slower step does not
        // sweep back across the hole.
        if (vel.magnitude > Singleton<DebugManager>.Instance.DebugParams.ThroughCupSpeed) {
            if (Singleton<DebugManager>.Instance.DebugParams.NpcUseThroughCup || Owner.IsPlayer) {
                // 速度が速いとカップをすり抜けることがあるため、
                // すり抜け可能状態を解除しておく
                previousFramePosition = transform.position;
                return;
            }
        }

        const float CUP_RADIUS = 0.156f / 2;
        int cupIndex = Singleton<StageFlowBase>.Instance.SelectedCupIndex;
        Vector3 cupPos = Singleton<StageFlowBase>.Instance.NullCup.position;
        Vector3 cupTop = cupPos + Vector3.up * Utility.CUP_HEIGHT_LENGTH;
        // Vertical band around the cup origin: the ball radius, plus the cup height, plus 2 cm.
        // Outside it nothing happens.
        float p = radius + Utility.CUP_HEIGHT_LENGTH + 0.02f;        
        Vector3 toBall = transform.position - cupPos;
        float absY = Mathf.Abs(toBall.y);
        Vector3 horizontalBallToCup = toBall;

        horizontalBallToCup.y = 0;
        if (horizontalBallToCup.magnitude <= CUP_RADIUS - TYOUSEI_ATAI * radius) {
            
         
            previousFrameOnCup = true;

            {
                if (absY <= p) {
                    // If the ball is slow enough, its velocity is stored, the body sleeps and it
                    // becomes kinematic, which hands motion to KinematicFallIntoCup.
                    if (AnaniOtiruJouken(rigid,horizontalBallToCup) ) {
                        kinematicVelocity = rigid.velocity;
                        rigid.Sleep();
                        rigid.isKinematic = true;
                    } else {
                        if (reflectFlag) {
                            return;
                        }
                        Vector3 velVec = rigid.velocity;
                        velVec.y = 0.0f;
                        // The outward component of the travel direction along the offset, divided
                        // by 0.078. At 0.5 or more (travel heading outward with at least 0.039 m
                        // of offset along it), the ball is lipped back once at a fifth of its
                        // reflected speed and may still be captured.
                        var dot = Vector3.Dot(velVec.normalized, horizontalBallToCup ) / CUP_RADIUS ;

                        if(dot >= 0.5f ) {
                            Vector3 outVelocity = ComputeCupReflectedVelocity(velVec, horizontalBallToCup, rigid.velocity);
                            rigid.velocity = outVelocity;
                            rigid.angularVelocity = Vector3.zero;
                            Debug.Log("反射！！！！");
                            reflectFlag = true;

                            if (AnaniOtiruJouken(rigid, horizontalBallToCup)) {
                                kinematicVelocity = rigid.velocity;
                                rigid.Sleep();
                                rigid.isKinematic = true;
                            }

                        }
                    }
                }
            }          
        } else {
            // Outside the inner circle, a rim bounce happens when the flattened path of this step
            // crosses the full 0.078 m rim circle around cupTop. The ball is then placed at cupTop
            // plus 0.078 - radius along its offset direction, keeping its height.
            if (absY <= p && !reflectFlag)
            {
                // 現フレームでの移動ベクトル
                // ボールの直径は穴の直径より短い前提
                Vector3 toBallVec = transform.position - previousFramePosition;
                toBallVec.y = 0;
                bool cross = CircleIntersectsLineSegment(cupTop, 0.156f / 2 , previousFramePosition, transform.position);
                
                if (cross)
                {
                    // 移動ベクトルを反射

                    Vector3 velVec = rigid.velocity;
                    velVec.y = 0.0f;
                    Vector3 outVelocity = ComputeCupReflectedVelocity(velVec, horizontalBallToCup, rigid.velocity);
                    rigid.velocity = outVelocity;
                    rigid.angularVelocity = Vector3.zero;

                    Vector3 newPos = horizontalBallToCup.normalized * (CUP_RADIUS - radius);


                    Vector3 pos = cupTop + newPos;
                    pos.y = transform.position.y;
                    transform.position = pos;

                    reflectFlag = true;

                    if (AnaniOtiruJouken(rigid, horizontalBallToCup)) {
                        kinematicVelocity = rigid.velocity;
                        rigid.Sleep();
                        rigid.isKinematic = true;
                    }
                }
            }

            previousFrameOnCup = false;
        }

        previousFramePosition = transform.position;
    }

    /// <summary>
    /// True when horizontal velocity points toward or across the cup centre (dot ≤ 0), which
    /// includes zero velocity.
    /// </summary>
    private bool SokudoToGyakumuki(Rigidbody rigid, Vector3 horizontalCupToBall) {
        Vector3 horiVelo = rigid.velocity;
        horiVelo.y = 0;
        
        float dot = Vector3.Dot(horizontalCupToBall, horiVelo);

        bool gyakumuki = dot <= 0;        

        return gyakumuki;
    }

    /// <summary>
    /// Capture happens at 2 m/s or less while heading inward, or at 0.6 m/s or less in any
    /// direction. For example, 1.5 m/s inward is true, 1.5 m/s outward is false, 0.5 m/s outward is
    /// true and 2.5 m/s inward is false.
    /// </summary>
    private bool AnaniOtiruJouken(Rigidbody rigid,Vector3 horizontalCupToBall) {
        bool subete;
        bool gyakumuki;
        bool jyou;

        subete = rigid.velocity.magnitude <= SUGU_ANANI_OTIRU_SPEED;

        gyakumuki = SokudoToGyakumuki(rigid, horizontalCupToBall);

        if (!gyakumuki) {
            if (rigid.velocity.magnitude <= SUGU_ANANI_OTIRU_SPEED * 0.3f) {
                return true;
            }
        }

        jyou = subete && gyakumuki;
        return jyou;
    }

    /// <summary>
    /// Works in the XZ plane. The distance from the centre to the infinite line is |cross| / |AB|,
    /// or |CA| for a zero-length segment, and beyond the radius the result is false.
    /// </summary>
    private bool CircleIntersectsLineSegment(Vector3 circleCenter, float circleRadius, Vector3 lineSegmentPointA, Vector3 lineSegmentPointB)
    {        
        circleCenter.y = 0;
        lineSegmentPointA.y = 0;
        lineSegmentPointB.y = 0;
        Vector3 toA = circleCenter - lineSegmentPointA;
        Vector3 toB = circleCenter - lineSegmentPointB;
        Vector3 forwardLine = lineSegmentPointB - lineSegmentPointA;

        float distance;
        if (forwardLine.magnitude == 0.0f) {
            distance = toA.magnitude;
        } else {
            distance = Vector3.Cross(forwardLine, toA).magnitude / forwardLine.magnitude;
        }

        if (distance > circleRadius)
            return false;

        var dotA = Vector3.Dot(forwardLine, toA);
        var dotB = Vector3.Dot(forwardLine, toB);

        // if on segment
        if (dotA * dotB > 0.0f)
        {
            bool aInside = toA.magnitude <= circleRadius;
            bool bInside = toB.magnitude <= circleRadius;

            return aInside || bInside;
        }

        return true;
    }

    /// <summary>
    /// Builds a rim normal from the travel direction. The lateral offset of the ball relative to
    /// travel, divided by 0.078, maps to t in 0..1, turning the direction by 150 to 210 degrees
    /// (180 = straight back for a centred hit). Lerp clamps t, so larger offsets stay at 150 or
    /// 210.
    /// </summary>
    private Vector3 ComputeCupReflectedVelocity(Vector3 horizontalVelocity, Vector3 horizontalCupToBall, Vector3 rigidbodyVelocity) {
        const float CUP_RADIUS = 0.156f / 2;
        Vector3 velDir = rigidbodyVelocity;
        velDir.y = 0;
        velDir.Normalize();

        Vector3 velDir90 = Quaternion.Euler(0.0f, 90.0f, 0.0f) * velDir;

        // 移動ベクトルとカップの中心との距離に応じて反射の向きを決める
        float dot = Vector3.Dot(horizontalCupToBall,velDir90.normalized);
        float rate = dot / CUP_RADIUS;
        float t = 0.5f * rate + 0.5f;
                
        float angle90 = Mathf.Lerp(150, 210, t);

        Vector3 orthogonalVec = Quaternion.Euler(0.0f, angle90, 0.0f) * velDir;

		float fixx = 0.06f;
		// The normal is tilted upward by 0.7071 + 0.06 × horizontal speed before normalising. At 1
		// m/s this gives y = 0.7671, so faster balls are thrown up more. Only the magnitude of
		// horizontalVelocity is used.
		orthogonalVec.y = 0.7071f + fixx * horizontalVelocity.magnitude;

        orthogonalVec.Normalize();

        Vector3 outVelocitypre = Vector3.Reflect(rigidbodyVelocity, orthogonalVec);
        float effect = 0.2f;
        // The reflected full velocity is kept at 20% of its size.
        Vector3 outVelocity = outVelocitypre * effect;

        return outVelocity;
    }

    void OnDrawGizmos ()
    {
		// Shows, in the editor, the previous non-kinematic step swept by FixedUpdate's raycasts.
		Gizmos.DrawLine(gizmoPreviousPosition, gizmoPosition);
    }

    // デバッグ情報
    void OnGUI()
    {
        // Shows the replay-difference label for as many OnGUI calls as the counter holds,
        // decreasing once per call, in debug builds with the debug GUI enabled. Density scales the
        // layout, so a target width twice the native width doubles the 20 pt font to 40.
        if (replayPosDifferentCount > 0 && Debug.isDebugBuild ) {
            replayPosDifferentCount--;

            Vector2 density;
            Vector2 nativeResolution = Utility.GetTargetResolution();
            density.x = nativeResolution.x / Utility.GetNativeResolution().x;
            density.y = nativeResolution.y / Utility.GetNativeResolution().y;
            
            GUIStyle guiStyle = new GUIStyle();
            guiStyle.fontSize = (int)(20 * density.x);
            if (Singleton<DebugManager>.Instance.DebugParams.DebugGuiEnabled) {
                GUI.Label(new Rect(100 * density.x, 400 * density.y, 100 * density.x, 40 * density.y), "Replay different " + replayPosDifferentCount, guiStyle );
            }
        }


        if (!Singleton<DebugManager>.Instance.DebugParams.DebugGuiEnabled) {
            return;
        }
    }
    public string ContactGameObjectName {
        get {
            return contactGameObjectName;
        }
    }
    /// <summary>
    /// True only when the contact object is named "green". ChangeGround(null) sets that name, while
    /// clearing the ground through ContactGround or OnTriggerExit leaves the old name.
    /// </summary>
    public bool IsTeeGreen()
    {
        if( contactGameObjectName == null ) {
            return false;
        }

        bool isTeeGreen = (contactGameObjectName == "green");
        return isTeeGreen;
    }
    public bool IsCupGreen()
    {
        // Without a contact ground the type defaults to Green, so the result then depends only on
        // the stored name.
        Ground.Type groundType = Ground.Type.Green;
        if (mContactGround) {
            groundType = mContactGround.GetType();
        }

        bool cupGreen = (groundType == Ground.Type.Green && !IsTeeGreen());
        return cupGreen;
    }

    /// <summary>
    /// The only setter that also updates contactGameObjectName. A null ground records the name
    /// "green", which IsTeeGreen reports as the tee green.
    /// </summary>
    public void ChangeGround(Ground ground) {
        mContactGround = ground;
        if (ground == null) {
            contactGameObjectName = "green";
        }else {
            contactGameObjectName = ground.gameObject.name;
        }
    }

    void OnTriggerStay(Collider other) {

        Ground ground = other.gameObject.GetComponent<Ground>();
        // Refreshes the contact ground on every physics step the ball overlaps a ground trigger
        // during a shot, so the latest overlapping ground wins.
        if (ground != null && !Owner.player.StateIsIdle && mIsShoted) {
            ChangeGround(ground);
        }
    }

    void OnTriggerExit(Collider other) {

        // Leaving the InBounds trigger reports OB whether or not a shot is in progress.
        if (other.tag == "InBounds")  {
            Owner.OB( true , true );
        }

        if (!Owner.player.StateIsIdle && mIsShoted) {
            Ground ground = other.gameObject.GetComponent<Ground>();
            // Only the current ground is cleared, so exiting an older overlap does not drop
            // contact. A null contact makes JimaePhysicsUpdate treat the ball as airborne.
            if (ground != null && mContactGround == ground) {
                mContactGround = null;
            }
        }

    }

    void AdjustGreenFriction() {

        // Sets the friction on the material of the CupCollider's MeshCollider. Putters use
        // greenPatterFriction, other clubs greenNormalFriction, and nothing happens if either
        // object is missing.
        GameObject cupCollider = GameObject.FindGameObjectWithTag("CupCollider");

        if (cupCollider) {
            MeshCollider meshCollider = cupCollider.GetComponent<MeshCollider>();
            if (meshCollider) {
                PhysicMaterial material = meshCollider.material;
                if(Owner.clubSelecter.CurrentClubType != Club.Type.Patter)
                {
                    material.dynamicFriction = greenNormalFriction;
                    material.staticFriction = greenNormalFriction;
                }
                else
                {
                    material.dynamicFriction = greenPatterFriction;
                    material.staticFriction = greenPatterFriction;

                }
            }
        }
    }

    [SerializeField] float greenNormalFriction = 0.25f;
    [SerializeField] float greenPatterFriction = 0.25f;

    // バウンド時と最後の影響を区別するのに利用
    int boundCount = 1;


    /// <summary>
    /// ボールを撃つ
    /// </summary>
    /// <param name="force">ボールに与える力</param>
	public void	Shot(Vector3 force) {
        // Resets the per-shot cup, bounce and trail state, scales force by the rough or bunker
        // rate of the shot ground, and sets velocity to force / 0.2. For example, a force of
        // (0,4,10) from rough at rate 0.8 gives (0,3.2,8), then (0,16,40).
        AdjustGreenFriction();
        boundFlag = false;
        gravity = new Vector3(0, -9.81f, 0);
        reflectFlag = false;
        previousFrameOnCup = false;
        previousFramePosition = transform.position;
        
        float rate = 1.0f;
        Ground shotGround = Owner.player.ShotGround;
        if (shotGround != null)
        {
            if (shotGround.GetType() == Ground.Type.Rough)
            {
                rate = Singleton<StageFlowBase>.Instance.RoughShotRate;
            }
            else if (shotGround.GetType() == Ground.Type.Bunker)
            {
                rate = Singleton<StageFlowBase>.Instance.BunkerShotRate;
            }
        }

        force *= rate;
        GetComponent<Rigidbody>().WakeUp();

        Vector3 velocity;
        velocity = force;
        velocity /= 0.2f;
        GetComponent<Rigidbody>().velocity = velocity;

        // Only the first Shot since the last stop lifts the ball by 0.1 (except with a putter) and
        // plays the ground effect chosen by LatestGroundType. The tee green adds a fairway effect.
        if (!mIsShoted) {

            if (Owner.clubSelecter.CurrentClubType != Club.Type.Patter) {
                Vector3 pos = transform.position;
                pos.y += 0.1f;
                transform.position = pos;
            }

            // ショットエフェクトを出す
            switch (mLatestGroundType) {
            case Ground.Type.Bunker:
                PlayEffect(EffectType.SandDust);
                break;

            case Ground.Type.Fairway:
                PlayEffect(EffectType.ReefFairway00 );
                PlayEffect(EffectType.ReefFairway01);
                PlayEffect(EffectType.ReefFairway02);
                PlayEffect(EffectType.ReefFairway03);
                PlayEffect(EffectType.ReefFairway04);
                break;

            case Ground.Type.Rough:
                PlayEffect(EffectType.ReefRough00 );
                PlayEffect(EffectType.ReefRough01);
                PlayEffect(EffectType.ReefRough02);
                PlayEffect(EffectType.ReefRough03);
                PlayEffect(EffectType.ReefRough04);
                break;
            }

            if( IsTeeGreen() ) {
                PlayEffect(EffectType.ReefFairway00);
            }
        }

        mIsShoted = true;

        mNowSpinPower = Vector3.zero;

        PreFadeOutTime = 1.0f;
        NewFadeOutTime = 0.17f;
        FadeOutParam = 0.0f;

        // The first ground collision makes this 1, which enables rolling resistance and the
        // carry/roll split.
        boundCount = 0;
        waterHazard = false;

        rollDistance = 0.0f;
    }

    /// <summary>
    /// 空振りのショット（ボールは動かさない）
    /// </summary>
    /// <param name="force">ボールに与える力</param>
    public void ShotEmptiness(Vector3 force)
    {
        // Runs the same resets as Shot but never gives the body a velocity. It ends with mIsShoted
        // false and the body asleep, so Update keeps holding the ball.
        AdjustGreenFriction();
        boundFlag = false;
        gravity = new Vector3(0, -9.81f, 0);
        reflectFlag = false;
        previousFrameOnCup = false;
        previousFramePosition = transform.position;

        float rate = 1.0f;
        Ground shotGround = Owner.player.ShotGround;
        if (shotGround != null)
        {
            if (shotGround.GetType() == Ground.Type.Rough)
            {
                rate = Singleton<StageFlowBase>.Instance.RoughShotRate;
            }
            else if (shotGround.GetType() == Ground.Type.Bunker)
            {
                rate = Singleton<StageFlowBase>.Instance.BunkerShotRate;
            }
        }

        force *= rate;
        GetComponent<Rigidbody>().WakeUp();

        Vector3 velocity;
        velocity = force;

        if (!mIsShoted)
        {
            PlayEffect(EffectType.ReefFairway00);
        }

        mIsShoted = true;
        mIsShoted = false;
        mNowSpinPower = Vector3.zero;

        PreFadeOutTime = 1.0f;
        NewFadeOutTime = 0.17f;
        FadeOutParam = 0.0f;

        boundCount = 0;

        rollDistance = 0.0f;
        GetComponent<Rigidbody>().Sleep();
    }

    #region test
    // トレイルの線分を減らす際の時間
    private float PreFadeOutTime;
    /// <summary>
    /// End points of the trail lifetime. Update blends between them using FadeOutParam, and Shot
    /// resets all three.
    /// </summary>
    private float NewFadeOutTime;
    private float FadeOutParam;
    #endregion


    /// <summary>
    /// ショットが終了するのを待つ
    /// </summary>
    private void WaitShotEnd_InFixed() {

        // Runs every fixed step. OB returns at once. A kinematic drop counts as stopped only when
        // cupInEnd is set. Otherwise, after the cup check, the ball must stay under both sleep
        // thresholds with IntentionShotDone true.
        if(Owner.IsOb) {
            return;
        }
        bool stop = GetComponent<Rigidbody>().IsSleeping();

        bool vcheck = GetComponent<Rigidbody>().velocity.magnitude < sleepVelocity;
        bool acheck = GetComponent<Rigidbody>().angularVelocity.magnitude < sleepAngularVelocity;
        if (IntentionShotDone && GetComponent<Rigidbody>().isKinematic) {
            stop = cupInEnd;
        } else {
            HankeiInaiNaraAnaNiOtiruHeSenni();
            stop = vcheck && acheck && IntentionShotDone;

            if (stop) {
                stopTimer += Time.fixedDeltaTime;
            } else {

                // On rough, the thresholds are scaled by ROUGH_STOP_MAGNITUDE_ADJUST_COEFFICIENT,
                // so a value of 2 lets a ball at 0.5 m/s count as stopped. Any failure resets the
                // timer.
                if( mContactGround != null && mContactGround.GetType() == Ground.Type.Rough ) {

                    bool vcheck01 = (GetComponent<Rigidbody>().velocity.magnitude < sleepVelocity * ROUGH_STOP_MAGNITUDE_ADJUST_COEFFICIENT);
                    bool acheck01 = (GetComponent<Rigidbody>().angularVelocity.magnitude < sleepAngularVelocity * ROUGH_STOP_MAGNITUDE_ADJUST_COEFFICIENT);
                    bool stop01 = vcheck01 && acheck01 && IntentionShotDone;
                    if (stop01) {
                        stopTimer += Time.fixedDeltaTime;
                        stop = true;
                    } else {
                        stopTimer = 0.0f;
                    }

                } else {
                    stopTimer = 0.0f;
                }
            }
        }

        float toBeStopTime = 0.2f;

        // Needs a contact ground and more than 0.2 s of continuous stop, which is about 11 steps
        // at a 0.02 s fixed step.
        if (stop && (mContactGround) && stopTimer > toBeStopTime  ) {

            // A stopped trial ball is not scored and the shot is retried.
            if (Owner.IsPlayer && Owner.ItemStatus_.TrialBallIsActive) 
            {
                Owner.ItemStatus_.TrialBallIsActive = false;
                Owner.ball.IntentionShotDone = false;
                stopTimer = 0.0f;
                reflectFlag = false;

                Owner.StartCoroutine("RetryShot");
                return;
            }

            waitShotEnd = false;
            IntentionShotDone = false;
            stopTimer = 0.0f;
            
			// Near-pin tournaments leave the position alone, while other non-player balls are
			// snapped to the replay's stop position and the sweep start is resynced.
			if( Singleton<Game>.Instance.GameMode == GameModes.Tournament && Singleton<Game>.Instance.TournamentInfo.gameKind == Golf2Define.GameKind.NearPin ) {
			} else if( !Owner.IsPlayer ) {
                //停止位置がリプレイの保存データと少しずれる可能性がある。
                //ずれた場合に不自然に見えるので、リプレイの停止位置に移動させてからスリープさせる。
                ShotReplayParams srp = Owner.GetCurrentShotReplayParams();
                Vector3 replayStopPos = srp.BallStopPosition;
                Vector3 stopPos = transform.position;
                if (replayStopPos.x != stopPos.x ||
                    replayStopPos.y != stopPos.y ||
                    replayStopPos.z != stopPos.z) {
                    transform.position = replayStopPos;
                }

                DontGoThroughThings_SetPreviousPosition(transform.position);
			}

            GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
            GetComponent<Rigidbody>().velocity = Vector3.zero;
            GetComponent<Rigidbody>().Sleep();
            if (Owner.IsPlayer) {
                Singleton<IdleGuiManager>.Instance.OnEndIdle();
            }

            // Reads mContactGround here, which the condition above guaranteed to be present.
            Ground.Type groundType = mContactGround.GetType();
            if( waterHazard ) {
                groundType = Ground.Type.Water;
            }
            bool firstOnGreen;
            int addGoodPlayPoint;
            ComputeScore.GreenOnGoodPlayPointTypes greenOnGoodPlayPointTypes = ComputeGreenGoodPlayPoint(groundType, out firstOnGreen, out addGoodPlayPoint);
            // Only the GolfBall0-layer ball adds good-play points globally and resets the player's
            // power-up.
            if (gameObject.layer == LayerMask.NameToLayer("GolfBall0"))
            {

                Singleton<Game>.Instance.GoodPlayPoint += addGoodPlayPoint;
                Singleton<StageFlowBase>.Instance.PlayerPlayer.player.InitPowerUp();
                
            }

            // A skip goes straight to the end-of-stop flow, otherwise the ground-type animation
            // runs and calls back when it finishes.
            if (Owner.IsSkipButtonPressedInMyTurn) {
                Debug.LogWarning("OnEndGroundAnimation();, " + Owner.PlayerName);
                OnEndGroundAnimation();
            }else
            {
                if (!Owner.IsPlayer)
                {
                    nearPinGroundStopFlag = true;
                }

                Singleton<StageFlowBase>.Instance.PlayerPlayer.ProductionManager_.TurnStartAnimation_.Deactivate();
                
                Owner.ProductionManager_.StartGroundTypeAnimation(groundType, this, firstOnGreen, greenOnGoodPlayPointTypes, addGoodPlayPoint);
            }

            renderflag = false;
        }
    }
    /// <summary>
    /// Scores a normal stop through ComputeScore with onGreenAlready by ref. The groundType
    /// parameter is not forwarded.
    /// </summary>
    private ComputeScore.GreenOnGoodPlayPointTypes ComputeGreenGoodPlayPoint(Ground.Type groundType, out bool firstOnGreen, out int addGoodPlayPoint) {
        ComputeScore.GreenOnGoodPlayPointTypes greenOnGoodPlayPointTypes = ComputeScore.ComputeOnGreenGoodPlayPoint(ref onGreenAlready, out firstOnGreen, out addGoodPlayPoint, this, Owner.Par, Owner.ShotCount);
        return greenOnGoodPlayPointTypes;
    }
    private ComputeScore.GreenOnGoodPlayPointTypes ComputeGreenGoodPlayPoint_CupIn(Ground.Type groundType, out bool firstOnGreen, out int addGoodPlayPoint) {

        // Scores a cup-in through the chip-in variant, sharing the same onGreenAlready state.
        ComputeScore.GreenOnGoodPlayPointTypes greenOnGoodPlayPointTypes = ComputeScore.ComputeOnGreenGoodPlayPoint_ChipIn(ref onGreenAlready, out firstOnGreen, out addGoodPlayPoint, this, Owner.Par, Owner.ShotCount);
        return greenOnGoodPlayPointTypes;
    }
    /// <summary>
    /// グラウンドタイプ演出の再生が終わったタイミングで呼ばれる
    /// </summary>
    public void OnEndGroundAnimation() {
        // Finishing step after a stop. It bails out if cleared, handles stroke-over, then ends a
        // near-pin round. Otherwise it saves the player's stop data, or reproduces an NPC's
        // replayed stop, and passes the turn on.
        if ( IsCupIn || Owner.IsStageClear ) {
            return;
        }

        if( Owner.StrokeOverCheck() ) {
            Owner.StrokeOver();
            return;
        }

        mIsShoted = false;

		if (Singleton<Game>.Instance.GameMode == GameModes.Tournament && Singleton<Game>.Instance.TournamentInfo.gameKind == Golf2Define.GameKind.NearPin) {
            mIsClear = true;

            ForceStopWaitShotEnd_InFixed();
            Owner.StageClear( 0.5f );

            return;
        }

        #region
        if (Owner.IsPlayer) {
            // リプレイデータ保存
            ShotReplayParams srp = Owner.player.ShotReplayParams;
            srp.BallStopPosition = transform.position;
            // With water set, the saved ground is Water. Otherwise mContactGround must be non-null
            // here.
            srp.BallStopGroundType = waterHazard ? Ground.Type.Water : mContactGround.GetType();
            srp.BallStopGroundObjectName = contactGameObjectName;
            waterHazard = false;
        } else {
            List<ShotReplayParams> shotReplayParamsContainer = Owner.ReplayNotamenoHoleReplayParams.ShotReplayParamsContainer;
            // Index of the replayed shot, so ShotCountDabatuNuki must be at least 1 and within the
            // stored shot list.
            int objectShotCount = Owner.ShotCountDabatuNuki - 1;
            ShotReplayParams srp = shotReplayParamsContainer[objectShotCount];

            //停止位置がリプレイの保存データと少しずれる可能性がある。
            //ずれた場合に不自然に見えるので、リプレイの停止位置に移動させてからスリープさせる。
            Vector3 replayStopPos = srp.BallStopPosition;
            Vector3 stopPos = transform.position;
            if (replayStopPos.x != stopPos.x ||
                replayStopPos.y != stopPos.y ||
                replayStopPos.z != stopPos.z) {
                Debug.LogWarning("ガガガガガリプレイデータの静止位置と再現後の静止位置にずれがありました");
                transform.position = replayStopPos;
            }

            DontGoThroughThings_SetPreviousPosition(transform.position);

            //ボールの座標から地面を再現
            Ground groundOfStopPosition = Singleton<GroundManager>.Instance.Vars
                .Where(e => e.GetType() == srp.BallStopGroundType && e.name == srp.BallStopGroundObjectName)
                .FirstOrDefault();
            // The replay's ground is found by type and object name, with the first match used. If
            // none is found, the last contact ground is kept and an error is logged.
            if (groundOfStopPosition == null) {

                Debug.LogError("ボール着地地点の地面材質が再現できませんでした:<name>"+ srp.BallStopGroundObjectName + "</name>");
            } else {
                ChangeGround(groundOfStopPosition);
            }

            // The last recorded shot of an NPC replay always ends in the cup, so the ball is
            // cupped here.
            if( objectShotCount == shotReplayParamsContainer.Count - 1 ) {
                // リプレイの最後だったらカップインさせて終了
                OnCupIn( false );
                return;
            }
        }
        #endregion

       if( !Owner.IsSkipButtonPressedInMyTurn )
       {
           Singleton<DependencyProc>.Instance.StopDelayedSkipButtonShowHide();
       }

        Owner.IsAddressKaraBallTomarumadeNojoutai = false;

        if (Singleton<DependencyProc>.Instance.ActivePlayerIndex >= 0)
        {
            Owner.player.UpdatePosition();
        }

        // If the next player is an NPC and the player has not cleared, a player's turn goes to the
        // player idle flow and an NPC's turn waits on the live camera. Otherwise the normal
        // next-player idle runs. After a skip only the skip flag is cleared.
        PlayerKanrenMatomari nextPlayer = Singleton<DependencyProc>.Instance.SearchNextPlayer(Singleton<StageFlowBase>.Instance.PlayerKanrenArray);

        if (!this.Owner.IsSkipButtonPressedInMyTurn && !IsCupIn)
        {
            if (!nextPlayer.IsPlayer && Singleton<StageFlowBase>.Instance.PlayerPlayer.clear == false)
            {
                if (Owner.IsPlayer)
                {
                    Singleton<DependencyProc>.Instance.IdleNextPlayerPlayer(Owner);
                }else
                {
                    Singleton<IdleGuiManager>.Instance.WaitLiveCamera();
                }
            }else
            {
                Singleton<DependencyProc>.Instance.IdleNextPlayer(Owner);
            }            
        }else
        {
            Owner.IsSkipButtonPressedInMyTurn = false;
        }
    }

    /// <summary>
    /// グラウンドタイプ演出スキップの再生が終わったタイミングで
    /// </summary>
    public void OnEndGroundAnimationSkip()
    {
        // Same stop handling as OnEndGroundAnimation but used after a skip. It also clears
        // renderflag, always stops the delayed skip button and does not pass the turn.
        if (IsCupIn || Owner.IsStageClear)
        {
            return;
        }

        if (Owner.StrokeOverCheck())
        {
            Owner.StrokeOver();
            return;
        }

        renderflag = false;

        mIsShoted = false;

        if (Singleton<Game>.Instance.GameMode == GameModes.Tournament && Singleton<Game>.Instance.TournamentInfo.gameKind == Golf2Define.GameKind.NearPin) {
            mIsClear = true;

            ForceStopWaitShotEnd_InFixed();
            Owner.StageClear(0.5f);

            return;
        }

        #region
        if (Owner.IsPlayer)
        {
            // リプレイデータ保存
            ShotReplayParams srp = Owner.player.ShotReplayParams;
            srp.BallStopPosition = transform.position;
            srp.BallStopGroundType = waterHazard ? Ground.Type.Water : mContactGround.GetType();
            srp.BallStopGroundObjectName = contactGameObjectName;
            waterHazard = false;
        }
        else
        {
            List<ShotReplayParams> shotReplayParamsContainer = Owner.ReplayNotamenoHoleReplayParams.ShotReplayParamsContainer;
            int objectShotCount = Owner.ShotCountDabatuNuki - 1;
            ShotReplayParams srp = shotReplayParamsContainer[objectShotCount];

            //停止位置がリプレイの保存データと少しずれる可能性がある。
            //ずれた場合に不自然に見えるので、リプレイの停止位置に移動させてからスリープさせる。
            Vector3 replayStopPos = srp.BallStopPosition;
            Vector3 stopPos = transform.position;
            if (replayStopPos.x != stopPos.x ||
                replayStopPos.y != stopPos.y ||
                replayStopPos.z != stopPos.z)
            {
                Debug.LogWarning("ガガガガガリプレイデータの静止位置と再現後の静止位置にずれがありました");
                transform.position = replayStopPos;
            }

            DontGoThroughThings_SetPreviousPosition(transform.position);

            //ボールの座標から地面を再現
            Ground groundOfStopPosition = Singleton<GroundManager>.Instance.Vars
                .Where(e => e.GetType() == srp.BallStopGroundType && e.name == srp.BallStopGroundObjectName)
                .FirstOrDefault();
            if (groundOfStopPosition == null)
            {
                Debug.LogError("ボール着地地点の地面材質が再現できませんでした:<name>" + srp.BallStopGroundObjectName + "</name>");
            }
            else
            {
                ChangeGround(groundOfStopPosition);
            }

            if (objectShotCount == shotReplayParamsContainer.Count - 1)
            {
                // リプレイの最後だったらカップインさせて終了
                OnCupIn(false);
                return;
            }
        }
        #endregion
        

        
        Singleton<DependencyProc>.Instance.StopDelayedSkipButtonShowHide();

        Owner.IsAddressKaraBallTomarumadeNojoutai = false;

        if (Singleton<DependencyProc>.Instance.ActivePlayerIndex >= 0)
        {
            Owner.player.UpdatePosition();
        }
    }

    /// <summary>
    /// Zeroes motion, sleeps the body and clears the shot, wait and stop-timer state, so
    /// WaitShotEnd_InFixed cannot report a stop afterwards. For the player it also ends the idle
    /// GUI.
    /// </summary>
    public void ForceStopWaitShotEnd_InFixed() {
        mIsShoted = false;
        waitShotEnd = false;
        IntentionShotDone = false;
        stopTimer = 0.0f;
        Rigidbody myRigidbody = GetComponent<Rigidbody>();
        myRigidbody.angularVelocity = Vector3.zero;
        myRigidbody.velocity = Vector3.zero;
        myRigidbody.Sleep();
        if( myRigidbody.IsSleeping()) {
            Debug.Log("この時点ではSleeping()");
        }

        if (Owner.IsPlayer) {
            Singleton<IdleGuiManager>.Instance.OnEndIdle();
        }

    }

    /// <summary>
    /// Same reset as ForceStopWaitShotEnd_InFixed, without touching the idle GUI.
    /// </summary>
    public void ForceStopWaitShotEnd_InFixed_Trial() {
        mIsShoted = false;
        waitShotEnd = false;
        IntentionShotDone = false;
        stopTimer = 0.0f;
        Rigidbody myRigidbody = GetComponent<Rigidbody>();
        myRigidbody.angularVelocity = Vector3.zero;
        myRigidbody.velocity = Vector3.zero;
        myRigidbody.Sleep();
        if (myRigidbody.IsSleeping()) {
            Debug.Log("この時点ではSleeping()");
        }
    }

    public void PlayImpactSE(string shotPlaySeName)
    {
        // Plays the given sound at the serialized impactSEVolume.
        Singleton<SoundManager>.Instance.PlaySE(shotPlaySeName, impactSEVolume);
    }

    [SerializeField] float impactSEVolume = 1.0f;
    /// <summary>
    /// Reapplied to the body in every Update.
    /// </summary>
    [SerializeField] Vector3 inertiaTensor = new Vector3(100.1f, 100.1f, 100.1f);


    [SerializeField] float effectScale = 1.0f;

    /// <summary>
    /// Must have one prefab per EffectType value below Num, because PlayEffect indexes it directly.
    /// </summary>
    [SerializeField] GameObject[] effetPrefabs = new GameObject[(int)EffectType.Num];

    /// <summary>
    /// Spawns the effect at the ball with uniform effectScale. Billboard effects are pointed at the
    /// owner's current camera.
    /// </summary>
    public void PlayEffect(EffectType type) {

        GameObject newObject = GameObject.Instantiate(effetPrefabs[(int)type]) as GameObject;

        newObject.transform.position = transform.position;
        newObject.transform.localScale = new Vector3(effectScale, effectScale, effectScale);

        CameraBillboard cameraBillboard = newObject.GetComponent<CameraBillboard>();
        if (cameraBillboard == null) {
            return;
        }

        cameraBillboard.TargetCamera = Owner.CurrentCamera.GetComponent<Camera>();
    }

    public float Radius {
        get {
            return radius;
        }
    }

    /// <summary>
    /// Returns Tee when there is no contact ground, unlike IsCupGreen, which assumes Green.
    /// </summary>
    public Ground.Type GetCurrentContactGroundType() {
        if (mContactGround == null) {
            return Ground.Type.Tee;
        }
        return mContactGround.GetType();
    }

    public int BoundCount {
        get {
            return boundCount;
        }
    }
    /// <summary>
    /// Chooses the shot effect in Shot. This class never assigns it.
    /// </summary>
    public Ground.Type LatestGroundType {
        get {
            return mLatestGroundType;
        }

        set {
            mLatestGroundType = value;
        }
    }

    /// <summary>
    /// The setter bypasses ChangeGround, so contactGameObjectName and IsTeeGreen keep their
    /// previous values.
    /// </summary>
    public Ground ContactGround {
        get {
            return mContactGround;
        }
        set {
            mContactGround = value;
        }
    }

    public bool IsShoted {
        get {
            return mIsShoted;
        }
    }

    /// <summary>
    /// Also true after a near-pin finish, since that path sets the same flag.
    /// </summary>
    public bool IsCupIn {
        get {
            return mIsClear;
        }
    }

    public Rigidbody ballRigidbody {
        get {
            return myRigidbody;
        }
    }


    private Ground.Type mLatestGroundType;

    /// <summary>
    /// Takes the first collider on a child object (the ball's own object is excluded) and derives
    /// the tunnelling thresholds from its bounds. The raycast mask is restricted to ground and
    /// Obstacle layers.
    /// </summary>
    private void DontGoThroughThings_Start() {
        IntentionShotDone = false;
        myRigidbody = GetComponent<Rigidbody>();
        myCollider = GameObjectExtensions.GetComponentsInChildrenWithoutSelf<Collider>(gameObject)[0];
        previousPosition = transform.position;
        minimumExtent = Mathf.Min(Mathf.Min(myCollider.bounds.extents.x, myCollider.bounds.extents.y), myCollider.bounds.extents.z);
        partialExtent = minimumExtent * (1.0f - skinWidth);
        sqrMinimumExtent = minimumExtent * minimumExtent;
        layerMask.value = Utility.GROUND_ONLY_LAYER_MASK | 1 << LayerMask.NameToLayer("Obstacle");
    }

    /// <summary>
    /// Must be called after any teleport, otherwise the next FixedUpdate raycasts along the jump
    /// and may report false hits or OB.
    /// </summary>
    public void DontGoThroughThings_SetPreviousPosition(Vector3 position) {
        previousPosition = position;
    }

    /// <summary>
    /// Custom forces for one fixed step of a shot. In the air it adds lift, side spin, back spin,
    /// drag and wind; on the ground it picks gravity and may pull a forced-cup-in replay toward the
    /// cup. After the first bounce it applies rolling resistance, then truncates the velocity and
    /// adds gravity.
    /// </summary>
    private void JimaePhysicsUpdate() {
        if (!mIsShoted) {
            return;
        }

        // 速度を小数点以下3桁で切り捨てるための倍率
        float roundScale = 1000.0f;

        // No contact ground means airborne. The frame of reference is the player's facing, or the
        // skip timing direction after a skip.
        if (mContactGround == null) {
            // 空中
            gravity = new Vector3(0, -9.81f, 0);

            Vector3 forward = Owner.player.transform.forward;
            Vector3 right = Owner.player.transform.right;
            if (Owner.IsSkipButtonPressedInMyTurn) {
                forward = Owner.player.GetSkipTimingDirection();
            }

            Vector3 horizontalVelocity = GetComponent<Rigidbody>().velocity;
            horizontalVelocity.y = 0;
            float speed = horizontalVelocity.magnitude;

            float lift = Singleton<StageFlowBase>.Instance.ConstBackLift;
            float addX = 0.0f;
            float addZ = 0.0f;
            float SideSpin = Singleton<StageFlowBase>.Instance.ConstSideSpin;
            float BackSpin = Singleton<StageFlowBase>.Instance.ConstBackSpin;
            float backSpin;
            float sideSpin;
            if (Owner.IsPlayer) {
                Vector2 spinRatio = Singleton<SpinGaugeManager>.Instance.GetCurSpinRatio();
                backSpin = (-spinRatio.y) + (-Singleton<SpinGaugeManager>.Instance.GetGroundSlopeSpinRatio().y) + Singleton<SpinGaugeManager>.Instance.GetMeetGaugeSpin().y;
                sideSpin = (-spinRatio.x) + (-Singleton<SpinGaugeManager>.Instance.GetGroundSlopeSpinRatio().x) + Singleton<SpinGaugeManager>.Instance.GetMeetGaugeSpin().x;

                sideSpin = sideSpin * ( Singleton<ClubSetHoseiTable>.Instance.GetClubSetHosei (Singleton<Game>.Instance.OwnedItemsData.GetCurrentWearParts(Singleton<StageFlowBase>.Instance.PlayerPlayer.player.Gender_)[0]).sideSpinEffect / 100.0f + 1.0f );
                backSpin = backSpin * ( Singleton<ClubSetHoseiTable>.Instance.GetClubSetHosei (Singleton<Game>.Instance.OwnedItemsData.GetCurrentWearParts(Singleton<StageFlowBase>.Instance.PlayerPlayer.player.Gender_)[0]).backSpinEffect / 100.0f + 1.0f );
                backSpin = backSpin * Owner.player.spinBallEffect;
                sideSpin = sideSpin * Owner.player.spinBallEffect;
            } else {
                Vector2 spin;
                if (Singleton<Game>.Instance.GameMode == GameModes.Tournament && Singleton<Game>.Instance.TournamentInfo.gameKind == Golf2Define.GameKind.NearPin) {
                    spin.x = 0;
                    spin.y = 0;
                    if (Singleton<Game>.Instance.TournamentNum == 7 && Singleton<Game>.Instance.ContinuityHoleCount == 2) {
                        spin.y = 0.5f;
                    }
                } else {
                    spin = Owner.GetCurrentShotReplayParams().Spin; //リプレイのスピン
                }
                backSpin = spin.y;
                sideSpin = spin.x;
            }

            if (backSpin < 0.0f) {
                lift = Singleton<StageFlowBase>.Instance.ConstTopLift;
                BackSpin = Singleton<StageFlowBase>.Instance.ConstTopSpin;
            }

            // 揚力、横回転、バックスピン、空気抵抗
            float addY = speed * lift * backSpin;
            // Side spin pushes along right by speed × sideSpin × SideSpin, back spin pushes back
            // along forward, and drag is speed² × AirResistance along forward, not along the
            // velocity. For example, speed 40 with resistance 0.001 gives 1.6 m/s².
            addX += right.x * speed * sideSpin * SideSpin;
            addZ += right.z * speed * sideSpin * SideSpin;
            addX -= forward.x * speed * backSpin * BackSpin;
            addZ -= forward.z * speed * backSpin * BackSpin;
            addX -= forward.x * speed * speed * Singleton<StageFlowBase>.Instance.AirResistance;
            addZ -= forward.z * speed * speed * Singleton<StageFlowBase>.Instance.AirResistance;

            playerForward = forward;
            playerRight = right;
            debugLogBackSpin = backSpin;
            debugLogSideSpin = sideSpin;
            debugLogJimaeVeloMagnitude = speed;

            Rigidbody rigid = GetComponent<Rigidbody>();
            Vector3 airVelocity = rigid.velocity;
            airVelocity.x += addX * Utility.GetDeltaTime();
            airVelocity.y += addY * Utility.GetDeltaTime();
            airVelocity.z += addZ * Utility.GetDeltaTime();

            int truncated = (int)(airVelocity.x * roundScale);
            airVelocity.x = truncated / roundScale;
            truncated = (int)(airVelocity.y * roundScale);
            airVelocity.y = truncated / roundScale;
            truncated = (int)(airVelocity.z * roundScale);
            airVelocity.z = truncated / roundScale;

            jimaeKuuchuAccel.x = addX * Utility.GetDeltaTime();
            jimaeKuuchuAccel.y = addY * Utility.GetDeltaTime();
            jimaeKuuchuAccel.z = addZ * Utility.GetDeltaTime();

            rigid.velocity = airVelocity;
            jimaeKuuchuVelocity = airVelocity;

            // 風の影響
            if (!Singleton<DebugManager>.Instance.DebugParams.DisableWindEffect) {
                // The wind impulse is wind × dt × 100 × rate × 0.0015. For example, 5 m/s wind at
                // dt 0.02 and rate 1 gives 0.015.
                float windRate = Singleton<StageFlowBase>.Instance.WindEffectRate;
                windRate *= Owner.player.airBallEffect;
                Vector3 wind = Owner.WindManager.GetWindVelocity();
                wind *= Utility.GetDeltaTime() * 100.0f * windRate;
                wind *= 0.0015f;
                GetComponent<Rigidbody>().AddForce(wind, ForceMode.Impulse);
                windAddForce = wind;
            }
        } else {
            // 地面に接している
            if (mOneBoundGround != null && mOneBoundGround.GetType() == Ground.Type.Green) {
                // Green gravity applies only when the first bounce landed on green, even if the
                // ball has since rolled elsewhere.
                gravity = new Vector3(0, Singleton<StageFlowBase>.Instance.GreenGravity, 0);
            } else {
                gravity = new Vector3(0, -9.81f, 0);
            }

            // In a forced-cup-in replay of the first shot, a ball between 0.3 m and 3 m from the
            // cup loses its velocity every step and gets a 0.5 impulse toward the cup.
            if (!Owner.IsPlayer) {
                HoleReplayParams holeReplayParams = Owner.ReplayNotamenoHoleReplayParams;
                if (holeReplayParams.IsForcedCupIn && Owner.ShotCount <= 1) {
                    // 強制カップインのリプレイではカップに引き寄せる
                    Vector3 toCup = Singleton<StageFlowBase>.Instance.NullCup.position - transform.position;
                    if (toCup.magnitude < 3.0f && toCup.magnitude > 0.3f) {
                        GetComponent<Rigidbody>().velocity = Vector3.zero;
                        toCup.Normalize();
                        float pullPower = 0.5f;
                        Vector3 pullForce = toCup * pullPower;
                        GetComponent<Rigidbody>().AddForce(pullForce, ForceMode.Impulse);
                    }
                }
            }
        }

        // mOneBoundGround is set by the same collision that raises boundCount to 1. Putts never
        // reach this because OnCollisionEnter returns first for the putter.
        if (boundCount >= 1) {
            // 地面の転がり抵抗
            int clubIndex = (int)Owner.clubSelecter.CurrentClubType;
            float resistX = 0.0f;
            float resistZ = 0.0f;
            Vector3 moveDir = GetComponent<Rigidbody>().velocity;
            moveDir.y = 0;
            moveDir.Normalize();
            float speed = GetComponent<Rigidbody>().velocity.magnitude;

            if (mOneBoundGround.GetType() == Ground.Type.Green) {
                resistX -= moveDir.x * speed * speed * clubResistanceGreen[clubIndex];
                resistZ -= moveDir.z * speed * speed * clubResistanceGreen[clubIndex];
            } else if (mOneBoundGround.GetType() == Ground.Type.Fairway) {
                resistX -= moveDir.x * speed * speed * clubResistanceFairWay[clubIndex];
                resistZ -= moveDir.z * speed * speed * clubResistanceFairWay[clubIndex];
            } else {
                resistX -= moveDir.x * speed * speed * clubResistanceRough[clubIndex];
                resistZ -= moveDir.z * speed * speed * clubResistanceRough[clubIndex];
            }

            Vector3 rollVelocity = GetComponent<Rigidbody>().velocity;
            rollVelocity.x += resistX * Utility.GetDeltaTime();
            rollVelocity.z += resistZ * Utility.GetDeltaTime();

            int truncated = (int)(rollVelocity.x * roundScale);
            rollVelocity.x = truncated / roundScale;
            truncated = (int)(rollVelocity.y * roundScale);
            rollVelocity.y = truncated / roundScale;
            truncated = (int)(rollVelocity.z * roundScale);
            rollVelocity.z = truncated / roundScale;

            GetComponent<Rigidbody>().velocity = rollVelocity;
            jimaeKorogariVelocity = rollVelocity;
        }

        // 飛距離（ヤード）
        Vector3 toBall = transform.position - Owner.PreviousBallPosition;
        // Straight-line distance from the shot's start position. Roll is only separated out once a
        // bounce has recorded the carry.
        totalDistance = toBall.magnitude * Utility.METER_TO_YARD;
        if (boundCount >= 1) {
            rollDistance = totalDistance - oneBoundDistance;
        }

        if (boundFlag) {
            boundFlag = false;
        }

        // Every step ends with a truncated velocity, including steps where neither branch above
        // changed it.
        Vector3 velocity = GetComponent<Rigidbody>().velocity;
        int truncatedVelocity = (int)(velocity.x * roundScale);
        velocity.x = truncatedVelocity / roundScale;
        truncatedVelocity = (int)(velocity.y * roundScale);
        velocity.y = truncatedVelocity / roundScale;
        truncatedVelocity = (int)(velocity.z * roundScale);
        velocity.z = truncatedVelocity / roundScale;
        GetComponent<Rigidbody>().velocity = velocity;
        jimaeVelocity = GetComponent<Rigidbody>().velocity;

        // Gravity is added as a force of gravity × fixedDeltaTime × 6.12. At a 0.02 s step this is
        // gravity × 0.1224, so the normal gravity vector gives about -1.2.
        myRigidbody.AddForce(gravity * Time.fixedDeltaTime * 6.12f, ForceMode.Force);
    }

    /// <summary>
    /// Steps the ball while awake or kinematic. A kinematic ball only falls into the cup. Otherwise
    /// the custom physics runs, then raycasts from previousPosition handle tunnelling, OB and
    /// water. WaitShotEnd_InFixed runs last on every step that gets past the sleep check.
    /// </summary>
    void FixedUpdate() {
        if (renderflag) {
            Owner.playerIdleCamera.transform.LookAt(transform.position);
        }

        if (myRigidbody.IsSleeping() && !myRigidbody.isKinematic) {
            return;
        }

        // パターのときはボールが画面外に出たらカメラで追う
        if (Owner.clubSelecter.CurrentClubType == Club.Type.Patter && !renderflag && !IsCupIn) {
            Vector3 viewportPos = Owner.playerIdleCamera.WorldToViewportPoint(transform.position);
            if (viewportPos.x > 1.0f || viewportPos.x < 0.0f || viewportPos.y > 1.0f || viewportPos.y < 0.0f) {
                Owner.playerIdleCamera.transform.LookAt(transform.position);
                renderflag = true;
            }
        }

        onCollision = false;

        if (myRigidbody.isKinematic) {
            KinematicFallIntoCup();
        } else {
            JimaePhysicsUpdate();

            // すり抜け防止
            Vector3 movementThisStep = myRigidbody.position - previousPosition;
            float movementSqrMagnitude = movementThisStep.sqrMagnitude;
            // A step longer than the smallest half-extent is raycast. A solid hit pulls the ball
            // back to partialExtent before the hit point, while a trigger hit gets OnTriggerEnter
            // sent with this ball's collider.
            if (movementSqrMagnitude > sqrMinimumExtent) {
                float movementMagnitude = Mathf.Sqrt(movementSqrMagnitude);
                RaycastHit hitInfo;
                if (Physics.Raycast(previousPosition, movementThisStep, out hitInfo, movementMagnitude, layerMask.value)) {
                    if (!hitInfo.collider) {
                        return;
                    }
                    if (hitInfo.collider.isTrigger) {
                        hitInfo.collider.SendMessage("OnTriggerEnter", myCollider);
                    }
                    if (!hitInfo.collider.isTrigger) {
                        myRigidbody.position = hitInfo.point - (movementThisStep / movementMagnitude) * partialExtent;
                    }
                }
            }

            Vector3 moved = myRigidbody.position - previousPosition;
            gizmoPreviousPosition = previousPosition;
            gizmoPosition = myRigidbody.position;

            // OB判定
            RaycastHit obHit;
            // OB and water raycasts reach twice the step length, so they also catch a boundary the
            // ball is about to cross.
            if (Physics.Raycast(previousPosition, moved.normalized, out obHit, moved.magnitude * 2.0f, OB_SURINUKE_ONLY_LAYER_MASK)) {
                Owner.OB(true, false);
            }

            // ウォーターハザード判定
            RaycastHit waterHit;
            if (Physics.Raycast(previousPosition, moved, out waterHit, moved.magnitude * 2.0f, WATER_HAZARD_ONLY_LAYER_MASK)) {
                RaycastHit groundHit;
                // Water counts only if no ground is hit above the water point on the same ray. A
                // landing on a surface above the water does not trigger it.
                bool groundAboveWater = Physics.Raycast(previousPosition, moved, out groundHit, moved.magnitude * 2.0f, Utility.GROUND_ONLY_LAYER_MASK);
                if (groundAboveWater) {
                    groundAboveWater = groundHit.point.y > waterHit.point.y;
                }
                if (!groundAboveWater) {
                    if (!Owner.waterHazardFlag) {
                        Singleton<SoundManager>.Instance.PlaySE("WaterHeavy");
                    }
                    Owner.OB(false, true);
                    PlayEffect(EffectType.Splash);
                    waterHazard = true;
                }
            }

            // Updated only on non-kinematic steps, so the first step after a cup-fall ends sweeps
            // from the last rolling position.
            previousPosition = myRigidbody.position;
        }

        WaitShotEnd_InFixed();
    }

    /// <summary>
    /// Stops linear motion with a grass sound. Angular velocity is left as it is.
    /// </summary>
    public void HitTree() {
        Singleton<SoundManager>.Instance.PlaySE("Grass");
        Debug.Log("HitTree");
        GetComponent<Rigidbody>().velocity = Vector3.zero;
    }

	/// <summary>
	/// A stop is counted only while this is true. It is cleared when a stop is handled, forced or
	/// turned into a trial retry.
	/// </summary>
	public bool IntentionShotDone
	{
		get;
		set;
	}
}
