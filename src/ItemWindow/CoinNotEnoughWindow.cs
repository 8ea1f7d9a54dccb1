/*
 * Tells the player they lack coins. Awake fills the Message text under Frame/ItemWindowCanvas from
 * Text/jp/common/Coin_NotEnough or its English counterpart. Open shows the owned coins. OK hides
 * the window and closes whichever parent is assigned: the item Manager or the status-point screen.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ItemWindow
{
    public class CoinNotEnoughWindow : MonoBehaviour
    {
        private const string itemTextDirectory = "Text/";

        [SerializeField]
        private Text ownedCoinsText;


        [SerializeField]
        private Manager manager;    // 親
        [SerializeField]
        private StatusPts_PurchaseScreen manager_Point;

        private Text ItemEnough_Message;

        void Awake(){
            ItemEnough_Message = gameObject.transform.FindChild("Frame").FindChild ("ItemWindowCanvas").FindChild("Message").GetComponent<Text>();
            string language = "en/";
            if (LanguageManager.Instance.inLanguage == SystemLanguage.Japanese)
            {
                language = "jp/";
            }

            string scenePath = itemTextDirectory + language + "common/" + "Coin_NotEnough";
            TextAsset messageText = Resources.Load(scenePath) as TextAsset;

            ItemEnough_Message.text = messageText.text;
        }

        public void Open(int ownedCoins)
        {
            this.ownedCoinsText.text = ownedCoins.ToString();
        }

        void OnOkButtonPressed()
        {
            this.gameObject.SetActive(false);
            // Either parent may be unassigned; Unity's object check skips the missing one.
            if (manager)
            {
                manager.CloseWindow();
            }
            if (manager_Point)
            {
                manager_Point.CloseWindow();
            }
        }
    }
}
