/*
 * Walking enemy body whose Update and FixedUpdate forward to the current state of its behavior; a
 * character touching it asks the behavior to explode.
 */
using UnityEngine;

public class Prisoner : Entity
{
	private Rigidbody2D _body;

	private ICharacter _target;
	private tk2dSpriteAnimator _animator;

	private IPrisonerBehavior _behavior;

	public Prisoner()
	{
	}

	public override void Init ()
	{
		_destructible = true;

		_body = GetComponent<Rigidbody2D>();
		_animator = GetComponent<tk2dSpriteAnimator>();

		// Created last because the behavior's constructor starts walking at once, which uses the
		// animator and the transform.
		_behavior = new PrisonerBehaviorGeneral(this);
		
		base.Init ();
	}

	private void Update ()
	{
		if (_behavior != null)
		{
			_behavior.state.Update();
		}
	}

	private void FixedUpdate ()
	{
		if (_behavior != null)
		{
			_behavior.state.FixedUpdate();
		}
	}

	public override void OnCharacterEnter(ICharacter character)
	{
		_behavior.Explode();
	}

	public Rigidbody2D body
	{
		get
		{
			return _body;
		}
	}

	public tk2dSpriteAnimator animator
	{
		get
		{
			return _animator;
		}
	}
}
