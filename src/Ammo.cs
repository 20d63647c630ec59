/*
 * A pickup that adds 15 ammo to the gun of the character that touches it, then removes itself,
 * leaving a "bulletFX" object where it was.
 */
using UnityEngine;

public class Ammo : Entity {

	private Rigidbody2D _body;


	public Ammo() {
	}

	public override void Init() {
		// The body is looked up only on the first Init, and later calls keep the cached one.
		if (_body == null) {
			_body = GetComponent<Rigidbody2D> ();
		}

		base.Init ();
	}

	#region implemented abstract members of Entity

	public override void OnCharacterEnter(ICharacter character) {
		character.gun.AddAmmo(15);
		Remove ();
	}

	#endregion

	public Rigidbody2D body {
		get {
			return _body;
		}
	}

	public override void Remove ()
	{
		// The effect is created before base.Remove, while this object's position can still be
		// read.
		GameObject bulletFX = Gameplay.instance.AddGameobject("bulletFX");
		bulletFX.transform.localPosition = this.transform.localPosition;
		
		base.Remove();
	}
}
