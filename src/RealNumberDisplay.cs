/*
 * Shows a distance as digit sprites and lays the active ones out in a row. SetNumber scales yards
 * by ten and passes four sprites to SetNum, which picks each sprite from the most significant
 * digit down and hides leading zeros. ComputeSpritePosition then packs the active sprites side by
 * side, shifted left by a fraction of their total width.
 */
using UnityEngine;


public class RealNumberDisplay : MonoBehaviour {
	public GameObject[] obj2d;

	#region inspector
	[SerializeField] private float horizontalAlignBetween0And1;			// 文字配置の基準、”0ヤードの位置を意味する%”
	[SerializeField] private string baseSpriteName;			// numbersのsprite名の基準（最上位の数の名前から　Ｋurai4 といった感じ　unityちゃんの数学、参照）
	#endregion

	/// <summary>
	/// Place value of the first sprite, computed once from the sprite count; 0 means not yet
	/// computed.
	/// </summary>
	private int mDivisionBase;		// 右から何番目の文字か、の数がkey

	/// <summary>
	/// e.g. 4 digits gives 1000.
	/// </summary>
	private void CalcDivision(int integerDigitCount) {
		mDivisionBase = 1;
		for (int digit=0; digit < integerDigitCount-1; digit++) {
			mDivisionBase *= 10;
		}
	}

	// numbersはobj2dからもとめたものを入れている
	public void SetNum(int num ,tk2dSprite[] numbers){
		if (mDivisionBase == 0) {
			CalcDivision(numbers.Length);
		}
		var keepNum = num;
		var keepDivision = mDivisionBase;

		foreach(tk2dSprite thisSprite in numbers) {
			var digitNum = (num != 0) ? (num / keepDivision) : 0;
			thisSprite.SetSprite(baseSpriteName + digitNum );
			if ((thisSprite.gameObject.name != "Kurai1") && (thisSprite.gameObject.name != "Kurai0.1")) {
				// Trace with 4 sprites and num 52: divisor 1000 gives 0, hidden since 52 < 1000;
				// 100 gives 0, hidden; 10 gives 5, shown; 1 gives 2, shown. Kurai1 and Kurai0.1
				// are never hidden.
				if ((digitNum == 0) && (keepNum < keepDivision) && (keepDivision >= 10)) {
					thisSprite.gameObject.SetActive (false);
				} else {
					thisSprite.gameObject.SetActive (true);
				}
			}
			num = (num != 0) ? (num % keepDivision) : 0;
			keepDivision /= 10;
		}
	}

	public void SetNumber(float distanceYard){
		// The cast truncates, e.g. 5.27 yards becomes 52.
		int distanceNum = (int)(distanceYard * 10);
		tk2dSprite[] numbers = new tk2dSprite[]{ obj2d[0].GetComponent< tk2dSprite >() , obj2d[1].GetComponent< tk2dSprite >() ,
			obj2d[2].GetComponent< tk2dSprite >() , obj2d[4].GetComponent< tk2dSprite >() };
		SetNum (distanceNum, numbers);
	}

	private Vector3 ComputeSpritePosition(ref float sum, float realSpriteWidth) {
		var localPos = new Vector3 (
			(- GetPackWidth() * horizontalAlignBetween0And1) + sum + realSpriteWidth * 0.5f, 0, 0);
		sum += realSpriteWidth;
		return localPos;
	}

	public void ComputeSpritePosition() {
		var basePos = transform.position;
		var sum = 0.0f;
		for (int j = 0; j < obj2d.Length; j++) {
			if (obj2d [j].activeSelf) {
				var numSprite = obj2d [j].GetComponent<tk2dSprite> ();
				var z = obj2d [j].transform.position.z;
				var y = obj2d [j].transform.position.y;
				var localPos = ComputeSpritePosition (ref sum, numSprite.GetUntrimmedBounds ().size.x);
				localPos.z = z;
				localPos.y = y;
				// Only x follows this transform; y and z keep each sprite's own values.
				localPos.x += basePos.x;
				obj2d [j].transform.position = localPos;
			}
		}

	}

	private float GetPackWidth() {
		float result = 0.0f;
		for (int j = 0; j < obj2d.Length; j++) {
			if (obj2d [j].activeSelf) {
				var numSprite = obj2d [j].GetComponent<tk2dSprite> ();
				var realSpriteWidth = numSprite.GetUntrimmedBounds ().size.x;
				result += realSpriteWidth;
			}
		}
		return result;
	}
}
