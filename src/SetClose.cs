/*
 * Hides its own object, then closes the linked pop-up.
 */
using UnityEngine;

public class SetClose : MonoBehaviour
{
	[SerializeField]
	private PopUpDual popUp;

	private void CloseButton()
	{
		gameObject.SetActive(false);
		popUp.Close();
	}
}
