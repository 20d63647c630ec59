/*
 * Door that opens while characters stand at it and, when selected, either sends the character
 * through to a paired door or moves on to the next level. OnCharacterEnter and OnCharacterExit
 * keep a count so the door opens for the first arrival and closes after the last one leaves, and
 * they show or hide an action popup. Select picks the route by whether _door is set. Non-rough
 * characters get an OnEnterDoor handler that runs once the walk-in finishes and then unsubscribes
 * itself. Rough characters only walk in, and _selected is cleared at once.
 */
using UnityEngine;
using System;
using DG.Tweening;

public class Door : Entity, ISelectable
{
    [SerializeField]
    protected Door _door;

    [SerializeField]
    private GameObject _door1;
    [SerializeField]
    private GameObject _door2;

    private Entity _popup;
    /// <summary>
    /// The number of characters inside the trigger; the door closes only when it returns to zero.
    /// </summary>
    private int _characters;

    private bool _opened;
    private bool _selected;

    private ICharacter _characterToMove;

    public void OpenAndClose()
    {
        if (_door1 != null)
            _door1.transform.DOScaleX(0, 0.2f).SetLoops(2, LoopType.Yoyo);

        if (_door2 != null)
            _door2.transform.DOScaleX(0, 0.2f).SetLoops(2, LoopType.Yoyo);
    }

    private void Open()
    {
        SoundManager.instance.Play(SoundManager.instance.simpleDoorOpen, false, 1f, 32);
        
        if (_door1 != null)
            _door1.transform.DOScaleX(0, 0.25f);

        if (_door2 != null)
            _door2.transform.DOScaleX(0, 0.25f);
        
        _opened = true;
    }

    public void PreOpen()
    {
        if (_door1 != null)
            _door1.transform.localScale = new Vector3(0, 1, 1);

        if (_door2 != null)
            _door2.transform.localScale = new Vector3(0, 1, 1);
        
        _opened = true;
    }

    private void Close()
    {
        SoundManager.instance.Play(SoundManager.instance.door, false, 1f, 32);
        
        if (_door1 != null)
            _door1.transform.DOScaleX(1, 0.25f);

        if (_door2 != null)
            _door2.transform.DOScaleX(1, 0.25f);
        
        _opened = false;
    }

    private void NavigateCharacterToDoor(ICharacter character)
    {
        if (!character.isRough)
        {
            // The door closes at once, but the teleport waits until the character reports it has
            // entered.
            character.OnEnterDoor += OnEnterDoor;
            character.behavior.InDoor(transform.position);
            Close();
        }
        else
        {
            _selected = false;
            character.behavior.InDoor(transform.position);
        }
    }

    private void OnEnterDoor(object sender, EventArgs a)
    {
        // Opens the destination door instantly, without a tween, so the character comes out of an
        // open door.
        _door.PreOpen();

        var character = sender as ICharacter;
        _characterToMove = character;
        character.OnEnterDoor -= OnEnterDoor;
        // The last argument makes the half-second delay ignore time scale.
        DOVirtual.DelayedCall(0.5f, MoveCharacterToDoor, true);
    }

    private void MoveCharacterToDoor()
    {
        _selected = false;
        // Places the character 0.6 below the destination door's centre while keeping its own
        // depth.
        var moveTo = new Vector3(_door.gameObject.transform.position.x, _door.gameObject.transform.position.y - 0.6f
            , _characterToMove.position.z);

        _characterToMove.MoveInSpace(moveTo);

        _characterToMove.behavior.OutDoor();
        _characterToMove = null;
    }

    private void OnNextLevel(object sender, EventArgs a)
    {
        var character = sender as ICharacter;
        _characterToMove = character;
        character.OnEnterDoor -= OnNextLevel;
        // The level switch also waits 0.5 s, ignoring time scale, after the character is inside.
        DOVirtual.DelayedCall(0.5f, LevelManager.instance.Next, true);
    }

    private void NavigateCharacterToNextLevel(ICharacter character)
    {
        if (!character.isRough)
        {
            character.OnEnterDoor += OnNextLevel;
            character.behavior.InDoor(transform.position);
            Close();
        }
        else
        {
            _selected = false;
            character.behavior.InDoor(transform.position);
        }
    }

    public Door door
    {
        get { return _door; }
    }

    public override void OnCharacterEnter(ICharacter character)
    {
        _characters ++;

        // The counter stops a second character from replaying the open tween and sound.
        if (!_opened && _characters == 1)
        {
            Open();
        }

        character.selectable = this;

        if (_popup == null)
        {
            if (Main.instance.platform == Main.PLATFORM_PC)
                AddPopup(CGameObject.POPUP_ACTION);
            else
                AddPopup(CGameObject.POPUP_TAP);
        }
    }

    public override void OnCharacterExit(ICharacter character)
    {
        _characters --;

        if (_characters == 0 && _opened)
        {
            Close();
        }

        // Clears the selection only if it still points here, so a character that already moved to
        // another selectable keeps it.
        if (character.selectable == this)
        {
            character.selectable = null;

            if (_popup != null)
                RemovePopup();
        }
    }

    public void Select(ICharacter character)
    {
        if (!_selected)
        {
            _selected = true;

            // A paired door means teleport; with no pair the door leads to the next level.
            if (_door != null)
            {
                if (_popup != null)
                    RemovePopup();
                NavigateCharacterToDoor(character);
            }
            else
            {
                NavigateCharacterToNextLevel(character);
            }
        }
    }

    private void AddPopup(string popup)
    {
        _popup = Gameplay.instance.AddGameobject(popup).GetComponent<Entity>();
        _popup.gameObject.transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y + 2.5f, -2f);
    }

    private void RemovePopup()
    {
        _popup.Remove();
        _popup = null;
    }

    public override void Destroy()
    {
        _door = null;
        _popup = null;

        if (_door1 != null)
            _door1.transform.DOKill();

        if (_door2 != null)
            _door2.transform.DOKill();

        _door1 = null;
        _door2 = null;

        base.Destroy();
    }
}
