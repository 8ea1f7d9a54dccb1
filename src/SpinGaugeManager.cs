/*
 * Moves a spin cursor that is dragged inside a circular gauge and turns its offset from the gauge
 * centre into a spin ratio. It also picks a random per-shot spin that is adjusted for ground
 * slope. A press on the tk2d button starts the UpdateSpinGauge coroutine. Each frame it reads the
 * touch or mouse, moves the cursor, clamps it to the circle, snaps it to the centre when close,
 * and stores the target ratio. It stops when input is released. Interpolation eases the displayed
 * ratio toward that target. UiSpinHasChanged and UpdatePreviousUiSpinRatio form a change check.
 * Debug flags can zero each spin source separately.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;

// スピン量算出に関するクラス
public class SpinGaugeManager : Singleton<SpinGaugeManager>
{
    /// <summary>
    /// Used both to start and to stop the coroutine, so it must match the UpdateSpinGauge method
    /// name.
    /// </summary>
    private const string COROUTINE_NAME = "UpdateSpinGauge";

    [SerializeField]
    private tk2dButton spinGaugeAreaButton; // インパクトエリアのボタン

    [SerializeField]
    private Transform spinCursorTransform;  // インパクトエリアのカーソル座標

    [SerializeField]
    private RangeF absTumasakiSpinRange;       // つま先下がり・上がりで加えるスピンの範囲
    [SerializeField]
    private RangeF absHidariAsiSpinRange;      // 左足下がり・上がりで加えるスピンの範囲

    [SerializeField]
    private float tumasakiFlatApproxEpsilonMeter;       // フラットとして扱うつま先下がりについての判定範囲
    [SerializeField]
    private float hidariAsiFlatApproxEpsilonMeter;      // フラットとして扱う左足下がりについての判定範囲

    [SerializeField]
    private GameObject matomrari;  // 摩擦輪UIオブジェクト

    /// <summary>
    /// Wanted is written by dragging, Cur is eased toward it by Interpolation, and Prev is the
    /// snapshot used for change detection.
    /// </summary>
    private Vector2 _UiSpinRatioWanted = Vector2.zero;      // 補間して移動していくために、目標点を保持する変数
    private Vector2 _UiSpinRatioCur    = Vector2.zero;      //                               現在の移動点
    private Vector2 _UiSpinRatioPrev   = Vector2.zero;

    private Vector2 meetGaugeSpin; // 前回の回でミートゲージから計算した回転量

    // 補間用のパラメータ
    private float movementAmount;               // マウスが移動していないと判定するための移動量
    private bool  spinGaugeAreaButtonIsDown;    // インパクトエリアのボタンが押されたかどうか
    private Vector2 touchScale;                 // ボタンのサイズの調整用

    // 算出された２つのパラメータ
    private float   spinGaugeAreaRealRadius;
    private Vector2 spinRandomThisShot;         // このショットでランダムで加える回転量

    /// <summary>
    /// Gauge radius in native units. Every use multiplies it by touchScale.x to get the on-screen
    /// radius.
    /// </summary>
    private float RADIUS = 63.0f;


    #region モデル
    public void SetVisible(bool visible)
    {
        matomrari.SetActive(visible);
    }
    #region UI SPIN
    public bool UiSpinHasChanged()
    {
        // True when the eased ratio has moved since the last UpdatePreviousUiSpinRatio call. The
        // caller takes the snapshot after handling the change.
        bool changed = _UiSpinRatioCur.NotEqualsEx(_UiSpinRatioPrev);
        return changed;
    }
    public void UpdatePreviousUiSpinRatio()
    {
        _UiSpinRatioPrev = _UiSpinRatioCur;
    }
    #endregion
    #endregion


    #region 初期化
    public void InstanceInit() 
    {
    }
    #endregion

    public void SetMeetGaugeSpin(Vector2 meetGaugeSpin)
    {
        this.meetGaugeSpin = meetGaugeSpin;
    }

    public Vector2 GetMeetGaugeSpin()
    {
        // Returns zero only when debug mode and the meet-spin switch are both on. Otherwise it
        // returns the last value from SetMeetGaugeSpin.
        if (Singleton<DebugManager>.Instance.DebugParams.IsDebugMode && Singleton<DebugManager>.Instance.DebugParams.DisableMeetSpin)
        {
            return Vector2.zero;
        }
        return meetGaugeSpin;
    }

    public void Interpolation()
    {
        if (isActiveAndEnabled)
        {
            // Each call closes 41% of the remaining gap. From 0 toward 1 the value goes 0.41,
            // 0.652, 0.795 and so on, so it approaches the target but never lands on it exactly.
            // Nothing moves while the component is inactive.
            float interpolation = 0.41f;

            _UiSpinRatioCur += (_UiSpinRatioWanted - _UiSpinRatioCur) * interpolation;
        }
    }

    private void SetSpinGaugeAreaRealRadius(float realRadius)
    {
        // The move threshold is a tenth of the given radius. The drag code snaps the cursor to the
        // centre when it is within 0.9 of this threshold.
        movementAmount = realRadius / 10.0f;
    }

    private void Start()
    {
        // Each press on the gauge button goes to ButtonDownSpinGaugeArea.
        spinGaugeAreaButton.ButtonDownEvent += this.ButtonDownSpinGaugeArea;
        touchScale.Set(1, 1);

        // スピン用のボタンの座標を画像の座標に補正
        tk2dSprite trimmedSprite = spinGaugeAreaButton.GetComponent<tk2dSprite>();
        Bounds     untrimBounds = trimmedSprite.GetUntrimmedBounds();

        float boundsX   = untrimBounds.extents.x;
        Bounds trimBounds  = trimmedSprite.GetBounds();
        float boundsTrimX = trimBounds.extents.x;

        Debug.Log("____________________UNTRIM_BOUNDS_X__________________  = " + boundsX);
        Debug.Log("____________________BOUNDS_X__________________  = " + boundsTrimX);

        GameObject GUICamera = GameObject.Find("GUICamera");
        tk2dCamera viewCamera = GUICamera.GetComponent<tk2dCamera>();
        // Ratio of target to native resolution. For example, target 1280 over native 640 gives 2,
        // so the effective radius becomes 126.
        touchScale.x = viewCamera.TargetResolution.x / viewCamera.NativeResolution.x;
        touchScale.y = viewCamera.TargetResolution.y / viewCamera.NativeResolution.y;

        // 半径の初期設定
        ResetCursorTransform();
        // With scale 1 this is 63 / 10 = 6.3, so a cursor closer than 5.67 units to the centre
        // snaps to it.
        movementAmount = RADIUS * touchScale.x / 10;
    }

    public void ResetCursorTransform()
    {
        // Clearing all three ratios makes UiSpinHasChanged false and puts the cursor on the button
        // centre.
        _UiSpinRatioWanted = Vector2.zero;
        _UiSpinRatioCur    = Vector2.zero;
        _UiSpinRatioPrev   = Vector2.zero;

        // インパクトエリアのカーソル位置の初期化
        spinCursorTransform.SetPositionX(spinGaugeAreaButton.gameObject.transform.position.x);
        spinCursorTransform.SetPositionY(spinGaugeAreaButton.gameObject.transform.position.y);
    }

    /* 描画と同じ実行タイミングの時に呼ばれるコルーチン(タッチが無くなるまで) */
    private IEnumerator UpdateSpinGauge(tk2dButton source)
    {
        GameObject viewCameraObject = GameObject.Find("GUICamera");
        tk2dCamera viewCamera = viewCameraObject.GetComponent<tk2dCamera>();
        Vector2 resolutionScale = new Vector2();
        // Screen pixels per target-resolution unit. A 1920-pixel screen with a 960 target gives 2.
        resolutionScale.x = Screen.width / viewCamera.TargetResolution.x;
        resolutionScale.y = Screen.height / viewCamera.TargetResolution.y;

        touchScale.x = viewCamera.TargetResolution.x / viewCamera.NativeResolution.x;
        touchScale.y = viewCamera.TargetResolution.y / viewCamera.NativeResolution.y;

        // スクリーンサイズからワールド座標に変換する際に使用する変数
        Vector3 touchPosition = new Vector3();

        bool firstIntervalExecuted = false;
        int i = 0;

        while (true)
        {
            // プラットフォーム別のボタン入力処理を区別
            switch (Application.platform)
            {
                // iOS・Android
                case RuntimePlatform.IPhonePlayer:
                case RuntimePlatform.Android:
                    // タッチ数0の場合はスピンのエリア内をタップし続けていても処理を終了
                    if (Input.touchCount == 0)
                    {
                        LeaveSpinGaugeArea();
                        // LeaveSpinGaugeArea stops the coroutine by name, and yield break also
                        // ends this run right away.
                        yield break;
                    }
                    touchPosition.x = (Input.touches[0].position.x / resolutionScale.x);
                    touchPosition.y = (Input.touches[0].position.y / resolutionScale.y);

                    // 中心を0,0にしたスクリーンサイズからワールド座標に変換
                    touchPosition.x = (touchPosition.x - (Screen.width * 0.5f / resolutionScale.x));
                    touchPosition.y = (touchPosition.y - (Screen.height * 0.5f / resolutionScale.y));
                    break;
                // その他のプラットフォーム
                default:
                    // PCプラットフォーム
                    if (!Input.GetButton("Fire1"))
                    {
                        LeaveSpinGaugeArea();
                        yield break;
                    }
                    touchPosition.x = (Input.mousePosition.x / resolutionScale.x);
                    touchPosition.y = (Input.mousePosition.y / resolutionScale.y);

                    // 中心を0,0にしたスクリーンサイズからワールド座標に変換
                    touchPosition.x = (touchPosition.x - (Screen.width * 0.5f / resolutionScale.x));                   
                    touchPosition.y = (touchPosition.y - (Screen.height * 0.5f / resolutionScale.y));
                    break;
            }

            // 移動させるベクトルを算出
            Vector3 currentCursorPositionToTouchPosition = touchPosition - spinCursorTransform.position;
            currentCursorPositionToTouchPosition.z = 0.0f;

            Vector3 newSpritePosition = spinCursorTransform.position;

            bool spritePositionChangeEnabled;

            // 最初のフレームでスピン原点とタッチの原点が違う場合
            // 開始直後にスピンカーソルが大幅に移動することを防ぐ
            if (!firstIntervalExecuted)
            {
                spritePositionChangeEnabled = true;


                // The frame counter closes the first interval after 15 frames and then restarts.
                if(i == 15)
                {
                    firstIntervalExecuted = true;
                    i = 0;
                }
            }
            else
            {
                spritePositionChangeEnabled = true;
            }
                

            // インパクトエリア内でスピン移動
            newSpritePosition = spinCursorTransform.position + currentCursorPositionToTouchPosition;

            // 上記処理で算出した座標をスピンボタン円内にClamp
            newSpritePosition = ShotAreaGuiHelper.ClampCursorPositionCircle(spinGaugeAreaButton.transform.position, RADIUS * touchScale.x, newSpritePosition);

            // 中心点とのベクトル取りいて、差がわずかであれば、中心点へ強制的に持ってくる
            Vector3 newSpritePositionToAreaCenter = spinGaugeAreaButton.transform.position - newSpritePosition;
            newSpritePositionToAreaCenter.z = 0.0f;

            // １／１０の範囲内であれば増減処理中であっても強制
            if (spritePositionChangeEnabled)
            {
                // Near-centre positions are forced to exact centre, so a small drag leaves no
                // residual spin.
                if (newSpritePositionToAreaCenter.magnitude < movementAmount * 0.9f)
                {
                    newSpritePosition = spinGaugeAreaButton.transform.position;
                }
            }



            if (spritePositionChangeEnabled)
            {
                // スプライト位置の算出結果に代入（マウスでスピンをドラッグさせられるバージョン）
                Vector3 returnValue = newSpritePosition;
                // Keeps the cursor's own z so its draw depth does not change.
                returnValue.z = spinCursorTransform.position.z;
                spinCursorTransform.position = returnValue;         // 左下が0,0,0
            }

            // Only the target is set here, and Interpolation moves the displayed ratio toward it.
            _UiSpinRatioWanted = this.GetSpinRatio();


            // Waits one frame before reading input again.
            yield return 0;
            i++;
        }
    }

    public void ButtonDownSpinGaugeArea(tk2dButton source)
    {
        if (!spinGaugeAreaButtonIsDown)
        {
            // Started by name so LeaveSpinGaugeArea can stop it with the same constant.
            StartCoroutine(COROUTINE_NAME, source);
        }
    }

    private void LeaveSpinGaugeArea()
    {
        StopCoroutine(COROUTINE_NAME);
        spinGaugeAreaButtonIsDown = false;
    }


    

    // その打数内のランダムスピンを算出(この処理はタップの処理の中で行うのが適切であるため)
    public void DecideSpinRandomThisShot()
    {
        // X is drawn from the toe-slope range and y from the left-foot range. Both stay fixed
        // until this is called again.
        spinRandomThisShot.x = UnityEngine.Random.Range(absTumasakiSpinRange.min, absTumasakiSpinRange.max);
        spinRandomThisShot.y = UnityEngine.Random.Range(absHidariAsiSpinRange.min, absHidariAsiSpinRange.max);
    }

    // 地面の傾斜に合わせてスピンを逆回転させる操作
    public Vector2 GetGroundSlopeSpinRatio()
    {
        if (Singleton<DebugManager>.Instance.DebugParams.IsDebugMode && Singleton<DebugManager>.Instance.DebugParams.DisableGroundSpin)
        {
            return Vector2.zero;
        }

        // Starts from the per-shot random spin, so DecideSpinRandomThisShot must run before this.
        Vector2 spinRatio = spinRandomThisShot;

        // つま先上がり＆下がりのスピンを傾斜に合わせて反転
        Utility.TumasakiSagari tumasakiSagari = Utility.IsTumasakiSagari(tumasakiFlatApproxEpsilonMeter, Singleton<StageFlowBase>.Instance.PlayerPlayer.player.transform);
        // For toe-up the x sign flips, on flat ground x becomes zero, and any other case keeps it.
        switch (tumasakiSagari)
        {
            case Utility.TumasakiSagari.TumasakiAgari:
                spinRatio.x = (spinRatio.x * -1.0f);
                break;
            case Utility.TumasakiSagari.Flat:
                spinRatio.x = 0.0f;
                break;
            default:
                break;
        }



        // 左足上がり＆下がりのスピンを傾斜に合わせて反転
        Utility.HidariAsiAgari hidariAsiAgari = Utility.IsHidariAsiAgari(hidariAsiFlatApproxEpsilonMeter, Singleton<StageFlowBase>.Instance.PlayerPlayer.player.transform);
        // For left-foot-down the y sign flips, on flat ground y becomes zero, and any other case
        // keeps it.
        switch (hidariAsiAgari)
        {
            case Utility.HidariAsiAgari.HidariAsiSagari:
                spinRatio.y = (spinRatio.y * -1.0f);
                break;
            case Utility.HidariAsiAgari.Flat:
                spinRatio.y = 0.0f;
                break;
            default:
                break;
        }
        return spinRatio;
    }

    public Vector2 GetSpinRatio()
    {
        if (Singleton<DebugManager>.Instance.DebugParams.IsDebugMode && Singleton<DebugManager>.Instance.DebugParams.DisableIconSpin)
        {
            return Vector2.zero;
        }


        // Cursor offset from the gauge centre in world units. The z difference is dropped by the
        // Vector2 conversion.
        Vector2 ratio = spinCursorTransform.position - spinGaugeAreaButton.transform.position;
        float ___radius = RADIUS * touchScale.x;

        // Dividing by the scaled radius maps a clamped cursor into [-1, 1] per axis. For example,
        // offset (31.5, 0) with radius 63 gives (0.5, 0). A zero radius returns zero instead.
        if (___radius != 0)
        {
            ratio.x = ratio.x / ___radius;
            ratio.y = ratio.y / ___radius;
        }
        else
        {
            ratio = Vector2.zero;
        }
        return ratio;
    }

    public Vector2 GetCurSpinRatio()
    {
        return _UiSpinRatioCur;
    }

    private void OnGUI()
    {
        // 有効時以外は処理を行わない
        if (!Singleton<DebugManager>.Instance.DebugParams.DebugGuiEnabled || !Debug.isDebugBuild)
        {
            return;
        }

        Vector2 resolutionScale = Utility.GetResolutionScale();

        // Positions and sizes are given in a base layout and multiplied by the resolution scale.
        float X = 300 * resolutionScale.x;
        float Ytop = 280 * resolutionScale.y;
        float W = 128 * resolutionScale.x;
        float H = 15 * resolutionScale.y;

        GUIStyle leftAlignStyle = new GUIStyle();
        leftAlignStyle.fontSize = 19;
        leftAlignStyle.alignment = TextAnchor.MiddleLeft;

        GUIStyleState textBlack = new GUIStyleState();
        textBlack.textColor = Color.black;
        leftAlignStyle.normal = textBlack;

        ValueOffsetter YOffset = new ValueOffsetter(Ytop, 1.3f * H);

        // Shows the slope classifications that GetGroundSlopeSpinRatio uses for the player's
        // current transform.
        GUI.Label(new Rect(X, YOffset.GetValueAndOffset(), W, H), "つま先下がりか？: " + Utility.IsTumasakiSagari(tumasakiFlatApproxEpsilonMeter, Singleton<StageFlowBase>.Instance.PlayerPlayer.player.transform), leftAlignStyle);
        GUI.Label(new Rect(X, YOffset.GetValueAndOffset(), W, H), "左足上がりか？：" + Utility.IsHidariAsiAgari(hidariAsiFlatApproxEpsilonMeter, Singleton<StageFlowBase>.Instance.PlayerPlayer.player.transform), leftAlignStyle);
    }

    private void OnDrawGizmos()
    {
    }

    /* チュートリアル用メソッド */
    public void UpdateSpinGaugeTutorial(Vector3 nowPos)
    {
        // スクリーンサイズからワールド座標に変換するために必要な変数
        GameObject viewCameraObject = GameObject.Find("GUICamera");
        // The tutorial moves the cursor by one step toward the screen position nowPos, using the
        // same mapping as the drag coroutine.
        tk2dCamera viewCamera = viewCameraObject.GetComponent<tk2dCamera>();

        // 解像度ごとの表示の拡大率
        Vector2 resolutionScale = new Vector2();
        resolutionScale.x = Screen.width / viewCamera.TargetResolution.x;
        resolutionScale.y = Screen.height / viewCamera.TargetResolution.y;

        touchScale.x = viewCamera.TargetResolution.x / viewCamera.NativeResolution.x;
        touchScale.y = viewCamera.TargetResolution.y / viewCamera.NativeResolution.y;

        Vector3 touchPosition = new Vector3();

        bool firstIntervalExecuted = false;
        int i = 0;

        // The return at the end means the body runs once per call.
        while (true)
        {
            touchPosition.x = (nowPos.x / resolutionScale.x);
            touchPosition.y = (nowPos.y / resolutionScale.y);

            // スクリーンサイズからワールド座標に変換
            touchPosition.x = (touchPosition.x - (Screen.width * 0.5f / resolutionScale.x));                   // 中心を0,0
            touchPosition.y = (touchPosition.y - (Screen.height * 0.5f / resolutionScale.y));


            // 移動させるベクトルを算出
            Vector3 currentCursorPositionToTouchPosition = touchPosition - spinCursorTransform.position;

            currentCursorPositionToTouchPosition.z = 0.0f;

            Vector3 newSpritePosition = spinCursorTransform.position;

            bool spritePositionChangeEnabled;

            // 最初のフレームでスピン原点とタッチの原点が違う場合
            // 開始直後にスピンカーソルが大幅に移動することを防ぐ
            if (firstIntervalExecuted == false)
            {
                // i is 0 on every call, so this is true here and the cursor moves on each call.
                spritePositionChangeEnabled = ((i == 0) || (i == 15));

                if (i == 15)
                {
                    firstIntervalExecuted = true;
                    i = 0;
                }
            }
            else
            {
                spritePositionChangeEnabled = ((i % 8) == 0);
            }


            // インパクトエリア内でスピン移動
            if (spritePositionChangeEnabled)
            {
                newSpritePosition = spinCursorTransform.position + currentCursorPositionToTouchPosition;
            }

            // 上記処理で算出した座標をスピンボタン円内にClamp
            newSpritePosition = ShotAreaGuiHelper.ClampCursorPositionCircle(spinGaugeAreaButton.transform.position, RADIUS * touchScale.x, newSpritePosition);

            // 中心点とのベクトル取りいて、差がわずかであれば、中心点へ強制的に持ってくる
            Vector3 newSpritePositionToAreaCenter = spinGaugeAreaButton.transform.position - newSpritePosition;
            newSpritePositionToAreaCenter.z = 0.0f;

            // １／１０の範囲内であれば増減処理中であっても強制
            if (spritePositionChangeEnabled)
            {
                // Same centre snap as the drag path, using movementAmount.
                if (newSpritePositionToAreaCenter.magnitude < movementAmount * 0.9f)
                {
                    newSpritePosition = spinGaugeAreaButton.transform.position;
                }
            }



            if (spritePositionChangeEnabled)
            {
                // スプライト位置の算出結果に代入（マウスでスピンをドラッグさせられるバージョン）
                Vector3 returnValue = newSpritePosition;
                returnValue.z = spinCursorTransform.position.z;
                spinCursorTransform.position = returnValue;         // 左下が0,0,0
            }

            // Sets only the target ratio, and Interpolation eases the display toward it.
            _UiSpinRatioWanted = this.GetSpinRatio();
            return;
        }
    }
}
