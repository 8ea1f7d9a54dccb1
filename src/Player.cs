/*
 * Drives one golfer in a Unity golf game: it stands the model beside the ball, aims it at the
 * goal, computes shot force and fires it, and switches body animations and face textures. A turn
 * starts with StartIdle, which loads the equipped ball item, faces the goal and places the model.
 * It then archives the previous shot's replay record and opens a new one. StartShot arms a
 * fixed-step countdown, and when it expires ShotPhysics picks a force. Human players use club
 * power, stamina and random blur; NPCs use a near-pin formula or replay a recorded shot, so the
 * same ShotReplayParams feed both recording and playback. Animators are always driven as a set,
 * and face swaps go through one material slot that the blink timer also toggles.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

public class Player : MonoBehaviour
{
    public enum ResultAnimationIndex
    {
        Minus3,
        DoubleBoggy,
        Boggy,
        Par,
        Birdy,
        Eagle
    }

    public enum FaceType
    {
        Worse,
        Bad,
        Happy,
        Happier,
        Happiest,
        Default
    }

    public enum Gender
    {
        Man,
        Girl
    }

    /// <summary>
    /// Index 0–2 is used both to pick the bool parameter name from FinalResultAnimation and the row
    /// of ChangeFaceFinalResult's face table.
    /// </summary>
    public enum FinalResultAnimationType
    {
        FinalResultA,
        FinalResultB,
        FinalResultC
    }

    [SerializeField]
    Gender gender;

    const int mavFinalResultAnimation = 6;
    /// <summary>
    /// Name of the animator integer parameter that receives the random final-result variation
    /// number.
    /// </summary>
    const string setFinalResultNumName = "FinalResultNum";
    /// <summary>
    /// Face key passed to ChangeFace on out-of-bounds; it appears in both result-animation arrays,
    /// so it maps to a face texture for either gender.
    /// </summary>
    const string OB_ANIMATION_NAME = "Mortifying";
    /// <summary>
    /// Both gender slots are 0, so the face material index resolved in Awake is 0 for either
    /// gender.
    /// </summary>
    const int ManFaceMaterialIndex = 0;
    const int GirlFaceMaterialIndex = 0;

    FinalResultAnimationType  finalResultType;

    /// <summary>
    /// Each position is the resultParam index used by StartGameClear and is paired by position with
    /// manFaceIndices in ChangeFace; the girl array orders the last three entries differently, so
    /// the same index plays a different state per gender.
    /// </summary>
    string[] manResultAnimations = new string[]
        {
            "Happiest",
            "Happier",
            "Happy",
            "Bad",
            "Mortifying",
            "Worse"};

    string[] girlResultAnimations = new string[]
        {
            "Happiest",
            "Happier",
            "Happy",
            "Mortifying",
            "Worse",
            "Bad"};

    /// <summary>
    /// Animator bool parameter names, indexed by FinalResultAnimationType; StartFinalResult sets
    /// the chosen one true and EndFinalResult clears it through playerRank.
    /// </summary>
    string[] FinalResultAnimation = new string[]
        { "FinalResultAFlag",
          "FinalResultBFlag",
          "FinalResultCFlag"
        };

    /// <summary>
    /// Holds the bool parameter name chosen by the last StartFinalResult so EndFinalResult can
    /// switch off the same flag.
    /// </summary>
    string playerRank = "";

    [SerializeField]
    float maxShotPower = 10.0f;

    float maxDramaticAngle = 30.0f;

    [SerializeField]
    float rotationRange = 90.0f;

    // カメラの回転開始率
    [SerializeField]
    float cameraRotateStartRate = 0.45f;

    // カメラの回転速度
    [SerializeField]
    float cameraRotateSpeed = 60.0f;

    // 空の高さ
    [SerializeField]
    float groundCheckStartHeight = 100.0f;

	/// <summary>
	/// Final multiplier in CalcShotPowerSub; StartIdle sets it back to 1 on every path.
	/// </summary>
	float flyingPercentBall = 1.0f;
    /// <summary>
    /// Set from outside through MeetPowerCoefficient and multiplied into the shot force.
    /// </summary>
    float meetPowerCoefficient = 1.0f;
    /// <summary>
    /// Club power-up multiplier, rebuilt by PowerUpClub and reset to 1 by InitPowerUp.
    /// </summary>
    float powerUp = 1.0f;

    /// <summary>
    /// Number of FixedUpdate steps between StartShot and the actual ball impact; StartIdle and
    /// ResetBallWaitTime restore it to 35.
    /// </summary>
    [NonSerialized]
    public int ballWaitTime = 35;

    // 高速化まばたき
    int blinkTimer = 0;
    /// <summary>
    /// Impact countdown armed by StartShot and counted in FixedUpdate; SkipShot cancels it before
    /// it fires.
    /// </summary>
    bool waitImpact_InFixed = false;
    int waitImpactTimer_InFixed = 0;
    /// <summary>
    /// Set when an NPC replay has fired its dummy force; Update then waits for the recorded delay
    /// before firing the real force.
    /// </summary>
    bool waitIntentionShot = false;
    int waitIntentionShotTimer_InFixed = 0;

    /// <summary>
    /// Ball-item effects read outside this class; StartIdle resets both to 1, then sets at most one
    /// of them from the equipped ball's table entry.
    /// </summary>
    [NonSerialized]
    public float airBallEffect = 1.0f;
    [NonSerialized]
    public float spinBallEffect = 1.0f;

    /// <summary>
    /// Counts every physics step and serves as the timestamp given to MeetDelayCounter for the
    /// dummy and real shots.
    /// </summary>
    int  fixedFrame = 0;

    /// <summary>
    /// Set after a trial-ball impact so the next FixedUpdate fires a second shot.
    /// </summary>
    bool  secondShotFlag = false;

    /// <summary>
    /// True from StartIdle until the next ShotPhysics call.
    /// </summary>
    bool  stateIsIdle = false;
    bool  impactIsEnd = false;
    
    /// <summary>
    /// Owning wrapper that supplies the ball, human/NPC status, item state and replay lookups; most
    /// methods dereference it without a null check.
    /// </summary>
    public PlayerKanrenMatomari Owner { get; set; }

    /// <summary>
    /// Uses the man array's length; the girl array has the same count of six.
    /// </summary>
    public int GetNumResultAnimations()
    {
        return manResultAnimations.Length;
    }

    void Awake()
    {
        // Power-up state is also reset in Start and at each human idle, so a power-up never
        // carries over to the next shot.
        InitPowerUp();
        if (ballCamera)
        {
            ballCamera.SetActive(false);
        }
        mController = GetComponent<CharacterController>();
        // Every Animator under this object, driven together by all animation methods; Awake reads
        // index 0, so at least one must exist.
        mAnimator = GetComponentsInChildren<Animator>();
        mBaseRotateAngle = 0.0f;
        AngleHasChanged = false;

        // 顔テクスチャの初期化
        mFaceMaterialIndex = gender == Gender.Man ? ManFaceMaterialIndex : GirlFaceMaterialIndex;

        if (faceRenderer != null)
        {
            // Kept as the fallback face for ChangeFace when a name has no mapped texture.
            mDefaultFaceTexture = faceRenderer.materials[mFaceMaterialIndex].mainTexture;
        }

        // 全モーションを0secの同じ状態にする
        AnimatorStateInfo aniState = mAnimator[0].GetCurrentAnimatorStateInfo(0);

        int animatorStateHash = aniState.fullPathHash;
        // State hash and normalized time come from layer 0 of the first animator so all the others
        // can be started in step with it.
        float normalizedTime = mAnimator[0].GetCurrentAnimatorStateInfo(0).normalizedTime;

        Vector3 resetPos = new Vector3(0.0f, 0.0f, 0.0f);
        Quaternion resetRot = Quaternion.identity;

        for (int i = 0; i < mAnimator.Length; ++i)
        {
            // Layer -1 tells Unity to play the state on the first layer that has it; the local
            // transform reset keeps each model part at its parent's origin.
            mAnimator[i].Play(animatorStateHash, -1, normalizedTime);
            mAnimator[i].transform.localPosition = resetPos;
            mAnimator[i].transform.localRotation = resetRot;
        }
        // Created once per Player; StartIdle appends each finished human shot's params to it, so
        // it spans the whole hole.
        holeReplayParams = new HoleReplayParams();
        MeetDelayCounter meetDelayCounter = Singleton<MeetDelayCounter>.Instance;
    }

    public void SetModelPartsLayer(int layer)
    {
        // Applies to the customizable model only, while SetAllModelLayer relabels this whole
        // object hierarchy.
        Utility.SetLayerRecursively(playerModelCustom.gameObject, layer);
    }
    public void SetAllModelLayer(int layer)
    {
        Utility.SetLayerRecursively(gameObject, layer);
    }
    public void ModelWearPartsUpdate(RoundReplayParams roundReplayParams)
    {
        playerModelCustom.WearPartsUpdate(roundReplayParams);
    }
    void Start()
    {
        InitPowerUp();
        // Must run before blinking starts, because Blink compares against the textures loaded
        // here.
        LoadBlinkTexture();
        BlinkEnabled = true;
    }

    public Transform GetClubHand()
    {
        return playerModelCustom.GetClubHand();
    }

    void Update()
    {
        // One-time lazy init of the "mancustom" model; the flag is set even when the child or its
        // component is missing, so the lookup is not retried.
        if (!mbInitialized)
        {
            Transform playerModel = transform.FindChild("mancustom");
            if (playerModel != null)
            {
                PlayerModelCustom pmc = playerModel.gameObject.GetComponent<PlayerModelCustom>();

                if (pmc != null)
                {
                    pmc.InitPlayer();
                }
            }
            mbInitialized = true;
        }

        // Only an NPC replay waits here; the counter runs once per Update, and blinking is
        // suspended while it waits.
        if (waitIntentionShot)
        {
            ++waitIntentionShotTimer_InFixed;

            if (!Owner.IsPlayer && !Owner.ball.IsCupIn)
            {
                ShotReplayParams shotReplayParams = Owner.GetCurrentShotReplayParams();
                // Example: with a recorded delay of 3 the check first passes when the counter
                // reaches 4, on the fourth Update after the dummy shot.
                if (waitIntentionShotTimer_InFixed - 1 >= shotReplayParams.TimeBetweenDummyShotAndIntentionShot)
                {
                    // Teleports the ball to its recorded position before applying the recorded
                    // force so playback starts from the same spot.
                    Ball ball = Owner.ball;
                    // ラグを考慮して強制的に位置を再設定
                    ball.gameObject.transform.position = shotReplayParams.ForceUpdatePosition;
                    ball.DontGoThroughThings_SetPreviousPosition(shotReplayParams.ForceUpdatePosition);    // 一瞬で初期位置に戻るとすり抜ける可能性があるのでDontGoThroughを使う(多分必要ないけど一応)
                    Vector3 force = shotReplayParams.Force;
                    ShotPhysics(force);
                    ball.IntentionShotDone = true;
                    // Clearing both values lets the next dummy shot start a fresh count.
                    waitIntentionShot = false;
                    waitIntentionShotTimer_InFixed = 0;
                }
            }
        }
        else
        {
            // 高速切り替えまばたき
            {
                if (BlinkEnabled)
                {
                    // Eyes close on tick 95 and open again on tick 100, then the counter restarts,
                    // so each cycle is 100 Updates with 5 of them closed.
                    ++blinkTimer;
                    if (blinkTimer == 95)
                    {
                        Blink();
                    }
                    else if (blinkTimer == 100)
                    {
                        Blink();
                        blinkTimer = 0;
                    }
                }
            }
        }
    }

    public bool  BlinkEnabled { get; set; }

    public void FaceToGoal(Vector3 basePosition)
    {
        // Aims at the camera target point for this spot when the stage defines direction points,
        // otherwise straight at the goal.
        StageFlowBase sfb = Singleton<StageFlowBase>.Instance;
        Vector3 vec;
        IdleCameraDirectionPoints pts = sfb.IdleCameraDirectionPoints_;
        if (pts != null)
        {
            Vector3 targetPt = pts.GetCameraTargetPoint(basePosition);
            vec = targetPt - basePosition;
        }
        else
        {
            vec = sfb.GoalPosition - basePosition;
        }

        // Near-pin tournament play always aims at the goal, overriding any direction point.
        if (Singleton<Game>.Instance.GameMode == GameModes.Tournament &&
            Singleton<Game>.Instance.TournamentInfo.gameKind == Golf2Define.GameKind.NearPin)
        {
            vec = sfb.GoalPosition - basePosition;
        }

        // Flattening to the ground plane keeps the yaw angle free of height differences between
        // ball and target.
        vec.y = 0;
        vec.Normalize();

        // ボールを中心にカメラを回転させるために必要な角度を求めておく
        mBaseRotateAngle = Game.AxisAngleOnAxisPlane(basePosition, Vector3.forward, vec, Vector3.up);
        // Subtracting the parent's yaw makes the angle relative to the parent, matching the local
        // position UpdatePosition writes.
        mBaseRotateAngle -= transform.parent.rotation.eulerAngles.y;
        // UpdatePosition and UpdatePositionReplay read this yaw, so FaceToGoal must run before
        // them.
        mBallOrbit.y = mBaseRotateAngle;
        // Only place impactIsEnd returns to false, since the ImpactIsEnd setter can only set it
        // true.
        impactIsEnd = false;
    }

    public void StackRotation()
    {
        // Saves the current rotation for PlayerDefaultView to restore; PlayerToGoalView saves it
        // the same way.
        stackRotation = transform.rotation;
    }

    public void PlayerToGoalView()
    {
        Vector3 lookpos = Singleton<StageFlowBase>.Instance.GoalPosition;
        // Holds the look point at the player's own height so LookAt turns only around the vertical
        // axis.
        lookpos.y = transform.position.y;
        stackRotation = transform.rotation;
        transform.LookAt( lookpos );
    }

    public void PlayerDefaultView()
    {
        transform.rotation = stackRotation;
    }

    /// <summary>
    /// Places the model next to the live ball: the stance offset is rotated by the orbit yaw and
    /// added to the ball position, then height is fixed by a ground raycast when the controller is
    /// not grounded.
    /// </summary>
    public void UpdatePosition()
    {
        // Once the ball is in the cup the player is left where it stands.
        if (Owner.ball.IsCupIn) return;

        Quaternion prevRotation = transform.rotation;

        Quaternion ballOrbitQ = Quaternion.Euler(0, mBallOrbit.y, 0);
        Vector3 padding = offsetFromBall;
        if (mClubSelecter != null)
        {
            Club.Type type = mClubSelecter.CurrentClubType;

            // The stance offset depends on the club group, relying on the enum ranges Wood1–Wood5
            // and Iron3–Ironsw being contiguous. Any other club type keeps the serialized
            // offsetFromBall.x.
            if ((type >= Club.Type.Wood1) && (type <= Club.Type.Wood5))
            {
                padding.x = -1.12f;
            }
            else if ((type >= Club.Type.Iron3) && (type <= Club.Type.Ironsw))
            {
                padding.x = -0.88f;
            }
            else if (type == Club.Type.Patter)
            {
                padding.x = -0.58f;
            }
        }
        // Example: with an orbit yaw of 0 and a wood, the model sits at the ball position plus
        // offsetFromBall with x replaced by -1.12.
        Vector3 pos = Owner.ball.transform.position + (ballOrbitQ * padding);
        // Keeps the current height; the grounding step below corrects it when needed.
        pos.y = transform.localPosition.y;
        transform.localPosition = pos;

        // Human players always turn to the orbit yaw and raise AngleHasChanged on a real change;
        // nothing here clears that flag.
        if (Owner.IsPlayer)
        {
            transform.eulerAngles = ballOrbitQ.eulerAngles;
            if (transform.eulerAngles != prevRotation.eulerAngles)
            {
                AngleHasChanged = true;
            }
        }
        // ティーショットのCPU選手が速すぎる場合下記を外して、カメラの回転処理を追加できるか確認して
        else if (Singleton<Game>.Instance.GameMode == GameModes.Tournament &&
            Singleton<Game>.Instance.TournamentInfo.gameKind == Golf2Define.GameKind.NearPin)
        {
            transform.eulerAngles = ballOrbitQ.eulerAngles;
        }

        if (!mController.isGrounded)
        {
            // Ray starts groundCheckStartHeight above the ball's height and searches only the
            // "Ground" layer; with no hit the player drops to ball height.
            Vector3 rayStart = transform.position;
            rayStart.y = Owner.ball.transform.position.y;
            rayStart.y += groundCheckStartHeight;

            RaycastHit rayHit;
            if (Physics.Raycast(rayStart, -Vector3.up, out rayHit, Mathf.Infinity, (1 << LayerMask.NameToLayer("Ground"))))
            {
                Vector3 groundPos = transform.position;
                groundPos.y = rayHit.point.y;
                transform.position = groundPos;
            }
            else
            {
                Vector3 groundPos = transform.position;
                groundPos.y = Owner.ball.transform.position.y;
                transform.position = groundPos;
            }
        }
    }


    /// <summary>
    /// Same placement as UpdatePosition but anchored on the recorded BallStopPosition of the
    /// current replay shot instead of the live ball.
    /// </summary>
    public void UpdatePositionReplay()
    {
        if (Owner.ball.IsCupIn) return;

        Quaternion prevRotation = transform.rotation;

        ShotReplayParams replayParams = Owner.ball.Owner.GetCurrentShotReplayParams();
        Vector3 initialBallPosition = replayParams.BallStopPosition;
        Quaternion ballOrbitQ = Quaternion.Euler(0, mBallOrbit.y, 0);
        Vector3 padding = offsetFromBall;
        if (mClubSelecter != null)
        {
            Club.Type type = mClubSelecter.CurrentClubType;

            if ((type >= Club.Type.Wood1) && (type <= Club.Type.Wood5))
            {
                padding.x = -1.12f;
            }
            else if ((type >= Club.Type.Iron3) && (type <= Club.Type.Ironsw))
            {
                padding.x = -0.88f;
            }
            else if (type == Club.Type.Patter)
            {
                padding.x = -0.58f;
            }
        }
        Vector3 pos = initialBallPosition + (ballOrbitQ * padding);
        pos.y = transform.localPosition.y;
        transform.localPosition = pos;

        if (Owner.IsPlayer)
        {
            transform.eulerAngles = ballOrbitQ.eulerAngles;
            if (transform.eulerAngles != prevRotation.eulerAngles)
            {
                AngleHasChanged = true;
            }
        }
        // ティーショットのCPU選手が速すぎる場合下記を外して、カメラの回転処理を追加できるか確認して
        else if (Singleton<Game>.Instance.GameMode == GameModes.Tournament &&
            Singleton<Game>.Instance.TournamentInfo.gameKind == Golf2Define.GameKind.NearPin)
        {
            transform.eulerAngles = ballOrbitQ.eulerAngles;
        }

        if (!mController.isGrounded)
        {
            Vector3 rayStart = transform.position;
            // The ray height and the fallback height also come from the recorded stop position
            // rather than the ball.
            rayStart.y = initialBallPosition.y;
            rayStart.y += groundCheckStartHeight;

            RaycastHit rayHit;
            if (Physics.Raycast(rayStart, -Vector3.up, out rayHit, Mathf.Infinity, (1 << LayerMask.NameToLayer("Ground"))))
            {
                Vector3 groundPos = transform.position;
                groundPos.y = rayHit.point.y;
                transform.position = groundPos;
            }
            else
            {
                Vector3 groundPos = transform.position;
                groundPos.y = initialBallPosition.y;
                transform.position = groundPos;
            }
        }
    }

    // クラブに応じた飛距離の計算
    public Vector3 CalcMaxShotPower()
    {
        // Full-power force for the current club: forward tilted upward by ClubAngle degrees,
        // length maxShotPower times the club's power rate, with no stamina, meet or item factors.
        float powerRate = mClubSelecter.GetPowerRate(mClubSelecter.CurrentClubType);
        float blurRate = mClubSelecter.GetBlurRate(mClubSelecter.CurrentClubType);

        float angle = 0.0f;

        mBallAngle = angle;

        // A negative angle about the player's right axis lifts the forward vector upward.
        Vector3 forward = Quaternion.AngleAxis(-mClubSelecter.ClubAngle, transform.right) * transform.forward;

        // angle度振る
        Vector3 shotDirection = Quaternion.AngleAxis(angle, Vector3.up) * forward;

        // 正規化
        shotDirection = shotDirection.normalized * maxShotPower * powerRate;

        return shotDirection;
    }

    // クラブとパワーに応じた飛距離の計算
    public Vector3 CalcShotPower()
    {
        // Uses the stored power rate from the swing; CalcShotPowerUi does the same math with a
        // rate supplied by the UI.
        return CalcShotPowerSub(mShotPowerRate);
    }

    public Vector3 CalcShotPowerUi(float shotPowerRateUi)
    {
        return CalcShotPowerSub(shotPowerRateUi);
    }

    /// <summary>
    /// Combines direction and all multipliers into the force for a given power rate; it also
    /// refreshes powerUp, so each call starts from a newly computed power-up value.
    /// </summary>
    Vector3 CalcShotPowerSub(float shotPowerRate)
    {
        float powerRate = mClubSelecter.GetPowerRate(mClubSelecter.CurrentClubType);
        float blurRate = mClubSelecter.GetBlurRate(mClubSelecter.CurrentClubType);

        float angle = 0.0f;

        mBallAngle = angle;

        Vector3 forward = Quaternion.AngleAxis(-mClubSelecter.ClubAngle, transform.right) * transform.forward;
        Vector3 shotDirection = Quaternion.AngleAxis(angle, Vector3.up) * forward;

        float staminaCoefficient = 1.0f;
        // Stamina share as a whole percent, truncated: 44 of 150 gives 29, while 45 of 150 gives
        // 30.
        float haveHaveStaminaRatio = (float)Singleton<Game>.Instance.CurrentStaminaPoint/ (float)Singleton<StageFlowBase>.Instance.ComputeStaminaMax();
        int haveHaveStaminaRatioInt = (int)(haveHaveStaminaRatio * 100);

         // Tiers: 20–29 percent gives 0.9, 10–19 gives 0.8, 10 or less takes the debug low-stamina
         // coefficient, and 30 and above keeps 1.0.
         if (haveHaveStaminaRatioInt <= 29 && haveHaveStaminaRatioInt >= 20)
         {
             staminaCoefficient = 0.9f;
         }
         else
         {
             if(haveHaveStaminaRatioInt <= 20 && haveHaveStaminaRatioInt >= 10)
             {
                 staminaCoefficient = 0.8f;
             }
             else
             {
                 if (haveHaveStaminaRatioInt <= 10)
                 {
                     staminaCoefficient = Singleton<DebugManager>.Instance.DebugParams.lowStaminaShotCoeff;
                 }
             }
         }
        // When the power-up flag is on this reassigns powerUp from scratch, so repeated calls (UI
        // previews then the real shot) do not compound the reduction below.
        PowerUpClub();
        if ( powerRate < 1.0f  && powerUpFlg )
        {
            // For clubs with power rate under 1, scales powerUp by club enum value: under 3 keeps
            // 1, 3–9 gives 0.95, 10 gives 0.9, 11 gives 1 - 0.1/powerRate, 12 and up gives 0.95.
            // Example: type 5 at rate 0.9 gives 1.2 × 0.95 = 1.14, so powerRate becomes 1.026.
            powerUp *= (int)Singleton<StageFlowBase>.Instance.GetCurrentClubType() < 12?(int)Singleton<StageFlowBase>.Instance.GetCurrentClubType() < 11? (int)Singleton<StageFlowBase>.Instance.GetCurrentClubType() < 10 ? (int)Singleton<StageFlowBase>.Instance.GetCurrentClubType() < 3? 1f: 0.95f : 0.9f : 1f - 1f / powerRate * 0.1f : 0.95f;
        }
        powerRate *= powerUp;
        // Example: maxShotPower 10, shot rate 0.8, power 0.9, meet 1, stamina 0.9 and ball 1 give
        // a length of 6.48.
        shotDirection = shotDirection.normalized * maxShotPower * shotPowerRate * powerRate * meetPowerCoefficient * staminaCoefficient * flyingPercentBall;
        return shotDirection;
    }

    /// <summary>
    /// NPC near-pin shot sized from the straight distance to the pin, scaled by a per-hole
    /// coefficient, with small random aim and power spread.
    /// </summary>
    public Vector3 CalcShotPowerNearPinNpc()
    {
        float playerDistPin = Vector3.Distance(Owner.ball.transform.position , Singleton<StageFlowBase>.Instance.GoalPosition);

        // Both tables are indexed by ContinuityHoleCount and hold nine entries, so the hole count
        // must stay within 0–8.
        float[] distCoeff = {1.05f,1.15f,1.15f,1.14f,1.15f,1.15f,1.45f,0.95f,0.95f};
        float[] distCoeffCorona = { 1.05f, 1.12f, 1.46f, 1.23f, 1.17f, 1.25f, 1.02f, 1.14f, 0.99f };

        float convertCoeff = 1.05f;

        // Tournament number 7 reads the second table; every other tournament reads the first.
        if(Singleton<Game>.Instance.TournamentNum == 7)
        {
            convertCoeff = distCoeffCorona[Singleton<Game>.Instance.ContinuityHoleCount];
        }
        else
        {
            convertCoeff = distCoeff[Singleton<Game>.Instance.ContinuityHoleCount];
        }

        float powerRate ;
        powerRate = Owner.GetClubPowerRateNPC(mClubSelecter.CurrentClubType, playerDistPin * convertCoeff, Singleton<StageFlowBase>.Instance.RoughShotRate, Singleton<StageFlowBase>.Instance.BunkerShotRate);


        float clubPowerRate = mClubSelecter.GetPowerRate(mClubSelecter.CurrentClubType);


        float angle = 0.0f;

        // Random yaw of up to one degree either side of the facing direction.
        angle = UnityEngine.Random.Range(-1.0f, 1.0f);


        // Random power spread of plus or minus 10 percent.
        powerRate *= UnityEngine.Random.Range(0.9f, 1.1f);

        mBallAngle = angle;

        Vector3 forward = Quaternion.AngleAxis(-mClubSelecter.ClubAngle, transform.right) * transform.forward;

        // angle度振る
        Vector3 shotDirection = Quaternion.AngleAxis(angle, Vector3.up) * forward;

        // 正規化
        shotDirection = shotDirection.normalized * maxShotPower * powerRate* clubPowerRate ;

        return shotDirection;
    }

    /// <summary>
    /// Deflects a force by a random amount: a random horizontal direction is split into along-shot
    /// and sideways parts, which pitch and yaw the force by up to blurRatio degrees.
    /// </summary>
    Vector3 CalcShotPowerAddBlurSub(Vector3 force)
    {
        // Any direction on the ground plane is equally likely; the debug option can pin it to a
        // fixed degree value.
        float angle = UnityEngine.Random.Range(0.0f, 360.0f);

        if (Singleton<DebugManager>.Instance.DebugParams.DebugBlurSimulation)
        {
            angle = Singleton<DebugManager>.Instance.DebugParams.ControlBlurRandomDegrees;
        }

        angle *= Mathf.Deg2Rad;
        // Sin on x and cos on z give a unit vector in which 0 degrees points along +z.
        Vector3 randomDir = new Vector3(Mathf.Sin(angle), 0, Mathf.Cos(angle));

        Vector3 straightDir = force;
        straightDir.y = 0.0f;
        straightDir.Normalize();
        Vector3 sideDir = transform.right;
        sideDir.Normalize();
        // Example: facing +z, an angle of 90 degrees gives randomDir (1,0,0), straightDot 0 and
        // sideDot 1, so the shot only yaws by blurRatio degrees.
        float straightDot = Vector3.Dot(randomDir, straightDir);
        float sideDot = Vector3.Dot(randomDir, sideDir);
        // Base deflection in degrees, which also depends on whether the hole map guide item is
        // active.
        float blurRatio = Singleton<DebugManager>.Instance.DebugParams.ComputeBlurRatio(false, Owner.ItemStatus_.HoleMapGuideIsActive);

        // A human nice shot varies the ratio by up to 20 percent either way.
        if (Owner.IsPlayer && Singleton<MeetGuiBehaviour>.Instance.MeetLevel == MeetGuiBehaviour.MeetLevels.NICE_SHOT)
        {
            blurRatio *= 1f + UnityEngine.Random.Range(-0.2f, 0.2f);
        }

        float straightAmp = blurRatio;
        float sideAmp = blurRatio;

        // Human shots flip the sideways sign half the time, so a given random angle can push the
        // ball either way.
        if (Owner.IsPlayer && UnityEngine.Random.Range(0, 100) < 50)
        {
            sideAmp = -blurRatio;
        }

        // The along-shot part tilts the force about the player's right axis, changing launch
        // height; the sideways part turns it about world up.
        Quaternion straightBlur = Quaternion.AngleAxis(straightDot * straightAmp, sideDir);
        Quaternion sideBlur = Quaternion.Euler(0.0f, sideDot * sideAmp, 0.0f);

        Vector3 afterDirection = force;
        // Pitch is applied before yaw.
        afterDirection = (straightBlur * afterDirection);
        afterDirection = (sideBlur * afterDirection);

        return afterDirection;
    }

    public Vector3 CalcShotPowerAddBlur()
    {
        Vector3 initialForce = CalcShotPower();
        return CalcShotPowerAddBlurSub(initialForce);
    }

    public Vector3 CalcShotPowerAddBlurUi(float shotPowerRateUi)
    {
        Vector3 initialForce = CalcShotPowerUi(shotPowerRateUi);
        return CalcShotPowerAddBlurSub(initialForce);
    }

    public void ShotFlagOff()
    {
        // Clears the shot trigger on every animator so the swing does not restart.
        for (int i = 0; i < mAnimator.Length; ++i)
        {
            mAnimator[i].SetBool("ShotFlag", false);
        }
    }

    public void ResetBallWaitTime()
    {
        ballWaitTime = 35;
    }

    //! @biref アイドル状態に移行する
    public void StartIdle()
    {
        // Begins a turn: resets shot state and item effects, loads the equipped ball, aims at the
        // goal, places the model and opens a new replay record.
        stateIsIdle = true;

        //　初回スタート時にもいるけどね・・
        secondShotFlag = false;

        // Restores the impact delay to 35 fixed steps for the coming shot.
        ballWaitTime = 35;

        airBallEffect = 1.0f;
        spinBallEffect = 1.0f;

        // Shows the club again after result or OB poses hid it.
        SetClubVisible(true);

        if (Owner.IsPlayer)
        {
            InitPowerUp();
			// The equipped ball item number for the player's gender; 0 means no special ball.
			clubBallNum = Singleton<Game>.Instance.OwnedItemsData.GetCurrentWearParts(Singleton<StageFlowBase>.Instance.PlayerPlayer.player.Gender_)[EquipClubItemType.ClubBall];
            GameObject meetStuff = GameObject.Find("MeetGaugeStuff");

            if (meetStuff != null)
            {
                MeetGuiBehaviour meetBehav = meetStuff.GetComponent<MeetGuiBehaviour>();

                if (meetBehav != null)
                {
                    meetBehav.OnStartIdle();
                }
            }

            Singleton<InGameGUIManager>.Instance.SetVisibleIdle(true);
        }
        else
        {
            // NPC turns update the distance-to-pin display for their ball position.
            Singleton<StageFlowBase>.Instance.PollDistancePinFlagToBall(Owner.ball.transform.position);
        }

		if (Owner.IsPlayer) 
		{
			// Special ball applies only when an item is equipped and at least one is still owned;
			// otherwise the plain texture is restored and the item number is cleared.
			if( clubBallNum != 0 && Singleton<Game>.Instance.OwnedItemsData.OwnedSyouhiEquipCount[ Singleton<Game>.Instance.OwnedItemsData.GetCurrentWearParts(Singleton<StageFlowBase>.Instance.PlayerPlayer.player.Gender_)[EquipClubItemType.ClubBall] ] > 0)
			{
				float modulusBallFloat = 1.0f ;
				float shotSpinMotionFloat = 1.0f;

                if (gender == Gender.Girl )
                {
                    modulusBallFloat = Singleton<Game>.Instance.ItemInfoTable_.GirlBallInfoTable[Singleton<Game>.Instance.OwnedItemsData.GetCurrentWearParts(Singleton<StageFlowBase>.Instance.PlayerPlayer.player.Gender_)[EquipClubItemType.ClubBall]].percent / 100.0f;
                    shotSpinMotionFloat = Singleton<Game>.Instance.ItemInfoTable_.GirlBallInfoTable[Singleton<Game>.Instance.OwnedItemsData.GetCurrentWearParts(Singleton<StageFlowBase>.Instance.PlayerPlayer.player.Gender_)[EquipClubItemType.ClubBall]].percentSecond;
                }
                else
                {
                    modulusBallFloat = Singleton<Game>.Instance.ItemInfoTable_.BallInfoTable[Singleton<Game>.Instance.OwnedItemsData.GetCurrentWearParts(Singleton<StageFlowBase>.Instance.PlayerPlayer.player.Gender_)[EquipClubItemType.ClubBall]].percent / 100.0f;
                    shotSpinMotionFloat = Singleton<Game>.Instance.ItemInfoTable_.BallInfoTable[Singleton<Game>.Instance.OwnedItemsData.GetCurrentWearParts(Singleton<StageFlowBase>.Instance.PlayerPlayer.player.Gender_)[EquipClubItemType.ClubBall]].percentSecond;
                }

                // percentSecond of exactly 1 puts the item's percent into the flight effect; any
                // other value puts it into spin as 1 + percent/100. Example: percent 10 with a
                // different percentSecond gives spinBallEffect 1.1.
                if (shotSpinMotionFloat == 1f)
                {
                    airBallEffect = modulusBallFloat;
                }
                else
                {
                    spinBallEffect = modulusBallFloat + 1f ;
                }

                Material ballMaterial;

                ballMaterial = Owner.ball.transform.FindChild("ball_00").GetComponent<Renderer>().material;
                // Texture name pads the item number to two digits, so item 7 loads
                // "Texture/Ball/ball07".
                ballMaterial.mainTexture = Resources.Load("Texture/Ball/ball" + string.Format("{0, 0}", clubBallNum).PadLeft(2, '0')) as Texture;
                (Owner.ball.transform.FindChild("ball_00").GetComponent<Renderer>()).material = ballMaterial;
            }
            else
            {
                // No item or none left: restores the default ball texture and clears the equipped
                // number.
                flyingPercentBall = 1.0f;
                // ボールのテクスチャを戻す
                Renderer ballRenderer = Owner.ball.transform.FindChild("ball_00").GetComponent<Renderer>();
                Material updateMats = ballRenderer.material;
                
                Texture ballTex = Resources.Load("Texture/Ball/ball00") as Texture;
                updateMats.mainTexture = ballTex;
                ballRenderer.material = updateMats;
                clubBallNum = 0;
            }
        }
        else if (clubBallNum != 0)
        {
            // NPC special ball, keyed by the public clubBallNum set from outside; the table lookup
            // uses CurrentWearParts rather than the gender-specific wear parts.
            float modulusBallFloat = 1.0f;
            float shotSpinMotionFloat = 1.0f;


            if (gender == Gender.Girl)
            {
                modulusBallFloat = Singleton<Game>.Instance.ItemInfoTable_.GirlBallInfoTable[Singleton<Game>.Instance.OwnedItemsData.CurrentWearParts[EquipClubItemType.ClubBall]].percent / 100.0f;
                shotSpinMotionFloat = Singleton<Game>.Instance.ItemInfoTable_.GirlBallInfoTable[Singleton<Game>.Instance.OwnedItemsData.CurrentWearParts[EquipClubItemType.ClubBall]].percentSecond;
            }
            else
            {
                modulusBallFloat = Singleton<Game>.Instance.ItemInfoTable_.BallInfoTable[Singleton<Game>.Instance.OwnedItemsData.CurrentWearParts[EquipClubItemType.ClubBall]].percent / 100.0f;
                shotSpinMotionFloat = Singleton<Game>.Instance.ItemInfoTable_.BallInfoTable[Singleton<Game>.Instance.OwnedItemsData.CurrentWearParts[EquipClubItemType.ClubBall]].percentSecond;
            }

            if (shotSpinMotionFloat == 1f)
            {
                airBallEffect = modulusBallFloat;
            }
            else
            {
                spinBallEffect = modulusBallFloat + 1f;
            }

            Material ballMaterial;

            ballMaterial = Owner.ball.transform.FindChild("ball_00").GetComponent<Renderer>().material;
            ballMaterial.mainTexture = Resources.Load("Texture/Ball/ball" + string.Format("{0, 0}", clubBallNum).PadLeft(2, '0')) as Texture;
            (Owner.ball.transform.FindChild("ball_00").GetComponent<Renderer>()).material = ballMaterial;
        }
        else
		{
			// Without a special ball the default texture is restored.
			flyingPercentBall = 1.0f;
            // ボールのテクスチャを戻す
            Renderer ballRenderer = Owner.ball.transform.FindChild("ball_00").GetComponent<Renderer>();
            Material updateMats = ballRenderer.material;

            Texture ballTex = Resources.Load("Texture/Ball/ball00") as Texture;
            updateMats.mainTexture = ballTex;
            ballRenderer.material = updateMats;
        }

		flyingPercentBall = 1.0f;
		Vector3 basePosition = Owner.ball.transform.position;
        // FaceToGoal must come first because UpdatePosition reads the orbit yaw it writes.
        FaceToGoal(basePosition);
        UpdatePosition();

        // 全モーションを0secの同じ状態にする
        Vector3 resetPos = new Vector3(0.0f, 0.0f, 0.0f);
        Quaternion resetRot = Quaternion.identity;

        // Clears the shot trigger and realigns every animator before the Idle state starts.
        for (int i = 0; i < mAnimator.Length; ++i)
        {
            mAnimator[i].SetBool("ShotFlag", false);
            mAnimator[i].transform.localPosition = resetPos;
            mAnimator[i].transform.localRotation = resetRot;
        }
        PlayAnimation("Idle");

        // The swing gauge writes the real rate later; 1.0 is the value until then.
        mShotPowerRate = 1.0f;

        // The record of the shot just finished is archived here at the next idle, then replaced by
        // an empty record for the new shot.
        if (Owner.IsPlayer && (ShotReplayParams != null))
        {
            holeReplayParams.ShotReplayParamsContainer.Add(this.ShotReplayParams);
        }
        ShotReplayParams = new ShotReplayParams();
        // Cleared so the next ShotPhysics records a dummy shot until the meet is decided.
        MeetDecided = false;

        var meetDelayCounter = Singleton<MeetDelayCounter>.Instance;
        // Notifies the meet delay counter that a new idle phase has begun.
        meetDelayCounter.OnIdleStart();
    }

    public void BallConsumption()
    {
        // Uses up one owned special ball per shot when one is equipped.
        if(clubBallNum != 0)
        {
			Singleton<Game>.Instance.OwnedItemsData.OwnedSyouhiEquipCount[ Singleton<Game>.Instance.OwnedItemsData.GetCurrentWearParts(Singleton<StageFlowBase>.Instance.PlayerPlayer.player.Gender_)[EquipClubItemType.ClubBall] ] -= 1;
        }

		// When the owned count reaches zero the item is unequipped, so the next StartIdle falls
		// back to the plain ball.
		if (Singleton<Game>.Instance.OwnedItemsData.OwnedSyouhiEquipCount[ Singleton<Game>.Instance.OwnedItemsData.GetCurrentWearParts(Singleton<StageFlowBase>.Instance.PlayerPlayer.player.Gender_)[EquipClubItemType.ClubBall] ] == 0)
        {
            //再ビルド用No禁止バグ対応
            clubBallNum = 0;
            Singleton<Game>.Instance.OwnedItemsData.GetCurrentWearParts(Singleton<StageFlowBase>.Instance.PlayerPlayer.player.Gender_)[EquipClubItemType.ClubBall] = 0;
        }
    }

    public void StartShot(bool preJitCompileOnly)
    {
        // Saves ball position, rotation and ground before the swing so the shot can be retried
        // from the same spot.
        Owner.RetryBallPosition = Owner.ball.transform.position;
        Owner.RetryBallRotation = Owner.ball.transform.rotation;
        Owner.RetryBallGround = Owner.ball.ContactGround;
        // With preJitCompileOnly true, the animation trigger and impact countdown are skipped, and
        // the camera call gets the flag too.
        if(!preJitCompileOnly)
        {
            for (int i = 0; i < mAnimator.Length; ++i)
            {
                mAnimator[i].SetBool("ShotFlag", true);
            }
            mShotGround = Owner.ball.ContactGround;
        }
        if (Owner.IsPlayer)
        {
            Singleton<StageFlowBase>.Instance.IsPlayerFirstShot = true;
            //　ショットが完了するまで（PlayerCameraWaitState終了までに）
            //　Player.Updateに回らないとNullReferenceになってしまいデバイスが再起動する現象で見切れるので
            //　ここでステートを変更する
            Singleton<StageFlowBase>.Instance.SetPlayerCameraState(PlayerCamera.State.ShotWait, preJitCompileOnly);
        }
        if (!preJitCompileOnly)
        {
            // FixedUpdate counts from here to ballWaitTime and then fires ShotPhysics.
            waitImpact_InFixed = true;
        }
    }

    public void StopShot()
    {
        //全モーションを0secの同じ状態にする
        Vector3 resetPos = new Vector3(0.0f, 0.0f, 0.0f);
        Quaternion resetRot = Quaternion.identity;

        // Clears the shot trigger and realigns the animators without touching the impact
        // countdown.
        for (int i = 0; i < mAnimator.Length; ++i)
        {
            mAnimator[i].SetBool("ShotFlag", false);
            mAnimator[i].transform.localPosition = resetPos;
            mAnimator[i].transform.localRotation = resetRot;
        }
    }

    public void SkipShot()
    {
        // Disarming the countdown first keeps FixedUpdate from firing the shot after the skip.
        waitImpact_InFixed = false;
        waitImpactTimer_InFixed = 0;
        StopShot();
    }

    void FixedUpdate()
    {
        // Advances every physics step, giving ShotPhysics its timestamps.
        ++fixedFrame;

        {
            {
                // The trial-ball second shot runs one physics step after the impact that set the
                // flag.
                if (Owner && Owner.IsPlayer && Owner.ItemStatus_.TrialBallIsActive && secondShotFlag)
                {
                    SecondShot();
                }
            }
        }

        // ModelSynchronizerCtlr.Update内で座標調整が行われる可能性があるのでここで取ってくる
        if (waitImpact_InFixed && !Owner.ball.IsCupIn)
        {
            // The count must hit ballWaitTime exactly, so the wait has to be set before the
            // countdown passes it.
            ++waitImpactTimer_InFixed;
            if (waitImpactTimer_InFixed == ballWaitTime)
            {
                // The setter ignores its value and marks the impact as done.
                ImpactIsEnd = true;
                ShotPhysics();
                waitImpact_InFixed = false;
                waitImpactTimer_InFixed = 0;

                // NPCs get their meet result animation unless the skip button was pressed during
                // the turn.
                if (!Owner.IsSkipButtonPressedInMyTurn && !Owner.IsPlayer)
                {
                    Owner.ProductionManager_.StartShotMeetResultAnimation_NPC(npcMeetLevel, Owner);
                }

                if (Owner.IsPlayer && Owner.ItemStatus_.TrialBallIsActive)
                {
                    secondShotFlag = true;
                }
            }
        }
    }

    /// <summary>
    /// Fires a second force computed from the current state and clears the request.
    /// </summary>
    private void SecondShot()
    {
        ShotPhysics();
        secondShotFlag = false;
    }

    public bool StateIsIdle
    {
        get
        {
            return stateIsIdle;
        }
    }

    /// <summary>
    /// Applies a chosen force: for humans it first records replay data, then launches from the tee
    /// or the ground, and finally hands the force to the owner to move the ball.
    /// </summary>
    public void ShotPhysics(Vector3 force)
    {
        // Leaving idle here makes StateIsIdle false from the first shot onward.
        stateIsIdle = false;

        if (Owner.IsPlayer)
        {
            // A decided meet is the real shot: its frame is stored, and the delay from the dummy
            // shot (or -1 when there was none) goes into the replay record.
            if (MeetDecided)
            {
                MeetDelayCounter meetDelayCounter = Singleton<MeetDelayCounter>.Instance;
                // The frame stamp lets MeetDelayCounter measure the gap from the earlier dummy
                // shot.
                meetDelayCounter.RealVelocityTime = fixedFrame;

                int timeBetweenDummyShotAndIntentionShot;
                // With a dummy shot the ball's current position is saved so playback can snap to
                // it before the real force.
                if (meetDelayCounter.dummyVelocityIsSet)
                {
                    timeBetweenDummyShotAndIntentionShot = meetDelayCounter.GetDelay();
                    ShotReplayParams.ForceUpdatePosition = Owner.ball.transform.position;
                }
                else
                {
                    // Infinite dummy force plus a delay of -1 marks a shot with no dummy; on
                    // replay a negative delay sends ShotPhysics straight to the real force.
                    ShotReplayParams.DummyForce = new Vector3(float.PositiveInfinity, float.PositiveInfinity, float.PositiveInfinity);
                    timeBetweenDummyShotAndIntentionShot = -1;
                }
                
                // 打った直後にTraceに情報登録
                StoreShotParams_OnImpactButtonPressed(timeBetweenDummyShotAndIntentionShot, force);
                // Marks the ball as having received its intended shot.
                Owner.ball.IntentionShotDone = true;
            }
            else
            {
                //ダミー側の記録のみ
                MeetDelayCounter meetDelayCounter = Singleton<MeetDelayCounter>.Instance;
                // An undecided meet is a dummy shot: only its frame and force are stored.
                meetDelayCounter.DummyVelocityTime = fixedFrame;
                ShotReplayParams.DummyForce = force;

                //ダミーの残像を出したいときは、即打ち判定にしておく
                if (Owner.ItemStatus_.TrialBallIsActive)
                {
                    Owner.ball.IntentionShotDone = true;
                }
            }
        }

        //ティーあり判定
        if ( Owner.ball.ContactGround == null )
        {
            // A ball with no ground contact is on the tee, so the tee handles the launch;
            // otherwise the tee is stopped.
            tee.OnTeeShot(force);

            // ティーはカメラを外して描画しないようにしてるから必要な処理
            if (Owner.IsPlayer == false)
            {
                // For NPC tee shots the ball layer is added to the human player's cameras and the
                // NPC name tag is shown again.
                Player player = Singleton<StageFlowBase>.Instance.PlayerPlayer.player;
                AddBallLayerToCullingMask(player.GetIdleCamera().GetComponent<Camera>());
                AddBallLayerToCullingMask(player.GetBallCamera().GetComponent<Camera>());

                // ティーはIdle時にNPCのNameTextを消してるのでNPCのショット時に無条件でON
                Owner.NameTextOnBallScreenPosition.gameObject.SetActive(true);
            }
        }
        else
        {
            tee.Stop();
        }

        // The owner applies the force to the ball after the recording and tee steps above.
        Owner.ShotBall(force);
    }

	// ティーがあると場況によっては他のプレイヤーのボール用のカメラより下にいくことがあるので、それぞれのカメラにボールを映すようにする
	private void AddBallLayerToCullingMask(Camera c)
	{
		// Adds the layer named "GolfBall" plus this player's index to the camera mask with a
		// bitwise OR, leaving other layers unchanged.
		int cullingmask = c.cullingMask;
		string layerName = "GolfBall" + Owner.IndexInArray;
		int layer = 1 << LayerMask.NameToLayer(layerName);
		int newmask = cullingmask | layer;
		c.cullingMask = newmask;
	}
	// ティーショット後はカメラのレイヤーを外して表示しないようにする
	public void DeleteBallLayerToCullingMask(Camera c)
	{
		// Clears only this player's ball layer bit from the mask; the inverse of
		// AddBallLayerToCullingMask.
		int cullingmask = c.cullingMask;
		string layerName = "GolfBall" + Owner.IndexInArray;
		int layer = 1 << LayerMask.NameToLayer(layerName);
		int newmask = cullingmask & ~layer;
		c.cullingMask = newmask;
	}

    /// <summary>
    /// Chooses the force when the impact countdown ends: NPCs compute a near-pin shot or replay a
    /// recorded one, humans use club power with blur except on the putter, and tutorials override
    /// it.
    /// </summary>
    public void ShotPhysics()
    {
        Vector3 force;
        //　プレイヤーじゃない場合ダミーフラグ判定などここに入れる
        if (Owner.IsPlayer == false)
        {
            
            // Near-pin NPCs skip replay data and shoot a freshly computed force at once.
            if ((Singleton<Game>.Instance.GameMode == GameModes.Tournament) &&
                (Singleton<Game>.Instance.TournamentInfo.gameKind == Golf2Define.GameKind.NearPin))
            {
                force = CalcShotPowerNearPinNpc();
                ShotPhysics(force);
                Owner.ball.IntentionShotDone = true;
                return;
            }
            // Other NPCs replay the recorded shot for their current turn.
            ShotReplayParams shotReplayParams = Owner.GetCurrentShotReplayParams();

            // A non-negative delay means a dummy shot was recorded: fire it now and let Update
            // fire the real force after the delay.
            if (shotReplayParams.TimeBetweenDummyShotAndIntentionShot >= 0.0f)
            {
                force = shotReplayParams.DummyForce;
                ShotPhysics(force);
                waitIntentionShot = true;
            }
            else
            {
                // A negative delay (the -1 stored when no dummy existed) fires the real recorded
                // force directly.
                force = shotReplayParams.Force;
                ShotPhysics(force);
                Owner.ball.IntentionShotDone = true;
            }
        }
        else
        {
            // パターのみブレ幅?以下に抑える
            if (mClubSelecter.CurrentClubType == Club.Type.Patter)
            {
                force = CalcShotPower();
            }
            else
            {
                force = CalcShotPowerAddBlur();
            }

            // In the tutorial, unless the trial ball is locked, the stage tutorial's fixed force
            // replaces the computed one for every club.
            if(Singleton<Game>.Instance.ModeInfomation == Game.ModeInfo.Tutorial && !Owner.ItemStatus_.TrialBallIsLock)
            {
                if (mClubSelecter.CurrentClubType == Club.Type.Patter)
                {
                    force = Singleton<TutorialDirectionManager>.Instance.GetStageTutorialManager().shotDistance;
                }
                else
                {
                    force = Singleton<TutorialDirectionManager>.Instance.GetStageTutorialManager().shotDistance;
                }
            }

            // Every human path ends in the overload that records replay data.
            ShotPhysics(force);
        }
    }
    /// <summary>
    /// Set true at impact in FixedUpdate; any assignment stores true whatever the value given, and
    /// FaceToGoal is what sets it back to false.
    /// </summary>
    public bool  ImpactIsEnd
    {
        get
        {
            return impactIsEnd;
        }
        set
        {
            impactIsEnd = true;
        }
    }

    /// <summary>
    /// Coroutine that polls once a frame until the first animator's "ShotStarted" curve reaches 1,
    /// then ends.
    /// </summary>
    IEnumerator WaitImpact()
    {
        bool swingPlayed = false;
        while (true)
        {
            //　スイング開始(ShotStartedが立つと初めて移動できるものにするように変更中)
            if (!swingPlayed )
            {
                if (mAnimator[0].GetFloat("ShotStarted") >= 1.0f)
                {
                    swingPlayed = true; 
                    break;
                }
            }
            yield return 0;
        }
    }

    void PlayImpactSE()
    {
        Singleton<SoundManager>.Instance.PlaySE("ImpactSoccerball");
    }

    /// <summary>
    /// Starts the state on every animator and zeroes each one's local transform so parts stay
    /// aligned.
    /// </summary>
    public void PlayAnimation(string animationStateName)
    {
        for (int i = 0; i < mAnimator.Length; ++i)
        {
            mAnimator[i].Play(animationStateName);

            //開始時にアニメーション開始位置とグラフィック位置がずれているので位置をリセット
            Vector3 resetPos = new Vector3(0.0f, 0.0f, 0.0f);
            Quaternion resetRot = Quaternion.identity;

            mAnimator[i].transform.localPosition = resetPos;
            mAnimator[i].transform.localRotation = resetRot;
        }
    }
    ///@brief 現在のアニメーションの時間を指定する
    ///
    /// timeは 0-1で指定する。
	/// アニメーション終了直後に再生しても動かない
    public void PlayAnimationOrTime(string animationStateName, float time)
    {
        // Plays on layer 0 only, starting at the given normalized time.
        for (int i = 0; i < mAnimator.Length; ++i)
        {
            mAnimator[i].Play(animationStateName,0,time);

            //開始時にアニメーション開始位置とグラフィック位置がずれているので位置をリセット
            Vector3 resetPos = new Vector3(0.0f, 0.0f, 0.0f);
            Quaternion resetRot = Quaternion.identity;

            mAnimator[i].transform.localPosition = resetPos;
            mAnimator[i].transform.localRotation = resetRot;
        }
    }

    public void StopAnimation()
    {
        for (int i = 0; i < mAnimator.Length; ++i)
        {
            mAnimator[i].Stop();
        }
    }

    public void ResumptionNowAnimation()
    {
        for (int i = 0; i < mAnimator.Length; ++i)
        {
            // Turning each animator off and on within one call.
            mAnimator[i].enabled = false;
            mAnimator[i].enabled = true;
        }
    }

    public Animator[] GetAnimators()
    {
        return mAnimator;
    }

    /// <summary>
    /// Result-screen pose: rank picks group A (under 4), B (under 8) or C, rand picks the
    /// variation; the club is hidden and blinking stops so the result face stays.
    /// </summary>
    public void StartFinalResult(int Rank,int rand)
    {
        SetClubVisible(false);

        // Covers a model that was never initialized through Update; unlike Update, it marks
        // initialized only when the component is found and assumes the child exists.
        if (!mbInitialized)
        {
            Transform playerModel = transform.FindChild("mancustom");
            PlayerModelCustom pmc = playerModel.gameObject.GetComponent<PlayerModelCustom>();

            if (pmc != null)
            {
                pmc.InitPlayer();
                mbInitialized = true;
            }
        }

        playerRank = (Rank < 4)  ? FinalResultAnimation[(int)FinalResultAnimationType.FinalResultA] :
                                 (Rank < 8) ? FinalResultAnimation[(int)FinalResultAnimationType.FinalResultB] :
                                                                    FinalResultAnimation[(int)FinalResultAnimationType.FinalResultC];
        string AnimationName = null;
            
        // Example: rank 5 with rand 3 selects group B and plays "FinalResult.B_03".
        if (Rank < 4)
        {
            finalResultType = FinalResultAnimationType.FinalResultA;
            AnimationName = ("A_" + string.Format("{0, 0}", rand).PadLeft(2, '0'));
        }
        else if (Rank < 8)
        {
            finalResultType = FinalResultAnimationType.FinalResultB;
            AnimationName = "B_" + string.Format("{0, 0}", rand).PadLeft(2, '0');
        }
        else
        {
            finalResultType = FinalResultAnimationType.FinalResultC;
            AnimationName = "C_" + string.Format("{0, 0}", rand).PadLeft(2, '0');
        }

        int randomBackstageIndex = UnityEngine.Random.Range(0, 5);

        for (int i = 0; i < mAnimator.Length; ++i)
        {
            // The result, OB and club-pose flags are cleared so they cannot override the
            // final-result state.
            mAnimator[i].SetBool("ResultFlag", false);
            mAnimator[i].SetBool("OBFlag", false);
            mAnimator[i].SetBool("IronFlag", false);
            mAnimator[i].SetBool("PatterFlag", false);
            mAnimator[i].SetBool("WoodFlag", false);

            mAnimator[i].SetInteger(setFinalResultNumName, rand);
            mAnimator[i].SetBool(playerRank, true);
            mAnimator[i].Play("FinalResult." + AnimationName);
            // Moves the animator to time 1.0 right after Play.
            mAnimator[i].SetTime(1.0);
        }

        // rand also picks the column of the face table, which has six entries per row.
        ChangeFaceFinalResult(finalResultType, rand);
        BlinkEnabled = false;
    }

    /// <summary>
    /// Same as the two-argument version, but starts the state at normalized time 0 on layer 0 and
    /// jumps to time 1.0 only when the flag is set.
    /// </summary>
    public void StartFinalResult(int Rank, int rand,bool SetFinalAnimationTimeFlag)
    {
        SetClubVisible(false);

        if (!mbInitialized)
        {
            Transform playerModel = transform.FindChild("mancustom");
            PlayerModelCustom pmc = playerModel.gameObject.GetComponent<PlayerModelCustom>();

            if (pmc != null)
            {
                pmc.InitPlayer();
                mbInitialized = true;
            }
        }

        playerRank = (Rank < 4) ? FinalResultAnimation[(int)FinalResultAnimationType.FinalResultA] :
                                 (Rank < 8) ? FinalResultAnimation[(int)FinalResultAnimationType.FinalResultB] :
                                                                    FinalResultAnimation[(int)FinalResultAnimationType.FinalResultC];
        string AnimationName = null;

        if (Rank < 4)
        {
            finalResultType = FinalResultAnimationType.FinalResultA;
            AnimationName = ("A_" + string.Format("{0, 0}", rand).PadLeft(2, '0'));
        }
        else if (Rank < 8)
        {
            finalResultType = FinalResultAnimationType.FinalResultB;
            AnimationName = "B_" + string.Format("{0, 0}", rand).PadLeft(2, '0');
        }
        else
        {
            finalResultType = FinalResultAnimationType.FinalResultC;
            AnimationName = "C_" + string.Format("{0, 0}", rand).PadLeft(2, '0');
        }

        int randomBackstageIndex = UnityEngine.Random.Range(0, 5);

        for (int i = 0; i < mAnimator.Length; ++i)
        {
            mAnimator[i].SetBool("ResultFlag", false);
            mAnimator[i].SetBool("OBFlag", false);
            mAnimator[i].SetBool("IronFlag", false);
            mAnimator[i].SetBool("PatterFlag", false);
            mAnimator[i].SetBool("WoodFlag", false);

            mAnimator[i].SetInteger(setFinalResultNumName, rand);
            mAnimator[i].SetBool(playerRank, true);
            mAnimator[i].Play("FinalResult." + AnimationName, 0, 0);
            if(SetFinalAnimationTimeFlag)mAnimator[i].SetTime(1.0);
        }

        ChangeFaceFinalResult(finalResultType, rand);
        BlinkEnabled = false;
    }

    /// <summary>
    /// Undoes StartFinalResult: shows the club, clears the rank flag saved in playerRank, restores
    /// the wood idle flag, normal face and Idle.
    /// </summary>
    public  void EndFinalResult()
    {
        SetClubVisible(true);
        
        for (int i = 0; i < mAnimator.Length; ++i)
        {
            mAnimator[i].SetBool("WoodFlag", true);
            mAnimator[i].SetBool(playerRank ,false);
        }

        ChangeFaceNormal();
        PlayAnimation("Idle");
        BlinkEnabled = true;
    }

    /// <summary>
    /// OB reaction on all animators, with the club hidden and the OB face shown; EndOB reverses the
    /// flag and face.
    /// </summary>
    public void StartOB()
    {
        SetClubVisible(false);
        for (int i = 0; i < mAnimator.Length; ++i)
        {
            mAnimator[i].SetBool("OBFlag", true);
            mAnimator[i].Play("Shot.OB");
        }

        BlinkEnabled = false;
        ChangeFace(OB_ANIMATION_NAME);
    }

    public void StartRandomWait()
    {
        SetClubVisible(false);

        // OBのモーションフレームを参照して表示するとずれて見えるのでそれぞれの部位での表示の関係でIdleモーションで表示
        PlayAnimation("Wait");
        //モーションは長いのでランダムで終了させる
        float time = ((float)UnityEngine.Random.Range(0, 200)) / 100.0f;
        // The start time is one of 0.00 to 1.99 seconds in 0.01 steps, since the integer range
        // excludes 200.
        for (int i = 0; i < mAnimator.Length; ++i)
        {
            mAnimator[i].SetTime(time);
        }
    }

    public void EndOB()
    {
        for (int i = 0; i < mAnimator.Length; ++i)
        {
            mAnimator[i].SetBool("OBFlag", false);
        }

        BlinkEnabled = true;
        // "Default" is not a key in ChangeFace's map, so the face falls back to the stored default
        // texture.
        ChangeFace("Default");
    }

    /// <summary>
    /// Sets exactly one of the wood, iron or putter idle flags by club group; any other club type
    /// leaves all three off.
    /// </summary>
    public void ChangeIdleMotion(Club.Type clubType)
    {
        for (int i = 0; i < mAnimator.Length; ++i)
        {
            mAnimator[i].SetBool("WoodFlag", false);
            mAnimator[i].SetBool("IronFlag", false);
            mAnimator[i].SetBool("PatterFlag", false);

            if ((clubType >= Club.Type.Wood1) && (clubType <= Club.Type.Wood5))
            {
                mAnimator[i].SetBool("WoodFlag", true);
            }
            else if ((clubType >= Club.Type.Iron3) && (clubType <= Club.Type.Ironsw))
            {
                mAnimator[i].SetBool("IronFlag", true);
            }
            else if (clubType == Club.Type.Patter)
            {
                mAnimator[i].SetBool("PatterFlag", true);
            }
        }
       Transform playerModel =  transform.FindChild("mancustom");
       if (playerModel != null)
        {
            PlayerModelCustom pmc = playerModel.gameObject.GetComponent<PlayerModelCustom>();
            if( pmc != null)
            {
            }
        }
    }

    /// <summary>
    /// End-of-hole reaction: resultParam (0–5) picks both the state and the face from the gender's
    /// array, and the face is switched only when the animation signals it.
    /// </summary>
    public void StartGameClear(int resultParam)
    {
        BlinkEnabled = false;
        SetClubVisible(false);

        for (int i = 0; i < mAnimator.Length; ++i)
        {
            mAnimator[i].SetBool("ResultFlag", true);
            mAnimator[i].SetInteger("ResultParam", resultParam);
        }

        // The same resultParam plays a different state for each gender because the two arrays
        // differ in order.
        string[] animation  = (gender==Gender.Man)? manResultAnimations: girlResultAnimations;

        mNextFace = animation[resultParam];
        PlayAnimation(animation[resultParam]);
        //表情を切り替えるディレイタイム
        StartCoroutine("UpdateGameClear");
    }
    // テスト用
    public void StartGameClearTest(int resultParam)
    {
        Material updateMats = faceRenderer.materials[mFaceMaterialIndex];
        updateMats.mainTexture = meAiteruTexture;
        BlinkEnabled = false;
        SetClubVisible(false);
        
        string[] animation = (gender == Gender.Man) ? manResultAnimations : girlResultAnimations;

        mNextFace = animation[resultParam];
        StartCoroutine("UpdateGameClear");
    }


    /// <summary>
    /// After a short delay, polls the first animator's "ChangeFace" curve every frame and swaps in
    /// mNextFace once it reaches 1.
    /// </summary>
    IEnumerator UpdateGameClear()
    {
        //表情を切り替える時間を微調整したい場合は以下数値を変更してください
        yield return new WaitForSeconds(0.01f);

        while (true)
        {
            if (mAnimator[0].GetFloat("ChangeFace") >= 1.0f)
            {
                ChangeFace(mNextFace);
                break;
            }
            yield return 0;
        }
    }



    /// <summary>
    /// Maps a reaction name to a face texture path built from gender prefix, skin number and face
    /// index; unknown names fall back to the stored default face, then to face 00.
    /// </summary>
    public void ChangeFace(string animationName)
    {
        if (faceRenderer == null)
        {
            return ;
        }

        // Paired by position with manResultAnimations and girlResultAnimations respectively.
        int[] manFaceIndices = {
			2,
			2,
			1,
			3,
			3,
			4
		};

		int[] girlFaceIndices = { 
			2,
			2,
			1, 
			3,
			5,
			3
		};
        int[] faceIndices = null;
        string[] animations = null;

        string femaleTex;
        if (gender == Gender.Man)
        {
            femaleTex = "Dress_up/m_skin_";
            faceIndices = manFaceIndices;
            animations = manResultAnimations;
        }
        else{
            femaleTex = "Dress_up_girl/g_skin_";
            faceIndices = girlFaceIndices;
            animations = girlResultAnimations;
        }

        // All face methods write the same material slot that Blink toggles.
        Material updateMats = faceRenderer.materials[mFaceMaterialIndex];
        ////顔テクスチャの切り替え(プリセットで切り替え)
        int keyNumber = 0; 
        Transform playerModel =  transform.FindChild("mancustom");
        if (playerModel != null)
        {
            PlayerModelCustom pmc = playerModel.gameObject.GetComponent<PlayerModelCustom>();
            if( pmc != null)
            {
                keyNumber = pmc.SkinTexNum;
            }
        }
        // Example: a man with skin 3 and "Happy" (position 2, face index 1) gives
        // "Texture/Dress_up/m_skin_03_01"; names must be unique or Add throws.
        Dictionary<string, string> texMap = new Dictionary<string, string>();
		// 日本版リリース後 男の声アサインでエラーの可能性あり注意
        for (int i = 0; i < animations.Length; ++i)
        {
			texMap.Add(animations[i], "Texture/" + femaleTex + keyNumber.ToString("00") + "_" + faceIndices[i].ToString("00"));
        }
        if (texMap.ContainsKey(animationName))
        {
            updateMats.mainTexture = Resources.Load(texMap[animationName], typeof(Texture)) as Texture;
        }
        else if (mDefaultFaceTexture != null)
        {
            updateMats.mainTexture = mDefaultFaceTexture;
        }
        else
        {
            updateMats.mainTexture = Resources.Load("Texture/" + femaleTex + keyNumber.ToString("00") + "_00", typeof(Texture)) as Texture;
        }
    }

    /// <summary>
    /// Loads a final-result face from a three-row table picked by group (A, B, C) and a column
    /// picked by num, which must be 0–5.
    /// </summary>
    public void ChangeFaceFinalResult(FinalResultAnimationType animationType,int num)
    {
        if (faceRenderer == null)
        {
            return;
        }

        string femaleTex;
        int animationTypeHan = 0;
        int[,] faceIndices;
        if (gender == Gender.Man)
        {
            // Rows follow FinalResultAnimationType order and columns the variation number;
            // example: a girl in group C with num 0 reads 5 and loads face "_05".
            faceIndices = new int[,]  {  {1, 2, 2, 1, 2, 2}, 
                                        {0, 0, 3, 0, 1, 0},
                                        {3, 3, 4, 3, 4, 3},};

            femaleTex = "Dress_up/m_skin_";
        }
        else
        {
            faceIndices = new int[,] {  {2, 1, 0, 1, 0, 1}, 
                                        {0, 0, 0, 0, 0, 0},
                                        {5, 3, 3, 3, 3, 3},};

            femaleTex = "Dress_up_girl/g_skin_";
        }

        // Turns the enum into row 0, 1 or 2.
        animationTypeHan = (animationType == FinalResultAnimationType.FinalResultA) ? 0 : (animationType == FinalResultAnimationType.FinalResultB) ? 1 : 2;
        Material updateMats = faceRenderer.materials[mFaceMaterialIndex];
        ////顔テクスチャの切り替え(プリセットで切り替え)
        int keyNumber = 0;
        Transform playerModel = transform.FindChild("mancustom");
        if (playerModel != null)
        {
            PlayerModelCustom pmc = playerModel.gameObject.GetComponent<PlayerModelCustom>();
            if (pmc != null)
            {
                keyNumber = pmc.SkinTexNum;
            }
        }
        // 日本版リリース後 男の声アサインでエラーの可能性あり注意
        updateMats.mainTexture = Resources.Load("Texture/" + femaleTex + keyNumber.ToString("00") + "_" + faceIndices[animationTypeHan,num].ToString("00"), typeof(Texture)) as Texture;
    }

    /// <summary>
    /// Restores face 00 for the current skin.
    /// </summary>
    public void ChangeFaceNormal()
    {
        if (faceRenderer == null)
        {
            return;
        }

        string femaleTex;
        if (gender == Gender.Man)
        {
            femaleTex = "Dress_up/m_skin_";
        }
        else
        {
            femaleTex = "Dress_up_girl/g_skin_";
        }

        Material updateMats = faceRenderer.materials[mFaceMaterialIndex];
        ////顔テクスチャの切り替え(プリセットで切り替え)
        int keyNumber = 0;
        Transform playerModel = transform.FindChild("mancustom");
        if (playerModel != null)
        {
            PlayerModelCustom pmc = playerModel.gameObject.GetComponent<PlayerModelCustom>();
            if (pmc != null)
            {
                keyNumber = pmc.SkinTexNum;
            }
        }

        updateMats.mainTexture = Resources.Load("Texture/" + femaleTex + keyNumber.ToString("00") + "_00", typeof(Texture)) as Texture;
    }



    /// <summary>
    /// Loads the open-eye face 00 and its "_ma" partner for the current skin, and restarts the
    /// blink cycle.
    /// </summary>
    public void LoadBlinkTexture()
    {
        string femaleTex;
        if (gender == Gender.Man)
        {
            femaleTex = "Dress_up/m_skin_";
        }
        else
        {
            femaleTex = "Dress_up_girl/g_skin_";
        }

        int keyNumber = 0;
        Transform playerModel = transform.FindChild("mancustom");
        if (playerModel != null)
        {
            PlayerModelCustom pmc = playerModel.gameObject.GetComponent<PlayerModelCustom>();
            if (pmc != null)
            {
                keyNumber = pmc.SkinTexNum;
            }
        }

        string DefaultTex = "Texture/" + femaleTex + keyNumber.ToString("00") + "_00";

        meAiteruTexture = Resources.Load(DefaultTex) as Texture;
        // The blink texture path is the default face path with "_ma" appended.
        blinkTexture = Resources.Load(DefaultTex + "_ma", typeof(Texture)) as Texture;
        blinkTimer = 0;

    }

    /// <summary>
    /// Toggles between the two blink textures; if any other face is shown, it switches to the
    /// open-eye face instead.
    /// </summary>
    public void Blink()
    {
        if (faceRenderer == null)
        {
            return;
        }

        Material updateMats = faceRenderer.materials[mFaceMaterialIndex];

        if (updateMats.mainTexture == meAiteruTexture)
        {
            updateMats.mainTexture = blinkTexture;
        }
        else
        {
            updateMats.mainTexture = meAiteruTexture;
        }
    }

    /// <summary>
    /// Changes the skin, then rebuilds the animator list a moment later in UpdateModelAnimator.
    /// </summary>
    public void ChangeSkin()
    {
        Transform playerModel = transform.FindChild("mancustom");
        if (playerModel != null)
        {
            PlayerModelCustom pmc = playerModel.gameObject.GetComponent<PlayerModelCustom>();

            if (pmc != null)
            {
                pmc.ChangeSkinAdd();
                StartCoroutine("UpdateModelAnimator");
            }
        }
    }

    /// <summary>
    /// Shuffles model parts, then rebuilds the animator list a moment later in UpdateModelAnimator.
    /// </summary>
    public void ChangeParts()
    {
        Transform playerModel = transform.FindChild("mancustom");
        if (playerModel != null)
        {
            PlayerModelCustom pmc = playerModel.gameObject.GetComponent<PlayerModelCustom>();

            if (pmc != null)
            {
                pmc.ShuffleParts();
                StartCoroutine("UpdateModelAnimator");
            }
        }
    }

    /// <summary>
    /// After a short wait, collects the animators again and restarts the swing animation with the
    /// wood idle pose.
    /// </summary>
    IEnumerator UpdateModelAnimator()
    {
        yield return new WaitForSeconds(.01f);

        UpdateAnimator();
        PlayAnimation("wood_swing_strong");
        ChangeIdleMotion(Club.Type.Wood1);
    }

    /// <summary>
    /// Must be called whenever model parts change, because every animation method loops over this
    /// array.
    /// </summary>
    public void UpdateAnimator()
    {
        mAnimator = GetComponentsInChildren<Animator>();
    }

    /// <summary>
    /// Parents the club under the hand set by SetClubHand and resets its local position, rotation
    /// and scale so it sits exactly in the hand.
    /// </summary>
    public void SetClub(ClubSelecter club)
    {
        //鏡状態を解除しておく
        //積まれているところどのスケールも1.0fに戻しておく
        club.transform.parent = clubHand;
        club.transform.localPosition = Vector3.zero;
        club.transform.localRotation = Quaternion.identity;
        club.transform.localScale = Vector3.one;

        mClubSelecter = club;
    }

    public void SetClubHand(Transform trans)
    {
        clubHand = trans;
    }

    public void SetClubVisible(bool visible)
    {
        // Skipped while no club has been assigned.
        if( mClubSelecter)
        {
            // パターモーションからの遷移でパターモードのクラブを非表示にしておく
            mClubSelecter.gameObject.SetActive(visible);
        }
    }

    public void SetFaceRenderer(Renderer face)
    {
        faceRenderer = face;
    }

    /// <summary>
    /// Only y is used here, as the yaw of the player around the ball.
    /// </summary>
    public Vector2 BallOrbit
    {
        get
        {
            return mBallOrbit;
        }
        set
        {
            mBallOrbit = value;
        }
    }
    
    public float BaseRotateAngle
    {
        get
        {
            return mBaseRotateAngle;
        }
        set
        {
            mBaseRotateAngle = value;
        }
    }

    /// <summary>
    /// Set by UpdatePosition when a human's yaw changes; Awake clears it, and other callers must
    /// reset it.
    /// </summary>
    public bool AngleHasChanged
    {
        get
        {
            return mbAngleHasChanged;
        }
        set
        {
            mbAngleHasChanged = value;
        }
    }

    public float MeetPowerCoefficient
    {
        get
        {
            return meetPowerCoefficient;
        }
        set
        {
            meetPowerCoefficient = value;
        }
    }


    /// <summary>
    /// Returns the raw maxShotPower setting.
    /// </summary>
    public float GetMaxShotPowerCoefficient()
    {
        return maxShotPower;
    }

    public ClubSelecter GetClubSelecter()
    {
        return mClubSelecter;
    }
    
    public Gender Gender_
    {
        get
        {
            return gender;
        }
        set
        {
            gender = value;
        }
    }

    public bool FaceToGoalAdjust
    {
        get
        {
            return mbFaceToGoalAdjust;
        }
        set
        {
            mbFaceToGoalAdjust = value;
        }
    }
    
    public int EventAnimationNum
    {
        get
        {
            return mEventAnimationNum;
        }
        set
        {
            mEventAnimationNum = value;
        }
    }

    public float MaxDramaticAngle
    {
        get
        {
            return maxDramaticAngle;
        }
    }

    public float CameraRotateSpeed
    {
        get
        {
            return cameraRotateSpeed;
        }
    }

    // X軸の回転の範囲
    public float RotationRange
    {
        get {
            return rotationRange;
        }
    }

    // (X軸の回転の範囲)*(回転開始率)の範囲内に押し込んでおくと、強引にカメラを回す動作を行います
    public float CameraRotateStartRate
    {
        get { return cameraRotateStartRate; }
    }

    /// <summary>
    /// Swing power factor for CalcShotPower; StartIdle resets it to 1.
    /// </summary>
    public float ShotPowerRate
    {
        get { return mShotPowerRate; }
        set { mShotPowerRate = value; }
    }

    /// <summary>
    /// Ground the ball touched at StartShot, null when the ball sat on the tee.
    /// </summary>
    public Ground ShotGround
    {
        get { return mShotGround; }
    }

    public void ResetPos()
    {
        GetComponentInChildren<PlayerModelCustom>().ResetPos();
    }

    /// <summary>
    /// Collects each archived ShotReplayParams for the hole, appended in StartIdle.
    /// </summary>
    private HoleReplayParams holeReplayParams;

    public HoleReplayParams HoleReplayParams
    {
        get
        {
            return holeReplayParams;
        }
    }

    /// <summary>
    /// Record of the shot in progress; StartIdle archives the previous one and creates a new one.
    /// </summary>
    public ShotReplayParams ShotReplayParams { get; set; }

    /// <summary>
    /// Snapshot taken when the shot button is pressed: facing, power rate, club and its power.
    /// </summary>
    public void StoreShotParams_OnShotButtonPressed()
    {
        ShotReplayParams.PlayerEulerAngles = transform.eulerAngles;
        ShotReplayParams.ShotPowerRate = mShotPowerRate;
        ShotReplayParams.UseClubType = mClubSelecter.CurrentClubType;
        float clubPower = mClubSelecter.GetPowerRate(mClubSelecter.CurrentClubType);
        ShotReplayParams.ClubPower = clubPower;
    }

    /// <summary>
    /// Stores the final force, spin, meet level and dummy-to-real delay; ShotPhysics reads the
    /// delay back on replay.
    /// </summary>
    public void StoreShotParams_OnImpactButtonPressed(int timeBetweenDummyShotAndIntentionShot, Vector3 force)
    {
        ShotReplayParams.Force = force;
        // 前後激しい左右微妙な物理ゲージスピン
        ShotReplayParams.Spin = -Singleton<SpinGaugeManager>.Instance.GetCurSpinRatio() + -Singleton<SpinGaugeManager>.Instance.GetGroundSlopeSpinRatio() + Singleton<SpinGaugeManager>.Instance.GetMeetGaugeSpin();
        ShotReplayParams.MeetLevel = Singleton<MeetGuiBehaviour>.Instance.MeetLevel;
        ShotReplayParams.TimeBetweenDummyShotAndIntentionShot = timeBetweenDummyShotAndIntentionShot;
    }

    /// <summary>
    /// Snaps the player to the ground found by a downward ray cast from a height of 100 on the
    /// "Ground" layer; with no hit, the position is unchanged.
    /// </summary>
    public void StandUpGroundOffset()
    {
        RaycastHit info;
        Vector3 start = transform.position;

        start.y = 100;
        if (Physics.Raycast(start, -Vector3.up, out info, Mathf.Infinity, (1 << LayerMask.NameToLayer("Ground"))))
        {
            Vector3 pos = transform.position;

            pos.y = info.point.y;
            transform.position = pos;
        }
    }

    public bool MeetDecided { get; set; }
    [SerializeField]
    BallCamera ballCamera;

    public BallCamera GetBallCamera()
    {
        return ballCamera;
    }

    /// <summary>
    /// Stops, resets and hides the ball camera.
    /// </summary>
    public void DeactivateBallCamera()
    {
        ballCamera.StopStartBallCamera();
        ballCamera.Reset_();
        ballCamera.SetActive(false);
    }

    public void OnGreenBallCamera()
    {
        ballCamera.OnGreen();
    }
    [SerializeField]
    GameObject opponentOnly_WaitCamera;
    [SerializeField]
    GameObject opponentOnly_IdleCamera;
    /// <summary>
    /// Human players share the stage's player camera, while NPCs use their own idle camera.
    /// </summary>
    public GameObject GetIdleCamera()
    {
        if (Owner.IsPlayer)
        {
            return Singleton<StageFlowBase>.Instance.PlayerCamera.gameObject;
        }
        return opponentOnly_IdleCamera;
    }
    public GameObject GetOpponentOnly_WaitCamera()
    {
        return opponentOnly_WaitCamera;
    }
    [SerializeField]
    GameEndCamera gameEndCamera;
    public GameEndCamera GetGameEndCamera()
    {
        return gameEndCamera;
    }

    public Tee Tee_
    {
        get
        {
            return tee;
        }
    }

    /// <summary>
    /// Resets the tee; for the human player the ground slope state is reset as well.
    /// </summary>
    public void ResetTee()
    {
        tee.Reset_();
        if(Owner.IsPlayer)
        {
            Singleton<DependencyProc>.Instance.GroundSlopeInit();
        }
    }

    [SerializeField]
    PlayerModelCustom playerModelCustom;
    [SerializeField]
    Tee tee;
    [SerializeField]
    GameObject cameraFolder;

    public GameObject CameraFolder
    {
        get
        {
            return cameraFolder;
        }
    }

    /// <summary>
    /// Stance offset from the ball before rotation; UpdatePosition replaces its x by club group.
    /// </summary>
    [SerializeField]
    Vector3 offsetFromBall;

    // プレイヤーの顔を向けさせるRendererに変更することがあるのでpublicに
    [SerializeField]
    public Renderer faceRenderer;

    [SerializeField]
    Transform clubHand;

    CharacterController mController;

    Animator[] mAnimator;

    Texture mDefaultFaceTexture;
    ClubSelecter mClubSelecter;

    /// <summary>
    /// Orbit angles around the ball; y is written by FaceToGoal and read by the placement methods.
    /// </summary>
    Vector2 mBallOrbit;
    float mShotPowerRate;

    Ground mShotGround;

    string mNextFace;

    int mFaceMaterialIndex;
    float mBaseRotateAngle;
    bool mbAngleHasChanged = false;
    float mBallAngle;

    bool mbInitialized = false;

    int mEventAnimationNum = 0;
    public bool mbFaceToGoalAdjust = false;

    /// <summary>
    /// Open-eye and closed-eye faces for Blink, loaded by LoadBlinkTexture.
    /// </summary>
    Texture meAiteruTexture;
    Texture blinkTexture;

    /// <summary>
    /// Enables the club power-up in PowerUpClub and the reduction in CalcShotPowerSub.
    /// </summary>
    bool powerUpFlg = false;

    public int clubSetNum ;

    /// <summary>
    /// Equipped ball item number; 0 means the plain ball.
    /// </summary>
    public int clubBallNum ;

	/// <summary>
	/// Meet level passed to the NPC meet result animation at impact.
	/// </summary>
	public MeetGuiBehaviour.MeetLevels npcMeetLevel;

    /// <summary>
    /// Resets the power-up to neutral and off.
    /// </summary>
    public void InitPowerUp()
    {
        powerUp = 1.0f;
        powerUpFlg = false;
    }

    public bool PowerUpFlg
    {
        get
        {
            return powerUpFlg;
        }
        set
        {
            powerUpFlg = value;
        }
    }

    /// <summary>
    /// Does nothing while the flag is off, leaving powerUp at its current value.
    /// </summary>
    public void PowerUpClub()
    {
        if (!powerUpFlg)
        {
            return;
        }

        // Picks by club enum value: below 0 gives 1, 0–2 gives 1.1, 3–9 gives 1.2, 10 gives 1.3,
        // 11 gives 1.5 and 12 or more gives 1.1.
        powerUp = (int)Singleton<StageFlowBase>.Instance.GetCurrentClubType() < 12?(int)Singleton<StageFlowBase>.Instance.GetCurrentClubType() < 11 ? (int)Singleton<StageFlowBase>.Instance.GetCurrentClubType() < 10 ? (int)Singleton<StageFlowBase>.Instance.GetCurrentClubType() < 3 ?(int)Singleton<StageFlowBase>.Instance.GetCurrentClubType() <0? 1f : 1.1f : 1.2f : 1.3f : 1.5f : 1.1f;
    }

    /// <summary>
    /// Saves the current facing for callers that need the direction at the moment of a skip.
    /// </summary>
    public void SetSkipTimingDirection()
    {
        skipTimingDirection = transform.forward;
    }

    public Vector3 GetSkipTimingDirection()
    {
        return skipTimingDirection;
    }

    Quaternion stackRotation;
    private Vector3 skipTimingDirection;
}
