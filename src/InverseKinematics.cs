/*
 * Drives foot and head IK from the Animator's IK pass. On each OnAnimatorIK call with ikActive
 * set, it casts rays down onto ground-layer colliders under the foot bones and moves the foot
 * goals onto the hit heights, keeping each heel's animated height above the root. It aims each
 * foot from heel toward a ground point probed ahead of it. Rotation weights come from Animator
 * float parameters whose hashes Start caches, so Start must run before the IK pass. The chosen
 * goal positions are stored for OnDrawGizmos.
 */
using UnityEngine;

[RequireComponent(typeof(Animator))]
public class InverseKinematics : MonoBehaviour {
    protected Animator animator;
    /// <summary>
    /// OnAnimatorIK compares the FootIkControlType Animator float exactly against 1 and 2; any
    /// other value, DISABLED included, leaves both foot rotation weights at 0.
    /// </summary>
    public enum FootIkControlTypes
    {
        DISABLED = 0,
        WEIGHT_CURVE_FINE_CONTROL = 1,
        BOTH_ALWAYS = 2
    }
    /// <summary>
    /// Says how to get a heel-to-toe direction from a foot bone: boneKijunAxis and boneRotationAxis
    /// are in bone space, and GetHeelToToe turns the first about the second by
    /// rotationDifferenceDegrees.
    /// </summary>
    [System.Serializable]
    public struct FootForwardDirection
    {
        public Vector3 boneKijunAxis;
        public Vector3 boneRotationAxis;
        public float rotationDifferenceDegrees;
    }

    public bool ikActive = false;
    public Transform lookObj;
    [SerializeField]
    private FootForwardDirection footForwardDirection;


    /// <summary>
    /// These hold the last foot IK targets, kept so that OnDrawGizmos can show them; they stay at
    /// the origin until the first active IK pass.
    /// </summary>
    Vector3 useLHeelPos;
    Vector3 useRHeelPos;

    private int paramId_FootIkControlType;
    private int paramId_IkWeight_LFootRotation;
    private int paramId_IkWeight_RFootRotation;

	void Start () 
    {
        this.animator = GetComponent<Animator>();
        // Parameter names are hashed once here, and the IK pass reads the Animator through these
        // ids on every call.
        paramId_FootIkControlType = Animator.StringToHash(("FootIkControlType"));
        paramId_IkWeight_LFootRotation = Animator.StringToHash(("IkWeight_LFootRotation"));
        paramId_IkWeight_RFootRotation = Animator.StringToHash(("IkWeight_RFootRotation"));
    }

    public void SetFootForwardDirection(FootForwardDirection ffd)
    {
        footForwardDirection = ffd;
    }

    void OnDrawGizmos()
    {
        Gizmos.color = Color.blue;
        Gizmos.DrawSphere(this.transform.position, 0.1f);
        Gizmos.color = Color.green;
        Gizmos.DrawSphere(useLHeelPos, 0.1f);
        Gizmos.color = Color.red;
        Gizmos.DrawSphere(useRHeelPos, 0.1f);
    }

    void OnAnimatorIK()
    {
        if (animator) {
            if (ikActive) {

                if(lookObj != null) {
                    animator.SetLookAtWeight(1f);
                    animator.SetLookAtPosition(lookObj.position);
                }

                var goal_lhand = animator.GetBoneTransform(HumanBodyBones.RightFoot);
                var goal_rhand = animator.GetBoneTransform(HumanBodyBones.LeftFoot);

                // グローバル座標系でIKを行う
                Vector3 lheelPos = goal_lhand.position;
                Vector3 rheelPos = goal_rhand.position;
                // This is each heel's height above the object's root before IK. It is added back
                // on top of the ground hit so the heel keeps its animated lift, e.g. heel y 0.1
                // with root y 0 and ground hit at 0.5 gives a goal y of 0.6.
                float lHeightDiff = lheelPos.y - base.gameObject.transform.position.y;
                float rHeightDiff = rheelPos.y - base.gameObject.transform.position.y;

                RaycastHit hitL;
                // The ray starts 10 units above the bone so that ground higher than the foot is
                // still found. It hits only the ground layer mask; with no hit the heel keeps its
                // animated height.
                bool hitSomethingL = Physics.Raycast(goal_lhand.position + Vector3.up * 10f, Vector3.down, out hitL, Mathf.Infinity, Utility.GROUND_ONLY_LAYER_MASK);
                if (hitSomethingL) lheelPos.y = hitL.point.y;


                RaycastHit hitR;
                bool hitSomethingR = Physics.Raycast(goal_rhand.position + Vector3.up * 10f, Vector3.down, out hitR, Mathf.Infinity, Utility.GROUND_ONLY_LAYER_MASK);
                if (hitSomethingR) rheelPos.y = hitR.point.y;


                Quaternion lFootRotation = GetFootRotation(lheelPos, GetHeelToToe(goal_lhand), hitL.normal);
                Quaternion rFootRotation = GetFootRotation(rheelPos, GetHeelToToe(goal_rhand), hitR.normal);


                float weightR = 0;
                float weightL = 0;
                // Rotation weights follow the mode read here, while the position weights below are
                // always 1 whenever ikActive is set.
                float switchingValue = animator.GetFloat(paramId_FootIkControlType);
                if (switchingValue == (int)FootIkControlTypes.WEIGHT_CURVE_FINE_CONTROL)
                {
                    weightR = animator.GetFloat(paramId_IkWeight_LFootRotation);
                    weightL = animator.GetFloat(paramId_IkWeight_RFootRotation);
                }
                else if (switchingValue == (int)FootIkControlTypes.BOTH_ALWAYS)
                {
                    weightR = weightL = 1f;
                }




                useLHeelPos = rheelPos + Vector3.up * rHeightDiff;
                animator.SetIKPositionWeight(AvatarIKGoal.LeftFoot, 1f);
                animator.SetIKPosition(AvatarIKGoal.LeftFoot, useLHeelPos);
                useRHeelPos = lheelPos + Vector3.up * lHeightDiff;
                animator.SetIKPositionWeight(AvatarIKGoal.RightFoot, 1f);
                animator.SetIKPosition(AvatarIKGoal.RightFoot, useRHeelPos);
                animator.SetIKRotationWeight(AvatarIKGoal.LeftFoot, weightR);
                animator.SetIKRotation(AvatarIKGoal.LeftFoot, rFootRotation);
                animator.SetIKRotationWeight(AvatarIKGoal.RightFoot, weightL);
                animator.SetIKRotation(AvatarIKGoal.RightFoot, lFootRotation);


            } else {


                // With IK off, every goal weight is set to 0 on each pass, so the animation's own
                // pose plays unchanged.
                animator.SetIKPositionWeight(AvatarIKGoal.RightFoot, 0);
                animator.SetIKRotationWeight(AvatarIKGoal.RightFoot, 0);

                animator.SetIKPositionWeight(AvatarIKGoal.LeftFoot, 0);
                animator.SetIKRotationWeight(AvatarIKGoal.LeftFoot, 0);

                animator.SetLookAtWeight(0f);
            }
        }
    }


    /// <summary>
    /// Builds the foot's forward direction in world space. Both configured bone-space axes are
    /// turned by the bone's current rotation, then the reference axis is rotated by
    /// rotationDifferenceDegrees around the turned rotation axis; with a zero angle the result is
    /// just the world-space reference axis.
    /// </summary>
    Vector3 GetHeelToToe(Transform foot)
    {
        Quaternion foot2Heel =
            Quaternion.AngleAxis(footForwardDirection.rotationDifferenceDegrees, foot.transform.rotation * footForwardDirection.boneRotationAxis);
        Vector3 boneLocalKijun = (foot.transform.rotation * footForwardDirection.boneKijunAxis);

        Vector3 result = foot2Heel * boneLocalKijun;

        return result;
    }

    Quaternion GetFootRotation(Vector3 heelGroundPosition, Vector3 heelToToe, Vector3 heelGroundNormal)
    {
        // A probe 0.3 units along the heel-to-toe direction is dropped onto the ground the same
        // way as the heel. The foot then faces from heel to that point, with the heel's ground
        // normal as up; without a toe hit the probe keeps its unprojected height.
        Vector3 toeGroundPos = heelGroundPosition + heelToToe.normalized * 0.3f;

        RaycastHit hitToe;
        var hitSomethingToe = Physics.Raycast(toeGroundPos + Vector3.up * 10f, Vector3.down, out hitToe, Mathf.Infinity, Utility.GROUND_ONLY_LAYER_MASK);
        if (hitSomethingToe) toeGroundPos.y = hitToe.point.y;

        Quaternion standingFootRotation = Quaternion.LookRotation(toeGroundPos - heelGroundPosition, heelGroundNormal);

        return standingFootRotation;
    }

}
