/*
 * Moves the transform in a straight line from a recorded start point toward a target scaled per
 * axis, at a speed that reaches the target after moveTime seconds. StartAnimation records the
 * start only once, snaps back to it and begins. Update then advances the transform each frame
 * until Stop is called. ResetPosition snaps back to the start but leaves playback running.
 */
using UnityEngine;

/// <summary>
/// 始点から目標座標へ一定の速さで動かす（メートゲージのクラブアイコン）。
/// 目標座標は解像度スケール1での値で、StartAnimationに渡すスケールを掛けて使う。
/// 目標に着いても止めるまでは同じ速さで進み続ける（強制打撃位置を越えられるように）。
/// </summary>
public class LerpAnimation : MonoBehaviour
{
	[SerializeField]
	private Vector3 targetPosition;

	// 始点から目標までにかける秒数
	[SerializeField]
	private float moveTime = 1f;

	private Vector2 scale = Vector2.one;
	private bool hasStartPosition;
	private Vector3 startPosition;
	private bool isPlaying;
	private float elapsed;

	// 動き始める位置（まだ動かしていなければ今の位置）
	public Vector3 StartPosition
	{
		get { return hasStartPosition ? startPosition : transform.position; }
	}

	public float GetMoveTime()
	{
		return moveTime;
	}

	public Vector3 GetScaledTargetPosition()
	{
		return new Vector3(targetPosition.x * scale.x, targetPosition.y * scale.y, targetPosition.z);
	}

	public void StartAnimation(Vector2 scale)
	{
		this.scale = scale;
		if (!hasStartPosition)
		{
			startPosition = transform.position;
			hasStartPosition = true;
		}
		transform.position = startPosition;
		elapsed = 0f;
		isPlaying = true;
	}

	public void Stop()
	{
		isPlaying = false;
	}

	public void ResetPosition()
	{
		if (hasStartPosition)
		{
			transform.position = startPosition;
		}
		elapsed = 0f;
	}

	void Update()
	{
		if (!isPlaying)
		{
			return;
		}
		elapsed += Time.deltaTime;
		// t is not clamped, so the object keeps moving past the target: with moveTime 1, after 1.5
		// s t is 1.5 and the object sits half the start-to-target distance beyond the target.
		float t = (moveTime > 0f) ? elapsed / moveTime : 1f;
		transform.position = startPosition + (GetScaledTargetPosition() - startPosition) * t;
	}
}
