using UnityEngine;
using UnityEngine.UI;

public class UpdateDialog : MonoBehaviour
{
	private string secondName;

	public Text m_MessageText;
    public AutoTextSetter m_AutoTextSetter;

	public UpdateDialog()
	{}

	// Use this for initialization
	void Start()
	{
		
	}

	// Update is called once per frame
	void Update()
	{

	}

	private string SetDefaultText()
	{
        string Message = "C#あ\n";

		return Message;
	}

	/// <summary>
	/// Plays the decide sound, then opens the Google Play store page for the app.
	/// </summary>
	private void closeDialog()
	{
		Singleton<SoundManager>.Instance.PlaySE("Decide");
		//最新版ストアへ誘導
		Application.OpenURL("https://play.google.com/store/apps/details?id=YOUR_APP_ID");
	}
}
