//! no destroy (optimalization)

using UnityEngine;

/// <summary>
/// Base for scene objects; the hooks do nothing here, and subclasses override only the ones they
/// need.
/// </summary>
public class Entity : MonoBehaviour
{
	[SerializeField] protected bool _destructible;	
	protected bool _destroyed;
	
	public virtual void Reset()
	{
	
	}
	
	public virtual void Hit()
	{
		
	}
	
	public virtual void Explode()
	{
		
	}
	
	public virtual void Init()
	{
		// Cleared on every Init, so a reused instance starts out as not destroyed.
		_destroyed = false;
	}
	
	public virtual void Remove()
	{
		// Removal goes through Gameplay rather than destroying the object here.
		Gameplay.instance.RemoveGameobject(this); //! replace only destroy
	}
	
	public virtual void Destroy()
	{
		_destroyed = true;
		
		// The GameObject is handed to GameobjectCache.Set instead of being destroyed.
		GameobjectCache.instance.Set(gameObject);
	}

	public virtual void OnCharacterEnter(ICharacter character)
	{
	
	}

	public virtual void OnCharacterExit(ICharacter character)
	{
		
	}
	
	
	public bool destructible
	{
		get
		{
			return _destructible;
		}
	}

	public bool destroyed
	{
		get
		{
			return _destroyed;
		}
	}
}
