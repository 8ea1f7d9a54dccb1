/*
 * Shows one career round, numbered by no: its tournament name, its best rank and score or dashes,
 * and whether it is locked or open. All of these are read once in Start from the Game singleton's
 * CarrierData. A press plays a sound, calls Change on adsCirculation, stores the round as
 * CurrentCarrierNo and passes no to the career screen.
 */
using UnityEngine;
using UnityEngine.UI;

public class CareerRoundButton : MonoBehaviour {

	[SerializeField]
	private int no;

	[SerializeField]
	private UnityNumberCounter bestRankNum;

	[SerializeField]
	private UnityNumberCounter bestScoreNum;

	[SerializeField]
	private Text bestRankText;

	[SerializeField]
	private Text bestScoreText;

	[SerializeField]
	private GameObject lockObj;

	[SerializeField]
	private GameObject openObj;

	[SerializeField]
	private CareerScreen careerScreen;

	[SerializeField]
	private AutoTextSetter tournamentName;

	[SerializeField]
	private OwnCompanyAdsCirculation adsCirculation;

	//---------------------------------------
	void Start () 
	{
		// 大会名の表示
		tournamentName.LoadText( no );

		// 成績表示
		if(Singleton<Game>.Instance.CarrierData.getBestRank(no) != int.MaxValue)
		{
			// A best rank of int.MaxValue counts as no ranked result, so numbers are shown only
			// for other values.
			bestRankNum.SetNum( Singleton<Game>.Instance.CarrierData.getBestRank(no) );
			bestScoreNum.SetNum( Singleton<Game>.Instance.CarrierData.getBestScore(no) );
		}
		else
		{
			// Free Rankingで遊ぶとスコアが
			// 設定されることがあるため下記の
			// 処理を行う
			bestRankNum.SetText("-");
			bestScoreNum.SetText("-");
		}

		// Open or Lock
		if(	Singleton<Game>.Instance.CarrierData.getRoundUnlock( no ) )
		{
			// The open and lock objects are switched as a pair, so exactly one shows.
			openObj.SetActive( true );
			lockObj.SetActive( false );
		}
		else
		{
			openObj.SetActive( false );
			lockObj.SetActive( true );
		}
	}

	//---------------------------------------
	void Update () {
	
	}

	//----------------------------------------
	void OnButtonPressed ()
	{
		SoundManager sm = Singleton<SoundManager>.Instance;

		sm.PlaySE("Decide");

		adsCirculation.Change();

		// CurrentCarrierNo is set before the screen is notified.
		Singleton<Game>.Instance.CurrentCarrierNo = this.no;
		careerScreen.OnButtonButtonPressed( no );
	}
}
