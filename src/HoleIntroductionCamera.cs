/*
 * Plays the hole introduction. On enable it finds the shared Bezier path object, rewinds it and
 * snaps the camera to the path start. Update follows the path while Elapse is within Duration,
 * then waits waitTime seconds and reports the end to StageFlowBase. OnSkipButtonPressed jumps to
 * the end and reports at once, and Update stays paused while StageFlowBase's waitFlag is set.
 */
using UnityEngine;

public class HoleIntroductionCamera : CameraBase {
    [SerializeField]
    private float waitTime = 0.0f;
    
    private float waitTimeElapse = 0.0f;

    private BezierCurveTransform bez;

    private bool endFlag;
        
    void OnEnable()
    {
        waitTimeElapse = 0.0f;

        //カメラの位置や角度はBezierCurveTransformから取得する。
        GameObject goBCT = GameObject.Find("HoleIntroductionCameraBezierCurveTransforms");
        if (goBCT != null)
        {
            bez = goBCT.GetComponent<BezierCurveTransform>();
        }
        // No null check follows, so the path object must exist when this camera is enabled.
        bez.enabled = true;
        bez.Elapse = 0.0f;
        transform.position = bez.GetPosition();
        transform.LookAt(transform.position + bez.GetDirection());

        // MemberIntroductionがtrueなら、ベジェ曲線のオブジェクトを非アクティブにし、ThisSideレイヤーを描画しない。
        if (Singleton<Game>.Instance.MemberIntroduction)
        {
            GameObject.Find("HoleIntroductionCameraBezierCurveTransforms").SetActive(false);
            // Clears only the ThisSide bit of the culling mask and leaves every other layer as it
            // was.
            GetComponent<Camera>().cullingMask &= ~(1 << LayerMask.NameToLayer("ThisSide"));
        }
    }

    void Awake()
    {
        endFlag = false;
    }

    void Update()
    {
        if (endFlag)
        {
            return;
        }

         if (Singleton<StageFlowBase>.Instance.waitFlag) {
                return;
         }

        // Elapse is not advanced in this class. This branch only reads the path's current pose.
        if (bez.Elapse <= bez.Duration)
        {
            transform.position = bez.GetPosition();
            transform.LookAt(transform.position + bez.GetDirection());
        }
        else
        {
            // カメラアニメーションが終わった後の待機時間処理
            waitTimeElapse += Time.deltaTime;
            // Once the wait is over, this calls OnEndHoleIntroduction, which deactivates this
            // camera, so it is called once.
            if (waitTimeElapse >= waitTime)
            {
                if (StageFlowBase.Instance != null) {
                        Debug.Log ("StageFlowBase.Instance.OnEndHoleIntroduction()通る");
                        StageFlowBase.Instance.OnEndHoleIntroduction ();
                } else {
                        Debug.Log ("StageFlowBase.Instance.OnEndHoleIntroduction()通らない");
                }
                
            }
            //-----------------
        }
    }

    void Start()
    {

    }

    /// <summary>
    /// この関数が呼ばれた時点でイントロ終了になる。
    /// </summary>
    public void OnSkipButtonPressed()
    {
        // Setting both timers to their end values and raising endFlag makes Update return early
        // afterward, so the end is reported only here and not again from the wait branch.
        bez.Elapse = bez.Duration;
        waitTimeElapse = waitTime;
        endFlag = true;
        Debug.Log("StageFlowBase.Instance.OnEndHoleIntroduction()通る");
        StageFlowBase.Instance.OnEndHoleIntroduction();
    }
}
