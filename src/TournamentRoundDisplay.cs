/*
 * Shows one tournament round as a tk2d button with rank and score counters and a lock cover, and
 * each setter passes one value to its child object.
 */
using UnityEngine;

public class TournamentRoundDisplay : MonoBehaviour
{
	[SerializeField]
	private NumberCounter rankNumberDisplay;

	[SerializeField]
	private NumberCounter scoreNumberDisplay;

	[SerializeField]
	private GameObject lockCover;

	public tk2dButton Button;

	public TournamentRoundDisplay()
	{
		
	}
	
	public void SetRank(int rank)
	{
		rankNumberDisplay.SetNum(rank);
	}

	public void SetScore(int score)
	{
		scoreNumberDisplay.SetNum(score);
	}

	public void SetLockEnabled(bool lockEnabled)
	{
		lockCover.SetActive(lockEnabled);
	}

	public void SetSpriteIndex(int index)
	{
		// The index is padded to two digits, so 3 selects thum_round_s_03 and 12 selects
		// thum_round_s_12.
		Button.GetComponent<tk2dSprite>().SetSprite("thum_round_s_" + index.ToString("00"));
	}
}
