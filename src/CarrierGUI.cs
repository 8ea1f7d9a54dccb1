/*
 * Runs the round-start sequence. It hides the round screen, renders face portraits of the entrants
 * three at a time into a shared render texture, loads the hole scene additively, and then scrolls
 * the member list. Update requests one page of faces at a time from CreateBestScoreFace, which
 * spawns three posed models, and WaitRenderTexture freezes them and marks the page done.
 * MemberScene waits until pages 0 and 1 are done and createFace clears, and StartGame then resumes
 * creation for pages 2 and 3. ReturnSelect unloads the scene and restores the round screen.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class CarrierGUI : MonoBehaviour
{
    [SerializeField]
    private GameObject m_RoundScreenGUI;
    [SerializeField]
    private PairingGUI m_PairingGUI;
    [SerializeField]
    private GameObject m_EquipmentConfirmationWindow;
    [SerializeField]
    private GameObject[] Course;
    [SerializeField]
    public GameObject screenShotCamera;
    [SerializeField]
    public RenderTexture renderTexture;
    [SerializeField]
    public RenderTexture renderTextureNull;
    [SerializeField]
    private OwnCompanyAdsCirculation adsCirculation;
    [SerializeField]
    private GameObject player_girls;
    [SerializeField]
    private GameObject player_boys;
    /// <summary>
    /// Twelve portrait slots in a three-column grid, each showing its own region of renderTexture
    /// through the uvRect set in Start.
    /// </summary>
    [SerializeField]
    private RawImage[] faceObject = new RawImage[12];
    /// <summary>
    /// One flag per page of three faces, set by WaitRenderTexture once that page's models are posed
    /// and frozen.
    /// </summary>
    private bool[] setFaceflag=new bool[4];
    [SerializeField]
    private Rect defaultRectUV;
    [SerializeField]
    private Vector2 correctionPos;
    /// <summary>
    /// Models for the page being rendered; CreateBestScoreFace fills only indices 0 to 2.
    /// </summary>
    private Player[] npcPlayer = new Player[12];
    public bool isCreatingFaceTexture;
    public bool createFace;
    private string screenName;
    private int number;
    private bool waitCreateFace;
    private bool waitFace;
    [SerializeField]
    private ScrollRect m_scrollRect;
    [SerializeField]
    private float timeMath;
    [SerializeField]
    private float waitTime;
    [SerializeField]
    private float waitMove;
    [SerializeField]
    private RectTransform rectScroll;
    bool scrollFlag;
    // 画像の生成
    private int creatingFaceCount = 0;
    private int faceNum = 0;
    private float moveTime;
    private float waitMoveTime;
    /// <summary>
    /// 0 while pages 0 and 1 render, 1 while waiting for pages 2 and 3, 2 when the sequence is
    /// finished.
    /// </summary>
    private int createFaceState = 0;
    //Analytics用
    private readonly ReadOnlyCollection<string> tournamentName_Analytics = new ReadOnlyCollection<string>(new string[]{"Round_1","Round_2","Round_3","Round_4","Round_5","Round_6"});
    /// <summary>
    /// Only non-null slots advance the grid, and it wraps to a new row after three. For example,
    /// the fifth non-null slot is at column 1, row 1, so its x is defaultRectUV.x + correctionPos.x
    /// and its y is defaultRectUV.y - correctionPos.y.
    /// </summary>
    void Start()
    {
        int yofs = 0;
        int xofs = 0;
        for (int i = 0; i < faceObject.Length; i++)
        {
            var rt = faceObject[i];
            if (rt != null)
            {
                rt.texture = renderTexture;
                float tx = xofs;
                rt.uvRect = new Rect(defaultRectUV.x + (correctionPos.x * tx), defaultRectUV.y - (correctionPos.y * yofs), defaultRectUV.width, defaultRectUV.height);

                xofs++;
                if (xofs % 3 == 0)
                {
                    xofs = 0;
                    yofs++;
                }
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Waits until waitMoveTime exceeds 0.5, then moves the list from top (1) toward bottom (0)
        // by timeMath per frame. Mathf.Lerp clamps once moveTime reaches 1, so the position hits 0
        // and the flag clears. The early return skips face handling during the wait.
        if (scrollFlag)
        {
            if (0.5f < waitMoveTime)
            {
                moveTime += timeMath;
                m_scrollRect.verticalNormalizedPosition = Mathf.Lerp(1f, 0f, moveTime);
                if (m_scrollRect.verticalNormalizedPosition <= 0f)
                {
                    m_scrollRect.verticalNormalizedPosition = 0f;
                    scrollFlag = false;
                }
            }
            else
            {
                waitMoveTime += Time.deltaTime;
                return;
            }
        }
        // A repeated call for the same page does nothing while that page is in flight or already
        // done. faceNum advances when creatingFaceCount reaches the end of the current page, for
        // example 3 after page 0.
        if (createFace && setFaceflag[3] == false)
        {//これを動かす　順番に出すために
            CreateBestScoreFace(faceNum);
            if (creatingFaceCount >= (3 * (faceNum + 1)))
                faceNum++;
        }
        // After page 1, creation pauses; clearing createFace releases MemberScene's wait loop.
        if (createFace && setFaceflag[1] && createFaceState == 0)
        {
            Singleton<NCMBEventManager>.Instance.AddSyncConnectingCount_Load(-1);
            createFace = false;
            screenShotCamera.SetActive(false);
            createFaceState = 1;
            waitMoveTime = 0f;
        }

        // Once page 3 is done, waitMoveTime grows by waitMove per frame until it exceeds waitTime.
        // The models are then removed, the pairing screen and list scroll start, and touch is
        // re-enabled.
        if (createFace && setFaceflag[3] && createFaceState == 1)
        {
            if (waitTime >= waitMoveTime)
                waitMoveTime += waitMove;
            else
            {
                Singleton<NCMBEventManager>.Instance.AddSyncConnectingCount_Load(-1);
                waitMoveTime = 0f;
                createFace = false;
                createFaceState = 2;
                DeleteFace();
                screenShotCamera.SetActive(false);
                m_PairingGUI.ScreenActive();
                m_EquipmentConfirmationWindow.GetComponent<ConfirmationManager>().ModelActive(false);
                m_EquipmentConfirmationWindow.SetActive(false);
                scrollFlag = true;
                Singleton<Fade>.Instance.EnableTouch();
            }
        }
    }

    /// <summary>
    /// The selected button number indexes the six round names, so it must be 0 to 5. All page flags
    /// and counters are reset before MemberScene starts.
    /// </summary>
    private void RoundScreenStartPressed()
    {
        adsCirculation.Change();
        Singleton<SoundManager>.Instance.PlaySE("Decide");
        //Analytics
        GoogleAnalyticsV3.instance.LogEvent(
            "Tournament",
			tournamentName_Analytics[m_PairingGUI.m_RoundScreen.getSelectButtonNo()],
			null,
            0);
        m_PairingGUI.InitHole();
        m_RoundScreenGUI.SetActive(false);
        AdMobManager.instance.hideNormal();
        Singleton<Fade>.Instance.FadeOut();
        m_PairingGUI.RoundScreenMemberInitialize();
        AdmobRectangleManager.Instance.ReserveFlag = true;
        screenShotCamera.SetActive(true);
        faceNum = 0;
        setFaceflag[0] = false;
        setFaceflag[1] = false;
        setFaceflag[2] = false;
        setFaceflag[3] = false;
        creatingFaceCount = 0;
        createFaceState = 0;
        createFace = true;
        waitMoveTime = 10f;
        StartCoroutine("MemberScene");

    }
    /// <summary>
    /// Resets the list to its top, raises the sync counter that the state-1 branch of Update
    /// lowers, and resumes face creation.
    /// </summary>
    public void StartGame()
    {
        if (m_scrollRect != null)
        {
            m_scrollRect.verticalNormalizedPosition = 1f;
            Vector3 pos = rectScroll.localPosition;
            pos.y = 0f;
            rectScroll.localPosition = pos;

        }
        Singleton<NCMBEventManager>.Instance.AddSyncConnectingCount_Load(1);
        m_PairingGUI.RoundScreenStartPressed();
        screenShotCamera.SetActive(true);
        createFace = true;
        Singleton<Fade>.Instance.DisableTouch();
    }
    /// <summary>
    /// Starts MemberScene without resetting face state or the ads.
    /// </summary>
    public void RoundScreenStartPressed_Locker()
    {
        m_PairingGUI.InitHole();
        m_RoundScreenGUI.SetActive(false);
        StartCoroutine("MemberScene");
    }

    public void ReturnSelect()
    {
        adsCirculation.Change();
        Singleton<Fade>.Instance.FadeOut();
        StartCoroutine("ReturnScene");
    }

    /// <summary>
    /// The loaded scene name is kept in screenName so ReturnScene can unload it.
    /// </summary>
    private IEnumerator MemberScene()
    {
        Singleton<Game>.Instance.CourseIntroduction = true;
        Singleton<Game>.Instance.MemberIntroduction = true;
        yield return new WaitForSeconds(0.5f);
        for (int i = 0; i < Course.Length; i++)
            Course[i].gameObject.SetActive(false);

        while (createFace)
            yield return new WaitForEndOfFrame();

        var name = Singleton<Game>.Instance.holeList[Singleton<Game>.Instance.ContinuityHoleCount].GetSceneName();

        name = Singleton<CourseSelectManager>.Instance.rewriteSceneName(name);

        screenName = name;
        SceneManager.LoadScene(name, LoadSceneMode.Additive);
        yield return new WaitForSeconds(0.5f);
        Singleton<Fade>.Instance.FadeIn();
        Singleton<Game>.Instance.MemberIntroduction = false;
        m_EquipmentConfirmationWindow.SetActive(true);
    }

    private IEnumerator ReturnScene()
    {
        DeleteFace();
        yield return new WaitForSeconds(0.5f);
        SceneManager.UnloadScene(screenName);
        Singleton<Game>.Instance.CourseIntroduction = false;
        yield return new WaitForSeconds(0.5f);
        for (int i = 0; i < Course.Length; i++)
            Course[i].gameObject.SetActive(true);

        Singleton<Fade>.Instance.FadeIn();
        m_RoundScreenGUI.SetActive(true);
    }

    /// <summary>
    /// Renders entrants 3·page to 3·page+2, so stackAllInfo needs an entry at each of those
    /// indices. The camera viewport becomes a horizontal strip at y = 0.8 - 0.2·page with height
    /// 0.2; for example, page 2 draws between y 0.4 and 0.6.
    /// </summary>
    public void CreateBestScoreFace(int currentPage)
    {

        if (waitCreateFace || setFaceflag[currentPage] == true)
            return;
        waitCreateFace = true;
        List<ScoreManager.ScoreInfo> tmpInfo = m_PairingGUI.stackAllInfo;
        DeleteFace();
        Camera tmpCamera = screenShotCamera.GetComponent<Camera>();
        tmpCamera.rect = new Rect(0, 0.8f - (0.2f * currentPage), 1f, 0.2f);
        tmpCamera.targetTexture = renderTexture;
        isCreatingFaceTexture = true;
        int i = 0;
        for (int j = currentPage * 3; j < (3 * (currentPage + 1)); j++)
        {
            if (j >= 12)
                break;
            // This random value is always overwritten below: the local player uses the saved
            // gender, and others use wearParts[0].
            Player.Gender gend = (Player.Gender)UnityEngine.Random.Range(0, 2);
            Singleton<Game>.Instance.faceUserInfo[j].userName = tmpInfo[j].playerName;
            Singleton<Game>.Instance.faceUserInfo[j].faceObjInfo = faceObject[j].uvRect;
            if (tmpInfo[j].playerName == Singleton<Game>.Instance.PlayerData.Name)
                gend = (Player.Gender)(Singleton<Game>.Instance.PlayerData.CurrentUseCharacterGender);
            else
                gend = (Player.Gender)tmpInfo[j].wearParts[0];

            RoundReplayParams replayInfo = new RoundReplayParams();
            replayInfo.PrepareCurrentWearParts();

            // For other entrants, wearParts holds gender at index 0, the ten wear slots at 1 to
            // 10, and hair color at 11.
            if (tmpInfo[j].playerName != Singleton<Game>.Instance.PlayerData.Name)
            {
                for (int k = 0; k < 10; k++)
                    replayInfo.CurrentWearParts[k] = tmpInfo[j].wearParts[k + 1];
                replayInfo.CurrentHairColorIndex = tmpInfo[j].wearParts[11];
            }

            Vector3 genPos = Vector3.zero;
            // The three models of a page stand at x 21, 14 and 7.
            genPos.x = 21 - 7 * i;
            genPos.y = -16;
            genPos.z = -12;

            GameObject tempPlayer = null;

            tempPlayer = Instantiate((gend == Player.Gender.Girl) ? player_girls : player_boys, genPos, Quaternion.identity) as GameObject;
            if (tempPlayer != null)
            {
                npcPlayer[i] = tempPlayer.GetComponent<Player>();

                if (tmpInfo[j].playerName == Singleton<Game>.Instance.PlayerData.Name)
                {
                    npcPlayer[i].ModelWearPartsUpdate(null);
                }
                else
                {

                    npcPlayer[i].ModelWearPartsUpdate(replayInfo);
                }

                npcPlayer[i].StartFinalResult(5, 0);

                string layerName = "Player1";
                int layer = LayerMask.NameToLayer(layerName);
                Utility.SetLayerRecursively(tempPlayer, layer);
            }

            i++;
            tempPlayer.transform.localScale = new Vector3(10, 10, 10);
        }
        screenShotCamera.SetActive(true);
        StartCoroutine("WaitRenderTexture");
    }
    /// <summary>
    /// Pointing the camera at renderTextureNull stops the portrait texture from updating. Each
    /// model and its Tee_ object is then destroyed.
    /// </summary>
    public void DeleteFace()
    {
        Camera tmpCamera = screenShotCamera.GetComponent<Camera>();
        tmpCamera.targetTexture = renderTextureNull;
        for (int i = 0; i < 12; i++)
        {
            if (npcPlayer[i] != null)
            {
                Destroy(npcPlayer[i].Tee_.gameObject);
                Destroy(npcPlayer[i].gameObject);
                npcPlayer[i] = null;
            }
        }
    }
    /// <summary>
    /// The 0.1-second wait lets the pose play before animation stops and the camera returns to
    /// renderTexture.
    /// </summary>
    private IEnumerator WaitRenderTexture()//待っている間にコールすべきメソッド
    {
        yield return new WaitForSeconds(0.1f);
        for (int i = 0; i < 3; i++)
        {
            if (npcPlayer[i])
                npcPlayer[i].StopAnimation();
        }

        Camera tmpCamera = screenShotCamera.GetComponent<Camera>();
        tmpCamera.targetTexture = renderTexture;

        for (int i = 0; i < 3; i++)
        {
            if (npcPlayer[i])
            {
                if (i == creatingFaceCount)
                {
                    string layerName = "Player0";
                    int layer = LayerMask.NameToLayer(layerName);
                    Utility.SetLayerRecursively(npcPlayer[i].gameObject, layer);
                }
                else
                {
                    string layerName = "Player0";
                    int layer = LayerMask.NameToLayer(layerName);
                    Utility.SetLayerRecursively(npcPlayer[i].gameObject, layer);
                }
            }
        }

        // For example, after page 1, setFaceflag[1] is set and creatingFaceCount goes from 3 to 6.
        // Clearing waitCreateFace lets Update request the next page.
        setFaceflag[creatingFaceCount / 3] = true;
        creatingFaceCount += 3;
        waitFace = true;
        waitCreateFace = false;
        // isCreatingFaceTexture stays true for one more frame.
        yield return null;
        isCreatingFaceTexture = false;
    }

}
