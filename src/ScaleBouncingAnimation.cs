/*
 * Animates localScale relative to the scale captured in Awake, in one of three modes driven from
 * Update. Bounce eases from the current scale back to the original with a slight overshoot and,
 * when done, sends the configured message. Ones runs a single swell and return. Loop repeats the
 * swell every period until loopCuttingflag is set. Ending or cutting any mode restores the
 * original scale through OriginScale.
 */
using UnityEngine;

/// <summary>
/// 拡大縮小で弾む演出。
/// StartAnimation: 今の大きさから元の大きさへ弾みながら戻り、終わったら指定先へ名前でメッセージを送る。
/// StartAnimationOnes: 元の大きさから1回だけ膨らんで戻る（再生中は何もしない）。
/// StartAnimationLoop: 膨らんで戻るのをloopCuttingflagが立つまで繰り返す。
/// </summary>
public class ScaleBouncingAnimation : MonoBehaviour
{
	[SerializeField]
	private float seconds = 0.5f;

	// 膨らむ時の倍率
	[SerializeField]
	private float pulseScale = 1.2f;

	//　StartAnimation終了時に送るメッセージ先
	[SerializeField]
	private GameObject targetObject;

	[SerializeField]
	private string methodName;

	// trueにするとループを止めて元の大きさに戻す
	public bool loopCuttingflag;

	private enum Mode { None, Bounce, Ones, Loop }

	private Mode mode = Mode.None;
	private Vector3 originScale = Vector3.one;
	private Vector3 fromScale;
	private float elapsed;
	private bool ignoreTimeScale;

	void Awake()
	{
		originScale = transform.localScale;
		// A zero starting scale would make every pulse zero, so it falls back to one.
		if (originScale == Vector3.zero)
		{
			originScale = Vector3.one;
		}
	}

	// 止めて元の大きさに戻す
	public void OriginScale()
	{
		mode = Mode.None;
		transform.localScale = originScale;
	}

	public void StartAnimation()
	{
		fromScale = transform.localScale;
		Begin(Mode.Bounce, false);
	}

	public void StartAnimationOnes()
	{
		if (mode != Mode.None)
		{
			return;
		}
		Begin(Mode.Ones, false);
	}

	// ignoreTimeScale: Time.timeScaleが0の間も動かす
	public void StartAnimationLoop(bool ignoreTimeScale = false)
	{
		loopCuttingflag = false;
		Begin(Mode.Loop, ignoreTimeScale);
	}

	private void Begin(Mode mode, bool ignoreTimeScale)
	{
		this.mode = mode;
		this.ignoreTimeScale = ignoreTimeScale;
		elapsed = 0f;
	}

	void Update()
	{
		if (mode == Mode.None)
		{
			return;
		}
		if (mode == Mode.Loop && loopCuttingflag)
		{
			loopCuttingflag = false;
			OriginScale();
			return;
		}
		// ignoreTimeScaleの時はTime.timeScaleに関係なく進める
		elapsed += ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
		float t = (seconds > 0f) ? elapsed / seconds : 1f;

		if (mode == Mode.Loop)
		{
			SetPulse(t % 1f);
			return;
		}
		if (t < 1f)
		{
			if (mode == Mode.Bounce)
			{
				transform.localScale = fromScale + (originScale - fromScale) * EaseOutBack(t);
			}
			else
			{
				SetPulse(t);
			}
			return;
		}
		Mode ended = mode;
		OriginScale();
		if (ended == Mode.Bounce && targetObject != null && !string.IsNullOrEmpty(methodName))
		{
			targetObject.SendMessage(methodName);
		}
	}

	// t 0～1で元の大きさ→pulseScale倍→元の大きさ
	private void SetPulse(float t)
	{
		// At t 0.5 the sine is 1, giving the full 1.2 times with the default pulseScale.
		transform.localScale = originScale * (1f + (pulseScale - 1f) * Mathf.Sin(t * Mathf.PI));
	}

	// 少し行き過ぎてから戻る
	private static float EaseOutBack(float t)
	{
		const float s = 1.70158f;
		t -= 1f;
		// Starts at 0 and ends at 1 but passes 1 on the way: at t 0.7 it gives about 1.08, so the
		// scale briefly overshoots the original.
		return t * t * ((s + 1f) * t + s) + 1f;
	}
}
