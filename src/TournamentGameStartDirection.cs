/*
 * Runs the short intro before a tournament round. It labels the opponents and gives each player a
 * shuffled final-result slot. Then, for directionEndTime seconds, it pins every player at an
 * offset from the stage start point, facing a set angle, with the camera aimed at player 0.
 * StartDirection arms it and Update drives it each frame. EndGameStartDirection, reached by
 * timeout or the OK button, starts the real game, hides this object and releases the players from
 * the result pose.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class TournamentGameStartDirection : MonoBehaviour {

	[SerializeField]
	Vector3 playerOffset;

	[SerializeField]
	Vector3[] npcOffset;

	[SerializeField]
	float playerAngle;

	[SerializeField]
	float[] npcAngle;

	[SerializeField]
	float directionEndTime = 2.0f;

	/// <summary>
	/// Slot 0 stays empty because index 0 is the player; slots 1 and up mirror PlayerKanrenArray.
	/// </summary>
	Player[] npcPlayer = new Player[Golf2Define.TournamentModePlayerNum];

	[SerializeField]
	CameraBase camera;

	[SerializeField]
	Vector3 cameraPositionOffset;

	[SerializeField]
	Vector3 cameraLockAtOffset;

	[SerializeField]
	Text[] npcName;

	[SerializeField]
	Text[] npcLvText;

	[SerializeField]
	UnityNumberCounter[] npcLvNum;

	[SerializeField]
	GameObject player_girls;

	[SerializeField]
	GameObject player_boys;
	
	/// <summary>
	/// Result slots are handed to players by index, so PlayerKanrenArray may hold at most six
	/// entries.
	/// </summary>
	private int[] randArray = new int[]{0, 1, 2, 3, 4, 5};

	float directionCount;
	bool isDirectionStart;


	public void StartDirection () {
		isDirectionStart = true;
		directionCount = 0;

		// NPCのPlayerインスタンスを取得しておく
		for(int i = 0; i < Golf2Define.TournamentModePlayerNum; i++){
			if(i == 0){
				continue;
			}
			npcPlayer[i] =  Singleton<StageFlowBase>.Instance.PlayerKanrenArray [i].player;
		}

		int sortIndex = 0;
		for(int i = 0; i < Singleton<ScoreManager>.Instance.GetAllScore().Count; i++){
			if(i == 0){
				continue;
			}
			// Score entry i (from 1) fills label i-1, so npcName, npcLvText and npcLvNum need one
			// entry per opponent.
			npcName[sortIndex].text = Singleton<ScoreManager>.Instance.GetAllScore()[i].playerName;
			
			// レベルは非表示
			npcLvText[sortIndex].gameObject.SetActive(false);
			npcLvNum[sortIndex].gameObject.SetActive(false);
			
			sortIndex++;

		}
		// ランダム取得するロジック
		for (int i = 6; i > 1; i--) {
			DateTime dt = DateTime.Now;

			// For example, at 10:05:30.250 the seed is 10*60+5+30+250 = 885.
			UnityEngine.Random.seed = dt.Hour * 60 + DateTime.Now.Minute + DateTime.Now.Second + DateTime.Now.Millisecond;    //乱数の種を作成する

			int rnd = UnityEngine.Random.Range(0, i);    //iに格納された値が見つかる範囲で乱数を発生させる

			var tmp = randArray[i - 1];    //i-1番目の値を入れておく為の箱

			randArray[i - 1] = randArray[rnd];    //i-1番目に乱数の値の場所にあるデータを持ってくる

			randArray[rnd] = tmp;    //乱数の場所に先ほどの値を追加する

		}

		//　ランダム位置

		for(int i = 0; i < Singleton<StageFlowBase>.Instance.PlayerKanrenArray.Length; i++){
			Singleton<StageFlowBase>.Instance.PlayerKanrenArray[i].player.StartFinalResult (5, randArray[i], false);
		}
	}

	bool onesFlag = false;

	void Update () {

		// Runs once on the first frame; if that comes before StartDirection, players get the
		// unshuffled order 0..5 until StartDirection reassigns them.
		if(!onesFlag){
			for(int i = 0; i < Singleton<StageFlowBase>.Instance.PlayerKanrenArray.Length; i++){
				Singleton<StageFlowBase>.Instance.PlayerKanrenArray[i].player.StartFinalResult (5, randArray[i], false);
			}
			onesFlag = true;
		}

		if(!isDirectionStart){
			return;
		}

		// 演出時間が終わったら抜ける
		if(directionCount >= directionEndTime){
			EndGameStartDirection();
			return;
		}
		// 通常演出時
		for(int i = 0; i < Golf2Define.TournamentModePlayerNum; i++){
			// Player
			if(i == 0){
				// 位置・回転指示
				SetPosition( Singleton<StageFlowBase>.Instance.PlayerKanrenArray[i].player, playerOffset );
				Singleton<StageFlowBase>.Instance.PlayerKanrenArray[i].player.StandUpGroundOffset();

				Singleton<StageFlowBase>.Instance.PlayerKanrenArray[i].player.transform.rotation = Quaternion.identity;
				Singleton<StageFlowBase>.Instance.PlayerKanrenArray[i].player.transform.Rotate(new Vector3(0.0f, 1.0f, 0.0f), playerAngle);
			}
			// NPC
			else{
				// 位置・回転指示
				SetPosition(npcPlayer[i], npcOffset[i-1]);
				npcPlayer[i].StandUpGroundOffset();

				// Resetting to identity before Rotate makes the angle absolute instead of adding
				// up every frame.
				npcPlayer[i].transform.rotation = Quaternion.identity;
				npcPlayer[i].transform.Rotate(new Vector3(0.0f, 1.0f, 0.0f), npcAngle[i-1]);
			}
		}

		// カメラ設定
		Vector3 focus = Singleton<StageFlowBase>.Instance.PlayerKanrenArray[0].player.transform.position;
		camera.transform.position = focus + cameraPositionOffset;
		camera.transform.LookAt(focus + cameraLockAtOffset);

		// 演出時間更新
		directionCount += Time.deltaTime;
	}

	void SetPosition(Player player, Vector3 offset){
		player.transform.position = Singleton<StageFlowBase>.Instance.StartPoint.position + offset;
	}

	public CameraBase GetCamera(){
		return camera;
	}

	public void OnPressOkButton(){
		Singleton<SoundManager>.Instance.PlaySE("Decide");

		EndGameStartDirection ();
	}

	private void EndGameStartDirection(){
		
		// ゲームを開始させる
		Singleton<StageFlowBase>.Instance.InnerStart();

		// Disabling the object stops Update, so the timer cannot call this again.
		gameObject.SetActive(false);
		isDirectionStart = false;

		// 順位直指示をやめる
		for(int i = 0; i < Singleton<StageFlowBase>.Instance.PlayerKanrenArray.Length; i++){
			Singleton<StageFlowBase>.Instance.PlayerKanrenArray[i].player.EndFinalResult ();
		}

	}

}
