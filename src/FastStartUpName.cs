using UnityEngine;

#if FENNEFEN_PRODUCT
using UnityEngine.UI;

public class FastStartUpName : MonoBehaviour
{
	[SerializeField]
	private InputField inputName;
	[SerializeField]
	private Text defaultUserName;
	[SerializeField]
	private FirstStartUpChara charaScreen;
	[SerializeField]
	private GameObject nameScreen;
	[SerializeField]
	private PopUp errorScreen;
	[SerializeField]
	private AutoTextSetter errorText;
	[SerializeField]
	private string lengthErrorTextFileName;
	[SerializeField]
	private string spaceErrorTextFileName;
	[SerializeField]
	private string halfKatakanaErrorTextFileName;
	[SerializeField]
	private string nGWordErrorTextFileName;

	private TextInput.InputErrorInfo errorState = TextInput.InputErrorInfo.None;
	public string writeName;

	void OnEnable()
	{
		// デフォルトの名前を挿入
		defaultUserName.text = Singleton<Game>.Instance.PlayerData.Name;
		writeName = Singleton<Game>.Instance.PlayerData.Name;
	}

	// Update is called once per frame
	void Update ()
	{
		// ゲーム開始時の名前の設定
		// エラーのチェック
		if(errorState != TextInput.InputErrorInfo.None)
		{
			ErrorUpdate();
			// ポップアップを表示
			nameScreen.SetActive(false);
			errorScreen.Open();
			// エラーを消す
			errorState = TextInput.InputErrorInfo.None;
		}
	}

	private void CloseFastUp()
	{
		Singleton<SoundManager>.Instance.PlaySE("Decide");

		if(CheckText(inputName.text) == false) return;
		if(writeName == string.Empty)
			writeName = Singleton<Game>.Instance.PlayerData.Name;
        
		Singleton<Game>.Instance.PlayerData.Name = this.writeName;

		charaScreen.GoToMenu();
		gameObject.SetActive(false);
	}

	private void Close()
	{
		nameScreen.SetActive(true);
		errorScreen.Close();
	}

	private void ErrorUpdate()
	{
		switch(errorState)
		{
		case TextInput.InputErrorInfo.None:
			break;
		case TextInput.InputErrorInfo.LengthError:
			if(lengthErrorTextFileName != null && lengthErrorTextFileName.Length > 0)
			{
				this.errorText.LoadText(0, lengthErrorTextFileName);
			}
			break;
		case TextInput.InputErrorInfo.SpaceError:
			if(spaceErrorTextFileName != null && spaceErrorTextFileName.Length > 0)
			{
				this.errorText.LoadText(0, spaceErrorTextFileName);
			}
			break;
		case TextInput.InputErrorInfo.HalfKatakana:
			if(halfKatakanaErrorTextFileName != null && halfKatakanaErrorTextFileName.Length > 0)
			{
				this.errorText.LoadText(0, halfKatakanaErrorTextFileName);
			}
			break;
		case TextInput.InputErrorInfo.NGWord:
			if(nGWordErrorTextFileName != null && nGWordErrorTextFileName.Length > 0)
			{
				this.errorText.LoadText(0, nGWordErrorTextFileName);
			}
			break;
		}
	}

	public void InFocus()
	{
		inputName.ActivateInputField();
	}

	public void OnTextChange(Text input)
	{
		writeName = input.text;

		//return chack時に空白の場合はデフォルトの名前に設定する（onTextChangedで完了なので）
		if(writeName == null || writeName == string.Empty)
			writeName = Singleton<Game>.Instance.PlayerData.Name;
	}

	public void OnTextChangeEnd(Text input)
	{
		//return chack時に空白の場合はデフォルトの名前に設定する（onTextChangedで完了なので）
		CheckText(input.text);
		if(writeName == string.Empty)
			writeName = Singleton<Game>.Instance.PlayerData.Name;
	}

	public void DispKeyboard()
	{
		inputName.ActivateInputField();
	}

	public bool CheckText(string input)
	{
		writeName = input;

        if (TextInput.WordChack(writeName, ref errorState) == true)
        {
            if (writeName == string.Empty)
            {
                return true;
            }

            writeName = Singleton<Game>.Instance.PlayerData.Name;
            inputName.text = string.Empty;
            return false;
        }

        writeName = TextInput.RemoveOutLength(writeName, writeName);
        inputName.text = writeName;
        return true;
    }
}
#endif // FENNEFEN_PRODUCT
