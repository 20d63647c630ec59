/*
 * Spinning saw that bloodies its sprite, plays a sound and hits any character that enters it, and
 * saws any trigger collider carrying ISawable.
 */
using UnityEngine;

public class CircularSaw : Entity {
	[SerializeField]
	private tk2dSprite _sawSprite;

	public CircularSaw () {
	}

	public override void OnCharacterEnter(ICharacter character)
	{
		_sawSprite.SetSprite("circularSawBlood");
		SoundManager.instance.Play(SoundManager.instance.saw,false, 0.3f, 32);
		character.behavior.state.Hit();
	}
	
	void Update () 
	{
		// Negative z spins the blade clockwise at 500 degrees per second.
		_sawSprite.gameObject.transform.Rotate(0f,0f,-500f * Time.deltaTime);
	}

	void OnTriggerEnter2D (Collider2D collider)
	{
		ISawable sawable = collider.gameObject.GetComponent<ISawable>();

		if (sawable != null)
		{
			sawable.Saw();
		}
	}

	public override void Destroy ()
	{
		_sawSprite = null;

		base.Destroy ();
	}
}
