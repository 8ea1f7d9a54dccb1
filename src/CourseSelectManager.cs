using System;
using UnityEngine;

/// <summary>
/// 特定のホールだけ別のシーン・別のテーブル値に差し替える。
/// シーンの読み込み（rewriteSceneName）とPar・ヤードの参照（rewriteIndex）は全てここを通る。
/// 差し替えが無いホールはそのまま返す。
/// </summary>
public class CourseSelectManager : Singleton<CourseSelectManager>
{
	[Serializable]
	public class Replacement
	{
		public int courseIndex;     // 0:1つ目のコース 1:2つ目のコース
		public int holeIndex;       // 0始まりのホール番号
		public string sceneName;    // 代わりに読むシーン（空なら元のまま）
		public int tableIndex = -1; // 代わりに引くPar・ヤード表の添え字（負なら元のまま）
	}

	[SerializeField]
	private Replacement[] replacements = new Replacement[0];

	void Awake()
	{
		// シーンをまたいで1つだけ残す
		if (Instance == this)
		{
			DontDestroyOnLoad(gameObject);
		}
		else
		{
			Destroy(this);
		}
	}

	/// <summary>
	/// ホールのシーン名（"hole001"～、2つ目のコースは"map2_hole001"～）を差し替え先の名前にする
	/// </summary>
	public string rewriteSceneName(string name)
	{
		int courseIndex;
		int holeIndex;
		if (!ParseHoleSceneName(name, out courseIndex, out holeIndex))
		{
			return name;
		}
		Replacement r = Find(courseIndex, holeIndex);
		if (r == null || string.IsNullOrEmpty(r.sceneName))
		{
			return name;
		}
		return r.sceneName;
	}

	/// <summary>
	/// コースとホール番号から、Par・ヤード表の添え字を返す
	/// </summary>
	public int rewriteIndex(int courseIndex, int index)
	{
		// ニアピン(2)は1つ目のコースの表を使う
		if (courseIndex == 2)
		{
			courseIndex = 0;
		}
		Replacement r = Find(courseIndex, index);
		if (r == null || r.tableIndex < 0)
		{
			return index;
		}
		return r.tableIndex;
	}

	private Replacement Find(int courseIndex, int holeIndex)
	{
		for (int i = 0; i < replacements.Length; i++)
		{
			Replacement r = replacements[i];
			if (r != null && r.courseIndex == courseIndex && r.holeIndex == holeIndex)
			{
				return r;
			}
		}
		return null;
	}

	// "hole003"は(0, 2)、"map2_hole003"は(1, 2)
	private static bool ParseHoleSceneName(string name, out int courseIndex, out int holeIndex)
	{
		courseIndex = holeIndex = -1;
		if (string.IsNullOrEmpty(name))
		{
			return false;
		}
		string number;
		if (name.StartsWith(Golf2Define.HoleSceneNameCourse1))
		{
			courseIndex = 1;
			number = name.Substring(Golf2Define.HoleSceneNameCourse1.Length);
		}
		else if (name.StartsWith(Golf2Define.HoleSceneNameCourse0))
		{
			courseIndex = 0;
			number = name.Substring(Golf2Define.HoleSceneNameCourse0.Length);
		}
		else
		{
			return false;
		}
		int holeNo;
		if (number.Length != 3 || !int.TryParse(number, out holeNo) || holeNo < 1)
		{
			return false;
		}
		holeIndex = holeNo - 1;
		return true;
	}
}
