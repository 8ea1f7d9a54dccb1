/*
 * Lets the player spend stacked ability points on four stats: power, impact, spin and stamina.
 * Init copies the player's saved values into working counters and into the originals that act as
 * the floor. Plus buttons move one point from the pool into a stat up to 99. Minus buttons only
 * return points added since the last init. MoveAbilityUI shows or hides the buttons per stat.
 * OnDecideButtonDown applies the differences, saves, re-reads the data and closes the popup.
 * Update shows the saved values each frame, and "MAX" at 99 or above, next to the pending ones.
 */
using UnityEngine;

public class StatusEditGui : MonoBehaviour {
	/// <summary>
	/// Stat cap. A stat at or above it shows "MAX", and its plus button is hidden when it equals
	/// the cap.
	/// </summary>
	const int maxConfirAbility = 99;

	[SerializeField]
	private GameObject[]     					plusButton;
	[SerializeField]
	private GameObject[]     					minusButton;
	[SerializeField]
	private GameObject							confirmButton;

	[SerializeField]
	private StatusPts_PurchaseScreen			m_StatusPts_PurchaseScreen;

	[SerializeField]
	private UnityNumberCounter   				numberPower;
	[SerializeField]
	private UnityNumberCounter   				numberImpact;
	[SerializeField]
	private UnityNumberCounter					numberSpin;
	[SerializeField]
	private UnityNumberCounter					numberStamina;
	[SerializeField]
	private UnityNumberCounter   				numberStackAbilityPoint;
	//プラスマイナスボタンを押したあとの余ってるポイント	
	[SerializeField]
	private UnityNumberCounter			        numberPowerPoint;
	[SerializeField]
	private UnityNumberCounter			        numberImpactPoint;
	[SerializeField]
	private UnityNumberCounter			        numberSpinPoint;
	[SerializeField]
	private UnityNumberCounter			        numberStaminaPoint;

	//現在保持してるステータスポイント
	private int                                 mStackAblity;
	/// <summary>
	/// Pool size taken from player data at the last init or sync. UpdateSkillPoint uses it to work
	/// out how many points are pending.
	/// </summary>
	private int                                 mStackNum;
	//プラスマイナスボタンを押したあとの余ってるポイント
	private int									mStackAblityPower;
	private int                                 mStackAblityImpact;
	private int									mStackAblitySpin;
	private int                                 mStackAblityStamina;

	//パワー＆インパクト＆スピン＆スタミナのポイント[0=パワー]
	private int[]                               mStackAbilityPoint = new int[4];
	/// <summary>
	/// Values as loaded from player data. A minus press cannot go below them.
	/// </summary>
	private int[]                               mOriginationStackAbilityPoint = new int[4];


	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		// The top row shows saved values, and the rows below show the pending working values.
		if (Singleton<Game>.Instance.PlayerData.AbilityPower < maxConfirAbility) {
            numberPower.SetNum(Singleton<Game>.Instance.PlayerData.AbilityPower);
		} else {
			numberPower.SetText("MAX");
		}

		if (Singleton<Game>.Instance.PlayerData.AbilityImpact < maxConfirAbility) {
            numberImpact.SetNum(Singleton<Game>.Instance.PlayerData.AbilityImpact);
		} else {
			numberImpact.SetText("MAX");
		}

		if (Singleton<Game>.Instance.PlayerData.AbilitySpin < maxConfirAbility) {
            numberSpin.SetNum(Singleton<Game>.Instance.PlayerData.AbilitySpin);
		} else {
			numberSpin.SetText("MAX");
		}

		if (Singleton<Game>.Instance.PlayerData.AbilityStamina < maxConfirAbility) {
            numberStamina.SetNum(Singleton<Game>.Instance.PlayerData.AbilityStamina);
		} else {
			numberStamina.SetText("MAX");
		}
        
        numberStackAbilityPoint.SetNum(mStackAblity);
		numberPowerPoint.SetNum(mStackAblityPower);
		numberImpactPoint.SetNum(mStackAblityImpact);
		numberSpinPoint.SetNum(mStackAblitySpin);
		numberStaminaPoint.SetNum(mStackAblityStamina);
	}

	void OnEnable () {
		// Re-reads player data each time the screen is enabled, so pending changes from an earlier
		// visit are dropped.
		Init();	
	}
	
	public void Init() {
        // 現在の所持ポイントをそれぞれに格納
        mStackAblity = Singleton<Game>.Instance.PlayerData.StackAbility;
        mStackNum = mStackAblity;
        mOriginationStackAbilityPoint[0] = mStackAbilityPoint[0] = mStackAblityPower = Singleton<Game>.Instance.PlayerData.AbilityPower;
        mOriginationStackAbilityPoint[1] = mStackAbilityPoint[1] = mStackAblityImpact = Singleton<Game>.Instance.PlayerData.AbilityImpact;
        mOriginationStackAbilityPoint[2] = mStackAbilityPoint[2] = mStackAblitySpin = Singleton<Game>.Instance.PlayerData.AbilitySpin;
        mOriginationStackAbilityPoint[3] = mStackAbilityPoint[3] = mStackAblityStamina = Singleton<Game>.Instance.PlayerData.AbilityStamina;
        // Resets the same counters again and sets the starting button states: minus hidden, plus
        // hidden for stats at the cap.
        InitStackAbility();
		if (Singleton<Game>.Instance.PlayerData.AbilityPower < maxConfirAbility) {
            numberPower.SetNum(Singleton<Game>.Instance.PlayerData.AbilityPower);
		} else {
			numberPower.SetText("MAX");
		}
		
		if (Singleton<Game>.Instance.PlayerData.AbilityImpact < maxConfirAbility) {
            numberImpact.SetNum(Singleton<Game>.Instance.PlayerData.AbilityImpact);
		} else {
			numberImpact.SetText("MAX");
		}
		
		if (Singleton<Game>.Instance.PlayerData.AbilitySpin < maxConfirAbility) {
            numberSpin.SetNum(Singleton<Game>.Instance.PlayerData.AbilitySpin);
		} else {
			numberSpin.SetText("MAX");
		}
		
		if (Singleton<Game>.Instance.PlayerData.AbilityStamina < maxConfirAbility) {
            numberStamina.SetNum(Singleton<Game>.Instance.PlayerData.AbilityStamina);
		} else {
			numberStamina.SetText("MAX");
		}
		
		numberStackAbilityPoint.SetNum(mStackAblity);		
		numberPowerPoint.SetNum(mStackAblityPower);
		numberImpactPoint.SetNum(mStackAblityImpact);
		numberSpinPoint.SetNum(mStackAblitySpin);
		numberStaminaPoint.SetNum(mStackAblityStamina);	
	}
	
	public void OnPlusAbilityButtonDown() {
		Singleton<SoundManager>.Instance.PlaySE("Decide");
		// The purchase screen is activated before OpenWindow is called on it.
		m_StatusPts_PurchaseScreen.gameObject.SetActive(true);	
		m_StatusPts_PurchaseScreen.OpenWindow();	
	}
	
	public void OnPlusPowerButtonDown() {
		Singleton<SoundManager>.Instance.PlaySE("Decide");
		// Needs a free point and a stat below the cap. For example, power 98 with a pool of 3
		// becomes 99 with 2 left, and then the plus button hides.
		if (mStackAblity > 0 && mStackAblityPower < maxConfirAbility) {
			mStackAblity--;
			mStackAblityPower++;
			MoveAbilityUI();
		}
	}
		
	public void OnPlusImpactButtonDown() {
		Singleton<SoundManager>.Instance.PlaySE("Decide");
		if (mStackAblity > 0 && mStackAblityImpact < maxConfirAbility) {
			mStackAblity--;
			mStackAblityImpact++;
			MoveAbilityUI();
		}
	}
	
	public void OnPlusSpinButtonDown() {
		Singleton<SoundManager>.Instance.PlaySE("Decide");
		if (mStackAblity > 0 && mStackAblitySpin < maxConfirAbility) {
			mStackAblity--;
			mStackAblitySpin++;
			MoveAbilityUI();
		}
	}
	
	public void OnPlusStaminaButtonDown() {
		Singleton<SoundManager>.Instance.PlaySE("Decide");
		if (mStackAblity > 0 && mStackAblityStamina < maxConfirAbility) {
			mStackAblity--;
			mStackAblityStamina++;
			MoveAbilityUI();
		}
	}
	
	public void OnMinusPowerButtonDown() {
		Singleton<SoundManager>.Instance.PlaySE("Decide");
		// Only points added since loading can be refunded, because the floor is the saved value.
		if(mStackAblityPower > Singleton<Game>.Instance.PlayerData.AbilityPower) {
			mStackAblity++;
			mStackAblityPower--;
			MoveAbilityUI();
		}
	}
	
	public void OnMinusImpactButtonDown() {
		Singleton<SoundManager>.Instance.PlaySE("Decide");
		if(mStackAblityImpact > Singleton<Game>.Instance.PlayerData.AbilityImpact) {
			mStackAblity++;
			mStackAblityImpact--;
			MoveAbilityUI();
		}
	}
	
	public void OnMinusSpinButtonDown() {
		Singleton<SoundManager>.Instance.PlaySE("Decide");
		if(mStackAblitySpin > Singleton<Game>.Instance.PlayerData.AbilitySpin) {
			mStackAblity++;
			mStackAblitySpin--;
			MoveAbilityUI();
		}
	}
	
	public void OnMinusStaminaButtonDown() {
		Singleton<SoundManager>.Instance.PlaySE("Decide");
		if(mStackAblityStamina > Singleton<Game>.Instance.PlayerData.AbilityStamina) {
			mStackAblity++;
			mStackAblityStamina--;
			MoveAbilityUI();
		}
	}

	/// <summary>
	/// 能力UI操作
	/// </summary>
	private void MoveAbilityUI() {
		mStackAbilityPoint[0] = mStackAblityPower;
		mStackAbilityPoint[1] = mStackAblityImpact;
		mStackAbilityPoint[2] = mStackAblitySpin;
		mStackAbilityPoint[3] = mStackAblityStamina;
		int count = 0;
		
		// minusButtonの表示/非表示
		foreach (GameObject button in minusButton) {
			// Minus shows only while a stat differs from its original, and plus hides only at
			// exactly the cap. The loop indexes plusButton and the four-element arrays by the
			// position in minusButton.
			button.SetActive(!(mStackAbilityPoint[count] == mOriginationStackAbilityPoint[count]));
			plusButton[count].SetActive(!(mStackAbilityPoint[count] == maxConfirAbility));
			count++;
		}
		
		// Confirm is shown after any change, even when every point has been returned.
		confirmButton.SetActive(true);
	}
	
	// １つのボタンを押したときの処理
	public void OnDecideButtonDown() {
        Singleton<SoundManager>.Instance.PlaySE("Decide");
		int count = 0;
        //!! レベルアップ関連
		int amount = mStackAblityPower - Singleton<Game>.Instance.PlayerData.AbilityPower;
        Singleton<Game>.Instance.PlayerData.AddAbilityPower(amount);
				
		amount = mStackAblityImpact - Singleton<Game>.Instance.PlayerData.AbilityImpact;
		Singleton<Game>.Instance.PlayerData.AddAbilityImpact(amount);

		amount = mStackAblitySpin - Singleton<Game>.Instance.PlayerData.AbilitySpin;
		Singleton<Game>.Instance.PlayerData.AddAbilitySpin(amount);
		
		amount = mStackAblityStamina - Singleton<Game>.Instance.PlayerData.AbilityStamina;
		Singleton<Game>.Instance.PlayerData.AddAbilityStamina(amount);
        
        // Saved once, after all four stats are updated.
        Singleton<Game>.Instance.Save();
		
		// Re-reads the updated player data so the working and original values match again.
		InitStackAbility();
		transform.GetComponent<PopUpDual>().Close();
	}
	
	private void InitStackAbility() {
        // 現在の所持ポイントをそれぞれに格納
        mStackAblity = Singleton<Game>.Instance.PlayerData.StackAbility;
        mStackNum = mStackAblity;
        mOriginationStackAbilityPoint[0] = mStackAbilityPoint[0] = mStackAblityPower = Singleton<Game>.Instance.PlayerData.AbilityPower;
        mOriginationStackAbilityPoint[1] = mStackAbilityPoint[1] = mStackAblityImpact = Singleton<Game>.Instance.PlayerData.AbilityImpact;
        mOriginationStackAbilityPoint[2] = mStackAbilityPoint[2] = mStackAblitySpin = Singleton<Game>.Instance.PlayerData.AbilitySpin;
        mOriginationStackAbilityPoint[3] = mStackAbilityPoint[3] = mStackAblityStamina = Singleton<Game>.Instance.PlayerData.AbilityStamina;
		int count = 0;
		foreach (GameObject button in minusButton) {
			button.SetActive(false);
			plusButton[count].SetActive(!(mStackAbilityPoint[count] == maxConfirAbility));
			count++;
		}		
	}	

	public void UpdateSkillPoint() {
		// If no points are pending, the new pool is used as is. Otherwise the points already spent
		// are carried over. For example, a pool of 5 with 2 spent (3 left) that grows to 10 gives
		// 10 - 5 + 3 = 8.
		mStackAblity = mStackNum == mStackAblity ? Singleton<Game>.Instance.PlayerData.StackAbility : Singleton<Game>.Instance.PlayerData.StackAbility - mStackNum + mStackAblity;
		mStackNum = Singleton<Game>.Instance.PlayerData.StackAbility;
	}
}
