/*
 * Fills a tournament profile panel that shows either the player or an NPC. For the player, it
 * hides the name and title sprites and shows UI texts: the name taken from Game's ranking data and
 * a level of 1. For an NPC, it hides those texts and sets the name and title sprites by replacing
 * "00" with padded numbers, placing the name as DisplayUserInfo does. Both cases then fill the
 * stats and choose the model from npcData, so npcData is needed even for the player. Gender is
 * stored so later animation calls reach the model that was shown.
 */
using System;
using UnityEngine;

//簡易情報表示クラス
public class DisplayUserInfoTournament : MonoBehaviour
{
    [SerializeField]
    private tk2dSprite titleNameRank = null;
    [SerializeField]
    private tk2dSprite playerName = null;
    [SerializeField]
    private UnityNumberCounter averageScore = null;
    [SerializeField]
    private UnityNumberCounter power = null;
    [SerializeField]
    private UnityNumberCounter impact = null;
    [SerializeField]
    private UnityNumberCounter control = null;
    [SerializeField]
    private UnityNumberCounter stamina = null;
    [SerializeField]
    private AutoTextSetter useClub = null;
    [SerializeField]
    private AutoTextSetter useBall = null;
    [SerializeField]
    private tk2dSprite useClubSprite = null;
    [SerializeField]
    private UnityEngine.UI.Text TextUserName = null;
    [SerializeField]
    private UnityEngine.UI.Text TextLv = null;
    [SerializeField]
    private GameObject nameFrame = null;
    [SerializeField]
    private UnityEngine.UI.Text TextLvText = null;
    [SerializeField]
    private GameObject modelObj = null;
    [SerializeField]
    private Player modelMan = null;
    [SerializeField]
    private Player modelGirl = null;
    [SerializeField]
    private new Camera camera = null;

    //性別
    [NonSerialized]
    public Player.Gender gender;

    //情報のセット
    public void SetInfo(NpcDataTable.NpcData npcData, int oderNum, bool isPlayer)
    {
        // Each branch switches every name-related object either on or off, so a panel reused for
        // the other kind of entrant shows nothing stale.
        if (isPlayer)
        {
            //オブジェクトの表示と非表示を切り替える際に不具合が出ないようにactive解除自体は呼んであげる
            playerName.gameObject.SetActive(false);
            titleNameRank.gameObject.SetActive(false);

            TextUserName.gameObject.SetActive(true);
            TextLv.gameObject.SetActive(true);
            nameFrame.SetActive(true);
            TextLvText.gameObject.SetActive(true);

            // The order number is first mapped through SelectTournamentNpc, and that result
            // indexes RankingLatestPlayer.
            TextUserName.text = Singleton<Game>.Instance.RankingLatestPlayer[Singleton<Game>.Instance.SelectTournamentNpc[oderNum]].PlayerName;

            // プレイヤーのレベルはとりあえず、負ける事はないので１固定
            TextLv.text = 1.ToString();
        }
        else
        {
            //オブジェクトの表示と非表示を切り替える際に不具合が出ないようにactive解除自体は呼んであげる
            titleNameRank.gameObject.SetActive(true);

            TextUserName.gameObject.SetActive(false);
            TextLv.gameObject.SetActive(false);
            nameFrame.SetActive(false);
            TextLvText.gameObject.SetActive(false);

            //NPCかOpponentの名前を検索し、プレイする順番に8人表示させる
            //Ex. 「solo_00.png」から「solo_19.png」のリストを探す
            string str = playerName.CurrentSprite.name.Replace("00", npcData.no.ToString("D2"));
            // The "00" substitution only takes effect while the current sprite name still contains
            // "00".
            playerName.SetSprite(str);

            //足す量を設定 / Spriteのサイズを取得
            float _correnctAmount;
            Bounds sprite_size = playerName.CurrentSprite.GetBounds();

            _correnctAmount = sprite_size.size.x;

            //開始地点の保存
            Vector3 _v3Start = playerName.transform.position;

            //左側への移動
            Vector3 _v3CorrentTarget_0 = playerName.transform.position;
            _v3CorrentTarget_0.x = 0;
            // Moving to x = 0 first means the x read back after AddPositionX holds only that
            // method's offset.
            playerName.transform.position = _v3CorrentTarget_0;

            //スケール値
            _correnctAmount *= playerName.scale.x;

            //サイズ分を足す
            playerName.transform.AddPositionX(_correnctAmount / 2);

            // Final x is the saved start plus that offset, minus 90; for example, a start of 100
            // and an offset of 20 give 30.
            _v3Start.x += (-90.0f + playerName.transform.position.x);

            playerName.transform.position = _v3Start;

            // The name sprite is shown only after it has been moved.
            playerName.gameObject.SetActive(true);

            //NPCかOpponentのの称号を検索し、プレイする順番に上から5人表示させる
            //Ex. 「03_va_03_title_00.png」から「03_va_03_title_04.png」のリストを探す
            int titleNum = (int)npcData.matchPlayNpcData.titleNameRank;
            string str2 = titleNameRank.CurrentSprite.name.Replace("00", titleNum.ToString("D2"));
            titleNameRank.SetSprite(str2);
        }

        //平均スコア
        averageScore.SetNum(npcData.matchPlayNpcData.averageScore);

        //パワー
        power.SetNum(npcData.matchPlayNpcData.power);

        //インパクト
        impact.SetNum(npcData.matchPlayNpcData.impact);

        //コントロール
        control.SetNum(npcData.matchPlayNpcData.control);

        //スタミナ
        stamina.SetNum(npcData.matchPlayNpcData.stamina);

        //得意クラブ用のテキスト表示
        useClub.LoadText(npcData.matchPlayNpcData.useClub);

        //得意ボール用のテキスト表示
        useBall.LoadText(npcData.matchPlayNpcData.useBall);

        //得意クラブ用のスプライト表示
        string str3 = useClubSprite.CurrentSprite.name.Replace("00", npcData.matchPlayNpcData.useClub.ToString("D2"));
        useClubSprite.SetSprite(str3);

        // Stats, favourite club and ball, and the model are filled from npcData in both branches.
        modelObj.SetActive(true);

        //モデルの表示
        if (npcData.equipmentInfo.Gender == Player.Gender.Man)
        {
            modelMan.gameObject.SetActive(true);
            modelMan.ModelWearPartsUpdate(npcData.equipmentInfo);
            // Order 0 gives the layer "Player1".
            Utility.SetLayerRecursively(modelMan.gameObject, "Player" + (oderNum + 1));
        }
        else
        {
            modelGirl.gameObject.SetActive(true);
            modelGirl.ModelWearPartsUpdate(npcData.equipmentInfo);
            Utility.SetLayerRecursively(modelGirl.gameObject, "Player" + (oderNum + 1));
        }

        // Used by the animation and result methods below to choose which model to call.
        gender = npcData.equipmentInfo.Gender;
    }

    //結果のコメドー再生
    public void SetComparisonAnime(int number, int[] randArray)
    {
        //モデルの表示
        if (gender == Player.Gender.Man)
        {
            // For the male model, a value of 2 at index 0 or 1 is replaced by randArray[2], so
            // randArray then needs at least three entries.
            if (randArray[number] == 2)
            {
                if (number == 0)
                {
                    number = 2;
                }
                else if (number == 1)
                {
                    number = 2;
                }
            }

            // Always requests the LOSE result, passing the chosen randArray value.
            modelMan.StartFinalResult((int)FinalResult.ResultAnimeNumber.LOSE, randArray[number]);
        }
        else
        {
            modelGirl.StartFinalResult((int)FinalResult.ResultAnimeNumber.LOSE, randArray[number]);
        }

        modelObj.SetActive(true);
    }

    //モデルのアニメーション停止
    public void StopAnimation()
    {
        if(gender == Player.Gender.Man)
        {
            modelMan.StopAnimation();
        }
        else
        {
            modelGirl.StopAnimation();
        }
    }

    //3D要素のカメラを起動状況を管理する
    public void CameraActive(bool active)
    {
        camera.gameObject.SetActive(active);
    }

    //モデルのアニメーション再開
    public void ResumptionAnimation()
    {
        if (gender == Player.Gender.Man)
        {
            modelMan.ResumptionNowAnimation();
        }
        else
        {
            modelGirl.ResumptionNowAnimation();
        }
    }
}
