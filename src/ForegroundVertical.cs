/*
 * Vertical counterpart of Foreground, applying a fixed -0.1 factor to the camera's y offset from
 * border_y.
 */
using UnityEngine;

public class ForegroundVertical : MonoBehaviour
{
    void Update()
    {
        var y = (Main.instance.gameplayCamera.transform.position.y - Main.instance.border_y) * -0.1f;
        transform.localPosition = new Vector3(transform.localPosition.x, y, transform.localPosition.z);
    }
}
