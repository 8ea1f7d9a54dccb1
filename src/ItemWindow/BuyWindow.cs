/*
 * Purchase window serving two flows that share the same labels. In the item flow, a caller sets
 * the index with setItemInfoIndex and calls Open; OnYesButtonPressed then buys through the Manager
 * and opens UseWindow. In the skill-point flow, Open_SkillPoint loads localized texts, and
 * OnYesButtonPressed_Skill spends Game coins directly to add ability points and saves. Both flows
 * first check a holding cap on Item_EnoughWindow, and both open CoinNotEnoughWindow when coins run
 * short.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace ItemWindow
{
    public class BuyWindow : MonoBehaviour
    {
        private const string itemTextDirectory = "Text/";

        [SerializeField]
        private Text itemNameText;
        [SerializeField]
        private Text itemExplanationText;
        [SerializeField]
        private Text itemPriceText;
        [SerializeField]
        private Text productSetCountText;
        [SerializeField]
        private Text ownedCoinsText;  // 所持コイン数

        [SerializeField]
        private tk2dSprite itemSprite;  // アイテムの画像

        [SerializeField]
        private Manager manager;    // 親

        private int ownedCoins; // 所持コイン数
        private SyouhiItem.Product product;
        private SyouhiItem.ItemInfo info;




        private SyouhiItem.ItemInfo itemInfo;
        private int itemInfoIndex;  // 所持アイテム上限を強制的にするためのもの
        public GameObject m_ItemInfoTable;
        private int itemAddNum = 3; // 所持数の上限
       
        [SerializeField]
        private CoinNotEnoughWindow nextWindow_CoinNotEnough;
        [SerializeField]
        private UseWindow nextWindow_Use;

        [SerializeField]
        private Item_EnoughWindow Item_Enough;

        [SerializeField]
        private StatusPts_PurchaseScreen manager_Point;
        /// <summary>
        /// Ability points added per skill-point purchase; the cap check uses the same value.
        /// </summary>
        private int PointAddNum = 5;


        private List<Text> ItemBuy_Message = new List<Text>();
        /// <summary>
        /// Child names and resource names are paired by index, so ChangeMessage needs both arrays
        /// to have the same length.
        /// </summary>
        private string[] ItemBuyText = new string[] { "CoinAddText", "CoinExplanationText", "PriceString", "Message" };
        private string[] pointBuyTextData = new string[] { "Coin_Add", "Coin_Explanation", "price", "buy" };

        public void Open(int ownedCoins, SyouhiItem.Product product, SyouhiItem.ItemInfo info)
        {
            this.ownedCoins = ownedCoins;
            this.product = product;
            this.info = info;

            itemNameText.text = info.name;
            itemExplanationText.text = info.explanation;
            productSetCountText.text = "×" + product.count.ToString();
            itemPriceText.text = product.price.ToString();
            itemSprite.SetSprite(info.spriteName);  // アイテムの画像を差し替え

            this.ownedCoinsText.text = ownedCoins.ToString();
        }
        /// <summary>
        /// The coin label is overwritten every frame with the current PlayerMoney, so the value
        /// passed to Open shows only until the next frame.
        /// </summary>
        void Update() {
            this.ownedCoinsText.text = Singleton<Game>.Instance.PlayerMoney.ToString();
        }

        public void Open_SkillPoint(int ownedCoins)
        {
            this.ownedCoins = ownedCoins;
            ChangeMessage();
            this.ownedCoinsText.text = ownedCoins.ToString();
        }
        /// <summary>
        /// Finds four Text children under Frame/ItemWindowCanvas and fills each from Text/jp/common
        /// or Text/en/common; in Japanese, for example, CoinAddText gets Text/jp/common/Coin_Add.
        /// Each call appends four more entries to ItemBuy_Message, but only the first four are
        /// written.
        /// </summary>
        private void ChangeMessage()
        {
            for (int i = 0; i < ItemBuyText.Length; i++)
            {
                ItemBuy_Message.Add(gameObject.transform.FindChild("Frame").FindChild("ItemWindowCanvas").FindChild(ItemBuyText[i]).GetComponent<Text>());
            }
            string language = "en/";
            if (LanguageManager.Instance.inLanguage == SystemLanguage.Japanese)
            {
                language = "jp/";
            }

            for (int i = 0; i < ItemBuyText.Length; i++)
            {
                string scenePath = itemTextDirectory + language + "common/" + pointBuyTextData[i];
                TextAsset messageText = Resources.Load(scenePath) as TextAsset;

                ItemBuy_Message[i].text = messageText.text;
            }
        }

        void OnYesButtonPressed()
        {
            Singleton<SoundManager>.Instance.PlaySE("Decide");
            this.gameObject.SetActive(false);
            // The cap check adds the fixed itemAddNum to the current holding. With MaxSize 99, a
            // holding of 97 gives 100, which opens Item_Enough instead of buying. itemInfoIndex
            // stays 0 until setItemInfoIndex is called.
            if (Singleton<Game>.Instance.OwnedItemsData.OwnedSyouhiItemsCount[itemInfoIndex] + itemAddNum 
                > Item_Enough.MaxSize) {
                Item_Enough.gameObject.SetActive(true);
                Item_Enough.InitEnableItem_EnoughWindow(this.ownedCoinsText.text);
                return;
            }
            bool boughtItem = manager.BuyItem(product);
            int oCoins = manager.OwnedCoins;

            if (boughtItem)    // アイテム購入に成功
            {
                this.gameObject.SetActive(false);
                // After the purchase, the current count and the ItemInfo at itemInfoIndex in the
                // product table are handed to UseWindow.
                int o_Count = manager.GetOwnedItemCount(itemInfoIndex);
                SyouhiItemProductTable HozenScript = m_ItemInfoTable.GetComponent<SyouhiItemProductTable>();
                itemInfo = HozenScript.ItemInfoTable[itemInfoIndex];
                nextWindow_Use.gameObject.SetActive(true);
                nextWindow_Use.Open(o_Count, itemInfo);
            }
            else    // 失敗（=コインが足りない）
            {
                nextWindow_CoinNotEnough.gameObject.SetActive(true);
                nextWindow_CoinNotEnough.Open(oCoins);
            }
        }

        /// <summary>
        /// Closes whichever parent is assigned: the Manager for items or the status-point screen
        /// for skill points.
        /// </summary>
        void OnNoButtonPressed()
        {
            Singleton<SoundManager>.Instance.PlaySE("Cancel");
            this.gameObject.SetActive(false);
            if (manager)
            {
                manager.CloseWindow();

            }
            if (manager_Point)
            {
                manager_Point.CloseWindow();
            }

        }
        public void setItemInfoIndex(int index)
        {
            itemInfoIndex = index;
        }


        void OnYesButtonPressed_Skill()
        {
            Singleton<SoundManager>.Instance.PlaySE("Decide");
            this.gameObject.SetActive(false);
            // With MaxSize 999 and 995 stacked points, 995 + 5 = 1000 exceeds the cap and blocks
            // the purchase.
            if (Singleton<Game>.Instance.PlayerData.StackAbility+PointAddNum
                 > Item_Enough.MaxSize)
            {
                        Item_Enough.gameObject.SetActive(true );
                        Item_Enough.InitEnableItem_EnoughWindow(this.ownedCoinsText.text);
                        return;
            }
            // The price is parsed from the displayed label, so the label must hold an integer.
            // Money equal to the price also counts as too little: 100 coins against a price of 100
            // opens the not-enough window.
            if (Singleton<Game>.Instance.PlayerMoney <= int.Parse(itemPriceText.text))
            {
                nextWindow_CoinNotEnough.gameObject.SetActive(true);
                // The count shown is the one Open_SkillPoint stored.
                nextWindow_CoinNotEnough.Open(ownedCoins);
                return;
            }

            // Coins are deducted and points added, and the fast-save flag is set, before the game
            // is saved.
            Singleton<Game>.Instance.PlayerMoney -= int.Parse(itemPriceText.text);
            Singleton<Game>.Instance.PlayerData.StackAbility += PointAddNum;
            if (!Singleton<Game>.Instance.SystemData.FastSaveFlag) {
                Singleton<Game>.Instance.SystemData.FastSaveFlag = true;
            }
            Singleton<Game>.Instance.Save();
            manager_Point.CloseWindow();
        }
    }
}
