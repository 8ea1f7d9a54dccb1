/*
 * Shows a scorecard for one half of the current course, or hands the pause and result views to the
 * multi-player card when ScoreManager holds any scores. Opening either view picks the half that
 * contains the current hole. ChangeTab then updates the header and calls SetScore, which fills
 * each row from CalcScore. CalcScore combines the par and yard tables with the game's hole scores,
 * and as it goes it writes running half totals back to Game.
 */
using UnityEngine;
using UnityEngine.UI;

public class PracticeScorecard : ScorecardBase
{
	[SerializeField]
	private PracticeScore[] practiceScore;
	[SerializeField]
	private PracticeScore footerScore;
	[SerializeField]
	private PracticeScore totalScore;
	[SerializeField]
	private GameObject nowHolePickUp;
	[SerializeField]
	private tk2dSprite headerMain;
	[SerializeField]
	private GameObject headerIn;
	[SerializeField]
	private GameObject headerOut;
	[SerializeField]
	private Text textIn;
	[SerializeField]
	private Text textOut;
	[SerializeField]
	private Text m_GoodPlayPointNum;
	[SerializeField]
	private Text textFotterHole;

	[SerializeField]
	private GameObject pauseObj;
	[SerializeField]
	private GameObject resultObj;
	[SerializeField]
	private AutoTextSetter courseNameText;

	[SerializeField]
	private CareerScorecard multiScorecard;

	/// <summary>
	/// Tracks which half is shown. ChangeTab flips this flag before using it, so the open methods
	/// store the opposite of the half they want.
	/// </summary>
	private bool isInCourse;

	private struct CourseTotalScore
	{
		public PracticeScore.Info[] inCourse;
		public PracticeScore.Info[] outCourse;
		public PracticeScore.Info inCourseTotal;
		public PracticeScore.Info outCourseTotal;
	}

	private void Start()
	{
		courseNameText.LoadText(Singleton<Game>.Instance.CurrentCourseIndex, Utility.GetCourseTextPath());
	}

	private void Update()
	{
	}

	public override void OpenPause()
	{
		// If any scores are recorded, the pause view goes to the multi-player card instead of this
		// one.
		if (Singleton<ScoreManager>.Instance.GetAllScore().Count != 0)
		{
			multiScorecard.OpenPracticePause();
		}
		else
		{
			headerMain.gameObject.GetComponent<BoxCollider>().enabled = false;
			gameObject.SetActive(true);
			pauseObj.SetActive(true);
			resultObj.SetActive(false);
			// Stored negated because ChangeTab inverts it, which leaves the half that IsInCource
			// reports for the current hole.
			isInCourse = !Singleton<Game>.Instance.StageData.IsInCource(Singleton<Game>.Instance.CurrentHoleIndex);
			ChangeTab();
		}
	}

	public override void OpenResult()
	{
		if (Singleton<ScoreManager>.Instance.GetAllScore().Count != 0)
		{
			multiScorecard.OpenPracticeResult();
		}
		else
		{
			headerMain.gameObject.GetComponent<BoxCollider>().enabled = false;
			gameObject.SetActive(true);
			pauseObj.SetActive(false);
			resultObj.SetActive(true);
			isInCourse = !Singleton<Game>.Instance.StageData.IsInCource(Singleton<Game>.Instance.CurrentHoleIndex);
			ChangeTab();
		}
	}

	public override void Close()
	{
		// Hides both cards, whichever one OpenPause or OpenResult showed.
		gameObject.SetActive(false);
		multiScorecard.gameObject.SetActive(false);
	}

	private void ChangeTab()
	{
		isInCourse = !isInCourse;
		// The footer label, sprite suffix, tab colours and header objects all follow the flipped
		// value.
		textFotterHole.text = (!isInCourse) ? "Out" : "In";
		headerMain.SetSprite("flame_inout_up_" + ((!isInCourse) ? "out" : "in"));
		textIn.color = ((!isInCourse) ? Color.white : Color.black);
		textOut.color = ((!isInCourse) ? Color.black : Color.white);
		headerIn.SetActive(!isInCourse);
		headerOut.SetActive(isInCourse);

		SetScore(isInCourse);
	}

	private void SetScore(bool isInCourse)
	{
		int num = 0;
		int currentCourseIndex = Singleton<Game>.Instance.CurrentCourseIndex;
		// Holes per half; with HoleNum 18 this is 9.
		int num2 = Golf2Define.HoleNum / 2;
		CourseTotalScore courseTotalScore = CalcScore();
		PracticeScore.Info[] array;
		if (isInCourse)
		{
			num = num2;
			array = courseTotalScore.inCourse;
		}
		else
		{
			num = 0;
			array = courseTotalScore.outCourse;
		}
		PracticeScore[] array2 = practiceScore;
		foreach (PracticeScore practiceScore in array2)
		{
			// num is the absolute hole index. num % num2 maps it into the half array and num + 1
			// is the printed hole number, so index 12 with num2 9 gives entry 3 and label 13.
			practiceScore.SetInfo(array[num % num2], num + 1);
			if (num == Singleton<Game>.Instance.CurrentHoleIndex)
			{
				nowHolePickUp.SetActive(true);
				// Places the marker one unit further along z than the current hole's row.
				nowHolePickUp.transform.localPosition = new Vector3(practiceScore.transform.localPosition.x, practiceScore.transform.localPosition.y, practiceScore.transform.localPosition.z + 1f);
			}
			num++;
		}
		if (isInCourse)
		{
			footerScore.SetInfo(courseTotalScore.inCourseTotal, 0);
		}
		else
		{
			footerScore.SetInfo(courseTotalScore.outCourseTotal, 0);
		}
		// The grand total adds both halves with Info's + operator.
		totalScore.SetInfo(courseTotalScore.outCourseTotal + courseTotalScore.inCourseTotal, 0);
	}

	private CourseTotalScore CalcScore()
	{
		CourseTotalScore result = default(CourseTotalScore);
		int currentCourseIndex = Singleton<Game>.Instance.CurrentCourseIndex;
		int num = Golf2Define.HoleNum / 2;
		int[] holeScoreArray = Singleton<Game>.Instance.GetHoleScoreArray();
		result.inCourse = new PracticeScore.Info[num];
		result.outCourse = new PracticeScore.Info[num];
		result.inCourseTotal = new PracticeScore.Info();
		result.outCourseTotal = new PracticeScore.Info();
		// Totals start at zero and accumulate in the loops below.
		result.inCourseTotal.par = 0;
		result.inCourseTotal.score = 0;
		result.inCourseTotal.yard = 0;
		result.inCourseTotal.stroke = 0;
		result.outCourseTotal.par = 0;
		result.outCourseTotal.score = 0;
		result.outCourseTotal.yard = 0;
		result.outCourseTotal.stroke = 0;

		for (int i = 0; i < num; i++)
		{
			result.outCourse[i] = new PracticeScore.Info();
			result.outCourse[i].par = Utility.FindParTable().GetHolePar(currentCourseIndex, i);
			result.outCourse[i].score = holeScoreArray[i];
			// int.MaxValue marks an unplayed hole, which gets no stroke. Stroke is score plus par,
			// so score holds the result relative to par.
			if (result.outCourse[i].score != int.MaxValue)
			{
				result.outCourse[i].stroke = result.outCourse[i].score + result.outCourse[i].par;
			}
			result.outCourse[i].yard = Utility.FindYardTable().GetYard(currentCourseIndex, i);

			if (result.outCourse[i].score != int.MaxValue)
			{
				result.outCourseTotal += result.outCourse[i];
				// Side effect: after each played hole, Game's out stack score gets the running out
				// total, ending at the sum over played holes.
				Singleton<Game>.Instance.StackScoreOut = result.outCourseTotal.score;
			}
			else
			{
				// Unplayed holes still add their par and yard, so those two totals always cover
				// the whole half.
				result.outCourseTotal.par += result.outCourse[i].par;
				result.outCourseTotal.yard += result.outCourse[i].yard;
			}
		}
		for (int i = num; i < Golf2Define.HoleNum; i++)
		{
			// i % num shifts the in holes to start at array index zero.
			result.inCourse[i % num] = new PracticeScore.Info();
			result.inCourse[i % num].par = Utility.FindParTable().GetHolePar(currentCourseIndex, i);
			result.inCourse[i % num].score = holeScoreArray[i];
			if (result.inCourse[i % num].score != int.MaxValue)
			{
				result.inCourse[i % num].stroke = result.inCourse[i % num].par + result.inCourse[i % num].score;
			}
			result.inCourse[i % num].yard = Utility.FindYardTable().GetYard(currentCourseIndex, i);
			if (result.inCourse[i % num].score != int.MaxValue)
			{
				result.inCourseTotal += result.inCourse[i % num];
				Singleton<Game>.Instance.StackScoreIn = result.inCourseTotal.score;
			}
			else
			{
				result.inCourseTotal.par += result.inCourse[i % num].par;
				result.inCourseTotal.yard += result.inCourse[i % num].yard;
			}
		}
		return result;
	}
}
