/*
 * A box a character can step into. Entering shows an action or tap prompt and registers the box as
 * the character's selectable. Select then freezes the character inside, closes the doors and,
 * after 0.5 s, plays the cube animation. When that animation completes, AnimCompleteDelegate swaps
 * in the bloody body sprite, hides the gift, reopens the doors and hands the character back
 * through PullOut. _opened gates Select so only one character is held at a time, and _character
 * keeps the held one until release or Destroy.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Rewired;
using tk2dRuntime.TileMap;
using UnityEngine;

public class GiftBox : Entity, ISelectable
{
    [SerializeField]
    private List<GameObject> _doors;
    [SerializeField]
    private GameObject _gift;
    [SerializeField]
    private tk2dSprite _bodySprite;
    [SerializeField]
    private ParticleSystem _ps;
    [SerializeField]
    private ParticleSystem _psTop;
    [SerializeField]
    private tk2dSpriteAnimator _cube;

    private float _gifty0;
    private bool _opened;
    private Entity _popup;
    private ICharacter _character;
    private float _phase;

    public override void Init()
    {
        _phase = 0;
        
        foreach (var door in _doors)
        {
            door.transform.localScale = new Vector3(0, 1, 1);
        }

        // The box starts open so the first Select is accepted, and the doors start at X scale 0.
        _opened = true;
        // This completion callback is what ends each capture; without it the character would stay
        // kinematic inside the box.
        _cube.AnimationCompleted = AnimCompleteDelegate;
        _gifty0 = _gift.transform.localPosition.y;
        
        base.Init();
    }  

    private void AnimCompleteDelegate(tk2dSpriteAnimator a, tk2dSpriteAnimationClip clip) 
    {
        _gift.SetActive(false);
        _opened = true;
        _bodySprite.SetSprite("giftBoxBodyBloody");
        _ps.Play();
        _cube.gameObject.SetActive(false);
        
        foreach (var door in _doors)
        {
            door.SetActive(true);
            door.transform.DOScaleX(0, 0.1f);
        }
        
        // Physics on the legs, turned off by Select, is restored before the character is handed
        // back.
        _character.legs.isKinematic = false;
        _character.PullOut();
        _character = null;
    }   
    
    public override void OnCharacterEnter(ICharacter character)
    {
        character.selectable = this;
        
        // No prompt is added while one already exists or while the legs are kinematic, which is
        // the state Select leaves a captured character in.
        if (_popup == null && !character.legs.isKinematic)
        {
            if (Main.instance.platform == Main.PLATFORM_PC)
            {
                AddPopup(CGameObject.POPUP_ACTION);
            }
            else
            {
                AddPopup(CGameObject.POPUP_TAP);
            }
        }
    }
    
    public override void OnCharacterExit(ICharacter character)
    {
        // The selectable is cleared only while it still points here, so leaving this box does not
        // undo a box the character has entered since.
        if (character.selectable == this)
        {
            character.selectable = null;
            
            if (_popup != null)
            {
                RemovePopup();
            }
        }
    }
    
    public void OnCharacterRemove()
    {
        if (_popup != null)
        {
            RemovePopup();
        }
    }

    public void Select(ICharacter character)
    {
        if (_opened)
        {
            SoundManager.instance.Play(SoundManager.instance.earthQuake);
            SoundManager.instance.Play(SoundManager.instance.death);

            // The character is placed 0.2 units right of and 0.2 units below the box origin,
            // frozen and parented to the box, so it moves with the box until released.
            character.position = new Vector3(transform.localPosition.x + 0.2f, transform.localPosition.y - 0.2f,
                character.position.z);
            character.behavior.state.Inactive();
            character.legs.isKinematic = true;
            character.gameobject.transform.parent = transform;
            
            character.gun.AddCapsule();

            _opened = false;

            foreach (var door in _doors)
            {
                door.SetActive(true);
                door.transform.DOScaleX(1, 0.1f);
            }

            StartCoroutine(Close());

            // Stored for AnimCompleteDelegate, which runs after the cube animation and must know
            // whom to release.
            _character = character;
            
            if (_popup != null)
            {
                RemovePopup();
            }
        }
    }

    /// <summary>
    /// The 0.5 s wait outlasts the 0.1 s door tweens before the doors are hidden and the cube
    /// animation starts from frame 0.
    /// </summary>
    private IEnumerator Close()
    {
        float t = 0f;
        while (t < 0.5f)
        {
            t += Time.deltaTime;
            yield return null;
        }

        
        _psTop.Play();
        
        foreach (var door in _doors)
        {
            door.SetActive(false);
        }

        _cube.gameObject.SetActive(true);
        _cube.PlayFromFrame(0);
        
        _psTop.Play();

        Main.instance.cameraScript.Shake(2f);
    }

    private void AddPopup(string popup)
    {
        // The prompt sits 2.5 units above the box, at z -2.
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
        // A character still captured at teardown gets its legs back to non-kinematic here.
        if (_character != null)
        {
            _character.legs.isKinematic = false;
            _character = null;
        }
        
        _doors.Clear();
        _doors = null;
        _gift = null;
        _bodySprite = null;
        _ps = null;
        _psTop = null;
        _cube = null;
        _popup = null;
        base.Destroy();
    }

    void Update()
    {
        // _phase grows by 0.05 per frame, so the bob of ±0.15 units runs at frame rate.
        var y = _gifty0 + Mathf.Sin(_phase += 0.05f) * 0.15f;
        _gift.transform.localPosition = new Vector3(_gift.transform.localPosition.x, y, 0);
    }
    
}
