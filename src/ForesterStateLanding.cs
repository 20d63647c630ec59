/*
 * Waits for the landing clip to finish and then switches the behavior to running; its other hooks
 * do nothing.
 */
using UnityEngine;

public class ForesterStateLanding : IForesterState
{
	private IForesterBehavior _behavior;

	public ForesterStateLanding(IForesterBehavior behavior)
	{
		_behavior = behavior;
	}

	private void CompleteDelegate (tk2dSpriteAnimator a, tk2dSpriteAnimationClip c)
	{
		if (c.name == "landing")
		{
			_behavior.Run();
		}
	}

	public void Dispose ()
	{
		
	}

	public void FixedUpdate ()
	{
		
	}

	public void Init ()
	{
		// Assigning replaces any callback set on the animator earlier.
		_behavior.forester.animator.AnimationCompleted = CompleteDelegate;
	}

	public void Release ()
	{
		
	}

	public void Update ()
	{
		
	}

	public void Zombie ()
	{
		
	}
}
