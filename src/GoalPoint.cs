using UnityEngine;

/// <summary>
/// ゴールジンポイント
/// </summary>
public class GoalPoint : MonoBehaviour
{
	/// <summary>
	/// 初期化
	/// </summary>
	void Start ()
    {
        // This registers the goal position that scoring later uses for distance to the pin.
        Singleton<StageFlowBase>.Instance.RegisterGoalPoint(transform);
	}
}
