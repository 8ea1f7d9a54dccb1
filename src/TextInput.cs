/*
 * Lets the player rename themselves through the platform software keyboard, checks the typed text
 * and writes it to the saved player data. DispKeyboard opens the keyboard and raises a flag. Each
 * Update then shows any pending error through the text setter and popup, keeps the on-screen name
 * in step with PlayerData.Name, and acts once the keyboard reports done. At that point it runs the
 * static checks in WordChack and trims an accepted name with RemoveOutLength. A rejected name only
 * records an error code, which the next Update turns into a message, and the public static
 * character-class helpers can also be called on their own.
 */
using UnityEngine;
using UnityEngine.UI;


public class TextInput : MonoBehaviour
{
    //ソフトウェアキーボード情報
    private TouchScreenKeyboard keyboard;

    //ゲームないで使う現在の名前
    [SerializeField] Text nameText;

    //ソフトウエアキーボードフラグ
    private bool keyboardOpenFlg;

    //入力された名前
    private string inputtedName = "Test";

    //入力エラー情報
    public enum InputErrorInfo
    {
        /// <summary>
        /// None means no error is waiting; each other value matches one check in WordChack and one
        /// of the error text file fields below.
        /// </summary>
        None,
        LengthError,
        SpaceError,
        HalfKatakana,
        NGWord,
    }
    /// <summary>
    /// Pending error code: it is set through WordChack's ref argument, read and cleared by Update
    /// on the following frame, and also readable from outside through GetInputErrorInfo.
    /// </summary>
    private InputErrorInfo inputErrorInfo;

    //エラー文章変更用
    [SerializeField] AutoTextSetter autoTextSetter;
    /// <summary>
    /// Names of the text files loaded into slot 0 of autoTextSetter for each error; a null or empty
    /// name skips the load, but the popup still opens.
    /// </summary>
    [SerializeField] string lengthErrorTextFileName;
    [SerializeField] string spaceErrorTextFileName;
    [SerializeField] string halfKatakanaErrorTextFileName;
    [SerializeField] string nGWordErrorTextFileName;

    //エラーが出たときにでるポップアップ
    [SerializeField] PopUp errorPopUp;

    //名前が表示できる最大文字
    [SerializeField] int MaxLengthAllHalfSize = 10;    //全て半角の名前が表示できる最大文字
    [SerializeField] int MaxLengthDontHalfSize = 6;    //半角以外の名前が表示できる最大文字

    [SerializeField] int MixLength = 2;    //最小文字数

    void OnEnable()
    {
        //現在の名前の取得
        nameText.text = Singleton<Game>.Instance.PlayerData.Name;
        // Seeding inputtedName here makes the keyboard open with the current saved name as its
        // starting text.
        inputtedName = Singleton<Game>.Instance.PlayerData.Name;
    }

    //ソフトウェアキーボードの表示
    void DispKeyboard()
    {
        Singleton<SoundManager>.Instance.PlaySE("Decide");
        // The keyboard starts pre-filled with the last accepted name, and the flag set next lets
        // Update act on this keyboard's completion just once.
        keyboard = TouchScreenKeyboard.Open(inputtedName, TouchScreenKeyboardType.Default);

        keyboardOpenFlg = true;
    }

    void OnGUI()
    {
    }

    public InputErrorInfo GetInputErrorInfo()
    {
        return inputErrorInfo;
    }

    public void ResetInputErrorInfo()
    {
        Debug.Log("ResetInputErrorInfo 値をリセットしました");
        inputErrorInfo = InputErrorInfo.None;
    }

    /// <summary>
    /// Order matters: pending errors are shown before the keyboard is checked, so an error produced
    /// by this frame's keyboard result is displayed on the next frame.
    /// </summary>
    void Update()
    {
        //エラー情報が変更された場合
        switch (inputErrorInfo)
        {
            //何もしない
            case InputErrorInfo.None: break;
            //文字数エラー
            case InputErrorInfo.LengthError:
                if (lengthErrorTextFileName != null && lengthErrorTextFileName.Length != 0)
                {
                    autoTextSetter.LoadText(0, lengthErrorTextFileName);
                }
                break;
            //スペースエラー
            case InputErrorInfo.SpaceError:
                if (spaceErrorTextFileName != null && spaceErrorTextFileName.Length != 0)
                {
                    autoTextSetter.LoadText(0, spaceErrorTextFileName);
                }
                break;
            //半角カタカナエラー
            case InputErrorInfo.HalfKatakana:
                if (halfKatakanaErrorTextFileName != null && halfKatakanaErrorTextFileName.Length != 0)
                {
                    autoTextSetter.LoadText(0, halfKatakanaErrorTextFileName);
                }
                break;
            //NGワードエラー
            case InputErrorInfo.NGWord:
                if (nGWordErrorTextFileName != null && nGWordErrorTextFileName.Length != 0)
                {
                    autoTextSetter.LoadText(0, nGWordErrorTextFileName);
                }
                break;
        }

        //エラー情報が残っていたら値をリセットし通知を表示する
        if (inputErrorInfo != InputErrorInfo.None)
        {
             // Clearing the code before opening the popup means one error opens the popup once,
             // not every frame.
             ResetInputErrorInfo();
            if (errorPopUp != null)
            {
                errorPopUp.Open();
            }
        }

        //名前が変更されたら表示を変更
        if (nameText.text != Singleton<Game>.Instance.PlayerData.Name)
        {
            // The name is re-read from PlayerData every frame, so a change made elsewhere also
            // shows here.
            nameText.text = Singleton<Game>.Instance.PlayerData.Name;
        }

        //ソフトウェアキーボードが選択される、かつ、OKボタンが押されたら
        if (keyboard != null && keyboard.done && keyboardOpenFlg == true)
        {
            // keyboard.done stays true after the keyboard closes, so clearing keyboardOpenFlg at
            // the end of this block stops one finished keyboard from being checked again each
            // frame. On rejection the typed text is dropped and the saved name restored, so the
            // next DispKeyboard opens with it.
            Debug.Log("this.keyboard.done 判定がtrue");

            //キーボード情報を取得、現在の名前に入れ直す
            inputtedName = keyboard.text;

            //入力された文字がこのゲームに使えるかをチェック
            if (WordChack(inputtedName, ref inputErrorInfo))
            {
                //エラーの場合は変更しない
                inputtedName = Singleton<Game>.Instance.PlayerData.Name;
            }
            else
            {
                //全文字数チェック
                inputtedName = RemoveOutLength(inputtedName, inputtedName);

                // Only a name that passed every check and was trimmed reaches the display and
                // PlayerData.
                nameText.text = inputtedName;
                Singleton<Game>.Instance.PlayerData.Name = nameText.text;
            }
            keyboardOpenFlg = false;
        }
    }

    //名前に使える文字かチェック
    public static bool WordChack(string word, ref InputErrorInfo inputErrorInfo)
    {
        // Checks run in this order and stop at the first failure, so true means rejected and
        // inputErrorInfo is left untouched on false. Example: a single space is reported as
        // LengthError, not SpaceError.
        if (IsLengthCheck(word) == true) { inputErrorInfo = InputErrorInfo.LengthError; return true; }
        if (IsSpace(word) == true) { inputErrorInfo = InputErrorInfo.SpaceError; return true; }
        if (IsHalfKatakana(word) == true) { inputErrorInfo = InputErrorInfo.HalfKatakana; return true; }
        if (IsNGWord(word) == true) { inputErrorInfo = InputErrorInfo.NGWord; return true; }

        return false;
    }

    //文字数制限
    public static bool IsLengthCheck(string word)
    {
        // Length counts UTF-16 code units, so an empty string fails and a null word would throw.
        // Example: "a" has length 1 < 2 and is rejected, while "ab" passes.
        int LengthMixLimit = 2; //最小文字数

        //文字制限を満たさなかった場合
        if(word.Length < LengthMixLimit)
        {
            Debug.Log("最小の文字数未満になっている");
            Debug.Log("現在の文字数 : " + word.Length);
            Debug.Log("最小の文字数 : " + LengthMixLimit);

            return true;
        }

        return false;
    }

    //半角空白がないか
    public static bool IsSpace(string word)
    {
        //入力された内容に半角スペースが含まれているか
        if (word.IndexOf(' ') >= 0)
        {
            // Both the ASCII space and the full-width ideographic space U+3000 are looked for;
            // other whitespace such as tabs is not checked here.
            Debug.Log("半角スペースが含まれている");
            return true;
        }

        //入力された内容に全角スペースが含まれているか
        if (word.IndexOf("　") >= 0)
        {
            Debug.Log("全角スペースが含まれている");
            return true;
        }

        return false;
    }

    //半角カタカナ
    public static bool IsHalfKatakana(string word)
    {
        // Half-width katakana sit at U+FF65–U+FF9F in the Halfwidth and Fullwidth Forms block; one
        // such character anywhere rejects the whole word.
        for (int i = 0; i < word.Length; i++)
        {
            //USCのUnicode表を参考に
            if (0xFF65 <= word[i] && word[i] <= 0xFF9F)
            {
                Debug.Log("半角カタカナが含まれている");
                //半角カタカナ
                return true;
            }
        }
        return false;
    }

    //NGワードがあるかどうか
    public static bool IsNGWord(string word)
    {
        //日本語のNGワードチェック
        for (int i = 0; i < NGWord.Japanese.Length; i++)
        {
            // Each Japanese entry is searched as a case-sensitive substring, so an NG word is
            // found even inside a longer name; the first match in list order is logged and ends
            // the check.
            if (word.IndexOf(NGWord.Japanese[i]) >= 0)
            {
                Debug.Log("NGワードが含まれている（日本語）");
                Debug.Log("NGワード : " + NGWord.Japanese[i]);

                return true;
            }
        }

        //英語のNGワードチェック
        for (int i = 0; i < NGWord.English.Length; i++)
        {
            //大文字小文字を無視する場合
            if (word.IndexOf(NGWord.English[i], System.StringComparison.OrdinalIgnoreCase) >= 0)
            {
                // English entries are matched with an ordinal, case-ignoring search, so "ABC" in a
                // name matches an entry "abc".
                Debug.Log("NGワードが含まれている（英語）");
                Debug.Log("NGワード : " + NGWord.English[i]);

                return true;
            }
        }

        return false;
    }

    //ひらがな チェック
    public static bool IsHiragana(string word)
    {
        // Like the other class checks, this returns true as soon as any one character is in range,
        // not only when the whole word is hiragana. U+3041–U+309F is the hiragana block, and
        // U+30FC and U+30A0 are added because they sit in the katakana block.
        for (int i = 0; i < word.Length; i++)
        {
            //USCのUnicode表を参考に
            if ((0x3041 <= word[i] && word[i] <= 0x309F) || //ひらがな
                 (word[i] == 0x30FC) || (word[i] == 0x30A0)) //長音と二重ハイフンが分類が違うので
            {
                return true;
            }
        }
        return false;
    }

    //全角カタカナ チェック
    public static bool IsFullwidthKatakana(string word)
    {
        // U+3099–U+309C are the combining and spacing voiced and semi-voiced sound marks; they lie
        // in the hiragana block but are also counted as katakana here.
        for (int i = 0; i < word.Length; i++)
        {
            //USCのUnicode表を参考に
            if ((0x30A0 <= word[i] && word[i] <= 0x30FF) || //カタカナ
                 (0x31F0 <= word[i] && word[i] <= 0x31FF) || //拡張カタカナ
                 (0x3099 <= word[i] && word[i] <= 0x309C))   //合成用の「か゜」（が）と「は゜」（ぱ）
            {
                return true;
            }
        }
        return false;
    }

    //漢字 チェック
    public static bool IsKanji(string word)
    {
        // Covers basic CJK Unified Ideographs, compatibility ideographs and Extension A; the test
        // is per UTF-16 unit, so ideographs stored as surrogate pairs are not matched.
        for (int i = 0; i < word.Length; i++)
        {
            //USCのUnicode表を参考に
            if ((0x4E00 <= word[i] && word[i] <= 0x9FCF) || //CJK統合漢字
                 (0xF900 <= word[i] && word[i] <= 0xFAFF) || //CJK互換漢字
                 (0x3400 <= word[i] && word[i] <= 0x4DBF))   //CJK拡張A
            {
                return true;
            }
        }
        return false;
    }

    //全角アルファベット チェック
    public static bool IsFullAlphabet(string word)
    {
        for (int i = 0; i < word.Length; i++)
        {
            //USCのUnicode表を参考に
            if ((0xFF21 <= word[i] && word[i] <= 0xFF3A) || //大文字
                 ('A' <= word[i] && word[i] <= 'Z'))        //半角大文字
            {
                return true;
            }
        }
        return false;
    }

    //全角数字 チェック
    public static bool IsFullNumber(string word)
    {
        for (int i = 0; i < word.Length; i++)
        {
            //USCのUnicode表を参考に
            if (0xFF10 <= word[i] && word[i] <= 0xFF19)    //数字
            {
                return true;
            }
        }
        return false;
    }

    //全角チェック
    public static bool IsFullwidth(string word)
    {
        //ひらがなが入っているか
        if (IsHiragana(word) == true)
        {
            return true;
        }

        //全角カタカナが入っているか
        if (IsFullwidthKatakana(word) == true)
        {
            return true;
        }

        //漢字が入っているか
        if (IsKanji(word) == true)
        {
            return true;
        }

        //全角アルファベットが入っているか
        if (IsFullAlphabet(word) == true)
        {
            return true;
        }

        //全角数字が入っているか
        if (IsFullNumber(word) == true)
        {
            return true;
        }

        // One character from any of the five classes makes the word count as full width.
        // Half-width katakana is not among them, but WordChack has already rejected such words
        // before RemoveOutLength runs.
        return false;
    }

    //文字制限をする
    public static string RemoveOutLength(string word, string inputtedName)
    {
        // The limits used are these local values: 10 units when no full-width character is
        // present, 6 when any is.
        int MaxLengthAllHalfSize = 10;    //全て半角の名前が表示できる最大文字
        int MaxLengthDontHalfSize = 6;    //半角以外の名前が表示できる最大文字

        string fixedWord = word;    //長さ変更後の文字

        int maxLength = MaxLengthAllHalfSize;    //半角のみの場合1行に入る文字数

        //全角が入っていたら
        if (IsFullwidth(word))
        {
            maxLength = MaxLengthDontHalfSize;   //全角が入っていたら制限の数を変更する
        }

        //文字数オーバー処理
        if (inputtedName.Length > maxLength)
        {
            // Length is measured on inputtedName but characters are cut from word, and Update
            // passes the same string for both. Example: "あいうえおかきく" has 8 units and contains
            // hiragana, so maxLength is 6 and Remove(6) leaves "あいうえおか"; "abcdefghijkl" (12 units)
            // becomes "abcdefghij".
            fixedWord = word.Remove(maxLength);
        }

        return fixedWord;
    }
}
