/*
 * Fills a two-player match-play scorecard from the score manager's per-hole lists and shows it as
 * either the pause view or the result view. Start shrinks the card for a three-hole match.
 * OpenPause and OpenResult toggle the matching panel and then call SetScore, which rebuilds every
 * row, the total row, the names and the stored net win counts. PlayerWinNum and NpcWinNum return
 * whatever the last SetScore or setter left in the two fields.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MatchPlayScorecard : ScorecardBase {
    /// <summary>
    /// Number of rows kept visible in a three-hole match; Start hides every row from this index on.
    /// </summary>
    private const int DispHoleNum = 3;

    [SerializeField]
    private MatchPlayScore[] matchPlayScore;

    [SerializeField]
    private MatchPlayScore totalScore;
    [SerializeField]
    private GameObject nowHolePickUp;
    [SerializeField]
    private Text player0NameText;
    [SerializeField]
    private Text player1NameText;
    [SerializeField]
    private GameObject pauseObj;
    [SerializeField]
    private GameObject resultObj;
    [SerializeField]
    private AutoTextSetter courseNameText;

    private bool isInCourse = false;

    private int mPlayerWinNum = 0;
    private int mNpcWinNum = 0;

    private void Start() {
        // コース名を設定
        courseNameText.LoadText(Singleton<Game>.Instance.CurrentCourseIndex, Utility.GetCourseTextPath());
        if (Singleton<Game>.Instance.CurrentNo == Golf2Define.HoleMatch3) {
            for ( int i = 0; i < matchPlayScore.Length; ++i ) {
                if ( i < DispHoleNum )
                    continue;
                matchPlayScore[i].gameObject.SetActive( false );
            }
            // Each hidden row frees one row spacing, taken as the y gap between the first two
            // rows, so at least two rows must exist. With a spacing of 40 and six hidden rows, the
            // total row moves up 240 in local y and closes the gap.
            int nInactiveNum = matchPlayScore.Length - DispHoleNum;
            float fHoleItemDisp = ( matchPlayScore[0].gameObject.transform.localPosition.y - matchPlayScore[1].gameObject.transform.localPosition.y );
            Vector3 trtanPos = totalScore.gameObject.transform.localPosition;
            trtanPos.y += fHoleItemDisp*(float)nInactiveNum;
            totalScore.gameObject.transform.localPosition = trtanPos;
        }
    }

    private void Update() {

    }

    public override void OpenPause() {
        gameObject.SetActive(true);
        pauseObj.SetActive(true);
        resultObj.SetActive(false);
        SetScore();
    }

    public override void OpenResult() {
        gameObject.SetActive(true);
        pauseObj.SetActive(false);
        resultObj.SetActive(true);
        SetScore();
    }

    public override void Close() {
        gameObject.SetActive(false);
    }

    public int PlayerWinNum {
        get { return mPlayerWinNum; }
        set { mPlayerWinNum = value;  }
    }

    public int NpcWinNum {
        get { return mNpcWinNum; }
        set { mNpcWinNum = value; }
    }

    private void SetScore() {
        int courseIndex = Singleton<Game>.Instance.CurrentCourseIndex;
        List<ScoreManager.ScoreInfo> scoreList = Singleton<ScoreManager>.Instance.GetAllScore();
        MatchPlayScore.Info totalSumInfo = new MatchPlayScore.Info();
        totalSumInfo.par = 0;
        totalSumInfo.player0Score = 0;
        totalSumInfo.player1Score = 0;
        totalSumInfo.player0WinNum = 0;
        totalSumInfo.player1WinNum = 0;

        var hole = 0;
        // Rows follow play order, not course numbering: row n shows GetHoleNumber(n), displayed
        // one-based. Rows past ContinuityHoleMax get an empty Info.
        foreach (var score in matchPlayScore) {
            MatchPlayScore.Info info = new MatchPlayScore.Info();
            if (hole < Singleton<Game>.Instance.ContinuityHoleMax) {
                info.par = Utility.FindParTable().GetHolePar(
                    courseIndex,
                    Singleton<Game>.Instance.GetHoleNumber(hole));
                totalSumInfo.par += info.par;

                info.hole = Singleton<Game>.Instance.GetHoleNumber(hole) + 1;

                // Holes count only once both players have a score.
                if (scoreList[0].listScore.Count > hole && scoreList[1].listScore.Count > hole) {
                    info.player0Score = scoreList[0].listScore[hole];
                    info.player1Score = scoreList[1].listScore[hole];
                    totalSumInfo.player0Score += info.player0Score;
                    totalSumInfo.player1Score += info.player1Score;

                    // どっちが勝っているか
                    if (info.player0Score < info.player1Score) {
                        // The lower score takes the hole, and the two counters move in opposite
                        // directions, so they stay mirror images of one net margin; a tie changes
                        // neither. If player 0 wins two holes and loses one, the totals are +1 and
                        // -1.
                        ++totalSumInfo.player0WinNum;
                        --totalSumInfo.player1WinNum;
                    } else if (info.player0Score > info.player1Score) {
                        --totalSumInfo.player0WinNum;
                        ++totalSumInfo.player1WinNum;
                    }
                }

                // 現在のホールを指し示す指
                if (Singleton<Game>.Instance.GetHoleNumber(hole) ==
                    Singleton<Game>.Instance.CurrentHoleIndex &&
                    nowHolePickUp) {
                    // The pointer is skipped when its reference is unassigned, and it sits one
                    // unit further along z than the current hole's row.
                    nowHolePickUp.SetActive(true);
                    nowHolePickUp.transform.localPosition = new Vector3(
                        score.gameObject.transform.localPosition.x,
                        score.gameObject.transform.localPosition.y,
                        score.gameObject.transform.localPosition.z + 1.0f);
                }
            }
            score.SetInfo(info, false);
            ++hole;
        }
        // 勝利数も保存しておく
        mPlayerWinNum = totalSumInfo.player0WinNum;
        mNpcWinNum = totalSumInfo.player1WinNum;

        totalScore.SetInfo(totalSumInfo, true);

        // Entries 0 and 1 of the score list are taken as the two players here and above, so the
        // list needs at least two entries.
        player0NameText.text = scoreList[0].playerName;
        player1NameText.text = scoreList[1].playerName;
    }
}
