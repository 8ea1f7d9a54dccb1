/*
 * Evaluates a Bezier curve whose control points are the world positions of the child transforms.
 * The positions are read on every call, so moving a child reshapes the curve. Update advances
 * Elapse, and the getters without arguments turn Elapse/duration into a position on the curve,
 * clamped to its end.
 */
using UnityEngine;

/// <summary>
/// 子の Transform を制御点とするベジェ曲線。
/// 有効な間は Elapse が進み、引数なしの GetPosition / GetDirection は Elapse / Duration の位置を返す。
/// </summary>
public class BezierCurveTransform : MonoBehaviour
{
	[SerializeField]
	private float duration = 5.0f;	// 曲線を端から端まで進む秒数

	public float Duration
	{
		get { return duration; }
	}

	public float Elapse { get; set; }

	void Update()
	{
		Elapse += Time.deltaTime;
	}

	public Vector3 GetPosition()
	{
		return GetPosition(CurrentRatio());
	}

	/// <summary>
	/// ratio (0～1) の位置。制御点は子の並び順。
	/// </summary>
	public Vector3 GetPosition(float ratio)
	{
		int count = transform.childCount;
		if (count == 0)
		{
			return transform.position;
		}
		Vector3[] points = new Vector3[count];
		for (int i = 0; i < count; i++)
		{
			points[i] = transform.GetChild(i).position;
		}
		return DeCasteljau(points, count, Mathf.Clamp01(ratio));
	}

	public Vector3 GetDirection()
	{
		return GetDirection(CurrentRatio());
	}

	/// <summary>
	/// ratio の位置での進行方向（単位ベクトル）。n 次ベジェの微分は差分点の n-1 次ベジェ。
	/// </summary>
	public Vector3 GetDirection(float ratio)
	{
		int count = transform.childCount;
		if (count < 2)
		{
			return transform.forward;
		}
		Vector3[] diffs = new Vector3[count - 1];
		for (int i = 0; i < count - 1; i++)
		{
			diffs[i] = transform.GetChild(i + 1).position - transform.GetChild(i).position;
		}
		Vector3 direction = DeCasteljau(diffs, count - 1, Mathf.Clamp01(ratio));
		// Control points that coincide can give a zero derivative, so forward is returned instead
		// of normalizing a zero vector.
		if (direction.sqrMagnitude <= 0.0f)
		{
			return transform.forward;
		}
		return direction.normalized;
	}

	/// <summary>
	/// A zero or negative duration puts the object at the end of the curve. Otherwise, for example,
	/// Elapse 2.5 with duration 5 gives a ratio of 0.5.
	/// </summary>
	private float CurrentRatio()
	{
		if (duration <= 0.0f)
		{
			return 1.0f;
		}
		return Elapse / duration;
	}

	private static Vector3 DeCasteljau(Vector3[] points, int count, float t)
	{
		// Reduces the array in place, one level per pass. With 3 points, pass n=2 lerps them down
		// to 2 and pass n=1 down to 1, which leaves the result in points[0]. The caller's array is
		// overwritten.
		for (int n = count - 1; n > 0; n--)
		{
			for (int i = 0; i < n; i++)
			{
				points[i] = Vector3.Lerp(points[i], points[i + 1], t);
			}
		}
		return points[0];
	}
}
