/*
 * Keeps the camera orbiting the stage's goal position: it is placed mCameraDistance away at angle
 * mCameraRotation and mCameraHeight above, then aimed at the goal plus mLookAtOffset, recomputed
 * in Awake and every frame.
 */
using UnityEngine;

public class MatchPlayResultCamera : MonoBehaviour
{
	
	public float mCameraRotation;

	public float mCameraDistance    = 2.85f;
	public float mCameraHeight      = 1.22f;
	public Vector3 mLookAtOffset    = new Vector3(-0.33f, 0.9f, 0.0f);

    private const int MatchPlayNpcIndex = 1;  // MatchNormalMode.csのnpcIndexと合わせてください


	void Awake ()
	{
		cameraSetting ();
	}


	void Update ()
	{
		cameraSetting ();
	}


	void cameraSetting ()
	{
        Vector3 lookAt = Singleton<StageFlowBase>.Instance.GoalPosition;

		Vector3 cameraPosition;
		// Angle 0 puts the camera on the goal's +Z side; with the default distance, 90 degrees
		// puts it 2.85 units along +X.
		cameraPosition.x = lookAt.x + Mathf.Sin (mCameraRotation * Mathf.Deg2Rad) * mCameraDistance;
		cameraPosition.z = lookAt.z + Mathf.Cos (mCameraRotation * Mathf.Deg2Rad) * mCameraDistance;
		cameraPosition.y = lookAt.y + mCameraHeight;
        transform.position = cameraPosition;

        lookAt += mLookAtOffset;
		transform.LookAt (lookAt);
	}

}
