/*
 * Turns cursor positions on the shot gauges into shot values and keeps the cursor inside gauge
 * shapes. The vertical gauge maps cursor height to an X angle and a power rate. The horizontal
 * gauge maps cursor x to a Y angle and, near its ends, turns a base angle kept by the caller
 * through a ref parameter. The remaining methods clamp the cursor to a box plus a circle, a circle
 * or a trapezoid, or test whether it lies in a trapezoid.
 */
using System.Linq;
using UnityEngine;

/// <summary>
/// ショットエリアのGUI操作から、角度やショットパワーなどの数値を出す処理。
/// </summary>
static class ShotAreaGuiHelper
{
    /// <summary>
    /// ゲージのカーソル位置から、X方向の角度とショットパワーの比率を出す処理。
    /// </summary>
    public static void SetAngleXByGui(
        out float ballOrbitX,
        out float shotPowerRate,
        float cursorLocalPositionY,
        float sourceTransformLocalPositionY,
        float colliderBoundsSizeY,
        float maxDramaticAngle)
    {
        // Full scale needs an offset of 0.9 times the collider height. Example: size 100 and a
        // cursor 45 below the source give -0.5, so the angle is half the maximum at its negative
        // sign and power is 0.5. A cursor above the source gives power 0.
        float dramaticScaleAngle = Mathf.Clamp(
            (cursorLocalPositionY - sourceTransformLocalPositionY) / (colliderBoundsSizeY * 0.9f)
            , -1.0f, 1.0f);
        ballOrbitX = maxDramaticAngle * dramaticScaleAngle;
        shotPowerRate = Mathf.Clamp(-dramaticScaleAngle, 0.0f, 1.0f);
    }

    public static bool SetAngleYByGui(
        out float angleYRateTmp,
        out float ballOrbitY,
        ref float baseRotateAngle,   // 0.0f~360.0fで表記して欲しい。
        float cameraRotateSpeed,
        float rotationRange,
        float cursorPosArray0x,
        float colliderBoundsExtentsX,
        float cameraRotateStartRate)
    {
        // The clamp and the 0.4 factor keep the rate within ±0.2. Example: rotation range 50 at
        // the limit gives 10 degrees added to the base angle.
        float angleYRate =
            Mathf.Clamp(cursorPosArray0x/(colliderBoundsExtentsX), -0.5f, 0.5f);

        const float cameraRotateAngleRange = 0.4f;
        angleYRate *= cameraRotateAngleRange; // ゲージの端っこに行かないと、カメラが動かないようにする。
        ballOrbitY = rotationRange * angleYRate + baseRotateAngle; // このラインがないとエリア外にカーソルがあるとき、angleYRateが前の状態を保持し続けていた。

        // The threshold is 0.2, reached only at the clamp limit, that is when |cursor x| is at
        // least half the extents. Example: speed 100 turns the base angle 20 degrees per second.
        if (Mathf.Abs(angleYRate) >= 0.5f * cameraRotateAngleRange)
        {
            // ゲージの左端右端に向かって、カメラの追従が速くなる処理。
            baseRotateAngle += 1.0f * cameraRotateSpeed * angleYRate * Time.deltaTime; // 定数に深い意味はない、調整用の値。
            if (baseRotateAngle > 360.0f)
            {
                // One wrap step keeps the angle within 0 to 360 for any per-frame change smaller
                // than 360.
                baseRotateAngle -= 360.0f;
            }
            else if (baseRotateAngle < 0.0f)
            {
                baseRotateAngle += 360.0f;
            }
        }
        angleYRateTmp = angleYRate;

        // Example: cameraRotateStartRate 0.5 gives a threshold of 0.2, the same point where the
        // base angle starts turning.
        return Mathf.Abs(angleYRate) >= cameraRotateStartRate * cameraRotateAngleRange;
    }

    /// <summary>
    /// カーソルをショットエリアの外側に行かせないようにする処理。
    /// </summary>
    public static void WakunaiNiOsameru1(
        ref Vector3 cursorPosArray0, Vector3 cursorLocalPosition, Vector3 areLocalPosition, Vector3 areaPosition, Vector3 areaBoundsSize)
    {
        // The Y limit is the full bounds size measured from the area's local y, while the X limit
        // is half the size measured from local x 0.
        float diffY = cursorLocalPosition.y - areLocalPosition.y;
        float areaExtentsY = areaBoundsSize.y * 1.0f;
        if (diffY > +areaExtentsY)
        {
            cursorPosArray0.y = +areaExtentsY + areaPosition.y;
        }
        else if (diffY < -areaExtentsY)
        {
            cursorPosArray0.y = -areaExtentsY + areaPosition.y;
        }

        float diffX = cursorLocalPosition.x;
        float areaExtentsX = areaBoundsSize.x * 0.5f;
        if (diffX > +areaExtentsX)
        {
            cursorPosArray0.x = +areaExtentsX + areaPosition.x;
        }
        else if (diffX < -areaExtentsX)
        {
            cursorPosArray0.x = -areaExtentsX + areaPosition.x;
        }

        // The circle pass uses the differences taken before the box clamp, so it can overwrite the
        // clamped x and y.
        WakunaiNiOsameru2(ref cursorPosArray0, diffX, diffY, areaExtentsX, areaExtentsY, areaPosition);
    }
    /// <summary>
    /// カーソルをショットエリアの外側に行かせないようにする処理。
    /// </summary>
    public static void WakunaiNiOsameru2(
        ref Vector3 cursorPosArray0, float diffX, float diffY, float areaX, float areaY, Vector3 sourceTransformPosition)
    {
        // 円の範囲に収める処理。
        Vector2 xy;
        xy.x = diffX;
        xy.y = diffY;
        if (xy.magnitude > areaX)
        {
            // A zero x would make the Atan below divide by zero. Here the cursor is clamped
            // vertically by areaY, not by the radius.
            if (xy.x == 0.0f)
            {
                if (xy.y > 0.0f)
                {
                    cursorPosArray0.y = sourceTransformPosition.y + areaY;
                }
                else
                {
                    cursorPosArray0.y = sourceTransformPosition.y - areaY;
                }
            }
            else
            {
                // Atan only covers -90 to 90 degrees, so for negative x the signs are flipped to
                // reach the other half. Example: diff (-3,4) and radius 2.5 give (-1.5, 2) from
                // the source position.
                float th = Mathf.Atan(xy.y/xy.x);
                if(xy.x > 0.0f)
                {
                    cursorPosArray0.x = sourceTransformPosition.x + areaX * Mathf.Cos(th);
                    cursorPosArray0.y = sourceTransformPosition.y + areaX * Mathf.Sin(th);
                }
                else
                {
                    cursorPosArray0.x = sourceTransformPosition.x - areaX * Mathf.Cos(th);
                    cursorPosArray0.y = sourceTransformPosition.y - areaX * Mathf.Sin(th);
                }
            }
        }
    }

    public static Vector3 ClampCursorPositionCircle(
        Vector3 circleCenter, float circleRadius, Vector3 cursorPosition)
    {
        Vector3 clampedCursorPosition = cursorPosition;
        Vector3 cursorMinusCircleCenter = cursorPosition - circleCenter;
        if (cursorMinusCircleCenter.magnitude > circleRadius)
        {
            // Distance includes z. Example: centre at the origin, radius 5 and cursor (6,8,0) give
            // (3,4,0).
            clampedCursorPosition = circleCenter + cursorMinusCircleCenter.normalized * circleRadius;
        }
        return clampedCursorPosition;
    }

    public static float Normalize1d(float value)
    {
        float normalizedValue = value / Mathf.Abs(value);
        return normalizedValue; // 0はNaNになる。
    }
    public static bool CursorIsInIsoscelesTrapezoid(
        Vector3 rectangleExtents, Vector3 rectangleCenter, Vector3 cursorPosition)
    {
        Vector3 areaExtents = rectangleExtents;
        float areaMinPoint = rectangleCenter.y - areaExtents.y;

        Vector3 cursorMinusRectangleCenter = cursorPosition - rectangleCenter;

        // A cursor outside the height is first moved to the nearest top or bottom edge, so only x
        // decides the result.
        if (Mathf.Abs(cursorMinusRectangleCenter.y) > areaExtents.y)
        {
            cursorMinusRectangleCenter.y = Normalize1d(cursorMinusRectangleCenter.y) * areaExtents.y;
        }
        cursorPosition = rectangleCenter + cursorMinusRectangleCenter;
        float currentYpoint = cursorPosition.y - areaMinPoint;
        float boundsYheight = areaExtents.y * 2.0f;
        float areaHeightRatio = currentYpoint / boundsYheight;
        areaHeightRatio = 1.0f - areaHeightRatio;
        float localBoundsX = areaExtents.x;
        float localBoundsXHalf = localBoundsX * 0.5f;
        // The allowed half-width is full extents.x at the top edge and half of it at the bottom.
        // Example: extents (10,5) centred at the origin with a cursor at (7,0) gives 7.5, so the
        // cursor is inside.
        float xPoint = Mathf.Lerp(localBoundsX, localBoundsXHalf, areaHeightRatio);

        // カーソルがゲージの範囲内にいるかどうか
        if (Mathf.Abs(cursorMinusRectangleCenter.x) > xPoint)
        {
            return false;
        }
        return true;
    }
    /// <summary>
    /// カーソルを台形のエリア内にクランプするメソッド。
    /// </summary>
    public static Vector3 ClampCursorPositionIsoscelesTrapezoid(
        out float heightRatioBetween0And1, Vector3[] vertices, Vector3 cursorPosition, Vector3 trapezoidPosition, Vector2 autoScaleSpriteXYScale)
    {
        // 引数でもらった頂点をxの大きさで降順にソートする。
        Vector3[] vector3sOfArgs = vertices.OrderByDescending(e => e.x).ToArray();

        // max these bottom side points x position
        float currentBottomLocalPositionX = vector3sOfArgs[0].x * 2.0f;
        // min these bottom side points x position
        float currentTopLocalPositionX = vector3sOfArgs[1].x * 2.0f;

        float localPositionDiffY = vector3sOfArgs[2].y - vector3sOfArgs[0].y;
        GameObject guicam = GameObject.Find("GUICamera");
        tk2dCamera guitk2d = guicam.GetComponent<tk2dCamera>();

        localPositionDiffY *= autoScaleSpriteXYScale.y;

        float trapezoidBottomSideY = (vector3sOfArgs[0].y * autoScaleSpriteXYScale.y + trapezoidPosition.y);
        float currentYpoint = cursorPosition.y - trapezoidBottomSideY;
        float trapezoidLocalPositionTopSideY = localPositionDiffY;
        float areaHeightRatio = (currentYpoint / trapezoidLocalPositionTopSideY);
        // Ratio 1 at the bottom edge and 0 at the top. It is not clamped, so a cursor beyond
        // either edge returns a value outside 0–1, while Lerp clamps its own t.
        areaHeightRatio = 1.0f - areaHeightRatio;

        float cursorLocalPositionDiffX = cursorPosition.x;
        // Both the top width and the bottom width use the x scale.
        float lerpXvalue = Mathf.Lerp(
            (0.5f * currentTopLocalPositionX * autoScaleSpriteXYScale.x),
            (0.5f * currentBottomLocalPositionX * autoScaleSpriteXYScale.x), areaHeightRatio);

        // Only x is clamped, keeping its sign and taking the lerped width as its size. Y passes
        // through unchanged.
        if (Mathf.Abs(cursorPosition.x) > Mathf.Abs(lerpXvalue))
        {
            cursorPosition.x = cursorPosition.x / Mathf.Abs(cursorPosition.x);
            cursorPosition.x = cursorPosition.x * lerpXvalue;
        }

        heightRatioBetween0And1 = areaHeightRatio;
        return cursorPosition;
    }

    /// <summary>
    /// touch eventで呼ばれる1dのやつ
    /// </summary>
    public static void SetAngleYByGui(
        out float ballOrbitY,
        ref float baseRotateAngle   // 0.0f~360.0fで表記して欲しい。
    )
    {
        // The 1-d overload passes the base angle through with no offset.
        ballOrbitY = baseRotateAngle;
    }
}
