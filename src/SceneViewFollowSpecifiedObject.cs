/*
 * Stores an object name in an asset; Start and Update are empty.
 */
using UnityEngine;

public class SceneViewFollowSpecifiedObject : ScriptableObject
{
	void Start ()
	{
	
	}
	
	void Update ()
	{
	}


	[SerializeField]
	string objectName;
}
