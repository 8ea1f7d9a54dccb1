/*
 * Places and sizes a height grid for putting: OnStartIdleTest turns this object and the grid to a
 * Y angle, moves both to a position, and has the grid set its zoom for the ball-to-cup distance
 * plus extra rows. Delete and Hide deactivate this object's parent, and Delete also clears the
 * grid first.
 */
using UnityEngine;

public class PutterGridManager : MonoBehaviour {

	#region Inspector
	[SerializeField] private GrainArrow grainArrow;	// グリッド付近にある矢印オブジェクト
	[SerializeField] private HeightGridInstantiater heightGridInstantiater;
	[SerializeField] private float alpha;	// グリッドスプライトのアルファ
	[SerializeField] private float arrowAlpha;// 矢印スプライトのアルファ
	[SerializeField] private int gridAddCount;	//グリッド描画個数
	#endregion

	public HeightGridInstantiater GetHeightGridInstantiater(){
		return this.heightGridInstantiater;
	}

	public float Alpha {
		get {
			return this.alpha;
		}
	}

	public float ArrowAlpha {
		get{
			return this.arrowAlpha;
		}
	}

	public void HeightGridInstantiaterSetActive (bool flag) {
		// Toggles the grid's parent object, not the grid itself.
		heightGridInstantiater.transform.parent.gameObject.SetActive (flag);
	}

	// ホールアウト地点を設定してからカメラドラッグを可能にするまでに実行
	public void OnStartIdleTest(Vector3 position, float eulerAngleY, float ballToCupYards) {
		var angle = this.transform.eulerAngles;
		angle.y = eulerAngleY;

		this.transform.eulerAngles = angle;
		this.heightGridInstantiater.transform.eulerAngles = angle;

		this.transform.position = position;
		this.heightGridInstantiater.transform.position = this.transform.position;

		// Distance rounded up plus gridAddCount, e.g. 7.2 yards with gridAddCount 3 gives 8 + 3 =
		// 11 rows.
		var numRows = Mathf.CeilToInt(ballToCupYards) + gridAddCount;

		OnStartIdle(true, numRows);
	}

	private void OnStartIdle(bool isPatter, int numRows) {
		this.heightGridInstantiater.ConfigureZoom(numRows);
	}

	public void Delete(bool preJitCompileOnly) {
		if (preJitCompileOnly) {
			return;
		}
		this.heightGridInstantiater.Delete();
		this.transform.parent.gameObject.SetActive(false);
	}

	public void Hide () {
		this.transform.parent.gameObject.SetActive (false);
	}
}
