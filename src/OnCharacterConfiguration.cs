/*
 * On start, shows the first object on a first startup and the second otherwise; neither is hidden
 * here.
 */
using UnityEngine;

public class OnCharacterConfiguration : MonoBehaviour
{
	[SerializeField]
	private GameObject	first;
	[SerializeField]
	private GameObject	second;

	void Start ()
	{
		if( Singleton<Game>.Instance.SystemData.FirstStartUp )
		{
			first.SetActive(true);
		}
		else
		{
			second.SetActive(true);
		}
	}
}
