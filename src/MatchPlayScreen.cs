/*
 * Sets up the match-play menu: on Awake it fills the 3- and 6-hole reward labels from the reward
 * table, picks a rank title sprite from the player's title rank, and shows win, loss and draw
 * counts and percentages in two parallel label sets. The match buttons hide this screen and open
 * the opponent screen with an NPC chosen by title rank, setting CurrentMatchNo to 0 or 1.
 * NowHoleMatch reopens the opponent screen with the NPC stored on Game and starts play at once.
 */
using UnityEngine;
using UnityEngine.UI;

public class MatchPlayScreen : MonoBehaviour {
	[SerializeField]
	private MatchPlayOpponentScreen matchPlayOpponentScreen;
	[SerializeField]
	private Text m_ParticipationCoin3Hole;
	[SerializeField]
	private Text m_ParticipationCoin6Hole;
	[SerializeField]
	private Text m_RankBonus3Hole;
	[SerializeField]
	private Text m_RankBonus6Hole;
	[SerializeField]
	private tk2dSprite m_RankTitle;
	[SerializeField]
	private Text m_WinningPercentage;
	[SerializeField]
	private Text m_HoleWinningPercentage;
	[SerializeField]
	private Text m_EnglishWinningPercentage;
	[SerializeField]
	private Text m_EnglishHoleWinningPercentage;
	[SerializeField]
	private Text m_WhatWins;
	[SerializeField]
	private Text m_WhatLoose;
	[SerializeField]
	private Text m_WhatDraw;
	[SerializeField]
	private Text m_EnglishWhatWins;
	[SerializeField]
	private Text m_EnglishWhatLoose;
	[SerializeField]
	private Text m_EnglishWhatDraw;

	[SerializeField]
	private OwnCompanyAdsCirculation adsCirculation;


	// Use this for initialization
	void Awake () {
		RewardInfoTable rewardInfo = Utility.FindRewardInfoDataTable ();
		m_ParticipationCoin3Hole.text = rewardInfo.GetMatchPlayRewardCoin (Golf2Define.HoleMatch3).ToString ();
		m_ParticipationCoin6Hole.text = rewardInfo.GetMatchPlayRewardCoin (Golf2Define.HoleMatch6).ToString ();
		m_RankBonus3Hole.text = rewardInfo.GetMatchPlayBonusCoin (Golf2Define.HoleMatch3).ToString ();
		m_RankBonus6Hole.text = rewardInfo.GetMatchPlayBonusCoin (Golf2Define.HoleMatch6).ToString ();

		string rankBase = "center_rank_";
		int titleRank = (int)Singleton<Game>.Instance.PlayerData.GetTitleRank ();
		// The rank is zero-padded to two digits, so rank 3 gives the sprite name
		// "center_rank_03_jp".
		rankBase +=titleRank.ToString("D2") + "_jp";
		m_RankTitle.SetSprite (rankBase);

		int wins = Singleton<Game>.Instance.MatchPlayData.WhatWins;
		// Losses are not stored but derived: 10 games with 6 wins and 1 draw gives 3 losses.
		int loose = Singleton<Game>.Instance.MatchPlayData.WhatGame - Singleton<Game>.Instance.MatchPlayData.WhatWins - Singleton<Game>.Instance.MatchPlayData.WhatDraws;
		int draws = Singleton<Game>.Instance.MatchPlayData.WhatDraws;

		// With zero games this float division gives NaN or infinity rather than throwing, so the
		// WhatGame checks below show "0" in its place.
		float winPercentage = ((float)wins / (float)Singleton<Game>.Instance.MatchPlayData.WhatGame) * 100.0f;
		float holeWinPercentage = ((float) Singleton<Game>.Instance.MatchPlayData.WhatHoleWins / (float) Singleton<Game>.Instance.MatchPlayData.WhatHole  )*100.0f;

		m_WhatWins.text = wins.ToString();
		m_WhatLoose.text = loose.ToString();
		m_WhatDraw.text = draws.ToString();

		m_EnglishWhatWins.text = wins.ToString();
		m_EnglishWhatLoose.text = loose.ToString();
		m_EnglishWhatDraw.text = draws.ToString();


		if (Singleton<Game>.Instance.MatchPlayData.WhatGame == 0) {
			m_WinningPercentage.text = "0";
			m_EnglishWinningPercentage.text = "0";
		} else {
			// 6 wins in 10 games gives 60, which "#0.0#" shows as "60.0", keeping one or two
			// decimals.
			m_WinningPercentage.text = winPercentage.ToString ("#0.0#");
			m_EnglishWinningPercentage.text = winPercentage.ToString ("#0.0#");
		}
		if (Singleton<Game>.Instance.MatchPlayData.WhatGame == 0) {
			m_HoleWinningPercentage.text = "0";
			m_EnglishHoleWinningPercentage.text = "0";
		} else {
			m_HoleWinningPercentage.text = holeWinPercentage.ToString ("#0.0#");
			m_EnglishHoleWinningPercentage.text = holeWinPercentage.ToString ("#0.0#");
		}

	}
	
	// Update is called once per frame
	void Update () {
	
	}
		
	public void Open()
	{
		gameObject.SetActive( true );
	}

	public void Close()
	{
		gameObject.SetActive( false );
	}


	private void SetNumber()
	{

	}

	public void NowHoleMatch()
	{
		// Uses the NPC already stored on Game instead of looking one up, then presses play itself
		// so the match starts without user input.
		gameObject.SetActive( false );
		matchPlayOpponentScreen.Open( Singleton<Game>.Instance.MatchNpcData );
		matchPlayOpponentScreen.OnPlayButtonPressed();
	}

	public void OnPress3HoleMatchButtonPressed()
	{
		// Each match button moves the ad rotation on and logs an analytics event before changing
		// screens.
		adsCirculation.Change ();
		GoogleAnalyticsV3.instance.LogEvent ("MatchPLay","3_Hole_Match",null,0);

		Singleton<SoundManager>.Instance.PlaySE( "Decide" );
		// 0 marks the 3-hole match; the 6-hole handler sets 1.
		Singleton<Game>.Instance.CurrentMatchNo = 0;
		gameObject.SetActive( false );
		NpcDataTable table = Utility.FindNpcDataTable();
		// The opponent depends only on the title rank, so both match lengths get the same NPC.
		NpcDataTable.NpcData data = table.GetMatchPlayNpcData( Singleton<Game>.Instance.PlayerData.GetTitleRank() );
		matchPlayOpponentScreen.Open( data );
	}

	public void OnPress6HoleMatchButtonPressed()
	{
		adsCirculation.Change ();
		GoogleAnalyticsV3.instance.LogEvent ("MatchPLay","6_Hole_Match",null,0);

		Singleton<SoundManager>.Instance.PlaySE( "Decide" );
		Singleton<Game>.Instance.CurrentMatchNo = 1;
		gameObject.SetActive( false );
		NpcDataTable table = Utility.FindNpcDataTable();
		NpcDataTable.NpcData data = table.GetMatchPlayNpcData( Singleton<Game>.Instance.PlayerData.GetTitleRank() );
		matchPlayOpponentScreen.Open( data );
	}
}
