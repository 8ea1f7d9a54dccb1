/*
 * Places a follow camera behind and above the ball after a shot. StartStartBallCamera records the
 * owner and the ball as the target, keeps the Camera component switched off, and starts a
 * coroutine. The coroutine waits until a timer runs out or OnGreen has been signalled, then turns
 * rendering on and asks the owner to switch over from the player camera. Meanwhile each LateUpdate
 * places the camera from the ball position, the horizontal heading set through MoveDirection, and
 * either the putter or the normal distance/angle/height set, zooming in after OnGreen.
 */
using System.Collections;
using UnityEngine;


/// <summary>
/// バードビューにおけるボールを飛ばした直後のカメラ
/// </summary>
public class BallCamera : BallCameraBase
{
    #region Unity Editor パラメータ

    /// <summary>
    /// Normal set: distance behind the ball, a yaw offset in degrees subtracted from the ball
    /// heading, and height above the ball. Used when the club is not Patter, or once
    /// putterOutCamera has latched.
    /// </summary>
    [SerializeField]
    private float distance = 10.0f;
    [SerializeField]
    private float ballAngle = 45.0f;
    [SerializeField]
    private float height = 5.0f;

    /// <summary>
    /// Putter set, used only while the current club is Patter and putterOutCamera is still false.
    /// </summary>
    [SerializeField]
    private float patterDistance = 2.0f;
    [SerializeField]
    private float patterBallAngle = 45.0f;
    [SerializeField]
    private float patterHeight = 2.0f;

    [SerializeField]
    private float heightDamping = 2.0f;

    /// <summary>
    /// Seconds the coroutine waits, counted down in fixedDeltaTime steps, before enabling this
    /// camera, unless OnGreen is signalled first.
    /// </summary>
    [SerializeField]
    private float changeBallCameraTime = 2.0f;

    #endregion

    // Save the previous position to make sure it has changed
    private Vector3 _PosPrev;
    private Quaternion _RotPrev;

    /// <summary>
    /// Latched true on the first frame ball.renderflag is seen set, which switches to the normal
    /// set for the rest of the shot. It is reset only when the coroutine starts.
    /// </summary>
    private bool putterOutCamera;
                
    #region CameraBase
    public override void StartStartBallCamera(bool isPutter, PlayerKanrenMatomari owner)
    {
        // A held coroutine blocks a second start. The field is cleared only by
        // StopStartBallCamera, not when the coroutine ends, so StopStartBallCamera must be called
        // before the next shot can start one. Nothing happens while the owner's camera folder is
        // inactive in the hierarchy.
        if (coroutine_StartBallCamera == null && owner.CameraFolder.activeInHierarchy)
        {
            gameObject.SetActive(true);
            // The GameObject is activated so LateUpdate starts tracking at once, but rendering
            // stays off until the coroutine enables it.
            GetComponent<Camera>().enabled = false;
            //AudioListenerがあればオフにする
            AudioListener listener = GetComponent<AudioListener>();
            if (listener != null)
            {
                listener.enabled = false;
            }
            this.Target = owner.ball.transform;
                        
            Owner = owner;
            // Keeping the enumerator lets StopStartBallCamera stop exactly this coroutine.
            coroutine_StartBallCamera = StartBallCamera(isPutter, owner);
            StartCoroutine(coroutine_StartBallCamera);
        }
    }
    public override void StopStartBallCamera()
    {
        if (coroutine_StartBallCamera != null)
        {
            StopCoroutine(coroutine_StartBallCamera);
            coroutine_StartBallCamera = null;
        }
    }
    #endregion


    /// <summary>
    /// The snapshots change only when UpdatePreviousPosition/UpdatePreviousRotation are called, so
    /// "changed" means changed since the caller's last snapshot.
    /// </summary>
    public override bool PositionHasChanged()
    {
        bool hasChanged = _PosPrev != transform.position;
        return hasChanged;
    }

    public override void UpdatePreviousPosition()
    {
        _PosPrev = transform.position;
    }

    public override bool RotationHasChanged()
    {
        bool hasChanged = _RotPrev != transform.rotation;
        return hasChanged;
    }

    public override void UpdatePreviousRotation()
    {
        _RotPrev = transform.rotation;
    }

    void Start()
    {
        onGreenZoomTimer = 0.0f;
    }
    
    /// <summary>
    ///     タイミング的にLateUpdateが良いらしい。
    /// </summary>
    void LateUpdate()
    {
        // Until a target exists, or once the owner reports game over or OB, the camera keeps its
        // last pose.
        if (Target == null || Owner.IsGameOver || Owner.IsOb)
        {
            return;
        }

        if (Owner.ball.renderflag && !putterOutCamera) 
        {
            putterOutCamera = true;
        }


        float angle = 0.0f;
        float distanceFromTarget = 0.0f;
        float height_ = 0.0f;
        if (Owner.clubSelecter.CurrentClubType == Club.Type.Patter  && putterOutCamera == false)
        {
            angle = patterBallAngle;
            distanceFromTarget = patterDistance;
            height_ = patterHeight;
        } 
        else 
        {
            angle = ballAngle;
            distanceFromTarget = distance;
            height_ = height;
            // The zoom runs only after OnGreen has made the timer positive. From then on the timer
            // grows by deltaTime every frame.
            if (onGreenZoomTimer > 0.0f)
            {
                float t = Mathf.Min(1.0f, onGreenZoomTimer / ballCameraParams.OnGreenZoomTime);
                float oneminus = 1.0f - t;
                float powered = Mathf.Pow(oneminus, 1.5f);
                // Ease-out curve 1-(1-t)^1.5. Example: zoom time 2 and timer 1 give t 0.5 and a
                // ratio of about 0.646. With distance 10 and zoom distance 4, the distance becomes
                // about 6.12. The height target is 4/10*5 = 2, so the height becomes about 3.06.
                // Once t reaches 1 the values hold.
                float lerpratio = 1.0f - powered;
                distanceFromTarget
                    = Mathf.Lerp(distance, ballCameraParams.OnGreenZoomDistance, lerpratio);
                height_
                    = Mathf.Lerp(height, ballCameraParams.OnGreenZoomDistance/distance * height, lerpratio);
                onGreenZoomTimer += Time.deltaTime;
            }
        }

        // 向いている方向からY軸回りの角度を求める

        float thf = Vector3.Angle(Vector3.forward, moveDirection);
        // Vector3.Angle is unsigned, 0 to 180. The cross product's y equals the heading's x, so a
        // heading toward -x gets a negative yaw. Example: heading (-1,0,0) gives 90, which becomes
        // -90.
        Vector3 scros = Vector3.Cross(Vector3.forward, moveDirection);
        if (scros.y < 0)  // 外積の向きで角度に符号を付ける。
        {
            thf = -thf;
        }
        // Example: heading yaw 0, angle 45 and distance 10 put the camera at about (+7.07, height,
        // -7.07) from the ball, behind it and to the +x side.
        Quaternion angQ = Quaternion.Euler(0, thf - angle, 0);

        transform.position = Target.position;

        transform.position -= angQ * Vector3.forward * distanceFromTarget;
        transform.position =
            new Vector3(transform.position.x, transform.position.y + height_, transform.position.z);
        // LookAt runs after the final position is set, so the ball stays centred whatever the
        // height.
        transform.LookAt(Target);
    }

    #region BallCamera

    /// <summary>
    /// ボールの移動方向。Y成分を除いて正規化して保持する。
    /// </summary>
    public Vector3 MoveDirection
    {
        set
        {
            // Only the horizontal heading is kept, as a unit vector. A purely vertical input
            // normalizes to zero, and then the yaw in LateUpdate falls back to 0.
            moveDirection = value;
            moveDirection.y = 0;
            moveDirection.Normalize();
        }
    }

    /// <summary>
    /// グリーンに達したかどうかを記録する。
    /// </summary>
    public void OnGreen()
    {
        // Only the first call starts the zoom. 0.01 makes the timer positive so LateUpdate begins
        // advancing it, and later calls do not restart it.
        if (onGreenZoomTimer == 0.0f)
        {
            onGreenZoomTimer = 0.01f;
        }
    }

    public void Reset_()
    {
        // Returns LateUpdate to the unzoomed values and lets the next OnGreen start the zoom
        // again.
        onGreenZoomTimer = 0.0f;        
    }

    public bool IsOnGreen()
    {
        // True from the first OnGreen until Reset_ is called or Start runs.
        return (onGreenZoomTimer == 0.0f) ? false : true;
    }

    #endregion

    #region コルーチン
    private IEnumerator StartBallCamera(bool isPutter, PlayerKanrenMatomari owner)
    {
        putterOutCamera = false;
        // With isPutter the coroutine ends at once, without enabling the Camera component or
        // switching cameras.
        if(isPutter)
        {
        }
        else
        {
            float timeLeft = changeBallCameraTime;
            while (true)
            {
                if (IsOnGreen())
                {
                    break;
                }
                else
                {
                    // The on-green check runs before each wait, so OnGreen ends the loop early.
                    // Example: 2 seconds with fixedDeltaTime 0.02 means at most 100 waits.
                    yield return new WaitForSeconds(Time.fixedDeltaTime);
                    timeLeft -= Time.fixedDeltaTime;
                    if(timeLeft <= 0.0f)
                    {
                        break;
                    }
                }
            }

            // Checked after the wait so that a ball already in the cup leaves the player camera in
            // charge.
            if (!owner.ball.IsCupIn )
            {
                GetComponent<Camera>().enabled = true;
                owner.ChangeToBallCameraFromPlayerCamera();
            }
        }
        yield break;
    }
    #endregion コルーチン

    #region Private Member

    [SerializeField]
    private BallCameraParams ballCameraParams;

    /// <summary>
    /// Horizontal unit heading written by MoveDirection. It is zero until first set.
    /// </summary>
    private Vector3 moveDirection;

    //ボールがグリーンに達した瞬間を規定すれば、グリーンに達した周回でズームできる。
    private float onGreenZoomTimer;

    #endregion
    /// <summary>
    /// 実行されるコルーチン
    /// </summary>
    private IEnumerator coroutine_StartBallCamera;
}
