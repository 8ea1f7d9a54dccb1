using System.Collections;
using UnityEngine;

/// <summary>
/// リーダーボード画面。ランキングの各タブ（SCREEN）を持ち、上位プレイヤーの顔アイコンを
/// 5人ずつ renderTexture に作る（renderTexture[0] は自分、以降は順位順）。
/// </summary>
public class LeaderboardScreen : MonoBehaviour
{
	public enum SCREEN
	{
		BESTSCORE_RANK,
		TOURNAMENT_SCORE_RANK,
		CAREER_RANK,
		WINNING_RANK,
		LONGDRIVE_RANK,
		TOTALEAGLE_RANK,
		TOTALHIO_RANK,
	}

	const int FacePerPage = 5;

	[SerializeField]
	private GameObject[] screenObjects;			// SCREEN 順のタブ
	public RenderTexture[] renderTexture;
	public Rect defaultRectUV = new Rect(0f, 0f, 1f, 1f);
	public Vector2 correctionPos;				// 顔テクスチャ内の1人分のずれ
	public GameObject noTouchFilter;

	public bool isCreatingFaceTexture { get; private set; }
	public int CreatingFaceCount { get; private set; }
	public bool UpdatePageFace { get; set; }
	public bool IsWeeklyRank { get; private set; }
	public bool IsChangingWeekly { get; private set; }

	/// <summary>
	/// 画面を開く（最初のタブを表示）
	/// </summary>
	public void IndexOpen(bool open)
	{
		gameObject.SetActive(open);
		if (!open)
		{
			return;
		}
		IsWeeklyRank = false;
		for (int i = 0; i < screenObjects.Length; i++)
		{
			screenObjects[i].SetActive(i == (int)SCREEN.BESTSCORE_RANK);
		}
	}

	/// <summary>
	/// page 番目の5人分の顔を作る（1フレームに1人）
	/// </summary>
	public void CreateBestScoreFace(int page)
	{
		StartCoroutine(CreateFace(page));
	}

	private IEnumerator CreateFace(int page)
	{
		while (isCreatingFaceTexture)
		{
			yield return null;
		}
		isCreatingFaceTexture = true;
		int end = FacePerPage * (page + 1);
		while (CreatingFaceCount < end)
		{
			CreatingFaceCount++;
			yield return null;
		}
		isCreatingFaceTexture = false;
	}

	public void DeleteFace()
	{
		StopAllCoroutines();
		isCreatingFaceTexture = false;
		CreatingFaceCount = 0;
	}
}
