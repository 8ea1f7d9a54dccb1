/*
 * Fills a tournament leaderboard panel from the shared ranking list, twenty rows a page, with each
 * row's rank, name, scores and a face cut out of a render texture owned by the parent
 * LeaderboardScreen, plus one extra row for the local player. Enabling the panel resets the load
 * flags and page and redraws. The page buttons either jump the scroll view to a face batch already
 * built, or ask the parent to build the next batch and wait in a coroutine until the event manager
 * stops loading. The local player's row is only filled once no async connection is running; until
 * then Update blinks placeholder dashes.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class TournamentRankingGUI : MonoBehaviour
{
	
	float latestScrollY ;
	
	/// <summary>
	/// With only one ranking page, the arrow handlers always leave mCurrentPage at 0, so every row
	/// index below equals its slot i.
	/// </summary>
	private const int MaxRankingPage = 1;
	private const int MaxRankingNum  = 20;
	private int mCurrentPage;

	//operate these text
	public int cupNum;
	public Text m_CurrentPageText;
	public Text m_MaxPageText;
	public Text m_TopScore;
	public Text m_MyRanking;
	public Text m_MyPlayerName;
	public Text m_MyScore0;		//score & yard/trophy
	public Text m_MyScore1;		//gp
	public Text m_MyScore2;		//trophy
	/// <summary>
	/// Rows are indexed 0..MaxRankingNum-1. The arrays sized here can be replaced by whatever is
	/// assigned in the inspector.
	/// </summary>
	public Text[] m_Ranking = new Text[MaxRankingNum];	
	public Text[] m_PlayerName = new Text[MaxRankingNum];
	public Text[] m_Score0 = new Text[MaxRankingNum];
	public Text[] m_Score1 = new Text[MaxRankingNum];
	public Text[] m_Score2 = new Text[MaxRankingNum];
	public tk2dSprite m_TournamentThumbnail;
	public Text m_TitleName;
	
	//Hole
	public GameObject[] faceObject = new GameObject[6];
	//ArrowSprite
	public GameObject[] arrowObject = new GameObject[6];
	
	/// <summary>
	/// Owns the face render textures, their UV layout, the face-building calls and the
	/// touch-blocking filter used while faces are built.
	/// </summary>
	public LeaderboardScreen m_parentObject;
	public tk2dSprite[] pageButton = new tk2dSprite[4];
	
	public ScrollRect m_scrollRect;
	
	public bool profileFlag;
	
	/// <summary>
	/// One flag per page button; entry 0 starts true because the first face batch is requested as
	/// part of opening the screen.
	/// </summary>
	bool[] Loadflag = new bool[]{true,false,false,false};
	/// <summary>
	/// Normalized scroll positions for page buttons 1 to 4: 1 is the top of the list and 0 the
	/// bottom.
	/// </summary>
	float[] pressPosition = new float[]{1.000f,0.667f,0.333f,0.000f};
	
	//GetFace
	int faceNum = 1;
	/// <summary>
	/// Set once OrderFaceCreate() has advanced its batch counter to 2.
	/// </summary>
	bool onesFlag;
	bool deleteFlg;
	
	/// <summary>
	/// -1 means the local player was not found in the loaded ranking list.
	/// </summary>
	int playerRank = -1;
	/// <summary>
	/// False while the local player's row still has to be filled; Update keeps checking until the
	/// connection is idle.
	/// </summary>
	bool isUpdatedPlayer = true;
	bool playerRankFindflag = false;

	/// <summary>
	/// Alpha and direction of the placeholder blink used while waiting for the connection.
	/// </summary>
	float waitAlphaAnim = 1.0f;
	bool waitAlphaAnimDir = false;
	
	int PageNum=0;

	//TrophyRanking
	public bool trophyRankFlag = false;
	
	/// <summary>
	/// Builds face batch num through the parent and marks the page before it as loaded, e.g. num 2
	/// sets Loadflag[1]; num 0 marks nothing.
	/// </summary>
	public void OrderFaceCreate(int num)
	{
		m_parentObject.CreateBestScoreFace(num);
		if(num != 0)
		{
			Loadflag[num-1] = true;
		}
	}
	
	/// <summary>
	/// Page button handler: num is the 0-based button index. An already loaded page only
	/// re-highlights the buttons and scrolls to pressPosition[num]; e.g. num 2 lights
	/// "button_pagenum_03_on" and scrolls to 0.333.
	/// </summary>
	public void OrderFaceCreateUpdate(int num)
	{
		if(Loadflag[num])
		{
			PageNum = num;
 
				//set button sprite
			for (int i = 0; i < 4; ++i)
			{
				// (i + 1).ToString("00") gives "01".."04", so each button gets a name like
				// "button_pagenum_02_off".
				string spriteName = "button_pagenum_";
				spriteName += (i + 1).ToString("00");
				if (i == num)
				{
					spriteName += "_on";
				}
				else
				{
					spriteName += "_off";
				}
				
				if (pageButton[i] != null)
				{
					pageButton[i].SetSprite(spriteName);
				}
				
			}
			
			m_scrollRect.verticalNormalizedPosition = pressPosition[num];
		}
		else
		{
			// Not loaded yet: builds batch num+1 and marks the page loaded before the work
			// finishes, so a second press on it takes the scroll-only branch.
			m_parentObject.UpdatePageFace = true;
			Singleton<NCMBEventManager>.Instance.AddSyncConnectingCount_Load(1);
			m_parentObject.CreateBestScoreFace(num+1);
			Loadflag[num] = true;
			
			// Blocks touches until WaitFaceCreateing hides the filter again.
			m_parentObject.noTouchFilter.SetActive(true);
			StartCoroutine("WaitFaceCreateing",num);
		}
	}
	
	 /// <summary>
	 /// Polls each frame until the event manager's LoadFlag clears, then waits 0.1 s before
	 /// deleting the parent's temporary face, scrolling, relighting the buttons and redrawing the
	 /// rows.
	 /// </summary>
	 IEnumerator WaitFaceCreateing(int num)
	{
		while(Singleton<NCMBEventManager>.Instance.LoadFlag)
		{
			yield return new WaitForSeconds(0.0f);
		}
		
		//Display待ちフレーム待つ
		Singleton<NCMBEventManager>.Instance.AddSyncConnectingCount_Load(1);
		yield return new WaitForSeconds(0.1f);
		
		m_parentObject.DeleteFace();
		 m_scrollRect.verticalNormalizedPosition = pressPosition[num];
		PageNum = num;
		
		//set button sprite
		for (int i = 0; i < 4; ++i)
		{
			string spriteName = "button_pagenum_";
			spriteName += (i + 1).ToString("00");
			if (i == num)
			{
				spriteName += "_on";
			}
			else
			{
				spriteName += "_off";
			}
			
			if (pageButton[i] != null)
			{
				pageButton[i].SetSprite(spriteName);
			}
		}
		
		// isInit false lets updateGUI fill the local player's row immediately when no connection
		// is running.
		updateGUI(false);
		Singleton<NCMBEventManager>.Instance.AddSyncConnectingCount_Load(-1);
		// Ends the touch block that OrderFaceCreateUpdate started.
		m_parentObject.noTouchFilter.SetActive(false);
	}
	
	/// <summary>
	/// Resets the panel each time it is shown, unless profileFlag marks a return from the profile
	/// view; in that case the flag is consumed and the current page and scroll position are kept.
	/// </summary>
	void OnEnable()
	{
		if (profileFlag)
		{
			profileFlag = false;
			return;
		}
		
		// Only page 1 counts as loaded; the other three must be rebuilt.
		for(int i=0;i<Loadflag.Length;i++)
		{
			if(i == 0)Loadflag[i] = true;
			else Loadflag[i] = false;
		}
		
		playerRankFindflag = false;
		// Sets the page to 0 and draws the rows once through updateGUI().
		resetCurrentPage();
		
		//set button sprite
		int startIndex = PageNum;
		// Lights the button for the page last shown; the loop at the end of this method then
		// lights button 1 in its place.
		for (int i = 0; i < 4; ++i)
		{
			string spriteName = "button_pagenum_";
			spriteName += (i + 1).ToString("00");
			if (i == startIndex)
			{
				spriteName += "_on";
			}
			else
			{
				spriteName += "_off";
			}
			
			if (pageButton[i] != null)
			{
				pageButton[i].SetSprite(spriteName);
			}
		}
		updateGUI ();
		
		faceNum = 1;
		m_scrollRect.vertical = false;
		deleteFlg = false;
		onesFlag = false;
		
		// Lowers the event manager's connecting count by one when the panel opens.
		Singleton<NCMBEventManager>.Instance.AddSyncConnectingCount_Load(-1);
		
		//Pagebutton
		for (int i = 0; i < 4; ++i)
		{
			string spriteName = "button_pagenum_";
			spriteName += (i + 1).ToString("00");
			if (i == 0)
			{
				spriteName += "_on";
			}
			else
			{
				spriteName += "_off";
			}
			
			if (pageButton[i] != null)
			{
				pageButton[i].SetSprite(spriteName);
			}
		}
		
	}
	
	/// <summary>
	/// Leaves scroll and trophy mode alone when hiding for the profile view, so OnEnable can skip
	/// its reset and resume the same view.
	/// </summary>
	void OnDisable()
	{
		if (profileFlag)
		{
			return;
		}
		
		m_scrollRect.verticalNormalizedPosition = 1.0f;
		trophyRankFlag = false;
	}
	
	void Start ()
	{
	}
	
	/// <summary>
	/// Redraws all visible rows. With isInit true, or while a connection is running, the local
	/// player's row is left blank and Update fills it later.
	/// </summary>
	public void updateGUI (bool isInit = true)
	{
		// Builds a name like "tour_thum_03_jp" for cupNum 3; the "{0, 0}" format adds no padding
		// and PadLeft makes the number two digits.
		m_TournamentThumbnail.SetSprite("tour_thum_" + string.Format("{0, 0}", cupNum).PadLeft(2, '0') + "_jp");

		m_CurrentPageText.text 	= (mCurrentPage+1).ToString();
		m_MaxPageText.text 		= MaxRankingPage.ToString();
		
		int faceCnt = 0;
		int correCnt = 0;
		
		// ランクの数値（何位）
		for (int i = 0; i < MaxRankingNum; ++i) 
		{
			// Rank labels count on from earlier pages: with 20 rows, slot 0 of page 1 would read
			// 21.
			m_Ranking[i].text   = (i + 1 + (mCurrentPage * MaxRankingNum)).ToString();
		}
		
		//イベント１,7だけ表示仕方変える
		bool eventyard = false;
		// EVENT1 and EVENT7 keep their score in hundredths of a yard, shown as a decimal distance.
		if(Singleton<NCMBEventManager>.Instance.RankingType == NCMBEventManager.RANKING_TYPE.EVENT1 
		|| Singleton<NCMBEventManager>.Instance.RankingType == NCMBEventManager.RANKING_TYPE.EVENT7)
		{
			eventyard = true;
		}
		// プレイヤーのデータ
		for (int i = 0; i < MaxRankingNum; ++i) 
		{
			// Rows whose BestScore is not above -9999 are shown empty, and their face and arrow
			// are hidden.
			if(Singleton<Game>.Instance.RankingTopPlayer[i+(mCurrentPage*MaxRankingNum)].BestScore > -9999)
			{
				if(Singleton<Game>.Instance.RankingTopPlayer[i+(mCurrentPage*MaxRankingNum)].NpcId >= 0)
				{
					// Rows with an NpcId of 0 or more take a localized NPC name instead of a
					// stored player name.
					m_PlayerName[i].text = AutoTextSetter.GetLocalizationText("Character/career_npc", Singleton<Game>.Instance.RankingTopPlayer[i+(mCurrentPage*MaxRankingNum)].NpcId, NpcDataTable.CareerNpcNum);
				}
				else
				{
					m_PlayerName[i].text = Singleton<Game>.Instance.RankingTopPlayer[i+(mCurrentPage*MaxRankingNum)].PlayerName;
				}
				
				if ( m_Score0[i] != null)
				{
					if(eventyard && !trophyRankFlag)
					{
						// Yard display in hundredths: a BestScore of 25734 is shown as "257.34".
						// Trophy mode shows the raw value.
						float yard = Singleton<Game>.Instance.RankingTopPlayer[i+(mCurrentPage*MaxRankingNum)].BestScore / 100.000f;
						m_Score0[i].text = yard.ToString("F2");
					}
					else
						m_Score0[i].text    = Singleton<Game>.Instance.RankingTopPlayer[i+(mCurrentPage*MaxRankingNum)].BestScore.ToString();
				}
				if ( m_Score1[i] != null)
					m_Score1[i].text    = Singleton<Game>.Instance.RankingTopPlayer[i+(mCurrentPage*MaxRankingNum)].GoodPlayPoint.ToString();
				if ( m_Score2[i] != null)
					m_Score2[i].text    = Singleton<Game>.Instance.RankingTopPlayer[i+(mCurrentPage*MaxRankingNum)].Yard.ToString();
				
				//start
				faceObject[i].SetActive(true);
				
				RawImage holeImage = faceObject[i].GetComponent<RawImage> ();
				if (holeImage) 
				{	
					// Texture index 0 holds the local player's face, so ranked faces start at
					// index 1 and each page moves on by 5 textures.
					holeImage.texture = m_parentObject.renderTexture[(mCurrentPage*5)+i+1];
					float faceColumn = faceCnt;
					// Faces lie in a grid of five columns. faceCnt picks the column, shifting x by
					// correctionPos.x each; correCnt picks the row, shifting y down by
					// correctionPos.y times (row+1). The sixth face goes back to column 0 on the
					// second row.
					holeImage.uvRect = new Rect(
						m_parentObject.defaultRectUV.x+(m_parentObject.correctionPos.x*faceColumn),
						m_parentObject.defaultRectUV.y-(m_parentObject.correctionPos.y*(correCnt+1))
					, m_parentObject.defaultRectUV.width, m_parentObject.defaultRectUV.height);
					
					// faceCnt only advances when a RawImage exists, so rows without one do not use
					// up a grid cell.
					faceCnt++;
					if(faceCnt % 5 == 0)
					{
						faceCnt = 0;
						correCnt++;
					}
				}
				arrowObject[i].SetActive(true);
			}
			else
			{
				m_PlayerName[i].text = string.Empty;
				if ( m_Score0[i] != null)
					m_Score0[i].text    = string.Empty;
				if ( m_Score1[i] != null)
				m_Score1[i].text    = string.Empty;
				if ( m_Score2[i] != null)
					m_Score2[i].text    = string.Empty;
				
				
				faceObject[i].SetActive(false);
				arrowObject[i].SetActive(false);
			}
		}
		
		NCMBEventManager.RANKING_TYPE type = Singleton<NCMBEventManager>.Instance.RankingType;
		string lang = "en"+"/";
		
		if ( LanguageManager.Instance.inLanguage == SystemLanguage.Japanese )
		{
			lang = "jp"+"/";
		}
		
		string path = "Text/"+lang ;
		
		// Tournament types 0..11 load "Text/<lang>/tournament/name_<type>". Higher types load the
		// leaderboard title, e.g. type 13 gives "leaderboards/Best_records_short_02".
		if((int)type <= 11)
		{
			path += "tournament/name_";
			path += ((int)type).ToString();
		}
		else
		{
			path += "leaderboards/Best_records_short_0";
			path += (1+(int)type-12).ToString();
		}
			
		TextAsset titleAsset =
		Resources.Load(path) as TextAsset;
		
		if ( m_TitleName != null )
				m_TitleName.text   = titleAsset.text;
		
		if ( m_TopScore != null )
		{
			if(eventyard)
				m_TopScore.text = "Yard";
			else
				m_TopScore.text = "Score";
		}
		
		m_MyPlayerName.text  = Singleton<Game>.Instance.PlayerData.Name;
		
		
		m_MyRanking.text   = string.Empty;
		if(m_MyScore0)
			m_MyScore0.text    = string.Empty;
		if(m_MyScore1)
			m_MyScore1.text    = string.Empty;
		if(m_MyScore2)
			m_MyScore2.text    = string.Empty;
		
		
		// The slot just past the last ranking row is the local player's face, drawn from texture 0
		// with the default UV rectangle.
		RawImage myimage = faceObject[MaxRankingNum].GetComponent<RawImage> ();
		if (myimage)
		{
			myimage.texture = m_parentObject.renderTexture[0];
			myimage.uvRect = m_parentObject.defaultRectUV;
		}
		
		faceObject[MaxRankingNum].SetActive(true);

		// If a connection is running, the local row is deferred to Update, which redraws it once
		// the connection is idle.
		if(Singleton<NCMBEventManager>.Instance.IsAsyncConnecting() || isInit == true)
		{
			isUpdatedPlayer = false;
		}
		else
		{
			isUpdatedPlayer = true;
			updatePlayerGUI();
		}
	}

	/// <summary>
	/// Fills the local player's rank and score row. Full alpha is restored first, because the
	/// waiting blink may have left the labels faded.
	/// </summary>
	void updatePlayerGUI()
	{
		// playerRank is reset on every call. Once playerRankFindflag is set the list search is
		// skipped, so later calls fall back to Game.PlayerRank.
		playerRank = -1;
		bool eventyard = false;
		if(Singleton<NCMBEventManager>.Instance.RankingType == NCMBEventManager.RANKING_TYPE.EVENT1 
		|| Singleton<NCMBEventManager>.Instance.RankingType == NCMBEventManager.RANKING_TYPE.EVENT7)
		{
			eventyard = true;
		}

		NCMBEventManager.RANKING_TYPE type = Singleton<NCMBEventManager>.Instance.RankingType;
		m_MyRanking.color = new Color(m_MyRanking.color.r, m_MyRanking.color.g, m_MyRanking.color.b, 1.0f);
		if(m_MyScore0)
			m_MyScore0.color = new Color(m_MyScore0.color.r, m_MyScore0.color.g, m_MyScore0.color.b, 1.0f);
		if(m_MyScore1)
			m_MyScore1.color = new Color(m_MyScore1.color.r, m_MyScore1.color.g, m_MyScore1.color.b, 1.0f);
		if(m_MyScore2)
			m_MyScore2.color = new Color(m_MyScore2.color.r, m_MyScore2.color.g, m_MyScore2.color.b, 1.0f);
		
		// Every branch below overwrites this text.
		m_MyRanking.text   = 1234.ToString();
		if(!playerRankFindflag)
		{
			// Linear search for the local ProfileId. It stops at the first empty (-9999) entry,
			// and setting i to Length ends the loop; a match at index 4 gives rank 5.
			for(int i=0; i<Singleton<Game>.Instance.RankingTopPlayer.Length; i++)
			{
				if(Singleton<Game>.Instance.RankingTopPlayer[i].BestScore == -9999)
				{
					i = Singleton<Game>.Instance.RankingTopPlayer.Length;
				}
				else if(Singleton<Game>.Instance.RankingTopPlayer[i].ProfileId == Singleton<Game>.Instance.NiftyCloudData.ProfileId)
				{
					playerRank = i + 1;
					i = Singleton<Game>.Instance.RankingTopPlayer.Length;
					playerRankFindflag = true;
				}
			}
		}
		if(playerRank == -1)
		{
			playerRank = Singleton<Game>.Instance.PlayerRank;
		}
		
		uint gold = 0, silver = 0, bronze = 0;
		// In trophy mode the three score columns become gold, silver and bronze totals summed over
		// tournament indices 0 to 11.
		if(trophyRankFlag)
		{
			for (int i = 0; i < 12; ++i)
			{
				gold += (uint)Singleton<Game>.Instance.TournamentData.getGoldTrophyNum(i);
				silver += (uint)Singleton<Game>.Instance.TournamentData.getSilverTrophyNum(i);
				bronze += (uint)Singleton<Game>.Instance.TournamentData.getBronzeTrophyNum(i);
			}
		}
		
		//更新
		if((int)type <= 11)
		{
			// A PlayerRank of -1 means no stored result, so every column shows "-".
			if(Singleton<Game>.Instance.PlayerRank != -1)
			{
				m_MyRanking.text   = Singleton<Game>.Instance.PlayerRank.ToString();
				
				if(eventyard && !trophyRankFlag)
				{
					float yard = Singleton<Game>.Instance.CommunicationData.TournamentScore[(int)type] / 100.000f;
					m_MyScore0.text = yard.ToString("F2");
				}
				else if(trophyRankFlag)
				{
					m_MyScore0.text = gold.ToString();
				}
				else
					m_MyScore0.text   = Singleton<Game>.Instance.CommunicationData.TournamentScore[(int)type].ToString();

				if (m_MyScore1 != null)
				{
					if(trophyRankFlag)
					{
						m_MyScore1.text = silver.ToString();
					}
					else
					{
						m_MyScore1.text = Singleton<Game>.Instance.CommunicationData.GoodPoint[(int)type].ToString();
					}
				}
				if (m_MyScore2 != null)
				{
					m_MyScore2.text   = bronze.ToString();
				}
			}
			else
			{
				m_MyRanking.text   = "-";
				m_MyScore0.text    = "-";
				if (m_MyScore1 != null)
					m_MyScore1.text    = "-";
				if (m_MyScore2 != null)
					m_MyScore2.text    = "-";
			}	
			//NEWの場合
			if(playerRank != -1)
			{				
				// A rank found in the loaded list takes priority over the stored PlayerRank.
				m_MyRanking.text   = playerRank.ToString();
			}
			else
			{
				m_MyRanking.text   = "-";
			}	
		}
		else
		{
			// Leaderboard types above 11 show no personal row.
			m_MyRanking.text   = "-";
			if (m_MyScore0 != null)
				m_MyScore0.text    = "-";
			if (m_MyScore1 != null)
				m_MyScore1.text    = "-";
			if (m_MyScore2 != null)
				m_MyScore2.text    = "-";
		}
		
	}
	
	/// <summary>
	/// While the local row waits for a connection, blinks its labels as dashes; once the connection
	/// is idle, fills the row through updatePlayerGUI.
	/// </summary>
	void Update()
	{
		//点滅
		if ( m_parentObject.isCreatingFaceTexture && m_scrollRect)
		{
			
		}

		if(!isUpdatedPlayer)
		{
			if(Singleton<NCMBEventManager>.Instance.IsAsyncConnecting())
			{
				if(waitAlphaAnimDir)
				{
					// Alpha falls 0.2 per frame and rises 0.1 per frame, so a blink cycle takes
					// about five frames down and ten frames up, clamped to 0..1.
					waitAlphaAnim += 0.1f;
					if(waitAlphaAnim >= 1.0f)
					{
						waitAlphaAnim = 1.0f;
						waitAlphaAnimDir = false;
					}
				}
				else
				{
					waitAlphaAnim -= 0.2f;
					if(waitAlphaAnim <= 0.0f)
					{
						waitAlphaAnim = 0.0f;
						waitAlphaAnimDir = true;
					}
				}

				m_MyRanking.text = "-";
				Color col = m_MyRanking.color;
				col.a = waitAlphaAnim;
				m_MyRanking.color = col;
				if (m_MyScore0 != null)
				{
					m_MyScore0.text = "-";
					col = m_MyScore0.color;
					col.a = waitAlphaAnim;
					m_MyScore0.color = col;
				}
				if (m_MyScore1 != null)
				{
					m_MyScore1.text = "-";
					col = m_MyScore1.color;
					col.a = waitAlphaAnim;
					m_MyScore1.color = col;
				}
				if (m_MyScore2 != null)
				{
					m_MyScore2.text = "-";
					col = m_MyScore2.color;
					col.a = waitAlphaAnim;
					m_MyScore2.color = col;
				}
			}
			else
			{
				isUpdatedPlayer = true;
				updatePlayerGUI();
			}
		}
		
		if(onesFlag)
		{
			return;
		}
	}
	
	/// <summary>
	/// Requests face batch faceNum and moves to the next batch once the parent has built at least
	/// 5*(faceNum+1) faces, e.g. 10 faces while on batch 1. Reaching batch 2 sets faceNum to 4 and
	/// returns true; every other call returns false.
	/// </summary>
	public bool OrderFaceCreate ()
	{
		// Raises the event manager's connecting count by one on each call.
		Singleton<NCMBEventManager>.Instance.AddSyncConnectingCount_Load(1);

		m_parentObject.CreateBestScoreFace(faceNum);
		if(m_parentObject.CreatingFaceCount >= 5 * (faceNum+1))
		{
			faceNum++;
		}
		if(faceNum == 2)
		{
			onesFlag = true;
			faceNum = 4;
		}
		else
		{
			onesFlag = false;
		}
		
		return onesFlag;
	}
	
	/// <summary>
	/// Wraps forward to page 0, builds that page's faces, then redraws once face creation has
	/// finished.
	/// </summary>
	void PressRightArrow ()
	{
		mCurrentPage++;
		if ( mCurrentPage >= MaxRankingPage ) {
			mCurrentPage = 0;
		}
		m_parentObject.CreateBestScoreFace(mCurrentPage);
		StartCoroutine("WaitUpdateGUI");
	}
	
	/// <summary>
	/// Clamps at page 0 instead of wrapping.
	/// </summary>
	void PressLeftArrow ()
	{
		mCurrentPage--;
		
		if ( mCurrentPage < 0 ) {
			mCurrentPage = 0;
		}
		m_parentObject.CreateBestScoreFace(mCurrentPage);
		StartCoroutine("WaitUpdateGUI");
	}
	
	void PressNum_01 ()
	{
		Singleton<SoundManager>.Instance.PlaySE("Decide");
		OrderFaceCreateUpdate(0);
	}
	
	void PressNum_02 ()
	{
		Singleton<SoundManager>.Instance.PlaySE("Decide");
		OrderFaceCreateUpdate(1);
	}
	
	void PressNum_03 ()
	{
		Singleton<SoundManager>.Instance.PlaySE("Decide");
		OrderFaceCreateUpdate(2);
	}
	
	void PressNum_04 ()
	{
		Singleton<SoundManager>.Instance.PlaySE("Decide");
		OrderFaceCreateUpdate(3);
	}
	
	/// <summary>
	/// Polls every 0.1 s until the parent finishes building face textures, then redraws with the
	/// local row filled if no connection is running.
	/// </summary>
	IEnumerator WaitUpdateGUI ()
	{	
		while ( m_parentObject.isCreatingFaceTexture )
			yield return new WaitForSeconds(0.1f);
		
		updateGUI(false);
	}
	
	/// <summary>
	/// Called by OnEnable; draws the rows for page 0 and leaves the local row to Update.
	/// </summary>
	public void resetCurrentPage()
	{
		mCurrentPage = 0;
		
		updateGUI();
	}
	public int CurrentPage()
	{
		return mCurrentPage;
	}
}
