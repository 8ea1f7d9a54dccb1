/*
 * Returns a hole's par from one of two inspector-set tables. GetHolePar remaps the hole index
 * through CourseSelectManager, sends course 2 to course 0's table and raises a negative index to
 * 0.
 */
using UnityEngine;

public class ParTable : MonoBehaviour {
    public const string NAME = "ParTable(Clone)";

    /// <summary>
    /// Values serialized under the name table still load into this field.
    /// </summary>
    [UnityEngine.Serialization.FormerlySerializedAs("table")]
    [SerializeField] private int[] course0Table;
    [SerializeField] private int[] course1Table;

    /// <summary>
    /// コースごとのPar設定を全て取得
    /// </summary>
    private int[] GetParTable(int courseIndex) {
        int[][] array = {
            this.course0Table,
            this.course1Table,
        };
        return array[courseIndex];
    }

    /// <summary>
    /// Parを取得（コース指定）
    /// </summary>
    public int GetHolePar(int courseIndex, int index) {
        index = Singleton<CourseSelectManager>.Instance.rewriteIndex(courseIndex, index);

        //ニアピン→アサイン
        if (courseIndex == 2) {
            courseIndex = 0;
        }
        if (index < 0) {
            index = 0;
        }
        return GetParTable(courseIndex)[index];
    }
}
