/*
 * Runs the coin shop window. Start builds a platform- and language-specific page name. Presses on
 * each coin pack's buy button go to the matching PurchaseManager call. The rewarded-ad button
 * shows only while an ad is ready, and a watched ad grants 100 coins, saves, and swaps the shop
 * window for the reward panel.
 */
using UnityEngine;

public class CoinPurchaseManager : Singleton<CoinPurchaseManager>
{
    // 購入記録の種類（バックエンドへ数値で送る）
    public enum PurchaseType { Pay20, Pay40, Pay120, Pay550, Pay2750, Pay6400 }

    const string pcText = "pc";
    const string iosText = "ios";
    const string gpText = "gp";
    const string amazonText = "amazon";
    const string htmlText = ".html";
    const string jpLanguage = "_jp";
    const string enLanguage = "_en";
    const string jpLanguageFolder = "jp";
    const string enLanguageFolder = "en";
    const string jpLanguageHtml = "-jp";

	[SerializeField]
	GameObject windowObj;

	[SerializeField]
	GameObject windowiOSObj;

    [SerializeField]
    GameObject rewardObj;

	[SerializeField]
	GameObject browserObj;

	[SerializeField]
	GameObject browseriOSObj;

    /// <summary>
    /// Base page name; Start appends the suffixes once.
    /// </summary>
    [SerializeField]
    string UrlName;

	[SerializeField]
	GameObject[] CoinObj;

	[SerializeField]
	GameObject[] CoiniOSObj;

	[SerializeField]
	RewardInfoTable rewardTable;

    [SerializeField]
    GameObject rewardButton;

	bool buyCoinflag;
    bool amazonFlag;
    /// <summary>
	/// Start this instance.
	/// </summary>
	void Start ()
	{
        // Suffixes go in order: platform, then "-jp" for Japanese, then ".html". For example, base
        // "coin_" on Android without the Amazon flag, in Japanese, becomes "coin_gp-jp.html".
        // Platforms other than iOS and Android use "pc".
        amazonFlag = Singleton<DebugManager>.Instance.DebugParams.amazonAppFlag;
        switch (Application.platform)
        {
            case RuntimePlatform.IPhonePlayer:
                UrlName += iosText;
                if (LanguageManager.Instance.inLanguage == SystemLanguage.Japanese)
                {
                    UrlName += jpLanguageHtml;
                }
                UrlName += htmlText;
                break;

            case RuntimePlatform.Android:
                UrlName = amazonFlag ? UrlName += amazonText : UrlName += gpText;
                if (LanguageManager.Instance.inLanguage == SystemLanguage.Japanese)
                {
                    UrlName += jpLanguageHtml;
                }
                UrlName += htmlText;
                break;

            default:
                UrlName += pcText;
                if (LanguageManager.Instance.inLanguage == SystemLanguage.Japanese)
                {
                    UrlName += jpLanguageHtml;
                }
                UrlName += htmlText;
                break;
        }
	}

	void OnEnable ()
	{
		// The browser object shows only for Japanese.
		if (LanguageManager.Instance.inLanguage != SystemLanguage.Japanese) {
			browserObj.SetActive (false);
		}
		// Subscribes AddCoin to the tk2dButton on each pack's button_buy child; packs without that
		// child are skipped.
		AttachButtonEvent (CoinObj);
	}

    void Update()
    {
        if (AdmobRewardManager.Instance != null && rewardButton != null)
        {
            if (AdmobRewardManager.Instance.IsReadyReward())
            {
                rewardButton.SetActive(true);
            }
            else
            {
                rewardButton.SetActive(false);
            }
        }
    }

	void AttachButtonEvent (GameObject[] windows)
	{
		for (int i = 0; i < windows.Length; i++) {
			if (windows [i] != null) {

				Transform BuyObj = windows [i].transform.FindChild ("button_buy");
				if( BuyObj ){
					tk2dButton Button = BuyObj.GetComponent<tk2dButton> ();
					Button.ButtonPressedEvent += AddCoin;
				}

			}
		}
	}

	public void Open ()
	{
		Singleton<SoundManager>.Instance.PlaySE ("Decide");
		windowObj.SetActive (true);
	}

	public void Close ()
	{
		Singleton<SoundManager>.Instance.PlaySE ("Cancel");
		windowObj.SetActive (false);
	}

	public void AddCoin ()
	{
	}

    /// <summary>
    /// The pressed pack is identified by its CoinObj index: 0 buys 60000 coins, stepping down to
    /// 1000 at index 5. Any other index does nothing.
    /// </summary>
    private void AddCoin(tk2dButton source)
    {
        buyCoinflag = false;
        for (int i = 0; i < CoinObj.Length; i++)
        {
            if (CoinObj[i].transform.FindChild("button_buy").gameObject == source.gameObject)
            {
                if (i == 0)
                {
                    PurchaseManager.Instance.BuyCoin60000();
                }
                else if (i == 1)
                {
                    PurchaseManager.Instance.BuyCoin30000();
                }
                else if (i == 2)
                {
                    PurchaseManager.Instance.BuyCoin10000();
                }

                else if (i == 3)
                {
                    PurchaseManager.Instance.BuyCoin5000();
                }

                else if (i == 4)
                {
                    PurchaseManager.Instance.BuyCoin3000();
                }

                else if (i == 5)
                {
                    PurchaseManager.Instance.BuyCoin1000();
                }
            }
        }
    }

	/// <summary>
	/// index must lie within rewardTable.buyCoinNumber.
	/// </summary>
	public int BuyCoin(int index)
	{
		return rewardTable.buyCoinNumber[index];
	}


    public void PushRewardCoin()
    {
        AdmobRewardManager.Instance.pushAds();
    }

    /// <summary>
    /// FastSaveFlag is set before saving, so the new balance is stored right away.
    /// </summary>
    public void GetRewardCoin()
    {
        Singleton<Game>.Instance.PlayerMoney += 100;
        if (Singleton<Game>.Instance.SystemData.FastSaveFlag == false)
        {
            Singleton<Game>.Instance.SystemData.FastSaveFlag = true;
        }
        Singleton<Game>.Instance.Save();
        Singleton<SoundManager>.Instance.PlaySE("Coin");

        rewardObj.SetActive(true);
        windowObj.SetActive(false);
    }

    public void CloseReward()
    {
        rewardObj.SetActive(false);
    }

    public void PushDisplay()
    {
        // Opens the page name built in Start.
        Application.OpenURL(UrlName);
    }
}
