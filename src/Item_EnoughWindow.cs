/*
 * Tells the player they already hold the maximum. Awake loads the localized Item_Enough text and
 * settles MaxSize, which BuyWindow checks before buying. InitEnableItem_EnoughWindow shows a coin
 * string. OK closes whichever parent is assigned and hides the window.
 */
using UnityEngine;
using UnityEngine.UI;
using ItemWindow;

public class Item_EnoughWindow : MonoBehaviour{

    private const string itemTextDirectory = "Text/";
    private Text CoinNumber;
    private Text ItemEnough_Message;
        public Manager manager;
        public StatusPts_PurchaseScreen manager_Point;
        public int MaxSize;

    void Awake()
    {
        ItemEnough_Message = gameObject.transform.FindChild("Frame").FindChild("ItemWindowCanvas").FindChild("Message").GetComponent<Text>();
        string language = "en/";
        if (LanguageManager.Instance.inLanguage == SystemLanguage.Japanese)
        {
            language = "jp/";
        }

        string scenePath = itemTextDirectory + language + "common/" + "Item_Enough";
        TextAsset messageText = Resources.Load(scenePath) as TextAsset;

        ItemEnough_Message.text = messageText.text;
        // A nonzero inspector value is kept. Otherwise MaxSize is 99 when an item Manager is
        // assigned, 999 when only a status-point screen is assigned, and 0 when neither is. Awake
        // runs when the object is first activated, so the fallback applies only from then.
        MaxSize = (MaxSize != 0) ? MaxSize
                                : (manager) ? 99
                                            : (manager_Point) ? 999
                                                              : 0;
    }

	public void OnOkButtonPressed(){
            if (manager)
            {
                manager.CloseWindow();
            }
            if (manager_Point)
            {
                manager_Point.CloseWindow();
            }
        gameObject.SetActive (false);
	}
    public void InitEnableItem_EnoughWindow(string ownedCoins) {
        // The child is looked up on every call, so the hierarchy must contain a child named
        // OnwedCoinNumber, spelled exactly so.
        CoinNumber = gameObject.transform.FindChild("Frame").FindChild("ItemWindowCanvas").FindChild("OnwedCoinNumber").GetComponent<Text>();
        CoinNumber.text = ownedCoins;
    }
}
