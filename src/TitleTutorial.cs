/*
 * Drives the explanation panel shown on the title screen at first start-up. Start removes the
 * object unless this is the first launch and copies the pulse speed from the tutorial manager.
 * Once StartInit loads the text and enables the object, Update pulses the next button's scale
 * until either button is pressed. NextChange then plays a sound, destroys the panel and loads the
 * menu scene.
 */
using UnityEngine;

/// <summary> タイトルでのチュートリアル処理　ゲーム説明 </summary>
public class TitleTutorial : MonoBehaviour
{
	/*単体プレイ説明*/
	[SerializeField]
	AutoTextSetter textUI;
	[SerializeField]
	tk2dButton nextButton;
	[SerializeField]
	tk2dButton nextFilterButton;


	void Start()
	{
		if(!Singleton<Game>.Instance.SystemData.FirstStartUp)
		{
			// Destroy takes effect at the end of the frame, so the rest of Start still runs.
			Destroy(this.gameObject);
		}

		//次へボタンのアニメーション変数
		nextButtonAnimationTime =  Singleton<TutorialDirectionManager>.Instance.nextButtonAnimationTime;
	}


	void Update()
	{
		UpdateNextButton();
	}

	//次へボタンのアニメーションと動作
	float nextButtonTimer;	//タイマー
	float nextButtonAnimationTime;	//アニメーションの速度

	readonly System.Collections.ObjectModel.ReadOnlyCollection<float> scaleBoundArray = new System.Collections.ObjectModel.ReadOnlyCollection<float>(new float[]{1.2f, 1.0f});

	bool nextButtonColorFlag;	//色変更するかのフラグ

	int scaleCounter;	//スケールの参照カウント

	bool nextButtonMoveFlag;	//大きくする処理をしていいか

	void UpdateNextButton()
	{
		if( nextButton && nextButtonMoveFlag )
		{
			//スケール変化始める前にボタンを押したら
			if( nextFilterButton.ButtonDown
				|| nextButton.ButtonDown
				)
			{
				// A press stops the pulse until StartInit sets the flag again, leaving the button
				// at whatever scale it had.
				nextButtonMoveFlag = false;
				return;
			}


			// scaleCounter picks the direction: at 0 the button grows from 1.0 to 1.2, at 1 it
			// shrinks from 1.2 back to 1.0, and it flips each time the timer reaches 1.
			Vector3 beginScale = new Vector3(scaleBoundArray[(scaleCounter != 0) ? 0 : 1], scaleBoundArray[(scaleCounter != 0) ? 0 : 1], 1.0f) ;
			Vector3 endScale = new Vector3(scaleBoundArray[scaleCounter], scaleBoundArray[scaleCounter], 1.0f);
			
			//30fps固定で進める
			nextButtonTimer += nextButtonAnimationTime * 0.03333334f;

			// The timer grows by speed/30 per frame whatever the real frame time, so a speed of 1
			// takes 30 frames per half pulse; Lerp clamps t at 1 on the frame it overshoots.
			nextButton.transform.localScale = Vector3.Lerp(beginScale, endScale, nextButtonTimer);

			if(nextButtonTimer >= 1.0f)
			{
				scaleCounter = (scaleCounter != 0) ? 0 : 1;
				nextButtonTimer = 0.0f;
			}
		}
	}

	public void StartInit()
	{
		nextButtonMoveFlag = true;
		//説明文言変更
		textUI.LoadText(0);

		this.gameObject.SetActive(true);
	}

	//次へボタンを押したときに処理されるもの
	void NextChange()
	{
		Singleton<SoundManager>.Instance.PlaySE("Decide");


		Destroy(this.gameObject);

		Singleton<Game>.Instance.LoadMenuScene();
	}

	/// <summary> 表示切替（ボタン処理）で使用する関数 </summary>
	void Next()
	{
		nextButton.onPush = true;
	}
}
