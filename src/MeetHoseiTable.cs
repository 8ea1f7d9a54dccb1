/*
 * Holds two Inspector-assigned RangeF arrays, one for putters and one for other clubs, and returns
 * each array reference through a getter.
 */
using UnityEngine;
using System;

[Serializable()]
public class MeetHoseiTable : MonoBehaviour {

	//Inspectorからセットしてください。
	[SerializeField]
	private RangeF[] putterIgaiMeetHoseiTable = null;

	[SerializeField]
	private RangeF[] putterMeetHoseiTable = null;

	public RangeF[] GetPutterMeetHoseiTable(){
		return putterMeetHoseiTable;
	}

	public RangeF[] GetPutterIgaiMeetHoseiTable(){
		return putterIgaiMeetHoseiTable;
	}
}
