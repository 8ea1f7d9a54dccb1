/*
 * Editor debug view for an assigned Animator: OnDrawGizmos draws a sphere two units above it while
 * layer 0 is in the state named wood_idle, plus blue and red spheres at the left and right foot
 * bones.
 */
using UnityEngine;

public class InverseKinematicsTestDriver : MonoBehaviour {

    public Animator anim;

	// Use this for initialization
	void Start () {


    }
	
	// Update is called once per frame
	void Update () {
	
	}


    void OnDrawGizmos()
    {
        var isWoodIdle = anim.GetCurrentAnimatorStateInfo(0).IsName("wood_idle");


        if (isWoodIdle) 
            Gizmos.DrawSphere(anim.gameObject.transform.position + Vector3.up * 2f, 0.5f);


        Gizmos.color = Color.blue;
        var bl = anim.GetBoneTransform(HumanBodyBones.LeftFoot);
        Gizmos.DrawSphere(bl.position, 0.2f);

        Gizmos.color = Color.red;
        var br = anim.GetBoneTransform(HumanBodyBones.RightFoot);
        Gizmos.DrawSphere(br.position, 0.2f);
    }
}
