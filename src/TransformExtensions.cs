using UnityEngine;

/// <summary>
/// Transformの成分を1つだけ書き換える拡張メソッド
/// </summary>
public static class TransformExtensions {
	// ワールド座標のXだけ変える
	public static void SetPositionX(this Transform self, float x)
	{
		// position returns a copy, so the changed vector must be assigned back.
		Vector3 pos = self.position;
		pos.x = x;
		self.position = pos;
	}

	// ワールド座標のYだけ変える
	public static void SetPositionY(this Transform self, float y)
	{
		Vector3 pos = self.position;
		pos.y = y;
		self.position = pos;
	}

	// ワールド座標のXに足す
	public static void AddPositionX(this Transform self, float x)
	{
		Vector3 pos = self.position;
		pos.x += x;
		self.position = pos;
	}

	// ローカルスケールのXだけ変える
	public static void SetLocalScaleX(this Transform self, float x)
	{
		Vector3 scale = self.localScale;
		scale.x = x;
		self.localScale = scale;
	}

	// ワールド回転(オイラー角)のYだけ変える
	public static void SetEulerAngleY(this Transform self, float y)
	{
		// X and Z are written back as read, so only the turn about Y changes.
		Vector3 angles = self.eulerAngles;
		angles.y = y;
		self.eulerAngles = angles;
	}

	// ローカルの位置・回転・スケールを写す
	public static void CopyFrom(this Transform self, Transform src)
	{
		// Local values are copied, so the world result differs when the parents differ.
		self.localPosition = src.localPosition;
		self.localRotation = src.localRotation;
		self.localScale = src.localScale;
	}
}
