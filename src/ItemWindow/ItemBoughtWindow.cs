/*
 * Confirms a finished purchase. Open shows the item, the set count and the remaining coins, and
 * keeps the item info and the index from the product. OK hides this window and opens UseWindow
 * with the owned count the Manager reports for that index.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ItemWindow
{
    public class ItemBoughtWindow : MonoBehaviour
    {
        [SerializeField]
        private Text itemNameText;
        [SerializeField]        
        private Text productSetCountText;
        [SerializeField]
        private Text ownedCoinsText;// 所持コイン数

        [SerializeField]
        private tk2dSprite itemSprite;  // アイテムの画像

        [SerializeField]
        private Manager manager;    // 親

        [SerializeField]
        private UseWindow nextWindow;

        SyouhiItem.ItemInfo itemInfo;
        int itemInfoIndex;  // 所持アイテム上限を強制的にするためのもの

        public void Open(int ownedCoins, SyouhiItem.Product product, SyouhiItem.ItemInfo info)
        {
            this.itemInfo = info;
            this.itemInfoIndex = product.itemInfoIndex;
            ownedCoinsText.text = ownedCoins.ToString();    // 購入したので残りコインを表示する
            itemNameText.text = info.name;
            productSetCountText.text = "×" + product.count.ToString();
            itemSprite.SetSprite(info.spriteName);  // アイテムの画像を差し替え
        }

        void OnOkButtonPressed()
        {
            this.gameObject.SetActive(false);
            // The count is read when OK is pressed, after the purchase has been applied.
            int o_Count = manager.GetOwnedItemCount(itemInfoIndex);
            nextWindow.gameObject.SetActive(true);
            nextWindow.Open(o_Count, itemInfo);
        }
    }
}
