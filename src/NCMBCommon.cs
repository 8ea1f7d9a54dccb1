using System;
using System.Threading;
using System.Collections.Generic;
using UnityEngine;
using NCMB;

public class NCMBCommon : MonoBehaviour {
	#region 定数
	// 通信中のタイムアウトにかかるまでの時間[ミリ秒]
	static readonly int TimeOut = 60000;
	// 通信中のタイムアウトの確認間隔[ミリ秒]
	static readonly int TimeOutCheck = 200;
	// エラーで囚われたときの値
	static readonly int ErrorCount = -9999;
	#endregion

	public enum ErrorInfo
	{
		None = 0,
		SendingError,
		ReceiveingError
	};

	#region プロパティ
	public static ErrorInfo GetErrorInfo { get { return errorInfo; } }
	#endregion

	#region メンバ変数
	// 送受信中にタイムアウトしているかを調べるのに使用
	static int timeOutCount;

	// NCMBから送受信するときにどちらか一つだけを実行させるために使用
	static int sendDataCount;
	static int receiveDataCount;

	static ErrorInfo errorInfo;
	#endregion

	/// <summary>
	/// Clears the error and both counters; needed after any failure before IsSending or IsReceiving
	/// can return false again.
	/// </summary>
	public static void ResetErrorInfo()
	{
		errorInfo = ErrorInfo.None;
		receiveDataCount = 0;
		sendDataCount = 0;
	}

	public static bool IsError()
	{
		if (errorInfo != ErrorInfo.None)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// NCMBと通信可能かどうか検知
	/// Discrimination NG:False OKTrue
	/// </summary>
	/// <returns></returns>
	public static bool IsReachableNetwork()
	{
		switch(Application.internetReachability) {
		case NetworkReachability.NotReachable:
			return false;
		case NetworkReachability.ReachableViaLocalAreaNetwork:
			return true;
		case NetworkReachability.ReachableViaCarrierDataNetwork:
			return true;
		}
		// Any other reachability value is treated as reachable.
		return true;
	}

	void Start()
	{
	}

	/// <summary>
	/// Update is called once per frame
	/// </summary>
	void Update()
	{
	}

	/// <summary>
	/// 現在受信中かどうか
	/// true:受信中/if is receiving
	/// false:受信していない/if isn't receiving
	/// </summary>
	/// <returns></returns>
	public static bool IsReceiving()
	{
		if( receiveDataCount != 0 )
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// 現在送信中かどうか
	/// true:送信中/if is sending
	/// false:送信していない/if isn't sending
	/// </summary>
	/// <returns></returns>
	public static bool IsSending()
	{
		if( sendDataCount != 0 )
		{
			return true;
		}
		return false;
	}


	/// <summary>
	/// objectIdが割り振られているか
	/// True :if it is assigned an objectId
	/// False:if isn't assigned an objectId
	/// </summary>
	/// <param name="ncmbObject">NCMB objects.</param>
	private static bool IsObjectId(NCMBObject[] ncmbObject)
	{
		for(int i = 0; i < ncmbObject.Length; i++)
		{
			if( ncmbObject[i].ObjectId == null )
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// ObjectIdが割り振られるまで待つ
	/// </summary>
	/// <param name="ncmbObject">NCMB object</param>
	private static void WaitObjectId(NCMBObject[] ncmbObject)
	{
		// Connection in progress timeout initialization
		timeOutCount = 0;
		// Blocks the calling thread, polling every 200 ms, for at most 60000 ms (300 checks);
		// after timing out it returns with ObjectIds possibly still null.
		while( !IsObjectId(ncmbObject) )
		{
			Thread.Sleep(TimeOutCheck);
			timeOutCount += TimeOutCheck;
			
			// If you have time-out will be out
			if(timeOutCount >= TimeOut)
			{
				break;
			}
		}
	}

	/// <summary>
	/// ObjectIdが割り振られるまで待つ
	/// Wait until the objectId is assigned
	/// </summary>
	/// <param name="ncmbObject">NCMB object</param>
	private static void WaitObjectId(NCMBObject ncmbObject)
	{
		// Connection in progress timeout initialization
		timeOutCount = 0;
		// Same 200 ms polling and 60000 ms limit as the array version; the caller gets no sign of
		// a timeout.
		while( ncmbObject.ObjectId == null )
		{
			Thread.Sleep(TimeOutCheck);
			timeOutCount += TimeOutCheck;

			// If you have time-out will be out
			if(timeOutCount >= TimeOut)
			{
				break;
			}
		}
	}

	/// <summary>
	/// ベクトルをx,y,zの要素に分けて設定する
	/// Set a vector as its x, y and z elements
	/// </summary>
	/// <param name="sendObject">Send object:送るオブジェクト</param>
	/// <param name="key">Key:NCMB上のキー名</param>
	/// <param name="vector">Vector:x,y,zの３要素</param>
	private static void SetVector(ref NCMBObject sendObject, string key, int[] vector)
	{
		// Stored as three keys, for example "Force_x", "Force_y", "Force_z"; vector needs at least
		// 3 elements.
		sendObject[key + "_x"] = vector[0];
		sendObject[key + "_y"] = vector[1];
		sendObject[key + "_z"] = vector[2];
	}

	/// <summary>
	/// Send the data. データを送る
	/// sendDataCount:0で送信中のデータなし
	/// </summary>
	/// <param name="sendData">Send data:送るデータ</param>
	private static void SendData( ref NCMB.NCMBObject sendData )
	{
		// NCMBと通信可能かどうか
		if( IsReachableNetwork() == false )
		{
			// 通信不可の場合はそのままリターン
			return;
		}

		// 送信中の数をインクリメントする
		sendDataCount++;

		// Increments before SaveAsync so IsSending turns true before the callback can run; a
		// success decrements and a failure replaces the count with ErrorCount.
		NCMB.NCMBObject tempData = sendData;
		// The callback decrements only on success, so one failure leaves IsSending true even after
		// later saves succeed.
		tempData.SaveAsync((NCMB.NCMBException e) =>
		                   {
			// 送信中の数をデクリメントする
			if (e != null)
			{
				//エラー処理
				sendDataCount = ErrorCount;
				errorInfo = ErrorInfo.SendingError;
				Debug.LogError("データの送信に失敗しました");
			}
			else
			{
				//成功時の処理
				sendDataCount--;
			}
		});
	}

	// 当時プレイヤーデータの転送を行う
	public static void SendPlayerData(ref NCMB.NCMBObject sendObject)
	{
		// NCMBと通信可能かどうか
		if( IsReachableNetwork() == false )
		{
			// 通信不可の場合はそのままリターン
			return;
		}

		// 送るデータを配列化
		NCMBPlayerData ncmbPlayerData = new NCMBPlayerData(Singleton<Game>.Instance.PlayerData, Singleton<Game>.Instance.PerformanceData, Singleton<Game>.Instance.OwnedItemsData);

		// 送る
		sendObject["Version"] = ncmbPlayerData.version;
		// Key names here are what the receiving side reads back, so renaming one breaks profiles
		// already stored; "abilityStamina" uses a lowercase key unlike the others.
		sendObject["CurrentUseCharacterGender"] = ncmbPlayerData.currentUseCharacterGender;
		sendObject["Name"] = ncmbPlayerData.name;
		sendObject["Lv"] = ncmbPlayerData.lv;
		sendObject["AbilityPower"] = ncmbPlayerData.abilityPower;
		sendObject["AbilityImpact"] = ncmbPlayerData.abilityImpact;
		sendObject["abilityStamina"] = ncmbPlayerData.abilityStamina;
		sendObject["CurrentWearPartsClub"] = ncmbPlayerData.currentWearPartsClub;
		sendObject["CurrentWearPartsBall"] = ncmbPlayerData.currentWearPartsBall;
		sendObject["CurrentWearPartsTops"] = ncmbPlayerData.currentWearPartsTops;
		sendObject["CurrentWearPartsBottoms"] = ncmbPlayerData.currentWearPartsBottoms;
		sendObject["CurrentWearPartsGlove"] = ncmbPlayerData.currentWearPartsGlove;
		sendObject["CurrentWearPartsHats"] = ncmbPlayerData.currentWearPartsHats;
		sendObject["CurrentWearPartsGlasses"] = ncmbPlayerData.currentWearPartsGlasses;
		sendObject["CurrentWearPartsHair"] = ncmbPlayerData.currentWearPartsHair;
		sendObject["CurrentWearPartsSkin"] = ncmbPlayerData.currentWearPartsSkin;
		sendObject["CurrentWearPartsOrherItem"] = ncmbPlayerData.currentWearPartsOrherItem;
		sendObject["CurrentHairColorIndex"] = ncmbPlayerData.currentHairColorIndex;
		sendObject["HoleInOneNum"] = ncmbPlayerData.holeInOneNum;
		sendObject["AlbatrossNum"] = ncmbPlayerData.albatrossNum;
		sendObject["EagleNum"] = ncmbPlayerData.eagleNum;
		sendObject["BirdyNum"] = ncmbPlayerData.birdyNum;
		sendObject["AverageScore"] = ncmbPlayerData.averageScore;
		sendObject["BestScore"] = ncmbPlayerData.bestScore;
		sendObject["LongDrive"] = ncmbPlayerData.longDrive;
		sendObject["Version"] = ncmbPlayerData.version;
		sendObject["LongPutt"] = ncmbPlayerData.longPutt;
		sendObject["LongChipin"] = ncmbPlayerData.longChipin;
		SendData( ref sendObject );
	}

	/// <summary>
	/// ショット１回分のリプレイデータを送る
	/// Send the replay data of one shot
	/// </summary>
	private static void SendShotParam(int shotNo, NCMBShotReplayParams shotParams, ref NCMB.NCMBObject sendObject)
	{
		// NCMBと通信可能かどうか
		if( IsReachableNetwork() == false )
		{
			// 通信不可の場合はそのままリターン
			return;
		}

		//ショット数
		sendObject["ShotNo"] = shotNo;

		//プレイヤーの向いている方向
		SetVector(ref sendObject, "PlayerEulerAngles", shotParams.playerEulerAngles);
		//クラブからプレイヤーへの力
		SetVector(ref sendObject, "Force", shotParams.force);
		//ボールに力が加えられた方向
		SetVector(ref sendObject, "DummyForce", shotParams.dummyForce);
		// Stored like the other vectors under three suffixed keys.
		SetVector(ref sendObject, "ForceUpdatePosition", shotParams.forceUpdatePosition);
		
		//ダミーショットから本ショットまでの時間
		sendObject["TimeBetweenDummyShotAndIntentionShot"] = shotParams.timeBetweenDummyShotAndIntentionShot;
		//ボールに加えられた回転
		SetVector(ref sendObject, "Spin", shotParams.spin);
		//ショット力の倍率
		sendObject["ShotPowerRate"] = shotParams.shotPowerRate;
		//ミートレベル
		sendObject["MeetLevel"] = shotParams.meetLevel;
		//使っているクラブの種類
		sendObject["UseClubType"] = shotParams.useClubType;
		//クラブのパワー
		sendObject["ClubPower"] = shotParams.clubPower;
		//ボールが飛んで行った方向
		SetVector(ref sendObject, "ShotDirection", shotParams.shotDirection);
		//ボールの止まった位置
		SetVector(ref sendObject, "BallStopPosition", shotParams.ballStopPosition);
		//OBやウォーターハザードに入ったか
		sendObject["IsObOrWaterHazard"] = shotParams.isObOrWaterHazard;
		//ボールの止まった地面の種類
		sendObject["BallStopGroundType"] = shotParams.ballStopGroundType;
		//ボールの止まった地面のオブジェクト名
		sendObject["BallStopGroundObjectName"] = shotParams.ballStopGroundObjectName;

		SendData(ref sendObject);
	}

	/// <summary>
	/// 保存したホールデータをNCMBに転送する
	/// HoleReplayParams:NCMBが送る構造体に変形したやつ
	/// </summary>
	/// <param name="holeReplayParams">Hole replay parameters:送るホールのリプレイデータ</param>
	public static void SendHoleReplayParams(HoleReplayParams holeReplayParams)
	{
		// NCMBと通信可能かどうか
		if( IsReachableNetwork() == false )
		{
			// 通信不可の場合はそのままリターン
			return;
		}

		// NCMBのオブジェクトを作成
		NCMB.NCMBObject myHoleReplayParams = new NCMB.NCMBObject("HoleReplayParams");

		// 送りたいデータ
		NCMBHoleReplayParams ncmbHoleReplayParams = new NCMBHoleReplayParams(holeReplayParams);

		// 送りたいオブジェクト
		NCMB.NCMBObject[] myShotReplayParams = new NCMB.NCMBObject[ncmbHoleReplayParams.shotReplayParams.Count];

		// ショットリプレイパラメータの転送を行う
		for( int shotCount = 0; shotCount < ncmbHoleReplayParams.shotReplayParams.Count; shotCount++ )
		{
			// Each shot is saved as its own object, with ShotNo set to its index so the receiver
			// can put the shots back in order.
			myShotReplayParams[shotCount] = new NCMB.NCMBObject("ShotReplayParams");
			SendShotParam(shotCount, ncmbHoleReplayParams.shotReplayParams[shotCount], ref myShotReplayParams[shotCount]);
		}

		// プレイヤーデータの転送を行う
		NCMB.NCMBObject myPlayerData = new NCMB.NCMBObject("PlayerData");
		// Skipped silently when offline, as the other sends are; the relations below rely on these
		// saves having got ObjectIds.
		SendPlayerData(ref myPlayerData );

		// 送ったデータにObjectIdが割り振られるまで待つ
		// Wait until the sent data are assigned an objectId
		WaitObjectId( myShotReplayParams );
		WaitObjectId( myPlayerData );

		// ショットリプレイデータの紐づけ
		NCMB.NCMBRelation<NCMB.NCMBObject> holeReplayRelation = myHoleReplayParams.GetRelation<NCMB.NCMBObject>("ShotReplayParams");
		for( int shotCount = 0; shotCount < ncmbHoleReplayParams.shotReplayParams.Count; shotCount++ )
		{
			// The shots are linked in the same order they were saved; the hole record is saved
			// last, after every relation is added.
			holeReplayRelation.Add(myShotReplayParams[shotCount]);
		}

		// プレイヤーデータの紐づけ
		NCMB.NCMBRelation<NCMB.NCMBObject> holePlayerRelation = myHoleReplayParams.GetRelation<NCMB.NCMBObject>("PlayerData");
		holePlayerRelation.Add(myPlayerData);

		// 風レベル
		myHoleReplayParams["WindSpeedLevel"] = ncmbHoleReplayParams.windSpeedLevel;
		// 風向きインデックス
		myHoleReplayParams["WindDirectionIndex"] = ncmbHoleReplayParams.windDirectionIndex;
		//ホールナンバー
		myHoleReplayParams["HoleNo"] = ncmbHoleReplayParams.holeNo;
		// ホールデータを送る
		// Send the hole data
		SendData(ref myHoleReplayParams);
	}

	/// <summary>
	/// Receives the player data.
	/// </summary>
	public static void ReceivePlayerData()
	{

	}

	/// <summary>
	/// ホールごとのリプレイデータを受け取る
	/// </summary>
	/// <param name="holeNo">Hole no:ホールナンバー/hole number</param>
	/// <param name="readObjectId">Read object identifier:既に読み込んだObjectId/objectIds already read</param>
	public static void ReceiveHoleReplayParams(int holeNo, List<string> readObjectId)
	{
		// NCMBと通信可能かどうか
		if( IsReachableNetwork() == false )
		{
			// 通信不可の場合はそのままリターン
			return;
		}

		// クエリを作る
		// Create the query
		NCMB.NCMBQuery<NCMBObject> query = new NCMB.NCMBQuery<NCMBObject>("HoleReplayParams");

		// ホール番号で絞り込む
		// Filter by the hole number
		query.WhereEqualTo("HoleNo", holeNo);

		// 既に読み込んだObjectIdは除外する
		// Exclude objectIds already read
		foreach( string objectId in readObjectId )
		{
			// One condition is added for each id already read, so a long readObjectId list makes
			// the query grow.
			query.WhereNotEqualTo("objectId", objectId);
		}

		// 取得数
		// retrieval number
		// 1件だけ、ランダムな位置から取得する
		query.Limit = 1;
		int[] replaySum = Singleton<NCMBReplayDataManager>.Instance.GetHoleReplayNum;
		// Random.Range(0, n) gives 0 to n-1, then 2 is subtracted and the result is clamped to 0;
		// for n = 10 the skip lands between 0 and 7.
		query.Skip = UnityEngine.Random.Range( 0, replaySum[holeNo] ) - 2;
		if( query.Skip < 0 ) query.Skip = 0;

		// Empty slots are added before the query, so GetReceiveingHoleReplayParams and
		// GetReceiveingPlayerData return them while the callbacks fill them in.
		Singleton<NCMBReplayDataManager>.Instance.AddHoleReplayParams(new HoleReplayParams());
		Singleton<NCMBReplayDataManager>.Instance.AddPlayerData(new NCMBPlayerData());

		// 受信中の数をインクリメントする
		receiveDataCount++;
		query.FindAsync((List<NCMB.NCMBObject> dataList ,NCMB.NCMBException error) => {
			if (error != null) 
			{
				//	取得失敗時の処理
				//  Processing at the time of acquisition failure
				receiveDataCount = ErrorCount;
				errorInfo = ErrorInfo.ReceiveingError;
			} 
			else 
			{
				//	取得成功時の処理
				//  Processing at the time of acquisition successful
				foreach( NCMBObject obj in dataList )
				{
					// 風力レベル
					// Wind Power Level
					HoleReplayParams tempHoleReplayParams = Singleton<NCMBReplayDataManager>.Instance.GetReceiveingHoleReplayParams();
					tempHoleReplayParams.WindSpeedLevel = Convert.ToInt32( obj["WindSpeedLevel"] );
					tempHoleReplayParams.WindDirectionIndex = Convert.ToInt32( obj["WindDirectionIndex"] );
					// 受け取ったデータのObjectIdを控える
					Singleton<NCMBReplayDataManager>.Instance.AddReceiveObjectId(obj.ObjectId);

					NCMB.NCMBRelation<NCMB.NCMBObject> shotOpponentRelation = obj.GetRelation<NCMB.NCMBObject>("ShotReplayParams");
					NCMB.NCMBQuery<NCMB.NCMBObject> shotOpponentQuery = shotOpponentRelation.GetQuery();

					// 受信中の数をインクリメントする
					receiveDataCount++;
					shotOpponentQuery.FindAsync((List<NCMB.NCMBObject> childObjList ,NCMB.NCMBException shotReplayParamsError) => {
						if (shotReplayParamsError != null) 
						{
							//	取得失敗時の処理
							receiveDataCount = ErrorCount;
							errorInfo = ErrorInfo.ReceiveingError;

						}
						else 
						{
							//	取得成功時の処理
							// 一応ループを作っておく
							HoleReplayParams holeReplayParams = Singleton<NCMBReplayDataManager>.Instance.GetReceiveingHoleReplayParams();
							int shotCount = 0;
							foreach( NCMBObject childObj in childObjList )
							{
								foreach( NCMBObject readingChildObj in childObjList )
								{
									// Adds shots in ShotNo order starting from 0; at the first
									// missing number the pass finds nothing, so all later shots
									// stay unadded.
									if( shotCount == Convert.ToInt32( readingChildObj["ShotNo"] ) )
									{
										ShotReplayParams shotReplayParams = new ShotReplayParams();
										NCMBShotReplayParams.SetShotReplayParams( readingChildObj, ref shotReplayParams );

										// ショット番号順に追加する
										holeReplayParams.ShotReplayParamsContainer.Add(shotReplayParams);

										// ショットカウントを上げる
										shotCount++;
										// 一応
										break;
									}
								}
							}

							// 受信中の数をデクリメントする
							--receiveDataCount;
							Singleton<NCMBReplayDataManager>.Instance.SetReceiveingHoleReplayParams(holeReplayParams);
						}
					});
					// プレイヤーデータ
					// Player data
					NCMB.NCMBRelation<NCMB.NCMBObject> playerDataOpponentRelation = obj.GetRelation<NCMB.NCMBObject>("PlayerData");
					NCMB.NCMBQuery<NCMB.NCMBObject> playerDataOpponentQuery = playerDataOpponentRelation.GetQuery();

					// 受信中の数をインクリメントする
					receiveDataCount++;
					playerDataOpponentQuery.FindAsync((List<NCMB.NCMBObject> childObjList ,NCMB.NCMBException playerDataError) => {
						if (playerDataError != null) 
						{
							//	取得失敗時の処理
							receiveDataCount = ErrorCount;
							errorInfo = ErrorInfo.ReceiveingError;
						}
						else 
						{
							//	取得成功時の処理
							NCMBPlayerData readingPlayerData = Singleton<NCMBReplayDataManager>.Instance.GetReceiveingPlayerData();
							foreach( NCMBObject childObj in childObjList )
							{
								// Only the first related player object is read.
								NCMBPlayerData.SetNCMBPlayerData( childObj, ref readingPlayerData );
								break;
							}
							// 受信中の数をデクリメントする
							--receiveDataCount;
							Singleton<NCMBReplayDataManager>.Instance.SetReceiveingPlayerData(readingPlayerData);
						}
					});
				}
				// Decrement the number you are receiving
				receiveDataCount--;
				// データが一件も受信できなかった場合はエラーとする
				// No data received from the server is treated as an error
				if( dataList.Count == 0 )
				{
					receiveDataCount = ErrorCount;
					errorInfo = ErrorInfo.ReceiveingError;
				}
			}
		});
	}
}
