/*
 * Drops the object from above its resting local position and lands it with a bounce easing.
 * StartAnimation fixes the resting point and resets time. Update turns the elapsed time into a 0-1
 * rate, and SetFallRate maps that rate through EaseOutBounce to a height offset. Only the
 * non-looping mode stops and sends its end message, once, after the fall plus the wait.
 */
using UnityEngine;

/// <summary>
/// 上から落ちてきて弾む演出。着地してwaitSeconds後に、指定先へ名前でメッセージを送る（argumentがあれば一緒に）。
/// ループ指定の時は落ちて弾むのを繰り返し、メッセージは送らない。
/// </summary>
public class FallBouncingAnimation : MonoBehaviour
{
	// 落ち始める高さ（解像度スケール1での値）
	[SerializeField]
	private float fallHeight = 300f;

	[SerializeField]
	private float fallSeconds = 0.6f;

	// 着地してからメッセージを送るまで
	[SerializeField]
	private float waitSeconds = 1f;

	//　演出終了時に送るメッセージ先
	[SerializeField]
	private GameObject targetObject;

	[SerializeField]
	private string methodName;

	public UnityEngine.Object argument;

	/// <summary>
	/// The resting position is captured on the first StartAnimation only, so restarting while the
	/// object is still raised does not move the landing point.
	/// </summary>
	private bool hasEndPosition;
	private Vector3 endPosition;
	private Vector2 scale = Vector2.one;
	private iTween.LoopType loopType = iTween.LoopType.none;
	private bool isPlaying;
	private float elapsed;

	public void StartAnimation(Vector2 scale)
	{
		StartAnimation(iTween.LoopType.none, scale);
	}

	public void StartAnimation(iTween.LoopType loopType, Vector2 scale)
	{
		if (!hasEndPosition)
		{
			endPosition = transform.localPosition;
			hasEndPosition = true;
		}
		this.scale = scale;
		this.loopType = loopType;
		elapsed = 0f;
		isPlaying = true;
		// Places the object at the top on the same frame it starts.
		SetFallRate(0f);
	}

	void Update()
	{
		if (!isPlaying)
		{
			return;
		}
		elapsed += Time.deltaTime;
		// A fallSeconds of zero or less counts as already landed (rate 1).
		float rate = (fallSeconds > 0f) ? elapsed / fallSeconds : 1f;
		if (loopType == iTween.LoopType.loop)
		{
			// Loop restarts from the top each cycle. For example, rate 1.25 becomes 0.25.
			SetFallRate(rate % 1f);
			return;
		}
		if (loopType == iTween.LoopType.pingPong)
		{
			// PingPong goes back up after landing. For example, rate 1.25 becomes 0.75.
			SetFallRate(Mathf.PingPong(rate, 1f));
			return;
		}
		SetFallRate(Mathf.Min(rate, 1f));
		// For example, with fallSeconds 0.6 and waitSeconds 1 the message goes out at 1.6 s.
		if (elapsed >= fallSeconds + waitSeconds)
		{
			isPlaying = false;
			SendEndMessage();
		}
	}

	// rate 0:一番上 1:着地
	private void SetFallRate(float rate)
	{
		// At rate 0 the easing is 0, so the offset is the full fallHeight*scale.y; at rate 1 the
		// easing is 1, so the offset is 0.
		float height = fallHeight * scale.y * (1f - EaseOutBounce(rate));
		transform.localPosition = endPosition + Vector3.up * height;
	}

	/// <summary>
	/// Four parabola pieces that end exactly at 1 when t=1: 7.5625*(1-2.625/2.75)^2+0.984375 =
	/// 0.015625+0.984375.
	/// </summary>
	private static float EaseOutBounce(float t)
	{
		if (t < 1f / 2.75f)
		{
			return 7.5625f * t * t;
		}
		if (t < 2f / 2.75f)
		{
			t -= 1.5f / 2.75f;
			return 7.5625f * t * t + 0.75f;
		}
		if (t < 2.5f / 2.75f)
		{
			t -= 2.25f / 2.75f;
			return 7.5625f * t * t + 0.9375f;
		}
		t -= 2.625f / 2.75f;
		return 7.5625f * t * t + 0.984375f;
	}

	private void SendEndMessage()
	{
		if (targetObject == null || string.IsNullOrEmpty(methodName))
		{
			return;
		}
		if (argument != null)
		{
			targetObject.SendMessage(methodName, argument);
		}
		else
		{
			targetObject.SendMessage(methodName);
		}
	}
}
