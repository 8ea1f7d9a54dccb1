/*
 * Runs the consumable-item popup. Open records the chosen product's item index and shows the use
 * window if the player owns at least one of that item, or the buy window if not. It also turns on
 * a touch cover that blocks other input. UseItem and BuyItem then change the owned counts and
 * money on the Game singleton and pass the new count to the AddressItemWindow tab that Open
 * stored, so Open must run before either of them. CloseWindow only hides the touch cover, because
 * each child window hides itself.
 */
namespace ItemWindow
{
    using UnityEngine;

    public class Manager : MonoBehaviour
    {
        [SerializeField]
        private int useItemIndex;
        [SerializeField]
        private UseWindow useWindow;
        [SerializeField]
        private BuyWindow buyWindow;
        [SerializeField]
        private GameObject touchCover;
        public bool playerPlayflag;
        [SerializeField] SyouhiItemProductTable syouhiItemProductTable;

        private AddressItemWindow addressItemWindowTab;
        //選択中のアイテムのインデックス
        private int currentItemIndex;

        /// <summary>
        /// アイテムの使用をします
        /// </summary>
        /// <returns>使用できた場合はtrueで、できなかった場合はfalse</returns>
        public bool UseItem()
        {
            // The item effect is applied and the count reduced only when this ends up true; every
            // case below either sets it or leaves the method returning false.
            bool flag = false;

            // 戻り値用フラグを初期化
            playerPlayflag = false;
            // Player item status is read before the switch and is used only when the use succeeds.
            var itemStatus = Singleton<StageFlowBase>.Instance.PlayerPlayer.ItemStatus_;

            // どのアイテムを使用したかで処理を分岐して、アイテムを使用
            switch ((SyouhiItem.Types)currentItemIndex)
            {
                // スタミナポーションを使用した場合
                case SyouhiItem.Types.StaminaPotion:
                    flag = true;
                    break;

                // パーフェクトポーションを使用した場合
                case SyouhiItem.Types.PerfectPotion:
                    flag = true;
                    break;

                // Item type value 0 is accepted without any condition, like the potions.
                case 0:
                    flag = true;
                    break;

                // トライアルボールの場合
                case SyouhiItem.Types.TrialBall:
                    // A TrialBall is usable only while the shot-button wait cover is not shown;
                    // otherwise playerPlayflag tells UseWindow to show the "other_playing" message
                    // instead of the general unusable one.
                    if (!Singleton<IdleGuiManager>.Instance.ShotButtonWaitCover.activeInHierarchy)
                    {
                        flag = true;
                    }
                    else
                    {
                        playerPlayflag = true;
                    }
                    break;
                case SyouhiItem.Types.PowerUp:
                    flag = true;
                    break;
                // 例外処理
                default:
                    // An unknown type returns false, so counts, effects and the touch cover stay
                    // as they were.
                    Debug.LogError("未知のアイテムです");
                    break;

            }
            // No lower bound is checked here; the decrement relies on Open having shown the use
            // window only for a count above zero.
            if (flag == true)
            {
                // アイテムの効果を有効にする
                itemStatus.SetActive((SyouhiItem.Types)currentItemIndex, true);

                //所持数を減らす
                Singleton<Game>.Instance.OwnedItemsData.OwnedSyouhiItemsCount[currentItemIndex]--;

                //アイテムウインドウを更新
                addressItemWindowTab.OnUse(currentItemIndex, Singleton<Game>.Instance.OwnedItemsData.OwnedSyouhiItemsCount[currentItemIndex]);


                // CloseWindow only releases the touch lock, because UseWindow has already hidden
                // itself.
                this.CloseWindow();
            }

            return flag;
        }

        void Start()
        {
            // 初期状態ではすべてのウィンドウを非表示に
            var childrenCount = this.transform.childCount;
            for (var cnt = 0; cnt < childrenCount; cnt++)
            {
                // Every direct child starts hidden, so each window appears only through Open.
                this.transform.GetChild(cnt).gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// アイテムの購入を行う
        /// </summary>
        /// <returns>購入が成功した場合はtrue</returns>
        public bool BuyItem(SyouhiItem.Product product)
        {
            // Money equal to the price is enough: 100 coins buys a 100-coin product and leaves 0.
            // On failure nothing changes and false is returned.
            if (!(Singleton<Game>.Instance.PlayerMoney >= product.price))
            {
                return false;
            }
            Singleton<Game>.Instance.OwnedItemsData.OwnedSyouhiItemsCount[product.itemInfoIndex] += product.count;
            // In Practice mode the same amount is also added to stackOwnedSyouhiItemsCount, after
            // the main count.
            if (Singleton<Game>.Instance.GameMode == GameModes.Practice)
            {
                Singleton<Game>.Instance.stackOwnedSyouhiItemsCount[product.itemInfoIndex] += product.count;
            }
            Singleton<Game>.Instance.PlayerMoney -= product.price;

            //アイテムウインドウを更新
            addressItemWindowTab.OnBought(product.itemInfoIndex, Singleton<Game>.Instance.OwnedItemsData.OwnedSyouhiItemsCount[product.itemInfoIndex]);

            return true;
        }

        /// <summary>
        /// ウインドウを開く
        /// </summary>
        public void Open(AddressItemWindow addressItemWindowTab,int[] ownedItemsCount,int selectItemIndex)
        {
            this.addressItemWindowTab = addressItemWindowTab;
            // The product row is mapped to its item info index. That index, not selectItemIndex,
            // selects the ItemInfoTable entry, the owned count and the item type used later by
            // UseItem.
            currentItemIndex = syouhiItemProductTable.ProductTable[selectItemIndex].itemInfoIndex;
            int infoIndex = syouhiItemProductTable.ProductTable[selectItemIndex].itemInfoIndex;
            SyouhiItem.ItemInfo info =  syouhiItemProductTable.ItemInfoTable[infoIndex];
            //所持数を取得する
            var ownedItemCount = ownedItemsCount[infoIndex];

            // 消費アイテムを所持しているか否かによって表示するウインドウを切り替える
            if (ownedItemCount > 0)
            {
                // 使用ウインドウを開く
                this.useWindow.gameObject.SetActive(true);
                // The use window receives the count from the ownedItemsCount argument, not from
                // Game.
                this.useWindow.Open(ownedItemCount,info);
            }
            else
            {
                // 購入ウインドウを開く
                this.buyWindow.gameObject.SetActive(true);
                // The buy window gets the item index, the current money and the full product row,
                // so it can show the price and the amount.
                this.buyWindow.setItemInfoIndex(infoIndex);
                this.buyWindow.Open(Singleton<Game>.Instance.PlayerMoney,syouhiItemProductTable.ProductTable[selectItemIndex],info);
            }

            // コントロールをロック
            this.touchCover.SetActive(true);
        }

        /// <summary>
        /// アイテムウインドウを閉じる
        /// </summary>
        public void CloseWindow()
        {
            // タッチロックを解除
            this.touchCover.SetActive(false);
        }

		/// <summary>
		/// Reads the money from Game on each access, so it stays current after BuyItem.
		/// </summary>
		public int OwnedCoins
        {
			get { 
				return Singleton<Game>.Instance.PlayerMoney;
			}
		}
        /// <summary>
        /// The index is an item info index, the same kind of index used by Open and UseItem.
        /// </summary>
        public int GetOwnedItemCount(int itemInfoIndex)
        {
            return Singleton<Game>.Instance.OwnedItemsData.OwnedSyouhiItemsCount[itemInfoIndex];
        }
    }
}
