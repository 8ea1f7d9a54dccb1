/*
 * Runs a step-by-step tutorial overlay in the tutorial game mode, showing three kinds of
 * explanation window one after another: full-screen frames with sub panels, pointing-finger
 * demonstrations, and in-game prompts. An event counter indexes fixed tables that pick the window
 * kind, whether its start routine runs, and which finger object is used. NextButtonPush advances
 * the counter, NextEvent swaps the window and its text, and the chosen start routine installs
 * per-frame delegates that Update calls. Coroutines script timed finger demonstrations and feed
 * screen positions into the gauge, camera and shot-area controls. Around the later steps control
 * passes to real shots and trial play, the code waits for them to finish and then resumes; counter
 * 20 closes the tutorial.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using UnityEngine.UI;

/// <summary>
/// チュートリアル演出制御クラス
/// </summary>
public class TutorialManager : MonoBehaviour
{
    /// <summary>
    /// 演出用オブジェクトリスト(次へボタン)
    /// </summary>
    private List<tk2dButton> nextButton = new List<tk2dButton> { };
    /// <summary>
    /// 演出用オブジェクトリスト(スキップボタン)
    /// </summary>
    private List<tk2dButton> skipButton = new List<tk2dButton> { };

    /// <summary>
    /// 演出ステップ(現在のサブステップ)
    /// </summary>
    private int subCount = -1;
    /// <summary>
    /// 演出ステップ現在のサブイベント(8と9)
    /// </summary>
    private int c_Count = -1;
    /// <summary>
    /// 演出ステップ(現在のイベント番号)
    /// </summary>
    private int eventCount = 0;
    /// <summary>
    /// 演出ステップ(現在の説明人数)
    /// </summary>
    private int fingerCount = 0;

    /// <summary>
    /// 演出ステップ 回転数(右)
    /// </summary>
    private int rightSpinNumber = 0;
    /// <summary>
    /// 演出ステップ 回転数(左)
    /// </summary>
    private int leftSpinNumber = 2;
    /// <summary>
    /// イベント中に行われる出来事を書く
    /// </summary>
    private readonly ReadOnlyCollection<EVENTTYPE> eventTypeNum = Array.AsReadOnly(new EVENTTYPE[]
    {
        EVENTTYPE.TYPE_A,　//0
        EVENTTYPE.TYPE_A,　//1
        EVENTTYPE.TYPE_A,　//2
        EVENTTYPE.TYPE_A,　//3
        EVENTTYPE.TYPE_A,　//4
        EVENTTYPE.TYPE_B,　//5
        EVENTTYPE.TYPE_B,　//6
        EVENTTYPE.TYPE_B,　//7
        EVENTTYPE.TYPE_B,　//8
        EVENTTYPE.TYPE_A,　//9
        EVENTTYPE.TYPE_B,　//10
        EVENTTYPE.TYPE_B,　//11
        EVENTTYPE.TYPE_A,　//12
        EVENTTYPE.TYPE_B,　//13
        EVENTTYPE.TYPE_C,　//14
        EVENTTYPE.TYPE_B,　//15 インゲーム操作開始
        EVENTTYPE.TYPE_B,　//16
        EVENTTYPE.TYPE_B,　//17 振動説明なので、エンドをいれていない
        EVENTTYPE.TYPE_A,　//18
        EVENTTYPE.TYPE_A　 //19
    });
    /// <summary>
    /// 演出用オブジェクトリストの矢印(アニメーション)
    /// </summary>
    private readonly ReadOnlyCollection<bool> eventOccurrenceNum = Array.AsReadOnly(new bool[]
    {
        false,//0
        true,//1
        true,//2
        true,//3
        true,//4
        false,//5
        true,//6
        true,//7
        true,//8
        false,//9
        true,//10
        true,//11
        true,//12
        true,//13
        true,//14
        true,//15
        true,//16
        true,//17
        false,//18
        false //19
    });
    /// <summary>
    /// TypeB のfingerの状態
    /// </summary>
    private readonly ReadOnlyCollection<int> eventFingerNum = Array.AsReadOnly(new int[]
    {
        0,　//0（使われない）
        1,　//1
        2,　//2
        3,　//3
        4,　//4
        5,　//5
        6,　//6
        6,　//7
        4,　//8
        5,　//9
        3,　//10
        4,　//11
        5,　//12
        6,　//13
        6　 //14
    });

    /// <summary>
    /// ショット演出時間かける係数
    /// </summary>
    private readonly ReadOnlyCollection<float> eventShotRate = Array.AsReadOnly(new float[]
    {
        0.96681f,//滑る予定のやつ
        0.9538232f//滑らない
    });

    /// <summary>
    /// ショット時に移動する値
    /// </summary>
    private readonly ReadOnlyCollection<Vector3> eventShotDistance = Array.AsReadOnly(new Vector3[]
    {
        new Vector3(0f, 3.9f, 6.8f),//通常
        new Vector3(-0.87f, 0f, 0.3f)//最終回
    });
    /// <summary>
    /// The three window sets. Start links their next and skip buttons to this class's handlers, and
    /// typeB's finger array is reached through eventFingerNum.
    /// </summary>
    [SerializeField]
    private TypeA typeA;
    [SerializeField]
    private TypeB typeB;
    [SerializeField]
    private TypeC typeC;
    [SerializeField]
    public int windSpeed;
    /// <summary>
    /// Darkening overlay shown with each window. filterButton is the full-screen touch area and the
    /// fourth entry of the next-button list, and it is hidden whenever the player must use the real
    /// game controls.
    /// </summary>
    [SerializeField]
    private GameObject filter;
    [SerializeField]
    private tk2dButton filterButton;
    [SerializeField]
    private GameObject logDisplay;
    [SerializeField]
    private Text logText;
    /// <summary>
    /// Start overwrites this with the value held by TutorialDirectionManager. UpdateNextButton
    /// multiplies it by about 1/30 each frame, so a value of 1 makes each half of the pulse last
    /// about 30 frames.
    /// </summary>
    [SerializeField]
    private float nextButtonAnimationTime;
    /// <summary>
    /// Buttons whose onPush flag is set to simulate a tap: spinButton opens the spin gauge for the
    /// spin demo, and spinCloseButton is tapped when the spin demo ends and again when the camera
    /// demo starts.
    /// </summary>
    [SerializeField]
    private tk2dButton spinButton;
    [SerializeField]
    private tk2dButton spinCloseButton;
    [SerializeField]
    private CameraControlGui cameraGui;
    [SerializeField]
    public tk2dButton closeButton;
    [SerializeField]
    private ShotAreaButton shotAreaButton;
    [SerializeField]
    private AddressItemWindow itemWindow;
    [SerializeField]
    private tk2dButton[] itemButton;
    [SerializeField]
    private tk2dButton itemUseButton;
    [SerializeField]
    private ItemWindow.Manager itemManager;
    [SerializeField]
    private Button shotButton;
    [SerializeField]
    private Button impactButton;
    [SerializeField]
    private MeetGuiBehaviour meetGauge;
    [SerializeField]
    private GameObject clubIcon;
    /// <summary>
    /// Index 1 is the point the finger is parented to and that LerpMoveUpdate moves; indices 0 and
    /// 2 are the two horizontal ends it shuttles between.
    /// </summary>
    [SerializeField]
    private GameObject[] spinPointObject;
    /// <summary>
    /// Index 0 is moved and carries the finger, indices 1 and 2 are the vertical ends, and index 3
    /// is the resting view point applied in CameraEnd.
    /// </summary>
    [SerializeField]
    private GameObject[] cameraPointObject;
    /// <summary>
    /// Indices 0 and 3 are rotation centers. Index 1 is the orbit point fed to the shot area, and
    /// index 2 is reparented under 3 by FingerEvent_03 so the finger circles with it.
    /// </summary>
    [SerializeField]
    private GameObject[] rotationPointObject;
    /// <summary>
    /// Index 0 is spun by GridRotationUpdate with index 1 as its orbit point; indices 1 and 2 are
    /// also the rest points held by ResetPowerGauge after the two rotation demos.
    /// </summary>
    [SerializeField]
    private GameObject[] rotationCupPointObject;
    /// <summary>
    /// Finger targets over item buttons 0 and 1, used by ItemMove.
    /// </summary>
    [SerializeField]
    private GameObject[] itemPointObject;
    /// <summary>
    /// The x coordinate of this point is the impact line: the shot updates mark the impact once the
    /// club icon's x reaches it.
    /// </summary>
    [SerializeField]
    private GameObject clubPointObject;
    /// <summary>
    /// Indices 0 and 1 are the ends of the drag path in Putter_MovePowerGauge, index 2 is the drag
    /// point that moves, and index 3 is the finger's fixed spot.
    /// </summary>
    [SerializeField]
    private GameObject[] putterPointObject;
    [SerializeField]
    private Camera guiCamera;
    /// <summary>
    /// Per-frame step shared by LerpMoveUpdate, where it is the timer increment, and both
    /// RotationUpdate overloads, where it gives value + 1 degrees. FingerEvent_05 multiplies it by
    /// 500 and nothing resets it. For example, 0.02 becomes 10, so later rotations turn 11 degrees
    /// per frame instead of 1.02.
    /// </summary>
    [SerializeField]
    private float tutorialMoveSpeed;
    /// <summary>
    /// Lerp factor for the shuttle moves. It goes back to 0 after reaching 0.6, and also in SpinEnd
    /// and CameraEnd.
    /// </summary>
    private float spinTimer = 0f;
    /// <summary>
    /// Power rate that ResetPowerGauge waits for. RotationEnd sets it to eventShotRate[0] and
    /// CupRotationEnd sets it to eventShotRate[1].
    /// </summary>
    private float fixingPowerRate = 0f;
    /// <summary>
    /// Progress, from 0 to 1, through one half of the next-button pulse.
    /// </summary>
    private float nextButtonTimer = 0f;
    /// <summary>
    /// Gap on the x axis between the club icon and the impact point, captured once at counter 15.
    /// Both shot updates divide the remaining gap by it, the final shot included.
    /// </summary>
    private float maxDistance = 0f;
    /// <summary>
    /// Current target of LerpMoveUpdate, or the item-button point the finger jumps to in ItemMove.
    /// </summary>
    private Vector3 nowPos = Vector3.zero;

    /// <summary>
    /// Start routine of the window kind last picked by GetEventType; it matches the current counter
    /// only after NextEvent has run for it.
    /// </summary>
    private EventMove eventMove;
    /// <summary>
    /// Raised when the counter reaches 20 and the tutorial closes.
    /// </summary>
    [System.NonSerialized]
    public bool menuMoveFlag = false;
    /// <summary>
    /// インゲーム試打をクリアしたかどうか
    /// </summary>
    [System.NonSerialized]
    public bool tutorialInGameClearFlag;
    /// <summary>
    /// プレイヤーのショットアニメーション時の移動値
    /// </summary>
    [System.NonSerialized]
    public Vector3 shotDistance;
    /// <summary>
    /// チュートリアルスタートの可否
    /// </summary>
    [System.NonSerialized]
    public bool tutorialStartFlag;

    /// <summary>
    /// 演出の説明枚数最大値
    /// </summary>
    private const int buttonNum = 3;

    /// <summary>
    /// 全説明フレーム
    /// </summary>
    [System.Serializable]
    private class Type
    {
        /// <summary>
        /// 説明フレーム
        /// </summary>
        public GameObject type;
        /// <summary>
        /// 次へボタン
        /// </summary>
        public tk2dButton nextButton;
        /// <summary>
        /// スキップボタン
        /// </summary>
        public tk2dButton skipButton;
        /// <summary>
        /// 見出し
        /// </summary>
        public AutoTextSetter descriptionText;

        /// <summary>
        /// キャンバス
        /// </summary>
        public GameObject canvas;
    }

    /// <summary>
    /// タイプAの説明フレーム
    /// </summary>
    [System.Serializable]
    private class TypeA : Type
    {
        /// <summary>
        /// サブフレーム
        /// </summary>
        public Sub[] sub;
    }

    /// <summary>
    /// サブオブジェクトクラス
    /// </summary>
    [System.Serializable]
    private class Sub
    {
        /// <summary>
        /// サブフレーム
        /// </summary>
        public GameObject sub;

        /// <summary>
        /// 見出し+説明
        /// </summary>
        public AutoTextSetter descriptionNameText;
    }

    /// <summary>
    /// タイプBの説明フレーム
    /// </summary>
    [System.Serializable]
    private class TypeB : Type
    {
        /// <summary>
        /// 説明人数
        /// </summary>
        public GameObject[] finger;
        /// <summary>
        /// 指の初期位置を記録
        /// </summary>
        [System.NonSerialized]
        public Vector3[] fingerPos;
    }

    /// <summary>
    /// タイプCの説明フレーム
    /// </summary>
    [System.Serializable]
    private class TypeC : Type
    {
    }

    /// <summary>
    /// 呼び出すチュートリアルの種類
    /// </summary>
    private enum EVENTTYPE
    {
        /// <summary>
        /// 全面彩
        /// </summary>
        TYPE_A,
        /// <summary>
        /// 矢印
        /// </summary>
        TYPE_B,
        /// <summary>
        /// インゲーム中に表示されるもの
        /// </summary>
        TYPE_C
    }

    /// <summary>
    /// 説明タイプごとの演出開始用関数ポインタ
    /// </summary>
    private delegate void EventMove();

    /// <summary>
    /// 指の動き(Animationの切り替え)
    /// </summary>
    private enum FINGEREVENTTYPE
    {
        /// <summary>
        /// 指先が点滅
        /// </summary>
        FINGER_SCALING,
        /// <summary>
        /// スピン説明
        /// </summary>
        FINGER_SPIN,
        /// <summary>
        /// カメラ
        /// </summary>
        FINGER_CAMERA,
        /// <summary>
        /// カップ回転
        /// </summary>
        FINGER_ROTATION,
        /// <summary>
        /// アイテム
        /// </summary>
        FINGER_ITEM,
        /// <summary>
        /// ショット
        /// </summary>
        FINGER_SHOT,
        /// <summary>
        /// 指が通常移動
        /// </summary>
        FINGER_MOVE,
        /// <summary>
        /// Animation切り替え用
        /// </summary>
        NUM
    }

    /// <summary>
    /// 指のアニメーション用関数ポインタ
    /// </summary>
    private delegate void FingerEvent();

    /// <summary>
    /// 指のアニメーション実際に動かす関数
    /// </summary>
    private FingerEvent fingerEvent;

    /// <summary>
    /// 指のアニメーション(Update内で動かす)
    /// </summary>
    private FingerEvent fingerEventUpdate;

    /// <summary>
    /// Typeとシンクしないのでこっちのポインタでイベント内で起こる動きを通したポインタにする
    /// </summary>
    private FingerEvent a_EventUpdate;
    /// <summary>
    /// Typeとシンクしないのでこっちのポインタでイベント内で起こる動きを通したポインタにする
    /// </summary>
    private FingerEvent c_EventUpdate;

    /// <summary>
    /// 指のアニメーション(終了用)
    /// </summary>
    private FingerEvent fingerEventEnd;

    /// <summary>
    /// 指を移動するかどうか
    /// </summary>
    private FINGEREVENTTYPE fingerState = FINGEREVENTTYPE.NUM;

    /// <summary>
    /// 現在の説明タイプ
    /// </summary>
    private Type nowType;

    /// <summary>
    /// 現在のイベント
    /// </summary>
    private Sub nowSub;
    /// <summary>
    /// 現在の指
    /// </summary>
    private GameObject nowFinger;
    /// <summary>
    /// 現在の指アニメーション用待機場所
    /// </summary>
    private GameObject nowDefaultPos;
    /// <summary>
    /// 現在のアイテムボタン
    /// </summary>
    private tk2dButton nowItemButton;
    /// <summary>
    /// 現在の次へボタンボタン
    /// </summary>
    private tk2dButton nowNextButton;

    /// <summary>
    /// ボタンを押したかどうか
    /// </summary>
    private bool pushWaitCountFlag = false;
    /// <summary>
    /// スキップ用
    /// </summary>
    private bool skipFlag = false;

    /// <summary>
    /// 説明画面の色を一定の時間ごとに明るくするかどうかのフラグ
    /// </summary>
    private bool nextButtonFlag = false;
    /// <summary>
    /// 説明画面の色を一定の時間ごとに明るくする
    /// </summary>
    private bool nextButtonColorFlag = false;
    /// <summary>
    /// 説明画面のアニメーション中かどうか
    /// </summary>
    private bool nextButtonMoveFlag = false;
    /// <summary>
    /// フィルターが適応されているかどうかのフラグ
    /// </summary>
    private bool nextButtonFilterFlag = false;

    /// <summary>
    /// 説明画面の拡大倍率配列
    /// </summary>
    private readonly ReadOnlyCollection<float> scaleBoundArray = Array.AsReadOnly(new float[]
    {
        1.2f,
        1.0f
    });
    /// <summary>
    /// 説明画面の拡大倍率カウンター
    /// </summary>
    private int scaleCounter = 0;

    /// <summary>
    /// 演出開始用関数(演出起動用EVENTから演出が始まります。)
    /// </summary>
    public void FirstEvent()
    {
        //説明システムの開始
        nextButtonMoveFlag = true;
        pushWaitCountFlag = false;
        nextButtonFilterFlag = false;
        // Shows the overlay and the first full-screen window while eventCount is still 0.
        filter.SetActive(true);

        //最初の説明モードのセット
        typeA.type.gameObject.SetActive(true);
        //最初の説明ステージをセット
        nowType = typeA;

        //チュートリアル担当管理者の演出ステップを0へ、決定ボタンを説明担当管理者にセット
        //ControllerAreaに渡してる
        tutorialStartFlag = true;
        // The current window's next button is the one that pulses and that NextPushWait hides and
        // shows again.
        nowNextButton = nowType.nextButton;

        filterButton.gameObject.SetActive(true);

        //アニメーションとしてシーンに移動
        nextButtonMoveFlag = false;
        // Locks input: NextButtonPush and Next both return while pushWaitCountFlag is set, until
        // NextPushWait clears it after the configured wait.
        pushWaitCountFlag = true;
        nextButtonFilterFlag = true;
        nowNextButton.gameObject.SetActive(false);
        // Started by name so that ItemMove can stop it with StopCoroutine("NextPushWait").
        StartCoroutine("NextPushWait");
    }

    /// <summary>
    /// Use this for initialization
    /// </summary>
    void Start()
    {
        //一回中身をアクティブにしておく
        typeA.type.SetActive(true);
        // Each window frame is on while Start reads its buttons, sub frames and fingers, and all
        // three are switched off again near the end of Start.
        typeB.type.SetActive(true);
        typeC.type.SetActive(true);

        //チュートリアルモード以外ではこのオブジェクトを破棄する
        if (Singleton<Game>.Instance.GameMode != GameModes.Tutorial)
        {
            // Outside tutorial mode the object removes itself before registering any buttons or
            // changing item counts. Disabled at once, so this frame's Update does not run before it goes.
            enabled = false;
            Destroy(gameObject);
            return;
        }

        //配列登録
        nextButton.Add(typeA.nextButton);
        // Indices 0–2 are the window next buttons and index 3 is filterButton. The loop below
        // stops at Count - 1, so filterButton gets neither the push handler nor the larger
        // collider, while SetButtonActive still toggles all four.
        nextButton.Add(typeB.nextButton);
        nextButton.Add(typeC.nextButton);
        nextButton.Add(filterButton);
        skipButton.Add(typeA.skipButton);
        skipButton.Add(typeB.skipButton);
        skipButton.Add(typeC.skipButton);

        closeButton.gameObject.SetActive(false);
        //中央の決定ボタンはコライダーの大きさをあらかじめ大きめにしておく
        for (int i = 0; i < nextButton.Count - 1; ++i)
        {
            if (nextButton[i] != null)
            {
                tk2dButton button = nextButton[i];
                if (button)
                {
                    tk2dButton tk = button.GetComponent<tk2dButton>();
                    tk.ButtonPressedEvent += NextButtonPush;
                }
                // Inside the loop i is always below Count - 1, so this test holds for every
                // registered button and each of the three colliders is scaled by 4 on every axis.
                if (nextButton.Count - 1 != i)
                {
                    button.GetComponent<BoxCollider>().size *= 4;
                }
            }
        }

        for (int i = 0; i < skipButton.Count; ++i)
        {
            if (skipButton[i] != null)
            {
                tk2dButton button = skipButton[i];
                if (button)
                {
                    tk2dButton tk = button.GetComponent<tk2dButton>();
                    // The skip buttons of all three windows open the quit confirmation through
                    // SkipButtonPush.
                    tk.ButtonPressedEvent += SkipButtonPush;
                }
            }
        }


        //全てのサブ説明フレームのフレームを無効化
        for (int i = 0; i < typeA.sub.Length; ++i)
        {
            // All sub frames start hidden; TypeA_00 shows one at a time.
            typeA.sub[i].sub.gameObject.SetActive(false);
        }

        //演出説明者 保存
        typeB.fingerPos = new Vector3[typeB.finger.Length];
        for (int j = 0; j < typeB.finger.Length; ++j)
        {
            // Each finger's starting world position is saved before it is hidden. SpinEnd,
            // CameraEnd and the item steps put fingers back at these points.
            typeB.fingerPos[j] = typeB.finger[j].transform.position;
            typeB.finger[j].SetActive(false);
        }

        //ウィンドウを全て無効にする
        typeA.type.SetActive(false);
        typeB.type.SetActive(false);
        typeC.type.SetActive(false);

        //初期化
        fingerEventUpdate = NullUpdate;
        // Both delegates start as NullUpdate, so Update and NextButtonPush can call them before
        // any finger step has begun.
        fingerEventEnd = NullUpdate;
        fingerState = FINGEREVENTTYPE.NUM;
        Game game = Singleton<Game>.Instance;
        SaveData.OwnedItemsData ownedItems = Singleton<Game>.Instance.OwnedItemsData;
        // Sets the first three consumable counts to 2, 2 and 3, both in the stacked game counts
        // and in the owned-items data, so the item steps have items to use.
        game.stackOwnedSyouhiItemsCount[0] = 2;
        game.stackOwnedSyouhiItemsCount[1] = 2;
        game.stackOwnedSyouhiItemsCount[2] = 3;
        ownedItems.OwnedSyouhiItemsCount[0] = 2;
        ownedItems.OwnedSyouhiItemsCount[1] = 2;
        ownedItems.OwnedSyouhiItemsCount[2] = 3;

        AdMobManager.instance.hideNormal();
        nextButtonAnimationTime = TutorialDirectionManager.Instance.nextButtonAnimationTime;
    }


    /// <summary>
    /// Update is called once per frame
    /// </summary>
	void Update ()
    {
        // Runs the current per-frame finger behaviour first, then the next-button pulse. The step
        // methods swap this delegate and reset it to NullUpdate between steps.
        fingerEventUpdate();
        UpdateNextButton();
	}

    /// <summary>
    /// イベント直後にすぐに呼び出す
    /// </summary>
    private void GoTOMenu()
    {
        // When not skipping, the finger update is stopped and this object is kept across the menu
        // scene load. After a skip it is not kept.
        if (!skipFlag)
        {
            fingerEventUpdate = NullUpdate;
            DontDestroyOnLoad(transform.gameObject);
        }
        Singleton<Game>.Instance.LoadMenuScene();
    }

    /// <summary>
    /// 説明ウィンドウの次へボタンを押した際の処理
    /// </summary>
    /// <param name="source"></param>
    private void NextButtonPush(tk2dButton source)
    {
        AdMobManager.instance.hideNormal();
        //ボタン押せざるかどうか
        if (nextButtonFlag) return;

        //ボタンを待機する
        if (pushWaitCountFlag) return;


        // Input is locked and the wait restarted before anything else changes, so further presses
        // are turned away by the two guards above until NextPushWait unlocks.
        Singleton<SoundManager>.Instance.PlaySE("Decide");
        nextButtonFilterFlag = true;
        nextButtonMoveFlag = false;
        pushWaitCountFlag = true;
        StartCoroutine("NextPushWait");

        // Disables all four next buttons and sets nextButtonFlag. The end of this method or a
        // MidstreamEvent_Before branch re-enables them; at counter 20 they stay disabled.
        SetButtonActive(false);

        //指イベント途中にボタンを押した時の為に指イベント終了させる
        fingerEventEnd();
        // Any running finger step is finished through fingerEventEnd, such as SpinEnd or ItemEnd.
        // Clearing fingerState makes a pending SpinMove or CameraMove skip installing its update.
        fingerState = FINGEREVENTTYPE.NUM;
        fingerEventUpdate = NullUpdate;
        if (nowFinger)
        {
            nowFinger.SetActive(false);
        }

        //現在どのイベント中か探して、存在していればオブジェクトを非表示に
        if (nowSub != null)
        {
            nowSub.sub.SetActive(false);
            // Stops the looping bounce on the "Frame" child of the sub panel being left.
            nowSub.sub.transform.FindChild("Frame").GetComponent<ScaleBouncingAnimation>().loopCuttingflag = true;
        }
        nowType.type.SetActive(false);

        //イベント加算
        eventCount += 1;

        //演出説明中に入れたいイベント終了
        if (MidstreamEvent_Before()) return;

        // NextEvent must run before eventMove is called, because GetEventType inside it assigns
        // eventMove for the new counter.
        NextEvent();

        //演出説明中に入れたいイベント終了
        MidstreamEvent_After();

        // For example, counter 5 picks the arrow window but its table entry is false, so only the
        // window and text change; counter 6 is true, and Event_B starts a finger step.
        if (eventOccurrenceNum[eventCount])
        {
            eventMove();
        }

        SetButtonActive(true);
    }

    /// <summary>
    /// 説明ウィンドウ中にスキップボタンを押した際の処理
    /// </summary>
    /// <param name="source"></param>
    private void SkipButtonPush(tk2dButton source)
    {
        Singleton<SoundManager>.Instance.PlaySE("Decide");

        filterButton.gameObject.SetActive(false);
        nowType.type.SetActive(false);
        // Picks "jp" for Japanese and "en" otherwise, then loads
        // Text/<code>/tutorial/tutorial_quit from Resources into the confirmation dialog. The
        // window and filter stay hidden until NoPressed restores them.
        string countryCode=null;
        if (LanguageManager.Instance.inLanguage == SystemLanguage.Japanese)
        {
            countryCode= "jp";
        }
        else
        {
            countryCode = "en";
        }
        TextAsset tex=Resources.Load("Text/"+countryCode+"/tutorial/tutorial_quit") as TextAsset;
        logText.text = tex.text;
        logDisplay.SetActive(true);
    }

    /// <summary>
    /// スキップボタン選択後にNOを押した場合の処理
    /// </summary>
    private void NoPressed()
    {
        // Reverses SkipButtonPush: the overlay and the current window return and the dialog
        // closes, with the step state untouched.
        Singleton<SoundManager>.Instance.PlaySE("Cancel");
        filterButton.gameObject.SetActive(true);
        nowType.type.SetActive(true);
        logDisplay.SetActive(false);
    }

    /// <summary>
    /// スキップボタン選択後にYESを押した場合の処理
    /// </summary>
    private void YesPressed()
    {
        Singleton<SoundManager>.Instance.PlaySE("Decide");

        skipFlag = true;
        logDisplay.SetActive(false);

        // skipFlag makes GoTOMenu skip keeping the object. Disabling this component stops Update,
        // so no finger or pulse update runs before TutorialDirectionManager closes the tutorial.
        GetComponent<TutorialManager>().enabled = false;
        Close();
    }

    /// <summary>
    /// 次へボタンか画面をタッチした場合の処理
    /// </summary>
    private void Next()
    {
        // Ignored while input is locked. Otherwise it marks the current next button as pushed and
        // sets nextButtonFilterFlag, which blocks a repeat. Only at counter 19 does it advance
        // directly through NextButtonPush, with a null source.
        if (pushWaitCountFlag || nextButtonFilterFlag) return;
        nextButtonFilterFlag = true;
        nowNextButton.onPush=true;
        //演出説明中に入れたいイベント終了
        if (eventCount == 19)
        {
            NextButtonPush(null);
        }
    }

    /// <summary>
    /// 演出の終了
    /// </summary>
    public void Close()
    {
        TutorialDirectionManager.Instance.Close();
    }

    /// <summary>
    /// イベント番号とボタン配列から再生させる演出タイプを選ぶ
    /// </summary>
    /// <param name="count"></param>
    /// <returns></returns>
    private Type GetEventType(int count)
    {
        Type eventType = null;

        // Besides returning the window, this sets eventMove. For example, count 14 is TYPE_C, so
        // typeC is returned and eventMove becomes Event_C. The count must be 0–19, since the table
        // has 20 entries.
        switch (eventTypeNum[count])
        {
            case EVENTTYPE.TYPE_A:
                eventType = typeA;
                eventMove = Event_A;
                break;

            case EVENTTYPE.TYPE_B:
                eventMove = Event_B;
                eventType = typeB;
                break;

            case EVENTTYPE.TYPE_C:
                eventMove = Event_C;
                eventType = typeC;
                break;
        }

        return eventType;
    }

    /// <summary>
    ///  説明ウィンドウのボタンの状態を切り替える
    /// </summary>
    /// <param name="active"></param>
    private void SetButtonActive(bool active)
    {
        // nextButtonFlag mirrors the disabled state and is the first guard in NextButtonPush. All
        // four entries are toggled, filterButton included.
        nextButtonFlag = !active;
        for (int i = 0; i < nextButton.Count; ++i)
        {
            nextButton[i].enabled = active;
        }
    }
 
    /// <summary>
    ///  説明ウィンドウのボタンの状態を切り替える
    /// </summary>
    /// <param name="active"></param>
    private void SetButtonActive_AndSkip(bool active)
    {
        // Unlike SetButtonActive, this leaves nextButtonFlag untouched and also toggles the three
        // skip buttons. The second item step uses it to block skipping during the scripted taps.
        for (int i = 0; i < nextButton.Count; ++i)
        {
            nextButton[i].enabled = active;
        }

        for (int i = 0; i < skipButton.Count; ++i)
        {
            skipButton[i].enabled = active;
        }
    }

    /// <summary>
    /// 演出説明中に入れたいイベント ボタン処理前
    /// </summary>
    private bool MidstreamEvent_Before()
    {
        //アイテム説明終了、球位置クラブ固定演出
        if (eventCount == 15)
        {
            // Counters 15, 16 and 18 set up live play and return true, so NextButtonPush skips
            // NextEvent. ShotEndUpdate, TrialUpdate or LastShotEndUpdate later shows the window
            // for the counter. Here, an impact x of 4 and a club icon x of -6 give maxDistance 10.
            maxDistance = clubPointObject.transform.position.x - clubIcon.transform.position.x;
            shotDistance = eventShotDistance[0];
            // Restores normal time after FingerEvent_07 froze the game with timeScale 0;
            // ShotUpdate then watches the club icon every frame.
            Time.timeScale = 1f;
            meetGauge.enabled = true;
            meetGauge.InitWaitForCurrentTime();

            SetButtonActive(true);
            fingerEventUpdate = ShotUpdate;
            filterButton.gameObject.SetActive(false);

            //指演出
            nowFinger.GetComponent<ScaleBouncingAnimation>().loopCuttingflag = true;
            // Removes any iTween still animating the finger and restores its original scale before
            // showing it.
            if (nowFinger.GetComponent<iTween>())
            {
                Destroy(nowFinger.GetComponent<iTween>());
            }
            nowFinger.GetComponent<ScaleBouncingAnimation>().OriginScale();
            nowFinger.SetActive(true);
            return true;
        }
        //グリッド操作可能にする
        else if (eventCount == 16)
        {
            meetGauge.enabled = true;
            SetButtonActive(true);
            filterButton.gameObject.SetActive(false);
            // WaitTrialShot waits for the trial ball to lock, then installs TrialUpdate.
            StartCoroutine("WaitTrialShot");
            return true;
        }
        //ドライバー演出
        else if (eventCount == 18)
        {
            // The final shot uses the second movement offset, and WaitLastShot plays the scripted
            // item use and shot.
            shotDistance = eventShotDistance[1];
            filterButton.gameObject.SetActive(false);
            nowFinger.GetComponent<ScaleBouncingAnimation>().loopCuttingflag = true;
            nowFinger.SetActive(true);
            StartCoroutine("WaitLastShot");
            SetButtonActive(true);
            return true;
        }
        //演出終了
        else if (eventCount == 20)
        {
            // Closes the tutorial at counter 20. Returning true also keeps NextEvent from reading
            // past the 20-entry tables.
            TutorialDirectionManager.Instance.Close();
            Time.timeScale = 1;
            menuMoveFlag = true;
            return true;
        }
        else return false;
    }

    /// <summary>
    /// 演出説明中に入れたいイベント ボタン処理後
    /// </summary>
    private void MidstreamEvent_After()
    {
        if (eventCount == 19)
        {
            // At counter 19 the new window's skip button is hidden, and Next advances straight
            // from this step.
            nowType.skipButton.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 演出説明(Animation派生用) サブステップ内で説明できるもの開始
    /// </summary>
    private void Event_A()
    {
        //サブステップ初期化
        subCount += 1;
        // subCount starts at -1, so counters 1–4 show subs 0–3 and counter 9 reaches 4, which
        // selects the grid rotation demo. GetTypeA leaves a_EventUpdate unchanged for counts above
        // 4.
        GetTypeA(subCount);
        a_EventUpdate();
    }

    /// <summary>
    /// 演出説明(Animation派生用) 人差し指スワイプで説明できるもの開始
    /// </summary>
    private void Event_B()
    {
        // Every arrow step goes through InFingerEvent, which advances the finger counter.
        InFingerEvent();
    }
    /// <summary>
    /// 演出説明(Animation派生用) インゲーム中に威力できるもの開始
    /// </summary>
    private void Event_C()
    {
        //サブステップ初期化
        c_Count += 1;
        // c_Count starts at -1, so the first call selects TypeC_00; GetTypeC only has a case for
        // 0.
        GetTypeC(c_Count);
        c_EventUpdate();
    }


    //--------以下 小さな枠の説明--------//

    /// <summary>
    /// 演出説明(実際に動かされる)
    /// </summary>
    private void TypeA_00()
    {


        //前の物を消す
        if (nowSub != null)
        {
            // Only one sub panel is visible at a time; the previous one is hidden before the new
            // index is shown.
            nowSub.sub.SetActive(false);
        }
        //Animationを起動させるところ
        nowSub = typeA.sub[subCount];
        // Loads the panel text by sub index, then starts looping bounces on its "Frame" child and
        // on the text's parent. NextButtonPush later cuts the Frame loop.
        nowSub.descriptionNameText.LoadText(subCount);

        typeA.sub[subCount].sub.transform.FindChild("Frame").GetComponent<ScaleBouncingAnimation>().StartAnimationLoop();
        nowSub.descriptionNameText.transform.parent.GetComponent<ScaleBouncingAnimation>().StartAnimationLoop();

        //説明対象
        typeA.sub[subCount].sub.SetActive(true);
    }

    /// <summary>
    /// グリッド回転演出
    /// </summary>
    private void TypeA_01()
    {

        // No window animation here: the grid spins every frame through GridRotationUpdate until
        // the next press runs CupRotationEnd.
        fingerEventUpdate = GridRotationUpdate;
        fingerEventEnd = CupRotationEnd;
    }

    /// <summary>
    /// 説明ウィンドウのサブステップ内で説明できる演出切り替え
    /// </summary>
    private void GetTypeA(int count)
    {
        //アニメーション（同じプロセスをとるので引っ掛かるのを一度に済ます）
        if (count <= 3)
        {
            // Counts 0–3 share TypeA_00, because they differ only in the sub index it reads.
            a_EventUpdate = TypeA_00;
        }
        //グリッド回転説明
        if (count == 4)
        {

            a_EventUpdate = TypeA_01;
        }
    }

    private void TypeC_00()
    {
        // The in-game prompt starts a finger step the same way an arrow window does.
        InFingerEvent();
    }

    /// <summary>
    /// ゲーム中説明ウィンドウのサブステップ内で説明できる演出切り替え
    /// </summary>
    private void GetTypeC(int count)
    {
        if (count == 0)
        {
            c_EventUpdate = TypeC_00;
        }
    }

    /// <summary>
    /// 指のアニメーション演出1
    /// </summary>
    private void FingerEvent_00()
    {
        // Pulses the finger in place without installing a per-frame update.
        nowFinger.GetComponent<ScaleBouncingAnimation>().StartAnimationLoop();
        fingerState = FINGEREVENTTYPE.FINGER_SCALING;
    }

    /// <summary>
    /// スピン演出指移動
    /// </summary>
    private void FingerEvent_01()
    {
        // Sets up the spin demo. The first target is spin point 0, the finger rides on spin point
        // 1, and the gauge is opened by a simulated tap. SpinMove installs SpinUpdate after one
        // second if the step is still active.
        nowPos = spinPointObject[0].transform.position;
        nowFinger.transform.parent = spinPointObject[1].transform;
        spinButton.onPush = true;
        fingerEventEnd = SpinEnd;
        fingerState = FINGEREVENTTYPE.FINGER_SPIN;
        StartCoroutine("SpinMove");
    }

    /// <summary>
    /// カメラ演出指移動
    /// </summary>
    private void FingerEvent_02()
    {
        // Closes the spin gauge by a simulated tap and targets camera point 1 first. CameraMove
        // starts the vertical shuttle after one second.
        spinCloseButton.onPush = true;
        nowPos = cameraPointObject[1].transform.position;
        nowFinger.transform.parent = cameraPointObject[0].transform;
        fingerEventEnd = CameraEnd;
        fingerState = FINGEREVENTTYPE.FINGER_CAMERA;
        StartCoroutine("CameraMove");
    }

    /// <summary>
    /// 回転演出指移動
    /// </summary>
    private void FingerEvent_03()
    {
        // Puts the finger on rotation point 2 and makes that point a child of point 3, so rotating
        // 3 carries the finger. At finger count 3 the table maps to finger 3, the same object as
        // nowFinger.
        typeB.finger[fingerCount].transform.position = rotationPointObject[2].transform.position;
        rotationPointObject[2].transform.parent = rotationPointObject[3].transform;
        fingerState = FINGEREVENTTYPE.FINGER_ROTATION;
        fingerEventEnd = RotationEnd;
        StartCoroutine("RotationMove");
    }

    /// <summary>
    /// アイテム回転追加演出指移動
    /// </summary>
    private void FingerEvent_04()
    {
        // Hides the overlay and the window's buttons during the scripted taps. ItemMove uses item
        // button 0 and then calls InFingerEvent, which moves on to FingerEvent_05.
        filterButton.gameObject.SetActive(false);
        typeB.nextButton.gameObject.SetActive(false);
        typeB.skipButton.gameObject.SetActive(false);

        nowItemButton = itemButton[0];
        fingerState = FINGEREVENTTYPE.FINGER_ITEM;
        nowPos = itemPointObject[0].transform.position;
        StartCoroutine("ItemMove");
    }

    /// <summary>
    /// アイテム回転追加演出指移動
    /// </summary>
    private void FingerEvent_05()
    {
        filterButton.gameObject.SetActive(true);
        // Brings the overlay back, stops the power-gauge hold started by RotationEnd, pulses the
        // finger, and arms ItemEnd to tap the use button on the next press.
        StopCoroutine("ResetPowerGauge");
        nowFinger.GetComponent<ScaleBouncingAnimation>().StartAnimationLoop();
        fingerState = FINGEREVENTTYPE.FINGER_SCALING;
        fingerEventEnd = ItemEnd;
        tutorialMoveSpeed *= 500;
    }

    /// <summary>
    /// 指スケーリング演出
    /// </summary>
    private void FingerEvent_06()
    {
        nowFinger.GetComponent<ScaleBouncingAnimation>().StartAnimationLoop();
        fingerState = FINGEREVENTTYPE.FINGER_SCALING;
    }

    /// <summary>
    /// ドライバー演出
    /// </summary>
    private void FingerEvent_07()
    {
        // Stops the hold started by CupRotationEnd, marks the shot button pushed, then freezes
        // game time and disables the meet gauge until counter 15 restores both.
        StopCoroutine("ResetPowerGauge");
        nowFinger.GetComponent<ScaleBouncingAnimation>().StartAnimationLoop(true);
        fingerState = FINGEREVENTTYPE.FINGER_SCALING;
        shotButton.pushButton = true;
        Time.timeScale = 0f;
        meetGauge.enabled = false;
    }

    /// <summary>
    /// アイテム使用演出(2回目)
    /// </summary>
    private void FingerEvent_08()
    {
        filterButton.gameObject.SetActive(false);
        // The finger goes back to the saved start of finger eventFingerNum[fingerCount]; for
        // example, count 8 maps to finger 4. Skip buttons stay disabled until FingerEvent_09
        // re-enables them.
        nowFinger.transform.position = typeB.fingerPos[eventFingerNum[fingerCount]];
        typeB.nextButton.gameObject.SetActive(false);
        typeB.skipButton.gameObject.SetActive(false);

        nowItemButton = itemButton[0];
        fingerState = FINGEREVENTTYPE.FINGER_ITEM;
        nowPos = itemPointObject[0].transform.position;
        SetButtonActive_AndSkip(false);
        StartCoroutine("ItemMove");
    }

    /// <summary>
    /// カチャー演出
    /// </summary>
    private void FingerEvent_09()
    {
        // Reached through ItemMove's InFingerEvent. It restores the overlay and all buttons,
        // pulses the finger, and arms ItemEnd.
        filterButton.gameObject.SetActive(true);
        SetButtonActive_AndSkip(true);
        nowFinger.GetComponent<ScaleBouncingAnimation>().StartAnimationLoop();
        fingerState = FINGEREVENTTYPE.FINGER_SCALING;
        fingerEventEnd = ItemEnd;
    }

    /// <summary>
    /// カチャー後タッチ演出指移動
    /// </summary>
    private void FingerEvent_10()
    {
        // The finger is fixed at putter point 3, while drag point 2 is moved along the putter path
        // by Putter_MovePowerGauge.
        nowDefaultPos = putterPointObject[2];
        nowFinger.transform.position = putterPointObject[3].transform.position;
        fingerState = FINGEREVENTTYPE.FINGER_MOVE;
        StartCoroutine("Putter_MovePowerGauge");
    }

    /// <summary>
    /// アイテム5使用演出
    /// </summary>
    private void FingerEvent_11()
    {
        filterButton.gameObject.SetActive(false);
        nowFinger.transform.position = typeB.fingerPos[eventFingerNum[fingerCount]];
        typeB.nextButton.gameObject.SetActive(false);
        typeB.skipButton.gameObject.SetActive(false);

        // Same sequence as the second item step, but with item button 1 and item point 1, and
        // without disabling the skip buttons.
        nowItemButton = itemButton[1];
        fingerState = FINGEREVENTTYPE.FINGER_ITEM;
        nowPos = itemPointObject[1].transform.position;
        StartCoroutine("ItemMove");
    }

    /// <summary>
    /// アイテム5指スケーリング演出
    /// </summary>
    private void FingerEvent_12()
    {
        // Restores the overlay, pulses the finger and arms ItemEnd for the next press.
        filterButton.gameObject.SetActive(true);
        nowFinger.GetComponent<ScaleBouncingAnimation>().StartAnimationLoop();
        fingerState = FINGEREVENTTYPE.FINGER_SCALING;
        fingerEventEnd = ItemEnd;
    }

    /// <summary>
    /// メッセージの下の矢印
    /// </summary>
    private void FingerEvent_13()
    {
    }

    /// <summary>
    /// 指のアニメーション移動の切り替え
    /// </summary>
    private void GetFingerEvent(int count)
    {
        //基本
        if (count == 0)
        {
            // Maps finger counts 0–13 to their step; any other count leaves fingerEvent unchanged.
            fingerEvent = FingerEvent_00;
        }
        //スピン
        if (count == 1)
        {
            fingerEvent = FingerEvent_01;
        }
        //カメラ
        if (count == 2)
        {
            fingerEvent = FingerEvent_02;
        }
        //回転
        if (count == 3)
        {
            fingerEvent = FingerEvent_03;
        }
        //アイテム
        if (count == 4)
        {
            fingerEvent = FingerEvent_04;
        }
        //アイテム 消える
        if (count == 5)
        {
            fingerEvent = FingerEvent_05;
        }
        //基本
        if (count == 6)
        {
            fingerEvent = FingerEvent_06;
        }
        //ドライバー
        if (count == 7)
        {
            fingerEvent = FingerEvent_07;
        }
        //アイテム2
        if (count == 8)
        {
            fingerEvent = FingerEvent_08;
        }
        //アイテム8消える
        if (count == 9)
        {
            fingerEvent = FingerEvent_09;
        }

        //指とタッチの説明
        if (count == 10)
        {
            fingerEvent = FingerEvent_10;
        }
        //アイテム5
        if (count == 11)
        {
            fingerEvent = FingerEvent_11;
        }

        //アイテム5消える
        if (count == 12)
        {
            fingerEvent = FingerEvent_12;
        }
        if (count == 13)
        {
            fingerEvent = FingerEvent_13;
        }
    }

    /// <summary>
    /// Update周期を未定義に
    /// </summary>
    private void NullUpdate()
    {

    }

    /// <summary>
    /// 指アニメーション移動スピン
    /// </summary>
    private void SpinUpdate()
    {
        // Shuttles spin point 1 horizontally between points 0 and 2 and passes its screen position
        // to the spin gauge every frame, so the gauge follows the finger.
        Vector3 spinGaugePos = LerpMoveUpdate(spinPointObject[1], new GameObject[] { spinPointObject[0], spinPointObject[2] }, true);
        //SpinMeterを動かす
        Singleton<SpinGaugeManager>.Instance.UpdateSpinGaugeTutorial(spinGaugePos);
    }

    /// <summary>
    /// 指アニメーション移動カメラ
    /// </summary>
    private void CameraUpdate()
    {
        // Shuttles camera point 0 vertically between points 1 and 2; its screen position drives
        // the camera view every frame.
        Vector3 screenPos = LerpMoveUpdate(cameraPointObject[0], new GameObject[] { cameraPointObject[1], cameraPointObject[2] }, false);
        //Cameraを動かす
        cameraGui.ViewButtonPressed_Tutorial(screenPos);
    }

    /// <summary>
    /// 指アニメーション　パワーゲージ
    /// </summary>
    private void PowerGaugeUpdate()
    {
        // Rotates point 0 and feeds orbit point 1 to the shot area, while rotating point 3 carries
        // point 2 and the finger along.
        RotationUpdate(rotationPointObject[0], rotationPointObject[3], rotationPointObject[1], rotationPointObject[2], nowFinger);
    }

    /// <summary>
    /// 指アニメーション　グリッド回転
    /// </summary>
    private void GridRotationUpdate()
    {
        // Spins cup point 0 and feeds orbit point 1 to the shot area each frame.
        RotationUpdate(rotationCupPointObject[0], rotationCupPointObject[1]);
    }

    /// <summary>
    /// 指アニメーション　ティーショット
    /// </summary>
    private void ShotUpdate()
    {
        //クラブが3Dだから普通に取ったら 3Dの距離とっていることになる
        // X座標を超えた時点で進行方向が同じで、毎秒ずれる座標が関係なくなるので、X座標の差分で取る
        float distance = clubPointObject.transform.position.x - clubIcon.transform.position.x;

        //増減が大きすぎてクラブの進行方向はかわるので、鞭地点を超えたら
        if (clubIcon.transform.position.x >= clubPointObject.transform.position.x)
        {
            //ショットボタンを押した判定にして～
            impactButton.pushButton = true;

            //Update内の処理をショット後の処理に切り替える
            fingerEventUpdate = ShotEndUpdate;
        }
        else //振り終わってパターンが混ざるのはダメなので、指アニメーションを変更
        {
            //最大常用値から除算して、オーバーしたら指スケーリング開始
            if (distance / maxDistance <= 0.15f)
            {
                // For example, maxDistance 10 and a remaining gap of 1.5 give 0.15, so the finger
                // plays its one-shot pulse on every frame from there until the icon crosses the
                // impact line.
                nowFinger.GetComponent<ScaleBouncingAnimation>().StartAnimationOnes();
            }
        }
    }

    /// <summary>
    /// ティーショットを打ったので、Update内の処理を変更
    /// </summary>
    private void ShotEndUpdate()
    {
        // The idle shot button coming back marks the shot as finished. The counter-15 window that
        // NextButtonPush deferred is then shown, the impact press is released, and the start
        // routine runs if its table entry is true.
        if (IdleGuiManager.Instance.ShotButton.activeInHierarchy)
        {
            fingerEventUpdate = NullUpdate;
            NextEvent();
            impactButton.pushButton = false;
            if (eventOccurrenceNum[eventCount])
            {
                eventMove();
            }
        }

        // The finger is hidden on every frame in which the meet gauge is inactive.
        if (!meetGauge.gameObject.activeInHierarchy)
        {
            nowFinger.SetActive(false);
        }
    }

    /// <summary>
    /// 振り心地指揮者移動
    /// </summary>
    private void TrialUpdate()
    {
        // Installed only after the trial ball has locked. When it unlocks again the trial counts
        // as done: input waits through NextPushWait and the deferred counter-16 window is shown.
        if (!Singleton<StageFlowBase>.Instance.PlayerPlayer.ItemStatus_.TrialBallIsLock)
        {
            fingerEventUpdate = NullUpdate;
            StartCoroutine("NextPushWait");
            //次のイベントに進む
            NextEvent();
            if (eventOccurrenceNum[eventCount])
            {
                eventMove();
            }
        }
    }

    /// <summary>
    /// 指アニメーション 最後のショット
    /// </summary>
    private void LastShotUpdate()
    {
        //クラブが3Dだから普通に取ったら 3Dの距離とっていることになる
        // X座標を超えた時点で進行方向が同じで、毎秒ずれる座標が関係なくなるので、X座標の差分で取る
        float distance = clubPointObject.transform.position.x - clubIcon.transform.position.x;

        //増減が大きすぎてクラブの進行方向はかわるので、鞭地点を超えたら
        if (clubIcon.transform.position.x >= clubPointObject.transform.position.x)
        {
            //ショットボタンを押した判定にして～
            impactButton.pushButton = true;
            
            //Update内の処理をショット後の処理に切り替える
            fingerEventUpdate = LastShotEndUpdate;
        }
        else //振り終わってパターンが混ざるのはダメなので、指アニメーションを変更
        {
            //最大常用値から除算して、オーバーしたら指スケーリング開始
            if (distance / maxDistance <= 0.15f)
            {
                // Same approach as ShotUpdate, reusing the maxDistance taken at counter 15, and
                // handing over to LastShotEndUpdate.
                nowFinger.GetComponent<ScaleBouncingAnimation>().StartAnimationOnes();
            }
        }
    }

    /// <summary>
    /// 最後のショットを打ったので、Update内の処理を変更
    /// </summary>
    private void LastShotEndUpdate()
    {
        //試打クリアかどうかのフラグ
        if (IdleGuiManager.Instance.ShotButton.activeInHierarchy || tutorialInGameClearFlag)
        {
            // Finishes when the shot button returns or the in-game clear flag is set. Time is
            // frozen again and the counter-18 window is shown. NextPushWait counts frames, so its
            // wait still ends while time is stopped.
            fingerEventUpdate = NullUpdate;
            nextButtonMoveFlag = true;

            //一応時止める
            Time.timeScale = 0;
            //次のイベントに進む
            NextEvent();
            StartCoroutine("NextPushWait");

            impactButton.pushButton = false;
        }

        if (!meetGauge.gameObject.activeInHierarchy)
        {
            nowFinger.SetActive(false);
        }
    }

    /// <summary>
    /// NextButtonの大きさを一定時間ごとにかえる
    /// </summary>
    private void UpdateNextButton()
    {
        // Pulsing stops once the button or the filter is held, until NextPushWait or ItemMove sets
        // the flag again.
        if (!nowNextButton) return;
        if (!nextButtonMoveFlag) return;

        //ボタンを押しているときはアニメーションとしてストップ
        if (nowNextButton.ButtonDown || filterButton.ButtonDown)
        {
            nextButtonMoveFlag = false;
            return;
        }

        // scaleCounter sets the direction: at 0 the button grows from 1.0 to 1.2, and at 1 it
        // shrinks back. Lerp clamps the factor at 1 on the last frame of each half.
        Vector3 beforeScale = new Vector3(scaleBoundArray[(scaleCounter == 0 ? 1 : 0)], scaleBoundArray[(scaleCounter == 0 ? 1 : 0)], 1.0f);
        Vector3 nextScale = new Vector3(scaleBoundArray[scaleCounter], scaleBoundArray[scaleCounter], 1.0f);
        nextButtonTimer += nextButtonAnimationTime * (0.03333334f);
        nowNextButton.transform.localScale = Vector3.Lerp(beforeScale, nextScale, nextButtonTimer);

        //1フレーム分の動きが終わり、サイズのカウンター受け渡し+タイマーの初期化
        if (nextButtonTimer >= 1.0f) 
        {
            scaleCounter = (scaleCounter == 0 ? 1 : 0);
            nextButtonTimer = 0.0f;
        }
    }

    /// <summary>
    /// 指演出終了(スピン)
    /// </summary>
    private void SpinEnd()
    {
        //左右の修正
        Vector3 pos = spinPointObject[1].transform.position;
        // Centers the spin point at world x 0 and reports that to the gauge, so the gauge is left
        // centered rather than wherever the shuttle stopped.
        pos.x = 0;
        spinPointObject[1].transform.position = pos;

        //スプリングゲージ動かす
        Vector3 spinPos = guiCamera.WorldToScreenPoint(spinPointObject[1].transform.position);
        Singleton<SpinGaugeManager>.Instance.UpdateSpinGaugeTutorial(spinPos);

        //親を説明版から初期化
        nowFinger.transform.parent = typeB.type.transform;
        // Re-parents the finger to the arrow frame at its saved start, then closes the gauge.
        // Clearing the end delegate makes this run once.
        nowFinger.transform.position = typeB.fingerPos[fingerCount];

        spinCloseButton.onPush = true;
        fingerEventEnd = NullUpdate;
        spinTimer = 0;
        // Tells IdleGuiManager that the spin gauge was closed.
        IdleGuiManager.Instance.OnSpinEndButtonPressed();
    }

    /// <summary>
    /// 指演出終了(カメラ)
    /// </summary>
    private void CameraEnd()
    {
        //Cameraを動かす
        Vector3 screenPos = guiCamera.WorldToScreenPoint(cameraPointObject[3].transform.position);
        // Leaves the view at camera point 3, then returns the finger to its frame and start
        // position.
        cameraGui.ViewButtonPressed_Tutorial(screenPos);

        //親を説明版から初期化
        nowFinger.transform.parent = typeB.type.transform;
        nowFinger.transform.position = typeB.fingerPos[fingerCount];
        fingerEventEnd = NullUpdate;
        spinTimer = 0;
    }

    /// <summary>
    /// 指演出終了(ローテーション)
    /// </summary>
    private void RotationEnd()
    {
        // ResetPowerGauge holds the touch at cup point 1 each frame until the power rate equals
        // the first shot rate; FingerEvent_05 stops it.
        nowDefaultPos = rotationCupPointObject[1];
        fixingPowerRate = eventShotRate[0];
        StartCoroutine("ResetPowerGauge");

        fingerEventEnd = NullUpdate;
    }

    /// <summary>
    /// 指演出終了(アイテム)
    /// </summary>
    private void ItemEnd()
    {
        // Simulated tap on the use button when the item step ends.
        itemUseButton.onPush = true;
        fingerEventEnd = NullUpdate;
    }

    /// <summary>
    /// 指演出終了(ローテーション カップ寄りver.)
    /// </summary>
    private void CupRotationEnd()
    {
        // Holds the touch at cup point 2 until the power rate equals the second shot rate;
        // FingerEvent_07 stops this hold.
        nowDefaultPos = rotationCupPointObject[2];
        fixingPowerRate =  eventShotRate[1];
        StartCoroutine("ResetPowerGauge");
        fingerEventEnd = NullUpdate;
    }

    /// <summary>
    /// スピンとカメラの移動処理まとめ
    /// </summary>
    /// <param name="moveObj"></param>
    /// <param name="posObj"></param>
    /// <param name="RightAndLeftflag"></param>
    /// <returns></returns>
    private Vector3 LerpMoveUpdate(GameObject moveObj, GameObject[] posObj, bool RightAndLeftflag)
    {
        // spinTimer grows by tutorialMoveSpeed each frame and serves directly as the Lerp factor
        // from the current position, so the object closes in faster as the timer rises. At 0.6 the
        // target flips; with a speed of 0.02 that happens every 30 frames.
        spinTimer += tutorialMoveSpeed;
        //現在の物からターゲットの物へ移動
        moveObj.transform.position = Vector3.Lerp(moveObj.transform.position, nowPos, spinTimer);
        //奥行きの情報は必要ないので、XY座標だけで取る
        Vector3 screenPos = guiCamera.WorldToScreenPoint(moveObj.transform.position);

        //一定の時間を超えたら
        if (spinTimer >= 0.6f)
        {
            //重なるとダメなので離す
            if (RightAndLeftflag)
            {
                //左右移動
                if (posObj[0].transform.position.x == nowPos.x)
                {
                    // The target flips by comparing one coordinate with posObj[0], x for the spin
                    // shuttle and y for the camera. A match goes to posObj[1], and anything else
                    // goes to posObj[0].
                    nowPos = posObj[1].transform.position;
                }
                else
                {
                    nowPos = posObj[0].transform.position;
                }
            }
            else
            {
                //上下移動
                if (posObj[0].transform.position.y == nowPos.y)
                {
                    nowPos = posObj[1].transform.position;
                }
                else
                {
                    nowPos = posObj[0].transform.position;
                }
            }
            //タイマーの初期化
            spinTimer = 0;
        }
        // The returned screen point is taken after this frame's move and before any target flip.
        return screenPos;
    }

    /// <summary>
    /// ティーアニメーション回転 カップ
    /// </summary>
    /// <param name="centerRotationObj"></param>
    /// <param name="rotationObj"></param>
    private void RotationUpdate(GameObject centerRotationObj, GameObject rotationObj)
    {
        //カップを回す
        centerRotationObj.transform.Rotate(new Vector3(0, 0, 1), tutorialMoveSpeed + 1);
        //指の位置情報をスクリーン情報に変換して
        Vector3 pos = guiCamera.WorldToScreenPoint(rotationObj.transform.position);
        //ショットボタンにセットする
        shotAreaButton.UpdateOrbitTouch_Tutorial(pos);
    }

    /// <summary>
    /// 指アニメーション回転　パワーゲージ
    /// </summary>
    /// <param name="centerRotationObj"></param>
    /// <param name="rotationObj"></param>
    private void RotationUpdate(GameObject centerRotationObj, GameObject centerRotationObjSub, GameObject rotationObj, GameObject rotationObjSub,GameObject myObj)
    {
        // Turns the main center and feeds its orbit point to the shot area through the
        // two-argument overload. It then turns the second center by the same angle and moves
        // nowFinger onto the second orbit point.
        RotationUpdate(centerRotationObj, rotationObj);
        centerRotationObjSub.transform.Rotate(new Vector3(0, 0, 1), tutorialMoveSpeed + 1);
        nowFinger.transform.position = rotationObjSub.transform.position;
    }

    /// <summary>
    /// 説明ウィンドウのサブステップ内で説明できる演出の指の操作プロセスをひとまとめ
    /// </summary>
    private void InFingerEvent()
    {
        //前に出ているのを無効にして
        if (nowFinger)
        {
            // The counter advances only once a finger has already been shown, so the first call
            // uses 0. The second call gives 1, picks finger eventFingerNum[1] = 1, and runs
            // FingerEvent_01.
            nowFinger.SetActive(false);
            fingerCount += 1;
        }

        //キャストとして有効に
        nowFinger = typeB.finger[eventFingerNum[fingerCount]];
        nowFinger.SetActive(true);

        //指の画像をセット
        GetFingerEvent(fingerCount);

        //開始
        fingerEvent();

    }

    /// <summary>
    /// 演出コルーチン(スピン指移動)
    /// </summary>
    /// <returns></returns>
    private IEnumerator SpinMove()
    {
        yield return new WaitForSeconds(1.0f);
        // If NextButtonPush ended the step during the wait, fingerState is NUM and the update is
        // not installed.
        if (fingerState == FINGEREVENTTYPE.FINGER_SPIN)
        {
            fingerEventUpdate = SpinUpdate;
        }
        yield break;
    }

    /// <summary>
    /// 演出コルーチン(カメラ指移動)
    /// </summary>
    /// <returns></returns>
    private IEnumerator CameraMove()
    {
        yield return new WaitForSeconds(1.0f);
        if (fingerState == FINGEREVENTTYPE.FINGER_CAMERA)
        {
            fingerEventUpdate = CameraUpdate;
        }
        yield break;
    }

    /// <summary>
    /// 演出コルーチン(カップ回転指移動)
    /// </summary>
    /// <returns></returns>
    private IEnumerator RotationMove()
    {
        // No delay here: the power-gauge rotation is installed at once if the step is still
        // active.
        if (fingerState == FINGEREVENTTYPE.FINGER_ROTATION)
        {
            fingerEventUpdate = PowerGaugeUpdate;
        }
        yield break;
    }

    /// <summary>
    /// (カップ回転指移動用)指の位置情報から球を飛ばす威力を把握して、エリアボタンの位置決めを
    /// </summary>
    /// <returns></returns>
    private IEnumerator ResetPowerGauge()
    {
        // Runs every frame until the power rate equals fixingPowerRate exactly, or until it is
        // stopped by name.
        while (Singleton<DependencyProc>.Instance.afterPowerRate != fixingPowerRate)
        {
            Vector3 pos = guiCamera.WorldToScreenPoint(nowDefaultPos.transform.position);
            shotAreaButton.UpdateOrbitTouch_Tutorial(pos);
            yield return null;
        }
        yield break;
    }

    /// <summary>
    /// 演出コルーチン(アイテム指移動)
    /// </summary>
    /// <returns></returns>
    private IEnumerator ItemMove()
    {
        // Stopping NextPushWait first keeps it from unlocking input partway through. The scripted
        // timeline of waits, pulses, item window toggle, finger jump, item tap, next finger step
        // and unlock adds up to 3.5 seconds of scaled time.
        StopCoroutine("NextPushWait");
        nextButtonMoveFlag = false;
        pushWaitCountFlag = true;
        nextButtonFilterFlag = true;

        //指を移動させてから少し待つ
        yield return new WaitForSeconds(1.0f);
        //指をスケーリング
        nowFinger.GetComponent<ScaleBouncingAnimation>().StartAnimationOnes();

        //指のスケーリング後に
        yield return new WaitForSeconds(0.2f);
        //アイテムウィンドウを収納
        itemWindow.OnItemWindowShowHideButtonPressed();

        //0.3f待機してから
        yield return new WaitForSeconds(0.3f);
        //指を移動
        nowFinger.transform.position = nowPos;

        //1秒待機してから
        yield return new WaitForSeconds(1.0f);
        //指の動き
        nowFinger.GetComponent<ScaleBouncingAnimation>().StartAnimationOnes();

        //0.2f待機
        yield return new WaitForSeconds(0.2f);
        // Simulated tap on the chosen item button.
        nowItemButton.onPush = true;

        //0.3f待機して
        yield return new WaitForSeconds(0.3f);
        //指演出
        InFingerEvent();

        //0.5f待機して
        yield return new WaitForSeconds(0.5f);
        // Restores the buttons the item step hid, and unlocks input the same way NextPushWait
        // does.
        typeB.nextButton.gameObject.SetActive(true);
        typeB.skipButton.gameObject.SetActive(true);
        nextButtonTimer = 0;
        nowNextButton.transform.localScale = Vector3.one;
        nextButtonMoveFlag = true;
        pushWaitCountFlag = false;
        nextButtonFilterFlag = false;
        nowNextButton.gameObject.SetActive(true);
        yield break;
    }

    /// <summary>
    /// 演出コルーチン(指うごきアニメーション)
    /// </summary>
    /// <returns></returns>
    private IEnumerator WaitShot()
    {
        // Marks the impact button pushed after one second.
        yield return new WaitForSeconds(1.0f);
        impactButton.pushButton = true;
        yield break;
    }

    /// <summary>
    /// 演出コルーチン(試打要素使用時)
    /// </summary>
    /// <returns></returns>
    private IEnumerator WaitTrialShot()
    {
        // WaitWhile holds until TrialBallIsLock becomes true.
        yield return new WaitWhile(() => { return !Singleton<StageFlowBase>.Instance.PlayerPlayer.ItemStatus_.TrialBallIsLock; });
        fingerEventUpdate = TrialUpdate;

        yield break;
    }

    /// <summary>
    /// 演出コルーチン(最終ショット準備)
    /// </summary>
    /// <returns></returns>
    private IEnumerator WaitLastShot()
    {
        // After one second the use button is tapped and the next finger step starts. One second
        // later the shot is pressed, the finger pulses, and LastShotUpdate takes over.
        yield return new WaitForSeconds(1.0f);
        itemUseButton.onPush = true;
        InFingerEvent();
        yield return new WaitForSeconds(1.0f);
        shotButton.pushButton = true;
        nowFinger.GetComponent<ScaleBouncingAnimation>().StartAnimationOnes();
        fingerEventUpdate = LastShotUpdate;
        yield break;
    }

    /// <summary>
    /// 指のプログラム上消失時
    /// </summary>
    /// <returns></returns>
    private IEnumerator DeleteFinger()
    {
        // Hides the current finger after 0.7 seconds.
        yield return new WaitForSeconds(0.7f);
        nowFinger.SetActive(false);
        yield break;
    }

    /// <summary>
    /// 演出コルーチン(指移動アニメーション)
    /// </summary>
    private IEnumerator Putter_MovePowerGauge()
    {
        // After 0.7 seconds the drag point moves from putter point 0 toward 1, reaching the end
        // after one second of scaled time. Its screen position is fed to the shot area until the
        // initial velocity z is 1.3 or less.
        yield return new WaitForSeconds(0.7f);

        //演出時にかかる係数
        float rate = 0.0f;

        //演出共有する
        while (!(Singleton<DependencyProc>.Instance.afterInitialVelocity.z <= 1.3f))
        {
            nowDefaultPos.transform.position = Vector3.Lerp(putterPointObject[0].transform.position, putterPointObject[1].transform.position, rate);
            if (eventCount == 16)
            {
                nowFinger.transform.position = putterPointObject[3].transform.position;
            }
            Vector3 pos = guiCamera.WorldToScreenPoint(nowDefaultPos.transform.position);
            shotAreaButton.UpdateOrbitTouch_Tutorial(pos);
            rate += Time.deltaTime;

            yield return null;
        }
        yield break;
    }

    /// <summary>
    /// 次へボタンを押して画面を移動させるアニメーションが一秒間待つ処理
    /// </summary>
    /// <returns></returns>
    private IEnumerator NextPushWait()
    {

        // Counts frames rather than time: each frame adds about 1/30, so a wait time of 1 lasts 30
        // frames whatever the frame rate or timeScale.
        float i = 0;
        nextButtonTimer = 0f;
        nowNextButton.gameObject.SetActive(false);
        while (i < TutorialDirectionManager.Instance.nextButtonWaitTime)
        {
            i += 0.0333334f;
            yield return null;
        }
        // Resets scale and timer so the pulse restarts from rest, then clears both input locks and
        // shows the button.
        nowNextButton.transform.localScale = Vector3.one;
        nextButtonTimer = 0f;
        nextButtonMoveFlag = true;
        pushWaitCountFlag = false;
        nextButtonFilterFlag = false;
        nowNextButton.gameObject.SetActive(true);
        yield break;
    }

    /// <summary>
    /// 操作から呼び出されるイベント
    /// </summary>
    public void NextEvent()
    {
        // The old window is hidden, and the new one is chosen and its text loaded by the current
        // counter.
        filterButton.gameObject.SetActive(true);

        //今のをいったん消して、次に渡し
        nowType.type.SetActive(false);
        nowType = GetEventType(eventCount);
        //Textが変わる
        nowType.descriptionText.LoadText(eventCount);

        //次へボタン消す
        if (nowNextButton != nowType.nextButton)
        {
            // When the window kind changes, its next button starts hidden until NextPushWait or
            // ItemMove shows it; within the same kind the button keeps its state.
            nowType.nextButton.gameObject.SetActive(false);
        }

        //次へボタン渡し
        nowNextButton = nowType.nextButton;
        nowType.type.SetActive(true);
    }

    /// <summary>
    /// GUIカメラを取得して説明ウィンドウとボタンに設定する
    /// </summary>
    public void ImportCamera()
    {
        // Relies on a scene object named GUICamera. Only the current window's canvas and buttons,
        // plus the filter, receive it.
        Camera guiCamera = GameObject.Find("GUICamera").GetComponent<Camera>();
        nowType.canvas.GetComponent<Canvas>().worldCamera = guiCamera;
        nowType.nextButton.viewCamera = guiCamera;
        filterButton.viewCamera = guiCamera;
        nowType.skipButton.viewCamera = guiCamera;
    }
}
