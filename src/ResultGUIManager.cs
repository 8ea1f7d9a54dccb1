/*
 * Shows the golf result screens and records what a finished hole or round earns. Open is the entry
 * point. It puts the hole score into ScoreManager, works out experience and fills the result
 * windows. On the last hole it runs the reward step for the current game mode and saves, then
 * starts a mode-specific end-of-round direction or the score card. For a finished tournament it
 * may start WaitSendEventData and then WaitReceiveEventRank. These coroutines move through steps
 * held in finalResultNetworkState, and the EventFinalEnd* handlers change that field to retry or
 * skip a network step. The Close* handlers send the player on to the score card, the leaderboard,
 * the final window or the next hole.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

/// <summary> リザルトGUIを管理するクラスのファイル </summary>
public class ResultGUIManager : Singleton<ResultGUIManager>
{
	// Distance calc define
	private const float DISTANCE_TO_LASTSCORE_TO_TOTALSCORE = 48;

	// コース数
	private const int LightCourseNum = 54;
    private const int MiddleCourseNum = 51;

	/// <summary> コース名のスプライト名リスト </summary>
	[SerializeField]
	private string[] courseSpriteNames;

	/// <summary> コーススプライト </summary>
	[SerializeField]
	private tk2dSprite courseSprite;

	/// <summary> パー数表示 </summary>
	[SerializeField]
	private NumberCounter parNumberDisplay;

	/// <summary> ホール数表示 </summary>
	[SerializeField]
	private NumberCounter holeNumberDisplay;

	/// <summary> ヤード数表示 </summary>
	[SerializeField]
	private NumberCounter yardNumberDisplay;

	/// <summary> スコア枠(中) </summary>
	[SerializeField]
	private GameObject scoreFrameMiddle;

	/// <summary> スコア枠(下) </summary>
	[SerializeField]
	private GameObject scoreFrameBottom;

	/// <summary> OKボタン </summary>
	[SerializeField]
	private GameObject okButton;

	/// <summary> コース名表示 </summary>
	[SerializeField]
	private GameObject courseTitle;

	/// <summary> アンロック画面 </summary>
	[SerializeField]
	private GameObject unlockWindow;

	/// <summary> アンロック情報 :: コースクラス </summary>
	[SerializeField]
	private tk2dSprite unlockClass;

	/// <summary> アンロック情報 :: ステージ番号 </summary>
	[SerializeField]
	private NumberCounter unlockStageDouble;

	/// <summary> ボーナス情報 </summary>
	[SerializeField]
	private GameObject bonusWindow;

	/// <summary> スコア表示オブジェクト(プレハブ) </summary>
	[SerializeField]
	private GameObject scoreNumbersDisplayPrefab;

	/// <summary> ★表示オブジェクトリスト </summary>
	[SerializeField]
	private GameObject[] stars;

	/// <summary> 報酬お金表示 </summary>
	[SerializeField]
	private NumberCounter rewardCoinsNumberDisplay;

	/// <summary> リザルトウィンドウ </summary>
	[SerializeField]
	ResultWindow resultWindow;

	/// <summary> 最終結果ウィンドウ </summary>
	[SerializeField]
	ResultWindow finalResultWindow;

	/// <summary> 対戦結果オブジェクト </summary>
	[SerializeField]
	GameObject m_MatchPlayResultGUI;

	/// <summary> 練習演出オブジェクト </summary>
	[SerializeField]
	PracticeResultDirection practiceResultDirection;

	/// <summary> 演出オブジェクト </summary>
	[SerializeField]
	TournamentResultDirection tournamentResultDirection;

	/// <summary> キャリア結果演出オブジェクト </summary>
	[SerializeField]
	CarrierResultDirection carrierResultDirection;

	/// <summary>
	/// Step counter shared by the tournament coroutines and the EventFinalEnd* handlers. 0/1 is the
	/// time fetch (1 means its error window is open), 2 means that step is finished or skipped, 3/4
	/// is the score send, 5/6 is the rank request, 7/8 means the rank was received or skipped, and
	/// -1 means the sequence has ended.
	/// </summary>
	int finalResultNetworkState;
	/// <summary>
	/// Holds the stored round before Open overwrites it, so a cancelled or rejected send can put
	/// the old value back.
	/// </summary>
	int tmpFinalTournamentRound;
	/// <summary>
	/// Holds the stored best score before Open overwrites it; it is restored on the same paths as
	/// the round.
	/// </summary>
	int tmpFinalTournamentScore;
	/// <summary>
	/// Holds the stored good-play count before Open overwrites it; it is restored together with the
	/// round and score.
	/// </summary>
	int tmpFinalGoodPoint;

	/// <summary>
	/// Starts with the result object hidden; Open reactivates it when a hole ends.
	/// </summary>
	void Start()
	{
		// リザルト画面を非表示にしておく
		Instance.Close();
	}

	// -------------------------------------------------------

	/// <summary> リザルトの結果 </summary>
	public class ResultInfo
	{
		// コース名
		public CourseSelect.CourseTypes classType;

		// ホール番号
		public int stageNo;

		// リミット判定ボーナスの種類
		public StageFlowBase.LimitType limitType;

		/// <summary> 制限時間 </summary>
		public float timeLimit;

		/// <summary> 制限打数 </summary>
		public int strokeLimit;

		/// <summary> クリアタイム </summary>
		public float clearTime;		
		
		/// <summary> クリアショットカウント </summary>
		public int clearStroke;
		
		/// <summary> 必要打数 </summary>
		public long necessaryTime;

		/// <summary> 計算したスコア </summary>
		public int score;

		/// <summary> ヤード数 </summary>
		public float yard;

		/// <summary> トータルヤード数 </summary>
		public float sumYard;
	}
	
	//***********************************************
	// 星の表示位置のセット
	//***********************************************
	private void ApplyStarsGui(int starCount)
	{
		//全星非表示
		for (int i = 0; i < this.stars.Length; i++)
		{
			// Hides every star first so that a lower count than last time leaves no extra stars
			// showing.
			this.stars[i].SetActive(false);
		}

		//星数分だけ表示
		for (int i = 0; i < starCount; i++)
		{
			// starCount must not be larger than stars.Length. PracticeRewardProc passes 0 to 3, so
			// at least three star objects are needed.
			this.stars[i].SetActive(true);
		}
	}

	// 報酬・クリア成績保存処理
	void RewardProc(ResultInfo info)
	{
		// Picks the reward step by game mode. Tutorial does nothing here, and any mode not listed
		// falls back to the practice step.
		switch (Singleton<Game>.Instance.GameMode)
		{
			case GameModes.Practice:
				PracticeRewardProc(info.score, Singleton<Game>.Instance.CurrentCourseIndex, Singleton<Game>.Instance.CurrentHoleIndex);
				break;

			case GameModes.Career:
				CareerRewardProc ();
				break;

			case GameModes.Tournament:
				TournamentRewardProc ();
				break;

			case GameModes.MatchPlay:
				MatchPlayRewardProc ();
				break;
			case GameModes.Tutorial:
				break;
			default:
				PracticeRewardProc(info.score, Singleton<Game>.Instance.CurrentCourseIndex, Singleton<Game>.Instance.CurrentHoleIndex);
				break;
		}

		// Saves in every mode, Tutorial included, so all records changed above are written
		// together.
		Singleton<Game>.Instance.Save();
	}

	/// <summary> プラクティスでの報酬処理 </summary>
	private void PracticeRewardProc(int plusMinusScore, int courseIndex, int holeIndex)
	{
		// 今回プレイしたホールの評価値を保存
		if (Singleton<DependencyProc>.Instance.HoleReplayDataOutputIndex != -1)
		{
			// An output index of -1 means there is no replay slot, so nothing is saved.
			Singleton<Game>.Instance.SaveHoleReplayData(Singleton<DependencyProc>.Instance.HoleReplayDataOutputIndex);
		}

		// Score Reward
		int[] scoreReward = new int[] {
			10, 50, 100, 150 };

		// Lower plusMinusScore gives a higher index: +2 or more gives 0, +1 gives 1, 0 gives 2,
		// and anything below 0 gives 3. The same index is the star count and picks the coin from
		// scoreReward; for example, -1 gives index 3, which shows 3 stars and 150 coins plus
		// GoodPlayPoint.
		int starsIndex;		// 星の数のインデックス

		// 評価の決定
		if (plusMinusScore >= 2)
		{
			starsIndex = 0;
		}
		else if (plusMinusScore == 1)
		{
			starsIndex = 1;
		}
		else if (plusMinusScore == 0)
		{
			starsIndex = 2;
		}
		else
		{
			starsIndex = 3;
		}

		// Starsのセット
		ApplyStarsGui(starsIndex);

		// 報酬を加算
		int coin = scoreReward[starsIndex];
		// ボーナスコイン追加
		coin += Singleton<Game>.Instance.GoodPlayPoint;

		// コイン報酬を表示する
		this.rewardCoinsNumberDisplay.SetNum(coin);

		// 報酬を加算する
		Singleton<Game>.Instance.PlayerData.Money += 
			Utility.FindRewardInfoDataTable().GetRewardCoin(Singleton<StageFlowBase>.Instance.PlayerPlayer.score, Singleton<StageFlowBase>.Instance.PlayerPlayer.ShotCount); 
		
		//クリア成績を上書き保存
		SaveData.StageClearInfo[] stageClearInfos = Singleton<Game>.Instance.StageData.GetStageClearInfos(courseIndex);

		// A higher index is a better rank, so the stored rank only moves upward.
		int tmpStarsIndex = stageClearInfos[holeIndex].SinglePlayClearRank;
		if (starsIndex > tmpStarsIndex)
		{
			stageClearInfos[holeIndex].SinglePlayClearRank = starsIndex;
		}

		// A lower hole score replaces the stored one. NotClearScore marks a hole with no record
		// yet, and any score replaces it.
		if (Singleton<Game>.Instance.GetHoleListEachScore(holeIndex) < stageClearInfos[holeIndex].SinglePlayClearScore
			|| stageClearInfos[holeIndex].SinglePlayClearScore == SaveData.StageClearInfo.NotClearScore)
		{
			stageClearInfos[holeIndex].SinglePlayClearScore = Singleton<Game>.Instance.GetHoleListEachScore(holeIndex);
		}
	}
	
	/// <summary> キャリアでの報酬処理 </summary>
	private void CareerRewardProc()
	{
		// 今回プレイしたホールの評価値を保存
		if (Singleton<DependencyProc>.Instance.HoleReplayDataOutputIndex != -1)
		{
			// Same replay-slot rule as the practice step: -1 skips the save.
			Singleton<Game>.Instance.SaveHoleReplayData(Singleton<DependencyProc>.Instance.HoleReplayDataOutputIndex);
		}

		// 順位確認
		List<ScoreManager.ScoreInfo> resultRecordSorted = Singleton<ScoreManager>.Instance.GetAllScore();
		// rank is zero-based and is used as the index into the list from GetAllScore, so both must
		// use the same order. It is stored as rank + 1 so that first place is saved as 1.
		int rank = Singleton<ScoreManager>.Instance.GetPlayerRanking();

		// ハイスコア取得
		int score = resultRecordSorted[rank].sumScore;

		// 記録修正
		Singleton<Game>.Instance.CarrierData.setBestRank(Singleton<Game>.Instance.CurrentNo, rank + 1);
		// The score stored as best is the sumScore of the player's entry at that rank.
		Singleton<Game>.Instance.CarrierData.setBestScore(Singleton<Game>.Instance.CurrentNo, score);

		// 順位でトロフィー授与
		if (rank == 0)
		{
			// A weekly slot holds weeks * 100000 + count. The slot index is CurrentNo + (day of
			// week) * 6. For example, eventCourseDay 15 with CurrentNo 3 gives weeks 2 and index 3
			// + 1 * 6 = 9.
			Singleton<Game>.Instance.CarrierData.addGoldTrophyNum(Singleton<Game>.Instance.CurrentNo, 1);

			// 連続回数は未接続ではカウントしない
			if (Singleton<NCMBEventManager>.Instance.IsPreparedNetwork())
			{
				// 最後にプレー済みのイベント日から続いているかチェック
				const int CompareGamePlayNum = 100000;
				// A day is only counted when the network is ready, because eventCourseDay comes
				// from the event manager.
				int eventCourseDay = Singleton<NCMBEventManager>.Instance.EventCourseDay;
				int weeks = eventCourseDay / 7;
				// Dividing by 100000 gets back the week number last written to this slot; the
				// remainder is the count for that week.
				int checkGamePlayNum = Singleton<Game>.Instance.CarrierData.GoldTrophy_Weekly[Singleton<Game>.Instance.CurrentNo + (eventCourseDay % 7) * 6] / CompareGamePlayNum;
				if (weeks > checkGamePlayNum)
				{// 死んでたのでリセットして回数インクリメント
					// The slot is from an earlier week, for example 100004 when weeks is 2. It is
					// reset to this week with a count of 1, giving 200001.
					Singleton<Game>.Instance.CarrierData.GoldTrophy_Weekly[Singleton<Game>.Instance.CurrentNo + (eventCourseDay % 7) * 6] = weeks * CompareGamePlayNum + 1;
				}
				else if (weeks == checkGamePlayNum)
				{// 生きてたので回数インクリメント
					// The slot is already in this week, so adding 1 raises only the count; for
					// example, 200004 becomes 200005.
					Singleton<Game>.Instance.CarrierData.GoldTrophy_Weekly[Singleton<Game>.Instance.CurrentNo + (eventCourseDay % 7) * 6] ++;
				}
				else
				{
					// A stored week later than the current one is only logged and the slot is left
					// as it is.
					Debug.Log("GameCount is failed. network error?");
				}
			}
		}
		else if (rank == 1)
		{
			// Silver uses the same weekly encoding and slot layout as gold, kept in its own array.
			Singleton<Game>.Instance.CarrierData.addSilverTrophyNum(Singleton<Game>.Instance.CurrentNo, 1);

			// 連続回数は未接続ではカウントしない
			if (Singleton<NCMBEventManager>.Instance.IsPreparedNetwork())
			{
				// 最後にプレー済みのイベント日から続いているかチェック
				const int CompareGamePlayNum = 100000;
				int eventCourseDay = Singleton<NCMBEventManager>.Instance.EventCourseDay;
				int weeks = eventCourseDay / 7;
				int checkGamePlayNum = Singleton<Game>.Instance.CarrierData.SilverTrophy_Weekly[Singleton<Game>.Instance.CurrentNo + (eventCourseDay % 7) * 6] / CompareGamePlayNum;
				if (weeks > checkGamePlayNum)
				{// 死んでたのでリセットして回数インクリメント
					Singleton<Game>.Instance.CarrierData.SilverTrophy_Weekly[Singleton<Game>.Instance.CurrentNo + (eventCourseDay % 7) * 6] = weeks * CompareGamePlayNum + 1;
				}
				else if (weeks == checkGamePlayNum)
				{// 生きてたので回数インクリメント
					Singleton<Game>.Instance.CarrierData.SilverTrophy_Weekly[Singleton<Game>.Instance.CurrentNo + (eventCourseDay % 7) * 6] ++;
				}
				else
				{
					Debug.Log("GameCount is failed. network error?");
				}
			}
		}
		else if (rank == 2)
		{
			// Bronze uses the same weekly encoding and slot layout as gold, kept in its own array.
			Singleton<Game>.Instance.CarrierData.addBronzTrophyNum(Singleton<Game>.Instance.CurrentNo, 1);

			// 連続回数は未接続ではカウントしない
			if (Singleton<NCMBEventManager>.Instance.IsPreparedNetwork())
			{
				// 最後にプレー済みのイベント日から続いているかチェック
				const int CompareGamePlayNum = 100000;
				int eventCourseDay = Singleton<NCMBEventManager>.Instance.EventCourseDay;
				int weeks = eventCourseDay / 7;
				int checkGamePlayNum = Singleton<Game>.Instance.CarrierData.BronzTrophy_Weekly[Singleton<Game>.Instance.CurrentNo + (eventCourseDay % 7) * 6] / CompareGamePlayNum;
				if (weeks > checkGamePlayNum)
				{// 死んでたのでリセットして回数インクリメント
					Singleton<Game>.Instance.CarrierData.BronzTrophy_Weekly[Singleton<Game>.Instance.CurrentNo + (eventCourseDay % 7) * 6] = weeks * CompareGamePlayNum + 1;
				}
				else if (weeks == checkGamePlayNum)
				{// 生きてたので回数インクリメント
					Singleton<Game>.Instance.CarrierData.BronzTrophy_Weekly[Singleton<Game>.Instance.CurrentNo + (eventCourseDay % 7) * 6] ++;
				}
				else
				{
					Debug.Log("GameCount is failed. network error?");
				}
			}
		}
		// Open checks this flag after the reward step and, when it is set, sends the profile on
		// the last hole.
		Singleton<Game>.Instance.PerformanceData.IsProfileUpdated = true;
	}

	/// <summary> 対戦での報酬処理 </summary>
	private void MatchPlayRewardProc()
	{
		// 今回プレイしたホールの評価値を保存
		if (Singleton<DependencyProc>.Instance.HoleReplayDataOutputIndex != -1)
		{
			// Same replay-slot rule as the other reward steps.
			Singleton<Game>.Instance.SaveHoleReplayData(Singleton<DependencyProc>.Instance.HoleReplayDataOutputIndex);
		}

		// 勝負の結果
		int npcNo = Singleton<ScoreManager>.Instance.GetAllScore()[1].npcNo;
		Singleton<Game>.Instance.MatchPlayData.WhatGame += 1;

		// max chk
		if (Singleton<Game>.Instance.MatchPlayData.WhatGame > 999)
		{
			// Total games stop at 999; the per-NPC count on the next line is not capped here.
			Singleton<Game>.Instance.MatchPlayData.WhatGame = 999;
		}

		Singleton<Game>.Instance.MatchPlayData.AddGameNumWithNpc(npcNo);

		// 連続回数は未接続ではカウントしない
		if (Singleton<NCMBEventManager>.Instance.IsPreparedNetwork())
		{
			// 最後にプレー済みのイベント日から続いているかチェック
			const int CompareGamePlayNum = 100000;
			int eventCourseDay = Singleton<NCMBEventManager>.Instance.EventCourseDay;
			int weeks = eventCourseDay / 7;
			// Same weeks * 100000 + count encoding as the career trophies, but the slot is just
			// the day of week (0 to 6) with no per-course offset.
			int checkGamePlayNum = Singleton<Game>.Instance.MatchPlayData.WhatGameWeekly[eventCourseDay % 7] / CompareGamePlayNum;
			if (weeks > checkGamePlayNum)
			{// 死んでたのでリセットして回数インクリメント
				Singleton<Game>.Instance.MatchPlayData.WhatGameWeekly[eventCourseDay % 7] = weeks * CompareGamePlayNum + 1;
			}
			else if (weeks == checkGamePlayNum)
			{// 生きてたので回数インクリメント
				Singleton<Game>.Instance.MatchPlayData.WhatGameWeekly[eventCourseDay % 7] ++;
			}
			else
			{
				Debug.Log("GameCount is failed. network error?");
			}
		}

		// 対戦総ホール数加算
		Singleton<Game>.Instance.MatchPlayData.WhatHole += (Singleton<Game>.Instance.CurrentMatchNo == 0) ? 3 : 6;

		// 勝利ホール数加算
		Singleton<Game>.Instance.MatchPlayData.WhatHoleWins += Singleton<ScoreManager>.Instance.GetMatchPlayPlayerWinNum(0, 1);

		// 対戦勝敗加算
		if (Singleton<ScoreManager>.Instance.IsMatchPlayPlayerWin())
		{
			// Wins stop at 999 like total games, and a win also updates the weekly wins slot
			// below.
			Singleton<Game>.Instance.MatchPlayData.WhatWins += 1;

			// max chk
			if (Singleton<Game>.Instance.MatchPlayData.WhatWins > 999)
			{
				Singleton<Game>.Instance.MatchPlayData.WhatWins = 999;
			}

			// 連続回数は未接続ではカウントしない
			if (Singleton<NCMBEventManager>.Instance.IsPreparedNetwork())
			{
				// 最後にプレー済みのイベント日から続いているかチェック
				const int CompareGamePlayNum = 100000;
				int eventCourseDay = Singleton<NCMBEventManager>.Instance.EventCourseDay;
				int weeks = eventCourseDay / 7;
				// Same weekly decode and reset-or-increment rule as the games-played slot above.
				int checkGamePlayNum = Singleton<Game>.Instance.MatchPlayData.WhatWinsWeekly[eventCourseDay % 7] / CompareGamePlayNum;
				if (weeks > checkGamePlayNum)
				{// 死んでたのでリセットして回数インクリメント
					Singleton<Game>.Instance.MatchPlayData.WhatWinsWeekly[eventCourseDay % 7] = weeks * CompareGamePlayNum + 1;
				}
				else if (weeks == checkGamePlayNum)
				{// 生きてたので回数インクリメント
					Singleton<Game>.Instance.MatchPlayData.WhatWinsWeekly[eventCourseDay % 7] ++;
				}
				else
				{
					Debug.Log("GameCount is failed. network error?");
				}
			}
		}
		else if (Singleton<ScoreManager>.Instance.IsMatchPlayPlayerDraw())
		{
			// 引き分けはかならず最終戦まで行ったらエンドなので判定しない

			Singleton<Game>.Instance.MatchPlayData.WhatDraws += 1;

			// max chk
			if (Singleton<Game>.Instance.MatchPlayData.WhatDraws > 999)
			{
				// Draws are capped at 999, and the draw is also recorded against the opponent.
				Singleton<Game>.Instance.MatchPlayData.WhatDraws = 999;
			}
				
			Singleton<Game>.Instance.MatchPlayData.AddDrawNumToNpc (npcNo);
		}
		else
		{
			// Npcの勝ち数
			Singleton<Game>.Instance.MatchPlayData.AddWinNumToNpc (npcNo);
		}
		// The same profile flag is used as in the career step, so Open sends the profile for this
		// match.
		Singleton<Game>.Instance.PerformanceData.IsProfileUpdated = true;
	}

	/// <summary> トーナメントでの報酬処理 </summary>
	private void TournamentRewardProc()
	{
		// 今回プレイしたホールの評価値を保存
		if (Singleton<DependencyProc>.Instance.HoleReplayDataOutputIndex != -1)
		{
			// Same replay-slot rule as the other reward steps.
			Singleton<Game>.Instance.SaveHoleReplayData(Singleton<DependencyProc>.Instance.HoleReplayDataOutputIndex);
		}

		// Tournament numbers 1, 5 and 7 skip the whole record update. Slots 1 and 7 are filled by
		// the second-half score of finals 4 and 10 below.
		if (Singleton<Game>.Instance.CurrentTournamentNo != 1 &&
			Singleton<Game>.Instance.CurrentTournamentNo != 5 &&
			Singleton<Game>.Instance.CurrentTournamentNo != 7)
		{
			// 順位確認
			List<ScoreManager.ScoreInfo> resultRecordSorted = Singleton<ScoreManager>.Instance.GetAllScore();

			// プレイヤーのスコアをとってくる
			ScoreManager.ScoreInfo tmpScore = new ScoreManager.ScoreInfo();

			// Finds the player's entry by name. If several entries match, the last one is kept; if
			// none match, tmpScore stays the newly created ScoreInfo.
			foreach(ScoreManager.ScoreInfo each in resultRecordSorted)
			{
				if( Singleton<Game>.Instance.PlayerData.Name != each.playerName)
				{
					continue;
				}
				
				tmpScore = each;
			}

			// 最終戦じゃないとき
			if(Singleton<Game>.Instance.CurrentTournamentNo != 4 && Singleton<Game>.Instance.CurrentTournamentNo != 10)
			{
				//記録修正
				Singleton<Game>.Instance.PerformanceData.bestTournamentScore[Singleton<Game>.Instance.CurrentTournamentNo] = tmpScore.sumScore;
			}
			// 最終戦の時
			else
			{
				// Fhole計算
				int FholeScore = 0;
				// Holes at index 0 to 8 add to FholeScore and index 9 onward add to SholeScore.
				// For example, with 18 scores each half gets nine of them.
				int SholeScore = 0;
				int nowHole = 0;
				
				foreach(int score in tmpScore.listScore)
				{
					FholeScore += (nowHole >= 9) ? 0 : score;
					SholeScore += (nowHole <= 8) ? 0 : score;
					nowHole++;
				}

				// ここでFholeを入れる
				Singleton<Game>.Instance.PerformanceData.bestTournamentScore[Singleton<Game>.Instance.CurrentTournamentNo] = FholeScore;

				// 最終戦ならフルゴルフにもスコアを入れる
				if(Singleton<Game>.Instance.CurrentTournamentNo == 4)
				{
					// Final 4 also writes its back-half score into slot 1.
					Singleton<Game>.Instance.PerformanceData.bestTournamentScore[1] = SholeScore;
				}

				if(Singleton<Game>.Instance.CurrentTournamentNo == 10)
				{
					// Final 10 also writes its back-half score into slot 7.
					Singleton<Game>.Instance.PerformanceData.bestTournamentScore[7] = SholeScore;
				}
			}

			if(Singleton<Game>.Instance.CurrentTournamentNo == 5)
			{
				for(int i = 0; i < 3; i++)
				{
					Singleton<Game>.Instance.parSaveScore[i] += Singleton<StageFlowBase>.Instance.PlayerKanrenArray[i].parSaveCount;
				}
			}

			// Recalculates the summary values after the best scores have been written.
			Singleton<Game>.Instance.PerformanceData.UpdateNumberOneScoreOrAverage();
		}
	}
	
	//***********************************************
	// リザルトの表示
	//***********************************************
	public void Open(ResultInfo info)
	{
		Singleton<SoundManager>.Instance.PlayBGM("Result", SoundManager.BGMType.Primary);

		// Reactivates the object that Start hid.
		gameObject.SetActive(true);

		// リプレイ情報保存
		Singleton<Game>.Instance.WriteReplayData(Singleton<Game>.Instance.CurrentCourseIndex, Singleton<Game>.Instance.GetHoleNumber () );

		// スコア変数がnullになった時、newしてない
		if (Singleton<ScoreManager>.Instance.GetAllScore().Count != 0)
		{
			// 今のスコアをスコアマネージャにプットバック
			if (Singleton<Game>.Instance.GameMode == GameModes.Practice)
			{
				// Practice always passes false as the last-hole flag; career uses its own method;
				// every other mode passes the real last-hole flag.
				Singleton<ScoreManager>.Instance.AddNowHoleScore (info.score, false);
			}
			else if (Singleton<Game>.Instance.GameMode == GameModes.Career)
			{
				Singleton<ScoreManager>.Instance.AddNowHoleScoreCareer(info.score, Singleton<Game>.Instance.IsLastHole());
			}
			else
			{
				Singleton<ScoreManager>.Instance.AddNowHoleScore(info.score, Singleton<Game>.Instance.IsLastHole());
			}
		}

		// 今プレーした分の経験値計算
		int nowExp = 0;

		// ニアピンの場合はいいプレー分だけ換算
		if (Singleton<Game>.Instance.GameMode == GameModes.Tournament && Singleton<Game>.Instance.TournamentInfo.gameKind == Golf2Define.GameKind.NearPin)
		{
			// Near-pin tournaments earn experience from good-play points only; other play also
			// uses the player's hole score.
			nowExp = Utility.FindRewardInfoDataTable().CalcExp_GoodPoint(Singleton<Game>.Instance.GoodPlayPointoneHole);
		}
		else
		{
			nowExp = Utility.FindRewardInfoDataTable().CalcExp(Singleton<StageFlowBase>.Instance.PlayerPlayer.score, Singleton<Game>.Instance.GoodPlayPointoneHole);
		}

		// 今プレーしただけの経験値で称号アップチェック
		// チェックはアップしたらtrueだしてる
		bool titleCheck = Singleton<Game>.Instance.PlayerData.ExpConfirmation(nowExp);

		// 現在の経験値を保存
		resultWindow.exp = finalResultWindow.exp = Singleton<Game>.Instance.PlayerData.Exp;

		Singleton<Game>.Instance.PlayerData.AddExp(nowExp);

		// Turns off the ball camera before any result direction takes over the view.
		Singleton<StageFlowBase>.Instance.PlayerPlayer.player.GetBallCamera().SetActive(false);

		// +1進んでたら最終戦かどうか
		if (Singleton<Game>.Instance.IsLastHole())
		{
			// Rewards and the save happen only once the round has reached its last hole.
			RewardProc(info);

			//演出画面表示
			resultWindow.SetResult(info, titleCheck, false);
			
			// プラクティスじゃないなら
			if (Singleton<Game>.Instance.GameMode != GameModes.Practice)
			{
				// ボタンの表示を切り替える
				resultWindow.ChangeNextButton();
			}
			
			// The final window is filled with the same info; its third argument is true, while
			// resultWindow gets false.
			finalResultWindow.SetResult(info, titleCheck, true);
			// PlayerMoney gets the flat reward here; RewardProc adds coins only in practice.
			Singleton<Game>.Instance.PlayerMoney += Utility.FindRewardInfoDataTable().GetRewardCoin(ComputeScore.Scores.NULL, 0);
		}
		else
		{
			//演出画面表示
			resultWindow.SetResult(info, titleCheck, false);
		}

		// トーナメントの場合リプレイデータの加算と最終戦だったら書き出す
		if (Singleton<Game>.Instance.GameMode == GameModes.Tournament)
		{
			// Each tournament hole adds to the tournament replay. The replay is only written on
			// the last hole, and not in the debug one-hole mode or on a Num course.
			Singleton<Game>.Instance.AddHoleReplayToTournamentReplayData();

			// 最終戦の時
			// デバッグ用パラメータはコース名Num
			if (Singleton<Game>.Instance.IsLastHole() 
				&& !(Singleton<DebugManager>.Instance.DebugParams.IsDebugMode && Singleton<DebugManager>.Instance.DebugParams.TournamentOneHoleResult) 
				&& Singleton<Game>.Instance.CurrentCourseType != CourseSelect.CourseTypes.Num)
			{
				Singleton<Game>.Instance.WriteTournamentReplayData(Singleton<Game>.Instance.CurrentNo);
			}
		}

		// ここで称号乗っけてみた
		Singleton<Game>.Instance.PlayerData.UpdateTitleNameRankUp();
		Singleton<Game>.Instance.CarrierData.updateRoundOpen(Singleton<Game>.Instance.PlayerData.GetTitleRank());

		// 連演出を行うか
		bool isRenContinuance = (Singleton<Game>.Instance.GameMode == GameModes.Practice && Singleton<Game>.Instance.CurrentHoleIndex >= Golf2Define.HoleNum - 1
			&& Singleton<StageFlowBase>.Instance.PlayerKanrenArray.Length > 1);

		// 練習場連チェック
		if (isRenContinuance)
		{
			// El
			foreach(PlayerKanrenMatomari each in Singleton<StageFlowBase>.Instance.PlayerKanrenArray)
			{
				// Turns off every player's camera before the practice direction starts.
				each.CurrentCamera.SetActive(false);
			}
			
			// 最後だったら連を固定してから
			// 自分以外の存在をシャットアウト
			Singleton<StageFlowBase>.Instance.PracticeDirectionStart();
			
			//自分は最後の演出
			practiceResultDirection.StartDirection();
		}
		// 終了判定だったら
		else if (Singleton<Game>.Instance.GameMode == GameModes.Tournament && Singleton<Game>.Instance.IsLastHole())
		{
			// El
			foreach(PlayerKanrenMatomari each in Singleton<StageFlowBase>.Instance.PlayerKanrenArray)
			{
				// Checks that the camera is there before turning it off.
				if (each.CurrentCamera)
				{
					each.CurrentCamera.SetActive (false);
				}
			}

			// 最後だったら連を固定してから
			// 自分以外の存在をシャットアウト
			Singleton<StageFlowBase>.Instance.TournamentDirectionStart();
			
			//自分は最後の演出
			tournamentResultDirection.StartDirection();
			// Setting the flag here makes the profile send at the end of Open run for this
			// tournament.
			Singleton<Game>.Instance.PerformanceData.IsProfileUpdated = true;

			// 大会成績送信
			int total = 0;
			int firstGoodPoint = 0;
			// Takes the player's entry by ranking index, in the same way as the career step.
			List<ScoreManager.ScoreInfo> resultRecordSorted = Singleton<ScoreManager>.Instance.GetAllScore();
			int rank = Singleton<ScoreManager>.Instance.GetPlayerRanking();
			int score = resultRecordSorted[rank].sumScore;
			int firstHoleScore = resultRecordSorted[rank].listScore[0];
			
			// Holes not yet played are padded with 0. For example, nine scores with 18 holes leave
			// the last nine entries at 0 and total is the sum of the first nine.
			int[] scoreData = new int[Golf2Define.HoleNum];

			// 各ホールのスコアを取得
			for(int i = 0; i < Golf2Define.HoleNum; i++)
			{
				if (i < resultRecordSorted[rank].listScore.Count)
				{
					scoreData[i] = resultRecordSorted[rank].listScore[i];
				}
				else
				{
					scoreData[i] = 0;
				}
				
				total += scoreData[i];
			}

			if (Singleton<Game>.Instance.CurrentCourseType == CourseSelect.CourseTypes.Num)
			{
				// Num(ホールインワン大会はストローク数ではなくストロークが0の卵の数が成績になる
				total = Singleton<Game>.Instance.ParKeepHoleCount;
			}

			// グッドプレー数
			firstGoodPoint = Singleton<Game>.Instance.GoodPlayPoint;

			// 成績更新チェック
			bool eventFlag = false;
			// A later round always replaces the stored record. In the same round, a Num course
			// prefers a higher total and other courses a lower total, and a tie goes to more
			// good-play points. For example, stored 72 with 5 points against a new 72 with 7
			// points updates the record.
			if (Singleton<Game>.Instance.CommunicationData.TournamentRound[Singleton<Game>.Instance.TournamentNum] < Singleton<Game>.Instance.TournamentRound)
			{
				eventFlag = true;
			}
			else if (Singleton<Game>.Instance.CurrentCourseType == CourseSelect.CourseTypes.Num)
			{
				// 高い方が優先
				total = Singleton<Game>.Instance.ParKeepHoleCount;
				if (Singleton<Game>.Instance.CommunicationData.TournamentScore[Singleton<Game>.Instance.TournamentNum] < total)
				{
					eventFlag = true;
				}
				else if ((Singleton<Game>.Instance.CommunicationData.TournamentScore[Singleton<Game>.Instance.TournamentNum] == total)
					&& (Singleton<Game>.Instance.CommunicationData.GoodPoint[Singleton<Game>.Instance.TournamentNum] < firstGoodPoint))
				{
					eventFlag = true;
				}
			}
			else if (Singleton<Game>.Instance.CommunicationData.TournamentScore[Singleton<Game>.Instance.TournamentNum] > total)
			{
				eventFlag = true;
			}
			else if ((Singleton<Game>.Instance.CommunicationData.TournamentScore[Singleton<Game>.Instance.TournamentNum] == total)
				&& (Singleton<Game>.Instance.CommunicationData.GoodPoint[Singleton<Game>.Instance.TournamentNum] < firstGoodPoint))
			{
				eventFlag = true;
			}
			
			
			if (Singleton<DebugManager>.Instance.DebugParams.IsDebugMode && Singleton<DebugManager>.Instance.DebugParams.tournamentDebugRegister)
			{
				// NPC一覧への登録を強制的に実行
				Singleton<NCMBEventManager>.Instance.registerLoopCount = 20;
				// The event id is TournamentNum + 12 * round; for example, tournament 3 in round 2
				// gives 27.
				Singleton<NCMBEventManager>.Instance.SetDebugEventData(Singleton<Game>.Instance.TournamentNum + 12 * Singleton<Game>.Instance.TournamentRound);
			}
			else if (Singleton<DebugManager>.Instance.DebugParams.tournamentNPCRegister)
			{
				// NPCの成績登録を強制的に実行
				Singleton<NCMBEventManager>.Instance.registerLoopCount = 5;
				// The debug options are checked before eventFlag, so either one replaces the
				// normal send.
				Singleton<NCMBEventManager>.Instance.SetNPCEventData(Singleton<Game>.Instance.TournamentNum + 12 * Singleton<Game>.Instance.TournamentRound);
			}
			else if (eventFlag)
			{
				// The old values are kept in the tmp fields before the update, so
				// WaitSendEventData can restore them.
				tmpFinalTournamentRound = Singleton<Game>.Instance.CommunicationData.TournamentRound[Singleton<Game>.Instance.TournamentNum];
				tmpFinalTournamentScore = Singleton<Game>.Instance.CommunicationData.TournamentScore[Singleton<Game>.Instance.TournamentNum];
				tmpFinalGoodPoint = Singleton<Game>.Instance.CommunicationData.GoodPoint[Singleton<Game>.Instance.TournamentNum];
				Singleton<Game>.Instance.CommunicationData.TournamentRound[Singleton<Game>.Instance.TournamentNum] = Singleton<Game>.Instance.TournamentRound;
				Singleton<Game>.Instance.CommunicationData.TournamentScore[Singleton<Game>.Instance.TournamentNum] = total;
				Singleton<Game>.Instance.CommunicationData.GoodPoint[Singleton<Game>.Instance.TournamentNum] = firstGoodPoint;

				// Starts the coroutine by its string name; renaming the method would stop it from
				// starting.
				StartCoroutine("WaitSendEventData");
			}
			else
			{
				// Without a better record the send is skipped and only the player's rank is
				// requested.
				StartCoroutine("WaitReceiveEventRank");
			}
		}
		else if (Singleton<Game>.Instance.GameMode == GameModes.Career && Singleton<Game>.Instance.IsLastHole())
		{
			// El
			foreach(PlayerKanrenMatomari each in Singleton<StageFlowBase>.Instance.PlayerKanrenArray)
			{
				// Turns off every player's camera before the career direction starts.
				each.CurrentCamera.SetActive(false);
			}

			// 最後だったら連を固定してから
			// 自分以外の存在をシャットアウト
			Singleton<StageFlowBase>.Instance.CareerDirectionStart();
			
			//自分は最後の演出
			carrierResultDirection.StartDirection();
		}
		else
		{
			// 成績表示
			// エラー回避
			Singleton<ScoreCardManager>.Instance.OpenScoreCardResult();
		}

		//トーナメントを終了したら、成績を送信(ネットワーク接続していない場合はスルー
		if (Singleton<Game>.Instance.IsLastHole() && Singleton<Game>.Instance.PerformanceData.IsProfileUpdated)
		{
			// Sends the profile only on the last hole and only if a step above set the updated
			// flag.
			Singleton<NCMBEventManager>.Instance.SetProfileData();
		}
	}

	// 送信結果待ち
	private IEnumerator WaitSendEventData()
	{
		// Fetches the server time first and waits at step 0/1 until that fetch finishes.
		finalResultNetworkState = 0;

		// 送信処理する前に現在時刻をNIFTYから取る(クライアントの現在時刻に終了時間を合わせる為
		Singleton<NCMBEventManager>.Instance.GetNiftyTime();

		while (finalResultNetworkState < 2)
		{
			// Waits each frame while a request is still in progress.
			while (Singleton<NCMBEventManager>.Instance.IsSyncConnecting())
			{
				yield return new WaitForEndOfFrame();
			}

			// Step 1 means error window 7 is open. EventFinalEndOk fetches the time again and sets
			// 0 to retry; EventFinalEndCancel sets 2.
			while (finalResultNetworkState == 1)
			{
				yield return new WaitForEndOfFrame();
			}

			if(Singleton<NCMBEventManager>.Instance.IsConnectError()
				&& finalResultNetworkState != 2)
			{
				finalResultNetworkState = 1;

				// エラー画面表示
				Singleton<NCMBEventManager>.Instance.OpenErrorWindow(7, gameObject);
			}
			else if(finalResultNetworkState != 2)
			{
				// 成功orエラー→了解ボタン
				finalResultNetworkState = 2;
				
			}
			else
			{
				// This branch is reached only after a cancel has set step 2, and it puts back the
				// record from before the update.
				Singleton<Game>.Instance.CommunicationData.TournamentRound[Singleton<Game>.Instance.TournamentNum] = tmpFinalTournamentRound;
				Singleton<Game>.Instance.CommunicationData.TournamentScore[Singleton<Game>.Instance.TournamentNum] = tmpFinalTournamentScore;
				Singleton<Game>.Instance.CommunicationData.GoodPoint[Singleton<Game>.Instance.TournamentNum] = tmpFinalGoodPoint;
				Singleton<Game>.Instance.Save();
			}
		}

		// ここはnow≠終了直後を想定している
		if(Singleton<NCMBEventManager>.Instance.IsConnectError())
		{
			finalResultNetworkState = -1;
			yield break;
		}

		// Roundじゃないと成績登録はできない
		int eventCheck = Singleton<Game>.Instance.TournamentNum + Singleton<Game>.Instance.TournamentRound * 12;
		int courseDay = Singleton<NCMBEventManager>.Instance.EventCourseDay;
		if(courseDay != eventCheck && courseDay + 1 != eventCheck)
		{
			Singleton<NCMBEventManager>.Instance.OpenErrorWindow(9, gameObject);
			Singleton<Game>.Instance.CommunicationData.TournamentRound[Singleton<Game>.Instance.TournamentNum] = tmpFinalTournamentRound;
			Singleton<Game>.Instance.CommunicationData.TournamentScore[Singleton<Game>.Instance.TournamentNum] = tmpFinalTournamentScore;
			Singleton<Game>.Instance.CommunicationData.GoodPoint[Singleton<Game>.Instance.TournamentNum] = tmpFinalGoodPoint;
			Singleton<Game>.Instance.Save();
			finalResultNetworkState = -1;
			yield break;
		}

		// Step 3 is the send. Error window 8 sets step 4; EventFinalEndSendOk sends again and sets
		// 3, and EventFinalEndSendCancel sets 5.
		finalResultNetworkState = 3;

		Singleton<NCMBEventManager>.Instance.SetEventData(Singleton<Game>.Instance.TournamentNum + 12 * Singleton<Game>.Instance.TournamentRound, false, null, null);

		while (finalResultNetworkState < 5)
		{
			while (Singleton<NCMBEventManager>.Instance.IsSyncConnecting())
			{
				yield return new WaitForEndOfFrame();
			}
			
			while (finalResultNetworkState == 4)
			{
				yield return new WaitForEndOfFrame();
			}
			
			if(Singleton<NCMBEventManager>.Instance.IsConnectError()
				&& finalResultNetworkState != 5)
			{
				finalResultNetworkState = 4;
				
				// エラー画面表示
				Singleton<NCMBEventManager>.Instance.OpenErrorWindow(8, gameObject);
			}
			else if(finalResultNetworkState != 5)
			{
				// 成功orエラー→了解ボタン
				finalResultNetworkState = 5;
				// On success the reward flag is set and saved before the rank request.
				Singleton<Game>.Instance.CommunicationData.TournamentRewardFlag[Singleton<Game>.Instance.TournamentNum] = true;
				Singleton<Game>.Instance.Save();
			}
			else
			{
				// Reached after a send cancel: step 6 marks it as failed and the old record is
				// restored.
				finalResultNetworkState = 6;

				// 送信処理が失敗したら
				Singleton<Game>.Instance.CommunicationData.TournamentRound[Singleton<Game>.Instance.TournamentNum] = tmpFinalTournamentRound;
				Singleton<Game>.Instance.CommunicationData.TournamentScore[Singleton<Game>.Instance.TournamentNum] = tmpFinalTournamentScore;
				Singleton<Game>.Instance.CommunicationData.GoodPoint[Singleton<Game>.Instance.TournamentNum] = tmpFinalGoodPoint;
				Singleton<Game>.Instance.Save();
			}

		}

		// Only a successful send (step 5) goes on to request the rank.
		if(finalResultNetworkState == 5)
		{
			StartCoroutine("WaitReceiveEventRank");
		}
		else
		{
			finalResultNetworkState = -1;
		}
	}
	
	// ランキング受信待ち
	private IEnumerator WaitReceiveEventRank()
	{
		// Also started directly from Open when nothing is sent. Error window 11 sets step 6;
		// EventFinalEndRankOk requests again and sets 5, and EventFinalEndRankCancel sets 7.
		finalResultNetworkState = 5;
		Singleton<NCMBEventManager>.Instance.GetEventOwnRank(Singleton<Game>.Instance.TournamentNum + 12 * Singleton<Game>.Instance.TournamentRound);
		while (finalResultNetworkState < 7)
		{
			while (Singleton<NCMBEventManager>.Instance.IsSyncConnecting())
			{
				yield return new WaitForEndOfFrame();
			}
			
			while (finalResultNetworkState == 6)
			{
				yield return new WaitForEndOfFrame();
			}
			
			if(Singleton<NCMBEventManager>.Instance.IsConnectError()
				&& finalResultNetworkState != 7)
			{
				finalResultNetworkState = 6;
				
				// エラー画面表示
				Singleton<NCMBEventManager>.Instance.OpenErrorWindow(11, gameObject);
			}
			else if(finalResultNetworkState != 7)
			{
				// 成功orエラー→了解ボタン
				finalResultNetworkState = 7;
				
				// リーダーボード表示
				finalResultWindow.SetPlayerRank(Singleton<Game>.Instance.PlayerRank);
			}
			else
			{
				// Reached after a rank cancel: the window is given -1 in place of a rank.
				finalResultNetworkState = 8;
				finalResultWindow.SetPlayerRank(-1);
			}
		}
		// Marks the end of the network sequence.
		finalResultNetworkState = -1;
	}
	
	//***********************************************
	// リザルトの非表示
	//***********************************************
	public void Close()
	{
		gameObject.SetActive(false);
	}
	
	//***********************************************
	// 熟練度演出ディレクション終了後
	//***********************************************
	public void CloseDirection()
	{
		// 成績表
		Singleton<ScoreCardManager>.Instance.OpenScoreCardResult();
	}

	/// <summary> リーダーボード終了 </summary>
	public void CloseLeaderBoard()
	{
		// Closing the leaderboard brings back the per-hole result window.
		Singleton<ScoreCardManager>.Instance.CloseLeaderBoard();
		resultWindow.Open();
	}

	/// <summary> 成績表終了 </summary>
	public void CloseScorecard()
	{
		Singleton<SoundManager>.Instance.PlaySE("Decide");

		if (Singleton<Game>.Instance.GameMode == GameModes.Practice)
		{
			// Practice goes to the final window after the score card; on the last practice hole it
			// is also set up for the end.
			finalResultWindow.Open();

			// プラクティスの最後のホールだったらセット
			if (Singleton<Game>.Instance.CurrentHoleIndex == Golf2Define.HoleNum - 1)
			{
				finalResultWindow.SetPracticeLast();
			}
		}
		else if (Singleton<Game>.Instance.GameMode == GameModes.Career)
		{
			// リーダーボード
			Singleton<ScoreCardManager>.Instance.OpenLeaderBoardResult();
		}
		else if (Singleton<Game>.Instance.GameMode == GameModes.MatchPlay && Singleton<Game>.Instance.IsLastHole())
		{
			// The match-play result object is activated before charaPlacement and open are called
			// on it.
			this.m_MatchPlayResultGUI.SetActive (true);
			this.m_MatchPlayResultGUI.GetComponent<MatchPlayResultGUI>().charaPlacement();
			this.m_MatchPlayResultGUI.GetComponent<MatchPlayResultGUI>().open();
		}
		else
		{
			// リザルト
			resultWindow.Open();
		}

		// 成績表閉じる
		Singleton<ScoreCardManager>.Instance.Close();
	}

	//***********************************************
	// リザルトの終了時
	//***********************************************
	public void CloseResult()
	{
		Singleton<SoundManager>.Instance.PlaySE("Decide");


		// リミット付きだとリトライボタン表示だから最終戦判定だけでいい
		if (Singleton<Game>.Instance.IsLastHole())
		{
			// Finalを呼ぶ
			finalResultWindow.Open();
		}
		else
		{
			// トーナメントだったら終了チェック
			if (Singleton<Game>.Instance.ModeInfomation == Game.ModeInfo.Tournament)
			{
				// Same day check as the send: the server day must equal the event id or be one day
				// before it.
				int tmpEventNo = Singleton<Game>.Instance.TournamentNum + Singleton<Game>.Instance.TournamentRound * 12;
				int courseDay = Singleton<NCMBEventManager>.Instance.EventCourseDay;
				if (courseDay != tmpEventNo && courseDay + 1 != tmpEventNo)
				{
					Singleton<NCMBEventManager>.Instance.OpenErrorWindow(2, gameObject);
					// Returning early leaves the result window open; EventEndOk carries out the
					// continue-and-close steps that were skipped here.
					return;
				}
			}

			OnContinueButtonPressed ();
		}

		// Reached on the last-hole path and after continuing.
		resultWindow.Close();
	}

	public void EventEndOk()
	{
		// ネクストホールへ進む
		OnContinueButtonPressed ();
		resultWindow.Close();
	}

	public void EventEndCancel()
	{
		// タイトルへ戻る
		Singleton<StageFlowBase>.Instance.GotoTitle();
	}

	public void EventFinalEndOk()
	{
		// Retries the time fetch; setting step 0 lets WaitSendEventData run its loop again.
		Singleton<NCMBEventManager>.Instance.GetNiftyTime();
		finalResultNetworkState = 0;
	}

	public void EventFinalEndCancel()
	{
		// Skips the time step; WaitSendEventData then restores the old record.
		finalResultNetworkState = 2;
	}

	public void EventFinalEndSendOk()
	{
		// Sends the event data again and returns to step 3 to wait for the result.
		Singleton<NCMBEventManager>.Instance.SetEventData(Singleton<Game>.Instance.TournamentNum + 12 * Singleton<Game>.Instance.TournamentRound, false, null, null);
		
		finalResultNetworkState = 3;
	}

	public void EventFinalEndSendCancel()
	{
		// Skips the send; WaitSendEventData then marks it as failed and restores the old record.
		finalResultNetworkState = 5;
	}

	public void EventFinalEndRankOk()
	{
		// Requests the rank again and returns to step 5 to wait for the result.
		Singleton<NCMBEventManager>.Instance.GetEventOwnRank(Singleton<Game>.Instance.TournamentNum + 12 * Singleton<Game>.Instance.TournamentRound);
		finalResultNetworkState = 5;
	}
	
	public void EventFinalEndRankCancel()
	{
		// Skips the rank; WaitReceiveEventRank then gives the window -1.
		finalResultNetworkState = 7;
	}

	public void CloseFinalShare()
	{
		// 優先順
		// 1.対戦
		// 2.キャリア
		// 3.大会
		// 4.練習
		if (this.m_MatchPlayResultGUI.activeInHierarchy)
		{
			// 対戦ある
			this.m_MatchPlayResultGUI.GetComponent<MatchPlayResultGUI>().NextResult();
		}
		else if (this.carrierResultDirection.gameObject.activeInHierarchy)
		{
			// キャリアディレクション
			this.carrierResultDirection.NextResult();
		}
		else if (this.tournamentResultDirection.gameObject.activeInHierarchy)
		{
			// 大会ディレクション
			this.tournamentResultDirection.NextResult();
		}
		else if (this.practiceResultDirection.gameObject.activeInHierarchy)
		{
			// 練習ディレクション
			this.practiceResultDirection.NextResult();
		}
	}

	//***********************************************
	// リトライボタンを押したとき
	//***********************************************
	private void OnRetryButtonPressed()
	{
		Singleton<SoundManager>.Instance.PlaySE("Decide");

		//プレミアム状態判定(プレミアム状態の場合は広告表示を行わない)
		if (!Singleton<Game>.Instance.IsUpgrade)
		{
			// The interstitial is reserved only for players who have not upgraded.
			AdMobInterstitialManager.Instance.ReserveFlag = true;
		}

		// リスタート処理
		OnRetryButtonPressedSub();

		return;
	}

	private IEnumerator WaitOnRetryButtonPressed()
	{
		// Checks each frame until the interstitial has finished showing, then runs the same
		// restart step.
		while (AdMobInterstitialManager.Instance.Showing)
		{
			yield return new WaitForEndOfFrame();
		}

		// 広告完了を待ってリスタート
		OnRetryButtonPressedSub();

		yield return null;
	}

	private void OnRetryButtonPressedSub()
	{
		// リスタート
		Singleton<StageFlowBase>.Instance.Restart();

		// The rectangle ad flag is set after every restart, whether or not the player has
		// upgraded.
		AdmobRectangleManager.Instance.ReserveFlag = true;
	}

	//***********************************************
	// コンティニューボタンを押したとき
	//***********************************************
	private void OnContinueButtonPressed()
	{
		//プレミアム状態判定(プレミアム状態の場合は広告表示を行わない)
		if (!Singleton<Game>.Instance.IsUpgrade)
		{
			// Same upgrade check as the retry path.
			AdMobInterstitialManager.Instance.ReserveFlag = true;
		}

		// ホールを先に進む
		OnContinueButtonPressedSub();

		return;
	}

	private IEnumerator WaitOnContinueButtonPressed()
	{
		// Checks each frame until the interstitial has finished showing, then moves on to the next
		// hole.
		while (AdMobInterstitialManager.Instance.Showing)
		{
			yield return new WaitForEndOfFrame();
		}

		// 広告完了を待ってホールを先に進む
		OnContinueButtonPressedSub();

		yield return null;
	}

	private void OnContinueButtonPressedSub()
	{
		// インフォメーション(もう見たよ)を見たかどうかをクリア
		Singleton<Game>.Instance.CourseIntroduction = true;

		// Practice uses its own next-hole step; every other mode uses GoToNextHole.
		if (Singleton<Game>.Instance.GameMode == GameModes.Practice)
		{
			Singleton<Game>.Instance.GoToPracticeNextHole();
		}
		else
		{
			// 次のホールへ
			Singleton<Game>.Instance.GoToNextHole();
		}

		AdmobRectangleManager.Instance.ReserveFlag = true;
	}

	/// <summary> アンロック条件を満たしているか確認 </summary>
	/// <returns>アンロック条件を満たしていたらtrue</returns>
	private bool IsUnlock()
	{
		// A negative UnlockStageID means there is nothing to unlock.
		CourseSelect.CourseTypes courseClass = Singleton<StageFlowBase>.Instance.Reward.UnlockClass;
		int stageId = Singleton<StageFlowBase>.Instance.Reward.UnlockStageID;

		// アンロック対象なし
		if (stageId < 0)
		{
			return false;
		}

		// 既にアンロック済み
		if (Singleton<Game>.Instance.IsUnlockStage(courseClass, stageId))
		{
			// A stage that is already unlocked is not offered again.
			return false;
		}

		return true;
	}
	
	/// <summary> ステージアンロック演出の開始 </summary>
	private void OpenUnlock()
	{
		//表示 
		this.unlockWindow.SetActive(true);
		
		// クラス
		CourseSelect.CourseTypes courseClass = Singleton<StageFlowBase>.Instance.Reward.UnlockClass;
		// courseSpriteNames is indexed by the enum's numeric value, so it needs an entry for each
		// course class.
		this.unlockClass.SetSprite(this.courseSpriteNames[(int)courseClass]);
		
		//解放したステージのインデックス→解放したホールを表示
		int holeNumber = Singleton<StageFlowBase>.Instance.Reward.UnlockStageID + 1;
		// The zero-based stage id is shown as a hole number; for example, id 4 is shown as 5 and
		// stage 4 is unlocked.
		this.unlockStageDouble.SetActive (true);
		this.unlockStageDouble.SetNum(holeNumber);
		
		//ステージ解放情報更新
		Singleton<Game>.Instance.UnlockStage(courseClass, holeNumber - 1);
	}

	/// <summary> ステージアンロック演出の終了 </summary>
	private void CloseUnlock()
	{
		this.unlockWindow.SetActive(false);

		// A pending bonus is shown before going back to the title.
		if (IsBonus())
		{
			OpenBonus();
			return;
		}
		
		Singleton<StageFlowBase>.Instance.GotoTitle();
	}
	


	/// <summary> ボーナス条件を満たしているか確認 </summary>
	/// <returns>ボーナス条件を満たしていたらtrue</returns>
	private bool IsBonus()
	{
		// Only a positive BonusCoin counts; zero or a negative value shows no bonus.
		return (Singleton<StageFlowBase>.Instance.Reward.BonusCoin <= 0) ? false : true;
	}
	
	/// <summary> ボーナス演出の開始 </summary>
	private void OpenBonus()
	{
		this.bonusWindow.SetActive(true);
	}
	
	/// <summary> ボーナス演出の終了 </summary>
	private void CloseBonus()
	{
		// セーブ
		Singleton<Game>.Instance.Save();
		
		// Goes back to the title only after the save on the line above.
		Singleton<StageFlowBase>.Instance.GotoTitle();
	}


}
