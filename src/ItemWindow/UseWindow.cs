/*
 * Shows the item-use popup that Manager.Open fills in. The use button asks Manager to apply the
 * item. When that fails, it sets the OkWindow message from a text key chosen by
 * Manager.playerPlayflag and shows that popup. The close button hides this popup and releases
 * Manager's touch cover.
 */
namespace ItemWindow
{
    using UnityEngine;
    using UnityEngine.UI;

    public class UseWindow : MonoBehaviour
    {
        [SerializeField]
        private Text itemNameText;
        [SerializeField]
        private Text itemExplanationText;
        [SerializeField]
        private Text ownedItemCountText;
        [SerializeField]
        private tk2dSprite itemSprite;
        [SerializeField]
        private OkWindow nextWindow;
        [SerializeField]
        private Manager manager;
        public AddressItemWindow m_AddressItemWindow;

        /// <summary>
        /// ウインドウを開き、OwnedItemCountTextは引数から、ItemInfoTableの値から取得した情報から更新
        /// </summary>
        /// <param name="ownedItemCount">所持数</param>
        /// <param name="info">アイテム情報</param>
        public void Open(int ownedItemCount,SyouhiItem.ItemInfo info)
        {
            itemNameText.text = info.name;
            itemExplanationText.text = info.explanation;
            // 所持数
            this.ownedItemCountText.text = "×" + ownedItemCount.ToString();

            this.itemSprite.SetSprite(info.spriteName);
        }

        /// <summary>
        /// 使用ボタンが押された際の挙動
        /// </summary>
        private void OnUseButtonPressed()
        {
            Singleton<SoundManager>.Instance.PlaySE("Decide");

            // ウインドウを閉じる
            this.gameObject.SetActive(false);

            // 使用に失敗した場合は次のウインドウを開く
            var useFlag = this.manager.UseItem();
            // playerPlayflag is read only after UseItem, because UseItem resets it on each call.
            if (!useFlag)
            {
                //表示するテキストを変更し、表示する
                nextWindow.transform.FindChild("Frame/ItemWindowCanvas/Message").GetComponent<AutoTextSetter>().
                    LoadText(0,manager.playerPlayflag ? "other_playing" : "common/Item_Unusable");
                nextWindow.gameObject.SetActive(true);
            }

            // The address item window is hidden whether or not the use succeeded.
            m_AddressItemWindow.itemWindowHide();
        }

        /// <summary>
        /// 閉じるボタンが押された際の挙動
        /// </summary>
        private void OnCloseButtonPressed()
        {
            Singleton<SoundManager>.Instance.PlaySE("Cancel");

            // Hiding this popup alone would leave the touch cover blocking input, so Manager is
            // told to close it as well.
            this.gameObject.SetActive(false);
            this.manager.CloseWindow();
        }
    }
}
