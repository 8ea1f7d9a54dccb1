/*
 * Sets the wind for a hole and turns it into a velocity. For the local player, Initialize takes a
 * direction index and speed level from YardTable and applies debug and then tutorial overrides. It
 * then writes both into the player's replay parameters, while other players read them back from
 * the owner's replay parameters. Both paths derive a world direction and a speed in meters per
 * second, which GetWindVelocity multiplies.
 */
using UnityEngine;

public class WindManager : MonoBehaviour {
	private const int NUM_WIND_POWER_DIVISIONS = 10;
	
	public Vector3 WindDirection { get; set; }
	//配列のインデックス参照用0は未設定
	public int WindDirectionIndex { get; set; }
	// 7 mW = 27 Kmh 16 mW = 60 Kmh
	public float WindSpeed { get; set; }
	//配列のインデックス参照用0は未設定
	public int WindSpeedLevel { get; set; }

	private float MAX_WIND_SPEED_METER_PER_SEC = 1.234f;
	
	public void Initialize(int holeIndex,bool isPlayerPlayer, PlayerKanrenMatomari owner){
		int tmpIndex = 0;
		int tmpSpeedLevel = 0;
		if(!isPlayerPlayer){
			var c = owner.ReplayNotamenoHoleReplayParams;
			tmpIndex = c.WindDirectionIndex;
			tmpSpeedLevel = c.WindSpeedLevel;
		}else{		
			YardTable yardTable = Utility.FindYardTable().GetComponent<YardTable>();	
			//風はトーナメント時固定
			if(Singleton<Game>.Instance.GameMode == GameModes.Tournament){
				yardTable.GetTournamentWindConfig(Singleton<Game>.Instance.CurrentCourseIndex,holeIndex,out tmpIndex,out tmpSpeedLevel);
			}else{
				yardTable.GetSinglePlayRandomWindConfig(Singleton<Game>.Instance.CurrentCourseIndex,holeIndex,out tmpIndex, out tmpSpeedLevel);
			}	
			
			if (Singleton<DebugManager>.Instance.DebugParams.DebugInitialWindSpeedLevelEnabled())
			{
				tmpSpeedLevel = Singleton<DebugManager>.Instance.DebugParams.InitialWindSpeedLevel;
			}
			
			if (Singleton<DebugManager>.Instance.DebugParams.DebugInitialWindDirectionEnabled())
			{
				tmpIndex = Singleton<DebugManager>.Instance.DebugParams.InitialWindDirectionIndex_North0Clockwise;
			}
			
			// This is checked after the debug overrides, so tutorial mode always ends with level 0
			// and index 0.
			if (Singleton<Game>.Instance.GameMode == GameModes.Tutorial)
			{
				tmpSpeedLevel = 0;
				tmpIndex = 0;
			}
			// 自分のリプレイに風を残す(NPCはリプレイの風で同じ打球を再現する)
			owner.player.HoleReplayParams.WindDirectionIndex = tmpIndex;
			owner.player.HoleReplayParams.WindSpeedLevel = tmpSpeedLevel;
		}
		
		WindDirectionIndex = tmpIndex;
		// Each index step is 45 degrees, e.g. index 2 gives 90. The direction is then turned from
		// null_tee's local space into world space, so it follows that object's orientation.
		Vector3 windDir = Utility.DegreeToDirectionHorizontal(tmpIndex * 45f);
		GameObject nullHole = GameObject.Find("null_tee");
		WindDirection = nullHole.transform.TransformDirection(windDir);
		WindSpeedLevel = tmpSpeedLevel;
		WindSpeed = LevelToSpeed(tmpSpeedLevel);
	}
	
	/// <summary>
	/// Maps level 0 to 0 and level 9 to the maximum, e.g. level 3 gives 3/9 * 1.234 ≈ 0.411; levels
	/// above 9 are not clamped.
	/// </summary>
	private float LevelToSpeed(int windSpeedLevel) {
		int maxLevel = NUM_WIND_POWER_DIVISIONS - 1;
		float levelToWindLevel = windSpeedLevel * (1f / (float)maxLevel);
		float levelToMeterPerSec = levelToWindLevel * MAX_WIND_SPEED_METER_PER_SEC;
		return levelToMeterPerSec;
	}
	
	public Vector3 GetWindVelocity() {
		Vector3 wind = WindDirection * WindSpeed;
		return wind;
	}

}
