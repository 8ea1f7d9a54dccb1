/*
 * Lets the player pick one of two tournaments at game start: Start fills both buttons with their
 * tournament number, 0 and int.MinValue, and each press records the chosen number on the Game
 * singleton, opens the detail screen for it, then hides this screen.
 */
using UnityEngine;

// ゲーム開始時にトーナメント選択画面
public class TournamentSelectScreen : MonoBehaviour {

    [SerializeField]
    TournamentDetailScreen tournamentDetailScreen;

    [SerializeField]
    TournamentButton tournamentButton0;

    [SerializeField]
    TournamentButton tournamentButton1;

	// Use this for initialization
	void Start () {

        tournamentButton0.SetTounamentInfo(0, 0, int.MinValue);
        tournamentButton1.SetTounamentInfo(1, 0, int.MinValue);
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	// 表示を開く
	public void Open () {

		gameObject.SetActive (true);

	}

	// 表示を閉じる
	public void Close () {

		gameObject.SetActive (false);

	}

    public void OnTournamentButton0Pressed() {

        Singleton<Game>.Instance.CurrentTournamentNo = 0;
        tournamentDetailScreen.Open(0, 0, int.MinValue);
        this.Close();

    }

    public void OnTournamentButton1Pressed() {

        Singleton<Game>.Instance.CurrentTournamentNo = 1;
        tournamentDetailScreen.Open(1, 0, int.MinValue);
        this.Close();
    }

    public void OpenTournamentScreen (int index) {

        // Unlike the button handlers, this leaves CurrentTournamentNo on the Game singleton
        // unchanged.
        tournamentDetailScreen.Open(index, 0, int.MinValue);
        this.Close();
    }
}
