/*
 * Multiplies the integer impact point by a float coefficient and returns the scaled value.
 */
using UnityEngine;

public class ImpactAbilityPoint_HabaTyouseiTestYou : MonoBehaviour 
{
	public int impactAbilityPoint;
	public float coefficient;

	public float GetScaledImpactAbilityPoint()
	{
		var point = impactAbilityPoint * coefficient;
		return point;
	}
}
