/*
 * Shows a turn-start banner for the player or for an NPC, with a message, and for NPCs a name and
 * one of three faces. If the player has not yet cupped in, the display is timed: a coroutine waits
 * displayTimeSeconds and then hides both banners and all faces. Otherwise the banner moves to
 * positionAfterPlayerCupIn and stays until EndtAnimation or Deactivate hides it. Deactivate also
 * stops a pending hide coroutine.
 */
using UnityEngine;
using System.Collections;

public class TurnStartAnimation : MonoBehaviour
{
	[SerializeField]
	private float displayTimeSeconds;

	[SerializeField]
	private GameObject uiFolder;

	[SerializeField]
	private GameObject npcUiFolder;

	/// <summary>
	/// Indexed by playerIndex in StartNpcAnimation, and the hide code switches off exactly three
	/// entries.
	/// </summary>
	[SerializeField]
	private GameObject[] npcFace = new GameObject[3];

	[SerializeField]
	private Transform positionAfterPlayerCupIn;

	[SerializeField]
	private UnityEngine.UI.Text messageText;

	[SerializeField]
	private UnityEngine.UI.Text npcNameText;

	[SerializeField]
	private UnityEngine.UI.Text npcMessageText;

	[SerializeField]
	private float playerClearAfterPos;

	tk2dSprite texture;
	/// <summary>
	/// Handle of the last hide coroutine started, kept so that Deactivate can stop it.
	/// </summary>
	Coroutine coroutine;

	public TurnStartAnimation()
	{
		
	}

	private void Awake()
	{
		if (uiFolder)
		{
			// Sprite on the banner, which StartAnimation swaps between two frame variants.
			texture = uiFolder.GetComponent<tk2dSprite>();
		}

		print(gameObject.name + displayTimeSeconds);
	}

	IEnumerator Coroutine()
	{
		// 演出終了までまち
		yield return new WaitForSeconds(displayTimeSeconds);
        
		// オフにする
		uiFolder.SetActive(false);
        npcUiFolder.SetActive(false);
		npcFace[0].SetActive(false);
		npcFace[1].SetActive(false);
		npcFace[2].SetActive(false);
	}

    public void StartAnimation(string message, bool 
                               playerAlreadyCupIn,bool isCupin = false)
	{
		messageText.text = message;
        
		// オンにする
		uiFolder.SetActive(true);

		if (playerAlreadyCupIn)
		{
			uiFolder.transform.SetPositionX(positionAfterPlayerCupIn.position.x);
			uiFolder.transform.SetPositionY(positionAfterPlayerCupIn.position.y);
		}
		else
		{
			// Started by name, so it runs the Coroutine method above, and the handle is stored for
			// Deactivate.
			coroutine = StartCoroutine("Coroutine");
		}

        // With isCupin the banner uses the frame carrying a name area, flame_01_name; otherwise it
        // uses plain flame_01.
        if (isCupin)
        {
            if (uiFolder)
            {
                texture.SetSprite("flame_01_name");
            }
        }
        else 
        {
            if (uiFolder)
            {
                texture.SetSprite("flame_01");
            }
        }
	}

	public void EndtAnimation()
	{
		uiFolder.SetActive(false);
	}

	public void StartNpcAnimation(string message, string playerName, int playerIndex, bool playerAlreadyCupIn)
	{
		npcMessageText.text = message;
		npcNameText.text = playerName;
		
		// オンにする
		npcUiFolder.SetActive(true);
		// playerIndex must be 0, 1 or 2 to index npcFace.
		npcFace[playerIndex].SetActive(true);
		
		if (playerAlreadyCupIn)
		{
			npcUiFolder.transform.SetPositionX(positionAfterPlayerCupIn.position.x);
			npcUiFolder.transform.SetPositionY(positionAfterPlayerCupIn.position.y);

			var pos = npcFace[playerIndex].transform.localPosition;
			// After a cup-in, the face's local y is set to playerClearAfterPos while x and z are
			// kept.
			pos.y = playerClearAfterPos;
			npcFace[playerIndex].transform.localPosition = pos;
		}
		else
		{
			coroutine = StartCoroutine("Coroutine");
		}
	}

	public void Deactivate()
	{
		// coroutine is null when no timed display has been started since the last stop.
		if (coroutine != null)
		{
			StopCoroutine(coroutine);
			coroutine = null;
		}
		
		// オフにする
		uiFolder.SetActive(false);
		npcUiFolder.SetActive(false);
		npcFace[0].SetActive(false);
		npcFace[1].SetActive(false);
		npcFace[2].SetActive(false);
	}

	public float GetDisplayTimeSeconds()
	{
		return displayTimeSeconds;
	}
}
