// Stand-in for tk2dButton (2D Toolkit): a touch button. Nothing hit-tests touches off-engine; the host presses it
// with Click() (or Press()/Release() for a hold), which raises the events and sends messageName to targetObject.
using UnityEngine;

public class tk2dButton : MonoBehaviour
{
    public delegate void ButtonHandlerDelegate(tk2dButton source);

    public event ButtonHandlerDelegate ButtonPressedEvent;
    public event ButtonHandlerDelegate ButtonDownEvent;
    public event ButtonHandlerDelegate ButtonAutoFireEvent;

    public GameObject targetObject;
    public string messageName = "";
    public Camera viewCamera;
    // Set true to have the button pressed (as by a tap) on its next Update.
    public bool onPush;

    bool buttonDown;
    public bool ButtonDown { get { return buttonDown; } }

    public void ResetCamera()
    {
        tk2dCamera cam = FindObjectOfType<tk2dCamera>();
        viewCamera = cam != null ? cam.GetComponent<Camera>() : null;
    }

    // A tap: press and release at once. Ignored while the button is disabled or inactive, as a real tap would be.
    public void Click()
    {
        if (Press()) Release();
    }

    public bool Press()
    {
        if (!enabled || !gameObject.activeInHierarchy || buttonDown) return false;
        buttonDown = true;
        if (ButtonDownEvent != null) ButtonDownEvent(this);
        return true;
    }

    public void Release()
    {
        if (!buttonDown) return;
        buttonDown = false;
        if (ButtonPressedEvent != null) ButtonPressedEvent(this);
        if (targetObject != null && !string.IsNullOrEmpty(messageName)) targetObject.SendMessage(messageName);
    }

    void Update()
    {
        if (onPush)
        {
            onPush = false;
            Click();
        }
        else if (buttonDown && ButtonAutoFireEvent != null)
        {
            ButtonAutoFireEvent(this);
        }
    }
}
