/*
 * Restore-purchases dialog with two states. Open shows the confirm text with OK and Cancel, OK
 * asks PurchaseManager to start the restore, and Complete switches to the completion text with a
 * tap-next button. Close hides the whole window.
 */
using UnityEngine;

public class RestorePurchasesWindow : MonoBehaviour {

	[SerializeField]
	tk2dTextMesh textMesh;
	[SerializeField]
	GameObject okButton;
	[SerializeField]
	GameObject cancelButton;
	[SerializeField]
	GameObject tapNextButton;

	[SerializeField]
	GameObject confirmText;
	[SerializeField]
	GameObject completeText;

	public void Open(){
		gameObject.SetActive(true);

		okButton.SetActive (true);
		cancelButton.SetActive (true);
		tapNextButton.SetActive (false);

		confirmText.SetActive (true);
		completeText.SetActive (false);
	}

	public void Close(){
		this.gameObject.SetActive (false);
	}

	public void OK(){

		 
		PurchaseManager.Instance.StartRestore();

	}

	/// <summary>
	/// Swaps the buttons and texts that Open set, so the same window object serves both steps.
	/// </summary>
	public void Complete(){
		Debug.Log ("Complete Display");

		okButton.SetActive (false);
		cancelButton.SetActive (false);
		tapNextButton.SetActive (true);

		confirmText.SetActive (false);
		completeText.SetActive (true);
	}

	public void Cancel(){

	}

}
