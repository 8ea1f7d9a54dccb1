/*
 * Runs the final-results scene that follows a tournament. StartDirection picks a label set for the
 * game kind, collects each player's name, score and strokes, sorts them, fills the labels and ties
 * the ranked names to their character objects. It must run before this object's first Update,
 * because that Update starts each character's result motion with a shuffled variant. While the
 * direction is active, Update places the three characters around the cup and aims the camera at
 * the winner. OnPressOkButton and NextResult stop the direction, destroy the characters from index
 * Golf2Define.HoleMember up, and hide the UI.
 */
using UnityEngine;
using UnityEngine.UI;

public class TournamentResultDirection : MonoBehaviour 
{
	[SerializeField]
	GameObject titleObject;
	//大会プレイヤーから見た位置
	[SerializeField]
	Vector3 playerOffset;
	[SerializeField]
	Vector3[] npcOffset;
	
	//大会プレイヤーを向く角度
	[SerializeField]
	float playerAngle;
	[SerializeField]
	float[] npcAngle;

	//カメラとMoveベーススクリプト
	[SerializeField]
	CameraBase camera;
	
	//カメラから見た距離
	[SerializeField]
	Vector3 cameraPositionOffset;
	//視線
	[SerializeField]
	Vector3 cameraLockAtOffset;
	
	//順位に入る名前
	[SerializeField]
	Text[] memberName;
	//順位に入るスコア数値,順位に入るパットのスコア
	[SerializeField]
	UnityNumberCounter[] memberScoreNum;
	
	//順位に入るストローク数値
	[SerializeField]
	UnityNumberCounter[] memberStrokeNum;
	
	//ニアピン名前
	[SerializeField]
	Text[] nearPinName;
	//ニアピンスコア数値
	[SerializeField]
	UnityNumberCounter[] nearPinScoreNum;

	//BounsName
	[SerializeField]
	Text[] parSaveName;
	//パーセーブスコア数値
	[SerializeField]
	UnityNumberCounter[] parSaveScoreNum;

	
	[SerializeField]
	GameObject[] tournamentScore;
	
	[SerializeField] 
	GameObject[] nearPinScore;
	
	[SerializeField] 
	GameObject[] parSavePinScore;
	
	//結果で表示するキャラクター(プレイヤー)
	[SerializeField]
	GameObject player_girls;
	//結果で表示するキャラクター(プレイヤー)
	[SerializeField]
	GameObject player_boys;
	
	//今回のスコア結果が入る
	private Text[] displayName;
	private UnityNumberCounter[] displayScoreNum;
	/// <summary>
	/// Character objects in ranking order, filled by name matching in StartDirection.
	/// </summary>
	private Player[] npcPlayer = new Player[Golf2Define.TournamentModePlayerNum];
	/// <summary>
	/// Stays empty unless stroke play is selected, so the stroke column is only filled in that
	/// mode.
	/// </summary>
	private UnityNumberCounter[] displayStrokeNum = new UnityNumberCounter[0];

	[SerializeField]
	GameObject[] DispUI;
	
	
	bool isDirectionStart;

	//終了時演出
	[SerializeField]
	float directionEndTime = 2.0f;
	float directionCount;
	
	//ランキング
	[SerializeField] tk2dSprite[]	rankingUI;
	
	//Share
	[SerializeField]
	GameObject	shareButton;
	
	[SerializeField]
	GameObject[]  shareObject;

	//ランダム順位表示
	int[] randArray = new int[]{0,1,2};
	/// <summary>
	/// Result motion per rank slot, changed by StartDirection when scores tie.
	/// </summary>
	int[] rankMotion = new int[]{4,0,8};
	bool onesFlag = false;

//FinalResult順位演出
	//順位演出を開始する関数
	public void StartDirection()
	{
		shareButton.SetActive(true);
		shareButton.transform.parent.gameObject.SetActive(true);
		Singleton<InGameGUIManager>.Instance.SnapshotGameObjectLink(shareObject[0],shareObject[1],shareObject[2],true);
		Singleton<InGameGUIManager>.Instance.DisplaySnapshot(true);
		//スコアをいれるTextCompoを確認
		bool isParSave = false;
		// Near-pin events show distances, tournament 5 shows par-save counts, and every other
		// event shows scores and strokes.
		if(Singleton<Game>.Instance.TournamentInfo.gameKind == Golf2Define.GameKind.NearPin)
		{
			//ニアピン表示
			displayName = nearPinName;
			displayScoreNum = nearPinScoreNum;
			
			for(int i=0; i<3; i++)
			{
				tournamentScore[i].SetActive(false);
				nearPinScore[i].SetActive(true);
				parSavePinScore[i].SetActive(false);
			}
		}
		else if(Singleton<Game>.Instance.CurrentTournamentNo == 5)
		{
			//パーセーブ表示
			displayName = parSaveName;
			displayScoreNum = parSaveScoreNum;
			isParSave = true;
			
			for(int i=0; i<3; i++)
			{
				tournamentScore[i].SetActive(false);
				nearPinScore[i].SetActive(false);
				parSavePinScore[i].SetActive(true);
			}
		}
		else
		{
			//順位を表示
			displayName = memberName;
			displayScoreNum = memberScoreNum;
			displayStrokeNum = memberStrokeNum;
			
			for(int i=0; i<3; i++)
			{
				tournamentScore[i].SetActive(true);
				nearPinScore[i].SetActive(false);
				parSavePinScore[i].SetActive(false);
			}
		}
		
		Singleton<SoundManager>.Instance.PlayBGM("Result", SoundManager.BGMType.Primary);
		
		gameObject.SetActive(true);
		//順位タグの演出ON
		isDirectionStart = true;
		directionCount = 0.0f;
		
		// Entries in these arrays are indexed by each score entry's playerIndex.
		string[] playerNameArray = new string[]{string.Empty, string.Empty, string.Empty};
		int[] playerScoreArray = new int[3];
		int[] playerStrokeArray = new int[3];
		
		Singleton<ScoreManager>.Instance.UpdateScore();

		System.Collections.Generic.List<ScoreManager.ScoreInfo> scorelist = Singleton<ScoreManager>.Instance.GetAllScore();
		// Finds the entry whose playerIndex equals slot score, so slot 0 gets playerIndex 0
		// whatever order GetAllScore returns.
		for (int score = 0; score < scorelist.Count; ++score)
		{
			for (int i = 0; i < scorelist.Count; ++i)
			{
				if (score == scorelist[i].playerIndex)
				{
					playerNameArray[score] = scorelist[i].playerName;
					//パーセーブのときにKanrenArrayの数値を入れる
					if (Singleton<Game>.Instance.CurrentTournamentNo == 5)
					{
						// Tournament 5 ranks by the par-save count from the stage flow instead of
						// the summed score.
						playerScoreArray[score] = Singleton<StageFlowBase>.Instance.PlayerKanrenArray[score].parSaveCount;
						break;
					}
					//パーセーブから変更
					playerScoreArray[score] = scorelist[i].sumScore;
					playerStrokeArray[score] = scorelist[i].sumStroke;
					break;
				}
			}
		}

		//内部データよりパーセーブスコア取得
		if (Singleton<Game>.Instance.CurrentTournamentNo == 5)
		{
			for (int npc = 0; npc < 2; ++npc)
			{
				// When an NPC's entry name matches its ranking record, that record's BestScore
				// replaces the par-save count.
				if (Singleton<Game>.Instance.RankingLatestPlayer[Singleton<Game>.Instance.SelectTournamentNpc[npc]].PlayerName == Singleton<StageFlowBase>.Instance.PlayerKanrenArray[npc + 1].PlayerName)
				{
					playerScoreArray[npc + 1] = Singleton<Game>.Instance.RankingLatestPlayer[Singleton<Game>.Instance.SelectTournamentNpc[npc]].BestScore;
				}
			}
		}

		//順位を並び替え, Parsave
		Utility.SortMiddle(ref playerNameArray, ref playerScoreArray, isParSave);
		
		//順位を表示
		for(int i=0; i<3; i++)
		{
			displayName[i].text = playerNameArray[i];
			if(Singleton<Game>.Instance.TournamentInfo.gameKind == Golf2Define.GameKind.NearPin)
			{
				// Near-pin scores are stored in hundredths: 1234 becomes 12.34.
				float yard = playerScoreArray[i] * 0.01f;
				Singleton<DebugManager>.Instance.DebugParams.ToRoundDown(yard, 1);
				displayScoreNum[i].SetNum(yard);
			}
			else
			{
				displayScoreNum[i].SetNum(playerScoreArray[i]);
			}
		}
		
		//順位に応じたキャラクター表示(プレイヤーはBestStroke)
		for(int rankIndex=0; rankIndex<3; rankIndex++)
		{
			for(int member=0; member<3; member++)
			{
				// Matches the ranked names back to the members. The stroke label for each rank
				// reads the member's own slot of playerStrokeArray.
				if(playerNameArray[rankIndex] == Singleton<StageFlowBase>.Instance.PlayerKanrenArray[member].PlayerName)
				{
					npcPlayer[rankIndex] = Singleton<StageFlowBase>.Instance.PlayerKanrenArray[member].player;
					
					if(displayStrokeNum.Length != 0)
					{
						displayStrokeNum[rankIndex].SetNum(playerStrokeArray[member]);
					}
				}
			}
		}
		
		//同列の順い場合
		if(playerScoreArray[0] == playerScoreArray[2])
		{
			// A tie between slots 0 and 2 gives slot 2 the "group_2nd" tag and motion 4; the later
			// checks can override it.
			rankingUI[2].SetSprite("group_2nd");
			rankMotion[2] =  4;
		}
		if(playerScoreArray[1] == playerScoreArray[0])
		{
			rankingUI[0].SetSprite("group_1st");
			rankMotion[0] =  0;
		}
		if(playerScoreArray[1] == playerScoreArray[2])
		{
			rankingUI[2].SetSprite("group_1st");
			rankMotion[2] =  0;
		}
	}
	
	/// <summary>
	/// On the first frame, shuffles the motion variants and starts each character's result motion.
	/// npcPlayer must already be filled by StartDirection.
	/// </summary>
	void Update()
	{
		if(!onesFlag)
		{
			// Fisher–Yates shuffle of {0,1,2}; the seed is set from the clock's hour, minute,
			// second and millisecond before every draw.
			for (int i = randArray.Length; i > 1; i--)
			{
				System.DateTime dateTime = System.DateTime.Now; 
				UnityEngine.Random.seed = dateTime.Hour * 60 + System.DateTime.Now.Minute + System.DateTime.Now.Second + System.DateTime.Now.Millisecond ;
				int n = Random.Range(0, i);
				int temp = randArray[i - 1];
				randArray[i - 1] = randArray[n];
				randArray[n] = temp;
			}
			
			System.Collections.Generic.List<ScoreManager.ScoreInfo> scorelist = Singleton<ScoreManager>.Instance.GetAllScore();
			for(int i=0; i<3; i++)
			{
				npcPlayer[i].StartFinalResult(rankMotion[i],randArray[i],false);
			}
			
			onesFlag = true;
		}
		

		
		// After EndGameStartDirection, positioning and the camera stop updating.
		if(!isDirectionStart)
		{
			return;
		}
		
		//順位に応じて座標配置
		for(int rankIndex=0; rankIndex<3; rankIndex++)
		{
			// Rank 0 stands at playerOffset and faces playerAngle. Ranks 1 and 2 use npcOffset and
			// npcAngle at index rank-1, and all offsets are measured from the cup.
			if(rankIndex == 0)
			{
				SetPosition(npcPlayer[rankIndex], playerOffset);
				npcPlayer[rankIndex].StandUpGroundOffset();
				npcPlayer[rankIndex].transform.rotation = Quaternion.identity;
				npcPlayer[rankIndex].transform.Rotate(new Vector3(0.0f,1.0f,0.0f),playerAngle);
			}
			else
			{
				SetPosition(npcPlayer[rankIndex], npcOffset[rankIndex-1]);
				npcPlayer[rankIndex].StandUpGroundOffset();
				npcPlayer[rankIndex].transform.rotation = Quaternion.identity;
				npcPlayer[rankIndex].transform.Rotate(new Vector3(0.0f,1.0f,0.0f),npcAngle[rankIndex - 1]);
			}
		}
		//プレイヤーから離れた位置にカメラ座標 
		Vector3 myPositoin = npcPlayer[0].transform.position;
		// The camera keeps a fixed offset from the winner and looks at a point offset from the
		// winner as well.
		camera.transform.position	= myPositoin + cameraPositionOffset;
		camera.transform.LookAt(myPositoin + cameraLockAtOffset);
		
		directionCount += Time.deltaTime;		
	}
	
	void SetPosition(Player player, Vector3 offset)
	{
		player.transform.position = Singleton<StageFlowBase>.Instance.NullCup.position + offset;
	}
	
	public CameraBase GetCamera()
	{
		return camera;
	}
	/// <summary>
	/// Unlike NextResult, also plays the decide sound and hides the snapshot view.
	/// </summary>
	public void OnPressOkButton()
	{		
		titleObject.SetActive(false);
		Singleton<SoundManager>.Instance.PlaySE("Decide");
		Singleton<InGameGUIManager>.Instance.DisplaySnapshot(false);
		EndGameStartDirection();
		Singleton<ResultGUIManager>.Instance.CloseDirection();
	}
	
	
	void EndGameStartDirection()
	{
		isDirectionStart = false;
		
		//npcDestroy
		for(int i=Golf2Define.HoleMember; i<3; i++)
		{
			// Only characters from index Golf2Define.HoleMember up are destroyed.
			Destroy(Singleton<StageFlowBase>.Instance.PlayerKanrenArray[i].player.gameObject);
		}
		
		//UI非表示
		foreach(GameObject obj in DispUI)
		{
			obj.SetActive(false);
		}
	}
	
	//順位演出を終了して先へ進む
	public void NextResult()
	{
		// titleObject is checked first here, while OnPressOkButton uses it without a check.
		if(titleObject)
			titleObject.SetActive(false);
			
		EndGameStartDirection();
		//GUIも表示
		Singleton<ResultGUIManager>.Instance.CloseDirection();
	}
}
