/*
 * Holds serialized stage and tournament tables for the game modes and builds random match-play
 * stages. The getters hand out the stored arrays themselves, so changes made through them alter
 * this component's data. GetRandomMatchplayInfo picks one of two courses and a set of distinct
 * holes, then turns each hole into a numbered scene name.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// モードで使う各ゲーム情報管理
/// </summary>
public class ModeInfoTable : MonoBehaviour
{
    // 定数

    public const string NAME = "ModeInfoTable(Clone)";

    // 構造体
    /// <summary>
    /// ステージ情報
    /// </summary>
    [System.Serializable]
    public struct StageInfo
    {
        /// <summary>
        /// StageInfo is a struct, so copies share the holeInfo arrays rather than duplicating them.
        /// </summary>
        public CourseSelect.CourseTypes courseType;
        public int startHole;
        public HoleInfo[] holeInfo;
        public HoleInfo[] holeInfoRandomSecond;
    }

    /// <summary>
    /// トーナメント用コース情報
    /// </summary>
    [System.Serializable]
    public class TounamentInfo
    {
        public Golf2Define.HoleKind holeKind;
        public Golf2Define.GameKind gameKind;
        public Golf2Define.StrongWind strongWind;
        public Golf2Define.TournamentRule tournamrntRule;
    }

    // シリアライズ

    [SerializeField]
    private StageInfo[] careerRoundInfo;

    [SerializeField]
    private StageInfo[] tournamentStageInfo;

    [SerializeField]
    private TounamentInfo[] tournamentInfo;

    // プロパティ

    /// <summary>
    /// キャリア用情報取得
    /// </summary>
    public StageInfo[] GetCareerRoundInfo
    {
        get { return careerRoundInfo; }
    }

    /// <summary>
    /// トーナメント用情報取得
    /// </summary>
    public StageInfo[] GetTournamentStageInfo
    {
        get { return tournamentStageInfo; }
    }

    /// <summary>
    /// トーナメント用コース情報取得
    /// </summary>
    public TounamentInfo[] GetTournamentInfo
    {
        get { return tournamentInfo; }
    }

    // メソッド

    /// <summary>
    /// ランダムマッチプレイ用情報を生成して返す
    /// </summary>
    public StageInfo GetRandomMatchplayInfo(int holeNum )
    {
        StageInfo info = new StageInfo();

        # region コースの選択

        // The int overload of Random.Range excludes its maximum, so only course values 0 and 1 are
        // drawn.
        CourseSelect.CourseTypes courseType = (CourseSelect.CourseTypes)Random.Range(0, 2);

        // コース名（名称置き変えで動的に変更できるよう）
        string courseStr = Golf2Define.HoleSceneNameCourse0;

        // コース名
        if (courseType == CourseSelect.CourseTypes.One)
        {
            courseStr = Golf2Define.HoleSceneNameCourse1;
        }

        // ホール
        List<int> holeNumbers = new List<int>();

        // holeNum個ランダムにホールを選択する
        for(int i = 0; i < holeNum; )
        {
            // Rejection sampling for distinct holes in 0..HoleNum-1; i only advances on an unused
            // number, so holeNum must not exceed Golf2Define.HoleNum or the loop never ends.
            int holeNumber = Random.Range(0, Golf2Define.HoleNum);

            // 重複確認
            if (holeNumbers.IndexOf(holeNumber) >= 0)
            {
                // 重複したらもう一回
                continue;
            }

            // 追加して次へ
            holeNumbers.Add(holeNumber);

            ++i;
        }

        #endregion

        // デフォルトコースとスタートホール
        info.courseType = courseType;
        // Random stages start at the first drawn hole, and holeInfoRandomSecond is left null.
        info.startHole = 0;
        info.holeInfo = new HoleInfo[holeNum];

        // ホール
        for(int i = 0; i < holeNum; ++i)
        {
            info.holeInfo[i] = new HoleInfo();
            // Numbers are one-based and padded to three digits: drawn hole 4 becomes "005" after
            // the course prefix.
            info.holeInfo[i].ChangeSceneName(courseStr + (holeNumbers[i] + 1).ToString("D3") );
        }

        return info;
    }
}
