/*
 * Closes the message popup shown after a failed use by hiding itself and asking Manager to release
 * the touch cover.
 */
namespace ItemWindow
{
    using UnityEngine;

    public class OkWindow : MonoBehaviour
    {
        [SerializeField]
        private Manager manager;

        /// <summary>
        /// OKボタンが押された際の挙動
        /// </summary>
        public void OnOkButtonPressed()
        {
            // ウインドウを閉じる
            this.gameObject.SetActive(false);
            // タッチロックを解除
            this.manager.CloseWindow();
        }
    }
}
