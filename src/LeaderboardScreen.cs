/*
 * Awake wires tk2dButton events for the tabs, courses, tournament thumbnails and row arrows. Every
 * change of view goes through ShowRanking, which hides every list, requests the matching data from
 * NCMBEventManager, waits until no connection is in progress and then shows the list. shownList
 * stores the visible list for the weekly toggle, the profile lookups and the profile back button.
 * A row press resolves a profile id, fetches the profile if needed and opens UserInfoScreen.
 * CreateFace advances CreatingFaceCount by one per frame up to the end of a page.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// リーダーボード画面。ランキングの各タブ（SCREEN）を持ち、上位プレイヤーの顔アイコンを
/// 5人ずつ renderTexture に作る（renderTexture[0] は自分、以降は順位順）。
/// タブ・コース・大会・週間の切り替えはランキングをサーバーから読んでから表示し、
/// 行（arrowObject のボタン）を押すとそのプレイヤーのプロフィールを UserInfoScreen に出す。
/// </summary>
public class LeaderboardScreen : MonoBehaviour
{
	public enum SCREEN
	{
		BESTSCORE_RANK,
		TOURNAMENT_SCORE_RANK,
		CAREER_RANK,
		WINNING_RANK,
		LONGDRIVE_RANK,
		TOTALEAGLE_RANK,
		TOTALHIO_RANK,
	}

	const int FacePerPage = 5;

	[SerializeField]
	private GameObject[] screenObjects;			// SCREEN 順のタブ
	[SerializeField]
	private GameObject[] tabButtons;			// SCREEN 順のタブボタン
	[SerializeField]
	private GameObject[] courseButtons;			// ベストスコアのコース（rankingStateNumber 順）
	[SerializeField]
	private TournamentRankingGUI tournamentRanking;	// 大会のトロフィーを押した時のランキング
	[SerializeField]
	private UserInfoScreen userInfoScreen;
	[SerializeField]
	private MainMenuManager mainMenuManager;
	public RenderTexture[] renderTexture;
	public Rect defaultRectUV = new Rect(0f, 0f, 1f, 1f);
	public Vector2 correctionPos;				// 顔テクスチャ内の1人分のずれ
	public GameObject noTouchFilter;

	public bool isCreatingFaceTexture { get; private set; }
	public int CreatingFaceCount { get; private set; }
	public bool UpdatePageFace { get; set; }
	public bool IsWeeklyRank { get; private set; }
	public bool IsChangingWeekly { get; private set; }

	GameObject shownList;		// 表示中のランキング（プロフィールから戻る先）

	void Awake()
	{
		Listen(tabButtons, OnTabButtonPressed);
		Listen(courseButtons, OnCourseButtonPressed);
		// Thumbnails are tk2dSprite components and are turned into their GameObjects for Listen; a
		// thumbnail's array position later identifies its cup.
		Listen(Array.ConvertAll(screenObjects[(int)SCREEN.TOURNAMENT_SCORE_RANK].GetComponent<LeaderboardTrophyGUI>().m_TournamentThumbnail, t => t.gameObject), OnTournamentButtonPressed);
		foreach (BestScoreRankingGui gui in GetComponentsInChildren<BestScoreRankingGui>(true))
		{
			Listen(gui.arrowObject, OnProfileButtonPressed);
		}
		Listen(tournamentRanking.arrowObject, OnProfileButtonPressed);
	}

	void Listen(GameObject[] buttons, tk2dButton.ButtonHandlerDelegate handler)
	{
		foreach (GameObject button in buttons)
		{
			// Entries that are null or lack a tk2dButton are skipped.
			if (button != null && button.GetComponent<tk2dButton>() != null)
			{
				button.GetComponent<tk2dButton>().ButtonPressedEvent += handler;
			}
		}
	}

	/// <summary>
	/// 画面を開く（最初のタブを表示）
	/// </summary>
	public void IndexOpen(bool open)
	{
		gameObject.SetActive(open);
		if (!open)
		{
			return;
		}
		// Opening always starts on the overall (not weekly) best score list.
		IsWeeklyRank = false;
		StartCoroutine(ShowRanking(screenObjects[(int)SCREEN.BESTSCORE_RANK]));
	}

	/// <summary>
	/// 戻るボタン: 画面を閉じてメインメニューのボタンを戻す
	/// </summary>
	public void OnBackButtonPressed()
	{
		Singleton<SoundManager>.Instance.PlaySE("Cancel");
		IndexOpen(false);
		mainMenuManager.OnButton();
		AdMobManager.instance.hideNormal();
	}

	/// <summary>
	/// list のランキングを読んでから、それだけを表示する
	/// </summary>
	private IEnumerator ShowRanking(GameObject list)
	{
		IsChangingWeekly = true;
		shownList = list;
		// Hiding everything first keeps a stale list from showing while data loads.
		foreach (GameObject screen in screenObjects)
		{
			screen.SetActive(false);
		}
		tournamentRanking.gameObject.SetActive(false);
		NCMBEventManager ev = Singleton<NCMBEventManager>.Instance;
		BestScoreRankingGui gui = list.GetComponent<BestScoreRankingGui>();
		// Lists that are neither best-score nor tournament request nothing and are shown once any
		// current connection finishes.
		if (gui != null)
		{
			ev.GetLeaderboardData(gui.rankingState, gui.rankingStateNumber, IsWeeklyRank);
		}
		else if (list == tournamentRanking.gameObject)
		{
			// その大会の今日までで一番新しい回
			int eventNo = tournamentRanking.cupNum + (ev.EventCourseDay - tournamentRanking.cupNum) / 12 * 12;
			ev.GetEventData(eventNo, Singleton<Game>.Instance.RankingTopPlayer.Length);
			ev.GetEventOwnRank(eventNo);
		}
		while (ev.IsAsyncConnecting())
		{
			yield return null;
		}
		IsChangingWeekly = false;
		list.SetActive(true);
	}

	void OnTabButtonPressed(tk2dButton source)
	{
		Singleton<SoundManager>.Instance.PlaySE("Decide");
		// The index in tabButtons selects the list at the same index, so the two arrays must line
		// up.
		StartCoroutine(ShowRanking(screenObjects[Array.IndexOf(tabButtons, source.gameObject)]));
	}

	void OnCourseButtonPressed(tk2dButton source)
	{
		Singleton<SoundManager>.Instance.PlaySE("Decide");
		GameObject list = screenObjects[(int)SCREEN.BESTSCORE_RANK];
		list.GetComponent<BestScoreRankingGui>().rankingStateNumber = Array.IndexOf(courseButtons, source.gameObject);
		StartCoroutine(ShowRanking(list));
	}

	void OnTournamentButtonPressed(tk2dButton source)
	{
		Singleton<SoundManager>.Instance.PlaySE("Decide");
		LeaderboardTrophyGUI trophy = screenObjects[(int)SCREEN.TOURNAMENT_SCORE_RANK].GetComponent<LeaderboardTrophyGUI>();
		// For example, with 4 thumbnails, the third one on page 2 gives 2+2*4 = 10.
		tournamentRanking.cupNum = Array.IndexOf(trophy.m_TournamentThumbnail, source.GetComponent<tk2dSprite>()) + trophy.m_CurrentPage * trophy.m_TournamentThumbnail.Length;
		StartCoroutine(ShowRanking(tournamentRanking.gameObject));
	}

	/// <summary>
	/// 週間と通算の切り替え
	/// </summary>
	public void OnWeeklyButtonPressed()
	{
		Singleton<SoundManager>.Instance.PlaySE("Decide");
		IsWeeklyRank = !IsWeeklyRank;
		StartCoroutine(ShowRanking(shownList));
	}

	/// <summary>
	/// 行を押した: そのプレイヤーのプロフィールを読んで一覧の代わりに出す（NPC はプロフィールを持たない）
	/// </summary>
	void OnProfileButtonPressed(tk2dButton source)
	{
		Game game = Singleton<Game>.Instance;
		BestScoreRankingGui gui = shownList.GetComponent<BestScoreRankingGui>();
		string profileId = gui != null ? gui.GetProfileId(Array.IndexOf(gui.arrowObject, source.gameObject))
			: game.RankingTopPlayer[Array.IndexOf(tournamentRanking.arrowObject, source.gameObject) + tournamentRanking.CurrentPage() * game.RankingTopPlayer.Length].ProfileId;
		// An empty id returns before the sound plays, so the press does nothing.
		if (string.IsNullOrEmpty(profileId))
		{
			return;
		}
		Singleton<SoundManager>.Instance.PlaySE("Decide");
		// The weekly player list is searched only for a best-score list in weekly mode; otherwise
		// the top player list is used.
		StartCoroutine(ShowProfile(Array.Find(gui != null && IsWeeklyRank ? game.RankingWeeklyPlayer : game.RankingTopPlayer, p => p.ProfileId == profileId), gui));
	}

	private IEnumerator ShowProfile(RankingParams row, BestScoreRankingGui gui)
	{
		// The profile is fetched only if the row has none yet, and the touch filter blocks input
		// while it loads.
		if (row.ProfileData == null)
		{
			noTouchFilter.SetActive(true);
			Singleton<NCMBEventManager>.Instance.GetProfileData(row);
			while (Singleton<NCMBEventManager>.Instance.IsAsyncConnecting())
			{
				yield return null;
			}
			noTouchFilter.SetActive(false);
		}
		// If the fetch brought no profile, the list stays on screen.
		if (row.ProfileData == null)
		{
			yield break;
		}
		Singleton<Game>.Instance.SelectProfile = row.ProfileData;
		if (gui != null)
		{
			gui.profileFlag = true;
		}
		else
		{
			tournamentRanking.profileFlag = true;
		}
		shownList.SetActive(false);
		userInfoScreen.SetUserInfoScreenTab(UserInfoScreen.Tab.Profile);
	}

	/// <summary>
	/// プロフィールの戻るボタン: 一覧を同じページのまま出す
	/// </summary>
	public void OnProfileBackButtonPressed()
	{
		Singleton<SoundManager>.Instance.PlaySE("Cancel");
		userInfoScreen.gameObject.SetActive(false);
		shownList.SetActive(true);
	}

	/// <summary>
	/// page 番目の5人分の顔を作る（1フレームに1人）
	/// </summary>
	public void CreateBestScoreFace(int page)
	{
		StartCoroutine(CreateFace(page));
	}

	private IEnumerator CreateFace(int page)
	{
		// Waits for any running CreateFace, so all calls advance one shared count in sequence.
		while (isCreatingFaceTexture)
		{
			yield return null;
		}
		isCreatingFaceTexture = true;
		// For example, page 2 gives end 15; from a count of 5 that takes 10 frames.
		int end = FacePerPage * (page + 1);
		while (CreatingFaceCount < end)
		{
			CreatingFaceCount++;
			yield return null;
		}
		isCreatingFaceTexture = false;
	}

	public void DeleteFace()
	{
		// StopAllCoroutines also stops any ShowRanking or ShowProfile running on this component,
		// and the count restarts from 0.
		StopAllCoroutines();
		isCreatingFaceTexture = false;
		CreatingFaceCount = 0;
	}
}
