/*
 * Drives a Unity profile screen with three tabs (profile, status and trophies) that shows the
 * player's level, scores, match record, career ranks, equipped club and ball, and lets the player
 * spend stacked ability points. Open sets up the screen and lands on the status tab, and Update
 * then calls SetNumber every frame while the screen is open, so every label keeps following the
 * saved game data. The plus and minus handlers only change working copies of the four abilities,
 * and OnDecideButtonDown writes the differences back and saves. OnGUI adds debug-build buttons
 * that edit and save player data directly.
 */
using UnityEngine;
using UnityEngine.UI;

public class ProfileScreen : Singleton<ProfileScreen> {
	/// <summary>
	/// Text resource names are built as textDirectoryName + language folder + one of these prefixes
	/// + item id; for example, English club 3 loads "Text/en/clubset_name_3".
	/// </summary>
	private const string clubTextName		= "clubset_name_";
	private const string ballTextName 		= "ball_name_";
	private const string ballDescriptionTextName = "ball_st_description_";
	private const string textDirectoryName 	= "Text/";
	private const string textJPName 		= "jp/";
	private const string textENName			= "en/";
	/// <summary>
	/// Cap for each of the four abilities: plus buttons hide and the status labels read "MAX" once
	/// a value reaches it.
	/// </summary>
	private const int maxConfirAbility		= 99;
	/// <summary>
	/// Used two ways: a score equal to it is shown as "-", and the debug +10 button clamps
	/// StackAbility to it.
	/// </summary>
	private const int maxAbility			= 999;
	private const float defaultParameterNumber = 0.4167f;
	/// <summary>
	/// Selects which ability the debug reset and MAX buttons act on; only the debug GUI cycles it.
	/// </summary>
	private enum STATUSSTATUS {
		POWER,
		IMPACT,
		CONTROL,
		STAMINA
	}
	private STATUSSTATUS status_Status;
	/// <summary>
	/// Working ability values in the order power, impact, spin, stamina, refreshed by
	/// MoveAbilityUI; this index order must match plusButton and minusButton.
	/// </summary>
	private int[] mStackAbilityPoint = new int[4];
	/// <summary>
	/// Snapshot of the saved abilities taken by InitStackAbility; a slot differing from its working
	/// value shows that slot's minus button and the confirm button.
	/// </summary>
	private int[] mOriginationStackAbilityPoint = new int[4];
	private string[] brackets = new string[]{"(+", ")"};
	/// <summary>
	/// Unspent points left in the current allocation; each plus press takes one and each minus
	/// press returns one.
	/// </summary>
	private int mStackAblity;
	/// <summary>
	/// StackAbility as it was at the last sync; UpdateSkillPoint compares against it to find how
	/// many new points arrived.
	/// </summary>
	private int mStackNum;
	private int mStackAblityPower;
	private int mStackAblityImpact;
	private int mStackAblitySpin;
	private int mStackAblityStamina;
	/// <summary>
	/// Scale for the club bars: the reciprocal of the largest correction in the table plus 10, so
	/// the strongest club fills a bar to 1.0.
	/// </summary>
	private float clubCorrection;
	/// <summary>
	/// Sprite positions and scale taken in Open and restored by OnDisable, so whatever happens to
	/// them while the screen is open does not carry over.
	/// </summary>
	private Vector3 defaultClubPos;
	private Vector3 defaultBallPos;
	private Vector3 defaultBallScale;

	[SerializeField]
	private UnityNumberCounter 	numberLevel;

	[SerializeField]
	private UnityNumberCounter 	numberExp;

	[SerializeField]
	private UnityNumberCounter	numberStatusLevel;

	[SerializeField]
	private UnityNumberCounter 	numberStatusExp;

	[SerializeField]
	private Text m_TitleRank;

	[SerializeField]
	private Text m_StatusTitleRank;

	[SerializeField]
	private GameObject[] japaneseMatch;

	[SerializeField]
	private GameObject[] EnglishMatch;

	[SerializeField]
	private GameObject winRateName;

	[SerializeField]
	private GameObject holeRateName;

	[SerializeField]
	private Text	numberWhatWins;

	[SerializeField]
	private Text	numberWhatLoose;

	[SerializeField]
	private Text	numberWhatDraw;

	[SerializeField]
	private Text	numberWinsRate;

	[SerializeField]
	private Text	numberWinsHoleRate;

	[SerializeField]
	private Text	EnglishNumberWhatWins;

	[SerializeField]
	private Text	EnglishnumberWhatLoose;

	[SerializeField]
	private Text	EnglishnumberWhatDraw;

	[SerializeField]
	private Text	EnglishnumberWinsRate;

	[SerializeField]
	private Text	EnglishnumberWinsHoleRate;

	[SerializeField]
	private UnityNumberCounter 	numberAverageScore;

	[SerializeField]
	private UnityNumberCounter 	numberBestScore;

	[SerializeField]
	private UnityNumberCounter 	numberLongDrive;

	[SerializeField]
	private UnityNumberCounter 	numberLongPutt;

	[SerializeField]
	private UnityNumberCounter 	numberLongChipin;

	[SerializeField]
	private UnityNumberCounter	numberPower;

	[SerializeField]
	private UnityNumberCounter	numberImpact;

	[SerializeField]
	private UnityNumberCounter	numberSpin;

	[SerializeField]
	private UnityNumberCounter	numberStamina;

	[SerializeField]
	private UnityNumberCounter 	numberStackAbilityPoint;

	[SerializeField]
	private UnityNumberCounter 	numberPowerPoint;

	[SerializeField]
	private UnityNumberCounter 	numberImpactPoint;

	[SerializeField]
	private UnityNumberCounter 	numberSpinPoint;

	[SerializeField]
	private UnityNumberCounter 	numberStaminaPoint;

	[SerializeField]
	private GameObject[] plusButton;

	[SerializeField]
	private GameObject[] minusButton;

	[SerializeField]
	private GameObject confirmButton;

	[SerializeField]
	private Text	numberrCorrectionPowerPoint;

	[SerializeField]
	private Text	numberrCorrectionImpactPoint;

	[SerializeField]
	private Text	numberrCorrectionSpinPoint;

	[SerializeField]
	private tk2dUIProgressBar	ClubPowerBar;

	[SerializeField]
	private tk2dUIProgressBar	ClubImpactBar;

	[SerializeField]
	private tk2dUIProgressBar	ClubSpinBar;

	[SerializeField]
	private Text	clubName;

	[SerializeField]
	private Text	EnglishClubName;

	[SerializeField]
	private Text	ballCount;

	[SerializeField]
	private Text	ballName;

	[SerializeField]
	private Text	EnglishBallName;

	[SerializeField]
	private Text	ballDescriptionName;

	[SerializeField]
	private Text	EnglishBallDescriptionName;

	[SerializeField]
	private UnityNumberCounter[]	careerRank;

	[SerializeField]
	private UnityNumberCounter[]	EnglishCareerRank;


	[SerializeField]
	private Text ProfileIDDisplay;


	[SerializeField]
	private tk2dSprite	m_MedalGUI;

	[SerializeField]
	private tk2dSprite	m_StatusMedalGUI;

	[SerializeField]
	private GameObject m_ProfileScreen = null;

	[SerializeField]
	private GameObject m_StatusScreen = null;

	[SerializeField]
	private GameObject m_TrophyScreen = null;

	[SerializeField]
	private StatusPts_PurchaseScreen m_StatusPts_PurchaseScreen = null;

	[SerializeField]
	private TrophyTab m_TrophyTab = null;

	[SerializeField]
	private tk2dSprite	mProfilesTabSprite;

	[SerializeField]
	private tk2dSprite	mStatusTabSprite;

	[SerializeField]
	private tk2dSprite	mTrophyTabSprite;

	[SerializeField]
	private GameObject modelObj = null;

	[SerializeField]
	private Player modelMan = null;

	[SerializeField]
	private Player modelGirl = null;

	[SerializeField]
	private tk2dSprite useClubSprite;

	[SerializeField]
	private tk2dSprite useBallSprite;

	[SerializeField]
	private GameObject m_ClubHoseiTable;

	/// <summary>
	/// Filled by SetNumber with either the Japanese or the English label, so the rest of SetNumber
	/// can write text without checking the language again.
	/// </summary>
	private Text numberWhatWinsDisplay;
	private Text numberWhatLooseDisplay;
	private Text numberWhatDrawDisplay;
	private Text numberWinsRateDisplay;
	private Text numberWinsHoleRateDisplay;
	private Text clubNameDisplay;
	private Text ballNameDisplay;
	private Text ballDescriptionNameDisplay;
	private UnityNumberCounter[] careerRankDisplay;
	/// <summary>
	/// Set by Open and cleared by Close; Update only refreshes while it is true.
	/// </summary>
	private bool mbIsOpen = false;
		
	private bool debugflag = false;

	private int trophyNuM = 0;

	/// <summary>
	/// Runs when Close deactivates this object; it relies on Open having captured these values
	/// first.
	/// </summary>
	private void OnDisable() {
		useClubSprite.transform.localPosition = defaultClubPos;
		useBallSprite.transform.localPosition = defaultBallPos;
		useBallSprite.transform.localScale = defaultBallScale;
	}

	/// <summary>
	/// Brings the screen up on the status tab with the equipped model, club and ball shown.
	/// </summary>
	public void Open() {
		// A missing or all-zero profile id is replaced with a new eight-character one and saved at
		// once, so the id shown below stays the same on later opens.
		if (Singleton<Game>.Instance.PlayerData.LocalProfileId == "00000000" || Singleton<Game>.Instance.PlayerData.LocalProfileId == null) {
			Singleton<Game>.Instance.PlayerData.LocalProfileId = SaveData.CreatePassword_Sub(8);
			Singleton<Game>.Instance.Save();
		}
		ProfileIDDisplay.text = Singleton<Game>.Instance.PlayerData.LocalProfileId;
		gameObject.SetActive(true);
		// Must come before SetNumber, which displays the working ability fields that
		// InitStackAbility fills.
		InitStackAbility();
		SetNumber();

		// Scans every club correction entry for the single largest power, impact or control value.
		// clubCorrection is not reset first, so a larger value kept from an earlier open still
		// counts. The first SetNumber above used the value from before this scan; the per-frame
		// refresh in Update redraws the bars with the new one.
		for(int i = 0; i < m_ClubHoseiTable.GetComponent<ClubSetHoseiTable>().GetClubSetHoseiLength(); i++){
			ClubSetHosei _ClubSetHosei = m_ClubHoseiTable.GetComponent<ClubSetHoseiTable>().GetClubSetHosei(i);

			//一番最大の補正値　＋　10
			if (clubCorrection < _ClubSetHosei.powerHosei) {
				clubCorrection = _ClubSetHosei.powerHosei;
			}
			if (clubCorrection < _ClubSetHosei.impactHosei) {
				clubCorrection = _ClubSetHosei.impactHosei;
			}
			if (clubCorrection < _ClubSetHosei.controlHosei) {
				clubCorrection = _ClubSetHosei.controlHosei;
			}
		}
		// Example: if the largest correction is 20, clubCorrection becomes 1/30, and a club with
		// power correction 20 draws its power bar at (20 + 10) / 30 = 1.0.
		clubCorrection = 1.0f / (clubCorrection + 10.0f);

		modelObj.SetActive(true);
		if (Singleton<Game>.Instance.PlayerData.CurrentUseCharacterGender == (int)Player.Gender.Man) {
			modelMan.gameObject.SetActive(true);
			modelMan.GetComponentInChildren<PlayerModelCustom>().ResetPos();
			modelMan.ModelWearPartsUpdate(null);
		} else {
			modelGirl.gameObject.SetActive(true);
			modelGirl.GetComponentInChildren<PlayerModelCustom>().ResetPos();
			modelGirl.ModelWearPartsUpdate(null);
		}

		// Slot 0 of the current wear parts is the club id and slot 1 the ball id, formatted to two
		// digits, so club 3 uses sprite "item_club_03".
		string _spriteName = "item_club_" + Singleton<Game>.Instance.OwnedItemsData.GetCurrentWearParts((Player.Gender)Singleton<Game>.Instance.PlayerData.CurrentUseCharacterGender)[0].ToString("D2");
		useClubSprite.SetSprite(_spriteName);
		defaultClubPos = useClubSprite.transform.localPosition;

		_spriteName = "item_ball_" + Singleton<Game>.Instance.OwnedItemsData.GetCurrentWearParts((Player.Gender)Singleton<Game>.Instance.PlayerData.CurrentUseCharacterGender)[1].ToString("D2");
		useBallSprite.SetSprite(_spriteName);
		defaultBallPos = useBallSprite.transform.localPosition;
		defaultBallScale = useBallSprite.transform.localScale;

		// Sets the tab sprites and panels to the same state PressedStatusTab produces.
		mProfilesTabSprite.SetSprite("tab_02_off");
		mStatusTabSprite.SetSprite("tab_00_on");
		mTrophyTabSprite.SetSprite("tab_01_off");

		m_ProfileScreen.SetActive(false);
		m_StatusScreen.SetActive(true);
		m_TrophyScreen.SetActive(false);
		modelObj.SetActive(true);
		if (Singleton<Game>.Instance.PlayerData.CurrentUseCharacterGender == (int)Player.Gender.Man) {
			modelMan.gameObject.SetActive(true);
		} else {
			modelGirl.gameObject.SetActive(true);
		}
		mbIsOpen = true;
	}

	public void Close() {
		mbIsOpen = false;
		modelObj.SetActive(false);
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Reloads the unspent points and all four abilities from player data, dropping any allocation
	/// not yet confirmed. Minus buttons and confirm are hidden because nothing is allocated yet,
	/// and each plus button hides only when its ability already equals the cap. The loop walks
	/// minusButton and indexes plusButton and the four-slot arrays with the same counter, so the
	/// button arrays need matching lengths of at most four.
	/// </summary>
	private void InitStackAbility() {
		mStackAblity			= Singleton<Game>.Instance.PlayerData.StackAbility;
		// Records the point count this allocation started from, for UpdateSkillPoint.
		mStackNum				= mStackAblity;
		mOriginationStackAbilityPoint[0] = mStackAbilityPoint[0]		= mStackAblityPower			= Singleton<Game>.Instance.PlayerData.AbilityPower;
		mOriginationStackAbilityPoint[1] = mStackAbilityPoint[1]		= mStackAblityImpact		= Singleton<Game>.Instance.PlayerData.AbilityImpact;
		mOriginationStackAbilityPoint[2] = mStackAbilityPoint[2]		= mStackAblitySpin			= Singleton<Game>.Instance.PlayerData.AbilitySpin;
		mOriginationStackAbilityPoint[3] = mStackAbilityPoint[3]		= mStackAblityStamina		= Singleton<Game>.Instance.PlayerData.AbilityStamina;
		int _StackAbilityPointIndex = 0;
		foreach (var button in minusButton) {
			button.SetActive(false);
			plusButton[_StackAbilityPointIndex].SetActive(!(mStackAbilityPoint[_StackAbilityPointIndex] == maxConfirAbility));
			_StackAbilityPointIndex++;
		}
		confirmButton.SetActive(false);
	}

	/// <summary>
	/// Rebuilds every label from current game data. It first picks the Japanese or English text
	/// objects and resource folder, where any language other than Japanese falls back to English,
	/// and then fills club, ball, level, score, ability, career, match and title fields. Update
	/// calls it every frame while the screen is open.
	/// </summary>
	private void SetNumber() {
		string _Language = null;
		Game.LanguageIndex _LanguageIndex;
		TextAsset _text;

		switch(LanguageManager.Instance.inLanguage){
			case SystemLanguage.Japanese:
				_LanguageIndex = Game.LanguageIndex.Japanese;
				_Language = textJPName;

				clubName.gameObject.SetActive(true);
				clubNameDisplay = clubName;
				EnglishClubName.gameObject.SetActive(false);

				ballNameDisplay = ballName;
				EnglishBallName.gameObject.SetActive(false);

				ballDescriptionNameDisplay = ballDescriptionName;
				EnglishBallDescriptionName.gameObject.SetActive(false);

				careerRankDisplay = careerRank;
				break;
			default:
				_LanguageIndex = Game.LanguageIndex.English;
				_Language = textENName;

				EnglishClubName.gameObject.SetActive(true);
				clubNameDisplay = EnglishClubName;
				clubName.gameObject.SetActive(false);

				ballNameDisplay = EnglishBallName;
				ballName.gameObject.SetActive(false);

				ballDescriptionNameDisplay = EnglishBallDescriptionName;
				ballDescriptionName.gameObject.SetActive(false);

				careerRankDisplay = EnglishCareerRank;
				break;
		}

		// Loads the club name resource for the current language; with the English folder and club
		// 3 this is "Text/en/clubset_name_3".
		_text = Resources.Load(textDirectoryName + _Language + clubTextName + Singleton<Game>.Instance.OwnedItemsData.GetCurrentWearParts((Player.Gender)Singleton<Game>.Instance.PlayerData.CurrentUseCharacterGender)[0].ToString()) as TextAsset;
		clubNameDisplay.text = _text.text;
		int _ClubPowerHoseiHosei = Singleton<ClubSetHoseiTable>.Instance.GetClubSetHosei(Singleton<Game>.Instance.OwnedItemsData.GetCurrentWearParts((Player.Gender)Singleton<Game>.Instance.PlayerData.CurrentUseCharacterGender)[0]).powerHosei;
		int _ClubImpactHosei = Singleton<ClubSetHoseiTable>.Instance.GetClubSetHosei(Singleton<Game>.Instance.OwnedItemsData.GetCurrentWearParts((Player.Gender)Singleton<Game>.Instance.PlayerData.CurrentUseCharacterGender)[0]).impactHosei;
		int _ClubSpinHosei = Singleton<ClubSetHoseiTable>.Instance.GetClubSetHosei(Singleton<Game>.Instance.OwnedItemsData.GetCurrentWearParts((Player.Gender)Singleton<Game>.Instance.PlayerData.CurrentUseCharacterGender)[0]).controlHosei;
		float _PowerClubsetCorrection = 10;
		float _ImpactClubsetCorrection = 10;
		// Club id 0 gets a base of 5 on the spin bar instead of 10; power and impact always use
		// 10.
		float _SpinClubsetCorrection = Singleton<Game>.Instance.OwnedItemsData.GetCurrentWearParts((Player.Gender)Singleton<Game>.Instance.PlayerData.CurrentUseCharacterGender)[0] != 0 ? 10 : 5;
		// Bar value is clubCorrection times (club correction + base); with clubCorrection 1/30 and
		// a power correction of 5 the bar reads 15/30 = 0.5.
		ClubPowerBar.Value = clubCorrection * (_ClubPowerHoseiHosei + _PowerClubsetCorrection);
		ClubImpactBar.Value = clubCorrection * (_ClubImpactHosei + _ImpactClubsetCorrection);
		ClubSpinBar.Value = clubCorrection * (_ClubSpinHosei + _SpinClubsetCorrection);

		_text = Resources.Load(textDirectoryName + _Language + ballTextName + Singleton<Game>.Instance.OwnedItemsData.GetCurrentWearParts((Player.Gender)Singleton<Game>.Instance.PlayerData.CurrentUseCharacterGender)[1].ToString()) as TextAsset;
		ballNameDisplay.text = _text.text;
		// Ball id 0 shows no count; other balls show "×" and the owned count looked up by ball id.
		if (Singleton<Game>.Instance.OwnedItemsData.GetCurrentWearParts((Player.Gender)Singleton<Game>.Instance.PlayerData.CurrentUseCharacterGender)[1] != 0) {
			ballCount.text = "×" + Singleton<Game>.Instance.OwnedItemsData.OwnedSyouhiEquipCount[Singleton<Game>.Instance.OwnedItemsData.GetCurrentWearParts((Player.Gender)Singleton<Game>.Instance.PlayerData.CurrentUseCharacterGender)[1]].ToString();
		} else {
			ballCount.text = null;
		}
		if (Singleton<Game>.Instance.OwnedItemsData.GetCurrentWearParts((Player.Gender)Singleton<Game>.Instance.PlayerData.CurrentUseCharacterGender)[1] == 0) {
			ballDescriptionNameDisplay.text = null;
		} else {
			// Description resources are numbered from zero while ball ids used here start at 1, so
			// ball 3 loads "ball_st_description_2".
			_text = Resources.Load(textDirectoryName + _Language + ballDescriptionTextName + (Singleton<Game>.Instance.OwnedItemsData.GetCurrentWearParts((Player.Gender)Singleton<Game>.Instance.PlayerData.CurrentUseCharacterGender)[1] - 1).ToString()) as TextAsset;
			ballDescriptionNameDisplay.text = _text.text;
		}

		numberLevel.SetNum(Singleton<Game>.Instance.PlayerData.Lv);
		numberExp.SetNum(Singleton<Game>.Instance.PlayerData.Exp);
		numberStatusLevel.SetNum(Singleton<Game>.Instance.PlayerData.Lv);
		numberStatusExp.SetNum(Singleton<Game>.Instance.PlayerData.Exp);
		// An average or best score equal to maxAbility is displayed as "-" instead of the number.
		if (Singleton<Game>.Instance.PerformanceData.AverageScore == maxAbility) {
			numberAverageScore.SetText("-");
		} else {
			numberAverageScore.SetNum(Singleton<Game>.Instance.PerformanceData.AverageScore);
		}
		if (Singleton<Game>.Instance.PerformanceData.BestScore == maxAbility) {
			numberBestScore.SetText("-");
		} else {
			numberBestScore.SetNum(Singleton<Game>.Instance.PerformanceData.BestScore);
		}
		// Long drive, putt and chip-in are passed a second argument of 1 to SetNum, unlike the
		// other counters.
		numberLongDrive.SetNum(Singleton<Game>.Instance.PerformanceData.LongDrive, 1);
		numberLongPutt.SetNum(Singleton<Game>.Instance.PerformanceData.LongPutt, 1);
		numberLongChipin.SetNum(Singleton<Game>.Instance.PerformanceData.LongChipin, 1);

		// Values below the cap show as numbers, and anything at or above it shows "MAX".
		if (Singleton<Game>.Instance.PlayerData.AbilityPower < maxConfirAbility) {
			numberPower.SetNum(Singleton<Game>.Instance.PlayerData.AbilityPower);
		} else {
			numberPower.SetText("MAX");
		}
		
		if (Singleton<Game>.Instance.PlayerData.AbilityImpact < maxConfirAbility) {
			numberImpact.SetNum(Singleton<Game>.Instance.PlayerData.AbilityImpact);
		} else {
			numberImpact.SetText("MAX");
		}
		
		if (Singleton<Game>.Instance.PlayerData.AbilitySpin < maxConfirAbility) {
			numberSpin.SetNum(Singleton<Game>.Instance.PlayerData.AbilitySpin);
		} else {
			numberSpin.SetText("MAX");
		}
		
		if (Singleton<Game>.Instance.PlayerData.AbilityStamina < maxConfirAbility) {
			numberStamina.SetNum(Singleton<Game>.Instance.PlayerData.AbilityStamina);
		} else {
			numberStamina.SetText("MAX");
		}

		// These counters show the working allocation, so plus and minus presses appear on the next
		// frame through Update.
		numberStackAbilityPoint.SetNum(mStackAblity);
		numberPowerPoint.SetNum(mStackAblityPower);
		numberImpactPoint.SetNum(mStackAblityImpact);
		numberSpinPoint.SetNum(mStackAblitySpin);
		numberStaminaPoint.SetNum(mStackAblityStamina);

		// Formats a club correction as "(+" + two digits + ")": 5 becomes "(+05)" and 12 becomes
		// "(+12)".
		numberrCorrectionPowerPoint.text = brackets[0] + string.Format("{0, 0}", _ClubPowerHoseiHosei).PadLeft(2, '0') + brackets[1];
		numberrCorrectionImpactPoint.text = brackets[0] + string.Format("{0, 0}", _ClubImpactHosei).PadLeft(2, '0') + brackets[1];
		numberrCorrectionSpinPoint.text = brackets[0] + string.Format("{0, 0}", _ClubSpinHosei).PadLeft(2, '0') + brackets[1];

		// Six career entries; a best rank greater than the career player count is shown as "-".
		for (int i = 0, career_Scores; i < 6; ++i) {
			career_Scores = Singleton<Game>.Instance.CarrierData.getBestRank(i);
			if (career_Scores > Golf2Define.CareerModePlayerNum) {
				careerRankDisplay[i].SetText("-" );
			} else {
				careerRankDisplay[i].SetNum(career_Scores);
			}
		}

		int _WhatWins = Singleton<Game>.Instance.MatchPlayData.WhatWins;
		// Losses are not stored; they are games minus wins minus draws, so 20 games with 7 wins
		// and 3 draws gives 10.
		int _WhatLoose = Singleton<Game>.Instance.MatchPlayData.WhatGame - Singleton<Game>.Instance.MatchPlayData.WhatWins - Singleton<Game>.Instance.MatchPlayData.WhatDraws;
		int _WhatDraw = Singleton<Game>.Instance.MatchPlayData.WhatDraws;

		float _WinsRate = 0;
		if (Singleton<Game>.Instance.MatchPlayData.WhatGame != 0) {
			// Percentage of games won; the zero-game guard avoids dividing by zero. With 7 wins
			// out of 20 games this gives 35.
			_WinsRate = (float)_WhatWins / (float)Singleton<Game>.Instance.MatchPlayData.WhatGame * 100;
		}
		
		float _WinHoleRate = 0;
		if (Singleton<Game>.Instance.MatchPlayData.WhatHole != 0) {
			_WinHoleRate = (float)(Singleton<Game>.Instance.MatchPlayData.WhatHoleWins) / (float)Singleton<Game>.Instance.MatchPlayData.WhatHole * 100;
		}

		// Each rate label is expected to have children named after it with "_jp" and "_en"; only
		// the one for the current language stays active.
		if(LanguageManager.Instance.inLanguage == SystemLanguage.Japanese){
			winRateName.transform.FindChild(winRateName.name + "_jp").gameObject.SetActive(true);
			holeRateName.transform.FindChild(holeRateName.name + "_jp").gameObject.SetActive(true);

			winRateName.transform.FindChild(winRateName.name + "_en").gameObject.SetActive(false);
			holeRateName.transform.FindChild(holeRateName.name + "_en").gameObject.SetActive(false);

			// Indexes EnglishMatch with the length of japaneseMatch, so the two arrays are paired
			// one-to-one.
			for(int i = 0;i < japaneseMatch.Length;i++){
				japaneseMatch[i].SetActive(true);
				EnglishMatch[i].SetActive(false);
			}
		}else{
			winRateName.transform.FindChild(winRateName.name + "_en").gameObject.SetActive(true);
			holeRateName.transform.FindChild(holeRateName.name + "_en").gameObject.SetActive(true);

			winRateName.transform.FindChild(winRateName.name + "_jp").gameObject.SetActive(false);
			holeRateName.transform.FindChild(holeRateName.name + "_jp").gameObject.SetActive(false);

			for(int i = 0;i < japaneseMatch.Length;i++){
				japaneseMatch[i].SetActive(false);
				EnglishMatch[i].SetActive(true);
			}
		}

		numberWhatWinsDisplay = (LanguageManager.Instance.inLanguage == SystemLanguage.Japanese) ? numberWhatWins : EnglishNumberWhatWins;
		numberWhatLooseDisplay = (LanguageManager.Instance.inLanguage == SystemLanguage.Japanese) ? numberWhatLoose : EnglishnumberWhatLoose;
		numberWhatDrawDisplay = (LanguageManager.Instance.inLanguage == SystemLanguage.Japanese) ? numberWhatDraw : EnglishnumberWhatDraw;
		numberWinsRateDisplay = (LanguageManager.Instance.inLanguage == SystemLanguage.Japanese) ? numberWinsRate : EnglishnumberWinsRate;
		numberWinsHoleRateDisplay = (LanguageManager.Instance.inLanguage == SystemLanguage.Japanese) ? numberWinsHoleRate : EnglishnumberWinsHoleRate;

		numberWhatWinsDisplay.text = _WhatWins.ToString();
		numberWhatLooseDisplay.text = _WhatLoose.ToString();
		numberWhatDrawDisplay.text = _WhatDraw.ToString();
		
		if (Singleton<Game>.Instance.MatchPlayData.WhatGame == 0) {
			numberWinsRateDisplay.text = "0";
		} else {
			// "#0.0#" keeps one to two decimals: 35 shows "35.0" and 33.333 shows "33.33".
			numberWinsRateDisplay.text = _WinsRate.ToString("#0.0#");
		}
		
		if (Singleton<Game>.Instance.MatchPlayData.WhatGame == 0) {
			numberWinsHoleRateDisplay.text = "0";	
		} else {
			numberWinsHoleRateDisplay.text = _WinHoleRate.ToString("#0.0#");
		}

		// Counts rounds unlocked in a row starting at 1, stopping at the first locked round; with
		// rounds 1 and 2 unlocked and 3 locked it ends at 3.
		int _ClrerNum = 1;
		for (int _i=1; _i<6; _i++) {
			if (Singleton<Game>.Instance.CarrierData.getRoundUnlock(_i) == true) {
				_ClrerNum++;
			}else{
				break;
			}
		}


		// The title text is looked up by title rank and language index, and the same rank picks
		// the medal sprite, so rank 2 shows "medal_02".
		m_TitleRank.text = Singleton<Game>.Instance.RankTitle[(int)Singleton<Game>.Instance.PlayerData.GetTitleRank(), (int)_LanguageIndex];
		m_StatusTitleRank.text = Singleton<Game>.Instance.RankTitle[(int)Singleton<Game>.Instance.PlayerData.GetTitleRank(), (int)_LanguageIndex];
		int _spKind = (int)Singleton<Game>.Instance.PlayerData.GetTitleRank();
		m_MedalGUI.SetSprite("medal_" + _spKind.ToString("D2"));
		m_StatusMedalGUI.SetSprite("medal_" + _spKind.ToString("D2"));
	}

	/// <summary>
	/// Keeps every label following the saved data while open, which is how debug edits, purchases
	/// and allocation presses reach the screen.
	/// </summary>
	void Update() {
		if (mbIsOpen) {
			SetNumber();
		}
	}

	/// <summary>
	/// Opens the purchase window instead of changing points here; UpdateSkillPoint is the method
	/// that takes new StackAbility into the pending allocation.
	/// </summary>
	public void OnPlusAbilityButtonDown() {
		Singleton<SoundManager>.Instance.PlaySE("Decide");

		m_StatusPts_PurchaseScreen.gameObject.SetActive(true);
		m_StatusPts_PurchaseScreen.OpenWindow();
	}

	public void OnPlusPowerButtonDown() {
		Singleton<SoundManager>.Instance.PlaySE("Decide");

		// Moves one unspent point into power only if a point remains and power is below the cap;
		// MoveAbilityUI then refreshes the button states.
		if ((mStackAblity > 0) && (mStackAblityPower < maxConfirAbility)) {
			mStackAblity--;
			mStackAblityPower++;
			MoveAbilityUI();
		}
	}

	public void OnPlusImpactButtonDown() {
		Singleton<SoundManager>.Instance.PlaySE("Decide");

		if ((mStackAblity > 0) && (mStackAblityImpact < maxConfirAbility)) {
			mStackAblity--;
			mStackAblityImpact++;
			MoveAbilityUI();
		}
	}

	public void OnPlusSpinButtonDown() {
		Singleton<SoundManager>.Instance.PlaySE("Decide");

		if ((mStackAblity > 0) && (mStackAblitySpin < maxConfirAbility)) {
			mStackAblity--;
			mStackAblitySpin++;
			MoveAbilityUI();
		}
	}

	public void OnPlusStaminaButtonDown() {
		Singleton<SoundManager>.Instance.PlaySE("Decide");

		if ((mStackAblity > 0) && (mStackAblityStamina < maxConfirAbility)) {
			mStackAblity--;
			mStackAblityStamina++;
			MoveAbilityUI();
		}
	}

	public void OnMinusPowerButtonDown() {
		Singleton<SoundManager>.Instance.PlaySE("Decide");

		// The floor is the saved value, not zero, so only points allocated since the last confirm
		// can be taken back.
		if (mStackAblityPower > Singleton<Game>.Instance.PlayerData.AbilityPower) {
			mStackAblity++;
			mStackAblityPower--;
			MoveAbilityUI();
		}
	}
	
	public void OnMinusImpactButtonDown() {
		Singleton<SoundManager>.Instance.PlaySE("Decide");

		if (mStackAblityImpact > Singleton<Game>.Instance.PlayerData.AbilityImpact) {
			mStackAblity++;
			mStackAblityImpact--;
			MoveAbilityUI();
		}
	}

	public void OnMinusSpinButtonDown() {
		Singleton<SoundManager>.Instance.PlaySE("Decide");

		if (mStackAblitySpin > Singleton<Game>.Instance.PlayerData.AbilitySpin) {
			mStackAblity++;
			mStackAblitySpin--;
			MoveAbilityUI();
		}
	}

	public void OnMinusStaminaButtonDown() {
		Singleton<SoundManager>.Instance.PlaySE("Decide");

		if (mStackAblityStamina > Singleton<Game>.Instance.PlayerData.AbilityStamina) {
			mStackAblity++;
			mStackAblityStamina--;
			MoveAbilityUI();
		}
	}

	/// <summary>
	/// Copies the working values into mStackAbilityPoint and compares them with the snapshot. A
	/// minus button shows when its slot differs from the snapshot, a plus button hides at the cap,
	/// and confirm shows if any slot differs.
	/// </summary>
	private void MoveAbilityUI() {
		mStackAbilityPoint[0] = mStackAblityPower;
		mStackAbilityPoint[1] = mStackAblityImpact;
		mStackAbilityPoint[2] = mStackAblitySpin;
		mStackAbilityPoint[3] = mStackAblityStamina;

		int _StackAbilityPointIndex = 0;
		foreach (var button in minusButton) {
			button.SetActive( !(mStackAbilityPoint[_StackAbilityPointIndex] == mOriginationStackAbilityPoint[_StackAbilityPointIndex] ));
			plusButton[_StackAbilityPointIndex].SetActive(!(mStackAbilityPoint[_StackAbilityPointIndex] == maxConfirAbility));
			_StackAbilityPointIndex++;
		}
		if (mStackAbilityPoint[0] == mOriginationStackAbilityPoint[0] && mStackAbilityPoint[1] == mOriginationStackAbilityPoint[1] && mStackAbilityPoint[2] == mOriginationStackAbilityPoint[2] && mStackAbilityPoint[3] == mOriginationStackAbilityPoint[3]) {
			confirmButton.SetActive(false);
		} else {
			confirmButton.SetActive(true);
		}
	}

	/// <summary>
	/// Commits the allocation by passing each ability's difference from the saved value to the
	/// matching Add method, then saves. It does not subtract from StackAbility here;
	/// InitStackAbility afterwards reloads the remaining points and the new abilities and takes a
	/// fresh snapshot, hiding minus and confirm again.
	/// </summary>
	public void OnDecideButtonDown() {
		Singleton<SoundManager>.Instance.PlaySE("Decide");

		int _SkillPoint = 0;
		int _Power = (mStackAblityPower - Singleton<Game>.Instance.PlayerData.AbilityPower);
		Singleton<Game>.Instance.PlayerData.AddAbilityPower(_Power);
		int _Impact = mStackAblityImpact - Singleton<Game>.Instance.PlayerData.AbilityImpact;
		Singleton<Game>.Instance.PlayerData.AddAbilityImpact(_Impact);
		int _Spin = mStackAblitySpin - Singleton<Game>.Instance.PlayerData.AbilitySpin;
		Singleton<Game>.Instance.PlayerData.AddAbilitySpin(_Spin);
		int _Stamina = mStackAblityStamina - Singleton<Game>.Instance.PlayerData.AbilityStamina;
		Singleton<Game>.Instance.PlayerData.AddAbilityStamina(_Stamina);
		Singleton<Game>.Instance.Save();

		InitStackAbility();
	}
	
	/// <summary>
	/// Hides the model and the other panels, and asks the trophy tab to reload its data each time
	/// it is shown.
	/// </summary>
	public void PressedTrophyTab() {
		Singleton<SoundManager>.Instance.PlaySE("Decide");

		mProfilesTabSprite.SetSprite("tab_02_off");
		mStatusTabSprite.SetSprite("tab_00_off");
		mTrophyTabSprite.SetSprite("tab_01_on");

		m_ProfileScreen.SetActive(false);
		m_StatusScreen.SetActive(false);
		m_TrophyScreen.SetActive(true);
		m_TrophyTab.setTrophyData();
		modelObj.SetActive(false);
	}
	
	public void PressedStatusTab() {
		// Switching to the status tab discards any unconfirmed allocation.
		InitStackAbility();

		Singleton<SoundManager>.Instance.PlaySE("Decide");

		mProfilesTabSprite.SetSprite("tab_02_off");
		mStatusTabSprite.SetSprite("tab_00_on");
		mTrophyTabSprite.SetSprite("tab_01_off");

		m_ProfileScreen.SetActive(false);
		m_StatusScreen.SetActive(true);
		m_TrophyScreen.SetActive(false);
		modelObj.SetActive(true);
		if (Singleton<Game>.Instance.PlayerData.CurrentUseCharacterGender == (int)Player.Gender.Man) {
			modelMan.gameObject.SetActive(true);
		} else {
			modelGirl.gameObject.SetActive(true);
		}
	}
	
	public void PressedProfileTab() {
		Singleton<SoundManager>.Instance.PlaySE("Decide");

		mProfilesTabSprite.SetSprite("tab_02_on");
		mStatusTabSprite.SetSprite("tab_00_off");
		mTrophyTabSprite.SetSprite("tab_01_off");

		m_ProfileScreen.SetActive(true);
		m_StatusScreen.SetActive(false);
		m_TrophyScreen.SetActive(false);
		modelObj.SetActive(true);
		if (Singleton<Game>.Instance.PlayerData.CurrentUseCharacterGender == (int)Player.Gender.Man) {
			modelMan.gameObject.SetActive(true);
		} else {
			modelGirl.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Brings new StackAbility into the pending count without losing points already allocated.
	/// Example: saved was 5 and the player allocated 2 (mStackAblity 3); a purchase then makes it
	/// 8, so mStackAblity becomes 8 - 5 + 3 = 6. With nothing allocated both branches give the
	/// saved value.
	/// </summary>
	public void UpdateSkillPoint() {
		if (mStackNum == mStackAblity) {
			mStackAblity = Singleton<Game>.Instance.PlayerData.StackAbility;
		} else {
			mStackAblity = Singleton<Game>.Instance.PlayerData.StackAbility - mStackNum + mStackAblity;
		}
		mStackNum = Singleton<Game>.Instance.PlayerData.StackAbility;
	}
	
	/// <summary>
	/// In debug builds only, draws a button that toggles the extra debug buttons on and off, with
	/// sizes and positions scaled by the screen resolution.
	/// </summary>
	void OnGUI() {
		if (Debug.isDebugBuild) {
			var _screenResolutionScale = Utility.GetScreenResolutionScale();

			Vector2 _coodinates = new Vector2(432, 96);
			// Buttons sharing one ValueOffsetter take their y from successive GetValueAndOffset
			// calls, starting at the scaled 96 with a scaled 64-unit step.
			ValueOffsetter _ValueOffsetter = new ValueOffsetter(_coodinates.y * _screenResolutionScale.y, 64 * _screenResolutionScale.y);

			string _commandName = "Debug_Status";
			if (GUI.Button(new Rect(_coodinates.x * _screenResolutionScale.x, _ValueOffsetter.GetValueAndOffset(), _commandName.Length * 9 * _screenResolutionScale.x, 64 * _screenResolutionScale.y), _commandName)) {
				if (debugflag){
					debugflag = false;
				}else{
					debugflag = true;
				}
			}

			if (debugflag) {
				OnDebugEnable();
			}
		}
	}

	/// <summary>
	/// Draws debug buttons in columns at x 324, 216, 108 and 0 (scaled). Each one changes player or
	/// tournament data and saves right away, and Update's refresh shows the result.
	/// </summary>
	private void OnDebugEnable() {
		var _screenResolutionScale = Utility.GetScreenResolutionScale();

		Vector2 _coodinates = new Vector2(324, 96);
		ValueOffsetter _ValueOffsetter = new ValueOffsetter(_coodinates.y * _screenResolutionScale.y, 64 * _screenResolutionScale.y);
		string _commandName = "Level +1";
		if (GUI.Button(new Rect(_coodinates.x * _screenResolutionScale.x, _ValueOffsetter.GetValueAndOffset(), _commandName.Length * 9 * _screenResolutionScale.x, 64 * _screenResolutionScale.y), _commandName)) {
			Singleton<Game>.Instance.PlayerData.SetLevel_Debug(1);
			Singleton<Game>.Instance.Save();
		}
		string _commandName2 = "Level -1";
		if (GUI.Button(new Rect(_coodinates.x * _screenResolutionScale.x, _ValueOffsetter.GetValueAndOffset(), _commandName.Length * 9 * _screenResolutionScale.x, 64 * _screenResolutionScale.y), _commandName2)) {
			Singleton<Game>.Instance.PlayerData.SetLevel_Debug(-1);
			Singleton<Game>.Instance.Save();
		}

		string _commandName3 = "パラメーター" + status_Status.ToString();
		if (GUI.Button(new Rect(_coodinates.x * _screenResolutionScale.x, _ValueOffsetter.GetValueAndOffset(), _commandName.Length * 13 * _screenResolutionScale.x, 64 * _screenResolutionScale.y), _commandName3)) {
			// Cycles through the four STATUSSTATUS values and wraps from the last back to the
			// first.
			if ((int)status_Status < 3) {
				status_Status++;
			} else {
				status_Status = 0;
			}
		}
		string _commandName4 = "パラメーターリセット";
		if (GUI.Button(new Rect(_coodinates.x * _screenResolutionScale.x, _ValueOffsetter.GetValueAndOffset(), _commandName.Length * 13 * _screenResolutionScale.x, 64 * _screenResolutionScale.y), _commandName4)) {
			// Sets one ability to zero according to the selected STATUSSTATUS, then saves.
			switch(status_Status){
				case STATUSSTATUS.POWER:
					Singleton<Game>.Instance.PlayerData.AbilityImpact = 0;
					break;
				case STATUSSTATUS.IMPACT:
					Singleton<Game>.Instance.PlayerData.AbilityPower = 0;
					break;
				case STATUSSTATUS.CONTROL:
					Singleton<Game>.Instance.PlayerData.AbilitySpin = 0;
					break;
				case STATUSSTATUS.STAMINA:
					Singleton<Game>.Instance.PlayerData.AbilityStamina = 0;
					break;
			}
			Singleton<Game>.Instance.Save();
		}
		string _commandName5 = "パラメーターMAX";
		if (GUI.Button(new Rect(_coodinates.x * _screenResolutionScale.x, _ValueOffsetter.GetValueAndOffset(), _commandName.Length * 13 * _screenResolutionScale.x, 64 * _screenResolutionScale.y), _commandName5)) {
			// Sets one ability to the cap according to the selected STATUSSTATUS, then saves.
			switch(status_Status){
				case STATUSSTATUS.POWER:
					Singleton<Game>.Instance.PlayerData.AbilityImpact = maxConfirAbility;
					break;
				case STATUSSTATUS.IMPACT:
					Singleton<Game>.Instance.PlayerData.AbilityPower = maxConfirAbility;
					break;
				case STATUSSTATUS.CONTROL:
					Singleton<Game>.Instance.PlayerData.AbilitySpin = maxConfirAbility;
					break;
				case STATUSSTATUS.STAMINA:
					Singleton<Game>.Instance.PlayerData.AbilityStamina = maxConfirAbility;
					break;
			}
			Singleton<Game>.Instance.Save();
		}

		_screenResolutionScale    = Utility.GetScreenResolutionScale();
		_coodinates       = new Vector2(216, 96);
		_ValueOffsetter   = new ValueOffsetter(_coodinates.y * _screenResolutionScale.y, 64 * _screenResolutionScale.y);

		string _commandName6 = "ステータス +10";
		if (GUI.Button(new Rect(_coodinates.x * _screenResolutionScale.x, _ValueOffsetter.GetValueAndOffset(), _commandName.Length * 13 * _screenResolutionScale.x, 64 * _screenResolutionScale.y), _commandName6)) {
			// Adds ten to both the saved and the pending point counts, and clamps both to
			// maxAbility when the saved count passes it.
			Singleton<Game>.Instance.PlayerData.StackAbility += 10;
			mStackAblity += 10;
			if (Singleton<Game>.Instance.PlayerData.StackAbility > maxAbility) {
				Singleton<Game>.Instance.PlayerData.StackAbility = mStackAblity = maxAbility;
			}
			Singleton<Game>.Instance.Save();
		}

		string _commandName7 = "ステータス -10";
		if (GUI.Button(new Rect(_coodinates.x * _screenResolutionScale.x, _ValueOffsetter.GetValueAndOffset(), _commandName.Length * 13 * _screenResolutionScale.x, 64 * _screenResolutionScale.y), _commandName7)) {
			// Takes ten from both counts, and sets both to zero if the saved count goes negative.
			Singleton<Game>.Instance.PlayerData.StackAbility -= 10;
			mStackAblity -= 10;
			if (Singleton<Game>.Instance.PlayerData.StackAbility < 0) {
				Singleton<Game>.Instance.PlayerData.StackAbility = mStackAblity = 0;
			}
			Singleton<Game>.Instance.Save();
		}

		_screenResolutionScale    = Utility.GetScreenResolutionScale();

		_coodinates       = new Vector2(108, 96);
		_ValueOffsetter   = new ValueOffsetter(_coodinates.y * _screenResolutionScale.y, 64 * _screenResolutionScale.y);
		
		string _commandName9  = "トロフィー+";
		if (GUI.Button(new Rect(_coodinates.x * _screenResolutionScale.x, _ValueOffsetter.GetValueAndOffset(), _commandName.Length * 13 * _screenResolutionScale.x, 64 * _screenResolutionScale.y), _commandName9)) {
			// Adds one bronze, one silver and one gold trophy to the event chosen with the button
			// below.
			Singleton<Game>.Instance.TournamentData.addBronzeTrophy(trophyNuM, 1);
			Singleton<Game>.Instance.TournamentData.addSilverTrophy(trophyNuM, 1);
			Singleton<Game>.Instance.TournamentData.addGoldTrophy(trophyNuM, 1);

			Singleton<Game>.Instance.Save();
		}
		string _commandName10 = "Event" + trophyNuM.ToString();
		if (GUI.Button(new Rect(_coodinates.x * _screenResolutionScale.x, _ValueOffsetter.GetValueAndOffset(), _commandName.Length * 13 * _screenResolutionScale.x, 64 * _screenResolutionScale.y), _commandName10)) {
			// Steps the event index 0 to 11 and wraps back to 0.
			trophyNuM++;
			if (trophyNuM > 11) {
				trophyNuM = 0;
			}
		}
		_screenResolutionScale    = Utility.GetScreenResolutionScale();
		_coodinates       = new Vector2(0, 96);
		_ValueOffsetter   = new ValueOffsetter(_coodinates.y * _screenResolutionScale.y, 64 * _screenResolutionScale.y);

		string _commandName8 = "ALLパラメーターリセット";
		// Sets all four abilities to zero and saves; the working allocation is left as it is until
		// InitStackAbility runs again.
		if (GUI.Button(new Rect(_coodinates.x * _screenResolutionScale.x, _ValueOffsetter.GetValueAndOffset(), _commandName.Length * 13 * _screenResolutionScale.x, 64 * _screenResolutionScale.y), _commandName8)) {
			Singleton<Game>.Instance.PlayerData.AbilityImpact = 0;
			Singleton<Game>.Instance.PlayerData.AbilityPower = 0;
			Singleton<Game>.Instance.PlayerData.AbilitySpin = 0;
			Singleton<Game>.Instance.PlayerData.AbilityStamina = 0;
			Singleton<Game>.Instance.Save();
		}

		string _commandName11 = "ALLパラメーターMAX";
		// Sets all four abilities to the cap and saves.
		if (GUI.Button(new Rect(_coodinates.x * _screenResolutionScale.x, _ValueOffsetter.GetValueAndOffset(), _commandName.Length * 13 * _screenResolutionScale.x, 64 * _screenResolutionScale.y), _commandName11)) {
			Singleton<Game>.Instance.PlayerData.AbilityImpact = maxConfirAbility;
			Singleton<Game>.Instance.PlayerData.AbilityPower = maxConfirAbility;
			Singleton<Game>.Instance.PlayerData.AbilitySpin = maxConfirAbility;
			Singleton<Game>.Instance.PlayerData.AbilityStamina = maxConfirAbility;
			Singleton<Game>.Instance.Save();
		}
	}
}
