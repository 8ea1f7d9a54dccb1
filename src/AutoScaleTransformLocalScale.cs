/*
 * Multiplies the transform's localScale x and y by Utility.GetResolutionScale once in Awake; z is
 * untouched.
 */
using UnityEngine;

public class AutoScaleTransformLocalScale : MonoBehaviour {

    tk2dBaseSprite mSprite;

    bool mIsScaling;

    Vector2 mScale;
    public Vector2 Scale
    {
        get
        {
            return mScale;
        }
    }

    public bool IsScaling
    {
        set
        {
            mIsScaling = value;
        }
    }

    void Awake()
    {
        Scaling(false);
    }

    public void Scaling(bool isReset)
    {
        // スケーリングは一回のみ行う。
        if (mIsScaling && isReset == false)
        {
            return;
        }

        Vector2 resolutionScale = Utility.GetResolutionScale();

        // オブジェクトのスケールを画面のスケール分拡大・縮小させる。
        Vector3 scale = transform.localScale;

        scale.x = scale.x * resolutionScale.x;
        scale.y = scale.y * resolutionScale.y;

        transform.localScale = scale;

        mIsScaling = true;
    }

    /// <summary>
    /// スケールをリセット。
    /// </summary>
    public void ReScaling()
    {
        Scaling(true);
    }
}
