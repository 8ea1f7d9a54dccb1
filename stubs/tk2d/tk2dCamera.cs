// Stand-in for tk2dCamera (2D Toolkit): the 2D camera's native (design) resolution and the current target
// resolution, which is the screen's size.
using UnityEngine;

public class tk2dCamera : MonoBehaviour
{
    public Vector2 NativeResolution = new Vector2(640f, 960f);

    public Vector2 TargetResolution { get { return new Vector2(Screen.width, Screen.height); } }
}
