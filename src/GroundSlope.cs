/*
 * Drives a small inset model of the ground under the golf ball. It shows one of three models
 * (rough, green or bunker) with materials for the surface found below the ball, and tilts each
 * model's four edge bones to follow the local slope. It also animates the inset ball's height and
 * spin. Awake caches the bones, balls, renderers and the balls' start positions, and
 * OnBallPositionChanged does the per-call work from the stage's ball and player. InitGroundSlope
 * and ResetGroundSlope put the cached ball positions back between uses.
 */
using UnityEngine;

public class GroundSlope : MonoBehaviour
{
	public enum Type
	{
		Rough0,
		Rough1,
		Fairway,
		Green,
		Bunker,
		Water,
		Unknown,
	}
	
	/// <summary>
	/// Ground plus water-hazard layers. Every downward raycast uses this mask, so a miss means no
	/// such collider lies within 200 units below the probe's level.
	/// </summary>
	private int layerMask;
	/// <summary>
	/// Layer index checked against the hit collider's layer to detect water when no known physic
	/// material name matches.
	/// </summary>
	private int waterHazardLayer;
	
	/// <summary>
	/// Multiplier applied to raw ground-height differences before they are clamped into a bone
	/// offset, so larger values tilt the model more for the same slope.
	/// </summary>
	[SerializeField] private float adjustHeight = 4.0f;
	/// <summary>
	/// Degrees of inset-ball spin per call for each unit of rigidbody speed.
	/// </summary>
	[SerializeField] private float ballRotationSpeed;

	[SerializeField]
	private GameObject roughObj;			// ラフ
	[SerializeField]
	private GameObject greenObj;			// グリーン
	[SerializeField]
	private GameObject bunkerObj;			// バンカー
	
	/// <summary>
	/// Last applied local y of each edge bone, starting at the neutral 1.5. Each call moves a bone
	/// at most 0.05 away from this value.
	/// </summary>
	private float upHeight = 1.5f;
	private float downHeight = 1.5f;
	private float rightHeight = 1.5f;
	private float leftHeight = 1.5f;
	
	
	private GameObject roughUpBone;
	private GameObject roughDownBone;
	private GameObject roughRightBone;
	private GameObject roughLeftBone;
	private GameObject greenUpBone;
	private GameObject greenDownBone;
	private GameObject greenRightBone;
	private GameObject greenLeftBone;
	private GameObject bunkerUpBone;
	private GameObject bunkerDownBone;
	private GameObject bunkerRightBone;
	private GameObject bunkerLeftBone;

	private GameObject roughBallObj;
	private GameObject greenBallObj;
	private GameObject bunkerBallObj;
	
	private SkinnedMeshRenderer roughRenderer;
	private SkinnedMeshRenderer greenRenderer;
	private SkinnedMeshRenderer bunkerRenderer;
	
	public Material[] materialRough0;
	public Material[] materialRough1;
	public Material[] materialFairway;
	public Material[] materialGreen;
	public Material[] materialBunker;
	public Material[] materialWater;
	
	/// <summary>
	/// Bounce count already reacted to. Because it starts at 1, the first call with zero bounces
	/// resets it to 0 and starts the rise.
	/// </summary>
	private int mBallBound = 1;
	
	/// <summary>
	/// Start local positions of the rough, green and bunker balls, in that order.
	/// </summary>
	Vector3[] ballVac = new Vector3[3];
	
	/// <summary>
	/// Surface currently shown. Models and materials are swapped only when the detected type
	/// differs from it.
	/// </summary>
	private Type faceType = Type.Unknown;
	
	public GameObject SplashEffectObj;
	
	/// <summary>
	/// Offset added to the inset ball's base y, driven by the BallState machine below.
	/// </summary>
	private float mBallHeight;
	private int mBallState;
	private float mBallFloatTime;
	
	private bool mWaterEffectOn;
	
	enum BallState
	{
		Idle = 0,
		Up = 1,
		Float = 2,
		Down = 3,
		Fall = 4,
	};
	
	/// <summary>
	/// Each model needs a grass child holding grass_n, grass_s, grass_e and grass_w bones, plus a
	/// ball child and a ":set" child with a skinned mesh. The n, s, e and w bones are used as up,
	/// down, right and left.
	/// </summary>
	private void Awake()
	{
		Transform t;
		
		// grass bone
		t = roughObj.transform.FindChild("grass");
		roughUpBone = t.transform.FindChild("grass_n").gameObject;
		roughDownBone = t.transform.FindChild("grass_s").gameObject;
		roughRightBone = t.transform.FindChild("grass_e").gameObject;
		roughLeftBone = t.transform.FindChild("grass_w").gameObject;
		
		t = greenObj.transform.FindChild("grass");
		greenUpBone = t.transform.FindChild("grass_n").gameObject;
		greenDownBone = t.transform.FindChild("grass_s").gameObject;
		greenRightBone = t.transform.FindChild("grass_e").gameObject;
		greenLeftBone = t.transform.FindChild("grass_w").gameObject;
		
		t = bunkerObj.transform.FindChild("grass");
		bunkerUpBone = t.transform.FindChild("grass_n").gameObject;
		bunkerDownBone = t.transform.FindChild("grass_s").gameObject;
		bunkerRightBone = t.transform.FindChild("grass_e").gameObject;
		bunkerLeftBone = t.transform.FindChild("grass_w").gameObject;
		
		// ball
		roughBallObj = roughObj.transform.FindChild("ball").gameObject;
		greenBallObj = greenObj.transform.FindChild("ball").gameObject;
		bunkerBallObj = bunkerObj.transform.FindChild("ball").gameObject;
		
		ballVac[0] = roughBallObj.transform.localPosition;
		ballVac[1] = greenBallObj.transform.localPosition;
		ballVac[2] = bunkerBallObj.transform.localPosition;
		
		roughRenderer = roughObj.transform.FindChild("Rough:set").gameObject.GetComponentInChildren<SkinnedMeshRenderer>();
		greenRenderer = greenObj.transform.FindChild("Green:set").gameObject.GetComponentInChildren<SkinnedMeshRenderer>();
		bunkerRenderer = bunkerObj.transform.FindChild("Bunker:set").gameObject.GetComponentInChildren<SkinnedMeshRenderer>();
		
		// Rough materials are assigned while the rough model is active, and all three models end
		// up hidden.
		roughObj.SetActive(true);
		greenObj.SetActive(false);
		bunkerObj.SetActive(false);
		
		roughRenderer.materials = materialRough0;
		
		roughObj.SetActive(false);
		bunkerObj.SetActive(false);
		
		layerMask = Utility.GROUND_ONLY_LAYER_MASK | Utility.WATER_HAZARD_ONLY_LAYER_MASK;
		
		waterHazardLayer = LayerMask.NameToLayer("WaterHazard");
	}
	
	//--------------------------------------------
	// HoleOutの初期化
	//--------------------------------------------
	public void InitGroundSlope()
	{
		// faceType is kept here, so after hiding all models the next OnBallPositionChanged shows
		// one again only if the detected surface differs from the last one.
		roughBallObj.transform.localPosition = ballVac[0];
		greenBallObj.transform.localPosition = ballVac[1];
		bunkerBallObj.transform.localPosition = ballVac[2];
		
		mBallHeight = 0;
		
		roughObj.SetActive(false);
		greenObj.SetActive(false);
		bunkerObj.SetActive(false);
	}

	//--------------------------------------------
	// リセット
	//--------------------------------------------
	public void ResetGroundSlope()
	{
		roughBallObj.transform.localPosition = ballVac[0];
		greenBallObj.transform.localPosition = ballVac[1];
		bunkerBallObj.transform.localPosition = ballVac[2];
		
		mBallHeight = 0;
		
		// Starting from height 0, the Up state lifts the inset ball to 20 and then lets it bob.
		mBallState = (int)BallState.Up;
	}
	
	/// <summary>
	/// Lets the ground the ball touches override the raycast guess. Rock and Rough give Rough0, and
	/// Fairway, Water, Bunker and Green map directly. Stone, any other type or a null ground keep
	/// the passed-in type.
	/// </summary>
	public Type InvestigateGround( Type type, Ground ground = null )
	{
		if (ground == null)
		{
			return type;
		}
		
		switch (ground.GetType())
		{
			case Ground.Type.Stone:		break;
			case Ground.Type.Rock:		return Type.Rough0;
			
			case Ground.Type.Rough:		return Type.Rough0;
				
			case Ground.Type.Fairway:	return Type.Fairway;
			
			case Ground.Type.Water:		return Type.Water;
				
			case Ground.Type.Bunker:	return Type.Bunker;
				
			case Ground.Type.Green:		return Type.Green;
		}
		
		return type;
	}

	/// <summary>
	/// Rise and fall rates use Time.deltaTime, so they are per second only when this runs once per
	/// frame. With no player, height stays 0, and the Fall state uses that as ground level.
	/// </summary>
	public void OnBallPositionChanged()
	{
		// グリーン傾斜
		Player player = Singleton<StageFlowBase>.Instance.PlayerPlayer.player;		
		Ball ball = Singleton<StageFlowBase>.Instance.PlayerPlayer.ball;
		float height = 0;
		
		if (player != null)
		{
			Vector3 forward = player.transform.forward;

			Vector3 bPos = Singleton<StageFlowBase>.Instance.Ball.transform.position;
			height = bPos.y;
			
			// 球下面のGroundを取得
			Vector3 top = bPos + new Vector3(0, 200, 0);
			RaycastHit hit;
			
			// Casts from 200 above the ball straight down for 400 units, and height becomes the
			// ground y under the ball.
			bool f = Physics.Raycast(top, -Vector3.up, out hit, 400, layerMask);
			if (f)
			{
				height = hit.point.y;
				
				PhysicMaterial mat = hit.collider.material;
				
				// Fallback used when the collider's material matches none of the names and the
				// collider is not on the water layer.
				Type type = Type.Green;
				
				// The names end in " (Instance)" because Collider.material returns an instanced
				// copy.
				if (mat.name == "Green (Instance)")						type = Type.Green;
				else if (mat.name == "Fairway (Instance)")				type = Type.Fairway;
				else if (mat.name == "Rough (Instance)")				type = Type.Rough0;
				else if (mat.name == "Bunker (Instance)")				type = Type.Bunker;
				else if (hit.collider.gameObject.layer == waterHazardLayer)	type = Type.Water;
				
				// ball.ContactGround, when set and mapped, wins over the material-based guess.
				type = InvestigateGround(type, ball.ContactGround);
				
				if (faceType != type)
				{
					faceType = type;
					
					// Fairway reuses the green model with fairway materials, and Water reuses the
					// bunker model with water materials.
					switch (faceType)
					{
						case Type.Green:
							{
								roughObj.SetActive(false);
								greenObj.SetActive(true);
								bunkerObj.SetActive(false);
								greenRenderer.materials = materialGreen;
								break;
							}
						case Type.Fairway:
							{
								roughObj.SetActive(false);
								greenObj.SetActive(true);
								bunkerObj.SetActive(false);
								greenRenderer.materials = materialFairway;
								break;
							}
						case Type.Rough0:
							{
								roughObj.SetActive(true);
								greenObj.SetActive(false);
								bunkerObj.SetActive(false);
								roughRenderer.materials = materialRough0;
								break;
							}
						case Type.Rough1:
							{
								roughObj.SetActive(true);
								greenObj.SetActive(false);
								bunkerObj.SetActive(false);
								roughRenderer.materials = materialRough1;
								break;
							}
						case Type.Bunker:
							{
								roughObj.SetActive(false);
								greenObj.SetActive(false);
								bunkerObj.SetActive(true);
								bunkerRenderer.materials = materialBunker;
								break;	
							}		
						case Type.Water:
							{
								roughObj.SetActive(false);
								greenObj.SetActive(false);
								bunkerObj.SetActive(true);
								bunkerRenderer.materials = materialWater;
								break;	
							}		
						
					}
				}
			}
			else
			{
				// No ground or water collider under the ball is treated as water.
				if (faceType != Type.Water)
				{
					faceType = Type.Water;
					
					roughObj.SetActive(false);
					greenObj.SetActive(false);
					bunkerObj.SetActive(true);
					bunkerRenderer.materials = materialWater;
				}
			}
			
			// Largest change allowed per call in any edge bone's local y.
			float div = 0.05f;
			
			// u
			{
				// Flattened to the horizontal so the probe sits one unit ahead of the ball in the
				// player's facing direction, whatever the player's tilt.
				Vector3 dir = player.transform.forward;
				dir.y = 0;
				dir.Normalize();
				
				Vector3 p = bPos + dir;
				Vector3 bottom = p + new Vector3(0, 200, 0);
				
				RaycastHit result;
				bool flag = Physics.Raycast(bottom, -Vector3.up, out result, 400, layerMask);
				
				if (flag)
				{
					float nowHeight = result.point.y;
					// Positive when the ground ahead is higher than the ground under the ball.
					float h = nowHeight - height;
					
					h *= adjustHeight;
					
					// Clamping keeps the target y, 1.5 + h, between 1.0 and 2.0. Example: ground
					// 0.1 higher with adjustHeight 4 gives h 0.4 and a target of 1.9.
					if (h > 0.5f)
					{
						h = 0.5f;
					}
					else if (h < -0.5f)
					{
						h = -0.5f;
					}
					
					Vector3 vac = roughUpBone.transform.localPosition;
					
					// Steps toward the target by at most div, and inside the ±div band the bone
					// keeps its current y. From 1.5 toward 1.9 the bone goes 1.55, 1.60 and so on,
					// stopping near 1.85, within 0.05 of the target.
					if (1.5f + h > upHeight + div)
						vac.y = upHeight + div;
					else if (1.5f + h < upHeight - div)
						vac.y = upHeight - div;
					
					upHeight = vac.y;
					
					// All three models' bones on this side get the same position, so swapping
					// models keeps the slope.
					roughUpBone.transform.localPosition = vac;
					greenUpBone.transform.localPosition = vac;
					bunkerUpBone.transform.localPosition = vac;
				}
				else
				{
					// A missed probe snaps the bone straight to the neutral 1.5, and upHeight is
					// left as it was.
					Vector3 vac = roughUpBone.transform.localPosition;
					vac.y = 1.5f;
					roughUpBone.transform.localPosition = vac;
					greenUpBone.transform.localPosition = vac;
					bunkerUpBone.transform.localPosition = vac;
				}
			}
			
			// d
			{
				Vector3 dir = player.transform.forward;
				dir.y = 0;
				dir.Normalize();
				
				// Same as the probe ahead, but one unit behind the ball.
				Vector3 p = bPos - dir;
				Vector3 bottom = p + new Vector3(0, 200, 0);
				
				RaycastHit result;
				bool flag = Physics.Raycast(bottom, -Vector3.up, out result, 400, layerMask);
				
				if (flag)
				{
					float nowHeight = result.point.y;
					float h = nowHeight - height;
				
					h *= adjustHeight;
					
					if (h > 0.5f)
					{
						h = 0.5f;
					}
					else if (h < -0.5f)
					{
						h = -0.5f;
					}
					
					Vector3 vac = roughDownBone.transform.localPosition;
					
					if (1.5f + h > downHeight + div)
						vac.y = downHeight + div;
					else if (1.5f + h < downHeight - div)
						vac.y = downHeight - div;
					
					downHeight = vac.y;
					
					roughDownBone.transform.localPosition = vac;
					greenDownBone.transform.localPosition = vac;
					bunkerDownBone.transform.localPosition = vac;
				}
				else
				{
					Vector3 vac = roughDownBone.transform.localPosition;
					vac.y = 1.5f;
					roughDownBone.transform.localPosition = vac;
					greenDownBone.transform.localPosition = vac;
					bunkerDownBone.transform.localPosition = vac;
				}
			}
			
			// r
			{
				// Uses the player's right vector, and the left block below probes one unit the
				// other way.
				Vector3 dir = player.transform.right;
				dir.y = 0;
				dir.Normalize();
				
				Vector3 p = bPos + dir;
				Vector3 bottom = p + new Vector3(0, 200, 0);
				
				RaycastHit result;
				bool flag = Physics.Raycast(bottom, -Vector3.up, out result, 400, layerMask);
				
				if (flag)
				{
					float nowHeight = result.point.y;
					float h = nowHeight - height;
					
					h *= adjustHeight;
					
					if (h > 0.5f)
					{
						h = 0.5f;
					}
					else if (h < -0.5f)
					{
						h = -0.5f;
					}
					
					Vector3 vac = roughRightBone.transform.localPosition;
					
					if (1.5f + h > rightHeight + div)
						vac.y = rightHeight + div;
					else if (1.5f + h < rightHeight - div)
						vac.y = rightHeight - div;
					
					rightHeight = vac.y;
					
					roughRightBone.transform.localPosition = vac;
					greenRightBone.transform.localPosition = vac;
					bunkerRightBone.transform.localPosition = vac;
				}
				else
				{
					Vector3 vac = roughRightBone.transform.localPosition;
					vac.y = 1.5f;
					roughRightBone.transform.localPosition = vac;
					greenRightBone.transform.localPosition = vac;
					bunkerRightBone.transform.localPosition = vac;
				}
			}
			
			// l
			{
				Vector3 dir = player.transform.right;
				dir.y = 0;
				dir.Normalize();
				
				Vector3 p = bPos - dir;
				Vector3 bottom = p + new Vector3(0, 200, 0);
				
				RaycastHit result;
				bool flag = Physics.Raycast(bottom, -Vector3.up, out result, 400, layerMask);
				
				if (flag)
				{
					float nowHeight = result.point.y;
					float h = nowHeight - height;
				
					h *= adjustHeight;
					
					// This side clamps to ±1.0, giving targets from 0.5 to 2.5, while the per-call
					// step stays 0.05.
					if (h > 1.0f)
					{
						h = 1.0f;
					}
					else if (h < -1.0f)
					{
						h = -1.0f;
					}
					
					Vector3 vac = roughLeftBone.transform.localPosition;
					
					if (1.5f + h > leftHeight + div)
						vac.y = leftHeight + div;
					else if (1.5f + h < leftHeight - div)
						vac.y = leftHeight - div;
					
					leftHeight = vac.y;
					
					roughLeftBone.transform.localPosition = vac;
					greenLeftBone.transform.localPosition = vac;
					bunkerLeftBone.transform.localPosition = vac;
				}
				else
				{
					Vector3 vac = roughLeftBone.transform.localPosition;
					vac.y = 1.5f;
					roughLeftBone.transform.localPosition = vac;
					greenLeftBone.transform.localPosition = vac;
					bunkerLeftBone.transform.localPosition = vac;
				}
			}
		}
		
		// With the putter, the inset ball sits still at its base height.
		if (Singleton<StageFlowBase>.Instance.GetCurrentClubType() == Club.Type.Patter)
		{
			mBallHeight = 0;
			mBallState = (int)BallState.Idle;
		}
		else
		{
			if (Singleton<StageFlowBase>.Instance.Ball.BoundCount >= 1)
			{
				// Each bounce beyond the last one seen sends the ball down. Example: BoundCount 0
				// resets mBallBound to 0 and starts Up, then BoundCount 1 makes it 1 and starts
				// Down, and BoundCount 2 starts Down again.
				if (mBallBound < Singleton<StageFlowBase>.Instance.Ball.BoundCount)
				{
					mBallBound++;
					
					mBallState = (int)BallState.Down;
					
					if (faceType == Type.Water)
					{
						Debug.Log("fall water");
						// Cleared so the splash can play once when the ball next reaches water
						// level in Fall.
						mWaterEffectOn = false;
					}
				}
			}
			
			else
			{
				// Zero bounces after earlier bounces means a new flight, so the inset ball rises
				// again.
				if (mBallBound > 0)
				{
					mBallBound = 0;
					mBallState = (int)BallState.Up;
					
					mWaterEffectOn = false;
				}
			}
		}
		
		switch (mBallState)
		{
			case (int)BallState.Idle:
			{
				break;
			}
			case (int)BallState.Up:
			{
				// Climbs at 200 per second up to a cap of 20, reaching it after 0.1 s from 0.
				mBallHeight += 200 * Time.deltaTime;
				
				if (mBallHeight >= 20)
				{
					mBallHeight = 20;
					mBallState = (int)BallState.Float;
					
					mBallFloatTime = 0;
				}
				break;
			}
			
			case (int)BallState.Float:
			{
				// Bobs 0.5 around 20. At 8 radians per second, one full cycle takes about 0.79 s.
				mBallFloatTime += 8 * Time.deltaTime;
				mBallHeight = 20 + 0.5f * Mathf.Sin(mBallFloatTime);
				break;
			}
			
			case (int)BallState.Down:
			{
				// Descends at 200 per second and hands over to Fall once it reaches 0.
				mBallHeight -= 200 * Time.deltaTime;
				
				if (mBallHeight <= 0)
				{
					mBallHeight = 0;
					mBallState = (int)BallState.Fall;
				}
				break;
			}
			
			case (int)BallState.Fall:
			{
				Vector3 bPos = Singleton<StageFlowBase>.Instance.Ball.transform.position;
				float nowHeight = bPos.y;
				float dH = nowHeight - height;
				
				// Tracks the real ball's hops, using four times its height above the ground y
				// found earlier. Example: a ball 0.5 above the ground gives 2.
				mBallHeight = dH * 4;
				
				// Over water, the splash plays once, on the first call where the ball's world y is
				// at or below 0. The inset ball is then held at -2.
				if (faceType == Type.Water)
				{
					if (!mWaterEffectOn)
					{
						if (nowHeight <= 0)
						{
							mWaterEffectOn = true;
							PlaySplash();
						}
					}	
					
					mBallHeight = -2;
				}
				
				break;
			}
		}

		{
			Vector3 vac = roughBallObj.transform.localPosition;
			
			// The base is 1.5 in the bunker and 2 elsewhere, and all three balls share the result.
			if (faceType == Type.Bunker)
			{
				vac.y = 1.5f + mBallHeight;
			}
			else
			{
				vac.y = 2 + mBallHeight;
			}
			
			roughBallObj.transform.localPosition = vac;
			greenBallObj.transform.localPosition = vac;
			bunkerBallObj.transform.localPosition = vac;
		}
		
		// Spins only while the physics ball is awake. The angle is applied per call and is not
		// scaled by Time.deltaTime.
		if (!Singleton<StageFlowBase>.Instance.Ball.GetComponent<Rigidbody>().IsSleeping())
		{
			// Fixed world axis (1, 0, -1), normalised.
			Vector3 axis = (Vector3.right - Vector3.forward).normalized;
			float speed = Singleton<StageFlowBase>.Instance.Ball.GetComponent<Rigidbody>().velocity.magnitude;
			float rot = ballRotationSpeed * speed;
            
			roughBallObj.transform.Rotate(axis, rot, Space.World);
			greenBallObj.transform.Rotate(axis, rot, Space.World);
			bunkerBallObj.transform.Rotate(axis, rot, Space.World);
		}
	}
	
	public void PlaySplash()
	{
		// Spawns the splash at the rough ball's position and scales it to 40 times the smaller GUI
		// camera resolution ratio.
		GameObject o = Instantiate(SplashEffectObj) as GameObject;
		
		o.transform.position = roughBallObj.transform.position;
		
		float ratio = 40.0f;
		o.transform.localScale = new Vector3(ratio, ratio, ratio);
				
		// Needs a GUICamera object with a tk2dCamera component in the scene.
		GameObject camera = GameObject.Find("GUICamera");
				
		tk2dCamera cam = camera.GetComponent<tk2dCamera>();
				
		Vector2 cameraScale;
		cameraScale.x = cam.TargetResolution.x / cam.NativeResolution.x;
		cameraScale.y = cam.TargetResolution.y / cam.NativeResolution.y;
		
		// Example: a target of 1920×1080 over a native 960×640 gives ratios 2 and 1.6875, so the
		// scale is 67.5.
		ratio *= Mathf.Min(cameraScale.x, cameraScale.y);
		
		o.transform.localScale = new Vector3(ratio, ratio, ratio);
	}
}
