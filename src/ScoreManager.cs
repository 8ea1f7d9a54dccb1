/*
 * Tracks hole-by-hole scores, totals and standings for every participant in a golf round, across
 * career, match play, practice, tutorial and tournament modes. An Init method first clears both
 * lists. It then fills npcScore with precomputed per-hole results for the non-player slots, and
 * allScore with one ScoreInfo per participant in playerIndex order. Later calls append one score
 * per hole to allScore, either from the live player or by copying the NPC's precomputed value at
 * the position equal to that entry's current score count. IsAddScore gates these appends, and
 * UpdateRanking re-sorts allScore afterwards, so positions in allScore stop matching playerIndex.
 * nowHole carries progress between the SetAddHoleScore calls, and TimeStart followed by per-frame
 * CheckHoleEnd adds NPC scores after timed delays.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Singleton manager whose Awake keeps one instance alive across scene loads, so score state
/// survives moving between scenes.
/// </summary>
public class ScoreManager : Singleton<ScoreManager>
{
    /// <summary>
    /// One participant's record. listScore and strokeScore grow by one element per hole, and the
    /// sum fields are only refreshed when UpdateSumScore runs.
    /// </summary>
    [System.Serializable]
    public class ScoreInfo
    {
        public int startNo;                             //開始ホール ※LEG4の対応で一時的に追加
        public int sumScore;                            //合計スコア
        public int inSumScore;                          //インコース合計スコア
        public int outSumScore;                         //アウトコース合計スコア
        public int playerIndex;                         //プレイヤー番号
        public string playerName;                       //プレイヤー名
        public bool isPlayerMember;                     //プレイヤーパーティメンバーか
        public int npcNo;                               //NPC番号
        public int ranking;                             //現在の順位（1位から）
        public int previousRanking;                     //前のホールの順位
        /// <summary>
        /// Its Count is the participant's next hole slot: IsAddScore compares against it, and NPC
        /// appends read npcScore at this same index, so entries must stay in hole order.
        /// </summary>
        public List<int> listScore = new List<int>();   //各ホールベストスコア
        public int sumStroke;                            //合計打数
        public List<int> strokeScore = new List<int>();  //各ホール打数
        public SaveData.PlayerData.TitleNameRank playerRank; //プレイヤーの称号ランク

        /// <summary>
        /// As filled by InitCarrerScore, slot 0 holds the gender value, slots 1 to 10 hold the
        /// current wear parts, and slot 11 holds the hair colour index.
        /// </summary>
        public int[] wearParts = new int[12]; //装備データ

        //コンストラクタ
        public ScoreInfo()
        {
            startNo = 0;
            npcNo = 0;
            // Starts above any real rank. UpdateRanking treats a ranking greater than
            // CareerModePlayerNum as "never ranked" and seeds previousRanking from it.
            ranking = Golf2Define.CareerModePlayerNum + 1;
            previousRanking = ranking;
            isPlayerMember = false;
            sumScore = 0;
            inSumScore = 0;
            outSumScore = 0;
        }
        // 開始ホールNo、ホールデータ数、前半後半（外側、内側）スコアをもとに各種計算を行う

        // 合計打数を計算
        private int SumStroke()
        {
            // An empty list yields 0.
            int sum = 0;
            foreach (int score in strokeScore)
            {
                sum += score;
            }
            return sum;
        }

        /// <summary>
        /// Positions before StartHoleIndex are ignored. For example, with StartHoleIndex 3 and five
        /// strokes, only positions 3 and 4 are summed.
        /// </summary>
        private int PracticeSumStroke()
        {
            int result = 0;
            for (int i = 0; i < strokeScore.Count; i++)
            {
                // Practice lists are treated as indexed from hole 0, so list position i stands for
                // hole i.
                if (i >= Singleton<Game>.Instance.StartHoleIndex)
                {
                    result += strokeScore[i];
                }
            }
            return result;
        }

        // 合計スコアを計算
        private int SumScore()
        {
            int sum = 0;
            foreach (int score in listScore)
            {
                sum += score;
            }

            return sum;
        }

        private int PracticeSumScore()
        {
            int result = 0;
            for (int i = 0; i < listScore.Count; i++)
            {
                if (i >= Singleton<Game>.Instance.StartHoleIndex)
                {
                    result += listScore[i];
                }
            }
            return result;
        }

        // 前半スコアを計算
        private int OutScore()
        {
            // List position 0 is treated as hole StartHoleIndex, with index stepping forward per
            // score. Once index reaches HoleNum / 2, later scores are skipped. If HoleNum / 2 were
            // 9 and StartHoleIndex 7, only the first two of four scores would count.
            int result = 0;
            int index = Singleton<Game>.Instance.StartHoleIndex;
            foreach (int score in listScore)
            {
                if (index < Golf2Define.HoleNum / 2)
                {
                    result += score;
                    index++;
                }
            }
            return result;
        }

        /// <summary>
        /// Unlike OutScore, positions here are absolute, so only positions from StartHoleIndex up
        /// to HoleNum / 2 - 1 are summed.
        /// </summary>
        private int PracticeOutScore()
        {
            int result = 0;
            for (int i = 0; i < listScore.Count; i++)
            {
                // Both bounds must hold. A start at or beyond the half gives an out total of 0, so
                // all of the total lands in inSumScore.
                if (i >= Singleton<Game>.Instance.StartHoleIndex &&
                i < Golf2Define.HoleNum / 2)
                {
                    result += listScore[i];
                }
            }
            return result;
        }

        //各種スコアの更新
        public void UpdateSumScore()
        {
            // Game.csの方でリセットするタイミングで初期化しているためここでStartHoleIndexを加えていない
            if (Singleton<Game>.Instance.GameMode == GameModes.Practice)
            {
                sumScore = PracticeSumScore();
                outSumScore = PracticeOutScore();
                // The in total is derived rather than summed, so it always equals sumScore minus
                // outSumScore.
                inSumScore = sumScore - outSumScore;
                sumStroke = PracticeSumStroke();
            }
            else
            {
                // Non-practice modes sum every stored score. OutScore itself applies the
                // StartHoleIndex offset when splitting out the first half.
                sumScore = SumScore();
                outSumScore = OutScore();
                inSumScore = sumScore - outSumScore;
                sumStroke = SumStroke();
            }
        }

        //スコアの順位上下差取得
        public int GetRankingUpDown()
        {
            // A positive result means the participant moved up. For example, previousRanking 5 and
            // ranking 2 give 3.
            return previousRanking - ranking;
        }
    }

    //全スコア用リスト
    List<ScoreInfo> allScore = new List<ScoreInfo>();
    /// <summary>
    /// Returns the live list rather than a copy, so callers see re-sorting and any changes they
    /// make affect the manager.
    /// </summary>
    public List<ScoreInfo> GetAllScore(){ return allScore; }

    //NPCスコア用リスト
    List<ScoreInfo> npcScore = new List<ScoreInfo>();
    /// <summary>
    /// Indexed by playerIndex. The slot at the player's own index holds an empty ScoreInfo, so only
    /// NPC slots carry precomputed scores.
    /// </summary>
    public List<ScoreInfo> GetNpcScore(){ return npcScore; }

    //最後にパーした時のデータ
    ScoreInfo parkeepScore = new ScoreInfo();
    /// <summary>
    /// InitTournamentScore clears this record's score list; nothing else in this class appends to
    /// it.
    /// </summary>
    public ScoreInfo GetParKeepScore(){ return parkeepScore; }

    /// <summary>
    /// Seconds accumulated from Time.deltaTime by CheckHoleEnd since the last TimeStart.
    /// </summary>
    float elapsedTime = 0.0f;//経過時間
    /// <summary>
    /// Per-playerIndex delay in seconds after which CheckHoleEnd adds that participant's next NPC
    /// score. TimeStart resizes it to allScore.Count.
    /// </summary>
    float[] groupHoleEndTime = new float[Golf2Define.CareerModePlayerNum];
    /// <summary>
    /// CheckHoleEnd does nothing until TimeStart sets this. No method here clears it again.
    /// </summary>
    bool elapsedTimeStart = false;
    /// <summary>
    /// First aggregate hole index that the SetAddHoleScore methods have not processed yet. They
    /// loop from here and store nextHole, so repeating a call with the same arguments adds nothing.
    /// </summary>
    int nowHole;//現在計算したホール

    #region MonoBehaviour
    void Awake()
    {
        // Any later copy destroys itself, so only the object returned by Instance persists.
        if (this == Instance)
        {
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }
    #endregion

    //経過時間の計測開始
    public void TimeStart()
    {
        // Restarts the clock, then gives each participant a threshold for its current hole. Each
        // call replaces the previous thresholds.
        elapsedTime = 0.0f;
        elapsedTimeStart = true;
        // Random.Range with int arguments excludes the upper bound, so each of the four offsets is
        // 0 to 14 seconds.
        int[] set = new int[]{
            Random.Range(0, 15),
            Random.Range(0, 15),
            Random.Range(0, 15),
            Random.Range(0, 15)
        };

        groupHoleEndTime = new float[allScore.Count];

        //経過時間の終了段階で、スコアが増えるようにする
        for (int playerIndex = 0; playerIndex < groupHoleEndTime.Length; playerIndex++)
        {
            // Looks up the entry whose playerIndex matches, because allScore may already be sorted
            // by ranking rather than by seat.
            for (int listScoreInfoIndex = 0; listScoreInfoIndex < groupHoleEndTime.Length; listScoreInfoIndex++)
            {
                if (playerIndex == allScore[listScoreInfoIndex].playerIndex)
                {
                    // startNo shifts the shared hole counter to this entry's own hole. A negative
                    // result means the entry's group has not started yet.
                    int initialHoleIndex = Singleton<Game>.Instance.ContinuityHoleCount + allScore[listScoreInfoIndex].startNo;
                    if (initialHoleIndex >= 0)
                    {
                        int holeNumber = Singleton<Game>.Instance.GetHoleNumber(initialHoleIndex);
                        int parNum = Utility.FindParTable().GetHolePar(Singleton<Game>.Instance.CurrentCourseIndex, holeNumber);
                        // Base delay grows 15 seconds per stroke of par: par 3 gives 30, par 4
                        // gives 45 and par 5 gives 60 seconds.
                        groupHoleEndTime[playerIndex] = 30 + (parNum - 3) * 15;

                        // With career startNo set to playerGroup minus ownGroup, this evaluates to
                        // the entry's own group number. Every member of a group therefore gets the
                        // same random offset.
                        int localMemberNo = Singleton<Game>.Instance.PlayerOderIndex / Golf2Define.HoleMember - allScore[listScoreInfoIndex].startNo;
                        groupHoleEndTime[playerIndex] += set[localMemberNo];
                    }
                    else
                    {
                        // A threshold of 0 can never fire, because CheckHoleEnd requires the
                        // threshold to be strictly greater than the previous elapsed time, which
                        // starts at 0.
                        groupHoleEndTime[playerIndex] = 0.0f;
                    }
                    break;
                }
            }
        }
    }

    //経過時間の終了段階で、スコアを増やす処理
    public void CheckHoleEnd()
    {
        // Each call advances the clock by one frame's delta. It then adds the next precomputed
        // score for every participant whose threshold was crossed during that step.
        if (elapsedTimeStart)
        {
            float prevElapsedTime = elapsedTime;
            bool isUpdateRanking = false;
            elapsedTime += Time.deltaTime;
            for (int playerIndex = 0; playerIndex < groupHoleEndTime.Length; playerIndex++)
            {
                for (int listScoreInfoIndex = 0; listScoreInfoIndex < groupHoleEndTime.Length; listScoreInfoIndex++)
                {
                    if (playerIndex == allScore[listScoreInfoIndex].playerIndex)
                    {
                        // The half-open window (prev, now] lets a threshold fire in exactly one
                        // call. For example, threshold 45 with prev 44.98 and now 45.01 fires
                        // once, and never again until TimeStart resets the clock.
                        if (groupHoleEndTime[playerIndex] > prevElapsedTime && groupHoleEndTime[playerIndex] <= elapsedTime && IsAddScore(allScore[listScoreInfoIndex], Singleton<Game>.Instance.ContinuityHoleCount))
                        {
                            // Entries with startNo 0 are left alone here; this only breaks out of
                            // the search for the current playerIndex.
                            if (allScore[listScoreInfoIndex].startNo == 0)
                            {
                                break;
                            }

                            //プレイヤー以外アプデ
                            allScore[listScoreInfoIndex].listScore.Add(npcScore[allScore[listScoreInfoIndex].playerIndex].listScore[allScore[listScoreInfoIndex].listScore.Count]);
                            // The appended value is the NPC's precomputed score at the entry's old
                            // count, so npcScore must hold at least as many holes as are being
                            // played. Totals are then refreshed immediately.
                            allScore[listScoreInfoIndex].UpdateSumScore();
                            isUpdateRanking = true;
                        }
                        break;
                    }
                }
            }

            // Ranks are recomputed once after every participant has been checked, not after each
            // individual append.
            if (isUpdateRanking)
            {
                if (Singleton<Game>.Instance.GameMode != GameModes.MatchPlay)
                {
                    UpdateRanking();
                }
            }
        }
    }

    //合計スコアのアップデート
    public void UpdateScore()
    {
        // Recomputes the cached totals only. Rankings are left as they were.
        foreach (var i in allScore)
        {
            i.UpdateSumScore();
        }
    }

    //順位更新
    public void UpdateRanking()
    {
        //合計スコアで順位付け
        // 計算しなおして昇順に。
        allScore.Sort((a, b) => { return a.sumScore - b.sumScore; });

        // Despite its name, this counts ranked entries so far; it gives the position a new
        // distinct score starts at.
        int holeNum = 0;
        int updateRanking = 1;
        // Read after the ascending sort, so this is the lowest total. It throws if allScore is
        // empty.
        int currentBestScore = allScore[0].sumScore;
        // Ties share a rank and the next distinct total skips ahead. For example, totals 70, 70
        // and 72 become ranks 1, 1 and 3.
        foreach (var i in allScore)
        {
            //スコアが記録されていなければcontinue
            if (i.listScore.Count == 0)
            {
                continue;
            }

            // Entries without scores neither get a rank nor advance the counter, so they keep
            // their previous ranking.
            if (currentBestScore < i.sumScore)//現在の順位のベストスコアを更新する場合
            {
                currentBestScore = i.sumScore;
                updateRanking = holeNum + 1;
            }

            // When an entry is ranked for the first time, previousRanking is set equal to its new
            // rank, so GetRankingUpDown starts at 0 instead of reporting a jump from the sentinel.
            if (i.ranking > Golf2Define.CareerModePlayerNum)
            {
                i.previousRanking = updateRanking;
            }

            i.ranking = updateRanking;

            holeNum++;
        }

        // Final order is by rank, so after this, positions in allScore match standings rather than
        // playerIndex.
        allScore.Sort(CompareByRanking);
    }

    //前の順位更新
    public void UpdatePreviousRanking()
    {
        // Snapshot rankings before the next UpdateRanking so GetRankingUpDown reports movement
        // over that step. Entries without scores are skipped.
        foreach (var i in allScore)
        {
            //スコアが記録されていなければcontinue
            if (i.listScore.Count == 0)
            {
                continue;
            }
            i.previousRanking = i.ranking;
        }
    }

    //ホールスコア追加
    public void AddScoreForName(string name)
    {
        // Only the first entry whose name matches is handled, because the loop breaks after it
        // whether or not a score was added.
        foreach (var i in allScore)
        {
            if (i.playerName == name)
            {
                // Uses the shared hole counter, so a score is added only when this entry's list is
                // exactly at that hole's slot.
                if (IsAddScore(i, Singleton<Game>.Instance.ContinuityHoleCount))
                {
                    if (i.playerIndex == Singleton<Game>.Instance.PlayerOderIndex)
                    {
                        // The player's score and strokes come from the running stage, and NPCs use
                        // their precomputed list.
                        i.listScore.Add(Singleton<StageFlowBase>.Instance.CalcPlayerScore());
                        i.strokeScore.Add(Singleton<StageFlowBase>.Instance.CalcPlayerStroke(i));
                        i.UpdateSumScore();
                    }
                    else
                    {
                        i.listScore.Add(npcScore[i.playerIndex].listScore[i.listScore.Count]);
                        i.strokeScore.Add(Singleton<StageFlowBase>.Instance.CalcPlayerStroke(i));
                        i.UpdateSumScore();
                        // Applies only when the course type is Num and the NPC's just-added score
                        // is positive. It then writes ParKeepHoleCount into the
                        // RankingLatestPlayer record selected through SelectTournamentNpc.
                        if (Singleton<Game>.Instance.CurrentCourseType == CourseSelect.CourseTypes.Num && npcScore[i.playerIndex].listScore[i.listScore.Count - 1] > 0)
                        {
                            // The value is overwritten when it is larger than ParKeepHoleCount, or
                            // when the record looked up with the unshifted playerIndex holds
                            // -9999.
                            if (Singleton<Game>.Instance.RankingLatestPlayer[Singleton<Game>.Instance.SelectTournamentNpc[i.playerIndex - 1]].BestScore > Singleton<Game>.Instance.ParKeepHoleCount
                                || Singleton<Game>.Instance.RankingLatestPlayer[Singleton<Game>.Instance.SelectTournamentNpc[i.playerIndex]].BestScore == -9999)
                            {
                                Singleton<Game>.Instance.RankingLatestPlayer[Singleton<Game>.Instance.SelectTournamentNpc[i.playerIndex - 1]].BestScore
                                = Singleton<Game>.Instance.ParKeepHoleCount;
                            }
                        }
                    }

                    // Match play never re-ranks here, so allScore keeps its existing order in that
                    // mode.
                    if (Singleton<Game>.Instance.GameMode != GameModes.MatchPlay)
                    {
                        UpdateRanking();
                    }
                }
                break;
            }
        }
    }

    // スコアデータ上残ってしまっているスコアをクリアしている
    public void DeleteScore()
    {
        // Removes the last score only when the count is exactly ContinuityHoleCount + 1. For
        // example, with ContinuityHoleCount 4, a list of 5 drops to 4, while a list of 4 is left
        // as it is.
        foreach (var i in allScore)
        {
            if (Singleton<Game>.Instance.ContinuityHoleCount + 1 == i.listScore.Count)
            {
                i.listScore.RemoveAt(i.listScore.Count - 1);
            }
            // Strokes are checked separately, so a participant whose lists differ in length can
            // lose only one of the two entries.
            if (Singleton<Game>.Instance.ContinuityHoleCount + 1 == i.strokeScore.Count)
            {
                i.strokeScore.RemoveAt(i.strokeScore.Count - 1);
            }
            i.UpdateSumScore();
        }
    }

    //ホールスコア追加（ニアピンペナルティ用）
    public void AddScoreForNameNearPin(string name, int nearPinScore)
    {
        // Uses the same name lookup and hole-slot gate as AddScoreForName, but stores the caller's
        // value directly.
        foreach (var i in allScore)
        {
            if (i.playerName == name)
            {
                if (IsAddScore(i, Singleton<Game>.Instance.ContinuityHoleCount))
                {
                    if (i.playerIndex == Singleton<Game>.Instance.PlayerOderIndex)
                    {
                        // Both branches append the same value. No stroke is appended and no
                        // ranking update runs here.
                        i.listScore.Add(nearPinScore);
                        i.UpdateSumScore();
                    }
                    else
                    {
                        i.listScore.Add(nearPinScore);
                        i.UpdateSumScore();
                    }
                }
                // Stops after the first name match, even when IsAddScore refused the score.
                break;
            }
        }
    }

    //キャリアモードスコア初期化
    public void InitCarrerScore()
    {
        // Both lists are rebuilt from scratch, so any ScoreInfo references held from before no
        // longer belong to the manager.
        if (allScore.Count != 0)
        {
            allScore.Clear();
        }

        if (npcScore.Count != 0)
        {
            npcScore.Clear();
        }

        NpcDataTable carrerTable = Utility.FindNpcDataTable();
        // Holds only NPCs, with no entry for the player, which is why indexes into it are shifted
        // by nowNum once the player's seat is passed.
        List<NpcDataTable.NpcData> nowRoundData
            = carrerTable.GetRoundNpcData(Singleton<Game>.Instance.CurrentNo);

        ScoreInfo tempInfo = new ScoreInfo();

        // Groups are consecutive blocks of HoleMember seats, so the player's group is their seat
        // divided by HoleMember.
        int playerGroupNo = Singleton<Game>.Instance.PlayerOderIndex / Golf2Define.HoleMember;
        // Becomes 1 after the player's seat. For example, with the player at seat 2, seats 0 and 1
        // use data 0 and 1, and seat 3 uses data 2.
        int nowNum = 0;//プレイヤー分のずらし

        //NPCのスコアを計算
        for (int i = 0; i < Golf2Define.CareerModePlayerNum; i++)
        {
            // The player's slot gets an empty record so that npcScore stays indexable by
            // playerIndex.
            if (Singleton<Game>.Instance.PlayerOderIndex == i)//プレイヤー分ここで追加しておく
            {
                tempInfo = new ScoreInfo();
                npcScore.Add(tempInfo);
                nowNum = 1;
                continue;
            }
            int groupNo = i / Golf2Define.HoleMember;
            bool isPlayerMember = groupNo == playerGroupNo;
            // Each NPC gets ContinuityHoleMax precomputed holes, and whether it plays in the
            // player's group is passed along.
            tempInfo = carrerTable.CalcScore(nowRoundData[i - nowNum].no, Singleton<Game>.Instance.ContinuityHoleMax, isPlayerMember);
            npcScore.Add(tempInfo);
        }

        //プレイヤー人数分のScoreInfoを作成
        for (int i = 0; i < Golf2Define.CareerModePlayerNum; i++)
        {
            // Entries are created in seat order, so their list position equals playerIndex until
            // the first ranking sort.
            tempInfo = new ScoreInfo();
            allScore.Add(tempInfo);
        }

        //作成したものにデータを追加
        int indexNum = 0;

        nowNum = 0;
        foreach (var i in allScore)
        {
            // startNo ends up as playerGroup minus ownGroup. If HoleMember were 4 with the player
            // at seat 5 (group 1), seat 9 would get -1 and seat 0 would get 1.
            i.startNo = -(indexNum / Golf2Define.HoleMember);
            int playerGroupNumber = Singleton<Game>.Instance.PlayerOderIndex / Golf2Define.HoleMember;
            int myGroupNumber = indexNum / Golf2Define.HoleMember;
            i.startNo += playerGroupNumber;

            // playerIndexから現在選択中のホール数を計算しているためindexNumをplayerIndexに代入
            i.playerIndex = indexNum;
            // Compares group numbers, so the player is also marked as a member of their own group.
            i.isPlayerMember = playerGroupNumber == myGroupNumber;//18ホールの時、1組目か2組目かを比較する

            if (indexNum == Singleton<Game>.Instance.PlayerOderIndex) //自分の場合
            {
                i.playerName = Singleton<Game>.Instance.PlayerData.Name;
                i.npcNo = -1;
                nowNum = 1;
            }
            else
            {
                // Uses the same nowNum shift as the npcScore loop, so the name, rank and equipment
                // match the precomputed scores.
                i.npcNo = nowRoundData[indexNum - nowNum].no; //NPC番号
                i.playerName = AutoTextSetter.GetLocalizationText("Character/career_npc", i.npcNo, NpcDataTable.CareerNpcNum);//NPC名
                i.playerRank = nowRoundData[indexNum - nowNum].matchPlayNpcData.titleNameRank;
                i.playerRank = nowRoundData[indexNum - nowNum].matchPlayNpcData.titleNameRank;
                // Fills the wearParts layout: gender first, then ten wear parts, then hair colour.
                i.wearParts[0] = (int)nowRoundData[indexNum - nowNum].equipmentInfo.Gender;
                for (int j = 0; j < 10; j++)
                {
                    i.wearParts[j + 1] = nowRoundData[indexNum - nowNum].equipmentInfo.CurrentWearParts[j];
                }
                i.wearParts[11] = nowRoundData[indexNum - nowNum].equipmentInfo.CurrentHairColorIndex;
            }
            indexNum++;
        }

        // Must be reset before the prefill below so the loop starts from hole 0.
        nowHole = 0;//初期化でnowHoleもリセット
        // With addHole 0, this records the holes that groups ahead have already finished. For
        // example, with the player in group 1 and ContinuityHoleCount 0, hole 0 gives group 0
        // (startNo 1) its first score, while the player (startNo 0) gets none.
        SetAddHoleScoreCareer(0, false);
    }

    //マッチプレイ初期化
    public void InitMatchPlayScore(NpcDataTable.NpcData npcData)
    {
        // Rebuilds both lists for a head-to-head match.
        if (allScore.Count != 0)
        {
            allScore.Clear();
        }

        if (npcScore.Count != 0)
        {
            npcScore.Clear();
        }

        // The same npcData is used for every non-player seat, so all opponents share one NPC
        // number and one name.
        NpcDataTable npcDataTable = Utility.FindNpcDataTable();
        ScoreInfo tempInfo = new ScoreInfo();

        //人数分のScoreInfoを作成
        for (int i = 0; i < Golf2Define.MatchPlayModePlayerNum; i++)
        {
            // The player's seat gets an empty record to keep npcScore aligned with playerIndex.
            if (Singleton<Game>.Instance.PlayerOderIndex == i)//プレイヤーの場合
            {
                tempInfo = new ScoreInfo();
                npcScore.Add(tempInfo);
                continue;
            }
            else
            {
                // Opponent holes are precomputed with isPlayerMember set to true.
                tempInfo = npcDataTable.CalcScore(npcData.no, Singleton<Game>.Instance.ContinuityHoleMax, true);
            }
            npcScore.Add(tempInfo);
        }

        //スコア情報格納
        for (int i = 0; i < Golf2Define.MatchPlayModePlayerNum; i++)
        {
            tempInfo = new ScoreInfo();
            allScore.Add(tempInfo);
        }

        //作成したものにデータを追加
        int indexNum = 0;
        foreach (var i in allScore)
        {
            // All entries start together, so IsAddScore's slot is simply the hole index relative
            // to the player's group.
            i.startNo = 0;
            i.playerIndex = indexNum;
            i.isPlayerMember = true;
            if (indexNum == Singleton<Game>.Instance.PlayerOderIndex)//自分の場合
            {
                i.playerName = Singleton<Game>.Instance.PlayerData.Name;
                i.npcNo = -1;
            }
            else
            {
                i.npcNo = npcData.no;
                i.playerName = AutoTextSetter.GetLocalizationText("Character/career_npc", i.npcNo, NpcDataTable.CareerNpcNum);
            }
            indexNum++;
        }

        nowHole = 0; //初期化でnowHoleもリセット
        // Sets nowHole to ContinuityHoleCount plus the player's group. With both at 0, nothing is
        // appended; the call only records progress.
        SetAddHoleScore(0, false);
    }

    //マスターカップで擦れたスコアを消す
    public void DeleatCurrentScore()
    {
        // Drops the last score and stroke of every entry unconditionally. Each entry must have at
        // least one of each, because List.RemoveAt(-1) throws ArgumentOutOfRangeException. Totals
        // are refreshed afterwards.
        foreach (var i in allScore)
        {
            i.listScore.RemoveAt(i.listScore.Count - 1);
            i.strokeScore.RemoveAt(i.strokeScore.Count - 1);
            i.UpdateSumScore();
        }
    }

    //チュートリアルスコア初期化
    public void InitTutorialScore()
    {
        // Only empties the lists. nowHole and the timing state are left untouched.
        if (allScore.Count != 0)
        {
            allScore.Clear();
        }

        if (npcScore.Count != 0)
        {
            npcScore.Clear();
        }
    }

    //プラクティススコア初期化
    public void InitPracticeScore()
    {
        // Both lists are rebuilt for practice. In this mode the player always sits at index 0,
        // whatever PlayerOderIndex is.
        if (allScore.Count != 0)
        {
            allScore.Clear();
        }

        if (npcScore.Count != 0)
        {
            npcScore.Clear();
        }

        NpcDataTable careerTable = Utility.FindNpcDataTable();
        // The NPC pool depends on the player's current title rank.
        List<NpcDataTable.NpcData> practiceNpcData = careerTable.GetPracticeNpcData(Singleton<Game>.Instance.PlayerData.GetTitleRank());

        ScoreInfo npcInfo = new ScoreInfo();
        //NPCのスコアを計算
        for (int i = 0; i < practiceNpcData.Count + 1; i++)
        {
            // Slot 0 is the player, so NPC slot i uses practice data i - 1. Each NPC is
            // precomputed for HoleNum holes rather than ContinuityHoleMax.
            if (i == 0)//プレイヤー分ここで追加しておく
            {
                npcInfo = new ScoreInfo();
                npcScore.Add(npcInfo);
                continue;
            }
            npcInfo = careerTable.CalcScore(practiceNpcData[i - 1].no, Golf2Define.HoleNum, true);
            npcScore.Add(npcInfo);
        }

        //プレイヤー人数分のScoreInfoを作成
        for (int i = 0; i < Golf2Define.HoleMember; i++)
        {
            // Only HoleMember entries are created, so allScore entries 1 to HoleMember - 1 need
            // that many practice NPCs to name.
            ScoreInfo scoreInfo = new ScoreInfo();
            allScore.Add(scoreInfo);
        }

        //作成したものにデータを追加
        int indexNum = 0;
        foreach (var i in allScore)
        {
            i.startNo = 0;
            i.playerIndex = indexNum;
            i.isPlayerMember = true;
            // The player is identified by index 0 here. GetPlayerRanking compares with
            // PlayerOderIndex instead, which is why its error log is suppressed in practice.
            if (indexNum == 0) //自分の場合
            {
                i.playerName = Singleton<Game>.Instance.PlayerData.Name;
                i.npcNo = -1;
            }
            else
            {
                i.npcNo = practiceNpcData[indexNum - 1].no; //NPC番号
                i.playerName = AutoTextSetter.GetLocalizationText("Character/career_npc", i.npcNo, NpcDataTable.CareerNpcNum);//NPC名
            }
            indexNum++;
        }

        // No prefill follows, unlike the career and match play setups.
        nowHole = 0;//初期化でnowHoleもリセット
    }


    // トーナメントスコア初期化
    public void InitTournamentScore()
    {
        // Also clears the par-keep record, which no other reset here touches.
        if (allScore.Count != 0)
        {
            allScore.Clear();
        }

        if (npcScore.Count != 0)
        {
            npcScore.Clear();
        }

        // Clears only the par-keep scores; its other fields keep their values.
        if (parkeepScore.listScore.Count != 0)
        {
            parkeepScore.listScore.Clear();
        }

        // Tournament NPC data supplies the fallback scores and NPC numbers for seats whose
        // selected record is not an enabled player.
        NpcDataTable npcTable = Utility.FindNpcDataTable();
        List<NpcDataTable.NpcData> tournamentNpcData = npcTable.GetTournamentNpcData();

        // 差し替わるnpcの配列
        int[] selectNPCindex = new int[5];
        // -1 marks a selection slot as still empty.
        for (int i = 0; i < 5; i++)
        {
            selectNPCindex[i] = -1;
        }

        // 代表者がいるプレイヤーの数
        int maxRepresentative = 0;
        // Counts how many of the first ten RankingLatestPlayer records have a BestScore other than
        // -9999.
        for (int index = 0; index < 10; index++)
        {
            if (Singleton<Game>.Instance.RankingLatestPlayer[index].BestScore != -9999)
            {
                maxRepresentative++;
            }
        }

        //代表者の中からランダムで選択
        int selectRankNum = Random.Range(0, maxRepresentative);
        // The random index is a raw position among the first maxRepresentative records. If that
        // record holds -9999, the first record not holding -9999 is used instead.
        if (Singleton<Game>.Instance.RankingLatestPlayer[selectRankNum].BestScore != -9999)
        {
            selectNPCindex[0] = selectRankNum;
        }
        if (selectNPCindex[0] == -1)
        {
            for (int index = 0; index < 10; index++)
            {
                if (Singleton<Game>.Instance.RankingLatestPlayer[index].BestScore != -9999)
                {
                    selectNPCindex[0] = index;
                    break;
                }
            }
        }

        //1人目から前方をランダムで選択(1人目と2人目が代表者の中で近い順位の人になるようにするため。)
        selectRankNum = (selectNPCindex[0] + Random.Range(1, maxRepresentative - 1)) % maxRepresentative;
        // The previous line offsets from the first pick by 1 to maxRepresentative - 2 and wraps.
        // For example, with 5 records and a first pick of 3, it yields 4, 0 or 1. Any clash or
        // -9999 value falls back to a linear search.
        if (Singleton<Game>.Instance.RankingLatestPlayer[selectRankNum].BestScore != -9999 &&
            selectRankNum != selectNPCindex[0])
        {
            selectNPCindex[1] = selectRankNum;
        }
        // The fallback takes the first record, among the first ten, that does not hold -9999 and
        // is not already picked. The slot stays -1 if none is left.
        if (selectNPCindex[1] == -1)
        {
            for (int index = 0; index < 10; index++)
            {
                if (Singleton<Game>.Instance.RankingLatestPlayer[index].BestScore != -9999)
                {
                    if (index == selectNPCindex[0]) continue;
                    selectNPCindex[1] = index;
                    break;
                }
            }
        }

        // The third to fifth picks draw uniformly, each rejecting a -9999 value or a duplicate
        // before falling back the same way.
        selectRankNum = Random.Range(0, maxRepresentative);
        if (Singleton<Game>.Instance.RankingLatestPlayer[selectRankNum].BestScore != -9999 &&
            selectRankNum != selectNPCindex[0] && selectRankNum != selectNPCindex[1])
        {
            selectNPCindex[2] = selectRankNum;
        }
        if (selectNPCindex[2] == -1)
        {
            for (int index = 0; index < 10; index++)
            {
                if (Singleton<Game>.Instance.RankingLatestPlayer[index].BestScore != -9999)
                {
                    if (index == selectNPCindex[0]) continue;
                    if (index == selectNPCindex[1]) continue;
                    selectNPCindex[2] = index;
                    break;
                }
            }
        }

        selectRankNum = Random.Range(0, maxRepresentative);
        if (Singleton<Game>.Instance.RankingLatestPlayer[selectRankNum].BestScore != -9999 &&
            selectRankNum != selectNPCindex[0] && selectRankNum != selectNPCindex[1] && selectRankNum != selectNPCindex[2])
        {
            selectNPCindex[3] = selectRankNum;
        }
        if (selectNPCindex[3] == -1)
        {
            for (int index = 0; index < 10; index++)
            {
                if (Singleton<Game>.Instance.RankingLatestPlayer[index].BestScore != -9999)
                {
                    if (index == selectNPCindex[0]) continue;
                    if (index == selectNPCindex[1]) continue;
                    if (index == selectNPCindex[2]) continue;
                    selectNPCindex[3] = index;
                    break;
                }
            }
        }

        selectRankNum = Random.Range(0, maxRepresentative);
        if (Singleton<Game>.Instance.RankingLatestPlayer[selectRankNum].BestScore != -9999 &&
            selectRankNum != selectNPCindex[0] && selectRankNum != selectNPCindex[1] && selectRankNum != selectNPCindex[2] && selectRankNum != selectNPCindex[3])
        {
            selectNPCindex[4] = selectRankNum;
        }
        if (selectNPCindex[4] == -1)
        {
            for (int index = 0; index < 10; index++)
            {
                if (Singleton<Game>.Instance.RankingLatestPlayer[index].BestScore != -9999)
                {
                    if (index == selectNPCindex[0]) continue;
                    if (index == selectNPCindex[1]) continue;
                    if (index == selectNPCindex[2]) continue;
                    if (index == selectNPCindex[3]) continue;
                    selectNPCindex[4] = index;
                    break;
                }
            }
        }

        // The selections are shared through Game, where AddScoreForName reads them again.
        for (int i = 0; i < 5; i++)
        {
            Singleton<Game>.Instance.SelectTournamentNpc[i] = selectNPCindex[i];
        }

        // Builds a score list from each selected record's stored hole scores. All five slots must
        // hold real indexes by now, which requires at least five of the first ten records to not
        // hold -9999.
        ScoreInfo[] selectNPCInfo = new ScoreInfo[5];

        for (int npcIndex = 0; npcIndex < 5; npcIndex++)
        {
            selectNPCInfo[npcIndex] = new ScoreInfo();

            // Copies HoleNum holes per record, in hole order.
            for (int noInNpcIndex = 0; noInNpcIndex < Golf2Define.HoleNum; noInNpcIndex++)
            {
                selectNPCInfo[npcIndex].listScore.Add(
                Singleton<Game>.Instance.RankingLatestPlayer[selectNPCindex[npcIndex]].HoleScore[noInNpcIndex]);
            }
            selectNPCInfo[npcIndex].isPlayerMember = true;
        }

        // ＮＰＣを選択し随時スコアをコピーしていっている
        //NPCのスコアを計算
        for (int i = 0; i < tournamentNpcData.Count + 1; i++)
        {
            // Slot 0 is the player. Slot i pairs selection i - 1 with tournament NPC data i - 1.
            if (i == 0)//プレイヤー分ここで追加しておく
            {
                npcScore.Add(new ScoreInfo());
            }
            else if (!Singleton<Game>.Instance.RankingLatestPlayer[selectNPCindex[i - 1]].IsEnablePlayer())
            {
                // A selected record that is not an enabled player still supplies its stored scores
                // in tournament number 5. In other tournaments a fresh NPC score set is generated
                // instead.
                if (Singleton<Game>.Instance.GameMode == GameModes.Tournament && Singleton<Game>.Instance.CurrentTournamentNo == 5)
                {
                    npcScore.Add(selectNPCInfo[i - 1]);
                }
                else
                {
                    npcScore.Add(npcTable.CalcScore(tournamentNpcData[i - 1].no,
                    Golf2Define.HoleNum, true));
                }
            }
            else
            {
                // Records of enabled players always use their stored hole scores.
                npcScore.Add(selectNPCInfo[i - 1]);
            }
        }

        // ユーザーを含め3つのScoreInfecを作成
        for (int count = 0; count < 3; count++)
        {
            // Three entries are created: the player and the first two npcScore slots, which are
            // also the first two selections.
            ScoreInfo scoreInfo = new ScoreInfo();
            allScore.Add(scoreInfo);
        }

        //作成したものにデータを追加
        int nowNpcNum = 0;
        foreach (var i in allScore)
        {
            i.startNo = 0;
            i.playerIndex = nowNpcNum;
            i.isPlayerMember = true;
            // The player always sits at index 0 in this mode, matching the npcScore layout.
            if (nowNpcNum == 0) //自分の場合
            {
                i.playerName = Singleton<Game>.Instance.PlayerData.Name;
                i.npcNo = -1;
            }
            else
            {
                i.npcNo = tournamentNpcData[nowNpcNum - 1].no; //NPC番号
                // A record carrying an NpcId of 0 or more takes that NPC's number and localized
                // name. Disabled records use the table NPC's name, and the rest show the stored
                // player name.
                if (Singleton<Game>.Instance.RankingLatestPlayer[selectNPCindex[nowNpcNum - 1]].NpcId >= 0)
                {
                    i.npcNo = Singleton<Game>.Instance.RankingLatestPlayer[selectNPCindex[nowNpcNum - 1]].NpcId;
                    i.playerName = AutoTextSetter.GetLocalizationText("Character/career_npc", i.npcNo, NpcDataTable.CareerNpcNum);//噛ませ犬の名前
                }
                else if (!Singleton<Game>.Instance.RankingLatestPlayer[selectNPCindex[nowNpcNum - 1]].IsEnablePlayer())
                {
                    i.playerName = AutoTextSetter.GetLocalizationText("Character/career_npc", i.npcNo, NpcDataTable.CareerNpcNum);//NPC名
                }
                else
                {
                    i.playerName = Singleton<Game>.Instance.RankingLatestPlayer[selectNPCindex[nowNpcNum - 1]].PlayerName;//代表者の名前
                }
            }
            nowNpcNum++;
        }

        // As in practice, no prefill runs after setup.
        nowHole = 0;//初期化でnowHoleもリセット
    }

    // スコアを初期化
    public void ResetScore()
    {
        // Clears both lists and also resets the NPC table's own state.
        if (allScore.Count != 0)
        {
            allScore.Clear();
        }

        if (npcScore.Count != 0)
        {
            npcScore.Clear();
        }

        Utility.FindNpcDataTable().ResetNpc();
    }

    public void ResetScoreRound()
    {
        // Clears only the per-hole scores. Strokes, cached totals, rankings and nowHole keep their
        // values until recomputed or reset.
        if (allScore.Count != 0)
        {
            for (int i = 0; i < allScore.Count; i++)
            {
                if (allScore[i].listScore.Count != 0)
                {
                    allScore[i].listScore.Clear();
                }
            }
        }
    }

    //プレイヤーパーティのキャリアデータ検索
    public int GetPlayerMemberIndex(int memberIndex)
    {
        // Tournament groups are six seats wide; other modes use HoleMember.
        int member = Golf2Define.HoleMember;
        if (Singleton<Game>.Instance.GameMode == GameModes.Tournament)
        {
            member = 6;
        }

        // For example, with HoleMember 4 and the player at seat 5, the group covers seats 4 to 7
        // and the teammates are seats 4, 6 and 7.
        int playerGroupNo = Singleton<Game>.Instance.PlayerOderIndex / member;
        int nowNum = 0;

        //プレイヤーメンバーかつプレイヤー以外が見つかったら返す
        for (int i = 0; i < member; i++)
        {
            // Scans by seat order within the group, skipping the player. memberIndex 1 in the
            // example above returns the allScore position of seat 6.
            for (int j = 0; j < allScore.Count; j++)
            {
                var item = allScore[j];
                int n = item.playerIndex / member;
                int m = item.playerIndex % member;
                if (i != m) continue;
                if (n != playerGroupNo) continue;
                if (item.playerIndex == Singleton<Game>.Instance.PlayerOderIndex) continue;

                // Skips the first memberIndex teammates so the result is the memberIndex-th one,
                // counting from 0.
                if (nowNum < memberIndex)
                {
                    nowNum++;
                    continue;//探す人じゃなかったら、ループを飛ばす
                }

                //見つかったら戻り値として返して終了
                return j;
            }
        }

        // 例外処理
        int last = member - 1;
        // Retries only the group's last seat, computing the group number with HoleMember even when
        // tournament groups are 6 wide.
        for (int i = 0; i < allScore.Count; i++)
        {
            int n = allScore[i].playerIndex / Golf2Define.HoleMember;
            int m = allScore[i].playerIndex % member;
            if (last != m) continue;
            if (n != playerGroupNo) continue;
            if (allScore[i].playerIndex == Singleton<Game>.Instance.PlayerOderIndex) continue;

            // nowNum keeps its count from the scan above, so the skip test continues where that
            // scan stopped.
            if (memberIndex > nowNum)
            {
                nowNum++;
                continue;//探す人じゃなかったら、ループを飛ばす
            }

            //見つかったら戻り値として返して終了
            return i;
        }

        //見つからなかった場合、何かがおかしいためエラー
        return -1;
    }

    //プレイヤーは何位の情報を持っているか
    public int GetPlayerRanking()
    {
        for (int i = 0; i < allScore.Count; i++)
        {
            if (allScore[i].playerIndex == Singleton<Game>.Instance.PlayerOderIndex)
            {
                return i;
            }
        }

        if (Singleton<Game>.Instance.GameMode != GameModes.Practice)
        {
            Debug.LogError("プレイヤーが見つかりませんでした");
        }
        // Returns the player's position in allScore, which after UpdateRanking is also their place
        // in the standings. It falls back to 0 when the player is not found.
        return 0;
    }

    public int GetPlayerMemberNum(int memberIndex)
    {
        // The member lookup is used directly as an index, so memberIndex must name an existing
        // teammate.
        return allScore[GetPlayerMemberIndex(memberIndex)].npcNo;
    }

    //プレイヤーパーティのNPC名取得
    public string GetPlayerMemberName(int memberIndex)
    {
        return allScore[GetPlayerMemberIndex(memberIndex)].playerName;
    }

    //プレイヤーパーティのNpcData取得
    public NpcDataTable.NpcData GetPlayerMemberNpcData(int memberIndex)
    {
        NpcDataTable.NpcData[] npcData = null;
        if (Singleton<Game>.Instance.GameMode == GameModes.Career)
        {
            npcData = Utility.FindNpcDataTable().GetCareerNpcData();
        }
        else
        {
            npcData = Utility.FindNpcDataTable().GetCareerNpcData();
        }

        // npcNo is used as the index into the career NPC array, so it must be a non-negative NPC
        // entry and not the player's -1.
        return npcData[allScore[GetPlayerMemberIndex(memberIndex)].npcNo];
    }

    //プレイヤーパーティのEquip取得
    public RoundReplayParams GetPlayerMemberEquipData(int memberIndex)
    {
        return GetPlayerMemberNpcData(memberIndex).equipmentInfo;
    }

    //次のホールスコアを計算
    public void SetAddHoleScore(int addHole, bool isLast)
    {
        // holeMember holds the player's group number, not a member count. It shifts the aggregate
        // hole index so that IsAddScore sees holeIndex minus ownGroup.
        int holeMember = Singleton<Game>.Instance.PlayerOderIndex / Golf2Define.HoleMember;
        int nextHole = Singleton<Game>.Instance.ContinuityHoleCount + holeMember + addHole;

        // On the last call, the loop extends by the number of groups so that later-starting groups
        // reach their final holes. For example, with ContinuityHoleMax 18 and 3 groups, nextHole
        // becomes 21.
        if (isLast && Singleton<Game>.Instance.CurrentCourseType != CourseSelect.CourseTypes.Num)
            nextHole = Singleton<Game>.Instance.ContinuityHoleMax + (Golf2Define.CareerModePlayerNum / Golf2Define.HoleMember);

        //ホルの最後まではホールスコアを集計する
        for (int holeIndex = nowHole; holeIndex < nextHole; holeIndex++)
        {
            //プレイヤーごと
            for (int allScoreIndex = 0; allScoreIndex < allScore.Count; allScoreIndex++)
            {
                //スコアを追加できるかどうかと、そのホールがスコア追加すべきかどうか
                if (IsAddScore(allScore[allScoreIndex], holeIndex - holeMember))
                {
                    //これはプレイヤーの場合
                    if (allScore[allScoreIndex].playerIndex == Singleton<Game>.Instance.PlayerOderIndex)
                    {
                        // Debug log only; it calls CalcPlayerScore a second time just for the
                        // message.
                        Debug.Log("sumscore i:" + holeIndex + " score:" + Singleton<StageFlowBase>.Instance.CalcPlayerScore());
                        bool isDebugResult = false;
                        if (Singleton<Game>.Instance.GameMode == GameModes.Tournament || Singleton<Game>.Instance.GameMode == GameModes.Career)
                        {
                            if (Singleton<DebugManager>.Instance.DebugParams.IsDebugMode && Singleton<DebugManager>.Instance.DebugParams.TournamentOneHoleResult)
                            {
                                // Debug mode fills the player's holes from the normal target
                                // onward with 0, which only happens when isLast has pushed
                                // nextHole further.
                                if (holeIndex >= Singleton<Game>.Instance.ContinuityHoleCount + holeMember + addHole)
                                {
                                    allScore[allScoreIndex].listScore.Add(0);
                                    isDebugResult = true;
                                }
                            }
                        }

                        if (!isDebugResult)
                        {
                            // Only holes at or after nextHole - addHole get real values. For
                            // example, with addHole 1 and nextHole 5, hole 4 is real, while
                            // earlier holes caught up in the same call get int.MaxValue and 0
                            // strokes.
                            if (nextHole - addHole <= holeIndex)
                            {
                                allScore[allScoreIndex].listScore.Add(Singleton<StageFlowBase>.Instance.CalcPlayerScore());
                                allScore[allScoreIndex].strokeScore.Add(Singleton<StageFlowBase>.Instance.CalcPlayerStroke(allScore[allScoreIndex]));
                            }
                            else
                            {
                                // The int.MaxValue placeholder loses every match-play hole
                                // comparison against a real score.
                                allScore[allScoreIndex].listScore.Add(int.MaxValue);
                                allScore[allScoreIndex].strokeScore.Add(0);
                            }
                        }
                        allScore[allScoreIndex].UpdateSumScore();
                    }
                    else
                    {
                        //マッチプレイの場合はここではスコアを追加しない
                        if (Singleton<Game>.Instance.CurrentCourseType != CourseSelect.CourseTypes.Num)
                        {
                            // NPCs follow the same real-or-placeholder split as the player. When
                            // the course type is Num, nothing is appended, but totals are still
                            // refreshed.
                            if (nextHole - addHole <= holeIndex)
                            {
                                allScore[allScoreIndex].listScore.Add(npcScore[allScore[allScoreIndex].playerIndex].listScore[allScore[allScoreIndex].listScore.Count]);
                                allScore[allScoreIndex].strokeScore.Add(Singleton<StageFlowBase>.Instance.CalcPlayerStroke(allScore[allScoreIndex]));
                            }
                            else
                            {
                                allScore[allScoreIndex].listScore.Add(int.MaxValue);
                                allScore[allScoreIndex].strokeScore.Add(0);
                            }
                        }
                        allScore[allScoreIndex].UpdateSumScore();
                    }
                }
            }
        }
        // Storing nextHole makes the next call continue from here rather than re-scanning earlier
        // holes.
        nowHole = nextHole;
    }

    //次のホールスコアを計算
    public void SetAddHoleScoreCareer(int addHole, bool isLast)
    {
        // Same hole arithmetic as SetAddHoleScore, but isLast extends the range for every course
        // type.
        int holeMember = Singleton<Game>.Instance.PlayerOderIndex / Golf2Define.HoleMember;
        int nextHole = Singleton<Game>.Instance.ContinuityHoleCount + holeMember + addHole;

        if (isLast)
            nextHole = Singleton<Game>.Instance.ContinuityHoleMax + (Golf2Define.CareerModePlayerNum / Golf2Define.HoleMember);

        //ホルの最後まではホールスコアを集計する
        for (int holeIndex = nowHole; holeIndex < nextHole; holeIndex++)
        {
            //プレイヤーごと
            for (int allScoreIndex = 0; allScoreIndex < allScore.Count; allScoreIndex++)
            {
                //スコアを追加できるかどうかと、そのホールがスコア追加すべきかどうか
                if (IsAddScore(allScore[allScoreIndex], holeIndex - holeMember))
                {
                    //これはプレイヤーの場合
                    if (allScore[allScoreIndex].playerIndex == Singleton<Game>.Instance.PlayerOderIndex)
                    {
                        Debug.Log("sumscore i:" + holeIndex + " score:" + Singleton<StageFlowBase>.Instance.CalcPlayerScore());
                        bool isDebugResult = false;
                        if (Singleton<Game>.Instance.GameMode == GameModes.Tournament || Singleton<Game>.Instance.GameMode == GameModes.Career)
                        {
                            if (Singleton<DebugManager>.Instance.DebugParams.IsDebugMode && Singleton<DebugManager>.Instance.DebugParams.TournamentOneHoleResult)
                            {
                                // Debug mode writes 0 for holes beyond the normal target instead
                                // of live scores.
                                if (holeIndex >= Singleton<Game>.Instance.ContinuityHoleCount + holeMember + addHole)
                                {
                                    allScore[allScoreIndex].listScore.Add(0);
                                    isDebugResult = true;
                                }
                            }
                        }
                        // Unlike SetAddHoleScore, every processed hole gets a real value, with no
                        // int.MaxValue placeholders.
                        if (!isDebugResult)
                        {
                            allScore[allScoreIndex].listScore.Add(Singleton<StageFlowBase>.Instance.CalcPlayerScore());
                            allScore[allScoreIndex].strokeScore.Add(Singleton<StageFlowBase>.Instance.CalcPlayerStroke(allScore[allScoreIndex]));
                        }
                        allScore[allScoreIndex].UpdateSumScore();
                    }
                    else
                    {
                        // NPC scores are always appended here, regardless of course type.
                        allScore[allScoreIndex].listScore.Add(npcScore[allScore[allScoreIndex].playerIndex].listScore[allScore[allScoreIndex].listScore.Count]);
                        // When no StageFlowBase instance exists, a stroke of 0 is stored instead
                        // of a computed one.
                        if (Singleton<StageFlowBase>.Instance != null)
                        {
                            allScore[allScoreIndex].strokeScore.Add(Singleton<StageFlowBase>.Instance.CalcPlayerStroke(allScore[allScoreIndex]));
                        }
                        else
                        {// StageFlowBaseが無い場合は打数0を入れる
                            allScore[allScoreIndex].strokeScore.Add(0);
                        }
                        allScore[allScoreIndex].UpdateSumScore();
                    }
                }
            }
        }
        // Records progress so the next call starts from this hole.
        nowHole = nextHole;
    }

    //次のホールスコアを計算と順位更新
    public void AddNowHoleScore(int playerScore, bool isLast)
    {
        //追加する
        SetAddHoleScore(1, isLast);

        // Advances one hole through SetAddHoleScore, then re-ranks except in match play. The
        // playerScore argument is not read.
        if (Singleton<Game>.Instance.GameMode != GameModes.MatchPlay)
        {
            UpdateRanking();
        }
    }

    //次のホールスコアを計算と順位更新
    public void AddNowHoleScoreCareer(int playerScore, bool isLast)
    {
        //追加する
        SetAddHoleScoreCareer(1, isLast);

        // Same as AddNowHoleScore, but goes through the career variant, so every hole gets real
        // values.
        if (Singleton<Game>.Instance.GameMode != GameModes.MatchPlay)
        {
            UpdateRanking();
        }
    }

    #region 比較関数群
    static System.Comparison<ScoreInfo> tm;
    // 順位で比較
    private int CompareByRanking(ScoreInfo a, ScoreInfo b)
    {
        // The same object compares equal, which the List.Sort contract expects.
        if (ReferenceEquals(a, b))
            return 0;

        // A lower rank number sorts first.
        if (a.ranking != b.ranking)
            return a.ranking - b.ranking;

        // Among tied ranks, the player is listed before anyone else.
        if (a.playerIndex == Singleton<Game>.Instance.PlayerOderIndex)
            return -1;
        else if (b.playerIndex == Singleton<Game>.Instance.PlayerOderIndex)
            return 1;

        // Remaining ties fall back to seat order. For example, two rank-2 entries at seats 3 and 1
        // sort 1 before 3, unless seat 3 is the player.
        return a.playerIndex - b.playerIndex;
    }
    #endregion

    //そのホールの情報をListに追加できるか
    bool IsAddScore(ScoreInfo info, int holeIndex)
    {
        // For example, startNo -1 with holeIndex 3 gives slot 2. This is accepted only if 2 is
        // within ContinuityHoleMax and listScore holds exactly 2 scores. Once a score is added the
        // count becomes 3, so a repeat call for the same hole is refused.
        int beginNow = info.startNo + holeIndex;

        //開始ホール＋holeIndexが総ホール数内にいて かつスコア数がそのホールに参加しているホール数になっていれば、そのホールはスコア追加できる。
        if (beginNow >= 0 && beginNow < Singleton<Game>.Instance.ContinuityHoleMax && info.listScore.Count == beginNow)
        {
            return true;
        }
        return false;
    }

    //マッチプレイ プレイヤー勝判定
    public bool IsMatchPlayPlayerWin()
    {
        // Compares allScore positions 0 and 1. The add paths here skip UpdateRanking in match
        // play, so they keep the order InitMatchPlayScore built. Tied holes count for neither
        // side.
        int wins = GetMatchPlayPlayerWinNum(0, 1);
        int loses = GetMatchPlayPlayerWinNum(1, 0);
        return wins > loses;
    }

    //マッチプレイ プレイヤー引き分け判定
    public bool IsMatchPlayPlayerDraw()
    {
        int wins = GetMatchPlayPlayerWinNum(0, 1);
        int loses = GetMatchPlayPlayerWinNum(1, 0);
        return wins == loses;
    }

    //マッチプレイ プレイヤー敗北判定
    public bool IsMatchPlayPlayerLose()
    {
        int wins = GetMatchPlayPlayerWinNum(0, 1);
        int loses = GetMatchPlayPlayerWinNum(1, 0);
        return wins < loses;
    }

    //マッチプレイ 試合結果取得
    public Golf2Define.MatchResult GetMatchPlayResult()
    {
        // Win is checked first, then Drow, and anything else is a loss.
        if (IsMatchPlayPlayerWin()) { return Golf2Define.MatchResult.Win; }
        if (IsMatchPlayPlayerDraw()) { return Golf2Define.MatchResult.Drow; }
        return Golf2Define.MatchResult.Lose;
    }


    //マッチプレイ 各ホールの勝敗取得
    public Golf2Define.MatchResult GetMatchPlayHoleResult(int count)
    {
        // A lower score wins the hole. Reading past the recorded holes logs an error and reports
        // Drow.
        if (count < allScore[0].listScore.Count)
        {
            int playerScore = allScore[0].listScore[count];
            int otherScore = allScore[1].listScore[count];
            if (playerScore < otherScore) { return Golf2Define.MatchResult.Win; }
            else if (playerScore == otherScore) { return Golf2Define.MatchResult.Drow; }
            else { return Golf2Define.MatchResult.Lose; }
        }
        else
        {
            Debug.LogError("スコアが設定されていない範囲の勝敗を参照しようとした");
            return Golf2Define.MatchResult.Drow;
        }
    }

    //マッチプレイ 試合のホールの勝数取得 main 基準 other 比較対象
    public int GetMatchPlayPlayerWinNum(int main, int other)
    {
        // Only holes recorded for both sides are compared. For example, main [4, 5, 3] against
        // other [4, 4, 5, 6] compares three holes and counts 1 win.
        int wins = 0;
        int max = allScore[main].listScore.Count <= allScore[other].listScore.Count ? allScore[main].listScore.Count : allScore[other].listScore.Count;
        for (int i = 0; i < max; i++)
        {
            if (allScore[main].listScore[i] < allScore[other].listScore[i])
            {
                wins++;
            }
        }
        return wins;
    }

    //マッチプレイ 試合の勝ち越しホール数取得 main 基準 other 比較対象
    public int GetMatchPlayPlayerUpDown(int main, int other)
    {
        // Adds 1 for each hole won and subtracts 1 for each hole lost, ignoring halved holes. The
        // example above nets 0: one win, one loss and one tie.
        int sum = 0;
        int max = allScore[main].listScore.Count <= allScore[other].listScore.Count ? allScore[main].listScore.Count : allScore[other].listScore.Count;
        for (int i = 0; i < max; i++)
        {
            if (allScore[main].listScore[i] < allScore[other].listScore[i])
            {
                sum++;
            }
            else if (allScore[main].listScore[i] > allScore[other].listScore[i])
            {
                sum--;
            }
        }
        return sum;
    }
}
