/// <summary>
/// 装備部位（ItemTypes と同じ並び）
/// </summary>
public enum EWearPartsType
{
	/// <summary>
	/// Each value takes the matching ItemTypes number, so a cast between the two enums keeps the
	/// same part.
	/// </summary>
	CLUB = ItemTypes.CLUB,
	BALL = ItemTypes.BALL,
	TOPS = ItemTypes.TOPS,
	BOTTOMS = ItemTypes.BOTTOMS,
	GLOVE = ItemTypes.GLOVE,
	HATS = ItemTypes.HATS,
	GLASSES = ItemTypes.GLASSES,
	HAIR = ItemTypes.HAIR,
	SKIN = ItemTypes.SKIN,
	ORHERITEM = ItemTypes.OTHER_ITEM,
}
