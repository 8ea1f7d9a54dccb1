/*
 * Fills a leaderboard list of twenty rows from the weekly or all-time ranking arrays on the Game
 * singleton, picking the array by the parent screen's IsWeeklyRank, and shows the local player's
 * own rank and score in a separate row. updateGUI draws the rows, and on first draw or while a
 * connection is in flight it leaves isUpdatedPlayer false. Update then pulses the player row until
 * NCMBEventManager reports no async connection, and calls updatePlayerGUI. Page buttons scroll a
 * ScrollRect to fixed positions. For a page whose faces are not built yet, they ask the parent to
 * build them and redraw from a coroutine.
 */
using UnityEngine;

/// <summary>
/// スコアランキング表示処理
/// </summary>
public class BestScoreRankingGui : MonoBehaviour
{
	const int MaxRankingPage = 1;
	/// <summary>
	/// Rows per page and the stride into the ranking arrays: entry index = row + mCountPage * 20.
	/// </summary>
	const int MaxRankingNum = 20;
	/// <summary>
	/// resetCurrentPage sets this to 0; rank labels, array lookups and face texture slots all add
	/// an offset derived from it.
	/// </summary>
	int mCountPage = 0;
	/// <summary>
	/// 1-based rank of the local player, or -1 until updatePlayerGUI finds one.
	/// </summary>
	int playerRank = -1;
	/// <summary>
	/// False means the player row is still waiting; Update polls the connection state and fills the
	/// row once.
	/// </summary>
	bool isUpdatedPlayer = true;
	bool playerRankFindflag = false;
	float Position = 1f;
	/// <summary>
	/// Alpha of the waiting player row; with waitAlphaAnimDir false it falls, and with it true it
	/// rises.
	/// </summary>
	float waitAlphaAnim = 1f;
	bool waitAlphaAnimDir = false;
	bool onesFlag = false;
	bool deleteFlg = false;
	/// <summary>
	/// Cursor for the parameterless OrderFaceCreate: the face set to request next.
	/// </summary>
	int faceNum = 0;
	/// <summary>
	/// One flag per page; page 0 counts as loaded from the start, and OnEnable restores this state.
	/// </summary>
	bool[] Loadflag = new bool[]{ true,  false, false, false};
	/// <summary>
	/// ScrollRect.verticalNormalizedPosition for each page index 0–3, where 1 is the top of the
	/// content and 0 the bottom.
	/// </summary>
	float[] pressPosition = new float[]{ 1f, 0.667f, 0.333f, 0.0f};
	int PageNum;

	public UnityEngine.UI.Text[] m_Ranking = new UnityEngine.UI.Text[MaxRankingNum];
	public UnityEngine.UI.Text[] m_PlayerName = new UnityEngine.UI.Text[MaxRankingNum];
	public UnityEngine.UI.Text[] m_Score0 = new UnityEngine.UI.Text[MaxRankingNum];
	public UnityEngine.UI.Text[] m_Score1 = new UnityEngine.UI.Text[MaxRankingNum];
	public UnityEngine.UI.Text[] m_Score2 = new UnityEngine.UI.Text[MaxRankingNum];
	public UnityEngine.UI.Text m_CurrentPageText;
	public UnityEngine.UI.Text m_MaxPageText;
	public UnityEngine.UI.Text m_TopScore;
	public UnityEngine.UI.Text m_MyRanking;
	public UnityEngine.UI.Text m_MyPlayerName;
	public UnityEngine.UI.Text m_MyScore0;
	public UnityEngine.UI.Text m_MyScore1;
	public UnityEngine.UI.Text m_MyScore2;
	/// <summary>
	/// updateGUI uses indices 0–19 for the rows and index MaxRankingNum (20) for the player's own
	/// face, so the assigned array needs at least 21 entries.
	/// </summary>
	public GameObject[] faceObject = new GameObject[6];
	public GameObject[] arrowObject = new GameObject[6];
	public tk2dSprite m_RankingThumbnail;
	/// <summary>
	/// Sprites of the four page buttons; every loop below skips null entries.
	/// </summary>
	public tk2dSprite[] pageButton = new tk2dSprite[4];
	public LeaderboardScreen.SCREEN rankingState;
	/// <summary>
	/// Picks the course variant for best-score values and the numeric suffix of the title text
	/// file.
	/// </summary>
	public int rankingStateNumber;
	public UnityEngine.UI.Text m_TitleName;
	public LeaderboardScreen m_parentObject;
	public UnityEngine.UI.ScrollRect m_scrollRect;
	/// <summary>
	/// While set, enabling and disabling skip the usual reset, so the page and scroll position are
	/// kept; OnEnable clears it.
	/// </summary>
	public bool profileFlag;
	float latestScrollY = 0.0f;

	void Start()
	{
	}

	void OnEnable()
	{
		// Re-enabled with profileFlag set: only the connecting count is lowered by one and the
		// flag is cleared; pages, flags and faces stay as they were.
		if (profileFlag)
		{
			Singleton<NCMBEventManager>.Instance.AddSyncConnectingCount_Load(-1);
			profileFlag = false;
			return;
		}

		// Only page 0 counts as loaded again, so pages 2–4 request their faces on the next press.
		for (int i = 0; i < Loadflag.Length; i++)
		{
			Loadflag[i] = i == 0 ? true : false;
		}
		PageNum = 0;
		// resetCurrentPage already calls updateGUI with isInit true, so the player row is left
		// pending for Update.
		resetCurrentPage();
		int currentPageNum = PageNum;
		// Builds names such as "button_pagenum_01_on" for the current page and
		// "button_pagenum_02_off" for the others.
		for (int i = 0; i < 4; i++)//ページ切り替えボタン更新
		{
			string spriteName = "button_pagenum_";
			spriteName += (i + 1).ToString("00");
			if (i == currentPageNum)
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
		updateGUI();

		playerRankFindflag = false;
		playerRank = -1;
		faceNum = 0;
		onesFlag = false;
		deleteFlg = false;

		Singleton<NCMBEventManager>.Instance.AddSyncConnectingCount_Load(-1);
		// PageNum was just set to 0, so button 01 is shown on and the rest off.
		for (int i = 0; i < 4; i++)//ページ切り替えボタン更新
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
	void OnDisable()
	{
		if (profileFlag) { return; }
		// Returns the list to the top (page 1) for the next opening; profileFlag skips this so the
		// position survives.
		m_scrollRect.verticalNormalizedPosition = 1f;
	}

	void Update()
	{
		// Nothing is updated while the parent is switching between weekly and all-time data.
		if (m_parentObject.IsChangingWeekly) { return; }
		if (!isUpdatedPlayer)
		{
			if (Singleton<NCMBEventManager>.Instance.IsAsyncConnecting() == false)
			{
				isUpdatedPlayer = true;
				updatePlayerGUI();
			}
			else
			{
				// Triangle pulse that depends on frame rate: from 1 the alpha drops 0.2 per frame
				// to 0 in about five frames, then climbs 0.1 per frame back to 1 in about ten.
				if (waitAlphaAnimDir == true)
				{
					waitAlphaAnim += 0.1f;
					if (waitAlphaAnim >= 1.0f)
					{
						waitAlphaAnim = 1.0f;
						waitAlphaAnimDir = false;
					}
				}
				else
				{
					waitAlphaAnim -= 0.2f;
					if (waitAlphaAnim <= 0.0f)
					{
						waitAlphaAnim = 0.0f;
						waitAlphaAnimDir = true;
					}
				}

				// m_MyRanking is used without a null check, while the score labels are optional.
				m_MyRanking.text = "-";
				Color color = m_MyRanking.color;
				color.a = waitAlphaAnim;
				m_MyRanking.color = color;

				if (m_MyScore0)
				{
					m_MyScore0.text = "-";
					Color scorecolor0 = m_MyScore0.color;
					scorecolor0.a = waitAlphaAnim;
					m_MyScore0.color = scorecolor0;
				}

				if (m_MyScore1)
				{
					m_MyScore1.text = "-";
					Color scorecolor1 = m_MyScore1.color;
					scorecolor1.a = waitAlphaAnim;
					m_MyScore1.color = scorecolor1;
				}

				if (m_MyScore2)
				{
					m_MyScore2.text = "-";
					Color scorecolor2 = m_MyScore2.color;
					scorecolor2.a = waitAlphaAnim;
					m_MyScore2.color = scorecolor2;
				}
			}
		}

		// プレイヤーの顔アイコン
		for (int i = 0; i < MaxRankingNum; i++)
		{
			if (m_parentObject.IsWeeklyRank)
			{
				// Re-activates each frame the face of every row whose entry scores above
				// INVALID_SCORE; rows without a valid entry keep the state updateGUI gave them.
				if (Singleton<Game>.Instance.RankingWeeklyPlayer[i + mCountPage * MaxRankingNum].BestScore > RankingParams.INVALID_SCORE)
				{
					if (m_parentObject.CreatingFaceCount > i)
					{
						faceObject[i].SetActive(true);
					}
					else
					{
						faceObject[i].SetActive(true);
					}
				}
			}
			else
			{
				if (Singleton<Game>.Instance.RankingTopPlayer[i + mCountPage * MaxRankingNum].BestScore > RankingParams.INVALID_SCORE)
				{
					if (m_parentObject.CreatingFaceCount > i)
					{
						faceObject[i].SetActive(true);
					}
					else
					{
						faceObject[i].SetActive(true);
					}
				}
			}
		}
		if (onesFlag) { return; }
	}
	/// <summary>
	/// 顔を作成する処理
	/// </summary>
	/// <returns>作成を終了したか</returns>
	public bool OrderFaceCreate()
	{
		// Raises the connecting count and asks the parent to build face set faceNum.
		Singleton<NCMBEventManager>.Instance.AddSyncConnectingCount_Load(1);
		m_parentObject.CreateBestScoreFace(faceNum);
		m_parentObject.UpdatePageFace = false;
		// Face set n belongs to page n-1, so building set n marks that page loaded; set 0 marks no
		// page.
		if (faceNum != 0){ Loadflag[faceNum - 1] = true;}
		// Advances once the parent has built five faces per set so far. For example, faceNum 0
		// with CreatingFaceCount 5 becomes 1; faceNum 1 with a count of 10 becomes 2, which the
		// next lines turn into 4 and report true.
		if (m_parentObject.CreatingFaceCount >= 5 * (faceNum + 1)){ faceNum++;}
		if (faceNum == 2)//1位を分けて読み込む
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
	/// 顔を作成する処理
	/// </summary>
	public void OrderFaceCreate(int num)
	{
		 // Builds face set num directly, with the same set-to-page mapping and without touching
		 // faceNum or the connecting count.
		 m_parentObject.CreateBestScoreFace(num);
		 if (num != 0) { Loadflag[num - 1] = true; }
	}
	/// <summary>
	/// 顔を作成する処理
	/// </summary>
	public void OrderFaceCreateUpdate(int num)
	{
		// A loaded page only needs the buttons and scroll position changed. For example, num 1
		// scrolls to pressPosition[1] = 0.667.
		if (Loadflag[num])
		{
			PageNum = num;
			for (int i = 0; i < 4; i++)//ページ切り替えボタン更新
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
			m_scrollRect.verticalNormalizedPosition = pressPosition[num];
		}
		else
		{
			// The page is marked loaded before its faces finish, so a second press takes the cheap
			// branch. noTouchFilter blocks input until WaitFaceCreateing turns it off.
			m_parentObject.UpdatePageFace = true;
			Singleton<NCMBEventManager>.Instance.AddSyncConnectingCount_Load(1);
			// Requests set num + 1, matching the set-to-page mapping of OrderFaceCreate.
			m_parentObject.CreateBestScoreFace(num + 1);
			Loadflag[num] = true;
			m_parentObject.noTouchFilter.SetActive(true);
			StartCoroutine("WaitFaceCreateing", num);
		}
	}
	/// <summary>
	/// フェイスイメージが読み込まれたら、アイコンを表示する
	/// </summary>
	System.Collections.IEnumerator WaitFaceCreateing(int num)
	{
		// WaitForSeconds(0) still yields at least one frame, so this polls once per frame until
		// loading ends; the extra 0.1 s wait follows.
		while (Singleton<NCMBEventManager>.Instance.LoadFlag)
		{
			yield return new WaitForSeconds(0.0f);
		}
		yield return new WaitForSeconds(0.1f);

		// The parent's DeleteFace runs before the page switch and redraw.
		m_parentObject.DeleteFace();
		m_scrollRect.verticalNormalizedPosition = pressPosition[num];
		PageNum = num;
		for (int i = 0; i < 4; i++)//ページ切り替えボタン更新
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
		// With isInit false, the player row is refilled at once unless a connection is still
		// active.
		updateGUI(false);
		// The filter is removed last, so input stays blocked through the redraw.
		m_parentObject.noTouchFilter.SetActive(false);
	}
	/// <summary>
	/// ページ切り替えの右矢印ボタンが押された処理
	/// </summary>
	void PressRightArrow()
	{
		// Moves one page down. The thresholds sit just above the page positions, so a view resting
		// at 0.667 goes to 0.333, and one at 0.333 goes to 0. PageNum, buttons and face loading
		// are not touched.
		if (m_scrollRect.verticalNormalizedPosition > 0.6671f)
		{
			m_scrollRect.verticalNormalizedPosition = 0.667f;
		}
		else if (m_scrollRect.verticalNormalizedPosition > 0.3331)
		{
			m_scrollRect.verticalNormalizedPosition = 0.333f;
		}
		else
		{
			m_scrollRect.verticalNormalizedPosition = 0f;
		}
	}
	/// <summary>
	/// ページ切り替えの左矢印ボタンが押された処理
	/// </summary>
	void PressLeftArrow()
	{
		// Mirror of PressRightArrow: 0 goes to 0.333, 0.333 goes to 0.667, and 0.667 goes to 1.
		if (m_scrollRect.verticalNormalizedPosition < 0.3329f)
		{
			m_scrollRect.verticalNormalizedPosition = 0.333f;
		}
		else if (m_scrollRect.verticalNormalizedPosition < 0.6669f)
		{
			m_scrollRect.verticalNormalizedPosition = 0.667f;
		}
		else
		{
			m_scrollRect.verticalNormalizedPosition = 1f;
		}
	}

	/// <summary>
	/// Buttons 01–04 map to page indices 0–3 after the decide sound plays.
	/// </summary>
	void PressNum_01()
	{
		Singleton<SoundManager>.Instance.PlaySE("Decide");
		OrderFaceCreateUpdate(0);
	}
	void PressNum_02()
	{
		Singleton<SoundManager>.Instance.PlaySE("Decide");
		OrderFaceCreateUpdate(1);
	}
	void PressNum_03()
	{
		Singleton<SoundManager>.Instance.PlaySE("Decide");
		OrderFaceCreateUpdate(2);
	}
	void PressNum_04()
	{
		Singleton<SoundManager>.Instance.PlaySE("Decide");
		OrderFaceCreateUpdate(3);
	}
	
	System.Collections.IEnumerator WaitUpdateGUI()
	{
		// Polls every 0.1 s while the parent builds face textures, then redraws without isInit.
		while (m_parentObject.isCreatingFaceTexture)
		{
			yield return new WaitForSeconds(0.1f);// 読み込み中は不図示
		}
		updateGUI(false);
	}

	/// <summary>
	/// 表示するページをリセットする処理
	/// </summary>
	public void resetCurrentPage()
	{
		// Returns to the first page and redraws with isInit true.
		mCountPage = 0;
		updateGUI();
	}
	/// <summary>
	/// 表示するページを取得する処理
	/// </summary>
	/// <returns>現在表示してるページ</returns>
	public int CurrentPage()
	{
		return mCountPage;
	}

	/// <summary>
	/// スコアランキングデータを取得する処理
	/// </summary>
	/// <param name="num">ランキング順位</param>
	/// <returns></returns>
	public string GetProfileId(int num)
	{
		// num is the 0-based row on the current page; on page 0, row 3 reads entry 3, which is
		// rank 4.
		if (m_parentObject.IsWeeklyRank)
		{
			return Singleton<Game>.Instance.RankingWeeklyPlayer[num + mCountPage * MaxRankingNum].ProfileId;
		}
		else
		{
			return Singleton<Game>.Instance.RankingTopPlayer[num + mCountPage * MaxRankingNum].ProfileId;
		}
	}
	public void updateGUI(bool isInit = true)
	{
		// With mCountPage 0 and one page, both labels read "1".
		m_CurrentPageText.text = (mCountPage + 1).ToString();
		m_MaxPageText.text = (MaxRankingPage).ToString();

		// geX and geY are the column and row of the next face cell in a grid five cells wide.
		int geX = 0;
		int geY = 0;
		bool isOgY = false;

		for (int i = 0; i < MaxRankingNum; i++)
		{
			// Row 0 reads "1" and row 19 reads "20" on the first page.
			m_Ranking[i].text = (i + 1 + mCountPage * MaxRankingNum).ToString();
		}

		bool IsEventTour = false;
		// Tournament screens for EVENT1 and EVENT7 show BestScore / 100 with two decimals, so
		// 12345 shows as "123.45", and the header becomes "Yard".
		if (rankingState == LeaderboardScreen.SCREEN.TOURNAMENT_SCORE_RANK)
		{
			if (Singleton<NCMBEventManager>.Instance.RankingType == NCMBEventManager.RANKING_TYPE.EVENT1 || Singleton<NCMBEventManager>.Instance.RankingType == NCMBEventManager.RANKING_TYPE.EVENT7)
			{
				IsEventTour = true;
			}
		}

		// プレイヤーの順位、名前、スコアデータを表示する
		for (int i = 0; i < MaxRankingNum; i++)
		{
			RankingParams player;
			if (m_parentObject.IsWeeklyRank)
			{
				player = Singleton<Game>.Instance.RankingWeeklyPlayer[i + mCountPage * MaxRankingNum];
			}
			else
			{
				player = Singleton<Game>.Instance.RankingTopPlayer[i + mCountPage * MaxRankingNum];
			}

			// Entries at or below INVALID_SCORE become blank rows with face and arrow hidden.
			if (player.BestScore > RankingParams.INVALID_SCORE)
			{
				m_PlayerName[i].text = player.PlayerName;
				if (m_Score0[i] != null)
				{
					if (IsEventTour)
					{
						float score = player.BestScore / 100f;
						m_Score0[i].text = score.ToString("F2");
					}
					else if (rankingState == LeaderboardScreen.SCREEN.LONGDRIVE_RANK)
					{
						// Stored in tenths, so 2456 shows as "245.6".
						float score = (player.BestScore * 0.1f);
						m_Score0[i].text = score.ToString("f1");	// 0.1単位
					}
					else
					{
						m_Score0[i].text = player.BestScore.ToString();
					}
				}
				if (m_Score1[i] != null)
				{
					if (rankingState == LeaderboardScreen.SCREEN.WINNING_RANK)
					{
						// Also stored in tenths: 655 shows as "65.5".
						float score = player.GoodPlayPoint * 0.1f;
						m_Score1[i].text = score.ToString("f1");	// 0.1単位
					}
					else
					{
						m_Score1[i].text = player.GoodPlayPoint.ToString();
					}
				}


				// プレイヤーの顔アイコン
				faceObject[i].SetActive(true);
				UnityEngine.UI.RawImage FaceImage = faceObject[i].GetComponent<UnityEngine.UI.RawImage>();
				if (FaceImage)
				{ 
					// Texture slot 0 holds the player's own face (see below), so ranked rows start
					// at slot 1.
					FaceImage.texture = m_parentObject.renderTexture[i + 1 + mCountPage * 5];
					float faceColumn = (float)geX;
					// Shifts the UV by one correctionPos.x per column and down by correctionPos.y
					// per row, starting at one row. geX only advances on valid rows, so blank rows
					// use no cell; the sixth valid face lands at column 0 with a y offset of 2 *
					// correctionPos.y.
					FaceImage.uvRect = new Rect(
						m_parentObject.defaultRectUV.x + m_parentObject.correctionPos.x * faceColumn,
						m_parentObject.defaultRectUV.y - m_parentObject.correctionPos.y * (geY + 1),
						m_parentObject.defaultRectUV.width,
						m_parentObject.defaultRectUV.height
						);
					geX++;
					if (geX % 5 == 0){geX = 0;geY++;isOgY = true;}
				}
				arrowObject[i].SetActive(true);
			}
			else
			{
                m_PlayerName[i].text = string.Empty;
				if (m_Score0[i] != null)
				{
					m_Score0[i].text = string.Empty;
				}
				if (m_Score1[i] != null)
				{
					m_Score1[i].text = string.Empty;
				}
				faceObject[i].SetActive(false);
				arrowObject[i].SetActive(false);
			}
		}
		NCMBEventManager.RANKING_TYPE rankingType = Singleton<NCMBEventManager>.Instance.RankingType;

		// Japanese picks "jp/" and every other language "en/". rankingStateNumber 0 in English
		// loads "Text/en/leaderboards/Best_records_short_01". When the asset is missing, the title
		// keeps its old text.
		string cr = "en/";
		if (LanguageManager.Instance.inLanguage == SystemLanguage.Japanese){cr = "jp/";}
		string FilePath = "Text/"+cr;
		FilePath +="leaderboards/Best_records_short_0";

		string str = (rankingStateNumber + 1).ToString();

		FilePath += str;
		Object me = Resources.Load(FilePath);
		TextAsset textasset = me as TextAsset;
		if (m_TitleName != null && textasset != null)
		{
			m_TitleName.text = textasset.text;
		}

		if (m_TopScore != null)
		{
            if (IsEventTour)
			{
				m_TopScore.text = "Yard";
			}
			else
			{
				m_TopScore.text = "Score";
			}
		}		
		
		// The player's own row is cleared here and filled either below or later from Update.
		m_MyPlayerName.text = Singleton<Game>.Instance.PlayerData.Name;
		m_MyRanking.text = string.Empty;
		if (m_MyScore0){ m_MyScore0.text = string.Empty; }
		if (m_MyScore1){ m_MyScore1.text = string.Empty; }
		if (m_MyScore2){ m_MyScore2.text = string.Empty; }

		UnityEngine.UI.RawImage PFaceImage = faceObject[MaxRankingNum].GetComponent<UnityEngine.UI.RawImage>();
		if (PFaceImage)
		{ 
			PFaceImage.texture = m_parentObject.renderTexture[0];
			PFaceImage.uvRect = m_parentObject.defaultRectUV;
		}
		faceObject[MaxRankingNum].SetActive(true);
		// On first draw or during a connection the row stays pending, and Update fills it once
		// NCMBEventManager is idle.
		if (Singleton<NCMBEventManager>.Instance.IsAsyncConnecting() || isInit)
		{
			isUpdatedPlayer = false;
        }
		else
		{
			isUpdatedPlayer = true;
			updatePlayerGUI();
		}
	}
	void updatePlayerGUI()
	{
		// Resets the search result and restores full alpha after the waiting pulse.
		playerRank = -1;
		Color color = m_MyRanking.color;
		color.a = 1.0f;
		m_MyRanking.color = color;

		if (m_MyScore0)
		{
			Color scorecolor0 = m_MyScore0.color;
			scorecolor0.a = 1.0f;
			m_MyScore0.color = scorecolor0;
		}

		if (m_MyScore1)
		{
			Color scorecolor1 = m_MyScore1.color;
			scorecolor1.a = 1.0f;
			m_MyScore1.color = scorecolor1;
		}

		if (m_MyScore2)
		{
			Color scorecolor2 = m_MyScore2.color;
			scorecolor2.a = 1.0f;
			m_MyScore2.color = scorecolor2;
		}		

		// All-time win percentage, e.g. 7 wins in 20 games gives 35; zero games leaves 0.
		float Ratio = 0.0f;
		if (Singleton<Game>.Instance.MatchPlayData.WhatGame != 0)
		{
			Ratio = (float)Singleton<Game>.Instance.MatchPlayData.WhatWins / (float)Singleton<Game>.Instance.MatchPlayData.WhatGame * 100.0f;
		}
		// First score column for the player, chosen by screen. Long drive is scaled to tenths as
		// an int, so 245.63 becomes 2456. Screens not listed get 0.
		float getScore = (rankingState == LeaderboardScreen.SCREEN.BESTSCORE_RANK && rankingStateNumber == 0) ? Singleton<Game>.Instance.PerformanceData.BestScoreCourse0In :
						 (rankingState == LeaderboardScreen.SCREEN.BESTSCORE_RANK && rankingStateNumber == 1) ? Singleton<Game>.Instance.PerformanceData.BestScoreCourse0Out :
						 (rankingState == LeaderboardScreen.SCREEN.BESTSCORE_RANK && rankingStateNumber == 2) ? Singleton<Game>.Instance.PerformanceData.BestScoreCourse1In :
						 (rankingState == LeaderboardScreen.SCREEN.BESTSCORE_RANK && rankingStateNumber == 3) ? Singleton<Game>.Instance.PerformanceData.BestScoreCourse1Out :
						 (rankingState == LeaderboardScreen.SCREEN.TOTALEAGLE_RANK) ? Singleton<Game>.Instance.PerformanceData.EagleNum :
						 (rankingState == LeaderboardScreen.SCREEN.TOTALHIO_RANK) ? Singleton<Game>.Instance.PerformanceData.HoleInOneNum :
						 (rankingState == LeaderboardScreen.SCREEN.LONGDRIVE_RANK) ? (int)(Singleton<Game>.Instance.PerformanceData.LongDrive*10f) :
						 (rankingState == LeaderboardScreen.SCREEN.WINNING_RANK) ? Singleton<Game>.Instance.MatchPlayData.WhatWins :
						 (rankingState == LeaderboardScreen.SCREEN.CAREER_RANK) ? Singleton<Game>.Instance.CarrierData.GetTrophyPoint() :
						 0;
		// Second column; for the win screen the percentage is kept in tenths, so 35 becomes 350
		// and shows as "35.0".
		float getScore2 = (rankingState == LeaderboardScreen.SCREEN.BESTSCORE_RANK && rankingStateNumber == 0) ? Singleton<Game>.Instance.PerformanceData.BestGoodPointCourse0In :
						  (rankingState == LeaderboardScreen.SCREEN.BESTSCORE_RANK && rankingStateNumber == 1) ? Singleton<Game>.Instance.PerformanceData.BestGoodPointCourse0Out :
						  (rankingState == LeaderboardScreen.SCREEN.BESTSCORE_RANK && rankingStateNumber == 2) ? Singleton<Game>.Instance.PerformanceData.BestGoodPointCourse1In :
						  (rankingState == LeaderboardScreen.SCREEN.BESTSCORE_RANK && rankingStateNumber == 3) ? Singleton<Game>.Instance.PerformanceData.BestGoodPointCourse1Out :
				          (rankingState == LeaderboardScreen.SCREEN.TOTALEAGLE_RANK) ? Singleton<Game>.Instance.PerformanceData.EagleNum :
						  (rankingState == LeaderboardScreen.SCREEN.TOTALHIO_RANK) ? Singleton<Game>.Instance.PerformanceData.HoleInOneNum :
						  (rankingState == LeaderboardScreen.SCREEN.WINNING_RANK) ? (int)(Ratio * 10) :
						  (rankingState == LeaderboardScreen.SCREEN.CAREER_RANK) ? Singleton<Game>.Instance.CarrierData.GetTrophyPoint() :
						  0;

		if (m_parentObject.IsWeeklyRank)
		{
			// dDay is today's slot in a seven-slot ring and wWeek the week count. For example,
			// eDay 15 gives slot 1 of week 2.
			int eDay = Singleton<NCMBEventManager>.Instance.EventCourseDay;		// 日付を取得し
			int dDay = Singleton<NCMBEventManager>.Instance.EventCourseDay % 7;		// 誤差修正
			int wWeek = Singleton<NCMBEventManager>.Instance.EventCourseDay / 7;	// 正しい相対日を取り出す

			if (rankingState == LeaderboardScreen.SCREEN.LONGDRIVE_RANK)
			{
				int dayNum = 7;
				int myScore = 0;
				for (int i = 0; i < dayNum; i++)
				{
					// Walks back up to seven days; in week 0 it stops before wrapping past day 0,
					// because there are no earlier days.
					if (dDay - i < 0){if (wWeek <= 0)break;}//0日以下の時は
					// Each slot packs week and value: dividing by WeeklyBase gives the week, and
					// the remainder gives the score. AD rebuilds the absolute day as week * 7 +
					// slot and keeps only eDay-6..eDay. With eDay 15 and i = 2, slot 6 is kept
					// only if it stores week 1 (day 13), not week 0 (day 6).
					int BD = Singleton<Game>.Instance.PerformanceData.LongDrive_Weekly[(7 + dDay - i) % 7] / SaveData.WeeklyBase;
					int AD = BD * 7 + (7 + dDay - i) % 7;						// 相対日データ[100000日２年0ずつ]+記録データ[dDay↓]＝相対日数
					if (AD >= 0 && AD <= eDay && AD > eDay - 7)	// 相対日が[data]日～[data-7]日かデバッグ
					{ 
						if (Singleton<Game>.Instance.PerformanceData.LongDrive_Weekly[(7 + dDay - i) % 7] % SaveData.WeeklyBase > myScore)
						{ myScore = Singleton<Game>.Instance.PerformanceData.LongDrive_Weekly[(7 + dDay - i) % 7] % SaveData.WeeklyBase; }
					}
				}
				// Long drive uses the best value in the window.
				getScore = myScore;
			}
			else if (rankingState == LeaderboardScreen.SCREEN.WINNING_RANK)//勝率
			{
				int dayNum = 7;
				int myScoreAll = 0;//获取结果值
				int myScoreWin = 0;//获取结果值
				for (int i = 0; i < dayNum; i++)
				{
					if (dDay - i < 0){if (wWeek <= 0)break;}//0日以下の時は

					int BD = Singleton<Game>.Instance.MatchPlayData.WhatGameWeekly[(7 + dDay - i) % 7] / SaveData.WeeklyBase;
					int AD = BD * 7 + (7 + dDay - i) % 7;						// 相対日データ[100000日２年0ずつ]+記録データ[dDay↓]＝相対日数
					if (AD >= 0 && AD <= eDay && AD > eDay - 7)	// 相対日が[data]日～[data-7]日かデバッグ
					{ 
						// Games and wins are summed separately over the same seven-day window, and
						// the ratio is taken afterwards.
						myScoreAll += Singleton<Game>.Instance.MatchPlayData.WhatGameWeekly[(7 + dDay - i) % 7] % SaveData.WeeklyBase;
					}
				}

				for (int i = 0; i < dayNum; i++)
				{
					if (dDay - i < 0){if (wWeek <= 0)break;}//0日以下の時は

					int BD = Singleton<Game>.Instance.MatchPlayData.WhatWinsWeekly[(7 + dDay - i) % 7] / SaveData.WeeklyBase;
					int AD = BD * 7 + (7 + dDay - i) % 7;						// 相対日データ[100000日２年0ずつ]+記録データ[dDay↓]＝相対日数
					if (AD >= 0 && AD <= eDay && AD > eDay - 7)					// 相対日が[data]日～[data-7]日かデバッグ
					{ 
						myScoreWin += Singleton<Game>.Instance.MatchPlayData.WhatWinsWeekly[(7 + dDay - i) % 7] % SaveData.WeeklyBase;
					}
				}

				float myScoreRatio = 0.0f;//比率
				if (myScoreAll > 0)
				{
					myScoreRatio = (float)myScoreWin / (float)myScoreAll * 100f;
				}
				// Wins go in the first column and the ratio in tenths in the second, matching the
				// all-time formatting.
				getScore = myScoreWin;
				getScore2 = (myScoreRatio * 10f);
			}
			else if (rankingState == LeaderboardScreen.SCREEN.CAREER_RANK)
			{
				int dayNum = 7;
				int myScore = 0;
				for (int i = 0; i < dayNum; i++)
				{
					// Sums trophy points for days eDay back to eDay-6, stopping at day 0.
					if (eDay - i < 0){break;}//0日以下の時は
					myScore += Singleton<Game>.Instance.CarrierData.GetTrophyPointWeekly(eDay - i);
				}
				getScore = myScore;
			}
		}

		// Every branch below replaces this text before the method returns.
		m_MyRanking.text = 1234.ToString();

		//プレイヤーの順位決め

		if (m_parentObject.IsWeeklyRank)
		{
			// Linear search for the local ProfileId. Setting i to Length ends the loop both at the
			// first entry scoring -9999 and at a match; the rank is index + 1.
			for (int i = 0; i < Singleton<Game>.Instance.RankingWeeklyPlayer.Length; i++)
			{
				if (Singleton<Game>.Instance.RankingWeeklyPlayer[i].BestScore == -9999)
				{
					i = Singleton<Game>.Instance.RankingWeeklyPlayer.Length;
					continue;
				}
				if (Singleton<Game>.Instance.RankingWeeklyPlayer[i].ProfileId == Singleton<Game>.Instance.NiftyCloudData.ProfileId)
				{
					playerRank = i + 1;
					i = Singleton<Game>.Instance.RankingWeeklyPlayer.Length;
					playerRankFindflag = true;
				}
			}
		}
		else
		{
			for (int i = 0; i < Singleton<Game>.Instance.RankingTopPlayer.Length; i++)
			{
				if (Singleton<Game>.Instance.RankingTopPlayer[i].BestScore == -9999)
				{
					i = Singleton<Game>.Instance.RankingTopPlayer.Length;
					continue;
				}
				if (Singleton<Game>.Instance.RankingTopPlayer[i].ProfileId == Singleton<Game>.Instance.NiftyCloudData.ProfileId)
				{
					playerRank = i + 1;
					i = Singleton<Game>.Instance.RankingTopPlayer.Length;
					playerRankFindflag = true;
				}
			}
		}

		if (m_parentObject.IsWeeklyRank)
		{
			// When the player is not in the loaded list, the rank stored on Game is used instead.
			playerRank = playerRank != -1 ? playerRank : Singleton<Game>.Instance.PlayerWeeklyRank;
		}
		else
		{
			playerRank = playerRank != -1 ? playerRank : Singleton<Game>.Instance.PlayerRank;
		}

		UnityEngine.UI.RawImage PFaceImage = faceObject[MaxRankingNum].GetComponent<UnityEngine.UI.RawImage>();
		if (PFaceImage)
		{ 
			PFaceImage.texture = m_parentObject.renderTexture[0];
			PFaceImage.uvRect = m_parentObject.defaultRectUV;
		}
		faceObject[MaxRankingNum].SetActive(true);

		//スコアランキングのプレイヤー順位、名前、スコアを表示する
		if (Singleton<NCMBEventManager>.Instance.RankingType <= NCMBEventManager.RANKING_TYPE.BEST)
		{
			// Both branches format the scores the same way; only the rank text differs.
			if (playerRank != -1)
			{
				m_MyRanking.text = playerRank.ToString();
				
				if (rankingState == LeaderboardScreen.SCREEN.LONGDRIVE_RANK)
				{
					float score = (getScore * 0.1f);
					m_MyScore0.text = score.ToString("f1");		// 0.1単位
				}
				else if (rankingState == LeaderboardScreen.SCREEN.BESTSCORE_RANK && getScore == 999f)
				{ 
					m_MyScore0.text = "-"; // ダミーデータ
				}else{
					m_MyScore0.text = getScore.ToString();
				}
				if (m_MyScore1)
				{
					if (rankingState == LeaderboardScreen.SCREEN.WINNING_RANK)
					{ 
						float score = getScore2 * 0.1f;
						m_MyScore1.text = score.ToString("f1");		// 0.1単位
					}else{
						m_MyScore1.text = getScore2.ToString();
					}
				}
			}
			else
			{
				m_MyRanking.text = "-";

				if (rankingState == LeaderboardScreen.SCREEN.LONGDRIVE_RANK)
				{
					float score = (getScore * 0.1f);
					m_MyScore0.text = score.ToString("f1");		// 0.1単位
				}
				else if (rankingState == LeaderboardScreen.SCREEN.BESTSCORE_RANK && getScore == 999f)
				{ 
					m_MyScore0.text = "-"; // ダミーデータ
				}else{
					m_MyScore0.text = getScore.ToString();
				}
				if (m_MyScore1)
				{
					if (rankingState == LeaderboardScreen.SCREEN.WINNING_RANK)
					{ 
						float score = getScore2 * 0.1f;
						m_MyScore1.text = score.ToString("f1");		// 0.1単位
					}else{
						m_MyScore1.text = getScore2.ToString();
					}
				}
			}
		}
		else
		{
			m_MyRanking.text = "-";
			if (m_MyScore0 != null)
			{
				m_MyScore0.text = "-";
			}
			if (m_MyScore1 != null)
			{
				m_MyScore1.text = "-";
			}
		}
	}
}
