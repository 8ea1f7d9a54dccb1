/*
 * Spins the marker about its local Y axis at MARKER_ROTATION_SPEED_DEGREE degrees per second,
 * scaled by Time.deltaTime.
 */
using UnityEngine;

public class Rotation : MonoBehaviour
{
	[SerializeField]
	private GameObject marker;
	[SerializeField]
	private float MARKER_ROTATION_SPEED_DEGREE;
	[SerializeField]
	private float shadowHeightOffset;

	private Vector3 markerPosition;

	void Start()
	{
		markerPosition = new Vector3( 0f, 0f, 0f );
	}

	void Update()
	{
		marker.transform.Rotate( new Vector3 ( 0, MARKER_ROTATION_SPEED_DEGREE * Time.deltaTime, 0 ) );
	}
}
