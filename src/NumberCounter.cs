/*
 * Shows a signed integer as a row of tk2d digit sprites, one per decimal place with the most
 * significant first. SetNum divides the absolute value by a divisor that starts at the first
 * sprite's place value and shrinks by ten per sprite. It names each sprite baseSpriteName plus its
 * digit, hides leading zeros according to the alignment mode and toggles the sign sprites.
 * SetInfinity and SetHyphen put a special glyph on the first sprite instead. Centre alignment lays
 * the visible sprites edge to edge around a centre x that is measured once.
 */
using UnityEngine;

public class NumberCounter : MonoBehaviour
{

public enum Type
{
    RightAligned,
    LeftAligned,
    CenterAligned,
    ZeroAligned,    // ゼロ埋めで桁を固定
    /// <summary>
    /// Leading zeros are hidden only from the thousands place up, so four sprites show the value 5
    /// as 005.
    /// </summary>
    NearPinDistance,    // ニアピンの距離桁数
    Num,
}
[SerializeField]
string			baseSpriteName;
[SerializeField]
tk2dSprite[]	numbers;
[SerializeField]
tk2dSprite		minus;
[SerializeField]
tk2dSprite		plus;
[SerializeField]
Type			align;

/// <summary>
/// Place value of the first sprite, as ten to the power of the sprite count minus one; zero means
/// it is not computed yet.
/// </summary>
int				mDivisionBase;
int				mDispNum;
/// <summary>
/// Positive infinity marks the centre as unmeasured; ComputeSpritePosition fills it on first use
/// and keeps it afterwards.
/// </summary>
float			totalCenterX = float.PositiveInfinity;

public string BaseSpriteName {
		get { return this.baseSpriteName; }
		set { this.baseSpriteName = value; }
}
public int Number {get{ return mDispNum;}}

// ========================================================================
// Mono
// ========================================================================
    void Awake()
	{
		CalcDivision();
    }

	// Use this for initialization
	void Start () {
    }

    ///	数字をセットする
	public void SetNum(int num)
	{
		if(mDivisionBase==0)
		{
			CalcDivision();
		}
		mDispNum = num;
		num = Mathf.Abs(num);
		// With three sprites and -42, divisor 100 gives digit 0, which is hidden because 42 < 100;
		// divisor 10 gives 4 and divisor 1 gives 2, and the minus sprite is shown.
		int divisor = mDivisionBase;
		foreach(var s in numbers)
		{
			int n = (num != 0) ? (num / divisor) : 0;
			s.SetSprite(baseSpriteName + n, false);

			AutoScaleSpriteXY scaleTo = s.gameObject.GetComponent<AutoScaleSpriteXY>();
			if(scaleTo != null)
			{
			}

			num = (num != 0) ? (num % divisor) : 0;

            if (align != Type.ZeroAligned)
            {   // 0埋めしない
				//	1000の位でALIGNするのが条件なので、位ごとにALIGNして貰いたい場合はこちらで制御できます。
				if ((n == 0)
					&& (Mathf.Abs(mDispNum) < divisor)
					&& (divisor >= 10))
                {
					if (align == Type.NearPinDistance)
					{
						if (divisor >= 1000)
						{		//	1000（=>100.)でALIGNする
							s.gameObject.SetActive(false);
						}
						else
						{
							s.gameObject.SetActive(true);
						}
					}
					else
					{
						s.gameObject.SetActive(false);
					}
				}
                else
                {
					s.gameObject.SetActive(true);
				}
            }
            else
            {
				s.gameObject.SetActive(true);
            }

            divisor /= 10;
		}

        if (minus != null)
        {
			minus.gameObject.SetActive(mDispNum < 0);
		}

        if (plus != null)
			plus.gameObject.SetActive(mDispNum > 0);

        if (align == Type.CenterAligned)
			ComputeSpritePosition();
	}

    ///	数字を∞表示にする
	public void SetInfinity()
	{
		// Only the first sprite stays visible, so numbers needs at least one entry; mDispNum is
		// left unchanged.
		foreach(var curNumber in numbers)
		{
			curNumber.gameObject.SetActive(false);
		}

		numbers[0].gameObject.SetActive(true);
		numbers[0].SetSprite(baseSpriteName + "mugen");

		if(minus)
		{
			minus.gameObject.SetActive(false);
		}

        if (plus)
        {
			plus.gameObject.SetActive(true);
		}
	}

	//	ハイフンを表示する。
	public void SetHyphen()
	{
		foreach(var curNumber in numbers)
		{
			curNumber.gameObject.SetActive(false);
		}

		numbers[0].gameObject.SetActive(true);
		numbers[0].SetSprite(baseSpriteName + "minus");

		if(minus)
		{
			minus.gameObject.SetActive(false);
		}

        if (plus)
        {
			plus.gameObject.SetActive(false);
		}
	}

    ///	アクティブフラグを直接セットする
	public void SetActive(bool active)
	{
		// The loop repeats SetNum's leading-zero test from the stored value alone, so active true
		// restores the digits SetNum showed, while active false hides every digit.
		this.gameObject.SetActive(active);
		if(mDivisionBase==0)
		{
			CalcDivision();
		}
		
		int divisor = mDivisionBase;
		foreach(var s in numbers)
		{
			s.gameObject.SetActive(active);
            if (align != Type.ZeroAligned &&
                Mathf.Abs(mDispNum) < divisor &&
				divisor >= 10)
            {
				if (align == Type.NearPinDistance)
				{
					if (divisor >= 1000)
					{		//	1000（=>100.)でALIGNする
						s.gameObject.SetActive(false);
					}
				}
				else
				{
					s.gameObject.SetActive(false);
				}
			}
            divisor /= 10;
		}

        if (minus != null)
        {
			minus.gameObject.SetActive(mDispNum < 0);
		}

        if (plus != null)
			plus.gameObject.SetActive(mDispNum > 0);
	}

	//------------------------------------------------------------------------(start)
    //	除算バッファの計算
	void CalcDivision()
	{
		// Four sprites run the loop three times, giving 1000; an empty array leaves 1.
		mDivisionBase = 1;
		for(int i = 0;i<numbers.Length-1;i++)
		{
			mDivisionBase *= 10;
		}
    }
	//------------------------------------------------------------------------(end)

    //- UnsignedToSigned
    /*
     * +記号を除いていた数字の配列を
     * +記号を含んだ配列に返す。
     */
	private tk2dSprite[] UnsignedToSigned(tk2dSprite[] numbers)
	{
		int numberCount = numbers.Length;

		// Only one slot is added even when both sign sprites exist; minus then takes it and plus
		// stays out of the layout.
		if( null != minus || null != plus )
		{
			++numberCount;
		}

		tk2dSprite[] signedNumbers = new tk2dSprite[numberCount];

		// 先頭に-を詰める
		int index = 0;
		if( null != minus || null != plus )
		{
            if (minus != null)
            {
				signedNumbers[index] = minus;
			}
            else
            {
				signedNumbers[index] = plus;
			}
			++index;
		}

		foreach(tk2dSprite number in numbers)
		{
			signedNumbers[index] = number;
			++index;
		}

		return signedNumbers;
	}

    //- ComputeSpritePosition
    public void ComputeSpritePosition()
    {
        // -記号をつけて、配列を作る
        tk2dSprite[] numbersWithSigned = UnsignedToSigned(numbers);

        // The centre is the mean world x of all sprites, inactive ones included, so later calls
        // keep the row centred on the same point after sprites move.
        if(totalCenterX == float.PositiveInfinity)
        {
            totalCenterX = GetTotalCenterX(numbersWithSigned);
        }

		float		totalWidth = GetTotalWidth(numbersWithSigned);		// tk2d側のマージンとかbearings考慮されたサイズ
                                                                        
		float		sum = 0.0f;
	    for (int index = 0; index < numbersWithSigned.Length; index++)
        {
			if (!numbersWithSigned[index].gameObject.activeSelf)
            {
				continue;
			}

            tk2dSprite sprite = numbersWithSigned[index];		

            float z, y;
            z = sprite.gameObject.transform.position.z;
            y = sprite.gameObject.transform.position.y;

			Vector3 position = ComputeSpritePosition(
			                                ref sum,
			                                sprite.GetUntrimmedBounds().size.x,
			                                totalWidth);
            position.x += totalCenterX;
            position.y = y;
            position.z = z;
			sprite.transform.position = position;
		}
    }

    private Vector3 ComputeSpritePosition(
                                            ref float sum,
                                            float realSpriteWidth,          // 看かけ上のサイズ
                                            float numbersTotalWidth
                                         )
    { 
		// Three sprites of width 1 give a total of 3, so their centres land at -1, 0 and 1
		// relative to the row centre.
		float	width = - numbersTotalWidth * 0.5f;
		var position = new Vector3(width + sum + realSpriteWidth * 0.5f, 0.0f, 0.0f);
		sum += realSpriteWidth;
		return position;
	}

    private float GetTotalCenterX(tk2dSprite[] numbers)
    {
        if (numbers.Length <= 0)
        {
            return 0.0f;
        }

        float result = 0.0f;

        for(int i = 0; i < numbers.Length; ++i)
        {
            float x = numbers[i].gameObject.transform.position.x;

            result += x;
        }

        float totalCenterX =  result / numbers.Length;

        return totalCenterX;
    }

	private float GetTotalWidth(tk2dSprite[] numbers)
	{
		float	totalWidth = 0.0f;

		for(int index = 0; index < numbers.Length; ++index)
		{
            if (!numbers[index].gameObject.activeSelf)
            {
				continue;
			}

			float			width = numbers[index].GetUntrimmedBounds().size.x;

			totalWidth += width;
		}

		return totalWidth;
	}

} // class NumberCounter
