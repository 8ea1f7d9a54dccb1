/*
 * Reinterprets the 32 bits of a float as an int and back, using a struct whose two fields overlap
 * at offset 0, so float and Vector3 values can be stored where only integers are kept. The array
 * and Vector3 helpers run the scalar conversion once per element in x, y, z order. The NCMBObject
 * overload reads three stored ints from keys built as key plus "_x", "_y" and "_z". Because only
 * bits are copied, a value converted one way and back comes out bit-for-bit identical.
 */
using UnityEngine;
using System;
using System.Runtime.InteropServices;
using NCMB;

//※データベース処理のために型変換をするクラス
[StructLayout(LayoutKind.Explicit)]
public struct FloatConversion{
	//同じ領域を共有するフィールドの宣言
	[FieldOffset(0)]public int	intData;
	/// <summary>
	/// Both fields occupy the same four bytes, so writing one and reading the other is a bit copy,
	/// not a numeric cast; for example 1.0f reads back as the int 1065353216, not 1.
	/// </summary>
	[FieldOffset(0)]public float floatData;
	//floatをintにして返す
	public static int FloatChangeInt(float before){
		int		returnDate=0;
		var		conversion = new FloatConversion();
		conversion.floatData=0.0f;
		conversion.intData=0;
		conversion.floatData=before;
		// Reading intData after writing floatData is what performs the reinterpretation.
		returnDate = conversion.intData;
		return returnDate;
	}
	//floatの配列をintにして返す
	public static int[] FloatChangeInt(float[] before){
		int[] returnDate = new int[before.Length];
		for (int i = 0; i < before.Length; i++) {
			returnDate[i]=FloatConversion.FloatChangeInt(before[i]);
		}
		return returnDate;
	}
  //VectorをIntにして返す
  public static int[] VectorChangeInt(Vector3 before){
  	var a = new float[3];
  	a [0] = before.x;
  	a [1] = before.y;
  	a [2] = before.z;
  	return FloatConversion.FloatChangeInt (a);
  }
	//intをfloatにして返す
	public static float IntChangeFloat(int before){
		float returnDate = 0.0f;
		var conversion = new FloatConversion();
		conversion.floatData=0.0f;
		conversion.intData=0;
		conversion.intData=before;
		// Reverse of FloatChangeInt: the int's bits are read as a float, so an int produced by
		// FloatChangeInt returns its original float.
		returnDate = conversion.floatData;
		return returnDate;
	}
	//intの配列をfloatにして返す
	public static float[] IntChangeFloat(int[] before){
		float[] returnDate = new float[before.Length];
		for (int i = 0; i < before.Length; i++)
			returnDate [i] = FloatConversion.IntChangeFloat (before [i]);
		return returnDate;
	}
	//intをVectorにして返す
	public static Vector3 IntChangeVector(int[] before){
		var a = new Vector3();
		// Only the first three entries are read; an array shorter than three throws
		// IndexOutOfRangeException.
		a.x = FloatConversion.IntChangeFloat (before[0]);
		a.y = FloatConversion.IntChangeFloat (before[1]);
		a.z = FloatConversion.IntChangeFloat (before[2]);
		return a;
	}
	//VectorをIntParameterから戻して返す
	public static Vector3 IntChangeVector(NCMBObject obj,string key){
		var a = new Vector3();
		// Each component comes from its own key, for example key "Force" reads "Force_x",
		// "Force_y" and "Force_z"; the stored values must convert to int.
		a.x = FloatConversion.IntChangeFloat (Convert.ToInt32 (obj [key + "_x"]));
		a.y = FloatConversion.IntChangeFloat (Convert.ToInt32 (obj [key + "_y"]));
		a.z = FloatConversion.IntChangeFloat (Convert.ToInt32 (obj [key + "_z"]));
		return a;
	}
}
