using UnityEngine;

public class ObjectTree : MonoBehaviour 
{

	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

	void OnTriggerEnter(Collider collider)
	{
		// Only the ball reacts; other colliders pass through the tree trigger.
		if (collider.gameObject.tag == "Ball")
		{
			collider.gameObject.GetComponent<Ball>().HitTree();
		}
	}

}
