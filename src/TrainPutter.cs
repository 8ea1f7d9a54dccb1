/*
 * Draws a trail behind the player's ball with a LineRenderer while the trial-ball item is active:
 * on each frame where the ball has moved, Update appends its position as a new vertex.
 * InitTrainPutter and CloseTrainPutter show or hide the object and clear the line and the
 * counters.
 */
using UnityEngine;
using System.Collections;

public class TrainPutter : MonoBehaviour
{
	LineRenderer line;
	int vectorNum;
	Vector3 linePos = Vector3.zero;
	Vector3 stackPos = Vector3.zero;

	public TrainPutter()
	{
		
	}
	
	// Use this for initialization
	void Start()
	{
		line = GetComponent<LineRenderer>();
	}

	void Update()
	{
		if (Singleton<StageFlowBase>.Instance.PlayerPlayer)
		{
			if (Singleton<StageFlowBase>.Instance.PlayerPlayer.ItemStatus_.TrialBallIsActive)
			{
				// Stack Target Pos In vector
				linePos = Singleton<StageFlowBase>.Instance.PlayerPlayer.ball.transform.position;
				linePos.y -= 0.02f;	// ボールの影に重なると見えなくなるため
				// A vertex is added only when the position differs from the last stored one, so a
				// ball at rest does not grow the line.
				if (linePos != stackPos)
				{
					vectorNum ++;
					line.SetVertexCount(vectorNum);
					line.SetPosition(vectorNum-1, linePos);
					stackPos = linePos;
				}
	
			}
			else{
				// Only the counter is reset here, so the next appended point calls
				// SetVertexCount(1) and cuts the old trail down to that one point.
				vectorNum = 0;
			}
		}
	}

	// トレイン物置モードを開始
	public void InitTrainPutter()
	{
		stackPos = Vector3.zero;
		gameObject.SetActive(true);
		// Start is called directly to fetch the LineRenderer, because line is still null if Unity
		// has not run Start yet.
		Start();
		line.SetVertexCount(0);
		vectorNum = 0;
	}

	// トレイン物置モードを終了
	public void CloseTrainPutter()
	{
		gameObject.SetActive(false);
		Start();
		// デリートトレイン
		line.SetVertexCount(0);
		vectorNum = 0;
		stackPos = Vector3.zero;
	}
}
