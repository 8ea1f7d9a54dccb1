/*
 * Keeps a single instance alive across scenes. It creates a default DebugParams when none was
 * assigned, so the getter never returns null.
 */
using UnityEngine;

/// <summary>
/// デバッグ用パラメータ(DebugParams)の持ち主。
/// インスペクターで設定されていなければ既定値のDebugParamsを作って渡す（デバッグスイッチは全部オフ）。
/// </summary>
public class DebugManager : Singleton<DebugManager>
{
	[SerializeField]
	private DebugParams debugParams;

	public DebugParams DebugParams
	{
		get
		{
			if (debugParams == null)
			{
				debugParams = ScriptableObject.CreateInstance<DebugParams>();
			}
			return debugParams;
		}
	}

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
}
