/*
 * Fills and runs a confirmation screen shown before play starts. On enable it shows the player
 * model for the current character's gender, sets the club and ball sprites from the equipped wear
 * parts, and shows four ability values capped at 99; Update refreshes those values every frame.
 * The back and start buttons pass control to one of four mode screens, chosen by
 * Game.ModeInfomation, and both clear Game.ConfirmationWindowFlg, which OnEnable sets. DeleteFlag
 * ties OnEnable, DeleteModel and OnDisable together so the model teardown runs once per showing.
 * In debug builds OnGUI also draws buttons that edit NPC debug parameters.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ConfirmationManager : MonoBehaviour
{
	public GameObject StateTransition;
	/// <summary>
	/// Kept out of serialization. OnEnable clears it and DeleteModel sets it, so OnDisable only
	/// tears the model down when DeleteModel has not already done so.
	/// </summary>
	[NonSerialized] 
	public bool DeleteFlag = false;

	[SerializeField]
	private UnityNumberCounter numberPower;
	[SerializeField]
	private UnityNumberCounter numberImpact;
	[SerializeField]
	private UnityNumberCounter numberSpin;
	[SerializeField]
	private UnityNumberCounter numberStamina;
	[SerializeField]
	private Text numberrCorrectionPowerPoint;
	[SerializeField]
	private Text numberrCorrectionImpactPoint;
	[SerializeField]
	private Text numberrCorrectionSpinPoint;
	[SerializeField]
	private UnityNumberCounter numberrClubPowerPoint;
	[SerializeField]
	private UnityNumberCounter numberrClubImpactPoint;
	[SerializeField]
	private UnityNumberCounter numberrClubSpinPoint;
	[SerializeField]
	private Text clubName;
	[SerializeField]
	private Text ballCount;
	[SerializeField]
	private Text ballName;
	private string[] brackets = new string[]{"(+",")"};

	[SerializeField]
	private GameObject modelObj;
	[SerializeField]
	private Player modelMan;
	[SerializeField]
	private Player modelGirl;
	[SerializeField]
	private tk2dSprite useClubSprite;
	[SerializeField]
	private tk2dSprite useBallSprite;
	/// <summary>
	/// Both names are captured on the first OnEnable, while the sprites still hold their initial
	/// names. Later SetSprite calls therefore never change the template, and each showing replaces
	/// "00" in the same base name.
	/// </summary>
	private string clubSpriteTemplateName;
	private string ballSpriteTemplateName;

	private const string clubTextName = "clubset_name_";
	private const string ballTextName = "ball_name_";
	private const string textDirectoryName = "Text/";
	private const string textJPName = "jp/";
	private const string textENName = "en/";

	[SerializeField]
	private CourseSelect courseSelectScreen;
	[SerializeField]
	private CarrierGUI carrierGUIScreen;
	[SerializeField]
	private MatchPlayOpponentScreen matchPlayOpponentScreen;
	[SerializeField]
	private TournamentDetailScreen tournamentDetailScreen;

	[SerializeField]
	public GameObject customButton;
	[SerializeField]
	private GameObject[] equipmentObject;
	[SerializeField]
	private GameObject mainCamera;
	[SerializeField]
	private GameObject modelCamera;
	[SerializeField]
	private GameObject editScreen;
	[SerializeField]
	private GameObject touchFilterScreen;

	private void OnEnable(){
		DeleteFlag = false;
		Singleton<Fade>.Instance.SetFadefilterLayer("ThisSide");
		Singleton<Game>.Instance.ConfirmationWindowFlg = true;
		// The parent is switched on first because GetComponentInChildren without includeInactive
		// skips components on inactive objects. PlayerModelCustom could not be found while
		// modelObj was off. It is switched off again once the model is reset.
		modelObj.SetActive(true);
		// Gender 0 selects the man model; any other value selects the girl model.
		// OnBackButtonPressed, StopModel and ModelActive use the same test.
		if(Singleton<Game>.Instance.PlayerData.CurrentUseCharacterGender == 0){
			modelMan.gameObject.SetActive(true);
			modelMan.GetComponentInChildren<PlayerModelCustom>().ResetPos();
			modelMan.ModelWearPartsUpdate(null);
		}else{
			modelGirl.gameObject.SetActive(true);
			modelGirl.GetComponentInChildren<PlayerModelCustom>().ResetPos();
			modelGirl.ModelWearPartsUpdate(null);
		}
		modelObj.SetActive(false);
		// The sprite's original name is used as a template: its "00" is replaced by the equipped club
		// index as two digits, so index 3 gives "...03...". Element 0 of the wear parts is the
		// club, element 1 the ball.
		if (clubSpriteTemplateName == null) clubSpriteTemplateName = useClubSprite.CurrentSprite.name;
		if (ballSpriteTemplateName == null) ballSpriteTemplateName = useBallSprite.CurrentSprite.name;
		string name = clubSpriteTemplateName.Replace("00" , Singleton<Game>.Instance.OwnedItemsData.GetCurrentWearParts((Player.Gender)Singleton<Game>.Instance.PlayerData.CurrentUseCharacterGender)[0].ToString("D2"));
		useClubSprite.SetSprite(name);
		name = ballSpriteTemplateName.Replace("00" , Singleton<Game>.Instance.OwnedItemsData.GetCurrentWearParts((Player.Gender)Singleton<Game>.Instance.PlayerData.CurrentUseCharacterGender)[1].ToString("D2"));
		useBallSprite.SetSprite(name);
		string currentLanguage = null;

		Game.LanguageIndex setLanguageIndex;
		switch( LanguageManager.Instance.inLanguage)
		{
		case SystemLanguage.Japanese:
			setLanguageIndex = Game.LanguageIndex.Japanese;
			currentLanguage = textJPName;
			break;
			
		default :
			setLanguageIndex = Game.LanguageIndex.English;
			currentLanguage = textENName;
			break;
		}

		int addPower1 = Singleton<ClubSetHoseiTable>.Instance.GetClubSetHosei(Singleton<Game>.Instance.OwnedItemsData.GetCurrentWearParts((Player.Gender)Singleton<Game>.Instance.PlayerData.CurrentUseCharacterGender)[0]).powerHosei;
		int addImpact1 = Singleton<ClubSetHoseiTable>.Instance.GetClubSetHosei(Singleton<Game>.Instance.OwnedItemsData.GetCurrentWearParts((Player.Gender)Singleton<Game>.Instance.PlayerData.CurrentUseCharacterGender)[0]).impactHosei;
		int addSpin1 = Singleton<ClubSetHoseiTable>.Instance.GetClubSetHosei(Singleton<Game>.Instance.OwnedItemsData.GetCurrentWearParts((Player.Gender)Singleton<Game>.Instance.PlayerData.CurrentUseCharacterGender)[0]).controlHosei;

		// Values below 99 go through SetNum; anything at or above 99 shows the literal "99". For
		// example, an AbilityPower of 120 is displayed as 99.
		if (Singleton<Game>.Instance.PlayerData.AbilityPower < 99) {
			numberPower.SetNum(Singleton<Game>.Instance.PlayerData.AbilityPower);
		}else{
			numberPower.SetText("99");
		}
		if (Singleton<Game>.Instance.PlayerData.AbilityImpact < 99) {
			numberImpact.SetNum(Singleton<Game>.Instance.PlayerData.AbilityImpact);
		}else{
			numberImpact.SetText("99");
		}
		if (Singleton<Game>.Instance.PlayerData.AbilitySpin < 99) {
			numberSpin.SetNum(Singleton<Game>.Instance.PlayerData.AbilitySpin);
		}else{
			numberSpin.SetText("99");
		}
		if (Singleton<Game>.Instance.PlayerData.AbilityStamina < 99) {
			numberStamina.SetNum(Singleton<Game>.Instance.PlayerData.AbilityStamina);
		}else{
			numberStamina.SetText("99");
		}

		// The main camera is hidden in every mode except MatchPlay. OnBackButtonPressed brings it
		// back with a fade under the same condition.
		if (Singleton<Game>.Instance.ModeInfomation != Game.ModeInfo.MatchPlay) {
			mainCamera.SetActive(false);
		}
		// The model is shown at once, and ModelOn sets it active again after any running fade
		// ends. The coroutine is started by its method name, so renaming ModelOn would break this
		// call.
		modelObj.SetActive (true);
		StartCoroutine ("ModelOn");
	}

	private void OnDisable()
	{
		// When DeleteModel already ran during this showing, the model is already hidden and the
		// fade layer is already "GUI", so the teardown is skipped.
		if(!DeleteFlag){
			DeleteModel();
		}
	}

	/// <summary>
	/// Repeats the 99 cap from OnEnable every frame, so ability changes made while the screen is
	/// open appear immediately.
	/// </summary>
	private void Update(){
		if (Singleton<Game>.Instance.PlayerData.AbilityPower < 99) {
			numberPower.SetNum(Singleton<Game>.Instance.PlayerData.AbilityPower);
		}else{
			numberPower.SetText("99");
		}
		if (Singleton<Game>.Instance.PlayerData.AbilityImpact < 99) {
			numberImpact.SetNum(Singleton<Game>.Instance.PlayerData.AbilityImpact);
		}else{
			numberImpact.SetText("99");
		}
		if (Singleton<Game>.Instance.PlayerData.AbilitySpin < 99) {
			numberSpin.SetNum(Singleton<Game>.Instance.PlayerData.AbilitySpin);
		}else{
			numberSpin.SetText("99");
		}
		if (Singleton<Game>.Instance.PlayerData.AbilityStamina < 99) {
			numberStamina.SetNum(Singleton<Game>.Instance.PlayerData.AbilityStamina);
		}else{
			numberStamina.SetText("99");
		}
	}

	private IEnumerator ModelOn(){
		// WaitWhile checks the predicate once per frame and resumes on the first frame where
		// Fade.fadeflag is false.
		yield return new WaitWhile(() => Singleton<Fade>.Instance.fadeflag);
		modelObj.SetActive (true);
	}

	public void ModelCameraActive(bool active){
		modelCamera.SetActive(active);
	}

	private IEnumerator ModelCameraON(){
		yield return new WaitForSeconds(0.05f);
		ModelCameraActive(true);
	}

	/// <summary>
	/// Order matters here. Deactivating this object runs OnDisable at once, and with DeleteFlag
	/// still false that calls DeleteModel before the sound plays and the mode screen takes over.
	/// Players who have not upgraded get an ad in Practice, Carrier and MatchPlay, but not in
	/// Tournament.
	/// </summary>
	public void OnBackButtonPressed() {
		if (Singleton<Game>.Instance.ModeInfomation != Game.ModeInfo.MatchPlay) {
			Singleton<FadeWaitChange>.Instance.StartFadeGameObject(mainCamera, true);
		}
		Singleton<Game>.Instance.ConfirmationWindowFlg = false;
		if(Singleton<Game>.Instance.PlayerData.CurrentUseCharacterGender == 0){
			modelMan.gameObject.SetActive(false);
		}else{
			modelGirl.gameObject.SetActive(false);
		}
		Singleton<Fade>.Instance.SetFadefilterLayer("GUI");
		modelObj.SetActive(false);
		// The method keeps running after the object is deactivated, so the code below it still
		// executes.
		gameObject.SetActive(false);

		Singleton<SoundManager>.Instance.PlaySE("Cancel");

		switch(Singleton<Game>.Instance.ModeInfomation)
		{
		case Game.ModeInfo.Practice:
			courseSelectScreen.ReturnPlayerSelect();
			if( Singleton<Game>.Instance.IsUpgrade == false)
			{
				AdMobManager.instance.show();
			}
			break;
		case Game.ModeInfo.Carrier:
			carrierGUIScreen.ReturnSelect();
			if( Singleton<Game>.Instance.IsUpgrade == false)
			{
				AdMobManager.instance.show();
			}
			break;
		case Game.ModeInfo.MatchPlay:
			matchPlayOpponentScreen.ReturnSelect();
			if( Singleton<Game>.Instance.IsUpgrade == false)
			{
				AdMobManager.instance.show();
			}
			break;
		case Game.ModeInfo.Tournament:
			tournamentDetailScreen.ReturnSelect();
			break;
		}
	}

	private void EditPressed(){
		editScreen.SetActive(true);
	}

	/// <summary>
	/// Hides the model through ModelActive, returns the fade filter to the "GUI" layer, and sets
	/// DeleteFlag so the next OnDisable does not repeat this work.
	/// </summary>
	public void DeleteModel(){
		ModelActive(false);
		Singleton<Fade>.Instance.SetFadefilterLayer("GUI");
		DeleteFlag = true;
	}

	/// <summary>
	/// Acts only on the model for the current gender. The Unity bool test on the reference skips it
	/// when it is unassigned or destroyed.
	/// </summary>
	public void StopModel()
	{
		if (Singleton<Game>.Instance.PlayerData.CurrentUseCharacterGender == 0)
		{
			if (modelMan)
			{
				modelMan.UpdateAnimator();
				modelMan.StopAnimation();
			}
		}
		else
		{
			if (modelGirl)
			{
				modelGirl.UpdateAnimator();
				modelGirl.StopAnimation();
			}
		}
	}

	/// <summary>
	/// The model is stopped in every mode except Practice and MatchPlay. ConfirmationWindowFlg is
	/// cleared before the chosen screen's StartGame runs. MatchPlay also sets
	/// AdmobRectangleManager.ReserveFlag after StartGame.
	/// </summary>
	public void StartPressed(){
		touchFilterScreen.SetActive(true);

		Singleton<SoundManager>.Instance.PlaySE("Decide");

		if (Game.ModeInfo.Practice != Singleton<Game>.Instance.ModeInfomation && Game.ModeInfo.MatchPlay != Singleton<Game>.Instance.ModeInfomation)
		{
			this.StopModel();
		}

		Singleton<Game>.Instance.ConfirmationWindowFlg = false;
		switch(Singleton<Game>.Instance.ModeInfomation)
		{
		case Game.ModeInfo.Practice:
			courseSelectScreen.StartGame();
			break;
		case Game.ModeInfo.Carrier:
			carrierGUIScreen.StartGame();
			break;
		case Game.ModeInfo.MatchPlay:
			matchPlayOpponentScreen.StartGame();
			AdmobRectangleManager.Instance.ReserveFlag = true;
			break;
		case Game.ModeInfo.Tournament:
			tournamentDetailScreen.StartGame();
			break;
		}
	}

	/// <summary>
	/// Hides the current gender's model and then modelObj. Each reference is checked first, so a
	/// missing or destroyed object is skipped instead of throwing.
	/// </summary>
	public void ModelActive(bool active){
		if(Singleton<Game>.Instance.PlayerData.CurrentUseCharacterGender == 0){
			if(modelMan){
				modelMan.gameObject.SetActive(false);
			}
		}else{
			if(modelGirl){
				modelGirl.gameObject.SetActive(false);
			}
		}
		if(modelObj){
			modelObj.SetActive(false);
		}
	}

	/// <summary>
	/// GUI.Button returns true only on the click event, even though OnGUI can run several times per
	/// frame. The first block scales from a 540x960 layout: on a 1080x1920 screen ScaleX is 2, so
	/// the toggle sits at x=880, y=532. The NPC panel after the early return scales from 640x960
	/// instead.
	/// </summary>
	void OnGUI()
	{
		if (Debug.isDebugBuild)
		{
			float ScaleX;
			float ScaleY;
			ValueOffsetter offset = new ValueOffsetter(100F, 80F);
			ScaleX = Screen.width / 540.0F;
			ScaleY = Screen.height / 960.0F;
			if(GUI.Button(new Rect(440*ScaleX, 266*ScaleY, 100*ScaleX, 40*ScaleY), "DebugNPC")) {
				Singleton<DebugManager>.Instance.DebugParams.DebugNpcGuiEnabled = !Singleton<DebugManager>.Instance.DebugParams.DebugNpcGuiEnabled;
			}
		}
		// With the NPC panel turned off, only the toggle button is drawn.
		if (!Singleton<DebugManager>.Instance.DebugParams.DebugNpcGuiEnabled)
		{
			return;
		}
		if (Debug.isDebugBuild)
		{
			float ScaleX;
			float ScaleY;
			float width = 10F;
			ValueOffsetter offset = new ValueOffsetter(100F, 80F);
			float buttonWidth = 180F;

			ScaleX = Screen.width / 640.0F;
			ScaleY = Screen.height / 960.0F;
			//NPC0のスコア変更
			Vector2 scrollArea = new Vector2(width*ScaleX, offset.GetValueAndOffset()*ScaleY);
			if(GUI.Button(new Rect(scrollArea.x, scrollArea.y, buttonWidth*ScaleX, 64*ScaleY), "NPC0スコア:"+Singleton<DebugManager>.Instance.DebugParams.Npc0score+" +")) {
				Singleton<DebugManager>.Instance.DebugParams.Npc0score += 1;
			}
			scrollArea = new Vector2(width*ScaleX, offset.GetValueAndOffset()*ScaleY);
			if(GUI.Button(new Rect(scrollArea.x, scrollArea.y, buttonWidth*ScaleX, 64*ScaleY), "NPC0スコア:"+Singleton<DebugManager>.Instance.DebugParams.Npc0score+" -")) {
				Singleton<DebugManager>.Instance.DebugParams.Npc0score -= 1;
			}
			scrollArea = new Vector2(width*ScaleX, offset.GetValueAndOffset()*ScaleY);
			if(GUI.Button(new Rect(scrollArea.x, scrollArea.y, buttonWidth*ScaleX, 64*ScaleY), "NPC1スコア:"+Singleton<DebugManager>.Instance.DebugParams.Npc1score+" +")) {
				Singleton<DebugManager>.Instance.DebugParams.Npc1score += 1;
			}
			scrollArea = new Vector2(width*ScaleX, offset.GetValueAndOffset()*ScaleY);
			if(GUI.Button(new Rect(scrollArea.x, scrollArea.y, buttonWidth*ScaleX, 64*ScaleY), "NPC1スコア:"+Singleton<DebugManager>.Instance.DebugParams.Npc1score+" -")) {
				Singleton<DebugManager>.Instance.DebugParams.Npc1score -= 1;
			}

			//NPCの番号変更
			scrollArea = new Vector2(200*ScaleX, 100*ScaleY);
			if(GUI.Button(new Rect(scrollArea.x, scrollArea.y, buttonWidth*ScaleX, 64*ScaleY), "NPC0番号:"+Singleton<DebugManager>.Instance.DebugParams.Npc0num+" +")) {
				Singleton<DebugManager>.Instance.DebugParams.Npc0num += 1;
			}
			scrollArea = new Vector2(200*ScaleX, 180*ScaleY);
			if(GUI.Button(new Rect(scrollArea.x, scrollArea.y, buttonWidth*ScaleX, 64*ScaleY), "NPC0番号:"+Singleton<DebugManager>.Instance.DebugParams.Npc0num+" -")) {
				Singleton<DebugManager>.Instance.DebugParams.Npc0num -= 1;
			}
			scrollArea = new Vector2(200*ScaleX, 260*ScaleY);
			if(GUI.Button(new Rect(scrollArea.x, scrollArea.y, buttonWidth*ScaleX, 64*ScaleY), "NPC1番号:"+Singleton<DebugManager>.Instance.DebugParams.Npc1num+" +")) {
				Singleton<DebugManager>.Instance.DebugParams.Npc1num += 1;
			}
			scrollArea = new Vector2(200*ScaleX, 340*ScaleY);
			if(GUI.Button(new Rect(scrollArea.x, scrollArea.y, buttonWidth*ScaleX, 64*ScaleY), "NPC1番号:"+Singleton<DebugManager>.Instance.DebugParams.Npc1num+" -")) {
				Singleton<DebugManager>.Instance.DebugParams.Npc1num -= 1;
			}

			//NPCの振る舞い指定
			scrollArea = new Vector2(width*ScaleX, offset.GetValueAndOffset()*ScaleY);
			// The label reflects the current UseDebugNpc value, and a click flips it. The next
			// OnGUI pass then draws the other label.
			if (Singleton<DebugManager>.Instance.DebugParams.UseDebugNpc)
			{
				if (GUI.Button(new Rect(scrollArea.x, scrollArea.y, buttonWidth*ScaleX, 64*ScaleY), "現在NPC動作固定"))
				{
					Singleton<DebugManager>.Instance.DebugParams.UseDebugNpc = false;
				}
			}
			else
			{
				if (GUI.Button(new Rect(scrollArea.x, scrollArea.y, buttonWidth*ScaleX, 64*ScaleY), "現在NPC動作ランダム"))
				{
					Singleton<DebugManager>.Instance.DebugParams.UseDebugNpc = true;
				}
			}
		}
	}
}
