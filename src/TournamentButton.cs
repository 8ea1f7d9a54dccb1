/*
 * Fills a tournament entry panel from the mode tables: title sprite, description, course name,
 * hole count, total par and yardage, average wind, the player's best rank and score, and the wind
 * unit label. SetTounamentInfo first uses the round number to pick which hole list to read. It
 * also decides whether the in/out or random counters are shown, then writes all hole figures
 * through the display_ fields it just pointed at the chosen counters. It also stores the chosen
 * tournament number in the game singleton.
 */
using UnityEngine;
using UnityEngine.UI;

public class TournamentButton : MonoBehaviour
{
	[SerializeField]
	tk2dSprite title;
	[SerializeField]
	AutoTextSetter overviewText;
	[SerializeField]
	AutoTextSetter courseNameText;
	[SerializeField]
	GameObject InOut;
	[SerializeField]
	GameObject Random;
	[SerializeField]
	AutoTextSetter inOutText;
	[SerializeField]
	AutoTextSetter randomText;
	AutoTextSetter textDisplay;
	[SerializeField]
	UnityNumberCounter holeNum;
	[SerializeField]
	UnityNumberCounter parNum;
	[SerializeField]
	UnityNumberCounter yardNum;
	[SerializeField]
	UnityNumberCounter averageWindNum;
	[SerializeField]
	UnityNumberCounter bestRankNum;
	[SerializeField]
	UnityNumberCounter bestScoreNum;
	[SerializeField]
	UnityNumberCounter tournamentEndTimeHourNum;
	[SerializeField]
	UnityNumberCounter tournamentEndTimeMinuteNum;
	[SerializeField]
	UnityEngine.UI.Text m_WindText;

	/*ランダム用*/
	[SerializeField]
	UnityNumberCounter random_holeNum;
	[SerializeField]
	UnityNumberCounter random_parNum;
	[SerializeField]
	UnityNumberCounter random_yardNum;

	UnityNumberCounter display_holeNum;
	UnityNumberCounter display_holeNum_parNum;
	UnityNumberCounter display_holeNum_yardNum;

	/// <summary> 表示用 強風アイコン </summary>
	GameObject strongWindIcon;

	/// <summary>大会選択されたラウンドが奇数か偶数か</summary>
	bool OddEvenFlag;

	// Use this for initialization
	void Start(){}
	
	public void SetTounamentInfo(int no, int holdingNum, int round01 = int.MinValue)
	{
		// int.MinValue means no round was passed, so the game's current tournament round is used.
		// The flag is true when round+1 is even: round 1 gives true, round 0 gives false.
		if(round01 == int.MinValue)
		{
			//今選択したラウンドテーブルが奇数か偶数か（ -1からなので+1 ）
			OddEvenFlag = ((Singleton<Game>.Instance.TournamentRound + 1)%2 == 0) ? true : false;
		}
		else
		{
			//-1からなので+1しておく
			OddEvenFlag = ((round01 + 1)%2 == 0) ? true : false;
		}

		Singleton<Game>.Instance.CurrentTournamentNo = no;
		ModeInfoTable.StageInfo st = Utility.FindModeInfoTable().GetTournamentStageInfo[no];
		ModeInfoTable.TounamentInfo tourInfo = Utility.FindModeInfoTable().GetTournamentInfo[no];
		
		//テーブルからタイトルのテクスチャ名を作り出し変更
		string titleImge = "tour_thum_";
		// Example: tournament 3 in Japanese builds "tour_thum_03_jp"; any other language uses the
		// "_en" suffix.
		titleImge += no.ToString("D2");

		switch(LanguageManager.Instance.inLanguage)
		{
		case SystemLanguage.Japanese:
			titleImge += "_jp";
			break;
		default:
			titleImge += "_en";
			break;
		}

		title.SetSprite(titleImge);

		//INOUTモードの時かランダムモードの時か
		if(tourInfo.holeKind == Golf2Define.HoleKind.Random)
		{
			//ホール数が変わるため、こっちを使用する
			display_holeNum = random_holeNum;
			// These display_ fields decide which counters every SetNum below writes to, so they
			// must be set before any figure is shown.
			display_holeNum_parNum = random_parNum;
			display_holeNum_yardNum = random_yardNum;
			textDisplay = randomText;

			//必要なものだけ有効にする
			InOut.SetActive(false);
			Random.SetActive(true);
		}
		else
		{
			display_holeNum = holeNum;
			display_holeNum_parNum = parNum;
			display_holeNum_yardNum = yardNum;
			textDisplay = inOutText;

			//必要なものだけ有効にする
			InOut.SetActive(true);
			Random.SetActive(false);
		}

		//テーブルから説明文を変更
		overviewText.LoadText(no);
		//テーブルからコース種別を変更

		if(st.courseType == CourseSelect.CourseTypes.Num)
        {
			//曜日でコース変化
			int dayTemp = Singleton<NCMBEventManager>.Instance.EventCourseDay / 12;
			// Integer division by 12 picks the course by parity: days 0–11 give course 0, 12–23
			// course 1, and 24–35 course 0 again.
			int courseTemp = 0;

			if(dayTemp %2 == 0)
			{
				courseNameText.LoadText(0);	//東Aコース
				courseTemp = 0;
			}
			else
			{
				courseNameText.LoadText(1);	//東Bコース
				courseTemp = 1;
			}
			
			//INOUTかランダムか
			textDisplay.LoadText((int)tourInfo.holeKind);
			
			//テーブルからホール数を変更
			//ラウンド判定
			if(OddEvenFlag
			   &&
			   st.holeInfoRandomSecond.Length != 0)
			{
				// One list holds both courses here, so half its length is shown as the hole count;
				// 36 entries show 18.
				display_holeNum.SetNum( st.holeInfoRandomSecond.Length / 2 );
			}
			else
			{
				display_holeNum.SetNum( st.holeInfo.Length / 2 );
			}

			//テーブルからPAR数取得　単体プレイのみ
			int sum = 0;
			int arraySum = 0;
			if(OddEvenFlag
			   &&
			   st.holeInfoRandomSecond.Length != 0)
			{
				foreach (var item in st.holeInfoRandomSecond)
				{
					arraySum++;

					// arraySum is the 1-based position in the list: course 0 adds entries 1–18 and
					// course 1 adds entries 19 onward. Each entry is looked up by the zero-based
					// hole number read from its scene name.
					if(courseTemp == 0 && arraySum <= 18
					   ||
					   courseTemp == 1 && arraySum >= 19)
					{
						sum += Utility.FindParTable().GetHolePar(courseTemp, HoleNum(item.SceneName) );
					}
				}
			}
			else
			{
				foreach (var item in st.holeInfo)
				{
					arraySum++;

					if(courseTemp == 0 && arraySum <= 18
					   ||
					   courseTemp == 1 && arraySum >= 19)
					{
						sum += Utility.FindParTable().GetHolePar(courseTemp, HoleNum(item.SceneName) );
					}
				}
			}
			display_holeNum_parNum.SetNum( sum );

			//テーブルからヤード数取得　単体プレイのみ
			int sumYard = 0;
			// The position counter is reset so the yard loop splits the list the same way as the
			// par loop.
			arraySum = 0;
			if(OddEvenFlag
			   &&
			   st.holeInfoRandomSecond.Length != 0)
			{
				foreach (var item in st.holeInfoRandomSecond)
				{
					arraySum++;
					
					if(courseTemp == 0 && arraySum <= 18
					   ||
					   courseTemp == 1 && arraySum >= 19)
					{
						sumYard += Utility.FindYardTable().GetYard(courseTemp, HoleNum(item.SceneName) );
					}
				}
			}
			else
			{
				foreach (var item in st.holeInfo)
				{
					arraySum++;
					
					if(courseTemp == 0 && arraySum <= 18
					   ||
					   courseTemp == 1 && arraySum >= 19)
					{
						sumYard += Utility.FindYardTable().GetYard( courseTemp, HoleNum(item.SceneName) );
					}
				}
			}

			// The average wind that follows is taken from the first entry of holeInfo for the
			// chosen course and truncated to int.
			display_holeNum_yardNum.SetNum( sumYard);

			//テーブルから風平均取得　単体プレイのみ
			averageWindNum.SetNum( (int)Utility.FindYardTable().CalcSinglePlayAverageWindSpeed(courseTemp, HoleNum(st.holeInfo[0].SceneName)) );
		}
		else
		{
			//テーブルからコース種別を変更
			courseNameText.LoadText((int)st.courseType);
			
			//INOUTかランダムか
			textDisplay.LoadText((int)tourInfo.holeKind);
			
			//テーブルからホール数を変更
			//ラウンド判定
			if(OddEvenFlag
			   &&
			   st.holeInfoRandomSecond.Length != 0)
			{
				// Outside the shared-list case, the whole list is one course, so its full length
				// is the hole count.
				display_holeNum.SetNum( st.holeInfoRandomSecond.Length );
			}
			else
			{
				display_holeNum.SetNum( st.holeInfo.Length );
			}

			//テーブルからPAR数取得　単体プレイのみ
			int sum = 0;
			//コースがエディターだけの特別処理
			CourseSelect.CourseTypes CT = st.courseType;

			// CT keeps the table value so st.courseType can be put back after each sum. Inside the
			// loops a Num value is read as course Zero, switching to One from the hole named
			// "map2_hole001".
			if(OddEvenFlag
			   &&
			   st.holeInfoRandomSecond.Length != 0)
			{
				//エディターだけの特別処理
				if(st.courseType == CourseSelect.CourseTypes.Num)
				{
					//先にエディターを０にしておく
					st.courseType = CourseSelect.CourseTypes.Zero;
				}
				
				foreach (var item in st.holeInfoRandomSecond)
				{
					//エディターだけの特別処理２
					if(CT == CourseSelect.CourseTypes.Num && item.SceneName == "map2_hole001")
					{
						st.courseType = CourseSelect.CourseTypes.One;
					}
					
					sum += Utility.FindParTable().GetHolePar((int)st.courseType, HoleNum(item.SceneName) );
				}
			}
			else
			{
				//エディターだけの特別処理
				if(st.courseType == CourseSelect.CourseTypes.Num)
				{
					//先にエディターを０にしておく
					st.courseType = CourseSelect.CourseTypes.Zero;
				}
				
				foreach (var item in st.holeInfo)
				{
					//エディターだけの特別処理２
					if(CT == CourseSelect.CourseTypes.Num && item.SceneName == "map2_hole001")
					{
						st.courseType = CourseSelect.CourseTypes.One;
					}
					
					sum += Utility.FindParTable().GetHolePar((int)st.courseType, HoleNum(item.SceneName) );
				}
			}

			display_holeNum_parNum.SetNum( sum );
			//エディターだけの特別処理
			st.courseType = CT;

			//テーブルからヤード数取得　単体プレイのみ
			int sumYard = 0;
			//コースがエディターだけの特別処理
			if(OddEvenFlag
			   &&
			   st.holeInfoRandomSecond.Length != 0)
			{
				//エディターだけの特別処理
				if(st.courseType == CourseSelect.CourseTypes.Num)
				{
					//先にエディターを０にしておく
					st.courseType = CourseSelect.CourseTypes.Zero;
				}
				
				foreach (var item in st.holeInfoRandomSecond)
				{
					//エディターだけの特別処理２
					if(CT == CourseSelect.CourseTypes.Num && item.SceneName == "map2_hole001")
					{
						st.courseType = CourseSelect.CourseTypes.One;
					}
					
					sumYard += Utility.FindYardTable().GetYard((int)st.courseType, HoleNum(item.SceneName) );
				}
			}
			else
			{
				//エディターだけの特別処理
				if(st.courseType == CourseSelect.CourseTypes.Num)
				{
					//先にエディターを０にしておく
					st.courseType = CourseSelect.CourseTypes.Zero;
				}
				
				foreach (var item in st.holeInfo)
				{
					//エディターだけの特別処理２
					if(CT == CourseSelect.CourseTypes.Num && item.SceneName == "map2_hole001")
					{
						st.courseType = CourseSelect.CourseTypes.One;
					}
					
					sumYard += Utility.FindYardTable().GetYard((int)st.courseType, HoleNum(item.SceneName) );
				}
			}

			display_holeNum_yardNum.SetNum( sumYard );
			//エディターだけの特別処理
			st.courseType = CT;

			//テーブルから風平均取得　単体プレイのみ
			//エディター
			if(st.courseType == CourseSelect.CourseTypes.Num)
			{
				st.courseType = CourseSelect.CourseTypes.Zero;
			}
			averageWindNum.SetNum( (int)Utility.FindYardTable().CalcSinglePlayAverageWindSpeed((int)st.courseType, HoleNum(st.holeInfo[0].SceneName)) );
			// Restored once more after the wind lookup, so the course type ends as it began.
			st.courseType = CT;
		}

		//最終BEST
		if(Singleton<Game>.Instance.TournamentData.GetBestRank(no) != int.MaxValue)
		{
			// int.MaxValue marks a tournament with no recorded result, which is shown as a dash
			// instead of a number.
			bestRankNum.SetNum( Singleton<Game>.Instance.TournamentData.GetBestRank(no) );
		}
		else
		{
			bestRankNum.SetText("-");
		}

		//最終SCORE
		if(Singleton<Game>.Instance.TournamentData.GetBestScore(no) != int.MaxValue)
		{
			bestScoreNum.SetNum( Singleton<Game>.Instance.TournamentData.GetBestScore(no) );
		}
		else
		{
			bestScoreNum.SetText("-");
		}

		if(Application.isEditor)
		{
			// In the editor the unit follows the system language. On a device, a Java helper's
			// GetLanguage result decides, with 1 meaning yards per second.
			if(Application.systemLanguage == SystemLanguage.English)
				m_WindText.text = "yd/s";
			else
				m_WindText.text = "m/s";
		}
		else
		{
			AndroidJavaObject aj = new AndroidJavaObject("jp.pascal.language.CheckLanguage");
			if(aj != null)
			{
				int lang = aj.Call<int>("GetLanguage");
				if(lang == 1)
					m_WindText.text = "yd/s";
				else
					m_WindText.text = "m/s";
			}
			else
			{
				if(Application.systemLanguage == SystemLanguage.English)
					m_WindText.text = "yd/s";
				else
					m_WindText.text = "m/s";
			}
		}
	}

	/// <summary> 冒頭に「3桁の数字」があることを前提に処理  「100」は対応not </summary>
	int HoleNum(string holeName)
	{
		// Tries 001, 002 and so on up to Golf2Define.HoleNum and returns the first number whose
		// three-digit form appears in the name, as a zero-based index: "map2_hole001" gives 0. A
		// name with no match logs an error and gives 0.
		for (int i = 1; i < Golf2Define.HoleNum + 1; i++)
		{
			if(holeName.IndexOf(i.ToString("D3")) >=0 )
			{
				return i - 1;
			}
		}

		Debug.LogError("Hole情報が検索できませんでした");

		return 0;
	}
}
