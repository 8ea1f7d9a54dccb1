using System;

/// <summary>
/// 消費アイテム（ラウンド中に使うアイテム）の定義
/// </summary>
public static class SyouhiItem
{
	/// <summary>
	/// 種類。値が所持数テーブル（OwnedSyouhiItemsCount）と情報テーブルの添字になる
	/// </summary>
	public enum Types
	{
		/// <summary>
		/// The order sets the table indexes, so inserting or reordering shifts counts already
		/// saved.
		/// </summary>
		HoleMapGuide,
		PerfectPotion,
		PowerUp,
		StaminaPotion,
		TrialBall,
	}

	[Serializable]
	public class ItemInfo
	{
		public Types type;
		public string name;
		public string explanation;
		public string spriteName;
		public int durationType;	// 効果の持続の種類
	}

	/// <summary>
	/// 商品（何個セットをいくらで売るか）
	/// </summary>
	[Serializable]
	public class Product
	{
		public int itemInfoIndex;
		public int count;
		public int price;
	}
}
