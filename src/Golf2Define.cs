using UnityEngine;

public class Golf2Define : MonoBehaviour {
	/// <summary>
	/// ホールの合計数
	/// </summary>
	public static readonly int HoleNum = 18;

	/// <summary>
	/// ２コース目の一週分の合計のパー数
	/// </summary>
	public static readonly int ParSumHole9 = 36;

	/// <summary>
	/// Index order here matches ShotPoint from Albatross to QuintBogey (value + 3), with Hole In
	/// One last at index 9, so both arrays must keep this order and length.
	/// </summary>
	public static readonly string[] ShotPointTextEnglish = { "Albatross", "Eagle", "Birdie", "Par", "Bogey", "Double Bogey", "Triple Bogey", "Quad Bogey", "Quint Bogey", "Hole In One" };
	public static readonly string[] ShotPointTextJapnene = { "アルバトロス", "イーグル", "バーディ", "パー", "ボギー", "ダブルボギー", "トリプルボギー", "4ボギー", "5ボギー", "ホールインワン" };

	/// <summary>
	/// ホールを水平軸に６つで枠組みにするか３つで枠組みにするか
	/// </summary>
	public static readonly int HoleMember = 3; // 3か6にしておく

	public static readonly int CareerModePlayerNum = 12;
	public static readonly int MatchPlayModePlayerNum = 2;
	public static readonly int TournamentModePlayerNum = 6;

	// 5/30追加 プレイ時に出てくるホールを選ぶときに使用している名前
	public static readonly string HoleSceneNameCourse0 = "hole";
	public static readonly string HoleSceneNameCourse1 = "map2_hole";

	/// <summary>
	/// Index values for the two hole layouts, matching HoleMember set to 3 or 6.
	/// </summary>
	public static readonly int HoleMatch3 = 0;
	public static readonly int HoleMatch6 = 1;

    public enum MatchResult
    {
        Win,
        Drow,
        Lose
    }

    /// <summary>
    /// ゲームの種類
    /// </summary>
    /// <description>
    /// Stroke		: ストロークプレイ
    /// NearPin		: ニアピンコンテスト
    /// </description>
    public enum GameKind
    {
        Stroke = 0,
        NearPin = 1,
    }

    /// <summary>
    /// ホールの種類
    /// </summary>
    /// <description>
    /// In			: 前半２コース目
    /// Out			: 後半2プレイ目用コース
    /// Full 		: 全てのコース
		/// Random  : ランダム
    /// </description>
    public enum HoleKind
    {
        In = 0,
        Out = 1,
        Full = 2,
				Random = 3,
    }

	 /// <summary>
	/// ホールのスコア
   /// </summary>
	/// <description>
	/// Albatross 	: アルバトロス
	/// Eagle			: イーグル
	/// Birdie			: バーディ
	/// Par			: パー
	/// Bogey			: ボギー
	/// DoubleBogey	: ダブルボギー
	/// TripleBogey	: トリプルボギー
	/// QuadBogey	: 4ボギー
	/// QuintBogey	: 5ボギー
	/// HoleInOne	: ホールインワン
	/// </description>
	public enum ShotPoint
	{
		/// <summary>
		/// Values are strokes relative to par, so Albatross is par minus 3; HoleInOne is -4 and
		/// sits outside that sequence.
		/// </summary>
		Albatross 	= -3,	/* : アルバトロス */
		Eagle	 		= -2, /* : イーグル、*/
		Birdie	 		= -1, /* : バーディ */
		Par		 		= 0,  /* : パー */
		Bogey	 		= 1,  /* : ボギー */
		DoubleBogey = 2,  /* : ダブルボギー*/
		TripleBogey = 3,	 /* : トリプルボギー*/
		QuadBogey	= 4,  /* : 4ボギー */
		QuintBogey	= 5,  /* : 5ボギー */
		HoleInOne	= -4,
	};

	/// <summary>
	/// 風の向きの種類
	/// </summary>
	public enum StrongWind
	{
		EvenNum = 0,
		OddNum = 1,
	};

	/// <summary>
	/// ランク
	/// </summary>
	public enum Rank
	{
		S 		= 0,  /* ここから先 上位 */
		A 		= 1,
		B 		= 2,
		C 		= 3,
		D 		= 4,
		E 		= 5,
		F 		= 6,  /* ここから先 下位 */
		None	= 7,
		/// <summary>
		/// Top and Bottom are aliases, so a range check from Top to Bottom covers S through F and
		/// leaves out None.
		/// </summary>
		Top		= S,
		Bottom	= F,
	};

	/// <summary>
	/// トーナメントルール
	/// </summary>
	public enum TournamentRule
	{
		LongHoleOnly 	= 0,	/* 長いホールのみ */
		DifficultHoleOnly 	= 1,	/* 難しいホールのみ */
		OddIron	 = 2,  /* 奇数番アイアン */
		NotItem		 = 3,	/* アイテム持込不可 */
		None		 = 4,	/* ルールなし */
	};
}
