/*
 * Shows one reusable text dialog in two forms. openDialog picks the text and a localized title
 * sprite from the current game mode and offers only an OK button. OpenDialog_HELP loads a named
 * text with no title and shows either OK alone or Yes/No. It can remember a second text name that
 * OnPush shows instead of closing, which gives a two-page flow. The close handlers play a sound
 * and hide the object.
 */
using UnityEngine;
using UnityEngine.UI;

public class ModeInfoDialog : MonoBehaviour
{		
	// Use this for initialization
	void Start()
	{
	}
	
	// Update is called once per frame
	void Update()
	{

	}

	//ダイアログの初期化(使ってない？）
	private string SetDefaultText()
	{
		string _defaultErrorText = "C#あ\n";
		return _defaultErrorText;
	}
	
	// ダイアログを開く
	public void openDialog()
	{
		OkButton.SetActive(true);
		YesButton.SetActive(false);
		NoButton.SetActive(false);
		m_SpriteTitle.gameObject.SetActive(true);

		m_AutoTextSetter.GetComponent<Text>().alignment = TextAnchor.UpperLeft;

		// The title sprite name is built in pieces. For example, Tournament mode in Japanese gives
		// "window_titile_tour_jp". A mode not listed below keeps the previous text file and gives
		// "window_titile_jp" or "window_titile_en".
		string titleLayerName = "window_titile_";

		if(Singleton<Game>.Instance.ModeInfomation == Game.ModeInfo.Practice)
		{
			m_AutoTextSetter.setTextFileName("About_Practice");
			titleLayerName += "practice_";
		}
		else if(Singleton<Game>.Instance.ModeInfomation == Game.ModeInfo.Carrier)
		{
			m_AutoTextSetter.setTextFileName("About_Career");
			titleLayerName += "career_";
		}
		else if(Singleton<Game>.Instance.ModeInfomation == Game.ModeInfo.Tournament)
		{
			m_AutoTextSetter.setTextFileName("About_Tournament");
			titleLayerName += "tour_";
		}
		else if(Singleton<Game>.Instance.ModeInfomation == Game.ModeInfo.MatchPlay)
		{
			m_AutoTextSetter.setTextFileName("About_MatchPlay");
			titleLayerName += "match_";
		}

		SystemLanguage loadlanguage = LanguageManager.Instance.inLanguage;
		// Every language other than Japanese falls back to the English sprite.
		switch (loadlanguage)
		{
		case SystemLanguage.Japanese:
			titleLayerName += "jp";
			break;
			
		default:			
			titleLayerName += "en";
			break;
		}
		m_SpriteTitle.SetSprite(titleLayerName);
		this.gameObject.SetActive(true);
	}

	public void OpenDialog_HELP(bool active, string name, string sName =null)
	{
		OkButton.SetActive(active);
		YesButton.SetActive(!active);
		NoButton.SetActive(!active);
		m_SpriteTitle.gameObject.SetActive(false);
		
		m_AutoTextSetter.setTextFileName(name);
		
		m_AutoTextSetter.GetComponent<Text>().alignment = TextAnchor.MiddleCenter;

		// This is overwritten on each call, so omitting sName clears any second page left over
		// from an earlier help dialog.
		secondName = sName;

		this.gameObject.SetActive(true);
	}

	private void CancelDialog()
	{
		/***サウンド　キャンセル****/
		Singleton<SoundManager>.Instance.PlaySE("Cancel");
		
		this.gameObject.SetActive(false);
	}

	private void OnPush()
	{
		/***サウンド　決定****/
		Singleton<SoundManager>.Instance.PlaySE("Decide");

		// With a stored second name, the press moves to that page in OK-only form instead of
		// closing. secondName is not cleared, so pressing again reloads the same page.
		if(secondName==null)
		{
			this.gameObject.SetActive(false);
		}
		else
		{
			OkButton.SetActive(true);
			YesButton.SetActive(false);
			NoButton.SetActive(false);
			m_AutoTextSetter.setTextFileName(secondName);
		}
	}

	// ダイアログを閉じる
	private void closeDialog()
	{	
		/***サウンド　決定****/
		Singleton<SoundManager>.Instance.PlaySE("Decide");

		this.gameObject.SetActive(false);
	}

	private string secondName =null;
	public tk2dSprite m_SpriteTitle = null;
	public Text m_MessageText = null;
	public AutoTextSetter m_AutoTextSetter = null;

	public GameObject OkButton;
	public GameObject YesButton;
	public GameObject NoButton;

}
