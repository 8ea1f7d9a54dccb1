/*
 * Plays the Wood sound effect whenever a collider tagged Ball enters this trigger.
 */
using UnityEngine;

public class ObjectWood : MonoBehaviour 
{

	// Use this for initialization
	void Start () 
	{
	
	}
	
	void OnTriggerEnter(Collider collider)
	{
		if (collider.gameObject.tag == "Ball")
		{
			Singleton<SoundManager>.Instance.PlaySE("Wood");
        }
	}

}
