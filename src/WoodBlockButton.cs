using DG.Tweening;
using UnityEngine;

public class WoodBlockButton : Entity
{
	[SerializeField] private WoodBlock _block;
	[SerializeField] private bool _movement;
	[SerializeField] private float _width;
	
	private float _phase;
	private float _x0;
	private bool _pushed;

	public override void Init()
	{
		_phase = 0;
		_x0 = transform.localPosition.x;
		
		base.Init();
	}
	
	private void OnTriggerEnter2D(Collider2D collider)
	{
		var spring = collider.gameObject.GetComponent<CharacterSpring>();
		
		// _pushed latches after the first spring, so later springs pass through and the block is
		// raised once per Init.
		if(spring != null && _pushed == false)
		{
			spring.StopLaunch();
			
			// Parenting the spring to the button makes it ride along with the button's sideways
			// swing.
			spring.gameObject.transform.parent = transform;
			spring.gameObject.transform.localPosition = new Vector3(0, -0.7f, 0);
			
			_pushed = true;
			
			On();
		}
	}
	
	private void On()
	{
		_block.Up();
	}
	
	public void Update()
	{
		if(_movement == true)
		{
			// _phase is a phase in radians that grows by 1 per second, so the button swings between
			// _x0 - _width and _x0 + _width with a period of about 6.28 seconds.
			transform.localPosition = new Vector3(_x0 + _width * Mathf.Sin(_phase += 1 * Time.deltaTime), transform.localPosition.y, transform.localPosition.z);
		}
	}
}
