/*
 * Builds a textured quad for a direction arrow in Awake and reshapes it on demand. Awake adds a
 * mesh filter and renderer, creates a four-vertex plane, colors it and saves its starting UVs.
 * SetConfigure then tiles and rotates the UVs and moves the vertices onto four supplied corners.
 * The repeat wrap mode lets tiled UVs beyond 0..1 repeat the texture, and Update rewrites the
 * vertex colors from color every frame.
 */
using UnityEngine;

public class GrainArrow : MonoBehaviour {

    /// <summary>
    /// Starting UVs of the plane; each ChangeUvAngle call works from these, so rotations do not
    /// accumulate.
    /// </summary>
    [SerializeField]
    Vector2[] defaultUv;

    #region インスペクタ

    [SerializeField]
    private int numColumns;

    [SerializeField]
    private Shader shader;

    [SerializeField]
    private Texture texture;

    [SerializeField]
    private Color color;

    [SerializeField]
    private float penetrationAdjustY;

    public float PenetrationAdjustY {
        get { return 0.05f; }
    }

    private Vector3 defaultPosition;

    # endregion

    /// <summary>
    /// Pivot for UV rotation, the center of the unit UV square.
    /// </summary>
    private static readonly Vector2 rotationCenter = new Vector3(0.5f, 0.5f);

    public void SetConfigure(float degree, int numRows, Vector3[] fourCorners) {
        // UVs are changed before the vertices; both steps act on the mesh made in Awake, so Awake
        // must have run first.
        ChangeUvAngle(degree, numRows);
        ChangeVertices(fourCorners);

        var meshFilter = GetComponent<MeshFilter>();
        if (meshFilter != null)
        {
            meshFilter.GetComponent<Renderer>().sortingOrder = 2;
        }
    }

    // 四隅の座標を使って矢印オブジェクトの頂点座標を変更する
    private void ChangeVertices(Vector3[] fourCorners) {
        // ローカル座標原点がシウトコースのローカル座標原点と一致するように仮配置する
        transform.position = Vector3.zero;
        
        // Y軸回転をゼロにしなおす　ここで一度回転をゼロにしないと
        // 矢印が大きく見えたり小さく見えたりするバグが出る
        Vector3 angle = transform.eulerAngles;
        // With position at zero and yaw at zero, the supplied corners land at those world
        // coordinates, apart from any X or Z tilt.
        angle.y = 0;
        transform.eulerAngles = angle;

        var meshFilter = gameObject.GetComponent<MeshFilter>();
        var sharedMesh = meshFilter.mesh;
        Vector3[] vertices = sharedMesh.vertices;
        
        // 渡す相手の仕様に合わせてunityの座標をcocosに合う順番に並べ替える
		vertices[0] = fourCorners[3];
        vertices[1] = fourCorners[0];
        vertices[2] = fourCorners[2];
        vertices[3] = fourCorners[1];

        sharedMesh.vertices = vertices;
        sharedMesh.RecalculateNormals();
        // Bounds must follow the new corners, or the renderer may cull the arrow using the old
        // square's extent.
        sharedMesh.RecalculateBounds();
    }

    // Use this for initialization
    public void Awake () {
        //Mesh作成
        var meshFilter = gameObject.AddComponent<MeshFilter>();
        if (meshFilter == null) return;

        Mesh simplePlane = CreateSimplePlane();
        meshFilter.mesh = simplePlane;
        ChangeSimplePlaneMeshColor();

        //マテリアル適用 
        var meshRenderer = gameObject.AddComponent<MeshRenderer>();
        meshRenderer.material = new Material(shader);
        meshRenderer.material.mainTexture = texture;
        // Repeat wrap is what lets UVs scaled past 1 by ChangeUvAngle tile the texture.
        texture.wrapMode = TextureWrapMode.Repeat;

        // uvを退避
        Vector2[] uv = simplePlane.uv;
        defaultUv = new Vector2[uv.Length];
        for (int i = 0; i < uv.Length; ++i) {
            defaultUv[i] = uv[i];
        }

        // Positionも退避
        defaultPosition = transform.position;
    }

    public void Update()
    {
        // Rewriting the colors every frame makes changes to color show while the game runs.
        ChangeColor();
    }

    void OnDrawGizmos()
    {

    }
    
    // uvを変更する
    public void ChangeUvAngle(float degree, int numRows)
    {
        var meshFilter = gameObject.GetComponent<MeshFilter>();
        var sharedMesh = meshFilter.mesh;
        Vector2[] uv = sharedMesh.uv;
        for (int i = 0; i < uv.Length; i++) {
            float u, v;
            // Each base UV is scaled to numColumns by numRows tiles and then rotated about (0.5,
            // 0.5).
            RotateUv(out u, out v,
                defaultUv[i].x * numColumns, defaultUv[i].y * numRows, Mathf.Deg2Rad * degree);
            uv[i].x = u;
            uv[i].y = v;
        }
        sharedMesh.uv = uv;
    }

    // uvを回転する
    static public void RotateUv(out float rotatedU, out float rotatedV, float u, float v, float radian)
    {
        float sin = Mathf.Sin(radian), cos = Mathf.Cos(radian);
        float tx = Mathf.Sin(radian);
        // Standard 2D rotation matrix; positive angles turn counterclockwise in UV space.
        float[][] rotationMatrix = { new float[2] { cos, -sin }, new float[2] { tx, cos } };

        // 回転の中心を原点(逆方向にポジションを調整)に移動
        Vector2 diff = rotationCenter - new Vector2(u, v);
        // Example: u 1, v 0.5 at 90 degrees shifts to (0.5, 0), rotates to (0, 0.5) and returns as
        // (0.5, 1).
        u -= rotationCenter.x;
        v -= rotationCenter.y;

        // 回転
        rotatedU = u * rotationMatrix[0][0] + v * rotationMatrix[0][1];
        rotatedV = u * rotationMatrix[1][0] + v * rotationMatrix[1][1];

        // 回転の中心を戻す
        rotatedU += rotationCenter.x;
        rotatedV += rotationCenter.y;
    }

    // メッシュを作成する
    private Mesh CreateSimplePlane() {
        var simplePlane = new Mesh();
        simplePlane.name = "SimplePlane";

        // Unit square in the XZ plane centered on the origin; each UV matches its vertex's corner,
        // so (0.5, 0.5) maps to (1, 1).
        Vector3[] vertices = {
        new Vector3(0.5f, 0f, 0.5f),
        new Vector3(-0.5f, 0, -0.5f),
        new Vector3(-0.5f, 0, 0.5f),
        new Vector3(0.5f, 0f, -0.5f),
      };
        // The two triangles share vertices 0 and 1 along the diagonal.
        int[] triangles = {
        0,1,2,
        3,1,0
      };
        Vector2[] uv ={
        new Vector2(1f, 1f),
        new Vector2(0, 0),
        new Vector2(0, 1),
        new Vector2(1, 0),
      };

        // Sets defaultUv before Awake makes its own copy.
        defaultUv = uv;

        simplePlane.vertices = vertices;
        simplePlane.triangles = triangles;
        simplePlane.uv = uv;
        simplePlane.RecalculateNormals();
        simplePlane.RecalculateBounds();
        return simplePlane;
    }

    // colorを変更する
    private void ChangeColor() {
        var simplePlane = GetComponent<MeshFilter>().mesh;
        Color[] colors = simplePlane.colors;
        // Writes four entries, one per vertex of the plane, into the array created by
        // ChangeSimplePlaneMeshColor.
        colors[0] = color;
        colors[1] = color;
        colors[2] = color;
        colors[3] = color;
        simplePlane.colors = colors;
    }

    // colorを初期化
    private void ChangeSimplePlaneMeshColor() {
        var simplePlane = GetComponent<MeshFilter>().mesh;
        Vector3[] vertices = simplePlane.vertices;
        // A new mesh has an empty color array, so one sized to the vertex count is made here
        // before ChangeColor can index into it.
        Color[] colors = new Color[vertices.Length];
        Color enable = color;
        colors[0] = enable;
        colors[1] = enable;
        colors[2] = enable;
        colors[3] = enable;
        simplePlane.colors = colors;
    }
}
