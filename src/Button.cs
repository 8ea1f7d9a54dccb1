/*
 * Makes a GUI object react to a press by growing it to targetScale times its start size and back,
 * raising ButtonPressedEvent at the point chosen by eventCallTiming. A press can come from a began
 * touch or a mouse click under the GUICamera, or from the pushButton flag. Update runs a small
 * state machine: Stop (and End, for touches) takes input, Kakudai grows, Syukushou shrinks, and
 * End waits. A hit only counts when no GUI-layer collider sits in front of this one, and Reset_
 * returns the button to Stop.
 */
using UnityEngine;

public class Button : MonoBehaviour {

	/// <summary>
	/// Setting this true triggers one press on the next Update in Stop, skipping both hit tests; it
	/// is cleared once the press is taken.
	/// </summary>
	public bool pushButton = false;

	//----------------------------------------
	public void SetEvent(GameObject targetObject, string methodName)
	{
		this.targetObject = targetObject;
		this.methodName = methodName;	
	}

	//----------------------------------------
	void Awake () 
	{
		// 使用中のGUICameraを取得
		viewCamera = GameObject.Find("GUICamera").GetComponent<tk2dCamera>().GetComponent<Camera>();

		// ボタンが機能する階層（止める階層 と UIが機能する階層だけ）
		layerMask = Utility.GUI_ONLY_LAYER_MASK;
		
		// 当たり判定取得
		collider = GetComponent<Collider>();
	}

	//----------------------------------------
	void Start () 
	{
		// Only the x scale is read, and Reset_ restores all three axes to this value.
		defaultScale = transform.localScale.x;
	}

	//----------------------------------------
	public void Reset_()
	{
		// From End this is the only way back to Stop, which the mouse path needs.
		if(scaleStep != ScaleSteps.Stop)
		{
			transform.localScale = new Vector3(defaultScale,defaultScale,defaultScale);
			scaleStep = ScaleSteps.Stop;
		}
	}

	//----------------------------------------
	bool UpdateScale(float startScale, float endScale)
	{
		// Moves the x and y scale one frame's step toward endScale and reports arrival. The step
		// is (endScale − defaultScale) × scaleTimeSeconds per frame: with defaultScale 1,
		// targetScale 1.2 and scaleTimeSeconds 0.1 that is 0.02 a frame, so about 10 frames. When
		// endScale equals defaultScale the step is 0, so Min drops a larger scale straight to
		// endScale and the call reports done at once.
		float scale = transform.localScale.x;
		float countTimes = 1 / scaleTimeSeconds;
		float scaleOfPerScaleTimeSeconds = ((endScale - defaultScale) / countTimes);
		
		scale += scaleOfPerScaleTimeSeconds;
		scale = Mathf.Min(scale, endScale);
		
		Vector3 scaleVector = transform.localScale;
		
		// z keeps its current value.
		scaleVector.x = scaleVector.y = scale;
		
		transform.localScale = scaleVector;
		
		if(scaleOfPerScaleTimeSeconds>0)
			return (scale >= endScale);
		else
			return (scale <= endScale);
	}
	private void Update()
	{
		// Input is only read while idle, so presses during Kakudai or Syukushou are ignored. Mouse
		// and pushButton need Stop, while touches also restart from End.
		if (scaleStep == ScaleSteps.Stop || scaleStep == ScaleSteps.End)
		{
			//マルチタッチ
			if (Input.multiTouchEnabled)
			{
				for (var touchCount = 0; touchCount < Input.touchCount; ++touchCount) 
				{
					var theTouch = Input.GetTouch( touchCount );
					
					// 触れ始めたのでなければ次
					if (theTouch.phase != TouchPhase.Began) continue;
					
					Ray ray = viewCamera.ScreenPointToRay( theTouch.position );
					
					RaycastHit hit;
					// This tests the button's own collider alone; the following Physics.Raycast
					// looks for any GUI-layer collider closer to the camera, which blocks the
					// press.
					if (collider.Raycast(ray, out hit, 100000000.0f))
					{
						// 光線を初期化
						RaycastHit hitInfo = new RaycastHit();
						
						// 自分までの 0.01手前で当たり判定
						if ( !Physics.Raycast(ray, out hitInfo, hit.distance - 0.01f, layerMask ) )
						{
							// The first unblocked touch starts the grow phase, and later touches
							// in the same frame are not examined.
							scaleStep = ScaleSteps.Kakudai;
							
							if(eventCallTiming == EventCallTimings.HuretaSyunkan)
								this.ButtonPressedEvent();
							
							// 抜ける
							break;
						}
					}
				}
			}

			//シングルタッチ
			if (scaleStep == ScaleSteps.Stop)
			{
				//UnityEditor取り込みようの特殊なルーチン（Unity4.1から起こった不具合回避）
				if(preJitCompileOnly ||
		 			Input.GetMouseButtonDown(0) ||
					pushButton)
				{
					Ray ray = viewCamera.ScreenPointToRay(Input.mousePosition);

					RaycastHit hit;
					
					// preJitCompileOnly and pushButton both bypass the hit tests.
					if (collider.Raycast(ray, out hit, 100000000.0f) || preJitCompileOnly || pushButton)
					{
						// 自分までの 0.01手前で当たり判定
						if ( !Physics.Raycast(ray, hit.distance - 0.01f, layerMask ) ||
							preJitCompileOnly || pushButton)
						{
							// On the first Stop frame, with preJitCompileOnly still true and no
							// pushButton, the path runs without pressing anything and only clears
							// the flag.
							if(preJitCompileOnly == false || pushButton)
							{
								scaleStep = ScaleSteps.Kakudai;

								// The other timings raise the event later, from the scale phases.
								if(eventCallTiming == EventCallTimings.HuretaSyunkan || (pushButton && eventCallTiming == EventCallTimings.HuretaSyunkan))
									this.ButtonPressedEvent();
								
								// Clearing here makes a pushButton request one-shot.
								pushButton = false;
							}
							
							// プリチャージ済み
							else
							{
								preJitCompileOnly = false;
							}								
						}
					}
				}
			}
		}
		else
		{
			// With scaleTimeSeconds 0 neither phase advances, so the button stays in Kakudai and
			// ignores input until Reset_. This check also keeps UpdateScale from dividing by zero.
			if(scaleTimeSeconds != 0)
			{
				if(scaleStep == ScaleSteps.Kakudai)
				{
					bool end = UpdateScale(defaultScale,defaultScale * targetScale);
				
					if (end)
					{
						if(eventCallTiming == EventCallTimings.EndOfKakudai)
							this.ButtonPressedEvent();
		
						scaleStep = ScaleSteps.Syukushou;
					}
				}
				else if(scaleStep == ScaleSteps.Syukushou)
				{
					bool end = UpdateScale(defaultScale * targetScale, defaultScale);
				
					if (end)
					{
						if(eventCallTiming == EventCallTimings.EndOfSyukusyou)
						{
							// For EndOfSyukusyou the "Shot" sound plays before the event is
							// raised.
							SoundManager sm = Singleton<SoundManager>.Instance;
							sm.PlaySE("Shot");

							this.ButtonPressedEvent();
						}
						
						scaleStep = ScaleSteps.End;
					}
				}
			}
		}
	}

	//----------------------------------------
	public delegate void ButtonHandlerDelegate();

	//----------------------------------------
	enum EventCallTimings
	{
		//----------------------------------------
		HuretaSyunkan,

		//----------------------------------------
		EndOfKakudai,

		//----------------------------------------
		EndOfSyukusyou,
	}
	
	//----------------------------------------
	public event ButtonHandlerDelegate ButtonPressedEvent;

	public event ButtonHandlerDelegate ButtonAnimationEndEvent;

	//----------------------------------------
	
	//================================================================================
	private bool preJitCompileOnly = true; // UnityEditor取り込みようの特殊なルーチン（Unity4.1から起こった不具合回避）
	
	//================================================================================
	[SerializeField] // inspector参照用
	private GameObject	targetObject;
	//================================================================================
	[SerializeField] // inspector参照用
	private string		methodName;



	//================================================================================
	private Camera		viewCamera;
	private int			layerMask;
	private	Collider	collider;

	private bool detected = false;
	private float defaultScale;

	[SerializeField]
	private	float targetScale;

	[SerializeField]
	private float scaleTimeSeconds;

	private ScaleSteps scaleStep = ScaleSteps.Stop;

	[SerializeField]
	private EventCallTimings eventCallTiming;

	enum ScaleSteps
	{
		Stop,Kakudai,Syukushou,End
	}
}
