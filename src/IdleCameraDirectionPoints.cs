/*
 * Holds the hole's turning points, taken from child objects and sorted by name. Idle aim uses the
 * first point that lies nearer the cup (horizontally) than the base position, falling back to the
 * cup. Initialize must run first; before that the list is empty and every query returns the cup.
 */
using UnityEngine;

/// <summary>
/// ドッグレッグのホールで、ティーからカップまでの曲がり角を子オブジェクトで並べたもの。
/// アイドル時のプレイヤーとカメラは、まだ越えていない最初の点を向く。
/// </summary>
public class IdleCameraDirectionPoints : MonoBehaviour
{
	private Transform[] points = new Transform[0];

	/// <summary>
	/// 子を名前順に並べて保持する。
	/// </summary>
	public void Initialize()
	{
		points = new Transform[transform.childCount];
		for (int i = 0; i < points.Length; i++)
		{
			points[i] = transform.GetChild(i);
		}
		// Ordinal comparison sorts by character code, so "P10" comes before "P2".
		System.Array.Sort(points, (a, b) => string.CompareOrdinal(a.name, b.name));
	}

	/// <summary>
	/// 最初の曲がり角。点が無いときはカップ。
	/// </summary>
	public Vector3 GetFirstTargetPoint()
	{
		if (points.Length == 0)
		{
			return Singleton<StageFlowBase>.Instance.GoalPosition;
		}
		return points[0].position;
	}

	/// <summary>
	/// basePosition から狙う点。ボールよりカップに近い最初の曲がり角、無ければカップ。
	/// </summary>
	public Vector3 GetCameraTargetPoint(Vector3 basePosition)
	{
		Vector3 goal = Singleton<StageFlowBase>.Instance.GoalPosition;
		float baseToGoal = HorizontalDistance(basePosition, goal);
		for (int i = 0; i < points.Length; i++)
		{
			Vector3 p = points[i].position;
			// 曲がり角より手前（カップから遠い）ならその角を狙う
			if (HorizontalDistance(p, goal) < baseToGoal && HorizontalDistance(p, basePosition) > 1.0f)
			{
				return p;
			}
		}
		return goal;
	}

	private static float HorizontalDistance(Vector3 a, Vector3 b)
	{
		a.y = 0.0f;
		b.y = 0.0f;
		return Vector3.Distance(a, b);
	}
}
