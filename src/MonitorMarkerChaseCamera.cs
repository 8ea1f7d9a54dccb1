/*
 * Follows the bound marker each frame from a point set back, sideways and above, measured against
 * the player's facing. The camera aims slightly ahead of the marker along that facing.
 */
using UnityEngine;

public class MonitorMarkerChaseCamera : CameraBase
{
    #region Setting serialized fields

    [SerializeField]
    private float cameraPositionOffset_PlayerBackDirection;
    [SerializeField]
    private float cameraPositionOffset_PlayerRightDirection;
    [SerializeField]
    private float cameraPositionOffset_Y;

    [SerializeField]
    private float cameraLookAtOffset_PlayerForwardDirection;

    #endregion

    #region Detailed implementation

    private void LateUpdate()
    {
        Vector3 boundPosition = Singleton<IdleGuiManager>.Instance.OneBoundPosition;

        Transform player = Singleton<StageFlowBase>.Instance.PlayerPlayer.player.transform;


        // The offsets are applied to a struct copy of OneBoundPosition, so the look-at below reads
        // the unshifted marker position again.
        boundPosition += -player.forward  * this.cameraPositionOffset_PlayerBackDirection;
        boundPosition += player.right     * this.cameraPositionOffset_PlayerRightDirection;
        boundPosition.y += this.cameraPositionOffset_Y;

        this.transform.position = boundPosition;

        this.transform.LookAt(Singleton<IdleGuiManager>.Instance.OneBoundPosition + player.forward * this.cameraLookAtOffset_PlayerForwardDirection);
    }



    private void OnPreCull()
    {
        // Unity calls OnPreCull after LateUpdate and just before this camera culls, so the trail
        // sizes its marker from this frame's final camera position.
        Singleton<IdleGuiManager>.Instance.GetParabolaTrail().SetMarkerScale_MonitorMarkerCameraMode(this.transform.position);
    }



    #endregion
}
