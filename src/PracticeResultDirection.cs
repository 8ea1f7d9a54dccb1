/*
 * Stages the practice result scene, where three characters stand around the cup with their ranked
 * names, scores, stroke counts and final poses. Awake does all the setup: it reads and sorts the
 * scores, matches each sorted name to a player object, and assigns offsets, shuffled variants and
 * tie-adjusted motions. Update pins the characters to their offsets each frame, keeps the camera
 * on slot 1 and turns everyone toward it.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class PracticeResultDirection : MonoBehaviour
{
	[SerializeField]
	GameObject titleObject;
	[SerializeField]
	Vector3 playerOffset;
	[SerializeField]
	Vector3[] npcOffset;
	[SerializeField]
	float playerAngle;
	[SerializeField]
	float[] npcAngle;
	[SerializeField]
	CameraBase camera;
	[SerializeField]
	Vector3 cameraPositionOffset;
	[SerializeField]
	Vector3 cameraLockAtOffset;

	[SerializeField]
	Text playerName;
	[SerializeField]
	Text[] npcName;
	[SerializeField]
	UnityNumberCounter playerScore;
	[SerializeField]
	UnityNumberCounter[] npcScore;

	[SerializeField]
	UnityNumberCounter[] memberStrokeNum;

	[SerializeField]
	GameObject[] DispUI = null;
	[SerializeField]
	tk2dSprite[] rankingUI;

	[SerializeField]
	GameObject shareButton = null;
	[SerializeField]
	GameObject[] shareObject = null;

	bool isStartDirection;
	bool animeFlg;
	int n;

	/// <summary>
	/// Sized for three players. Awake indexes slots 0 to 2 and assumes the score list and
	/// PlayerKanrenArray hold three entries.
	/// </summary>
	int[] playersScore = new int[3];
	int[] playersStroke = new int[3];
	string[] name = new string[3] { string.Empty, string.Empty, string.Empty };
	int[] randArray = new int[3] { 0, 1, 2 };
	/// <summary>
	/// Default motion id per sorted slot. Slot 1 holds motion 0, the value the tie checks pair with
	/// group_1st.
	/// </summary>
	int[] rankMotion = new int[3] { 4, 0, 8 };
	PlayerKanrenMatomari[] mPlayer = new PlayerKanrenMatomari[3];
	Vector3[] offsetPos = new Vector3[3];

	void Awake()
	{
		shareButton.SetActive(true);
		shareButton.transform.parent.gameObject.SetActive(true);

		Singleton<InGameGUIManager>.Instance.SnapshotGameObjectLink(shareObject[0], shareObject[1], shareObject[2], true);
		Singleton<InGameGUIManager>.Instance.DisplaySnapshot(true);

		Singleton<ScoreManager>.Instance.UpdateScore();
		Singleton<StageFlowBase>.Instance.PlayerPlayer.player.GetBallCamera().SetActive(false);

		var scores = Singleton<ScoreManager>.Instance.GetAllScore();
		int index = 0;
		foreach(var score in scores)
		{
			playersScore[index] = score.sumScore;
			name[index] = score.playerName;
			playersStroke[index] = score.sumStroke;
			++index;
		}

		// Only names and scores are reordered, so playersStroke stays in the manager's order and
		// strokes are matched back by name below.
		Utility.SortMiddle(ref name, ref playersScore, false);
		playerName.text = name[0];
		playerScore.SetNum(playersScore[0]);
		npcName[0].text = name[1];
		npcScore[0].SetNum(playersScore[1]);
		npcName[1].text = name[2];
		npcScore[1].SetNum(playersScore[2]);

		for(int i = 0; i < Singleton<StageFlowBase>.Instance.PlayerKanrenArray.Length; ++i)
		{
			// Finds the player object whose name matches this sorted slot; if names repeat, the
			// last match wins.
			for(int j = 0; j < Singleton<StageFlowBase>.Instance.PlayerKanrenArray.Length; ++j)
				if(name[i] == Singleton<StageFlowBase>.Instance.PlayerKanrenArray[j].PlayerName)
				{
					mPlayer[i] = Singleton<StageFlowBase>.Instance.PlayerKanrenArray[j];
				}

			for(int k = 0; k < Singleton<StageFlowBase>.Instance.PlayerKanrenArray.Length; k++)
			{
				// scores[k] and playersStroke[k] share the unsorted order, so a name match picks
				// that player's stroke count.
				if (name[i] == scores[k].playerName)
				{
					memberStrokeNum[i].SetNum(playersStroke[k]);
				}
			}
		}

		Vector3[] listOffset = new Vector3[Singleton<StageFlowBase>.Instance.PlayerKanrenArray.Length];
		index = 0;
		// Slot 1 gets the player offset, with the two NPC offsets in slots 0 and 2 on either side.
		listOffset[0] = npcOffset[0];
		listOffset[1] = playerOffset;
		listOffset[2] = npcOffset[1];

		for(int i = 0; i < Singleton<StageFlowBase>.Instance.PlayerKanrenArray.Length; ++i)
		{
			SetPosition(mPlayer[i], listOffset[i]);
			mPlayer[i].player.StandUpGroundOffset();
			offsetPos[i] = listOffset[i];
		}

		// Fisher-Yates shuffle of the variant ids 0, 1, 2 that are passed to StartFinalResult. It
		// reseeds from the clock before each draw.
		for(int i = randArray.Length; i > 1; i--)
		{
			var era = System.DateTime.Now;
			UnityEngine.Random.seed = era.Hour * 60 + System.DateTime.Now.Minute + System.DateTime.Now.Second + System.DateTime.Now.Millisecond;

			int rand = UnityEngine.Random.Range(0, i);

			int save = randArray[i - 1];
			randArray[i - 1] = randArray[rand];
			randArray[rand] = save;
		}

		// The tie checks run in this order. With scores 10, 10, 10, slot 2 first gets group_2nd
		// with motion 4, then slot 0 gets group_1st with 0, then slot 2 gets group_1st with 0, so
		// all three end up sharing motion 0.
		if(playersScore[0] == playersScore[2])
		{
			rankingUI[2].SetSprite("group_2nd");
			rankMotion[2] = 4;
		}
		if(playersScore[1] == playersScore[0])
		{
			rankingUI[0].SetSprite("group_1st");
			rankMotion[0] = 0;
		}
		if(playersScore[1] == playersScore[2])
		{
			rankingUI[2].SetSprite("group_1st");
			rankMotion[2] = 0;
		}

		for (int i = 0; i < Singleton<StageFlowBase>.Instance.PlayerKanrenArray.Length; ++i)
		{
			mPlayer[i].player.StartFinalResult(rankMotion[i], randArray[i]);
		}
	}

	/// <summary>
	/// Characters are re-placed every frame, so any other movement is overridden by the stored
	/// offsets.
	/// </summary>
	void Update()
	{
		var scores = Singleton<ScoreManager>.Instance.GetAllScore();
		int index = 0;

		for(int i = 0; i < Singleton<StageFlowBase>.Instance.PlayerKanrenArray.Length; ++i)
		{
			SetPosition(mPlayer[i], offsetPos[i]);
			mPlayer[i].player.StandUpGroundOffset();
		}

		var target = mPlayer[1].player.transform.position;
		camera.transform.position = target + cameraPositionOffset;
		camera.transform.LookAt(target + cameraLockAtOffset);

		var lookAt = camera.transform.position;
		index = 0;

		// Each character faces the camera position flattened to its own height, so it turns only
		// around the vertical axis. It is then yawed by playerAngle for slot 0 or npcAngle[i] for
		// later slots.
		var lookAtPlayer = mPlayer[index].player.transform.position;
		lookAt.y = lookAtPlayer.y;
		mPlayer[index].player.transform.LookAt(lookAt);
		mPlayer[index].player.transform.Rotate(new Vector3(0f, 1f, 0f), playerAngle);
		++index;

		for(int i = 0; i < Singleton<StageFlowBase>.Instance.PlayerKanrenArray.Length - 1; ++i)
		{
			lookAt.y = mPlayer[index].player.transform.position.y;
			mPlayer[index].player.transform.LookAt(lookAt);
			mPlayer[index].player.transform.Rotate(new Vector3(0f, 1f, 0f), npcAngle[i]);
			++index;
		}
	}

	public CameraBase GetCamera()
	{
		return camera;
	}

	void SetPosition(PlayerKanrenMatomari player, Vector3 offset)
	{
		// Offsets are relative to the stage flow's NullCup transform.
		player.player.transform.position = Singleton<StageFlowBase>.Instance.NullCup.position + offset;
	}

	public void StartDirection()
	{
		Singleton<SoundManager>.Instance.PlayBGM("Result", SoundManager.BGMType.Primary);
		isStartDirection = true;
		gameObject.SetActive(true);
	}

	void OnPressOkButton()
	{
		Singleton<SoundManager>.Instance.PlaySE("Decide");
		Singleton<InGameGUIManager>.Instance.DisplaySnapshot(false);
		titleObject.SetActive(false);
		isStartDirection = false;
		foreach(var ui in DispUI)
		{
			ui.SetActive(false);
		}
		Singleton<ResultGUIManager>.Instance.CloseDirection();

	}

	/// <summary>
	/// Does the same teardown as OnPressOkButton without the sound or the snapshot hiding, and it
	/// allows titleObject to be missing.
	/// </summary>
	public void NextResult()
	{
		if(titleObject)
		{
			titleObject.SetActive(false);
		}
		isStartDirection = false;
		foreach(var ui in DispUI)
		{
			ui.SetActive(false);
		}
		Singleton<ResultGUIManager>.Instance.CloseDirection();
	}

	void DispOff()
	{
	}
}
