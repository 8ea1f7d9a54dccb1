/*
 * Shows the tour scorecard for three players one half-round page at a time, as either a pause view
 * or a result view, together with par-save counts. OpenPause and OpenResult both run OpenInit, ask
 * ScoreManager to update, set addViewScore to 0 or 1, and then call UpdateTab. UpdateTab draws the
 * page header, calls SetScore for the current half and fills the par-save texts. SetScore matches
 * score entries to the player's group by playerIndex, then fills each hole row, the pointer at the
 * current hole, the half footer, the round total and the names. ChangeTab flips isInCourse and
 * redraws through the same path.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ParKeepScoreCard : ScorecardBase {

    [SerializeField]
    private GameObject pauseObj;
    [SerializeField]
    private GameObject resultObj;

    [SerializeField]
    private CareerScore[] careerScore;
    [SerializeField]
    private CareerScore footerScore;
    [SerializeField]
    private CareerScore totalScore;

    [SerializeField]
    private GameObject nowHolePickUp;
    [SerializeField]
    private tk2dSprite headerMain;
    [SerializeField]
    private GameObject headerIn;
    [SerializeField]
    private GameObject headerOut;
    [SerializeField]
    private Text textIn;
    [SerializeField]
    private Text textOut;
    [SerializeField]
    private Text textFotterHole;
    [SerializeField]
    private Text m_GoodPlayPointNum;

    [SerializeField]
    private Text playerName1;
    [SerializeField]
    private Text playerName2;
    [SerializeField]
    private Text playerName3;
    [SerializeField]
    private AutoTextSetter roundNameText;

    [SerializeField]
    private GameObject dropOutUser2;
    [SerializeField]
    private GameObject dropOutUser3;

    [SerializeField]
    private Text parSave1;
    [SerializeField]
    private Text parSave2;
    [SerializeField]
    private Text parSave3;

    /// <summary>
    /// Page-switch buttons; OpenInit points each one's targetObject at this scorecard.
    /// </summary>
    [SerializeField]
    tk2dButton[] InOutButton;

    /// <summary>
    /// True while the In page, the second half of the holes, is shown; it is set from the current
    /// hole on each open and flipped by ChangeTab.
    /// </summary>
    private bool isInCourse = false;
    /// <summary>
    /// Set by the practice variants before they open the card. Practice always shows the
    /// page-switch header and uses double par for the total.
    /// </summary>
    private bool isPractice = false;

    // リザルト時はスコアカード上では次ホール更新されていないので、次ホールに移動したように表示するためのズレ移動量
    private int addViewScore = 0;

    void Start()
    {
        // コース名を表示
        if (Singleton<Game>.Instance.GameMode == GameModes.Career) {
            roundNameText.LoadText(Singleton<Game>.Instance.CurrentNo, Utility.GetCareerRoundTextPath());
        }
        else {
            roundNameText.LoadText(Singleton<Game>.Instance.CurrentCourseIndex, Utility.GetCourseTextPath());
        }
    }
    // スコアカード表示時の初期化処理
    private void OpenInit() {
        gameObject.SetActive(true);
        pauseObj.SetActive(true);
        resultObj.SetActive(false);
        headerMain.gameObject.GetComponent<BoxCollider>().enabled = false;
        // 表示中のスコアカードタブをスコアカードオープン時のゲームプレイ中ホールのIN/OUTに合わせて表示する
        isInCourse = Singleton<Game>.Instance.StageData.IsInCource(Singleton<Game>.Instance.CurrentHoleIndex);
        // スコアカードのボタンのリスナーセット
        for ( int hortab = 0; hortab < InOutButton.Length; ++hortab ) {
            InOutButton[hortab].targetObject = this.gameObject;
        }
    }
    public override void OpenPause() {
        OpenInit();
        pauseObj.SetActive(true);
        resultObj.SetActive(false);

        // スコア更新
        Singleton<ScoreManager>.Instance.UpdateScore();
        // 表示ずれる数を戻す
        addViewScore = 0;
        UpdateTab();
    }
    public void OpenPracticePause() {
        isPractice = true;
        OpenPause();
    }

    public override void OpenResult() {
        OpenInit();
        pauseObj.SetActive(false);
        resultObj.SetActive(true);

        // スコア更新
        Singleton<ScoreManager>.Instance.UpdateScore();
        // 表示ずれる数を戻す
        addViewScore = 1;
        // With 1, SetScore also fills the row of the hole just finished, and the par-save count
        // gains one, so a ParKeepHoleCount of 5 shows as 6.
        UpdateTab();
    }
    public void OpenPracticeResult() {
        isPractice = true;
        OpenResult();
    }

    public override void Close() {
        gameObject.SetActive(false);
    }

    private void UpdateTab() {
        // The footer label, the header sprite and the two page labels all follow isInCourse; the
        // active page label is black and the other white.
        textFotterHole.text = (isInCourse ? "In" : "Out");
        headerMain.SetSprite("flame_tour_up_" + (isInCourse ? "in" : "out"));
        textIn.color = isInCourse ? Color.black : Color.white;
        textOut.color = isInCourse ? Color.white : Color.black;

        // プラクティスは常にスコアカート用のスロットが3枚埋まっているからtrue
        if (Singleton<Game>.Instance.ContinuityHoleMax > Golf2Define.HoleNum / 2 ||
            isPractice) {
            // Page切り替えボタン表示
            headerIn.SetActive(!isInCourse);
            // The header shown is the one for the other half, so it serves as the way over to that
            // page.
            headerOut.SetActive(isInCourse);
        }
        else {
            // With at most half the holes and no practice, only one page holds holes, so both
            // switch headers are hidden and only the current page's label stays.
            headerIn.SetActive(false);
            headerOut.SetActive(false);
            // 今いるページだけ表示する
            textIn.gameObject.SetActive(isInCourse);
            textOut.gameObject.SetActive(!isInCourse);
        }

        SetScore(isInCourse);

        // スコアセーブ
        var currentScore = Singleton<Game>.Instance.ParKeepHoleCount + addViewScore;
        // currentScore is the par-keep hole count plus addViewScore. The first slot shows the
        // player's own parSaveCount, and the other two show figures derived for the two selected
        // NPCs.
        parSave1.text = Singleton<StageFlowBase>.Instance.PlayerPlayer.parSaveCount.ToString();

        var SelectTournamentNpcID = Singleton<Game>.Instance.SelectTournamentNpc[0];
        var npcScore = Singleton<Game>.Instance.RankingLatestPlayer[SelectTournamentNpcID].BestScore;

        // A BestScore of -9999 is replaced by the current count, so that NPC then shows the same
        // value as currentScore.
        if (npcScore == -9999) {
            npcScore = currentScore;
        }

        // On the last hole the NPC's BestScore is shown unchanged; before that, the smaller of
        // currentScore and BestScore is shown. With currentScore 4 and BestScore 7, 4 is shown;
        // with BestScore 3, 3 is shown.
        if (Singleton<Game>.Instance.IsLastHole()) {
            parSave2.text = npcScore.ToString();

        } else{
            if (currentScore < npcScore) {
                parSave2.text = currentScore.ToString();
            } else {
                parSave2.text = npcScore.ToString();
            }
        }
        // The same rule applies to the second selected NPC, whose figure goes into the third slot.
        var SelectTournamentNpcID2 = Singleton<Game>.Instance.SelectTournamentNpc[1];
        var npcScore2 = Singleton<Game>.Instance.RankingLatestPlayer[SelectTournamentNpcID2].BestScore;
        if (npcScore2 == -9999) {
            npcScore2 = currentScore;
        }
        if (Singleton<Game>.Instance.IsLastHole()) {
            parSave3.text = npcScore2.ToString();

        } else {
            if (currentScore < npcScore2) {
                parSave3.text = currentScore.ToString();
            } else {
                parSave3.text = npcScore2.ToString();
            }
        }
    }

    /// <summary>
    /// Toggles between the Out and In pages and redraws with the addViewScore left by the last
    /// open.
    /// </summary>
    private void ChangeTab() {
        isInCourse = !isInCourse;
        UpdateTab();
    }

    private void SetScore( bool isInCourse) {
        int courseIndex = Singleton<Game>.Instance.CurrentCourseIndex;
        int halfCourse = Golf2Define.HoleNum / 2;
        List<ScoreManager.ScoreInfo> scoreList = Singleton<ScoreManager>.Instance.GetAllScore();

        var player0 = 0;
        var player1 = 0;
        var player2 = 0;

        // Rounds the player's order index down to the start of its group of HoleMember, and the
        // three group members are looked for at offsets 0, 1 and 2. If HoleMember were 3, an order
        // index of 5 would give 3, matching playerIndex 3, 4 and 5.
        var normalizedPlayerIndex = Singleton<Game>.Instance.PlayerOderIndex - (Singleton<Game>.Instance.PlayerOderIndex % Golf2Define.HoleMember);

        // 対向がプレイヤー0であるか、1であるか、2であるかわからない。
        int i = 0;
        // Finds each group member's position in the score list by playerIndex. A member that is
        // not found keeps position 0, so its column repeats the first list entry.
        foreach (ScoreManager.ScoreInfo score in scoreList) {
            if (score.playerIndex == normalizedPlayerIndex) {
                player0 = i;
            }
            if (score.playerIndex == normalizedPlayerIndex + 1) {
                player1 = i;
            }
            if (score.playerIndex == normalizedPlayerIndex + 2) {
                player2 = i;
            }
            ++i;
        }

        // 現在のホールを指し示す指示棒
        nowHolePickUp.SetActive(false);

        var hole = 0;
        // Out rows start at hole 0 and In rows at half the hole count, so each careerScore row is
        // one absolute hole of that half.
        if (isInCourse) {
            hole = halfCourse;
        } else {
            hole = 0;
        }
        foreach (CareerScore score in careerScore) {
            CareerScore.Info info = new CareerScore.Info();
            info.par = Utility.FindParTable().GetHolePar(courseIndex, hole);

            // Only holes from StartHoleIndex up to, but not including, CurrentHoleIndex plus
            // addViewScore get scores. Score lists begin at the start hole, so count is the offset
            // from it, except in practice, where the absolute hole is used. With start 9, current
            // 12 and a result view, holes 9 to 12 are filled from list positions 0 to 3.
            if (hole >= Singleton<Game>.Instance.StartHoleIndex &&
                hole < Singleton<Game>.Instance.CurrentHoleIndex + addViewScore) {

                var count = hole - Singleton<Game>.Instance.StartHoleIndex;
                if (Singleton<Game>.Instance.GameMode == GameModes.Practice) {
                    count = hole;
                }
                // プレイヤー0 点数
                if (scoreList[player0].listScore.Count > count) {
                    info.player1Score = scoreList[player0].listScore[count];
                }
                // NPC0 点数
                if (scoreList[player1].listScore.Count > count) {
                    info.player2Score = scoreList[player1].listScore[count];
                }
                // NPC1 点数
                if (scoreList[player2].listScore.Count > count) {
                    info.player3Score = scoreList[player2].listScore[count];
                }
                // プレイヤー0 打数
                if (scoreList[player0].listScore.Count > count) {
                    // Listed scores are relative to par, so strokes add the par back: par 4 with a
                    // score of -1 gives 3 strokes.
                    info.player1Stroke = info.par + scoreList[player0].listScore[count];
                }
                // NPC0 打数
                if (scoreList[player1].listScore.Count > count) {
                    info.player2Stroke = info.par + scoreList[player1].listScore[count];
                }
                // NPC1 打数
                if (scoreList[player2].listScore.Count > count) {
                    info.player3Stroke = info.par + scoreList[player2].listScore[count];
                }
            }

            // Rows are labelled one-based with the absolute hole number.
            score.SetInfo(info, hole + 1);

            if (hole == Singleton<Game>.Instance.CurrentHoleIndex) { // 現在のホールを指し示す指
                nowHolePickUp.SetActive(true);
                nowHolePickUp.transform.localPosition = new Vector3( // 指示棒を動かす
                    score.transform.localPosition.x,
                    score.transform.localPosition.y,
                    score.transform.localPosition.z + 1.0f);
            }
            ++hole;
        }
        // Footer Score
        int par0Total = 0;
        int par1Total = 0;
        int par2Total = 0;
        int score0Total = 0;
        int score1Total = 0;
        int score2Total = 0;
        // Stroke sums by hole, counted from the start hole as the rows above: Out holes go into
        // par*Total and In holes into score*Total. Positions beyond player 0's list are skipped.
        for( int i0 = 0; i0 < Singleton<Game>.Instance.ContinuityHoleMax; ++i0 ) {
            // i0 walks list positions in play order, so file_i plus StartHoleIndex is the absolute
            // hole used for the Out/In split, while par comes from GetHoleNumber(file_i). With
            // StartHoleIndex 9, every position lands in the In sums; entries equal to int.MaxValue
            // add nothing.
            var file_i = i0;

            if ( scoreList[player0].listScore.Count <= file_i) {
                continue;
            }
            if ( file_i + Singleton<Game>.Instance.StartHoleIndex < Golf2Define.HoleNum / 2 ) {
                if ( scoreList[player0].listScore.Count > file_i && scoreList[player0].listScore[file_i] != int.MaxValue )
                    par0Total += Utility.FindParTable().GetHolePar( courseIndex, Singleton<Game>.Instance.GetHoleNumber(file_i) ) + scoreList[player0].listScore[file_i];
                if ( scoreList[player1].listScore.Count > file_i && scoreList[player1].listScore[file_i] != int.MaxValue )
                    par1Total += Utility.FindParTable().GetHolePar( courseIndex, Singleton<Game>.Instance.GetHoleNumber(file_i) ) + scoreList[player1].listScore[file_i];
                if ( scoreList[player2].listScore.Count > file_i && scoreList[player2].listScore[file_i] != int.MaxValue )
                    par2Total += Utility.FindParTable().GetHolePar( courseIndex, Singleton<Game>.Instance.GetHoleNumber(file_i) ) + scoreList[player2].listScore[file_i];
            } else {
                if ( scoreList[player0].listScore.Count > file_i && scoreList[player0].listScore[file_i] != int.MaxValue )
                    score0Total += Utility.FindParTable().GetHolePar( courseIndex, Singleton<Game>.Instance.GetHoleNumber(file_i) ) + scoreList[player0].listScore[file_i];
                if ( scoreList[player1].listScore.Count > file_i && scoreList[player1].listScore[file_i] != int.MaxValue )
                    score1Total += Utility.FindParTable().GetHolePar( courseIndex, Singleton<Game>.Instance.GetHoleNumber(file_i) ) + scoreList[player1].listScore[file_i];
                if ( scoreList[player2].listScore.Count > file_i && scoreList[player2].listScore[file_i] != int.MaxValue )
                    score2Total += Utility.FindParTable().GetHolePar( courseIndex, Singleton<Game>.Instance.GetHoleNumber(file_i) ) + scoreList[player2].listScore[file_i];
            }

        }
        {
            CareerScore.Info footerInfo = new CareerScore.Info();
            // The footer shows the half-round score sum from the score list next to the matching
            // stroke sum built above.
            if (isInCourse) {
                footerInfo.player1Score = scoreList[player0].inSumScore;
                footerInfo.player2Score = scoreList[player1].inSumScore;
                footerInfo.player3Score = scoreList[player2].inSumScore;

                footerInfo.player1Stroke = score0Total;
                footerInfo.player2Stroke = score1Total;
                footerInfo.player3Stroke = score2Total;

            } else {
                footerInfo.player1Score = scoreList[player0].outSumScore;
                footerInfo.player2Score = scoreList[player1].outSumScore;
                footerInfo.player3Score = scoreList[player2].outSumScore;

                footerInfo.player1Stroke = par0Total;
                footerInfo.player2Stroke = par1Total;
                footerInfo.player3Stroke = par2Total;
            }
            footerScore.SetInfo(footerInfo, 0);

            // Total Score
            CareerScore.Info totalInfo = new CareerScore.Info();
            // Total par is twice ParSumHole9 for a full-length round or practice, and one
            // nine-hole par sum otherwise.
            if (Singleton<Game>.Instance.ContinuityHoleMax == Golf2Define.HoleNum ||
                isPractice) {
                totalInfo.par = Golf2Define.ParSumHole9 * 2;
            } else {
                totalInfo.par = Golf2Define.ParSumHole9;
            }
            totalInfo.player1Score = scoreList[player0].sumScore;
            totalInfo.player2Score = scoreList[player1].sumScore;
            totalInfo.player3Score = scoreList[player2].sumScore;

            // Round strokes join the sums of both halves.
            totalInfo.player1Stroke = par0Total+score0Total;
            totalInfo.player2Stroke = par1Total+score1Total;
            totalInfo.player3Stroke = par2Total+score2Total;

            totalScore.SetInfo(totalInfo, 0);
        }

        // Names follow the same group order as the columns: the player first, then the two other
        // members.
        playerName1.text = scoreList[player0].playerName;
        playerName2.text = scoreList[player1].playerName;
        playerName3.text = scoreList[player2].playerName;
    }
}
