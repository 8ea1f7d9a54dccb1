/*
 * Shows a shot distance either as one-decimal text or as tk2d digit sprites, where SetNum picks a
 * sprite per digit and hides leading zeros. ComputeSpritePosition2d then places the active sprites
 * side by side around a given center, skipping hidden ones.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 本当は直接テキスト操作したいところだが現時点では一時的
/// </summary>
public class CurrentShotDistanceDisplay : MonoBehaviour
{
	public Text numberText;
	public GameObject[] obj2d;
	public float offset3d;

	[SerializeField] private string baseSpriteName;

	private int mDivisionBase;

	void Start ()
	{	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	/// <summary>
	/// Sets mDivisionBase to the place value of the leftmost digit, for example 3 digits gives 100.
	/// </summary>
	void CalcDivision( int integerDigitCount )
	{
		mDivisionBase = 1;
		for( int digitNum = 0; digitNum < integerDigitCount - 1; digitNum++ )
			mDivisionBase *= 10;
	}

	public void SetNum( int num, tk2dSprite[] numbers )
	{
		// Computed once, from the first array passed; later calls reuse it whatever their array
		// length.
		if( mDivisionBase == 0 )
			CalcDivision( numbers.Length );

		int startNum = num;
		int division = mDivisionBase;
		foreach( var t in numbers )
		{
			int quotient = num == 0 ? 0 : num / division;
			t.SetSprite (baseSpriteName + quotient);
			//NOTE : こうしないと小数点以下の値が0の場合2桁目以降が表示されない。。
			if(t.gameObject.name != "Kurai1" && t.gameObject.name != "Kurai0.1")
			{
				// Example with 42 and three sprites: at 100 the quotient is 0 and 42 < 100, so
				// that sprite is hidden; at 10 it shows 4; the units sprite always shows, since
				// division is then 1.
				if( quotient == 0 && startNum < division && division >= 10)
					t.gameObject.SetActive (false);
				else
					t.gameObject.SetActive (true);
			}

			// Keeps only the lower digits still to be shown.
			num = num == 0 ? 0 : num % division;
			division /= 10;
		}
	}
	
	public void SetNumber( float distanceYard )
	{
		numberText.text = distanceYard.ToString("0.0");
	}
	
	public void SetActive( bool active )
	{
		this.gameObject.SetActive( active );
	}

	Vector3 ComputeSpritePosition2d( Vector3 displayCenterPosition2d, ref float sum, float realSpriteWidth )
	{
		//右詰にしたいので、パックの幅の半分を負方向に加算する
		Vector3 computedPosition2d = new Vector3( -GetPackWidth()*0.5f + sum + realSpriteWidth*0.5f, 0, 0 );
		sum += realSpriteWidth;

		Vector3 translatedPosition2d = displayCenterPosition2d + computedPosition2d;
		return translatedPosition2d;
	}
	
	public void ComputeSpritePosition2d( Vector3 displayCenterPosition2d, int offset2d )
	{
		float sum = 0;
		for( int spriteNum = 0; spriteNum < obj2d.Length; spriteNum++ )
		{
			if( obj2d[ spriteNum ].activeSelf )
			{
				tk2dSprite spt = obj2d[ spriteNum ].GetComponent<tk2dSprite>();
				var z = obj2d[ spriteNum ].transform.position.z;
				Vector3 spritePosition2d =  ComputeSpritePosition2d( displayCenterPosition2d, ref sum, spt.GetUntrimmedBounds().size.x );
				// Keeps the sprite's own depth so draw order is unchanged.
				spritePosition2d.z = z;
				spritePosition2d.y += offset2d;
				obj2d[ spriteNum ].transform.position = spritePosition2d;
			}
		}
	}
	
	/// <summary>
	/// Only active sprites count, so hidden leading zeros take no width.
	/// </summary>
	float GetPackWidth()
	{
		float sum = 0;
		for( int spriteNum = 0; spriteNum < obj2d.Length; spriteNum++ )
		{
			if( obj2d[ spriteNum ].activeSelf )
			{
				float spriteWidth = obj2d[ spriteNum ].GetComponent<tk2dSprite>().GetUntrimmedBounds().size.x;
				sum += spriteWidth;
			}
		}
		return sum;
	}
}
