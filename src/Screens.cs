/// <summary>
/// メニューの画面（画面遷移履歴 ScreenTransitionInfo に積む）
/// </summary>
public enum Screens
{
	Invalid = -1,
	ApplicationStart,
	MainMenu,
	SinglePlay,
	CourseSelect,
	HoleSelect,
	Career,
	MatchPlay,
	TournamentSelect,
	Customize,
	Profile,
}
