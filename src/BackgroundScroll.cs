/*
 * Moves two tiled sprites sideways at _speed units per second and wraps each one forward by two
 * widths once it is more than one width to the left, while the whole group follows the camera's x.
 */
using UnityEngine;

public class BackgroundScroll : MonoBehaviour {

	[SerializeField] float _speed;

	[SerializeField] tk2dSprite _b1;
	[SerializeField] tk2dSprite _b2;

	private float _width;

	public BackgroundScroll() {
	}

	void Awake () {
		// Only _b1 is measured, so _b2 is wrapped with _b1's width as well.
		_width = _b1.GetBounds().size.x;
	}
	
	void Update () {
		float x = _b1.transform.localPosition.x + _speed * Time.deltaTime;
		// Example: width 10 and x -10.2 become 9.8.
		if (x < -_width)
			x += _width * 2;
		_b1.transform.localPosition = new Vector3 (x, _b1.transform.localPosition.y, _b1.transform.localPosition.z);
		x = _b2.transform.localPosition.x + _speed * Time.deltaTime;
		if (x < -_width)
			x += _width * 2;
		_b2.transform.localPosition = new Vector3 (x, _b2.transform.localPosition.y, _b2.transform.localPosition.z);
		gameObject.transform.localPosition = new Vector3 (Main.instance.gameplayCamera.transform.position.x, gameObject.transform.localPosition.y, gameObject.transform.localPosition.z);
	}
}
