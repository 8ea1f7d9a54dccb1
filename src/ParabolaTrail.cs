/*
 * Predicts a golf shot before it is hit. It steps a flight affected by spin and drag in small
 * sub-steps and raycasts each segment against ground and water to find the first contact. It then
 * adds a roll that depends on the club and the lie, and shows the result as a 48-vertex line, a
 * 4-vertex end trail, a rotating marker and a landing area. UpdateTrail draws the shot and places
 * the marker, and it hands putter shots to UpdateTrailPatter, which lays a straight line along the
 * ground instead. CalcShotEndPoint runs the same flight without drawing and returns the rolled end
 * point. Results are shared through fields: the distance to first contact, the ball-to-marker
 * distance in yards that Update pushes to the player camera each frame, the last hit, and the
 * marker positions.
 */
using UnityEngine;
using System;

public class ParabolaTrail : MonoBehaviour {

  // ラインレンダラーの最大頂点数
  private const int MAX_TRACK_VERTEX = 32;

  private LineRenderer lineRenderer;
  /// <summary>
  /// Child "EndTrail" renderer; it keeps 4 points, which copy flight steps 47 to 50, or the last
  /// putt point four times.
  /// </summary>
  private LineRenderer endLineRenderer;

  [SerializeField]
  private GameObject marker;

  [SerializeField]
  private GameObject landingArea;

  [SerializeField]
  private CurrentShotDistanceDisplay currentShotDistanceDisplay;

  [SerializeField]
  private HeightDifferenceDisplay heightDifferenceDisplay;

  /// <summary>
  /// Degrees per second about the marker's y axis; Update scales it by Time.deltaTime.
  /// </summary>
  [SerializeField]
  private float MARKER_ROTATION_SPEED_DEGREE;

  /// <summary>
  /// Added to y when wantedMarkerPosition is derived from the rolled ground point.
  /// </summary>
  [SerializeField]
  private float shadowHeightOffset;

  /// <summary>
  /// 一つ前のマーカーの位置.影の計算の時に使用する.
  /// </summary>
  private Vector3 previousMarkerPosition;

  /// <summary>
  /// 現在マーカーが表示されているべき場所
  /// </summary>
  private Vector3 currentMarkerPosition;

  /// <summary>
  /// 次にマーカーが表示されるべき場所.
  /// </summary>
  private Vector3 wantedMarkerPosition;

  /// <summary>
  /// First contact point before roll is added; written by Roll and mirrored to the player object.
  /// </summary>
  private Vector3 collisionPos;

  /// <summary>
  /// Tracks the renderer's current vertex count so VertexSizeChange only resizes when the count
  /// differs.
  /// </summary>
  private int vectorNum;  //配列の数

  /// <summary>
  /// Roll factor per club type index, used off the green. The table has 13 entries, so the club
  /// index must be 0 to 12; the last entry is 0, so that club gets no base roll.
  /// </summary>
  float[] clubRollF = new float[] { 0.45f, 0.43f, 0.45f, 0.36f, 0.45f, 0.3f, 0.28f, 0.25f, 0.21f, 0.19f, 0.1f, 0.1f, 0.0f };

  private float markerPositionLerpCoeff = 1.0f;

  public LandingArea GetLandingArea() {
    return this.landingArea.GetComponent<LandingArea>(); ;
  }






  /**
    弾道計算の7番目の頂点の位置を保持する.
  */
  private Vector3 sw_stackPos;

  /// <summary>
  /// Ground and water layers, set in Awake; every raycast here uses it except the open-ended search
  /// after the main flight loop.
  /// </summary>
  private int layerMask;
  /// <summary>
  /// Ball-to-marker distance in yards, or the carry distance from Utility when no contact was
  /// found.
  /// </summary>
  private float migrationLength;

  public Vector3 CollisionPos {
    get {
      return this.collisionPos;
    }
  }
  /// 撃った際に,マーカーの位置が変わったかどうかを取得する.
  /// この関数を呼んだ後にUpdatePreviousMarkerPosition()を呼ぶ.
  public bool MarkerPositionIsChanged() {
    // currentMarkerPosition only moves in the trail methods when isMarkerPosChangeImmediate is
    // true, so a deferred update reports no change here.
    var ret = this.previousMarkerPosition != this.currentMarkerPosition;
    return ret;
  }
  public void UpdatePreviousMarkerPosition() {
    this.previousMarkerPosition = this.currentMarkerPosition;
  }

  /// <summary>
  /// Returns the array itself, so writes by a caller change the roll that Roll applies.
  /// </summary>
  public float[] GetClubRollF() {
    return this.clubRollF;
  }

  /// <summary>
  /// Default 48 matches the flight trail; putts pass 24. The vertex count must be set before
  /// SetPosition is called with higher indices.
  /// </summary>
  void VertexSizeChange(int num = 48) {
    if (vectorNum != num) {
      this.lineRenderer.SetVertexCount(num);
      vectorNum = num;
    }
  }
  private float oneBoundDistance;                                     // 1バウンド目の距離
  private PlayerCamera playerCamera;

  [SerializeField]
  private float backSpinCoeff;

  [SerializeField]
  private float normalSpinCoeff;

  [SerializeField]
  private float topSpinCoeff;

  public float lastCoeff;

  public float keisyaCoeff;

  private float scaleValue;
    
  void Awake() {
    lineRenderer = gameObject.GetComponent<LineRenderer>();
    vectorNum = 48;
    lineRenderer.SetVertexCount(vectorNum);

    // Requires a child named EndTrail that has a LineRenderer; Awake fails otherwise.
    var obj = transform.FindChild("EndTrail").gameObject;
    endLineRenderer = obj.GetComponent<LineRenderer>();
    endLineRenderer.SetVertexCount(4);   //移動してきた玉と同じ位置になるように4点固定で作成する.

    wantedMarkerPosition = new Vector3(0.0f, 0.0f, 0.0f);
    currentMarkerPosition = previousMarkerPosition = this.wantedMarkerPosition;

    // Combined mask, so raycasts stop on either ground or a water hazard.
    this.layerMask = Utility.GROUND_ONLY_LAYER_MASK | Utility.WATER_HAZARD_ONLY_LAYER_MASK;
  }

  public float MigrationLength {
    get { return this.migrationLength; }
  }

  public void OnStartIdle() {

  }

  void Update() {
    // Spins the marker about y every frame, independent of any shot update.
    marker.transform.Rotate(new Vector3(0, this.MARKER_ROTATION_SPEED_DEGREE * Time.deltaTime, 0));

    // The camera lookup is retried every frame until one is found.
    if (this.playerCamera == null) {
      this.playerCamera = Utility.FindPlayerCamera();
    }

    // プレイヤーカメラが見つかったら移動距離を設定.
    if (this.playerCamera != null) {
      // Pushes the latest distance every frame, so the camera sees values from both deferred and
      // immediate marker updates.
      this.playerCamera.ShotMigrationLength = this.migrationLength;
    }
  }

  public void SetLandingAreaEnabled(bool enabled) {
      landingArea.SetActive(enabled);
  }

  public void SetEnabled(bool enabled, bool preJitCompileOnly) {
    // Returns before touching any renderer, so a pre-JIT call leaves visibility unchanged.
    if (preJitCompileOnly) {
      // Pre Jit Compile時は実行不要なので処理せずに終了
      return;
    }
    lineRenderer.enabled = enabled;
    endLineRenderer.enabled = enabled;
    // The landing-area mesh shows only when enabling, the area has not been triggered and the
    // current club is not the putter.
    this.landingArea.GetComponent<MeshRenderer>().enabled = (!this.landingArea.GetComponent<LandingArea>().IsTriggertEnter && enabled && !(StageFlowBase.Instance.PlayerPlayer.clubSelecter.CurrentClubType == Club.Type.Patter));
    marker.SetActive(enabled);
    this.currentShotDistanceDisplay.SetActive(enabled);
    this.heightDifferenceDisplay.gameObject.SetActive(enabled);
  }

  /// <summary>
  /// 1フレーム後の速度、座標を計算する。
  /// </summary>
  /// <param name="tmpPos">座標[OUT]</param>
  /// <param name="ax">横加速度[IN/OUT]</param>
  /// <param name="az">奥加速度[IN/OUT]</param>
  private void UpdateParabola(ref Vector3 tmpPos, ref Vector3 tmpVelocity, ref float ax, ref float az, float fla, float dTime,
    Vector3 dirForward, Vector3 dirRight, float sideSpin, float backSpin, float constSideSpin, float constBackSpin, float airResistance) {

    // Splits each step into 10 sub-steps; a step of 0.0645 s becomes 10 sub-steps of 0.00645 s.
    int HISE = 10;
    dTime = dTime / HISE;

    for (int j = 0; j < HISE; j++) {
      tmpPos.x += tmpVelocity.x * dTime + 0.5f * ax * dTime * dTime;
      // Vertical motion uses constant acceleration fla−9.81, so the position term is half of it
      // times dt².
      tmpPos.y += tmpVelocity.y * dTime - (9.81f / 2.0f - fla / 2.0f) * dTime * dTime;
      tmpPos.z += tmpVelocity.z * dTime + 0.5f * az * dTime * dTime;

      tmpVelocity.x += ax * dTime;
      tmpVelocity.y += (fla - 9.81f) * dTime;
      tmpVelocity.z += az * dTime;

      //自分の速度を使用して次の加速度の計算
      this.UpdateAccel(out ax, out az, tmpVelocity, dirForward, dirRight, sideSpin, backSpin, constSideSpin, constBackSpin, airResistance);
    }

  }

  /// <summary>
  /// 軌道計算用に加速度を算出する.
  /// </summary>
  /// <param name="tmpVelocity">現在の速度.</param>
  /// <param name="dirForward">方向ベクトル.</param>
  /// <param name="dirRight">方向ベクトル.</param>
  /// <param name="sideSpin">サイドスピン値.</param>
  /// <param name="backSpin">バックスピン値.</param>
  /// <param name="constSideSpin">サイドスピン定数.</param>
  /// <param name="constBackSpin">バックスピン定数.</param>
  /// <param name="airResistance">空気抵抗.</param>
  private void UpdateAccel(out float ax, out float az, Vector3 tmpVelocity,
    Vector3 dirForward, Vector3 dirRight, float sideSpin, float backSpin, float constSideSpin, float constBackSpin, float airResistance) {
    // Only horizontal speed feeds the forces; vertical speed has no effect on ax or az.
    Vector3 v = tmpVelocity;
    v.y = 0.0f;
    float rv = v.magnitude;
    ax = 0.0f; az = 0.0f;

    // サイドスピンの加速度計算
    ax += dirRight.x * rv * sideSpin * constSideSpin;
    az += dirRight.z * rv * sideSpin * constSideSpin;
    // バックスピンの加速度計算
    ax -= dirForward.x * rv * backSpin * constBackSpin;
    az -= dirForward.z * rv * backSpin * constBackSpin;

    // 空気抵抗の加速度計算
    ax -= dirForward.x * rv * rv * airResistance;
    az -= dirForward.z * rv * rv * airResistance;
  }

  private RaycastHit hitInformation;

  private float mainCameraMarkerScale;

  [SerializeField]
  private float monitorCameraMarkerScaleCoefficient;

  [SerializeField]
  float widthMin;

  [SerializeField]
  float widthMax;


  public Vector3 CurrentMarkerPosition {
    get { return this.currentMarkerPosition; }
  }


  public void ChangeMarkerScale(Vector3 markerPosition, Vector3 cameraPosition, float num) {
    this.scaleValue = this.ComputeMarkerScale(markerPosition, cameraPosition);
    // Kept so SetMarkerScale_PlayerCameraMode can restore this scale after a monitor-camera scale.
    this.mainCameraMarkerScale = scaleValue;

    Vector3 scale = new Vector3(scaleValue, scaleValue, scaleValue);

    // Lerp clamps t to 0 to 1, so the width reaches widthMax at a camera distance of 100; at 50 it
    // is the midpoint.
    float dist = Vector3.Distance(cameraPosition, markerPosition) * 0.01f;

    //パター以外 
    if (StageFlowBase.Instance.PlayerPlayer.clubSelecter.CurrentClubType != Club.Type.Patter) {
      //カメラの距離に応じてきれいにする
      endLineRenderer.SetWidth(Mathf.Lerp(this.widthMin, this.widthMax, dist), Mathf.Lerp(this.widthMin, this.widthMax, dist));
      // The main line starts at a fixed 0.1 width at the ball and widens toward its end.
      lineRenderer.SetWidth(0.1f, Mathf.Lerp(this.widthMin, this.widthMax, dist));
    }
    //パター
    else {
      endLineRenderer.SetWidth(0.1f, 0.1f);
      lineRenderer.SetWidth(0.1f, 0.1f);
    }
    marker.transform.localScale = scale;
  }


  /// <summary>
  /// マーカーの大きさを計算する。
  /// </summary>
  /// <param name="markerPosition">マーカーの座標。</param>
  /// <returns>マーカーのサイズ</returns>
  private float ComputeMarkerScale(Vector3 markerPosition, Vector3 cameraPosition) {
    float dist = Vector3.Distance(cameraPosition, markerPosition);
    float near = 0.1f;
    float far = 45.0f;
    // Linear in distance between 0.1 and 45. At 45.1 the result is (keisyaCoeff + 0.15) ×
    // lastCoeff; at 0.1 or closer it is 0.15 × lastCoeff.
    float retval = Mathf.Max(0.0f, dist - near) / (far - near);

    retval *= keisyaCoeff;

    retval += 0.15f;
    retval *= lastCoeff;
    return retval;
  }


  /// <summary>
  /// マーカーの座標を計算する。
  /// </summary>
  /// <param name="p">着弾点の座標</param>
  /// <param name="isMarkerPosChangeImmediate">マーカーをすぐに移動させるか</param>
  /// <returns>マーカーの座標</returns>
  private Vector3 UpdateMarker(Vector3 p, bool isMarkerPosChangeImmediate) {
    // Casts down from 10 above the point over 20 units, so ground within 10 above or below snaps
    // the point; otherwise the point is kept.
    Vector3 ray_pos = p + new Vector3(0, 10f, 0);
    RaycastHit hit;
    if (Physics.Raycast(ray_pos, Vector3.down, out hit, 20.0f, this.layerMask)) {
      p = hit.point;
    }

    var ballTF = StageFlowBase.Instance.PlayerPlayer.ball.transform;
    // The distance is measured from the ball's current position to the snapped point, in yards.
    this.migrationLength = Vector3.Distance(ballTF.position, p);
    this.migrationLength *= Utility.METER_TO_YARD;

    this.wantedMarkerPosition = p + new Vector3(0, this.shadowHeightOffset, 0);
    // Returns currentMarkerPosition unless an immediate change is asked for; the caller applies
    // wantedMarkerPosition later.
    p = this.currentMarkerPosition;
    if (isMarkerPosChangeImmediate) {
      p = this.wantedMarkerPosition;
    }
    return p;
  }

  /// <summary>
  /// ボールの着弾点から転がり方を計算
  /// 引数:velocityボールの速度, ※Posボールの座標
  /// 引数:クラブ種類を現在選択されているクラブから取得
  /// </summary>
  /// <param name="velocity"></param>
  /// <param name="p"></param>
  ///
  private void Roll(ref Vector3 velocity, ref Vector3 p, PhysicMaterial hitMaterial, float[] clubRollF) {
    // Stores the contact point before the roll offset is added to p.
    StageFlowBase.Instance.PlayerPlayer.collisionPos = this.collisionPos = p;

    //クラブ種別ごとにＲＯＬＬの違い
    Vector3 v = velocity;
    Vector3 v2 = velocity;
    v.y = 0.0f;
    velocity.y = 0.0f;
    // From here, velocity, which is also the caller's variable, holds only the horizontal
    // direction as a unit vector; a zero horizontal velocity normalizes to zero and yields no
    // roll.
    velocity.Normalize();

    float rared = 1.0f;

    //現在のクラブの種類を取得
    int clubType = (int)(StageFlowBase.Instance.GetCurrentClubType());

    //地面の着弾地点ライによるRoll影響力の変化
    if (hitMaterial.name == "Green (Instance)") {
      // On the green, roll scales by clubResistanceGreen[0] over the current club's entry, so club
      // 0 rolls its full horizontal speed.
      v = velocity * (v.magnitude * 1.0f) * StageFlowBase.Instance.Ball.clubResistanceGreen[0] / StageFlowBase.Instance.Ball.clubResistanceGreen[clubType];
    } else {
      // For example, horizontal speed 20 with factor 0.45 moves the point 9 units forward.
      v = velocity * v.magnitude * clubRollF[clubType];
    }

    //Rollにベクトルを加算して座標を更新する
    p += v;

    //地面がグリーンの場合,クラブによって転がり具合が変えれるようにする
    if (hitMaterial.name == "Green (Instance)") {
      // Green multiplier for the spin roll below, indexed by club; off the green it stays 1.
      float[] greenR = new[] { 2.7f, 2.6f, 2.5f, 2.4f, 2.3f, 2.2f, 2.1f, 2.0f, 2.0f, 1.2f, 1.0f, 1.0f, 1 };
      rared = greenR[clubType];

    }

    // v2 still holds the original velocity when it is read on the right-hand side, so this uses
    // full 3D speed. Speed 30, spin ratio 0.5, effect 1 and rared 2 add 4.5 units forward; a
    // negative ratio pulls the point back.
    v2 = velocity *
    v2.magnitude *
    0.15f *
    SpinGaugeManager.Instance.GetCurSpinRatio().y *
    StageFlowBase.Instance.PlayerPlayer.player.spinBallEffect *
    rared;
    p += v2;
  }

  public void LogWithCaller(String msg) {
    // Frame 0 is this method and frame 1 its caller, so this logs the caller's caller.
    System.Diagnostics.StackFrame st = new System.Diagnostics.StackFrame(2);
    string methodName = st.GetMethod().Name;            // メソッド名
    string classname = st.GetMethod().ReflectedType.FullName;    // 呼び出し元クラス名

    Debug.Log("呼び出し元：" + classname + "." + methodName);
  }

  /// <summary>
  /// Runs the same flight and contact search as UpdateTrail without drawing or moving the marker.
  /// It returns the rolled contact point, or startPosition if nothing is hit, and it still updates
  /// hitInformation, the one-bound distance and collisionPos.
  /// </summary>
  public Vector3 CalcShotEndPoint(Vector3 startPosition, Vector3 initialVelocity, Vector3 dirForward) {
    Vector3 retEndFainalPos = startPosition;

    float landingTime = Utility.ComputeLandingTime(initialVelocity);
    // Simulates 1.6 times the landing time, at least 0.5 s; 2 s of flight gives 3.2 s and coarse
    // steps of 3.2/31 ≈ 0.103 s.
    float trailTime = landingTime * 1.6f;
    trailTime = Mathf.Max(trailTime, 0.5f);
    float utime = trailTime / (MAX_TRACK_VERTEX - 1);

    float ini_velocity_scalar = initialVelocity.magnitude;
    float constLift = StageFlowBase.Instance.ConstBackLift;	// デフォだとバックスピンのリフト値を使用

    // 加速度ベクトル
    float ax = 0, az = 0, accelerationY = 0;
    float constSideSpin = 0, constBackSpin = 0;
    float sideSpin = 0, backSpin = 0;
    // Side spin and its constant stay 0 here, so this prediction has no sideways curve.
    Vector3 dirRight = new Vector3(1, 0, 0);	// 加速度計算に使用するベクトル

    this.VertexSizeChange(48);
    if (StageFlowBase.Instance != null) {
      // バックスピン定数を設定
      constBackSpin = StageFlowBase.Instance.ConstBackSpin;
    }
    if (SpinGaugeManager.Instance != null) {
      var spinRatio = SpinGaugeManager.Instance.GetCurSpinRatio();

      // バックスピン値を設定
      backSpin = -spinRatio.y;
      // The multiplier comes from the table entry of the first worn part: an effect of 20 gives
      // ×1.2.
      var clubSetHoseiData = ClubSetHoseiTable.Instance.GetClubSetHosei(Game.Instance.OwnedItemsData.GetCurrentWearParts(StageFlowBase.Instance.PlayerPlayer.player.Gender_)[0]);
      backSpin *= clubSetHoseiData.backSpinEffect / 100.0f + 1.0f;
    }

    // バックスピン値が負（トップスピン）の場合
    if (backSpin < 0) {
      constLift = StageFlowBase.Instance.ConstTopLift;	// TopSpinのリフト値を使用
      constBackSpin = StageFlowBase.Instance.ConstTopSpin;
    }
    backSpin *= StageFlowBase.Instance.PlayerPlayer.player.spinBallEffect;

    // Y方向にかかる加速度の値
    accelerationY = ini_velocity_scalar * constLift * backSpin;

    // 速度ベクトル
    Vector3 velocity = initialVelocity;

    // 加速度の計算
    this.UpdateAccel(out ax, out az, velocity, dirForward, dirRight, sideSpin, backSpin, constSideSpin, constBackSpin, StageFlowBase.Instance.AirResistance);

    bool isHit = false;

    // 飛んでいるボールの位置
    Vector3 tmpPosition = startPosition;

    // 1つ前の頂点座標
    Vector3 before_position = tmpPosition;

    // 着弾時の転がり計算に使用する速度
    Vector3 before_velocity = initialVelocity;

    // 空気抵抗
    float airResistance = StageFlowBase.Instance.AirResistance;

    int ROOP_MAX = 64;
    // Steps 1 to 8 use trailTime/31, steps 9 to 46 the finer trailTime/63, and steps 47 onward
    // trailTime/31 again; step 0 only records the start.
    for (int i = 0; i < ROOP_MAX; i++) {
      if (i == 47) {
        utime = trailTime / (MAX_TRACK_VERTEX - 1);
      }
      if (i == 9) {
        utime = trailTime / (MAX_TRACK_VERTEX * 2 - 1);
      }
      if (i != 0) {
        // 1フレーム後のボールの位置と速度を計算
        this.UpdateParabola(ref tmpPosition, ref velocity, ref ax, ref az, accelerationY, utime, dirForward, dirRight, sideSpin, backSpin, constSideSpin, constBackSpin, airResistance);
      }

      // If no segment has hit by step 47, this casts straight down from 300 above the point stored
      // at step 7, over 300 units, and treats any ground found as the contact.
      if (i == 47) {
        before_velocity = velocity;

        if (!isHit) {
          Vector3 tmp_stackPos = this.sw_stackPos;
          tmp_stackPos.y += 300.0f;

          /// ボールの座標から下方向(Vector3.down)へ光線キャスト
          if (Physics.Raycast(tmp_stackPos, Vector3.down, out hitInformation, 300.0f, layerMask)) {
            isHit = true;
            Vector3 _tmpPos = hitInformation.point;

            Vector3 distance = _tmpPos - startPosition;
            float dis = distance.magnitude;
            this.oneBoundDistance = dis * Utility.METER_TO_YARD;

            // ボールの着弾点から転がり方を計算
            this.Roll(ref before_velocity, ref _tmpPos, hitInformation.collider.material, this.clubRollF);

            retEndFainalPos = _tmpPos;
          } else {

            // 何も当たらなかった場合は移動距離をクリア
            this.hitInformation = new RaycastHit();
            // With no ground under that point, the distance falls back to the carry distance; the
            // segment tests below still continue.
            migrationLength = Utility.ComputeCarryDistance(initialVelocity);
            this.oneBoundDistance = 0;
          }
        }

      }
      // Each segment from the previous point to the current one is raycast over its own length, so
      // a contact between sample points is found.
      if (!isHit && i > 0) {

        // 2点を通る直線がオブジェクトに衝突するかの判定
        Vector3 distVec = tmpPosition - before_position;
        Ray ray = new Ray(before_position, distVec.normalized);

        RaycastHit afterReflectionHitInfo;
        bool acerationOptionRayCast = Physics.Raycast(ray, out afterReflectionHitInfo, distVec.magnitude, layerMask);
        // Records the step-7 position that the downward fallback at step 47 uses; it is only
        // written while nothing has been hit.
        if (i == 7) {
          this.sw_stackPos = tmpPosition;
        }

        // Segments before step 6 are tested but a hit there is ignored.
        if (i >= 6 && acerationOptionRayCast) {
          isHit = true;
          this.hitInformation = afterReflectionHitInfo;
          Vector3 newIntercepterPointInit = afterReflectionHitInfo.point;
          Vector3 distance = newIntercepterPointInit - startPosition;
          float dis = distance.magnitude;
          this.oneBoundDistance = dis * Utility.METER_TO_YARD;
          // Restores the coarse step for the remaining iterations after contact.
          utime = trailTime / (MAX_TRACK_VERTEX - 1);

          // ボールの着弾点から転がり方を計算
          this.Roll(ref velocity, ref newIntercepterPointInit, afterReflectionHitInfo.collider.material, this.clubRollF);

          retEndFainalPos = newIntercepterPointInit;
        }
      }
      before_position = tmpPosition;
    }

    // When the 64 steps end without contact, flight continues for up to 100 more steps at the last
    // step size until any collider is hit.
    if (!isHit) {
      this.hitInformation = new RaycastHit();
      this.migrationLength = Utility.ComputeCarryDistance(initialVelocity);
      this.oneBoundDistance = 0;

      Ray ray = new Ray();
      for (int i = 0; i < 100; i++) {
        UpdateParabola(ref tmpPosition, ref velocity, ref ax, ref az, accelerationY, utime, dirForward, dirRight, sideSpin, backSpin, constSideSpin, constBackSpin, airResistance);

        Vector3 distVec = tmpPosition - before_position;
        ray.origin = before_position;
        ray.direction = distVec;
        // This search has no layer mask, so any collider on the default raycast layers counts as
        // contact.
        bool rayCast = Physics.Raycast(ray, out hitInformation, distVec.magnitude);
        if (rayCast) {

          isHit = true;

          Vector3 newIntercepterPointInit = hitInformation.point;
          Vector3 distance = newIntercepterPointInit - startPosition;
          float dis = distance.magnitude;
          this.oneBoundDistance = dis * Utility.METER_TO_YARD;

          // ボールの着弾点から転がり方を計算
          this.Roll(ref before_velocity, ref newIntercepterPointInit, hitInformation.collider.material, this.clubRollF);

          retEndFainalPos = newIntercepterPointInit;
          break;
        }
        before_position = tmpPosition;
      }
    }

    // startPosition when neither loop found contact.
    return retEndFainalPos;

  }

  /// <summary>
  /// Draws the flight and end trail, finds contact and roll, and sets wantedMarkerPosition. The
  /// marker moves now only when isMarkerPosChangeImmediate is true; otherwise currentMarkerPosition
  /// stays as it was.
  /// </summary>
  public void UpdateTrail(Vector3 startPosition, Vector3 initialVelocity, Vector3 dirForward, Vector3 dirRight,
      bool isMarkerPosChangeImmediate) {

    // Putter shots use the ground-line path and skip the flight simulation entirely.
    if (StageFlowBase.Instance.GetCurrentClubType() == Club.Type.Patter) {
      this.UpdateTrailPatter(startPosition, initialVelocity, dirForward, dirRight, isMarkerPosChangeImmediate);
      return;
    }
    float landingTime = Utility.ComputeLandingTime(initialVelocity);
    float trailTime = landingTime * 1.6f;
    trailTime = Mathf.Max(trailTime, 0.5f);
    float utime = trailTime / (MAX_TRACK_VERTEX - 1);

    float ini_velocity_scalar = initialVelocity.magnitude;
    float constLift = StageFlowBase.Instance.ConstBackLift;

    float ax = 0, az = 0, accelerationY = 0;
    float constSideSpin = 0, constBackSpin = 0;
    float sideSpin = 0, backSpin = 0;

    this.VertexSizeChange(48);
    if (StageFlowBase.Instance != null) {
      constSideSpin = StageFlowBase.Instance.ConstSideSpin;
      constBackSpin = StageFlowBase.Instance.ConstBackSpin;
    }
    if (SpinGaugeManager.Instance != null) {
      var spinRatio = SpinGaugeManager.Instance.GetCurSpinRatio();

      backSpin = -spinRatio.y;
      // The x ratio is negated the same way as the y ratio and scaled by the worn part's side-spin
      // effect.
      sideSpin = -SpinGaugeManager.Instance.GetCurSpinRatio().x;
      var clubSetHoseiData = ClubSetHoseiTable.Instance.GetClubSetHosei(Game.Instance.OwnedItemsData.GetCurrentWearParts(StageFlowBase.Instance.PlayerPlayer.player.Gender_)[0]);
      backSpin *= clubSetHoseiData.backSpinEffect / 100.0f + 1.0f;
      sideSpin *= clubSetHoseiData.sideSpinEffect / 100.0f + 1.0f;
    }
    // バックスピン値が負（トップスピン）の場合
    if (backSpin < 0) {
      constLift = StageFlowBase.Instance.ConstTopLift;
      constBackSpin = StageFlowBase.Instance.ConstTopSpin;
    }
    backSpin *= StageFlowBase.Instance.PlayerPlayer.player.spinBallEffect;
    sideSpin *= StageFlowBase.Instance.PlayerPlayer.player.spinBallEffect;
    accelerationY = ini_velocity_scalar * constLift * backSpin;

    Vector3 velocity = initialVelocity;

    this.UpdateAccel(out ax, out az, velocity, dirForward, dirRight, sideSpin, backSpin, constSideSpin, constBackSpin, StageFlowBase.Instance.AirResistance);

    Vector3 tmpPosition = startPosition;

    bool isHit = false;

    Vector3 before_position = tmpPosition;
    Vector3 before_velocity = initialVelocity;
    float airResistance = StageFlowBase.Instance.AirResistance;

    int ROOP_MAX = 64;
    for (int i = 0; i < ROOP_MAX; i++) {
      if (i == 47) {
        utime = trailTime / (MAX_TRACK_VERTEX - 1);
      }

      if (i == 9) {
        utime = trailTime / (MAX_TRACK_VERTEX * 2 - 1);
      }
      if (i != 0) {
        UpdateParabola(ref tmpPosition, ref velocity, ref ax, ref az, accelerationY, utime, dirForward, dirRight, sideSpin, backSpin, constSideSpin, constBackSpin, airResistance);
      }
      // Points 0 to 47 fill the 48 vertices set above, including any points drawn after contact.
      if (i < 48) {
        lineRenderer.SetPosition(i, tmpPosition);
      }
      // Steps 47 to 50 go to end-trail vertices 0 to 3.
      if (i >= 47 && i <= 50) {
        endLineRenderer.SetPosition(i - 47, tmpPosition);
      }

      if (i == 47) {
        before_velocity = velocity;

        if (!isHit) {
          Vector3 tmp_stackPos = this.sw_stackPos;
          tmp_stackPos.y += 300.0f;

          if (Physics.Raycast(tmp_stackPos, Vector3.down, out hitInformation, 300.0f, layerMask)) {
            isHit = true;

            if (IdleGuiManager.Instance != null) {
              // The GUI receives the contact point before roll is added.
              IdleGuiManager.Instance.OneBoundPosition = hitInformation.point;
            }

            Vector3 _tmpPos = marker.transform.position;
            _tmpPos = hitInformation.point;
            Vector3 distance = _tmpPos - startPosition;
            float dis = distance.magnitude;
            this.oneBoundDistance = dis * Utility.METER_TO_YARD;

            // ボールの着弾点から転がり方を計算
            this.Roll(ref before_velocity, ref _tmpPos, hitInformation.collider.material, this.clubRollF);

            // Snaps the rolled point to the ground, updates the distance and wantedMarkerPosition.
            _tmpPos = this.UpdateMarker(_tmpPos, isMarkerPosChangeImmediate);
          } else {
            // 何も当たらなかった場合は移動距離をクリア
            this.hitInformation = new RaycastHit();
            migrationLength = Utility.ComputeCarryDistance(initialVelocity);
            this.oneBoundDistance = 0;
          }
        }
      }

      // Finding contact only stops hit testing; the loop keeps stepping and drawing the remaining
      // points.
      if (!isHit && i > 0) {

        Vector3 distVec = tmpPosition - before_position;
        Ray ray = new Ray(before_position, distVec.normalized);

        RaycastHit afterReflectionHitInfo;
        bool acerationOptionRayCast = Physics.Raycast(ray, out afterReflectionHitInfo, distVec.magnitude, layerMask);
        if (i == 7) {
          this.sw_stackPos = tmpPosition;
        }

        if (i >= 6 && acerationOptionRayCast) {
          isHit = true;
          this.hitInformation = afterReflectionHitInfo;

          if (IdleGuiManager.Instance != null) {
            IdleGuiManager.Instance.OneBoundPosition = afterReflectionHitInfo.point;
          }

          Vector3 newIntercepterPointInit = marker.transform.position;
          newIntercepterPointInit = afterReflectionHitInfo.point;
          Vector3 distance = newIntercepterPointInit - startPosition;
          float dis = distance.magnitude;
          this.oneBoundDistance = dis * Utility.METER_TO_YARD;
          utime = trailTime / (MAX_TRACK_VERTEX - 1);

          // ボールの着弾点から転がり方を計算
          this.Roll(ref velocity, ref newIntercepterPointInit, afterReflectionHitInfo.collider.material, this.clubRollF);

          newIntercepterPointInit = this.UpdateMarker(newIntercepterPointInit, isMarkerPosChangeImmediate);

        }
      }
      before_position = tmpPosition;
    }

    // The same open-ended search as in CalcShotEndPoint, but contact here also places the marker.
    if (!isHit) {
      this.hitInformation = new RaycastHit();
      this.migrationLength = Utility.ComputeCarryDistance(initialVelocity);
      this.oneBoundDistance = 0;

      Ray ray = new Ray();
      for (int i = 0; i < 100; i++) {
        UpdateParabola(ref tmpPosition, ref velocity, ref ax, ref az, accelerationY, utime, dirForward, dirRight, sideSpin, backSpin, constSideSpin, constBackSpin, airResistance);

        Vector3 distVec = tmpPosition - before_position;
        ray.origin = before_position;
        ray.direction = distVec;
        bool rayCast = Physics.Raycast(ray, out hitInformation, distVec.magnitude);
        if (rayCast) {

          isHit = true;

          if (IdleGuiManager.Instance != null) {
            IdleGuiManager.Instance.OneBoundPosition = hitInformation.point;
          }

          Vector3 newIntercepterPointInit = marker.transform.position;
          newIntercepterPointInit = hitInformation.point;
          Vector3 distance = newIntercepterPointInit - startPosition;
          float dis = distance.magnitude;
          this.oneBoundDistance = dis * Utility.METER_TO_YARD;

          // ボールの着弾点から転がり方を計算
          this.Roll(ref before_velocity, ref newIntercepterPointInit, hitInformation.collider.material, this.clubRollF);

          newIntercepterPointInit = this.UpdateMarker(newIntercepterPointInit, isMarkerPosChangeImmediate);
          break;
        }
        before_position = tmpPosition;
      }
    }

    // The marker and both displays are shown only when some contact was found.
    marker.SetActive(isHit);
    this.currentShotDistanceDisplay.SetActive(isHit);
    this.heightDifferenceDisplay.gameObject.SetActive(isHit);

    if (isMarkerPosChangeImmediate) {
      // Commits the wanted position as current, so MarkerPositionIsChanged can now report true,
      // and the landing area follows the marker.
      marker.transform.position = this.currentMarkerPosition = this.wantedMarkerPosition;
      this.landingArea.transform.position = this.marker.transform.position;
    }
  }

  public void UpdateTrailPatter(Vector3 startPosition, Vector3 initialVelocity, Vector3 dirForward, Vector3 dirRight,
      bool isMarkerPosChangeImmediate) {

    // ラインレンダラーのソートレイヤーを設定する
    this.lineRenderer.sortingLayerName = "PuttGrid";
    this.lineRenderer.sortingOrder = 3;

    const int ROOP_MAX = 24;
    VertexSizeChange(ROOP_MAX);

    Vector3 after_dir = new Vector3(0, 0, 0);
    Vector3 predesessorPoint = new Vector3(0, 0, 0);

    bool isHit = false;
    Vector3 tmpPosition = startPosition;

    Vector3 before_velocity = initialVelocity;
    before_velocity.y = 0;

    // 転がる距離の計算
    float time = 0;
    // Only horizontal speed sets the putt length.
    float wPower = before_velocity.magnitude;

    float MAX_PUTT_TIME = 0.01f;
    // Sums distance while speed drops by PatterFrictionAdjust each 0.01 s. Speed 2 with friction 4
    // gives about 0.51, close to v²/2f. PatterFrictionAdjust must be positive or the loop does not
    // end; zero speed gives length 0.
    while (wPower > 0) {
      float moveDistance = wPower * MAX_PUTT_TIME;

      time += moveDistance;
      wPower -= StageFlowBase.Instance.PatterFrictionAdjust * MAX_PUTT_TIME;
    }
    for (int i = 0; i < ROOP_MAX; i++) {
      if (i != 0) {
        // Spreads the 24 points evenly along dirForward's horizontal part; y is kept from the
        // previous point until the ground test below.
        tmpPosition.x += dirForward.x * time / (ROOP_MAX - 1);
        tmpPosition.z += dirForward.z * time / (ROOP_MAX - 1);
      }

      if (i > 0) {
        Vector3 rayStartPos = tmpPosition + new Vector3(0, 1f, 0);
        RaycastHit rayInfo;
        // Casts down from 1 above over 2 units and ignores colliders tagged "Ball".
        if (Physics.Raycast(rayStartPos, Vector3.down, out rayInfo,2.0f, layerMask) && rayInfo.collider.tag != "Ball") {
          Vector3 distance = tmpPosition - after_dir;
          // A step of more than 0.12 from the ground between closely spaced points keeps the
          // previous height; both branches give after_dir.y, since predesessorPoint.y plus the
          // difference equals it.
          if ((Mathf.Abs(tmpPosition.y - rayInfo.point.y) > 0.12f) && distance.magnitude < 0.3f) {
            if (i > 1) {
              float ySa = after_dir.y - predesessorPoint.y;
              tmpPosition.y = predesessorPoint.y + ySa;
            } else {
              tmpPosition.y = after_dir.y;
            }
          }
          else {
            // Otherwise the point sits 0.04 above the ground hit.
            tmpPosition.y = rayInfo.point.y + 0.03f + 0.01f;
          }
        }
      }

      lineRenderer.SetPosition(i, tmpPosition);
      // Only the last point reaches here, and all four end-trail vertices are set to it.
      if (i >= 23 && i <= 23) {
        endLineRenderer.SetPosition(i - 23, tmpPosition);
        endLineRenderer.SetPosition(i - (23 - 1), tmpPosition);
        endLineRenderer.SetPosition(i - (23 - 2), tmpPosition);
        endLineRenderer.SetPosition(i - (23 - 3), tmpPosition);
      }

      // The marker data is recomputed for every point after the first, so the final point's values
      // remain.
      if (i > 0) {
        isHit = true;

        Vector3 _tmpPos = marker.transform.position;
        _tmpPos = tmpPosition;
        hitInformation.point = _tmpPos;

        Vector3 ray_pos = _tmpPos + new Vector3(0, 10f, 0);
        RaycastHit hit;
        if (Physics.Raycast(ray_pos, Vector3.down, out hit, 20.0f, this.layerMask)) {
          // 目標のカップと距離が近い場合は、レイの当たった位置を使用しない.
          var goalPosition = StageFlowBase.Instance.GoalPosition;
          Vector3 distance = goalPosition - _tmpPos;
          // Within 1 unit of the goal, the line's own point is kept instead of the ground hit.
          if ((distance.sqrMagnitude) < 1.0f) {
          } else {
            _tmpPos = hit.point;
          }
        }

        this.migrationLength = Vector3.Distance(StageFlowBase.Instance.PlayerPlayer.ball.transform.position, _tmpPos);
        this.migrationLength *= Utility.METER_TO_YARD;
        // For putts, the one-bound distance equals the ball-to-marker distance.
        this.oneBoundDistance = this.migrationLength;

        this.wantedMarkerPosition = _tmpPos + new Vector3(0, this.shadowHeightOffset, 0);
        _tmpPos = this.currentMarkerPosition;
        if (isMarkerPosChangeImmediate) {
          _tmpPos = this.wantedMarkerPosition;
        }
      }

      predesessorPoint = after_dir;
      after_dir = tmpPosition;
    }

    // isHit is true after any run with more than one point, so the putt marker is always shown.
    marker.SetActive(isHit);
    this.currentShotDistanceDisplay.SetActive(isHit);
    this.heightDifferenceDisplay.gameObject.SetActive(isHit);
    if (isMarkerPosChangeImmediate) {
      marker.transform.position = this.currentMarkerPosition = this.wantedMarkerPosition;
      this.landingArea.transform.position = this.marker.transform.position;
    }
  }

  // デバッグ表示.
  void OnDrawGizmos() {
    // Draws only while the last stored hit has a collider; its position comes from the GUI
    // manager.
    if (this.hitInformation.collider != null)
      Gizmos.DrawSphere(IdleGuiManager.Instance.OneBoundPosition, 0.5f);
  }

  // デバッグ表示.
  void OnGUI() {
    if (!DebugManager.Instance.DebugParams.DebugGuiEnabled) {
      return;
    }

    // 解像度の取得
    float fWidthRatio = Screen.width / 540f;
    float fHeightRatio = Screen.height / 960f;

    if (DebugManager.Instance.DebugParams.DispDebugShotInfo && Debug.isDebugBuild) {
      GUIStyle style = new GUIStyle();
      style.fontSize = 20;

      GUI.Label(new Rect(0f, 400f * fHeightRatio, 100f * fWidthRatio, 40f * fHeightRatio),
      "OneBoundDistanceForecast:" + this.oneBoundDistance, style);


    }
  }

  public void SetMarkerScale_PlayerCameraMode() {
    // Restores the scale last computed by ChangeMarkerScale.
    this.marker.transform.localScale = new Vector3(this.mainCameraMarkerScale, this.mainCameraMarkerScale, this.mainCameraMarkerScale);
  }

  public void SetMarkerScale_MonitorMarkerCameraMode(Vector3 cameraPosition) {
    // Uses the marker's current position and the given camera, then multiplies by the monitor
    // coefficient.
    var scaleValue = this.ComputeMarkerScale(this.marker.transform.position, cameraPosition);
    scaleValue *= this.monitorCameraMarkerScaleCoefficient;
    this.marker.transform.localScale = new Vector3(scaleValue, scaleValue, scaleValue);
  }
}
