/*
 * Turns a drag inside a trapezoid-shaped GUI box into a golf shot's power and aim. The cursor's
 * height in the box sets a wanted shot power rate, and its sideways offset either nudges the ball
 * orbit or, in the outer strips, turns the player's base angle and the camera. A press calls
 * ButtonDownShotArea, which starts the UpdateOrbitTouch coroutine; the coroutine moves the cursor
 * and writes orbit, angle and wanted rate once per frame until release, while Execute eases the
 * current rate toward the wanted one. SetRatio seeds the cursor and all rate fields, and
 * OnShotButtonPressed ends aiming and hands control to the meet GUI. UpdateOrbitTouch_Tutorial
 * does one frame of the same work for a position passed in by its caller.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// タップした時の位置とレートを表示
/// 内側はショットパワー
/// 外側はカメラの回転
/// </summary>
public class ShotAreaButton : MonoBehaviour
{
  /// <summary>
  /// Margin cut from each end of the normalized box height to form innerArea; 0.1 gives a band of
  /// [0.1, 0.9].
  /// </summary>
  [SerializeField]
  private float SIDE_SIZE_RATIO = 0.1f;

  [SerializeField]
  private float INNER_SCALE = 0.05f;
  /// <summary>
  /// Eased toward wantedShotPowerRate by lerpCoeff on each Execute call; the wanted value comes
  /// from the cursor height.
  /// </summary>
  private float currentShotPowerRate;
  private float wantedShotPowerRate;

  /// <summary>
  /// Current and wanted base angles are eased together in the coroutine, and the current value is
  /// written to the player each frame.
  /// </summary>
  private float currentBaseRotateAngle;
  private float wantedBaseRotateAngle;

  /// <summary>
  /// Only the y component is set in this class, and it holds an angle in degrees.
  /// </summary>
  private Vector2 currentBallOrbit;
  private Vector2 wantedBallOrbit;
  private float lerpTimer;

  /// <summary>
  /// Fraction of the remaining gap closed per step, for the shot power rate, the ball orbit and the
  /// base angle. With a coefficient of 0.25, a current value of 0.2 and a wanted value of 0.6, one
  /// step gives 0.3.
  /// </summary>
  [SerializeField]
  private float lerpCoeff;
  /// <summary>
  /// Refreshed from StageFlowBase in Start and at each press, and replaced by the argument of
  /// SetRatio.
  /// </summary>
  private Player player;
  private bool shotAreaButtonUpdatePreExecute = true;
  private Vector3 previousCursorPos;
  /// <summary>
  /// Cursor position captured in Start before any drag moves it. OnShotButtonPressed puts the
  /// cursor back here.
  /// </summary>
  private Vector3 defaultCursorPosition;

  [SerializeField]
  private ParabolaTrail parabolaTrail;

  [SerializeField]
  private tk2dButton shotAreaButton;

  [SerializeField]
  private Transform cursorSprite;

  [SerializeField]
  private MeetGuiBehaviour meetGui;

  [SerializeField]
  private Button shotButton;

  /// <summary>
  /// Degrees per second the base angle turns while the cursor is in a camera strip. It also scales
  /// the orbit offset from the sideways ratio. A debug value of zero or more overrides it when the
  /// debug GUI is on.
  /// </summary>
  [SerializeField]
  private float idleCameraRotationSpeedDegree;

  /// <summary>
  /// Per-frame growth of the extra camera turn. After n frames in a camera strip the extra turn is
  /// n times this value, capped at maxDegreeSpeed: with 0.05 and a cap of 2, frame 10 adds 0.5
  /// degrees and frame 40 or later adds 2.
  /// </summary>
  [SerializeField]
  private float repeatCoefficient;

  /// <summary>
  /// Number of consecutive frames spent in a camera strip. It is reset in the power zone, when the
  /// ratio changes sign, and by LeaveShotArea.
  /// </summary>
  private int repeatCount;

  [SerializeField]
  private float maxDegreeSpeed;

  /// <summary>
  /// Power floor for clubs other than Patter and Ironpw: rate = h * (1 - min) + min. With min 0.2
  /// and h 0.5 the rate is 0.6.
  /// </summary>
  [SerializeField]
  private float MIN_SHOT_POWER_RATE;
  #region box collider bounds
  /// <summary>
  /// Band of normalized height, 0 at the bottom and 1 at the top. Inside it the cursor maps
  /// linearly into the power window; outside it the window drifts.
  /// </summary>
  private RangeF innerArea;

  /// <summary>
  /// Centre of the power window, which is GetInnerScale() wide and runs from InnerScaleMin to
  /// InnerScaleMax.
  /// </summary>
  private float innerScaleCurrentOffset;
  #endregion

  private float highButton;
  private float lowButton;

  /// <summary>
  /// Position of innerScaleCurrentOffset between the window's lower and upper bounds, from 0 to 1.
  /// The drift code advances it, and it is rebuilt from the offset at the start of each drift step.
  /// </summary>
  private float offsetTime;
  private float difference;

  /// <summary>
  /// Speed per second at which offsetTime moves while the cursor is held above or below innerArea.
  /// With 0.5 and offsetSpeedCoeff 1, a full sweep takes two seconds.
  /// </summary>
  [SerializeField]
  private float INNER_SCALE_OFFSET_SPEED;
  private float yAngleTmp;
  private BoxCollider shotAreaButtonCollider;

  /// <summary>
  /// Fetches the BoxCollider on first use and caches it in shotAreaButtonCollider.
  /// </summary>
  private BoxCollider ShotAreaButtonCollider
  {
    get
    {
      return shotAreaButtonCollider = shotAreaButtonCollider ?? shotAreaButton.GetComponent<BoxCollider>();
    }
  }

  private float previousShotPowerRate;

  /// <summary>
  /// True while a drag is being tracked, and stops ButtonDownShotArea from starting a second
  /// coroutine. LeaveShotArea, a rejected first frame and OnShotButtonPressed clear it.
  /// </summary>
  private bool isUpdateOrbitTouch;

  /// <summary>
  /// Found by name in Start. Its TargetResolution turns screen pixels into GUI units.
  /// </summary>
  private tk2dCamera guiCamera;

  /// <summary>
  /// Zone of the most recent frame. LeaveShotArea reads it to decide whether to move the cursor
  /// back.
  /// </summary>
  private TouchAreaType lastTouchAreaType;

  /// <summary>
  /// When true, OnShotButtonPressed leaves the meet GUI inactive, keeps the trail and cursor, and
  /// restores the previous meet coefficient. The flag is cleared at the end of every
  /// OnShotButtonPressed call.
  /// </summary>
  private bool preJitCompileOnly = false;
  /// <summary>
  /// Cursor position at the inner edge of the camera strip on the side last touched. It is applied
  /// when a drag ends in a camera strip.
  /// </summary>
  private Vector3 returnPositionIfLeaveCameraArea;
  private Vector3 Bottom;
  private Vector3 Top;
  /// <summary>
  /// 0 with the cursor at the top of the box and 1 at the bottom, after the cursor is clamped
  /// vertically; recomputed every frame.
  /// </summary>
  private float HeightRatio;

  /// <summary>
  /// Whether hr fell inside innerArea on the latest frame; this picks mapping or drift.
  /// </summary>
  private bool containsGorira;

  /// <summary>
  /// Working height value, first 1 - HeightRatio (0 at the bottom, 1 at the top), then reshaped
  /// into the value the power formulas use.
  /// </summary>
  private float hr;

  #region
  public void OnStartIdle(float playerBaseRotateAngle)
  {
    // Current and wanted values are set equal so the easing starts with no gap and nothing swings
    // on the first frame.
    wantedBaseRotateAngle = currentBaseRotateAngle = playerBaseRotateAngle;
    wantedBallOrbit = currentBallOrbit = new Vector2(0f, playerBaseRotateAngle);
  }

  #endregion
  /// <summary>
  /// Power zone is where the absolute sideways ratio is at most orbitRateCoeff; the camera zone is
  /// the narrow strip beyond it on each side.
  /// </summary>
  enum TouchAreaType
  {
    SHOT_POWER_AREA,
    CAMERA_AREA,
  }

  #region
  private void Awake()
  {
    // innerArea must exist before any other method reads it, so it is built here rather than in
    // Start.
    innerArea = new RangeF();
    InitializeInnerArea(SIDE_SIZE_RATIO);
  }
  private void Start()
  {
    // Both the box and the cursor sprite call the same handler, so pressing on the cursor also
    // starts a drag. The cursor object needs a tk2dButton component.
    shotAreaButton.ButtonDownEvent += ButtonDownShotArea;
    tk2dButton cursorButton = cursorSprite.gameObject.GetComponent<tk2dButton>();
    cursorButton.ButtonDownEvent += ButtonDownShotArea;

    defaultCursorPosition = cursorSprite.position;

    player = Singleton<StageFlowBase>.Instance.PlayerPlayer.player;
    GameObject camera = GameObject.Find("GUICamera");
    guiCamera = camera.GetComponent<tk2dCamera>();

    shotButton.ButtonPressedEvent += OnShotButtonPressed;
  }

  /// <summary>
  /// Clamps the cursor's vertical offset to the collider's half-height and maps it to 0 at the top
  /// and 1 at the bottom. With the box centre at y 0, extents.y 100 and the cursor at y 50: local y
  /// is 150, 150 / 200 is 0.75, and the result is 0.25.
  /// </summary>
  private float GetSimpleHeightRatio()
  {
    Vector3 extents = shotAreaButton.GetComponent<BoxCollider>().bounds.extents;

    float buttonYMin = shotAreaButton.GetComponent<Collider>().bounds.center.y - extents.y;
    Vector3 minCursorToShotAreaVec = cursorSprite.position - shotAreaButton.GetComponent<Collider>().bounds.center;

    // An offset larger than the half-height is replaced by Normalize1d of the offset times
    // extents.y.
    if (Mathf.Abs(minCursorToShotAreaVec.y) > extents.y)
    {
      minCursorToShotAreaVec.y = ShotAreaGuiHelper.Normalize1d(minCursorToShotAreaVec.y) * extents.y;
    }

    Vector3 newCursorPosition = shotAreaButton.GetComponent<Collider>().bounds.center + minCursorToShotAreaVec;
    float localCursorY = newCursorPosition.y - buttonYMin;
    float allHeight = extents.y * 2;
    float heightRatio = localCursorY / allHeight;

    heightRatio = (1f - heightRatio);
    return heightRatio;
  }

  /// <summary>
  /// Flips GetSimpleHeightRatio back so the bottom is 0 and the top is 1. Returns -1 when that
  /// height is outside innerArea, and callers then leave the rate unchanged. Inside the band,
  /// innerArea.Ratio's result r becomes r * scale + InnerScaleMin, so 0 lands on the window's lower
  /// edge and 1 on its upper edge. With scale 0.4 and the offset at 0.5, the window is [0.3, 0.7].
  /// </summary>
  private float GetHeightRatio()
  {
    float ratio = 1f - GetSimpleHeightRatio();
    if (innerArea.Contains(ratio))
    {
      ratio = innerArea.Ratio(ratio) * GetInnerScale() + InnerScaleMin();
    }
    else
    {
      return -1f;
    }
    return ratio;
  }

  /// <summary>
  /// Seeds the cursor, the power window and every rate field from a ratio, for example the player's
  /// stored rate. A ratio above 1 is cut to 1.
  /// </summary>
  public void SetRatio(float ratio, Player player)
  {
    if (ratio > 1f)
    {
      ratio = 1f;
    }
    float scale = GetInnerScale();
    float mx = 1f - 0.5f * GetInnerScale();
    mx = 1f;
    float mn = 0f + 0.5f * GetInnerScale();
    float zeroRatio;
    float length = innerArea.Length();
    if (ratio > mx)
    {
      innerScaleCurrentOffset = mx;
      float gore = ratio - mx;
      zeroRatio = gore / (0.5f * scale);
      zeroRatio *= 0.5f;
      zeroRatio += 0.5f;
    }
    else if (ratio < mn)
    {
      innerScaleCurrentOffset = mn;
      float gore = ratio - mn;
      zeroRatio = gore / (0.5f * scale);
      zeroRatio *= 0.5f;
      zeroRatio -= 0.5f;
      zeroRatio++;
    }
    else
    {
      innerScaleCurrentOffset = ratio;
      zeroRatio = 0.5f;
    }
    // From here zeroRatio is 0.5, so the cursor is put halfway through innerArea: 0.5 of the band
    // length above innerArea.min, measured as a fraction of the collider height from its bottom.
    zeroRatio = 0.5f;
    zeroRatio *= length;
    zeroRatio += innerArea.min;
    zeroRatio = Mathf.Clamp(zeroRatio, innerArea.min, innerArea.max);

    Vector3 hightCenter = shotAreaButton.GetComponent<Collider>().bounds.center;
    float height = shotAreaButton.GetComponent<Collider>().bounds.size.y;
    float heightBottom = hightCenter.y - 0.5f * height;
    float heightTarget = heightBottom + zeroRatio * height;
    cursorSprite.position = new Vector3(hightCenter.x, heightTarget, cursorSprite.position.z);
    // Keeps offsetTime in step with the new window centre so the drift in the coroutine starts
    // from it.
    offsetTime = Mathf.InverseLerp(mn, mx, innerScaleCurrentOffset);
    this.player = player;

    // Rebuilt here so a changed SIDE_SIZE_RATIO takes effect before GetHeightRatio reads the band.
    InitializeInnerArea(SIDE_SIZE_RATIO);

    // If the cursor height is outside the band, the player's existing rate is kept.
    float  shotPowerRate = player.ShotPowerRate;
    float heightRatio = GetHeightRatio();
    if (heightRatio >= 0f)
    {
      if ((Singleton<StageFlowBase>.Instance.GetCurrentClubType() != Club.Type.Patter) && Singleton<StageFlowBase>.Instance.GetCurrentClubType() != Club.Type.Ironpw)
      {
        shotPowerRate = heightRatio * (1f - MIN_SHOT_POWER_RATE) + MIN_SHOT_POWER_RATE;
      }
      else
      {
        shotPowerRate = heightRatio;
      }
    }
    // All four values are set together, so Execute has no gap to ease across and
    // ShotPowerRateIsChanged reports false until the rate moves.
    player.ShotPowerRate = currentShotPowerRate = wantedShotPowerRate = previousShotPowerRate = shotPowerRate;
  }

  /// <summary>
  /// sideSizeRatio=0のとき箱の端から端全てが有効
  /// sideSizeRatio=0.5のとき箱の中心のみが有効
  /// </summary>
  private void InitializeInnerArea(float sideSizeRatio)
  {
    // Values above 0.5 make min larger than max, and the band then contains nothing.
    innerArea.min = 0 + sideSizeRatio;
    innerArea.max = 1f - sideSizeRatio;
  }
  #endregion

  #region
  public void OptFuncTest()
  {
    Debug.Log("a");
  }
  #endregion

  #region
  /// <summary>
  /// Runs only while the component is active and enabled. Each call moves the current rate a
  /// lerpCoeff fraction toward the wanted rate and caps it at 1. There is no lower cap, so the rate
  /// follows the wanted value down. The parabola trail is enabled on every call.
  /// </summary>
  public void Execute()
  {
    if (isActiveAndEnabled)
    {
      currentShotPowerRate += (wantedShotPowerRate - currentShotPowerRate) * lerpCoeff;
      currentShotPowerRate = currentShotPowerRate > 1f ? 1f : currentShotPowerRate;
      if (Singleton<DebugManager>.Instance.DebugParams.DebugBlurSimulation)
      {
        Singleton<DependencyProc>.Instance.Debug_BlurParabolaTrail.gameObject.SetActive(!(Singleton<StageFlowBase>.Instance.PlayerPlayer.clubSelecter.CurrentClubType == Club.Type.Patter));
      }

      parabolaTrail.SetEnabled(true, false);
    }
    else
    {
      highButton = 0;
      lowButton = 0;
    }
  }

  /// <summary>
  /// Recomputes the wanted rate from where the cursor is now and jumps the current rate to it.
  /// previousShotPowerRate is not touched, so ShotPowerRateIsChanged can then report true.
  /// </summary>
  public void ChangeShotPowerRateImmediately()
  {
    SetWantedShotPowerRate();
    currentShotPowerRate = wantedShotPowerRate;
  }
  /// <summary>
  /// Three formulas. Most clubs use the MIN_SHOT_POWER_RATE floor. Ironpw maps h to h * 0.95 +
  /// 0.05, so h 0 gives 0.05 and h 1 gives 1. Patter takes h unchanged. When the cursor is outside
  /// the band, the wanted rate is left as it was.
  /// </summary>
  private void SetWantedShotPowerRate()
  {
    float heightRatio = GetHeightRatio();
    if (heightRatio >= 0f)
    {
      if ((Singleton<StageFlowBase>.Instance.GetCurrentClubType() != Club.Type.Patter) && (Singleton<StageFlowBase>.Instance.GetCurrentClubType() != Club.Type.Ironpw))
      {
        wantedShotPowerRate = heightRatio * (1f - MIN_SHOT_POWER_RATE) + MIN_SHOT_POWER_RATE;
      }
      else if (Singleton<StageFlowBase>.Instance.GetCurrentClubType() == Club.Type.Ironpw)
      {
        wantedShotPowerRate = heightRatio * 0.95f + 0.05f;
      }
      else
      {
        wantedShotPowerRate = heightRatio;
      }
    }
  }

  public float PreviousShotPowerRate
  {
    get { return previousShotPowerRate; }
  }

  public void UpdatePreviousShotPowerRate()
  {
    previousShotPowerRate = currentShotPowerRate;
  }

  /// <summary>
  /// Exact float comparison, so any easing step counts as a change until
  /// UpdatePreviousShotPowerRate copies the current value.
  /// </summary>
  public bool ShotPowerRateIsChanged()
  {
    bool changed = !(previousShotPowerRate == currentShotPowerRate);
    return changed;
  }

  public float WantedShotPowerRate
  {
    get { return wantedShotPowerRate; }
  }
  public float CurrentShotPowerRate
  {
    get { return currentShotPowerRate; }
  }
  #endregion

  #region
  /// <summary>
  /// Debug overlay, shown only when the debug GUI flag is set and the build is a debug build. It
  /// lists the player's rate, the club's migration length, and the ratio of cup distance in yards
  /// to that length.
  /// </summary>
  void OnGUI()
  {
    if (!Singleton<DebugManager>.Instance.DebugParams.DebugGuiEnabled)
    {
      return;
    }
    if (Debug.isDebugBuild)
    {
      Vector2 resolutionScale = Utility.GetResolutionScale();
      float X = 0f * resolutionScale.x;
      float Y = 505.26315f * resolutionScale.y;
      float width = 128 * resolutionScale.x;
      float height = 15 * resolutionScale.y;
      {
        GUIStyle guiStyle = new GUIStyle();
        guiStyle.fontSize = 15;
        guiStyle.alignment = TextAnchor.MiddleLeft;
        var normalStateStyle = new GUIStyleState();
        normalStateStyle.textColor = Color.magenta;
        guiStyle.normal = normalStateStyle;

        ValueOffsetter voffsetter = new ValueOffsetter(Y, height * 1.3f);
        GUI.Label(new Rect(X, voffsetter.GetValueAndOffset(), width, height), "ショットパワーレート: " + player.ShotPowerRate, guiStyle);
        var excelDistance = Singleton<StageFlowBase>.Instance.ClubSelecter.ClubMigrationLength;
        GUI.Label(new Rect(X, voffsetter.GetValueAndOffset(), width, height), "エクセル飛距離yd: " + excelDistance, guiStyle);
        var cup = Utility.ComputeDistanceToCup(Singleton<StageFlowBase>.Instance.PlayerPlayer.ball.transform.position) * Utility.METER_TO_YARD;
        var coe = cup / excelDistance;
        GUI.Label(new Rect(X, voffsetter.GetValueAndOffset(), width, height), "ｶｯﾌﾟ距離yd ÷ ｴｸｾﾙ飛距離yd: " + coe, guiStyle);
        GUI.Label(new Rect(X, voffsetter.GetValueAndOffset(), width, height), "比率" + coe + "×ｴｸｾﾙ飛距離yd: " + (coe * excelDistance), guiStyle);
      }
    }
  }
  #endregion

  #region
  /// <summary>
  /// Starts the coroutine by its string name, so renaming UpdateOrbitTouch breaks this call without
  /// a compile error. A press during a running drag is ignored.
  /// </summary>
  public void ButtonDownShotArea(tk2dButton source)
  {
    if (!isUpdateOrbitTouch)
    {
      isUpdateOrbitTouch = true;
      player = Singleton<StageFlowBase>.Instance.PlayerPlayer.player;
      StartCoroutine("UpdateOrbitTouch", source);
    }
  }
  #endregion

  #region
  /// <summary>
  /// Per-frame drag loop. Each frame it converts input to GUI units centred on the screen, clamps
  /// the cursor into the box, chooses the power zone or a camera strip from the sideways offset,
  /// eases the orbit and base angle, and derives the wanted rate from the height. It ends on
  /// release, or on the first frame when the press is outside the trapezoid.
  /// </summary>
  private IEnumerator UpdateOrbitTouch(tk2dButton source)
  {
    BoxCollider area = shotAreaButton.GetComponent<BoxCollider>();

    Vector2 xytargetRate;
    // Screen pixels per GUI unit. With a 1080-pixel-wide screen and a target width of 540 this is
    // 2, so a touch at x 1080 becomes 540 and then 270 after the half-screen is subtracted.
    xytargetRate.x = Screen.width / guiCamera.TargetResolution.x;
    xytargetRate.y = Screen.height / guiCamera.TargetResolution.y;

    float oldX = 0f;
    bool flag = false;

    Vector3 touchCursorPos = default(Vector3);
    // One-element buffer that holds the latest input position.
    Vector3[] touches = new Vector3[1];
    for (int i = 0; i < touches.Length; i++)
    {
      touches[i] = cursorSprite.position;
    }
    Vector3 touchCursorPosWhenStart = new Vector3(0f, 0f, 0f);
    bool justStarted = true;
    bool movedToOppositeSideOnPatter = false;
    int justStartedCounterAfterOne = 0;
    // One pass per frame through yield return 0. The only exits are the breaks for release and for
    // first-frame rejection.
    for (int frameCount = 0; ; frameCount++)
    {
      switch (Application.platform)
      {
        case RuntimePlatform.Android:
        case RuntimePlatform.IPhonePlayer:
          // With no touch the drag counts as released, and touchCursorPos keeps whatever value it
          // held from the previous pass.
          if (Input.touchCount == 0)
          {
            flag = true;
          }
          else
          {
            touchCursorPos.x = Input.touches[0].position.x / xytargetRate.x;
            touchCursorPos.y = Input.touches[0].position.y / xytargetRate.y;
            // Touch positions are divided by the scale before centring, like mouse positions
            // below, so both paths agree on any screen size.
            touchCursorPos.x -= (Screen.width * 0.5f / xytargetRate.x);
            touchCursorPos.y -= (Screen.height * 0.5f / xytargetRate.y);
          }
          for (int i = 0; i < 0; i++)
          {
            touches[i] = touches[i + 1];
          }
          touches[touches.Length - 1] = touchCursorPos;
          // Records the press position, which the 25-unit dead zone below measures from.
          if (frameCount == 0)
          {
            touchCursorPosWhenStart = touchCursorPos;
            for (int i = 0; i < touches.Length; i++)
            {
              touches[i] = touchCursorPosWhenStart;
            }
          }
          break;
        default:
          // Release is detected from Fire1, but the mouse position is still read on that frame and
          // processed once more before the loop ends.
          if (!Input.GetButton("Fire1"))
          {
            flag = true;
          }
          touchCursorPos.x = Input.mousePosition.x / xytargetRate.x;
          touchCursorPos.y = Input.mousePosition.y / xytargetRate.y;
          touchCursorPos.x -= (Screen.width * 0.5f / xytargetRate.x);
          touchCursorPos.y -= (Screen.height * 0.5f / xytargetRate.y);
          for (int i = 0; i < 0; i++)
          {
            touches[i] = touches[i + 1];
          }
          touches[touches.Length - 1] = touchCursorPos;
          if (frameCount == 0)
          {
            touchCursorPosWhenStart = touchCursorPos;
            for (int i = 0; i < touches.Length; i++)
            {
              touches[i] = touchCursorPosWhenStart;
            }
          }
          break;
      }

      touchCursorPos = touches[touches.Length - 1];

      // The trapezoid test runs only on the first frame; later frames may leave the shape and are
      // clamped instead. Rejection clears isUpdateOrbitTouch so the next press can start a drag.
      if (frameCount == 0)
      {
        bool contained = ShotAreaGuiHelper.CursorIsInIsoscelesTrapezoid(area.bounds.extents, area.transform.position, touchCursorPos);

        if (!contained)
        {
          isUpdateOrbitTouch = false;
          break;
        }
      }

      Vector3 extents = area.bounds.extents;

      Bottom = shotAreaButton.GetComponent<Collider>().bounds.center - new Vector3(0f, extents.y, 0f);
      Top = shotAreaButton.GetComponent<Collider>().bounds.center + new Vector3(0f, extents.y, 0f);

      Vector3 minCursorToShotAreaVec = touchCursorPos - shotAreaButton.GetComponent<Collider>().bounds.center;
      if (Mathf.Abs(minCursorToShotAreaVec.y) > extents.y)
      {
        minCursorToShotAreaVec.y = ShotAreaGuiHelper.Normalize1d(minCursorToShotAreaVec.y) * extents.y;
      }

      touchCursorPos = shotAreaButton.GetComponent<Collider>().bounds.center + minCursorToShotAreaVec;
      float localCursorY = touchCursorPos.y - Bottom.y;
      float allHeight = extents.y * 2;
      HeightRatio = localCursorY / allHeight;

      HeightRatio = (1f - HeightRatio);

      // Defaults for the tutorial and for Patter: full height range, no margin, full speed and
      // full orbit rate.
      float hrHalfRange = 1f;
      float offsetSpeedCoeff = 1f;
      float offsetMargin = 0f;
      float orbitRateCoeff = 1f;
      if (Singleton<Game>.Instance.GameMode != GameModes.Tutorial && Singleton<StageFlowBase>.Instance.GetCurrentClubType() != Club.Type.Patter)
      {
        // Mathf.Lerp clamps its t argument, so the camera control ratio acts in [0, 1]. At 0.5 the
        // half-range is 0.275, both coefficients are 0.6, and the margin is 0.225 of the inner
        // scale.
        float cameraControlRatio = Singleton<IdleGuiManager>.Instance.GetCameraControlGui().GetRatio();
        float halfRange = Mathf.Lerp(0.5f, 0.05f, cameraControlRatio);
        offsetSpeedCoeff = Mathf.Lerp(1f, 0.2f, cameraControlRatio);
        offsetMargin = Mathf.Lerp(0f, 0.5f * GetInnerScale() - 0.5f * GetInnerScale() * 0.1f, cameraControlRatio);
        orbitRateCoeff = Mathf.Lerp(1f, 0.2f, cameraControlRatio);
        hrHalfRange = halfRange;
      }

      // Usable half-width shrinks from extents.x at the top to 65% of it at the bottom, following
      // the trapezoid. With extents.x 200 this gives 200 at the top, 165 at mid-height and 130 at
      // the bottom.
      float enableWidth = extents.x;
      float enableWidth2 = enableWidth * 0.65f;

      var en = Mathf.Lerp(enableWidth, enableWidth2, HeightRatio);

      if (Mathf.Abs(minCursorToShotAreaVec.x) > en)
      {
        minCursorToShotAreaVec.x = ShotAreaGuiHelper.Normalize1d(minCursorToShotAreaVec.x) * en;
      }
      touchCursorPos = shotAreaButton.GetComponent<Collider>().bounds.center + minCursorToShotAreaVec;
      touchCursorPos.z = cursorSprite.position.z;
      cursorSprite.position = touchCursorPos;
      // Measured on the raw latest input rather than the clamped cursor, in GUI units.
      var difference = touches[touches.Length - 1] - touchCursorPosWhenStart;

      movedToOppositeSideOnPatter = false;
      // Until the input has moved 25 units from the press, the frame only places the cursor. A
      // release inside this dead zone ends the drag as a plain tap, with no change to angle or
      // rate.
      if (justStarted && difference.magnitude < 25)
      {
        if (flag)
        {
          lastTouchAreaType = TouchAreaType.SHOT_POWER_AREA;
          LeaveShotArea();
          break;
        }
        else
        {
          yield return 0;
          continue;
        }
      }
      // movedToOppositeSideOnPatter is true only on the first frame past the dead zone, because it
      // is cleared at the top of each pass. On that frame the Patter orbit and power steps are
      // zero.
      if (justStarted)
      {
        justStarted = false;
        movedToOppositeSideOnPatter = true;
        justStartedCounterAfterOne = 0;
      }
      else
      {
        justStartedCounterAfterOne++;
      }
      if (previousCursorPos != touchCursorPos)
      {
        previousCursorPos = touchCursorPos;
        lerpTimer = 0f;
      }
      lerpTimer += lerpCoeff;
      if (lerpTimer > 1f)
      {
        lerpTimer = 1f;
      }

      wantedBallOrbit = Vector2.zero;
      wantedBaseRotateAngle = player.BaseRotateAngle;
      // Sideways offset divided by the half-width minus a 25-unit strip scaled by the sprite,
      // times orbitRateCoeff. The power-zone test compares against orbitRateCoeff, so the split
      // falls at |x| = en - 25 * scale whatever the coefficient. With en 165 and scale 1 the
      // divisor is 140: x 100 gives 0.71, in the power zone, and x 150 gives 1.07, in a camera
      // strip.
      float ratio = (minCursorToShotAreaVec.x / (en - 25f * shotAreaButton.gameObject.GetComponent<AutoScaleSpriteXY>().Scale.x)) * orbitRateCoeff;

      PlayerCamera camera = Singleton<StageFlowBase>.Instance.PlayerCamera;

      float idleCameraRotationSpeedDegree = this.idleCameraRotationSpeedDegree;
      if (Singleton<DebugManager>.Instance.DebugParams.DebugGuiEnabled && Singleton<DebugManager>.Instance.DebugParams.IdleCameraRotationSpeedDegree >= 0f)
        idleCameraRotationSpeedDegree = Singleton<DebugManager>.Instance.DebugParams.IdleCameraRotationSpeedDegree;
      // When the ratio changes sign between frames, the camera acceleration starts again from zero
      // on the new side.
      if ((oldX * ratio) < 0)
      {
        repeatCount = 0;
      }
      oldX = ratio;

      // Power zone: the base angle is not turned. The orbit points ratio * speed degrees off the
      // base angle, and the camera is told to wait at the base angle.
      if (Mathf.Abs(ratio) <= 1 * orbitRateCoeff)
      {
        repeatCount = 0;
        lastTouchAreaType = TouchAreaType.SHOT_POWER_AREA;
        wantedBallOrbit.y = wantedBaseRotateAngle;

        float coeff2 = 1;
        // For Patter outside the tutorial, the orbit offset is held at zero for the first 30
        // frames after the dead zone.
        if (Singleton<Game>.Instance.GameMode != GameModes.Tutorial && Singleton<StageFlowBase>.Instance.GetCurrentClubType() == Club.Type.Patter)
        {
          coeff2 = 0f;
          if (justStartedCounterAfterOne > 30)
          {
            coeff2 = 1f;
          }
          Debug.Log("patter adjust count:" + justStartedCounterAfterOne);
          if (coeff2 > 1)
            coeff2 = 1f;
          if (movedToOppositeSideOnPatter)
            coeff2 = 0f;

        }
        if (coeff2 > 0.1f)
        {
          wantedBallOrbit.y += ratio * idleCameraRotationSpeedDegree * coeff2;
        }
        camera.SetWantedAngle_StateWait(wantedBaseRotateAngle);
      }
      else
      {
        // Camera strip: the base angle turns at the speed in degrees per second plus paramTmp per
        // frame, and paramTmp grows with repeatCount up to maxDegreeSpeed.
        repeatCount++;
        lastTouchAreaType = TouchAreaType.CAMERA_AREA;
        // Stored so a release here puts the cursor at the inner edge of this strip, on the same
        // side.
        returnPositionIfLeaveCameraArea = new Vector3(
          ShotAreaGuiHelper.Normalize1d(ratio) * (en - 25f * shotAreaButton.gameObject.GetComponent<AutoScaleSpriteXY>().Scale.x), touchCursorPos.y, defaultCursorPosition.z);

        float rate = ShotAreaGuiHelper.Normalize1d(ratio) * orbitRateCoeff;
        float addDegree = repeatCount * repeatCoefficient;
        addDegree = Mathf.Min(addDegree, maxDegreeSpeed);
        float paramTmp = rate * addDegree;

        wantedBallOrbit.y = wantedBaseRotateAngle;

        float coeff2 = 1;
        // For Patter outside the tutorial, the turn ramps up by 0.01 per frame and reaches full
        // strength 100 frames after the dead zone.
        if (Singleton<Game>.Instance.GameMode != GameModes.Tutorial && Singleton<StageFlowBase>.Instance.GetCurrentClubType() == Club.Type.Patter)
        {
          coeff2 = 0.01f * justStartedCounterAfterOne;
          if (coeff2 > 1)
            coeff2 = 1f;
          if (movedToOppositeSideOnPatter)
            coeff2 = 0f;

        }
        wantedBallOrbit.y += rate * idleCameraRotationSpeedDegree * coeff2;
        wantedBallOrbit.y += paramTmp * coeff2;
        if (ratio >= 0f)
        {
          //toRight
          wantedBaseRotateAngle += (idleCameraRotationSpeedDegree) * coeff2 * Time.deltaTime;
        }
        else
        {
          //left
          wantedBaseRotateAngle -= (idleCameraRotationSpeedDegree) * coeff2 * Time.deltaTime;
        }

        wantedBaseRotateAngle += paramTmp * coeff2;

        camera.SetWantedAngle_StateWait(wantedBaseRotateAngle);
        camera.NowState = PlayerCamera.State.Move;
      }
      // Eased values are pushed to the player every frame, even if the cursor did not move.
      currentBallOrbit.y += (wantedBallOrbit.y - currentBallOrbit.y) * lerpCoeff;
      currentBaseRotateAngle += (wantedBaseRotateAngle - currentBaseRotateAngle) * lerpCoeff;

      player.BallOrbit = currentBallOrbit;

      player.BaseRotateAngle = currentBaseRotateAngle;

      // The band test uses the height before reshaping. Outside the tutorial and for clubs other
      // than Patter, the height is then squeezed toward 0.5 by hrHalfRange. With a half-range of
      // 0.05, the whole box height covers only [0.45, 0.55], which gives finer control.
      hr = 1f - HeightRatio;

      containsGorira = innerArea.Contains(hr);

      float mx = 1f - 0.5f * GetInnerScale();
      float mn = 0f + 0.5f * GetInnerScale();
      if (Singleton<Game>.Instance.GameMode != GameModes.Tutorial && Singleton<StageFlowBase>.Instance.GetCurrentClubType() != Club.Type.Patter)
      {
        hr = Mathf.Lerp(0.5f - hrHalfRange, hrHalfRange + 0.5f, hr);
      }

      // Window bounds are widened by offsetMargin on each side. Here mx is 1 minus half the inner
      // scale. InverseLerp clamps offsetTime into [0, 1].
      offsetTime = Mathf.InverseLerp(mn - offsetMargin, mx + offsetMargin, innerScaleCurrentOffset);
      if (containsGorira)
      {
        innerScaleCurrentOffset = Mathf.Lerp(mn - offsetMargin, mx + offsetMargin, offsetTime);
        hr = innerArea.Ratio(hr) * GetInnerScale() + InnerScaleMin();
      }
      else
      {
        // A cursor above the band (upper half of the box) drifts the window up, and one below it
        // drifts the window down. Mathf.Lerp clamps t, so the offset stays within the widened
        // bounds while offsetTime is clamped afterwards. The clamped Ratio then holds the power at
        // the window edge.
        if (1f - HeightRatio >= 0.5f)
        {
          offsetTime += INNER_SCALE_OFFSET_SPEED * Time.deltaTime * offsetSpeedCoeff;
          innerScaleCurrentOffset = Mathf.Lerp(mn - offsetMargin, mx + offsetMargin, offsetTime);
          if (offsetTime > 1f)
          {
            offsetTime = 1f;
          }
        }
        else
        {
          offsetTime += -INNER_SCALE_OFFSET_SPEED * Time.deltaTime * offsetSpeedCoeff;
          innerScaleCurrentOffset = Mathf.Lerp(mn - offsetMargin, mx + offsetMargin, offsetTime);
          if (offsetTime < 0f)
          {
            offsetTime = 0f;
          }
        }

        hr = Mathf.Clamp(innerArea.Ratio(hr), 0f, 1f) * GetInnerScale() + InnerScaleMin();
      }

      float myHeightRatio = hr;

      if (Singleton<StageFlowBase>.Instance.GetCurrentClubType() != Club.Type.Patter && Singleton<StageFlowBase>.Instance.GetCurrentClubType() != Club.Type.Ironpw)
      {
        wantedShotPowerRate = myHeightRatio * (1f - MIN_SHOT_POWER_RATE) + MIN_SHOT_POWER_RATE;
      }
      else if (Singleton<StageFlowBase>.Instance.GetCurrentClubType() == Club.Type.Ironpw)
      {
        wantedShotPowerRate = myHeightRatio * 0.95f + 0.05f;
      }
      else
      {
        wantedShotPowerRate = myHeightRatio;

        // Patter outside the tutorial moves the wanted rate only 10% of the way from the current
        // rate to the target each frame: with current 0.4 and target 0.8 it becomes 0.44.
        if (Singleton<Game>.Instance.GameMode != GameModes.Tutorial && Singleton<StageFlowBase>.Instance.GetCurrentClubType() == Club.Type.Patter)
        {
          float step = myHeightRatio - currentShotPowerRate;
          step *= 0.1f;
          if (movedToOppositeSideOnPatter)
            step = 0f;
          wantedShotPowerRate = currentShotPowerRate + step;
        }
      }

      wantedShotPowerRate = Mathf.Clamp(wantedShotPowerRate, 0f, 1f);

      this.difference = offsetMargin;

      player.UpdatePosition();

      if (Singleton<DebugManager>.Instance.DebugParams.DebugBlurSimulation)
      {
        Singleton<DependencyProc>.Instance.Debug_BlurParabolaTrail.gameObject.SetActive(!(Singleton<StageFlowBase>.Instance.PlayerPlayer.clubSelecter.CurrentClubType == Club.Type.Patter));
      }

      parabolaTrail.SetEnabled(true, false);

      // Release ends the loop after this frame's position has been applied, so the last position
      // counts.
      if (flag)
      {
        LeaveShotArea();
        break;
      }

      yield return 0;
    }
  }
  #endregion
  #region
  /// <summary>
  /// Lower edge of the power window; InnerScaleMax is the matching upper edge.
  /// </summary>
  private float InnerScaleMin()
  {
    float min = innerScaleCurrentOffset - 0.5f * GetInnerScale();
    return min;
  }

  private float InnerScaleMax()
  {
    float max = innerScaleCurrentOffset + 0.5f * GetInnerScale();
    return max;
  }

  /// <summary>
  /// Read from the current club each call, so changing club changes the window width at once.
  /// </summary>
  private float GetInnerScale()
  {
    float scale = Singleton<StageFlowBase>.Instance.ClubSelecter.GetCurrentShotAreaInnerScale().INNER_SCALE;
    return scale;
  }

  /// <summary>
  /// Index of the vertex with the largest x. Ties go to the later vertex, and an empty array makes
  /// Aggregate throw.
  /// </summary>
  private int GetXMaxVertexIndex(Vector3[] vertices)
  {
    int maxIndex = vertices.Select((val, idx) => new { V = val, I = idx }).Aggregate((max, next) => max.V.x > next.V.x ? max : next).I;
    return maxIndex;
  }

  /// <summary>
  /// Clamps the cursor's offset from the button transform into a rectangle whose half-sizes come
  /// from the scaled vertices, and returns the offset, not a position.
  /// </summary>
  private Vector3 ComputeRectangleClampPosition(Vector3[] vertices)
  {
    float halfWidthValue = ComputeIsoscelesTrapezoidHalfWidth(vertices);
    float halfHeightValue = ComputeIsoscelesTrapezoidHalfHeight(vertices);
    Vector3 minCursorToShotAreaVec = cursorSprite.position - shotAreaButton.gameObject.transform.position;
    if (Mathf.Abs(minCursorToShotAreaVec.x) > halfWidthValue)
    {
      minCursorToShotAreaVec.x = minCursorToShotAreaVec.x / Mathf.Abs(minCursorToShotAreaVec.x);
      minCursorToShotAreaVec.x *= halfWidthValue;
    }
    if (Mathf.Abs(minCursorToShotAreaVec.y) > halfHeightValue)
    {
      minCursorToShotAreaVec.y = minCursorToShotAreaVec.y / Mathf.Abs(minCursorToShotAreaVec.y);
      minCursorToShotAreaVec.y *= halfHeightValue;
    }
    return minCursorToShotAreaVec;
  }

  /// <summary>
  /// Works on a copy of the vertices scaled by the sprite's scale and returns the largest x. This
  /// is a half-width only when the shape is centred on its origin. An empty array throws.
  /// </summary>
  private float ComputeIsoscelesTrapezoidHalfWidth(Vector3[] vertices)
  {
    Vector3[] scaledVertices = new Vector3[vertices.Length];
    vertices.CopyTo(scaledVertices, 0);
    for (int i = 0; i < scaledVertices.Length; ++i)
    {
      Vector3 scaledVertex = scaledVertices[i];
      AutoScaleSpriteXY autoScaleSprite = shotAreaButton.gameObject.GetComponent<AutoScaleSpriteXY>();
      scaledVertex.x *= autoScaleSprite.Scale.x;
      scaledVertex.y *= autoScaleSprite.Scale.y;
      scaledVertices[i] = scaledVertex;
    }
    var sorted = from val in scaledVertices
                 orderby val.x descending
                 select val;
    List<Vector3> seq = new List<Vector3>(sorted);
    Vector3[] meshVertices = seq.ToArray();

    float halfWidthValue = meshVertices[0].x;
    return halfWidthValue;
  }

  /// <summary>
  /// Same as the half-width, on the y axis.
  /// </summary>
  private float ComputeIsoscelesTrapezoidHalfHeight(Vector3[] vertices)
  {
    Vector3[] scaledVertices = new Vector3[vertices.Length];
    vertices.CopyTo(scaledVertices, 0);
    for (int i = 0; i < scaledVertices.Length; ++i)
    {
      Vector3 scaledVertex = scaledVertices[i];
      AutoScaleSpriteXY autoScaleSprite = shotAreaButton.gameObject.GetComponent<AutoScaleSpriteXY>();
      scaledVertex.x *= autoScaleSprite.Scale.x;
      scaledVertex.y *= autoScaleSprite.Scale.y;
      scaledVertices[i] = scaledVertex;
    }
    var sorted = from val in scaledVertices
                 orderby val.y descending
                 select val;
    List<Vector3> seq = new List<Vector3>(sorted);
    Vector3[] meshVertices = seq.ToArray();

    float halfHeightValue = meshVertices[0].y;
    return halfHeightValue;
  }

  /// <summary>
  /// Moves each scaled vertex inward by xOffset, optionally draws it as a gizmo, and divides the
  /// cursor x by the trapezoid's half-width at the cursor's height. With a half-width of 200 at the
  /// top, 130 at the bottom and a height ratio of 0.5, the half-width is 165, and a cursor x of
  /// 82.5 returns 0.5.
  /// </summary>
  private float ComputeIsoscelesTrapezoidWidthRatio(Vector3[] vertices, float xOffset, bool isGizmo)
  {
    var resolutionScale = GetGuiCameraResolutionScale();

    Vector3[] scaledVertices = new Vector3[vertices.Length];

    vertices.CopyTo(scaledVertices, 0);
    for (int i = 0; i < scaledVertices.Length; ++i)
    {
      Vector3 scaledVertex = scaledVertices[i];
      AutoScaleSpriteXY autoScaleSprite = shotAreaButton.gameObject.GetComponent<AutoScaleSpriteXY>();
      scaledVertex.x *= autoScaleSprite.Scale.x;
      scaledVertex.y *= autoScaleSprite.Scale.y;
      if (scaledVertex.x >= 0)
      {
        scaledVertex.x += -xOffset * autoScaleSprite.Scale.x;
      }
      else
      {
        scaledVertex.x += xOffset * autoScaleSprite.Scale.x;
      }
      scaledVertices[i] = scaledVertex;
      if (isGizmo) { 
      Gizmos.color = Color.yellow;
      Gizmos.DrawCube(scaledVertex + shotAreaButton.GetComponent<Collider>().bounds.center, Vector3.one * 10);
      }
    }

    var sorted = from val in scaledVertices
                 orderby val.x descending
                 select val;
    List<Vector3> seq = new List<Vector3>(sorted);
    Vector3[] meshVertices = seq.ToArray();

    // Assumes the sorted vertices put the widest at index 0 and the narrow right one at 1;
    // fewer than two vertices throws.
    float top = meshVertices[0].x * 2;
    float down = meshVertices[1].x * 2;
    float myHeightRatio = ComputeIsoscelesTrapezoidHeightRatio(vertices);

    float left = Mathf.Lerp(down * 0.5f, top * 0.5f, myHeightRatio);
    float xValue = cursorSprite.position.x / left;
    return xValue;
  }

  /// <summary>
  /// Target over native resolution per axis. The GUI camera is found by name on every call.
  /// </summary>
  private Vector2 GetGuiCameraResolutionScale()
  {
    GameObject gameObject = GameObject.Find("GUICamera");
    tk2dCamera camera = gameObject.GetComponent<tk2dCamera>();
    Vector2 value2;
    value2.x = (camera.TargetResolution).x / camera.NativeResolution.x;
    value2.y = (camera.TargetResolution).y / camera.NativeResolution.y;
    return value2;
  }

  /// <summary>
  /// Sorts by x and uses the y values of entries 0 and 2 as the vertical span, so it needs at least
  /// three vertices. With those at 100 and -100 and the button at y 0, a cursor at y 100 returns 1
  /// and one at y 0 returns 1.5.
  /// </summary>
  private float ComputeIsoscelesTrapezoidHeightRatio(Vector3[] vertices)
  {
    Vector3[] sortB = (from val in vertices
                       orderby val.x descending
                       select val).ToArray();
    var resolutionScale = GetGuiCameraResolutionScale();

    float maxVertexYValue = sortB[0].y;
    float minVertexYValue = sortB[2].y;
    float localIdleButtonYValue = maxVertexYValue - minVertexYValue;
    float idleButtonYValue = maxVertexYValue + shotAreaButton.transform.position.y;

    float cursorYValue = cursorSprite.position.y;

    float cursorHeightRatio = (cursorYValue - idleButtonYValue) / localIdleButtonYValue;

    cursorHeightRatio = (1f - cursorHeightRatio);

    return cursorHeightRatio;
  }
  #endregion

  private void OnDrawGizmos()
  {
  }
  #region

  /// <summary>
  /// Turns the player's shot power into a velocity by dividing by the ball's mass, scales it for
  /// rough or bunker lies, and redraws the trail from the ball. An object tagged Ball must exist.
  /// </summary>
  public void UpdateTrail(bool isMarkerPosChangeImmediate)
  {
    GameObject ballObj = GameObject.FindWithTag("Ball");
    Rigidbody ballRigidbody = ballObj.GetComponent<Rigidbody>();
    if (player == null)
    {
      player = Singleton<StageFlowBase>.Instance.PlayerPlayer.player;
    }
    Vector3 vpower = player.CalcShotPower() / ballRigidbody.mass;

    float currentContactGroundMagnification = 1f;
    if (null != Singleton<StageFlowBase>.Instance.Ball)
    {
      if (Singleton<StageFlowBase>.Instance.Ball.GetCurrentContactGroundType() == Ground.Type.Rough)
      {
        currentContactGroundMagnification = Singleton<StageFlowBase>.Instance.RoughShotRate;
      }
      else if (Singleton<StageFlowBase>.Instance.Ball.GetCurrentContactGroundType() == Ground.Type.Bunker)
      {
        currentContactGroundMagnification = Singleton<StageFlowBase>.Instance.BunkerShotRate;
      }
    }
    vpower *= currentContactGroundMagnification;

    parabolaTrail.UpdateTrail(Singleton<StageFlowBase>.Instance.PlayerPlayer.ball.transform.position, vpower, player.transform.forward, player.transform.right, isMarkerPosChangeImmediate);
  }
  #endregion

  #region
  /// <summary>
  /// Ends a drag. After a camera-strip release the cursor goes back to the strip's inner edge, so
  /// the next press does not begin in a camera strip; after a power-zone release it stays where it
  /// is.
  /// </summary>
  private void LeaveShotArea()
  {
    lerpTimer = 0f;
    repeatCount = 0;
    isUpdateOrbitTouch = false;
    if (lastTouchAreaType == TouchAreaType.CAMERA_AREA)
    {
      cursorSprite.position = returnPositionIfLeaveCameraArea;
    }
  }

  /// <summary>
  /// Locks in the shot. It hides the shot area and the trail, starts the meet GUI with the MISS
  /// level coefficient, and puts the cursor back at its default position. Clearing
  /// isUpdateOrbitTouch does not stop a running coroutine; it only lets a new press start one.
  /// </summary>
  public void OnShotButtonPressed()
  {
    player.Owner.shotflag = true;
    Singleton<InGameGUIManager>.Instance.SetVisibleShotArea(false, preJitCompileOnly);
    if (!preJitCompileOnly)
    {
      meetGui.gameObject.SetActive(true);
    }
    if (!Singleton<DebugManager>.Instance.DebugParams.DispDebugShotInfo)
    {
      if (Singleton<DebugManager>.Instance.DebugParams.DebugBlurSimulation)
      {
        Singleton<DependencyProc>.Instance.Debug_BlurParabolaTrail.gameObject.SetActive(false);
      }
      parabolaTrail.SetEnabled(false, preJitCompileOnly);
    }
    Singleton<IdleGuiManager>.Instance.OnShotButtonPressed(preJitCompileOnly);
    float power = player.MeetPowerCoefficient;
    Singleton<MeetGuiBehaviour>.Instance.shotFlag = true;
    player.MeetPowerCoefficient = Singleton<MeetGuiBehaviour>.Instance.GetMeetCoefficient(Singleton<StageFlowBase>.Instance.GetCurrentClubType() == Club.Type.Patter, MeetGuiBehaviour.MeetLevels.MISS, preJitCompileOnly);
    if (preJitCompileOnly)
    {
      player.MeetPowerCoefficient = power;
    }
    if (!preJitCompileOnly)
    {
      isUpdateOrbitTouch = false;
      cursorSprite.position = defaultCursorPosition;
    }
    meetGui.StartControl(preJitCompileOnly);
    preJitCompileOnly = false;
  }
  #endregion
  /// <summary>
  /// One-frame form of the drag logic, driven by a screen position the caller passes in. The
  /// trapezoid test runs on every call. There is no dead zone, no camera-control scaling and no
  /// Patter adjustment, and Ironpw takes the raw height.
  /// </summary>
  public void UpdateOrbitTouch_Tutorial(Vector3 posPoint)
  {
    isUpdateOrbitTouch = true;
    player = Singleton<StageFlowBase>.Instance.PlayerPlayer.player;

    BoxCollider area = shotAreaButton.GetComponent<BoxCollider>();

    Vector2 screenScale;
    screenScale.x = Screen.width / guiCamera.TargetResolution.x;
    screenScale.y = Screen.height / guiCamera.TargetResolution.y;

    bool flag = false;

    Transform cursor = cursorSprite;
    Vector3 touchCursorPos;
    touchCursorPos = default(Vector3);

    Vector3[] touches = new Vector3[1];
    for (int i = 0; i < touches.Length; i++)
    {
      touches[i] = cursor.position;
    }

    if (!Input.GetButton("Fire1"))
    {
      flag = true;
    }
    // posPoint is in screen pixels and is converted like the mouse position in the coroutine.
    touchCursorPos.x = posPoint.x / screenScale.x;
    touchCursorPos.y = posPoint.y / screenScale.y;
    touchCursorPos.x -= (Screen.width * 0.5f) / screenScale.x;
    touchCursorPos.y -= (Screen.height * 0.5f) / screenScale.y;

    for (int i = 0; i < 0; i++)
    {
      touches[i] = touches[i + 1];
    }
    touches[touches.Length - 1] = touchCursorPos;
    touchCursorPos = touches[0];

    bool containsCondition = ShotAreaGuiHelper.CursorIsInIsoscelesTrapezoid(area.bounds.extents, area.transform.position, touchCursorPos);
    if (!containsCondition)
    {
      isUpdateOrbitTouch = false;
      return;
    }

    Vector3 extents = area.bounds.extents;
    Vector3 minCursorToShotAreaVec = touchCursorPos - shotAreaButton.GetComponent<Collider>().bounds.center;

    Bottom = shotAreaButton.GetComponent<Collider>().bounds.center - new Vector3(0f, extents.y, 0f);
    Top = shotAreaButton.GetComponent<Collider>().bounds.center + new Vector3(0f, extents.y, 0f);

    if (Mathf.Abs(minCursorToShotAreaVec.y) > extents.y)
    {
      minCursorToShotAreaVec.y = ShotAreaGuiHelper.Normalize1d(minCursorToShotAreaVec.y) * extents.y;
    }
    touchCursorPos = shotAreaButton.GetComponent<Collider>().bounds.center + minCursorToShotAreaVec;
    float localCursorY = touchCursorPos.y - Bottom.y;
    float allHeight = extents.y * 2;
    HeightRatio = localCursorY / allHeight;

    HeightRatio = (1f - HeightRatio);

    float enableWidth = extents.x;
    float enableWidth2 = enableWidth * 0.65f;
    float en = Mathf.Lerp(enableWidth, enableWidth2, HeightRatio);
    if (Mathf.Abs(minCursorToShotAreaVec.x) > en)
    {
      minCursorToShotAreaVec.x = ShotAreaGuiHelper.Normalize1d(minCursorToShotAreaVec.x) * en;
    }

    touchCursorPos = shotAreaButton.GetComponent<Collider>().bounds.center + minCursorToShotAreaVec;
    touchCursorPos.z = cursor.position.z;
    cursor.position = touchCursorPos;

    if (previousCursorPos != touchCursorPos)
    {
      previousCursorPos = touchCursorPos;
      lerpTimer = 0f;
    }
    lerpTimer += lerpCoeff;
    if (lerpTimer > 1f)
    {
      lerpTimer = 1f;
    }

    wantedBallOrbit = Vector2.zero;
    wantedBaseRotateAngle = player.BaseRotateAngle;
    float ratio = minCursorToShotAreaVec.x / (en - 25f * shotAreaButton.gameObject.GetComponent<AutoScaleSpriteXY>().Scale.x);

    PlayerCamera camera = Singleton<StageFlowBase>.Instance.PlayerCamera;

    float idleCameraRotationSpeedDegree = this.idleCameraRotationSpeedDegree;
    if (Singleton<DebugManager>.Instance.DebugParams.DebugGuiEnabled && Singleton<DebugManager>.Instance.DebugParams.IdleCameraRotationSpeedDegree >= 0f)
      idleCameraRotationSpeedDegree = Singleton<DebugManager>.Instance.DebugParams.IdleCameraRotationSpeedDegree;

    if (Mathf.Abs(ratio) <= 1)
    {
      repeatCount = 0;
      lastTouchAreaType = TouchAreaType.SHOT_POWER_AREA;
      wantedBallOrbit.y = wantedBaseRotateAngle;
      wantedBallOrbit.y += ratio * idleCameraRotationSpeedDegree;
      camera.SetWantedAngle_StateWait(wantedBaseRotateAngle);
    }
    else
    {
      repeatCount++;
      lastTouchAreaType = TouchAreaType.CAMERA_AREA;
      returnPositionIfLeaveCameraArea = new Vector3(
        ShotAreaGuiHelper.Normalize1d(ratio) * (en - 25f * shotAreaButton.gameObject.GetComponent<AutoScaleSpriteXY>().Scale.x), touchCursorPos.y, defaultCursorPosition.z);

      float rate = ShotAreaGuiHelper.Normalize1d(ratio);
      float addDegree = repeatCount * repeatCoefficient;
      addDegree = Mathf.Min(addDegree, maxDegreeSpeed);
      float paramTmp = rate * addDegree;

      wantedBallOrbit.y = wantedBaseRotateAngle;
      wantedBallOrbit.y += rate * idleCameraRotationSpeedDegree;
      wantedBallOrbit.y += paramTmp;
      if (ratio >= 0f)
      {
        //toRight
        wantedBaseRotateAngle += idleCameraRotationSpeedDegree * Time.deltaTime;
      }
      else
      {
        //left
        wantedBaseRotateAngle -= idleCameraRotationSpeedDegree * Time.deltaTime;
      }

      wantedBaseRotateAngle += paramTmp;

      camera.SetWantedAngle_StateWait(wantedBaseRotateAngle);
      camera.NowState = PlayerCamera.State.Move;
    }
    currentBallOrbit.y += (wantedBallOrbit.y - currentBallOrbit.y) * lerpCoeff;
    currentBaseRotateAngle += (wantedBaseRotateAngle - currentBaseRotateAngle) * lerpCoeff;

    player.BallOrbit = currentBallOrbit;
    player.BaseRotateAngle = currentBaseRotateAngle;

    hr = 1f - HeightRatio;
    containsGorira = innerArea.Contains(hr);
    if (containsGorira)
    {
      hr = innerArea.Ratio(hr) * GetInnerScale() + InnerScaleMin();
    }
    else
    {
      // Here the offset itself drifts and is clamped so the window stays within [0, 1]. With inner
      // scale 0.4 the centre stops at 0.8 going up and at 0.2 going down.
      if (1f - HeightRatio >= 0.5f)
      {
        innerScaleCurrentOffset += INNER_SCALE_OFFSET_SPEED * Time.deltaTime;
        if (InnerScaleMax() > 1f)
        {
          innerScaleCurrentOffset = 1f - 0.5f * GetInnerScale();
        }
      }
      else
      {
        innerScaleCurrentOffset += -INNER_SCALE_OFFSET_SPEED * Time.deltaTime;
        if (InnerScaleMin() < 0f)
        {
          innerScaleCurrentOffset = 0f + 0.5f * GetInnerScale();
        }
      }
      hr = Mathf.Clamp(innerArea.Ratio(hr), 0f, 1f) * GetInnerScale() + InnerScaleMin();
    }

    float myHeightRatio = hr;
    if (Singleton<StageFlowBase>.Instance.GetCurrentClubType() != Club.Type.Patter && Singleton<StageFlowBase>.Instance.GetCurrentClubType() != Club.Type.Ironpw)
    {
      wantedShotPowerRate = myHeightRatio * (1f - MIN_SHOT_POWER_RATE) + MIN_SHOT_POWER_RATE;
    }
    else
    {
      wantedShotPowerRate = myHeightRatio;
    }

    player.UpdatePosition();

    if (Singleton<DebugManager>.Instance.DebugParams.DebugBlurSimulation)
    {
      Singleton<DependencyProc>.Instance.Debug_BlurParabolaTrail.gameObject.SetActive(!(Singleton<StageFlowBase>.Instance.PlayerPlayer.clubSelecter.CurrentClubType == Club.Type.Patter));
    }

    parabolaTrail.SetEnabled(true, false);

    // This call's orbit, angle and rate are already applied when a release resets the drag state.
    if (flag)
    {
      LeaveShotArea();
    }
  }
}
