/*
 * Widens a RectTransform once in Awake by multiplying its sizeDelta.x by the ratio of the
 * tk2dCamera's target to native horizontal resolution, leaving height, position and scale
 * unchanged.
 */
using UnityEngine;

// UnityのRectTransfrom用スクリプト
public class AutoScaleUnityScrollBar : MonoBehaviour
{

    public enum ScalingMode
    {
        // 狭い幅に対して縦横共に同じ縮小率を掛ける
        UseMin,

        // 広い幅に対して
        UseMax,

        // 縦横別々の縮小率を掛ける
        UseBoth,

        // 3Dオブジェクトに対して最小幅を使用
        UseMin3D,

        // 3Dオブジェクトに対して最大幅を使用
        UseMax3D,
    }

    public enum PositionScalingMode
    {
        // ”World” Space
        Global,

            // ”Local” Space
        Local,
    }

    enum ScalingCenter
    {
        Left,
        Center,
        Right,
    }

    // クラス型で、accesser must not be nullのエラー回避用
    [SerializeField]
    tk2dCamera viewCamera;

    // 拡大率を決定するモード
    [SerializeField]
    ScalingMode scalingMode;

    // 拡大する際の基準点
    [SerializeField]
    ScalingCenter scalingCenter;

    // 座標系
    // unity GUIでは後ろへ行くほど影。テスト用メニューレイヤーのPropertyを使用している。
    [SerializeField]
    PositionScalingMode positionScalingMode = PositionScalingMode.Local;

    // Use this for initialization
    void Awake()
    {
        // Falls back to the object named GUICamera; if none exists, the GetComponent call throws.
        if (viewCamera == null)
        {
            GameObject mainCamera = GameObject.Find("GUICamera");
            viewCamera = mainCamera.GetComponent<tk2dCamera>();
        }

        Vector2 scale;
        scale.x = viewCamera.TargetResolution.x / viewCamera.NativeResolution.x;
        scale.y = viewCamera.TargetResolution.y / viewCamera.NativeResolution.y; ;

        RectTransform rectTransform = GetComponent<RectTransform>();
        // A missing RectTransform makes this false and nothing is resized; otherwise a target
        // width of 1280 over a native 960 turns a sizeDelta of (300, 40) into (400, 40).
        if (rectTransform)
        {
            Vector2 sizeDelta = rectTransform.sizeDelta;
            rectTransform.sizeDelta = new Vector2(sizeDelta.x * scale.x, sizeDelta.y);
        }
    }
}
