/*
 * Fills one leaderboard row from an Info record. SetInfo writes the score, hole, ranking and
 * player name into serialized UI counters and text, then SetUpDown sets the rank-change arrows and
 * count. Every Info field starts at the NoInfo sentinel, and a hole still at NoInfo makes the row
 * show dashes instead of numbers.
 */
using UnityEngine;
using UnityEngine.UI;

public class LeaderBoardInfo : MonoBehaviour {

    public class Info {
        /// <summary>
        /// Sentinel for a field that was never set; Init puts every field at this value, and
        /// SetInfo and SetUpDown test against it.
        /// </summary>
        public static readonly int NoInfo = -9999;
        public int score;
        public int hole;
        public string playerName;
        public int ranking;
        public int rankingUpDown;

        public Info() {
            Init();
        }

        public void Init() {
            score = NoInfo;
            hole = NoInfo;
            playerName = string.Empty;
            ranking = NoInfo;
            rankingUpDown = NoInfo;
        }
    }

    [SerializeField]
    private UnityNumberCounter scoreNum = null;

    [SerializeField]
    private UnityNumberCounter holeNum = null;

    [SerializeField]
    private Text playerNameText = null;

    [SerializeField]
    private UnityNumberCounter rankingNum = null;

    [SerializeField]
    private UnityNumberCounter rankingUpDownNum = null;

    [SerializeField]
    private GameObject upObject = null;

    [SerializeField]
    private GameObject downObject = null;

    public void SetInfo(Info info) {
        // The hole alone gates all three numbers: when hole is at NoInfo, score and ranking also
        // show dashes even if they were set.
        if (info.hole != Info.NoInfo) {
            scoreNum.SetNum(info.score);
            holeNum.SetText(GetHoleText(info.hole));
            rankingNum.SetNum(info.ranking);
        } else {
            scoreNum.SetText("-");
            holeNum.SetText("-");
            rankingNum.SetText("-");
        }

        // An empty name leaves the text as it was, so a row given a later Info without a name
        // keeps the earlier name.
        if (info.playerName != string.Empty) {
            playerNameText.text = info.playerName;
        }

        SetUpDown(info.rankingUpDown);
    }

    private string GetHoleText(int hole) {
        int course = Singleton<Game>.Instance.CurrentCourseIndex;
        int holeMax = Singleton<Game>.Instance.ContinuityHoleMax;
        // The final hole shows as FIN instead of its number, whether it equals the
        // continuous-round hole count or Golf2Define.HoleNum.
        if (hole == holeMax || hole == Golf2Define.HoleNum) {
            return "FIN";
        }
        return hole.ToString();
    }

    private void SetUpDown(int upDown) {
        // Zero and NoInfo both hide the arrows and the count. Otherwise the sign picks the arrow
        // and the count shows the absolute value, so -3 shows the down arrow and 3.
        if (upDown != Info.NoInfo && upDown != 0) {
            // 上がり下がりのアロー.
            if (upDown > 0) {
                upObject.gameObject.SetActive(true);
                downObject.gameObject.SetActive(false);
            } else if (upDown < 0) {
                upObject.gameObject.SetActive(false);
                downObject.gameObject.SetActive(true);
            }

            // ナンバー.
            if (rankingUpDownNum) {
                rankingUpDownNum.gameObject.SetActive(true);
                rankingUpDownNum.SetNum(Mathf.Abs(upDown));
            }
        } else {
            // 上がり下がりを表示しない.
            if (rankingUpDownNum) {
                rankingUpDownNum.gameObject.SetActive(false);
            }
            upObject.gameObject.SetActive(false);
            downObject.gameObject.SetActive(false);
        }
    }
}
