/*
 * Serializable range types plus a singleton holding three tables of them. RangeF does float
 * containment tests and linear ratios, while Range and RangeTable carry plain int bounds for the
 * Unity inspector.
 */
using UnityEngine;

[System.Serializable]
public class RangeF
{
	public float min;
	public float max;
	public RangeF() { min = max = 0; }
	public RangeF(float min, float max)
	{
		this.min = min;
		this.max = max;
	}
	public bool Contains(float value)
	{
		bool contains = ((min <= value) && (value <= max));
		return contains;
	}
	/// <summary>
	/// Unclamped: with min 2 and max 6, a value of 3 gives 0.25, and values outside the range give
	/// results below 0 or above 1.
	/// </summary>
	public float Ratio(float value)
	{
		float value2 = value;

		float ratio = (value2 - min) / (max - min);
		return ratio;
	}
	public void Add(float value)
	{
		min += value;
		max += value;
	}
	public float Length()
	{
		float result = max - min;
		return result;
	}
}


[System.Serializable]
public class Range 
{
	public int min;
	public int max;
};
[System.Serializable]
public class RangeTable 
{
	public Range[] rangeTable;
};

/// <summary>
/// スイング中に使用するぶれ補正据え置き時間表
/// </summary>
[System.Serializable]
public class BlurHoseiTable : Singleton<BlurHoseiTable> 
{
	public RangeTable LiftBlurHosei;        // 上
	public RangeTable BackSpinBackBlurHosei;// 中～バック
	public RangeTable BackSpinTopBlurHosei; // 下～下

	// Use this for initialization
void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
};
