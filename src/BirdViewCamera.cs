/*
 * Moves a camera along a Bezier path every frame. CameraControlGui supplies the current ratio, the
 * BezierCurveTransform maps it to a position and a direction, and the camera faces along that
 * direction. Both components are looked up once by GameObject name in Start. The snapshot fields
 * let callers poll for movement since their last Update* call.
 */
using UnityEngine;


/// <summary>
/// ベジェ曲線に沿って動くバードビューのカメラ。
/// </summary>
public class BirdViewCamera : CameraBase
{
    // Save the previous position to make sure it has changed
    private Vector3 _PosPrev;
    private Quaternion _RotPrev;

    #region CameraBase
    public override bool PositionHasChanged()
    {
        bool hasChanged = _PosPrev != transform.position;
        return hasChanged;
    }

    public override void UpdatePreviousPosition()
    {
        _PosPrev = transform.position;
    }

    public override bool RotationHasChanged()
    {
        bool hasChanged = _RotPrev != transform.rotation;
        return hasChanged;
    }

    public override void UpdatePreviousRotation()
    {
        _RotPrev = transform.rotation;
    }
    #endregion

    // Use this for initialization
    void Start()
    {
        // The same path object that HoleIntroductionCamera uses.
        GameObject goBCT = GameObject.Find("HoleIntroductionCameraBezierCurveTransforms");
        if (goBCT != null)
        {
            bez = goBCT.GetComponent<BezierCurveTransform>();
        }
        
        // CCGは楕円経路の関係でBirdViewでも必要。
        GameObject goCCG = GameObject.Find("CameraControlGui");
        if (goCCG != null)
        {
            ccg = goCCG.GetComponent<CameraControlGui>();
        }
    }

    /// <summary>
    /// タイミング的にLateUpdateが良いらしい。
    /// </summary>
    void LateUpdate()
    {
        // LateUpdate does not check for null, so both lookups in Start must have found their
        // objects.
        float ratio = ccg.GetRatio();
        transform.position = bez.GetPosition(ratio);
        // Looking at a point one step along the curve direction aims the camera along the path
        // instead of at a fixed point.
        transform.LookAt(transform.position + bez.GetDirection(ratio));
    }

    private BezierCurveTransform bez;
    private CameraControlGui ccg;
}
