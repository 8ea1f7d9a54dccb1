/*
 * Keeps one persistent manager that fetches golf hole replays from the NCMB backend and hands them
 * to the game. On Start it counts the stored replays for each hole, using async count queries
 * chained one hole at a time. It also asks an Android helper object for a file, which Update later
 * writes to local storage. Replay download runs once per frame: ReceiveData resets state and
 * raises the receiving flag, Update drives ReceiveUpdate, and NCMBCommon fills the lists through
 * AddHoleReplayParams and AddPlayerData. Getters read entries by index, and GetRoundData turns
 * player data into round replay parameters.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

public class NCMBReplayDataManager : Singleton<NCMBReplayDataManager>
{
	//リプレイデータクラスの作成
	private bool isReceveingFlg;
	private bool isSendingFlg;
	/// <summary>
	/// Counts requests started in the current receive session, not finished results; it is raised
	/// before each request and lowered on error, and the "receiving" getters and setters use it
	/// minus one as a list index.
	/// </summary>
	private int recevedDataCount;
	private int holeReplayReadCount;
	/// <summary>
	/// Filled from outside through AddHoleReplayParams and matched to playerData by index.
	/// </summary>
	private List<HoleReplayParams> replayData = new List<HoleReplayParams>();
	private List<NCMBPlayerData> playerData = new List<NCMBPlayerData>();
	/// <summary>
	/// Passed with each request to NCMBCommon; cleared whenever a session starts or is deleted.
	/// </summary>
	private List<string> readObjectId = new List<string>();
	/// <summary>
	/// Replay count per hole, indexed from hole 0; entries stay 0 if the network is unreachable at
	/// startup.
	/// </summary>
	private int[] holeReplayNum = new int[Golf2Define.HoleNum];
	/// <summary>
	/// Stays -1 until ReceiveData supplies a hole.
	/// </summary>
	private int	receveingHoleNo = -1;
	private AndroidJavaObject ncmbHelper = null;

	[SerializeField] public static readonly bool ReplaySendFlg = true;
	[SerializeField] public static readonly bool ReplayReceiveFlg = true;
	private static readonly int ReadReplayDataMaxNum = 2;

    public int[] GetHoleReplayNum
    {
		get {
			return holeReplayNum;
		}
	}

	public bool IsReceveingFlg
	{
		get {
			return	isReceveingFlg;
		}
	}


	public bool IsSendingFlg
	{
		get {
			return	isSendingFlg;
		}
	}
		
	public int GetRecevedDataCount
	{
		get {
			return	recevedDataCount;
		}
	}

	void Awake () {
		// Only the instance the Singleton base resolves to survives scene loads; any extra copy
		// destroys itself.
		if( this == Instance ) {
			DontDestroyOnLoad( gameObject );
		} else {
			Destroy( gameObject );
		}
	}

    void Start ()
    {
		InitHoleReplayCount();

		ncmbHelper = GetAndroidJavaObject ();
		// Starts an asynchronous receive on the Java side; Update polls for its completion.
		ncmbHelper.Call ("ReceiveData", "Course0_Hole16_PM0_0_0201_1458.bytes");
	}

	// ホールリプレイ数を初期化
	void InitHoleReplayCount()
	{
		holeReplayReadCount = 0;

		RecursiveReadHoleReplayCount();
	}

	// ホールリプレイ数を再帰的読み込みしていく
	void RecursiveReadHoleReplayCount()
	{
		// ネットワークが接続出来ない場合は、終了
		if( !NCMBCommon.IsReachableNetwork() ) {
			return;
		}

		// 読み込みが終わったら、終了
		if( holeReplayReadCount >= Golf2Define.HoleNum ) {
			return;
		}

		// ホールは０始まりなので、0番目から読んでいく
		var query = new NCMB.NCMBQuery<NCMB.NCMBObject>("HoleReplayParams");
		query.WhereEqualTo ("HoleNo", holeReplayReadCount);
		// The callback stores this hole's count and calls this method again, so holes are queried
		// strictly one after another until the index reaches Golf2Define.HoleNum or the network
		// drops.
		query.CountAsync((int count,NCMB.NCMBException e)=>{
			// エラーが発生していたら、0をセットして、次のホールへ
			if( e != null ) {
				// A failed query records 0 for this hole instead of ending the chain, so later
				// holes are still counted.
				holeReplayNum[holeReplayReadCount] = 0;
			} else {
				holeReplayNum[holeReplayReadCount] = count;
			}

			++holeReplayReadCount;
            RecursiveReadHoleReplayCount();
		});
	}


	void Update()
	{
		// Once the Java side reports data, the bytes are written to a file in the document folder,
		// replacing any earlier file, and the helper is reset so the same data is not written
		// again next frame.
		if (ncmbHelper != null && ncmbHelper.Call<bool>("IsReceived")) {
			Debug.Log ("ncmb 受信済み");
			using (var fs = new FileStream (Game.GetDocumentPath () + "aaa.dat", FileMode.Create, FileAccess.Write )) {
				Debug.Log ("ncmb 書き込み開始");
				using( var w  = new BinaryWriter (fs) ) {
					byte[] data = ncmbHelper.Call<byte[]> ("GetReceiveData");
					w.Write (data);
				}	
				Debug.Log ("ncmb 書き込み終了");
			}
			ncmbHelper.Call ("ResetReceiveData");
		}
		

		if( isReceveingFlg ) {
			ReceiveUpdate();
		}
	}


	//■■■■■■■■■■■■■■■■■■■■■■
	// リプレイ受信処理
	//■■■■■■■■■■■■■■■■■■■■■■

	void ReceiveUpdate()
	{
		// With a limit of 2: one idle frame sends a request and the count becomes 1, a later idle
		// frame sends the second and it becomes 2, and the session ends once that request is no
		// longer in flight.
		if( recevedDataCount >= ReadReplayDataMaxNum ) {
			if (!NCMBCommon.IsReceiving ()) {
  				isReceveingFlg = false;
  			  	return;
			}
		}

		//・エラー確認
		//・データを受け取っていなければ、上限を超えていなければ
		//　データ受信を行う
		if( NCMBCommon.IsError() ) {
			// The session stops and the count is taken back by one for the request that failed.
			isReceveingFlg = false;
			NCMBCommon.ResetErrorInfo();
			--recevedDataCount;
		}else if( !NCMBCommon.IsReceiving() ) {
			// Incremented before the request so that count minus one is the slot the incoming
			// result belongs to.
			++recevedDataCount;
			NCMBCommon.ReceiveHoleReplayParams( receveingHoleNo, readObjectId );
		}
	}

	// リプレイデータの受信。
	// データの上限を超えるか、Deleateが呼ばれるまで、終わりません。
	public void ReceiveData(int holeNo)
	{
		// Only resets state; the requests themselves begin on the next Update through
		// ReceiveUpdate.
		receveingHoleNo = holeNo;
		isReceveingFlg = true;
		readObjectId.Clear();

		replayData.Clear();
		playerData.Clear();

		recevedDataCount = 0;
	}

	// 受信中のデータを削除
	public void DeleateReceiveData()
	{
		isReceveingFlg = false;
		readObjectId.Clear();

		replayData.Clear();
		playerData.Clear();

		recevedDataCount = 0;
	}

	/*
	 *	指定した位置から以降のデータを削除
	 *  nullを指定すると、そその段のデータが削除されるので注意
	 */
	void ClearReplayData( int no )
	{
		// Nulls entries instead of removing them, so indices stay valid; playerData must be at
		// least as long as replayData.
		for ( int i = no; i < replayData.Count; ++i ) {
			replayData[i] = null;
			playerData[i] = null;
		}
	}

	public void AddReceiveObjectId( string objectId )
	{
		readObjectId.Add( objectId );
	}

	//■■■■■■■■■■■■■■■■■■■■■■
	// リプレイを受信したデータを取得するための関数
	//■■■■■■■■■■■■■■■■■■■■■■

	/// <summary>
	/// ホールリプレイパラメータ追加
	/// </summary>
	public void AddHoleReplayParams( HoleReplayParams addHoleReplayParams )
	{
		replayData.Add( addHoleReplayParams );
	}
	/// <summary>
	/// プレイヤーデータ追加
	/// </summary>
	public void AddPlayerData( NCMBPlayerData addPlayerData )
	{
		playerData.Add( addPlayerData );
	}

	/// <summary>
	/// 引数で指定したリプレイのデータを取得
	/// </summary>
	public HoleReplayParams GetHoleReplayParams ( int no ) 
	{
		if( no >= replayData.Count ) return null;
		if( no < 0 ) return null;
		// With a received count of 2, index 2 still passes this check but 3 returns null.
		if( no > GetRecevedDataCount ) return null;

		return replayData [no];
	}

	/// <summary>
	/// 引数で指定したプレイヤーデータを取得
	/// </summary>
	public NCMBPlayerData GetPlayerData ( int no )
	{
		if( no >= playerData.Count ) return null;
		if( no < 0 ) return null;
		if( no > GetRecevedDataCount ) return null;

		return playerData [no];
	}
		
	/// <summary>
	/// 引数で指定したプレイヤーデータをNcmbReplayManager型データに変換して取得
	/// </summary>
	public RoundReplayParams GetRoundData( int no )
	{
		NCMBPlayerData	    data = Instance.GetPlayerData( no );

		// データが無かったらnullを返す

		if( data == null ) return null;

		RoundReplayParams	param = new RoundReplayParams();

		param.Name   = data.name;
		param.Gender = (Player.Gender)data.currentUseCharacterGender;

		List<int>	getPartIndex = new List<int>();

		// Ten zeroed slots are filled at each EWearPartsType index, so those enum values must fall
		// within 0 to 9.
		for( int i = 0; i < 10; ++i ) {
			getPartIndex.Add( 0 );
		}

		getPartIndex[(int)EWearPartsType.CLUB]   = data.currentWearPartsClub;
		getPartIndex[(int)EWearPartsType.BALL]   = data.currentWearPartsBall;
		getPartIndex[(int)EWearPartsType.TOPS]   = data.currentWearPartsTops;
		getPartIndex[(int)EWearPartsType.BOTTOMS]= data.currentWearPartsBottoms;
		getPartIndex[(int)EWearPartsType.GLOVE]  = data.currentWearPartsGlove;
		getPartIndex[(int)EWearPartsType.HATS]   = data.currentWearPartsHats;
		getPartIndex[(int)EWearPartsType.GLASSES]= data.currentWearPartsGlasses;
		getPartIndex[(int)EWearPartsType.HAIR]   = data.currentWearPartsHair;
		getPartIndex[(int)EWearPartsType.SKIN]   = data.currentWearPartsSkin;
		getPartIndex[(int)EWearPartsType.ORHERITEM]   = data.currentWearPartsOrherItem;

		param.CurrentWearParts	 = getPartIndex.ToArray();
		param.CurrentHairColorIndex = data.currentHairColorIndex;

		return param;
	}

	/// <summary>
	/// 受信中のリプレイを取得する
	/// </summary>
	public HoleReplayParams GetReceiveingHoleReplayParams()
	{
		// Reads the slot of the latest request; needs at least one request and a list already
		// holding that many entries, or the indexer throws.
		return replayData[GetRecevedDataCount-1];
	}

	public HoleReplayParams SetReceiveingHoleReplayParams( HoleReplayParams holeReplayParams )
	{
		HoleReplayParams setParam = holeReplayParams;
		// Replaces the entry in the latest-request slot and returns the object it was given.
		replayData[ GetRecevedDataCount-1 ] = setParam;

		return setParam;
	}

	public NCMBPlayerData GetReceiveingPlayerData()
	{
		return playerData[GetRecevedDataCount-1];
	}


	public NCMBPlayerData SetReceiveingPlayerData( NCMBPlayerData setPlayerDataData )
	{
		NCMBPlayerData setData = setPlayerDataData;
		playerData[ GetRecevedDataCount-1 ] = setData;

		return setData;
	}


	public AndroidJavaObject GetAndroidJavaObject()
	{
		// Creates the Java helper on first use and reuses it after that.
		if (ncmbHelper == null) {
			ncmbHelper = new AndroidJavaObject ("com.ncmb.helper.NcmbHelper");
			
			if (ncmbHelper == null) {
				Debug.LogError ("ncmbHelperの作成に失敗しました！");
				return null;
			}
		}
		return ncmbHelper;
	}
}
