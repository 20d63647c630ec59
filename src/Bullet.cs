/*
 * A projectile that flies along its z rotation at _speed and hits any character except the one set
 * as its shooter. Walkable colliders remove it, and so do destructible entities, which it hits
 * first. Each removal spawns the _fx object at its position.
 */
using UnityEngine;

public class Bullet : Entity {

	[SerializeField] private float _speed;
	[SerializeField] protected string _fx;
	private Rigidbody2D _body;
	private Vector2 _normRotation;

	private ICharacter _character;

	public Bullet(){
	}

	public override void Init() {
		_body = GetComponent<Rigidbody2D>();
		// Unit direction from the z angle: 90° gives (0, 1) and 180° gives (-1, 0). It is computed
		// once, so rotating the bullet later does not steer it.
		_normRotation = new Vector2( Mathf.Cos(transform.localRotation.eulerAngles.z *  Mathf.Deg2Rad), Mathf.Sin(transform.localRotation.eulerAngles.z * Mathf.Deg2Rad) );
		base.Init();
	}

	void Update () {
		// Velocity is speed in units per second along the rotation, whatever the frame rate.
		_body.velocity = new Vector2( _speed * _normRotation.x, _speed * _normRotation.y );
	}

	public override void OnCharacterEnter(ICharacter character) {
		// Only the character passed to SetCharacter is spared; with none set, every character is
		// hit.
		if (character != _character) {
			character.behavior.state.Hit();
			Remove ();
		}
	}

	public void SetCharacter(ICharacter c) {
		_character = c;
	}

	void OnTriggerEnter2D (Collider2D collider) {
		bool remove = false;
		if (collider.tag == CTags.WALKABLE) remove = true;
		Entity e = collider.GetComponent<Entity>();
		if (e != null) {
			// Characters return here before anything else, so even one tagged walkable never
			// removes the bullet through this path; hits on them go through OnCharacterEnter.
			if (e is Character) return;
			if (e.destructible) {
				e.Hit();
				remove = true;
			}
		}
		if (remove) Remove();
	}

	public override void Remove ()
	{
		GameObject fx = Gameplay.instance.AddGameobject(_fx);
		fx.transform.localPosition = this.transform.localPosition;

		base.Remove();
	}

	public override void Destroy() {
		_character = null;

		base.Destroy ();
	}
}
