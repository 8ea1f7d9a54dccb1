// Production class for ProductionManager
using System;
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;


public class ProductionManager : MonoBehaviour {
	//-------------------
	// Variable declaration
	//-------------------

    //---------------払えボールズ
    //水ハザード演出
    [SerializeField]
    private FallBouncingAnimation[] waterHazardAnimations;
    //コースクリア演出にスキップした
    bool courceClearedAnimationSkipFlg = false;

	//[インスペクタ]スコアInを表す演出オブジェクトの配列
	[SerializeField]
	GameObject[] goodStrokeScoreAnimations;
	//[インスペクタ]スコアOutを表す演出オブジェクトの配列
	[SerializeField]
	GameObject[] badStrokeScoreAnimations;
	//[インスペクタ]グリーンラインにボールが侵入したときに入る演出の配列
	[SerializeField]
	GameObject[] groundTypeAnimations;
	//OnGreen時の演出
	[SerializeField]
	GameObject onGreenAnimation;
    //niceOnの演出
    [SerializeField]
    GameObject niceOnAnimation;

    //NiceApproachの演出
    [SerializeField]
    GameObject niceApproachAnimation;

    //すでにグリーン上に侵入したかどうか
    bool onGreenAlready = false;
	//グラウンドタイプの演出が再生中かどうか
	bool groundTypeAnimationIsPlaying = false;
	//今再生中のグラウンドタイプの演出
	[NonSerialized]
    public GameObject nowGroundAnimation;

	//[インスペクタ]OB演出の配列
    [SerializeField]
    FallBouncingAnimation[] OBAnimations;

    /// <summary>
	/// 不正解だった時のアニメーション
	/// </summary>
	[SerializeField]
	FallBouncingAnimation[] FailedAnimations;

    /// <summary>
    /// タイムオーバー
    /// </summary>
    [SerializeField]
    FallBouncingAnimation timeOverAnimation;
    [SerializeField]
    FallBouncingAnimation timeOverAnimationGirl;

	[SerializeField]
	ScaleBouncingAnimation courceClearedAnimation;
	[SerializeField]
	ScaleBouncingAnimation holeInOneAnimation;
    [SerializeField]
	FallBouncingAnimation retryAnimation;

	/// <summary>
	/// チュートリアル
	/// </summary>
	[SerializeField]
	FallBouncingAnimation TutorialAnimation;
	[SerializeField]
	ScaleBouncingAnimation TutorialCompleted;

	//シーン開始演出
	[SerializeField]
	FallBouncingAnimation gameStart;
	//ニアーピン大会用シーン開始演出
	[SerializeField]
	FallBouncingAnimation nearPinStart;

    /// <summary>
    /// 現在使用しているグッドプレイ演出
    /// </summary>
    GameObject currentGoodPlayDisplay;

    //パーフェクトショットの演出オブジェクト
    [SerializeField]
	GameObject goodPlay_perfectShotDisplay;
	//ナイスショットの演出オブジェクト
	[SerializeField]
	GameObject goodPlay_niceShotDisplay;
    //How Nice's On演出オブジェクト
    [SerializeField]
    GameObject goodPlay_niceOnDisplay;
    //NiceApproach演出オブジェクト 
    [SerializeField]
    GameObject goodPlay_niceApproachDisplay;
    //HoleIn演出オブジェクト
    [SerializeField]
    GameObject goodPlay_ChipIntDisplay;

    //演出ポイント数用のオブジェクト
    [SerializeField]
    NumberCounter goodPlayPointNumberDisplay;

    //結果画面で使うChipInいろいろ
    [SerializeField]
    GameObject goodPlay_ChipIntDisplay_Result;
    [SerializeField]
    NumberCounter goodPlayPointNumberDisplay_Result;

    //NiceApproach用のやつら
    [SerializeField]
    GameObject goodPlay_ChipIntDisplay_Approach;
    [SerializeField]
    GameObject goodPlay_ChipIntDisplay_ApproachPointText;
    [SerializeField]
    NumberCounter goodPlayPointNumberDisplay_Approach;
    //距離をヤードで表示する用
    [SerializeField]
    NumberCounter goodPlayPointYardDisplay_Approach;
    [SerializeField]
    NumberCounter goodPlayPointYardDisplay_Approach_second;
    NumberCounter goodPlayPointYardDisplay_Approach_Display;
    //holeIn,chipInのグッドプレイ点数演出座標のx座標
    [SerializeField]
    public　float holeInOne_GoodPointScorePos;
    [SerializeField]
    public　float holeInOne_GoodPointCountPos;
    [SerializeField]
    public　float ChipIn_GoodPointScorePos;
    [SerializeField]
    public　float ChipIn_GoodPointCountPos;

    //ニアーピン用
    [SerializeField]
    NumberCounter nearPinDistanceNumberDisplay;
    [SerializeField]
    UnityNumberCounter nearPinDistanceNumbe;

    //パー越え演出
    [SerializeField]
    GameObject parSave_Display;
    [SerializeField]
    UnityNumberCounter parSaveNumberDisplay;
    [SerializeField]
    GameObject parFail_Display;
    [SerializeField]
    UnityNumberCounter parFailNumberDisplay;

    GameObject GoToAnimation;
    GameObject nowAnimation;

    //---------ターン開始演出
    [SerializeField]
    TurnStartAnimation turnStartAnimation;

    /// <summary>
    /// AIの演出をスキップできるようにするボタン
    /// </summary>
    [SerializeField]
    GameObject skipButton;

    /// <summary>
    /// トライアルボールを所持しているかどうかの表示
    /// </summary>
    [SerializeField]
    GameObject trialBallUI;

    string[] normalShotName = new string[]
    {
        "e_perfect",
        "e_nice_shot",
        "e_nice_shot",
        "e_miss"
    };
    string[] putterShotName = new string[]
    {
        "e_perfect_putt",
        "e_nice_putt",
        "e_nice_putt",
        "e_miss_putt"
    };

    //-------------------
    // Method declaration
    //-------------------
    void Start()
    {
        // Hides the good-play point counters and the perfect-shot display at scene start, so they
        // only appear once a shot or chip-in result turns them on.
        goodPlayPointNumberDisplay.gameObject.SetActive(false);
        goodPlayPointNumberDisplay_Result.gameObject.SetActive(false);
        goodPlay_perfectShotDisplay.SetActive(false);

        //holeinone,chipin
        holeInOne_GoodPointScorePos = holeInOne_GoodPointScorePos >= 0 ? -145 : holeInOne_GoodPointScorePos;
        holeInOne_GoodPointCountPos = holeInOne_GoodPointCountPos >= 0 ? -190 : holeInOne_GoodPointCountPos;
        ChipIn_GoodPointScorePos = ChipIn_GoodPointScorePos >= 0 ? -102 : ChipIn_GoodPointScorePos;
        ChipIn_GoodPointCountPos = ChipIn_GoodPointCountPos >= 0 ? -147 : ChipIn_GoodPointCountPos;
    }

    //---------オートメック演出を削除する
    public void InitAnime()
    {
        // Hides every shot-meet result object, including one left visible if its hide coroutine
        // has not run yet.
        for (int i=0;i< shotMeetResultAnimations.Length;i++)
        {
            shotMeetResultAnimations[i].SetActive(false);
        }
    }

    /// <summary>水ハザード演出を再生する
    /// /// </summary>
    /// <param name="argument">FallBouncingAnimationで使うデータ</param>
    public void StartWaterHazardAnimation(UnityEngine.Object argument)
    {
        //演出の拡大を行う
        AutoScaleSpriteXY auto = OBAnimations[0].gameObject.GetComponent<AutoScaleSpriteXY>();
        // The scale comes from the AutoScaleSpriteXY on the first OB animation and is applied to
        // the water-hazard animation picked by gender index.
        auto.Scaling();

        //出現と消失演出
        int index = GetGenderIndex();
        // The gender index selects the array slot, so waterHazardAnimations needs an entry for
        // every value CurrentUseCharacterGender can take.
        waterHazardAnimations[index].gameObject.SetActive(true);
        waterHazardAnimations[index].argument = argument;
        waterHazardAnimations[index].StartAnimation(auto.Scale);
    }
    /// <summary>
    /// 水ハザード演出を終了する
    /// </summary>
    /// <param name="argument">PlayerKanrenMatomari</param>
    public void EndWaterHazardAnimation(object argument)
    {
        // The argument is passed back as an object and cast here; OB2 runs on the player before
        // the 3-second hide is scheduled.
        PlayerKanrenMatomari player = argument as PlayerKanrenMatomari;
        player.OB2();
        // Started by name, so the hide runs 3 seconds later on this MonoBehaviour and is cancelled
        // if the object is disabled first.
        StartCoroutine("EndWaterHazardAnimationStopTime");
    }
    IEnumerator EndWaterHazardAnimationStopTime()
    {
        yield return new WaitForSeconds(3);

        // The gender index is read again after the wait rather than kept from the start call, so
        // it hides whichever slot matches the gender current at that moment.
        int index = GetGenderIndex();
        waterHazardAnimations[index].gameObject.SetActive(false);
    }
    int GetGenderIndex()
    {
        // The character gender doubles as the index into every gender-specific animation array in
        // this class (water hazard, OB, failed).
        int index = Singleton<Game>.Instance.PlayerData.CurrentUseCharacterGender;
        return index;
    }

    /// <summary>OB演出を再生する
    /// /// </summary>
    /// <param name="argument">FallBouncingAnimationで使うデータ</param>
    public void StartOBAnimation(UnityEngine.Object argument)
    {
        // Unlike the water-hazard path, both the scale and the shown animation come from the same
        // gender slot of OBAnimations.
        int index = GetGenderIndex();
        //演出の拡大を行う
        AutoScaleSpriteXY auto = OBAnimations[index].gameObject.GetComponent<AutoScaleSpriteXY>();
        auto.Scaling();

        //出現と消失演出
        OBAnimations[index].gameObject.SetActive(true);
        OBAnimations[index].argument = argument;
        OBAnimations[index].StartAnimation(auto.Scale);
    }
    /// <summary>
    /// OB演出を終了する
    /// </summary>
    /// <param name="argument">PlayerKanrenMatomari</param>
    public void EndOBAnimation(UnityEngine.Object argument)
    {
        PlayerKanrenMatomari player = argument as PlayerKanrenMatomari;
        player.OB2();
        // Same pattern as the water-hazard end: OB2 is run on the player at once, and the OB
        // animation is hidden 3 seconds later by a coroutine.
        StartCoroutine("EndOBAnimationStopTime");
    }
    IEnumerator EndOBAnimationStopTime()
    {
        yield return new WaitForSeconds(3);

        int index = GetGenderIndex();
        OBAnimations[index].gameObject.SetActive(false);
    }

	//----------------------
	//チュートリアル演出
	//---------------------
	public void StartTutorialAnimation()
	{

		//演出の拡大を行う
		AutoScaleSpriteXY auto = TutorialAnimation.gameObject.GetComponent<AutoScaleSpriteXY>();
		// Scaling must run before StartAnimation so that auto.Scale holds the value computed for
		// the current screen.
		auto.Scaling();

        //出現と消失演出
        TutorialAnimation.gameObject.SetActive(true);
		TutorialAnimation.StartAnimation(auto.Scale);
	}

	public void EndTutorialAnimation()
	{
        // The tutorial animation stays visible for 1.25 seconds after the end call before being
        // turned off.
        StartCoroutine("EndTutorialStopTime");
    }
    IEnumerator EndTutorialStopTime()
    {
        yield return new WaitForSeconds(1.25f);
        TutorialAnimation.gameObject.SetActive(false);
    }

    public void StartTutorialCompletedAnimation()
	{
		// Activated before StartAnimation so the bounce plays on a live object; this uses the
		// parameterless StartAnimation of ScaleBouncingAnimation rather than a screen scale.
		TutorialCompleted.gameObject.SetActive(true);
		TutorialCompleted.StartAnimation();
        
	}
	public void EndTutorialCompletedAnimation()
	{
    }

	//------------
	//不正解だった時のアニメーション
	//------------
	public void StartFailedAnimation()
	{ 
		// FailedAnimations is indexed by gender, so it needs one entry per gender value.
		int index = GetGenderIndex();
		AutoScaleSpriteXY auto = FailedAnimations[index].gameObject.GetComponent<AutoScaleSpriteXY>();
		auto.Scaling();
		FailedAnimations[index].gameObject.SetActive(true);
		FailedAnimations[index].StartAnimation(auto.Scale);

	}



	//------------
	//タイムオーバーアニメーション
	//------------
	public void StartTimeOverAnimation()
	{
		// The scale is always computed on timeOverAnimation, even when the girl variant is the one
		// shown, so both variants play at that object's scale.
		AutoScaleSpriteXY auto = timeOverAnimation.gameObject.GetComponent<AutoScaleSpriteXY>();
		auto.Scaling();
		// Gender index 0 plays timeOverAnimation; any other value plays timeOverAnimationGirl.
		if (GetGenderIndex() == 0)
		{
			/*紫苑の処理*/
			timeOverAnimation.gameObject.SetActive(true);
			timeOverAnimation.StartAnimation(auto.Scale);
		}
		else
		{
			/*ゆきの処理*/
			timeOverAnimationGirl.gameObject.SetActive(true);
			timeOverAnimationGirl.StartAnimation(auto.Scale);
		}
	}
	public void EndTimeOverAnimation()
	{

	}

	/// <summary>
	/// 相手の演出をスキップできるように相手の演出を終了。
	/// プレイヤーのターンから相手の演出を飛ばされた時に使う。
	/// </summary>
	/// <param name="playerKanren">演出を再生したプレイヤー</param>
	/// <param name="index">演出の配列番号</param>
	/// <param name="holeInOneFlg">ホールインワンの演出かどうか</param>
	void SkipPlayer(PlayerKanrenMatomari playerKanren, int index, bool holeInOneFlg)
	{
		// Only acts when the clearing player is not the turn player; for the turn player the score
		// animations stay on until EndCourceClearedAnimation or a skip hides them.
		if (!playerKanren.IsTurnPlayer)
		{
			// The skip button is hidden only when the player is not PlayerPlayer.
			if(playerKanren != Singleton<StageFlowBase>.Instance.PlayerPlayer) {
				skipButton.SetActive(false);
			}
			
			// Index mapping matches StartCourceClearedAnimation: 0 to 3 index
			// goodStrokeScoreAnimations, 4 and above index badStrokeScoreAnimations at index minus
			// 4, so index 5 hides badStrokeScoreAnimations[1].
			if (holeInOneFlg)
			{
				holeInOneAnimation.gameObject.SetActive(false);
			}
			else if (index < 4)
			{
				GameObject scoreInAnimation = goodStrokeScoreAnimations[index];
				scoreInAnimation.SetActive(false);
				
			}
			else
			{
				GameObject scoreOutAnimation = badStrokeScoreAnimations[index - 4];
				scoreOutAnimation.SetActive(false);
			}
            //一緒にグッドプレイ演出のオブジェクトも非アクティブにする
            if(GoToAnimation)
			{
				GoToAnimation.SetActive(false);
			}
			if(currentGoodPlayDisplay)
			{
				currentGoodPlayDisplay.SetActive(false);
			}
            // The shared point counter is hidden in every case, whether or not a good-play display
            // was set.
            goodPlayPointNumberDisplay.SetActive(false);
        }
	}

    /// <summary>
    /// チップインリザルト演出を再生
    /// </summary>
    /// <param name="index">演出の配列の値</param>
    /// <param name="holeInOneFlg">ホールインワンか</param>
    void ChipInDisplay(PlayerKanrenMatomari playerKanren,int index, bool holeInOneFlg)
    {

        // The result display only appears when the last good-play type was ChipIn. The
        // holeInOneFlg argument leads to the same result either way.
        if (playerKanren.lastGoodPlayPointTypes == ComputeScore.GreenOnGoodPlayPointTypes.ChipIn)
        {
            //演出ポイントのX座標を一旦取得
            goodPlayPointNumberDisplay_Result.SetActive(true);
            // Shows the point value stored on the player for its last good play.
            goodPlayPointNumberDisplay_Result.SetNum(playerKanren.lastGetGoodpoint);
            // The counter's local position is read here and written back after the result objects
            // are switched on, so it ends at the position it had on entry.
            Vector3 pos = goodPlayPointNumberDisplay.transform.localPosition;
            //Resultの演出をアクティブにする
            if (holeInOneFlg)
            {
                goodPlay_ChipIntDisplay_Result.gameObject.SetActive(true);
                // Moves the result object onto the layer named "GUI", which decides which cameras
                // draw it.
                goodPlay_ChipIntDisplay_Result.layer = LayerMask.NameToLayer("GUI");
            }
            else
            {
                goodPlay_ChipIntDisplay_Result.gameObject.SetActive(true);
                goodPlay_ChipIntDisplay_Result.layer = LayerMask.NameToLayer("GUI");
            }
            goodPlayPointNumberDisplay.transform.localPosition = pos;
        }

        
        
        
    }


    /// <summary>
    /// Read-only view of the flag that SkipCourceClearedAnimation sets to true and
    /// StartCourceClearedAnimation resets to false.
    /// </summary>
    public bool GetCourceClearedAnimationSkipFlg
	{
		get { return courceClearedAnimationSkipFlg;}
	}

	/// <summary>
	/// コースクリア演出　1ホールクリアしたときに再生する。
	/// </summary>
	/// <param name="playerKanren">ホールをクリアしたプレイヤー</param>
	public void StartCourceClearedAnimation(PlayerKanrenMatomari playerKanren)
	{
		

		//-----------ボールの初期化----------
		if (playerKanren == Singleton<StageFlowBase>.Instance.PlayerPlayer)//プレイヤが打ったとき
		{
			//自分のボールを消費する
			playerKanren.player.BallConsumption();         
		}

        //--------スコア演出-----------
        ComputeScore.Scores score = Utility.GetHoleScore(playerKanren.ShotCount, playerKanren.Par);
        // The hole score enum is used directly as an index; values 0 to 3 count as good strokes
        // and 4 or more as bad strokes, so both arrays must be sized to cover every score the enum
        // can produce.
        int index = (int)score;

        // For example, a score whose int value is 2 plays goodStrokeScoreAnimations[2] with a
        // scale bounce, and a value of 6 plays badStrokeScoreAnimations[2] with a fall bounce
        // sized by Utility.GetResolutionScale.
        if (index <= 3)
        {
            GameObject scoreInAnimation = goodStrokeScoreAnimations[index];
            scoreInAnimation.SetActive(true);
            scoreInAnimation.GetComponent<ScaleBouncingAnimation>().StartAnimation();
			// The chip-in result overlay is only considered for good-stroke scores; bad-stroke
			// scores never show it.
			ChipInDisplay(playerKanren, index, false);
        }
        else
        {
			GameObject scoreOutAnimation = badStrokeScoreAnimations[index - 4];
			scoreOutAnimation.SetActive(true);
            scoreOutAnimation.GetComponent<FallBouncingAnimation>().StartAnimation(Utility.GetResolutionScale());
        }
        
		// Cleared on each new hole result so a skip from an earlier hole does not carry over.
		courceClearedAnimationSkipFlg = false;

		// Runs after the animation starts, so for a non-turn player the animation and good-play
		// displays just switched on are switched off again in the same call.
		SkipPlayer(playerKanren, index, false);
	}

	/// <summary>
	/// コース終了時の演出を終了
	/// </summary>
	public void EndCourceClearedAnimation()
	{
		// Hides every score animation regardless of which one played, so it is harmless to call
		// when none is showing.
		holeInOneAnimation.gameObject.SetActive(false);

        for (int i=0;i< goodStrokeScoreAnimations.Length;i++)
        {
            goodStrokeScoreAnimations[i].SetActive(false);
        }

        for (int i = 0; i < badStrokeScoreAnimations.Length; i++)
        {
            badStrokeScoreAnimations[i].SetActive(false);
        }

        //-----------グッドプレイ演出を終了
        goodPlayPointNumberDisplay.SetActive(false);
        goodPlayPointNumberDisplay_Result.SetActive(false);
        goodPlay_ChipIntDisplay_Result.gameObject.SetActive(false);

        //------------ニアーピン演出を削除
        if (nearPinDistanceNumberDisplay)
        {
            nearPinDistanceNumberDisplay.gameObject.SetActive(false);
        }

        //---------Par演出を削除
        if (parSave_Display.gameObject)
        {
            parSave_Display.gameObject.SetActive(false);
        }
        if (parFail_Display.gameObject)
        {
            parFail_Display.gameObject.SetActive(false);
        }
    

        //--------------AIの演出スキップ可能ボタン無効化----------
        if (skipButton != null)
        {
            skipButton.SetActive(false);
        }

        // The turn-start animation is only ended if it exists and is active in the hierarchy.
        if (turnStartAnimation && turnStartAnimation.gameObject.activeInHierarchy)
        {
            turnStartAnimation.EndtAnimation();
        }

    }
    /// <summary>
    /// ターン開始演出を非アクティブにする
    /// </summary>
    public void DeleteENDAnimation()
    {
        // Deactivates the turn-start animation directly, without the activeInHierarchy check
        // EndCourceClearedAnimation uses.
        turnStartAnimation.Deactivate();
    }

    /// <summary>
    /// コースクリア演出をスキップする
    /// </summary>
    public void SkipCourceClearedAnimation()
	{
        // Clears the objects left visible by the NPC shot-result and good-play displays before the
        // general clean-up below.
        if(GoToAnimation)
		{
			GoToAnimation.SetActive(false);
		}
		if(currentGoodPlayDisplay)
		{
			currentGoodPlayDisplay.SetActive(false);
		}
        // Clearing the flag here also makes a pending WaitGroundTypeAnimation coroutine skip its
        // hide and skip OnEndGroundAnimation.
        if (groundTypeAnimationIsPlaying)
        {
            HideGroundTypeAnimation();
            groundTypeAnimationIsPlaying = false;
        }

        if (nearPinDistanceNumberDisplay)
        {
            nearPinDistanceNumberDisplay.gameObject.SetActive(false);
        }

        // Set before EndCourceClearedAnimation so code reading GetCourceClearedAnimationSkipFlg
        // during or after the clean-up sees the skip.
        courceClearedAnimationSkipFlg = true;
		EndCourceClearedAnimation();
	}

	//ニアーピン演出////////////////////////////////////////////////////////////
	//演出用
	public void StartNearPinClearedAnimation(PlayerKanrenMatomari playerKanren)
	{
		// Only the turn player's near-pin distance is displayed.
		if (playerKanren.IsTurnPlayer == false)
		{
            return;
		}

		nearPinDistanceNumberDisplay.gameObject.SetActive(true);
		// The stored distance is divided by 100 before display, so a stored 250 shows as 2.5.
		nearPinDistanceNumbe.SetNum(playerKanren.NearPinDistance / 100f);
    }
	public void EndNearPinClearedAnimation()
	{
		nearPinDistanceNumberDisplay.gameObject.SetActive(false);
	}

	//パーセーブ演出//////////////////////////////////////////////////////////
	//演出を開始
	public void StartParSaveClearedAnimation(PlayerKanrenMatomari playerKanren , int count)
	{
		if (playerKanren.IsTurnPlayer == false)
		{
			return;
		}

		// Same good/bad split as the hole score: 0 to 3 shows the save display with the count,
		// anything higher shows the fail display.
		if((int)playerKanren.score <= 3)//アンダー
		{
			parSave_Display.gameObject.SetActive(true);
			parSaveNumberDisplay.SetNum(count);
			
		}
		else//オーバー
		{
			parFail_Display.gameObject.SetActive(true);
            if (playerKanren.IsPlayer)
            {
                parFailNumberDisplay.SetNum(count);
            }
            else
            {
                parFailNumberDisplay.SetNum(count);
            }
        }

	}
	//パーセーブ演出を終了
	public void EndParSaveClearedAnimation()
	{

		// Both displays are hidden regardless of which one was shown.
		parSave_Display.gameObject.SetActive(false);
		parFail_Display.gameObject.SetActive(false);
	}

	/// <summary>AIの演出スキップ可能ボタン切り替え</summary>
	public void SkipButtonActive(bool active)
	{
		skipButton.SetActive(active);
	}
	/// <summary>AIの演出スキップ可能ボタンのコリジョン切り替え</summary>
	public void SkipButtonCollisionActive(bool active)
	{
		// Only the BoxCollider is toggled, so the button can stay visible while not reacting to
		// touches.
		skipButton.GetComponent<BoxCollider>().enabled = active;
	}

    //ホールインワンの演出を再生
    public void StartHoleInOneAnimation(PlayerKanrenMatomari playerKanren)
    {
        // Index 0 with holeInOneFlg true; ChipInDisplay still only shows its overlay when the
        // player's last good-play type is ChipIn.
        ChipInDisplay(playerKanren,0, true);

		holeInOneAnimation.gameObject.SetActive(true);
		holeInOneAnimation.StartAnimation();

		// For a non-turn player this hides the hole-in-one animation that was just started.
		SkipPlayer(playerKanren, 0, true);
    }


    /// <summary>
    /// リトライ演出を再生
    /// </summary>
    public void StartRetryAnimation()
    {
        AutoScaleSpriteXY auto = retryAnimation.gameObject.GetComponent<AutoScaleSpriteXY>();
        auto.Scaling();
        retryAnimation.gameObject.SetActive(true);
        retryAnimation.StartAnimation(auto.Scale);
        // The game stays paused from the start of the retry animation until EndRetryStopTime
        // clears it.
        Singleton<Game>.Instance.IsPause = true;
    }
    public void EndRetryAnimation()
    {
        StartCoroutine("EndRetryStopTime");
    }
    IEnumerator EndRetryStopTime()
    {
        yield return new WaitForSeconds(1.25f);
        // Unpausing only after the 1.25-second wait keeps gameplay frozen while the retry
        // animation finishes.
        Singleton<Game>.Instance.IsPause = false;
        retryAnimation.gameObject.SetActive(false);
    }

    /// <summary>
    /// ゲーム開始時の文字演出
    /// </summary>
    public void GameStartAnimation()
    {
        // Touch input stays disabled until EndGameStartAnimation turns it back on.
        Singleton<InGameGUIManager>.Instance.SetCanTouch(false);

        // The near-pin start animation is used only in a Tournament of kind NearPin and only when
        // it is assigned; otherwise the normal start animation plays.
        if (Singleton<Game>.Instance.GameMode == GameModes.Tournament && Singleton<Game>.Instance.TournamentInfo.gameKind == Golf2Define.GameKind.NearPin && nearPinStart != null)
        {
            //ニアーピン大会
            nearPinStart.gameObject.SetActive(true);
            AutoScaleSpriteXY auto = nearPinStart.gameObject.GetComponent<AutoScaleSpriteXY>();
            auto.Scaling();
            nearPinStart.StartAnimation(auto.Scale);
        }
        else
        {
            gameStart.gameObject.SetActive(true);
            AutoScaleSpriteXY auto = gameStart.gameObject.GetComponent<AutoScaleSpriteXY>();
            auto.Scaling();
            gameStart.StartAnimation(auto.Scale);
        }
    }
    public void EndGameStartAnimation()
    {
        // Re-enables touch that GameStartAnimation disabled, then hands control to the next player
        // chosen from PlayerKanrenArray.
        gameStart.gameObject.SetActive(false);
        Singleton<InGameGUIManager>.Instance.SetCanTouch(true);
        PlayerKanrenMatomari playerKanren = Singleton<DependencyProc>.Instance.SearchNextPlayer(Singleton<StageFlowBase>.Instance.PlayerKanrenArray);

        if(Singleton<Game>.Instance.GameMode == GameModes.Tutorial)
		{
			// In Tutorial mode the tutorial event starts before the next-player branch below.
			Singleton<TutorialDirectionManager>.Instance.StartEvent();
		}



		// A player-controlled next player moves straight to its idle turn; anyone else starts
		// waiting on the live camera.
		if (playerKanren.IsPlayer)
        {
            Singleton<DependencyProc>.Instance.IdleNextPlayer(null, null);
        }
        else
        {
            Singleton<IdleGuiManager>.Instance.WaitLiveCamera();
        }
    }

	//グッドプレイ演出/////////////////////////////////

	/// <summary>
	/// グラウンドタイプの演出が再生中かどうかを返す。
	/// </summary>
	public  bool GetGroundTypeAnimationIsPlaying()
	{
		// True from StartGroundTypeAnimation until the ground animation is hidden by
		// WaitGroundTypeAnimation, StopGroundTypeAnimation or a skip.
		return groundTypeAnimationIsPlaying;
	}

    /// <summary>
    /// グリーン演出を削除
    /// </summary>
    public void DeleteGroundAnimation()
    {
        if (nowGroundAnimation)
        {
            nowGroundAnimation.SetActive(false);
            // Because WaitGroundTypeAnimation is started by name, stopping it by the same name
            // cancels a pending delayed hide; the playing flag is left unchanged here.
            StopCoroutine("WaitGroundTypeAnimation");
        }
    }

	/// <summary>
	/// グラウンドタイプの演出を再生。
	/// </summary>
	/// <param name="groundType">グラウンドタイプ</param>
	/// <param name="ball">グラウンドの演出を受けたボール</param>
    public void StartGroundTypeAnimation(Ground.Type groundType, Ball ball, bool firstOnGreen, ComputeScore.GreenOnGoodPlayPointTypes greenOnGoodPlayPointType, int getPoint)
    {
        //グラウンドの値の予期しない値が飛んでいる場合はロックで落とす
        if ((int)(groundType) > 4)
        {
            // Enum values above 4 are logged and forced to Rock, which the next step turns into
            // Rough; for example a value of 7 ends up using the Rough animation.
            Debug.Log("out of range groundType:" + groundType);
            groundType = Ground.Type.Rock;
        }

        //roughがrockで送られてくるクソ
        if (groundType == Ground.Type.Rock)
        {
            groundType = Ground.Type.Rough;
        }

        // groundTypeAnimations is indexed by the ground type's int value after the remapping, so
        // it needs entries up to index 4.
        GameObject animation = groundTypeAnimations[(int)groundType];

        // For a non-player ball the remaining distance to the goal is shown, converted from meters
        // to yards with Utility.METER_TO_YARD.
        if (!ball.Owner.IsPlayer)
        {
            //NPCの場合はホールまでの残り距離の演出を呼ぶ
            float distance = Vector3.Distance(ball.transform.position, Singleton<StageFlowBase>.Instance.GoalPosition);
            distance *= Utility.METER_TO_YARD;
            nearPinDistanceNumberDisplay.gameObject.SetActive(true);
            nearPinDistanceNumbe.SetNum(distance);
        }


        //オングリーンの場合の演出
        if (firstOnGreen)
        {
            //niceApproachの場合の演出
            if (greenOnGoodPlayPointType == ComputeScore.GreenOnGoodPlayPointTypes.NiceApproach)//NiceApproach:ニアータッチ
            {
                // Both branches of the first-on-green case replace the ground animation with
                // onGreenAnimation; only the nice-approach branch adds the point and distance
                // details.
                animation = onGreenAnimation;
                if (ball.Owner.IsPlayer)//プレイヤーだったら詳細表示
                {
                    goodPlay_ChipIntDisplay_ApproachPointText.SetActive(true);
                    goodPlay_ChipIntDisplay_Approach.SetActive(true);
                    goodPlayPointNumberDisplay_Approach.SetActive(true);
                    goodPlayPointNumberDisplay_Approach.SetNum(getPoint);
                    float distance = Vector3.Distance(ball.transform.position, Singleton<StageFlowBase>.Instance.GoalPosition);
                    distance *= Utility.METER_TO_YARD;
                    // The yard distance is rounded to tenths and kept as an integer count of
                    // tenths, e.g. 12.34 yards becomes 123.
                    distance = Mathf.Round(distance * 10);
                    // A three-character value such as 123 (12.3 yards) uses the first yard
                    // counter; any other length, such as 52 (5.2 yards) or 1234, uses the second
                    // one.
                    if(distance.ToString().Length == 3)
					{
                        goodPlayPointYardDisplay_Approach_Display = goodPlayPointYardDisplay_Approach;
                    }
                    else
					{
                        goodPlayPointYardDisplay_Approach_Display = goodPlayPointYardDisplay_Approach_second;
                    }
                    goodPlayPointYardDisplay_Approach_Display.SetActive(true);
                    // The chosen counter is stored in goodPlayPointYardDisplay_Approach_Display so
                    // the later hide paths turn off the same one.
                    goodPlayPointYardDisplay_Approach_Display.SetNum((int)distance);
                }
            }
            else
            {
                //普通のオングリーン演出点表示なし
                animation = onGreenAnimation;
            }
            // Once set, later shot results show putter sprites and award no perfect or nice-shot
            // good-play points.
            onGreenAlready = true;
        }

		animation.SetActive(true);
		// The animation object needs a SpriteFader; the ball is handed to it as its argument
		// before the fade-in starts.
		SpriteFader fader = animation.GetComponent<SpriteFader>();
		fader.argument = ball;
		fader.FadeIn();
		// Remembered so DeleteGroundAnimation can hide this animation later.
		nowGroundAnimation = animation;
		groundTypeAnimationIsPlaying = true;
    }

	/// <summary>
	/// グラウンドタイプの演出を終了（一定時間後に）。
	/// </summary>
	/// <param name="ball">演出を再生したボール</param>
	public void EndGroundTypeAnimation(object ball)
	{
		// The ball is cast from object; the hide happens 1.2 seconds later inside the coroutine.
		StartCoroutine("WaitGroundTypeAnimation", ball as Ball);
	}
	
	//一定時間演出を再生するためのコルーチン
	IEnumerator WaitGroundTypeAnimation(Ball ball)
	{
		yield return new WaitForSeconds(1.2f);
        // The NPC distance counter is hidden even if the ground animation was already stopped,
        // because this check comes before the playing flag test.
        if (!ball.Owner.IsPlayer)
        {
            nearPinDistanceNumberDisplay.gameObject.SetActive(false);
        }
		// The flag guard means that if StopGroundTypeAnimation or a skip has already ended the
		// animation, OnEndGroundAnimation is not invoked a second time from here.
		if (groundTypeAnimationIsPlaying)
		{
			HideGroundTypeAnimation();
			groundTypeAnimationIsPlaying = false;

            // Only the approach point text and the two counters named below are hidden here;
            // goodPlay_ChipIntDisplay_ApproachPointText is not switched off on the
            // StopGroundTypeAnimation path.
            if (goodPlay_ChipIntDisplay_ApproachPointText != null)
			{
                goodPlay_ChipIntDisplay_ApproachPointText.SetActive(false);
                goodPlayPointNumberDisplay.SetActive(false);

				if (goodPlayPointYardDisplay_Approach_Display != null)
				{
					goodPlay_ChipIntDisplay_Approach.SetActive(false);
					goodPlayPointNumberDisplay_Approach.SetActive(false);
					goodPlayPointYardDisplay_Approach_Display.SetActive(false);
				}
            }

            // Notifies the ball that its ground animation finished, only when this coroutine is
            // the one ending it.
            ball.OnEndGroundAnimation();
		}

        
    }

	/// <summary>
	/// グラウンドタイプの演出を止める（即座に）。
	/// </summary>
	/// <param name="ball">演出を再生したボール</param>
	public void StopGroundTypeAnimation(Ball ball)
	{
		// Immediate version of the delayed hide; the same playing flag decides whether
		// OnEndGroundAnimation is invoked.
		if (groundTypeAnimationIsPlaying)
		{
            if (!ball.Owner.IsPlayer)
            {
                nearPinDistanceNumberDisplay.gameObject.SetActive(false);
            }
            HideGroundTypeAnimation();
			groundTypeAnimationIsPlaying = false;

			if (currentGoodPlayDisplay != null)
			{
				currentGoodPlayDisplay.SetActive(false);
                goodPlayPointNumberDisplay.SetActive(false);

				if (goodPlayPointYardDisplay_Approach_Display != null)
				{
					goodPlay_ChipIntDisplay_Approach.SetActive(false);
					goodPlayPointNumberDisplay_Approach.SetActive(false);
					goodPlayPointYardDisplay_Approach_Display.SetActive(false);
				}
            }

			ball.OnEndGroundAnimation();
		}

        // These hides and the call below run whether or not a ground animation was playing.
        if (GoToAnimation)
        {
            GoToAnimation.SetActive(false);
        }

        if (currentGoodPlayDisplay)
        {
            currentGoodPlayDisplay.SetActive(false);
        }

        // Stopping the ground animation also clears all course-cleared score animations and
        // good-play counters.
        EndCourceClearedAnimation();
	}

	/// <summary>
	/// グラウンドタイプの演出を非表示にする。
	/// </summary>
	void HideGroundTypeAnimation()
	{
		// Null entries are skipped, so unused slots in the array may be left empty.
		for (int i = 0; i < groundTypeAnimations.Length; i++)
		{
			if (groundTypeAnimations[i] != null)
			{
				groundTypeAnimations[i].SetActive(false);
			}
		}

		// The on-green objects are hidden unconditionally, so they must always be assigned.
		onGreenAnimation.SetActive(false);
        niceOnAnimation.SetActive(false);
        niceApproachAnimation.SetActive(false);
	}

	//メースショット演出///////////////////////////////////////////////////////

	[SerializeField]
	GameObject[] shotMeetResultAnimations;

	public void StartShotMeetResultAnimation(MeetGuiBehaviour.MeetLevels meetLevel, int outSideCount)
	{
		

		currentGoodPlayDisplay = null;
        if (onGreenAlready == false)
        {
            // Perfect-shot points need the first player's shot count to be below Par minus 1; with
            // Par 4 a count of 2 qualifies and a count of 3 does not.
            if (meetLevel == MeetGuiBehaviour.MeetLevels.PERFECT_SHOT && Singleton<StageFlowBase>.Instance.Par - 1 > Singleton<StageFlowBase>.Instance.PlayerKanrenArray[0].ShotCount)
            {
                //ベストミート
                currentGoodPlayDisplay = goodPlay_perfectShotDisplay;
                goodPlayPointNumberDisplay.SetActive(true);
                // Points are 10 minus outSideCount, floored at 0: an outSideCount of 3 gives 7, an
                // outSideCount of 12 gives 0.
                int playPoint = 10 - outSideCount;
                if (playPoint < 0)
                {
                    playPoint = 0;
                }
                // Points are added to the game's running GoodPlayPoint total before the counter
                // shows them.
                Singleton<Game>.Instance.GoodPlayPoint += playPoint;
                goodPlayPointNumberDisplay.SetNum(playPoint);
            }
            else if (meetLevel == MeetGuiBehaviour.MeetLevels.NICE_SHOT && Singleton<StageFlowBase>.Instance.Par - 1 > Singleton<StageFlowBase>.Instance.PlayerKanrenArray[0].ShotCount)
            {
                //ナイスショット
                currentGoodPlayDisplay = goodPlay_niceShotDisplay;
                goodPlayPointNumberDisplay.SetActive(true);
                int playPoint = 5 - outSideCount;
                // Points are 5 minus outSideCount, but any result of 0 or less becomes 1: an
                // outSideCount of 2 gives 3, an outSideCount of 5 gives 1.
                playPoint = playPoint > 0 ? playPoint : 1;//最低一回
                Singleton<Game>.Instance.GoodPlayPoint += playPoint;
                goodPlayPointNumberDisplay.SetNum(playPoint);
            }
        }
		
		//グッドプレイ演出を再生
		if (currentGoodPlayDisplay != null)
		{
			currentGoodPlayDisplay.SetActive(true);
		}
        


        // The meet level's int value indexes shotMeetResultAnimations and both sprite-name arrays,
        // which hold four entries, so it must be 0 to 3.
        int indexNum = (int)meetLevel;

		GameObject anim = shotMeetResultAnimations[indexNum];
        string namePerfect = normalShotName[indexNum];
        // Index 0 never gets the "_jp" suffix; other indices get it when the language is Japanese.
        namePerfect = ((LanguageManager.Instance.inLanguage == SystemLanguage.Japanese) && indexNum !=0) ? namePerfect + "_jp" : namePerfect;
        
        // After the ball has been on the green the putter sprite names are used and the language
        // suffix is not applied.
        anim.GetComponent<tk2dSprite>().SetSprite(onGreenAlready ? putterShotName[indexNum] : namePerfect);

		anim.SetActive(true);
		// Scale starts at zero so the bounce animation grows the sprite from nothing.
		anim.transform.localScale = Vector3.zero;
		ScaleBouncingAnimation bounce = anim.GetComponent<ScaleBouncingAnimation>();
		bounce.StartAnimation();

		// Started by name so the object is hidden 1 second later together with any good-play
		// display still set.
		StartCoroutine("WaitShotMeetResultAnimation", anim);
	}

    /// <summary>
    /// NPC側のショット結果演出
    /// </summary>
    /// <param name="meetLevel">ショット結果</param>
    /// <param name="player">ショットしたプレイヤー</param>
	public void StartShotMeetResultAnimation_NPC(MeetGuiBehaviour.MeetLevels meetLevel, PlayerKanrenMatomari player)
    {
        // The NPC path picks the good-play display with the same rules as the player path but adds
        // no GoodPlayPoint and shows no point counter; it never switches the display on itself.
        currentGoodPlayDisplay = null;
        if (onGreenAlready == false)
        {
            if (meetLevel == MeetGuiBehaviour.MeetLevels.PERFECT_SHOT && Singleton<StageFlowBase>.Instance.Par - 1 > player.ShotCount)
            {
                //ベストミート
                currentGoodPlayDisplay = goodPlay_perfectShotDisplay;
            }
            else if (meetLevel == MeetGuiBehaviour.MeetLevels.NICE_SHOT && Singleton<StageFlowBase>.Instance.Par - 1 > player.ShotCount)
            {
                //ナイスショット
                currentGoodPlayDisplay = goodPlay_niceShotDisplay;
            }
        }

        int indexNum = (int)meetLevel;

        GameObject anim = shotMeetResultAnimations[indexNum];
        string nameResult = normalShotName[indexNum];
        nameResult = ((LanguageManager.Instance.inLanguage == SystemLanguage.Japanese) && indexNum != 0) ? nameResult + "_jp" : nameResult;

        // The sprite is changed only when the ball has touched ground; otherwise it keeps whatever
        // sprite it had last, and a green contact selects the putter name.
        if (player.ball.ContactGround != null)
        {
            anim.GetComponent<tk2dSprite>().SetSprite(player.ball.ContactGround.GetType() == Ground.Type.Green ? putterShotName[indexNum] : nameResult);
        }

		// Remembered so ShotMeetResultAnimationDelete and the skip paths can hide this NPC result
		// early.
		nowAnimation = GoToAnimation = anim;

        anim.SetActive(true);
        anim.transform.localScale = Vector3.zero;
        ScaleBouncingAnimation bounce = anim.GetComponent<ScaleBouncingAnimation>();
        bounce.StartAnimation();

        StartCoroutine("WaitShotMeetResultAnimation", anim);
    }

    /// <summary>
    /// ショットミートの結果演出を削除
    /// </summary>
    public void ShotMeetResultAnimationDelete()
    {
        if (nowAnimation != null)
        {
            nowAnimation.SetActive(false);

            // Destroying the iTween component stops any tween still running on the hidden object.
            if (nowAnimation.GetComponent<iTween>() != null)
                       {
                Destroy(nowAnimation.GetComponent<iTween>());
            }
        }

        if (currentGoodPlayDisplay != null)
		{
			currentGoodPlayDisplay.SetActive(false);
            goodPlayPointNumberDisplay.SetActive(false);

			if (goodPlay_ChipIntDisplay_Approach != null)
			{
				goodPlay_ChipIntDisplay_Approach.SetActive(false);
				goodPlayPointNumberDisplay_Approach.SetActive(false);
				// This hides goodPlayPointYardDisplay_Approach directly rather than the counter
				// chosen at run time in StartGroundTypeAnimation.
				goodPlayPointYardDisplay_Approach.SetActive(false);
            }
			
        }
    }

	//少し時間を置いて非表示にする
	IEnumerator WaitShotMeetResultAnimation(GameObject go)
	{
        //待機時間2.75→1.0へ変更
        yield return new WaitForSeconds(1.0f);
		// Hides the shot result object passed in by whichever start method launched this
		// coroutine.
		go.SetActive(false);
        if (currentGoodPlayDisplay != null)
        {
            currentGoodPlayDisplay.SetActive(false);
            goodPlayPointNumberDisplay.SetActive(false);
        }
    }

	#region turnStartAnime
	/// <summary>
	/// ターン開始演出のインスタンスを返却する
	/// </summary>
	/// <returns></returns>
	public TurnStartAnimation TurnStartAnimation_ { get { return turnStartAnimation; } }
	#endregion


	#region trialManager_ui
	/// <summary>
	/// トライアルボールの所持数ＵＩを表示　演出が被って見れないので対処療法。影響度が大きくなったら削除。
	/// </summary>
	/// <param name="active"></param>
	public void TrialBallUiActive(bool active)
	{
		// Shows or hides the trial-ball UI object as given by the caller.
		trialBallUI.SetActive(active);
	}
	#endregion
}
