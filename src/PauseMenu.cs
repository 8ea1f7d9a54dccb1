/*
 * Shows the pause overlay with the current hole's number, par and yardage, and sends the quit and
 * retry buttons to the stage flow. Open activates the object first, then looks up par and yardage
 * from the zero-based course and hole indexes.
 */
using UnityEngine;
using UnityEngine.UI;

public class PauseMenu : MonoBehaviour
{

	[SerializeField]
	string[] courseSpriteNames;

	[SerializeField]
	tk2dSprite courseSprite;

	[SerializeField]
	NumberCounter parNumberDisplay;
	[SerializeField]
	NumberCounter holeNumberDisplay;
	[SerializeField]
	NumberCounter yardNumberDisplay;

	public void Open()
	{
		gameObject.SetActive(true);

		courseSprite.SetSprite(courseSpriteNames[0]);

		int hole = Singleton<Game>.Instance.CurrentHoleIndex;
		// Display is one-based, so hole index 0 shows as hole 1.
		int holeNum = hole + 1;
		int par = Utility.FindParTable().GetHolePar(Singleton<Game>.Instance.CurrentCourseIndex, hole);
		holeNumberDisplay.SetNum(holeNum);
		parNumberDisplay.SetNum(par);

		YardTable yardTable = Utility.FindYardTable();
		int yard = yardTable.GetYard(Singleton<Game>.Instance.CurrentCourseIndex, hole);
		yardNumberDisplay.SetNum(yard);
	}

	void OnQuitButtonPressed()
	{
		Singleton<StageFlowBase>.Instance.GotoTitle();
	}

	void OnRetryButtonPressed()
	{
		Singleton<StageFlowBase>.Instance.Restart();
	}
}
