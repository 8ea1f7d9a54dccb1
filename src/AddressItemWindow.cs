/*
 * Shows how many of each consumable item the player owns on a tab, and opens ItemWindow.Manager
 * for the item that is pressed. The labels are filled from the game's owned-item data each time
 * this object is enabled. The manager then reports back through OnUse and OnBought, and each of
 * those rewrites one label through SetCount.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ラウンド中の消費アイテムのタブ。アイテムごとの所持数を表示し、押されたアイテムの
/// 使用／購入ウインドウ（ItemWindow.Manager）を開く。
/// </summary>
public class AddressItemWindow : MonoBehaviour
{
	[SerializeField]
	private ItemWindow.Manager manager;
	[SerializeField]
	private GameObject window;			// 出し入れするタブ本体
	[SerializeField]
	private Text[] ownedCountTexts;		// SyouhiItem.Types 順の所持数

	void OnEnable()
	{
		// The count array must be at least as long as ownedCountTexts, because label i shows
		// counts[i].
		int[] counts = Singleton<Game>.Instance.OwnedItemsData.OwnedSyouhiItemsCount;
		for (int i = 0; i < ownedCountTexts.Length; i++)
		{
			SetCount(i, counts[i]);
		}
	}

	// アイテムのボタン（index は商品テーブルの番号）
	public void OnItemButtonPressed(int index)
	{
		Singleton<SoundManager>.Instance.PlaySE("Decide");
		manager.gameObject.SetActive(true);
		manager.Open(this, Singleton<Game>.Instance.OwnedItemsData.OwnedSyouhiItemsCount, index);
	}

	// タブの出し入れボタン
	public void OnItemWindowShowHideButtonPressed()
	{
		window.SetActive(!window.activeSelf);
	}

	public void itemWindowHide()
	{
		window.SetActive(false);
	}

	public void OnUse(int itemIndex, int ownedCount)
	{
		SetCount(itemIndex, ownedCount);
	}

	public void OnBought(int itemIndex, int ownedCount)
	{
		SetCount(itemIndex, ownedCount);
	}

	private void SetCount(int itemIndex, int ownedCount)
	{
		// Indexes past the label array are skipped, so an item without a label causes no error.
		if (itemIndex < ownedCountTexts.Length)
		{
			ownedCountTexts[itemIndex].text = "×" + ownedCount.ToString();
		}
	}
}
