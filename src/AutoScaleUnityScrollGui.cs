/*
 * Rescales a RectTransform once in Awake by the ratio of the tk2dCamera's target to native
 * resolution. The position is first multiplied in world or local space as chosen. Then the rect's
 * sizeDelta is multiplied by width and height rates picked by scalingMode. Because sizeDelta
 * changes the rect's own size rather than localScale, no position correction follows.
 */
using UnityEngine;

// UnityのRectTransfrom用スクリプト
public class AutoScaleUnityScrollGui : MonoBehaviour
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
        // With no camera assigned, the object named GUICamera is used; if it is absent, the
        // GetComponent call throws.
        if (viewCamera == null)
        {
            GameObject mainCamera = GameObject.Find("GUICamera");
            viewCamera = mainCamera.GetComponent<tk2dCamera>();
        }

        Vector2 scale;
        scale.x = viewCamera.TargetResolution.x / viewCamera.NativeResolution.x;
        scale.y = viewCamera.TargetResolution.y / viewCamera.NativeResolution.y; ;

        // 原点を中心にアイテムが拡大する様に、拡大前に原点をずらす
        // ずらす方向はscalingCenterの値によって変わる
        Rect rect = gameObject.GetComponent<RectTransform>().rect;
        // The RectTransform read above must exist, or Awake throws before reaching the resize
        // step.
        float halfWidth = rect.width / 2;

        Vector3 position;

        // unity GUIの座標系
        // Globalの場合はHierarchyの上から中心から左上に定まっているはずの座標系、それより前にスクリプトで変更される
        // Localの場合はLocalScale(1, 1, 1)を更に反映された座標系
        // positionの結果が取り出せれば後は気にしなくて良い
        if (positionScalingMode == PositionScalingMode.Global)
        {
            position = transform.position;
        }
        else
        {
            position = transform.localPosition;
        }

        // GlobalでもLocalでも位置()に渡す値は変わらない
        if (scalingCenter == ScalingCenter.Left)
        {
            // This offset and the one added after scaling cancel: (x - halfWidth) * scale.x +
            // halfWidth * scale.x equals x * scale.x, so Left and Right end at the same x as
            // Center.
            position.x = position.x - halfWidth;
        }
        else if (scalingCenter == ScalingCenter.Right)
        {
            position.x = position.x + halfWidth;
        }

        position.x = position.x * scale.x;
        position.y = position.y * scale.y;

        // このままだと「3Dではだめ、3Dの倍率で」と言われそう
        if (scalingMode == ScalingMode.UseMin3D || scalingMode == ScalingMode.UseMax3D)
        {
            // Depth follows the horizontal ratio in the 3D modes and the constant 1.125 otherwise.
            position.z = position.z * scale.x;
        }
        else
        {
            // どうやったらちゃんと拡大するのかが謎。
            position.z = position.z * 1.125f;
        }

        if (scalingCenter == ScalingCenter.Left)
        {
            position.x = position.x + halfWidth * scale.x;
        }
        else if (scalingCenter == ScalingCenter.Right)
        {
            position.x = position.x - halfWidth * scale.x;
        }

        if (positionScalingMode == PositionScalingMode.Global)
        {
            transform.position = position;
        }
        else
        {
            transform.localPosition = position;
        }

        float widthSclingRate = 1.0f;
        float heightSclingRate = 1.125f;
        float depthSclingRate = 1.125f;
        // UseMin and UseMin3D use the smaller ratio on both axes, UseBoth uses each axis's own
        // ratio, and UseMax and UseMax3D use the larger.
        if (scalingMode == ScalingMode.UseMin ||
            scalingMode == ScalingMode.UseMin3D)
        {
            widthSclingRate = Mathf.Min(scale.x , scale.y);
            heightSclingRate = Mathf.Min(scale.x, scale.y);
            depthSclingRate = 1.125f;
        }
        else if (scalingMode == ScalingMode.UseBoth)
        {
            widthSclingRate = scale.x;
            heightSclingRate = scale.y;
            depthSclingRate = 1.125f;
        }
        else
        {
            widthSclingRate = Mathf.Max(scale.x, scale.y);
            heightSclingRate = Mathf.Max(scale.x, scale.y);
            depthSclingRate = 1.333333f;
        }

        if (scalingMode == ScalingMode.UseMin3D)
        {
            depthSclingRate = Mathf.Min(scale.x, scale.y);
        }
        else if (scalingMode == ScalingMode.UseMax3D)
        {
            depthSclingRate = Mathf.Max(scale.x, scale.y);
        }

        RectTransform rectTransform2 = GetComponent<RectTransform>();
        if (rectTransform2)
        {
            Vector2 sizeDelta = rectTransform2.sizeDelta;
            // With ratios (2, 1.5), a sizeDelta of (200, 50) becomes (300, 75) under UseMin, (400,
            // 75) under UseBoth and (400, 100) under UseMax.
            rectTransform2.sizeDelta = new Vector2(sizeDelta.x * widthSclingRate, sizeDelta.y * heightSclingRate);
        }
    }
}
