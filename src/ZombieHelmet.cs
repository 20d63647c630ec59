/*
 * Captures a character that can be zombified and carries it along a path before turning it into a
 * zombie. On entry it extends the laser, lines the character up with the helmet's local x,
 * switches the character to flying and parents it to the helmet. It then lowers the legs over 3
 * seconds. Zombie waits, flashes the ray with a camera shake, resets the lights and laser, starts
 * Move and raises OnZombie. Move tweens the helmet through the waypoints with matching
 * _movementTime durations and releases the character after the last one.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ZombieHelmet : Entity
{
	public delegate void ZombieDel();
	public ZombieDel OnZombie;
	
	[SerializeField] private GameObject _laser;
	[SerializeField] private tk2dSprite _redLight;
	[SerializeField] private tk2dSprite _whiteLight;
	[SerializeField] private GameObject _ray;
	[SerializeField] private List<Transform> _wayPoints;
	/// <summary>
	/// _movementTime[i] is the duration of the tween to _wayPoints[i], so the list needs at least
	/// as many entries as there are waypoints.
	/// </summary>
	[SerializeField] private List<float> _movementTime;
	
	private ICharacter _character;
	private bool _active;
	/// <summary>
	/// Starts at -1, so the first Move increments it to index 0.
	/// </summary>
	private int _wayPointsCounter = -1;

	public override void Destroy()
	{
		_laser = null;
		_whiteLight = null;
		_redLight = null;
		_ray = null;
		_character = null;
		
		base.Destroy();
	}

	public override void OnCharacterEnter(ICharacter character)
	{
		if(_active == false && character.behavior.zombiable == true)
		{
			_active = true;
			
			_laser.transform.DOScaleX(12, 0.25f);
			
			character.position = new Vector3(transform.localPosition.x, character.position.y, character.position.z);
			
			_character = character;
			
			_character.behavior.Fly();
			_character.legs.velocity = Vector2.zero;
			
			// Parenting makes the character ride along while Move tweens the helmet.
			character.gameobject.transform.parent = transform;
			
			character.legs.gameObject.transform.DOLocalMoveY(-1.1f, 3).OnComplete(() => 
			{
				StartCoroutine(Zombie());
			});
		}
	}
	
	private void Move()
	{
		if(++_wayPointsCounter < _wayPoints.Count)
		{
			// Waypoints are read in world space and converted into the parent's local space,
			// because the tween moves localPosition.
			transform.DOLocalMove(transform.parent.InverseTransformPoint(_wayPoints[_wayPointsCounter].position), _movementTime[_wayPointsCounter], false).OnComplete(() => 
			{
				Move();
			}).SetEase(Ease.Linear);
		}
		else
		{
			// After the last waypoint the character is handed back to the level and turned into a
			// zombie, and the helmet can capture again, from its first waypoint.
			_character.gameobject.transform.parent = LevelManager.instance.level.transform;
			_character.behavior.Zombie(true);
			_wayPointsCounter = -1;
			_active = false;
		}
	}

	// Effect
	private void OffRay()
	{
		_ray.transform.localScale = new Vector3(0, 1, 1);
	}
	
	private IEnumerator Zombie()
	{
		//! delay
		float t = 0;
		
		// t carries over between loops: the first ends at 1.5 seconds and the second runs on to 2.
		// The ray and shake come 1.5 s after the legs finish lowering, and the cleanup half a
		// second later.
		while(t < 1.5f)
		{
			t += Time.deltaTime;
			
			yield return null;
		}
		
		_ray.transform.localScale = new Vector3(0.8f, 1, 1);
		// Six loops of 0.1 s, each scaling x from 0.8 to 1, after which OffRay collapses the ray
		// to zero width.
		_ray.transform.DOScaleX(1, 0.1f).SetLoops(6).OnComplete(() => 
		{
			OffRay();
		});
		
		Main.instance.cameraScript.Shake(0.5f);
		
		_whiteLight.color = Color.white;
		
		//! delay
		while(t < 2)
		{
			t += Time.deltaTime;
			
			yield return null;
		}
		
		_laser.transform.localScale = Vector3.one;
		// Both lights keep their colour but drop to zero alpha.
		_redLight.color = new Color(_redLight.color.r, _redLight.color.g, _redLight.color.b, 0);
		_whiteLight.color = new Color(_whiteLight.color.r, _whiteLight.color.g, _whiteLight.color.b, 0);
		
		Move();
		
		if(OnZombie != null)
		{
			OnZombie();
		}
	}
	
}
