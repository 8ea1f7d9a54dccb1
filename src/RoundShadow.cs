/*
 * Keeps a round shadow on the ground under its parent. Each frame it casts a ray straight down
 * against the Ground layer and moves and tilts the shadow to the hit point and surface normal. The
 * ray starts at the parent position, or at PlayerModelCustom's shadow point when one is found,
 * raised by raycastOffsetHeight. The mesh renderer is hidden when nothing is hit or there is no
 * parent.
 */
using UnityEngine;

public class RoundShadow : MonoBehaviour {
        private PlayerModelCustom pmc; 

	/// <summary>
	/// Raises the ray start so that ground slightly above the start point is still hit. Example: 1
	/// starts the ray one unit higher.
	/// </summary>
	[SerializeField]
	private float raycastOffsetHeight = 0f;
	
	private MeshRenderer mMeshRenderer = null;
	
	private int mLayerMask;
	
	private void Start() {
		mMeshRenderer = transform.GetComponentInChildren<MeshRenderer>();
		if(mMeshRenderer == null) {
			Debug.LogError("no MeshRenderer in " + gameObject.name);
		}
                if (transform.parent != null)
                {
                    pmc = transform.parent.GetComponentInChildren<PlayerModelCustom>();
                }
                // A mask containing only the Ground layer, so the ray ignores every other
                // collider.
                mLayerMask = 1 << LayerMask.NameToLayer("Ground");
	}
	
	private void Update() {
		if(transform.parent == null) {
			mMeshRenderer.enabled = false;
			Debug.LogError("no parent!");
			return;
		}
		
		RaycastHit hit;
                Vector3 start = transform.parent.position;
                if (pmc != null)
                {
                    start = pmc.GetShadowPosition();
                }
                start.y += raycastOffsetHeight;
                if (Utility.RaycastWrapper(start, -Vector3.up, out hit, Mathf.Infinity, mLayerMask)) {
                        transform.position = hit.point;
                        // FromToRotation turns the shadow's up axis onto the surface normal, so it
                        // lies flat on slopes.
                        transform.rotation = Quaternion.FromToRotation(Vector3.up, hit.normal);
                        
                        mMeshRenderer.enabled = true;
		}else {
			mMeshRenderer.enabled = false;
		}
	}
}
