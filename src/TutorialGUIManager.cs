/*
 * Drives the tutorial's pop-up panels as a chain: start, telescope, camera, club, shot, then clear
 * target. A separate spin-controller panel pauses the game while it is open. Each Close or
 * last-page call hides one panel and opens the next, and paged panels step through AutoTextSetter
 * pages. Start disables the listed tk2d buttons and hides the pause button. The clear-target step
 * turns the buttons back on after two seconds, and finishing the spin-controller pages shows the
 * pause button and unpauses. The shot panel shows one bouncing arrow icon per page, tracked by
 * IconNo.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class TutorialGUIManager : Singleton<TutorialGUIManager>
{
	/// <summary>
	/// Used as indices into SpinControllerIcon: 0 is the arrow and 1 is the controller.
	/// </summary>
	private enum ICON
	{
		ARROW,
		CONTROLLER
	};

	/// <summary>
	/// Used as indices into TutorialClearTargetText: 0 is Japanese and 1 is English.
	/// </summary>
	public enum TextLanguage
	{
		Japanese,
		English,
	};

	// スタート時説明
	[SerializeField]
	private GameObject TutorialStart;
	[SerializeField]
	private AutoTextSetter AutoTextTutorialStart;

	// 望遠鏡説明
	[SerializeField]
	private GameObject TutorialTelescope;

	// カメラ説明
	[SerializeField]
	private GameObject TutorialCamera;

	// クラブ説明
	[SerializeField]
	private GameObject TutorialClub;
	
	// ショット説明
	[SerializeField]
	private GameObject TutorialShot;
	[SerializeField]
	private AutoTextSetter AutoTextTutorialShot;
	[SerializeField]
	private FallBouncingAnimation[] TutorialShotArrowIcon;
	/// <summary>
	/// Index of the shot arrow icon now showing; it is reset to 0 each time the club panel closes.
	/// </summary>
	private int IconNo = 0;

	// クリア用説明
	[SerializeField]
	private GameObject TutorialClearTarget;
	[SerializeField]
	private GameObject[] TutorialClearTargetText;

	// スピンコントローラー説明
	[SerializeField]
	private GameObject TutorialSpinController;
	[SerializeField]
	private GameObject[] SpinControllerIcon;
	[SerializeField]
	private AutoTextSetter AutoTextTutorialSpinController;

	[SerializeField]
	private tk2dButton[] ButtonEnabled;
	[SerializeField]
	private tk2dButton PauseButton;

	public TutorialGUIManager()
	{}
	
	void Start()
	{
		for (int i = 0; i < ButtonEnabled.Length; ++i)
		{
			ButtonEnabled[i].enabled = false;
		}
		// The pause button stays hidden until the last spin-controller page is passed.
		PauseButton.gameObject.SetActive(false);
	}

	public void OpenTutorialStart()
	{
		TutorialStart.SetActive(true);
	}

	public void OpenTutorialTelescope()
	{
		TutorialTelescope.SetActive(true);
	}

	public void OpenTutorialCamera()
	{
		TutorialCamera.SetActive(true);
	}

	public void OpenTutorialClub()
	{
		TutorialClub.SetActive(true);
	}

	public void OpenTutorialShot()
	{
		TutorialShot.SetActive(true);
	}

	public void OpenTutorialClearTarget()
	{
		TutorialClearTarget.SetActive(true);
	}

	public void OpenTutorialSpinController()
	{
		TutorialSpinController.SetActive(true);
		SpinControllerIcon[(int)ICON.ARROW].SetActive(true);
		// The game stays paused until the spin-controller panel is closed or its last page is
		// passed.
		Singleton<Game>.Instance.IsPause = true;
	}
	
	public void CloseTutorialStart()
	{
		TutorialStart.SetActive(false);
		TutorialTelescope.SetActive(true);
	}

	public void CloseTutorialTelescope()
	{
		TutorialTelescope.SetActive(false);
		TutorialCamera.SetActive(true);
	}

	public void CloseTutorialCamera()
	{
		TutorialCamera.SetActive(false);
		TutorialClub.SetActive(true);
	}

	public void CloseTutorialClub()
	{
		TutorialClub.SetActive(false);
		TutorialShot.SetActive(true);
		// ここから連続でアニメーションを発火する
		IconNo = 0; 
		StartShotArrorIconAnim(IconNo);

		// ここから言語で出し分け
		if (LanguageManager.Instance.inLanguage == SystemLanguage.Japanese)
		{
			TutorialClearTargetText[(int)TextLanguage.Japanese].SetActive(true);
		}else {
			TutorialClearTargetText[(int)TextLanguage.English].SetActive(true);			
		}

		//アイコン(目標の所にあるやつ）をはじきだすアニメーションをスタート
		Vector2 scale = Vector2.one;
		// The clear-target panel's bounce animation starts here at unit scale, before the shot
		// pages are read.
		FallBouncingAnimation tutorialClearTargetEffect = TutorialClearTarget.GetComponent<FallBouncingAnimation>();
		tutorialClearTargetEffect.StartAnimation(scale);
	}

	public void CloseTutorialClearTarget()
	{
		// The panel stays on screen for two more seconds, and only then is it hidden and the
		// buttons re-enabled.
		StartCoroutine("ClearTargetStopTime");
	}

	IEnumerator ClearTargetStopTime()
	{
		yield return new WaitForSeconds(2.0f);
		for (int i = 0; i < ButtonEnabled.Length; ++i)
		{
			ButtonEnabled[i].enabled = true;
		}
		TutorialClearTarget.SetActive(false);
	}

	public void CloseTutorialSpinController()
	{
		TutorialSpinController.SetActive(false);
		Singleton<Game>.Instance.IsPause = false;
	}
	
	public void NextPageTutorilStart()
	{
		if(AutoTextTutorialStart.IsLasPage)
		{
			TutorialStart.SetActive(false);
			TutorialTelescope.SetActive(true);
		}else{
			AutoTextTutorialStart.NextPage();
		}
	}

	public void NextPageTutorilShot()
	{
		if(AutoTextTutorialShot.IsLasPage)
		{
			TutorialShot.SetActive(false);
			// On the last page, the icon showing at that moment is hidden together with the panel.
			TutorialShotArrowIcon[IconNo].gameObject.SetActive(false);
			TutorialClearTarget.SetActive(true);
		}else{
			// The icon advances only while a later one exists, so once the last icon is reached it
			// stays on while further pages turn.
			if(IconNo < TutorialShotArrowIcon.Length - 1){
				TutorialShotArrowIcon[IconNo].gameObject.SetActive(false);
				IconNo++;
				StartShotArrorIconAnim(IconNo);
			}
			AutoTextTutorialShot.NextPage();
		}
	}

	public void NextPageTutorialSpinController()
	{
		if(AutoTextTutorialSpinController.IsLasPage)
		{
			TutorialSpinController.SetActive(false);
			SpinControllerIcon[(int)ICON.CONTROLLER].SetActive(false);
			PauseButton.gameObject.SetActive(true);
			Singleton<Game>.Instance.IsPause = false;
		}else{
			AutoTextTutorialSpinController.NextPage();
			// Any page turn before the last swaps the arrow icon for the controller icon.
			SpinControllerIcon[(int)ICON.ARROW].SetActive(false);
			SpinControllerIcon[(int)ICON.CONTROLLER].SetActive(true);
		}
	}
	
	private void StartShotArrorIconAnim(int index)
	{
		Vector2 scale = Vector2.one;
		AutoScaleSpriteXY autoScale =  TutorialShotArrowIcon[index].gameObject.GetComponent<AutoScaleSpriteXY>();
		// Without AutoScaleSpriteXY the bounce uses unit scale; with it, the scale is recomputed
		// and passed to the animation.
		if (autoScale != null) {
			autoScale.Scaling ();
			scale = autoScale.Scale;
		}
		TutorialShotArrowIcon[index].gameObject.SetActive(true);
		TutorialShotArrowIcon[index].StartAnimation(iTween.LoopType.pingPong, scale);
	}
}
