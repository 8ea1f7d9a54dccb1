/*
 * Toggles this GameObject by whether the language is English, starting from
 * Application.systemLanguage. Outside the editor, an Android Java object's GetLanguage result
 * replaces that value.
 */
using UnityEngine;


/// <summary>
/// 英語環境かどうかで表示を切り替えるmonobehaviour
/// </summary>
public class LanguageSwitchOnlyEnglish : MonoBehaviour
{
	[SerializeField]
	private Langauge langauge;

	[SerializeField]
	private bool startup = true;

	private void Awake()
	{
		if (startup)
		{
			this.SwitchLanguage();
		}
	}

	enum Langauge
	{
		English,
		other
	}

	/// <summary>
	/// 英語環境なら英語用を表示、それ以外なら他言語用を表示する
	/// </summary>
	public void SwitchLanguage()
	{
		bool isEn = UnityEngine.Application.systemLanguage == SystemLanguage.English;

		if (!UnityEngine.Application.isEditor)
		{
			// Only builds outside the editor create the Java object; in the editor the Unity
			// system language decides.
			var jObj = new UnityEngine.AndroidJavaObject("jp.pascal.language.CheckLanguage", new object[0]);
			if (jObj != null)
			{
				int language = jObj.Call<int>("GetLanguage", new object[0]);
				// Only a result of 1 counts as English; any other value counts as not English.
				if (language == 1)
				{
					isEn = true;
				}
				else
				{
					isEn = false;
				}
			}
		}

		if (this.langauge == Langauge.English)
		{
			this.gameObject.SetActive(isEn);
		}
		else
		{
			this.gameObject.SetActive(!isEn);
		}

	}
}
