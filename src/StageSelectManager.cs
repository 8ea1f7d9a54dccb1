/*
 * Runs the stage (class) selection screen. Start counts visits, hides the upgrade button and ads
 * once upgraded, shows the class tutorial if needed, reopens the last chosen class, starts BGM and
 * fades in, naming CompleteFadeIn as the fade callback. CompleteFadeIn saves the first-tutorial
 * flag, shows an interstitial or refreshes the banner, and then shows either the upgrade window or
 * the more-games window, chosen by visit-count parity. Update keeps the logout and more-games
 * buttons in step with state, finishes a social request left waiting on login, and refreshes the
 * banner every 30 seconds. The state is shared through the Game singleton (ClassType, the tutorial
 * flags, IsUpgrade and the counters), so choices here carry over to later visits.
 */
using UnityEngine;

public class StageSelectManager : MonoBehaviour {

	//課題１ステージ選択画面をひとまとめに--ClassSelectGUIに格納し、一括で表示するようにした
	[SerializeField] private GameObject classSelectGUI;
	
	[SerializeField] private CourseSelect courseSelect;
	
	[SerializeField] private GameObject optionGUI;
	[SerializeField] private RestorePurchasesWindow restoreWindow;
	[SerializeField] private GameObject restoreButton;
	[SerializeField] private GameObject upgradeButton;
	[SerializeField] private GameObject upgradeWindow;
	[SerializeField] private GameObject moregamesWindow;
	
	[SerializeField] private GameObject leaderboardButton;
	[SerializeField] private GameObject achievementButton;
	
	[SerializeField] private GameObject moregamesButton;
	
	[SerializeField] private GameObject ClassSelectTutorial;

	[SerializeField] private AutoTextSetter   ClassSelectTutorialText;    
	
	[SerializeField] private GameObject       CourseSelectTutorial;
	
	[SerializeField] private AutoTextSetter   CourseSelectTutorialText;    
	
	//課題02:Admob直接導入（ここから）
	[SerializeField] private GameObject[] GooglePlayIcon;
	[SerializeField] private GameObject logOutButton;
	[SerializeField] private GameObject logOutWindow;
	[SerializeField] private GameObject LoginWindow;
	
	//課題02:Admob直接導入（ここまで）
	#pragma warning disable 0219
	private bool isClassSelect = false;
	#pragma warning restore 0219
	/// <summary>
	/// Waiting social view: 0 none, 1 achievements, 2 leaderboard. It is set when the login window
	/// opens and used up in Update once authenticated.
	/// </summary>
	private int selectSocial;
	// Use this for initialization
	void Start () {
	
		// Course select stays hidden until a class is opened, either below or by a UI handler.
		courseSelect.gameObject.SetActive(false);
		
		// Incremented on every entry to this screen; CompleteFadeIn uses its parity to pick the
		// upsell window.
		Singleton<Game>.Instance.SelectPassCount +=1;
		if(Singleton<Game>.Instance.IsUpgrade){
			upgradeButton.SetActive(false);
			
			//課題03:ゲーム内広告非表示２（ここから）
			AdMobManager.instance.SetUpgrade(true);
			AdMobManager.instance.hide();
			//課題03:ゲーム内広告非表示２（ここまで）
		}

		// The class tutorial shows until CloseClassSelectTutorial sets FlagTutorial2, and also on
		// every visit while in tutorial mode.
		if(Singleton<Game>.Instance.FlagTutorial2 == false || Singleton<Game>.Instance.IsTutorial == true){
			OpenClassSelectTutorial();
		}
	
		// Each visit to stage select resets the retry counter.
		Singleton<Game>.Instance.RetryCount = 0;

		isClassSelect = true;

		// Num means no class has been chosen yet. Otherwise the screen jumps straight to the last
		// class, and only Zero and One open a course list. Any other value only clears
		// isClassSelect.
		if(Singleton<Game>.Instance.IsTutorial == false && Singleton<Game>.Instance.ClassType != CourseSelect.CourseTypes.Num){
	
			switch (Singleton<Game>.Instance.ClassType) {
			
			case CourseSelect.CourseTypes.Zero:
				OpenLightCourseSelect ();

				break;
			case CourseSelect.CourseTypes.One:
				OpenMiddleCourseSelect ();

				break;
			}		
			isClassSelect = false;
		}
//課題07.ここから
		Singleton<SoundManager>.Instance.PlayBGM("TitleBGM", SoundManager.BGMType.Primary);
//課題07.ここまで

		Singleton<Fade>.Instance.FadeIn(Singleton<Fade>.Instance.DefaultFadeTime, this.gameObject, "CompleteFadeIn");
	}

	// Update is called once per frame
	void Update () {
		//課題02:Admob直接導入（ここから）
		if(!Singleton<SocialManager>.Instance.Authenticated)
		{
			// The logout button follows the authentication state each frame.
			logOutButton.SetActive(false);
		}
		else
		{
			logOutButton.SetActive(true);
		}
		
		// A request stored while logged out runs on the first frame that authentication holds. It
		// is reset to 0 before the view opens, so it fires once.
		if(selectSocial != 0 && Singleton<SocialManager>.Instance.Authenticated)
		{
			//課題01.Admob直接導入、アプリからのOpenAchievements()等を検知
			if(selectSocial == 1)
			{
				selectSocial = 0;
				//課題01.Admob直接導入、アプリからの実績ビュー
				Singleton<SocialManager>.Instance.ShowAchievementsUI();
			}
			else if(selectSocial == 2)
			{
				selectSocial = 0;
				//課題01.Admob直接導入、アプリからのランキングビュー
				Singleton<SocialManager>.Instance.ShowLeaderboardUI();
			}
		}
		//課題02:Admob直接導入（ここまで）
	
		if(Singleton<Game>.Instance.IsUpgrade == false){
			// The timer lives in the Game singleton and counts only while not upgraded. At 60 fps
			// it passes 30 after about 1800 frames, resets to 0 and refreshes the banner.
			Singleton<Game>.Instance.AdmobElapsedTime += Time.deltaTime;
			if(Singleton<Game>.Instance.AdmobElapsedTime > 30.0f){
				Singleton<Game>.Instance.AdmobElapsedTime = 0;
				AdMobManager.instance.refresh();
			}
		}
		// Shown from a ClickCount of 4 upward and hidden at 3 or below.
		if(Singleton<Game>.Instance.ClickCount > 3) {
			moregamesButton.gameObject.SetActive(true);
		}else{
			moregamesButton.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Run after the fade-in started in Start, and only then, so ad and upsell windows appear over
	/// a visible screen.
	/// </summary>
	private void CompleteFadeIn(){

		// Saved once, on the first fade-in that finds the flag unset.
		if(Singleton<Game>.Instance.FlagTutorial1 == false){
			Singleton<Game>.Instance.FlagTutorial1 = true;
			Singleton<Game>.Instance.Save();
		}
		if(Singleton<Game>.Instance.IsUpgrade == false){

			// A remembered class after the tutorial has been played swaps the banner for an
			// interstitial and restarts the refresh timer. With no class yet (Num) the banner is
			// only refreshed.
			if(Singleton<Game>.Instance.ClassType != CourseSelect.CourseTypes.Num){//次回履歴からの再開では作成していない
				//このメソッドが変な位置で、呼ばれている。電話や履歴からの再開を行ったときにいきなりよばれる。
				if(Singleton<Game>.Instance.IsTutorialPlayed == true && Singleton<Game>.Instance.IsTutorial == false){
					AdMobManager.instance.hide();
		
					AdMobInterstitialManager.Instance.show(false);
					Singleton<Game>.Instance.AdmobElapsedTime = 0f;
				}
		
			}else{//チュートリアルからこちらに移動した。
		
				AdMobManager.instance.refresh();
			}
		}
		//課題OP2，ここから

		if(Singleton<Game>.Instance.IsUpgrade == false){

			// No upsell window while the class tutorial is pending or the game is in tutorial
			// mode.
			if(Singleton<Game>.Instance.FlagTutorial2 == false ||Singleton<Game>.Instance.IsTutorial == true){//次回履歴からの再開では作成していない
				return;
			}


			// Even counts open the upgrade window and odd counts open more games, so a count of 2
			// gives upgrade and 3 gives more games. Negative counts show neither.
			if(Singleton<Game>.Instance.SelectPassCount >= 0){
				if(Singleton<Game>.Instance.SelectPassCount % 2 == 0){//頻度を1/3から1/2に変更。他のタップを誘導するボタン群を実装したためwindow表示を減らすこととした。
					upgradeWindow.SetActive (true);
				}else {
					moregamesWindow.SetActive (true);
				}
				

			
			}
		}
		//課題OP2，ここまで
	}
	
	//課題03:広告非表示１（ここから）
	void CloseInterstitial( string msg )
	{
		
		// The banner is shown again when the interstitial closes.
		Debug.Log ("adViewController CloseInterstitial called");
		AdMobManager.instance.show ();
	}
	//課題03:広告非表示１（ここまで）
	
	
	
	

	private void OpenLightCourseSelect(){

		//クリア考察：チュートリアル終了処理はここから。以下はやること、
		//判断基準となるフラグが操作する処理をある場所（ここでは下記の戻るボタンを押した時に実装）にまとめるべき。
		//具体的にはタイトルシーンとCourseselect類似処理を実装している。
		if(!Singleton<Game>.Instance.IsTutorialPlayed || Singleton<Game>.Instance.IsTutorial){
			// The first course opening after the tutorial marks every tutorial flag done, saves,
			// leaves tutorial mode and shows the course-select tutorial.
			Singleton<Game>.Instance.IsTutorialPlayed = true;
			Singleton<Game>.Instance.FlagTutorial1 = true;
			Singleton<Game>.Instance.FlagTutorial2 = true;
			Singleton<Game>.Instance.Save();
			Singleton<Game>.Instance.IsTutorial = false;
			
			OpenCourseSelectTutorial();
			print("チュートリアル完了");
		}
	
		//課題１ステージ選択画面をひとまとめに
		//--ClassSelectGUIにCourseSelect,ステージ選択画面に関することを格納し、一括で表示するようにした
		classSelectGUI.SetActive(false);
		// Storing the class in ClassType is what makes Start reopen this list on the next visit.
		courseSelect.Open(CourseSelect.CourseTypes.Zero);
		Singleton<Game>.Instance.ClassType = CourseSelect.CourseTypes.Zero;
		
		isClassSelect = false;
	
	}
	
	/// <summary>
	/// Same as OpenLightCourseSelect, but for class One.
	/// </summary>
	private void OpenMiddleCourseSelect(){
		
		if(!Singleton<Game>.Instance.IsTutorialPlayed || Singleton<Game>.Instance.IsTutorial){
			Singleton<Game>.Instance.IsTutorialPlayed = true;
			Singleton<Game>.Instance.FlagTutorial1 = true;
			Singleton<Game>.Instance.FlagTutorial2 = true;
			Singleton<Game>.Instance.Save();
			Singleton<Game>.Instance.IsTutorial = false;
			OpenCourseSelectTutorial();
			print("チュートリアル完了");
		}
		//課題１ステージ選択画面をひとまとめに
		//--ClassSelectGUIにCourseSelect,ステージ選択画面に関することを格納し、一括で表示するようにした
		classSelectGUI.SetActive(false);
		courseSelect.Open(CourseSelect.CourseTypes.One);
		Singleton<Game>.Instance.ClassType = CourseSelect.CourseTypes.One;
		
		isClassSelect = false;
	
	}
	
	private void CloseCourseSelect(){
		// Resets the stage number and returns to class select, leaving ClassType unchanged, so
		// Start still reopens that class on the next visit.
		Singleton<Game>.Instance.StageNo = 0;
		courseSelect.gameObject.SetActive(false);
		//課題１ステージ選択画面をひとまとめに
		//--ClassSelectGUIにCourseSelect,ステージ選択画面に関することを格納し、一括で表示するようにした
		classSelectGUI.SetActive(true);
		
		isClassSelect = true;
	}
	
	private void OpenOption(){
		//課題１ステージ選択画面をひとまとめに
		//--ClassSelectGUIにCourseSelect,ステージ選択画面に関することを格納し、一括で表示するようにした
		classSelectGUI.SetActive(false);
		optionGUI.SetActive(true);
		// The restore button is hidden each time options open.
		restoreButton.SetActive(false);
	}
	
	private void CloseOption(){
		optionGUI.SetActive(false);
		//課題１ステージ選択画面をひとまとめに
		//--ClassSelectGUIにCourseSelect,ステージ選択画面に関することを格納し、一括で表示するようにした
		classSelectGUI.SetActive(true);
		
		// Saves when options close, so any setting changed there is stored.
		Singleton<Game>.Instance.Save();
	}

	private void OpenRestore(){
		restoreWindow.Open();
	}

	private void OpenAchievements(){
		//課題02:Admob直接導入（ここから）
		
		//課題01.Admob直接導入、アプリからの実績ビュー
		if(!Singleton<SocialManager>.Instance.Authenticated)
		{
			// Not logged in: the login window opens and the request is kept in selectSocial, so
			// Update opens achievements after login.
			LoginWindow.SetActive(true);
			selectSocial = 1;
		}
		else
		//課題01.Admob直接導入、アプリからの実績ビュー
		{
			Singleton<SocialManager>.Instance.ShowAchievementsUI();
		}
		//課題02:Admob直接導入（ここまで）
	}
	
	private void OpenLeaderboardUI(){
		//課題02:Admob直接導入（ここから）
		
		if(!Singleton<SocialManager>.Instance.Authenticated)
		{
			// Same deferral as achievements, with request code 2.
			LoginWindow.SetActive(true);
			selectSocial = 2;
		}
		else
			//課題01.Admob直接導入、アプリからのランキングビュー
		{
			Singleton<SocialManager>.Instance.ShowLeaderboardUI();
		}
		//課題02:Admob直接導入（ここまで）
	}
	
	private void OpenUpgradeWindow(){
		// Already upgraded players never see the upgrade window through this handler.
		if(Singleton<Game>.Instance.IsUpgrade == false) {
			//課題01:Admob直接導入（ここから↓）
			upgradeWindow.SetActive(true);
		}
	}
	
	private void CloseUpgradeWindow(){
		upgradeWindow.SetActive(false);
	}
	
	private void OnPurchasedUpgrade(){
		//課題01:Admob直接導入（ここから↓）
		
		//課題ＯＰ3---複数APP共用購入済admobノ課金導線見直し。共校正課金実装に伴いアップグレード済の場合対応必要。
		if(Singleton<Game>.Instance.IsUpgrade == false){
			Singleton<Game>.Instance.IsUpgrade = true;
	
			Singleton<Game>.Instance.Save();
		}
		//課題ＯＰ3---ここまで
		//課題01:Admob直接導入（ここから↑）
		upgradeWindow.SetActive(false);
		upgradeButton.SetActive(false);
		AdMobManager.instance.SetUpgrade(true);
		AdMobManager.instance.hide();
		
		Debug.Log("OnPurchasedUpgrade");
	}
	
	private void DisplayMoregames() {
		string device;
		// Picks a device token for the page name; every platform other than iPhone and Android
		// gets the default token.
		switch (Application.platform) {
		case RuntimePlatform.IPhonePlayer:
			device = "iphone_";
			break;
		case RuntimePlatform.Android:
			device = "android";
			break;
		default:
			device = "ipad";
			break;
		}
		var language = LanguageManager.Instance.inLanguage;
		string lang;
		// Japanese gives the Japanese suffix, and every other language gives the English one.
		if (language == SystemLanguage.Japanese)
			lang = "_jp";
		else
			lang = "_en";
		// Opens the page built from the device token and language suffix in the system browser,
		// then closes the window.
		Application.OpenURL("http://www.games.example/app/"+device + lang+".html");
		moregamesWindow.SetActive(false);
	}
	
	private void OpenMoregames() {
		moregamesWindow.SetActive(true);
	}
	
	private void CloseMoregamesWindow() {
		moregamesWindow.SetActive(false);
	}
	
	
	//課題02:Admob直接導入（ここから）
	private void LoginTouchOK()
	{
		// selectSocial is left as is, so a waiting achievements or leaderboard request runs in
		// Update once login succeeds.
		Singleton<SocialManager>.Instance.LogIn();
		LoginWindow.SetActive(false);
	}
	
	private void LoginTouchCancel()
	{
		LoginWindow.SetActive(false);
		// Cancelling drops the waiting request, so a later login does not open a view on its own.
		selectSocial = 0;
	}
	//課題02:Admob直接導入（ここまで）
	
	
	//WindowView-----ここから
	private void TouchTutorial(){
		Singleton<Game>.Instance.IsTutorial = true;
		Singleton<Game>.Instance.LoadNextScene("tutorial");

	}
	//WindowView-----ここまで
	
	
	
	//表示できるチュートリアルは、クラス選択と、コースセレクト画面でステージセレクト画面で、それぞれ一回表示を制御
	//クラス選択画面で表示
	private void OpenClassSelectTutorial(){
		ClassSelectTutorial.SetActive(true);
	}
	
	private void CloseClassSelectTutorial(){
		
		// Each tap moves one page forward. Only the last tap closes the tutorial and saves
		// FlagTutorial2, which keeps Start from showing it on later visits outside tutorial mode.
		if(ClassSelectTutorialText.IsLasPage){
			ClassSelectTutorial.SetActive(false);
			
			
			Singleton<Game>.Instance.FlagTutorial2 = true;
			Singleton<Game>.Instance.Save();
		}else{
			ClassSelectTutorialText.NextPage();
		}
	}
	
	//コースセレクト画面で表示
	private void OpenCourseSelectTutorial(){
		CourseSelectTutorial.SetActive(true);
	}
	private void CloseCourseSelectTutorial(){
		
		// Unlike the class tutorial, closing this one saves no flag; it is opened only from the
		// tutorial-completion branch of the Open course methods.
		if(CourseSelectTutorialText.IsLasPage){
			CourseSelectTutorial.SetActive(false);
			
		}else{
			CourseSelectTutorialText.NextPage();
		}
	}
	
	//課題02:Admob直接導入（ここから）
	
	private void TouchLogOutButton()
	{
		logOutWindow.SetActive(true);
		
	}
	
	private void LogOutOK()
	{
		Singleton<SocialManager>.Instance.LogOut();
		logOutWindow.SetActive(false);
	}
	
	private void LogOutCansel()
	{
		logOutWindow.SetActive(false);
	}
	//課題02:Admob直接導入（ここまで）
	private void OnGUI() {
		// Debug buttons are drawn only when the debug GUI is turned on.
		if (!Singleton<DebugManager>.Instance.DebugParams.DebugGuiEnabled) return;
		
		//StageSelectManager
		float offset_x = Screen.width / 640f;
		float offset_y = Screen.height / 960f;

		
		// One button per state: Unlock when not upgraded, Lock when upgraded, and only on class
		// select in a debug build. The change is not saved here.
		if (Debug.isDebugBuild && (Singleton<Game>.Instance.IsUpgrade == false) && isClassSelect == true) {
			if (GUI.Button (new Rect (30.0f* offset_x, 640.0f* offset_y , 128.0f* offset_x, 64.0f* offset_y), "CourseUnlock")) {
				Singleton<Game>.Instance.IsUpgrade = true;
				print ("StageSelectManagerのUnlockが呼ばれました");
			}
		}
		
		//StageSelectManager
		if (Debug.isDebugBuild && (Singleton<Game>.Instance.IsUpgrade == true) && isClassSelect == true) {
			if (GUI.Button (new Rect (30.0f* offset_x, 560.0f* offset_y , 128.0f* offset_x, 64.0f* offset_y), "Courselock")) {
				
				Singleton<Game>.Instance.IsUpgrade = false;
				print ("StageSelectManagerのlockが呼ばれました");
			}
		}
	}

}
