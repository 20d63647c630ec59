// Stand-in for the 2D Toolkit camera (tk2dCamera): holds the zoom factor; no rendering.
using UnityEngine;

public class tk2dCamera : MonoBehaviour
{
	public float ZoomFactor = 1f;
}
