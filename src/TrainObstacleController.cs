/*
 * Lets a character cycle four obstacle layouts. While inside, the character holds this as its
 * selectable and sees an action or tap popup, chosen by platform. Select removes the popup,
 * advances the state and tweens each obstacle.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

public class TrainObstacleController : Entity, ISelectable
{
	[SerializeField] private List<GameObject> _obstacles;
	[SerializeField] private float _obstacley0;

	private int[,] _states;
	private int _state;

	private Entity _popup;

	public override void Init()
	{
		// The serialized base height is replaced by the first obstacle's height, and every
		// obstacle uses it.
		_obstacley0 = _obstacles[0].transform.localPosition.y;

		// Rows are states and columns are obstacles, so at most four obstacles are read. A 0
		// lowers an obstacle by 2.8 units and a 1 keeps it at the base.
		_states = new int[,]
		{
			{ 1, 0, 1, 1 },
			{ 1, 1, 0, 1 },
			{ 1, 0, 1, 1 },
			{ 0, 1, 1, 0 }
		};

		for (int i = 0; i < _obstacles.Count; i++)
		{
			_obstacles[i].transform.DOKill();
			_obstacles[i].transform.DOLocalMoveY(_states[_state, i] == 0 ? _obstacley0 - 2.8f : _obstacley0, 1f);
		}

		base.Init();
	}

	public override void OnCharacterEnter(ICharacter character)
	{
		character.selectable = this;
		if (_popup == null)
		{
			if (Main.instance.platform == Main.PLATFORM_PC) AddPopup(CGameObject.POPUP_ACTION);
			else AddPopup(CGameObject.POPUP_TAP);
		}
	}

	public override void OnCharacterExit(ICharacter character)
	{
		if (character.selectable == this)
		{
			character.selectable = null;
			if (_popup != null) RemovePopup();
		}
	}

	public void OnCharacterRemove()
	{
		if (_popup != null) RemovePopup();
	}

	private void AddPopup(string popup)
	{
		_popup = Gameplay.instance.AddGameobject(popup).GetComponent<Entity>();
		_popup.gameObject.transform.localPosition = new Vector3(transform.position.x, transform.position.y + 1.5f, -2f);
	}

	private void RemovePopup()
	{
		_popup.Remove();
		_popup = null;
	}

	public void Select(ICharacter character)
	{
		if (_popup != null) RemovePopup();

		// Going from state 0 to state 1 raises obstacle 1 and lowers obstacle 2; after state 3 the
		// state wraps to 0.
		if (++_state > 3) _state = 0;

		for (int i = 0; i < _obstacles.Count; i++)
		{
			Debug.Log(_states[_state, i]);
			_obstacles[i].transform.DOKill();
			_obstacles[i].transform.DOLocalMoveY(_states[_state, i] == 0 ? _obstacley0 - 2.8f : _obstacley0, 0.5f);
		}
	}

	private void Switch()
	{

	}
}
