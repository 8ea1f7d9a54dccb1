// Stand-in for tk2dTextMesh (2D Toolkit): a text mesh component; src only keeps a reference to one.
using UnityEngine;

public class tk2dTextMesh : MonoBehaviour
{
}
