/*
 * Loads control-point ratios on wake-up, allocates a same-sized points array, and exposes direct
 * repositioning.
 */
using UnityEngine;

public class BirdCamera : MonoBehaviour
{
	public Vector3[] pointsRatio;
	public Vector3[] points;

	void Awake()
	{
		pointsRatio = BirdCameraTest.ReadControlPointsRatioFile ();
		// Entries start as zero vectors, one per loaded ratio.
		points = new Vector3[pointsRatio.Length];
	}
	
	void Update()
	{
	}

	public void SetPosition(Vector3 position){
		transform.position = position;
	}
}
