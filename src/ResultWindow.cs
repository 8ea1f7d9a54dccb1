/*
 * Fills in and shows the end-of-hole result panel for each game mode, using state read from the
 * Game, ScoreManager and StageFlowBase singletons. SetResult picks the mode's group of panel
 * objects through ResultDispOn and writes par, strokes, experience, coins, distances, rankings and
 * match-play outcomes into the counters. It also records whether a level-up or rank-up happened,
 * and Open reads those flags to decide what appears, so SetResult has to run before Open. While
 * the window is active, Update keeps animating the current-experience counter from the exp field
 * and the shared time value. SetPlayerRank and SetPracticeLast adjust the rank and practice panels
 * afterwards.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class ResultWindow : MonoBehaviour
{
	[SerializeField]
	private GameObject[] practiceResult;
	[SerializeField]
	private GameObject[] practiceLastResult;
	[SerializeField]
	private GameObject[] matchPlayResult;
	[SerializeField]
	private GameObject[] tournamentResult;
	[SerializeField]
	private GameObject[] careerResult;

	[SerializeField]
	private tk2dSprite[] starObj;

	[SerializeField]
	private GameObject normalTournamentScore;
	[SerializeField]
	private GameObject NearPiTournamentScoren;

	[SerializeField]
	private GameObject lvUpDialog;
	[SerializeField]
	private GameObject statusDialog;

	//ボタン類
	[SerializeField]
	private GameObject QuitButton;
	[SerializeField]
	private GameObject NextButton;
	[SerializeField]
	private GameObject OKButton;
	[SerializeField]
	private GameObject TextNext;
	[SerializeField]
	private GameObject TextQuit;
	[SerializeField]
	private GameObject nextRoundOpenObj;
	
	[SerializeField]
	private AutoTextSetter cupText;
	[SerializeField]
	private AutoTextSetter[] courseText;
	[SerializeField]
	private AutoTextSetter[] modeText;
	[SerializeField]
	private AutoTextSetter roundText;

	[SerializeField]
	private GameObject[] rankUpObj;
	[SerializeField]
	private tk2dSprite[] rankSprite;

	[SerializeField]
	private GameObject winObj;
	[SerializeField]
	private tk2dSprite winSprite;
	[SerializeField]
	private GameObject winEffect;
	
	[SerializeField]
	private UnityNumberCounter upDownNum;
	[SerializeField]
	private UnityNumberCounter upDownCountNum;
	[SerializeField]
	private AutoTextSetter holeUpDownText;
	[SerializeField]
	private AutoTextSetter totalUpDownText;
	[SerializeField]
	private AutoTextSetter victoryOrDefeatText;

	[SerializeField]
	private UnityNumberCounter[] parNum;
	[SerializeField]
	private UnityNumberCounter[] StrokeNum;
	[SerializeField]
	private UnityNumberCounter[] scoreNum;
	[SerializeField]
	private UnityNumberCounter[] sumParNum;
	[SerializeField]
	private UnityNumberCounter[] sumStrokeNum;
	[SerializeField]
	private UnityNumberCounter[] sumScoreNum;
	[SerializeField]
	private UnityNumberCounter[] goodPlayPointNum;
	[SerializeField]
	private UnityNumberCounter[] sumWinNum;
	[SerializeField]
	private UnityNumberCounter[] rewardNum;
	[SerializeField]
	private UnityNumberCounter[] nowExpNum;
	[SerializeField]
	private UnityNumberCounter[] getExpNum;
	[SerializeField]
	private UnityNumberCounter[] rankNum;
	[SerializeField]
	private UnityNumberCounter rankNumUnder100;
	[SerializeField]
	private Text rankText;
	[SerializeField]
	private Text rankTextUnder100;

	// NearPin
	[SerializeField]
	private UnityNumberCounter rankNumUnder100CTTH;
	[SerializeField]
	private Text rankTextCTTH;
	[SerializeField]
	private Text rankTextUnder100CTTH;
	
	[SerializeField]
	private UnityNumberCounter[] raundNum;
	[SerializeField]
	private UnityNumberCounter[] nowHoleNum;
	[SerializeField]
	private UnityNumberCounter[] maxHoleNum;
	[SerializeField]
	private UnityNumberCounter[] lvNum;
	[SerializeField]
	private UnityNumberCounter[] yardNum;
	[SerializeField]
	private UnityNumberCounter[] sumYardNum;
	[SerializeField]
	private UnityNumberCounter[] oneHallGoodPoint;
	[SerializeField]
	private UnityNumberCounter[] coinNum;
	
	[SerializeField]
	private Text nowRankText;
	[SerializeField]
	private Text sumScoreText;
	
	[SerializeField]
	private UnityNumberCounter popUpLv;
	[SerializeField]
	private UnityNumberCounter popUpSt;
	
	[SerializeField]
	private GameObject ExpGauge;
	
	/// <summary>
	/// Set by SetResult and read by Open to choose between the level-up dialog and the rank-up
	/// objects; within this class they are only ever set to true.
	/// </summary>
	private bool rankUpFlag = false;
	private bool LvUpFlag = false;
	private bool levelUpAnimationFlag = false;

	/// <summary>
	/// Interpolation progress shared by Update and SetResult. Update adds 0.05 per frame and clamps
	/// it at 1, so the experience animation finishes after 20 frames.
	/// </summary>
	private float time = 0.0f;
	/// <summary>
	/// Experience the animation starts from; the counter interpolates from this value toward
	/// PlayerData.WorkExp.
	/// </summary>
	public int exp = 0;

	void Start()
	{
		if( modeText != null )
		{
			foreach( var text in modeText )
			{
				if( text != null )
				{
					text.LoadText( 0, Utility.GetGameModeTextPath() );
				}
			}
		}
		if( courseText != null )
		{
			foreach( var text in courseText )
			{
				text.LoadText( Singleton<Game>.Instance.CurrentCourseIndex, Utility.GetCourseTextPath() );
			}
		}
		if( roundText != null )
		{
			roundText.LoadText( Singleton<Game>.Instance.CurrentNo ,Utility.GetCareerRoundTextPath() );
		}
		if( cupText != null )
		{
			cupText.LoadText( Singleton<Game>.Instance.CurrentNo, Utility.GetTournamentNamePath() );
		}
	}
	
	void Update()
	{
		// Clamping keeps Lerp at the target once time reaches 1 instead of overshooting it.
		time += 0.05f;
		if( time >= 1f )	time = 1f;
		// Shows only the gain so far added to the remainder of exp within the current 100-point
		// level. Example: exp 250, WorkExp 330, time 0.5 gives Lerp 290, gain 40, plus 50 is 90;
		// at time 1 the gain is 80, plus 50 is 130, wrapped to 30. Only one 100 is subtracted, so
		// the shown value stays below 100 only while the gain is under 100.
		var gainExp = (int)Mathf.Lerp ( exp, Singleton<Game>.Instance.PlayerData.WorkExp, time );
		gainExp -= exp;
		gainExp = exp%100 + gainExp;
		gainExp = ( gainExp < 100 )? ( gainExp ): ( gainExp -100 );
		SetNum( nowExpNum, gainExp );
	}
	
	/// <summary>
	/// Replaces the quit and next buttons and their captions with the single OK button.
	/// </summary>
	public void ChangeNextButton()
	{
		QuitButton.SetActive(false);
		NextButton.SetActive(false);
		TextNext.SetActive(false);
		TextQuit.SetActive(false);
		OKButton.SetActive(true);
	}

	/// <summary>
	/// Hides every mode's result objects first so that only the passed group ends up visible, then
	/// activates that group.
	/// </summary>
	private void ResultDispOn( GameObject[] dispObj )
	{
		if( practiceResult != null )
		{
			foreach( var g_iter in practiceResult )
			{
				g_iter.SetActive(false);
			}
		}
		if( practiceLastResult != null )
		{
			foreach( var g_iter in practiceLastResult )
			{
				g_iter.SetActive(false);
			}
		}
		if( matchPlayResult != null )
		{
			foreach( var g_iter in matchPlayResult )
			{
				g_iter.SetActive(false);
			}
		}
		if( tournamentResult != null )
		{
			foreach( var g_iter in tournamentResult )
			{
				g_iter.SetActive(false);
			}
		}
		if( tournamentResult != null )
		{
			foreach( var g_iter in careerResult )
			{
				g_iter.SetActive(false);
			}
		}
		
		if( dispObj != null )
		{
			foreach( var g_iter in dispObj )
			{
				g_iter.SetActive(true);
			}
		}
		
		// A four-entry tournament group has one entry hidden again: index 2 for near-pin events
		// and index 3 otherwise.
		if( Singleton<Game>.Instance.GameMode == GameModes.Tournament )
		{
			if( Singleton<Game>.Instance.TournamentInfo.gameKind == Golf2Define.GameKind.NearPin && dispObj.Length == 4 )
			{
				dispObj[2].SetActive(false);
			}
			else if( dispObj.Length == 4 )
			{
				dispObj[3].SetActive(false);
			}
		}
	}

	/// <summary>
	/// All SetNum overloads skip unassigned or destroyed counters through Unity's object-to-bool
	/// test, so gaps in an array are tolerated; the array itself must be non-null.
	/// </summary>
	private void SetNum( UnityNumberCounter[] numberCounterArray, int setNum )
	{
		foreach( var n_counter in numberCounterArray )
		{
			if( n_counter )	n_counter.SetNum( setNum );
		}
	}
	
	private void SetNum( UnityNumberCounter[] numberCounterArray, float setNum )
	{
		foreach( var n_counter in numberCounterArray )
		{
			if( n_counter )	n_counter.SetNum( setNum );
		}
	}
	private void SetNum( UnityNumberCounter[] numberCounterArray, float setNum, int decimalPlaces )
	{
		foreach( var n_counter in numberCounterArray )
		{
			if( n_counter )	n_counter.SetNum( setNum, decimalPlaces );
		}
	}

	private void SetNumText( UnityNumberCounter[] numberCounterArray, string setText )
	{
		foreach( var n_counter in numberCounterArray )
		{
			if( n_counter ) n_counter.SetText( setText );
		}
	}

	/// <summary>
	/// Unlike the counter helpers, this writes to every element without a check, so every Text in
	/// the array must be assigned.
	/// </summary>
	private void SetText( Text[] textArray, string setText )
	{
		foreach( var _text in textArray )
		{
			_text.text = setText;
		}
	}


	/// <summary>
	/// Fills every counter for the current mode from info and the game singletons and sets the
	/// flags that Open uses. isLvUp switches the level shown to the pending level and prepares the
	/// level-up popup; isFinalResult selects how a rank-up is detected.
	/// </summary>
	public void SetResult( ResultGUIManager.ResultInfo info, bool isLvUp, bool isFinalResult )
	{

		GameObject[] obj;
		// Any mode not listed falls back to the practice panels.
		switch( Singleton<Game>.Instance.GameMode )
		{
		case GameModes.Practice:
			obj = practiceResult;
			break;
		case GameModes.MatchPlay:
			obj = matchPlayResult;
			break;
		case GameModes.Tournament:
			obj = tournamentResult;
			break;
  		case GameModes.Career:
			obj = careerResult;
			break;
		default :
			obj = practiceResult;
			break;
		}
		ResultDispOn(obj); //モードによって処理

		// スコア等の表示
		int lv = Singleton<Game>.Instance.PlayerData.Lv;
		// During a level-up the displayed level comes from displayWorkLv rather than the stored
		// Lv.
		if(isLvUp)
		{
			lv = Singleton<Game>.Instance.PlayerData.displayWorkLv;
		}
		
		SetNum( parNum, info.strokeLimit ); //パー
		SetNum( StrokeNum, info.clearStroke ); //スコア
		SetNum( scoreNum, info.score ); //スコア
		SetNum( lvNum, lv ); //レベル
		
		// Same wrapped-gain formula as Update, so the counter starts at the value the animation is
		// currently at.
		var nExp = (int)Mathf.Lerp ( exp, Singleton<Game>.Instance.PlayerData.WorkExp, time );
		nExp -= exp;
		nExp = exp%100 + nExp;
		nExp = ( nExp < 100 )? ( nExp ): ( nExp -100 );
		SetNum( nowExpNum, nExp ); //現在の経験値
		
		SetNum( nowHoleNum, Singleton<Game>.Instance.CurrentHoleIndex + 1 ); //ホール番号
		SetNum( maxHoleNum, Singleton<Game>.Instance.ContinuityHoleMax ); //合計ホール数
		
		// Near-pin tournaments derive experience from this hole's good-play points alone; every
		// other case also passes the player's score.
		if( Singleton<Game>.Instance.GameMode == GameModes.Tournament 
			&& Singleton<Game>.Instance.TournamentInfo.gameKind == Golf2Define.GameKind.NearPin )
		{
			SetNum( getExpNum, Utility.FindRewardInfoDataTable().CalcExp_GoodPoint( Singleton<Game>.Instance.GoodPlayPointoneHole ) ); //ニアピン大会の場合
		}
		else
		{
			SetNum( getExpNum, Utility.FindRewardInfoDataTable().CalcExp( Singleton<StageFlowBase>.Instance.PlayerPlayer.score, Singleton<Game>.Instance.GoodPlayPointoneHole ) ); //総合経験値
		}
		
		SetNum( raundNum, Singleton<Game>.Instance.CurrentNo + 1 ); //ラウンド番号
		SetNum( goodPlayPointNum, Singleton<Game>.Instance.GoodPlayPoint ); //ファインプレー
		// This coin count uses the raw score and shot count, while rewardNum below uses the score
		// category and clearStroke.
		SetNum ( coinNum, Utility.FindRewardInfoDataTable().GetRewardCoin( Singleton<StageFlowBase>.Instance.PlayerPlayer.score, Singleton<StageFlowBase>.Instance.PlayerPlayer.ShotCount ) ); //獲得コイン
		
		this.ExpGauge.GetComponent<ExpGauge>().UpdateOne();
		
		//前回の順位を表示するか判定
		if( Singleton<Game>.Instance.GameMode == GameModes.Tournament )
		{
			// Tournament numbers 1 and 7 use the near-pin ranking panel, whose score is based on
			// distance.
			bool IsDispPrevRanking = false;
			if( Singleton<Game>.Instance.TournamentNum == 1 || Singleton<Game>.Instance.TournamentNum == 7 )
				IsDispPrevRanking = true;
			
			int rankingScore = 0;
			if( IsDispPrevRanking )
			{
				if( normalTournamentScore )
				{
					normalTournamentScore.SetActive(false);
					NearPiTournamentScoren.SetActive(true);
				}
				
				for( int i=0; i<rankNum.Length; ++i )
				{
					rankNum[i].gameObject.SetActive(true);
				}
				
				if( nowRankText != null )
					nowRankText.gameObject.SetActive(true);
				
				// A shorter total distance gives a higher score, and good-play points break ties.
				// Example: sumYard 12.34 gives 1000000 - 1234 = 998766, times 1000 = 998766000,
				// then the good-play points are added.
				rankingScore = 1000000 - (int)(info.sumYard * 100);
				rankingScore *= 1000;
				rankingScore += Singleton<Game>.Instance.GoodPlayPoint;
				
				int rank = 0;
				// The rank is the first of the 100 stored ranking entries that this score meets or
				// beats, counted from 1; if none match it stays 0.
				for( int i=0; i<100; ++i )
				{
					if( rankingScore >= Singleton<Game>.Instance.RankingNowTop100[i] )
					{
						rank = i + 1;
						break;
					}
				}
				// A rank of 0 means the score is outside the top 100, so the number is replaced by
				// a localized "under 100" label.
				if( rank == 0 )
				{
					for( int i=0; i<rankNum.Length; ++i )
					{
						rankNum[i].gameObject.SetActive(false);
					}
					rankTextCTTH.gameObject.SetActive(false);
					rankNumUnder100CTTH.gameObject.SetActive(true);
					rankTextUnder100CTTH.gameObject.SetActive(true);
					
					if( LanguageManager.Instance.inLanguage != SystemLanguage.Japanese )
					{
						rankNumUnder100CTTH.SetText("Under 100");
					}
					else
					{
						rankNumUnder100CTTH.SetText("100位以下");
					}
				}
				else
				{
					for( int i=0; i<rankNum.Length; ++i )
					{
						rankNum[i].gameObject.SetActive(true);
					}
					rankTextCTTH.gameObject.SetActive(true);
					rankNumUnder100CTTH.gameObject.SetActive(false);
					rankTextUnder100CTTH.gameObject.SetActive(false);
					
					// For ranks 1 and 2 the ScoreManager's player ranking is added on top of the
					// table position.
					if( rank <= 2 )
					{
						rank += Singleton<ScoreManager>.Instance.GetPlayerRanking();
					}
					
					SetNum( rankNum, rank );
				}
			}
			else if( Singleton<Game>.Instance.TournamentNum == 5 )
			{
				if( NearPiTournamentScoren )
				{
					NearPiTournamentScoren.SetActive(false);
				}
				
				// Tournament 5 ranks by holes played at par. The count is raised by one before the
				// last hole; that part is then multiplied by 100000 with good-play points added.
				// Example: 3 such holes mid-round gives 400000 + points.
				if( Singleton<Game>.Instance.IsLastHole() )
				{
					rankingScore = Singleton<Game>.Instance.ParKeepHoleCount;
				}
				else
				{
					rankingScore = Singleton<Game>.Instance.ParKeepHoleCount + 1;
				}
				rankingScore *= 100000;
				rankingScore += Singleton<Game>.Instance.GoodPlayPoint;
				
				int rank = 0;
				for( int i=0; i<100; ++i )
				{
					if( rankingScore >= Singleton<Game>.Instance.RankingNowTop100[i] )
					{
						rank = i + 1;
						break;
					}
				}
				if( rank == 0 )
				{
					for( int i=0; i<rankNum.Length; ++i )
					{
						rankNum[i].gameObject.SetActive(false);
					}
					rankText.gameObject.SetActive(false);
					rankNumUnder100.gameObject.SetActive(true);
					rankTextUnder100.gameObject.SetActive(true);
					
					if( LanguageManager.Instance.inLanguage != SystemLanguage.Japanese )
					{
						rankNumUnder100.SetText("Under 100");
					}
					else
					{
						rankNumUnder100.SetText("100位以下");
					}
				}
				else
				{
					for( int i=0; i<rankNum.Length; ++i )
					{
						rankNum[i].gameObject.SetActive(true);
					}
					rankText.gameObject.SetActive(true);
					rankNumUnder100.gameObject.SetActive(false);
					rankTextUnder100.gameObject.SetActive(false);
					
					if( rank <= 2 )
					{
						rank += Singleton<ScoreManager>.Instance.GetPlayerRanking();
					}
					
					SetNum( rankNum, rank );
				}
			}
			else
			{
				if( NearPiTournamentScoren )
				{
					NearPiTournamentScoren.SetActive(false);
				}
				// Other tournaments rank by total score against par. Example: a total of -2 gives
				// (100 + 2) * 1000 = 102000, plus good-play points.
				rankingScore = ( 100 - Singleton<Game>.Instance.GetHoleSumScore() );
				rankingScore *= 1000;
				rankingScore += Singleton<Game>.Instance.GoodPlayPoint;
				
				int rank = 0;
				for( int i=0; i<100; ++i )
				{
					if( rankingScore >= Singleton<Game>.Instance.RankingNowTop100[i] )
					{
						rank = i + 1;
						break;
					}
				}
				if( rank == 0 )
				{
					for( int i=0; i<rankNum.Length; ++i )
					{
						rankNum[i].gameObject.SetActive(false);
					}
					rankText.gameObject.SetActive(false);
					rankNumUnder100.gameObject.SetActive(true);
					rankTextUnder100.gameObject.SetActive(true);
					
					if( LanguageManager.Instance.inLanguage != SystemLanguage.Japanese )
					{
						rankNumUnder100.SetText("Under 100");
					}
					else
					{
						rankNumUnder100.SetText("100位以下");
					}
				}
				else
				{
					for( int i=0; i<rankNum.Length; ++i )
					{
						rankNum[i].gameObject.SetActive(true);
					}
					rankText.gameObject.SetActive(true);
					rankNumUnder100.gameObject.SetActive(false);
					rankTextUnder100.gameObject.SetActive(false);
					
					if( rank <= 2 )
					{
						rank += Singleton<ScoreManager>.Instance.GetPlayerRanking();
					}
					
					SetNum( rankNum, rank );
				}
			}
			
		}
		else
		{
			// Outside tournaments the displayed rank is the 0-based player ranking plus one.
			SetNum( rankNum, Singleton<ScoreManager>.Instance.GetPlayerRanking() +1 ); //順位
		}
		ComputeScore.Scores scores;
		// Maps the score relative to par to a reward category. Values outside -4..5 are treated as
		// PAR.
		if( info.score == ( -3 ) )		//	-3
			scores = ComputeScore.Scores.ALBATROSS;
		else if ( info.score == ( -4 ) )	//	-4
			scores = ComputeScore.Scores.ALBATROSS;
		else if ( info.score == ( -2 ) )	//	-2
			scores = ComputeScore.Scores.EAGLE;
		else if ( info.score == ( -1 ) )	//	-1
			scores = ComputeScore.Scores.BIRDIE;
		else if ( info.score == ( 0 ) )	//	0
			scores = ComputeScore.Scores.PAR;
		else if ( info.score == ( 1 ) )	//	1
			scores = ComputeScore.Scores.BOGEY;
		else if ( info.score == ( 2 ) )	//	2
			scores = ComputeScore.Scores.DOUBLE_BOGEY;
		else if ( info.score == ( 3 ) )	//	3
			scores = ComputeScore.Scores.TRIPLE_BOGEY;
		else if ( info.score == ( 4 ) )	//	4
			scores = ComputeScore.Scores.QUADRUPLE_BOGEY;
		else if ( info.score == ( 5 ) )	//	5
			scores = ComputeScore.Scores.QUINTUPLE_BOGEY;
		else
			scores = ComputeScore.Scores.PAR;

		// コイン計算を一か所に
		SetNum( rewardNum, Utility.FindRewardInfoDataTable().GetRewardCoin( scores, info.clearStroke ) ); //獲得コイン

		SetNum( sumWinNum, Singleton<Game>.Instance.MatchPlayData.WhatWins ); //マッチプレーの勝敗カウント
		
		int intParam = 2; //小数点以下の桁数
		// Distances of 1000 or more show one decimal place and smaller ones show two. Example:
		// 1234.5 gets one decimal and 987.65 gets two.
		if( info.yard * 100 >= 100000 )
			intParam = 1;
		SetNum( yardNum, info.yard, intParam ); //距離
		
		intParam = 2; //小数点以下の桁数
		if( info.sumYard * 100 >= 100000 )
			intParam = 1;
		SetNum( sumYardNum, info.sumYard, intParam ); //合計距離
		
		SetNum( oneHallGoodPoint, Singleton<Game>.Instance.GoodPlayPointoneHole ); //ファインプレー
		
		// マッチプレー用
		if( Singleton<Game>.Instance.GameMode == GameModes.MatchPlay )
		{
			// 直近のホールの勝敗差分
			if( upDownCountNum != null )
			{
				// The up/down count for the latest hole is shown as an absolute value; zero blanks
				// the counter instead of showing 0.
				var upNum = Mathf.Abs( Singleton<ScoreManager>.Instance.GetMatchPlayPlayerUpDown( 0,1 ) );
				if( upNum != 0 )
				{
					upDownCountNum.SetNum( Mathf.Abs( Singleton<ScoreManager>.Instance.GetMatchPlayPlayerUpDown( 0,1 ) ) );
				}
				else
				{
					upDownCountNum.SetText(string.Empty);
				}
			}
			
			// 直近のホールの勝敗テキストのインデックス
			var holeResult = Singleton<ScoreManager>.Instance.GetMatchPlayHoleResult( Singleton<Game>.Instance.ContinuityHoleCount );
			var playerResult = Singleton<ScoreManager>.Instance.GetMatchPlayResult();
			if( upDownNum != null )
			{
				// Set to 0 when the hole was drawn and 1 otherwise.
				if( holeResult == Golf2Define.MatchResult.Drow )
				{
					upDownNum.SetNum( 0 );
				}
				else
				{
					upDownNum.SetNum( 1 );
				}
			}
			
			// 直近のホールの勝敗テキスト
			if( victoryOrDefeatText != null )
			{
				victoryOrDefeatText.LoadText( (int)holeResult );
				
				// The colour is picked by the hole result's integer value, so that value must lie
				// between 0 and 2.
				var colors = new Color[]{ Color.yellow, ( Color.yellow+Color.green ) * 0.5f, Color.cyan };
				victoryOrDefeatText.SetTextColor( colors[ (int)holeResult ] );
			}
			
			// 総合の勝敗インデックス
			if( totalUpDownText != null )
			{
				totalUpDownText.LoadText( (int)playerResult );
			}
			
			// 直近のホールの勝敗
			if( holeUpDownText != null )
			{
				holeUpDownText.LoadText( (int)holeResult );
			}
		}
		
		int parSum = 0;
		int strokeSum = 0;
		var scoreArray = Singleton<Game>.Instance.GetHoleScoreArray();
		// Totals the pars and strokes over the holes in the run. scoreArray holds each hole's
		// score relative to par, so par is added back to get strokes, and int.MaxValue marks an
		// unplayed hole that contributes 0 strokes.
		for( int i = 0 ; i < Singleton<Game>.Instance.ContinuityHoleMax ; ++i )
		{	
			parSum += Utility.FindParTable().GetHolePar( Singleton<Game>.Instance.CurrentCourseIndex, Singleton<Game>.Instance.GetHoleNumber( i ) );
			int holePar = Utility.FindParTable().GetHolePar( Singleton<Game>.Instance.CurrentCourseIndex, Singleton<Game>.Instance.GetHoleNumber( i ) );
			strokeSum += scoreArray[i] != int.MaxValue ? scoreArray[i] + holePar : 0;
			
			// In tournament 5 the loop stops at the first unplayed hole, but that hole's par is
			// already in parSum. Example: pars 4, 3, 5 with scores +1, 0 and unplayed give parSum
			// 12 and strokeSum 8.
			if( scoreArray[i] == int.MaxValue && Singleton<Game>.Instance.CurrentTournamentNo == 5 )
				break;
		}
		
		SetNum( sumStrokeNum, strokeSum ); //トータルスコア
		SetNum( sumParNum, parSum ); //トータルパー
		// Tournament 5 relabels the total as a par-save count taken from the player instead of the
		// summed score.
		if( Singleton<Game>.Instance.CurrentTournamentNo == 5 )
		{
			sumScoreText.text = "Par Save";
			SetNum( sumScoreNum, Singleton<StageFlowBase>.Instance.PlayerPlayer.parSaveCount );
			
			if( NearPiTournamentScoren )
			{
				NearPiTournamentScoren.SetActive(false);
			}
		}
		else
		{
			SetNum( sumScoreNum, Singleton<Game>.Instance.GetHoleSumScore() ); //トータルスコア
		}
		
		
		//Lvアップポップアップを表示するか判定
		if(isLvUp)
		{
			// The popup shows the new level and the ability points gained. The level-up dialog is
			// then chained to the status dialog, which is initialised here so it is ready when the
			// popup hands over.
			popUpLv.SetNum(lv);
			popUpSt.SetNum(Singleton<Game>.Instance.PlayerData.workAddAbility);

			LvUpFlag = true;
			
			this.lvUpDialog.GetComponent<PopUpDual>().updateFlag = LvUpFlag;
			this.lvUpDialog.GetComponent<PopUpDual>().updateObjOne = this.statusDialog;
			this.statusDialog.GetComponent<StatusEditGui>().Init();
		}

		// At the final result, a rank-up is detected by TitleNameRankHelper.IsRankUp. Otherwise it
		// is detected when the stored title rank is below the rank implied by the virtual level.
		// Without a rank-up every rank-up object is hidden.
		if (isFinalResult)
		{
			foreach (GameObject r in rankUpObj) 
			{		
				if( TitleNameRankHelper.IsRankUp() )
				{
					rankUpFlag = true;
					int rank = (int)TitleNameRankHelper.GetRankUpRank();
					foreach(tk2dSprite sp in rankSprite)
					{
						// Swaps "00" in the current sprite name for the two-digit rank, e.g. rank
						// 3 gives "03". This works only while the name still contains "00".
						string num = sp.CurrentSprite.name.Replace("00",rank.ToString("D2"));
						sp.SetSprite(num);
					}
					// When a level-up popup exists, the rank-up objects are chained behind the
					// status dialog rather than shown directly by Open.
					if( LvUpFlag == true )
					{
						this.statusDialog.GetComponent<PopUpDual>().updateFlag = rankUpFlag;
						this.statusDialog.GetComponent<PopUpDual>().updateObj = rankUpObj;
					}
				}
				else
				{
					r.SetActive(false);
				}
			}
		}
		else
		{
			foreach (GameObject r in rankUpObj) 
			{
				if ( (int)Singleton<Game>.Instance.PlayerData.GetTitleRank() < (int)TitleNameRankHelper.GetVirtualLvRank() ) 
				{
					rankUpFlag = true;
					int rank = (int)TitleNameRankHelper.GetRankUpRank();
					foreach(tk2dSprite sp in rankSprite)
					{
						string num = sp.CurrentSprite.name.Replace("00",rank.ToString("D2"));
						sp.SetSprite(num);
					}
					if( LvUpFlag == true )
					{
						this.statusDialog.GetComponent<PopUpDual>().updateFlag = rankUpFlag;
						this.statusDialog.GetComponent<PopUpDual>().updateObj = rankUpObj;
					}
				}
				else
				{
					r.SetActive(false);
				}
			}
		}
		
		if ( Singleton<Game>.Instance.GameMode == GameModes.Practice ) 
		{
			// Star i is lit when the score is at or below starFrame[i]: the first star for +1 or
			// better, the second for par or better, the third for -1 or better. Example: par
			// lights two stars. The stars are read against these three thresholds in order.
			int[] starFrame = { 1 , 0 ,-1 };
			foreach(tk2dSprite s in starObj)
				s.gameObject.SetActive(false);
			int starLength = 0;
			foreach(tk2dSprite s in starObj)
			{
				s.gameObject.SetActive(true);
				if( info.score <= starFrame[starLength] )
				{
					s.SetSprite("star_icon00");
				}
				else
				{
					s.SetSprite("star_icon01");
				}
				starLength++;
			}
		}
		
		if ( Singleton<Game>.Instance.GameMode == GameModes.Career ) 
		{
			if( nextRoundOpenObj != null )
			{
				if( TitleNameRankHelper.IsRoundOpen() )
				{
					nextRoundOpenObj.SetActive(true);
				}
				else
				{
					nextRoundOpenObj.SetActive(false);
				}
			}
		}
		else if( Singleton<Game>.Instance.GameMode == GameModes.MatchPlay )
		{
			if( winObj != null )
			{
				if( Singleton<ScoreManager>.Instance.IsMatchPlayPlayerWin() )
				{
					// The win sprite is chosen by replacing "00" in its current name with 00 for a
					// win, 01 for a draw and 02 for a loss. Only a win turns on the effect.
					var winStr = winSprite.CurrentSprite.name.Replace("00",0.ToString("D2"));
					winSprite.SetSprite( winStr );
					winEffect.SetActive(true);
				}
				else if( Singleton<ScoreManager>.Instance.IsMatchPlayPlayerDraw() )
				{
					var drawStr = winSprite.CurrentSprite.name.Replace("00",1.ToString("D2"));
					winSprite.SetSprite( drawStr );
					winEffect.SetActive(false);
				}
				else
				{
					var loseStr = winSprite.CurrentSprite.name.Replace("00",2.ToString("D2"));
					winSprite.SetSprite( loseStr );
					winEffect.SetActive(false);
				}
			}
		}
	}
	
	public void SetPlayerRank( int rank )
	{
		// Uses the near-pin controls for tournaments 1 and 7 and the normal rank controls
		// otherwise, always showing the numeric rank. A positive rank argument shows
		// Game.PlayerRank, while zero or less shows "-".
		bool IsDispPrevRanking = false;
		if( Singleton<Game>.Instance.TournamentNum == 1 || Singleton<Game>.Instance.TournamentNum == 7 )
			IsDispPrevRanking = true;
		
		if( IsDispPrevRanking )
		{
			for( int i=0; i<rankNum.Length; ++i )
			{
				rankNum[i].gameObject.SetActive(true);
			}
			rankTextCTTH.gameObject.SetActive(true);
			rankNumUnder100CTTH.gameObject.SetActive(false);
			rankTextUnder100CTTH.gameObject.SetActive(false);
			
			if( rank > 0 ) //順位が取得できていなかったら表示しない
			{
				SetNum( rankNum, Singleton<Game>.Instance.PlayerRank ); //順位
			}
			else
			{
				SetNumText( rankNum, "-" );
			}
		}
		else
		{
			for( int i=0; i<rankNum.Length; ++i )
			{
				rankNum[i].gameObject.SetActive(true);
			}
			rankText.gameObject.SetActive(true);
			rankNumUnder100.gameObject.SetActive(false);
			rankTextUnder100.gameObject.SetActive(false);
			
			if( rank > 0 ) //順位が取得できていなかったら表示しない
			{
				SetNum( rankNum, Singleton<Game>.Instance.PlayerRank ); //順位
			}
			else
			{
				SetNumText( rankNum, "-" );
			}
		}
	}

	/// <summary>
	/// Switches the practice panel from the per-hole group to the last-result group.
	/// </summary>
	public void SetPracticeLast()
	{
		if( practiceResult != null )
		{
			foreach( var g_iter in practiceResult )
			{
				g_iter.SetActive(false);
			}
		}
		if( practiceLastResult != null )
		{
			foreach( var g_iter in practiceLastResult )
			{
				g_iter.SetActive(true);
			}
		}
	}

	/// <summary>
	/// Shows the window. If a level-up was recorded, the level-up dialog's PopUpDual opens and
	/// controls when the status and rank-up objects follow.
	/// </summary>
	public void Open()
	{
		this.gameObject.SetActive(true);
		
		if( this.LvUpFlag == true ) //Lv表示がある場合
		{
			this.lvUpDialog.GetComponent<PopUpDual>().Open(); //タイミングをＬｖポップアップのコンポーネントにまかせる
		}
		
		// With no level-up, a recorded rank-up is shown immediately.
		if( this.LvUpFlag == false && this.rankUpFlag == true ) //Lv表示がなく、ランク表示がある場合
		{
			foreach (GameObject r in rankUpObj) 
			{
				r.SetActive(true);
			}
		}
	}

	public void Close()
	{
		this.gameObject.SetActive(false);
	}
	
}
