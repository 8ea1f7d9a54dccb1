/// <summary>
/// 最終結果モーション（Player.StartFinalResult の Rank：0～3 が A、4～7 が B、8 以上が C）
/// </summary>
public static class FinalResult
{
	public enum ResultAnimeNumber
	{
		LOSE = 8,
	}
}
