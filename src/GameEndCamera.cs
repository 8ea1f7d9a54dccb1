/*
 * Frames a target at the end of play. Starting at the target, it steps out along the target's yaw
 * plus an offset rotation and sets a height relative to the target. It then aims at a raised look
 * point shifted along the target's own axes, and finally backs off along the new view direction.
 * Offsets come from a CameraOffset passed to SetCameraOffset, and nothing moves until both target
 * and offset are set.
 */
using UnityEngine;

public class GameEndCamera : CameraBase
{
    /// <summary>
    /// カメラが注視するターゲット
    /// </summary>
    public Transform Target
    {
        set { mTarget = value; }
    }


    [System.Serializable]
    public class CameraOffset
    {
        /// <summary>
        /// Serialized for the inspector only; no code here reads it.
        /// </summary>
        [SerializeField]
        string name;


        [SerializeField]
        public float addHeight = 0.0f;
        [SerializeField]
        public float addRot = 0.0f;


        [SerializeField]
        public float addFar = 0.0f;
        [SerializeField]
        public Vector3 addLookAt;
    }

    [SerializeField]
    private float distance = 10.0f;
    [SerializeField]
    private float height = 5.0f;
    [SerializeField]
    private float lookHeight = 5.0f;

    private CameraOffset cameraOffset;
    private Transform mTarget = null;

    /// <summary>
    /// 呼ぶ前にnullチェックは必須。
    /// </summary>
    public void SetCameraOffset(CameraOffset co)
    {
        cameraOffset = co;
    }
    public void InnerUpdate()
    {
        if (mTarget == null || cameraOffset == null)
        {
            return;
        }


        Quaternion angQ = Quaternion.Euler(0, mTarget.transform.eulerAngles.y + cameraOffset.addRot, 0);

        transform.position = mTarget.position;

        // The offset is added, so with addRot 0 the camera sits in front of where the target
        // faces. Example: target yaw 180 and distance 10 put it at the target plus (0,0,-10)
        // before the height is set.
        transform.position += angQ * Vector3.forward * distance;

        // The height is set absolutely from the target's y, replacing whatever y the previous
        // steps left.
        float newHeight = mTarget.position.y + height + cameraOffset.addHeight;
        transform.position = new Vector3(transform.position.x, newHeight, transform.position.z);
        Vector3 targetPosition = mTarget.position;
        targetPosition.y += lookHeight;
        // The look-point offsets follow the target's own right, up and forward axes, so they turn
        // with the target.
        targetPosition += mTarget.transform.right.normalized * cameraOffset.addLookAt.x;
        targetPosition += mTarget.transform.up.normalized * cameraOffset.addLookAt.y;
        targetPosition += mTarget.transform.forward.normalized * cameraOffset.addLookAt.z;
        transform.LookAt(targetPosition);
        // Backing off after LookAt keeps the look point centred. Example: addFar 2 moves the
        // camera 2 units further away along its view line.
        transform.position += (-transform.forward * cameraOffset.addFar);
    }

    /// <summary>
    /// 毎フレームInnerUpdateを呼ぶ。
    /// </summary>
    void Update()
    {
        InnerUpdate();
    }
}
