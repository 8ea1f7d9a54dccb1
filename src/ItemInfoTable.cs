/*
 * Holds the serialized item tables for each gender: item data, display order, sprite name heads
 * and ball stats. Each getter returns the man arrays when the gender is Man and the girl arrays
 * for any other value. The two table getters build a new outer array on each call, indexed like
 * the serialized type list, whose inner arrays are the serialized arrays themselves.
 */
using UnityEngine;
using System;

/// <summary>
/// 着せ替え・クラブ・ボールなどのアイテム情報テーブル（プレハブのシリアライズ値を男女別に持つ）
/// ItemTypes 順にアイテムの種類ごとの表を持つ
/// </summary>
public class ItemInfoTable : MonoBehaviour
{
	[Serializable]
	public class ItemInfo
	{
		public int modelIndex;		// モデル番号
		public int textureIndex;	// テクスチャ（色）番号
		public int[] otherTable;	// 名前画像の番号（モデル, 色）
		/// <summary>
		/// The price is serialized privately and exposed only through the read-only Price.
		/// </summary>
		[SerializeField] int price;	// 値段（コイン）

		public int ModelIndex { get { return modelIndex; } }
		public int TextureIndex { get { return textureIndex; } }
		public int Price { get { return price; } }
	}

	/// <summary>
	/// ボールの性能（percent: 飛距離の補正[%]、percentSecond: スピンモーションの補正）
	/// </summary>
	[Serializable]
	public class BallInfo
	{
		public float percent;
		public float percentSecond;
	}

	/// <summary>
	/// 1種類のアイテムの表（itemInfos: アイテム番号順、displayTable: 画面に並べる順（アイテム番号））
	/// </summary>
	[Serializable]
	public class ItemTypeInfo
	{
		public ItemInfo[] itemInfos;
		public int[] displayTable;
	}

	[SerializeField] ItemTypeInfo[] manItemTypeInfos;
	[SerializeField] ItemTypeInfo[] girlItemTypeInfos;
	[SerializeField] string[] manItemSpriteNameBases;	// サムネイル画像名の頭
	[SerializeField] string[] girlItemSpriteNameBases;
	[SerializeField] string[] manNameSpriteNameBases;	// 名前画像名の頭
	[SerializeField] string[] girlNameSpriteNameBases;
	[SerializeField] BallInfo[] ballInfoTable;
	[SerializeField] BallInfo[] girlBallInfoTable;
	[SerializeField] SyouhiItemProductTable syouhiItemProductTable;

	public BallInfo[] BallInfoTable { get { return ballInfoTable; } }
	public BallInfo[] GirlBallInfoTable { get { return girlBallInfoTable; } }

	public ItemInfo[][] GetItemInfoTables(Player.Gender gender)
	{
		ItemTypeInfo[] types = GetItemTypeInfos(gender);
		// Only the outer array is new. Each tables[i] refers to the same array as the serialized
		// itemInfos, so writing to its elements changes the table. For example,
		// tables[(int)ItemTypes.BALL] is tables[1].
		ItemInfo[][] tables = new ItemInfo[types.Length][];
		for (int i = 0; i < types.Length; i++)
		{
			tables[i] = types[i].itemInfos;
		}
		return tables;
	}

	public int[][] GetItemDisplayTables(Player.Gender gender)
	{
		ItemTypeInfo[] types = GetItemTypeInfos(gender);
		int[][] tables = new int[types.Length][];
		for (int i = 0; i < types.Length; i++)
		{
			tables[i] = types[i].displayTable;
		}
		return tables;
	}

	ItemTypeInfo[] GetItemTypeInfos(Player.Gender gender)
	{
		// Any gender other than Man gets the girl tables.
		return gender == Player.Gender.Man ? manItemTypeInfos : girlItemTypeInfos;
	}

	public string[] GetItemSpriteNameBases(Player.Gender gender)
	{
		return gender == Player.Gender.Man ? manItemSpriteNameBases : girlItemSpriteNameBases;
	}

	public string[] GetNameSpriteNameBases(Player.Gender gender)
	{
		return gender == Player.Gender.Man ? manNameSpriteNameBases : girlNameSpriteNameBases;
	}

	public SyouhiItemProductTable GetSyouhiItemProductTable()
	{
		return syouhiItemProductTable;
	}
}
