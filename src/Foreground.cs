/*
 * Scrolls as a parallax layer: each frame, local x is the camera's offset from border_x times
 * -_speed, so at 0.1 it moves a tenth as far, opposite.
 */
using UnityEngine;

public class Foreground : MonoBehaviour
{
    [SerializeField]
    private float _speed = 0.1f;

    private void Update()
    {
        var x = (Main.instance.gameplayCamera.transform.position.x - Main.instance.border_x) * -_speed;
        transform.localPosition = new Vector3(x, transform.localPosition.y, transform.localPosition.z);
    }
}
