/// <summary>
/// 装備テーブル（GetCurrentWearParts）の添字
/// </summary>
public static class EquipClubItemType
{
	public const int ClubBall = (int)ItemTypes.BALL;
}
