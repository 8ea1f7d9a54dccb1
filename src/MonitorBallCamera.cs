/*
 * Places and aims a camera for watching a ball in flight. SetPosition takes the shot's start and
 * end points and a sideways direction, and places the camera once per call. LateUpdate then turns
 * the camera toward Target every frame, unless there is no target or Owner reports IsGameOver or
 * IsOb.
 */
using UnityEngine;
using System.Collections;
using System;

public class MonitorBallCamera : CameraBase
{
    public PlayerKanrenMatomari Owner
    {
        get;
        set;
    }

    public Transform Target
    {
        get;
        set;
    }


    #region Setting serialized fields

    [SerializeField]
    private float changeBallCameraTime;

    [SerializeField]
    private float cameraPositionOffset_VelocityHorizontalForwardDirectionRatio;
    [SerializeField]
    private float cameraPositionOffset_PlayerRightDirection;
    [SerializeField]
    private float cameraPositionOffset_Y;

    #endregion

    private IEnumerator coroutine_StartMonitorBallCamera;

    #region Detailed implementation

    /// <summary>
    /// モニターボールカメラ用の注目対象にカメラを向ける。
    /// </summary>
    private void LateUpdate()
    {
        if (Target == null || Owner.IsGameOver || Owner.IsOb) return;

        transform.LookAt(Target.position);
    }

    /// <summary>
    /// ボールの軌道を元に、カメラの位置を 終点付近と中間地点 のどちらかに設定
    /// </summary>
    /// <param name="ballStartPosition"></param>
    /// <param name="ballEndPosition"></param>
    /// <param name="parabolaRight"></param>
	public void SetPosition(Vector3 ballStartPosition, Vector3 ballEndPosition, Vector3 parabolaRight)
	{
        Vector3 velocity = ballEndPosition - ballStartPosition;
        Vector3 velocityDir = velocity.normalized;

        // The int overload of Range excludes the upper bound, so each call picks the end view or
        // the midpoint view with even odds.
        bool isCameraPositionEnd = UnityEngine.Random.Range(0, 2) == 0 ? true : false;  // 0 or 1

		if (isCameraPositionEnd)
		{
			// The end view sits past the landing point by a fraction of the flight distance. For
			// example, a ratio of 0.2 over a 10-unit flight puts it 2 units beyond the end, before
			// the sideways and height offsets are added.
			Vector3 cameraPositionEnd = ballEndPosition + velocityDir * (velocity.magnitude * this.cameraPositionOffset_VelocityHorizontalForwardDirectionRatio) + parabolaRight * this.cameraPositionOffset_PlayerRightDirection;
            cameraPositionEnd.y += this.cameraPositionOffset_Y;
			this.transform.position = cameraPositionEnd;
		}
		else
		{
            // The midpoint view uses half of the start-to-end vector, so its only tunable offsets
            // are sideways and height.
            Vector3 cameraPositionStart = ballStartPosition + velocity * 0.5f + parabolaRight * this.cameraPositionOffset_PlayerRightDirection;
            cameraPositionStart.y += this.cameraPositionOffset_Y;
            this.transform.position = cameraPositionStart;
		}
	}

    #endregion

}
