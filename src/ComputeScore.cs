/*
 * Turns a hole's par and stroke count into a clamped score grade, and rates the first landing on
 * the cup's green for bonus points. Execute offsets strokes over par by PAR's ordinal, and
 * ToPlusMinusInt removes that offset again, so together they map grades to -3..+5. The two green
 * methods share one gate: they do nothing during a near-pin tournament, and otherwise score only
 * while the caller's onGreenAlready flag is false, setting it so later calls for that hole return
 * NotGood. One grades the landing by distance to the goal; the other awards the chip-in bonus when
 * strokes are still under par.
 */
using UnityEngine;

public static class ComputeScore
{
    public enum GreenOnGoodPlayPointTypes
    {
        ChipIn = 0, // チップイン（ナイスプレー20P）
        NiceApproach = 1, // ナイスアプローチ（15y）
        NiceOn = 2, // ナイスオン（30y）
        NotGood = 3, // ナイスプレー0P
    }
    /// <summary>
    /// Both tables are indexed by the GreenOnGoodPlayPointTypes value, so their order must follow
    /// the enum: ChipIn gives 20 points, NiceApproach 10, NiceOn 5 and NotGood 0.
    /// </summary>
    static int[] greenOnGoodPlayPoints = new int[] {20,10, 5, 0 };
    /// <summary>
    /// Upper distance limits in yards; ComputeOnGreenGoodPlayPoint compares against the 15 and 30
    /// entries and also uses them as the scale for its bonus.
    /// </summary>
    static float[] greenOnGoodPlayDistanceYards = new float[] { 0, 15, 30, float.PositiveInfinity };

    /// <summary>
    /// 点数
    /// </summary>
    public enum Scores : int
    {
        ALBATROSS = 0,      // アルバトロス以上
        EAGLE,              // イーグル
        BIRDIE,             // バーディ
        PAR,                // パー
        BOGEY,              // ボギー
        DOUBLE_BOGEY,       // ダブルボギー
        TRIPLE_BOGEY,       // トリプルボギー
        QUADRUPLE_BOGEY,    // クワトロボギー
        QUINTUPLE_BOGEY,    // クインテットボギー
        /// <summary>
        /// Execute never produces this value, because its clamp stops at QUINTUPLE_BOGEY.
        /// </summary>
        NULL,               // エラー値 暫定処理で一旦用意
    }

    /// <summary>
    /// プラス・マイナス値スコアに変換
    /// </summary>
    /// <param name="score">スコア</param>
    /// <param name="numStrokes">打数</param>
    /// <returns>スコアに対する最終的な-3〜+5の値</returns>
    public static int ToPlusMinusInt(Scores score, int numStrokes)
    {
        // The result depends only on the grade, measured from PAR's ordinal 3: EAGLE (1) gives -2,
        // BOGEY (4) gives +1, and ALBATROSS..QUINTUPLE_BOGEY spans -3..+5.
        int value = (int)score - (int)Scores.PAR;
        return value;
    }

    /// <summary>
    /// 計算
    /// </summary>
    /// <param name="par">パー</param>
    /// <param name="numStrokes">打数</param>
    /// <returns></returns>
    public static Scores Execute(int par, int numStrokes)
    {
        // Strokes over par are shifted so that par lands on PAR; for example, par 4 in 6 strokes
        // gives 2 + 3 = 5, DOUBLE_BOGEY.
        int idx = (numStrokes - par) + (int)Scores.PAR;
        // Out-of-range results are pinned to the ends: par 5 holed in 1 gives -1, clamped to
        // ALBATROSS, and nine over par gives 12, clamped to QUINTUPLE_BOGEY.
        idx = Mathf.Clamp(idx, (int)Scores.ALBATROSS, (int)Scores.QUINTUPLE_BOGEY);
        Scores score = (Scores)idx;
        return score;
    }

    #region グリーンオングッドプレーポイント関係
    /// <summary>
    /// 対象のタイプからナイスプレーポイントを取得
    /// </summary>
    /// <param name="e"></param>
    /// <returns></returns>
    public static int ToGoodPlayPoint(this GreenOnGoodPlayPointTypes e)
    {
        int idx = (int)e;
        // Returns the fixed table value; the distance-graded bonus in ComputeOnGreenGoodPlayPoint
        // does not use this table.
        return greenOnGoodPlayPoints[idx];
    }
    /// <summary>
    /// 対象のタイプから距離(yard)を取得
    /// </summary>
    /// <param name="e"></param>
    /// <returns></returns>
    public static float ToDistanceYards(this GreenOnGoodPlayPointTypes e)
    {
        int idx = (int)e;
        return greenOnGoodPlayDistanceYards[idx];
    }
    /// <summary>
    /// パターンによって位置以外の判定は共通な各パー３・４・５で呼ぶ関数
    /// </summary>
    /// <param name="addGoodPlayPoint">ナイスプレーに加算するポイント</param>
    /// <param name="ball">位置を取得するボール</param>
    /// <param name="par">パー</param>
    /// <param name="shotCount">打数</param>
    /// <returns></returns>
    public static GreenOnGoodPlayPointTypes ComputeOnGreenGoodPlayPoint(ref bool onGreenAlready, out bool firstOnGreen, out int addGoodPlayPoint, Ball ball, int par, int shotCount)
    {
        // 返り値設定
        addGoodPlayPoint = 0;
        firstOnGreen = false;
        int value = 0;

        float distance_Start = ball.Owner.ballDistance_Start;

        // Defaults to NotGood, which is what each early return and each landing beyond 30 yards
        // reports.
        GreenOnGoodPlayPointTypes greenOnGoodPlayPointsIdx = GreenOnGoodPlayPointTypes.NotGood;
        // 近キャンモードならグッドプレーは無効
        if(Singleton<Game>.Instance.GameMode == GameModes.Tournament)
        {
            if(Singleton<Game>.Instance.TournamentInfo.gameKind == Golf2Define.GameKind.NearPin)
            {
                // Returns before touching onGreenAlready, so in near-pin play this method never
                // sets the flag.
                return greenOnGoodPlayPointsIdx;
            }
        }

        // Only the first call that finds the ball on the cup's green scores; setting the ref flag
        // makes later calls return NotGood until the caller clears it.
        if(ball.IsCupGreen() && !onGreenAlready)
        {
            onGreenAlready = true;
            firstOnGreen = true;


            int checkIndex = par - shotCount;

            // 距離yard
            float distance   = (ball.transform.position - Singleton<StageFlowBase>.Instance.GoalPosition).magnitude;
            // World distance is treated as metres and converted with Utility.METER_TO_YARD before
            // it is compared with the yard limits.
            float distanceYards = distance * Utility.METER_TO_YARD;

            // The closest band is checked first, so a landing at exactly 15 yards counts as
            // NiceApproach; beyond 30 yards the result stays NotGood with 0 points, even though
            // the first-landing flags are already set.
            if(distanceYards <= GreenOnGoodPlayPointTypes.NiceApproach.ToDistanceYards())
            {
                greenOnGoodPlayPointsIdx = GreenOnGoodPlayPointTypes.NiceApproach;
            }
            else if(distanceYards <= GreenOnGoodPlayPointTypes.NiceOn.ToDistanceYards())
            {
                greenOnGoodPlayPointsIdx = GreenOnGoodPlayPointTypes.NiceOn;
            }

            if(greenOnGoodPlayPointsIdx == GreenOnGoodPlayPointTypes.NiceApproach || greenOnGoodPlayPointsIdx == GreenOnGoodPlayPointTypes.NiceOn)
            {
                // Yards left inside the band's limit, truncated to an integer: a ball 5 yards from
                // the hole in the 15-yard band gives 10.
                value = (int)(greenOnGoodPlayDistanceYards[(int)greenOnGoodPlayPointsIdx] - distanceYards);

                // この値を割合に
                float rate = value / (greenOnGoodPlayDistanceYards[(int)greenOnGoodPlayPointsIdx] - 1f);
                

                // 割り当て　正直lerpでいい気もする
                addGoodPlayPoint = (int)Mathf.Lerp(1f, 20f, rate);
                // Mathf.Lerp clamps its rate to 0..1, so the examples give (int)(1 + 19 × 0.71) =
                // 14 and 7 points, and a landing right at the hole (rate 15/14) gives 20; the
                // clamp then holds the bonus within 1..20.
                addGoodPlayPoint = Mathf.Clamp(addGoodPlayPoint, 1, 20);
                // 0以下の場合は即カット
                if (addGoodPlayPoint < 0)
                {
                    addGoodPlayPoint = 0;
                }
            }

            
        }

        return greenOnGoodPlayPointsIdx;
    }
    #endregion

    #region チップインのグッドプレー

    /// <summary>
    /// パターンによって位置以外の判定は共通な各パー３・４・５で呼ぶ関数
    /// </summary>
    /// <param name="addGoodPlayPoint">ナイスプレーに加算するポイント</param>
    /// <param name="ball">位置を取得するボール</param>
    /// <param name="par">パー</param>
    /// <param name="shotCount">打数</param>
    /// <returns></returns>
    public static GreenOnGoodPlayPointTypes ComputeOnGreenGoodPlayPoint_ChipIn(ref bool onGreenAlready, out bool firstOnGreen, out int addGoodPlayPoint, Ball ball, int par, int shotCount)
    {
        // 返り値設定
        addGoodPlayPoint = 0;
        firstOnGreen = false;
        GreenOnGoodPlayPointTypes greenOnGoodPlayPointsIdx = GreenOnGoodPlayPointTypes.NotGood;


        // 近キャンモードならグッドプレーは無効
        if (Singleton<Game>.Instance.GameMode == GameModes.Tournament)
        {
            if (Singleton<Game>.Instance.TournamentInfo.gameKind == Golf2Define.GameKind.NearPin)
            {
                return greenOnGoodPlayPointsIdx;
            }
        }

        // Uses the same first-landing gate as ComputeOnGreenGoodPlayPoint; if the same flag is
        // passed to both, whichever runs first for a hole consumes it.
        if (ball.IsCupGreen() && !onGreenAlready)
        {
            onGreenAlready = true;
            firstOnGreen = true;


            int checkIndex = par - shotCount;
            // True when strokes so far are below par: par 4 with 3 strokes gives 1 and the
            // 20-point ChipIn bonus, while 4 strokes gives 0 and NotGood.
            if (checkIndex >= 1)
            {

                greenOnGoodPlayPointsIdx = GreenOnGoodPlayPointTypes.ChipIn;
                addGoodPlayPoint = ToGoodPlayPoint(greenOnGoodPlayPointsIdx);
                
            }
            // Runs for the player's ball on every first landing, whether or not the bonus was
            // awarded.
            if (ball.Owner.IsPlayer)
            {
                Singleton<Game>.Instance.PerformanceData.UpdateChipIn(ball.Owner.ballnDistance);
            }
        }

        return greenOnGoodPlayPointsIdx;
    }
    #endregion

}
