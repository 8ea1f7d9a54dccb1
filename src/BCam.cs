using UnityEngine;

public class BCam : MonoBehaviour {
	public GameObject shadow;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	/// <summary>
	/// Scales the shared shadow to 0.5 before this camera culls, after ACam's 2, so each camera
	/// renders its own size.
	/// </summary>
	void OnPreCull() {
		Debug.LogWarning("BCamera__OnPreCull");
		shadow.transform.localScale = new Vector3(0.5f,0.5f,0.5f);
	}
	
	void OnPreRender() {
		Debug.LogWarning("BCamera__OnPreRender");
	}
	
	void OnPostRender() {
		Debug.LogWarning("BCamera__OnPostRender");
	}
}
