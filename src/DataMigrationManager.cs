/*
 * Runs a multi-screen flow that moves save data between devices. Awake collects the seven screen
 * objects into allScreen, hooks up the yes and pencil buttons, and builds the guide URL from the
 * platform and the language. OnEnable hides every screen and picks the first one. If
 * DataMigrationNowFlag is set it opens the ID entry screen. If a migration is already in progress
 * it reloads the stored record. Otherwise it shows the start screen. Each action that calls
 * NCMBEventManager first shows buttonFilter; a coroutine then polls IsSyncConnecting every frame
 * and reads Game.MigrationParameter to choose the next screen or dialog.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;
using System.Collections.Generic;

//データ移行画面
public class DataMigrationManager : MonoBehaviour
{
    /// <summary>
    /// Suffixes appended to dataMigrationGuideURL in Awake, in the order platform, optional "-jp",
    /// then ".html".
    /// </summary>
    private const string pcText = "pc";
    private const string iosText = "ios";
    private const string gpText = "gp";
    private const string amazonText = "amazon";
    private const string htmlText = ".html";
    private const string jpLanguage = "_jp";
    private const string enLanguage = "_en";
    private const string jpLanguageFolder = "jp";
    private const string enLanguageFolder = "en";
    private const string jpLanguageHtml = "-jp";

    [SerializeField]
    private GameObject transObject = null;
    [SerializeField]
    private GameObject dataMigrationStartScreen;
    [SerializeField]
    private GameObject modelChangeStartScreen;
    [SerializeField]
    private GameObject modelChangeingScreen;
    [SerializeField]
    private GameObject modelChangeEndScreen;
    [SerializeField]
    private GameObject anotherModelStartScreen;
    [SerializeField]
    private GameObject DataMigrationErrorScreen;
    [SerializeField]
    private GameObject DataMigrationEndScreen;
    [SerializeField]
    private GameObject buttonFilter;

    [SerializeField]
    private Text idDisplay;
    [SerializeField]
    private Text passwordDisplay;
    [SerializeField]
    private InputField inputId;
    [SerializeField]
    private InputField inputPassword;
    GameObject nowScreen;
    private InputField[] inputArray;
    [SerializeField]
    private tk2dButton yesButton;
    [SerializeField]
    private tk2dButton[] pencilButton;
    [SerializeField]
    private ModeInfoDialog popUpDialog;

    /// <summary>
    /// Filled in a fixed order in Awake so that OnEnable can switch every screen off before
    /// choosing one.
    /// </summary>
    List<GameObject> allScreen = new List<GameObject>();
    private string id;
    private string password;
    /// <summary>
    /// Read once in Awake; on Android it chooses the "amazon" suffix instead of "gp" for the guide
    /// URL.
    /// </summary>
    private bool amazonFlag;

    /// <summary>
    /// Copied from the saved SystemData in Awake and again in each OnEnable, so it always matches
    /// the last save when the screen opens.
    /// </summary>
    [NonSerialized]
    public bool dataMigrationingFlag;
    /// <summary>
    /// The serialized value is the base; Awake appends to it once, so a base B on Android without
    /// the Amazon flag and in Japanese becomes B + "gp-jp.html".
    /// </summary>
    [SerializeField]
    private string dataMigrationGuideURL;

    // データ移行途中に画面を付ける用の確認フラグ
    [SerializeField]
    private bool DataMigrationNowFlag = false;

    [SerializeField]
    private AutoTextSetter textData00;

    // Use this for initialization
    void Awake()
    {
        // Must be read before the switch below, which uses it for the Android case.
        amazonFlag = Singleton<DebugManager>.Instance.DebugParams.amazonAppFlag;

        allScreen.Add(dataMigrationStartScreen);
        allScreen.Add(modelChangeStartScreen);
        allScreen.Add(modelChangeingScreen);
        allScreen.Add(modelChangeEndScreen);
        allScreen.Add(anotherModelStartScreen);
        allScreen.Add(DataMigrationErrorScreen);
        allScreen.Add(DataMigrationEndScreen);

        // Both the yes button and every pencil button report through tk2dButton events rather than
        // through the private methods below.
        yesButton.ButtonPressedEvent += YesButton;
        // Sized to the pencil buttons, but only slots 0 and 1 are filled, so pencil button i
        // focuses inputArray[i]; the code needs at least two pencil buttons.
        inputArray = new InputField[pencilButton.Length];
        for (int i = 0; i < pencilButton.Length; i++)
        {
            pencilButton[i].ButtonPressedEvent += WritingButton;
        }

        inputArray[0] = inputId;
        inputArray[1] = inputPassword;

        dataMigrationingFlag = Singleton<Game>.Instance.SystemData.DataMigrationingFlag;

        // Any platform other than iPhone or Android, including the editor, takes the "pc" guide.
        switch (Application.platform)
        {
            //IOS
            case RuntimePlatform.IPhonePlayer:
                // For example, iOS in English gives base + "ios.html".
                dataMigrationGuideURL += iosText;
                if (LanguageManager.Instance.inLanguage == SystemLanguage.Japanese)
                {
                    dataMigrationGuideURL += jpLanguageHtml;
                }
                dataMigrationGuideURL += htmlText;
                break;

            //GooglePlay
            case RuntimePlatform.Android:
                // Amazon and Google Play builds both report RuntimePlatform.Android, so the flag
                // from DebugManager tells them apart.
                dataMigrationGuideURL += amazonFlag ? amazonText : gpText;
                if (LanguageManager.Instance.inLanguage == SystemLanguage.Japanese)
                {
                    dataMigrationGuideURL += jpLanguageHtml;
                }
                dataMigrationGuideURL += htmlText;
                break;
            //PC
            default:
                dataMigrationGuideURL += pcText;
                if (LanguageManager.Instance.inLanguage == SystemLanguage.Japanese)
                {
                    dataMigrationGuideURL += jpLanguageHtml;
                }
                dataMigrationGuideURL += htmlText;
                break;
        }
    }

    private void OnEnable()
    {
        AdMobManager.instance.hideNormal();
        dataMigrationingFlag = Singleton<Game>.Instance.SystemData.DataMigrationingFlag;

        // Clears whatever was left visible from the last time the object was active; nowScreen
        // still points at that screen, and ScreenSetUp will switch it off again without harm.
        for (int i = 0; i < allScreen.Count; i++)
        {
            allScreen[i].SetActive(false);
        }

        // The serialized flag wins over the saved in-progress flag, so a screen placed for
        // mid-migration use opens straight on ID entry.
        if (DataMigrationNowFlag)
        {
            ScreenSetUp(anotherModelStartScreen);
        }
        else if (dataMigrationingFlag)
        {
            // Reloads the record stored under the saved ID and password. The two coroutines below
            // both wait for the same request to finish before acting.
            Singleton<NCMBEventManager>.Instance.GetMYDataMigrationData(Singleton<Game>.Instance.NiftyCloudData.DataMigrationId, Singleton<Game>.Instance.NiftyCloudData.DataMigrationPassword);
            // WaitStartUp shows modelChangeEndScreen if the reload reports FINISH, and otherwise
            // shows modelChangeingScreen.
            StartCoroutine("WaitStartUp", modelChangeingScreen);
            StartCoroutine("WaitDisplay");
        }
        else
        {
            ScreenSetUp(dataMigrationStartScreen);
        }
    }

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    //機種変更処置
    private void ModelChange()
    {
        Singleton<SoundManager>.Instance.PlaySE("Decide");
        ScreenSetUp(modelChangeStartScreen);
    }

    //機種変更スタート
    private void StartDataMigration()
    {
        Singleton<SoundManager>.Instance.PlaySE("Decide");
        // 全セーブされてるか
        if(Singleton<Game>.Instance.SystemData.FastSaveFlag == false)
        {
            // Stops before generating anything when FastSaveFlag is false, so no ID is created for
            // data that has not been fully saved.
            popUpDialog.OpenDialog_HELP(true, "data/data_non", null);
            return;
        }
        // Blocks further button presses while the request is pending; every path that continues
        // must switch it off again.
        buttonFilter.SetActive(true);
        // Must run before SendDataMigrationData, which uploads the id and password fields this
        // call sets.
        InitDataMigration();
        // On a failed upload the filter is lifted and the screen stays where it is; the
        // in-progress flag stays unset.
        if (!SendDataMigrationData())
        {
            buttonFilter.SetActive(false);
            return;
        }
        // Moves to modelChangeingScreen only after the sync ends, while WaitDisplay fills in the
        // ID and password texts.
        StartCoroutine("WaitGoModelChangeing", modelChangeingScreen);
        StartCoroutine("WaitDisplay");
    }

    //機種変更終了処理
    private void EndDataMigration()
    {
        Singleton<SoundManager>.Instance.PlaySE("Decide");
        buttonFilter.SetActive(true);
        // Fetches the record again to learn whether the other device has finished; WaitLogDisplay
        // reads the result.
        Singleton<NCMBEventManager>.Instance.GetMYDataMigrationData(Singleton<Game>.Instance.NiftyCloudData.DataMigrationId, Singleton<Game>.Instance.NiftyCloudData.DataMigrationPassword);
        StartCoroutine("WaitLogDisplay");
    }

    //タイトルに戻る
    private void GoTitle()
    {
        Singleton<SoundManager>.Instance.PlaySE("Decide");
        // For any MigrationParameter other than 2, the stored record is deleted before the local
        // data is reset.
        if (Singleton<Game>.Instance.MigrationParameter != 2)
        {
            Singleton<NCMBEventManager>.Instance.DeleteDataMigrationData(Singleton<Game>.Instance.NiftyCloudData.DataMigrationId);
        }
        // Waits for the delete to finish, then calls InitSave and loads the Title scene through
        // WaitGoTitle.
        StartCoroutine("WaitInitData");
    }

    //データ移行処置
    private void DataMigration()
    {
        Singleton<SoundManager>.Instance.PlaySE("Decide");
        ScreenSetUp(anotherModelStartScreen);
    }

    //引き継ぎIDとパスコードの決定を行う
    private void InputDecision()
    {
        Singleton<SoundManager>.Instance.PlaySE("Decide");
        // Uses the typed text as-is; WaitReceive then decides between the end screen and the error
        // screen.
        Singleton<NCMBEventManager>.Instance.GetDataMigrationData(inputId.text, inputPassword.text);
        buttonFilter.SetActive(true);
        StartCoroutine("WaitReceive");
    }

    //引き継ぎを終了する
    private void DataMigrationfinish()
    {
        Singleton<SoundManager>.Instance.PlaySE("Decide");
        CloseDataMigrationManager();
    }

    //引き継ぎIDとパスコード入力に戻る
    private void ReturnInput()
    {
        Singleton<SoundManager>.Instance.PlaySE("Decide");
        ScreenSetUp(anotherModelStartScreen);
    }

    //引き継ぎガイドを開く
    private void DataMigrationGuide()
    {
        Singleton<SoundManager>.Instance.PlaySE("Decide");
        Application.OpenURL(dataMigrationGuideURL);
    }

    //PCのエスケープキーを押すと戻る
    private void OnBackButtonPressed()
    {
        Singleton<SoundManager>.Instance.PlaySE("Cancel");
        CloseDataMigrationManager();
    }

    //引き継ぎIDとパスコードの入力の画面で引き継ぎIDとパスコードの入力に戻る
    private void OnBackButtonPressed_Select()
    {
        Singleton<SoundManager>.Instance.PlaySE("Cancel");
        ScreenSetUp(dataMigrationStartScreen);
    }

    //確認画面からのはい
    private void YesButton(tk2dButton source)
    {
        Singleton<SoundManager>.Instance.PlaySE("Decide");
        buttonFilter.SetActive(true);
        // Same delete rule as GoTitle: the record is removed unless MigrationParameter is 2.
        if (Singleton<Game>.Instance.MigrationParameter != 2)
        {
            Singleton<NCMBEventManager>.Instance.DeleteDataMigrationData(Singleton<Game>.Instance.NiftyCloudData.DataMigrationId);
        }
        Singleton<Game>.Instance.SystemData.DataMigrationingFlag = false;    // 機種変中のフラグを消しておく
        Singleton<Game>.Instance.Save();
        // Returns to modelChangeStartScreen once the delete finishes, so a new ID can be issued.
        StartCoroutine("WaitGoModelChangeing", modelChangeStartScreen);
    }

    //鉛筆ボタンが押された時に入力欄にフォーカスを当てる
    private void WritingButton(tk2dButton source)
    {
        Singleton<SoundManager>.Instance.PlaySE("Decide");
        // Matches the pressed button by reference, and the input field at the same index takes
        // focus.
        for (int i = 0; i < pencilButton.Length; i++)
        {
            if (pencilButton[i] == source)
            {
                inputArray[i].ActivateInputField();
            }
        }
    }

    //パスワードとIDを生成する
    private void InitDataMigration()
    {
        // Reseeds before each draw with a fixed value per role: 0 for the ID and 1 for the
        // password.
        SaveData.RandomSeedChange(0);
        id = SaveData.CreatePassword_Sub(6);
        SaveData.RandomSeedChange(1);
        
        password = SaveData.CreatePassword_Sub(4);
        // If the two strings come out equal, the password is redrawn once under seed 2, with no
        // further check.
        if (id == password)
        {
            SaveData.RandomSeedChange(2);
            password = SaveData.CreatePassword_Sub(4);
        }
        // Stored on Game so that IdAndPasswordDisplay can read the same values back later.
        Singleton<Game>.Instance.MigrationPassword = password;
        Singleton<Game>.Instance.MigrationId = id;
    }

    //情報をデータベースに送信して成功しているか確認し、成功していた場合はフラグを立てる
    private bool SendDataMigrationData()
    {
        // Returns the bool from SetDataMigrationData unchanged.
        bool success = Singleton<NCMBEventManager>.Instance.SetDataMigrationData(id, password);
        // Only a successful upload sets and saves the in-progress flag, which makes the next
        // OnEnable resume instead of restarting.
        if (success)
        {
            Singleton<Game>.Instance.SystemData.DataMigrationingFlag = true;    // 機種変中のフラグを立てる
            Singleton<Game>.Instance.Save();
        }
        return success;
    }

    //画面のセット
    private void ScreenSetUp(GameObject screen)
    {
        // nowScreen is null before the first call, so there is nothing to switch off then; the
        // screen passed in must not be null.
        if (nowScreen)
        {
            nowScreen.SetActive(false);
        }
        nowScreen = screen;
        nowScreen.SetActive(true);
    }

    //画面を閉じてモード選択に戻る
    private void CloseDataMigrationManager()
    {
        // Hides this manager and then shows transObject in its place.
        gameObject.SetActive(false);
        transObject.SetActive(true);
    }

    //IDとパスワードを表示する
    private void IdAndPasswordDisplay()
    {
        // Reads from Game rather than the local fields, so values loaded from a resumed migration
        // are shown too.
        id = Singleton<Game>.Instance.MigrationId;
        password = Singleton<Game>.Instance.MigrationPassword;

        idDisplay.text = id;
        passwordDisplay.text = password;
    }
    //タイトルに戻る
    IEnumerator WaitGoTitle()
    {
        // Loads the Title scene half a second after the fade out starts, calling FadeIn just
        // before the load.
        Singleton<Fade>.Instance.FadeOut();
        yield return new WaitForSeconds(0.5f);
        Singleton<Fade>.Instance.FadeIn();
        SceneManager.LoadScene("Title");
    }
    //同期が終わるのを待つ
    IEnumerator WaitGoModelChangeing(GameObject screen)
    {
        // Polls once per frame until NCMBEventManager reports no sync in progress; the code sets
        // no timeout.
        while (Singleton<NCMBEventManager>.Instance.IsSyncConnecting())
        {
            yield return null;
        }
        ScreenSetUp(screen);
        buttonFilter.SetActive(false);
    }
    //表示するまで待つ
    IEnumerator WaitDisplay()
    {
        // Waits on the same sync as the screen change so the texts show the values stored after
        // the request.
        while (Singleton<NCMBEventManager>.Instance.IsSyncConnecting())
        {
            yield return null;
        }
        IdAndPasswordDisplay();
    }
    //表示するまで待つ また処理をログ化する
    IEnumerator WaitLogDisplay()
    {
        while (Singleton<NCMBEventManager>.Instance.IsSyncConnecting())
        {
            yield return null;
        }
        buttonFilter.SetActive(false);
        // FINISH shows the end screen; any other result opens the confirmation dialog with the
        // absence message.
        if (Singleton<Game>.Instance.MigrationParameter == (int)NCMBEventManager.DATAMIGRATION_TYPE.FINISH)
        {
            ScreenSetUp(modelChangeEndScreen);
        }
        else
        {
            popUpDialog.OpenDialog_HELP(false, "data/Confirm_migration", "data/Absence_migration");
        }
    }

    //スタートアップで処理に応じて画面を変える
    IEnumerator WaitStartUp(GameObject screen)
    {
        while (Singleton<NCMBEventManager>.Instance.IsSyncConnecting())
        {
            yield return null;
        }
        buttonFilter.SetActive(false);
        // A resumed migration the other device has already completed goes straight to
        // modelChangeEndScreen.
        if(Singleton<Game>.Instance.MigrationParameter == (int)NCMBEventManager.DATAMIGRATION_TYPE.FINISH)
        {
            ScreenSetUp(modelChangeEndScreen);
        }
        else
        {
            ScreenSetUp(screen);
        }
    }

    //受け取りが出来たか確認して引き継ぎ終了画面に進む
    IEnumerator WaitReceive()
    {
        while (Singleton<NCMBEventManager>.Instance.IsSyncConnecting())
        {
            yield return null;
        }
        buttonFilter.SetActive(false);
        // FINISH means the data was received; every other result ends on DataMigrationErrorScreen.
        if (Singleton<Game>.Instance.MigrationParameter == (int)NCMBEventManager.DATAMIGRATION_TYPE.FINISH)
        {
            ScreenSetUp(DataMigrationEndScreen);
        }
        else
        {
            // エラーの場合はログを送信する
            if(Singleton<Game>.Instance.MigrationParameter == (int)NCMBEventManager.DATAMIGRATION_TYPE.DATA_NOT_GET_START)
            {
                // Only the DATA_NOT_GET_START result is sent back, tagged with the ID the user
                // typed.
                Singleton<NCMBEventManager>.Instance.SetDataMigrationParameter(inputId.text, (NCMBEventManager.DATAMIGRATION_TYPE)Singleton<Game>.Instance.MigrationParameter);
            }
            ScreenSetUp(DataMigrationErrorScreen);
        }
    }

    //初期化して終了
    IEnumerator WaitInitData()
    {
        // InitSave runs only after the delete started in GoTitle has finished.
        while (Singleton<NCMBEventManager>.Instance.IsSyncConnecting())
        {
            yield return null;
        }
        Singleton<Game>.Instance.InitSave();
        StartCoroutine("WaitGoTitle");
    }

}
