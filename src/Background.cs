/*
 * Parallax layer: each frame sets local x to the camera's distance past border_x times _speed,
 * capped at _xMax, and keeps y and z.
 */
using UnityEngine;

public class Background : Entity {

	[SerializeField] private float _speed;
	[SerializeField] private float _xMax;

	public Background() {
	}

	void Update () {
		// Example: camera x 12, border_x 2 and _speed 0.5 give 5.
		float x = (Main.instance.gameplayCamera.transform.position.x - Main.instance.border_x) * _speed;
		if (x > _xMax)
			x = _xMax;

		transform.localPosition = new Vector3 (x, transform.localPosition.y, transform.localPosition.z);
	}
}
