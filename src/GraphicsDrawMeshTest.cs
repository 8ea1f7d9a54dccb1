/*
 * Every frame, submits the marker's mesh and material at the origin for the main camera only.
 */
using UnityEngine;

public class GraphicsDrawMeshTest : MonoBehaviour {
    public MeshFilter marker;
    public MeshFilter shadow;

	void Update () {
        Graphics.DrawMesh(marker.mesh, Vector3.zero, Quaternion.identity, marker.GetComponent<MeshRenderer>().material, 0, Camera.main);
	}
	
}
