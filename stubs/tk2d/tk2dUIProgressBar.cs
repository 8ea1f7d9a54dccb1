// Stand-in for tk2dUIProgressBar (2D Toolkit): holds the bar's fill value (0..1).
using UnityEngine;

public class tk2dUIProgressBar : MonoBehaviour
{
    float value;

    public float Value
    {
        get { return value; }
        set { this.value = Mathf.Clamp01(value); }
    }
}
