/*
 * Abstract camera for ball-following cameras. It adds the owner and the transform to follow, and
 * requires a start and a stop method for the ball-camera sequence.
 */
using UnityEngine;

/// <summary>
/// BallCameraにスクリプト変数渡したいときに継承させる。
/// </summary>
public abstract class BallCameraBase : CameraBase
{
    public PlayerKanrenMatomari Owner { get; set; }
    public Transform Target { get; set; }

    /// <summary>
    /// オーバーライドによって各クラスに合った処理を作る。
    /// </summary>
    public abstract void StartStartBallCamera(bool isPutter, PlayerKanrenMatomari owner);
    public abstract void StopStartBallCamera();
}
