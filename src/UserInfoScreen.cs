/*
 * Fills a three-tab user info screen (profile, status and trophy) from the selected profile in the
 * Game singleton. SetUserInfoScreenTab activates the screen, and the tab buttons call SetUpTab.
 * SetUpTab scales the club bars, toggles the tab panels, dresses the display character when needed
 * and switches between the NPC and player layouts. It then calls SetNumber to fill in the
 * statistics. Japanese selects the Japanese widgets and text, and every other language falls back
 * to the English set. The modelInitFlag field, cleared by OnDisable and by the trophy tab, decides
 * when the 3D character is dressed again from saved wear data.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class UserInfoScreen : MonoBehaviour
{
    public enum Tab
    {
        Profile,
        Status,
        Trophy,
    }

	/// <summary>
	/// Resource name pieces that SetNumber joins into a path, for example "Text/" + "en/" +
	/// "clubset_name_" + the equipped set number.
	/// </summary>
	private const string clubTextName = "clubset_name_";
	private const string ballTextName = "ball_name_";
	private const string ballDescriptionTextName = "ball_st_description_";
	private const string textDirectoryName = "Text/";
	private const string textJPName = "jp/";
	private const string textENName = "en/";
	private const float defaultParameterNumber = 0.4167f;
	
    [SerializeField] private Text profileName;
    [SerializeField] private Text statusName;
	[SerializeField] private GameObject statusNameFrame;
	[SerializeField] private tk2dSprite nameSprite;
    [SerializeField] private UnityNumberCounter profileLevel;
	[SerializeField] private UnityNumberCounter statusLevel;
	[SerializeField] private GameObject statusLevelObj;
	[SerializeField] private Text npcText;
    [SerializeField] private GameObject[] japaneseMatch;
	[SerializeField] private GameObject[] EnglishMatch;
    [SerializeField] private GameObject winRateName;
	[SerializeField] private GameObject holeRateName;
    [SerializeField] private Text numberWhatWins;
	[SerializeField] private Text numberWhatLoose;
	[SerializeField] private Text numberWhatDraw;
    [SerializeField] private Text numberWinsRate;
	[SerializeField] private Text numberWinsHoleRate;
	[SerializeField] private Text EnglishNumberWhatWins;
	[SerializeField] private Text EnglishnumberWhatLoose;
	[SerializeField] private Text EnglishnumberWhatDraw;
	[SerializeField] private Text EnglishnumberWinsRate;
	[SerializeField] private Text EnglishnumberWinsHoleRate;
    [SerializeField] private UnityNumberCounter numberAverageScore;
    [SerializeField] private UnityNumberCounter numberBestScore;
    [SerializeField] private UnityNumberCounter numberLongDrive;
    [SerializeField] private UnityNumberCounter numberLongPutt;
    [SerializeField] private UnityNumberCounter numberLongChipin;
    [SerializeField] private UnityNumberCounter numberPower;
    [SerializeField] private UnityNumberCounter numberImpact;
    [SerializeField] private UnityNumberCounter numberSpin;
    [SerializeField] private UnityNumberCounter numberStamina;
    [SerializeField] private tk2dUIProgressBar ClubPowerBar;
	[SerializeField] private tk2dUIProgressBar ClubImpactBar;
	[SerializeField] private tk2dUIProgressBar ClubSpinBar;
	[SerializeField] private Text clubName;
	[SerializeField] private Text EnglishClubName;
	[SerializeField] private Text ballName;
	[SerializeField] private Text EnglishBallName;
    [SerializeField] private UnityNumberCounter[] careerRank;
	[SerializeField] private UnityNumberCounter[] EnglishCareerRank;
	[SerializeField] private tk2dSprite m_ProfileTexture;
	[SerializeField] private tk2dSprite m_StatusTexture;
	[SerializeField] private tk2dSprite m_TrophyTexture;
	[SerializeField] private Text m_ProfileTitleRank;
	[SerializeField] private Text m_StatusTitleRank;
	[SerializeField] private tk2dSprite m_ProfileMedalGUI;
	[SerializeField] private tk2dSprite m_StatusMedalGUI;
	[SerializeField] private GameObject m_ProfileTab;
	[SerializeField] private GameObject m_StatusTab;
	[SerializeField] private GameObject m_TrophyTab;
	[SerializeField] private UserInfoTrophyTab m_UserTrophyTab;
	[SerializeField] private GameObject m_DisplayCharacterObject;
	[SerializeField] private Player m_ManDisplayCharacter;
	[SerializeField] private Player m_GirlDisplayCharacter;	
	[SerializeField] private tk2dSprite useClubSprite;
	[SerializeField] private tk2dSprite useBallSprite;
	[SerializeField] private GameObject m_ClubHoseiTable;
	[SerializeField] private GameObject m_Footer_profile;
	[SerializeField] private GameObject m_Profile;
	[SerializeField] private GameObject m_Footer_trophy;
	[SerializeField] private GameObject m_Trophy;
	[SerializeField] private GameObject m_Footer_NPC;

    /// <summary>
    /// Widgets picked in SetNumber from either the Japanese or the English fields, so later writes
    /// need no further language checks.
    /// </summary>
    private Text numberWhatWinsDisplay;
    private Text numberWhatLooseDisplay;
    private Text numberWhatDrawDisplay;
    private Text numberWinsRateDisplay;
    private Text numberWinsHoleRateDisplay;
    private Text clubNameDisplay;
    private Text ballNameDisplay;
    private UnityNumberCounter[] careerRankDisplay;
	/// <summary>
	/// Set in SetUpTab to 1 / (largest club hosei + 10) and used by SetNumber to scale the three
	/// club bars; the value is kept between calls.
	/// </summary>
	private float clubCorrection = 0;
	/// <summary>
	/// True once the display character has been dressed; while it is set, SetUpTab skips rebuilding
	/// the model.
	/// </summary>
	private bool modelInitFlag = false;

	/// <summary>
	/// Clearing the flag means the next time the screen is shown, the character is dressed again
	/// from the current profile's saved wear data.
	/// </summary>
	private void OnDisable()
	{
		modelInitFlag = false;
	}
	
    /// <summary>
    /// Writes every statistic of the selected profile into the widgets for the active language.
    /// SetUpTab calls it only when a profile is selected, and only after clubCorrection is
    /// computed, because the bar values depend on it.
    /// </summary>
    private void SetNumber()
    {
        string textName = null;
        Game.LanguageIndex languageIndex;

        // Japanese uses the Japanese labels; every other system language falls through to the
        // English set, and the set not in use is hidden.
        switch (LanguageManager.Instance.inLanguage)
        {
            case SystemLanguage.Japanese:
	            languageIndex = Game.LanguageIndex.Japanese;
	            textName = textJPName;
                clubName.gameObject.SetActive(true);
                clubNameDisplay = clubName;
                EnglishClubName.gameObject.SetActive(false);
                ballNameDisplay = ballName;
                EnglishBallName.gameObject.SetActive(false);
                careerRankDisplay = careerRank;
                break;

            default:
	            languageIndex = Game.LanguageIndex.English;
	            textName = textENName;
                EnglishClubName.gameObject.SetActive(true);
                clubNameDisplay = EnglishClubName;
                clubName.gameObject.SetActive(false);
                ballNameDisplay = EnglishBallName;
                ballName.gameObject.SetActive(false);
                careerRankDisplay = EnglishCareerRank;
                break;
        }		
        // Loads the club name text for the equipped set, for example "Text/jp/clubset_name_3" for
        // set 3 in Japanese.
        TextAsset data = Resources.Load(textDirectoryName + textName + clubTextName + Singleton<Game>.Instance.SelectProfile.StatusData.equipSet.ToString()) as TextAsset;

        clubNameDisplay.text = data.text;
		int powerHoseiNum = Singleton<ClubSetHoseiTable>.Instance.GetClubSetHosei(Singleton<Game>.Instance.SelectProfile.StatusData.equipSet).powerHosei;
		int impactHoseiNum = Singleton<ClubSetHoseiTable>.Instance.GetClubSetHosei(Singleton<Game>.Instance.SelectProfile.StatusData.equipSet).impactHosei;
		int controlHoseiNum = Singleton<ClubSetHoseiTable>.Instance.GetClubSetHosei(Singleton<Game>.Instance.SelectProfile.StatusData.equipSet).controlHosei;
		
		
		float powerBaseNum = 10.0f;
		float impactBaseNum = 10.0f;
		// The spin bar base is 10 when the current character wears something in the TOPS slot and
		// 5 otherwise; power and impact use a fixed base of 10.
		float defWearNum = Singleton<Game>.Instance.OwnedItemsData.GetCurrentWearParts((Player.Gender)Singleton<Game>.Instance.PlayerData.CurrentUseCharacterGender)[(int)ItemTypes.TOPS] != 0 ? 10.0f : 5.0f;
		// A bar reaches 1.0 when hosei plus base equals the largest hosei plus 10; with
		// clubCorrection 1/30 and powerHosei 5, the power bar is (5 + 10) / 30 = 0.5.
		ClubPowerBar.Value = clubCorrection * (powerHoseiNum + powerBaseNum);
		ClubImpactBar.Value = clubCorrection * (impactHoseiNum + impactBaseNum);
		ClubSpinBar.Value = clubCorrection * (controlHoseiNum + defWearNum);

		data = Resources.Load(textDirectoryName + textName + ballTextName + Singleton<Game>.Instance.SelectProfile.StatusData.equipBall.ToString()) as TextAsset;
        ballNameDisplay.text = data.text;
        ballNameDisplay.gameObject.SetActive(true);

		profileLevel.SetNum(Singleton<Game>.Instance.SelectProfile.RecordData.level);
        // NPC profiles hide the level on the status tab; the level on the profile tab is always
        // set.
        if (Singleton<Game>.Instance.SelectProfile.RecordData.isNpc)
        {
            statusLevelObj.SetActive(false);
			statusLevel.gameObject.SetActive(false);
		}
        else
        {
			statusLevelObj.SetActive(true);
			statusLevel.gameObject.SetActive(true);
			statusLevel.SetNum(Singleton<Game>.Instance.SelectProfile.RecordData.level);
        }
		// A stored score of 999 is shown as a dash instead of a number; best score below follows
		// the same rule.
		if (Singleton<Game>.Instance.SelectProfile.RecordData.averageScore == 999) {
			numberAverageScore.SetText ("-");
		} else {
			numberAverageScore.SetNum (Singleton<Game>.Instance.SelectProfile.RecordData.averageScore);
		}

		if (Singleton<Game>.Instance.SelectProfile.RecordData.bestScore == 999) {
			numberBestScore.SetText ("-");
		} else {
			numberBestScore.SetNum (Singleton<Game>.Instance.SelectProfile.RecordData.bestScore);
		}
		// Distances are stored in tenths and shown with one decimal, so 2534 becomes 253.4; putt
		// and chip-in values are cast to int before scaling, which drops any fraction.
		numberLongDrive.SetNum(Singleton<Game>.Instance.SelectProfile.RecordData.longDrive * 0.1f, 1);
        numberLongPutt.SetNum(((int)Singleton<Game>.Instance.SelectProfile.RecordData.longPutt) * 0.1f, 1);
        numberLongChipin.SetNum(((int)Singleton<Game>.Instance.SelectProfile.RecordData.longChipin) * 0.1f, 1);
		
        numberPower.SetNum(Singleton<Game>.Instance.SelectProfile.StatusData.power);
        numberImpact.SetNum(Singleton<Game>.Instance.SelectProfile.StatusData.impact);
        numberSpin.SetNum(Singleton<Game>.Instance.SelectProfile.StatusData.controll);
        numberStamina.SetNum(Singleton<Game>.Instance.SelectProfile.StatusData.stamina);

        // Six career best ranks are shown; a rank above the career-mode player count is shown as a
        // dash.
        for (int i = 0; i < 6; i++)
        {
			int careerRankTmp = Singleton<Game>.Instance.CarrierData.getBestRank (i);

			if (careerRankTmp > Golf2Define.CareerModePlayerNum) {
				careerRankDisplay [i].SetText ("-");
			} else {
				this.careerRankDisplay[i].SetNum(careerRankTmp);
			}
        }

		int numberWins = Singleton<Game>.Instance.MatchPlayData.WhatWins;
		// Losses are derived, not stored: games minus wins minus draws. For example, 10 games with
		// 6 wins and 1 draw gives 3 losses.
		int numberLose = Singleton<Game>.Instance.MatchPlayData.WhatGame - Singleton<Game>.Instance.MatchPlayData.WhatWins - Singleton<Game>.Instance.MatchPlayData.WhatDraws;
		int numberDraw = Singleton<Game>.Instance.MatchPlayData.WhatDraws;
		float winRate = 0;
		float holeRate = 0;
		// Each rate stays 0 when its denominator is 0. Win rate is wins over games, and hole rate
		// is holes won over holes played, both as percentages.
		if (Singleton<Game>.Instance.MatchPlayData.WhatGame != 0) {
			winRate = (float)numberWins / (float)Singleton<Game>.Instance.MatchPlayData.WhatGame * 100;
		}
		if (Singleton<Game>.Instance.MatchPlayData.WhatHole != 0) {
			holeRate = (float)Singleton<Game>.Instance.MatchPlayData.WhatHoleWins / (float)Singleton<Game>.Instance.MatchPlayData.WhatHole * 100;
		}

		switch (LanguageManager.Instance.inLanguage) {
			case SystemLanguage.Japanese:
				// Each rate label has child objects whose names end in "_jp" and "_en"; only the
				// child matching the language stays active.
				winRateName.transform.FindChild (winRateName.name + "_jp").gameObject.SetActive (true);
				holeRateName.transform.FindChild (holeRateName.name + "_jp").gameObject.SetActive (true);
				winRateName.transform.FindChild (winRateName.name + "_en").gameObject.SetActive (false);
				holeRateName.transform.FindChild (holeRateName.name + "_en").gameObject.SetActive (false);
				// EnglishMatch is indexed with japaneseMatch.Length, so it must have at least as
				// many entries.
				for (int i = 0; i < japaneseMatch.Length; i++) {
					japaneseMatch[i].SetActive (true);
					EnglishMatch[i].SetActive (false);
				}
				break;

			default:
				winRateName.transform.FindChild (winRateName.name + "_en").gameObject.SetActive (true);
				holeRateName.transform.FindChild (holeRateName.name + "_en").gameObject.SetActive (true);
				winRateName.transform.FindChild (winRateName.name + "_jp").gameObject.SetActive (false);
				holeRateName.transform.FindChild (holeRateName.name + "_jp").gameObject.SetActive (false);
				for (int i = 0; i < japaneseMatch.Length; i++) {
					japaneseMatch[i].SetActive (false);
					EnglishMatch[i].SetActive (true);
				}
				break;
		}

		numberWhatWinsDisplay = (LanguageManager.Instance.inLanguage == SystemLanguage.Japanese ? numberWhatWins : EnglishNumberWhatWins);
		numberWhatLooseDisplay = (LanguageManager.Instance.inLanguage == SystemLanguage.Japanese ? numberWhatLoose : EnglishnumberWhatLoose);
		numberWhatDrawDisplay = (LanguageManager.Instance.inLanguage == SystemLanguage.Japanese ? numberWhatDraw : EnglishnumberWhatDraw);
		numberWinsRateDisplay = (LanguageManager.Instance.inLanguage == SystemLanguage.Japanese ? numberWinsRate : EnglishnumberWinsRate);
		numberWinsHoleRateDisplay = (LanguageManager.Instance.inLanguage == SystemLanguage.Japanese ? numberWinsHoleRate : EnglishnumberWinsHoleRate);

		numberWhatWinsDisplay.text = numberWins.ToString ();
		numberWhatLooseDisplay.text = numberLose.ToString ();
		numberWhatDrawDisplay.text = numberDraw.ToString ();
		// Both rate labels show "0" when no games are recorded. Otherwise "#0.0#" gives one or two
		// decimals, so 60 becomes "60.0" and 66.666 becomes "66.67".
		if (Singleton<Game>.Instance.MatchPlayData.WhatGame == 0) {
			numberWinsRateDisplay.text = "0";
		} else {
			numberWinsRateDisplay.text = winRate.ToString ("#0.0#");
		}

		if (Singleton<Game>.Instance.MatchPlayData.WhatGame == 0) {
			numberWinsHoleRateDisplay.text = "0";
		} else {
			numberWinsHoleRateDisplay.text = holeRate.ToString ("#0.0#");
		}
	}

    /// <summary>
    /// Activates the screen before setting up the tab; the tab buttons call SetUpTab directly
    /// because the screen is already active by then.
    /// </summary>
    public void SetUserInfoScreenTab(Tab tab)
    {
		gameObject.SetActive(true);
        SetUpTab(tab);
    }

    private void SetUpTab(Tab tab)
    {
		
		// Takes the largest power, impact or control hosei across every club set in the attached
		// table, starting from the current clubCorrection, and then inverts it below.
		for (int i = 0; i < m_ClubHoseiTable.GetComponent<ClubSetHoseiTable>().GetClubSetHoseiLength (); i++) {
			ClubSetHosei clubSetHosei = m_ClubHoseiTable.GetComponent<ClubSetHoseiTable>().GetClubSetHosei (i);
			if (clubCorrection < clubSetHosei.powerHosei) {
				clubCorrection = clubSetHosei.powerHosei;
			}
			if(clubCorrection < clubSetHosei.impactHosei){
				clubCorrection = clubSetHosei.impactHosei;
			}
			if(clubCorrection < clubSetHosei.controlHosei){
				clubCorrection = clubSetHosei.controlHosei;
			}
		}
		// For example, a largest hosei of 20 gives 1 / 30, so the strongest set exactly fills a
		// bar once the base of 10 is added.
		clubCorrection = 1.0f / (clubCorrection + 10);
		
        // Button sprite names end in "off", and the chosen tab's name is switched to "on"; for
        // Status, "tab_00_off" becomes "tab_00_on".
        string profileTabName = "tab_02_off";
        string statusTabName = "tab_00_off";
		string trophyTabName = "tab_01_off";

		m_ProfileTab.SetActive(false);
		m_StatusTab.SetActive(false);
		m_TrophyTab.SetActive(false);

		// Only the chosen panel is active after this. The trophy tab hides the character and
		// refreshes trophy data when a profile is selected. The default branch highlights the
		// profile button without opening any panel.
		switch(tab)
		{
			case Tab.Profile:
				profileTabName = profileTabName.Replace("off", "on");
				m_ProfileTab.SetActive(true);
				m_DisplayCharacterObject.SetActive(true);
			    break;
			case Tab.Status:
				statusTabName = statusTabName.Replace("off", "on");
				m_StatusTab.SetActive(true);
				m_DisplayCharacterObject.SetActive(true);
				break;
			case Tab.Trophy:
				trophyTabName = trophyTabName.Replace("off", "on");
				m_TrophyTab.SetActive(true);
				if(Singleton<Game>.Instance.SelectProfile != null)
					m_UserTrophyTab.setTrophyData();
				m_DisplayCharacterObject.SetActive(false);
				break;
		default:
				profileTabName = profileTabName.Replace("off", "on");
			    break;
		}
		// Saved wear data layout: index 0 holds the gender, indexes 1 to 10 hold the ten wear
		// parts, and index 11 holds the hair colour index.
		if (!modelInitFlag) {

			//セーブデータの履歴から引っ張ってくる
			Player.Gender gender = (Player.Gender)Singleton<Game>.Instance.SelectProfile.RecordData.playerWear[0];

			RoundReplayParams roundReplayParams = new RoundReplayParams();
			roundReplayParams.PrepareCurrentWearParts();

			for (int i = 0; i < 10; i++) {
				roundReplayParams.CurrentWearParts[i] = Singleton<Game>.Instance.SelectProfile.RecordData.playerWear[i + 1];
			}
			roundReplayParams.CurrentHairColorIndex = Singleton<Game>.Instance.SelectProfile.RecordData.playerWear[11];

            // Only the model matching the saved gender stays active and receives the wear parts.
            if (gender == Player.Gender.Man)
			{
				m_GirlDisplayCharacter.gameObject.SetActive(false);
				m_ManDisplayCharacter.gameObject.SetActive(true);
				m_ManDisplayCharacter.ModelWearPartsUpdate(roundReplayParams);
				m_ManDisplayCharacter.GetComponentInChildren<PlayerModelCustom>().ResetPos();
			}
			else
			{
				m_ManDisplayCharacter.gameObject.SetActive(false);
				m_GirlDisplayCharacter.gameObject.SetActive(true);
				m_GirlDisplayCharacter.ModelWearPartsUpdate(roundReplayParams);
				m_GirlDisplayCharacter.GetComponentInChildren<PlayerModelCustom>().ResetPos();
			}			
            modelInitFlag = true;
        }

		// Equipped item sprites use two-digit ids, so club set 3 becomes "item_club_03".
		string spriteName = "item_club_"+Singleton<Game>.Instance.SelectProfile.StatusData.equipSet.ToString("D2");
		useClubSprite.SetSprite(spriteName);
		spriteName = "item_ball_" +Singleton<Game>.Instance.SelectProfile.StatusData.equipBall.ToString("D2");
		useBallSprite.SetSprite(spriteName);
		if (Singleton<Game>.Instance.SelectProfile != null) {
			// NPC profiles replace the typed name with a name sprite such as "chara_name_05_en"
			// and show only the NPC footer. Players get their saved name on both tabs and the
			// normal footers.
			if (Singleton<Game>.Instance.SelectProfile.RecordData.isNpc) {
				statusName.gameObject.SetActive (false);
				statusNameFrame.SetActive (false);
				nameSprite.gameObject.SetActive (true);
				npcText.gameObject.SetActive (true);
				spriteName = "chara_name_" + Singleton<Game>.Instance.SelectProfile.RecordData.npcId.ToString ("D2") + "_en";
				nameSprite.SetSprite (spriteName);
				//Tabも戻るに統一
				m_Footer_profile.SetActive (false);
				m_Profile.SetActive (false);
				m_Footer_trophy.SetActive (false);
				m_Trophy.SetActive (false);
				m_Footer_NPC.SetActive (true);
			} else {
				statusName.gameObject.SetActive (true);
				statusNameFrame.SetActive (true);
				nameSprite.gameObject.SetActive (false);
				npcText.gameObject.SetActive (false);
				profileName.text = Singleton<Game>.Instance.SelectProfile.RecordData.name;
				statusName.text = Singleton<Game>.Instance.SelectProfile.RecordData.name;
				m_Footer_profile.SetActive (true);
				m_Profile.SetActive (true);
				m_Footer_trophy.SetActive (true);
				m_Trophy.SetActive (true);
				m_Footer_NPC.SetActive (false);
			}		
			// SetNumber runs after clubCorrection is set above, because the club bars depend on
			// it.
			SetNumber ();
		}
		
        m_ProfileTexture.SetSprite(profileTabName);
        m_StatusTexture.SetSprite(statusTabName);
		m_TrophyTexture.SetSprite(trophyTabName);

        // The language index picks the column of the RankTitle table, which is indexed by medal
        // number and language.
        Game.LanguageIndex languageIndex;
        switch (LanguageManager.Instance.inLanguage)
        {
			case SystemLanguage.Japanese:
                languageIndex = Game.LanguageIndex.Japanese;
                break;

            default:
                languageIndex = Game.LanguageIndex.English;
                break;
        }
		if (Singleton<Game> .Instance.SelectProfile != null) {
			m_ProfileTitleRank.text = Singleton<Game>.Instance.RankTitle[Singleton<Game>.Instance.SelectProfile.RecordData.medal, (int)languageIndex];
			m_StatusTitleRank.text = Singleton<Game>.Instance.RankTitle[Singleton<Game>.Instance.SelectProfile.RecordData.medal, (int)languageIndex];
		}
		if (Singleton<Game>.Instance.SelectProfile != null) {
			int medalNum = Singleton<Game>.Instance.SelectProfile.RecordData.medal;
			// Medal sprites use the two-digit medal number, so medal 2 gives "medal_02".
			m_ProfileMedalGUI.SetSprite ("medal_" + medalNum.ToString ("D2"));
			m_StatusMedalGUI.SetSprite ("medal_" + medalNum.ToString ("D2"));
		}
		// Clearing the flag after the trophy tab, which hid the character, makes the next profile
		// or status tab dress the character again.
		if (tab == Tab.Trophy) {
			modelInitFlag = false;
		}
    }

	/// <summary>
	/// Each tab button handler plays the "Decide" sound and then sets up its tab.
	/// </summary>
	public void OnPressPrefileTab()
	{
		Singleton<SoundManager>.Instance.PlaySE("Decide");
		SetUpTab(Tab.Profile);
	}
	
	public void OnPressStatusTab()
	{
		Singleton<SoundManager>.Instance.PlaySE("Decide");
		SetUpTab(Tab.Status);
	}
	public void OnPressTrophyTab()
	{
		Singleton<SoundManager>.Instance.PlaySE("Decide");
		SetUpTab (Tab.Trophy);
	}
}
