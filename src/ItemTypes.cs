/// <summary>
/// アイテムの種類。値で装備・所持テーブルを引く（TOPS から ITEM_KIND の手前までが着せ替え部位）
/// </summary>
public enum ItemTypes
{
	CLUB,
	BALL,
	TOPS,
	BOTTOMS,
	GLOVE,
	HATS,
	GLASSES,
	HAIR,
	SKIN,
	OTHER_ITEM,
	ITEM_KIND,
	NUM_ITEM_TYPES = ITEM_KIND,
}
