/*
 * Builds a character out of separate animated part prefabs (skin, two extra skin pieces, tops,
 * bottoms, glove, hair, hat and glasses) and swaps them to match the worn items. Each part is
 * instantiated as a child of this object, and all parts share one animator controller chosen from
 * the parent Player's gender. Awake loads default prefabs from Resources using paths built by
 * MakeModelPath, then Initialize instantiates them. OnEnable, WearPartsUpdate and ApplyGender read
 * the worn item indexes from the Game singleton and send each item type through ChangePart to a
 * Change method, which either rebuilds the part or swaps only its mesh and material, then loads a
 * texture. The cached part indexes decide whether later calls reload anything, and ChangeHat
 * re-runs ChangeHair because the hair variant depends on hatNum.
 */
using UnityEngine;
using System.Collections.Generic;

//世代毎のコード分けができるように、このクラスを継承したものを用意して世代毎のコードを追加する。
public class PlayerModelCustom : MonoBehaviour
{
	/// <summary>
	/// Chooses whether settingLayer moves each part's children onto the "NPC" layer; None leaves
	/// layers as they were instantiated.
	/// </summary>
	public enum PlayerLayer{
		None,
		NPC,
	}

	/// <summary>
	/// Inspector reference used only at the end of Initialize to refresh its animator; every other
	/// method looks up the parent's Player through FindPlayer or GetComponent instead.
	/// </summary>
	[SerializeField]
	private Player player;
	/// <summary>
	/// Copied into ikActive on each InverseKinematics component added by Initialize and
	/// InitializePart.
	/// </summary>
	[SerializeField]
	private bool footIkEnabled = false;
	
	/// <summary>
	/// Index placed in the texture slot of SKIN model paths for the two extra skin pieces; -1 marks
	/// the piece as hidden, and ChangeSkin then skips retexturing it. Awake sets both by gender,
	/// and ChangeBottom (girls only) and ChangeTops rewrite them.
	/// </summary>
	private int skinHizaNum = 1;
	private int skinUdeNum = 1;
	
	/// <summary>
	/// Initialize picks entry 1 for a girl and entry 0 otherwise, so a girl needs at least two
	/// entries here.
	/// </summary>
	public RuntimeAnimatorController[] animControllers;
	RuntimeAnimatorController animController;
	/// <summary>
	/// Guards InitPlayer so the face renderer is handed to the Player only on the first call.
	/// </summary>
	private bool mbInitialized = false;
	
	/// <summary>
	/// Indexed by the numeric ItemTypes value when building file and child names, so the order must
	/// stay aligned with that enum.
	/// </summary>
	string[] partTypeNames = { "",""
		, "tops", "bottoms", "glove", "hat", "glasses", "hair", "skin" 
		} ;
	/// <summary>
	/// GetDirectory picks entry 0 for a man or a missing Player, and 1 otherwise; glove textures
	/// always use entry 0.
	/// </summary>
	string[] directories = {"Dress_up","Dress_up_girl"} ;

	/// <summary>
	/// First segment of every generated asset and child name; entry 1 is used only for a girl.
	/// </summary>
	string[] genderPrefixes = { "m", "g" } ;
	Player.Gender gender;

	private int counter = 0;
	
	/// <summary>
	/// The underscore fields hold prefabs loaded from Resources, and the Obj fields hold the live
	/// instances parented under this transform. Several Change methods reload a prefab and copy its
	/// mesh and material into the existing instance rather than replacing it.
	/// </summary>
	GameObject _skin, _skin_hiza, _skin_ude, _tops, _bottom, _glove, _hair, _hat, _glasses;
	GameObject skinObj, skin_hizaObj, skin_udeObj, topsObj, bottomObj, gloveObj, hairObj, hatObj, glassesObj;

	/// <summary>
	/// Looked up once in Awake; AlphaModel switches part materials between them depending on
	/// whether alpha reaches 1.
	/// </summary>
	Shader softEdgeShader;
	Shader unlitShader;
	
	/// <summary>
	/// Last applied model and texture indexes per part; Change methods compare against them to skip
	/// reloads. All start at 0, matching Awake's defaults, so ChangeTops(0, 0) on a fresh model
	/// finds nothing changed and keeps the prefab's own texture.
	/// </summary>
	int skinTexNum;
	int topsNum, topsTexNum;
	int bottomNum, bottomTexNum;
	int gloveNum, gloveTexNum;
	/// <summary>
	/// hairSubNum is the hat-dependent hair variant chosen in ChangeHair.
	/// </summary>
	int hairNum, hairTexNum, hairSubNum;
	int hatNum, hatTexNum;
	int glassesNum, glassesTexNum;
	
	[SerializeField]
	private PlayerLayer mPlayerLayer = PlayerLayer.None;

	/// <summary>
	/// First Animator under this object, used by GetShadowPosition; it is looked up again after the
	/// skin is rebuilt because the old skin's animator is destroyed.
	/// </summary>
	private Animator animatorDoreka;

	/// <summary>
	/// Last texture index applied by ChangeSkin.
	/// </summary>
	public int SkinTexNum{
		get{
			return skinTexNum ;
		}
	}
	/// <summary>
	/// Returns the Resources subfolder for the parent Player's gender; with no parent or no Player
	/// it falls back to entry 0.
	/// </summary>
	private string GetDirectory ()
	{
		// A local Player here, separate from the inspector field.
		Player player = null;
		if (transform.parent != null) {
			player = transform.parent.GetComponent<Player> ();
		}

		int index = 0;
		if (player != null) {
			index = player.Gender_ == Player.Gender.Man ? 0 : 1;
		}

		return directories [index];
	}
	
	// スワップ
	private static void Swap<T>(ref T lhs, ref T rhs)
	{
		T temp = lhs;
		lhs = rhs;
		rhs = temp;
	}
	
	/// <summary>
	/// Dereferences FindPlayer's result directly, so unlike GetDirectory it needs the parent to
	/// carry a Player.
	/// </summary>
	private string GetGenderPrefix()
	{
		Player player = FindPlayer();
		
		return player.Gender_ == Player.Gender.Girl ? genderPrefixes [1] : genderPrefixes [0];
	}
	
	/// <summary>
	/// Returns null when this object has no parent or the parent has no Player component.
	/// </summary>
	private Player FindPlayer()
	{
		Player player = null;
		if (transform.parent != null) {
			player = transform.parent.GetComponent<Player> ();
		}
		
		return player;
	}
	
	/// <summary>
	/// Builds "Mesh/&lt;directory&gt;/&lt;prefix&gt;_&lt;part&gt;_&lt;model&gt;_&lt;texture&gt;"
	/// with both numbers padded to two digits. For example, a girl's tops with model 1 and texture
	/// 0 gives "Mesh/Dress_up_girl/g_tops_01_00".
	/// </summary>
	private string MakeModelPath (ItemTypes itemType, int modelIndex,int textureIndex)
	{
		
		string path ;
		
		
		string directory = GetDirectory ();
		string fileName = GetGenderPrefix () + "_" + partTypeNames [(int)itemType] + "_" + modelIndex.ToString ("00") + "_" + textureIndex.ToString ("00");
		
		path = "Mesh/" + directory + "/" + fileName;
		return path;
		
	}
	
	/// <summary>
	/// Same layout as MakeModelPath but rooted at "Texture/", with two per-type exceptions applied
	/// before the name is built.
	/// </summary>
	private string MakeTexturePath (ItemTypes itemType, int modelIndex,int textureIndex)
	{
		
		// Skin textures carry their number in the first slot, so MakeTexturePath(SKIN, 0, 3) ends
		// in "_skin_03_00".
		if(itemType == ItemTypes.SKIN){
			Swap<int>(ref modelIndex, ref textureIndex) ;	
		}
		
		
		string path;
		string directory ;
		string genderPrefix ;
		// Glove textures come from the man's folder and prefix whatever the gender, so both
		// genders share one glove texture set.
		if (itemType == ItemTypes.GLOVE) {
			
			directory = directories [0];
			genderPrefix = genderPrefixes [0];
		} else {
		
			directory = GetDirectory ();
			genderPrefix = GetGenderPrefix ();
		}
		
		string fileName = genderPrefix + "_" + partTypeNames [(int)itemType] + "_" + modelIndex.ToString ("00") + "_" + textureIndex.ToString ("00");
		
		path = "Texture/" + directory + "/" + fileName;
		return path;
		
	}
	
	
	/// <summary>
	/// Builds a child object name without a folder, with the texture slot fixed at 0. For a girl's
	/// skin the model number is moved to the second slot: skin 3 gives "g_skin_00_03" for a girl
	/// but "m_skin_03_00" for a man.
	/// </summary>
	private string MakeObjectName (ItemTypes itemType, int modelIndex)
	{
		int textureIndex = 0;
		
		if( itemType == ItemTypes.SKIN) {
			Player player = FindPlayer ();
			
			if( player.Gender_ == Player.Gender.Girl){
				Swap<int>(ref modelIndex, ref textureIndex) ;	
			}
		}
		
		
		string genderPrefix = GetGenderPrefix ();
		string fileName = genderPrefix + "_" + partTypeNames [(int)itemType] + "_" + modelIndex.ToString ("00") + "_" + textureIndex.ToString ("00");
		
		return fileName;
	}
	
	/// <summary>
	/// Hair child name, where the second number is the hat-dependent sub-variant rather than a
	/// texture index.
	/// </summary>
	private string MakeObjectNameHair (int modelIndex, int subIndex)
	{
		string genderPrefix = GetGenderPrefix ();
		string fileName = genderPrefix + "_" + partTypeNames [(int)ItemTypes.HAIR] + "_" + modelIndex.ToString ("00") + "_" + subIndex.ToString ("00");
		return fileName;
	}
	
	/// <summary>
	/// Reapplies the saved outfit for the parent Player's gender whenever the component is enabled.
	/// Unity runs Awake before OnEnable on the same component, so the part objects already exist
	/// here.
	/// </summary>
	void OnEnable() {
		
		
		Animator[] animators = GetComponentsInChildren<Animator>();
		
		// モデル反映
		
		
		Player player = FindPlayer ();
		// This gender selects both the saved wear list and the item table; the Change methods
		// separately read the parent Player's gender for paths.
		Player.Gender gender = player.Gender_;
		
		int[] currentWearPartsIndexes = Singleton<Game>.Instance.OwnedItemsData.GetCurrentWearParts (gender);
		// Covers item types from TOPS up to, but not including, ITEM_KIND; the wear array must
		// have an entry at each of these indexes.
		for (int idx = (int)ItemTypes.TOPS; idx < (int)ItemTypes.ITEM_KIND; idx ++) {
			ItemInfoTable.ItemInfo[][] infoTables = Singleton<Game>.Instance.ItemInfoTable_.GetItemInfoTables (gender);
			int partIndex = currentWearPartsIndexes [idx];
			
			// A negative saved index means nothing of that type is worn. It is passed as both
			// model and texture, which ChangeHat and ChangeGlasses treat as hide.
			if (partIndex < 0) {
				ChangePart ((ItemTypes)idx, partIndex, partIndex);
			} else {
				ItemInfoTable.ItemInfo info = infoTables [idx] [partIndex];
				if (idx == (int)ItemTypes.HAIR) {
					// Hair takes its texture slot from the saved hair color instead of the item's
					// own textureIndex.
					ChangePart ((ItemTypes)idx, info.modelIndex, Singleton<Game>.Instance.OwnedItemsData.GetCurrentHairColorIndex (gender));
				} else {
					ChangePart ((ItemTypes)idx, info.modelIndex, info.textureIndex);
				}
			}
		}
		
		// Footアニメーション反映 
		FindPlayer ().UpdateAnimator ();
		
		// Clears the local offsets that ChangeTops, ChangeHat and ChangeHair may have applied.
		ResetPos();
	}
	
	/// <summary>
	/// Same per-type loop as OnEnable, but a non-null replay supplies both the wear list and the
	/// hair color in place of saved data. Unlike OnEnable, it does not call ResetPos afterwards.
	/// </summary>
	public void WearPartsUpdate(RoundReplayParams roundReplayParams){

		// モデル反映

		Player player = FindPlayer ();
		Player.Gender gender = player.Gender_;
		
		int[] currentWearPartsIndexes;
		// Read first as the default, then overwritten below when replay parameters are given.
		int hairColorIndex = Singleton<Game>.Instance.OwnedItemsData.GetCurrentHairColorIndex (gender);
		if(roundReplayParams != null){
			currentWearPartsIndexes = roundReplayParams.CurrentWearParts;
 			hairColorIndex = roundReplayParams.CurrentHairColorIndex;

		}else{
			currentWearPartsIndexes = Singleton<Game>.Instance.OwnedItemsData.GetCurrentWearParts (gender);
		}

		for (int idx = (int)ItemTypes.TOPS; idx < (int)ItemTypes.ITEM_KIND; idx ++) {
			ItemInfoTable.ItemInfo[][] infoTables = Singleton<Game>.Instance.ItemInfoTable_.GetItemInfoTables (gender);
			int partIndex = currentWearPartsIndexes [idx];
			
			if (partIndex < 0) {
				ChangePart ((ItemTypes)idx, partIndex, partIndex);
			} else {
				ItemInfoTable.ItemInfo info = infoTables [idx] [partIndex];
				if (idx == (int)ItemTypes.HAIR) {
					ChangePart ((ItemTypes)idx, info.modelIndex, hairColorIndex);
				} else {
					ChangePart ((ItemTypes)idx, info.modelIndex, info.textureIndex);
				}
			}
		}

		// Footアニメーション反映 
		FindPlayer ().UpdateAnimator ();
	}
	
	/// <summary>
	/// Loads one default prefab per part, then calls Initialize to instantiate them. FindPlayer is
	/// called without a null check here, so the object must already sit under a Player when it
	/// wakes.
	/// </summary>
	void Awake ()
	{
		// mesh
		_skin = Resources.Load (MakeModelPath (ItemTypes.SKIN, 0, 0), typeof(GameObject)) as GameObject;
		
		
		// The extra arm-side skin piece uses texture slot 3 for a girl and 2 for a man; the other
		// piece uses slot 1 for both.
		if( FindPlayer ().Gender_ == Player.Gender.Girl){
			skinHizaNum = 1;
			skinUdeNum = 3;
		}else{
			skinHizaNum = 1;
			skinUdeNum = 2;
		}
		
		
		_skin_hiza = Resources.Load (MakeModelPath (ItemTypes.SKIN, 0, skinHizaNum), typeof(GameObject)) as GameObject;
		_skin_ude = Resources.Load (MakeModelPath (ItemTypes.SKIN, 0, skinUdeNum), typeof(GameObject)) as GameObject;
		_tops = Resources.Load (MakeModelPath (ItemTypes.TOPS, 0, 0), typeof(GameObject)) as GameObject;
		_bottom = Resources.Load (MakeModelPath (ItemTypes.BOTTOMS, 0, 0), typeof(GameObject)) as GameObject;
		_glove = Resources.Load (MakeModelPath (ItemTypes.GLOVE, 0, 0), typeof(GameObject)) as GameObject;
		
		_hair = Resources.Load (MakeModelPath (ItemTypes.HAIR, 0, 0), typeof(GameObject)) as GameObject;
		_hat = Resources.Load (MakeModelPath (ItemTypes.HATS, 0, 0), typeof(GameObject)) as GameObject;
		// Glasses default to model 1 rather than 0.
		_glasses = Resources.Load (MakeModelPath (ItemTypes.GLASSES, 1, 0), typeof(GameObject)) as GameObject;

		softEdgeShader = Shader.Find("Transparent/Cutout/Soft Edge Unlit");
		unlitShader = Shader.Find("Unlit/Texture");
		
		Initialize() ;
	}

	/// <summary>
	/// Applies to a replacement part the same setup that Initialize's loop gives the original
	/// parts. The components must be added again because the part is a fresh instance. Every caller
	/// shown passes false, so rebuilt parts get no foot IK.
	/// </summary>
	void InitializePart( GameObject part, bool needFootIk ){

		part.GetComponent<Animator> ().cullingMode = AnimatorCullingMode.AlwaysAnimate;
		
		part.AddComponent<PlayerAnimationEventListener> ();
		
		if (needFootIk) {
			InverseKinematics ik = part.AddComponent<InverseKinematics> ();
			ik.ikActive = footIkEnabled;
			InverseKinematics.FootForwardDirection param = GetIkParam ();
			ik.SetFootForwardDirection (param);
		}
	}

	/// <summary>
	/// Reapplies the outfit using the gender stored in PlayerData rather than the parent Player's.
	/// The Change methods still build paths and variants from the parent Player's gender.
	/// </summary>
	public void ApplyGender(){
		
		Animator[] animators = GetComponentsInChildren<Animator>();
		
		// モデル反映
		
		Player.Gender gender = (Player.Gender) Singleton<Game>.Instance.PlayerData.CurrentUseCharacterGender;
		
		int[] currentWearPartsIndexes = Singleton<Game>.Instance.OwnedItemsData.GetCurrentWearParts (gender);
		for (int idx = (int)ItemTypes.TOPS; idx < (int)ItemTypes.ITEM_KIND; idx ++) {
			ItemInfoTable.ItemInfo[][] infoTables = Singleton<Game>.Instance.ItemInfoTable_.GetItemInfoTables (gender);
			int partIndex = currentWearPartsIndexes [idx];
			
			if (partIndex < 0) {
				ChangePart ((ItemTypes)idx, partIndex, partIndex);
			} else {
				ItemInfoTable.ItemInfo info = infoTables [idx] [partIndex];
				if (idx == (int)ItemTypes.HAIR) {
					ChangePart ((ItemTypes)idx, info.modelIndex, Singleton<Game>.Instance.OwnedItemsData.GetCurrentHairColorIndex (gender));
				} else {
					ChangePart ((ItemTypes)idx, info.modelIndex, info.textureIndex);
				}
			}
		}
		
		FindPlayer ().UpdateAnimator ();
	}

	void Start ()
	{
	}

	/// <summary>
	/// Instantiates every default prefab at this transform's pose, parents it here, and gives it
	/// the gender's shared controller and layer. It then runs one setup pass over all parts.
	/// </summary>
	private void Initialize(){
		
		List<GameObject> GOs = new List<GameObject> ();
		
		// 1 for a girl, otherwise 0, matching the order expected in animControllers.
		int num = (FindPlayer ().Gender_ == Player.Gender.Girl ? 1 : 0);
		animController = animControllers [num];

		skinObj = Object.Instantiate (_skin, transform.position, transform.rotation) as GameObject;
		skinObj.transform.parent = transform;
		skinObj.GetComponent<Animator> ().runtimeAnimatorController = animController;
		settingLayer( skinObj );
		GOs.Add (skinObj);
		
		skin_hizaObj = Object.Instantiate (_skin_hiza, transform.position, transform.rotation) as GameObject;
		skin_hizaObj.transform.parent = transform;
		skin_hizaObj.GetComponent<Animator> ().runtimeAnimatorController = animController;
		settingLayer( skin_hizaObj );
		GOs.Add (skin_hizaObj);
		
		skin_udeObj = Object.Instantiate (_skin_ude, transform.position, transform.rotation) as GameObject;
		skin_udeObj.transform.parent = transform;
		skin_udeObj.GetComponent<Animator> ().runtimeAnimatorController = animController;
		settingLayer( skin_udeObj );
		GOs.Add (skin_udeObj);
		
		topsObj = Object.Instantiate (_tops, transform.position, transform.rotation) as GameObject;
		topsObj.transform.parent = transform;
		topsObj.GetComponent<Animator> ().runtimeAnimatorController = animController;
		settingLayer( topsObj );
		GOs.Add (topsObj);
		
		bottomObj = Object.Instantiate (_bottom, transform.position, transform.rotation) as GameObject;
		bottomObj.transform.parent = transform;
		bottomObj.GetComponent<Animator> ().runtimeAnimatorController = animController;
		settingLayer( bottomObj );
		GOs.Add (bottomObj);
		
		gloveObj = Object.Instantiate (_glove, transform.position, transform.rotation) as GameObject;
		gloveObj.transform.parent = transform;
		gloveObj.GetComponent<Animator> ().runtimeAnimatorController = animController;
		gloveObj.GetComponent<Animator> ().cullingMode = AnimatorCullingMode.AlwaysAnimate;
		settingLayer( gloveObj );
		GOs.Add (gloveObj);
		
		hairObj = Object.Instantiate (_hair, transform.position, transform.rotation) as GameObject;
		hairObj.transform.parent = transform;
		hairObj.GetComponent<Animator> ().runtimeAnimatorController = animController;
		settingLayer( hairObj );
		GOs.Add (hairObj);
		
		hatObj = Object.Instantiate (_hat, transform.position, transform.rotation) as GameObject;
		hatObj.transform.parent = transform;
		hatObj.GetComponent<Animator> ().runtimeAnimatorController = animController;
		settingLayer( hatObj );
		GOs.Add (hatObj);
		
		glassesObj = Object.Instantiate (_glasses, transform.position, transform.rotation) as GameObject;
		glassesObj.transform.parent = transform;
		glassesObj.GetComponent<Animator> ().runtimeAnimatorController = animController;
		settingLayer( glassesObj );
		GOs.Add (glassesObj);
		
		
		// AlwaysAnimate keeps each part's animator updating even when its renderer is culled.
		// Every part also gets an animation event listener.
		for (int i = 0; i < GOs.Count; i++) {
			GOs[i].GetComponent<Animator>().cullingMode = AnimatorCullingMode.AlwaysAnimate;

			GOs [i].AddComponent<PlayerAnimationEventListener> ();
			
			// Only the bottoms and the extra leg-side skin piece get foot IK, configured per
			// gender by GetIkParam.
			if (GOs [i] == bottomObj || GOs [i] == skin_hizaObj) {
				InverseKinematics ik = GOs [i].AddComponent<InverseKinematics> ();
				ik.ikActive = footIkEnabled;
				InverseKinematics.FootForwardDirection param = GetIkParam ();
				ik.SetFootForwardDirection (param);
			}
		}
		
		// The inspector field may be left empty, hence the check.
		if (player != null) {
			player.UpdateAnimator ();
		}
		
		// anim
		
		FindAnimatorDoreka();
		
	}
	
	/// <summary>
	/// Iterating a Transform visits only its direct children, so neither the part root nor deeper
	/// descendants change layer.
	/// </summary>
	void settingLayer ( GameObject obj){
		
		if( mPlayerLayer == PlayerLayer.NPC ){
			foreach( Transform g in obj.transform ){
				g.gameObject.layer = LayerMask.NameToLayer("NPC");
			}
		}
	}

	/// <summary>
	/// Both branches assign all three fields, which C# requires before a struct local can be
	/// returned.
	/// </summary>
	private InverseKinematics.FootForwardDirection GetIkParam ()
	{
		InverseKinematics.FootForwardDirection param;

		if (FindPlayer ().Gender_ == Player.Gender.Girl) {
			param.boneKijunAxis = -Vector3.right;
			param.boneRotationAxis = Vector3.forward;
			param.rotationDifferenceDegrees = 26f;
		} else {
			param.boneKijunAxis = Vector3.forward;
			param.boneRotationAxis = Vector3.right;
			param.rotationDifferenceDegrees = 0f;
		}

		return param;
	}

	/// <summary>
	/// Maps an item type to its Change method; any type without a branch here is ignored.
	/// </summary>
	private void ChangePart (ItemTypes itemType, int modelIndex, int textureIndex)
	{
		if (itemType == ItemTypes.TOPS) {
			ChangeTops (modelIndex, textureIndex);
		} else if (itemType == ItemTypes.BOTTOMS) {
			ChangeBottom (modelIndex, textureIndex);
		}else if (itemType == ItemTypes.GLOVE) {
			ChangeGlove (modelIndex, textureIndex);
		}else if (itemType == ItemTypes.HATS) {
			ChangeHat (modelIndex, textureIndex);
		}else if (itemType == ItemTypes.GLASSES) {
			ChangeGlasses (modelIndex, textureIndex);
		}else if (itemType == ItemTypes.HAIR) {
			ChangeHair (modelIndex, textureIndex);
		}else if (itemType == ItemTypes.SKIN) {
			ChangeSkin (modelIndex, textureIndex);
		}
	}

	/// <summary>
	/// Sets every SkinnedMeshRenderer under this object, so SetVisible(true) also re-enables parts
	/// that ChangeTops, ChangeBottom, ChangeHat or ChangeGlasses had hidden.
	/// </summary>
	public void SetVisible(bool visible){
		SkinnedMeshRenderer[] smrs = GetComponentsInChildren<SkinnedMeshRenderer> ();
		foreach (var smr in smrs) {
			smr.enabled = visible;
		}
	}

	/// <summary>
	/// Logs each child renderer's enabled flag in hierarchy order.
	/// </summary>
	public void ShowVisible(){
		SkinnedMeshRenderer[] smrs = GetComponentsInChildren<SkinnedMeshRenderer>();
		for( int i = 0 ; i < smrs.Length; i ++){
			Debug.Log ("smrs[i].enabled = " + smrs[i].enabled);
		}
	}

	/// <summary>
	/// Looks up a fixed bone path inside the current skin instance; FindChild returns null if any
	/// segment is missing.
	/// </summary>
	public Transform GetClubHand(){
		Transform clubHand = skinObj.transform.FindChild(@"kosi/hara/mune/sakotuR/jyowanR/hijiR/teR/club_R");

		return clubHand;
	}


	/// <summary>
	/// Hands the Player the renderer of the skin child whose name matches skinTexNum, only on the
	/// first call. For example, a man with skinTexNum 4 maps through SkinObjNum to 3, giving child
	/// "m_skin_03_00". A missing child makes .gameObject throw.
	/// </summary>
	public void InitPlayer(){
		
		
		if (mbInitialized == false) {
			mbInitialized = true;
			string path = this.MakeObjectName(ItemTypes.SKIN, SkinObjNum(this.skinTexNum)) ;
			GameObject skinObj2 = this.skinObj.transform.FindChild(path).gameObject;
			Renderer rendererComponent = skinObj2.GetComponent<Renderer>();
			// Reads the parent's Player directly and needs it to exist.
			Player player = this.transform.parent.GetComponent<Player>();
			player.SetFaceRenderer( rendererComponent);
		}
		
	}

	/// <summary>
	/// Same lookup as InitPlayer without the once-only guard, so the Player can be pointed at a
	/// skin rebuilt by ChangeSkin.
	/// </summary>
	public void SetFaceRender(){
		string path = this.MakeObjectName(ItemTypes.SKIN, SkinObjNum(this.skinTexNum)) ;
		GameObject skinObj2 = this.skinObj.transform.FindChild(path).gameObject;
		Renderer rendererComponent = skinObj2.GetComponent<Renderer>();
		Player player = this.transform.parent.GetComponent<Player>();
		player.SetFaceRenderer( rendererComponent);
	}

	/// <summary>
	/// Random.Range with integers excludes the upper bound, so skin textures are 0 to 2, tops and
	/// bottoms models and textures 0 to 1, glove textures 0 to 3 on model 0, hair colors 0 to 3,
	/// hat models 0 to 4 and hat textures 0 to 2. Glasses are left as they are.
	/// </summary>
	public void ShuffleParts ()
	{
		int skinTexNum = Random.Range (0, 3);
		
		ChangeSkin (0, skinTexNum);
		
		int topsNum = Random.Range (0, 2);
		int topsTexNum = Random.Range (0, 2);
		
		ChangeTops (topsNum, topsTexNum);
		
		int bottomNum = Random.Range( 0, 2);
		int bottomTexNum = Random.Range( 0,2);
		ChangeBottom (bottomNum, bottomTexNum);
		
		int gloveNum = Random.Range(0, 4);
		
		ChangeGlove (0, gloveNum);
		
		int hairNum = Random.Range (0, 4);
		// Keeps the current hair model and uses the random value as its color; ChangeHat below
		// runs ChangeHair again with whatever is then stored.
		ChangeHair (this.hairNum, hairNum);
		
		int hatNum = Random.Range(0, 5);
		int hatTexNum = Random.Range(0, 3);
		ChangeHat (hatNum, hatTexNum);
	}

	/// <summary>
	/// Maps a skin texture index to a skin model for a man: 0 and 5 give 0, 1 gives 1, 2 gives 2,
	/// and 3 and 4 give 3; anything else gives 0. A girl always gets 0.
	/// </summary>
	private int SkinObjNum(int texNum){
	
		int num = 0;
		if (FindPlayer ().Gender_ == Player.Gender.Girl) {
			return 0 ;
		}
		switch (texNum) {
		case 0:
		case 5:
			num = 0;
			break;
		case 1:
			num = 1;
			break;
		case 2:
			num = 2;
			break;
		case 3:
		case 4:
			num = 3;
			break;
		default:
			break;
		}
	
		return num;
	}
	
	/// <summary>
	/// The num argument is ignored and recomputed from texNum, and any texNum of 6 or more returns
	/// with no change. The skin is rebuilt from a new prefab and then continues the old animation
	/// pose. The same texture is then applied to the skin and to each extra piece that is not
	/// hidden.
	/// </summary>
	public void ChangeSkin (int num, int texNum)
	{
		int max = 6;
		if (texNum >= max) {
			return;
		}
		
		num = SkinObjNum(texNum) ;
		_skin = Resources.Load (MakeModelPath (ItemTypes.SKIN, num, 0), typeof(GameObject)) as GameObject;
		
		// Releases assets that are no longer referenced; the new prefab stays loaded because _skin
		// now holds it.
		Resources.UnloadUnusedAssets();
			
		Animator anim = skinObj.GetComponent<Animator> ();
		// The state must be captured before DestroyImmediate removes the old animator.
		int stateHash = anim.GetCurrentAnimatorStateInfo (0).fullPathHash;
		float normalizedTime = anim.GetCurrentAnimatorStateInfo (0).normalizedTime;
		DestroyImmediate (skinObj);
		skinObj = Object.Instantiate (_skin, transform.position, transform.rotation) as GameObject;
		
		skinObj.transform.parent = transform;
		skinObj.GetComponent<Animator> ().runtimeAnimatorController = animController;
		settingLayer(skinObj);
		// The skin gets no foot IK on rebuild.
		InitializePart (skinObj, false);
		// Layer -1 lets Play use the first layer containing the state, so the new skin resumes at
		// the old normalized time instead of restarting.
		skinObj.GetComponent<Animator> ().Play (stateHash, -1, normalizedTime);
		
		// anim
		FindAnimatorDoreka();
		
		string skinObjDirectory = MakeObjectName (ItemTypes.SKIN, SkinObjNum(texNum)) ;
		GameObject go = skinObj.GetComponentInChildren<SkinnedMeshRenderer>().gameObject;
		
		Renderer rendererComponent = go.GetComponent<Renderer> ();
		// Reading .material gives this renderer its own material copy, so the texture change does
		// not alter the prefab's shared material.
		Material material = rendererComponent.material;
		// Because MakeTexturePath swaps indexes for skin, texNum 2 loads a texture ending in
		// "_skin_02_00".
		string path = MakeTexturePath (ItemTypes.SKIN, 0, texNum);
		material.mainTexture = Resources.Load (path,typeof( Texture )) as Texture;
		
		skinTexNum = texNum;
		
		// The extra pieces take the same skin texture so their tone matches; a -1 index means the
		// piece is hidden and is skipped.
		if (skinHizaNum >= 0) {
			
			string skinObjDirectory2 = MakeObjectName (ItemTypes.SKIN, skinHizaNum) ;
			GameObject go2 = skin_hizaObj.GetComponentInChildren<SkinnedMeshRenderer>().gameObject;
			
			Renderer rendererComponent2 = go2.GetComponent<Renderer> ();
			Material material2 = rendererComponent2.material;
			string path2 = MakeTexturePath (ItemTypes.SKIN, 0, texNum);
			material2.mainTexture = Resources.Load (path2,typeof( Texture )) as Texture;
			
		}
		
		if (skinUdeNum >= 0) {
			string skinObjDirectory3 = MakeObjectName (ItemTypes.SKIN, skinUdeNum) ;
			GameObject go3 = skin_udeObj.GetComponentInChildren<SkinnedMeshRenderer>().gameObject;
			
			Renderer rendererComponent3 = go3.GetComponent<Renderer> ();
			Material material3 = rendererComponent3.material;
			string path3 = MakeTexturePath (ItemTypes.SKIN, 0, texNum);
			material3.mainTexture = Resources.Load (path3,typeof( Texture )) as Texture;
		}
			
		string directory = MakeObjectName (ItemTypes.SKIN, SkinObjNum(texNum)) ;
		GameObject go4 = skinObj.GetComponentInChildren<SkinnedMeshRenderer>().gameObject;
		
		Renderer rendererComponent4 = go4.GetComponent<Renderer> ();
		
		// Called after the skin instance and texture are replaced, so the Player can reload its
		// blink texture.
		Player player = transform.parent.GetComponent<Player> ();
		player.LoadBlinkTexture();
		
		if (!animatorDoreka) {
			FindAnimatorDoreka();
		}
	}
	
	/// <summary>
	/// Cycles through textures 0, 1 and 2, wrapping 2 back to 0, even though ChangeSkin accepts up
	/// to 5.
	/// </summary>
	public void ChangeSkinAdd ()
	{
		int max = 3;
		
		skinTexNum++;
		if (skinTexNum >= max) {
			skinTexNum = 0;
		}
		
		ChangeSkin (0,skinTexNum);
	}
	
	/// <summary>
	/// A model change rebuilds topsObj and continues the skin's animation pose; a model or texture
	/// change reloads the texture. Afterwards the arm-side skin piece is set to match the new tops.
	/// </summary>
	public void ChangeTops (int num, int texNum)
	{
		if (num != topsNum) {

			_tops = Resources.Load (MakeModelPath (ItemTypes.TOPS, num, 0), typeof(GameObject)) as GameObject;
			
			Resources.UnloadUnusedAssets();
			
			Vector3 topsLocalPos = topsObj.transform.localPosition;
			Quaternion topsLocalRotation = topsObj.transform.localRotation;

			Animator anim2 = skinObj.GetComponent<Animator> ();
			int stateHash = anim2.GetCurrentAnimatorStateInfo (0).fullPathHash;
			float normalizedTime = anim2.GetCurrentAnimatorStateInfo (0).normalizedTime;

			DestroyImmediate (topsObj);
			topsObj = Object.Instantiate (_tops, transform.position, transform.rotation) as GameObject;
			topsObj.transform.parent = transform;
			topsObj.GetComponent<Animator> ().runtimeAnimatorController = animController;
			
			// Height is taken from the bottoms instance. The rotation uses only the y component of
			// skinObj's local rotation quaternion, with w fixed at 1.
			topsObj.transform.localPosition = new Vector3( 0f, 0f + bottomObj.transform.localPosition.y, 0f );
			topsObj.transform.localRotation = new Quaternion( 0f, skinObj.transform.localRotation.y, 0f, 1f );
			settingLayer( topsObj );
			
			InitializePart (topsObj, false);
			topsObj.GetComponent<Animator> ().Play (stateHash, -1, normalizedTime);
		}

		// Compared against the old indexes, which are updated only after both checks.
		if (num != topsNum || texNum != topsTexNum) {
			
			string directory = MakeObjectName (ItemTypes.TOPS, num) ;
			GameObject go = topsObj.GetComponentInChildren<SkinnedMeshRenderer>().gameObject;
			
			Renderer rendererComponent = go.GetComponent<Renderer> ();
			Material material = rendererComponent.material;
			material.mainTexture = Resources.Load (MakeTexturePath (ItemTypes.TOPS, num, texNum),typeof( Texture )) as Texture;
		}
		
		topsNum = num;
		topsTexNum = texNum;
		
		//udeは上下のセットの一つとして考える
		if (FindPlayer ().Gender_ == Player.Gender.Girl) {
			// For a girl, tops 0 and 1 show the piece with slot 3, while tops 2 to 4 hide it and
			// return early. Any other model keeps the previous slot and falls through to the
			// reload below.
			switch (topsNum) {
			case 0:
				skinUdeNum = 3;
				break;
			case 1:
				skinUdeNum = 3;
				break;
			case 2:
				skinUdeNum = -1;
				// Unity's bool conversion on the object guards against it not existing or having
				// been destroyed.
				if( skin_udeObj) {
					skin_udeObj.GetComponentInChildren<SkinnedMeshRenderer>().enabled = false;
				}
				return;
			case 3:
				skinUdeNum = -1;
				if( skin_udeObj) {
					skin_udeObj.GetComponentInChildren<SkinnedMeshRenderer>().enabled = false;
				}
				return;
			case 4:
				skinUdeNum = -1;
				if( skin_udeObj) {
					skin_udeObj.GetComponentInChildren<SkinnedMeshRenderer>().enabled = false;
				}
				return;
			}
			
			if( skin_udeObj) {
				skin_udeObj.GetComponentInChildren<SkinnedMeshRenderer>().enabled = true;
			}

			string skinPath = MakeModelPath (ItemTypes.SKIN, 0, skinUdeNum);
			_skin_ude = Resources.Load (skinPath, typeof(GameObject)) as GameObject;
			
			Resources.UnloadUnusedAssets();
			
			// A temporary instance supplies the mesh and material and is then destroyed, so
			// skin_udeObj keeps its animator, listener and current pose.
			GameObject go3 = (GameObject)Object.Instantiate (_skin_ude, transform.position, transform.rotation) as GameObject;
			skin_udeObj.GetComponentInChildren<SkinnedMeshRenderer>().sharedMesh = go3.GetComponentInChildren<SkinnedMeshRenderer>().sharedMesh;
			skin_udeObj.GetComponentInChildren<SkinnedMeshRenderer>().material = go3.GetComponentInChildren<SkinnedMeshRenderer>().material;
			DestroyImmediate(go3);
			
			
			string skinObjPath = MakeObjectName (ItemTypes.SKIN, skinUdeNum) ;
			GameObject go2 = skin_udeObj.GetComponentInChildren<SkinnedMeshRenderer>().gameObject;
			
			Renderer rendererComponent2 = go2.GetComponent<Renderer> ();
			Material material2 = rendererComponent2.material;
			// The copied material carries the prefab's own texture, so the current skin texture is
			// applied again.
			string path2 = MakeTexturePath (ItemTypes.SKIN, 0, skinTexNum);
			material2.mainTexture = Resources.Load (path2,typeof( Texture )) as Texture;
		} else {
		
			// For a man, only skinUdeNum and visibility change here; the mesh loaded in Awake is
			// not reloaded. The new slot matters only to later skin texturing.
			switch (topsNum) {
				case 0:
				skinUdeNum = 3;
				if( skin_udeObj) {
					skin_udeObj.GetComponentInChildren<SkinnedMeshRenderer>().enabled = true;
				}
			
				break;
				case 1:
				skinUdeNum = 3;
				if( skin_udeObj) {
					skin_udeObj.GetComponentInChildren<SkinnedMeshRenderer>().enabled = true;
				}
		
				break;
				case 2:
				skinUdeNum = 3;
				skinUdeNum = -1;
				if( skin_udeObj) {
					skin_udeObj.GetComponentInChildren<SkinnedMeshRenderer>().enabled = false;
				}
				return;
				case 3:
				skinUdeNum = -1;
				if( skin_udeObj) {
					skin_udeObj.GetComponentInChildren<SkinnedMeshRenderer>().enabled = false;
				}
				return;
				case 4:
				skinUdeNum = -1;
				if( skin_udeObj) {
					skin_udeObj.GetComponentInChildren<SkinnedMeshRenderer>().enabled = false;
				}
				return;
			}
		}
		
	}
	
	/// <summary>
	/// A non-negative model shows the glasses, copies mesh and material from a temporary instance,
	/// and sets the texture; a negative model only hides them. There is no comparison with the
	/// stored indexes, so every call reloads.
	/// </summary>
	public void ChangeGlasses (int num, int texNum)
	{
		if (num >= 0) {
				if( glassesObj) {
					glassesObj.GetComponentInChildren<SkinnedMeshRenderer>().enabled = true;
				}
				_glasses = Resources.Load (MakeModelPath (ItemTypes.GLASSES, num, 0), typeof(GameObject)) as GameObject;
			
				Resources.UnloadUnusedAssets();
			
				GameObject go3 = (GameObject)Object.Instantiate (_glasses, transform.position, transform.rotation) as GameObject;
			
			SkinnedMeshRenderer glassesSMR = glassesObj.GetComponentInChildren<SkinnedMeshRenderer>();
			SkinnedMeshRenderer go3SMR = go3.GetComponentInChildren<SkinnedMeshRenderer>();
			
			Mesh mesh = go3SMR.sharedMesh;
				glassesSMR.sharedMesh = mesh;
					glassesSMR.material = go3SMR.material;
			
				glassesObj.transform.parent = transform;
				if( !glassesObj.GetComponent<Animator>() ){
					glassesObj.GetComponent<Animator> ().runtimeAnimatorController = animController;
				}
			
			string directory2 = MakeObjectName (ItemTypes.GLASSES, num) ;
			GameObject go2 = glassesObj.GetComponentInChildren<SkinnedMeshRenderer>().gameObject;
			
			Renderer rendererComponent2 = go2.GetComponent<Renderer> ();
			Material material2 = rendererComponent2.material;
			material2.mainTexture = Resources.Load (MakeTexturePath (ItemTypes.GLASSES, num, texNum),typeof( Texture )) as Texture;
			
			DestroyImmediate(go3);
			
		} else {
			if( glassesObj) {
				glassesObj.GetComponentInChildren<SkinnedMeshRenderer>().enabled = false;
			}
		}
		
		glassesNum = num;
		glassesTexNum = texNum;
		
	}
	
	/// <summary>
	/// Zeroes the local pose of every part. Hat and glasses are checked first, while the other
	/// parts must already exist.
	/// </summary>
	public void ResetPos(){
		
		hairObj.transform.localPosition = new Vector3( 0f, 0f, 0f );
		hairObj.transform.localRotation = Quaternion.identity;
		skinObj.transform.localPosition = new Vector3( 0f, 0f, 0f );
		skinObj.transform.localRotation = Quaternion.identity;
		skin_hizaObj.transform.localPosition = new Vector3( 0f, 0f, 0f );
		skin_hizaObj.transform.localRotation = Quaternion.identity;
		skin_udeObj.transform.localPosition = new Vector3( 0f, 0f, 0f );
		skin_udeObj.transform.localRotation = Quaternion.identity;
		topsObj.transform.localPosition = new Vector3( 0f, 0f, 0f );
		topsObj.transform.localRotation = Quaternion.identity;
		bottomObj.transform.localPosition = new Vector3( 0f, 0f, 0f );
		bottomObj.transform.localRotation = Quaternion.identity;
		gloveObj.transform.localPosition = new Vector3( 0f, 0f, 0f );
		gloveObj.transform.localRotation = Quaternion.identity;
		hairObj.transform.localPosition = new Vector3( 0f, 0f, 0f );
		hairObj.transform.localRotation = Quaternion.identity;
		
		
		if( hatObj){
			hatObj.transform.localPosition = new Vector3( 0f, 0f, 0f );
			hatObj.transform.localRotation = Quaternion.identity;
		}
		
		
		if( glassesObj){
			glassesObj.transform.localPosition = new Vector3( 0f, 0f, 0f );
			glassesObj.transform.localRotation = Quaternion.identity;
		}
		
	}
	
	/// <summary>
	/// A model change copies the new mesh and material into the existing bottomObj, keeping its IK
	/// component. For a girl the leg-side skin piece then follows the bottoms: 0 and 2 use slot 1,
	/// 1 uses slot 2, and 3 and 4 hide it.
	/// </summary>
	public void ChangeBottom (int num, int texNum)
	{
		if (num != bottomNum) {
			_bottom = Resources.Load (MakeModelPath (ItemTypes.BOTTOMS, num, 0), typeof(GameObject)) as GameObject;
			
			Resources.UnloadUnusedAssets();
			
			GameObject go = (GameObject)Object.Instantiate (_bottom, transform.position, transform.rotation) as GameObject;
			bottomObj.GetComponentInChildren<SkinnedMeshRenderer>().sharedMesh = go.GetComponentInChildren<SkinnedMeshRenderer>().sharedMesh;
			bottomObj.GetComponentInChildren<SkinnedMeshRenderer>().material = go.GetComponentInChildren<SkinnedMeshRenderer>().material;
			DestroyImmediate(go);
			
		}
		
		// Compared against the old indexes, which are updated only after both checks.
		if (num != bottomNum || texNum != bottomTexNum) {
			
			string directory = MakeObjectName (ItemTypes.BOTTOMS, num) ;
			GameObject go = bottomObj.GetComponentInChildren<SkinnedMeshRenderer>().gameObject;
			
			Renderer rendererComponent = go.GetComponent<Renderer> ();
			Material material = rendererComponent.material;
			material.mainTexture = Resources.Load (MakeTexturePath (ItemTypes.BOTTOMS, num, texNum),typeof( Texture )) as Texture;
		}
		
		bottomNum = num;
		bottomTexNum = texNum;
		
		//suneを変更
		if (FindPlayer ().Gender_ == Player.Gender.Girl) {
			// The previous slot decides whether the skin mesh must be reloaded. Going from bottoms
			// 0 to 1 changes the slot from 1 to 2 and reloads, while going from 3 to 4 keeps -1
			// and only hides the piece.
			int beforeHizaNum = skinHizaNum ;
			
			switch(bottomNum){
			case 0:
				skinHizaNum = 1;
				break;
			case 1:
				skinHizaNum = 2;
				break;
			case 2:
				skinHizaNum = 1;
				break;
			case 3:
				skinHizaNum = -1;
				break;
			case 4:
				skinHizaNum = -1;
				break;
			}
			
			// Both old and new are hidden, so there is nothing to reload or retexture.
			if( skinHizaNum == -1 && beforeHizaNum == -1 ){
				skin_hizaObj.GetComponentInChildren<SkinnedMeshRenderer>().enabled = false;
				return ;
			}
			
			if( skinHizaNum != beforeHizaNum){
				
				if( skinHizaNum == -1 ){
					skin_hizaObj.GetComponentInChildren<SkinnedMeshRenderer>().enabled = false;
					return ;
				}else{
					skin_hizaObj.GetComponentInChildren<SkinnedMeshRenderer>().enabled = true;
				}
				
				
				// Loads model 0 with the slot number, matching what Awake uses for this piece.
				string skinPath = MakeModelPath (ItemTypes.SKIN, 0, skinHizaNum);
				_skin_hiza = Resources.Load (skinPath, typeof(GameObject)) as GameObject;
				
				Resources.UnloadUnusedAssets();
				
				
				GameObject go = (GameObject)Object.Instantiate (_skin_hiza, transform.position, transform.rotation) as GameObject;
				skin_hizaObj.GetComponentInChildren<SkinnedMeshRenderer>().sharedMesh = go.GetComponentInChildren<SkinnedMeshRenderer>().sharedMesh;
				skin_hizaObj.GetComponentInChildren<SkinnedMeshRenderer>().material = go.GetComponentInChildren<SkinnedMeshRenderer>().material;
				DestroyImmediate(go);
				
			}
			
			// Reapplies the current skin texture, because a mesh swap above brings the prefab's
			// material with it.
			if (skin_hizaObj != null) {
			string skinObjPath = MakeObjectName (ItemTypes.SKIN, skinHizaNum) ;
			GameObject go2 = skin_hizaObj.GetComponentInChildren<SkinnedMeshRenderer>().gameObject;
			
			Renderer rendererComponent2 = go2.GetComponent<Renderer> ();
			Material material2 = rendererComponent2.material;
			string path2 = MakeTexturePath (ItemTypes.SKIN, 0, skinTexNum);
			material2.mainTexture = Resources.Load (path2,typeof( Texture )) as Texture;
			}
			
		}
		
	}
	
	/// <summary>
	/// Treats model and texture as one counter over four combinations. For example, model 1 with
	/// texture 0 gives 2, which becomes 3 and maps to model 1, texture 1; 3 wraps to model 0,
	/// texture 0.
	/// </summary>
	public void ChangeBottomAdd ()
	{
		
		int num = bottomNum * 2 + bottomTexNum;
		
		num++;
		
		if (num >= 4) {
			num = 0;
		}
		
		ChangeBottom (num / 2, num % 2);
	}
	
	/// <summary>
	/// Never reloads the glove mesh. It finds the child named for the model in the current glove
	/// instance and retextures it from the shared glove set. A missing child makes .gameObject
	/// throw, and only gloveTexNum is stored.
	/// </summary>
	public void ChangeGlove (int num, int texNum)
	{
		string objName = MakeObjectName (ItemTypes.GLOVE, num) ;
		GameObject go = gloveObj.transform.FindChild(objName).gameObject;
		
		Renderer rendererComponent = go.GetComponent<Renderer> ();
		Material material = rendererComponent.material;
		material.mainTexture = Resources.Load (MakeTexturePath (ItemTypes.GLOVE, num, texNum),typeof( Texture )) as Texture;
		
		gloveTexNum = texNum;
	}
	
	public void ChangeShoes (int num, int texNum)
	{
		
	}
	
	/// <summary>
	/// Picks a hair sub-variant from gender, hair model and hatNum. For a girl: hat 0 gives 1, hats
	/// 1 to 4 give 2, hat 5 gives 3, and anything else, including no hat, gives 0. For a man with
	/// hair 0, 1, 3, 4 or 5: hat 0 gives 1, hats 1, 3 and 4 give 2, and hat 2 gives 3. For a man
	/// with hair 2: hat 0 gives 0 and hats 1 to 4 give 1. Every other case stays 0.
	/// </summary>
	public void ChangeHair (int num, int texNum)
	{
		int subIndex = 0;
		
		if (FindPlayer ().Gender_ == Player.Gender.Girl) {
			if (hatNum == 0) {
				subIndex = 1;
			} else if (hatNum == 1 || hatNum == 2 || hatNum == 3 || hatNum == 4) {
				subIndex = 2;
			} else if (hatNum == 5) {
				subIndex = 3;
			}
		} else {
			if (num == 0 || num == 1 || num == 3 || num == 4 || num == 5) {
				if (hatNum == 0) {
					subIndex = 1;
				} else if (hatNum == 1 || hatNum == 3 || hatNum == 4) {
					subIndex = 2;
				} else if (hatNum == 2) {
					subIndex = 3;
				} 
			} else if (num == 2) {
				if (hatNum == 0) {
					subIndex = 0;
				} else if (hatNum == 1 || hatNum == 2 || hatNum == 3 || hatNum == 4) {
					subIndex = 1;
				}
			}
		}
		
		// The hair is rebuilt only when the model or sub-variant differs from the stored one,
		// keeping the skin's animation pose across the rebuild.
		if (num != hairNum || subIndex != hairSubNum) {
		
			Vector3 hairLocalPos = hairObj.transform.localPosition;
			Quaternion hairLocalRotation = hairObj.transform.localRotation;

			Animator anim2 = skinObj.GetComponent<Animator> ();
			int stateHash = anim2.GetCurrentAnimatorStateInfo (0).fullPathHash;
			float normalizedTime = anim2.GetCurrentAnimatorStateInfo (0).normalizedTime;
			
			
			DestroyImmediate (hairObj);
			
			_hair = Resources.Load (MakeModelPath (ItemTypes.HAIR, num, subIndex), typeof(GameObject)) as GameObject;
			
			Resources.UnloadUnusedAssets();
			
			hairObj = Object.Instantiate (_hair, transform.position, transform.rotation) as GameObject;
			hairObj.transform.parent = transform;
			hairObj.GetComponent<Animator> ().runtimeAnimatorController = animController;
			settingLayer(hairObj);
			InitializePart (hairObj, false);
			hairObj.GetComponent<Animator> ().Play (stateHash, -1, normalizedTime);
				
			// Copies the skin's local pose so the new hair lines up with it.
			hairObj.transform.localPosition = skinObj.transform.localPosition;
			hairObj.transform.localRotation = skinObj.transform.localRotation;
		}
		
		// A color-only change just swaps the texture on the existing hair.
		if (num != hairNum || subIndex != hairSubNum || texNum != hairTexNum) {
		
			string directory = MakeObjectNameHair (num, subIndex) ;
			GameObject go = hairObj.transform.GetComponentInChildren<SkinnedMeshRenderer>().gameObject;

			Renderer rendererComponent = go.GetComponent<Renderer> ();
			Material material = rendererComponent.material;

			// The model slot is fixed at 0, so hair colors are shared across hair models; color 2
			// loads a texture ending in "_hair_00_02".
			material.mainTexture = Resources.Load (MakeTexturePath (ItemTypes.HAIR, 0, texNum),typeof( Texture )) as Texture;
		}
		
		hairNum = num;
		hairTexNum = texNum;
		hairSubNum = subIndex;
		
	}
	
	/// <summary>
	/// Swaps in the new hat's mesh and material when the model changes to a non-negative index, and
	/// hides the hat for a negative one. It retextures when either index changed, then recomputes
	/// the hair.
	/// </summary>
	public void ChangeHat (int num, int texNum)
	{
		if (num != hatNum && num >= 0) {
			if( hatObj) {
				hatObj.GetComponentInChildren<SkinnedMeshRenderer>().enabled = true;
			}
			
			_hat = Resources.Load (MakeModelPath (ItemTypes.HATS, num, 0), typeof(GameObject)) as GameObject;
			
			Resources.UnloadUnusedAssets();
			
			GameObject go = (GameObject)Object.Instantiate (_hat, transform.position, transform.rotation) as GameObject;
			hatObj.GetComponentInChildren<SkinnedMeshRenderer>().sharedMesh = go.GetComponentInChildren<SkinnedMeshRenderer>().sharedMesh;
			hatObj.GetComponentInChildren<SkinnedMeshRenderer>().material = go.GetComponentInChildren<SkinnedMeshRenderer>().material;
			// Places the hat at the skin's height plus a fixed small offset.
			hatObj.transform.localPosition = new Vector3( 0f, 0f + skinObj.transform.localPosition.y + 0.001f, 0.0019f );
			
			DestroyImmediate(go);
			
		}
		if( num <= -1 && hatObj ){
			hatObj.GetComponentInChildren<SkinnedMeshRenderer>().enabled = false;
		}
		
		if (num != hatNum || texNum != hatTexNum) {
			
			if( num >= 0){
				string directory = MakeObjectName (ItemTypes.HATS, num) ;
				GameObject go = hatObj.GetComponentInChildren<SkinnedMeshRenderer>().gameObject;
				
				Renderer rendererComponent = go.GetComponent<Renderer> ();
				Material material = rendererComponent.material;
				material.mainTexture = Resources.Load (MakeTexturePath (ItemTypes.HATS, num, texNum),typeof( Texture )) as Texture;
			}
			
		}
		
		hatNum = num;
		hatTexNum = texNum;
		
		
		// The hair sub-variant depends on hatNum, so the hair is re-evaluated with its stored
		// model and color after every hat change.
		ChangeHair(this.hairNum,this.hairTexNum);
		
	}
	
	/// <summary>
	/// Gives the skin, leg-side piece, tops, bottoms, glove, hair and hat the given alpha. Alpha at
	/// or above 1 uses the unlit shader, and anything lower uses the soft-edge shader. The arm-side
	/// skin piece and the glasses are left untouched, and hatObj must exist.
	/// </summary>
	public void AlphaModel( float alpha ){
		
		float tmpAlpha = alpha ;
		
		string objName1 = MakeObjectName(ItemTypes.SKIN, SkinObjNum(this.skinTexNum));
		// The skin renderer is found by name from skinTexNum, so it must match the skin currently
		// built.
		GameObject go1 = skinObj.transform.FindChild(objName1).gameObject;
		
		Renderer rendererComponent1 = go1.GetComponent<Renderer> ();
		Material material1 = rendererComponent1.material;
		
		if( alpha  >= 1.0f ){	
			material1.shader = unlitShader;
		}else{
			material1.shader = softEdgeShader;			
		}

		Color tmpColor1 ;
		// Colour RGB is forced to white; only alpha carries the argument.
		tmpColor1.r = tmpColor1.g = tmpColor1.b = 1.0f ;
		tmpColor1.a = tmpAlpha;
		material1.color = tmpColor1;

		
		///////////////////////////
		
		GameObject go3 = skin_hizaObj.GetComponentInChildren<SkinnedMeshRenderer>().gameObject;
		
		Renderer rendererComponent3 = go3.GetComponent<Renderer> ();
		Material material3 = rendererComponent3.material;
		
		if( alpha  >= 1.0f ){	
			material3.shader = unlitShader;
		}else{
			material3.shader = softEdgeShader;			
		}

		Color tmpColor3 ;
		tmpColor3.r = tmpColor3.g = tmpColor3.b = 1.0f ;
		tmpColor3.a = tmpAlpha;
		material3.color = tmpColor3;

		
		///////////////////////////
		
		GameObject go2 = topsObj.GetComponentInChildren<SkinnedMeshRenderer>().gameObject;
		
		Renderer rendererComponent2 = go2.GetComponent<Renderer> ();
		Material material2 = rendererComponent2.material;	
		
		if( alpha  >= 1.0f ){	
			material2.shader = unlitShader;
		}else{
			material2.shader = softEdgeShader;			
		}
		
		Color tmpColor2 ;
		tmpColor2.r = tmpColor2.g = tmpColor2.b = 1.0f ;
		tmpColor2.a = tmpAlpha;
		material2.color = tmpColor2;
		
		///////////////////////////
		
		GameObject go4 = bottomObj.GetComponentInChildren<SkinnedMeshRenderer>().gameObject;
		
		Renderer rendererComponent4 = go4.GetComponent<Renderer> ();
		Material material4 = rendererComponent4.material;
		
		if( alpha  >= 1.0f ){	
			material4.shader = unlitShader;
		}else{
			material4.shader = softEdgeShader;			
		}
		
		Color tmpColor4 ;
		tmpColor4.r = tmpColor4.g = tmpColor4.b = 1.0f ;
		tmpColor4.a = tmpAlpha;
		material4.color = tmpColor4;

		
		///////////////////////////
		
		GameObject go5 = gloveObj.GetComponentInChildren<SkinnedMeshRenderer>().gameObject;
		

		Renderer rendererComponent5 = go5.GetComponent<Renderer> ();
		Material material5 = rendererComponent5.material;
		
		if( alpha  >= 1.0f ){	
			material5.shader = unlitShader;
		}else{
			material5.shader = softEdgeShader;			
		}
		
		Color tmpColor5 ;
		tmpColor5.r = tmpColor5.g = tmpColor5.b = 1.0f ;
		tmpColor5.a = tmpAlpha;

		material5.color = tmpColor5;

		
		///////////////////////////
		
		GameObject go6 = hairObj.transform.GetComponentInChildren<SkinnedMeshRenderer>().gameObject;
		
		Renderer rendererComponent6 = go6.GetComponent<Renderer> ();
		Material material6 = rendererComponent6.material;	
		
		// Hair keeps its shader and RGB colour and changes only alpha.
		Color tmpColor6 = material6.color;
		tmpColor6.a = tmpAlpha;
		material6.color = tmpColor6;
		
		///////////////////////////
		
		GameObject go7 = hatObj.GetComponentInChildren<SkinnedMeshRenderer>().gameObject;
		

		Renderer rendererComponent7 = go7.GetComponent<Renderer> ();
		Material material7 = rendererComponent7.material;
		
		if( alpha  >= 1.0f ){	
			material7.shader = unlitShader;
		}else{
			material7.shader = softEdgeShader;			
		}
		
		Color tmpColor7 ;
		tmpColor7.r = tmpColor7.g = tmpColor7.b = 1.0f ;
		tmpColor7.a = tmpAlpha;
		material7.color = tmpColor7;
		
		
	}
	
	/// <summary>
	/// Returns the midpoint of the two foot bones; feet at x 0.2 and x -0.2 give x 0.
	/// GetBoneTransform needs a humanoid avatar on animatorDoreka and returns null otherwise.
	/// </summary>
	public Vector3 GetShadowPosition(){

		Transform footLeftTrans = animatorDoreka.GetBoneTransform(HumanBodyBones.LeftFoot); 
		Transform footRightTrans = animatorDoreka.GetBoneTransform(HumanBodyBones.RightFoot) ; 

		Vector3 shadowPos = (footLeftTrans.position + footRightTrans.position) / 2 ;

		return shadowPos;
	}
	
	/// <summary>
	/// GetComponentInChildren checks this object first and then its descendants, so the result
	/// depends on which part instance comes first.
	/// </summary>
	public void FindAnimatorDoreka(){
		animatorDoreka = GetComponentInChildren<Animator>() ;
	}
	
}
