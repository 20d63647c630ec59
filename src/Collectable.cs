/*
 * Bobs in place. When a character touches it, it records its id as collected, saves, removes
 * itself and opens the collectable menu for that id.
 */
using UnityEngine;

public class Collectable : Entity {

	[SerializeField]
	private string _id;

	private float _phase;
	
	private Vector3 _initPos;

	public Collectable () {
	}
	
	public override void Init ()
	{
		_phase = 0;

		_initPos = transform.localPosition;

		base.Init ();
	}
	
	private void Update () 
	{
		// The phase grows by 0.05 per frame, not per second.
		transform.localPosition = new Vector3(_initPos.x,_initPos.y + Mathf.Sin(_phase+=0.05f)*0.1f,_initPos.z);
	}

	public override void OnCharacterEnter(ICharacter character)
	{
		DataManager.instance.SetCollectableStatus (_id,true);
		DataManager.instance.Save();
		Remove ();

		UIManager.instance.Add(UIManager.COLLECTABLE_MENU);
		UIManager.instance.collectableMenu.ShowCollectable(_id);
	}
}
