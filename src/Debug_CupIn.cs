/*
 * Tests transforms for cup objects, whose names contain null_cup_; Update does nothing.
 */
using UnityEngine;

public class Debug_CupIn : MonoBehaviour
{
	void Update()
	{
	}
	
	static bool ArgumentIsCup(Transform trans)
	{
		var result = trans.gameObject.name.Contains("null_cup_");
		return result;
	}
}
