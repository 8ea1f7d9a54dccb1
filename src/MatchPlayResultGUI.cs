/*
 * Runs the end-of-match screen for a player against one NPC. Awake compares the scorecard win
 * counts to set Win, Draw or Lose for each side, places both characters around the goal from
 * per-result angle and distance tables, and shuffles the values later handed to the characters'
 * final-result motions. Update re-places the characters every frame once charaPlacement has been
 * called, and its first run starts StartAnimation. open fills in the result sprites, names and
 * UP/DOWN texts and swaps the game-end cameras for the result camera. nextButtonPressed and
 * NextResult hand over to the ResultWindow and hide this object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MatchPlayResultGUI : MonoBehaviour
{
    /// <summary>
    /// The integer value of each member (Win 0, Draw 1, Lose 2, Exception 3) indexes the rotation
    /// and distance arrays. Awake only assigns Win, Draw or Lose.
    /// </summary>
    public enum ResultType
    {
        Win,
        Draw,
        Lose,
        Exception,
    }

    /// <summary>
    /// If CurrentMatchNo equals this value, the 3-hole result sprites are used; any other match
    /// number uses the 6-hole sprites.
    /// </summary>
    private const int MatchPlay3Hole = 0;
    /// <summary>
    /// The number of characters placed and animated. Slot 0 is the player and slot 1 is the NPC.
    /// </summary>
    private const int CharaSettingPosNum = 2;

    private const int WinIndex = 0;
    private const int DrawIndex = 1;
    private const int LoseIndex = 2;

    private const int PlayerIndex = 0;
    private const int NpcIndex = 1;

    [SerializeField]
    tk2dSprite m_ResultTexture;

    [SerializeField]
    tk2dSprite m_PlayerWinOrLoseSprite;

    [SerializeField]
    tk2dSprite m_NpcWinOrLoseSprite;

    [SerializeField]
    Text m_PlayerNameText;

    [SerializeField]
    Text m_NpcNameText;

    [SerializeField]
    Text m_PlayerResultNumText;

    [SerializeField]
    Text m_NpcResultNumText;

    [SerializeField]
    ResultWindow m_ResultWindow;

    [SerializeField]
    GameObject m_MatchPlayResutlCamera;

    [SerializeField]
    MatchPlayScorecard m_MatchPlayScoreCard;

    [SerializeField]
    tk2dSprite titleObject;

    [SerializeField]
    GameObject shareButton;

    //シェア時表示オブジェクト
    [SerializeField]
    GameObject[] shareObject;

    /// <summary>
    /// These are set once in Awake and read by Update, StartAnimation and open, so each of those
    /// depends on Awake having run first.
    /// </summary>
    ResultType mPlayerResultIndex;
    ResultType mNpcResultIndex;

    Player mPlayer;
    Player mNpc;

    //--Result Camera Setting--
    public float[] mManRotation;

    public float[] mManDistance;

    public float[] mGirlRotation;

    public float[] mGirlDistance;

    public float[] mManNpcRotation;

    public float[] mManNpcDistance;

    public float[] mGirlNpcRotation;

    public float[] mGirlNpcDistance;

    /// <summary>
    /// This height is added to the goal's y for both characters, whatever their result or gender.
    /// </summary>
    public float mCupPosOffsetY;

    // 座席指定
    bool isTiyousei = false;
    //--Result Anim Setting--
    bool mIsStartAnimation = false;
    /// <summary>
    /// StartAnimation picks between these wait times by the player's gender only, even when the
    /// NPC's gender differs.
    /// </summary>
    public float mManMotionEndWaitTime;
    public float mGirlMotionEndWaitTime;

    readonly string[] mManMotionName = new string[] {
        "Happier",
        "Happy",
        "Worse",
        "Wait",
    };

    readonly string[] mGirlMotionName = new string[] {
        "Happier",
        "Happy",
        "Bad",
        "Wait",
    };

    readonly string[] mManFaceTextureName = new string[] {
        "Happier",
        "Happy",
        "Worse",
        "Default",
    };

    readonly string[] mGirlFaceTextureName = new string[] {
        "Happier",
        "Happy",
        "Bad",
        "Default",
    };

    /// <summary>
    /// Awake shuffles this array. StartAnimation then passes entries 0 and 1 to the two characters,
    /// so they always receive different values from {0, 1, 2}.
    /// </summary>
    int[] randArray = new int[] { 0, 1, 2 };

    void Awake()
    {
        shareButton.SetActive(true);
        shareButton.transform.parent.gameObject.SetActive(true);

        InGameGUIManager.Instance.SnapshotGameObjectLink(shareObject[0], shareObject[1], shareObject[2], true);

        //保存しているプレイヤーの情報をキャラクターに受け渡しキャラクターを初期化
        mPlayer = StageFlowBase.Instance.PlayerPlayer.player;
        // The NPC comes from slot 1 of PlayerKanrenArray and the player from PlayerPlayer.
        // StartAnimation instead reads slots 0 and 1 of PlayerKanrenArray.
        mNpc = StageFlowBase.Instance.PlayerKanrenArray[NpcIndex].player;

		bool isMp3 = Singleton<Game>.Instance.CurrentMatchNo == MatchPlay3Hole;
		if (isMp3)
		{
	        titleObject.SetSprite("h_match_results_3");
		}
		else
		{
	        titleObject.SetSprite("h_match_results_6");
		}

        {
            // Equal win counts give Draw to both sides; otherwise the higher count wins. For
            // example, 3 against 1 sets the player to Win and the NPC to Lose.
            int playerResultWin = m_MatchPlayScoreCard.PlayerWinNum;
            int npcResultWin = m_MatchPlayScoreCard.NpcWinNum;

            if (playerResultWin != npcResultWin)
            {
                mPlayerResultIndex = playerResultWin > npcResultWin ? ResultType.Win : ResultType.Lose;
                mNpcResultIndex = playerResultWin > npcResultWin ? ResultType.Lose : ResultType.Win;
            }
            else
            {
                mPlayerResultIndex = ResultType.Draw;
                mNpcResultIndex = ResultType.Draw;
            }
        }
        mPlayer.PlayAnimation("Wait");
        mNpc.PlayAnimation("Wait");

        Vector3 goalPos = StageFlowBase.Instance.GoalPosition;

        for (int i = 0; i < CharaSettingPosNum; i++)
        {
            if (i == PlayerIndex)
            {
                Vector3 playerPos = new Vector3();

                // The gender picks which table set is used, and the result index picks the entry
                // within it. A ResultType value beyond an array's length would throw here.
                if (mPlayer.Gender_ == Player.Gender.Man)
                {
                    playerPos.x = goalPos.x + (mManDistance[(int)mPlayerResultIndex] * Mathf.Sin(mManRotation[(int)mPlayerResultIndex] * Mathf.Deg2Rad));
                    playerPos.z = goalPos.z + (mManDistance[(int)mPlayerResultIndex] * Mathf.Cos(mManRotation[(int)mPlayerResultIndex] * Mathf.Deg2Rad));
                    playerPos.y = goalPos.y + mCupPosOffsetY;
                }
                else
                {
                    playerPos.x = goalPos.x + (mGirlDistance[(int)mPlayerResultIndex] * Mathf.Sin(mGirlRotation[(int)mPlayerResultIndex] * Mathf.Deg2Rad));
                    playerPos.z = goalPos.z + (mGirlDistance[(int)mPlayerResultIndex] * Mathf.Cos(mGirlRotation[(int)mPlayerResultIndex] * Mathf.Deg2Rad));
                    playerPos.y = goalPos.y + mCupPosOffsetY;
                }

                mPlayer.transform.position =  new Vector3( playerPos.x, playerPos.y, playerPos.z);
				Vector3 playerAngle =mPlayer.transform.localEulerAngles;
				// Only the local Y rotation is reset to 0; the existing X and Z tilt are kept.
				mPlayer.transform.localEulerAngles = new Vector3(playerAngle.x,0, playerAngle.z);
            }
            else
            {
                Vector3 npcPos = new Vector3();

                if (mNpc.Gender_ == Player.Gender.Man)
                {
                    npcPos.x = goalPos.x + (mManNpcDistance[(int)mNpcResultIndex] * Mathf.Sin(mManNpcRotation[(int)mNpcResultIndex] * Mathf.Deg2Rad));
                    npcPos.z = goalPos.z + (mManNpcDistance[(int)mNpcResultIndex] * Mathf.Cos(mManNpcRotation[(int)mNpcResultIndex] * Mathf.Deg2Rad));
                    npcPos.y = goalPos.y + mCupPosOffsetY;
                }
                else
                {
                    npcPos.x = goalPos.x + (mGirlNpcDistance[(int)mNpcResultIndex] * Mathf.Sin(mGirlNpcRotation[(int)mNpcResultIndex] * Mathf.Deg2Rad));
                    npcPos.z = goalPos.z + (mGirlNpcDistance[(int)mNpcResultIndex] * Mathf.Cos(mGirlNpcRotation[(int)mNpcResultIndex] * Mathf.Deg2Rad));
                    npcPos.y = goalPos.y + mCupPosOffsetY;
                }

                mNpc.transform.position =  new Vector3(npcPos.x, npcPos.y, npcPos.z);
				Vector3 playerAngle =mNpc.transform.localEulerAngles;
				mNpc.transform.localEulerAngles = new Vector3(playerAngle.x,0, playerAngle.z);
            }
        }

        // This is a Fisher–Yates shuffle run from the end. With i = 3, slot 2 swaps with a random
        // slot in [0, 3); with i = 2, slot 1 swaps with a random slot in [0, 2).
        for (int i = randArray.Length; i > 1; i--)
        {
            System.DateTime date = DateTime.Now;
            // The global Unity random seed is reset on every pass from hour*60 + minute + second +
            // millisecond. This changes the sequence for every other user of UnityEngine.Random.
            UnityEngine.Random.seed = (date.Hour * 60) + System.DateTime.Now.Minute + System.DateTime.Now.Second + System.DateTime.Now.Millisecond;
            int j = UnityEngine.Random.Range(0, i);
            int tmp = randArray[i - 1];
            randArray[i - 1] = randArray[j];
            randArray[j] = tmp;
        }

    }

    /// <summary>
    /// Runs every frame. It re-places the characters only after charaPlacement has been called, and
    /// it starts the result motions on its first call.
    /// </summary>
    void Update()
    {
		// 位置調整
        Vector3 goalPos = StageFlowBase.Instance.GoalPosition;

        // This repeats the Awake placement each frame so it follows changes to the tables or the
        // goal. Unlike Awake, it also calls StandUpGroundOffset after each placement.
        if (isTiyousei == true)
        {
            for (int i = 0; i < CharaSettingPosNum; i++)
            {
                if (i == PlayerIndex)
                {
                    Vector3 playerPos = new Vector3();

                    if (mPlayer.Gender_ == Player.Gender.Man)
                    {
                        playerPos.x = goalPos.x + (mManDistance[(int)mPlayerResultIndex] * Mathf.Sin(mManRotation[(int)mPlayerResultIndex] * Mathf.Deg2Rad));
                        playerPos.z = goalPos.z + (mManDistance[(int)mPlayerResultIndex] * Mathf.Cos(mManRotation[(int)mPlayerResultIndex] * Mathf.Deg2Rad));
                        playerPos.y = goalPos.y + mCupPosOffsetY;
                    }
                    else
                    {
                        playerPos.x = goalPos.x + (mGirlDistance[(int)mPlayerResultIndex] * Mathf.Sin(mGirlRotation[(int)mPlayerResultIndex] * Mathf.Deg2Rad));
                        playerPos.z = goalPos.z + (mGirlDistance[(int)mPlayerResultIndex] * Mathf.Cos(mGirlRotation[(int)mPlayerResultIndex] * Mathf.Deg2Rad));
                        playerPos.y = goalPos.y + mCupPosOffsetY;
                    }

                    mPlayer.transform.position = new Vector3(playerPos.x, playerPos.y, playerPos.z);
                    Vector3 playerAngle = mPlayer.transform.localEulerAngles;
				    mPlayer.transform.localEulerAngles = new Vector3(playerAngle.x,0, playerAngle.z);

                    mPlayer.StandUpGroundOffset();
                }
                else
                {
                    Vector3 npcPos = new Vector3();

                    if (mNpc.Gender_ == Player.Gender.Man)
                    {
                        npcPos.x = goalPos.x + (mManNpcDistance[(int)mNpcResultIndex] * Mathf.Sin(mManNpcRotation[(int)mNpcResultIndex] * Mathf.Deg2Rad));
                        npcPos.z = goalPos.z + (mManNpcDistance[(int)mNpcResultIndex] * Mathf.Cos(mManNpcRotation[(int)mNpcResultIndex] * Mathf.Deg2Rad));
                        npcPos.y = goalPos.y + mCupPosOffsetY;
                    }
                    else
                    {
                        npcPos.x = goalPos.x + (mGirlNpcDistance[(int)mNpcResultIndex] * Mathf.Sin(mGirlNpcRotation[(int)mNpcResultIndex] * Mathf.Deg2Rad));
                        npcPos.z = goalPos.z + (mGirlNpcDistance[(int)mNpcResultIndex] * Mathf.Cos(mGirlNpcRotation[(int)mNpcResultIndex] * Mathf.Deg2Rad));
                        npcPos.y = goalPos.y + mCupPosOffsetY;
                    }

                    mNpc.transform.position = new Vector3(npcPos.x, npcPos.y, npcPos.z);
				    Vector3 playerAngle =mNpc.transform.localEulerAngles;
				    mNpc.transform.localEulerAngles = new Vector3(playerAngle.x, 0, playerAngle.z);

                    mNpc.StandUpGroundOffset();
                }
            }
        }

        // The flag makes sure the coroutine starts only once, on the first Update.
        if (!mIsStartAnimation)
        {
            // The coroutine is started by its name as a string, so this text must match the method
            // name exactly.
            StartCoroutine("StartAnimation");
            mIsStartAnimation = true;
        }
    }

    /// <summary>
    /// Starts the final-result motion for both characters at once, then waits for the
    /// gender-dependent time. No code runs after the wait.
    /// </summary>
    IEnumerator StartAnimation()
    {
        for (int i = 0; i < CharaSettingPosNum; i++)
        {
            Player chara = StageFlowBase.Instance.PlayerKanrenArray[i].player;
            // Any slot other than NpcIndex takes the player's result.
            ResultType resultType = (i != NpcIndex) ? mPlayerResultIndex : mNpcResultIndex;
            chara.StandUpGroundOffset();

            // The result is mapped to a number for StartFinalResult: Win stays 0, Draw and
            // Exception become 5, and Lose becomes 9.
            int finalResultNo = 0;
            switch (resultType)
            {
                case ResultType.Draw:
                case ResultType.Exception:
                    finalResultNo = 5;
                    break;
                case ResultType.Lose:
                    finalResultNo = 9;
                    break;
            }

            if (chara.Gender_ == Player.Gender.Man)
            {
                chara.StartFinalResult(finalResultNo, randArray[i], false);
            }
            else
            {
                chara.StartFinalResult(finalResultNo, randArray[i], false);
            }
        }

        float waitTime = (mPlayer.Gender_ == Player.Gender.Man) ? mManMotionEndWaitTime : mGirlMotionEndWaitTime;
        yield return new WaitForSeconds(waitTime);
    }

    /// <summary>
    /// Turns on per-frame placement in Update. No code here turns it off again.
    /// </summary>
    public void charaPlacement()
    {
        isTiyousei = true;
    }

    /// <summary>
    /// Fills the result UI from the results set in Awake and switches to the result camera. The BGM
    /// starts first.
    /// </summary>
    public void open()
    {
        SoundManager.Instance.PlayBGM("Result", SoundManager.BGMType.Primary);

		bool isMp3 = Singleton<Game>.Instance.CurrentMatchNo == MatchPlay3Hole;
		if (isMp3)
		{
	        m_ResultTexture.SetSprite("h_match_results_3");
		}
		else
		{
	        m_ResultTexture.SetSprite("h_match_results_6");
		}

        string playerWinOrLose = "h_match_results_";
        string npcWinOrLose = "h_match_results_";

        // The NPC's sprite always mirrors the player's result, so a player win shows "lose" for
        // the NPC and a draw shows "draw" for both.
        if (mPlayerResultIndex == ResultType.Win)
        {
            playerWinOrLose += "win";
            npcWinOrLose += "lose";
        }
        else if(mPlayerResultIndex == ResultType.Lose)
        {
            playerWinOrLose += "lose";
            npcWinOrLose += "win";
        }
        else
        {
            playerWinOrLose += "draw";
            npcWinOrLose += "draw";
        }

        m_PlayerWinOrLoseSprite.SetSprite(playerWinOrLose);
        m_NpcWinOrLoseSprite.SetSprite(npcWinOrLose);

        int playerResultWin = m_MatchPlayScoreCard.PlayerWinNum;
        int npcResultWin = m_MatchPlayScoreCard.NpcWinNum;

        // A count of zero or below shows DOWN, and the absolute value is displayed. For example, 2
        // becomes "2UP" and 0 becomes "0DOWN". When both counts are equal, the check below
        // replaces both texts with "Even".
        string playerBalanceSymbol = (playerResultWin <= 0) ? "DOWN" : "UP";
        string npcBalanceSymbol = (npcResultWin <= 0) ? "DOWN" : "UP";

        m_PlayerResultNumText.text = Mathf.Abs(playerResultWin).ToString() + playerBalanceSymbol;
        m_NpcResultNumText.text = Mathf.Abs(npcResultWin).ToString() + npcBalanceSymbol;
        if (playerResultWin == npcResultWin)
        {
            m_PlayerResultNumText.text = "Even";
            m_NpcResultNumText.text = "Even";
        }

        m_PlayerNameText.text = StageFlowBase.Instance.PlayerPlayer.PlayerName;
        m_NpcNameText.text = StageFlowBase.Instance.PlayerKanrenArray[NpcIndex].PlayerName;

        // Every character's game-end camera that is still active is turned off before the result
        // camera is enabled.
        for (int i = 0; i < StageFlowBase.Instance.PlayerKanrenArray.Length; i++)
        {
            GameEndCamera camera = StageFlowBase.Instance.PlayerKanrenArray[i].player.GetGameEndCamera();
            if (camera.isActiveAndEnabled)
            {
                camera.SetActive(false);
            }
        }

        m_MatchPlayResutlCamera.SetActive(true);
    }

    /// <summary>
    /// Does the same as NextResult, but also plays the decide sound and turns off the snapshot
    /// display first.
    /// </summary>
    void nextButtonPressed()
    {
        SoundManager.Instance.PlaySE("Decide");
        InGameGUIManager.Instance.DisplaySnapshot(false);

        m_ResultWindow.Open();
        titleObject.gameObject.SetActive(false);

        // Deactivating this object stops its Update calls and any coroutine it is still running.
        gameObject.SetActive(false);
    }

    public void NextResult()
    {
        // Opens the next result window and hides the title sprite, skipping the sound and snapshot
        // steps in nextButtonPressed.
        m_ResultWindow.Open();
        titleObject.gameObject.SetActive(false);

        gameObject.SetActive(false);
    }
}
