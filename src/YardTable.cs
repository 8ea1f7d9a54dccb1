/*
 * Per-course tables of hole data read by index: yardages, hole infos, curved-hole flags, grain
 * direction and candidate wind settings. Course lookups build a two-element array from the course
 * 0 and course 1 fields, so a course index outside 0 to 1 throws, GetIsCurvedHole aside.
 * Single-play wind is drawn at random from the hole's candidates. Tournament wind reseeds
 * UnityEngine.Random so that repeated calls for the same hole and day match.
 */
using UnityEngine;
using UnityEngine.Serialization;


/// <summary>
/// パーセンテージでも良いが0から10のが把握しやすいので
/// 配列のインデックス番号を使用して計算。
/// </summary>
public class YardTable : MonoBehaviour {
	public const string NAME = "YardTable(Clone)";

	[FormerlySerializedAs("table")]
	[SerializeField]
	private int[] course0YardTable;
	[SerializeField]
	private int[] course1YardTable;
	
	/// <summary>
	/// 大きさが45度回転
	/// 範囲は-1.0f～1.0f
	/// </summary>
	[SerializeField]
	private float[] grainDirection;

	/// <summary>
	/// 風はランダム性ではなく3wacaと同じく実機テストで
	/// 設定した風向に決めたので、ツアーと合わせる
	/// </summary>
	[SerializeField]
	private WindConfig[] tournamentWindConfigs;
	
	[FormerlySerializedAs("singlePlayWindConfigs")]	
	[SerializeField]
	private WindConfigRange[] course0SinglePlayWindConfigs;
	
	[SerializeField]
	private WindConfigRange[] course1SinglePlayWindConfigs;
	
	
	[SerializeField]
	private HoleInfo[] course0Infos;
	
	[SerializeField]
	private HoleInfo[] course1Infos;
	
	[SerializeField]
	private bool[] course0IsCurved;
	
	[SerializeField]
	private bool[] course1IsCurved;
	
	//トーナメント時の自動風レンジ
	[HideInInspector]
	private int TournamentStrongWindHigh = 6;	
	[HideInInspector]
	private int TournamentStrongWindLow = 4;
	
	//交互に吹く
	
	
	/// <summary>
	/// コース判別用
	/// </summary>
	/// <returns>The yard table.</returns>
	/// <param name="courseIndex">コースインデックス.</param>
	private int[] GetYardTable(int courseIndex){
		int[][] tbl = new int[][]{course0YardTable, course1YardTable};
		return tbl[courseIndex];
	}
	
	public int NumTableElements(int courseIndex)
	{
		return GetYardTable(courseIndex).Length;
	}
	
	public int GetYard(int courseIndex, int holeIndex)
	{
		int[] tbl = GetYardTable(courseIndex);
		// The hole index is remapped by CourseSelectManager before the lookup, while
		// NumTableElements, the wind pickers and GetGrainDegree use the index as given.
		holeIndex = Singleton<CourseSelectManager>.Instance.rewriteIndex( courseIndex , holeIndex );
		return tbl[holeIndex];
	}
	
  	/// <summary>
   	/// Converts the grain direction of the hole to degrees.
   	/// </summary>
   	/// <returns>The grain direction.</returns>
   	/// <param name="holeIndex">Hole index.</param>
	public float GetGrainDegree(int holeIndex){
		// The grain table is shared by both courses and indexed by hole only; a value of 0.5 gives
		// 22.5 degrees.
		float table = grainDirection[holeIndex];
		//-1.0f -45.0f
		//-0.111f -5.0f
		float deg = table*45.0f;
		return deg;
	}
	
	private WindConfigRange[] GetCourseSinglePlayWindConfigs(int courseIndex){
		WindConfigRange[][] tbl = new WindConfigRange[][]{course0SinglePlayWindConfigs, course1SinglePlayWindConfigs};
		return tbl[courseIndex];
	}
	
	/// <summary>
	/// Direction and speed are picked independently and uniformly from the hole's candidate arrays.
	/// If either array is empty, Random.Range(0, 0) returns 0 and the index throws.
	/// </summary>
	public void GetSinglePlayRandomWindConfig(int courseIndex , int holeIndex, out int directionIndex, out int speedLevel) {
		WindConfigRange[] _table = GetCourseSinglePlayWindConfigs(courseIndex);
		var table = _table[holeIndex];
		int directionIndicesIndex = UnityEngine.Random.Range(0, table.DirectionIndices.Length);		
		directionIndex = table.DirectionIndices[directionIndicesIndex];
		int speedIndex = UnityEngine.Random.Range(0,table.Speeds.Length);
		speedLevel = table.Speeds[speedIndex];
	}
	
	/// <summary>
	/// トーナメント時の風は
	/// 取得する度に一日が始まる度に
	/// 初期化したランダムスロットをシードに
	/// して作る。
	/// </summary>
	/// <param name="courseIndex">Course index.</param>
	/// <param name="holeIndex">Hole index.</param>
	/// <param name="directionIndex">Direction index.</param>
	/// <param name="speedLevel">Speed level.</param>
	public void GetTournamentWindConfig(int courseIndex , int holeIndex, out int directionIndex, out int speedLevel){		
		WindConfigRange[] _table = GetCourseSinglePlayWindConfigs(courseIndex);
		var table = _table[holeIndex];
		
		// With seed 0 set here, odd tournament numbers draw the same direction and speed for a
		// given hole on every call.
		UnityEngine.Random.seed=0;
		int r = UnityEngine.Random.seed;
		// On an even CurrentNo the seed is month plus day plus ContinuityHoleCount, so the
		// direction repeats for that hole through a day, e.g. March 5 with count 2 seeds 10. The
		// speed is then replaced by a level from 4 to 6.
		if(Singleton<Game>.Instance.CurrentNo%2==0){			
			System.DateTime dt1= System.DateTime.Now;
			UnityEngine.Random.seed = dt1.Month + System.DateTime.Now.Day + Singleton<Game>.Instance.ContinuityHoleCount;			
			GetSinglePlayRandomWindConfig(courseIndex , holeIndex, out directionIndex, out speedLevel);
			//      UnityEngine.Random.Range は 6 を排他なので
			speedLevel = UnityEngine.Random.Range(TournamentStrongWindLow,TournamentStrongWindHigh+1);			
		}else{	
			GetSinglePlayRandomWindConfig(courseIndex , holeIndex, out directionIndex, out speedLevel);
		}
		
		UnityEngine.Random.seed = r;
	}
	
	public float CalcSinglePlayAverageWindSpeed (int courseIndex , int holeIndex) {
		WindConfigRange[] _table = GetCourseSinglePlayWindConfigs(courseIndex);
		// The hole index is remapped as in GetYard, and the result is the mean of all candidate
		// speed levels.
		holeIndex = Singleton<CourseSelectManager>.Instance.rewriteIndex( courseIndex , holeIndex );
		var table = _table[holeIndex];    	
		int speedIndex = UnityEngine.Random.Range(0,table.Speeds.Length);
		float average = Average(table.Speeds);    	
    	return average;
	}

	/// <summary>
	/// Returns 0 for an empty array rather than dividing by zero; e.g. {2, 4, 9} gives 5.
	/// </summary>
	private float Average(int[] table) {
		float total = 0;
		foreach(int tbl in table) {
			total += tbl;
		}
		float ave = 0;
		if(table.Length != 0) {
			ave  = total / table.Length;
		}
		return ave;
	}
	
	public HoleInfo[] Course0Infos{
		get{
			return course0Infos;
		}
	}
	
	public HoleInfo[] Course1Infos{
		get{
			return course1Infos;
		}
	}
	
	public HoleInfo[] GetCourseInfos(int courseIndex)
	{
		HoleInfo[][] tbl = new HoleInfo[][]{course0Infos, course1Infos};
		
		return tbl[courseIndex];
	}
	
	public bool GetIsCurvedHole(int courseIndex, int holeIndex)
	{
		bool result = false;
		
		// Only course indices 0 and 1 are looked up and any other course gives false, while an
		// out-of-range hole index still throws.
		if (courseIndex == 0)
		{
			result = course0IsCurved[holeIndex];
		}
		else if (courseIndex == 1)
		{
			result = course1IsCurved[holeIndex];
		}
		
		return result;
	}
}
