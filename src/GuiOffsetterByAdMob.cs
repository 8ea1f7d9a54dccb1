using UnityEngine;

public class GuiOffsetterByAdMob : MonoBehaviour {

	[SerializeField]
	private GameObject[] targetGuis;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// Does nothing; targetGuis is only set in the inspector.
	/// </summary>
	public void Execute () {
	}
}
