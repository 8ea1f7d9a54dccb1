/*
 * Keeps one instance alive across scene loads and gives callers hooks for scene names and table
 * indices. Both hooks return their input unchanged.
 */
using UnityEngine;

/// <summary>
/// 特定のホールだけ別のシーン・別のテーブル値に差し替える窓口。
/// シーンの読み込み（rewriteSceneName）とPar・ヤードの参照（rewriteIndex）は全てここを通る。
/// 差し替え先は無いので、どちらもそのまま返す。
/// </summary>
public class CourseSelectManager : Singleton<CourseSelectManager>
{
	void Awake()
	{
		// シーンをまたいで1つだけ残す
		if (Instance == this)
		{
			DontDestroyOnLoad(gameObject);
		}
		else
		{
			// Destroy(this) removes only the duplicate component and leaves its GameObject in
			// place.
			Destroy(this);
		}
	}

	/// <summary>
	/// ホールのシーン名（"hole001"～、2つ目のコースは"map2_hole001"～）を差し替え先の名前にする
	/// </summary>
	public string rewriteSceneName(string name)
	{
		return name;
	}

	/// <summary>
	/// コースとホール番号から、Par・ヤード表の添え字を返す
	/// </summary>
	public int rewriteIndex(int courseIndex, int index)
	{
		return index;
	}
}
