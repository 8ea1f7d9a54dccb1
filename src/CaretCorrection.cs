/*
 * Moves and rescales the child named "<object name> Input Caret" to anchored position (0, yPos)
 * and scale Size. Update does this once, retrying each frame until the child exists; OnSelect
 * reapplies it on every selection when an InputField is present.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class CaretCorrection : MonoBehaviour,ISelectHandler {

    public float yPos;
    public Vector3 Size;
    bool flag;

    public void OnSelect(BaseEventData  eventData)
    {
		InputField input = this.gameObject.GetComponent<InputField>();
		if (input != null) {
		
			if (!base.transform.Find (this.gameObject.name + " Input Caret"))
				return;
			RectTransform rect = (RectTransform)base.transform.Find (this.gameObject.name + " Input Caret");
		
			rect.anchoredPosition = new Vector2 (0, yPos);
			rect.localScale = Size;
		}
    }

    void Update()
    {
	
		if(!flag)
		{
			if (!base.transform.Find (this.gameObject.name + " Input Caret"))
				return;
			RectTransform rect = (RectTransform)base.transform.Find (this.gameObject.name + " Input Caret");
		
			rect.anchoredPosition = new Vector2 (0, yPos);
			rect.localScale = Size;
			flag=true;
		}

    }
}
