/*
 * Holds a gun's ammo and capsule counts with their caps, and the character the gun belongs to.
 * Fire, StopFire and Clone do nothing here and are meant to be overridden. The ammo and capsule
 * methods change a count and then push the new value and its cap to the GUI menu, so the display
 * follows each change.
 */
using UnityEngine;

public class BaseCharacterGun : MonoBehaviour
{
	protected Character _character;
	public Character character
	{
		get
		{
			return _character;
		}
		set
		{
			_character = value;
		}
	}

	protected int _ammo;
	public int ammo
	{
		get
		{
			return _ammo;
		}
		set
		{
			_ammo = value;
		}
	}

	protected int _maxAmmo;
	public int maxAmmo
	{
		get
		{
			return _maxAmmo;
		}
		set
		{
			_maxAmmo = value;
		}
	}

	protected int _capsules;
	public int capsules
	{
		get
		{
			return _capsules;
		}
		set
		{
			_capsules = value;
		}
	}

	protected int _maxCapsules;
	public int maxCapsules
	{
		get
		{
			return _maxCapsules;
		}
		set
		{
			_maxCapsules = value;
		}
	}

	protected int _maxClones;
	public int maxClones
	{
		get
		{
			return _maxClones;
		}
		set
		{
			_maxClones = value;
		}
	}

	/// <summary>
	/// Has no setter, so only this class or a subclass can assign the gun type.
	/// </summary>
	protected GunProps.GunType _type;
	public GunProps.GunType type
	{
		get
		{
			return _type;
		}
	}


	public virtual void Fire ()
	{
		
	}

	public virtual void StopFire ()
	{
		
	}

	/// <summary>
	/// Adds first and then caps at maxAmmo. For example, with ammo 8 and max 10, AddAmmo(5) leaves
	/// 10. The GUI is updated after the cap, so it shows the stored value.
	/// </summary>
	public void AddAmmo (int ammo)
	{
		_ammo += ammo;
		if (_ammo > _maxAmmo) {
			_ammo = _maxAmmo;
		}

		UIManager.instance.guiMenu.UpdateAmmo (_ammo, _maxAmmo);
	}

	/// <summary>
	/// Subtracts and then floors at zero. For example, RemoveAmmo(5) with 3 left gives 0.
	/// </summary>
	public void RemoveAmmo (int ammo)
	{
		_ammo -= ammo;
		if (_ammo < 0) {
			_ammo = 0;
		}

		UIManager.instance.guiMenu.UpdateAmmo (_ammo, _maxAmmo);
	}

	/// <summary>
	/// Increments by one, caps at maxCapsules, then refreshes the capsule display.
	/// </summary>
	public virtual void AddCapsule () {
		_capsules++;
		if (_capsules > _maxCapsules) {
			_capsules = _maxCapsules;
		}

		UIManager.instance.guiMenu.UpdateCapsules (_capsules, _maxCapsules);
	}

	public virtual void RemoveCapsule () {
		_capsules--;

		UIManager.instance.guiMenu.UpdateCapsules (_capsules, _maxCapsules);
	}

	public virtual void Clone () {

	}
}
