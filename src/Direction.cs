/// <summary>
/// ミート失敗時のスピン方向（0～3）
/// </summary>
public static class Direction
{
	public enum Value
	{
		LEFT,
		RIGHT,
		TOP,
		BOTTOM,
	}
}
