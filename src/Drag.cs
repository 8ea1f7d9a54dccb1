/*
 * Tracks a left-button drag that began over this object's collider. Each Update first resets
 * Delta. A press decides whether the drag counts, and after that Delta reports the mouse movement
 * since the previous frame until the button is released.
 */
using UnityEngine;

/// <summary>
/// このオブジェクト（コライダーがあればその上）で押してからのマウスのドラッグを見る。
/// MouseDrag: ドラッグ中 / Delta: このフレームで動いた量（画面座標）
/// </summary>
public class Drag : MonoBehaviour
{
	// 当たり判定に使うカメラ（未設定ならCamera.main）
	[SerializeField]
	private Camera viewCamera;

	private Vector3 lastPosition;

	public bool MouseDrag { get; private set; }

	public Vector2 Delta { get; private set; }

	void Update()
	{
		Delta = Vector2.zero;
		if (Input.GetMouseButtonDown(0))
		{
			MouseDrag = IsPointerOn(gameObject, viewCamera);
			lastPosition = Input.mousePosition;
			// The press frame only records the start point, so Delta is zero on that frame.
			return;
		}
		if (!MouseDrag)
		{
			return;
		}
		if (!Input.GetMouseButton(0))
		{
			// Releasing the button ends the drag, and the movement in that frame is not reported.
			MouseDrag = false;
			return;
		}
		Vector3 position = Input.mousePosition;
		Delta = new Vector2(position.x - lastPosition.x, position.y - lastPosition.y);
		lastPosition = position;
	}

	/// <summary>
	/// マウスの位置がobjのコライダーの上か（コライダーかカメラが無ければ画面全体を受け付ける）
	/// </summary>
	public static bool IsPointerOn(GameObject obj, Camera camera)
	{
		Collider collider = obj.GetComponent<Collider>();
		if (camera == null)
		{
			camera = Camera.main;
		}
		if (collider == null || camera == null)
		{
			return true;
		}
		Ray ray = camera.ScreenPointToRay(Input.mousePosition);
		RaycastHit hit;
		return collider.Raycast(ray, out hit, float.PositiveInfinity);
	}
}
