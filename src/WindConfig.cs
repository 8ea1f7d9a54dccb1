/*
 * Serializable wind data set in the Inspector. WindConfig holds one direction index with a speed
 * Range, and WindConfigRange holds candidate direction indices and speed levels that YardTable
 * draws from independently.
 */
using System;
using UnityEngine;


[System.Serializable]
public class WindConfig {
	[SerializeField]
	private int directionIndex;
	[SerializeField]
	private Range meterPerSecondRange;
	
	public int DirectionIndex {
		get { return directionIndex; }
	}
	
	public Range MeterPerSecondRange {
		get { return meterPerSecondRange; }
	}	
}

[System.Serializable]
public class WindConfigRange {
	[SerializeField]
	private int[] directionIndices;
	[SerializeField]
	private int[] speeds;
	
	public int[] DirectionIndices {
		get { return directionIndices; }
	}
	
	public int[] Speeds {
		get {return speeds; }
	}
}
