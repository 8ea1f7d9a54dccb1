using UnityEngine;

/// <summary>
/// Vector2の拡張メソッド
/// </summary>
public static class Vector2Extensions {
	// 成分ごとにMathf.Approximatelyで比べ、どちらかが違えばtrue
	public static bool NotEqualsEx(this Vector2 self, Vector2 other)
	{
		return !(Mathf.Approximately(self.x, other.x) && Mathf.Approximately(self.y, other.y));
	}
}
