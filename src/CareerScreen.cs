/*
 * Shows a career screen whose lock labels appear in Japanese or English, depending on the current
 * language, while it is active. Pressing a numbered button plays a sound, opens the round screen
 * with that number and hides this screen.
 */
using UnityEngine;
using UnityEngine.UI;

public class CareerScreen : MonoBehaviour
{
	[SerializeField]
	public RoundScreen roundScreen;

	[SerializeField]
	private Text[] lockText_Japanese;

	[SerializeField]
	private Text[] lockText_English;

	private void OnEnable()
	{
		// The loop is bounded by the Japanese array's length, so lockText_English must have at
		// least as many entries.
		for (int i = 0; i < this.lockText_Japanese.Length; i++)
		{
			if (LanguageManager.Instance.inLanguage == SystemLanguage.Japanese)
			{
				this.lockText_Japanese[i].gameObject.SetActive(true);
			}
			else
			{
				this.lockText_English[i].gameObject.SetActive(true);
			}
		}
	}

	private void OnDisable()
	{
		for (int i = 0; i < this.lockText_Japanese.Length; i++)
		{
			if (LanguageManager.Instance.inLanguage == SystemLanguage.Japanese)
			{
				this.lockText_Japanese[i].gameObject.SetActive(false);
			}
			else
			{
				this.lockText_English[i].gameObject.SetActive(false);
			}
		}
	}

	private void Update()
	{
	}

	public void Open()
	{
		base.gameObject.SetActive(true);
	}

	public void Close()
	{
		base.gameObject.SetActive(false);
	}

	public void OnButtonButtonPressed(int no)
	{
		Singleton<SoundManager>.Instance.PlaySE("Decide");
		this.roundScreen.Open(no);
		this.Close();
	}

	public void RockPush()
	{
		Singleton<SoundManager>.Instance.PlaySE("Rock");
	}
}
