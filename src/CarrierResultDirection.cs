/*
 * Stages the three-player result podium. Awake collects the scores of the players in
 * PlayerKanrenArray, orders them with Utility.SortMiddle, fills the name, score and stroke
 * counters, and gives each slot a finishing motion, with tied players sharing a rank. Every frame,
 * Update pins the models at the cup position plus their offsets, places the camera from the slot 1
 * model, and turns every model toward the camera. StartDirection activates the object and plays
 * the result music. The OK and next handlers hide the result UI and close the direction through
 * ResultGUIManager.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class CarrierResultDirection : MonoBehaviour
{
    /// <summary>
    /// オフセット
    /// </summary>
    [SerializeField]
    private Vector3 playerOffset;

    /// <summary>
    /// オフセット
    /// </summary>
    [SerializeField]
    private Vector3[] npcOffset;

    /// <summary>
    /// カメラ方向
    /// </summary>
    [SerializeField]
    private float playerAngle;

    /// <summary>
    /// カメラ方向
    /// </summary>
    [SerializeField]
    private float[] npcAngle;

    /// <summary>
    /// カメラ
    /// </summary>
    [SerializeField]
    private CameraBase camera;

    /// <summary>
    /// カメラの位置のオフセット
    /// </summary>
    [SerializeField]
    private Vector3 cameraPositionOffset;

    /// <summary>
    /// 注視点オフセット
    /// </summary>
    [SerializeField]
    private Vector3 cameraLockAtOffset;
    #region UI

    [SerializeField]
    private Text playerName;

    [SerializeField]
    private Text[] npcName;

    [SerializeField]
    private UnityNumberCounter playerScore;

    [SerializeField]
    private UnityNumberCounter[] npcScore;

    [SerializeField]
    private UnityNumberCounter playerRank;

    [SerializeField]
    private UnityNumberCounter[] npcRank;

    [SerializeField]
    private GameObject[] DispUI;

    [SerializeField]
    UnityNumberCounter[] memberStrokeNum;

    [SerializeField]
    tk2dSprite[] rankingUI;

    [SerializeField]
    GameObject titleSprite;//タイトルに戻るボタンを押したときにタイトルの文字だけ残っていたので削る

    [SerializeField]
    GameObject shareButton;
    [SerializeField]
    GameObject[] shareObject;
    #endregion
    #region private

    private bool isStartDirection = false;

    private bool animeFlg = false;

    /// <summary>
    /// スコア
    /// </summary>
    private int[] playersScore = new int[3];

    int[] playersStroke = new int[3];

    /// <summary>
    /// 名前
    /// </summary>
    private string[] name = new string[] { string.Empty, string.Empty, string.Empty };

    int n=0;

    /// <summary>
    /// Motion per slot for StartFinalResult. The tie comments mark 0 as first place and 4 as
    /// second, so by default slot 1 takes first, slot 0 second, and slot 2 motion 8.
    /// </summary>
    private int[] rankMotion = new int[]{4,0,8};

    /// <summary>
    /// プレイヤー
    /// </summary>
    private PlayerKanrenMatomari[] mPlayer = new PlayerKanrenMatomari[3];

    /// <summary>
    /// Slot 1 uses playerOffset, and slots 0 and 2 use the first two npcOffset entries.
    /// </summary>
    private Vector3[] offsetPos = new Vector3[3];
    /// <summary>
    /// Shuffled in Awake and passed as each slot's second StartFinalResult argument.
    /// </summary>
    private int[] randArray = new int[3] { 0, 1, 2 };
    #endregion

    private void Awake()
    {

        shareButton.SetActive(true);
        shareButton.transform.parent.gameObject.SetActive(true);//animation時にも出すならここにコメントアウト

        // The loops below assume exactly three PlayerKanrenArray entries, since mPlayer, offsetPos
        // and rankMotion each hold three.
        Singleton<InGameGUIManager>.Instance.SnapshotGameObjectLink(shareObject[0], shareObject[1], shareObject[2], true);
        int count = 0;

        List<ScoreManager.ScoreInfo> stackPlayerInfo = Singleton<ScoreManager>.Instance.GetAllScore();
        // Keeps scores in ScoreManager order, only for names that belong to this stage's players,
        // and stops after three matches.
        foreach (ScoreManager.ScoreInfo sco in stackPlayerInfo)
        {
            for (int i = 0; i < Singleton<StageFlowBase>.Instance.PlayerKanrenArray.Length; i++)
            {
                if (sco.playerName == Singleton<StageFlowBase>.Instance.PlayerKanrenArray[i].PlayerName)
                {
                    playersScore[count] = sco.sumScore;
                    name[count] = sco.playerName;
                    playersStroke[count] = sco.sumStroke;
                    count++;
                }
            }
            if (count >= 3)
            {
                break;
            }
        }
        
        //２位を決める
        Utility.SortMiddle(ref name, ref playersScore, false);
        
        playerName.text = name[0];
        playerScore.SetNum(playersScore[0]);
        npcName[0].text = name[1];
        npcScore[0].SetNum(playersScore[1]);
        npcName[1].text = name[2];
        npcScore[1].SetNum(playersScore[2]);

        //順位順にプレイヤーを獲得
        for (int iP = 0; iP < Singleton<StageFlowBase>.Instance.PlayerKanrenArray.Length; iP++)
        {
            for (int idx = 0; idx < Singleton<StageFlowBase>.Instance.PlayerKanrenArray.Length; idx++)
            {
                if (name[iP] == Singleton<StageFlowBase>.Instance.PlayerKanrenArray[idx].PlayerName)
                {
                    mPlayer[iP] = Singleton<StageFlowBase>.Instance.PlayerKanrenArray[idx];
                }
            }
        }
        count = 0;
        // Strokes are matched by name, so memberStrokeNum[i] follows the sorted order.
        foreach (ScoreManager.ScoreInfo sco in stackPlayerInfo)
        {
            for (int i = 0; i < Singleton<StageFlowBase>.Instance.PlayerKanrenArray.Length; i++)
            {
                if (sco.playerName == name[i])
                {
                    memberStrokeNum[i].SetNum(sco.sumStroke);
                    count++;
                }
            }

            if (count >= 3)
            {
                break;
            }
        }
        count = 0;
        offsetPos[0] = npcOffset[0];
        offsetPos[1] = playerOffset;
        offsetPos[2] = npcOffset[1];
        for (int i = 0; i < Singleton<StageFlowBase>.Instance.PlayerKanrenArray.Length; i++)
        {
            SetPosition(mPlayer[i], offsetPos[i]);
            mPlayer[i].player.StandUpGroundOffset();
        }
        
        // A Fisher–Yates shuffle that reseeds Random from the clock on each pass with seed =
        // hour·60 + minute + second + millisecond. For example, 14:05:30.250 gives 840 + 5 + 30 +
        // 250 = 1125.
        for (int i = randArray.Length; i > 1; i--)// random flag
        {
            System.DateTime now = System.DateTime.Now;
            UnityEngine.Random.seed = now.Hour * 60 + System.DateTime.Now.Minute + System.DateTime.Now.Second + System.DateTime.Now.Millisecond;
            int r = UnityEngine.Random.Range(0, i);
            int tmp = randArray[i - 1];
            randArray[i - 1] = randArray[r];
            randArray[r] = tmp;
        }

        // Later checks win. With all three scores equal, slot 2 first gets second place, then slot
        // 0 and slot 2 both get first. Scores 7, 7, 5 only move slot 0 to first.
        if (playersScore[0] == playersScore[2])
        {
            rankingUI[2].SetSprite("group_2nd");
            rankMotion[2] = 4;//2nd
        }

        if (playersScore[1] == playersScore[0])
        {
            rankingUI[0].SetSprite("group_1st");
            rankMotion[0] = 0;//1st
        }

        if (playersScore[1] == playersScore[2])
        {
            rankingUI[2].SetSprite("group_1st");
            rankMotion[2] = 0;//1st
        }

        for (int i = 0; i < Singleton<StageFlowBase>.Instance.PlayerKanrenArray.Length; i++)
        {
            mPlayer[i].player.StartFinalResult(rankMotion[i], randArray[i],false);
        }
    }

    /// <summary>
    /// 毎フレーム呼ばれる更新処理
    /// </summary>
    private void Update()
    {
        // Runs every frame, so the models stay at the cup whatever their own motion does.
        int index=0;
        offsetPos[0] = npcOffset[0];
        offsetPos[1]=playerOffset;
        offsetPos[2] = npcOffset[1];
        for (int i = 0; i < Singleton<StageFlowBase>.Instance.PlayerKanrenArray.Length; i++)
        {
            SetPosition(mPlayer[i], offsetPos[i]);
            mPlayer[i].player.StandUpGroundOffset();
        }
        
        // Each model looks at the camera with its own height copied into the target, so it turns
        // without tilting. It is then rotated about Y: slot 0 by playerAngle, slots 1 and 2 by
        // npcAngle[0] and npcAngle[1].
        var playerPos = mPlayer[1].player.transform.position;
        camera.transform.position = playerPos + cameraPositionOffset;
        camera.transform.LookAt(playerPos + cameraLockAtOffset);

        index = 0;
        var camera_pos = camera.transform.position;
        var player_pos = mPlayer[index].player.transform.position;
        camera_pos.y = player_pos.y;
        mPlayer[index].player.transform.LookAt(camera_pos);
        mPlayer[index].player.transform.Rotate(new Vector3(0, 1, 0), playerAngle);

        ++index;

        for (int i = 0; i < Singleton<StageFlowBase>.Instance.PlayerKanrenArray.Length - 1; i++)
        {
            camera_pos.y = mPlayer[index].player.transform.position.y;
            mPlayer[index].player.transform.LookAt(camera_pos);
            mPlayer[index].player.transform.Rotate(new Vector3(0, 1, 0), npcAngle[i]);

            ++index;
        }

        isStartDirection = false;

    }

    public CameraBase GetCamera()
    {
        return camera;
    }

    private void SetPosition(PlayerKanrenMatomari player, Vector3 offset)
    {
        player.player.transform.position = Singleton<StageFlowBase>.Instance.NullCup.position + offset;
    }
    /// <summary>
    /// 演出開始
    /// </summary>
    public void StartDirection()
    {
        Singleton<SoundManager>.Instance.PlayBGM("Result", SoundManager.BGMType.Primary);
        isStartDirection = true;

        // The first activation runs Awake, which builds the podium.
        gameObject.SetActive(true);

    }
    /// <summary>
    /// NextResult does the same without the sound or the snapshot change.
    /// </summary>
    void OnPressOkButton()
    {
        Singleton<SoundManager>.Instance.PlaySE("Decide");
        Singleton<InGameGUIManager>.Instance.DisplaySnapshot(false);
        if (titleSprite)
            titleSprite.SetActive(false);
        isStartDirection = false;
        foreach (GameObject gObj in DispUI)
            gObj.SetActive(false);

        Singleton<ResultGUIManager>.Instance.CloseDirection();

    }
    public void NextResult()
    {
        if (titleSprite)
            titleSprite.SetActive(false);
        isStartDirection = false;

        foreach (GameObject gObj in DispUI)
            gObj.SetActive(false);

        Singleton<ResultGUIManager>.Instance.CloseDirection();
    }
    void DispOff()
    {

    }

}
