/*
 * Drives one persistent full-screen filter whose alpha moves toward 0 or 1 over a set time, plus a
 * separate touch-blocking filter. StartFade records the start alpha, target, duration and an
 * optional callback. Update then interpolates each frame, and EndFade snaps to the target, clears
 * the flags and sends the callback by name. A new fade simply overwrites the running one.
 */
using UnityEngine;

/// <summary>
/// 画面全体のフェード（FadeOut:暗転 / FadeIn:明転）とタッチ禁止フィルター。
/// フェード中はfadeflag、暗転中はfadeOutFlagが立ち、終わると指定先へ名前でメッセージを送る。
/// </summary>
public class Fade : Singleton<Fade>
{
	[SerializeField]
	private float defaultFadeTime = 0.5f;

	// 全画面を覆うフィルター（暗さに合わせてアルファを変える。見えている間は非表示）
	[SerializeField]
	private GameObject fadeFilter;

	// タッチを受け止めて下に通さないフィルター
	[SerializeField]
	private GameObject touchFilter;

	// 0:見えている 1:真っ暗。シーンは暗い状態から始まりFadeInで見えるようになる
	private float alpha = 1f;
	/// <summary>
	/// A fade starts from the current alpha, not from 0 or 1, so a fade that interrupts another one
	/// continues from the partial darkness without a jump.
	/// </summary>
	private float fromAlpha;
	private float toAlpha;
	private float fadeTime;
	private float elapsed;
	/// <summary>
	/// The callback is held only until EndFade, which clears it, so each fade sends its message at
	/// most once.
	/// </summary>
	private GameObject callbackTarget;
	private string callbackMethod;

	public float DefaultFadeTime { get { return defaultFadeTime; } }

	// フェード中はtrue
	public bool fadeflag { get; private set; }

	// 暗転（FadeOut）中はtrue
	public bool fadeOutFlag { get; private set; }

	void Awake()
	{
		// シーンをまたいで1つだけ残す
		if (Instance == this)
		{
			DontDestroyOnLoad(gameObject);
		}
		else
		{
			// A second copy removes this component and returns before it touches the filter, so
			// only the first instance drives the screen.
			Destroy(this);
			return;
		}
		// Applies the starting alpha of 1 at once, so the screen stays covered until the first
		// FadeIn.
		ApplyAlpha();
	}

	public void FadeIn()
	{
		FadeIn(defaultFadeTime);
	}

	// time秒で明転し、終わったらtargetのmethodを呼ぶ
	public void FadeIn(float time, GameObject target = null, string method = null)
	{
		StartFade(0f, time, target, method);
	}

	public void FadeOut()
	{
		FadeOut(defaultFadeTime);
	}

	// time秒で暗転し、終わったらtargetのmethodを呼ぶ
	public void FadeOut(float time, GameObject target = null, string method = null)
	{
		StartFade(1f, time, target, method);
	}

	public void EnableTouch()
	{
		if (touchFilter != null)
		{
			// An inactive touch filter lets touches reach the objects below it, which is why
			// enabling touch hides it.
			touchFilter.SetActive(false);
		}
	}

	public void DisableTouch()
	{
		if (touchFilter != null)
		{
			touchFilter.SetActive(true);
		}
	}

	// フィルターを描くレイヤーを変える（"GUI"、"ThisSide"など）
	public void SetFadefilterLayer(string layerName)
	{
		int layer = LayerMask.NameToLayer(layerName);
		// NameToLayer returns -1 for an unknown name, and in that case the layer is left
		// unchanged.
		if (fadeFilter != null && layer >= 0)
		{
			fadeFilter.layer = layer;
		}
	}

	// 新しいフェードは前のフェードを置き換える（前のコールバックは呼ばれない）
	private void StartFade(float to, float time, GameObject target, string method)
	{
		fromAlpha = alpha;
		toAlpha = to;
		fadeTime = time;
		elapsed = 0f;
		callbackTarget = target;
		callbackMethod = method;
		fadeflag = true;
		// Only a fade toward 1 (FadeOut) counts as darkening.
		fadeOutFlag = (to > 0f);
		// With a time of zero or less the fade ends inside this call, so the callback runs before
		// FadeIn or FadeOut returns.
		if (time <= 0f)
		{
			EndFade();
		}
	}

	void Update()
	{
		if (!fadeflag)
		{
			return;
		}
		elapsed += Time.deltaTime;
		// 浮動小数の足し算の誤差で1フレーム遅れないように少しだけ余裕を持たせる
		if (elapsed >= fadeTime - 0.0001f)
		{
			EndFade();
			return;
		}
		// Here elapsed/fadeTime is below 1. For example, a fade from 1 to 0 over 0.5 s gives alpha
		// 0.6 at elapsed 0.2.
		alpha = Mathf.Lerp(fromAlpha, toAlpha, elapsed / fadeTime);
		ApplyAlpha();
	}

	private void EndFade()
	{
		alpha = toAlpha;
		fadeflag = false;
		fadeOutFlag = false;
		ApplyAlpha();

		// The callback is copied and cleared before it is sent, so a callback that starts a new
		// fade keeps the new fade's callback.
		GameObject target = callbackTarget;
		string method = callbackMethod;
		callbackTarget = null;
		callbackMethod = null;
		if (target != null && !string.IsNullOrEmpty(method))
		{
			target.SendMessage(method);
		}
	}

	private void ApplyAlpha()
	{
		if (fadeFilter == null)
		{
			return;
		}
		// The filter is turned off only at exactly 0, which is reached when a FadeIn ends.
		fadeFilter.SetActive(alpha > 0f);
		Renderer renderer = fadeFilter.GetComponent<Renderer>();
		if (renderer != null)
		{
			Color color = renderer.material.color;
			color.a = alpha;
			renderer.material.color = color;
		}
	}
}
