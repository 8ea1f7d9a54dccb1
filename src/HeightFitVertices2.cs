/*
 * Bends one grid row mesh to follow cached ground raycast hits and tints each vertex by its height
 * against an average. FitHeightAndSetColor_Fix asks heightGridInstantiater for each vertex's cache
 * index. It moves the vertex to the cached hit raised by correctionHeight, converted into local
 * space, and colours it by band. Vertices with no cache entry, and ground where the grid is not
 * visible, get zero alpha. SetHeightGridInstantiater must be called first, or the fit does
 * nothing.
 */
using UnityEngine;

/// <summary>
/// 高低差グリッドの1行分。メッシュの頂点を地面の高さに合わせ、平均との差で色を付ける。
/// 頂点は4つで1マス（左手前・左奥・右手前・右奥）、1行5マス。高さは HeightGridInstantiater がキャッシュしたレイキャスト結果を使う。
/// </summary>
public class HeightFitVertices2 : MonoBehaviour
{
	private HeightGridInstantiater heightGridInstantiater;
	private float correctionHeight;	// 地面に埋もれないように持ち上げる高さ

	public PutterGridManager PutterGridManager { get; set; }

	/// <summary>
	/// ボールの後ろ側の行。薄く描く。
	/// </summary>
	public bool IsFirstRow { get; set; }

	/// <summary>
	/// グリッドを描く地面か。グリーン、フェアウェイ、ラフ、バンカー、ティー。
	/// </summary>
	public static bool IsGridDrawGround(Ground.Type groundType)
	{
		switch (groundType)
		{
			case Ground.Type.Green:
			case Ground.Type.Fairway:
			case Ground.Type.Rough:
			case Ground.Type.Bunker:
			case Ground.Type.Tee:
				return true;
		}
		return false;
	}

	public void SetNumber(int number, float moveSpeed, float pointSize, float correctionHeight)
	{
		gameObject.name = "HeightGridRow" + number;	// 行番号（1から）
		this.correctionHeight = correctionHeight;
	}

	public void SetHeightGridInstantiater(HeightGridInstantiater heightGridInstantiater)
	{
		this.heightGridInstantiater = heightGridInstantiater;
	}

	/// <summary>
	/// rowIndex 行目の頂点をキャッシュの位置へ動かし、平均の高さとの差で色を塗る。
	/// </summary>
	public void FitHeightAndSetColor_Fix(float averageHeight, HeightGridInstantiater.VertexGroundRaycastResult[] vertices, int rowIndex)
	{
		MeshFilter meshFilter = GetComponent<MeshFilter>();
		// If any required piece is missing, the mesh is left as it was.
		if (meshFilter == null || heightGridInstantiater == null || vertices == null)
		{
			return;
		}
		Mesh mesh = meshFilter.mesh;
		Vector3[] meshVertices = mesh.vertices;
		Color[] colors = new Color[meshVertices.Length];

		// For example, a manager alpha of 0.8 becomes 0.4 on the first row.
		float alpha = (PutterGridManager != null) ? PutterGridManager.Alpha : 1.0f;
		if (IsFirstRow)
		{
			alpha *= 0.5f;
		}
		// 色1段階あたりの高低差。0 だと全部平均色
		float step = heightGridInstantiater.Color1DankaiHeightDifferenceYards;

		for (int i = 0; i < meshVertices.Length; i++)
		{
			int cacheIndex = heightGridInstantiater.VertexIndex_To_CacheVertexIndex(i, rowIndex);
			// An index outside the cache keeps the vertex's old position but makes it fully
			// transparent.
			if (cacheIndex < 0 || cacheIndex >= vertices.Length)
			{
				colors[i] = new Color(0.0f, 0.0f, 0.0f, 0.0f);
				continue;
			}
			HeightGridInstantiater.VertexGroundRaycastResult result = vertices[cacheIndex];
			Vector3 world = result.position + Vector3.up * correctionHeight;
			// Mesh vertices are in local space, so the world-space hit is converted back through
			// this transform.
			meshVertices[i] = transform.InverseTransformPoint(world);

			Color color = ColorOfHeight(result.position.y - averageHeight, step);
			color.a = result.gridVisibleGround ? alpha : 0.0f;
			colors[i] = color;
		}
		mesh.vertices = meshVertices;
		mesh.colors = colors;
		// Bounds are recomputed so that culling uses the moved vertices.
		mesh.RecalculateBounds();
	}

	private Color ColorOfHeight(float difference, float step)
	{
		if (step <= 0.0f)
		{
			return heightGridInstantiater.AverageColor;
		}
		// Bands: level ≥2 is high, [1,2) little high, (-2,-1] little low, ≤-2 low, and anything
		// else average. For example, step 0.5 and difference 0.6 give level 1.2, which is little
		// high.
		float level = difference / step;
		if (level >= 2.0f)
		{
			return heightGridInstantiater.HighColor;
		}
		if (level >= 1.0f)
		{
			return heightGridInstantiater.LittleHighColor;
		}
		if (level <= -2.0f)
		{
			return heightGridInstantiater.LowColor;
		}
		if (level <= -1.0f)
		{
			return heightGridInstantiater.LittleLowColor;
		}
		return heightGridInstantiater.AverageColor;
	}
}
