/*
 * Routes requests to open and close scorecard and leader board panels to the panel that fits the
 * game mode read from Game. Each public method looks the panel up again through
 * GetCurrentScorecard or GetCurrentLeaderBoard, so the mode at call time decides which panel is
 * used. Opening one kind of panel closes the other first.
 */
using static Golf2Define;
using UnityEngine;

public class ScoreCardManager : Singleton<ScoreCardManager>
{
	[SerializeField] private PracticeScorecard practiceScorecard;
	[SerializeField] private CareerScorecard careerScorecard;
	[SerializeField] private MatchPlayScorecard matchPlayScorecard;
	[SerializeField] private TournamentScorecard tournamentScorecard;
	[SerializeField] private CTTHScoreCard nearPinScorecard;
	[SerializeField] private ParKeepScoreCard parKeepScorecard;

	[SerializeField] private LeaderBoard careerLeaderBoard;
	[SerializeField] private LeaderBoard matchPlayLeaderBoard;

	[SerializeField] private GameObject		m_helpobj;

	/// <summary>
	/// Unknown modes fall back to the practice scorecard.
	/// </summary>
	ScorecardBase GetCurrentScorecard()
	{
		switch (Singleton<Game>.Instance.GameMode)
		{
			case GameModes.Practice:
				return practiceScorecard;
			case GameModes.Career:
				return careerScorecard;
			case GameModes.MatchPlay:
				return matchPlayScorecard;
			case GameModes.Tournament:
				// The course type check comes before the game kind check, so a tournament on the
				// Num course type gets the par keep card whatever its game kind.
				if (Singleton<Game>.Instance.CurrentCourseType == CourseSelect.CourseTypes.Num)
				{
					return parKeepScorecard;
				}
				else if (Singleton<Game>.Instance.TournamentInfo.gameKind == GameKind.NearPin)
				{
					return nearPinScorecard;
				}
				return tournamentScorecard;
			default:
				return practiceScorecard;
		}
	}

	/// <summary>
	/// Both branches return the career leader board.
	/// </summary>
	LeaderBoard GetCurrentLeaderBoard()
	{
		switch (Singleton<Game>.Instance.GameMode)
		{
			case GameModes.Career:
				return careerLeaderBoard;
			default:
				return careerLeaderBoard;
		}
	}

	public void OpenScoreCardResult()
	{
		GetCurrentLeaderBoard().Close();
		if (Singleton<Game>.Instance.GameMode == GameModes.MatchPlay)
		{
			// Only match play builds the face display before the result card opens.
			Singleton<StageFlowBase>.Instance.CreateFace();
		}
		GetCurrentScorecard().OpenResult();
	}

	public void OpenScoreCardPause()
	{
		Singleton<SoundManager>.Instance.PlaySE("Decide");
		GetCurrentLeaderBoard().Close();
		GetCurrentScorecard().OpenPause();
	}

	public void Close()
	{
		GetCurrentScorecard().Close();
	}

	public void OpenLeaderBoardResult()
	{
		GetCurrentScorecard().Close();
		// Closing alone leaves the scorecard object active, so it is also deactivated before the
		// leader board opens.
		GetCurrentScorecard().gameObject.SetActive(false);
		// Scores are refreshed before opening so the board shows current values, and the previous
		// ranking is updated only after that.
		GetCurrentLeaderBoard().UpdateScore();
		GetCurrentLeaderBoard().OpenResult();
		Singleton<ScoreManager>.Instance.UpdatePreviousRanking();
	}

	public void OpenLeaderBoardPause()
	{
		Singleton<SoundManager>.Instance.PlaySE("Decide");
		GetCurrentScorecard().Close();
		GetCurrentScorecard().gameObject.SetActive(false);
		GetCurrentLeaderBoard().UpdateScore();
		GetCurrentLeaderBoard().OpenPause();
		Singleton<ScoreManager>.Instance.UpdatePreviousRanking();
	}

	public void CloseLeaderBoard()
	{
		GetCurrentLeaderBoard().Close();
	}

	public void CloseAll()
	{
		GetCurrentScorecard().Close();
		GetCurrentLeaderBoard().Close();
	}

	public void OpenHelp(){
		Singleton<SoundManager>.Instance.PlaySE ("Decide");
		m_helpobj.SetActive(true);
		// Hides this manager's own object while the help object is shown.
		this.gameObject.SetActive(false);
	}

}
