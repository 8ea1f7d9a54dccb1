/*
 * Shows either the pause panel or the result panel of the same board. UpdateScore fills a fixed
 * number of row widgets from ScoreManager's list, asking it to refresh rankings first when the
 * list has entries.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ラウンド中の順位表（キャリア）。ScoreManager の全スコアを順位順に1行ずつ出す。
/// </summary>
public class LeaderBoard : MonoBehaviour
{
	[SerializeField]
	private LeaderBoardInfo[] leaderBoardInfo;
	[SerializeField]
	private GameObject pauseObj;
	[SerializeField]
	private GameObject resultObj;

	public void OpenPause()
	{
		gameObject.SetActive(true);
		pauseObj.SetActive(true);
		resultObj.SetActive(false);
	}

	public void OpenResult()
	{
		gameObject.SetActive(true);
		pauseObj.SetActive(false);
		resultObj.SetActive(true);
	}

	public void Close()
	{
		gameObject.SetActive(false);
	}

	/// <summary>
	/// 順位を計算しなおして表示を更新する
	/// </summary>
	public void UpdateScore()
	{
		List<ScoreManager.ScoreInfo> scoreList = Singleton<ScoreManager>.Instance.GetAllScore();
		// Ranking is not refreshed when there are no scores, and every row then gets empty info.
		if (scoreList.Count != 0)
		{
			Singleton<ScoreManager>.Instance.UpdateRanking();
		}
		for (int i = 0; i < leaderBoardInfo.Length; ++i)
		{
			LeaderBoardInfo.Info info = new LeaderBoardInfo.Info();
			// Rows past the end of the score list are filled with default, blank info.
			if (i < scoreList.Count)
			{
				ScoreManager.ScoreInfo score = scoreList[i];
				info.playerName = score.playerName;
				// A player with no recorded holes shows a name, but the score fields keep their
				// default values.
				if (score.listScore.Count != 0)
				{
					info.score = score.sumScore;
					// The hole count is the number of recorded hole scores.
					info.hole = score.listScore.Count;
					info.ranking = score.ranking;
					info.rankingUpDown = score.GetRankingUpDown();
				}
			}
			leaderBoardInfo[i].SetInfo(info);
		}
	}
}
