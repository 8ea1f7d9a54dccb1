/*
 * When a tournament reward thumbnail is pressed, finds the player's rank, grants coins and a
 * trophy, records the best rank and score, saves, refreshes profile data, and then shows the
 * result on one of two panels. tournamentThumPressed sets the order: the language flag,
 * SetLanguage, rewardsEarned, then displayRewardGUI. rewardsEarned calls setRewardCoin, which sets
 * mRewardCoin, mIsInGUI and the trophy sprite that the display step then reads, so rewarding must
 * come before display. The tournament name and result message are loaded as TextAssets from
 * Resources under Text/jp/tournament/ or Text/en/tournament/.
 */
using UnityEngine;
using UnityEngine.UI;

public class TournamentReward : MonoBehaviour
{
	//定数
	const int RewardTypeMax			=	6;
	const int Rank1					=	0;
	const int Rank2					=	1;
	const int Rank3					=	2;
	const int Rank4to10				=	3;
	const int Rank11to50			=	4;
	const int Participation			=	5;
	const int GoldMessage			=	0;
	const int SilverMessage			=	1;
	const int BronzeMessage			=	2;
    
	const string trophySpriteName		=	"trophy_";
	const string resultMessageTextName	=	"prize_";
	const string tournamentTextName		=	"name_";
	const string textDirectory			=	"Text/";
	const string textJP					=	"jp/";
	const string textEN					=	"en/";
	const string textTournament			=	"tournament/";

	//変数
	bool			 mIsInGUI;						//GUI判定
	int				 mPlayerRank;					//プレイヤーの順位
	int				 mRewardCoin;					//報酬の量
	int				 mResultMessageIndex;			//報酬のメッセージ
	bool			 mIsJapanese;					//日本語判定
	string			 languageDirectory;				//言語のフォルダ名
	string			 trophyName;					//トロフィーの名前
    //OBJECT
	public GameObject m_RewardInGUI;				//インゲームUI
	public GameObject m_RewardOutGUI;				//アウトゲームUI
	public tk2dSprite m_TrophySprite;				//トロフィーのスプライト
	public Text		  m_InRankText;					//インゲームの順位
	public Text		  m_InRankText_En;				//インゲームの順位英語対応
	public Text		  m_InRewardText;				//インゲームの報酬テキスト
	public Text		  m_InRewardText_En;			//インゲームの報酬テキスト英語対応
	public Text		  m_InRankMessageText;			//インゲームの順位メッセージ
	public Text		  m_InRewardMessageText;		//インゲームの報酬メッセージ
	public Text       m_InResultMessage;			//インゲームの結果
	public Text       m_InTournamentName;			//インゲームの大会名
    public Text       m_InTournamentRankName;       //インゲームの大会順位名
	public Text		  m_OutRankText;				//アウトゲームの順位
	public Text		  m_OutRankText_En;				//アウトゲームの順位英語対応
	public Text		  m_OutRewardText;				//アウトゲームの報酬テキスト
	public Text		  m_OutRewardText_En;			//アウトゲームの報酬テキスト英語対応
	public Text		  m_OutRankMessageText;			//アウトゲームの順位メッセージ
	public Text		  m_OutRewardMessageText;		//アウトゲームの報酬メッセージ
	public Text       m_OutResultMessage;			//アウトゲームの結果
	public Text       m_OutTournamentName;			//アウトゲームの大会名
	public Text		  m_OutTournamentRankName;      //アウトゲームの大会順位名
	public int[]      m_RewardCoin = new int[RewardTypeMax];//インスペクタからのコイン報酬充塡用
	public int		  testRank;						//テスト用の順位
    //画像設定配列
	string[] trophyColorSpriteName = new string[]{
		"_gold","_silver","_bronze",null};
	/// <summary>
	/// Ordinal suffixes indexed by rank minus one, with ranks from 6 upward clamped to the last
	/// "th".
	/// </summary>
	string[] RankName = new string[]{
		"st","nd","rd","th","th","th"};
	string[,] TournamentName = new string[,]{
		{"トーナメント1","トーナメント1(英語)"},
		{"トーナメント2","トーナメント2(英語)"},
		{"トーナメント3","トーナメント3(英語)"},
		{"トーナメント4","トーナメント4(英語)"},
		{"トーナメント5","トーナメント5(英語)"},
		{"トーナメント6","トーナメント6(英語)"},
		{"トーナメント7","トーナメント7(英語)"},
		{"トーナメント8","トーナメント8(英語)"}
	};
	string[,] ResultMessage = new string[,]{
		{"おめでとうございます!\n優勝しました!","おめでとうございます!\n優勝しました!(英語)"},
		{"おめでとうございます!\n上位入賞しました!","おめでとうございます!\n上位入賞しました!(英語)"},
		{"おめでとうございます!\n入賞しました!","おめでとうございます!\n入賞しました!(英語)"}
	};
	/// <summary>
	/// 報酬をクリックした時のイベント
	/// </summary>
	public void tournamentThumPressed(int Index)
	{
		Singleton<SoundManager>.Instance.PlaySE("Decide");
		//テスト用
		testRank = Singleton<Game>.Instance.PlayerRank;
		if(UnityEngine.Debug.isDebugBuild)
		{
			if(Singleton<DebugManager>.Instance.DebugParams.TournamentRewardFlag)
			{
				testRank = Singleton<DebugManager>.Instance.DebugParams.TournamentRewardNum;
			}
		}
        //言語設定
        var systemLanguage = LanguageManager.Instance.inLanguage;
        // Only Japanese sets the flag; every other language falls back to English text.
        switch (systemLanguage)
        {
            case SystemLanguage.Japanese:
				mIsJapanese = true;
                break;

			default:
				mIsJapanese = false;
				break;
        }
		//表示するテキストフォルダのパスを設定
		SetLanguage();
		//報酬を授与
		rewardsEarned (Index);
		//報酬画面表示
		displayRewardGUI (Index);
	}

    private void SetLanguage()
    {
        // Sets the Resources subfolder that displayRewardGUI uses in its text paths.
        if (LanguageManager.Instance.inLanguage == SystemLanguage.Japanese)
        {
            languageDirectory = textJP;
        }
        else
        {
            languageDirectory = textEN;
        }
    }
	/// <summary>
	///順位に応じた報酬を授与する
	/// </summary>
	void rewardsEarned(int Index)
	{
		//順位で報酬を獲得
		mPlayerRank = testRank;
		// setRewardCoin must run before the coins are added, because it is what sets mRewardCoin.
		setRewardCoin(mPlayerRank,Index);
		Singleton<Game>.Instance.PlayerMoney += mRewardCoin;
		//最終BEST・最終SCORE: 大会の並び順（NCMBEventManager.RankingScore）で良ければ記録
		SaveData.TournamentData tournamentData = Singleton<Game>.Instance.TournamentData;
		int score = Singleton<Game>.Instance.CommunicationData.TournamentScore[Index];
		// A lower rank number is better, so Min keeps the best rank; for example stored 5 and rank
		// 3 give 3.
		tournamentData.bestRank[Index] = Mathf.Min(tournamentData.bestRank[Index], mPlayerRank);
		// int.MaxValue stands for no recorded score; otherwise the new score replaces the old one
		// only when its NCMBEventManager.RankingScore is strictly higher.
		if (tournamentData.bestScore[Index] == int.MaxValue
			|| NCMBEventManager.RankingScore(Index, score, 0) > NCMBEventManager.RankingScore(Index, tournamentData.bestScore[Index], 0))
		{
			tournamentData.bestScore[Index] = score;
		}
		// The reward flag for this tournament is cleared before Save, so the cleared flag is saved
		// together with the coins and records.
		Singleton<Game>.Instance.CommunicationData.TournamentRewardFlag[Index] = false;
		Singleton<Game>.Instance.Save();
		Singleton<NCMBEventManager>.Instance.SetProfileData();//データ更新
	}
	/// <summary>
	///大会の報酬の画面表示
	/// </summary>
	void displayRewardGUI(int Index)
	{
		////////ランクの序数表示
		int RankNameIndex = mPlayerRank-1 >= RankName.Length ? RankName.Length-1 : mPlayerRank-1;
		////////メッセージ設定
		int LanguageIndex = mIsJapanese ? (int)Game.LanguageIndex.Japanese : (int)Game.LanguageIndex.English;
		TextAsset textAsset = null;
		// Chooses the prize_N message file: rank 1 gives 0, ranks 2 to 20 give 1, ranks 21 to 50
		// give 2, and higher ranks give 3.
		int resultMessageArrayIndex = mPlayerRank > 1 ? (mPlayerRank > 20 ? (mPlayerRank > 50 ? 3 : 2) : 1) : 0;
        //表示GUIを切り替え
		string temporaryString = "";
		// mIsInGUI is false only when setRewardCoin found the rank outside 1 to 50, which switches
		// to the out-game panel.
		if(mIsInGUI)
		{
			m_RewardOutGUI.SetActive(false);
			m_RewardInGUI.SetActive(true);
			/////表示
			//ランキングの表示
			temporaryString = mPlayerRank.ToString();
			m_InRankText.text = temporaryString;
			m_InRankText_En.text = temporaryString;
			//順位の序数
			m_InTournamentRankName.text =  LanguageManager.Instance.inLanguage == SystemLanguage.Japanese ? "位" : RankName[RankNameIndex];
			//報酬の表示
			temporaryString = mRewardCoin.ToString();
			m_InRewardText.text = temporaryString;
			m_InRewardText_En.text = temporaryString;
            //報酬表記枠の表示
			m_InRankMessageText.text = mIsJapanese ? "順位" : "Rank";
			m_InRewardMessageText.text = mIsJapanese ? "報酬" : "Reward";
			//大会名の取得と表示
			textAsset = Resources.Load(textDirectory+languageDirectory+textTournament+tournamentTextName+Index.ToString()) as TextAsset;
			m_InTournamentName.text = textAsset.text;
			//リザルトメッセージの取得と表示
			textAsset = Resources.Load(textDirectory+languageDirectory+textTournament+resultMessageTextName+resultMessageArrayIndex.ToString()) as TextAsset;
			m_InResultMessage.text = textAsset.text;
		}
		else
		{
			// The out-game panel fills the same set of texts as the in-game branch, using the
			// m_Out fields.
			m_RewardInGUI.SetActive(false);
			m_RewardOutGUI.SetActive(true);
			/////表示
			//ランキングの表示
			temporaryString = mPlayerRank.ToString();
			m_OutRankText.text = temporaryString;
			m_OutRankText_En.text = temporaryString;
			//順位の序数
            m_OutTournamentRankName.text = LanguageManager.Instance.inLanguage == SystemLanguage.Japanese ? "位" : RankName[RankNameIndex];
            //報酬の表示
			temporaryString = mRewardCoin.ToString();
			m_OutRewardText.text = temporaryString;
			m_OutRewardText_En.text = temporaryString;
            //報酬表記枠の表示
			m_OutRankMessageText.text = mIsJapanese ? "順位" : "Rank";
			m_OutRewardMessageText.text = mIsJapanese ? "報酬" : "Reward";
			//大会名の取得と表示
			textAsset = Resources.Load(textDirectory+languageDirectory+textTournament+tournamentTextName+Index.ToString()) as TextAsset;
			m_OutTournamentName.text = textAsset.text;
			//リザルトメッセージの取得と表示
			textAsset = Resources.Load(textDirectory+languageDirectory+textTournament+resultMessageTextName+resultMessageArrayIndex.ToString()) as TextAsset;
			m_OutResultMessage.text = textAsset.text;
		}
	}
	/// <summary>
	///順位とIndexで報酬のコインを設定
	/// </summary>
	void setRewardCoin(int playerRank,int Index)
	{
		// Set to true first and cleared only in the final else branch, so every rank from 1 to 50
		// uses the in-game panel.
		mIsInGUI = true;
		//順位に応じたトロフィーの色
		int trophyColorIndex = playerRank > 1 ? (playerRank > 2 ? (playerRank > 50 ? 3 : 2) : 1) : 0;
		//大会番号からトロフィー画像の番号を決める
		int trophyIndex = Index < 6 ? Index : Index - 6;
		trophyIndex = Index != 7 ? trophyIndex : 2;
		trophyIndex = Index != 8 ? trophyIndex : 0;
		trophyIndex = Index != 9 ? trophyIndex : 4;
		trophyIndex = Index != 10 ? trophyIndex : 5;
		trophyIndex = Index != 11 ? trophyIndex : 1;
		//トロフィーを設定
		string trophyName = trophySpriteName + trophyIndex.ToString().PadLeft(2, '0') + trophyColorSpriteName[trophyColorIndex];
        RewardInfoTable rewardInfoTable = Utility.FindRewardInfoDataTable();//コインのテーブルを読み込む
		if(playerRank==1)
		{
			// GetTournamentCoin is keyed by the first rank of each band: 1, 2, 3, 4, 21, 31, with
			// 9999 for ranks outside the bands.
			mRewardCoin = rewardInfoTable.GetTournamentCoin(1);
			m_TrophySprite.SetSprite(trophyName);
			mResultMessageIndex = GoldMessage;
			Singleton<Game>.Instance.TournamentData.addGoldTrophy(Index, 1);
		}
		else if(playerRank==2)
		{
			mRewardCoin = rewardInfoTable.GetTournamentCoin(2);
			m_TrophySprite.SetSprite(trophyName);
			// Ranks 1 to 3 all set GoldMessage; the panel text is chosen by
			// resultMessageArrayIndex, not by this field.
			mResultMessageIndex = GoldMessage;
			Singleton<Game>.Instance.TournamentData.addSilverTrophy(Index, 1);
		}
		else if(playerRank==3)
		{
			mRewardCoin = rewardInfoTable.GetTournamentCoin(3);
			m_TrophySprite.SetSprite(trophyName);
			mResultMessageIndex = GoldMessage;
			Singleton<Game>.Instance.TournamentData.addBronzeTrophy(Index, 1);
		}
		else if(playerRank>=4 && playerRank<=20)
		{
			mRewardCoin = rewardInfoTable.GetTournamentCoin(4);
			m_TrophySprite.SetSprite(trophyName);
			mResultMessageIndex = SilverMessage;
			// Ranks 4 to 20 share the coin amount for key 4 and also add a bronze trophy.
			Singleton<Game>.Instance.TournamentData.addBronzeTrophy (Index, 1);
		}
		else if(playerRank>=21 && playerRank<=50)
		{
			mRewardCoin = rewardInfoTable.GetTournamentCoin(21);
			m_TrophySprite.SetSprite(trophyName);
			mResultMessageIndex = BronzeMessage;
			// Within 21 to 50, ranks 21 to 30 keep the amount for key 21 and ranks 31 to 50 switch
			// to key 31; both add one bronze trophy.
			if(playerRank>=11 && playerRank<=30)
			{
				Singleton<Game>.Instance.TournamentData.addBronzeTrophy (Index, 1);
			}
			else
			{
				mRewardCoin = rewardInfoTable.GetTournamentCoin(31);
				Singleton<Game>.Instance.TournamentData.addBronzeTrophy (Index, 1);
			}
		}
		else
		{
			//ゲーム中の表示から外す
			mRewardCoin = rewardInfoTable.GetTournamentCoin(9999);
			// Ranks outside 1 to 50 still receive coins for key 9999, but get no trophy sprite and
			// no trophy count.
			mIsInGUI = false;
		}
	}
}
