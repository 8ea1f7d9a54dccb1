/*
 * Drives the career-mode pairing screen shown after a round is chosen on RoundScreen.
 * RoundScreenMemberInitialize reads the selection and shows the nine- or eighteen-hole time label.
 * It then sets career mode with a random order slot, builds the hole list and fills the pairing
 * table with names, ranks, the player frame, the tournament name and the round label. Confirming
 * plays a sound and raises the shared sync counter. It shows the member screen, then after a
 * configured wait with touch disabled lowers the counter and hides this screen.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using GL = UnityEngine.GUILayout;

public class PairingGUI : MonoBehaviour
{
    [SerializeField]
    public RoundScreen m_RoundScreen;
    [SerializeField]
    private GameObject m_9HoleTime;

    [SerializeField]
    private GameObject m_18HoleTime;

    /// <summary>
    /// Selections 0 to 3 show the nine-hole label; 4 and above show the eighteen-hole one.
    /// </summary>
    private const int Hole18Index = 4;

    [SerializeField]
    private Text[] m_CharacterName;
    [SerializeField]
    private Text[] m_Rank;
    [SerializeField]
    private GameObject m_FramePlayer;
    [SerializeField]
    private GameObject m_FramePlayerOut;
    [SerializeField]
    private GameObject[] m_Frame;
    [SerializeField]
    private AutoTextSetter m_AutoTextTournamentName;
    [SerializeField]
    private Text m_RoundNum;
    [SerializeField]
    private MenberDisplay m_MemberScreen;

    /// <summary>
    /// Indexed by the rank cast to int, so ranks must fall in 0 to 11.
    /// </summary>
    private string[] rankNameJapanese = new string[12] { "ビギナーC", "ビギナーB", "ビギナーA", "アマチュアC", "アマチュアB", "アマチュアA", "セミプロC", "セミプロB", "セミプロA", "プロC", "プロB", "プロA" };
    private string[] rankNameEnglish = new string[12] { "Beginner Rank C", "Beginner Rank B", "Beginner Rank A", "Amateur Rank C", "Amateur Rank B", "Amateur Rank A", "Semi-Pro Rank C", "Semi-Pro Rank B", "Semi-Pro Rank A", "Pro Rank C", "Pro Rank B", "Pro Rank A" };

    private string[] rankName;

    public List<ScoreManager.ScoreInfo> stackAllInfo = new List<ScoreManager.ScoreInfo>();

    //選ばれたラウンド数を取得
    private int mSelectButtonNo;
    private float mStartTimer = 5.0f;

    /// <summary>
    /// The order slot that uses m_FramePlayerOut instead of m_FramePlayer.
    /// </summary>
    private const int MaxPlayerOderIndex = 11;

    private bool mIsStartButtonPress = false;
    private bool mIsOkButtonPress = false;

    public void RoundScreenStartPressed()
    {
        mIsStartButtonPress = true;
    }

    public void RoundScreenMemberInitialize()
    {
        mSelectButtonNo = m_RoundScreen.getSelectButtonNo();

        if (mSelectButtonNo >= Hole18Index)
        {
            m_18HoleTime.SetActive(true);
        }
        else
        {
            m_9HoleTime.SetActive(true);
        }


        Singleton<Game>.Instance.GameMode = GameModes.Career;
        // The int overload excludes its upper bound, so the slot runs from 0 to
        // CareerModePlayerNum minus one.
        Singleton<Game>.Instance.PlayerOderIndex = Random.Range(0, Golf2Define.CareerModePlayerNum);

        Singleton<Game>.Instance.InitializeHoleList(
                                            Utility.FindModeInfoTable().GetCareerRoundInfo[mSelectButtonNo],
                                            mSelectButtonNo
                                        );

        SettingPairingScore();
    }

    public void ScreenActive()
    {
        m_RoundScreen.gameObject.SetActive(false);

        this.gameObject.SetActive(true);
    }

	/// <summary>
	/// Same hole setup as RoundScreenMemberInitialize, without changing the mode, the order slot or
	/// the pairing table.
	/// </summary>
	public void InitHole()
	{
		mSelectButtonNo = m_RoundScreen.getSelectButtonNo();

		if (mSelectButtonNo >= Hole18Index)
		{
			m_18HoleTime.SetActive(true);
		}
		else
		{
			m_9HoleTime.SetActive(true);
		}

		Singleton<Game>.Instance.InitializeHoleList(
			Utility.FindModeInfoTable().GetCareerRoundInfo[mSelectButtonNo],
			mSelectButtonNo
		);
	}

    void SettingPairingScore()
    {
        if (LanguageManager.Instance.inLanguage == SystemLanguage.Japanese)
        {
            rankName = rankNameJapanese;
        }
        else
        {
            rankName = rankNameEnglish;
        }
        // Career scores are initialised before they are read; stackAllInfo shares the returned
        // list rather than copying it.
        Singleton<ScoreManager>.Instance.InitCarrerScore();
        List<ScoreManager.ScoreInfo> allSaveInfo = Singleton<ScoreManager>.Instance.GetAllScore();

        // 配列用意
		stackAllInfo = allSaveInfo;

        int swapIndex = 0;

        int i;
        for (i = 0; i < Golf2Define.CareerModePlayerNum; i++)
        {
            // A row whose name equals the player's shows the live title rank instead of the saved
            // one, so a namesake would too.
            m_CharacterName[i].text = allSaveInfo[i].playerName;
			
			//プレイヤーかどうか判定する。
			if(allSaveInfo[i].playerName != Singleton<Game>.Instance.PlayerData.Name)
			{
				m_Rank[i].text = rankName[(int)allSaveInfo[i].playerRank];
			}
			else
			{
				m_Rank[i].text = rankName[(int)Singleton<Game>.Instance.PlayerData.GetTitleRank()];
			}
        }


        // The chosen frame takes the y of the player's row frame and keeps its own x and z; the
        // other frame is hidden.
        if (Singleton<Game>.Instance.PlayerOderIndex == MaxPlayerOderIndex)
        {
            Vector3 pos = m_FramePlayerOut.GetComponent<RawImage>().rectTransform.localPosition;

            m_FramePlayerOut.GetComponent<RawImage>().rectTransform.localPosition = new Vector3(pos.x, m_Frame[Singleton<Game>.Instance.PlayerOderIndex].transform.localPosition.y, pos.z);

            m_FramePlayer.SetActive(false);
        }
        else
        {
            Vector3 pos = m_FramePlayer.GetComponent<RawImage>().rectTransform.localPosition;

            m_FramePlayer.GetComponent<RawImage>().rectTransform.localPosition = new Vector3(pos.x, m_Frame[Singleton<Game>.Instance.PlayerOderIndex].transform.localPosition.y, pos.z);

            m_FramePlayerOut.SetActive(false);
        }

        m_AutoTextTournamentName.setTextFileName("common/carrier_tournament_name_" + mSelectButtonNo.ToString(), 0);

        // Round labels are one-based, so selection 0 reads Round 1.
        m_RoundNum.text = "Round " + (mSelectButtonNo + 1).ToString();

    }


    private void ButtonPressedOK()
    {
        Singleton<SoundManager>.Instance.PlaySE("Decide");

        const int CurrentSynchroCount = 1;

        // Raised here and lowered in WaitMemberON after the wait, bracketing the member screen's
        // display.
        Singleton<NCMBEventManager>.Instance.AddSyncConnectingCount_Load(CurrentSynchroCount);

        m_MemberScreen.enabled = true;

        Singleton<ScoreManager>.Instance.UpdateRanking();

        m_MemberScreen.DisplayMember();

        // Clearing this flag stops Update from hiding the screen before the coroutine ends.
        mIsStartButtonPress = false;

		Singleton<Fade>.Instance.DisableTouch();
        // Started by name, so the string must match the coroutine's method name.
        StartCoroutine("WaitMemberON");

    }

    IEnumerator WaitMemberON()
    {
        yield return new WaitForSeconds(Singleton<DebugManager>.Instance.DebugParams.waitAnimationTime);
	
        Singleton<Fade>.Instance.EnableTouch();

        m_MemberScreen.OnDisplayMember();

        gameObject.SetActive(false);

        const int DecrementSynchroCount = -1;
        Singleton<NCMBEventManager>.Instance.AddSyncConnectingCount_Load(DecrementSynchroCount);
    }

	void Update()
    {
        if (mIsStartButtonPress)
        {
            // Hiding needs the start press plus either the OK flag or an expired timer.
            if(mIsOkButtonPress || mStartTimer <= 0.0f)
            {
                gameObject.SetActive(false);
            }
        }
    }
}
