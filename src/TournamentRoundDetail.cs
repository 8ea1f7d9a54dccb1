/*
 * Displays one tournament round's thumbnail: Open activates the object, stores the round index and
 * swaps the sprite, Close hides it, and ChangeRound just reopens with a new index.
 */
using UnityEngine;

public class TournamentRoundDetail : MonoBehaviour {

	public int RoundIndex {
		get;
		private set;
	}

	[SerializeField]
	private tk2dSprite roundThumnailSprite;

	[SerializeField]
	private string roundThumnailSpriteNameBase;

    [SerializeField]
    GameObject lockSprite;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	// ランウンド表示を開く
	public void Open (int roundIndex) {

		gameObject.SetActive (true);

		RoundIndex = roundIndex;

		// Format "00" pads to two digits, so round 3 loads the base name plus "03".
		string spriteName = roundThumnailSpriteNameBase + roundIndex.ToString ("00");

		roundThumnailSprite.SetSprite(spriteName);
	}

	// ランウンド表示を閉じる
	public void Close () {

		gameObject.SetActive (false);
	}

    public void ChangeRound(int roundIndex) {
        RoundIndex = roundIndex;
        Open(roundIndex);

    }
}
