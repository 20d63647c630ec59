/*
 * Counts down the listed lasers as they become inactive and shows the remaining number. When none
 * are left it shows 0 and moves the linked wall; _opened makes that happen only once.
 */
using UnityEngine;
using System.Collections.Generic;

public class LostTimer: Entity
{
	[SerializeField]
	private List<GameObject> _lasers;
	[SerializeField]
	private MovingWall _wall;
	[SerializeField]
	private tk2dTextMesh _txt;

	private bool _opened;

	private void Start()
	{
		_txt.text = _lasers.Count.ToString();
	}

	public override void Destroy ()
	{
		_lasers.Clear();
		_lasers = null;
		_wall = null;
		_txt = null;
		base.Destroy ();
	}
	private void Update()
	{
		if(!_opened)
		{
			if(_lasers.Count > 0)
			{
				for(int i = 0; i < _lasers.Count; i++)
				{
					if(!_lasers[i].activeInHierarchy)
					{
						// Forward removal skips the element that shifts into index i; that element
						// is checked on the next frame.
						_lasers.RemoveAt(i);
						_txt.text = _lasers.Count.ToString();
					}
				}
			}
			else
			{
				_txt.text = "0";
				_opened= true;
				_wall.Move();
			}
		}
	}


}
