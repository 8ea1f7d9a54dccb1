/*
 * Runs an overhead camera that the player can pan across the ground and zoom by narrowing the
 * field of view. Start records the starting local position, rotation and field of view, and
 * registers the camera with the stage flow. SetActive restores those defaults, raises the camera
 * for certain stages, and starts or stops the UpdateLookdown coroutine. That coroutine runs every
 * frame: mobile platforms go to touch panning, and every other platform goes to keyboard panning
 * and zooming.
 */
using System.Collections;
using UnityEngine;

public class LookdownCamera : CameraBase
{
    #region Parameter

    //***********************************
	// デフォルト状態
	//***********************************
    private Vector3 mDefaultPos;
    /// <summary>
    /// Captured in Start and written back on every SetActive call, together with mDefaultPos.
    /// </summary>
    private Vector3 mDefaultRot;
    //実行中のカメラの上下左右移動速度
    [SerializeField]
    private float moveSpeed = 10;
    //実行中のカメラのズーム速度
    [SerializeField]
    private float zoomSpeed = 20;
    //実行中のカメラの視野角(最小値)
    [SerializeField]
    private float minFieldOfView = 1;
    //定義されたデフォルト画角
    private float mDefaultFieldOfView;
    //前回のピンチズーム時の距離
    private float mLastPinchRadius;

    #endregion


    private void Start()
    {
        mDefaultPos = transform.localPosition;
        mDefaultRot = transform.localEulerAngles;
        // The field of view captured here is also the widest the zoom code allows, so zooming out
        // can never go past the starting view.
        mDefaultFieldOfView = GetComponent<Camera>().fieldOfView;

        // Registration is skipped when no stage flow exists, so the camera still works in a scene
        // without one.
        if (Singleton<StageFlowBase>.Instance != null)
        {
            Singleton<StageFlowBase>.Instance.RegisterLookdownCamera(this);
        }
    }


    public override void SetActive(bool active)
    {
        // This reads the defaults captured in Start, so SetActive assumes Start has already run.
        // The position is reset first so that each stage adjustment below starts from the default
        // and never stacks on an earlier one.
        transform.localPosition = mDefaultPos;

        if (Singleton<Game>.Instance.ClassType == CourseSelect.CourseTypes.One)
        {
            //カメラ位置の調整
            int formatStageNo = Singleton<Game>.Instance.StageNo + 1;

            // StageNo is zero-based here, and adding 1 gives the number the cases test. For
            // example, StageNo 15 becomes 16 and the camera is raised 40 units above its default.
            switch (formatStageNo)
            {
                case 16:
                case 35:
                case 50:
                    {
                        Vector3 adjustPosition = this.mDefaultPos;
                        adjustPosition.y += 40f;
                        transform.localPosition = adjustPosition;
                    }
                    break;
            }

            // Stage 13 gets a smaller lift of 20 units. The switch above never matches 13, so only
            // one lift applies.
            if (formatStageNo == 13)
            {
                Vector3 adjustPosition = this.mDefaultPos;
                adjustPosition.y += 20f;
                transform.localPosition = adjustPosition;
            }

        }
        else if (Singleton<Game>.Instance.ClassType == CourseSelect.CourseTypes.Zero)
        {
            int formatStageNo = Singleton<Game>.Instance.StageNo + 1;

            // In the Zero course only stages 22 and 31 are raised 40 units; other courses and
            // stages keep the default height.
            if (22 == formatStageNo || 31 == formatStageNo)
            {
                Vector3 adjustPosition = this.mDefaultPos;
                adjustPosition.y += 40f;
                transform.localPosition = adjustPosition;
            }
        }



        // Rotation and field of view are reset on both activation and deactivation, so any pan or
        // zoom from the last session is undone.
        transform.localEulerAngles = mDefaultRot;
        GetComponent<Camera>().fieldOfView = mDefaultFieldOfView;
        // The object is activated before StartCoroutine because Unity cannot start a coroutine on
        // an inactive GameObject. Deactivating the object also stops its coroutines.
        gameObject.SetActive(active);

        //update処理の有効無効
        if (active)
        {
            // The coroutine is started and stopped by its string name, which must match the method
            // name UpdateLookdown.
            StartCoroutine("UpdateLookdown");
        }
        else
        {
            StopCoroutine("UpdateLookdown");
        }

    }


    #region Private Methods

    /// <summary>
    /// カメラ移動・ズーム処理
    /// </summary>
    private IEnumerator UpdateLookdown()
    {
        // Loops until it is stopped by SetActive(false) or by deactivation; yield return 0 waits
        // one frame between passes.
        while (true)
        {
            //プラットフォームによって変更するのは、タッチイベントを取得しても、2本目の指のイベントが取れないことがあるため
            //http://forum.unity3d.com/threads/cant-detect-touches-on-android-2-fingers.205576/
	        switch(Application.platform)
	        {
		        // Mobile players get touch panning only; every other platform, editors included,
		        // uses the keyboard.
		        case RuntimePlatform.Android:
		        case RuntimePlatform.IPhonePlayer:
                    UpdateLookdownTouch();
			        break;	
		        default:
                    UpdatePosKey();
                    UpdateZoomKey();			
			        break;
	        }
            
            yield return 0;
        }
    }


    /// <summary>
    /// Touch:Lookdown
    /// </summary>
    private void UpdateLookdownTouch()
    {
        // Only a single touching finger pans the camera.
        if (Input.touchCount == 1)
        {
            //ポジション変更
            UpdatePosTouch();
        }
        else if (Input.touchCount == 2)
        {
        }
    }



	// タッチによるポジション変更
    private void UpdatePosTouch()
    {
		// The finger's screen movement since the last frame is mapped onto X and Z, so a vertical
		// swipe becomes a forward or back component.
		Vector3 move = new Vector3(Input.touches[0].deltaPosition.x,0,Input.touches[0].deltaPosition.y);
		float moveSqr = move.magnitude;
		// Movements of 2 pixels or less in a frame are ignored. After Normalize only the direction
		// matters, so swipe speed does not change pan speed.
		if(moveSqr <= 2)
		{
			//移動させる距離ではない
			return;
		}
		move.Normalize();

		Vector3 pos = transform.position;
		Vector3 rot = transform.eulerAngles;
        Vector3 forward = transform.forward;

        //カメラを水平方向にのみ移動させるため、ベクトルをY=0で調整
        forward.y = 0;
        // Flattening keeps the camera's height fixed. If the camera looks straight down, the
        // flattened vector has no length and Normalize leaves it zero, so forward and back panning
        // do nothing.
        forward.Normalize();

        // Touch panning runs at 4 times the keyboard rate; for example, moveSpeed 10 at 60 fps
        // moves about 0.67 units per frame.
        float deltaMove = 4f * this.moveSpeed * Time.deltaTime;
        // The 0.7 thresholds accept swipes within about 45 degrees of an axis. A diagonal such as
        // (0.71, 0, 0.71) passes both tests and pans on both axes at once. Movement is opposite to
        // the swipe, so swiping up moves the camera back, like dragging the ground.
        if (move.z > 0.7f)
        {
            pos -= forward * deltaMove;
        }
        //奥に移動
        else if (move.z < -0.7f)
        {
            pos += forward * deltaMove;
        }

        //左 (ブレがあるため、0.7で評価)
		if (move.x <-0.7f)
        {
            pos += transform.right * deltaMove;
        }
        //右
        else if (move.x > 0.7f)
        {
            pos -= transform.right * deltaMove;
        }
		
        transform.position = pos;
        transform.eulerAngles = rot;
    }



    private void UpdateZoomTouch()
    {
        //いずれかの指の始点に条件が合致した場合、フラグを立てる
        var began = false;
        foreach (var touch in Input.touches)
        {
            if (touch.phase == TouchPhase.Began)
            {
                began = true;
                break;
            }
        }

        //条件が満たされた場合、スワイプの間隔を保存する
        if (began)
        {
            //1本目と2本目の指の距離(2乗)を保存
            mLastPinchRadius = Vector2.SqrMagnitude(Input.touches[0].position - Input.touches[1].position);
            return;
        }
        //2本目以降は1本目と2本目の座標を計算して、現在のスワイプの間隔を保存
        else
        {
            var radius = Vector2.SqrMagnitude(Input.touches[0].position - Input.touches[1].position);

         //調整すべき画角をzoomSpeedから調整
         GetComponent<Camera>().fieldOfView -= (mLastPinchRadius - radius) * this.zoomSpeed * Time.deltaTime;
         //定められた数値内に変更
         GetComponent<Camera>().fieldOfView = Mathf.Clamp(GetComponent<Camera>().fieldOfView, minFieldOfView, mDefaultFieldOfView);
        }
    }


    /// <summary>
    /// キー入力によるカメラ移動
    /// </summary>
    private void UpdatePosKey()
    {
        Vector3 pos = transform.position;
        Vector3 rot = transform.eulerAngles;
        Vector3 forward = transform.forward;
		
		//Y=0に調整(水平方向のみ移動)
		forward.y=0;
		forward.Normalize();

        // Keyboard panning moves moveSpeed units per second. Because of the else branches, W wins
        // over S and A wins over D when both keys are held.
        float deltaMove = moveSpeed * Time.deltaTime;

		//前
		if(Input.GetKey("w"))
        {
            pos += forward * deltaMove;
        }
        //後ろ
        else if(Input.GetKey("s"))
        {
            pos -= forward * deltaMove;
        }

        //左
        if(Input.GetKey("a"))
        {
            // transform.right is used without flattening, unlike forward.
            pos -= transform.right * deltaMove;
        }
        //右
        else if(Input.GetKey("d"))
        {
            pos += transform.right * deltaMove;
        }

        transform.position = pos;
        transform.eulerAngles = rot;
    }


    /// <summary>
    /// キー入力によるズーム
    /// </summary>
    private void UpdateZoomKey()
    {
        // Up narrows the field of view to zoom in, never below minFieldOfView, and down widens it,
        // never above the starting field of view. For example, zoomSpeed 20 at 60 fps changes it
        // by about 0.33 degrees per frame.
        float pSpeed = zoomSpeed * Time.deltaTime;

        //上
        if(Input.GetKey("up"))
        {
            GetComponent<Camera>().fieldOfView -= pSpeed;
             //定められた数値内に変更
            if (GetComponent<Camera>().fieldOfView < minFieldOfView)
                GetComponent<Camera>().fieldOfView = minFieldOfView;

        }
        //下
        else if(Input.GetKey("down"))
        {
            GetComponent<Camera>().fieldOfView += pSpeed;
             //定められた数値内に変更
            if (GetComponent<Camera>().fieldOfView > mDefaultFieldOfView)
                GetComponent<Camera>().fieldOfView = mDefaultFieldOfView;
        }        
    }


    #endregion
}
