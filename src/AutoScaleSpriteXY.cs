/*
 * Scales a tk2dSprite's local x and y position and its sprite scale by Utility.GetResolutionScale
 * during Awake, at most once per sprite. A sprite with any tk2dSprite ancestor returns without
 * scaling and is left to an ancestor's pass. The top sprite scales itself, then walks its whole
 * subtree through SetChildScale and applies the same factors to each descendant that has both a
 * tk2dSprite and this component. mIsScaling is set by whichever pass reaches a sprite first, so
 * the later call returns early whatever the Awake order.
 */
using UnityEngine;

public class AutoScaleSpriteXY : MonoBehaviour {

    [SerializeField]
    tk2dCamera viewCamera;

    /// <summary>
    /// True once factors were applied here or by an ancestor; clearing it through IsScaling lets
    /// Scaling multiply again on top of the already scaled values.
    /// </summary>
    bool mIsScaling;
    Vector2 mScale;
    public Vector2 Scale
    {
        get { return mScale; }
    }

    public bool IsScaling
    {
        get { return mIsScaling; }
        set { mIsScaling = value; }
    }

    void Awake()
    {
        Scaling();
    }

    // Use this for initialization
    void Start () {
    }

    public void Scaling()
    {
        if (mIsScaling)
        {
            return;
        }

        tk2dSprite currentSprite = GetComponent<tk2dSprite>();
        if (currentSprite == null)
        {
            return;
        }

        // 親のスプライトのスケーリングを行っていない場合
        Transform parentTransform;
        // Climbs every ancestor, not just the direct parent, so a sprite nested under a non-sprite
        // node is still treated as a child.
        for (parentTransform = transform.parent; parentTransform != null; parentTransform = parentTransform.transform.parent)
        {
            tk2dSprite parentSprite;
            parentSprite = parentTransform.gameObject.GetComponent<tk2dSprite>();
            if (parentSprite != null)
            {
                return;
            }
        }

        Vector2 resolutionScale = Utility.GetResolutionScale();

        Vector3 localPosition = currentSprite.transform.localPosition;

        // With a resolution scale of (1.5, 2), a local position of (10, 20, 5) becomes (15, 40,
        // 5); z is kept, and the sprite scale below keeps its z the same way.
        localPosition.x = localPosition.x * resolutionScale.x;
        localPosition.y = localPosition.y * resolutionScale.y;

        currentSprite.transform.localPosition = localPosition;

        // ローカルスケールの拡大
        Vector3 scale = currentSprite.scale;
        currentSprite.scale = new Vector3(scale.x * resolutionScale.x, scale.y * resolutionScale.y, scale.z);

        mIsScaling = true;
        mScale = resolutionScale;

        // NOTE: ローカル オブジェクトの子供に対して再帰的に同じようスケーリングを掛けないと、
        // 機能しない。mIsScalingをスケーリングしないように設定する意味合いがある。
        for (int index = 0; index < this.transform.childCount; ++index)
        {
            SetChildScale(this.transform.GetChild(index), resolutionScale.x, resolutionScale.y);
        }
    }

    public void SetChildScale(Transform child, float scaleX, float scaleY)
    {
        tk2dSprite currentSprite = child.gameObject.GetComponent<tk2dSprite>();
        AutoScaleSpriteXY autoScaleSprite = child.gameObject.GetComponent<AutoScaleSpriteXY>();

        // A descendant already marked as scaled is left alone, which keeps a second pass from
        // compounding its factors.
        if (currentSprite != null && autoScaleSprite != null && autoScaleSprite.mIsScaling == false)
        {
            Vector3 localPosition = child.transform.localPosition;

            localPosition.x = localPosition.x * scaleX;
            localPosition.y = localPosition.y * scaleY;

            child.transform.localPosition = localPosition;

            // ローカルスケールの拡大
            Vector3 scale = currentSprite.scale;
            currentSprite.scale = new Vector3(scale.x * scaleX, scale.y * scaleY, scale.z);

            autoScaleSprite.mIsScaling = true;
            autoScaleSprite.mScale = new Vector2(scaleX, scaleY);
        }
        // Recursion continues below skipped nodes, so sprites under a non-sprite or already scaled
        // child are still reached.
        for (int index = 0; index < child.transform.childCount; ++index)
        {
            SetChildScale(child.GetChild(index), scaleX, scaleY);
        }
    }
}
