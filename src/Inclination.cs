/*
 * Data holders that pair a particle effect with timings, and a point object listing them.
 */
using System.Collections.Generic;

using UnityEngine;

public class Inclination
{
	public float moveTime;
	
	public ParticleSystem inclination;
	public float overTime;
}

public class InclinationPoint
{
	public GameObject Point;
	public List<Inclination> inclinationPoint = new List<Inclination>();
}
