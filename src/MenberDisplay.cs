/*
 * Shows the player's partner NPCs before a round and starts the game once OK is pressed.
 * DisplayMember loads each partner's profile and shuffles a three-slot order that every display
 * receives. It then leaves each display stopped and hidden until OnDisplayMember activates the
 * screen and turns the cameras on. The button handler only sets a flag, and Update acts on that
 * flag on the next frame.
 */
using UnityEngine;

public class MenberDisplay : MonoBehaviour {
	
	//平常版プロフィール
	[SerializeField]
	private DisplayUserInfo[] npcDisplay = null;
	[SerializeField]
	private GameObject AllNpc = null;

	private float mStartTimer = 2.0f;

	private bool mIsOkButtonPress;

	private bool animeFlag = false;

	/// <summary>
	/// These three indices are permuted in place by DisplayMember. The order persists between
	/// calls, so each shuffle starts from the previous result.
	/// </summary>
	private int[] randArray = new int[3] { 0, 1, 2 };
	// Use this for initialization
	void Awake () 
	{
		mStartTimer = Singleton<DebugManager>.Instance.DebugParams.waitAnimationTime;
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Disabling the component right after GameStart stops Update from running again, so the
		// game is started once per press.
		if( mIsOkButtonPress )
		{
			Singleton<Game>.Instance.GameStart();
			this.enabled = false;
		}
	}

	void OnEnable () 
	{
		//アニメーションを再生する
		for (int i = 0; i < Golf2Define.HoleMember - 1; ++i)
		{
			npcDisplay[i].ResumptionAnimation();
		}
	}

	//通常一通り表示
	public void DisplayMember()
	{
		int i = 0;
		
		NpcDataTable.NpcData profileData;

		//プレイヤーのパートナー情報をセットする
		for (i = 0; i < Golf2Define.HoleMember - 1; ++i)
		{
			profileData = Singleton<ScoreManager>.Instance.GetPlayerMemberNpcData(i);
			npcDisplay[i].SetInfo(profileData,i);
		}


		//一旦、キャラの表示順を入れ替えて表示する場合は、下記の処理を変更する
		
		// フィッシャー・イェーツのシャッフル
		int j, r, tmp;
		// Random.Range with int bounds excludes the upper bound, so j is picked from 0 to i-1.
		// With three slots, index 2 swaps with a pick from 0..2, then index 1 with a pick from
		// 0..1.
		for (i = randArray.Length; i > 1; --i) 
		{
			// 乱数初期化（重要)
			System.DateTime dt = System.DateTime.Now;
			Random.seed = (dt.Hour * 60 + System.DateTime.Now.Minute) + System.DateTime.Now.Second + System.DateTime.Now.Millisecond;
			
			j = Random.Range( 0, i );
			r = randArray[ i - 1 ];
			randArray[ i - 1 ] = randArray[ j ];
			randArray[ j ]     = r;
		}
		
		for (i = 0; i < Golf2Define.HoleMember-1; ++i) 
		{
			// Every display gets its own index together with the same shuffled array, so all of
			// them share one order.
			npcDisplay[i].SetComparisonAnime(i, randArray);
			
			npcDisplay[i].StopAnimation();
			//非表示にしておく
			npcDisplay[i].CameraActive(false);

		}

	}

	//通常用一通り表示
	public void OnDisplayMember()
	{
		//全体を表示して、アニメーションを再生する
		this.gameObject.SetActive(true);
		for (int i = 0; i < Golf2Define.HoleMember - 1; ++i)
		{
			npcDisplay[i].CameraActive(true);
		}
	}

	/*********************************
	//OKボタンが押された事を通知する
	//ボタンのイベント登録により呼ばれる
	*********************************/
	public void OnOkButtonPressed()
	{
		/***サウンド　決定****/
		Singleton<SoundManager>.Instance.PlaySE("Decide");
		
		mIsOkButtonPress = true;
		//直後は、広告画像のみを表示状態にする。
		AdmobRectangleManager.Instance.ReserveFlag = true;
	}
}
