/// <summary>
/// Shows a distance: SetStateAndDistance picks the cup or ball frame sprite by its flag, converts
/// meters to yards, caps the value at 999.9, writes it with one decimal into the Text on obj2d[0],
/// then lays the active obj2d objects out side by side. SetNum splits an integer across digit
/// sprites from the most significant place, caching that place value in mDivisionBase on first use.
/// Layout reads each active object's tk2dSprite width through GetPackWidth.
/// </summary>
public class CupDistanceDisplay : UnityEngine.MonoBehaviour {
    // Public members
    public UnityEngine.GameObject[] obj2d;

    // Inspector members
    [UnityEngine.SerializeField]
    private tk2dSprite frame;
    [UnityEngine.SerializeField]
    private string baseSpriteName;

    // Private members
    private int mDivisionBase;
    #region public methods
    public void SetStateAndDistance(bool trueCupDistanceMode_falseBallDistanceMode, float distanceMeter) {
        if (trueCupDistanceMode_falseBallDistanceMode) {
            string text = "cup_distance_frame";
            // SetSprite is only called when the frame actually changes.
            if (frame.CurrentSprite.name != text) {
                frame.SetSprite(text, false);
            }
            float distanceYard = distanceMeter * Utility.METER_TO_YARD;
            // The cap keeps at most three integer digits, so 1200 yards shows as "999.9".
            SetNumber(UnityEngine.Mathf.Min(999.9f, distanceYard));
            ComputeSpritePosition();
            return;
        } else {
            string text2 = "ball_distance_frame";
            if (frame.CurrentSprite.name != text2) {
                frame.SetSprite(text2, false);
            }
            float distanceYard2 = distanceMeter * Utility.METER_TO_YARD;
            SetNumber(UnityEngine.Mathf.Min(999.9f, distanceYard2));
            ComputeSpritePosition();
            return;
        }
    }
    #endregion
    #region private methods
    /// <summary>
    /// Sets the leading place value: 3 digits gives 100, while 0 or 1 digits gives 1.
    /// </summary>
    private void CalcDivision(int integerDigitCount) {
        mDivisionBase = 1;
        for (int i = 0; i < integerDigitCount - 1; i++) {
            mDivisionBase *= 10;
        }
    }
    public void SetNum(int num, tk2dSprite[] numbers) {
        // Zero means not yet computed, so the first array's length fixes the base for all later
        // calls.
        if (mDivisionBase == 0) {
            CalcDivision(numbers.Length);
        }
        int num2 = num;
        int num3 = mDivisionBase;
        foreach (tk2dSprite tk2dSprite in numbers) {
            // With num 42 and three sprites the base is 100, giving digits 0, 4, 2; the 0 is
            // hidden because 42 < 100, and the ones place is never hidden since its place value is
            // below 10.
            int num4 = (num != 0) ? (num / num3) : 0;
            tk2dSprite.SetSprite(baseSpriteName + num4, false);
            // Objects named "Kurai1" or "Kurai0.1" keep whatever active state they already have.
            if (tk2dSprite.gameObject.name != "Kurai1" && tk2dSprite.gameObject.name != "Kurai0.1") {
                if (num4 == 0 && num2 < num3 && num3 >= 10) {
                    tk2dSprite.gameObject.SetActive(false);
                } else {
                    tk2dSprite.gameObject.SetActive(true);
                }
            }
            num = ((num != 0) ? (num % num3) : 0);
            num3 /= 10;
        }
    }
    public void SetNumber(float distanceYard) {
        UnityEngine.UI.Text component = obj2d[0].GetComponent<UnityEngine.UI.Text>();
        component.text = distanceYard.ToString("0.0");
    }
    /// <summary>
    /// Centres a sprite at the running offset from the pack's left edge (minus half the pack
    /// width), then advances the offset by the sprite's width.
    /// </summary>
    private UnityEngine.Vector3 ComputeSpritePosition(ref float sum, float realSpriteWidth) {
        UnityEngine.Vector3 result = new UnityEngine.Vector3(-GetPackWidth() * 0.5f + sum + realSpriteWidth * 0.5f, 0f, 0f);
        sum += realSpriteWidth;
        return result;
    }
    public void ComputeSpritePosition() {
        // Two or fewer objects are left where they are.
        if (obj2d.Length <= 2) {
            return;
        }
        float x = base.transform.position.x;
        for (int i = 0; i < obj2d.Length; i++) {
            if (obj2d[i].activeSelf) {
                tk2dSprite component = obj2d[i].GetComponent<tk2dSprite>();
                float z = obj2d[i].transform.position.z;
                float y = obj2d[i].transform.position.y;
                UnityEngine.Vector3 vector = ComputeSpritePosition(ref x, component.GetUntrimmedBounds().size.x);
                vector.z = z;
                vector.y = y;
                // Adds a fixed 25-unit shift scaled by the resolution's x scale.
                vector.x += 25f * Utility.GetResolutionScale().x;
                obj2d[i].transform.position = vector;
            }
        }
    }
    /// <summary>
    /// Only active objects count, so hidden leading digits do not widen the pack.
    /// </summary>
    private float GetPackWidth() {
        float num = 0f;
        for (int i = 0; i < obj2d.Length; i++) {
            if (obj2d[i].activeSelf) {
                float x = obj2d[i].GetComponent<tk2dSprite>().GetUntrimmedBounds().size.x;
                num += x;
            }
        }
        return num;
    }
    #endregion
}
