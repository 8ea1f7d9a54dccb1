/*
 * Shows or hides the coin buttons according to Game's PurchaseEndFlag, applying it on enable and
 * again whenever Update sees the flag change.
 */
using UnityEngine;

public class PurchaseSwitch : MonoBehaviour {

#region Inspector
	[SerializeField]
	private GameObject[] coinButton;
#endregion

	/// <summary>
	/// Last flag value applied, so buttons are only toggled when the flag changes.
	/// </summary>
	private int purchaseSwitchStatus;

	private void OnEnable() {
		purchaseSwitchStatus = Singleton<Game>.Instance.PurchaseEndFlag;
		SwitchUpdate();
	}

	private void Update() {
		if (purchaseSwitchStatus != Singleton<Game>.Instance.PurchaseEndFlag) {
			purchaseSwitchStatus = Singleton<Game>.Instance.PurchaseEndFlag;
			SwitchUpdate();
		}
	}

	private void SwitchUpdate() {
		// Buttons are shown only for 0; -1 and 1 hide them, any other value leaves them unchanged,
		// and null entries are skipped.
		switch (purchaseSwitchStatus) {
		case -1:
			for (int i = 0; i < coinButton.Length; i++) {
				if (coinButton[i] != null) {
					coinButton[i].SetActive(false);
				}
			}
			break;
		case 0:
			for (int i = 0; i < coinButton.Length; i++) {
				if (coinButton[i] != null) {
					coinButton[i].SetActive(true);
				}
			}
			break;
		case 1:
			for (int i = 0; i < coinButton.Length; i++) {
				if (coinButton[i] != null) {
					coinButton[i].SetActive(false);
				}
			}
			break;
		default:
			break;
		}
	}	
}
