/*
 * Keeps this GameObject active only when its langauge setting matches LanguageManager's language:
 * Japanese entries show only in Japanese, other entries only outside it. With startup on, the
 * check runs once in Awake.
 */
using UnityEngine;

public class LanguageSwitch : MonoBehaviour
{
	[SerializeField]
	private Langauge langauge;
	/// <summary>
	/// Awakeで起動するかのインスペクター
	/// </summary>
	[SerializeField]
	private bool startup = true;

	/// <summary>
	/// 表示対象の言語
	/// </summary>
	enum Langauge
	{
		Japanese,
		other
	}

	private void Awake()
	{
		if (startup)
		{
			this.SwitchLanguage();
		}
	}


	public void SwitchLanguage()
	{
		bool isJp = (LanguageManager.Instance.inLanguage == SystemLanguage.Japanese);

		if (this.langauge == Langauge.Japanese)
		{
			//jpならtrueで、それ以外はfalse(アクティブをオフる)
			this.gameObject.SetActive(isJp);
		}
		else
		{
			this.gameObject.SetActive(!isJp);
		}
	}

}
