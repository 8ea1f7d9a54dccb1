using UnityEngine;

public class ResetShader : MonoBehaviour {

    // Use this for initialization
    void Awake () {
    }
}
