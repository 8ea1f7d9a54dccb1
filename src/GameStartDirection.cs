/*
 * Stages the pre-round lineup. StartDirection loads a random speech page for each NPC, restores
 * each NPC's club and ball from the score data, shuffles a six-slot display order and starts each
 * character's result pose. Once isDirectionStart is set and the stage flow is not waiting, Update
 * pins the player and the NPCs at fixed offsets from the stage start point every frame and aims
 * the camera at the player until directionEndTime seconds pass. The timer or the OK button ends
 * the lineup through EndGameStartDirection, which starts the stage flow and disables this object.
 * PlayerKanrenArray slot 0 is the player, and slots 1 onward are NPCs that pair with npcText,
 * npcOffset and npcAngle at index minus one.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class GameStartDirection : MonoBehaviour {

    // プレイヤーオフセット
    [SerializeField]
    private Vector3 playerOffset;
    // NPCオフセット
    [SerializeField]
    private Vector3[] npcOffset;
    // プレイヤー角度
    [SerializeField]
    private float playerAngle;
    // NPC角度
    [SerializeField]
    private float[] npcAngle;
    // カメラ
    [SerializeField]
    private CameraBase camera;
    // カメラ位置のオフセット
    [SerializeField]
    private Vector3 cameraPositionOffset;
    // カメラ注視点のオフセット
    [SerializeField]
    private Vector3 cameraLockAtOffset;

    // 演出時間
    [SerializeField]
    private float directionEndTime = 2.0f;
    // セリフテキスト
    [SerializeField]
    private AutoTextSetter[] npcText;

    /// <summary>
    /// Seconds elapsed since StartDirection; it grows only while Update gets past its guards.
    /// </summary>
    private float directionCount;
    private bool isDirectionStart;
    /// <summary>
    /// Set by StartDirection so that the next Update hides clubs and blinking once, after the
    /// result poses have started.
    /// </summary>
    private bool animeFlg;
    private bool frameFlg;
    /// <summary>
    /// Display slots handed out to characters; they are shuffled in place, so a later call
    /// reshuffles the previous order.
    /// </summary>
    private int[] randArray = {0,1,2,3,4,5};
    
    public void StartDirection() {
        isDirectionStart = true;
        directionCount = 0;
        string serifPath = "character/serif_npc_";
        string[] gender = { "man", "woman" };
        string[] title = { "C", "B", "A" };
        List<int> selectList = new List<int>() ;
        // Iterates over NPCs only: slot i+1 of PlayerKanrenArray pairs with npcText[i] and score
        // data index i.
        for(int i = 0; i < Singleton<StageFlowBase>.Instance.PlayerKanrenArray.Length - 1; i++) {

            // Pages already picked are passed in through selectList, and each picked page is added
            // after its text loads.
            int rand = Utility.GetRandomSelect(selectList, 0, npcText[i].PageNum);
            int genderRank = (int)Singleton<StageFlowBase>.Instance.PlayerKanrenArray[i + 1].player.Gender_;
            // Integer division groups title ranks in fours: rank 5 gives 1, so the path ends in
            // "B", as in "character/serif_npc_womanB".
            int titleRank = (int)Singleton<ScoreManager>.Instance.GetPlayerMemberNpcData(i).matchPlayNpcData.titleNameRank / 4;
            npcText[i].LoadText(rand, serifPath + gender[genderRank] + title[titleRank]);
            selectList.Add(rand);

            // 道具を初期化する
            Singleton<StageFlowBase>.Instance.PlayerKanrenArray[i + 1].player.ResetPos();
            Singleton<StageFlowBase>.Instance.PlayerKanrenArray[i + 1].player.clubSetNum = Singleton<ScoreManager>.Instance.GetPlayerMemberNpcData(i).matchPlayNpcData.useClub;
            Singleton<StageFlowBase>.Instance.PlayerKanrenArray[i + 1].player.clubBallNum = Singleton<ScoreManager>.Instance.GetPlayerMemberNpcData(i).matchPlayNpcData.useBall;
        }

        //参加者の表示順をシャッフル
        for (int i = 6; i > 1; i--) {
            // Fisher–Yates shuffle over the six slots: each pass swaps slot i-1 with a random slot
            // below i, and the seed is rebuilt from the clock before each draw.
            System.DateTime timer = System.DateTime.Now;
            Random.seed = timer.Hour * 60 + System.DateTime.Now.Minute + System.DateTime.Now.Second + System.DateTime.Now.Millisecond;
            int index = Random.Range(0, i);
            int dist = randArray[i - 1];
            randArray[i - 1] = randArray[index];
            randArray[index] = dist;
        }
        for (int i = 0; i < Singleton<StageFlowBase>.Instance.PlayerKanrenArray.Length; i++) {
            // Each character receives its shuffled slot as the second argument of
            // StartFinalResult.
            Singleton<StageFlowBase>.Instance.PlayerKanrenArray[i].player.StartFinalResult(5, randArray[i], false);
        }
        animeFlg = true;
    }

    void Update() {

        // Runs one frame after StartDirection, so the clubs and blinking are turned off after the
        // result poses are set.
        if(animeFlg) {
            for (int i = 0; i < Singleton<StageFlowBase>.Instance.PlayerKanrenArray.Length; i++) {
                Singleton<StageFlowBase>.Instance.PlayerKanrenArray[i].player.SetClubVisible(false);
                Singleton<StageFlowBase>.Instance.PlayerKanrenArray[i].player.BlinkEnabled = false;
            }
            animeFlg = false;
        }

        // Nothing moves or counts while the stage flow's wait flag is set, so the timer pauses
        // too.
        if (Singleton<StageFlowBase>.Instance.waitFlag) {
            return;
        }

        if (isDirectionStart == false) {
            return;
        }

        // 演出終了をチェック
        if (directionCount >= directionEndTime) {
            // The lineup ends either here, when the timer runs out, or through OnPressOkButton.
            EndGameStartDirection();
            return;
        }

        // 位置調整
        int index = 0;
        // プレイヤー
        SetPosition(Singleton<StageFlowBase>.Instance.PlayerKanrenArray[index], playerOffset);
        Singleton<StageFlowBase>.Instance.PlayerKanrenArray[index].player.StandUpGroundOffset();
        // Rotation is reset before Rotate, so playerAngle is an absolute yaw each frame rather
        // than adding up.
        Singleton<StageFlowBase>.Instance.PlayerKanrenArray[index].player.transform.rotation = Quaternion.identity;
        Singleton<StageFlowBase>.Instance.PlayerKanrenArray[index].player.transform.Rotate(new Vector3(0, 1, 0), playerAngle);
        ++index;
        // NPC
        for (int i = 0; i < Singleton<StageFlowBase>.Instance.PlayerKanrenArray.Length - 1; ++i) {
            // NPC i sits at the start point plus npcOffset[i], so the offset and angle arrays need
            // at least one entry per NPC.
            SetPosition(Singleton<StageFlowBase>.Instance.PlayerKanrenArray[index], npcOffset[i]);
            Singleton<StageFlowBase>.Instance.PlayerKanrenArray[index].player.StandUpGroundOffset();
            Singleton<StageFlowBase>.Instance.PlayerKanrenArray[index].player.transform.rotation = Quaternion.identity;
            Singleton<StageFlowBase>.Instance.PlayerKanrenArray[index].player.transform.Rotate(new Vector3(0, 1, 0), npcAngle[i]);
            ++index;
        }

        // カメラ位置設定
        Vector3 playerPosition = Singleton<StageFlowBase>.Instance.PlayerKanrenArray[0].player.transform.position;
        // The camera follows player slot 0: it is placed by one offset and aimed at a point set by
        // a second offset.
        camera.transform.position = playerPosition + cameraPositionOffset;
        camera.transform.LookAt(playerPosition + cameraLockAtOffset);

        // 演出タイマー設定
        directionCount += Time.deltaTime;
    }

    private void SetPosition(PlayerKanrenMatomari player, Vector3 offset) {
        // Offsets are added in world space to StartPoint.position.
        player.player.transform.position = Singleton<StageFlowBase>.Instance.StartPoint.position + offset;
    }

    public CameraBase GetCamera() {
        return camera;
    }

    /// <summary>
    /// Plays the decide sound and ends the lineup at once, skipping the rest of the timer.
    /// </summary>
    public void OnPressOkButton() {
        Singleton<SoundManager>.Instance.PlaySE("Decide");
        EndGameStartDirection();
    }

    private void EndGameStartDirection() {

        Singleton<StageFlowBase>.Instance.InnerStart();

        // Deactivating the object stops Update, so no further positioning or camera moves happen
        // after the stage flow starts.
        gameObject.SetActive(false);
        isDirectionStart = false;

        for (int i = 0; i < Singleton<StageFlowBase>.Instance.PlayerKanrenArray.Length; i++) {
            // Releases each character from the result pose started in StartDirection.
            Singleton<StageFlowBase>.Instance.PlayerKanrenArray[i].player.EndFinalResult();
        }

    }

}
