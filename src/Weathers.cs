/// <summary>
/// 天気（SkyBox の weatherTextures の並び：晴れ、曇り、晴れ時々曇り）
/// </summary>
public enum Weathers
{
	Sunny,
	Cloudy,
	SunnyAndCloudy,
}
