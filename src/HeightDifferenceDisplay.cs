/*
 * Shows a signed height difference, with a tk2d sprite for the sign and a UI text for the
 * magnitude to two decimals.
 */
using UnityEngine;
using UnityEngine.UI;

public class HeightDifferenceDisplay : MonoBehaviour {
	public Text numberText;
	[SerializeField]
	private GameObject sign;
	
	public float offset3d;
	
	[SerializeField]
	private string plusBaseSpriteName;
	[SerializeField]
	private string minusBaseSpriteName;

	private int mDivisionBase;
	
	tk2dSprite signSprite;
	
	void Awake() {
		signSprite = sign.GetComponent<tk2dSprite>();
	}
	
	/// <summary>
	/// Sets mDivisionBase to 10 to the power of digits minus one, so 3 digits gives 100.
	/// </summary>
	void CalcDivision(int integerDigitCount) {
		
		mDivisionBase = 1;
		for (int i = 0; i < integerDigitCount - 1; ++i) {
			mDivisionBase *= 10;
		}
	}

	public void SetNumber(float distanceYard) {
		
		sign.SetActive(true);
		
		tk2dSprite signSprite = sign.GetComponent<tk2dSprite>();
		// True for zero or positive values, which pick the plus sprite. Negative values pick minus
		// and are flipped positive.
		bool isMinus = (distanceYard >= 0.0f);
		
		if (isMinus) {
			signSprite.SetSprite("num_i_plus", false);
		} else {
			signSprite.SetSprite("num_j_minus", false);
			distanceYard = -distanceYard;
		}
		
		int distanceYardInt = (int)(distanceYard * 100);
		
		if (!isMinus && distanceYardInt == 0) {
			distanceYardInt = 1;
		}
		
		
		numberText.text = distanceYard.ToString("0.00");
	}

	public void ComputeSignPosition() {
	}
}
