/*
 * Drives an in-game help menu: an index of buttons, three paged description screens for controls,
 * rules and items, sound toggles and three web pages. A touch on a numbered button goes through
 * ChangeIndexOrPagea, which stores a handler in the IndexPointer delegate and calls it. Handlers
 * that open a description store their page-turning method in MovePages for the next and previous
 * buttons. The section lives in helpSetTag, the page in sHelp.helpSetNum, and the shown list in
 * obj and screen, which SetIndex fills. OnEnable must run first, since it creates sHelp and shows
 * the index.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Collections.ObjectModel;

public class helpScreen : MonoBehaviour
{
    /// <summary>
    /// Signature shared by every per-button handler; the int is a button or page number, or a step
    /// of +1 or -1 when called through MovePages.
    /// </summary>
    private delegate void ifPoint(int No);
    /// <summary>
    /// Count of index buttons; SetIndex skips its text loop for the index, so this only sets num
    /// there. OnBackButtonPressed_Description declares a local of the same name that hides this
    /// constant.
    /// </summary>
    const int helpNum = 9;              //ヘルプの数 

    /// <summary>
    /// Seven controls pages: page 0 has its own layout, pages 1 to 6 share a second one, and
    /// ChangeControllerIndex wraps between 0 and 6.
    /// </summary>
    const int controlHelpNum = 7;       //取扱説明する数

    /// <summary>
    /// Rules and items share one page counter of this size: pages 0 to 5 are rules and 6 to 8 are
    /// items, which is why MaxNum on both screens shows this value.
    /// </summary>
    const int gameRulenum = 9;          //ゲームルールの数

    /// <summary>
    /// Item pages sit at the end of the shared counter, so gameRulenum - gameItemnum (6) is the
    /// first item page.
    /// </summary>
    const int gameItemnum = 3;          //ゲームアイテムの数

    public GameObject transitionOrigin; //戻る場所
    public GameObject m_HelpObj;        //ヘルプの座標場所

    public GameObject m_ControllerObj;  //取扱説明の座標場所
    public GameObject m_RuleObj;        //ルールの座標場所
    public GameObject m_ItemObj;        //アイテムの座標場所


    /// <summary>
    /// Path passed to FindChild; the slash makes it a path lookup, so for index i the holder is
    /// child sousa, then its child flame plus i.
    /// </summary>
    const string itemBotanNameIndex = "sousa/flame";
    const string ruleBotanNameIndex = "sousa/flame";
    const string controlBotanNameIndex = "sousa/flame";
    const string helpBotanNameIndex = "index";

    /// <summary>
    /// Button text names are this prefix plus the index padded to two digits, e.g. button_sousa_03.
    /// </summary>
    const string helpBotanName = "button_index_";      //ヘルプボタンの分割子
    const string controlBotanName = "button_sousa_";    //取扱説明ボタンの分割子
    const string ruleBotanName = "button_sousa_";       //ルールボタンの分割子
    const string itemBotanName = "button_sousa_";       //アイテムボタンの分割子

    public GameObject m_HelpScreen;         //ヘルプ画面

    public GameObject m_ControllerScreen;   //取扱説明操作場所

    public GameObject m_RuleScreen;         //ゲームルール操作場所



    public GameObject m_HelpDescriptionScreen;      //ヘルプの解説画面 不要

    public GameObject m_ItemScreen;                //アイテムのオブジェクト

    /// <summary>
    /// Description canvases are found by this prefix plus a two-digit number; controls use 00 for
    /// page 0 and 01 for every later page.
    /// </summary>
    const string helpDescriptionName = "Canvas_Sousa_";         //説明画面

    const string controllerDescriptionName = "Canvas_Sousa_";   //取扱説明画面

    /// <summary>
    /// The rule and item screens each hold one canvas named with this prefix and 00, reused for
    /// every page.
    /// </summary>
    const string ruleDescriptionName = "Canvas_Rule_";          //ゲームルールの解説画面

    public GameObject m_ControllerDescriptionScreen;    //取扱説明解説場所

    public GameObject m_RuleDescriptionScreen;          //ゲームルールの解説

    public GameObject m_ItemDescriptionScreen;          //アイテムの解説

    const string ItemDescriptionName = "Canvas_Rule_";  //アイテム解説の分割子

    const string textObjct = "TextExplanation";         //場所解説の共通部分

    const string parentTextObjct = "Explanation";       //説明文(Title以外)の共通名前

    const string titleName = "Title";                   //説明文のタイトル

    const string titleTextName = "TextTitle";           //テキスト

    /// <summary>
    /// Sprite names are the prefix plus a two-digit page, e.g. help_sousa_04; some pages add the
    /// _en or _jp suffix below.
    /// </summary>
    const string controllerPngName = "help_sousa_";     //取扱説明の読み込む画像その分割子

    const string rulePngName = "help_rule_";            //ゲームルールの読み込む画像の分割子

    const string itemPngName = "help_item_";            //アイテムの読み込む画像の分割子

    /// <summary>
    /// Text assets are loaded from Text/&lt;language folder&gt;/help/ as this prefix plus a
    /// two-digit number.
    /// </summary>
    const string controllerText = "Help_sousa_";        //取扱説明の文章の分割子         

    const string ruleText = "Help_rule_";               //ゲールルールの文章の分割子

    const string itemText = "Help_item_";               //アイテムの文章の分割子

    /// <summary>
    /// One title sequence covers all sections: controls use 00 to 06, rules 07 to 12 and items 13
    /// to 15.
    /// </summary>
    const string controllerTitleText = "Help_title_";   //取扱説明のタイトル


    /// <summary>
    /// Platform parts appended to each base URL in OnEnable, before the language part and .html.
    /// </summary>
    const string pcText = "pc";                   //PC

    const string iosText = "ios";                 //ios

    const string gpText = "gp";                   //GooglePlay

    const string amazonText = "amazon";           //Amazon

    const string htmlText = ".html";              //HTMLの共通ファイル

    const string jpLanguage = "_jp";              //日本語

    const string enLanguage = "_en";              //英語

    /// <summary>
    /// The folder is jp only when LanguageManager reports Japanese; every other language reads from
    /// en.
    /// </summary>
    const string jpLanguageFolder = "jp";         //日本語フォルダ名

    const string enLanguageFolder = "en";         //英語フォルダ名

    /// <summary>
    /// Added only for Japanese, between the platform part and .html.
    /// </summary>
    const string jpLanguageHtml = "-jp";          //日本語のHTML
    /// <summary>
    /// Layout choice in DisplayControllerIndex: page 0 maps to C_WINDOW_1P, and any later page is
    /// collapsed to 1, which maps to C_WINDOW_2P_7P.
    /// </summary>
    enum CONTROLLERWINDOW
    {
        C_WINDOW_1P,
        C_WINDOW_2P_7P,
    }
    enum CONTROLLERWINDOW_SYSTEMANDITEM
    {
        C_WINDOW_1P_6P= 0,
        C_WINDOW_7P_9P = 6,
    }
    /// <summary>
    /// Section of the help menu. ChangeIndex sets INDEX_HELP + No + 1, so index button 4 yields
    /// INDEX_CONTROLHELP (5) and button 5 yields INDEX_GAMERUEHL (6); these values must stay in
    /// step with that sum.
    /// </summary>
    enum HELPSTATUS
    {
        INDEX_HELP = 0,
        INDEX_CONTROLHELP = 5,
        INDEX_GAMERUEHL = 6,
        INDEX_ITEM = 7,
    }

    /// <summary>
    /// Element 0 is the on sprite and element 1 the off sprite; the icon shows flag ? 0 : 1.
    /// </summary>
    readonly ReadOnlyCollection<string> bgmButtonName = Array.AsReadOnly(new[] { "button_bgm_on", "button_bgm_off" });  //BGMの使い損ないボタンの名前

    readonly ReadOnlyCollection<string> seButtonName = Array.AsReadOnly(new[] { "button_se_on", "button_se_off" });     //SEの使い損ないボタンの名前

    public MainMenuManager m_MenuManager;       //変数

    public tk2dSprite BGMIcon;                  //変数

    public tk2dSprite SEIcon;                   //変数

    /// <summary>
    /// Awake copies either these or the Japanese icons into bgmIcon and seIcon, and only those
    /// copies are updated afterwards.
    /// </summary>
    public tk2dSprite EnglishBGMIcon;           //言語指定によってBGMの音を変える

    public tk2dSprite EnglishSEIcon;            //言語指定によってSEの音を変える

    public GameObject m_InheritingDataScreen;   //引継ぎ画面

    /// <summary>
    /// Base addresses; OnEnable appends the platform part, an optional language part and .html to
    /// build the texts that WWWIndex opens.
    /// </summary>
    public string termsOfServiceURL;            //利用規約

    public string privacyPolicyURL;             //プライバシーポリシー

    public string NsctaURL;                     //NISCT

    public bool gameFlag;                       //ゲーム画面の表示フラグ

    /// <summary>
    /// Current section; SetIndex reads this field rather than its argument, so it must be set
    /// before each call.
    /// </summary>
    HELPSTATUS helpSetTag = HELPSTATUS.INDEX_HELP;  //設定指定フラグ

    /// <summary>
    /// Created anew on each OnEnable; holds the list button texts and the current page number that
    /// every paging method steps from.
    /// </summary>
    SelectHelp sHelp;

    /// <summary>
    /// obj and screen are the holder and screen last shown by SetIndex; DeleteIndex and
    /// OnBackButtonPressed_Index hide exactly these two.
    /// </summary>
    private GameObject obj;                     //オブジェクトの保存用変数

    private GameObject screen;                  //ヘルプの画面を操作するオブジェクト

    private tk2dSprite bgmIcon;                 //bgmの画面表示

    private tk2dSprite seIcon;                  //seの画面表示

    /// <summary>
    /// Handler chosen by ChangeIndexOrPagea; the rule and item pagers also reassign it when they
    /// cross between the two sections.
    /// </summary>
    private ifPoint IndexPointer;               //指す場所のスクリプト内の情報

    private ifPoint HelpPointer;

    /// <summary>
    /// Set by MoveControllerIndex, MoveRuleIndex or MoveItemIndex; it is null until one of them has
    /// run, so the page buttons need a description to be open.
    /// </summary>
    private ifPoint MovePages;                  //ページ移動のスクリプト内の情報

    private bool seFlag;                        //SE管理

    private bool bgmFlag;                       //BGM管理

    /// <summary>
    /// Read once in Awake; on Android it selects the amazon URL part instead of gp.
    /// </summary>
    bool amazonFlag;                            //Amazon

    string termsOfServiceText;                  //利用規約用の文章

    string privacyPolicyText;                   //プライバシーポリシー用の文章

    string NsctaText;                           //NISCT用の文章

    //初期化
    void Awake()
    {
        amazonFlag = Singleton<DebugManager>.Instance.DebugParams.amazonAppFlag;
        // The icon pair is fixed here, so a language change after Awake leaves the toggles on the
        // pair chosen at start.
        bgmIcon = (LanguageManager.Instance.inLanguage == SystemLanguage.Japanese) ? BGMIcon : EnglishBGMIcon;
        seIcon = (LanguageManager.Instance.inLanguage == SystemLanguage.Japanese) ? SEIcon : EnglishSEIcon;
    }

    void OnEnable()
    {
        //操作用変数の初期化
        sHelp = new SelectHelp();
        //今の状態をヘルプ画面に
        helpSetTag = HELPSTATUS.INDEX_HELP;
        //ヘルプ画面の表示
        SetIndex(helpSetTag, ref sHelp.buttonObject);
        //フラグ読み込み
        bgmFlag = Singleton<Game>.Instance.BGMFlag;
        seFlag = Singleton<Game>.Instance.SEFlag;

        // Shows the saved flag state: true picks element 0, false picks element 1.
        bgmIcon.SetSprite(bgmButtonName[(bgmFlag) ? 0 : 1]);
        seIcon.SetSprite(seButtonName[(seFlag) ? 0 : 1]);
        // Each URL becomes base + platform + (-jp for Japanese only) + .html; e.g. on iOS in
        // Japanese the terms text is termsOfServiceURL followed by ios-jp.html. Any platform other
        // than iOS and Android, the editor included, takes the pc part.
        switch (Application.platform)
        {
            case RuntimePlatform.IPhonePlayer:
                termsOfServiceText = termsOfServiceURL + iosText;
                privacyPolicyText = privacyPolicyURL + iosText;
                NsctaText = NsctaURL + iosText;
                if (LanguageManager.Instance.inLanguage == SystemLanguage.Japanese)
                {
                    termsOfServiceText += jpLanguageHtml;
                    privacyPolicyText += jpLanguageHtml;
                    NsctaText += jpLanguageHtml;
                }
                termsOfServiceText += htmlText;
                privacyPolicyText += htmlText;
                NsctaText += htmlText;
                break;
            case RuntimePlatform.Android:
                // Amazon builds use the amazon part, other Android builds the gp part.
                termsOfServiceText = (!amazonFlag) ? termsOfServiceURL + gpText : termsOfServiceURL + amazonText;
                privacyPolicyText = (!amazonFlag) ? privacyPolicyURL + gpText : privacyPolicyURL + amazonText;
                NsctaText = (!amazonFlag) ? NsctaURL + gpText : NsctaURL + amazonText;
                if (LanguageManager.Instance.inLanguage == SystemLanguage.Japanese)
                {
                    termsOfServiceText += jpLanguageHtml;
                    privacyPolicyText += jpLanguageHtml;
                    NsctaText += jpLanguageHtml;
                }
                termsOfServiceText += htmlText;
                privacyPolicyText += htmlText;
                NsctaText += htmlText;
                break;
            default:
                termsOfServiceText = termsOfServiceURL + pcText;
                privacyPolicyText = privacyPolicyURL + pcText;
                NsctaText = NsctaURL + pcText;
                if (LanguageManager.Instance.inLanguage == SystemLanguage.Japanese)
                {
                    termsOfServiceText += jpLanguageHtml;
                    privacyPolicyText += jpLanguageHtml;
                    NsctaText += jpLanguageHtml;
                }
                termsOfServiceText += htmlText;
                privacyPolicyText += htmlText;
                NsctaText += htmlText;
                break;
        }
    }

    void OnDisable()
    {

    }

    #region Description
    //解説画面を終了するとき
    public void Close()
    {
    }

    //指す場所
    public void TouchHelp0()
    {
        // Each TouchHelpN passes a fixed number; that number means an index entry, a list entry or
        // a page depending on helpSetTag.
        ChangeIndexOrPagea(0);
    }

    //指す場所
    public void TouchHelp1()
    {
        ChangeIndexOrPagea(1);
    }

    //指す場所
    public void TouchHelp2()
    {
        ChangeIndexOrPagea(2);
    }

    //指す場所
    public void TouchHelp3()
    {
        ChangeIndexOrPagea(3);
    }

    //指す場所
    public void TouchHelp4()
    {
        ChangeIndexOrPagea(4);
    }

    //指す場所
    public void TouchHelp5()
    {
        ChangeIndexOrPagea(5);
    }

    //指す場所
    public void TouchHelp6()
    {
        ChangeIndexOrPagea(6);
    }

    //指す場所
    public void TouchHelp7()
    {
        ChangeIndexOrPagea(7);
    }

    //指す場所
    public void TouchHelp8()
    {
        ChangeIndexOrPagea(8);
    }

    //もどるボタンを押した時
    public void OnBackButtonPressed()
    {
        Singleton<SoundManager>.Instance.PlaySE("Cancel");

        // With a menu manager, closing is left to its CloseHelp coroutine, started by name;
        // without one, this screen hides itself and reactivates transitionOrigin.
        if (m_MenuManager)
        {
            m_MenuManager.StartCoroutine("CloseHelp");
        }
        else
        {
            transitionOrigin.SetActive(true);
            gameObject.SetActive(false);
        }
    }

    //もどるボタンを押した時
    public void OnBackButtonPressed_Index()
    {
        Singleton<SoundManager>.Instance.PlaySE("Cancel");
        //操作場所とゲームルール表示を危うく
        screen.SetActive(false);
        // Hides the list shown by the last SetIndex before switching back to the index.
        obj.SetActive(false);
        //インデックス指定
        helpSetTag = HELPSTATUS.INDEX_HELP;
        SetIndex(helpSetTag,ref sHelp.buttonObject);
    }

    //もどるボタンを押した時
    public void OnBackButtonPressed_Description()
    {
        Singleton<SoundManager>.Instance.PlaySE("Cancel");//効果音再生

        String addTextName = null;
        // This local hides the helpNum constant; it holds the number of the description canvas to
        // hide.
        int helpNum = 0;

        // Each case hides the canvas opened for the current section; afterwards SetIndex re-shows
        // that section's list under the same helpSetTag.
        switch (helpSetTag)
        {
            case HELPSTATUS.INDEX_HELP:
                //ヘルプボタンの時
                addTextName = helpDescriptionName;
                // In the index state the canvas number is the pressed button itself, looked up
                // under the controls screen; the existence check makes a missing canvas harmless.
                if (m_ControllerDescriptionScreen.transform.FindChild(addTextName + string.Format("{0, 0}", sHelp.helpSetNum).PadLeft(2, '0')))
                    m_ControllerDescriptionScreen.transform.FindChild(addTextName + string.Format("{0, 0}", sHelp.helpSetNum).PadLeft(2, '0')).gameObject.SetActive(false);
                m_ControllerDescriptionScreen.SetActive(false);
                break;
            case HELPSTATUS.INDEX_CONTROLHELP:
                //取扱説明ボタンの時
                helpNum = sHelp.helpSetNum;
                addTextName = controllerDescriptionName;
                // Controls pages 1 to 6 share canvas 01, so any page above 0 is collapsed to 1, as
                // in DeleteControllerIndex.
                if (helpNum > 0)
                    helpNum = 1;

                //基本ボタンの取扱説明ボタン
                if (m_ControllerDescriptionScreen.transform.FindChild(addTextName + string.Format("{0, 0}", helpNum).PadLeft(2, '0')))
                    m_ControllerDescriptionScreen.transform.FindChild(addTextName + string.Format("{0, 0}", helpNum).PadLeft(2, '0')).gameObject.SetActive(false);
                m_ControllerDescriptionScreen.SetActive(false);
                break;
            // Rule paging can move into item pages while helpSetTag stays INDEX_GAMERUEHL, so this
            // case hides the item screen as well as the rule screen.
            case HELPSTATUS.INDEX_GAMERUEHL:
                helpNum = 0;
                addTextName = ruleDescriptionName;
                //基本ボタンのゲーム説明ボタン
                if (m_RuleDescriptionScreen.transform.FindChild(addTextName + string.Format("{0, 0}", helpNum).PadLeft(2, '0')))
                    m_RuleDescriptionScreen.transform.FindChild(addTextName + string.Format("{0, 0}", helpNum).PadLeft(2, '0')).gameObject.SetActive(false);
                //基本ボタンのアイテム解説ボタン
                m_ItemDescriptionScreen.SetActive(false);
                m_RuleDescriptionScreen.SetActive(false);
                break;
            // Rule and item canvases are always number 00, whatever page is shown.
            case HELPSTATUS.INDEX_ITEM:
                helpNum = 0;
                addTextName = ItemDescriptionName;
                //基本ボタンのアイテム解説ボタン
                if (m_ItemDescriptionScreen.transform.FindChild(addTextName + string.Format("{0, 0}", helpNum).PadLeft(2, '0')))
                    m_ItemDescriptionScreen.transform.FindChild(addTextName + string.Format("{0, 0}", helpNum).PadLeft(2, '0')).gameObject.SetActive(false);
                m_ItemDescriptionScreen.SetActive(false);
                break;
            default:
                break;
        }
        //メイン画面にもどるときにボタンがあればそこに移動する
        SetIndex(helpSetTag, ref sHelp.buttonObject);
    }

    //解説画面のめくる
    void OnPageChangeNextButtonPressed()
    {
        Singleton<SoundManager>.Instance.PlaySE("Decide");
        // MovePages receives a step, not a page: +1 for next, -1 for previous.
        MovePages(1);
    }

    //解説画面の戻る
    void OnPageChangePreviousButtonPressed()
    {
        Singleton<SoundManager>.Instance.PlaySE("Decide");
        MovePages(-1);
    }

    /// <summary>
    ///更新用
    /// </summary>
    void SetIndex(HELPSTATUS statu, ref List<UnityEngine.UI.Text> list)
    {
        // The caller's list is emptied first, so it only ever holds the texts of the section being
        // shown.
        list.Clear();
        int num = 0;
        int textNum = 0;
        String text = null, addIndex = null, objName = null;
        // Per section this picks the holder and screen to show, the button count, the name parts,
        // and textNum, the number of the first Help_select text.
        switch (helpSetTag)
        {
            case HELPSTATUS.INDEX_HELP:
                obj = m_HelpObj;
                // No text is loaded for the index, so num only matters for the other sections.
                num = helpNum;
                addIndex = helpBotanNameIndex;
                objName = helpBotanName;
                screen = m_HelpScreen;
                textNum = 0;
                break;
            case HELPSTATUS.INDEX_CONTROLHELP:
                obj = m_ControllerObj;
                num = controlHelpNum;
                addIndex = controlBotanNameIndex;
                objName = controlBotanName;
                screen = m_ControllerScreen;
                textNum = 6;
                break;
            case HELPSTATUS.INDEX_GAMERUEHL:
                obj = m_RuleObj;
                num = gameRulenum;
                addIndex = ruleBotanNameIndex;
                objName = ruleBotanName;
                screen = m_RuleScreen;
                textNum = 13;
                break;
            case HELPSTATUS.INDEX_ITEM:
                obj = m_ItemObj;
                num = gameItemnum;
                addIndex = itemBotanNameIndex;
                objName = itemBotanName;
                screen = m_ItemScreen;
                textNum = 25;
                break;
            default:
                break;
        }
        // A helpSetTag outside the four cases keeps obj and screen from the previous call.
        screen.SetActive(true);
        obj.SetActive(true);
        //ヘルプ以外の時
        if (helpSetTag != HELPSTATUS.INDEX_HELP)
            for (int i = 0; i < num; i++)
            {
                // Button i is found at addIndex + i, then objName + two-digit i; e.g. i = 2 in the
                // controls list is sousa/flame2, then button_sousa_02. Index buttons keep their
                // authored text.
                list.Add(obj.transform.FindChild(addIndex + i.ToString()).transform.FindChild(objName + string.Format("{0, 0}", i).PadLeft(2, '0')).GetComponent<UnityEngine.UI.Text>());
                String language = null;
                if (LanguageManager.Instance.inLanguage != SystemLanguage.Japanese)
                    language = enLanguageFolder;
                else
                    language = jpLanguageFolder;
                // The text number is i + textNum: controls read Help_select_06 to 12, rules 13 to
                // 21 and items 25 to 27. A missing asset leaves loadText null, and the next line
                // then throws.
                var loadText = Resources.Load("Text/" + language + "/help/Help_select_" + string.Format("{0, 0}", (i + textNum)).PadLeft(2, '0')) as TextAsset;
                list[i].text = loadText.text;
            }
    }

    /// <summary>
    /// ボタンを押したときの分岐
    /// </summary>
    void ChangeIndexOrPagea(int No)
    {
        Singleton<SoundManager>.Instance.PlaySE("Decide");
        //それぞれのボタンに飛ぶ前に、インデックス登録される
        int num = 6;
        //ヘルプ以外の時は指す場所変更
        if (helpSetTag != HELPSTATUS.INDEX_HELP)
        {
            //取扱説明画面にいるとき
            if (helpSetTag == HELPSTATUS.INDEX_CONTROLHELP)
            {
                IndexPointer = MoveControllerIndex;
            }

            //自分の居る場所を確定しておく
            if (helpSetTag == HELPSTATUS.INDEX_GAMERUEHL)
            {
                // 6 is the first item page (gameRulenum - gameItemnum): lower numbers from the
                // rule list open rule pages, higher ones open item pages.
                if (num > No)
                    IndexPointer = MoveRuleIndex;
                else
                    IndexPointer = MoveItemIndex;
            }
        }
        //ヘルプ画面の時の分岐
        else
        {
            //取扱説明表示え
            if (No < 6 && No > 3)
            {
                // Index buttons 4 and 5 open the controls and rule lists.
                IndexPointer = ChangeIndex;
            }
            //メニュー画面に行く
            else
            {
                // Every other index button is an action or a link, split further by MoveHelpIndex.
                IndexPointer = MoveHelpIndex;
            }
        }
        // The pressed number becomes the current page before the handler runs, since the pagers
        // step from sHelp.helpSetNum.
        sHelp.helpSetNum = No;
        IndexPointer(No);
    }

    /// <summary>
    /// 場合分け
    /// </summary>
    void ChangeIndex(int No)
    {
        //それぞれの当たり判定の取る
        DeleteIndex();
        // Button 4 gives 0 + 4 + 1 = 5 (INDEX_CONTROLHELP) and button 5 gives 6 (INDEX_GAMERUEHL).
        helpSetTag = HELPSTATUS.INDEX_HELP + No + 1;
        SetIndex(helpSetTag, ref sHelp.buttonObject);
    }

    //使用ページを削除する
    void DeleteIndex()
    {
        //操作場所とゲームルール表示を危うく
        screen.SetActive(false);
        // Hides the holder and screen stored by the last SetIndex; the texts collected in sHelp
        // are left as they are.
        obj.SetActive(false);
    }
    //最大数設定
    void MaxNum(GameObject gObj,int num)
    {
        // Both counters live under CurrentPageNumber/PageCanvas on the given description screen;
        // MaxNum writes the total and NowNum the 1-based current page.
        gObj.transform.FindChild("CurrentPageNumber").transform.FindChild("PageCanvas").transform.FindChild("MaxNum").GetComponent<UnityNumberCounter>().SetNum(num);
    }
    //現在数設定
    void NowNum(GameObject gObj, int num)
    {
        gObj.transform.FindChild("CurrentPageNumber").transform.FindChild("PageCanvas").transform.FindChild("Num").GetComponent<UnityNumberCounter>().SetNum(num);
    }

    /// <summary>
    /// 解説画面の場合分け
    /// </summary>
    /// <param name="No"></param>
    void MoveHelpIndex(int No)
    {
        //その他ボタンを押したとき
        if (No < 4)
            HelpPointer = OtherIndex;
        //リンクボタンを押したとき
        else
            HelpPointer = WWWIndex;
        // From ChangeIndexOrPagea only 0 to 3 and 6 to 8 arrive here, because 4 and 5 go to
        // ChangeIndex; numbers below 4 are settings actions, the rest are links.
        HelpPointer(No);
    }

    /// <summary>
    /// その他
    /// </summary>
    /// <param name="No"></param>
    void OtherIndex(int No)
    {
        // The button number is cast directly to SelectHelp.HELPTAG, so those enum values must
        // match the index button order; a number without a case does nothing.
        switch ((SelectHelp.HELPTAG)No)
        {
            case SelectHelp.HELPTAG.TUTORIAL:
            {
                Singleton<TutorialDirectionManager>.Instance.GoToTutorial();
                break;
            }
            case SelectHelp.HELPTAG.BGM:
            {
                //　BGMフラグを活性化(反対の値にする)、BGMのアイコンの変換
                bgmFlag = !bgmFlag;
                // The new flag is stored in Game, shown on the icon and saved at once; the SE case
                // below works the same way.
                Singleton<Game>.Instance.BGMFlag = bgmFlag;
                bgmIcon.SetSprite(bgmButtonName[(bgmFlag) ? 0 : 1]);
                Singleton<Game>.Instance.Save();
                break;
            }
            case SelectHelp.HELPTAG.SE:
            {
                //　SEフラグを活性化(反対の値にする)、SEのアイコンの変換
                seFlag = !seFlag;
                Singleton<Game>.Instance.SEFlag = seFlag;
                seIcon.SetSprite(seButtonName[(seFlag) ? 0 : 1]);
                Singleton<Game>.Instance.Save();
                break;
            }

            case SelectHelp.HELPTAG.INHERITING:
            {
                // Without a reachable network, error window 0 opens and the screen stays as it is.
                if (!Singleton<NCMBEventManager>.Instance.ReachableNetwork())
                {
                    Singleton<NCMBEventManager>.Instance.OpenErrorWindow(0, null);
                    return;
                }
                // 引継ぎ画面に遷移
                gameObject.SetActive(false);
                // This screen deactivates itself before the transfer screen is shown; OnEnable
                // rebuilds its state when it is shown again.
                m_InheritingDataScreen.SetActive(true);
                break;
            }
        }
    }

    /// <summary>
    /// URL開くボタン
    /// </summary>
    /// <param name="No"></param>
    void WWWIndex(int No)
    {
        // The network is checked before any link; without it, error window 4 opens and nothing is
        // opened.
        if (!Singleton<NCMBEventManager>.Instance.ReachableNetwork())
        {
            Singleton<NCMBEventManager>.Instance.OpenErrorWindow(4, null);
            return;
        }

        // Opens the address built in OnEnable; a number with no case is ignored.
        switch ((SelectHelp.HELPTAG)No)
        {
            case SelectHelp.HELPTAG.TERMS_OF_SERVICE:
            {
                Application.OpenURL(termsOfServiceText);
                break;
            }
            case SelectHelp.HELPTAG.PRIVACY_POLICY:
            {
                Application.OpenURL(privacyPolicyText);
                break;
            }
            case SelectHelp.HELPTAG.NSCTA:
            {
                Application.OpenURL(NsctaText);
                break;
            }
            default:
            {
                break;
            }
        }
    }

    #endregion

    #region ControllerIndex

    /// <summary>
    /// 指す
    /// </summary>
    /// <param name="No"></param>
    void MoveControllerIndex(int No)
    {
        // From here the page buttons step through controls pages; the total shows 7, and the list
        // is hidden before the page is drawn.
        MovePages = ChangeControllerIndex;
        MaxNum(m_ControllerDescriptionScreen,controlHelpNum);
        DeleteIndex();
        DisplayControllerIndex(No);
    }

    /// <summary>
    /// ページをめくる、一番下か一番上になると出来ない
    /// </summary>
    /// <param name="No"></param>
    void ChangeControllerIndex(int No)
    {
        // The current canvas is hidden first, while the old page number still names it.
        DeleteControllerIndex(sHelp.helpSetNum);
        // Wraps at both ends: page 6 + 1 goes to 0, and page 0 - 1 goes to 6.
        if (sHelp.helpSetNum + No > controlHelpNum - 1)
        {
            sHelp.helpSetNum = 0;
        }
        else if (sHelp.helpSetNum + No < 0)
        {
            sHelp.helpSetNum = controlHelpNum - 1;
        }
        else
            sHelp.helpSetNum += No;
        DisplayControllerIndex(sHelp.helpSetNum);
    }
    #region　表示切替

    /// <summary>
    /// 現在表示してるものを削除
    /// </summary>
    /// <param name="No"></param>
    void DeleteControllerIndex(int No)
    {
        int num = No;
        string name = controllerDescriptionName;
        // Hides the whole screen as well; DisplayControllerIndex turns it back on.
        m_ControllerDescriptionScreen.SetActive(false);
        if (num > 0)
            num = 1;
        m_ControllerDescriptionScreen.transform.FindChild(name + string.Format("{0, 0}", num).PadLeft(2, '0')).gameObject.SetActive(false);
    }
    /// <summary>
    /// 選択したものを表示
    /// </summary>
    /// <param name="No"></param>
    void DisplayControllerIndex(int No)
    {
        int num = No;
        // The counter is 1-based, so page 0 shows 1.
        NowNum(m_ControllerDescriptionScreen, num + 1);
        string name = controllerDescriptionName;
        m_ControllerDescriptionScreen.SetActive(true);
        // Collapses pages 1 to 6 to 1, which selects the shared layout canvas 01.
        if (num > 0)
            num = 1;
        switch ((CONTROLLERWINDOW)num)
        {
            case CONTROLLERWINDOW.C_WINDOW_1P:
                {
                    DisplayControllerPages1(No, name, num);
                    break;
                }
            case CONTROLLERWINDOW.C_WINDOW_2P_7P:
                {
                    DisplayControllerPages6(No, name, num);
                    break;
                }
            default:
                break;
        }
       
    }

    //取扱説明画面を表示
    void DisplayControllerPages1(int No, string name, int num)
    {
        String language = null;
        if (LanguageManager.Instance.inLanguage != SystemLanguage.Japanese)
            language = enLanguageFolder;
        else
            language = jpLanguageFolder;

        // This path is taken only for page 0, so the canvas is Canvas_Sousa_00 and the sprite is
        // help_sousa_00.
        m_ControllerDescriptionScreen.transform.FindChild(name + string.Format("{0, 0}", num).PadLeft(2, '0')).gameObject.SetActive(true);
        String png = controllerPngName + string.Format("{0, 0}", No).PadLeft(2, '0');
        String text = controllerText;

        Transform diff = m_ControllerDescriptionScreen.transform.FindChild(name + string.Format("{0, 0}", num).PadLeft(2, '0'));
        diff.transform.FindChild("image").GetComponent<tk2dSprite>().SetSprite(png);

        List<UnityEngine.UI.Text> texts = new List<UnityEngine.UI.Text>();
        List<TextAsset> loadText = new List<TextAsset>();

        int m = 0, n = 0;

        // Fills TextExplanation_00, _01 and onward while the next one exists; the do-while needs
        // at least _00. Slot m reads Help_sousa_ n, where n equals m except at slot 8: e.g. slot 7
        // reads 07, slot 8 reads 14 and slot 9 reads 09.
        do
        {
            texts.Add(diff.transform.FindChild(parentTextObjct).transform.FindChild("TextExplanation_" + string.Format("{0, 0}", m).PadLeft(2, '0')).GetComponent<UnityEngine.UI.Text>());
            loadText.Add(Resources.Load("Text/" + language + "/help/" + text + string.Format("{0, 0}", n).PadLeft(2, '0')) as TextAsset);
            // texts and loadText grow together, so index m addresses the pair just added.
            texts[m].text = loadText[m].text;
            m++;
            n = m;
            if (n == 8)
                n = 14;
        } while ((diff.transform.FindChild(parentTextObjct).transform.FindChild("TextExplanation_" + string.Format("{0, 0}", m).PadLeft(2, '0'))));
        texts.Clear();
        loadText.Clear();


        // The title for page 0 is Help_title_00.
        text = controllerTitleText + string.Format("{0, 0}", No).PadLeft(2, '0');
        UnityEngine.UI.Text newText = diff.transform.FindChild(titleName).transform.FindChild(titleTextName).GetComponent<UnityEngine.UI.Text>();
        TextAsset loadCautionText = Resources.Load("Text/" + language + "/help/" + text) as TextAsset;
        newText.text = loadCautionText.text;
    }
    //取扱説明画面を表示
    void DisplayControllerPages6(int No, string name, int num)
    {
        String language = null;
        if (LanguageManager.Instance.inLanguage != SystemLanguage.Japanese)
            language = enLanguageFolder;
        else
            language = jpLanguageFolder;
        m_ControllerDescriptionScreen.transform.FindChild(name + string.Format("{0, 0}", num).PadLeft(2, '0')).gameObject.SetActive(true);

        String png = controllerPngName + string.Format("{0, 0}", No).PadLeft(2, '0');
        // The body text is Help_sousa_ (No + 7), so pages 1 to 6 read 08 to 13.
        String text = controllerText + string.Format("{0, 0}", No + controlHelpNum).PadLeft(2, '0');
        // Pages 3 and 6 use the sprite with the _en suffix, e.g. help_sousa_03_en, in every
        // language.
        if (No == 3 || No == 6)
            png += enLanguage;
        Transform diff = m_ControllerDescriptionScreen.transform.FindChild(name + string.Format("{0, 0}", num).PadLeft(2, '0'));
        diff.transform.FindChild("image").GetComponent<tk2dSprite>().SetSprite(png);

        UnityEngine.UI.Text newText = diff.transform.FindChild(parentTextObjct).transform.FindChild(textObjct).GetComponent<UnityEngine.UI.Text>();
        TextAsset loadCautionText = Resources.Load("Text/" + language + "/help/" + text) as TextAsset;
        newText.text = loadCautionText.text;

        // The title is Help_title_ No, so these pages read 01 to 06.
        text = controllerTitleText + string.Format("{0, 0}", No).PadLeft(2, '0');
        UnityEngine.UI.Text newTextTitel = diff.transform.FindChild(titleName).transform.FindChild(titleTextName).GetComponent<UnityEngine.UI.Text>();
        loadCautionText = Resources.Load("Text/" + language + "/help/" + text) as TextAsset;
        newTextTitel.text = loadCautionText.text;
    }
    #endregion
    #endregion

    #region RuleIndex

    /// <summary>
    /// ゲームルールの説明
    /// </summary>
    void MoveRuleIndex(int No)
    {
        // Rule and item screens both show a total of 9, because they share one page counter.
        MovePages = ChangeRuleIndex;
        MaxNum(m_RuleDescriptionScreen,gameRulenum);
        DeleteIndex();
        DisplayRuleIndex(No);
    }

    void ChangeRuleIndex(int No)
    {
        //説明書の指定できる個数の最大以上になったか
        if (sHelp.helpSetNum + No > gameRulenum - 4)
        {
            // Past page 5 (gameRulenum - 4) the step moves to item page 6 through MoveItemIndex,
            // and below 0 it wraps to the last item page 8. In both cases the rule screen is
            // hidden after the item screen is drawn.
            sHelp.helpSetNum += No;
            IndexPointer = MoveItemIndex;
            IndexPointer(sHelp.helpSetNum);
            m_RuleDescriptionScreen.SetActive(false);
        }
        else if (sHelp.helpSetNum + No < 0)
        {
            sHelp.helpSetNum = gameRulenum - 1;
            IndexPointer = MoveItemIndex;
            IndexPointer(sHelp.helpSetNum);
            m_RuleDescriptionScreen.SetActive(false);
        }
        else
        {
            // Within pages 0 to 5 the same canvas is redrawn for the new page.
            sHelp.helpSetNum += No;
            DisplayRuleIndex(sHelp.helpSetNum);
        }
    }
    #region　表示切替
    /// <summary>
    /// 現在表示してるものを削除
    /// </summary>
    /// <param name="No"></param>
    void DeleteRuleIndex(int No)
    {
        // Hides the rule screen and, when a canvas named for No exists, canvas 00.
        string name = ruleDescriptionName;
        m_RuleDescriptionScreen.SetActive(false);
        if (m_RuleDescriptionScreen.transform.FindChild(name + string.Format("{0, 0}", No).PadLeft(2, '0')))
            m_RuleDescriptionScreen.transform.FindChild(name + string.Format("{0, 0}", 0).PadLeft(2, '0')).gameObject.SetActive(false);
    }

    /// <summary>
    /// 選択したものを表示
    /// </summary>
    /// <param name="No"></param>
    void DisplayRuleIndex(int No)
    {
        NowNum(m_RuleDescriptionScreen, (No + 1));
        string name = ruleDescriptionName;
            m_RuleDescriptionScreen.SetActive(true);
        // Every rule page reuses canvas Canvas_Rule_00; only its sprite and texts change.
        Transform description = m_RuleDescriptionScreen.transform.FindChild(name + string.Format("{0, 0}", 0).PadLeft(2, '0'));
        description.gameObject.SetActive(true);
        RuleDisplayControllerPages(No, description);
    }

    //取扱説明画面を表示
    void RuleDisplayControllerPages(int No, Transform ruleObj)
    {
        String language = null;
        if (LanguageManager.Instance.inLanguage != SystemLanguage.Japanese)
            language = enLanguageFolder;
        else
            language = jpLanguageFolder;
        
        // Rule sprites always carry _jp, e.g. help_rule_02_jp, whatever the language.
        String png = rulePngName + string.Format("{0, 0}", No).PadLeft(2, '0') + jpLanguage;
        String text = ruleText + string.Format("{0, 0}", No).PadLeft(2, '0');
        ruleObj.transform.FindChild("image").GetComponent<tk2dSprite>().SetSprite(png);

        UnityEngine.UI.Text newText = ruleObj.transform.FindChild(parentTextObjct).transform.FindChild(textObjct).GetComponent<UnityEngine.UI.Text>();
        TextAsset loadCautionText = Resources.Load("Text/" + language + "/help/" + text) as TextAsset;
        newText.text = loadCautionText.text;

        // Rule titles follow the controls titles: page No reads Help_title_ (No + 7), e.g. page 0
        // reads 07 and page 5 reads 12.
        text = controllerTitleText + string.Format("{0, 0}", No + controlHelpNum).PadLeft(2, '0');
        UnityEngine.UI.Text newTextTitel = ruleObj.transform.FindChild(titleName).transform.FindChild(titleTextName).GetComponent<UnityEngine.UI.Text>();
        loadCautionText = Resources.Load("Text/" + language + "/help/" + text) as TextAsset;
        newTextTitel.text = loadCautionText.text;
    }
    #endregion
    #endregion

    #region ItemIndex
    /// <summary>
    /// ゲームルールの説明
    /// </summary>
    void MoveItemIndex(int No)
    {
        MovePages = ChangeItemIndex;
        // The total is gameRulenum rather than gameItemnum, so item pages show 7 to 9 of 9.
        MaxNum(m_ItemDescriptionScreen, gameRulenum);
        DeleteIndex();
        DisplayItemIndex(No);
    }
    void ChangeItemIndex(int No)
    {
        // Past page 8 wraps to rule page 0; stepping below page 6 (gameRulenum - gameItemnum)
        // returns to the last rule page 5. Each crossing redraws through MoveRuleIndex and then
        // hides the item screen.
        if (sHelp.helpSetNum + No > gameRulenum - 1)
        {
            sHelp.helpSetNum = 0;
            IndexPointer = MoveRuleIndex;
            IndexPointer(sHelp.helpSetNum);
            m_ItemDescriptionScreen.SetActive(false);
        }
        else if (sHelp.helpSetNum + No < gameRulenum - gameItemnum)
        {
            sHelp.helpSetNum += No;
            IndexPointer = MoveRuleIndex;
            IndexPointer(sHelp.helpSetNum);
            m_ItemDescriptionScreen.SetActive(false);
        }
        else
        {
            sHelp.helpSetNum += No;
            DisplayItemIndex(sHelp.helpSetNum);
        }
    }
    #region　表示切替
    /// <summary>
    /// 現在表示してるものを削除
    /// </summary>
    /// <param name="No"></param>
    void DeleteItemIndex(int No)
    {
        // The rule prefix is the same string as the item prefix, Canvas_Rule_.
        string name = ruleDescriptionName;
        m_ItemDescriptionScreen.SetActive(false);
        if (m_ItemDescriptionScreen.transform.FindChild(name + string.Format("{0, 0}", No).PadLeft(2, '0')))
            m_ItemDescriptionScreen.transform.FindChild(name + string.Format("{0, 0}", 0).PadLeft(2, '0')).gameObject.SetActive(false);
    }

    /// <summary>
    /// 選択したものを表示
    /// </summary>
    /// <param name="No"></param>
    void DisplayItemIndex(int No)
    {
        // The counter shows the shared page + 1, so page 6 shows 7.
        NowNum(m_ItemDescriptionScreen, (No + 1));
        string name = ItemDescriptionName;
        m_ItemDescriptionScreen.SetActive(true);
        Transform description = m_ItemDescriptionScreen.transform.FindChild(name + string.Format("{0, 0}", 0).PadLeft(2, '0'));
        description.gameObject.SetActive(true);
        // Converts the shared page to an item number: page 6 becomes item 0 and page 8 becomes
        // item 2.
        ItemDisplayControllerPages(No - (gameRulenum - gameItemnum), description);
    }

    //取扱説明画面を表示
    void ItemDisplayControllerPages(int No, Transform itemObj)
    {
        String language = null;
        if (LanguageManager.Instance.inLanguage != SystemLanguage.Japanese)
            language = enLanguageFolder;
        else
            language = jpLanguageFolder;

        String png = itemPngName + string.Format("{0, 0}", No).PadLeft(2, '0');
        // Only the first item sprite carries _jp, e.g. help_item_00_jp; the others are plain, like
        // help_item_01.
        if (No == 0)
            png += jpLanguage;
        String text = itemText + string.Format("{0, 0}", No).PadLeft(2, '0');
        itemObj.transform.FindChild("image").GetComponent<tk2dSprite>().SetSprite(png);

        UnityEngine.UI.Text newText = itemObj.transform.FindChild(parentTextObjct).transform.FindChild(textObjct).GetComponent<UnityEngine.UI.Text>();
        TextAsset loadCautionText = Resources.Load("Text/" + language + "/help/" + text) as TextAsset;
        newText.text = loadCautionText.text;

        // 7 + 9 - 3 is 13, so item titles read Help_title_13 to 15, after the rule titles.
        text = controllerTitleText + string.Format("{0, 0}", No + controlHelpNum + gameRulenum - 3).PadLeft(2, '0');
        UnityEngine.UI.Text newTextTitel = itemObj.transform.FindChild(titleName).transform.FindChild(titleTextName).GetComponent<UnityEngine.UI.Text>();
        loadCautionText = Resources.Load("Text/" + language + "/help/" + text) as TextAsset;
        newTextTitel.text = loadCautionText.text;
    }
    #endregion
    #endregion
}
