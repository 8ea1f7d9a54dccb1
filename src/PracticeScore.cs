/*
 * Shows a practice score row: par, yard, score, stroke and an optional hole number. SetInfo skips
 * any field still at NoInfo, so that counter keeps its earlier value. The + operator adds per-hole
 * Info records into totals.
 */
using UnityEngine;

public class PracticeScore : MonoBehaviour {

    public class Info {
        public static readonly int NoInfo = -9999;
        public int par;
        public int score;
        public int yard;
        public int stroke;

        public Info() {
            Init();
        }

        public void Init() {
            par = NoInfo;
            score = NoInfo;
            yard = NoInfo;
            stroke = NoInfo;
        }

        /// <summary>
        /// Par and yard always add. Score and stroke start from zero and add only from operands
        /// whose score is neither NotClearScore nor int.MaxValue. So l with score 5 and stroke 3
        /// plus an uncleared r gives 5 and 3, and two uncleared operands give 0 and 0.
        /// </summary>
        public static Info operator +(Info l, Info r) {
            Info info = new Info();
            info.par = l.par + r.par;
            info.yard = l.yard + r.yard;
            info.score = 0;
            info.stroke = 0;

            if (l.score != SaveData.StageClearInfo.NotClearScore && l.score != int.MaxValue) {
                info.score += l.score;
                info.stroke += l.stroke;
            }
            if (r.score != SaveData.StageClearInfo.NotClearScore && r.score != int.MaxValue) {
                info.score += r.score;
                info.stroke += r.stroke;
            }

            return info;
        }
    }

    [SerializeField]
    private UnityNumberCounter parNum = null;

    [SerializeField]
    private UnityNumberCounter holeNum = null;

    [SerializeField]
    private UnityNumberCounter scoreNum = null;

    [SerializeField]
    private UnityNumberCounter yardNum = null;

    [SerializeField]
    private UnityNumberCounter strokeNum = null;

    public void SetInfo(Info info, int no) {
        if (info.par != Info.NoInfo) {
            parNum.SetNum(info.par);
        }
        if (info.yard != Info.NoInfo) {
            yardNum.SetNum(info.yard);
        }
        if (info.score != Info.NoInfo) {
            // Because && binds tighter than ||, int.MaxValue always shows dashes. NotClearScore
            // shows dashes only outside Practice mode; in Practice mode it is printed as a number.
            if (info.score == SaveData.StageClearInfo.NotClearScore
                && Singleton<Game>.Instance.GameMode != GameModes.Practice
                || info.score == int.MaxValue) {

                scoreNum.SetText("-");
                strokeNum.SetText("-");
            } else {
                scoreNum.SetNum(info.score);
                strokeNum.SetNum(info.stroke);
            }
        }

        // The hole counter is optional; when it is assigned it shows the no argument rather than
        // any Info field.
        if (holeNum != null) {
            holeNum.SetNum(no);
        }
    }
}
