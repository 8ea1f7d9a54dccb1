/*
 * Rebuilds a three-player stroke scorecard each time it opens in pause or result mode. For each
 * played hole below ContinuityHoleMax it looks up par and copies each finished player's score and
 * stroke into the row and into running sums. It also moves the current-hole marker next to the row
 * of the hole being played. The total row gets the summed par and the per-player sums.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 3人で回るラウンド（キャリア、NPCありの練習）のスコアカード。1行が1ホール。
/// </summary>
public class CareerScorecard : ScorecardBase
{
	[SerializeField]
	private CareerScore[] careerScore;
	[SerializeField]
	private CareerScore totalScore;
	[SerializeField]
	private GameObject nowHolePickUp;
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

	public void OpenPracticePause()
	{
		Open(true);
	}

	public void OpenPracticeResult()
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
		CareerScore.Info total = new CareerScore.Info();
		total.par = 0;
		// The sums are per player and capped at three, like the fields in a row. Skipped holes add
		// nothing to them.
		int[] sumScore = new int[3];
		int[] sumStroke = new int[3];

		for (int hole = 0; hole < careerScore.Length; ++hole)
		{
			CareerScore.Info info = new CareerScore.Info();
			int holeNo = hole + 1;
			if (hole < Singleton<Game>.Instance.ContinuityHoleMax)
			{
				int holeNumber = Singleton<Game>.Instance.GetHoleNumber(hole);
				holeNo = holeNumber + 1;
				info.par = Utility.FindParTable().GetHolePar(courseIndex, holeNumber);
				total.par += info.par;
				// 打ち終わったホールだけ表示する（int.MaxValue はスキップしたホール）
				for (int p = 0; p < scoreList.Count && p < 3; ++p)
				{
					List<int> scores = scoreList[p].listScore;
					// A hole marked int.MaxValue, or one not yet reached, leaves that player's
					// cells at the Info defaults and out of the sums. strokeScore must have an
					// entry for every hole that listScore has.
					if (scores.Count > hole && scores[hole] != int.MaxValue)
					{
						SetPlayer(info, p, scores[hole], scoreList[p].strokeScore[hole]);
						sumScore[p] += scores[hole];
						sumStroke[p] += scoreList[p].strokeScore[hole];
					}
				}
				if (holeNumber == Singleton<Game>.Instance.CurrentHoleIndex && nowHolePickUp)
				{
					Vector3 pos = careerScore[hole].transform.localPosition;
					nowHolePickUp.SetActive(true);
					// The marker is placed at the row's local position, offset by one unit along
					// local z.
					nowHolePickUp.transform.localPosition = new Vector3(pos.x, pos.y, pos.z + 1.0f);
				}
			}
			careerScore[hole].SetInfo(info, holeNo);
		}

		for (int p = 0; p < scoreList.Count && p < 3; ++p)
		{
			SetPlayer(total, p, sumScore[p], sumStroke[p]);
			if (playerNameText != null && p < playerNameText.Length)
			{
				playerNameText[p].text = scoreList[p].playerName;
			}
		}
		totalScore.SetInfo(total, 0);
	}

	/// <summary>
	/// Any player index above 1 writes player 3's fields, which is why callers limit player to 0-2.
	/// </summary>
	private static void SetPlayer(CareerScore.Info info, int player, int score, int stroke)
	{
		if (player == 0) { info.player1Score = score; info.player1Stroke = stroke; }
		else if (player == 1) { info.player2Score = score; info.player2Stroke = stroke; }
		else { info.player3Score = score; info.player3Stroke = stroke; }
	}
}
