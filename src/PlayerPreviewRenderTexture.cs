/*
 * Freezes one player model in a chosen animation pose and keeps a camera framed on it. Start only
 * ever sets gender to Man, so GetPlayer returns manPlayer. Each child Animator gets the result
 * flag, jumps to the start of the state and is stopped by setting its speed to zero.
 */
using UnityEngine;

public class PlayerPreviewRenderTexture : MonoBehaviour
{

	[SerializeField]
	string animationStateName;

	[SerializeField]
	Player manPlayer;

	[SerializeField]
	Player girlPlayer;

	[SerializeField]
	Vector3 offsetCameraPos = new Vector3(0f, 1.3f, -2.43f);

	[SerializeField]
	Camera targetCamera;

	Player.Gender gender;

	// Use this for initialization
	void Start()
	{
		gender = Player.Gender.Man;
		var animators = GetPlayer().GetComponentsInChildren<Animator>();
		for(int i = 0; i < animators.Length; ++i)
		{
			animators[i].SetBool("ResultFlag", true);
			animators[i].Play(animationStateName, 0, 0f);
			animators[i].speed = 0f;
		}
	}
	
	// Update is called once per frame
	void Update()
	{
		targetCamera.transform.position = GetPlayer().transform.position + offsetCameraPos;
		var lookAt = GetPlayer().transform.position;
		// Aiming at a point at the camera's own height keeps the view level, with no tilt toward
		// the model's feet.
		lookAt.y = targetCamera.transform.position.y;
		targetCamera.transform.LookAt(lookAt);
	}

	private Player GetPlayer()
	{
		if(gender == Player.Gender.Man)
		{
			return manPlayer;
		}
		else
		{
			return girlPlayer;
		}
	}
}
