/*
 * Confirms a coin purchase of one product. Open fills the labels and keeps the product and item
 * info. Yes asks the Manager to buy, then opens the bought window, or the not-enough-coins window
 * when BuyItem returns false; either window gets the coin count read after the attempt. No closes
 * through the Manager.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ItemWindow
{
    public class BuyConfirmationWindow : MonoBehaviour
    {
        [SerializeField]
        private Text itemNameText;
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

        private SyouhiItem.ItemInfo itemInfo;
        private SyouhiItem.Product product;


        [SerializeField]
        private CoinNotEnoughWindow nextWindow_CoinNotEnough;
        [SerializeField]
        private ItemBoughtWindow nextWindow_ItemBought;

        /// <summary>
        /// Open must run before the Yes handler, which reuses the stored product and itemInfo.
        /// </summary>
        public void Open(int ownedCoins, SyouhiItem.Product product, SyouhiItem.ItemInfo info)
        {
            this.product = product;
            this.itemInfo = info;

            itemNameText.text = info.name;
            productSetCountText.text = "×" + product.count.ToString();
            itemPriceText.text = product.price.ToString();
            itemSprite.SetSprite(info.spriteName);  // アイテムの画像を差し替え

            this.ownedCoinsText.text = ownedCoins.ToString();
        }

        void OnYesButtonPressed()
        {

            this.gameObject.SetActive(false);
            // The window hides itself before buying, so only the next window remains visible.
            bool boughtItem = manager.BuyItem(product);
            int oCoins = manager.OwnedCoins;

            if (boughtItem)    // アイテム購入に成功
            {
                nextWindow_ItemBought.gameObject.SetActive(true);
                nextWindow_ItemBought.Open(oCoins, product, itemInfo);
            }
            else    // 失敗（=コインが足りない）
            {
                nextWindow_CoinNotEnough.gameObject.SetActive(true);
                nextWindow_CoinNotEnough.Open(oCoins);
            }
        }

        void OnNoButtonPressed()
        {
            this.gameObject.SetActive(false);
            manager.CloseWindow();
        }        
    }
}
