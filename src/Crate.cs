/*
 * Breakable crate that takes two hits. The first hit swaps in a damaged sprite; the second hit, or
 * any explosion, smashes the crate with a sound and a flinders effect.
 */
using UnityEngine;

public class Crate : CrateBase {
	
	private string _hitSuffix = "_h";
	
	public Crate() {
	}

	public override void Init ()
	{
		_health = 2;
		_destructible = true;
		_sprite = GetComponent<tk2dSprite>();
		// Integer Range excludes its upper bound, so the name is crate_1 or crate_2; the damaged
		// sprite adds the suffix to it.
		_name = "crate_" + UnityEngine.Random.Range (1,3);
		_sprite.SetSprite(_name);
		base.Init ();
	}

	public override void Destroy ()
	{
		_hitSuffix = null;

		base.Destroy ();
	}
	
	public override void Hit()
	{
		_health--;
		
		if (_health == 1)
		{
			_sprite.SetSprite(_name + _hitSuffix);
			SoundManager.instance.Play(SoundManager.instance.crateHitSound, false, 0.25f, 32);
		}
		else
		{
			Remove();
		}
	}
	
	public override void Explode()
	{
		Remove();
	}
	
	public override void Remove()
	{
		SoundManager.instance.Play(SoundManager.instance.crateSmashSound, false, 0.5f, 32);

		GameObject go = Gameplay.instance.AddGameobject(CGameObject.FLINDERS);
		go.transform.position = transform.position;
		
		base.Remove();
	}
}
