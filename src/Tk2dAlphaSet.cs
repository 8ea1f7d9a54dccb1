using UnityEngine;

public class Tk2dAlphaSet : MonoBehaviour
{
	[SerializeField]	tk2dSprite	sprite;
	[SerializeField]	float	AlphaRate = 1.0f;

	// Use this for initialization
	void Start ()
	{
		sprite = this.GetComponent<tk2dSprite>();
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Alpha moves 0 to 1 to 0 over and over. One full cycle lasts 2 / AlphaRate seconds.
		sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, Mathf.PingPong(Time.time * AlphaRate, 1.0f));
	}
}
