/*
 * Fills a closest-to-the-hole scorecard from ScoreManager's per-player score lists. Opening in
 * pause or result mode shows the matching object and rebuilds every row. Rows at or past
 * ContinuityHoleMax get only a position-based hole number. Played rows get their par from the par
 * table and up to three players' distances, and these are also added into the total row.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ニアピン（Closest To The Hole）トーナメントのスコアカード。1行が1ホールで、3人のピンまでの距離を出す。
/// 距離は ScoreManager の各ホールの値（ヤード×100、int.MaxValue は記録なし）。
/// </summary>
public class CTTHScoreCard : ScorecardBase
{
	[SerializeField]
	private CTTHScore[] ctthScore;
	[SerializeField]
	private CTTHScore totalScore;
	[SerializeField]
	private Text[] playerNameText;
	[SerializeField]
	private GameObject pauseObj;
	[SerializeField]
	private GameObject resultObj;

	public override void OpenPause()
	{
		Open(true);
	}

	public override void OpenResult()
	{
		Open(false);
	}

	public override void Close()
	{
		gameObject.SetActive(false);
	}

	private void Open(bool pause)
	{
		gameObject.SetActive(true);
		pauseObj.SetActive(pause);
		resultObj.SetActive(!pause);
		SetScore();
	}

	private void SetScore()
	{
		int courseIndex = Singleton<Game>.Instance.CurrentCourseIndex;
		List<ScoreManager.ScoreInfo> scoreList = Singleton<ScoreManager>.Instance.GetAllScore();
		CTTHScore.Info total = new CTTHScore.Info();
		total.par = 0;

		for (int hole = 0; hole < ctthScore.Length; ++hole)
		{
			CTTHScore.Info info = new CTTHScore.Info();
			// holeNo starts as the row position + 1 and, for played rows, is replaced by the
			// zero-based number from GetHoleNumber + 1.
			int holeNo = hole + 1;
			if (hole < Singleton<Game>.Instance.ContinuityHoleMax)
			{
				int holeNumber = Singleton<Game>.Instance.GetHoleNumber(hole);
				holeNo = holeNumber + 1;
				info.par = Utility.FindParTable().GetHolePar(courseIndex, holeNumber);
				info.yard0 = GetYard(scoreList, 0, hole);
				info.yard1 = GetYard(scoreList, 1, hole);
				info.yard2 = GetYard(scoreList, 2, hole);
				CTTHScore.Info played = new CTTHScore.Info();
				played.par = info.par;
				// int.MaxValue marks a missing record. It is kept on the hole row, but it becomes
				// NoInfo before being added, so the marker is never summed into the total as a
				// distance.
				played.yard0 = info.yard0 == int.MaxValue ? CTTHScore.Info.NoInfo : info.yard0;
				played.yard1 = info.yard1 == int.MaxValue ? CTTHScore.Info.NoInfo : info.yard1;
				played.yard2 = info.yard2 == int.MaxValue ? CTTHScore.Info.NoInfo : info.yard2;
				total = total + played;
			}
			ctthScore[hole].SetInfo(info, holeNo);
		}
		totalScore.SetInfo(total, 0);

		for (int p = 0; p < scoreList.Count && playerNameText != null && p < playerNameText.Length; ++p)
		{
			playerNameText[p].text = scoreList[p].playerName;
		}
	}

	private static int GetYard(List<ScoreManager.ScoreInfo> scoreList, int player, int hole)
	{
		// A missing player, or a hole that player has not reached, returns NoInfo instead of
		// indexing out of range.
		if (player >= scoreList.Count || scoreList[player].listScore.Count <= hole)
		{
			return CTTHScore.Info.NoInfo;
		}
		return scoreList[player].listScore[hole];
	}
}
