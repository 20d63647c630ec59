/*
 * Ammo and capsule counts for a gun object, each with its own maximum.
 */
using UnityEngine;

public class GunProps : MonoBehaviour {

	public enum GunType {generic, disabled, distant, none};

	public int ammo;
	public int maxAmmo;
	public int capsules;
	public int maxCapsules;
}
