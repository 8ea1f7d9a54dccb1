/*
 * Asset holding the two values behind BallCamera's on-green zoom: how many seconds it takes and
 * the distance it ends at. Both are set in the inspector and read-only in code.
 */
using UnityEngine;

/// <summary>
/// ボールカメラのグリーン上でのズームを調整しやすくする。
/// </summary>
public class BallCameraParams : ScriptableObject
{
    public float OnGreenZoomTime
    {
        get
        {
            return onGreenZoomTime;
        }
    }

    public float OnGreenZoomDistance
    {
        get
        {
            return onGreenZoomDistance;
        }
    }




    [SerializeField]
    private float onGreenZoomTime;
    [SerializeField]
    private float onGreenZoomDistance;
}
