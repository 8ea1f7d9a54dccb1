using UnityEngine;

public class ACam : MonoBehaviour {
	public GameObject shadow;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	/// <summary>
	/// Sets the shared shadow's scale to 2 before this camera culls; BCam sets 0.5, so each camera
	/// sees its own scale.
	/// </summary>
	void OnPreCull() {
		shadow.transform.localScale = new Vector3(2,2,2);
		Debug.LogWarning("ACamera__OnPreCull");
	}
	
	void OnPreRender() {
		Debug.LogWarning("ACamera__OnPreRender");
	}
	
	void OnPostRender() {
		Debug.LogWarning("ACamera__OnPostRender");
	}
}
