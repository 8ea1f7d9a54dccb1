/// <summary>
/// ゲームモード
/// </summary>
public enum GameModes
{
	None,
	Menu,
	Practice,
	Career,
	MatchPlay,
	Tournament,
	Tutorial,
}
