/*
 * Shows par, a hole number, and a score and stroke count for each of three players on
 * UnityNumberCounter widgets. SetInfo reads these from the nested Info object, whose fields start
 * at the NoInfo value.
 */
using UnityEngine;

public class CareerScore : MonoBehaviour
{
    [SerializeField]
    UnityNumberCounter parNum;
    [SerializeField]
    UnityNumberCounter holeNum;
    [SerializeField]
    UnityNumberCounter player1ScoreNum;
    [SerializeField]
    UnityNumberCounter player2ScoreNum;
    [SerializeField]
    UnityNumberCounter player3ScoreNum;
    [SerializeField]
    UnityNumberCounter player1StrokeNum;
    [SerializeField]
    UnityNumberCounter player2StrokeNum;
    [SerializeField]
    UnityNumberCounter player3StrokeNum;

    /// <summary>
    /// When par is NoInfo, the par counter keeps its old value. A player score of NoInfo instead
    /// writes "-" into both that player's score and stroke counters. The stroke value is never
    /// checked against NoInfo; it is shown whenever the score is present.
    /// </summary>
    public void SetInfo(Info info, int no)
    {
        if (info.par != Info.NoInfo)
        {
            parNum.SetNum(info.par);
        }
        if (info.player1Score == Info.NoInfo)
        {
            player1ScoreNum.SetText("-");
            player1StrokeNum.SetText("-");
        }
        else
        {
            player1ScoreNum.SetNum(info.player1Score);
            player1StrokeNum.SetNum(info.player1Stroke);
        }
        if (info.player2Score == Info.NoInfo)
        {
            player2ScoreNum.SetText("-");
            player2StrokeNum.SetText("-");
        }
        else
        {
            player2ScoreNum.SetNum(info.player2Score);
            player2StrokeNum.SetNum(info.player2Stroke);
        }
        if (info.player3Score == Info.NoInfo)
        {
            player3ScoreNum.SetText("-");
            player3StrokeNum.SetText("-");
        }
        else
        {
            player3ScoreNum.SetNum(info.player3Score);
            player3StrokeNum.SetNum(info.player3Stroke);
        }
        
        // holeNum may be unassigned; when it is, the number no is not shown.
        if (holeNum != null)
        {
            holeNum.SetNum(no);
        }
    }

    public class Info
    {
        /// <summary>
        /// Init sets every field to this value, so a player stays shown as "-" until their score is
        /// assigned.
        /// </summary>
        public static readonly int NoInfo = -9999;

        public int par;
        public int player1Score;
        public int player2Score;
        public int player3Score;
        public int player1Stroke;
        public int player2Stroke;
        public int player3Stroke;

        public Info()
        {
            Init();
        }

        public void Init()
        {
            par = NoInfo;
            player1Score = NoInfo;
            player2Score = NoInfo;
            player3Score = NoInfo;
            player1Stroke = NoInfo;
            player2Stroke = NoInfo;
            player3Stroke = NoInfo;
        }

        public static Info operator +(Info l, Info r)
        {
            Info newInfo = new Info();

            return newInfo;
        }
    }
}
