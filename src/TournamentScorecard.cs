/*
 * Fills a tournament scorecard for the three players of the current group, in either a pause view
 * or a result view. Start loads the course and cup names and calls changeItem, which picks one of
 * two sets of Text objects and canvases. OpenPause and OpenResult set which half of the course to
 * show and how many holes get scores, then call ChangeTab. ChangeTab relabels the headers and
 * calls SetScore, which reads ScoreManager's scores and the par table into one CareerScore row per
 * hole, plus a footer row and a total row. isInCourse, addViewScore and the *_Display references
 * are shared state; ChangeTab calls changeItem first, so the references are set before they are
 * read.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class TournamentScorecard : ScorecardBase {

	/// <summary>
	/// Holds per-hole score info and totals for the in and out halves separately.
	/// </summary>
	private struct CourseTotalScore
	{
		public PracticeScore.Info[] inCourse;
		public PracticeScore.Info[] outCourse;
		public PracticeScore.Info inCourseTotal;
		public PracticeScore.Info outCourseTotal;
	}

	/// <summary>
	/// One row per hole slot, filled in order by SetScore; when ContinuityHoleMax is 6, slots from
	/// the seventh on are hidden.
	/// </summary>
	[SerializeField] CareerScore[] tournamentScore;
	/// <summary>
	/// Row for the half being shown; Start moves it to BottomPosition for six-hole play.
	/// </summary>
	[SerializeField] CareerScore footerScore;
	/// <summary>
	/// Row that combines both halves.
	/// </summary>
	[SerializeField] CareerScore totalScore;
	/// <summary>
	/// Marker placed on the row whose hole index equals ContinuityHoleCount; hidden when no row
	/// matches.
	/// </summary>
	[SerializeField] GameObject nowHolePickUp;
	[SerializeField] tk2dSprite headerMain;
	[SerializeField] tk2dSprite headerRandom;
	[SerializeField] GameObject headerIn;
	[SerializeField] GameObject headerOut;
	[SerializeField] Text textIn;
	[SerializeField] Text textOut;
	[SerializeField] Text headerTextIn;
	[SerializeField] Text headerTextOut;
	[SerializeField] Text textIn_Random;
	[SerializeField] Text textOut_Random;
	[SerializeField] Text headerTextIn_Random;
	[SerializeField] Text headerTextOut_Random;
	/// <summary>
	/// The *_Display references point at either the 18H set or the _Random set, chosen by
	/// changeItem; ChangeTab and SetScore write text only through them.
	/// </summary>
	private Text textIn_Display;
	private Text textOut_Display;
	private Text headerTextIn_Display;
	private Text headerTextOut_Displaym;

	[SerializeField]
	private Text m_GoodPlayPointNum = null;

	[SerializeField] Text playerName1;
	[SerializeField] Text playerName2;
	[SerializeField] Text playerName3;
	[SerializeField] Text playerName1_Random;
	[SerializeField] Text playerName2_Random;
	[SerializeField] Text playerName3_Random;
	private Text playerName1_Display;
	private Text playerName2_Display;
	private Text playerName3_Display;
	[SerializeField] Text textFotterHole;
	[SerializeField] GameObject pauseObj;
	[SerializeField] GameObject resultObj;
	[SerializeField] AutoTextSetter courseNameText;
	[SerializeField] AutoTextSetter CupNameText;

	[SerializeField] GameObject itemCanvas_18H;
	[SerializeField] GameObject itemCanvas_Random;
	/// <summary>
	/// ChangeTab inverts this before using it, so OpenPause and OpenResult store the opposite of
	/// the half that ends up on screen.
	/// </summary>
	private bool isInCourse;

	// アウト：False
	// イン：True

	private int addViewScore = 0;
	/// <summary>
	/// Target position for footerScore in six-hole play, where SetScore hides the rows from the
	/// seventh slot on.
	/// </summary>
	[SerializeField] GameObject BottomPosition;

	// Use this for initialization
	void Start () {
		// The course name is keyed by course index and the course text path; the cup name is keyed
		// by tournament number.
		courseNameText.LoadText( Singleton<Game>.Instance.CurrentCourseIndex, Utility.GetCourseTextPath() );
		CupNameText.LoadText( Singleton<Game>.Instance.CurrentTournamentNo );
		changeItem();

		if(Singleton<Game>.Instance.ContinuityHoleMax == 6)
		{
			footerScore.transform.position = BottomPosition.transform.position;
		}
	}
	
	// Update is called once per frame
	void Update () {
	}

	void changeItem()
	{
		// Even tournament numbers other than 4 and 10 use the 18H set; odd numbers, 4 and 10 use
		// the Random set. For example, tournament 6 takes the first branch and tournament 4 the
		// second.
		if(Singleton<Game>.Instance.CurrentTournamentNo % 2 == 0 && Singleton<Game>.Instance.CurrentTournamentNo != 4 && Singleton<Game>.Instance.CurrentTournamentNo != 10)
		{
			playerName1_Display         = playerName1;
			playerName2_Display         = playerName2;
			playerName3_Display         = playerName3;
			textIn_Display              = textIn;
			textOut_Display             = textOut;
			headerTextIn_Display        = headerTextIn;
			headerTextOut_Displaym      = headerTextOut;

			itemCanvas_18H.SetActive( true  );
			itemCanvas_Random.SetActive( false );
		}
		else
		{
			playerName1_Display         = playerName1_Random;
			playerName2_Display         = playerName2_Random;
			playerName3_Display         = playerName3_Random;
			textIn_Display              = textIn_Random;
			textOut_Display             = textOut_Random;
			headerTextIn_Display        = headerTextIn_Random;
			headerTextOut_Displaym      = headerTextOut_Random;

			itemCanvas_18H.SetActive( false );
			itemCanvas_Random.SetActive( true );
			// Only this branch toggles the header sprites; the first branch leaves headerMain and
			// headerRandom as they are.
			headerRandom.gameObject.SetActive( true );
			headerMain.gameObject.SetActive( false );
		}
	}

	public override void OpenPause()
	{
		headerMain.gameObject.GetComponent<BoxCollider>().enabled = false;
		gameObject.SetActive( true );
		pauseObj.SetActive( true );
		resultObj.SetActive( false );
		Singleton<ScoreManager>.Instance.UpdateScore();
		// Stores the negation of StageData's answer for the current hole because ChangeTab inverts
		// it again. Tournaments 3, 4, 9, 10 and 11 force true here, which after the inversion
		// shows the out side.
		isInCourse = !Singleton<Game>.Instance.StageData.IsInCource( Singleton<Game>.Instance.CurrentHoleIndex);
		isInCourse = (Singleton<Game>.Instance.CurrentTournamentNo == 3 || Singleton<Game>.Instance.CurrentTournamentNo == 9 || Singleton<Game>.Instance.CurrentTournamentNo == 11 || Singleton<Game>.Instance.CurrentTournamentNo == 4 || Singleton<Game>.Instance.CurrentTournamentNo == 10)? true:isInCourse;

		// In the pause view, scores appear only for holes before ContinuityHoleCount.
		addViewScore = 0;
		ChangeTab();
	}

	public override void OpenResult()
	{
		headerMain.gameObject.GetComponent<BoxCollider>().enabled = false;
		gameObject.SetActive( true );
		pauseObj.SetActive( false );
		resultObj.SetActive( true );
		Singleton<ScoreManager>.Instance.UpdateScore();
		isInCourse = !Singleton<Game>.Instance.StageData.IsInCource( Singleton<Game>.Instance.CurrentHoleIndex );
		isInCourse = (Singleton<Game>.Instance.CurrentTournamentNo == 3 || Singleton<Game>.Instance.CurrentTournamentNo == 9 || Singleton<Game>.Instance.CurrentTournamentNo == 11 || Singleton<Game>.Instance.CurrentTournamentNo == 4 || Singleton<Game>.Instance.CurrentTournamentNo == 10)? true:isInCourse;
		// The result view scores one more hole. For example, with StartHoleIndex 0 and
		// ContinuityHoleCount 3, rows 0 to 3 get scores instead of rows 0 to 2.
		addViewScore = 1;
		ChangeTab();
	}

	public override void Close()
	{
		gameObject.SetActive( false );
	}


	/// <summary>
	/// Relabels the headers for the chosen side, then fills the rows; it must follow the isInCourse
	/// setup in OpenPause or OpenResult.
	/// </summary>
	private void ChangeTab()
	{
		changeItem();

		// From here on, true means the in side is displayed.
		isInCourse = !isInCourse;

		string[] courseNumber;
		// With a random hole kind the labels are empty, so the headers read only "Course" and the
		// footer hole text is blank.
		if ( Singleton<Game>.Instance.TournamentInfo.holeKind != Golf2Define.HoleKind.Random )
		{
			courseNumber = new string[ 2 ] { "Out", "In" };
		}
		else
		{
			courseNumber = new string[ 2 ] { string.Empty, string.Empty };
		}

		if(headerTextOut_Displaym)
			headerTextOut_Displaym.text = courseNumber[0] + "Course";
		if(headerTextIn_Display)
			headerTextIn_Display.text = courseNumber[1] + "Course";

		textFotterHole.text = courseNumber[isInCourse ? 1 : 0];
		// Builds the sprite name from the side, for example flame_tour_up_in.
		headerMain.SetSprite( "flame_tour_up_" + ( ( !isInCourse ) ? "out" : "in" ) );
		// The text of the displayed side turns black and the other side's text turns white.
		if(headerTextIn_Display)
			textIn_Display.color = isInCourse ? Color.black : Color.white;
		if(headerTextOut_Displaym)
			textOut_Display.color = isInCourse ? Color.white : Color.black;
		// When ContinuityHoleMax is at least HoleNum - 1, headerIn and headerOut switch with the
		// side, and headerIn is shown while the out side is displayed. Shorter play hides both and
		// shows only the current side's header text.
		if ( Singleton<Game>.Instance.ContinuityHoleMax >= Golf2Define.HoleNum - 1 )
		{
			headerIn.SetActive( !isInCourse );
			headerOut.SetActive( isInCourse );
		}
		else
		{
			headerIn.SetActive( false );
			headerOut.SetActive( false );
			if(headerTextIn_Display)
				headerTextIn_Display.gameObject.SetActive( isInCourse );
			if(headerTextOut_Displaym)
				headerTextOut_Displaym.gameObject.SetActive( !isInCourse );
		}

		SetScore( isInCourse );
	}

	/// <summary>
	/// Maps the current group to score-list positions, fills one row per hole slot, then writes the
	/// footer, the total and the player names.
	/// </summary>
	void SetScore(bool isInCourse)
	{
		int courseIndex = Singleton<Game>.Instance.CurrentCourseIndex;
		// Index of the first hole of the second half, for example 9 when HoleNum is 18.
		int datum = Golf2Define.HoleNum / 2;

		List<ScoreManager.ScoreInfo> score = Singleton<ScoreManager>.Instance.GetAllScore();

		int playerIndex1 = 0;
		int playerIndex2 = 0;
		int playerIndex3 = 0;

		int playerindex = 0;

		// Rounds PlayerOderIndex down to the first index of its group. For example, with
		// HoleMember 3, index 5 gives 3, so players 3, 4 and 5 are shown.
		int NowPlayerIndex = Singleton<Game>.Instance.PlayerOderIndex - (Singleton<Game>.Instance.PlayerOderIndex % Golf2Define.HoleMember);

		// A player who is not found keeps position 0, so the first score entry fills that slot.
		foreach ( ScoreManager.ScoreInfo s in score )
		{
			if ( s.playerIndex == ( NowPlayerIndex ) )
			{
				playerIndex1 = playerindex;
			}

			if ( s.playerIndex == ( NowPlayerIndex + 1 ))
			{
				playerIndex2 = playerindex;
			}
			if ( s.playerIndex == ( NowPlayerIndex + 2 ) )
			{
				playerIndex3 = playerindex;
			}
			playerindex++;
		}

		nowHolePickUp.SetActive( false );

		int par = 0;
		int num = 0;
		int holeNum = 0;

		// num is the hole index of the first row, and holeNum is the number used for labels in the
		// 18H layout. The in side starts both at datum, except that num starts at 0 when HoleNum
		// is not 18 and the tournament is neither 4 nor 10.
		if ( isInCourse )
		{
			if ( Golf2Define.HoleNum != 18 && Singleton<Game>.Instance.CurrentTournamentNo != 4 && Singleton<Game>.Instance.CurrentTournamentNo != 10 )
			{
				num = 0;
				holeNum = datum;
			}
			else
			{
				num = datum;
				holeNum = datum;
			}
		}
		else
		{
			num = 0;
		}

		// These overrides reset num to 0 for every even tournament, so num keeps datum only for an
		// odd tournament on the in side with HoleNum 18.
		if(Singleton<Game>.Instance.CurrentTournamentNo % 2 == 0 && Singleton<Game>.Instance.CurrentTournamentNo != 4 && Singleton<Game>.Instance.CurrentTournamentNo != 10 ) {
			num = 0;
		}
		else if(Singleton<Game>.Instance.CurrentTournamentNo == 4)
		{
			num = 0;
		}
		else if(Singleton<Game>.Instance.CurrentTournamentNo == 10)
		{
			num = 0;
		}

		int i = 0;
		foreach ( CareerScore cs in tournamentScore )
		{
			// In six-hole play, slots from index 6 on are hidden without advancing num or holeNum.
			if ( Singleton<Game>.Instance.ContinuityHoleMax == 6 && i == 6 )
			{
				i++;
				cs.gameObject.SetActive( false );
				continue;
			}
			else if ( Singleton<Game>.Instance.ContinuityHoleMax == 6 && i >= 6 )
			{
				cs.gameObject.SetActive( false );
				i++;
				continue;
			}

			CareerScore.Info info = new CareerScore.Info();
			info.par = Utility.FindParTable().GetHolePar( courseIndex, Singleton<Game>.Instance.GetHoleNumber( num ) );
			// Sums par only over the rows that are filled; tournaments 3, 9 and 11 use this sum as
			// the footer and total par.
			par += info.par;

			// Only holes from StartHoleIndex up to, but not including, ContinuityHoleCount +
			// addViewScore get scores; other rows show par only.
			if ( num >= Singleton<Game>.Instance.StartHoleIndex && num < Singleton<Game>.Instance.ContinuityHoleCount + addViewScore )
			{
				int holeIndex = num - Singleton<Game>.Instance.StartHoleIndex;


				// The score list is indexed relative to StartHoleIndex, except in Practice mode,
				// where it is indexed by num directly.
				if(Singleton<Game>.Instance.GameMode == GameModes.Practice)
				{
					holeIndex = num;
				}


				// Score is stored relative to par, and stroke adds par back. For example, par 4
				// with score -1 gives stroke 3. Each player is checked against their own list
				// length, so a short list leaves that cell blank.
				if ( score[ playerIndex1 ].listScore.Count > holeIndex )
				{
					info.player1Score = score[ playerIndex1 ].listScore[ holeIndex ];
				}

				if ( score[ playerIndex2 ].listScore.Count > holeIndex )
				{
					info.player2Score = score[ playerIndex2 ].listScore[ holeIndex ];
				}
				if ( score[ playerIndex3 ].listScore.Count > holeIndex )
				{
					info.player3Score = score[ playerIndex3 ].listScore[ holeIndex ];
				}
				if ( score[ playerIndex1 ].listScore.Count > holeIndex )
				{
					info.player1Stroke = info.par + score[ playerIndex1 ].listScore[ holeIndex ];
				}

				if ( score[ playerIndex2 ].listScore.Count > holeIndex )
				{
					info.player2Stroke = info.par + score[ playerIndex2 ].listScore[ holeIndex ];
				}
				if ( score[ playerIndex3 ].listScore.Count > holeIndex )
				{
					info.player3Stroke = info.par + score[ playerIndex3 ].listScore[ holeIndex ];
				}
			}
			// The 18H layout numbers rows from holeNum + 1; other layouts use the game's hole
			// number for num, plus 1.
			if ( Singleton<Game>.Instance.CurrentTournamentNo % 2 == 0 && Singleton<Game>.Instance.CurrentTournamentNo != 4 && Singleton<Game>.Instance.CurrentTournamentNo != 10 )
			{
				cs.SetInfo( info, holeNum + 1 );
			}
			else
			{
				cs.SetInfo( info, Singleton<Game>.Instance.GetHoleNumber( num ) + 1 );
			}

			if ( num == Singleton<Game>.Instance.ContinuityHoleCount )
			{
				nowHolePickUp.SetActive( true );

				// The marker takes the row's local position, offset by 1 along z.
				nowHolePickUp.transform.localPosition = new Vector3( cs.transform.localPosition.x, cs.transform.localPosition.y, cs.transform.localPosition.z + 1  );
			}

			num++;
			holeNum++;
			i++;
		}
		int stroke1     = 0;
		int stroke2     = 0;
		int stroke3     = 0;
		int outstroke1  = 0;
		int outstroke2  = 0;
		int outstroke3  = 0;

		// Totals cover all ContinuityHoleMax holes, whichever side is shown. Player 1's list
		// length gates every player for a given hole, and entries equal to int.MaxValue are left
		// out.
		for ( int j = 0; j < Singleton<Game>.Instance.ContinuityHoleMax; j++ )
		{
			int holeIndex = j;

			// Holes before HoleNum / 2 go into the out totals and the rest into the in totals. In
			// tournaments 2 and 8, every hole goes into the in totals and outstroke stays 0.
			if ( score[ playerIndex1 ].listScore.Count > holeIndex )
			{
				// 本番の時にインとアウトを逆にしているので、ここでは判定を逆にしています。
				if ( holeIndex < Golf2Define.HoleNum / 2 && Singleton<Game>.Instance.CurrentTournamentNo != 8 && Singleton<Game>.Instance.CurrentTournamentNo != 2)
				{
					if ( score[ playerIndex1 ].listScore[ holeIndex ] != int.MaxValue )
					{
						outstroke1 += Utility.FindParTable().GetHolePar( courseIndex, Singleton<Game>.Instance.GetHoleNumber( holeIndex ) ) + score[ playerIndex1 ].listScore[ holeIndex ];
					}
					if ( score[ playerIndex2 ].listScore.Count > holeIndex && score[ playerIndex2 ].listScore[ holeIndex ] != int.MaxValue )
					{
						outstroke2 += Utility.FindParTable().GetHolePar( courseIndex, Singleton<Game>.Instance.GetHoleNumber( holeIndex ) ) + score[ playerIndex2 ].listScore[ holeIndex ];
					}
					if ( score[ playerIndex3 ].listScore.Count > holeIndex && score[ playerIndex3 ].listScore[ holeIndex ] != int.MaxValue )
					{
						outstroke3 += Utility.FindParTable().GetHolePar( courseIndex, Singleton<Game>.Instance.GetHoleNumber( holeIndex ) ) + score[ playerIndex3 ].listScore[ holeIndex ];
					}
				}
				else
				{
					if ( score[ playerIndex1 ].listScore[ holeIndex ] != int.MaxValue )
					{
						stroke1 += Utility.FindParTable().GetHolePar( courseIndex, Singleton<Game>.Instance.GetHoleNumber( holeIndex ) ) + score[ playerIndex1 ].listScore[ holeIndex ];
					}
					if ( score[ playerIndex2 ].listScore.Count > holeIndex && score[ playerIndex2 ].listScore[ holeIndex ] != int.MaxValue )
					{
						stroke2 += Utility.FindParTable().GetHolePar( courseIndex, Singleton<Game>.Instance.GetHoleNumber( holeIndex ) ) + score[ playerIndex2 ].listScore[ holeIndex ];
					}
					if ( score[ playerIndex3 ].listScore.Count > holeIndex && score[ playerIndex3 ].listScore[ holeIndex ] != int.MaxValue )
					{
						stroke3 += Utility.FindParTable().GetHolePar( courseIndex, Singleton<Game>.Instance.GetHoleNumber( holeIndex ) ) + score[ playerIndex3 ].listScore[ holeIndex ];
					}
				}
			}
		}

		CareerScore.Info info2 = new CareerScore.Info();
		// The footer pairs sumScore with the in strokes, or outSumScore with the out strokes.
		if ( isInCourse )
		{
			info2.player1Score  = score[ playerIndex1 ].sumScore;
			info2.player2Score  = score[ playerIndex2 ].sumScore;
			info2.player3Score  = score[ playerIndex3 ].sumScore;
			info2.player1Stroke = stroke1;
			info2.player2Stroke = stroke2;
			info2.player3Stroke = stroke3;
		}
		else
		{
			info2.player1Score  = score[ playerIndex1 ].outSumScore;
			info2.player2Score  = score[ playerIndex2 ].outSumScore;
			info2.player3Score  = score[ playerIndex3 ].outSumScore;
			info2.player1Stroke = outstroke1;
			info2.player2Stroke = outstroke2;
			info2.player3Stroke = outstroke3;
		}
		// Only tournaments 3, 9 and 11 set the footer par, using the summed row par; the others
		// leave par at its default.
		if ( Singleton<Game>.Instance.CurrentTournamentNo == 3 || Singleton<Game>.Instance.CurrentTournamentNo == 9 || Singleton<Game>.Instance.CurrentTournamentNo == 11)
		{
			info2.par = par;
		}

		footerScore.SetInfo( info2, 0 );

		CareerScore.Info info4 = new CareerScore.Info();

		// Playing all HoleNum holes gives twice ParSumHole9, and shorter play gives one
		// ParSumHole9; tournaments 3, 9 and 11 then replace this with the summed row par.
		if ( Singleton<Game>.Instance.ContinuityHoleMax == Golf2Define.HoleNum )
		{
			info4.par = Golf2Define.ParSumHole9 * 2;
		}
		else
		{
			info4.par = Golf2Define.ParSumHole9;
		}

		if ( Singleton<Game>.Instance.CurrentTournamentNo == 3 || Singleton<Game>.Instance.CurrentTournamentNo == 9 || Singleton<Game>.Instance.CurrentTournamentNo == 11)
		{
			info4.par = par;
		}

		info4.player1Score = score[ playerIndex1 ].sumScore;
		info4.player2Score = score[ playerIndex2 ].sumScore;
		info4.player3Score = score[ playerIndex3 ].sumScore;
		// Total strokes combine the in and out sums for each player.
		info4.player1Stroke = stroke1 + outstroke1;
		info4.player2Stroke = stroke2 + outstroke2;
		info4.player3Stroke = stroke3 + outstroke3;

		totalScore.SetInfo( info4, 0 );
		// Names are written to whichever Text set changeItem selected.
		playerName1_Display.text = score[playerIndex1].playerName;
		playerName2_Display.text = score[playerIndex2].playerName;
		playerName3_Display.text = score[playerIndex3].playerName;
	}
}
