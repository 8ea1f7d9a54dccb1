/*
 * Shows the details of one match-play opponent and starts or cancels a match against them. Open
 * fills the sprites and texts from the given NPC data and the Game singleton's match records, then
 * shows the male or female model by gender. The play button builds a hole list and starts OnStage,
 * which loads the first hole's scene additively, hides this screen and opens the equipment
 * confirmation window; StartGame then begins play. DeleteStage undoes that scene load and reopens
 * the screen from the stored NPC data, and the back button returns to matchPlayScreen. Open must
 * run first, since every handler reads SelectNpcData.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MatchPlayOpponentScreen : MonoBehaviour
{
	[SerializeField]
	private GameObject matchPlayScreen;

	[SerializeField]
	private tk2dSprite m_NpcName;

	[SerializeField]
	private tk2dSprite m_NpcTitleRank;

	[SerializeField]
	private tk2dSprite m_GolfClub;

	[SerializeField]
	private AutoTextSetter m_Description;

	[SerializeField]
	private Text m_AvarageScore;

	[SerializeField]
	private Text m_PowerNum;

	[SerializeField]
	private Text m_ImpactNum;

	[SerializeField]
	private Text m_AccuracyNum;

	[SerializeField]
	private Text m_StaminaNum;

	[SerializeField]
	private AutoTextSetter m_ClubText;

	[SerializeField]
	private AutoTextSetter m_BallText;

	[SerializeField]
	private Text[] m_WinNum;

	[SerializeField]
	private Text[] m_LooseNum;

	[SerializeField]
	private Text[] m_DrawNum;

	[SerializeField]
	private GameObject m_NpcModel;

	[SerializeField]
	private Player m_MatchPlayNpcMan;

	[SerializeField]
	private Player m_MatchPlayNpcGirl;

	[SerializeField]
	private OwnCompanyAdsCirculation adsCirculation;

	/// <summary>
	/// Set by Open and read by every later handler to pick the male or female model and to start
	/// scoring, so it is null until Open has run.
	/// </summary>
	private NpcDataTable.NpcData SelectNpcData;

	[SerializeField]
	private GameObject m_EquipmentConfirmationWindow;

	[SerializeField]
	private GameObject[] Course;

	[SerializeField]
	private MatchPlayManager matchPlayManager;

	/// <summary>
	/// Scene name that OnStage loaded, kept so DeleteStage can unload the same scene.
	/// </summary>
	private string screenName;

	/// <summary>
	/// Blocks repeat presses of the play button until the next Open clears it.
	/// </summary>
	private bool Buttonflag;

	public void Open(NpcDataTable.NpcData npcData)
	{
		// Stored on the Game singleton too, so that DeleteStage can call Open again with the same
		// opponent.
		Singleton<Game>.Instance.MatchNpcData = npcData;
		SelectNpcData = npcData;
		int no = SelectNpcData.no;
		// The NPC number is zero-padded to two digits, so number 5 gives the sprite
		// "chara_name_05_jp".
		m_NpcName.SetSprite("chara_name_" + no.ToString("D2") + "_jp");
		int num = (int)SelectNpcData.matchPlayNpcData.titleNameRank;
		m_NpcTitleRank.SetSprite("font_rank_" + num.ToString("D2") + "_jp");
		string text = "character/npc_description_";
		text += SelectNpcData.no.ToString();
		m_Description.setTextFileName(text, 0);
		m_AvarageScore.text = SelectNpcData.matchPlayNpcData.averageScore.ToString();
		m_PowerNum.text = SelectNpcData.matchPlayNpcData.power.ToString();
		m_ImpactNum.text = SelectNpcData.matchPlayNpcData.impact.ToString();
		m_AccuracyNum.text = SelectNpcData.matchPlayNpcData.control.ToString();
		m_StaminaNum.text = SelectNpcData.matchPlayNpcData.stamina.ToString();
		int useClub = SelectNpcData.matchPlayNpcData.useClub;
		int useBall = SelectNpcData.matchPlayNpcData.useBall;
		m_ClubText.setTextFileName("clubset_name_" + useClub, 0);
		m_BallText.setTextFileName("ball_name_" + useBall, 0);
		m_GolfClub.SetSprite("item_club_" + useClub.ToString("D2"));
		Text[] numTexts = m_LooseNum;
		foreach (Text text2 in numTexts)
		{
			text2.text = Singleton<Game>.Instance.MatchPlayData.GetWinNumToNpc(SelectNpcData.no).ToString();
		}
		numTexts = m_WinNum;
		foreach (Text text3 in numTexts)
		{
			text3.text = (Singleton<Game>.Instance.MatchPlayData.GetGameNumWithNpc(SelectNpcData.no) - Singleton<Game>.Instance.MatchPlayData.GetWinNumToNpc(SelectNpcData.no) - Singleton<Game>.Instance.MatchPlayData.GetDrawNumToNpc(SelectNpcData.no)).ToString();
		}
		numTexts = m_DrawNum;
		foreach (Text text4 in numTexts)
		{
			text4.text = Singleton<Game>.Instance.MatchPlayData.GetDrawNumToNpc(SelectNpcData.no).ToString();
		}
		m_NpcModel.SetActive(true);
		// Gender 0 selects the male player object, any other value the female one; the same test
		// picks which model later handlers hide or show.
		if (SelectNpcData.equipmentInfo.Gender == 0)
		{
			((Component)m_MatchPlayNpcMan).gameObject.SetActive(true);
			m_MatchPlayNpcMan.ModelWearPartsUpdate(SelectNpcData.equipmentInfo);
			((Component)m_MatchPlayNpcMan).GetComponentInChildren<PlayerModelCustom>().ResetPos();
		}
		else
		{
			((Component)m_MatchPlayNpcGirl).gameObject.SetActive(true);
			m_MatchPlayNpcGirl.ModelWearPartsUpdate(SelectNpcData.equipmentInfo);
			((Component)m_MatchPlayNpcGirl).GetComponentInChildren<PlayerModelCustom>().ResetPos();
		}
		// The screen is activated only after every field is filled, and the button guard is
		// cleared for this opening.
		base.gameObject.SetActive(true);
		Buttonflag = false;
	}

	public void Close()
	{
		base.gameObject.SetActive(false);
	}

	public void OnPlayButtonPressed()
	{
		if (!Buttonflag)
		{
			Buttonflag = true;
			Singleton<Game>.Instance.CourseIntroduction = true;
			Singleton<SoundManager>.Instance.PlaySE("Decide");
			if (SelectNpcData.equipmentInfo.Gender == 0)
			{
				((Component)m_MatchPlayNpcMan).gameObject.SetActive(false);
			}
			else
			{
				((Component)m_MatchPlayNpcGirl).gameObject.SetActive(false);
			}
			AdMobManager.instance.hideNormal();
			// The bool cast is Unity's existence check, so the flag is only set when that manager
			// instance is present.
			if ((bool)AdmobRectangleManager.Instance)
			{
				AdmobRectangleManager.Instance.ReserveFlag = true;
			}
			Singleton<Fade>.Instance.FadeOut();
			// Match number 0 gets a 3-hole course, any other match number gets 6 holes.
			int holeCount = ((Singleton<Game>.Instance.CurrentMatchNo != 0) ? 6 : 3);
			Singleton<Game>.Instance.InitializeHoleList(Utility.FindModeInfoTable().GetRandomMatchplayInfo(holeCount), Singleton<Game>.Instance.CurrentMatchNo);
			// Started by name, so the string must match the coroutine method below.
			StartCoroutine("OnStage");
		}
	}

	private IEnumerator OnStage()
	{
		adsCirculation.Change();
		Singleton<Game>.Instance.CourseIntroduction = true;
		Singleton<Game>.Instance.MemberIntroduction = true;
		// Waits half a second of scaled time, giving the fade-out begun by the play button time to
		// run before the course objects are hidden.
		yield return new WaitForSeconds(0.5f);
		for (int i = 0; i < Course.Length; i++)
		{
			Course[i].gameObject.SetActive(false);
		}
		// Takes the hole at index ContinuityHoleCount of the list built by the play button, then
		// lets CourseSelectManager rewrite the scene name before it is loaded.
		string sceneName = Singleton<Game>.Instance.holeList[Singleton<Game>.Instance.ContinuityHoleCount].GetSceneName();
		sceneName = Singleton<CourseSelectManager>.Instance.rewriteSceneName(sceneName);
		screenName = sceneName;
		// Additive loading keeps this scene and its managers alive next to the hole's scene.
		SceneManager.LoadScene(sceneName, LoadSceneMode.Additive);
		yield return new WaitForSeconds(0.5f);
		Singleton<Game>.Instance.MemberIntroduction = false;
		m_NpcModel.SetActive(false);
		base.gameObject.SetActive(false);
		EquipmentConfirmation();
		Singleton<Fade>.Instance.FadeIn();
		AdMobManager.instance.hideNormal();
	}

	private void EquipmentConfirmation()
	{
		base.gameObject.SetActive(false);
		m_EquipmentConfirmationWindow.SetActive(true);
		// Passes this screen's object to the confirmation window as its StateTransition target.
		m_EquipmentConfirmationWindow.GetComponent<ConfirmationManager>().StateTransition = base.gameObject;
	}

	public void StartGame()
	{
		// The player order index is reset to 0 and match scores are set up for the chosen opponent
		// before GameStart is called.
		Singleton<Game>.Instance.GameMode = GameModes.MatchPlay;
		Singleton<Game>.Instance.PlayerOderIndex = 0;
		Singleton<ScoreManager>.Instance.InitMatchPlayScore(SelectNpcData);
		Singleton<Game>.Instance.GameStart();
	}

	public void ReturnSelect()
	{
		Singleton<Fade>.Instance.FadeOut();
		// The fade coroutine runs on matchPlayManager and is started by name.
		matchPlayManager.StartCoroutine("OnFade");
	}

	private IEnumerator DeleteStage()
	{
		adsCirculation.Change();
		yield return new WaitForSeconds(0.5f);
		// Relies on screenName having been set by OnStage; before that it is null.
		SceneManager.UnloadScene(screenName);
		Singleton<Game>.Instance.CourseIntroduction = false;
		yield return new WaitForSeconds(0.5f);
		for (int i = 0; i < Course.Length; i++)
		{
			Course[i].gameObject.SetActive(true);
		}
		Singleton<Fade>.Instance.FadeIn();
		Singleton<Game>.Instance.CourseIntroduction = false;
		Singleton<Game>.Instance.CourseIntroduction = false;
		if (SelectNpcData.equipmentInfo.Gender == 0)
		{
			((Component)m_MatchPlayNpcMan).gameObject.SetActive(true);
		}
		else
		{
			((Component)m_MatchPlayNpcGirl).gameObject.SetActive(true);
		}
		m_NpcModel.SetActive(true);
		base.gameObject.SetActive(true);
		// Open is called again with the opponent stored on the Game singleton, which fills the
		// fields again and clears the button guard.
		Open(Singleton<Game>.Instance.MatchNpcData);
	}

	public void OnBackButtonPressed()
	{
		Singleton<SoundManager>.Instance.PlaySE("Cancel");
		if (SelectNpcData.equipmentInfo.Gender == 0)
		{
			((Component)m_MatchPlayNpcMan).gameObject.SetActive(false);
		}
		else
		{
			((Component)m_MatchPlayNpcGirl).gameObject.SetActive(false);
		}
		m_NpcModel.SetActive(false);
		base.gameObject.SetActive(false);
		// Hides the models and this screen before reactivating the previous match-play screen.
		matchPlayScreen.SetActive(true);
	}
}
