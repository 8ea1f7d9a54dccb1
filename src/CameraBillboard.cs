/*
 * Each LateUpdate copies TargetCamera's rotation onto this object, and does nothing while no
 * camera is set.
 */
using UnityEngine;

/// <summary>
/// 指定カメラの方を常に向く（名前表示などのビルボード）。
/// </summary>
public class CameraBillboard : MonoBehaviour
{
	public Camera TargetCamera { get; set; }

	void LateUpdate()
	{
		if (TargetCamera == null)
		{
			return;
		}
		// カメラと同じ向きにすれば、正面がカメラに向いたまま画面と平行になる
		Transform cameraTransform = TargetCamera.transform;
		transform.rotation = cameraTransform.rotation;
	}
}
