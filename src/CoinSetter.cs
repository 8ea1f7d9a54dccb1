/*
 * Shows the player's money in this object's Text, refreshing it on start, on each enable and every
 * frame.
 */
using UnityEngine;

public class CoinSetter : MonoBehaviour
{

	private UnityEngine.UI.Text coinText;

	void Start ()
	{
		coinText = this.GetComponent<UnityEngine.UI.Text> ();
		coinText.text = Singleton<Game>.Instance.PlayerData.Money.ToString ();
	}
	void OnEnable ()
	{
		coinText = this.GetComponent<UnityEngine.UI.Text> ();
		coinText.text = Singleton<Game>.Instance.PlayerData.Money.ToString ();
	}
	
	// Update is called once per frame
	void Update ()
	{
		coinText.text = Singleton<Game>.Instance.PlayerData.Money.ToString ();
	}
}
