/*
 * Switches the steam object on for 1 second and off for 2 seconds, endlessly, with On and Off
 * scheduling each other through Invoke, starting from Off at Start.
 */
using UnityEngine;

public class Baloon : Entity {

	[SerializeField] private GameObject _steam;

	public Baloon() {
	}

	private void Start() {
		Off ();
	}

	private void On() {
		_steam.SetActive (true);
		Invoke ("Off", 1f);
	}

	private void Off() {
		_steam.SetActive (false);
		Invoke ("On", 2);
	}

	public override void Destroy() {
		_steam = null;

		base.Destroy ();
	}
}
