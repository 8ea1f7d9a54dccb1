/*
 * Swaps the skybox mesh's texture for the weather: the Weathers value, cast to int, indexes
 * weatherTextures, filled in the inspector in the tooltip's order.
 */
using UnityEngine;

[RequireComponent(typeof(MeshRenderer))]
public class SkyBox : MonoBehaviour {

    [Tooltip("晴れ、曇り、晴れ時々曇りの順（0～)")]
	[SerializeField] private Texture[] weatherTextures = new Texture[3];
	
	// Use this for initialization
	void Start () {
	}

	// --------------------------------------
	// 天気の変更
	// --------------------------------------
	public void ChangeWeather(Weathers weather) {
		int i = (int)weather;
		
		MeshRenderer skybox = GetComponent<MeshRenderer>();
		skybox.material.mainTexture = weatherTextures[i];
	}
}
