/*
 * Drives a vertical gauge whose cursor (scrollButton) slides along the scrollMeter's box collider,
 * standing for a ratio from 0 at the bottom to 1 at the top. Touches on the CameraGaugeTouchArea
 * button, or a point given by the tutorial, become a clamped cursor y. OnGaugeTouch moves the
 * cursor there at once and sets the wanted ratio, and Update then eases the current ratio toward
 * it each frame. SetPositionByRatio instead jumps the cursor and both ratios together. Any
 * movement of the current ratio sets RatioHasChanged, which this class only ever sets true.
 */
using UnityEngine;
using System.IO;

public class CameraControlGui : MonoBehaviour
{
	/// <summary>
	/// _RatioCur is the eased value GetRatio returns, and _RatioWanted is the target Update
	/// converges on.
	/// </summary>
	private	  float		_RatioCur;
	private	  float		_RatioWanted;

	public	bool		RatioHasChanged { get; set; }

	/// <summary>
	/// Screen pixels per target-resolution unit of the GUI camera, set in Start; the cursor
	/// conversions divide by it.
	/// </summary>
	private Vector2 resolutionScale;
	[SerializeField]
	private tk2dButton	scrollButton;
	[SerializeField]
	private tk2dSprite	scrollMeter;
	[SerializeField]
	private Transform[] points;
	private	bool		previousTouchDown;	// Used to check transition between on touch & off touch.

	// Button Icon Sprite 用
	[SerializeField]
	private string		normalIconSpriteName;	// 普通の Sprite
	[SerializeField]
	private string		birdViewIconSpriteName; // BirdView 用の Sprite

	[SerializeField]
	private float cursorMoveSpeedScale;

	[SerializeField]
	private float epsilon;

	private float cursorYAtLastTouch;	// タッチした時のカーソルのＹ値


	//----------------------------------------
	public void ChangeIconSprite()
	{
		// Toggles the cursor icon; any sprite other than the normal one, even an unknown one,
		// switches to the normal icon.
		tk2dSprite sprite = this.scrollButton.gameObject.GetComponent<tk2dSprite>();

		// 普通画面の場合のボタンの Icon Sprite
		if(sprite.CurrentSprite.name == normalIconSpriteName)
		{
			sprite.SetSprite( this.birdViewIconSpriteName );
		}

		// BirdView 画面の場合のボタンの Icon Sprite
		else
		{
			sprite.SetSprite( this.normalIconSpriteName );
		}
	}

	//----------------------------------------
	void SetPosition()
	{
		Vector3		pos					= this.scrollButton.transform.position;

		GameObject	guiCameraObj		= GameObject.Find ("GUICamera");
		tk2dCamera	m_guiTk2dCamera		= guiCameraObj.GetComponent<tk2dCamera>();

		// The touch is converted to GUI world space and its y clamped to the meter's collider; x
		// and z keep the cursor's values, and the ratio fields are not touched.
		float y = m_guiTk2dCamera.GetComponent<Camera>().ScreenToWorldPoint(Game.GetTouchPosition()).y;

		BoxCollider	boxCollider			= scrollMeter.gameObject.GetComponent<BoxCollider>();

		pos.y = Mathf.Clamp(y, boxCollider.bounds.min.y, boxCollider.bounds.max.y);

		this.scrollButton.transform.position = pos;
	}

	//----------------------------------------
	void SetHorizontalPosition()
	{
		Vector3 pos = this.scrollButton.transform.position;

		GameObject	guiCameraObj		= GameObject.Find ("GUICamera");
		tk2dCamera	m_guiTk2dCamera		= guiCameraObj.GetComponent<tk2dCamera>();

		float x = m_guiTk2dCamera.GetComponent<Camera>().ScreenToWorldPoint(Game.GetTouchPosition()).x;

		BoxCollider boxCollider = this.scrollMeter.gameObject.GetComponent<BoxCollider>();

		// With resolution scale 2, the half width is 20. A touch 30 units right of the meter
		// centre gives rateOffset 1.5, clamped to 1, so the cursor stops 20 units right of centre.
		float halfGaugeWidth = 10.0f * Utility.GetResolutionScale().x;
		float horizontalOffset = x - this.scrollMeter.transform.position.x;

		float rateOffset = horizontalOffset / halfGaugeWidth;

		rateOffset = Mathf.Clamp( rateOffset, -1.0f, 1.0f );

		pos.x = this.scrollMeter.transform.position.x + rateOffset * halfGaugeWidth;

		this.scrollButton.transform.position = pos;
	}

	//----------------------------------------
	public void SetPositionByRatio (float ratio, bool preJitCompileOnly)
	{
		// When preJitCompileOnly is set, nothing moves and no change is flagged.
		if (preJitCompileOnly)
		{
			return;
		}

		float	startRatioCur = _RatioCur;

		BoxCollider boxCollider = this.scrollMeter.gameObject.GetComponent<BoxCollider>();

		Vector3 pos = this.scrollButton.transform.position;

		// Linear map onto the collider's height: 0 puts the cursor at bounds.min.y, 1 at
		// bounds.max.y, and 0.5 at the centre.
		pos.y = ratio * boxCollider.bounds.size.y + boxCollider.bounds.min.y;
		this.scrollButton.transform.position =  pos;

		_RatioWanted = _RatioCur = ratio;	// Make sure blend goes directly there.
		// Only a real change raises the flag, so Start's call with 0 on a fresh ratio of 0 does
		// not.
		if (startRatioCur != _RatioCur)
		{
			RatioHasChanged = true;
		}
	}

	//----------------------------------------
	public float GetRatio()
	{
		return _RatioCur;
	}

	//----------------------------------------
	private void OnDrawGizmos()
	{
		if(!this.isActiveAndEnabled) return;
		
		BoxCollider scrollMeterCollider = this.scrollMeter.gameObject.GetComponent<BoxCollider>();

		// 0 と 1 を示す球を描く
		Gizmos.color = Color.red;
		// The centre sphere marks ratio 0.5; the top one marks 1 and the bottom one marks 0, per
		// SetPositionByRatio's mapping.
		Gizmos.DrawWireSphere( scrollMeterCollider.bounds.center, 1.0f );
		Gizmos.DrawWireSphere( scrollMeterCollider.bounds.center + new Vector3(0, scrollMeterCollider.bounds.size.y * 0.5f, 0), 1.0f );
		Vector3 center = scrollMeterCollider.bounds.center + new Vector3(0, -scrollMeterCollider.bounds.size.y * 0.5f, 0);
		Gizmos.DrawWireSphere( center, 1.0f );
	}

	void Start()
	{
		var cameraGaugeTouchAreaButton = transform.FindChild( "CameraGaugeTouchArea" ).gameObject.GetComponent<tk2dButton>();
		// Presses on the touch area reach the gauge through OnOriginalAutoFire.
		cameraGaugeTouchAreaButton.ButtonAutoFireEvent += OnOriginalAutoFire;

		// Starts the cursor at the bottom of the gauge.
		this.SetPositionByRatio( 0.0f, false );

		GameObject	guiCameraObj		= GameObject.Find ("GUICamera");
		tk2dCamera	m_guiTk2dCamera		= guiCameraObj.GetComponent<tk2dCamera>();

		// A 1920×1080 screen with a 960×540 target resolution gives 2 on both axes.
		resolutionScale.x = Screen.width / m_guiTk2dCamera.TargetResolution.x;
		resolutionScale.y = Screen.height / m_guiTk2dCamera.TargetResolution.y;

		this.cursorYAtLastTouch = this.scrollButton.transform.position.y;
	}

	//------------------------------------
	private void SaveDeltaRatio()
	{
		// 保存先のファイルパス
		FileInfo fileInfo = new FileInfo( Application.dataPath + "BirdViewControlPointsRatio.csv" );

		// 追記モードで開く
		StreamWriter sw = fileInfo.AppendText();

		// 要素数
		sw.WriteLine( this.points.Length );

		// Each call appends one more record: the point count, then x, y and z on separate lines
		// for each point's offset from points[0] divided by maxD. The first point therefore always
		// writes three zeros.
		for(int i = 0 ; i < this.points.Length ; ++i)
		{
			// write it down in csv file.
			Vector3 r = this.points[i].position - this.points[0].position;
			float maxD = 52.68276f;
			Vector3 val = new Vector3( r.x / maxD, r.y / maxD, r.z / maxD );

			sw.WriteLine( val.x );
			sw.WriteLine( val.y );
			sw.WriteLine( val.z );
		}

		// 閉じる
		sw.Flush();
		sw.Close();
	}

	//------------------------------------
	private void Update()
	{
		float init = this._RatioCur;

		// 収束
		this._RatioCur += (this._RatioWanted - this._RatioCur) * this.cursorMoveSpeedScale;

		// Per-frame easing: with cursorMoveSpeedScale 0.2, a move from 0 to 1 goes 0.2, 0.36,
		// 0.488 and so on. Once the remaining gap is within epsilon, the ratio snaps to the target
		// and stops changing. The rate depends on frame count, not time.
		float diff = this._RatioWanted - this._RatioCur;

		// Comparing squares treats the gap by its size, whatever its sign.
		if(diff * diff <= this.epsilon * this.epsilon)
		{
			this._RatioCur = this._RatioWanted;
		}

		if(this._RatioCur != init)
		{
			this.RatioHasChanged = true;
		}
	}

	//----------------------------------------
	private Vector3 GetCursorPosition()
	{
		// Pixels are divided by resolutionScale, then half the screen in the same units is
		// subtracted, giving a centre-relative point. With scale 2 on a 1080-pixel-high screen, y
		// 900 becomes 450 − 270 = 180.
		Vector3 v = Vector3.zero;

		switch( Application.platform )
		{
		// Device
		case RuntimePlatform.IPhonePlayer:
		case RuntimePlatform.Android:
			// On devices only the first touch is used.
			v.x = Input.touches[0].position.x / resolutionScale.x;
			v.y = Input.touches[0].position.y / resolutionScale.y;
			
			// Device touches are divided by the scale, like the mouse branch, and then are
			// made center-relative.
			v.x -= Screen.width * 0.5f / resolutionScale.x;				
			v.y -= Screen.height * 0.5f / resolutionScale.y;

			break;

		// Unity Editor|WebPlayer|Etc...
		default:
			v.x = Input.mousePosition.x / resolutionScale.x;
			v.y = Input.mousePosition.y / resolutionScale.y;
			
			v.x -= Screen.width * 0.5f / resolutionScale.x;				
			v.y -= Screen.height * 0.5f / resolutionScale.y;

			break;
		}

		return v;
	}

	//----------------------------------------
	public void OnGaugeTouch( float clampCursorY )
	{
		BoxCollider scrollMeterCollider = this.scrollMeter.gameObject.GetComponent<BoxCollider>();
		
		// ドラッグ操作有効化時のために
		this.cursorYAtLastTouch = this.scrollButton.transform.position.y;
		
		// This is the inverse of SetPositionByRatio's mapping: with bounds.min.y −50 and height
		// 100, y 0 gives 0.5. Only the wanted ratio is set, so the cursor jumps while GetRatio
		// eases.
		this._RatioWanted = (clampCursorY - scrollMeterCollider.bounds.min.y) / scrollMeterCollider.bounds.size.y;

		this.scrollButton.transform.SetPositionY( clampCursorY );
	}

	//----------------------------------------
	void OnOriginalAutoFire (tk2dButton source)
	{
		BoxCollider boxCollider = this.scrollMeter.gameObject.GetComponent<BoxCollider>();

		// Nothing happens when the clamped y equals the cursor's current y, as when a finger rests
		// past a gauge end.
		float y = Mathf.Clamp( this.GetCursorPosition().y, boxCollider.bounds.min.y, boxCollider.bounds.max.y );

		if(y != this.scrollButton.transform.position.y)
		{
			this.OnGaugeTouch( y );
		}
	}

	//----------------------------------------
	public void ViewButtonPressed_Tutorial(Vector3 vecPoint)
	{
		BoxCollider boxCollider = this.scrollMeter.gameObject.GetComponent<BoxCollider>();
		
		// Same as OnOriginalAutoFire, but the caller supplies the screen point.
		float y = Mathf.Clamp( this.GetCursorPosition_Tutorial(vecPoint).y, boxCollider.bounds.min.y, boxCollider.bounds.max.y );
		
		if(y != this.scrollButton.transform.position.y)
		{
			this.OnGaugeTouch( y );
		}
	}


	//--------------------------------------
	private Vector3 GetCursorPosition_Tutorial(Vector3 vecPoint)
	{
		// Applies GetCursorPosition's mouse-branch conversion to the given point.
		Vector3 v = Vector3.zero;
		
		v.x = vecPoint.x / resolutionScale.x;
		v.y = vecPoint.y / resolutionScale.y;
		
		v.x -= Screen.width * 0.5f / resolutionScale.x;				
		v.y -= Screen.height * 0.5f / resolutionScale.y;
		
		return v;
	}
}
