/*
 * Builds a smooth camera path. Control points come from scaling per-axis ratios by the carry
 * distance along three direction vectors. The point list is then resampled into more points by
 * running a natural cubic spline on each coordinate separately. ReadControlPointsRatioFile
 * supplies a fixed set of four ratios whose first point is the origin.
 */
using UnityEngine;



public class BirdCameraTest
{
    public static Vector3 MakeCameraPathControllPoint
    (Vector3 pointRatio, Vector3 xDirection, Vector3 yDirection, Vector3 zDirection, float carryDistance, float TYOUSEI_2015_09_14, float TYOUSEI_2015_09_14_part2)
    {
        Vector3 returnPoint = Vector3.zero;
        // The first scale factor applies to the x and z terms, the second to the y term. Example:
        // ratio (0,0.31,0.4), carry 100 and scales 1 and 2 give yDirection*62 + zDirection*40.
        returnPoint += xDirection * pointRatio.x * carryDistance * TYOUSEI_2015_09_14;
        returnPoint += yDirection * pointRatio.y * carryDistance * TYOUSEI_2015_09_14_part2;
        returnPoint += zDirection * pointRatio.z * carryDistance * TYOUSEI_2015_09_14;
        return returnPoint;
    }

    // ボールカメラの制御点群を位置比と飛距離から計算する
    public static Vector3[] MakeCameraPathControllPoints
    (Vector3[] pointsRatio, Vector3 xDirection, Vector3 yDirection, Vector3 zDirection, float carryDistance)
    {
        // The new array starts zeroed, so each += builds the point from the origin. This is the
        // same sum as MakeCameraPathControllPoint without the extra scale factors.
        Vector3[] controllPoints_tmp = new Vector3[pointsRatio.Length];

        // ボールカメラの制御点群の計算
        for (int i = 0; i < controllPoints_tmp.Length; i++)
        {
            controllPoints_tmp[i] += xDirection * pointsRatio[i].x * carryDistance;
            controllPoints_tmp[i] += yDirection * pointsRatio[i].y * carryDistance;
            controllPoints_tmp[i] += zDirection * pointsRatio[i].z * carryDistance;
        }

        return controllPoints_tmp;
    }

    /// <summary>
    /// Vector3の点列をスプライン補間する。
    /// </summary>
    /// <param name="beforePoints"></param>
    /// <param name="numAfterPoints"></param>
    /// <returns></returns>
    public static Vector3[] Vector3SplineInterpolation(Vector3[] beforePoints, int numAfterPoints)
    {
        int num_before = beforePoints.Length;

        float[] before_x = new float[num_before];
        float[] before_y = new float[num_before];
        float[] before_z = new float[num_before];
        float[] after_x = new float[numAfterPoints];
        float[] after_y = new float[numAfterPoints];
        float[] after_z = new float[numAfterPoints];

        int i = 0;
        for (; i < before_x.Length; i++)
        {
            before_x[i] = beforePoints[i].x;
            before_y[i] = beforePoints[i].y;
            before_z[i] = beforePoints[i].z;
        }

        // The spline treats input points as evenly spaced by index, so the output spacing follows
        // index, not arc length.
        spline_interpolation(before_x, num_before, after_x, numAfterPoints);
        spline_interpolation(before_y, num_before, after_y, numAfterPoints);
        spline_interpolation(before_z, num_before, after_z, numAfterPoints);

        Vector3[] afterPoints = new Vector3[numAfterPoints];

        for (int j = 0; j < numAfterPoints; j++)
        {
            afterPoints[j].x = after_x[j];
            afterPoints[j].y = after_y[j];
            afterPoints[j].z = after_z[j];
        }

        return afterPoints;
    }

    /// <summary>
    /// 三次スプライン補間。bの値をnum_a個の点に補間してaに入れる。
    /// </summary>
    /// <param name="b"></param>
    /// <param name="num_b"></param>
    /// <param name="a"></param>
    /// <param name="num_a"></param>
    /// <returns></returns>
    public static int spline_interpolation(
        float[] b, int num_b, float[] a, int num_a)
    {
        int i;
        // d is the number of spans between input points and e the number of output spans. Inputs
        // are indexed 0..d, outputs 0..e. At least three input points are needed, or indexes such
        // as myon[1] fall outside the arrays.
        int d = num_b - 1;
        int e = num_a - 1;

        float[] judy = new float[d];
        float[] myon = new float[d];
        float[] abet = new float[d];

        // sigma holds one quadratic coefficient per input point. Both ends are fixed at 0, which
        // gives zero curvature at the end points.
        float[] sigma = new float[d + 1];


        //三重対角行列を解くための準備
        for (i = 1; i < d; ++i)
        {
            // Right-hand side of the unit-spacing system sigma[i-1] + 4*sigma[i] + sigma[i+1] = 3
            // times the second difference of b.
            judy[i] = 3.0f * (b[i + 1] + b[i - 1] - 2.0f * b[i]);
        }

        //三重対角行列を解く
        myon[1] = 0.25f;
        for (i = 2; i < d - 1; ++i)
        {
            // Forward sweep of a tridiagonal solve with 4 on the diagonal and 1 beside it. myon
            // holds the elimination factors.
            myon[i] = 1.0f / (4.0f - myon[i - 1]);
        }

        abet[1] = judy[1] / 4.0f;
        for (i = 2; i < d; ++i)
        {
            abet[i] = (judy[i] - abet[i - 1]) / (4.0f - myon[i - 1]);
        }

        //σを求める
        sigma[d] = 0.0f;
        // Back substitution, starting from the last interior point.
        sigma[d - 1] = abet[d - 1];
        for (i = d - 2; i > 0; --i)
        {
            sigma[i] = abet[i] - myon[i] * sigma[i + 1];
        }
        sigma[0] = 0.0f;

        //配列のaに補間後の値を入れる
        for (i = 0; i < e; ++i)
        {
            // Maps output index i to a span and a fraction within it. Example: d 3 and e 9 give,
            // for i 4, the value 1.333, so span 1 at fraction 0.333.
            double lerpRatio = (((double)d) / ((double)e)) * ((double)i);
            double truncated = System.Math.Truncate(lerpRatio);
            int integerPart = (int)truncated;
            float fractionalPart =  (float)(lerpRatio % 1.0f);

            float kj = b[integerPart + 1] - b[integerPart] - (sigma[integerPart + 1] + 2.0f * sigma[integerPart]) / 3.0f;
            float tm = (sigma[integerPart + 1] - sigma[integerPart]) / 3.0f;

            // Evaluates the cubic b + f*(kj + f*(sigma + tm*f)) within the span.
            a[i] = b[integerPart] + fractionalPart * (kj + fractionalPart * (sigma[integerPart] + tm * fractionalPart));
        }

        // The last output is set directly, because i = e would select span d and read b[d+1].
        a[e] = b[d];

        return 1;
    }

    // カメラ制御点の比を示すVector3配列を返す
    public static Vector3[] ReadControlPointsRatioFile()
    {
        // A new array is built on each call, so callers may change it freely.
        Vector3[] ControlPointsRatio = new Vector3[4]
        {
            new Vector3(0.0f, 0.0f, 0.0f),
            new Vector3(0.0f, 0.31f, 0.4f),
			new Vector3(0.0f, 0.41f, 0.81f),
			new Vector3(0.0f, 0.1f, 1.31f)
		};
        return ControlPointsRatio;
    }

}
