/*
 * Looks up coin rewards and experience from inspector-set tables. GetRewardCoin picks a rule by
 * the current game mode: the practice table by score, the match-play base plus bonus by result, or
 * the career table by ranking. GetTournamentCoin maps a finishing rank onto rank bands. The two
 * experience methods add a good-point band, and CalcExp adds a score entry to it; each keeps its
 * result in nowExp.
 */
using UnityEngine;

/// <summary>
/// モード別の報酬金額を管理するクラス
/// </summary>
public class RewardInfoTable : MonoBehaviour 
{
    /// <summary>
    ///キャリアの報酬情報
    /// </summary>
    [System.Serializable]
    public struct CareerRewardInfo {
        /// <summary>
        /// Indexed directly by the player's ranking from ScoreManager; rankings past its length
        /// fall back to participationCoin.
        /// </summary>
        public int[] rankCoin;  //モード内順位別の報酬金額
        public int participationCoin; //順位に入らない場合の金額
    }
    
    /// <summary>
    /// マッチプレイの報酬情報
    /// </summary>
    [System.Serializable]
    public struct MatchPlayRewardInfo {
        public int participationCoin; //クリア時の金額
    }
    
    /// <summary>
    /// トーナメントの報酬情報
    /// </summary>
    [System.Serializable]
    public struct TournamentRewardInfo {
        public int[] rankCoin;  //モード内順位別の報酬金額
        public int participationCoin; //順位に入らない場合の金額
    }

    public const string NAME = "RewardInfoTable(Clone)";
	[SerializeField] public int[] buyCoinNumber;
	public int getFreeCoinNumber;
	[SerializeField] public int[] practiceRewardInfo;
	[SerializeField] private CareerRewardInfo[] careerRewardInfo;
    [SerializeField] public MatchPlayRewardInfo[] m_MatchPlayRewardInfo;
    [SerializeField] public TournamentRewardInfo m_TournamentRewardInfo;
    /// <summary>
    /// For par or better, the entry read is 1 plus the Scores value; the last entry covers every
    /// score worse than par.
    /// </summary>
    [SerializeField] private int[] experiencePointScore;
    /// <summary>
    /// Four bonus bands by good point: index 0 for 40 and above, 1 for 30 to 39, 2 for 20 to 29 and
    /// 3 below 20.
    /// </summary>
    [SerializeField] private int[] experiencePointGood;
    /// <summary>
    /// Set by both experience methods; the last call wins.
    /// </summary>
    private int nowExp;  // 今回獲得する経験値

	public CareerRewardInfo[] GetCareerRewardInfo { get { return this.careerRewardInfo; } }

    /// <summary>
    /// マッチプレイ報酬金額設定情報を取得
    /// </summary>
    /// <returns>The match play reward info.</returns>
    public MatchPlayRewardInfo[] getMatchPlayRewardInfo()
    {
        return m_MatchPlayRewardInfo;
    }

    /// <summary>
    /// トーナメント報酬金額を取得
    /// </summary>
    /// <returns>The tournament reward info.</returns>
    public TournamentRewardInfo getTournamentRewardInfo()
    {
        return m_TournamentRewardInfo;
    }

    /// <summary>
    /// 獲得金額計算
    /// </summary>
    /// <returns>獲得金額</returns>
    /// <param name="score">スコア</param>
    /// <param name="shotcount">打数</param>
    public int GetRewardCoin(ComputeScore.Scores score, int shotcount) {
        int coin = 0;
        switch (Singleton<Game>.Instance.GameMode)
        {
            // A single shot pays practiceRewardInfo[0] whatever the score. Otherwise ALBATROSS
            // through QUADRUPLE_BOGEY map to entries 1 to 8, and any other score pays 0.
            case GameModes.Practice:
                // 1球はホールインワンとして扱います
                coin = shotcount == 1 ? practiceRewardInfo[0] : ((score == ComputeScore.Scores.ALBATROSS) ? practiceRewardInfo[1] : ((score == ComputeScore.Scores.EAGLE) ? practiceRewardInfo[2] : ((score == ComputeScore.Scores.BIRDIE) ? practiceRewardInfo[3] 
                   : ((score == ComputeScore.Scores.PAR) ? practiceRewardInfo[4] : ((score == ComputeScore.Scores.BOGEY) ? practiceRewardInfo[5] 
                   : ((score == ComputeScore.Scores.DOUBLE_BOGEY) ? practiceRewardInfo[6] : ((score == ComputeScore.Scores.TRIPLE_BOGEY) ? practiceRewardInfo[7] 
                   : ((score == ComputeScore.Scores.QUADRUPLE_BOGEY) ? practiceRewardInfo[8] : 0))))))));
                break;
            case GameModes.MatchPlay:
                // スコアを使って計算するべきだがゲーム性に合わないとのことで簡易的にしています
                if (Singleton<ScoreManager>.Instance.IsMatchPlayPlayerWin())
                {
                    // A win pays the base reward for CurrentNo plus the title-rank bonus. A draw
                    // pays half the base, by integer division, so 1501 gives 750. A loss pays a
                    // fixed 100.
                    coin = GetMatchPlayRewardCoin(Singleton<Game>.Instance.CurrentNo) + GetMatchPlayBonusCoin(Singleton<Game>.Instance.CurrentNo);
                }
                else if (Singleton<ScoreManager>.Instance.IsMatchPlayPlayerDraw())
                {
                    coin = GetMatchPlayRewardCoin(Singleton<Game>.Instance.CurrentNo) / 2;
                }
                else
                {
                    coin = 100;
                }
                break;
             case GameModes.Tournament:
                // Pays nothing through this method; rank-based tournament amounts are in
                // GetTournamentCoin.
                coin = 0;   
                break;
                        
            case GameModes.Career:
                coin = GetCareerRewardCoin();
                break;
            default:
                coin = 0;
                break;
        }
        return coin;
    }

    /// <summary>
    /// キャリアの報酬金取得
    /// </summary>
    /// <returns>The career reward coin.</returns>
    public int GetCareerRewardCoin()
    {
        int coin = 0;
        int itemNo = Singleton<Game>.Instance.CurrentNo;
        int rank = Singleton<ScoreManager>.Instance.GetPlayerRanking();

        // With three rankCoin entries, rankings 0 to 2 pay those entries and 3 or more pay
        // participationCoin.
        if (rank < careerRewardInfo[itemNo].rankCoin.Length)
        {
            coin = careerRewardInfo[itemNo].rankCoin[rank];
        }
        else
        {
             coin = careerRewardInfo[itemNo].participationCoin;
        }
        return coin;
    }

    /// <summary>
    /// マッチプレイの報酬金取得
    /// </summary>
    /// <returns>The match play reward coin.</returns>
    public int GetMatchPlayRewardCoin(int MatchPlayIndex) {
        // Indices outside HoleMatch3 to HoleMatch6 pay nothing.
        if (MatchPlayIndex < Golf2Define.HoleMatch3 || MatchPlayIndex > Golf2Define.HoleMatch6) {
            return 0;
        }
        return m_MatchPlayRewardInfo [MatchPlayIndex].participationCoin;
    }
    /// <summary>
    /// ボーナスマネーを取得します
    /// </summary>
    /// <returns>The match play bonus coin.</returns>
    /// <param name="MatchPlayIndex">Match play index.</param>
    public int GetMatchPlayBonusCoin(int MatchPlayIndex) {
        int BonusTable = (int)Singleton<Game>.Instance.PlayerData.GetTitleRank();
        // The player's title rank indexes these multipliers. A base of 1000 at rank index 10 gives
        // 1000 × 1.3 = 1300, and the int cast drops any fraction.
        float[] BonusMoney = new float[]
        {
            0.1f,0.2f,0.3f,0.4f,0.5f,0.6f,0.7f,0.8f,0.9f,1.0f,
            1.3f,1.5f
        };

        // 報酬金を参照
        float rc = (float)m_MatchPlayRewardInfo [MatchPlayIndex].participationCoin;
        float rct = rc * BonusMoney [BonusTable];
        return (int)rct;

    }
    /// <summary>
    /// トーナメントの報酬金取得
    /// </summary>
    /// <returns>The tournament coin.</returns>
    /// <param name="rank">トーナメント内の順位</param>
    public int GetTournamentCoin(int rank) {
        // Upper bounds of the rank bands. Ranks 1, 2 and 3 take rankCoin[0] to [2], ranks 4 to 20
        // take [3], 21 to 50 take [4], and later ranks take participationCoin. A band missing from
        // rankCoin logs an error and the next bound is tried.
        int[] rankingCoin = new int[]{1, 2, 3, 20, 50 };
        
        for (int i = 0; i < rankingCoin.Length; i++) {
            if (rank <= rankingCoin [i]) {
                if (m_TournamentRewardInfo.rankCoin.Length <= i) {
                    Debug.LogError("トーナメントのランク報酬で配列外参照");
                    continue;
                }
                return m_TournamentRewardInfo.rankCoin [i];
            }
        }
        return m_TournamentRewardInfo.participationCoin;
    }

    /// <summary>
    /// 経験値獲得
    /// </summary>
    /// <returns>獲得経験値</returns>
    /// <param name = "score">取った1ホールのスコア</param>
    /// <param name = "goodpoint">取った1ホールのグッドポイント</param>
    public int CalcExp(ComputeScore.Scores score, int goodpoint) {
        int tmpExp = 0;
        // PAR reads entry 1 + (int)PAR; anything worse than par takes the last entry.
        if (score <= ComputeScore.Scores.PAR) {
            tmpExp = experiencePointScore[1 + (int)score];
        } else {
            tmpExp = experiencePointScore[experiencePointScore.Length - 1];
        }
        // Adds the good-point band from experiencePointGood to the score part.
        tmpExp += (goodpoint < 40) ?
                     ((goodpoint < 30) ? ((goodpoint < 20) ? ((goodpoint > 19) ? 0
                                                               :experiencePointGood[3])
                                                           :experiencePointGood[2])
                                       :experiencePointGood[1])
                                       :experiencePointGood[0];
        this.nowExp = tmpExp;
        return tmpExp;
    }

    public int CalcExp_GoodPoint(int goodpoint)
    {
        int tmpExp = 0;
        // Same good-point bonus as CalcExp, without the score part.
        tmpExp += (goodpoint < 40) ? ((goodpoint < 30) ? ((goodpoint < 20) ? ((goodpoint > 19) ? 0
                                                                   : experiencePointGood[3])
                                                               : experiencePointGood[2])
                                           : experiencePointGood[1])
                                           : experiencePointGood[0];
        this.nowExp = tmpExp;
        return tmpExp;
    }

    private int GetEXP() {
        return this.nowExp;
    }
}
