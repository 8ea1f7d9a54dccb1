/*
 * Shows stage limits on counters: it picks which counters appear for a limit type, packs times
 * into one number for display, and sets the stroke count.
 */
using UnityEngine;

public class GameLimitNumbers : MonoBehaviour
{
	[SerializeField]
	NumberCounter timeNumbers = null;
	[SerializeField]
	NumberCounter strokeNumbers = null;
	[SerializeField]
	private GameObject timeComma = null;

	/// <summary>
	/// Stroke turns on the stroke counter, Unlimited hides the whole object, and other types leave
	/// the display as it is.
	/// </summary>
	public void SetLimitType( StageFlowBase.LimitType limitType )
	{
		switch( limitType )
		{
			case StageFlowBase.LimitType.Stroke:
				strokeNumbers.SetActive( true );
				break;
			case StageFlowBase.LimitType.Unlimited:
				gameObject.SetActive( false );
				break;
		}
	}

	public void SetTime( float time )
	{
		float second = time / 60f;// 10にしないと時間になっているが、秒にあたるインデックスを使っているので、100にした
		float minute = time % 60f;
		// Whole minutes times 100 plus the remaining whole seconds; for example, 125 gives 2 * 100
		// + 5 = 205.
		int time10 = ( int )second * 100 + ( int )minute;
		timeNumbers.SetNum( time10 );
	}

	public void SetClearTime( float time, float timeLimit )
	{
		// Packs the time left the same way and adds 1; for example, a limit of 180 and a time of
		// 65.5 leave 114.5, which gives 154 + 1 = 155.
		var tempTime = timeLimit - time;
		float second = tempTime / 60f;
		float minute = tempTime % 60f;
		int time10 = ( int )second * 100 + ( int )minute;
		timeNumbers.SetNum( time10 + 1 );
	}

	public void SetStroke( int num )
	{
		strokeNumbers.SetNum( num );
	}
}
