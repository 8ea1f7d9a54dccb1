/*
 * A popup that shows at most once per component instance. When it closes with updateFlag set, it
 * activates the objects queued for refresh. Once count is 1, a later Open shows nothing and clears
 * updateFlag instead.
 */
using UnityEngine;

public class PopUpDual : MonoBehaviour
{
    [System.NonSerialized]
    public bool updateFlag;
    [System.NonSerialized]
    public GameObject updateObjOne;
    [System.NonSerialized]
    public GameObject[] updateObj = new GameObject[0];

	int count;

	// Use this for initialization
	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{

	}
	public void Open()
	{
		if (count == 1)
		{
			updateFlag = false;
			return;
		}
		gameObject.SetActive(true);
		count = 1;
	}

	public void Close()
	{
        gameObject.SetActive(false);
        if (updateFlag)
        {
            // イベント更新
            if (updateObjOne)
            {
                updateObjOne.gameObject.SetActive(true);
                updateFlag = false;
            }
            else if (updateObj.Length > 0)
            {
                foreach (var obj in updateObj)
                {
                    obj.gameObject.SetActive(true);
                }
                updateFlag = false;
            }
        }
	}
}
