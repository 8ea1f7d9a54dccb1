/// <summary>
/// 値を一定量ずつずらしながら返す（GUIの行の並べ方など）
/// </summary>
public class ValueOffsetter {
	private float value;
	private float offset;

	public ValueOffsetter(float start, float offset)
	{
		this.value = start;
		this.offset = offset;
	}

	// 今の値を返す（ずらさない）
	public float GetValue()
	{
		return value;
	}

	// 今の値を返し、次のためにoffset分ずらす
	public float GetValueAndOffset()
	{
		float current = value;
		value += offset;
		return current;
	}
}
