using UnityEngine;
using System.Collections.Generic;

public class Area : Entity {


	// размеры зоны
	private float _width;
	private float _height;

	// отступы до границы
	private float _leftBorder;
	private float _rightBorder;
	private float _bottomBorder;
	private float _topBorder;

	// смещение камеры
	[SerializeField]
	private float _camOffsetX;
	[SerializeField]
	private float _camOffsetY;

	// срезы, задаются вручную все значения (намеренно для лучшего визуального представления уровня)
	// для 2D уровней два значения по оси абсцисс
	[SerializeField]
	private List<Vector2> _slices;



	public override void Init() {
		// получем размеры зоны отталкиваясь от box collider 2d
		BoxCollider2D comp = GetComponent<BoxCollider2D>();
		_width = comp.size.x;
		_height = comp.size.y;
		// отступы до границы
		_leftBorder = transform.localPosition.x - _width * 0.5f + Main.instance.border_x;
		_rightBorder = transform.localPosition.x + _width * 0.5f - Main.instance.border_x;
		_topBorder = transform.localPosition.y + _height * 0.5f - Main.instance.border_y;
		_bottomBorder = transform.localPosition.y - _height * 0.5f + Main.instance.border_y;
		base.Init();

	}

	public override void OnCharacterEnter(ICharacter character) {
		character.area = this;
	}

	public override void OnCharacterExit(ICharacter character) {
		// Clear the link only if it still points here, so an area entered before this exit keeps
		// the character.
		if (character.area == this) {
			character.area = null;
		}
	}

	// определяет срез, в котором находится персонаж, и сообщает камере о смене среза
	public void CheckCharacterForSubArea(ICharacter character) {
		if (_slices != null && _slices.Count > 0) {
			for ( int i = 0, l = _slices.Count; i < l; i++ ) {
				// Bounds are exclusive, so a position exactly on a slice edge matches nothing and
				// leaves areaCutID unchanged; the first matching slice wins.
				if (character.position.x > _slices[i].x) {
					if (character.position.x < _slices[i].y) {
						int lastID =	character.areaCutID;
						// опеределяем Id среза для персонажа
						character.areaCutID = i;
						if (lastID != i) {

							// The camera is told only on a slice change; the flag is true when the
							// character is nearer the slice's x edge.
							Main.instance.cameraScript.MoveToCut( Mathf.Abs( _slices[i].x - character.position.x ) < Mathf.Abs( _slices[i].y - character.position.x ) );
						}
						break;

					}
				}

			}
		}
	}

	public override void Destroy() {
		if (_slices != null && _slices.Count > 0) {
			_slices.Clear();
			_slices = null;
		}

		base.Destroy();

	}


	#region Parameters
	public float leftBorder {
		get {
			return _leftBorder;
		}
	}

	public float rightBorder {
		get {
			return _rightBorder;
		}
	}

	public float topBorder {
		get {
			return _topBorder;
		}
	}

	public float bottomBorder {
		get {
			return _bottomBorder;
		}
	}

	public float camOffsetX {
		get {
			return _camOffsetX;
		}
		set {
			_camOffsetX = value;
		}
	}

	public float camOffsetY {
		get {
			return _camOffsetY;
		}
		set {
			_camOffsetY = value;
		}
	}

	public List<Vector2> slices {
		get {
			return _slices;
		}
	}
	#endregion
}
