/*
 * Routes the title screen's start action. Until the first tutorial flag is set, starting opens a
 * tutorial window, and closing it hides the window and the start button, marks the game as in
 * tutorial and loads the Tutorial scene. Once the flag is set, both paths go to StageSelect.
 */
using UnityEngine;

public class TitleGUIManager : MonoBehaviour
{
	[SerializeField] GameObject tutorialWindow;
	[SerializeField] GameObject gameStartButton;

	void Start()
    {
	}

	void TouchGameStart()
    {
		//新カリキュラム対応（177より）
		if(Singleton<Game>.Instance.FlagTutorial1 == false)
        {
			OpenTutorial();
		}
        else
        {
			//ステージセレクトに飛ぶ！
            Singleton<Game>.Instance.LoadNextScene("StageSelect");
		}
	}

	//新カリキュラム対応（177より）
	void OpenTutorial(){
		tutorialWindow.SetActive(true);
	}

	//新カリキュラム対応（177より）
	void CloseTutorial(){
		tutorialWindow.SetActive(false);
		gameStartButton.SetActive(false);

		//ステージセレクトに飛ぶ！
		if(Singleton<Game>.Instance.FlagTutorial1 == true) {
            Singleton<Game>.Instance.LoadNextScene("StageSelect");
		}
		else
        {
			Singleton<Game>.Instance.IsTutorial = true;
            Singleton<Game>.Instance.LoadNextScene("Tutorial");
		}
	}
}
