using UnityEngine;

/// <summary>
/// Plain show/hide popup with no extra state.
/// </summary>
public class PopUp : MonoBehaviour
{

	// Use this for initialization
	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{

	}

	public void Open()
	{
		gameObject.SetActive(true);
	}

	public void Close()
	{
		gameObject.SetActive(false);
	}

}
