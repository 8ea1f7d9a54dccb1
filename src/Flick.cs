/*
 * Recognizes a quick swipe that starts on this object. The press frame records the position only
 * if the pointer is over the object. The release frame sets MouseFlick and TouchDelta if the hold
 * was short enough and the move long enough. Both values are cleared at the start of every Update,
 * so they are true for one frame only.
 */
using UnityEngine;

/// <summary>
/// このオブジェクト（コライダーがあればその上）で押して、すばやく払って離したのを見る。
/// MouseFlick: 払って離したフレームだけtrue / TouchDelta: 押してから離すまでに動いた量（画面座標）
/// </summary>
public class Flick : MonoBehaviour
{
	// 当たり判定に使うカメラ（未設定ならCamera.main）
	[SerializeField]
	private Camera viewCamera;

	// これより長く押していたらフリックにしない
	[SerializeField]
	private float maxSeconds = 0.3f;

	// これより短い動きはフリックにしない
	[SerializeField]
	private float minDistance = 10f;

	private bool pressed;
	private Vector3 pressPosition;
	private float pressSeconds;

	public bool MouseFlick { get; private set; }

	public Vector2 TouchDelta { get; private set; }

	void Update()
	{
		MouseFlick = false;
		TouchDelta = Vector2.zero;
		if (Input.GetMouseButtonDown(0))
		{
			// If the press began off this object, pressed stays false and the release is ignored.
			pressed = Drag.IsPointerOn(gameObject, viewCamera);
			pressPosition = Input.mousePosition;
			pressSeconds = 0f;
			return;
		}
		if (!pressed)
		{
			return;
		}
		// Time counts from the frame after the press.
		pressSeconds += Time.deltaTime;
		if (Input.GetMouseButton(0))
		{
			return;
		}
		pressed = false;
		Vector3 position = Input.mousePosition;
		Vector2 delta = new Vector2(position.x - pressPosition.x, position.y - pressPosition.y);
		// For example, releasing after 0.2 s with delta (30,40), a magnitude of 50, counts as a
		// flick.
		if (pressSeconds <= maxSeconds && delta.magnitude >= minDistance)
		{
			MouseFlick = true;
			TouchDelta = delta;
		}
	}
}
