/*
 * Shows one hole, or the running total, of a two-player match-play score card. SetInfo writes par,
 * hole and both scores into counters, then fills each player's result text. Per hole it compares
 * strokes with GetResultText; for the total it compares holes won with GetTotalResultText and
 * shows the win counts or EVEN. Info fields start at NoInfo, and the + operator adds two Info
 * records field by field into a new one.
 */
using UnityEngine;
using UnityEngine.UI;

public class MatchPlayScore : MonoBehaviour {

    public class Info {
        public static readonly int NoInfo = -9999;
        public int par;
        public int hole;
        public int player0Score;
        public int player1Score;
        public int player0WinNum;
        public int player1WinNum;

        public Info() {
            Init();
        }

        public void Init() {
            par = NoInfo;
            hole = NoInfo;
            player0Score = NoInfo;
            player1Score = NoInfo;
            player0WinNum = NoInfo;
            player1WinNum = NoInfo;
        }

        /// <summary>
        /// Builds a new Info as the field-wise sum and leaves both operands unchanged, so par 4
        /// plus par 3 gives par 7.
        /// </summary>
        public static Info operator +(Info l, Info r) {
            Info info = new Info();
            info.par = l.par + r.par;
            info.hole = l.hole + r.hole;
            info.player0Score = l.player0Score + r.player0Score;
            info.player1Score = l.player1Score + r.player1Score;
            info.player0WinNum = l.player0WinNum + r.player0WinNum;
            info.player1WinNum = l.player1WinNum + r.player1WinNum;

            return info;
        }
    }

    [SerializeField]
    private UnityNumberCounter parNum = null;

    [SerializeField]
    private UnityNumberCounter holeNum = null;

    [SerializeField]
    private UnityNumberCounter player0ScoreNum = null;

    [SerializeField]
    private UnityNumberCounter player1ScoreNum = null;

    [SerializeField]
    private UnityNumberCounter player0WinNum = null;

    [SerializeField]
    private UnityNumberCounter player1WinNum = null;

    [SerializeField]
    private Text player0ResultText = null;

    [SerializeField]
    private Text player1ResultText = null;

    [SerializeField]
    private Text evenText0 = null;

    [SerializeField]
    private Text evenText1 = null;

    public void SetInfo(Info info, bool isTotal) {
        // Par at NoInfo blanks both par and hole. If par is set but hole is at NoInfo, the hole
        // counter keeps its previous value.
        if (info.par == Info.NoInfo) {
            parNum.SetText("-");
            holeNum.SetText("-");
        } else {
            parNum.SetNum(info.par);
            if (info.hole != Info.NoInfo) {
                holeNum.SetNum(info.hole);
            }
        }

        // Only player0Score is checked; when it is NoInfo, both players' scores and results become
        // dashes.
        if (info.player0Score == Info.NoInfo) {
            player0ScoreNum.SetText("-");
            player1ScoreNum.SetText("-");
            player0ResultText.text = "-";
            player1ResultText.text = "-";
        } else {
            player0ScoreNum.SetNum(info.player0Score);
            player1ScoreNum.SetNum(info.player1Score);
            // The win counters and EVEN texts are written only in total mode; in per-hole mode
            // they keep whatever they showed before.
            if (isTotal) {
                // Equal win counts clear both counters and show EVEN on both sides. Otherwise both
                // counts show as absolute values and EVEN is cleared.
                if (info.player1WinNum == info.player0WinNum) {
                    player0WinNum.SetText(string.Empty);
                    player1WinNum.SetText(string.Empty);
                    evenText0.text = "EVEN";
                    evenText1.text = "EVEN";
                } else {
                    player0WinNum.SetNum(Mathf.Abs(info.player0WinNum));
                    player1WinNum.SetNum(Mathf.Abs(info.player1WinNum));
                    evenText0.text = string.Empty;
                    evenText1.text = string.Empty;
                }
                // Each result is computed from that player's own point of view, so the arguments
                // are swapped for player 1.
                player0ResultText.text = GetTotalResultText(info.player0WinNum, info.player1WinNum);
                player1ResultText.text = GetTotalResultText(info.player1WinNum, info.player0WinNum);
            } else {
                player0ResultText.text = GetResultText(info.player0Score, info.player1Score);
                player1ResultText.text = GetResultText(info.player1Score, info.player0Score);
            }
        }
    }

    /// <summary>
    /// Fewer strokes win, as in golf. A main of 4 against 5 gives WIN, 5 against 4 gives LOSE, and
    /// equal scores give DRAW.
    /// </summary>
    private string GetResultText(int main, int other) {
        if (main == other) {
            return "DRAW";
        }
        if (main < other) {
            return "WIN";
        }
        if (main > other) {
            return "LOSE";
        }
        return string.Empty;
    }

    /// <summary>
    /// More holes won means Up. 3 against 1 gives Up, 1 against 3 gives Down, and a tie gives an
    /// empty string, which matches the EVEN display.
    /// </summary>
    private string GetTotalResultText(int main, int other) {
        if (main == other) {
            return string.Empty;
        }
        if (main > other) {
            return "Up";
        }
        if (main < other) {
            return "Down";
        }
        return string.Empty;
    }
}
