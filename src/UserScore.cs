/*
 * Shows a per-hole score panel in one of three layouts: a single-player panel when the score
 * manager holds no scores, a two-row head-to-head panel in match play, and a multi-row panel
 * otherwise. Awake hides the main panels, enables the one matching the current state and collects
 * that panel's row frame sprites. OnEnable and UpdateInfo then fill the visible panel from the
 * score manager, the stage flow's player array and the game singleton. Distances are ball-to-goal
 * world distances scaled by Utility.METER_TO_YARD and shown with one decimal. YardInfo fills a
 * separate panel and, when its countdown runs out, hides it and refreshes the main one.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class UserScore : MonoBehaviour
{
    /// <summary>
    /// Root objects of the panels; Awake hides the main ones and re-enables one chosen by score
    /// count and game mode.
    /// </summary>
    [SerializeField] private GameObject singleModeInfo;
    [SerializeField] private GameObject multiModeInfo;
    [SerializeField] private GameObject tournamentModeInfo;
    [SerializeField] private GameObject tournamentCTTHModeInfo;
    [SerializeField] private GameObject matchPlayModeInfo;
    [SerializeField] private GameObject ShaveMatchPlayModeInfo;
    /// <summary>
    /// Widgets of the single-player panel, filled from Game and StageFlowBase rather than from
    /// score entries.
    /// </summary>
    [SerializeField] private SingleModeDataSet singleModeDataSet;
    /// <summary>
    /// Row widgets of the multi panel; rows are filled in order, so this needs at least as many
    /// entries as the memberIndex list built in UpdateInfo(int).
    /// </summary>
    [SerializeField] private MultiModeDataSet[] multiModeDataSet;
    [SerializeField] private MultiModeDataSet[] tournamentModeDataSet;
    /// <summary>
    /// Rows for the panel YardInfo fills, one per score entry that matches a player in
    /// PlayerKanrenArray.
    /// </summary>
    [SerializeField] private TournamentCTTHDataSet[] tournamentCTTHModeDataSet;
    /// <summary>
    /// In match play only entries 0 and 1 are written; row 0 holds the leading player after the
    /// up/down comparison.
    /// </summary>
    [SerializeField] private MatchPlayModeDataSet[] matchPlayModeDataSet;
    /// <summary>
    /// Called by the parameterless UpdateInfo; Awake and YardInfo both point it at UpdateInfo(int).
    /// </summary>
    private ChangeScore changeScore;
    /// <summary>
    /// Count forwarded to UpdateInfo(int) through changeScore and OnEnable; Awake sets it to 2.
    /// </summary>
    private int countNum;
    private int timeCount;
    /// <summary>
    /// Set by UpdateInfo(int) to the panel root it fills.
    /// </summary>
    private GameObject renderObj;
    /// <summary>
    /// Frame sprites of the match-play or multi rows in row order, collected by Awake; match play
    /// indexes entries 0 and 1.
    /// </summary>
    private List<tk2dSprite> frame = new List<tk2dSprite>();
    private bool[] flameFlag = new bool[3];
    private string[] numSpriteName = {
        "num_i_plus",
        "num_j_minus",
    };

    /// <summary>
    /// Inspector-assigned widgets for the single-player panel.
    /// </summary>
    [System.Serializable]
    public struct SingleModeDataSet
    {
        public UnityEngine.UI.Text name;
        public UnityNumberCounter scoreNum;
        public UnityNumberCounter parNum;
        public UnityNumberCounter shotCountNum;
        public UnityNumberCounter yardNum;
    }

    /// <summary>
    /// One row of the panel YardInfo fills: name, rank and yardage.
    /// </summary>
    [System.Serializable]
    public struct TournamentCTTHDataSet
    {
        public UnityEngine.UI.Text name;
        public UnityNumberCounter yardNum;
        public UnityNumberCounter rankNum;
        public UnityEngine.UI.Text[] ColorChangeText;
        public UnityEngine.UI.Text yard;
    }

    /// <summary>
    /// One row of the multi panel; frame moves between sprite names with 00 and 01 depending on
    /// whether the player has cleared the hole, and ColorChangeText is reset to white while not
    /// cleared.
    /// </summary>
    [System.Serializable]
    public struct MultiModeDataSet
    {
        public UnityEngine.UI.Text name;
        public UnityNumberCounter scoreNum;
        public UnityNumberCounter parNum;
        public UnityNumberCounter shotCountNum;
        public UnityNumberCounter rankNum;
        public UnityNumberCounter yardNum;
        public UnityEngine.UI.Text[] ColorChangeText;
        public tk2dSprite frame;
        public UnityEngine.UI.Text yard;
    }

    /// <summary>
    /// One row of the match-play panel; upDownNum shows the non-negative up/down value and
    /// upDownText is loaded with the match result cast to int.
    /// </summary>
    [System.Serializable]
    public struct MatchPlayModeDataSet
    {
        public UnityEngine.UI.Text name;
        public UnityNumberCounter upDownNum;
        public AutoTextSetter upDownText;
        public GameObject Even;
        public GameObject Up_Down;

        public UnityNumberCounter parNum;
        public UnityNumberCounter shotCountNum;
        public UnityNumberCounter yardNum;
        public UnityEngine.UI.Text yard;
    }

    /// <summary>
    /// Awake runs before OnEnable on the same object, so frame is filled before the first
    /// UpdateInfo(int).
    /// </summary>
    public void Awake()
    {
        // Hide the main panels; the choice below re-enables one. tournamentCTTHModeInfo is left
        // alone here because YardInfo shows and hides it.
        singleModeInfo.SetActive(false);
        multiModeInfo.SetActive(false);
        matchPlayModeInfo.SetActive(false);
        tournamentModeInfo.SetActive(false);

        // Bind the delegate; YardInfo rebuilds it the same way when its countdown ends.
        changeScore = new ChangeScore(UpdateInfo);
        countNum = 2;

        // The ShaveMatchPlayModeInfo object is hidden only in match play.
        if(Singleton<Game>.Instance.GameMode == GameModes.MatchPlay){
            ShaveMatchPlayModeInfo.SetActive(false);
        }

        // Match-play rows start with Even, Up_Down and the up/down counter hidden; the checks let
        // a row lack any of these objects.
        for (int i = 0; i < matchPlayModeDataSet.Length; i++)
        {
            if (matchPlayModeDataSet[i].Even)
            {
                matchPlayModeDataSet[i].Even.SetActive(false);
            }
            if (matchPlayModeDataSet[i].Up_Down)
            {
                matchPlayModeDataSet[i].Up_Down.SetActive(false);
            }
            if (matchPlayModeDataSet[i].upDownNum)
            {
                matchPlayModeDataSet[i].upDownNum.gameObject.SetActive(false);
            }
        }

        // The same three tests appear in UpdateInfo(int), which indexes frame and the row arrays
        // of the panel chosen here, so both must stay in step.
        if (Singleton<ScoreManager>.Instance.GetAllScore().Count == 0)
        {
            //シングルプレイ時
            singleModeInfo.SetActive(true);
        }
        else if (Singleton<Game>.Instance.GameMode == GameModes.MatchPlay)
        {
            matchPlayModeInfo.SetActive(true);
            foreach (MatchPlayModeDataSet  item in matchPlayModeDataSet)
            {
                // The frame is found as a child named frame of the name text's grandparent, so
                // each row needs that hierarchy for GetComponent to find a sprite.
                frame.Add(item.name.transform.parent.transform.parent.transform.FindChild("frame").
                    GetComponent<tk2dSprite>());
            }
        }
        else
        {
            //マルチプレイ時
            multiModeInfo.SetActive(true);
            // Same frame lookup for the multi rows, in multiModeDataSet order.
            foreach (MultiModeDataSet item in multiModeDataSet)
            {
                frame.Add(item.name.transform.parent.transform.parent.transform.FindChild("frame").
                    GetComponent<tk2dSprite>());
            }
        }
    }

    /// <summary>
    /// While the GUI's shotFlag is set nothing is refreshed; otherwise changeScore runs with
    /// countNum.
    /// </summary>
    public void UpdateInfo()
    {
        if (Singleton<MeetGuiBehaviour>.Instance.shotFlag)
            return;

        changeScore(countNum);
    }

    /// <summary>
    /// Shows the yardage panel and writes one row per score entry whose playerName matches a player
    /// in PlayerKanrenArray; entries without a match are skipped and use no row, so rows stay
    /// packed. count is passed on only when the countdown ends.
    /// </summary>
    public void YardInfo(int count)
    {
        tournamentCTTHModeInfo.SetActive(true);

        var scoreInfoList = Singleton<ScoreManager>.Instance.GetAllScore();

        var renderPlayer = 0;

        foreach (var scoreInfo in scoreInfoList)
        {
            var flag = false;
            var yardNum = 0f;
            // Match by name and take that ball's distance to the goal in yards; the loop does not
            // stop at a match, so the last matching player's distance is kept.
            for (var i = 0; i < Singleton<StageFlowBase>.Instance.PlayerKanrenArray.Length; ++i)
            {
                if (Singleton<StageFlowBase>.Instance.PlayerKanrenArray[i].PlayerName == scoreInfo.playerName)
                {
                    // ヤード
                    yardNum = Vector3.Distance(Singleton<StageFlowBase>.Instance.PlayerKanrenArray[i].ball.
                                                         transform.position,
                                               Singleton<StageFlowBase>.Instance.GoalPosition);
                    // ヤードの計算は1ヤード = 約0.9144 メートルを使います
                    yardNum *= Utility.METER_TO_YARD;

                    flag = true;
                    continue;
                }
            }

            if (!flag)
            {
                continue;
            }

            var digit = 1;

            tournamentCTTHModeDataSet[renderPlayer].name.text = scoreInfo.playerName;

            // A ranking above the number of score entries shows as a dash; with 4 entries, ranking
            // 5 shows "-".
            if (scoreInfo.ranking <= scoreInfoList.Count)
            {
                tournamentCTTHModeDataSet[renderPlayer].rankNum.SetNum(scoreInfo.ranking);
            }
            else
            {
                tournamentCTTHModeDataSet[renderPlayer].rankNum.SetText("-");
            }

            // Distance is shown with one decimal place.
            tournamentCTTHModeDataSet[renderPlayer].yardNum.SetNum(yardNum, digit);

            renderPlayer++;
        }

        // Each call decrements timeCount; at zero or below the panel hides, the main panel is
        // refreshed with count and the delegate is rebound.
        timeCount--;

        if (timeCount <= 0)
        {
            tournamentCTTHModeInfo.SetActive(false);
            UpdateInfo(count);
            changeScore = new ChangeScore(UpdateInfo);
        }
    }

    /// <summary>
    /// Refreshes the panel each time the object is enabled, except while the course introduction is
    /// running.
    /// </summary>
    private void OnEnable()
    {
		if(Singleton<Game>.Instance.CourseIntroduction == false)
        UpdateInfo(countNum);
    }

    /// <summary>
    /// Signature of changeScore; the parameterless UpdateInfo passes countNum through it.
    /// </summary>
    delegate void ChangeScore(int count);

    #region 表示設定

    /// <summary>
    /// info開始時の表示
    /// </summary>
    /// <param name="count"></param>
    public void UpdateInfo(int count)
    {
        // Same layout choice as Awake: no score entries means single play, then match play, else
        // multi.
        if (Singleton<ScoreManager>.Instance.GetAllScore().Count == 0)
        {
            // Single play reads the shot count from PlayerKanrenArray[0] but the distance from
            // PlayerPlayer's ball.
            renderObj = singleModeInfo;

            //名前
            singleModeDataSet.name.text = Singleton<Game>.Instance.PlayerData.Name;
            //スコア
            singleModeDataSet.scoreNum.SetNum(Singleton<Game>.Instance.GetHoleSumScore());
            //打数
            singleModeDataSet.shotCountNum.SetNum(Singleton<StageFlowBase>.Instance.PlayerKanrenArray[0].ShotCount);

            //Par
            singleModeDataSet.parNum.SetNum(Utility.FindParTable().GetHolePar(Singleton<Game>.Instance.CurrentCourseIndex, Singleton<Game>.Instance.CurrentHoleIndex));
            // ヤード
            float yards = Vector3.Distance(Singleton<StageFlowBase>.Instance.PlayerPlayer.ball.transform.position,
                                                Singleton<StageFlowBase>.Instance.GoalPosition);
            // ヤードの計算は1ヤード = 約0.9144 メートルを使います
            yards *= Utility.METER_TO_YARD;

            int digit = 1; //小数点以下の桁数

            singleModeDataSet.yardNum.SetNum(yards, digit);
        }
        else if (Singleton<Game>.Instance.GameMode == GameModes.MatchPlay)
        {
            // up and down come from GetMatchPlayPlayerUpDown with the two player indices in each
            // order; comparing them decides which player goes on row 0.
            renderObj = matchPlayModeInfo;
            var allPlayers = Singleton<ScoreManager>.Instance.GetAllScore();

            var up = Singleton<ScoreManager>.Instance.GetMatchPlayPlayerUpDown(0, 1);
            var down = Singleton<ScoreManager>.Instance.GetMatchPlayPlayerUpDown(1, 0);
            // The equal branch and the up > down branch write the same layout: player 0 on row 0,
            // player 1 on row 1.
            if (up == down)
            {
                matchPlayModeDataSet[0].name.text = allPlayers[0].playerName;
                matchPlayModeDataSet[1].name.text = allPlayers[1].playerName;

                matchPlayModeDataSet[0].shotCountNum.SetNum(Singleton<StageFlowBase>.Instance.PlayerKanrenArray[0].ShotCountDisplay);
                matchPlayModeDataSet[1].shotCountNum.SetNum(Singleton<StageFlowBase>.Instance.PlayerKanrenArray[1].ShotCountDisplay);

                // ヤード
                float player0Yards = Vector3.Distance(Singleton<StageFlowBase>.Instance.PlayerKanrenArray[0].ball.transform.position,
                                                            Singleton<StageFlowBase>.Instance.GoalPosition);
                // ヤードの計算は1ヤード = 約0.9144 メートルを使います
                player0Yards *= Utility.METER_TO_YARD;

                int digit1 = 1; //小数点以下の桁数
                matchPlayModeDataSet[0].yardNum.SetNum(player0Yards, digit1);

                // ヤード
                float player1Yards = Vector3.Distance(Singleton<StageFlowBase>.Instance.PlayerKanrenArray[1].ball.transform.position,
                                                                                Singleton<StageFlowBase>.Instance.GoalPosition);
                // ヤードの計算は1ヤード = 約0.9144 メートルを使います
                player1Yards *= Utility.METER_TO_YARD;

                int digit2 = 1; //小数点以下の桁数
                matchPlayModeDataSet[1].yardNum.SetNum(player1Yards, digit2);

                // A player who cleared the hole gets the rank_flame_ctth_01 frame and distance
                // "0"; frame indices follow rows, not players.
                if (Singleton<StageFlowBase>.Instance.PlayerKanrenArray[0].IsStageClear)
                {
                    frame[0].SetSprite("rank_flame_ctth_01");

                    matchPlayModeDataSet[0].yardNum.SetText("0");
                }
                if (Singleton<StageFlowBase>.Instance.PlayerKanrenArray[1].IsStageClear)
                {
                    frame[1].SetSprite("rank_flame_ctth_01");

                    matchPlayModeDataSet[1].yardNum.SetText("0");
                }
            }
            else if (up > down)
            {
                matchPlayModeDataSet[0].name.text = allPlayers[0].playerName;
                matchPlayModeDataSet[1].name.text = allPlayers[1].playerName;

                matchPlayModeDataSet[0].shotCountNum.SetNum(Singleton<StageFlowBase>.Instance.PlayerKanrenArray[0].ShotCountDisplay);
                matchPlayModeDataSet[1].shotCountNum.SetNum(Singleton<StageFlowBase>.Instance.PlayerKanrenArray[1].ShotCountDisplay);

                // ヤード
                float player0Yards = Vector3.Distance(Singleton<StageFlowBase>.Instance.PlayerKanrenArray[0].ball.transform.position,
                                                            Singleton<StageFlowBase>.Instance.GoalPosition);
                // ヤードの計算は1ヤード = 約0.9144 メートルを使います
                player0Yards *= Utility.METER_TO_YARD;

                int digit1 = 1; //小数点以下の桁数
                matchPlayModeDataSet[0].yardNum.SetNum(player0Yards, digit1);

                // ヤード
                float player1Yards = Vector3.Distance(Singleton<StageFlowBase>.Instance.PlayerKanrenArray[1].ball.transform.position,
                                                                                Singleton<StageFlowBase>.Instance.GoalPosition);
                // ヤードの計算は1ヤード = 約0.9144 メートルを使います
                player1Yards *= Utility.METER_TO_YARD;

                int digit2 = 1; //小数点以下の桁数
                matchPlayModeDataSet[1].yardNum.SetNum(player1Yards, digit2);

                if (Singleton<StageFlowBase>.Instance.PlayerKanrenArray[0].IsStageClear)
                {
                    frame[0].SetSprite("rank_flame_ctth_01");

                    matchPlayModeDataSet[0].yardNum.SetText("0");
                }
                if (Singleton<StageFlowBase>.Instance.PlayerKanrenArray[1].IsStageClear)
                {
                    frame[1].SetSprite("rank_flame_ctth_01");

                    matchPlayModeDataSet[1].yardNum.SetText("0");
                }
            }
            else if (up < down)
            {
                // Player 1 leads, so rows are exchanged: player 1's name, shots and distance go to
                // row 0 and player 0's to row 1.
                matchPlayModeDataSet[0].name.text = allPlayers[1].playerName;
                matchPlayModeDataSet[1].name.text = allPlayers[0].playerName;

                matchPlayModeDataSet[0].shotCountNum.SetNum(Singleton<StageFlowBase>.Instance.PlayerKanrenArray[1].ShotCountDisplay);
                matchPlayModeDataSet[1].shotCountNum.SetNum(Singleton<StageFlowBase>.Instance.PlayerKanrenArray[0].ShotCountDisplay);

                // ヤード
                float player1Yards = Vector3.Distance(Singleton<StageFlowBase>.Instance.PlayerKanrenArray[1].ball.transform.position,
                                                            Singleton<StageFlowBase>.Instance.GoalPosition);
                // ヤードの計算は1ヤード = 約0.9144 メートルを使います
                player1Yards *= Utility.METER_TO_YARD;

                int digit2 = 1; //小数点以下の桁数
                matchPlayModeDataSet[0].yardNum.SetNum(player1Yards, digit2);

                // ヤード
                float player0Yards = Vector3.Distance(Singleton<StageFlowBase>.Instance.PlayerKanrenArray[0].ball.transform.position,
                                                                                Singleton<StageFlowBase>.Instance.GoalPosition);
                // ヤードの計算は1ヤード = 約0.9144 メートルを使います
                player0Yards *= Utility.METER_TO_YARD;

                int digit1 = 1; //小数点以下の桁数
                matchPlayModeDataSet[1].yardNum.SetNum(player0Yards, digit1);

                // With rows exchanged, player 0's clear marks row 1 and player 1's clear marks row
                // 0.
                if (Singleton<StageFlowBase>.Instance.PlayerKanrenArray[0].IsStageClear)
                {
                    frame[1].SetSprite("rank_flame_ctth_01");

                    matchPlayModeDataSet[1].yardNum.SetText("0");
                }
                if (Singleton<StageFlowBase>.Instance.PlayerKanrenArray[1].IsStageClear)
                {
                    frame[0].SetSprite("rank_flame_ctth_01");

                    matchPlayModeDataSet[0].yardNum.SetText("0");
                }
            }

            // swapped lets the result text follow the row exchange; up and down are then made
            // non-negative, so up = -2 and down = 2 both show 2.
            var swapped = up < down;
            up = up >= 0 ? up : up * -1;
            down = down >= 0 ? down : down * -1;

            matchPlayModeDataSet[0].upDownNum.SetNum(up);
            matchPlayModeDataSet[1].upDownNum.SetNum(down);

            var result = Singleton<ScoreManager>.Instance.GetMatchPlayResult();
            var tmpResult = result;

            // The result is from player 0's side, so row 1 shows the opposite. Any result other
            // than Win or Lose shows as Drow on row 1. When the rows were swapped above, the two
            // results are swapped with them.
            if (result == Golf2Define.MatchResult.Win)
            {
                tmpResult = Golf2Define.MatchResult.Lose;
            }
            else if(result == Golf2Define.MatchResult.Lose)
            {
                tmpResult = Golf2Define.MatchResult.Win;
            }
            else
            {
                tmpResult = Golf2Define.MatchResult.Drow;
            }

            // With result Win and no swap, row 0 loads Win and row 1 Lose; when swapped, row 0
            // loads Lose and row 1 Win.
            matchPlayModeDataSet[0].upDownText.LoadText((int)(swapped ? tmpResult : result));
            matchPlayModeDataSet[1].upDownText.LoadText((int)(swapped ? result : tmpResult));
        }
        else
        {
            // Multi play: rows are built from selected score-list positions rather than from every
            // entry.
            renderObj = multiModeInfo;

            //プレイヤーindex順
            var memberIndex = new List<int>();
            // memberIndex collects positions in the score list, in list order: the local player's
            // entry (playerIndex equal to PlayerOderIndex) and the positions equal to
            // GetPlayerMemberIndex(0) and GetPlayerMemberIndex(1).
            var wise = 0;
            foreach(var item in Singleton<ScoreManager>.Instance.GetAllScore())
            {
                if (item.playerIndex == Singleton<Game>.Instance.PlayerOderIndex)
                {
                    memberIndex.Add(wise);
                }
                if (wise == Singleton<ScoreManager>.Instance.GetPlayerMemberIndex(0))
                {
                    memberIndex.Add(Singleton<ScoreManager>.Instance.GetPlayerMemberIndex(0));
                }
                if (wise == Singleton<ScoreManager>.Instance.GetPlayerMemberIndex(1))
                {
                    memberIndex.Add(Singleton<ScoreManager>.Instance.GetPlayerMemberIndex(1));
                }
                wise++;
            }

            var allPlayerScores = Singleton<ScoreManager>.Instance.GetAllScore();
            var renderPlayer = 0;
            foreach (var playerIndex in memberIndex)
            {
                var flag = false;
                var yardNum = 0f;
                // Distance is found by matching names as in YardInfo; with no match yardNum stays
                // 0 and is shown as such.
                for (var i = 0; i < Singleton<StageFlowBase>.Instance.PlayerKanrenArray.Length; ++i)
                {
                    if (Singleton<StageFlowBase>.Instance.PlayerKanrenArray[i].PlayerName ==
                        allPlayerScores[playerIndex].playerName)
                    {
                        // ヤード
                        yardNum = Vector3.Distance(Singleton<StageFlowBase>.Instance.PlayerKanrenArray[i].ball.
                                                             transform.position,
                                                   Singleton<StageFlowBase>.Instance.GoalPosition);
                        // ヤードの計算は1ヤード = 約0.9144 メートルを使います
                        yardNum *= Utility.METER_TO_YARD;

                        flag = true;
                        continue;
                    }
                }

                multiModeDataSet[renderPlayer].name.text = allPlayerScores[playerIndex].playerName;

                // Same dash rule as YardInfo for a ranking above the entry count.
                if (allPlayerScores[playerIndex].ranking <= allPlayerScores.Count)
                {
                    multiModeDataSet[renderPlayer].rankNum.SetNum(allPlayerScores[playerIndex].ranking);
                }
                else
                {
                    multiModeDataSet[renderPlayer].rankNum.SetText("-");
                }
                // 表? 実プレイヤー何番目:プレイヤー順
                var kanrenPX = allPlayerScores[playerIndex].playerIndex % Golf2Define.HoleMember;

                // kanrenPX maps a score entry to a PlayerKanrenArray slot: the local player is
                // slot 0, others take playerIndex modulo HoleMember, moved up one when below the
                // local player's value. If HoleMember were 4 and PlayerOderIndex 2, playerIndex 0
                // gives 1, 1 gives 2, 3 stays 3.
                if (allPlayerScores[playerIndex].playerIndex == Singleton<Game>.Instance.PlayerOderIndex)
                {
                    kanrenPX = 0;
                }
                else if (kanrenPX < Singleton<Game>.Instance.PlayerOderIndex % Golf2Define.HoleMember)
                {
                    ++kanrenPX;
                }

                multiModeDataSet[renderPlayer].shotCountNum.SetNum(Singleton<StageFlowBase>.Instance.PlayerKanrenArray[kanrenPX].ShotCountDisplay);

                //Par
                multiModeDataSet[renderPlayer].parNum.SetNum(Utility.FindParTable().GetHolePar(Singleton<Game>.Instance.CurrentCourseIndex, Singleton<Game>.Instance.CurrentHoleIndex));

                multiModeDataSet[renderPlayer].scoreNum.SetNum(allPlayerScores[playerIndex].sumScore);

                // For this course type a non-local player's distance shows a dash when
                // ParKeepHoleCount exceeds the best score of the NPC chosen by
                // SelectTournamentNpc[kanrenPX - 1], unless that best score is -9999.
                if (Singleton<Game>.Instance.CurrentCourseType == CourseSelect.CourseTypes.Num)
                {
                    if (allPlayerScores[playerIndex].playerIndex != Singleton<Game>.Instance.PlayerOderIndex
                        && Singleton<Game>.Instance.ParKeepHoleCount
                        > Singleton<Game>.Instance.RankingLatestPlayer[Singleton<Game>.Instance.SelectTournamentNpc[kanrenPX - 1]].BestScore
						&& Singleton<Game>.Instance.RankingLatestPlayer[Singleton<Game>.Instance.SelectTournamentNpc[kanrenPX - 1]].BestScore != -9999)
                    {
                        multiModeDataSet[renderPlayer].yardNum.SetText("-");
                    }
                    else
                    {
                        multiModeDataSet[renderPlayer].yardNum.SetNum(yardNum, 1);
                    }
                }
                else
                {
                    multiModeDataSet[renderPlayer].yardNum.SetNum(yardNum, 1);
                }

                // Cleared players get a mode-dependent distance text, then their frame sprite name
                // has 00 replaced by 01.
                if (Singleton<StageFlowBase>.Instance.PlayerKanrenArray[kanrenPX].IsStageClear)
                {
                    //CTTHの流し打ちだった場合の表示
                    if (Singleton<Game>.Instance.GameMode == GameModes.Tournament
                        && Singleton<Game>.Instance.CurrentTournamentNo == 5)
                    {
                        if (Singleton<StageFlowBase>.Instance.PlayerKanrenArray[kanrenPX].ShotCountDisplay == 0)
                        {
                            multiModeDataSet[renderPlayer].yardNum.SetText("-");
                            multiModeDataSet[renderPlayer].yard.text = string.Empty;
                            multiModeDataSet[renderPlayer].shotCountNum.SetText("-");
                        }
                        else
                        {
                            multiModeDataSet[renderPlayer].yardNum.SetText("0");
                        }
                    }
                    else if (Singleton<Game>.Instance.GameMode != GameModes.Tournament)
                    {
                        if (Singleton<Game>.Instance.TournamentInfo == null)
                        {
                            multiModeDataSet[renderPlayer].yardNum.SetText("0");
                        }
                        else
                        {
                            if (Singleton<Game>.Instance.TournamentInfo.gameKind != Golf2Define.GameKind.NearPin)
                            {
                                multiModeDataSet[renderPlayer].yardNum.SetText("0");
                            }
                        }
                    }
                    else
                    {
                        if (Singleton<Game>.Instance.TournamentInfo == null)
                        {
                            multiModeDataSet[renderPlayer].yardNum.SetText("0");
                        }
                        else
                        {
                            if (Singleton<Game>.Instance.TournamentInfo.gameKind != Golf2Define.GameKind.NearPin)
                            {
                                multiModeDataSet[renderPlayer].yardNum.SetText("0");
                            }
                        }
                    }

                    // The frame's current sprite name is rewritten, so repeated refreshes move it
                    // between its 00 and 01 forms; a name with neither substring stays unchanged.
                    var frameName = multiModeDataSet[renderPlayer].frame.GetCurrentSpriteDef().name;
                    multiModeDataSet[renderPlayer].frame.SetSprite(frameName.Replace("00", "01"));
                }
                else
                {
                    var frameName = multiModeDataSet[renderPlayer].frame.GetCurrentSpriteDef().name;
                    multiModeDataSet[renderPlayer].frame.SetSprite(frameName.Replace("01", "00"));
                    // Not cleared: the highlight texts of this row go back to white.
                    foreach (Text  text in multiModeDataSet[renderPlayer].ColorChangeText)
                    {
                        text.color = Color.white;
                    }
                }

                // Rows advance once per memberIndex entry, independent of the name match above.
                renderPlayer++;
            }
        }
    }
    #endregion
}
