/*
 * Opens the cage by deactivating its floor object; nothing here switches it back on.
 */
using UnityEngine;

public class Cage : MonoBehaviour {

	[SerializeField] GameObject _floor;

	public void Open() {
		_floor.SetActive (false);
	}
}
