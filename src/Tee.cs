/*
 * A tee placed just below the ball's start point; a tee shot knocks it away with a randomly turned
 * impulse and spin, and Reset_ puts it back and freezes it.
 */
using UnityEngine;

public class Tee : MonoBehaviour 
{
	[SerializeField]
	private float forceScale;
	private Vector3 startPosition;

	 public  bool teeflag = false;

	private void Awake()
	{
		// Detaching from the parent keeps the tee's world position independent of whatever it was
		// placed under.
		transform.parent = null;
	}

	public void SetTransform(Vector3 startPosition)
	{
		this.startPosition = startPosition;
		transform.position = startPosition + Vector3.down * 0.09f;
		transform.rotation = Quaternion.identity;
	}

	public void Reset_()
	{
		SetTransform(startPosition);
		var rigidbody = GetComponent<Rigidbody>();
		rigidbody.useGravity = false;
        teeflag=false;
		rigidbody.Sleep();
	}

	public void Stop()
	{
		var rigidbody = GetComponent<Rigidbody>();
		rigidbody.useGravity = false;
		rigidbody.Sleep();
	}

	public void OnTeeShot(Vector3 force)
	{
		var rigidbody = GetComponent<Rigidbody>();
		// useGravity serves as the already-struck flag, so further shots are ignored until Reset_
		// or Stop clears it.
		if (rigidbody.useGravity)
		{
			return;
		}
		teeflag = true;
		rigidbody.useGravity = true;
		// Turns the force by 0 to 40 degrees about the vertical axis while keeping its magnitude.
		var rot = Quaternion.AngleAxis(Random.Range(0.0f, 40.0f), Vector3.up);
		rigidbody.AddForce((rot * force).normalized * force.magnitude * forceScale, ForceMode.Impulse);
		rigidbody.inertiaTensor = Vector3.one * 0.000001f;
		rigidbody.AddTorque(force.normalized * force.magnitude * 20.0f, ForceMode.Impulse);

		//何かに触れた時用の空コライダーを追加
		if (base.gameObject.GetComponent<BoxCollider>() == null)
		{
			// Added only once: a box 0.03 wide, 0.06 tall and 0.03 deep.
			var col_ = base.gameObject.AddComponent<BoxCollider>();
			var col_s = col_.size;
			col_s.x=col_s.z=0.03f;
			col_s.y=0.06f;
			col_.size=col_s;
		}
	}
}
