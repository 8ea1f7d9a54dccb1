/*
 * Controls one golf participant on a hole, either the operated player or an NPC. It owns that
 * participant's character, club selector and ball, its stroke counters and its turn-state flags,
 * and it drives the turn from idle through the shot to a cup-in, OB or retry. Setup runs the
 * Instantiate methods, then SetReplayData and SetLayer, then OtagaiSansyouSaseau, which wires the
 * three objects together and places the ball at the start. Each turn begins in IdlePlayer or
 * IdlePlayerPlayer: the operated player gets a club and aim power from
 * SetSuitableClub_And_UiOnIdle, while an NPC runs the AutoShot coroutine driven by recorded
 * ShotReplayParams. Outcomes branch into StageClear → UpdateStageClear → UpdateStageClearContinue,
 * or OB → WaitOB → OB2 → UpdateOB → OBResetProcess, with retry methods restoring saved ball poses.
 * State is shared through singletons such as Game, StageFlowBase, DependencyProc and the GUI
 * managers, and IsPlayer splits many methods into operated and NPC branches.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine.UI;

/// <summary>
/// One instance exists per participant, held in StageFlowBase.PlayerKanrenArray. Many methods also
/// read the instance exposed as StageFlowBase.PlayerPlayer, mostly its IsStageClear and clear
/// flags, to decide whether the other participants are still playing.
/// </summary>
public class PlayerKanrenMatomari : MonoBehaviour
{

    //自分のPlayerクラスとデータを参照
    public Player player;
    //自分のClubSelecterクラスとデータを参照
    public ClubSelecter clubSelecter;
    //自分のBallクラスとデータを参照
    public Ball ball;

    public int IndexInArray { get; set; }
    //操作プレイヤー判定取得
    public bool IsPlayer { get; set; }
    public string PlayerName { get; set; }

    public Text NameTextOnBallScreenPosition { get; set; }

    /// <summary>
    /// Counts strokes, including penalties. IncShotCount adds one per shot, OBResetProcess adds one
    /// penalty stroke, and RetryOneShotProcess takes two away. Utility.IsStrokeOver compares this
    /// count against strokeLimit.
    /// </summary>
    public int ShotCount { get; set; }

    /// <summary>
    /// Mirrors ShotCount, but only when IncShotCount runs. The penalty added in OBResetProcess and
    /// the decrement in a retry do not update it.
    /// </summary>
    public int ShotCountDisplay { get; set; }

    /// <summary>
    /// Advances with ShotCount on every shot but not on the OB penalty, so it stays aligned with
    /// the recorded shot list. GetCurrentShotReplayParams reads entry (value − 1), and
    /// RetryOneShotProcess removes an entry by it.
    /// </summary>
    public int ShotCountDabatuNuki { get; set; }


    public ItemStatus ItemStatus_ { get; set; }

    /// <summary>
    /// Set to true when a shot is committed: by EnablePlayerPlayerShotButton for the operated
    /// player and by IdlePlayer for an NPC. It is cleared by the OB reset, by the retry, and in
    /// UpdateStageClearContinue after an NPC's ground animation is skipped.
    /// </summary>
    public bool IsAddressKaraBallTomarumadeNojoutai { get; set; }

    /// <summary>
    /// Read in the clear continuations so the skip button is hidden when the participant whose turn
    /// it is finishes.
    /// </summary>
    public bool IsTurnPlayer
    {
        get { return isTurnPlayer; }
        set { isTurnPlayer = value; }
    }
    private bool isTurnPlayer;

    /// <summary>
    /// Set together with isStageClear on cup-in and on a near-pin OB. Other instances read it
    /// through PlayerPlayer.clear to decide whether the operated player is still playing.
    /// </summary>
    public bool clear;

    public Camera playerIdleCamera;

    public bool birdViewflg { get; set; }
    public Vector3 collisionPos;

    /// <summary>
    /// Kept for the green good-play scoring. None of the methods shown read or write it.
    /// </summary>
    public int lastGetGoodpoint { get; set; }

    public int Goodpoint { get; set; }

    /// <summary>
    /// Starts at NotGood in Awake. Nothing shown changes it afterward.
    /// </summary>
    public ComputeScore.GreenOnGoodPlayPointTypes lastGoodPlayPointTypes { get; set; }


    /// <summary>
    /// Holds the hole result. Awake seeds it with ALBATROSS; StageClear computes the real value,
    /// and the tournament par-save logic compares it against PAR.
    /// </summary>
    public ComputeScore.Scores score { get; set; }


    /// <summary>
    /// Set by OB. While it is set, the next idle zeroes ballnDistance instead of submitting it as a
    /// long-drive record. The operated player's next idle clears it.
    /// </summary>
    private bool Obflag;

    /// <summary>
    /// Near-pin distance in hundredths of a yard, stored as an int. A ball 12.34 yards from the cup
    /// gives 1234, and the result screen divides by 100 to show 12.34 again.
    /// </summary>
    public int NearPinDistance { get; set; }
    public float ballnDistance { get; set; }
    public float ballnDistance_Putter { get; set; }
    public float ballDistance_Start { get; set; }

    /// <summary>
    /// Only IdlePlayer touches it, clearing it for the operated player at the start of each idle.
    /// </summary>
    public bool shotflag { get; set; }

    /// <summary>
    /// When true, a near-pin ball that is not on the green is still graded by its distance rather
    /// than getting the worst grade. UpdateStageClear resets it after grading.
    /// </summary>
    public bool nearPinSkipflag { get; set; }

    /// <summary>
    /// Running par-save counter for tournament number 5. The par-save block in UpdateStageClear
    /// explains how it carries over across rounds.
    /// </summary>
    public int parSaveCount { get; set; }

    public int npcId { get; set; }

    public bool waterHazardFlag{ get; set; }

    /// <summary>
    /// Set by OnSkipInMyTurn. While true, WaitOB jumps straight to OB2 for an NPC, and the OB reset
    /// and clear continuations do not call IdleNextPlayer themselves.
    /// </summary>
    public bool IsSkipButtonPressedInMyTurn { get; set; }

    // スクリーンキャプチャ用
    private Texture2D texSS;

    /// <summary>
    /// Handshake between StartSnapShot, which sets it and waits, and sendShareImage, which clears
    /// it once the share call has been made.
    /// </summary>
    private bool isSharing;

    /// <summary>
    /// When false, the screenshot is written to a PNG and passed to the platform share call. This
    /// class never assigns it.
    /// </summary>
    private bool isUseFacebookSDK;

    /// <summary>
    /// Ball pose saved by InitPlay_AutoShot before an operated trial auto shot. RetryShot and
    /// RetryShot_Ones put the ball back at this pose.
    /// </summary>
    private Vector3 trialBallPos;

    private Quaternion trialBallRotation;


    /// <summary>
    /// プレイヤーの基準打数
    /// </summary>
    public int Par
    {
        // Reads the strokeLimit backing field. The setter also pushes the value to the in-game
        // GUI, but only for the operated player.
        get
        {
            return strokeLimit;
        }
        set
        {
            strokeLimit = value;
            if (IsPlayer)
            {
                Singleton<InGameGUIManager>.Instance.SetGameLimitStroke(strokeLimit);
            }
        }
    }

    /// <summary>
    /// プレイヤーの基準打数
    /// </summary>
    int strokeLimit;

    /// <summary>
    /// When true, both idle methods return right after deactivating the ball camera, so no new turn
    /// is set up.
    /// </summary>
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

    /// <summary>
    /// ゲームオーバー状態かどうか
    /// </summary>
    bool mIsGameOver;

    /// <summary>
    /// Guards OB against running twice for the same shot. While it is set, both idle methods return
    /// early. OBResetProcess and the retry methods clear it.
    /// </summary>
    public bool IsOb{ get; set; }

    /// <summary>
    /// Set on cup-in, or on a near-pin OB. OB returns immediately once it is set.
    /// </summary>
    public bool IsStageClear
    {
        get
        {
            return isStageClear;
        }
        set
        {
            isStageClear = value;
        }
    }

    /// <summary>
    /// ステージをクリアしたかどうか
    /// </summary>
    bool isStageClear;

    /// <summary>
    /// OB復帰時ボールの復帰位置
    /// </summary>
    public Vector3 PreviousBallPosition { get; set; }

    /// <summary>
    /// OB復帰時ボールの復帰位置
    /// </summary>
    public Quaternion PreviousBallRotation { get; set; }

    /// <summary>
    /// OB復帰時ボールの復帰位置
    /// </summary>
    public Ground PreviousBallGround { get; set; }

    /// <summary>
    /// 1打戻す処理を行うときのボールの復帰位置
    /// </summary>
    public Vector3 RetryBallPosition { get; set; }

    /// <summary>
    /// 1打戻す処理を行うときのボールの復帰位置
    /// </summary>
    public Quaternion RetryBallRotation { get; set; }

    /// <summary>
    /// 1打戻す処理を行うときのボールの復帰位置
    /// </summary>
    public Ground RetryBallGround { get; set; }

    /// <summary>
    /// Tracks whichever camera this participant is currently rendering through. For NPC labels,
    /// UpdatePlayerNameOnBall uses PlayerPlayer's CurrentCamera.
    /// </summary>
    public CameraBase CurrentCamera
    {
        get
        {
            return currentCamera;
        }
        set
        {
            currentCamera = value;
        }
    }

    /// <summary>
    /// 現在の描画カメラ
    /// </summary>
    CameraBase currentCamera;

    /// <summary>
    /// Parent of this participant's cameras. The idle methods switch it on, and OnSkipInMyTurn and
    /// WaitInMyTurn switch it off.
    /// </summary>
    public GameObject CameraFolder
    {
        get
        {
            return cameraFolder;
        }
        set
        {
            cameraFolder = value;
        }
    }

    /// <summary>
    /// プレイヤーカメラ親フォルダ
    /// </summary>
    GameObject cameraFolder;

    /// <summary>
    /// Assigned in OnPlayerPlayerClearAnimationEnd. It must be set before the OB, clear or skip
    /// paths run, because they call into it without a null check.
    /// </summary>
    public ProductionManager ProductionManager_ { get; set; }

    public WindManager WindManager { get; set; }
    
    /// <summary>
    /// Equipment data for an NPC. SetReplayData fills it and passes it to ModelWearPartsUpdate.
    /// </summary>
    public RoundReplayParams PlayOnryRoundReplayParams { get; set; }

    /// <summary>
    /// Recorded hole shots for an NPC, loaded in SetReplayData. InitNpc and InitNpcNpc read facing,
    /// meet level and club from it.
    /// </summary>
    public HoleReplayParams ReplayNotamenoHoleReplayParams { get; set; }


    /// <summary>
    /// 次に行こうとするショットのリプレイデータを取ってくる
    /// </summary>
    public ShotReplayParams GetCurrentShotReplayParams()
    {
        // Entry (ShotCountDabatuNuki − 1) belongs to the shot now being played. An NPC's idle
        // raises the counter from 0 to 1 before AutoShot, so its first shot reads entry 0 and its
        // second reads entry 1. Callers only use this when the counter is above 0.
        return ReplayNotamenoHoleReplayParams.ShotReplayParamsContainer[ShotCountDabatuNuki - 1];
    }


    /// <summary>
    /// Creates ItemStatus_ here because IdlePlayer reads ItemStatus_.TrialBallIsLock on
    /// stroke-over. score holds a placeholder until StageClear computes the real result.
    /// </summary>
    void Awake()
    {
        ballnDistance = 0.0f;
        ballnDistance_Putter = 0.0f;
        ItemStatus_ = new ItemStatus();
        lastGoodPlayPointTypes = ComputeScore.GreenOnGoodPlayPointTypes.NotGood;

        score = ComputeScore.Scores.ALBATROSS;
    }

    private HoleReplayParams LoadHoleReplayData(int index)
    {
        string GameSaveData = Game.GetDocumentPath() + "HoleReplayData";
        string FilePath = GameSaveData + "/Course" + Singleton<Game>.Instance.CurrentCourseIndex + "/" + Application.loadedLevelName + "/HoleReplayData" + index;
        if (!System.IO.File.Exists(FilePath))
        {
            Debug.LogError("ERROR:対戦相手のリプレイデータがありません");
            return null;
        }
        HoleReplayParams data = new HoleReplayParams();
        data = XmlUtil.Deserialize<HoleReplayParams>(FilePath);
        return data;
    }

    public void InstantiateClubSelecter(GameObject clubPrefabMan, GameObject clubPrefabGirl, Vector3 position, Player.Gender gender, int playerIndex)
    {
        GameObject go = null;

        // Gender.Man uses the man prefab; every other gender value uses the girl prefab.
        if (gender == Player.Gender.Man)
        {
            go = Instantiate(clubPrefabMan, position, Quaternion.identity) as GameObject;
            Debug.Log("Create Man Club");
        }
        else
        {
            go = Instantiate(clubPrefabGirl, position, Quaternion.identity) as GameObject;
            Debug.Log("Create Girl Club");
        }

        if (go != null)
        {
            clubSelecter = go.GetComponentInChildren<ClubSelecter>();

            // Indices above 2 share layer "Player2". For example, participant 3 and participant 4
            // both end up on "Player2".
            if (playerIndex > 2)
            {
                playerIndex = 2;
            }

            // Applies the layer to the whole instantiated hierarchy, not just the root object.
            Utility.SetLayerRecursively(go, "Player" + playerIndex);
        }
    }

    public void InstantiateBall(GameObject ballPrefab, Vector3 position, int thisIndexInArray)
    {
        GameObject go = Instantiate(ballPrefab, position, Quaternion.identity) as GameObject;

        // Uses the same clamp as the club selector: indices 3 and above all use layer "GolfBall2".
        int index = thisIndexInArray;

        if (index > 2)
        {
            index = 2;
        }

        string layerName = "GolfBall" + index;
        int layer = LayerMask.NameToLayer(layerName);

        Utility.SetLayerRecursively(go, layer);

        ball = go.GetComponent<Ball>();

    }

    public void InstantiatePlayer(GameObject prefab, Player.Gender gender, int thisIndexInArray)
    {
        //プレイヤーキャラを作成
        Vector3 position = Vector3.zero;
        // Spawns the character at the origin. OtagaiSansyouSaseau later reparents it and calls
        // UpdatePosition to place it.
        GameObject go = Instantiate(prefab, position, Quaternion.identity) as GameObject;

        if (go != null)
        {
            player = go.GetComponent<Player>();
            player.Gender_ = gender;
            //プレイヤーカメラ親フォルダを取得
            cameraFolder = player.CameraFolder;
        }
        player.PlayAnimation("Idle");
    }

    public void SetReplayData(int thisIndexInArray)
    {
        // Only NPCs load replay and equipment data. The operated player keeps its own gear and
        // records its own shots.
        if (IsPlayer != true)
        {
            #region NPCのみリプレイデータ参照
            ReplayNotamenoHoleReplayParams = Singleton<Game>.Instance.ReadNpcReplayData(Singleton<Game>.Instance.CurrentCourseIndex, Singleton<Game>.Instance.GetHoleNumber());

            if (Singleton<Game>.Instance.GameMode == GameModes.Tournament)
            {
                // Subtracts 1 from the array slot, so slot 1 maps to selection entry 0. The method
                // therefore expects NPC slots to start at 1. If the ranked player for that entry
                // is not enabled, equipment comes from ScoreManager; otherwise it comes from the
                // ranking's latest equipment.
                if (Singleton<Game>.Instance.RankingLatestPlayer[
    Singleton<Game>.Instance.SelectTournamentNpc[thisIndexInArray - 1]].IsEnablePlayer() == false)
                {
                    PlayOnryRoundReplayParams = Singleton<ScoreManager>.Instance.GetPlayerMemberEquipData(thisIndexInArray - 1);
                }
                else {
                    PlayOnryRoundReplayParams = Singleton<Game>.Instance.LatestPlayerEquipment[
    Singleton<Game>.Instance.SelectTournamentNpc[thisIndexInArray - 1]];
                }
            }
            else
            {
                PlayOnryRoundReplayParams = Singleton<ScoreManager>.Instance.GetPlayerMemberEquipData(thisIndexInArray - 1);
            }


            // Dresses the NPC model with whichever equipment set the branches above chose.
            player.ModelWearPartsUpdate(PlayOnryRoundReplayParams);
            #endregion
        }
    }

    public void SetLayer(int thisIndexInArray)
    {
        // Uses the same clamp as the instantiate methods, so participants beyond index 2 share
        // "Player2".
        int index = thisIndexInArray;
        if (index > 2)
        {
            index = 2;
        }

        string layerName = "Player" + index;
        int layer = LayerMask.NameToLayer(layerName);
        player.SetModelPartsLayer(layer);
    }

    public void OtagaiSansyouSaseau()
    {
        // Needs player, clubSelecter and ball to exist already, so this runs after the three
        // Instantiate methods. It parents the character next to the start point.
        player.transform.parent = Singleton<StageFlowBase>.Instance.StartPoint.parent;
        player.UpdateAnimator();
        if (IsPlayer)
        {
            // Only the operated player takes its club set from owned items. An NPC keeps whatever
            // clubSetNum it already has.
            player.clubSetNum = Singleton<Game>.Instance.OwnedItemsData.GetCurrentWearParts(player.Gender_)[(int)SaveData.OwnedItemsData.WearPartsCodeEnum.ClubSet];
        }
        // Every participant starts the hole holding Wood1, with the club attached to the
        // character's club hand.
        ChangeClub(Club.Type.Wood1, player.clubSetNum);
        player.SetClubHand(player.GetClubHand());
        player.SetClub(clubSelecter);

        Vector3 position = Singleton<StageFlowBase>.Instance.StartPosition;

        bool flag = false;

        // In a near-pin tournament, the presence of an object named "null_chip" suppresses the
        // radius lift below, so the ball stays at the raw start height.
        if (Singleton<Game>.Instance.GameMode == GameModes.Tournament
           && Singleton<Game>.Instance.TournamentInfo.gameKind == Golf2Define.GameKind.NearPin)
        {
            GameObject near_chip = GameObject.Find("null_chip");
            if (near_chip)
            {
                flag = true;
            }
        }

        if (flag == false)
        {
            // Lifts the ball by its radius so it rests on the start surface instead of sinking
            // into it.
            position.y += ball.Radius;
        }

        ball.transform.position = position;
        // A null ground marks the ball as being at the start. Because OBResetProcess and the retry
        // methods call ResetTee when the saved ground is null, this also brings the tee back on a
        // reset.
        ball.ChangeGround(null);
        ball.GetComponent<Ball>().DontGoThroughThings_SetPreviousPosition(position);
        // Puts the rigidbody to sleep so the ball stays still until it is shot.
        ball.GetComponent<Rigidbody>().Sleep();

        if (IsPlayer)
        {
            // The shared PlayerCamera follows only the operated player and looks at that player's
            // ball. It also registers this player with DependencyProc.
            Singleton<StageFlowBase>.Instance.PlayerCamera.MoveTarget = player.transform;
            Singleton<DependencyProc>.Instance.Player = this.player;
            Singleton<StageFlowBase>.Instance.PlayerCamera.LookTarget = ball.transform;
        }

        BallCamera ballCamera = player.GetBallCamera();
        if (ballCamera != null)
        {
            // Each ball camera starts inactive and aimed at its own ball. ShotBall activates it
            // later.
            ballCamera.Target = ball.transform;
            ballCamera.gameObject.SetActive(false);
        }

        PlayerAnimationEventListener[] playerAnimationEventListenerList = player.GetComponentsInChildren<PlayerAnimationEventListener>();
        if (playerAnimationEventListenerList != null)
        {
            for (int i = 0; i < playerAnimationEventListenerList.Length; ++i)
            {
                // Gives every animation event listener under the character the game-end camera, so
                // animation events can drive that camera.
                playerAnimationEventListenerList[i].GameEndCamera_ = player.GetGameEndCamera();
            }
        }

        player.UpdatePosition();
    }

    public float GetClubPowerRate(Club.Type clubType, float distance, float roughShotRate, float bunkerShotRate, Vector3 targetPoint)
    {
        float a = 1.0f;

        // The putter uses the closed-form roll model in GetPatterPowerRate instead of the
        // trajectory search below.
        if (clubType == Club.Type.Patter)
        {
            return GetPatterPowerRate(distance);
        }

        // Builds a flat aim direction from the ball to the target, with the vertical part removed.
        Vector3 dir = targetPoint - ball.transform.position;
        dir.y = 0.0f;
        dir.Normalize();

        GameObject go = GameObject.Find("ParabolaTrail");
        ParabolaTrail pT = go.GetComponent<ParabolaTrail>();
        // Samples full power first. Dividing by 0.2 turns the force into a launch velocity (v =
        // a·t with t = 0.2).
        Vector3 tmpForce = player.CalcShotPowerUi(1.0f);
        Vector3 raw = tmpForce / 0.2f;//v = at
        float land_tmpShotRate = 1.0f;

        // Reads the lie from StageFlowBase.Ball, not from this.ball, and scales the velocity for
        // rough or bunker.
        if (Singleton<StageFlowBase>.Instance.Ball != null)
        {
            if (Singleton<StageFlowBase>.Instance.Ball.GetCurrentContactGroundType() == Ground.Type.Rough)
            {
                land_tmpShotRate = Singleton<StageFlowBase>.Instance.RoughShotRate;
            }
            else if (Singleton<StageFlowBase>.Instance.Ball.GetCurrentContactGroundType() == Ground.Type.Bunker)
            {
                land_tmpShotRate = Singleton<StageFlowBase>.Instance.BunkerShotRate;
            }
        }
        raw *= land_tmpShotRate;

        Vector3 startToEnd = pT.CalcShotEndPoint(ball.transform.position, raw, dir);
        Vector3 sub = targetPoint - startToEnd;
        float minRemain = sub.magnitude;
        float bestRate = 1.0f;
        // Steps the power rate down from 1.0 in 0.05 steps to 0, with a clamp that makes the last
        // sample exactly 0. At each step it predicts the landing point with
        // ParabolaTrail.CalcShotEndPoint.
        while (a > 0.0f)
        {
            a -= 0.05f;

            if (a < 0.0f)
            {
                a = 0.0f;
            }

            tmpForce = player.CalcShotPowerUi(a);

            //v = at
            raw = tmpForce / 0.2f;

            raw *= land_tmpShotRate;

            startToEnd = pT.CalcShotEndPoint(ball.transform.position, raw, dir);

            sub = targetPoint - startToEnd;
            sub.y = 0.0f;

            float remain = sub.magnitude;

            // The comparison uses <=, so a tie goes to the later, lower rate. If 0.60 and 0.55
            // both land 2 m from the target, 0.55 is returned.
            if (remain <= minRemain)
            {
                minRemain = remain;
                bestRate = a;
            }
        }
        Debug.Log("check rate: " + bestRate + " ramain: " + minRemain);
        return bestRate;
    }

    public float GetClubPowerRateNPC(Club.Type clubType, float distance, float roughShotRate, float bunkerShotRate)
    {
        //0.0f~1.0fの間を返す
        float a = 1.0f;

        // Builds the launch direction by tilting player forward by the club's shot angle around
        // player right, negated before use.
        float clubSpeed = clubSelecter.GetPowerForCalc(clubType);
        float shotAngle = -clubSelecter.GetShotAngle(clubType);
        Vector3 force = Quaternion.AngleAxis(shotAngle, player.transform.right)
                * player.transform.forward;

        float playerStaminaCoeff = 1f;

        // Converts stamina to a truncated percentage. 20–29 gives 0.9, and 10–19 gives 0.8, since
        // exactly 20 is caught by the first branch. 9 and below use lowStaminaShotCoeff. For
        // example, a ratio of 0.255 becomes 25, which gives 0.9.
        float staminaRate = Singleton<Game>.Instance.CurrentStaminaPoint / Singleton<StageFlowBase>.Instance.ComputeStaminaMax();
        int staminaPercent = (int)(staminaRate * 100);

        if (staminaPercent <= 29 && staminaPercent >= 20)
        {
            playerStaminaCoeff = 0.9f;
        }
        else if (staminaPercent <= 20 && staminaPercent >= 10)
        {
            playerStaminaCoeff = 0.8f;
        }
        else if (staminaPercent <= 10)
        {
            playerStaminaCoeff = Singleton<DebugManager>.Instance.DebugParams.lowStaminaShotCoeff;
        }
        // Launch force is club power × max-power coefficient × stamina coefficient. The division
        // by 0.2 that follows turns it into a velocity.
        force = force.normalized * clubSpeed * player.GetMaxShotPowerCoefficient() * playerStaminaCoeff;
        Vector3 raw = force / 0.2f;//v = at
        float tmpShotRate = 1.0f;

        if (ball != null)
        {

            // The equipped club set adds a percentage to the lie penalty. An otherEffect of 20
            // gives 1.2, so a rough rate of 0.8 becomes 0.96. The equipment is read from
            // PlayerPlayer's gender, not this participant's.
            float hairetuniDataSettei = Singleton<ClubSetHoseiTable>.Instance.GetClubSetHosei(Singleton<Game>.Instance.OwnedItemsData.GetCurrentWearParts(Singleton<StageFlowBase>.Instance.PlayerPlayer.player.Gender_)[(int)SaveData.OwnedItemsData.WearPartsCodeEnum.ClubSet]).otherEffect / 100.0f + 1.0f;

            if (ball.GetCurrentContactGroundType() == Ground.Type.Rough)
            {
                tmpShotRate = (roughShotRate * hairetuniDataSettei);
            }
            else if (ball.GetCurrentContactGroundType() == Ground.Type.Bunker)
            {
                tmpShotRate = (bunkerShotRate * hairetuniDataSettei);
            }
        }
        raw *= tmpShotRate;

        Vector3 groundDirection;

        groundDirection = raw;
        groundDirection.y = 0.0f;
        float time = Utility.ComputeLandingTime(raw);
        // With no vertical or no horizontal launch speed the range formula would divide by zero,
        // so the method returns full power.
        if (raw.y == 0.0f || groundDirection.magnitude == 0.0f)
        {
            return 1.0f;
        }
        float land_tmpShotRate = 1.0f;
        float counterDistance = 90f;
        float distanceDataOne = 1f;
        // Only the operated player scales the target by distance/90, with a floor of 0.9. For
        // example, 45 gives 0.5, which becomes 0.9, and 180 gives 2.0. An NPC keeps 1.
        if (IsPlayer)
        {
            distanceDataOne = distance / counterDistance;
        }

        if (distanceDataOne < 0.9f)
        {
            distanceDataOne = 0.9f;
        }

        // Uses projectile range R = 2·a²·h·vy/g, where h is horizontal speed and vy is vertical
        // speed. Solving for the scale gives a = √(g·R / (2·h·vy)), with R = distance × land rate
        // × distance factor.
        a = Mathf.Sqrt(Physics.gravity.magnitude * distance * land_tmpShotRate * distanceDataOne / 2.0f / groundDirection.magnitude / raw.y);

        return a;
    }

    public float GetPatterPowerRate(float distance)
    {
        float a = 1.0f;
        float clubSpeed = clubSelecter.GetPowerForCalc(Club.Type.Patter);
        float shotAngle = -clubSelecter.GetShotAngle(Club.Type.Patter);
        Vector3 force = Quaternion.AngleAxis(shotAngle, player.transform.right)
                        * player.transform.forward;

        float playerStaminaCoeff = 1f;


        // Uses the same stamina bands as GetClubPowerRateNPC. The putt ignores the lie.
        float staminaRate = Singleton<Game>.Instance.CurrentStaminaPoint / Singleton<StageFlowBase>.Instance.ComputeStaminaMax();
        int staminaPercent = (int)(staminaRate * 100);

        if (staminaPercent <= 29 && staminaPercent >= 20)
        {
            playerStaminaCoeff = 0.9f;
        }
        else if (staminaPercent <= 20 && staminaPercent >= 10)
        {
            playerStaminaCoeff = 0.8f;
        }
        else if (staminaPercent <= 10)
        {
            playerStaminaCoeff = Singleton<DebugManager>.Instance.DebugParams.lowStaminaShotCoeff;
        }

        force = force.normalized * clubSpeed * player.GetMaxShotPowerCoefficient() * playerStaminaCoeff;
        Vector3 raw = force / 0.2f;//v = at

        Vector3 groundDirection;

        groundDirection = raw;
        groundDirection.y = 0.0f;

        // A putt with no horizontal speed cannot reach anything, so the method returns 0 power.
        if (groundDirection.magnitude == 0.0f)
        {
            return 0.0f;
        }

        float coeff = Singleton<StageFlowBase>.Instance.PatterFrictionAdjust;

        // Treats PatterFrictionAdjust as a constant deceleration c, so the needed speed is
        // √(2·c·d) and the rate is that speed divided by h. For example, c = 0.5, d = 4 and h = 10
        // give √(4/100) = 0.2.
        a = Mathf.Sqrt(2.0f * coeff * distance / groundDirection.magnitude / groundDirection.magnitude);

        return a;
    }


    /// <summary>
    /// クラブを変更する
    /// </summary>
    /// <param name="clubType"></param>
    /// <param name="clubSetNum"></param>
    public void ChangeClub(Club.Type clubType, int clubSetNum)
    {
        clubSelecter.ChangeClub(clubType, clubSetNum);
    }

    /// <summary>
    /// アイドル時に呼び出されている
    /// </summary>
    void SetSuitableClub_And_UiOnIdle()
    {
        // Runs from the idle paths. It picks the club whose expected carry is closest to the yards
        // left, then sets the idle motion, the UI and the initial power rate.
        Ground.Type groundType = ball.GetCurrentContactGroundType();

        ClubSelecter clubSelecter = player.GetClubSelecter();

        //カップとの距離を測る
        float dist = Vector3.Distance(ball.transform.position, Singleton<StageFlowBase>.Instance.GoalPosition);

        //ヤードに変換
        float yard = dist * Utility.METER_TO_YARD;

        Vector3 goal = Singleton<StageFlowBase>.Instance.GoalPosition;

        float min = float.MaxValue;
        int result = -1;

        // Walks the club types in enum order from Wood1 to Patter. Each iteration switches the
        // selector, so afterward the selector holds the last club tried until the final ChangeClub
        // below selects the result.
        for (int number = (int)Club.Type.Wood1; number <= (int)Club.Type.Patter; ++number)
        {
            clubSelecter.ChangeClub((Club.Type)number, player.clubSetNum);
            // Only clubs that count as effective for the ball's current ground type and contact
            // object are considered.
            if (clubSelecter.GetCurrentEffectiveGroundTypes().ArgumentIsEffective(groundType, ball.ContactGameObjectName))
            {

                clubSelecter.ChangeClub((Club.Type)number, player.clubSetNum);
                // Expected carry is the club's ClubMigrationLength × PowerSaveLimit, reduced for
                // low stamina and for rough.
                float distance = clubSelecter.ClubMigrationLength * clubSelecter.PowerSaveLimit;

                float staminaCoefficient = 1.0f;

                float staminaRate = Singleton<Game>.Instance.CurrentStaminaPoint / Singleton<StageFlowBase>.Instance.ComputeStaminaMax();
                // Below lowStaminaThreshold, carry is scaled by lowStaminaShotCoeff − 0.1.
                if (staminaRate <= Singleton<DebugManager>.Instance.DebugParams.lowStaminaThreshold)
                {
                    staminaCoefficient = Singleton<DebugManager>.Instance.DebugParams.lowStaminaShotCoeff - 0.1f;
                }

                distance *= staminaCoefficient;

                // Rough cuts the expected carry to 60%. For example, a 150-yard club counts as 90
                // yards.
                if (groundType == Ground.Type.Rough)
                {
                    distance *= 0.6f;
                }

                float diff = Mathf.Abs(yard - distance);
                // The comparison is strictly less-than, so ties keep the earlier club. With 150
                // yards to go, clubs reaching 160 and 140 are both 10 off, and the one earlier in
                // the enum wins.
                if (diff < min)
                {
                    min = diff;
                    result = number;
                }

                
            }
        }

        // On the green the putter is forced, whatever the distance search picked.
        if (groundType == Ground.Type.Green)
        {
            clubSelecter.ChangeClub(Club.Type.Patter, player.clubSetNum);
            result = (int)Club.Type.Patter;
        }

        //実際に変更
        player.GetClubSelecter().ChangeClub((Club.Type)result, player.clubSetNum);
        //アニメーション付きの変更
        player.ChangeIdleMotion((Club.Type)result);
        //プレイヤーの位置を微調整
        player.UpdatePosition();
        //UIに反映
        if (IsPlayer)
        {
		    Singleton<IdleGuiManager>.Instance.ClubSelect.OnChange(result);
        }


        // For the operated player's first stroke on a curved hole (per YardTable), with camera
        // direction points present, the aim switches from the cup to the first target point. This
        // applies outside tournaments, and in tournaments other than near-pin.
        if (IsPlayer && ShotCount == 0)
        {
            if (Singleton<Game>.Instance.TournamentInfo == null)
            {
                YardTable yardTable = Utility.FindYardTable();
                IdleCameraDirectionPoints idleDirecPoint_ = Singleton<StageFlowBase>.Instance.IdleCameraDirectionPoints_;
                if (idleDirecPoint_ != null &&
    yardTable.GetIsCurvedHole(Singleton<Game>.Instance.CurrentCourseIndex, Singleton<Game>.Instance.CurrentHoleIndex))
                {
                    dist = Vector3.Distance(ball.transform.position, idleDirecPoint_.GetFirstTargetPoint());
                    goal = idleDirecPoint_.GetFirstTargetPoint();
                }
            }
            else if (Singleton<Game>.Instance.TournamentInfo.gameKind != Golf2Define.GameKind.NearPin)
            {

                YardTable yardTable = Utility.FindYardTable();
                IdleCameraDirectionPoints idleDirecPoint_ = Singleton<StageFlowBase>.Instance.IdleCameraDirectionPoints_;
                if (idleDirecPoint_ != null &&
    yardTable.GetIsCurvedHole(Singleton<Game>.Instance.CurrentCourseIndex, Singleton<Game>.Instance.CurrentHoleIndex))
                {
                    //カップとの距離を測る
                    dist = Vector3.Distance(ball.transform.position, idleDirecPoint_.GetFirstTargetPoint());
                    goal = idleDirecPoint_.GetFirstTargetPoint();
                }
            }
        }

        // With the putter, the aim distance is extended past the cup by the configured number of
        // yards, converted to meters.
        if (result == (int)Club.Type.Patter)
        {
            //パター時はカップの奥を狙う
            float dev = Singleton<DebugManager>.Instance.DebugParams.PutterDonokuraiOkuNeraukaYards;
            dist += Utility.YARD_TO_METER * dev;
        }

        if (IsPlayer)
        {
            player.MeetPowerCoefficient = 1.0f;
            // Meet power is reset to full before the power search. A putter uses the 0.91-scaled
            // distance through GetPatterPowerRate, while other clubs search against goal.
            Singleton<IdleGuiManager>.Instance.OnStartIdle(GetClubPowerRate(
    (Club.Type)result, dist * 0.91f,
    Singleton<StageFlowBase>.Instance.RoughShotRate, Singleton<StageFlowBase>.Instance.BunkerShotRate, goal));
            // From the second stroke on, the trail is refreshed and the character is turned toward
            // the goal from where the ball now lies.
            if (ShotCount > 0)
            {
                Singleton<DependencyProc>.Instance.UpdateTrail();
                player.FaceToGoal(ball.transform.position);
                player.UpdatePosition();
                player.FaceToGoalAdjust = true;
            }
        }
    }

    private void IncShotCount()
    {
        // Both counters advance together here, while the OB penalty advances only ShotCount.
        // ShotCountDisplay is kept equal to ShotCount at this point.
        ShotCount += 1;
        ShotCountDabatuNuki += 1;
        ShotCountDisplay = ShotCount;
    }

    /// <summary>
    /// Commits the operated player's stroke when the shot button is enabled. If bird view is on,
    /// the character returns to the idle view first. The stroke is then counted and shown, the
    /// cover and skip button are hidden, and the ball is marked as in play for DependencyProc.
    /// </summary>
    public void EnablePlayerPlayerShotButton()
    {
        if (birdViewflg == true)
        {
            player.PlayAnimation("Idle");
            player.PlayerDefaultView();
        }
        IncShotCount();
        Singleton<InGameGUIManager>.Instance.SetShotsNum(ShotCount);
        Singleton<IdleGuiManager>.Instance.ShotButtonWaitCover.SetActive(false);
        Singleton<IdleGuiManager>.Instance.SkipButton.SetActive(false);
        Singleton<StageFlowBase>.Instance.PollDistancePinFlagToBall(ball.transform.position);
        IsAddressKaraBallTomarumadeNojoutai = true;
        Singleton<DependencyProc>.Instance.LatestAddressedPlayer = this;
    }


    /// <summary>
    /// Idle entry for the operated player. Unlike IdlePlayer, it counts no stroke; the stroke is
    /// counted when EnablePlayerPlayerShotButton runs.
    /// </summary>
    public virtual void IdlePlayerPlayer()
    {
        ball.Gravity = new UnityEngine.Vector3(0.0f, -9.81f, 0.0f);
        Singleton<InGameGUIManager>.Instance.SetVisibleMainGUI(true);

        if (IsPlayer)
        {
            Singleton<IdleGuiManager>.Instance.ShotButtonWaitCover.SetActive(true);
            // Submits the previous shot's distance as a long-drive candidate unless that shot went
            // OB, in which case the distance is discarded.
            if (Obflag == false)
            {
                Singleton<Game>.Instance.PerformanceData.UpdateLongDrive(ballnDistance);
            }
            else
            {
                ballnDistance = 0.0f;
            }
        }

        // The ball camera is deactivated before the game-over and OB early returns, so those
        // states still leave the ball camera off.
        player.DeactivateBallCamera();

        if (mIsGameOver == true)
        {
            return;
        }

        if (IsOb == true)
        {
            return;
        }

        cameraFolder.SetActive(true);

        // When stroke limits are on and the count has passed Par, the hole is ended through
        // StrokeOver instead of starting another shot.
        if (Singleton<Game>.Instance.StrokeOverEnabled)
        {
            if (Utility.IsStrokeOver(strokeLimit, ShotCount) == true)
            {
                StrokeOver();
                return;
            }
        }

        player.Tee_.Stop();



        if (IsPlayer == true)
        {
            Singleton<DependencyProc>.Instance.UpdateTrail();
            Obflag = false;


        }


        player.StartIdle();

        ChangeToPlayerCameraFromBallCamera();
        ball.SetShadowActive(true);

        Singleton<IdleGuiManager>.Instance.SkipButton.SetActive(false);



        if (Singleton<SpinGaugeManager>.Instance != null)
        {
            Singleton<SpinGaugeManager>.Instance.ResetCursorTransform();
        }



        SetSuitableClub_And_UiOnIdle();


        // The pose saved here, once the idle is set up, is where OBResetProcess returns the ball.
        // A null ground means the start, so the tee comes back.
        PreviousBallPosition = ball.transform.position;
        PreviousBallRotation = ball.transform.rotation;
        PreviousBallGround = ball.ContactGround;
    }

    public virtual void IdlePlayer()
    {
        // Resets gravity and the water flag at the start of each idle, which undoes any effects
        // from the previous shot.
        ball.Gravity = new UnityEngine.Vector3(0.0f, -9.81f, 0.0f);

        waterHazardFlag = false;
        Singleton<InGameGUIManager>.Instance.SetVisibleMainGUI(true);


        // In tutorial mode the operated player skips the shot cover, the long-drive bookkeeping
        // and the shotflag reset.
        if (IsPlayer && Singleton<Game>.Instance.GameMode != GameModes.Tutorial)
        {
            //shotボタンの透明度変更
            Singleton<IdleGuiManager>.Instance.ShotButtonWaitCover.SetActive(true);
            if (Obflag == false)
            {
                Singleton<Game>.Instance.PerformanceData.UpdateLongDrive(ballnDistance);
            }
            else
            {
                ballnDistance = 0.0f;
            }
            shotflag = false;
        }

        player.DeactivateBallCamera();

        if (mIsGameOver == true)
        {
            return;
        }

        if (IsOb == true)
        {
            return;
        }

        cameraFolder.SetActive(true);

        // An NPC has no shot button, so its stroke is counted and its ball marked in play here, at
        // idle time.
        if (IsPlayer == false)
        {
            ball.renderflag = false;
            IncShotCount();
            IsAddressKaraBallTomarumadeNojoutai = true;
            Singleton<DependencyProc>.Instance.LatestAddressedPlayer = this;
        }

        if (Singleton<Game>.Instance.StrokeOverEnabled == true)
        {
            if (Utility.IsStrokeOver(strokeLimit, ShotCount) == true)
            {
                if (IsPlayer == true)
                {
                    // For the operated player, a locked trial ball suppresses the stroke-over
                    // ending. The method still returns, so no idle is set up.
                    if (ItemStatus_.TrialBallIsLock == true)
                    {
                        return;
                    }
                }

                StrokeOver();
                return;
            }

        }
        player.Tee_.Stop();



        if (IsPlayer == true)
        {
            Obflag = false;
            Singleton<DependencyProc>.Instance.UpdateTrail();
        }

        // Records the distance to the cup at the start of the shot, converted from meters to
        // yards.
        ballDistance_Start = Vector3.Distance(ball.transform.position, Singleton<StageFlowBase>.Instance.GoalPosition);
        //ヤードに変換
        ballDistance_Start = ballDistance_Start * Utility.METER_TO_YARD;

        player.StartIdle();

        ball.SetShadowActive(true);
        // The operated player uses the shared PlayerCamera and automatic club choice. An NPC uses
        // its own idle camera and starts the AutoShot coroutine.
        if (IsPlayer == true)
        {
            playerIdleCamera = Singleton<StageFlowBase>.Instance.PlayerCamera.GetComponent<Camera>();
            ChangeToPlayerCameraFromBallCamera();
            ball.SetShadowActive(true);

            Singleton<IdleGuiManager>.Instance.SkipButton.SetActive(false);

            if (Singleton<SpinGaugeManager>.Instance != null)
            {
                Singleton<SpinGaugeManager>.Instance.ResetCursorTransform();
            }

            SetSuitableClub_And_UiOnIdle();
        }
        else
        {
            playerIdleCamera = player.GetIdleCamera().GetComponent<Camera>();
            // A near-pin NPC gets no club from replay data (InitNpc returns early), so it uses the
            // automatic club choice instead.
            if (Singleton<Game>.Instance.GameMode == GameModes.Tournament
          && Singleton<Game>.Instance.TournamentInfo.gameKind == Golf2Define.GameKind.NearPin)
            {
                SetSuitableClub_And_UiOnIdle();
            }
            StartCoroutine("AutoShot");
        }



        // Saves the OB return pose, as IdlePlayerPlayer does.
        PreviousBallPosition = ball.transform.position;
        PreviousBallRotation = ball.transform.rotation;
        PreviousBallGround = ball.ContactGround;
    }

    public bool StrokeOverCheck()
    {
        return Utility.IsStrokeOver(strokeLimit, ShotCount);
    }


    /// <summary>
    /// 打数を基準打数からの差で設定し直す
    /// </summary>
    /// <param name="score">基準打数からの差</param>
    public void CorrectionStrokePoint(int score)
    {
        // Rewrites the stroke count as Par plus a difference. For example, Par 4 and a score of −1
        // give 3. ShotCountDabatuNuki is not touched.
        ShotCount = Par + score;
    }

    private IEnumerator ClearNextWait()
    {
        // Shows the skip button right away but blocks taps on it for cupInAfterTime, then enables
        // taps.
        ProductionManager_.SkipButtonActive(true);
        ProductionManager_.SkipButtonCollisionActive(false);
        yield return new WaitForSeconds(Singleton<DebugManager>.Instance.DebugParams.cupInAfterTime);
        ProductionManager_.SkipButtonCollisionActive(true);
    }

    /// <summary>
    /// カップインした時の処理
    /// </summary>
    public void StageClear(float firstWaitSeconds)
    {
        // Marks the hole as cleared before anything else runs. OB checks isStageClear and returns,
        // so a late OB cannot override a cup-in.
        clear = true;
        isStageClear = true;
        score = Utility.GetHoleScore(ShotCount, Par);
        // A one-stroke hole is always scored ALBATROSS, whatever GetHoleScore returned for the
        // par.
        if (ShotCount == 1)
        {
            score = ComputeScore.Scores.ALBATROSS;
        }

        // Performance score counts are updated only when every listed condition holds.
        if (IsPlayer
            && Singleton<Game>.Instance.GameMode != GameModes.Tutorial
            && Singleton<Game>.Instance.TournamentInfo != null
            && Singleton<Game>.Instance.GameMode != GameModes.Tournament
            && Singleton<Game>.Instance.TournamentInfo.gameKind != Golf2Define.GameKind.NearPin)
        {
            Singleton<Game>.Instance.PerformanceData.UpdateScoreCount(ShotCount, score);
        }

        // The visible clear sequence waits firstWaitSeconds inside UpdateStageClear.
        StartCoroutine("UpdateStageClear", firstWaitSeconds);
        player.GetBallCamera().StopStartBallCamera();
        Singleton<StageFlowBase>.Instance.PlayerPlayer.ProductionManager_.TurnStartAnimation_.Deactivate();
        Singleton<DependencyProc>.Instance.StopDelayedSkipButtonShowHide();

        PlayerKanrenMatomari[] playerKanrenArray = Singleton<StageFlowBase>.Instance.PlayerKanrenArray;
        int arrayLength = playerKanrenArray.Length;
        // Ends any pending monitor wait camera on array entries from index 1 onward. Index 0 is
        // skipped.
        for (int i = 1; i < arrayLength; ++i)
        {
            playerKanrenArray[i].OnEnd_WaitMonitorWaitCameraDuration();
        }

        // Music changes only when this is the operated player, or when the operated player has
        // already cleared and is watching.
        if (IsPlayer || Singleton<StageFlowBase>.Instance.PlayerPlayer.IsStageClear)
        {
            // Outside near-pin, the music depends only on strokes against par.
            int overPar = ShotCount - Par;

            if (Singleton<Game>.Instance.GameMode == GameModes.Tournament
                && Singleton<Game>.Instance.TournamentInfo.gameKind == Golf2Define.GameKind.NearPin)
            {
                float yard = Vector3.Distance(ball.transform.position, Singleton<StageFlowBase>.Instance.GoalPosition) * Utility.METER_TO_YARD;
                // Near-pin grading uses hundredths of a yard, truncated. 10 or less counts as
                // holed; on the green (or with the skip flag) up to 1500 counts as good; anything
                // else gets 3. For example, 12.34 yards gives 1234, which plays "GameClear", and
                // 16 yards gives 1600, which plays "GameOver".
                float nearPinValue = (int)(yard * 100f);

                if (nearPinValue <= 10f)
                {
                    overPar = 0;
                }

                if (nearPinValue <= 0f)
                {
                    overPar = 0;
                }
                else if (ball.ContactGround != null && ball.ContactGround.GetType() == Ground.Type.Green || nearPinSkipflag)
                {
                    if (nearPinValue <= 1000f)
                    {
                        overPar = 0;
                    }
                    else if (nearPinValue <= 1500f)
                    {
                        overPar = 0;
                    }
                    else
                    {
                        overPar = 3;
                    }
                }
                else
                {
                    overPar = 3;
                }
            }

            string bgmName = (overPar <= 0) ? "GameClear" : "GameOver";
            Singleton<SoundManager>.Instance.PlayBGMforNoLoop(bgmName, SoundManager.BGMType.Secondary, 1f);
            Singleton<SoundManager>.Instance.PauseBGM(SoundManager.BGMType.Primary);
            Singleton<SoundManager>.Instance.PauseSE(SoundManager.BGMType.Secondary);
        }

        Singleton<DependencyProc>.Instance.npcShotInfo.gameObject.SetActive(false);

        // After an NPC holes out, an operated player who has already cleared gets a guarded skip
        // button. Otherwise the skip button is shown after cupInBeforeTime.
        if (IsPlayer == false && Singleton<StageFlowBase>.Instance.PlayerPlayer.IsStageClear)
        {
            StartCoroutine("ClearNextWait");
        }
        else if (IsPlayer == false && Singleton<StageFlowBase>.Instance.PlayerPlayer.IsStageClear == false)
        {
            Singleton<DependencyProc>.Instance.Wait_DelayedSkipButtonShowHide(Singleton<DebugManager>.Instance.DebugParams.cupInBeforeTime, 0.0f);
        }

        if (IsPlayer)
        {
            Singleton<InGameGUIManager>.Instance.SetVisibleMainGUI(false);
        }
        else if (Singleton<StageFlowBase>.Instance.PlayerPlayer.IsStageClear)
        {
            Singleton<InGameGUIManager>.Instance.SetVisibleMainGUI(false);
        }
    }

    /// <summary>
    /// 打数制限を超えた時の処理
    /// </summary>
    public void StrokeOver()
    {
        ProductionManager_.DeleteENDAnimation();
        ball.OnForciblyCupIn();
    }

    /// <summary>
    /// OBまたはウォーターハザードに入った時の処理
    /// </summary>
    public void OB(bool trueOb_falseWaterHazard, bool isWater)
    {
        // Both guards make OB idempotent per shot: a cleared hole or an OB already in progress
        // ignores further calls.
        if (isStageClear)
        {
            return;
        }

        if (IsOb)
        {
            return;
        }

        IsOb = true;
        Debug.Log("StopCoroutine!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!WaitShotEnd!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!");
        player.GetBallCamera().StopStartBallCamera();

        if (IsPlayer)
        {
            Singleton<InGameGUIManager>.Instance.CloseLookdown();
            Singleton<InGameGUIManager>.Instance.SetVisibleIdle(false);
            Singleton<InGameGUIManager>.Instance.SetVisibleMainGUI(false);
        }

        WaitOBCoroutineArg arg = new WaitOBCoroutineArg();
        arg.trueOb_falseWaterHazard = trueOb_falseWaterHazard;
        // Water starts the follow-up after 0.1 s, a true OB after 1 s. The argument object carries
        // both values into the coroutine.
        arg.waitTime = isWater ? 0.1f : 1f;

        if (isWater)
        {
            waterHazardFlag = true;
        }

        Obflag = true;
        // Obflag makes the next idle discard this shot's distance instead of submitting it as a
        // long-drive record.
        StartCoroutine("WaitOB", arg);
    }

    private IEnumerator WaitOB(WaitOBCoroutineArg arg)
    {
        // The wait lets the ball visibly leave play before the ball is consumed and the animation
        // starts.
        yield return new WaitForSeconds(arg.waitTime);

        player.BallConsumption();

        // An NPC whose turn was skipped goes straight to OB2 without the OB or water animation.
        if (IsPlayer == false && IsSkipButtonPressedInMyTurn)
        {
            OB2();
        }
        else if (arg.trueOb_falseWaterHazard)
        {
            ProductionManager_.StartOBAnimation(this);
        }
        else
        {
            ProductionManager_.StartWaterHazardAnimation(this);
        }

        // Uses the same music rule as StageClear: only the operated player, or a spectating
        // operated player who has cleared, hears the jingle.
        if (IsPlayer || Singleton<StageFlowBase>.Instance.PlayerPlayer.IsStageClear)
        {
            Singleton<SoundManager>.Instance.PauseBGM(SoundManager.BGMType.Primary);
            Singleton<SoundManager>.Instance.PauseSE(SoundManager.BGMType.Secondary);
            Singleton<SoundManager>.Instance.PlayBGMforNoLoop("GameOver", SoundManager.BGMType.Secondary, 0.3f);
        }
    }

    public void OB2()
    {
        // UpdateOB finishes the OB after 3 s. Meanwhile the character plays its OB state through
        // the game-end camera.
        StartCoroutine("UpdateOB");
        player.StartOB();

        player.GetIdleCamera().SetActive(false);
        player.DeactivateBallCamera();
        player.GetGameEndCamera().gameObject.SetActive(true);
        currentCamera = player.GetGameEndCamera();
    }

    /// <summary>
    /// OB後にボールを元の位置に戻す処理
    /// </summary>
    public void OBResetProcess()
    {
        waterHazardFlag = false;
        // Stops the ball's wait-for-shot-end processing before moving the ball, so the forced
        // reposition is not treated as the shot ending.
        ball.ForceStopWaitShotEnd_InFixed();

        player.GetIdleCamera().SetActive(true);
        player.DeactivateBallCamera();
        player.GetGameEndCamera().gameObject.SetActive(false);
        currentCamera = player.GetIdleCamera().GetComponent<CameraBase>();

        IsOb = false;
        // Returns the ball to the pose saved at the last idle. Both velocities are zeroed, and the
        // restored point is recorded as the ball's previous position.
        ball.transform.position = PreviousBallPosition;
        ball.transform.rotation = PreviousBallRotation;
        ball.ChangeGround(PreviousBallGround);
        ball.GetComponent<Rigidbody>().velocity = Vector3.zero;
        ball.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
        ball.DontGoThroughThings_SetPreviousPosition(ball.transform.position);

        if (IsPlayer)
        {
            Singleton<DependencyProc>.Instance.OnObBallPositionReset();
        }

        // A null saved ground means the shot was from the start, so the tee is restored. For an
        // NPC, its ball is also removed from the operated player's idle and ball camera culling
        // masks, and its name label is hidden.
        if (PreviousBallGround == null)
        {
            player.ResetTee();

            if (IsPlayer == false)
            {
                Player playerPlayer = Singleton<StageFlowBase>.Instance.PlayerPlayer.player;
                player.DeleteBallLayerToCullingMask(playerPlayer.GetIdleCamera().GetComponent<Camera>());
                player.DeleteBallLayerToCullingMask(playerPlayer.GetBallCamera().GetComponent<Camera>());
                NameTextOnBallScreenPosition.gameObject.SetActive(false);
            }
        }
        else if (IsPlayer)
        {
            Singleton<DependencyProc>.Instance.GroundSlopeReset();
        }

        // Adds the penalty stroke to ShotCount only; ShotCountDabatuNuki is left alone. For
        // example, a second shot that goes OB gives 2, then 3, and the next shot is counted as 4.
        ShotCount += 1;
        Singleton<InGameGUIManager>.Instance.SetShotsNum(ShotCount);

        if (IsPlayer)
        {
            Singleton<InGameGUIManager>.Instance.SetVisiblePauseButton(true);
            Singleton<MeetGuiBehaviour>.Instance.Reset_();
            Singleton<MeetGuiBehaviour>.Instance.gameObject.SetActive(false);
        }

        player.EndOB();
        Singleton<MeetGuiBehaviour>.Instance.shotFlag = false;

        Singleton<SoundManager>.Instance.RestartBGM(SoundManager.BGMType.Primary);
        Singleton<SoundManager>.Instance.RestartSE(SoundManager.BGMType.Secondary);

        ChangeToPlayerCameraFromBallCamera();

        Singleton<StageFlowBase>.Instance.PlayerPlayer.ProductionManager_.TurnStartAnimation_.Deactivate();
        Singleton<DependencyProc>.Instance.StopDelayedSkipButtonShowHide();
        IsAddressKaraBallTomarumadeNojoutai = false;

        // Hands the turn on unless a skip is in progress. In that case the skip flow advances the
        // turn itself.
        if (IsSkipButtonPressedInMyTurn == false)
        {
            Singleton<DependencyProc>.Instance.IdleNextPlayer(this, null);
        }
    }

    private IEnumerator UpdateOB()
    {
        // The 3-second wait lets the OB presentation play before the ball is reset or the hole is
        // closed.
        yield return new WaitForSeconds(3f);

        // In near-pin an OB ends the participant's hole instead of re-teeing. It is marked cleared
        // and scored in UpdateNearPinClear after 0.25 s.
        if (Singleton<Game>.Instance.GameMode == GameModes.Tournament
            && Singleton<Game>.Instance.TournamentInfo.gameKind == Golf2Define.GameKind.NearPin)
        {
            //ニアピン対戦ならそのまま終了
            ball.ForceStopWaitShotEnd_InFixed();
            clear = true;
            isStageClear = true;
            StartCoroutine("UpdateNearPinClear", 0.25f);
        }
        else
        {
            OBResetProcess();
        }
    }

    /// <summary>
    /// 1打戻す処理
    /// </summary>
    public void RetryOneShotProcess()
    {
        // Undoes the last shot. The ball returns to the Retry pose rather than the OB pose, using
        // the same camera swap and velocity reset as OBResetProcess.
        ball.ForceStopWaitShotEnd_InFixed();

        player.GetIdleCamera().SetActive(true);
        player.DeactivateBallCamera();
        player.GetGameEndCamera().gameObject.SetActive(false);
        currentCamera = player.GetIdleCamera().GetComponent<CameraBase>();
        IsOb = false;
        ball.transform.position = RetryBallPosition;
        ball.transform.rotation = RetryBallRotation;
        ball.ChangeGround(RetryBallGround);
        ball.GetComponent<Rigidbody>().velocity = Vector3.zero;
        ball.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
        ball.DontGoThroughThings_SetPreviousPosition(ball.transform.position);

        if (IsPlayer)
        {
            Singleton<DependencyProc>.Instance.OnObBallPositionReset();
        }

        player.FaceToGoal(ball.transform.position);

        // A null retry ground means the ball returns to the start, so the tee is restored.
        if (RetryBallGround == null)
        {
            player.ResetTee();
        }

        // Two back: the shot taken and the one counted for this turn, which the idle below counts again.
        ShotCount -= 2;
        ShotCountDabatuNuki -= 2;
        Singleton<InGameGUIManager>.Instance.SetShotsNum(ShotCount);

        if (IsPlayer)
        {
            Singleton<DependencyProc>.Instance.UpdateTrail();
        }

        if (IsPlayer)
        {
            if (Singleton<SpinGaugeManager>.Instance != null)
            {
                Singleton<SpinGaugeManager>.Instance.ResetCursorTransform();
            }
            // Club choice and aim power are recomputed for the restored lie, for the operated
            // player.
            SetSuitableClub_And_UiOnIdle();
        }

        ChangeToPlayerCameraFromBallCamera();

        if (IsPlayer)
        {
            Singleton<InGameGUIManager>.Instance.SetVisiblePauseButton(true);
            Singleton<MeetGuiBehaviour>.Instance.Initialize();
            Singleton<MeetGuiBehaviour>.Instance.gameObject.SetActive(false);
        }

        if (IsPlayer)
        {
            // Runs after the decrement, so the entry at the new ShotCountDabatuNuki is removed
            // from the recorded shots.
            player.HoleReplayParams.ShotReplayParamsContainer.RemoveAt(ShotCountDabatuNuki);
        }

        //↓プレイヤーのターン開始アニメを即座に非表示にする
        Singleton<StageFlowBase>.Instance.PlayerPlayer.ProductionManager_.TurnStartAnimation_.Deactivate();
        //↓Skipボタンの遅延表示を停止する
        Singleton<DependencyProc>.Instance.StopDelayedSkipButtonShowHide();
        IsAddressKaraBallTomarumadeNojoutai = false;
        // Unlike OBResetProcess, this always calls IdleNextPlayer, whatever the skip flag.
        Singleton<DependencyProc>.Instance.IdleNextPlayer(this, null);
    }

    public void RetryShot_Ones()
    {
        // Resets a trial shot immediately. Counters and replay data are left alone.
        ball.ForceStopWaitShotEnd_InFixed_Trial();

        player.GetIdleCamera().SetActive(true);
        player.DeactivateBallCamera();
        player.GetGameEndCamera().gameObject.SetActive(false);
        currentCamera = player.GetIdleCamera().GetComponent<CameraBase>();
        IsOb = false;
        ball.transform.position = RetryBallPosition;
        ball.transform.rotation = RetryBallRotation;
        // The trial pose written here replaces the Retry pose set just above, so the ball ends at
        // the spot InitPlay_AutoShot saved. The ground still comes from RetryBallGround.
        ball.transform.position = trialBallPos;
        ball.transform.rotation = trialBallRotation;
        ball.ChangeGround(RetryBallGround);
        ball.GetComponent<Rigidbody>().velocity = Vector3.zero;
        ball.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
        ball.DontGoThroughThings_SetPreviousPosition(ball.transform.position);
        Singleton<DependencyProc>.Instance.SetCupDistance(ball.transform.position);

        if (IsPlayer)
        {
            Singleton<DependencyProc>.Instance.OnObBallPositionReset();
        }

        // Clears the decided meet so the next attempt has to decide it again.
        player.MeetDecided = false;

        if (RetryBallGround == null)
        {
            player.ResetTee();
        }

        if (IsPlayer)
        {
            Singleton<DependencyProc>.Instance.UpdateTrail();
        }

        if (IsPlayer)
        {
            if (Singleton<SpinGaugeManager>.Instance != null)
            {
                Singleton<SpinGaugeManager>.Instance.ResetCursorTransform();
            }

            Singleton<IdleGuiManager>.Instance.OnStartIdle_forTrial();
        }

        ChangeToPlayerCameraFromBallCamera();

        if (IsPlayer)
        {
            Singleton<InGameGUIManager>.Instance.SetVisiblePauseButton(true);
            Singleton<MeetGuiBehaviour>.Instance.Initialize();
            Singleton<MeetGuiBehaviour>.Instance.gameObject.SetActive(false);
        }

        // Unlocking the trial ball lets the stroke-over check in IdlePlayer end the hole again.
        // StopShot and ResetBallWaitTime clear the character's shot state.
        ItemStatus_.TrialBallIsLock = false;
        player.StopShot();
        player.ResetBallWaitTime();
    }

    private IEnumerator RetryShot()
    {
        // Does the same as RetryShot_Ones after endTrialWaitTime, then also sets the ball's
        // renderflag to false.
        yield return new WaitForSeconds(Singleton<DebugManager>.Instance.DebugParams.endTrialWaitTime);

        ball.ForceStopWaitShotEnd_InFixed_Trial();

        player.GetIdleCamera().SetActive(true);
        player.DeactivateBallCamera();
        player.GetGameEndCamera().gameObject.SetActive(false);
        currentCamera = player.GetIdleCamera().GetComponent<CameraBase>();
        IsOb = false;
        ball.transform.position = RetryBallPosition;
        ball.transform.rotation = RetryBallRotation;
        ball.transform.position = trialBallPos;
        ball.transform.rotation = trialBallRotation;
        ball.ChangeGround(RetryBallGround);
        ball.GetComponent<Rigidbody>().velocity = Vector3.zero;
        ball.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
        ball.DontGoThroughThings_SetPreviousPosition(ball.transform.position);
        Singleton<DependencyProc>.Instance.SetCupDistance(ball.transform.position);

        if (IsPlayer)
        {
            Singleton<DependencyProc>.Instance.OnObBallPositionReset();
        }

        player.MeetDecided = false;

        if (RetryBallGround == null)
        {
            player.ResetTee();
        }

        if (IsPlayer)
        {
            Singleton<DependencyProc>.Instance.UpdateTrail();
        }

        if (IsPlayer)
        {
            if (Singleton<SpinGaugeManager>.Instance != null)
            {
                Singleton<SpinGaugeManager>.Instance.ResetCursorTransform();
            }

            Singleton<IdleGuiManager>.Instance.OnStartIdle_forTrial();
        }

        ChangeToPlayerCameraFromBallCamera();

        if (IsPlayer)
        {
            Singleton<InGameGUIManager>.Instance.SetVisiblePauseButton(true);
            Singleton<MeetGuiBehaviour>.Instance.Initialize();
            Singleton<MeetGuiBehaviour>.Instance.gameObject.SetActive(false);
        }

        ItemStatus_.TrialBallIsLock = false;
        player.StopShot();
        player.ResetBallWaitTime();

        ball.renderflag = false;
    }

    void InitPlay_AutoShot()
    {
        Singleton<InGameGUIManager>.Instance.SetVisiblePauseButton(false);
        Singleton<IdleGuiManager>.Instance.OnEndIdle_forTrial();

        // Fixes full power and a decided meet, so the auto shot needs no input, and saves the
        // trial start pose for the retry methods.
        player.MeetPowerCoefficient = 1.0f;
        player.MeetDecided = true;

        trialBallPos = ball.transform.position;
        trialBallRotation = ball.transform.rotation;
    }

    private IEnumerator AutoShot()
    {
        // An NPC loads its replay shot setup here. The operated player's trial waits
        // startTrialWaitTime in the putter idle pose.
        if (IsPlayer == false)
        {
            InitNpc();
            player.PlayAnimation("Idle");
        }
        else
        {
            InitPlay_AutoShot();

            float time = 1.0f - Singleton<DebugManager>.Instance.DebugParams.startTrialWaitTime;

            time = (time < 0.0f) ? time * -1.0f : time;

            player.PlayAnimationOrTime("patter_idle", 0.0f);
            yield return new WaitForSeconds(Singleton<DebugManager>.Instance.DebugParams.startTrialWaitTime);
        }

        // If pauseCpuFlg is set, it is consumed and the NPC turn-start animation is skipped for
        // this one shot.
        if (Singleton<InGameGUIManager>.Instance.pauseCpuFlg == false)
        {
            if (IsPlayer == false)
            {
                //打者入場アニメーション表示
                Singleton<DependencyProc>.Instance.TurnStartAnimation(this);
            }
        }
        else
        {
            Singleton<InGameGUIManager>.Instance.pauseCpuFlg = false;
        }

        // When the operated player has already cleared, the screen switches to spectator mode:
        // wind and monitor UI off, cup distance updated, skip button scheduled.
        if (Singleton<StageFlowBase>.Instance.PlayerPlayer.IsStageClear == true)
        {
            Singleton<IdleGuiManager>.Instance.gameObject.SetActive(true);

            Singleton<DependencyProc>.Instance.StopDelayedSkipButtonShowHide();
            Singleton<DependencyProc>.Instance.SetCupDistance(ball.transform.position);
            Singleton<WindGuiManager>.Instance.gameObject.SetActive(false);

            Singleton<IdleGuiManager>.Instance.SwitchMonitorUiActive(false);
            Singleton<DependencyProc>.Instance.Wait_DelayedSkipButtonShowHide(Singleton<DebugManager>.Instance.DebugParams.cupInBeforeTime, 0.0f);
        }
        else
        {
            if (IsPlayer == false)
            {
                Singleton<IdleGuiManager>.Instance.SwitchMonitorUiActive(true);
            }
        }

        // The ball wait time is LiveCameraWiteBall for an NPC and 35 for the operated player.
        player.ballWaitTime = (IsPlayer == false) ?
                Singleton<DebugManager>.Instance.DebugParams.LiveCameraWiteBall :
                35;
        // Only when ShotCount is 0 or less does the shot wait for the turn-start animation plus
        // NpcShotStartTime. Later shots start immediately.
        float waitTime = (ShotCount <= 0) ?
                            Singleton<DependencyProc>.Instance.GetTurnStartAnimationDispTime() + Singleton<InGameGUIManager>.Instance.NpcShotStartTime :
                    0.0f;
        yield return new WaitForSeconds(waitTime);
        player.StartShot(false);
    }

    /// <summary>
    /// 相手のプレイヤーの場合使う（NPC）
    /// </summary>
    public void InitNpcNpc()
    {
        // Near-pin NPCs have no replay setup, so the method stops here.
        if (Singleton<Game>.Instance.GameMode == GameModes.Tournament
      && Singleton<Game>.Instance.TournamentInfo.gameKind == Golf2Define.GameKind.NearPin)
        {
            //ニアピン対戦なら終了
            return;
        }
        // Entry 0 is the default. Once a stroke is counted, the entry for the current shot is used
        // instead.
        ShotReplayParams shotReplayParams = ReplayNotamenoHoleReplayParams.ShotReplayParamsContainer[0];

        if (ShotCountDabatuNuki > 0)
        {
            //打数に合わせたShot情報を取得
            shotReplayParams = GetCurrentShotReplayParams();
        }

        // Copies the recorded facing into BaseRotateAngle and BallOrbit.y so later position
        // updates keep the same heading.
        player.transform.eulerAngles = shotReplayParams.PlayerEulerAngles;
        // 座標更新時にも合わせるためにカメラ設定を実施
        player.BaseRotateAngle = shotReplayParams.PlayerEulerAngles.y;
        Vector2 ballOrbit = player.BallOrbit;
        ballOrbit.y = player.BaseRotateAngle;
        player.BallOrbit = ballOrbit;

        player.npcMeetLevel = shotReplayParams.MeetLevel;

        //クラブ番号を設定する
        clubSelecter.ChangeClub(shotReplayParams.UseClubType, player.clubSetNum);

        Ground.Type tupes = ball.GetCurrentContactGroundType();
        if (tupes == Ground.Type.Green)
        {
            clubSelecter.ChangeClub(Club.Type.Patter, player.clubSetNum);
            // On the green the putter is forced and written back into the recorded shot entry, so
            // later reads of that entry also say putter.
            shotReplayParams.UseClubType = Club.Type.Patter;
        }

        ChangeIdleMotion(shotReplayParams.UseClubType);

        // Re-applies the recorded facing after ChangeIdleMotion, whose UpdatePosition call runs in
        // between.
        player.transform.eulerAngles = shotReplayParams.PlayerEulerAngles;
        // 座標更新時にも合わせるためにカメラ設定を実施
        player.BaseRotateAngle = shotReplayParams.PlayerEulerAngles.y;
        ballOrbit = player.BallOrbit;
        ballOrbit.y = player.BaseRotateAngle;
        player.BallOrbit = ballOrbit;
    }

    /// <summary>
    /// NPCのショット前の初期化
    /// </summary>
    private void InitNpc()
    {

        // Restores this NPC's idle camera and ball shadow before any replay setup. This also
        // happens for near-pin, which returns right after.
        ChangeToPlayerCameraFromBallCamera();
        ball.SetShadowActive(true);

        if (Singleton<Game>.Instance.GameMode == GameModes.Tournament
    && Singleton<Game>.Instance.TournamentInfo.gameKind == Golf2Define.GameKind.NearPin)
        {
            //ニアピン対戦なら終了
            return;
        }

        ShotReplayParams shotReplayParams = null;

        // An empty container leaves the default entry null. The counter check below then picks the
        // current entry.
        if (ReplayNotamenoHoleReplayParams.ShotReplayParamsContainer.Count != 0)
        {
            shotReplayParams = ReplayNotamenoHoleReplayParams.ShotReplayParamsContainer[0];
        }

        if (ShotCountDabatuNuki > 0)
        {
            //打数に合わせたShot情報を取得
            shotReplayParams = GetCurrentShotReplayParams();
        }

        player.transform.eulerAngles = shotReplayParams.PlayerEulerAngles;
        player.npcMeetLevel = shotReplayParams.MeetLevel;
        // 座標更新時にも合わせるためにカメラ設定を実施
        player.BaseRotateAngle = shotReplayParams.PlayerEulerAngles.y;
        Vector2 ballOrbit = player.BallOrbit;
        ballOrbit.y = player.BaseRotateAngle;
        player.BallOrbit = ballOrbit;

        //クラブ番号を設定する
        clubSelecter.ChangeClub(shotReplayParams.UseClubType, player.clubSetNum);
        Ground.Type tupes = ball.GetCurrentContactGroundType();
        if (tupes == Ground.Type.Green)
        {
            clubSelecter.ChangeClub(Club.Type.Patter, player.clubSetNum);
            shotReplayParams.UseClubType = Club.Type.Patter;
        }
        ChangeIdleMotion(shotReplayParams.UseClubType);

        player.transform.eulerAngles = shotReplayParams.PlayerEulerAngles;
        // 座標更新時にも合わせるためにカメラ設定を実施
        player.BaseRotateAngle = shotReplayParams.PlayerEulerAngles.y;
        ballOrbit = player.BallOrbit;
        ballOrbit.y = player.BaseRotateAngle;
        player.BallOrbit = ballOrbit;
    }

    private IEnumerator UpdateStageClear(float firstWaitSeconds)
    {
        yield return new WaitForSeconds(firstWaitSeconds);

        // Uses the clear-time stroke count; Utility.IsStrokeOverCorrection may replace ShotCount
        // before the animations are chosen.
        ball.renderflag = false;


        int resultParam = 0;
        ComputeScore.Scores holeScore = Utility.GetHoleScore(ShotCount, Par);
        ShotCount = Utility.IsStrokeOverCorrection(ShotCount, Par);

        // Maps the score enum to a result animation by subtracting 1, so the enum order sets the
        // animation order. A hole-in-one always maps to 0.
        resultParam = (int)holeScore - 1;

        if (ShotCount == 1)
        {
            resultParam = 0;
        }

        // Clamped to the animations the character actually has. The near-pin branch below then
        // overrides the value with 0–3.
        resultParam = Mathf.Clamp(resultParam, 0, player.GetNumResultAnimations() - 1);

        //ニアピン対戦
        if (Singleton<Game>.Instance.GameMode == GameModes.Tournament
      && Singleton<Game>.Instance.TournamentInfo.gameKind == Golf2Define.GameKind.NearPin)
        {
            //カップと打った球の距離をヤードで測る
            float distanceBetweenBallAndCup = Vector3.Distance(ball.transform.position, Singleton<StageFlowBase>.Instance.GoalPosition) * Utility.METER_TO_YARD;

            // Stores the cup distance in hundredths of a yard after ToHalfAdjust with 2 digits. As
            // in StageClear, 10 or less counts as 0; on the green up to 1000 gives 1, up to 1500
            // gives 2, and anything else gives 3.
            NearPinDistance = (int)(Singleton<DebugManager>.Instance.DebugParams.ToHalfAdjust(distanceBetweenBallAndCup, 2) * 100);

            if (NearPinDistance <= 10)
            {
                NearPinDistance = 0;
            }

            if (NearPinDistance <= 0)
            {
                resultParam = 0;
            }
            else if (ball.ContactGround != null && ball.ContactGround.GetType() == Ground.Type.Green || nearPinSkipflag == true)
            {
                if (NearPinDistance <= 1000)
                {
                    resultParam = 1;
                }
                else if (NearPinDistance <= 1500)
                {
                    resultParam = 2;
                }
                else
                {
                    resultParam = 3;
                }
            }
            else
            {
                resultParam = 3;
            }
            nearPinSkipflag = false;
        }

        player.StartGameClear(resultParam);

        // Both tables are ordered to match resultParam 0–5, so map[resultParam] picks the gender's
        // game-end camera setting.
        int[] manMap = new int[]
        {
            (int)GameEndCameraSettingTable.CameraIndex.ManExcellent,
            (int)GameEndCameraSettingTable.CameraIndex.ManGood,
            (int)GameEndCameraSettingTable.CameraIndex.ManPar,
            (int)GameEndCameraSettingTable.CameraIndex.ManBogey,
            (int)GameEndCameraSettingTable.CameraIndex.ManDobol,
            (int)GameEndCameraSettingTable.CameraIndex.ManOv,
        };
        int[] girlMap = new int[]
        {
            (int)GameEndCameraSettingTable.CameraIndex.GirlEcellent,
            (int)GameEndCameraSettingTable.CameraIndex.GirlGood,
            (int)GameEndCameraSettingTable.CameraIndex.GirlPar,
            (int)GameEndCameraSettingTable.CameraIndex.GirlBogey,
            (int)GameEndCameraSettingTable.CameraIndex.GirlDobol,
            (int)GameEndCameraSettingTable.CameraIndex.GirlOv,
        };

        int[] map = (player.Gender_ == Player.Gender.Man) ? manMap : girlMap;
        int cameraAngleIndex = map[resultParam];

        player.GetIdleCamera().SetActive(false);
        player.DeactivateBallCamera();
        GameEndCamera gameEndCamera = player.GetGameEndCamera();
        gameEndCamera.SetActive(true);
        gameEndCamera.Target = player.transform;
        currentCamera = gameEndCamera;
        // Applies the offset for the chosen camera, then stores the same index on the character,
        // so the animation and the camera stay paired.
        Singleton<GameEndCameraSettingTable>.Instance.SetCameraOffset(cameraAngleIndex, gameEndCamera);
        player.EventAnimationNum = cameraAngleIndex;
        gameEndCamera.InnerUpdate();

        if (Singleton<DebugManager>.Instance.DebugParams.SkipScoreAnimation == false)
        {//ステージクリア時の演出を使う
            if (IsPlayer == false)
            {
                if (ProductionManager_.TurnStartAnimation_ != null)
                {
                    ProductionManager_.TurnStartAnimation_.StartAnimation(PlayerName, true, true);
                }
            }

            if (Singleton<Game>.Instance.GameMode == GameModes.Tournament
                && Singleton<Game>.Instance.TournamentInfo.gameKind == Golf2Define.GameKind.NearPin)
            {
                ProductionManager_.StartNearPinClearedAnimation(this);
            }
            else
            {
                if (ShotCount == 1)
                {
                    ProductionManager_.StartHoleInOneAnimation(this);
                }
                else if (Singleton<Game>.Instance.IsTutorial == true)
                {
                    //チュートリアル用のクリアアニメーション
                    ProductionManager_.StartTutorialCompletedAnimation();
                }
                else
                {
                    ProductionManager_.StartCourceClearedAnimation(this);
                }

                //パーセーブのロジック
                if (Singleton<Game>.Instance.GameMode == GameModes.Tournament
                    && Singleton<Game>.Instance.CurrentTournamentNo == 5)
                {
                    // Par save (tournament 5): a result at or better than par sets parSaveCount to
                    // the current hole index + 1. modNum is the largest multiple of HoleNum not
                    // above the old value. If the new value is below the old one, modNum is added
                    // back. For example, taking HoleNum as 9, an old value of 10 and par on hole
                    // index 1 give 2 + 9 = 11.
                    int stack = parSaveCount;

                    parSaveCount = (score > ComputeScore.Scores.PAR) ? parSaveCount : Singleton<Game>.Instance.CurrentHoleIndex + 1;

                    int modNum = 0;

                    // At most 100 multiples are tried. The loop stops at the first multiple above
                    // the old value.
                    for (int i = 0; i < 100; ++i)
                    {//100はループ回数の上限
                        if (stack >= Golf2Define.HoleNum * i)
                        {
                            modNum = Golf2Define.HoleNum * i;
                        }
                        else
                        {
                            break;
                        }
                    }

                    parSaveCount = (stack <= parSaveCount) ? parSaveCount : parSaveCount + modNum;

                    int count = 0;

                    if (IsPlayer)
                    {
                        count = parSaveCount;
                    }
                    else
                    {
                        // An NPC shows the BestScore of whichever of the first two selected
                        // ranking entries matches its name or npcId.
                        for (int i = 0; i < 2; i++)
                        {
                            if (Singleton<Game>.Instance.RankingLatestPlayer[Singleton<Game>.Instance.SelectTournamentNpc[i]].PlayerName == PlayerName
                                || Singleton<Game>.Instance.RankingLatestPlayer[Singleton<Game>.Instance.SelectTournamentNpc[i]].NpcId == npcId)
                            {
                                count = Singleton<Game>.Instance.RankingLatestPlayer[Singleton<Game>.Instance.SelectTournamentNpc[i]].BestScore;
                            }
                        }

                        // If that value exceeds ParKeepHoleCount + 1, or equals −9999, the NPC's
                        // own running count is shown instead.
                        if (Singleton<Game>.Instance.ParKeepHoleCount + 1 < count)
                        {
                            count = parSaveCount;
                        }
                        if (count == -9999)
                        {
                            count = parSaveCount;
                        }
                    }

                    ProductionManager_.StartParSaveClearedAnimation(this, count);
                }
            }

            // Waits up to endAnimationWaitTime in 0.1-second slices, ending early if the clear
            // animation is skipped. For example, 3 seconds gives 30 checks.
            float animationTime = Singleton<DebugManager>.Instance.DebugParams.endAnimationWaitTime;
            float loopNum = animationTime * 10f;

            for (int i = 0; i < loopNum; ++i)
            {
                if (ProductionManager_.GetCourceClearedAnimationSkipFlg)
                {
                    Singleton<StageFlowBase>.Instance.PlayerPlayer.ProductionManager_.TurnStartAnimation_.Deactivate();
                    break;
                }
                else
                {
                    yield return new WaitForSeconds(animationTime / loopNum);
                }
            }
        }


        // The tutorial stops here and raises its own clear flag; the shared clear flow is not run.
        if (Singleton<Game>.Instance.GameMode == GameModes.Tutorial)
        {//ゲームモードがチュートリアルならば
            Singleton<TutorialDirectionManager>.Instance.GetStageTutorialManager().tutorialInGameClearFlag = true;
            yield break;
        }

        // The operated player goes through the snapshot dialog, whose buttons resume the flow. An
        // NPC continues straight on.
        if (IsPlayer == true)
        {
            UpdateStageClearSnapCheck();
        }
        else
        {
            StartCoroutine("UpdateStageClearContinue");
        }
    }

    #region ストップ関係

    private IEnumerator UpdateStageClearContinue()
    {
        // Waits for the end of the frame, then closes both clear animations before moving on.
        yield return new WaitForEndOfFrame();
        ProductionManager_.EndCourceClearedAnimation();
        ProductionManager_.EndNearPinClearedAnimation();

        PlayerKanrenMatomari stackPlayer = null;

        if (IsPlayer == false)
        {
            NameTextOnBallScreenPosition.gameObject.SetActive(false);
        }
        else if (Singleton<Game>.Instance.GameMode != GameModes.Tutorial)
        {
            // Submits the final drive and putt distances. The drive is skipped when the last shot
            // went OB.
            if (Obflag == false)
            {
                Singleton<Game>.Instance.PerformanceData.UpdateLongDrive(ballnDistance);
            }
            Singleton<Game>.Instance.PerformanceData.UpdateLongPutt(ballnDistance_Putter);
        }

        // Once the operated player has cleared, any NPC ball still in flight has its ground
        // animation skipped and its in-play flag cleared.
        if (Singleton<StageFlowBase>.Instance.PlayerPlayer.IsStageClear == true)
        {
            int arrayLength = Singleton<StageFlowBase>.Instance.PlayerKanrenArray.Length;

            for (int i = 0; i < arrayLength; ++i)
            {
                if (Singleton<StageFlowBase>.Instance.PlayerKanrenArray[i].IsPlayer == false)
                {
                    if (Singleton<StageFlowBase>.Instance.PlayerKanrenArray[i].IsAddressKaraBallTomarumadeNojoutai == true)
                    {
                        Singleton<StageFlowBase>.Instance.PlayerKanrenArray[i].ball.OnEndGroundAnimationSkip();
                        Singleton<StageFlowBase>.Instance.PlayerKanrenArray[i].IsAddressKaraBallTomarumadeNojoutai = false;
                    }
                }
            }
        }

        // An NPC finishing while the operated player still plays hands the screen on: it stands
        // down, finds the next participant, prepares that participant if it is an NPC, plays the
        // turn-start animation, and waits WaitLiveCameraTime.
        if (IsPlayer == false && Singleton<StageFlowBase>.Instance.PlayerPlayer.clear == false)
        {
            WaitInMyTurn();

            if (isTurnPlayer == true)
            {
                Singleton<IdleGuiManager>.Instance.SkipButton.SetActive(false);
            }

            if (IsSkipButtonPressedInMyTurn == false)
            {

                Singleton<IdleGuiManager>.Instance.SwitchMonitorUiActive(false);

                if (IsPlayer == false)
                {
                    Singleton<IdleGuiManager>.Instance.ActiveYard();

                }

                PlayerKanrenMatomari nextPlayer = Singleton<DependencyProc>.Instance.SearchNextPlayer(Singleton<StageFlowBase>.Instance.PlayerKanrenArray);

                //次のプレイヤーがNPCの場合
                if (nextPlayer.IsPlayer == false)
                {

                    nextPlayer.InitNpc();

                    if (Singleton<Game>.Instance.GameMode == GameModes.Tournament
    && Singleton<Game>.Instance.TournamentInfo.gameKind == Golf2Define.GameKind.NearPin)
                    {
                        nextPlayer.player.GetIdleCamera().SetActive(false);
                    }

                    Singleton<DependencyProc>.Instance.Wait_DelayedSkipButtonShowHide(0.0f, Singleton<IdleGuiManager>.Instance.WaitLiveCameraTime * 1.1f);
                }
                else
                {
                    // If the next participant is the operated player, that participant is
                    // remembered and passed to IdleNextPlayer below.
                    stackPlayer = nextPlayer;
                }

                Singleton<DependencyProc>.Instance.TurnStartAnimationCPU(nextPlayer);

                yield return new WaitForSeconds(Singleton<IdleGuiManager>.Instance.WaitLiveCameraTime);
            }
        }


        if (IsSkipButtonPressedInMyTurn == false)
        {
            Singleton<DependencyProc>.Instance.IdleNextPlayer(this, stackPlayer);
        }

        // True while at least one participant has not finished the hole. It decides between
        // resuming play and opening the result screen.
        bool madaDarekaOwattenai = Singleton<DependencyProc>.Instance.MadaOwattenaiNinzu() > 0;
        if (IsPlayer == true)
        {
            if (madaDarekaOwattenai == true)
            {

                Singleton<DependencyProc>.Instance.OnPlayerPlayerClearAnimationEnd();
                Singleton<IdleGuiManager>.Instance.SwitchMonitorUiActive(false);
                Singleton<InGameGUIManager>.Instance.SetVisibleMainGUI(true);

                Singleton<WindGuiManager>.Instance.gameObject.SetActive(false);
            }

        }

        if (madaDarekaOwattenai == true)
        {
            //BGMを再開
            Singleton<SoundManager>.Instance.RestartBGM(SoundManager.BGMType.Primary);
            Singleton<SoundManager>.Instance.RestartSE(SoundManager.BGMType.Secondary);

            player.PlayAnimation("Wait");
            player.GetGameEndCamera().gameObject.SetActive(false);

            int madaOwattenaiNinzu = Singleton<DependencyProc>.Instance.MadaOwattenaiNinzu();
            // With exactly one participant left and the operated player not yet cleared,
            // DependencyProc switches to opponent-watching mode.
            if (madaOwattenaiNinzu == 1 && Singleton<StageFlowBase>.Instance.PlayerPlayer.IsStageClear == false)
            {
                Singleton<DependencyProc>.Instance.SetOpponentWatchingMode();
            }


        }

        // Near-pin records the distance score. Other modes record a score by name.
        if (Singleton<Game>.Instance.GameMode == GameModes.Tournament
     && Singleton<Game>.Instance.TournamentInfo.gameKind == Golf2Define.GameKind.NearPin)
        {
            Singleton<ScoreManager>.Instance.AddScoreForNameNearPin(PlayerName, NearPinDistance);
        }
        else
        {
            Singleton<ScoreManager>.Instance.AddScoreForName(PlayerName);
        }

        if (madaDarekaOwattenai == false)
        {
            ProductionManager_.TurnStartAnimation_.Deactivate();



            if (Singleton<Game>.Instance.IsTutorial == true)
            {
                Singleton<StageFlowBase>.Instance.GotoTitle();
            }
            else
            {
                // The result uses fixed times: clearTime 999 − 1 = 998 and necessaryTime (1 + 1) ×
                // 100 = 200.
                float timeLimit = 999.0f;
                float elapsedTime = 1.0f;

                PlayerKanrenMatomari playerP = Singleton<StageFlowBase>.Instance.PlayerPlayer;
                int score = Singleton<StageFlowBase>.Instance.CalcPlayerScore();

                Singleton<Game>.Instance.SetCurrentHoleScore(score);
                Singleton<Game>.Instance.SetHoleHighScore(score);

                ResultGUIManager.ResultInfo resultInfo = new ResultGUIManager.ResultInfo();
                resultInfo.classType = CourseSelect.CourseTypes.Zero;
                resultInfo.stageNo = Singleton<Game>.Instance.CurrentHoleIndex;
                resultInfo.limitType = StageFlowBase.LimitType.Stroke;
                resultInfo.timeLimit = timeLimit;
                resultInfo.strokeLimit = strokeLimit;
                resultInfo.clearTime = timeLimit - elapsedTime;
                resultInfo.clearStroke = playerP.ShotCount;

                resultInfo.necessaryTime = (long)((elapsedTime + 1.0f) * 100);

                resultInfo.score = score;

                // Both distances are stored in hundredths of a yard, so 1234 is shown as 12.34.
                resultInfo.yard = NearPinDistance / 100.0f;

                List<ScoreManager.ScoreInfo> info = Singleton<ScoreManager>.Instance.GetAllScore();

                int sumYard = 0;
                for (int i = 0; i < info.Count; ++i)
                {
                    if (info[i].playerName == PlayerName)
                    {
                        sumYard = info[i].sumScore;
                    }
                }
                resultInfo.sumYard = sumYard / 100.0f;

                Debug.Log("クリアにかかった時間: " + resultInfo.necessaryTime);

                Singleton<ResultGUIManager>.Instance.Open(resultInfo);
            }


        }


    }
    #endregion ストップ関係


    /// <summary>
    /// ゲームのクリア時、スナップショット確認を表示する
    /// </summary>
    public void UpdateStageClearSnapCheck()
    {
        Singleton<InGameGUIManager>.Instance.DisplaySnapshot(true);
    }

    public void SnapCheckOk()
    {
        // Resumes the clear flow after the snapshot prompt is dismissed without sharing.
        StartCoroutine("UpdateStageClearContinue");
    }

    /// <summary>
    /// スクリーンショットをシェアする
    /// </summary>
    /// <param name="active"></param>
    public void SnapCheckShare(bool active)
    {
        // active = true closes the final share screen afterward; false resumes the clear flow
        // instead.
        StartCoroutine("StartSnapShot", active);
    }

    private IEnumerator StartSnapShot(bool active)
    {
        // スクリーンキャプチャ用
        int width = Screen.width;
        int height = Screen.height;
        // Creates the capture texture at full screen size, then waits for the frame to finish
        // rendering before ReadPixels copies the back buffer.
        texSS = new Texture2D(width, height, TextureFormat.RGB24, false);

        yield return new WaitForEndOfFrame();
        texSS.ReadPixels(new Rect(0, 0, width, height), 0, 0);
        texSS.Apply();

        if (!isUseFacebookSDK)
        {
            // テクスチャをPNG形式で保存
            byte[] screenshot = texSS.EncodeToPNG();
            // Saves the frame as shareimage.png under persistentDataPath, the file sendShareImage
            // attaches. It then waits 2 seconds.
            System.IO.File.WriteAllBytes(Application.persistentDataPath +
                    "/shareimage.png", screenshot);

            yield return new WaitForSeconds(2f);
        }

        // Sets the flag and then polls it once per frame until sendShareImage clears it.
        isSharing = true;
        facebookShareAction();
        while (isSharing)
        {
            yield return new WaitForEndOfFrame();
        }

        Singleton<InGameGUIManager>.Instance.DisplaySnapshot(false);

        if (active)
        {
            Singleton<ResultGUIManager>.Instance.CloseFinalShare();
        }
        else
        {
            StartCoroutine("UpdateStageClearContinue");
        }
    }

    private void MoveSnapShot()
    {
    }

    private void facebookShareAction()
    {
        if (!isUseFacebookSDK)
        {

            StartCoroutine(sendShareImage());

        }
    }

    private IEnumerator sendShareImage()
    {
        yield return new WaitForEndOfFrame();

        if (!isUseFacebookSDK)
        {

            string pass = Application.persistentDataPath + "/shareimage.png";

            // The share sheet opens only on a device, with a title chosen by language. In the
            // editor, only the flag is cleared.
            if (Application.isEditor == false)
            {
                //言語が日本語ならそのまま
                if (LanguageManager.Instance.inLanguage == SystemLanguage.Japanese)
                {
                    SocialConnector.Share("ゴルフデイズ \n", "https://play.google.com/store/apps/details?id=jp.raldatia.golf2 \n", pass);
                }
                else
                {
                    SocialConnector.Share("Golf Days \n", "https://play.google.com/store/apps/details?id=jp.raldatia.golf2 \n", pass);
                }

            }

            isSharing = false;
        }
    }





    /// <summary>
    /// ニアピン専用のクリア処理
    /// </summary>
    /// <param name="firstWaitSeconds"></param>
    /// <returns></returns>
    private IEnumerator UpdateNearPinClear(float firstWaitSeconds)
    {
        yield return new WaitForSeconds(firstWaitSeconds);

        ProductionManager_.EndCourceClearedAnimation();
        ProductionManager_.EndNearPinClearedAnimation();

        if (IsPlayer == false)
        {
            NameTextOnBallScreenPosition.gameObject.SetActive(false);
        }

        if (IsPlayer == false && Singleton<StageFlowBase>.Instance.PlayerPlayer.clear == false)
        {
            WaitInMyTurn();
            Singleton<IdleGuiManager>.Instance.SwitchMonitorUiActive(false);


            if (isTurnPlayer == true)
            {
                Singleton<IdleGuiManager>.Instance.SkipButton.SetActive(false);
            }

            // Repositions the character only while DependencyProc reports an active player index
            // of 0 or more.
            if (Singleton<DependencyProc>.Instance.ActivePlayerIndex >= 0)
            {
                player.UpdatePosition();
            }

            if (IsSkipButtonPressedInMyTurn == false)
            {
                PlayerKanrenMatomari nextPlayer = Singleton<DependencyProc>.Instance.SearchNextPlayer(Singleton<StageFlowBase>.Instance.PlayerKanrenArray);


                if (nextPlayer.IsPlayer == false)
                {

                    nextPlayer.InitNpc();

                    Singleton<DependencyProc>.Instance.Wait_DelayedSkipButtonShowHide(0.0f, Singleton<IdleGuiManager>.Instance.WaitLiveCameraTime * 1.1f);
                }
                Singleton<DependencyProc>.Instance.TurnStartAnimationCPU(nextPlayer);

                yield return new WaitForSeconds(Singleton<IdleGuiManager>.Instance.WaitLiveCameraTime);
            }
        }

        // Scores the full start-to-pin distance in hundredths of a yard. For example, 150 yards
        // gives 15000, the worst possible result for this hole.
        float startToPin = Vector3.Distance(Singleton<StageFlowBase>.Instance.StartPosition, Singleton<StageFlowBase>.Instance.GoalPosition);
        startToPin = startToPin * Utility.METER_TO_YARD;

        NearPinDistance = (int)(startToPin * 100);

        Singleton<ScoreManager>.Instance.AddScoreForNameNearPin(PlayerName, NearPinDistance);

        if (IsSkipButtonPressedInMyTurn == false)
        {
            Singleton<DependencyProc>.Instance.IdleNextPlayer(this, null);
        }

        bool madaDarekaOwattenai = Singleton<DependencyProc>.Instance.MadaOwattenaiNinzu() > 0;
        if (IsPlayer == true)
        {
            if (madaDarekaOwattenai == true)
            {
                Singleton<DependencyProc>.Instance.OnPlayerPlayerClearAnimationEnd();
                Singleton<IdleGuiManager>.Instance.SwitchMonitorUiActive(false);
                Singleton<InGameGUIManager>.Instance.SetVisibleMainGUI(true);

                Singleton<WindGuiManager>.Instance.gameObject.SetActive(false);
            }

        }

        if (madaDarekaOwattenai == true)
        {
            //BGMを再開
            Singleton<SoundManager>.Instance.RestartBGM(SoundManager.BGMType.Primary);
            Singleton<SoundManager>.Instance.RestartSE(SoundManager.BGMType.Secondary);

            player.PlayAnimation("Wait");
            player.GetGameEndCamera().gameObject.SetActive(false);

            int madaOwattenaiNinzu = Singleton<DependencyProc>.Instance.MadaOwattenaiNinzu();
            if (madaOwattenaiNinzu == 1 && Singleton<StageFlowBase>.Instance.PlayerPlayer.IsStageClear == false)
            {
                Singleton<DependencyProc>.Instance.SetOpponentWatchingMode();
            }
        }

        Singleton<ScoreManager>.Instance.AddScoreForName(PlayerName);

        if (madaDarekaOwattenai == false)
        {
            ProductionManager_.TurnStartAnimation_.Deactivate();



            if (Singleton<Game>.Instance.IsTutorial == true)
            {
                Singleton<StageFlowBase>.Instance.GotoTitle();
            }
            else
            {
                //ニアピンのリザルト
                float timeLimit = 999.0f;
                float elapsedTime = 1.0f;

                PlayerKanrenMatomari playerP = Singleton<StageFlowBase>.Instance.PlayerPlayer;
                int score = Singleton<StageFlowBase>.Instance.CalcPlayerScore();

                Singleton<Game>.Instance.SetCurrentHoleScore(score);
                Singleton<Game>.Instance.SetHoleHighScore(score);

                ResultGUIManager.ResultInfo resultInfo = new ResultGUIManager.ResultInfo();
                resultInfo.classType = CourseSelect.CourseTypes.Zero;
                resultInfo.stageNo = Singleton<Game>.Instance.CurrentHoleIndex;
                resultInfo.limitType = StageFlowBase.LimitType.Stroke;
                resultInfo.timeLimit = timeLimit;
                resultInfo.strokeLimit = strokeLimit;
                resultInfo.clearTime = timeLimit - elapsedTime;
                resultInfo.clearStroke = playerP.ShotCount;

                resultInfo.necessaryTime = (long)((elapsedTime + 1.0f) * 100);
                resultInfo.score = score;
                Debug.Log("クリアにかかった時間: " + resultInfo.necessaryTime);
                resultInfo.yard = NearPinDistance / 100.0f;

                List<ScoreManager.ScoreInfo> info = Singleton<ScoreManager>.Instance.GetAllScore();
                int sumYard = 0;
                for (int i = 0; i < info.Count; ++i)
                {
                    if (info[i].playerName == PlayerName)
                    {
                        sumYard = info[i].sumScore;
                    }
                }
                resultInfo.sumYard = sumYard / 100.0f;

                Singleton<ResultGUIManager>.Instance.Open(resultInfo);
            }


        }
    }





    public void ChangeIdleMotion(Club.Type clubType)
    {
        // Does nothing when no character has been created yet.
        if (player != null)
        {
            player.ChangeIdleMotion(clubType);

            player.UpdatePosition();
        }

    }

    public void ShotBall(Vector3 force)
    {
        ball.Shot(force);

        BallCamera bc = player.GetBallCamera();
        // The ball camera follows the launch direction, and is told whether this is a putt.
        bc.MoveDirection = force;
        bc.StartStartBallCamera(clubSelecter.CurrentClubType == Club.Type.Patter, this);

        //ボールを打つ音
        Club.Type type = clubSelecter.CurrentClubType;

        // Woods through Wood5 use the drive sound, irons through Ironsw the
        // iron sound, and the putter the putt sound. Any other type falls back to drive.
        string SE = (type >= Club.Type.Wood1 && type <= Club.Type.Wood5)
            ? "Drive_Shot"
            : (type >= Club.Type.Iron3 && type <= Club.Type.Ironsw)
                ? "Iron_Shot"
                : (type == Club.Type.Patter)
                    ? "Put_Shot"
                    : "Drive_Shot";

        ball.PlayImpactSE(SE);
    }

    /// <summary>
    /// 音を鳴らさずにボールを打つ
    /// </summary>
    /// <param name="force"></param>
    public void ShotBallEemptiness(Vector3 force)
    {
        ball.ShotEmptiness(force);

        BallCamera bc = player.GetBallCamera();
        bc.MoveDirection = force;
        bc.StartStartBallCamera(clubSelecter.CurrentClubType == Club.Type.Patter, this);
    }

    public void ChangeToPlayerCameraFromBallCamera()
    {
        if (IsPlayer == true)
        {
            PlayerCamera playerCamera = Singleton<StageFlowBase>.Instance.PlayerCamera;
            // The shared PlayerCamera is moved under the character's parent, put in its Wait state
            // and snapped at once so the first idle frame is already framed.
            playerCamera.transform.parent = player.transform.parent;
            playerCamera.SetActive(true);
            player.DeactivateBallCamera();
            currentCamera = playerCamera;

            playerCamera.NowState = PlayerCamera.State.Wait;

            playerCamera.UpdateImmediately(false);

            Camera camera = currentCamera.GetComponent<Camera>();
            Singleton<DependencyProc>.Instance.OnChangePlayerPlayerCamera_ApplyBillboard(camera);
        }
        else
        {
            // An NPC uses its own idle camera instead of the shared PlayerCamera.
            player.DeactivateBallCamera();
            GameObject idleCamera = player.GetIdleCamera();
            idleCamera.SetActive(true);
            currentCamera = idleCamera.GetComponent<CameraBase>();
        }
    }

    public void ChangeToBallCameraFromPlayerCamera()
    {
        if (IsPlayer == true)
        {
            BallCamera ballCamera = player.GetBallCamera();
            // The operated player always gets the ball camera's audio listener.
            ballCamera.GetComponent<Camera>().enabled = true;

            AudioListener listener = ballCamera.GetComponent<AudioListener>();
            if (listener != null)
            {
                listener.enabled = true;
            }

            player.GetIdleCamera().SetActive(false);
            currentCamera = ballCamera;

            Camera camera = currentCamera.GetComponent<Camera>();
            Singleton<DependencyProc>.Instance.OnChangePlayerPlayerCamera_ApplyBillboard(camera);
        }
        else
        {
            BallCamera ballCamera = player.GetBallCamera();
            ballCamera.GetComponent<Camera>().enabled = true;

            // An NPC's ball camera listener is enabled only after the operated player has cleared.
            if (Singleton<StageFlowBase>.Instance.PlayerPlayer.IsStageClear)
            {
                AudioListener listener = ballCamera.GetComponent<AudioListener>();
                if (listener != null)
                {
                    listener.enabled = true;
                }
            }

            player.GetIdleCamera().SetActive(false);
            currentCamera = ballCamera;
        }
    }

    /// <summary>
    /// ボール上のプレイヤー名表示を更新する
    /// </summary>
    public void UpdatePlayerNameOnBall()
    {
        // Only NPC labels are placed, and only while their label is active.
        if (IsPlayer)
        {
            return;
        }

        if (!NameTextOnBallScreenPosition.gameObject.activeInHierarchy)
        {
            return;
        }

        // The local player here is StageFlowBase.PlayerPlayer, shadowing the player field. Its
        // camera and clear state drive the label.
        PlayerKanrenMatomari player = Singleton<StageFlowBase>.Instance.PlayerPlayer;
        if (!player.IsStageClear)
        {
            Vector3 ballPosition = ball.transform.position;

            CameraBase cameraBase = player.CurrentCamera;
            if (cameraBase != null)
            {
                Camera camera = cameraBase.GetComponent<Camera>();
                if (camera != null)
                {
                    Vector3 screenPosition = Utility.WorldSpacePositionToScreenSpace(camera, ballPosition);

                    Vector3 offsetedPosition = ballPosition;
                    offsetedPosition.y += Singleton<DebugManager>.Instance.DebugParams.offsetNameTextY;

                    // A non-kinematic ball puts the label at the ball raised by offsetNameTextY.
                    if (ball.ballRigidbody.isKinematic == false)
                    {
                        NameTextOnBallScreenPosition.rectTransform.position = offsetedPosition;
                        
                    }
                    else
                    {
                        Vector3 currentPosition = NameTextOnBallScreenPosition.rectTransform.position;

                        // A kinematic ball moves the label from its current spot by (velocity +
                        // 1.5 × gravity × dt) × dt each frame.
                        Vector3 distance = ball.GetGravity * Utility.GetDeltaTime();
                        Vector3 nowVelo =
                        ball.ballRigidbody.velocity 
                        + distance * 1.5f;


                        Vector3 nidanName_dis = nowVelo * Utility.GetDeltaTime();
                        currentPosition += nidanName_dis;

                        NameTextOnBallScreenPosition.rectTransform.position = currentPosition;
                    }
                }
            }
        }
    }

    void Update()
    {
        // Moves the name label every frame.
        UpdatePlayerNameOnBall();
    }

    public void SetBallTrailTexture(Texture texture)
    {
        TrailRenderer tTrail = ball.GetComponent<TrailRenderer>();
        tTrail.material.mainTexture = texture;
    }

    #region Monitor側

    /// <summary>
    /// Holds the pending monitor wait coroutine, or null if none is pending.
    /// OnEnd_WaitMonitorWaitCameraDuration stops it and runs the same cleanup.
    /// </summary>
    private IEnumerator coroutine_WaitMonitorWaitCameraDuration = null;

    private IEnumerator WaitMonitorWaitCameraDuration(float duration)
    {
        // When the duration expires, the wait camera is hidden, the monitor UI is turned off and
        // the opponent animator speed is reset.
        yield return new WaitForSeconds(duration);

        WaitMonitorWaitCameraDuration0();
    }

    private void WaitMonitorWaitCameraDuration0()
    {
        GameObject waitCamera = player.GetOpponentOnly_WaitCamera();
        if (waitCamera != null)
        {
            waitCamera.SetActive(false);
            Singleton<IdleGuiManager>.Instance.SwitchMonitorUiActive(false);
            Singleton<DependencyProc>.Instance.SetOpponentAnimatorSpeed1();
        }
        coroutine_WaitMonitorWaitCameraDuration = null;
    }

    public void OnEnd_WaitMonitorWaitCameraDuration()
    {
        if (coroutine_WaitMonitorWaitCameraDuration != null)
        {
            StopCoroutine(coroutine_WaitMonitorWaitCameraDuration);
            coroutine_WaitMonitorWaitCameraDuration = null;
            GameObject waitCamera = player.GetOpponentOnly_WaitCamera();
            if (waitCamera != null)
            {
                waitCamera.SetActive(false);
            }
            Singleton<IdleGuiManager>.Instance.SwitchMonitorUiActive(false);
            Singleton<DependencyProc>.Instance.SetOpponentAnimatorSpeed1();
        }
    }

    public void StartMonitor_WaitCamera()
    {
        cameraFolder.SetActive(true);
        player.GetIdleCamera().SetActive(false);
        player.DeactivateBallCamera();

        // With no pending wait, the wait camera is switched on and the end step runs at once.
        if (coroutine_WaitMonitorWaitCameraDuration == null)
        {
            GameObject waitCamera = player.GetOpponentOnly_WaitCamera();
            waitCamera.SetActive(true);
            WaitMonitorWaitCameraDuration0();
        }
    }

    #endregion Monitor側

    /// <summary>
    /// Stores the production manager used by the OB and clear paths, and resets the three cameras
    /// to full-screen viewports.
    /// </summary>
    public void OnPlayerPlayerClearAnimationEnd(ProductionManager productionManager)
    {
        ProductionManager_ = productionManager;

        GameObject idleCamera = player.GetIdleCamera();
        Camera[] cameraArray = new Camera[]
        {
            idleCamera.GetComponent<Camera>()
            ,player.GetBallCamera().GetComponent<Camera>()
            ,player.GetGameEndCamera().GetComponent<Camera>()
        };

        Rect rect = new Rect();
        // Sets the viewport rect to (0, 0, 1, 1) and enables each camera's AudioListener. Each
        // camera must carry an AudioListener.
        rect.Set(0, 0, 1, 1);
        for (int i = 0; i < cameraArray.Length; ++i)
        {
            cameraArray[i].rect = rect;
            cameraArray[i].GetComponent<AudioListener>().enabled = true;
        }

        // Fixed local pose and 60° field of view for the idle camera.
        idleCamera.transform.localPosition = new Vector3(1.246056f, 2.490387f, -4.084017f);
        idleCamera.transform.localEulerAngles = new Vector3(12.99462f, 355f, 0f);
        cameraArray[0].fieldOfView = 60f;

    }

    public void OnSkipInMyTurn()
    {
        // Every later path that checks IsSkipButtonPressedInMyTurn reads this flag.
        IsSkipButtonPressedInMyTurn = true;
        player.SetSkipTimingDirection();
        player.DeactivateBallCamera();
        cameraFolder.SetActive(false);
        ProductionManager_.StopGroundTypeAnimation(ball);
    }

    public void WaitInMyTurn()
    {
        player.DeactivateBallCamera();
        cameraFolder.SetActive(false);
        ProductionManager_.StopGroundTypeAnimation(this.ball);
    }

    public void StayGoalPeripheral(PlayerKanrenMatomari nextPlayer, int no)
    {
        // The Random.Range integer overload excludes the maximum, so the standing distance is
        // 3.00–4.99 yards, converted to meters.
        float staydistance = Random.Range(300, 500);

        staydistance = staydistance / 100;

        staydistance = staydistance * Utility.YARD_TO_METER;

        Vector3 vector = nextPlayer.ball.transform.position;

        Vector3 setPos = Singleton<StageFlowBase>.Instance.GoalPosition;

        vector.y = 0.0f;
        setPos.y = 0.0f;

        // Flat direction from the goal to the next participant's ball.
        Vector3 dir = (vector - setPos).normalized;

        // Two mirrored standing directions: (x, 0, −z) and (−x, 0, z). For a direction of (0.6, 0,
        // 0.8), these are (0.6, 0, −0.8) and (−0.6, 0, 0.8).
        Vector3[] setVec = new Vector3[2] { new Vector3(dir.x, 0, dir.z * -1), new Vector3(dir.x * -1, 0, dir.z) };

        Vector3[] fake = new Vector3[setVec.Length];

        // Each direction is turned by a random whole angle from −30° to 29°. no (0 or 1) picks
        // which side the character stands on before it turns to face the goal.
        fake[0] = Quaternion.AngleAxis(Random.Range(0, 60) - 30, Vector3.up) * setVec[0];
        fake[1] = Quaternion.AngleAxis(Random.Range(0, 60) - 30, Vector3.up) * setVec[1];

        player.transform.position = Singleton<StageFlowBase>.Instance.GoalPosition + (fake[no] * staydistance);
        player.StandUpGroundOffset();
        player.transform.LookAt(Singleton<StageFlowBase>.Instance.GoalPosition);
    }

    /// <summary>
    /// Bundles both OB values because StartCoroutine by name passes a single argument.
    /// </summary>
    private class WaitOBCoroutineArg
    {
        public bool trueOb_falseWaterHazard;
        public float waitTime;
    }
}
