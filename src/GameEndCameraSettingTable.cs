/*
 * Inspector-filled table of CameraOffset entries, handed to a GameEndCamera by index. CameraIndex
 * lists twelve entries, six results for each of two player types.
 */
using UnityEngine;


/// <summary>
/// カメラオフセット値を取得する
/// inspectorからカメラオフセット値をセット出来る。
/// </summary>
public class GameEndCameraSettingTable : Singleton<GameEndCameraSettingTable> {

    // cameraOffsetTable の並び（男女 × リザルト）
    public enum CameraIndex : int
    {
        ManExcellent, ManGood, ManPar, ManBogey, ManDobol, ManOv,
        GirlEcellent, GirlGood, GirlPar, GirlBogey, GirlDobol, GirlOv
    }

    // Player目線、コース毎に調整用の値
    public enum CameraOffsetIndices : int
    {
        A = 0,
        B = 1,
        C = 2,
        D = 3,
        E = 4
    }

	[SerializeField]
	private GameEndCamera.CameraOffset[] cameraOffsetTable;


	public void SetCameraOffset(int index, GameEndCamera gameEndCamera)
	{
        // An index outside the table throws. The entry is a class, so the camera holds the same
        // object, and later edits to that entry show up in the camera.
        GameEndCamera.CameraOffset co = cameraOffsetTable[index];
		gameEndCamera.SetCameraOffset(co);
	}
}
