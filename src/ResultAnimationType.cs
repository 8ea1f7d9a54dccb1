/// <summary>
/// リザルトモーション（CustomizeScreen の ResultMotionName と同じ並び）
/// </summary>
public enum ResultAnimationType
{
	HAPPIEST,
	HAPPIER,
	HAPPY,
	BAD,
	MORTIFYING,
	WORSE,
}
