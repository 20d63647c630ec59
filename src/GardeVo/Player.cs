/*
 * Reads input actions from ControlsManager's player each frame and sends them to the focused
 * IControllable, chosen from a list of registered ones. Init must run before Add, Remove or
 * Update, because it creates the list and sets ControlsBehavior. Add moves focus to the new entry.
 * Removing the focused entry refocuses the last remaining one after about 0.2 seconds. The switch
 * action cycles focus backward through the list. The pressed flags keep track of held move axes,
 * so Move and Stop are sent only when a direction starts or ends.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace GardeVo
{
	public class Player : MonoBehaviour
	{
		private IControllable _currentControllable;
		public IControllable controllable
		{
			get
			{
				return _currentControllable;
			}
		}
		/// <summary>
		/// Null when nothing is focused or the focused controllable does not implement ICharacter.
		/// </summary>
		public ICharacter character
		{
			get
			{
				return controllable as ICharacter;
			}
		}

		/// <summary>
		/// Kept in registration order. Refocus after removal takes the last entry, and switching
		/// steps to the previous index.
		/// </summary>
		private List<IControllable> _allControllable;

		/// <summary>
		/// Each flag records that its move axis is held. Move is sent once when the axis becomes
		/// nonzero and Stop once when it returns to zero, not every frame.
		/// </summary>
		private bool _pressedLeft;
		private bool _pressedRight;
		private bool _pressedLeftAlternative;
		private bool _pressedRightAlternative;

		private Vector2 _startTouchPosition;
		private Vector2 _swipeStartPos;
		private bool _swipeUp;
		private bool _swipeDown;
		private bool _mouseDown;

		private delegate void ControlsBehaviorDel ();
		private ControlsBehaviorDel ControlsBehavior;

		void Awake ()
		{
			
		}

		public void Init ()
		{
			_allControllable = new List<IControllable> ();
			_pressedLeft = _pressedRight = false;
			ControlsBehavior = UpdateControls;
		}

		/// <summary>
		/// The previous controllable is stopped and unfocused before the new one takes focus. The
		/// new one inherits a held primary left or right direction, so movement carries on without
		/// pressing again.
		/// </summary>
		public void Add (IControllable controllable)
		{
			if (_currentControllable != null) {
				StopCharacter (_currentControllable);
				_currentControllable.FocusOut ();
			}

			controllable.FocusOn ();
			DefineCharacterMovement (controllable);
			_currentControllable = controllable;

			_allControllable.Add (controllable);
		}

		public void Remove (IControllable controllable)
		{
			if (_allControllable.Contains (controllable)) {
				_allControllable.Remove (controllable);
				// Losing the focused entry leaves nothing focused until FindCharacterRoutine runs,
				// so input is ignored during that gap.
				if (_currentControllable == controllable) {
					ControlsManager.instance.Vibrate (0.2f, 1f);
					_currentControllable = null;
					StartCoroutine (FindCharacterRoutine ());
				}
			}
		}

		public void RemoveAllButPlayer ()
		{
			foreach (IControllable con in _allControllable) {
				if (con != _currentControllable) {
					con.Remove ();
				}
			}
		}

		void UpdateEditorControls ()
		{

		}

		void UpdateControls ()
		{
			if (ControlsManager.instance.player.GetButtonDown (RewiredActions.Gameplay_Jump) || ControlsManager.instance.player.GetButtonDown (RewiredActions.Gameplay_JumpAlternative)) {
				if (_currentControllable != null) {
					_currentControllable.Jump ();
				}
			}

			if (ControlsManager.instance.player.GetButtonDown (RewiredActions.Gameplay_Switch) || ControlsManager.instance.player.GetButtonDown (RewiredActions.Gameplay_SwitchAlternative)) {
				if (_currentControllable != null) {
					SwitchCharacter ();
				}
			}
			if (ControlsManager.instance.player.GetButtonDown (RewiredActions.Gameplay_Clone) || ControlsManager.instance.player.GetButtonDown (RewiredActions.Gameplay_CloneAlternative)) {
				if (_currentControllable != null) {
					_currentControllable.Clone ();
				}
			}

			if (ControlsManager.instance.player.GetButtonDown (RewiredActions.Gameplay_Shoot) || ControlsManager.instance.player.GetButtonDown (RewiredActions.Gameplay_ShootAlternative)) {
				if (_currentControllable != null) {
					_currentControllable.Shoot ();
				}
			}
			if (ControlsManager.instance.player.GetButtonUp (RewiredActions.Gameplay_Shoot) || ControlsManager.instance.player.GetButtonUp (RewiredActions.Gameplay_ShootAlternative)) {
				if (_currentControllable != null) {
					_currentControllable.StopShooting ();
				}
			}

			if (ControlsManager.instance.player.GetButtonDown (RewiredActions.Gameplay_Action) || ControlsManager.instance.player.GetButtonDown (RewiredActions.Gameplay_ActionAlternative)) {
				if (_currentControllable != null) {
					_currentControllable.Select ();
				}
			}

			// Release checks run before press checks. A direction released and another pressed in
			// the same frame therefore sends Stop and then Move, and the new direction wins.
			if (ControlsManager.instance.player.GetAxisRaw (RewiredActions.Gameplay_MoveLeft) == 0 && _pressedLeft) {
				if (_currentControllable != null) {
					_currentControllable.Stop ();
				}
				_pressedLeft = false;
			}

			if (ControlsManager.instance.player.GetAxisRaw (RewiredActions.Gameplay_MoveLeftAlternative) == 0 && _pressedLeftAlternative) {
				if (_currentControllable != null) {
					_currentControllable.Stop ();
				}
				_pressedLeftAlternative = false;
			}

			if (ControlsManager.instance.player.GetAxisRaw (RewiredActions.Gameplay_MoveRight) == 0 && _pressedRight) {
				if (_currentControllable != null) {
					_currentControllable.Stop ();
				}
				_pressedRight = false;
			}

			if (ControlsManager.instance.player.GetAxisRaw (RewiredActions.Gameplay_MoveRightAlternative) == 0 && _pressedRightAlternative) {
				if (_currentControllable != null) {
					_currentControllable.Stop ();
				}
				_pressedRightAlternative = false;
			}

			// Starting one primary direction clears the other primary flag, so only the latest
			// direction counts as held. The alternative axes keep their own separate pair of
			// flags.
			if (ControlsManager.instance.player.GetAxisRaw (RewiredActions.Gameplay_MoveLeft) != 0 && !_pressedLeft) {
				_pressedLeft = true;
				_pressedRight = false;
				if (_currentControllable != null) {
					_currentControllable.Move (-1);
				}
			}

			if (ControlsManager.instance.player.GetAxisRaw (RewiredActions.Gameplay_MoveLeftAlternative) != 0 && !_pressedLeftAlternative) {
				_pressedLeftAlternative = true;
				_pressedRightAlternative = false;
				if (_currentControllable != null) {
					_currentControllable.Move (-1);
				}
			}

			if (ControlsManager.instance.player.GetAxisRaw (RewiredActions.Gameplay_MoveRight) != 0 && !_pressedRight) {
				_pressedLeft = false;
				_pressedRight = true;
				if (_currentControllable != null) {
					_currentControllable.Move (1);
				}
			}

			if (ControlsManager.instance.player.GetAxisRaw (RewiredActions.Gameplay_MoveRightAlternative) != 0 && !_pressedRightAlternative) {
				_pressedLeftAlternative = false;
				_pressedRightAlternative = true;
				if (_currentControllable != null) {
					_currentControllable.Move (1);
				}
			}
		}

		void StopCharacter (IControllable character)
		{
			character.Stop ();
		}

		/// <summary>
		/// Checks only the primary flags, so a hold on an alternative axis is not passed on. Left
		/// wins if both flags are set.
		/// </summary>
		void DefineCharacterMovement (IControllable controllable)
		{
			if (_pressedLeft) {
				controllable.Move (-1);
			} else if (_pressedRight) {
				controllable.Move (1);
			}
		}

		/// <summary>
		/// Sums Time.deltaTime until it reaches 0.2, so the wait follows scaled game time. It then
		/// focuses the most recently added remaining controllable and reapplies the held direction.
		/// If the list is empty, nothing gets focus.
		/// </summary>
		IEnumerator FindCharacterRoutine ()
		{
			float t = 0f;
			while (t < 0.2f) {
				t += Time.deltaTime;
				yield return null;
			}
			if (_allControllable.Count > 0) {
				_currentControllable = _allControllable [_allControllable.Count - 1];
				_currentControllable.FocusOn ();
				DefineCharacterMovement (_currentControllable);
			}
		}

		/// <summary>
		/// Needs at least two entries and a switchable current one. Focus walks backward with
		/// wraparound. With three entries and focus at index 0, focus moves to index 2. From index
		/// 2, it moves to index 1.
		/// </summary>
		void SwitchCharacter ()
		{
			if (_currentControllable != null && _allControllable.Count > 1 && _currentControllable.switchable) {
				StopCharacter (_currentControllable);
				_currentControllable.FocusOut ();

				int index = _allControllable.IndexOf (_currentControllable);
				if (index > 0) {
					_currentControllable = _allControllable [index - 1];
				} else {
					_currentControllable = _allControllable [_allControllable.Count - 1];
				}
				_currentControllable.FocusOn ();
				DefineCharacterMovement (_currentControllable);
			}
		}

		/// <summary>
		/// Calls StopShooting on every registered controllable, not only the focused one.
		/// </summary>
		public void ResetControls ()
		{
			foreach (IControllable controllable in _allControllable) {
				controllable.StopShooting ();
			}
		}

		private void Update ()
		{
			// Input is skipped while paused or when no ControlsManager player exists.
			// ControlsBehavior is assigned only in Init, so Init must have run.
			if (!Gameplay.instance.pause && ControlsManager.instance.player != null) {
				ControlsBehavior ();
			}
		}

		/// <summary>
		/// Clears the list, the focus and the primary and alternative move flags without calling
		/// Stop or FocusOut on any controllable. ControlsBehavior stays assigned.
		/// </summary>
		public void Destroy ()
		{
			_allControllable.Clear ();
			_currentControllable = null;
			_pressedLeft = _pressedRight = _pressedRightAlternative = _pressedLeftAlternative = false;
		}
	}
}
