/*
 * Sets up one course entry's display: its star rank, stage number, map thumbnail and a lock cover
 * shown while the course is locked.
 */
using UnityEngine;

public class CourseInfoWindow : MonoBehaviour {

	[SerializeField]
	private UnityNumberCounter stageNo;
	[SerializeField]
	private GameObject lockCover;
	[SerializeField]
	private tk2dSprite courseMap;
	[SerializeField]
	private GameObject[] stars;

	public void SetSinglePlayClearRank(int starCount){
		for (int i = 0; i < stars.Length; i++) {
			// A starCount of 2 lights stars 0 and 1; a count of 0 or below lights none.
			stars[i].SetActive(i <= starCount-1);
		}
	}

	public void SetStageNo(int no){
		stageNo.gameObject.SetActive(true);
		stageNo.SetNum(no);
	}

	public void SetThumbnail(string thumbnailSpriteName){
		courseMap.SetSprite(thumbnailSpriteName);
	}

	public void SetIsUnlock(bool unlock){
		lockCover.SetActive(!unlock);
	}
}
