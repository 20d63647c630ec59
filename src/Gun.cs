/*
 * A floating pickup that arms any character touching it. On enter it hands over a gun of the
 * serialized type with its ammo, capsule and clone limits, refreshes the three GUI counters, calls
 * Remove and then raises OnPickup. Until then the gun sprite bobs up to 0.1 units around its start
 * position, and the background pulses between its scale and 1.1 on an endless yoyo.
 */
using DG.Tweening;
using UnityEngine;

public class Gun : Entity
{
    public delegate void Pickup();
    
    public event Pickup OnPickup;
    
    [SerializeField]
    private GameObject _gun;
    [SerializeField]
    private tk2dSprite _bg;
    [SerializeField]
    private GunProps.GunType type;
    [SerializeField]
    private int _ammo;
    [SerializeField]
    private int _capsules;
    [SerializeField]
    private int _maxAmmo;
    [SerializeField]
    private int _maxCapsules;
    [SerializeField]
    private int _maxClones;
    
    private float _phase = 0f;
    private Vector3 _initPos;

    public override void Init()
    {
        _phase = 0;
        _initPos = _gun.transform.localPosition;

        _bg.transform.DOScale(1.1f, 1f).SetLoops(-1, LoopType.Yoyo);
        
        base.Init();
    }
    
    public override void OnCharacterEnter(ICharacter character)
    {
        Debug.Log("GUN PICKUP");
        SoundManager.instance.Play(SoundManager.instance.hardBlues);
        character.behavior.Arme();
        character.SetGun(type, _ammo, _maxAmmo, _capsules, _maxCapsules, _maxClones);
        
        // The clone counter shows the current number of characters in Gameplay against _maxClones.
        UIManager.instance.guiMenu.UpdateClones(Gameplay.instance.characters.Count, _maxClones);
        UIManager.instance.guiMenu.UpdateCapsules(_capsules, _maxCapsules);
        UIManager.instance.guiMenu.UpdateAmmo(_ammo, _maxAmmo);
        
        Remove();

        // OnPickup is raised only after Remove has been called, and only when it has subscribers.
        if (OnPickup != null)
        {
            OnPickup();
        }
    }
    
    private void Update()
    {
        _gun.transform.localPosition = new Vector3(_initPos.x, _initPos.y + Mathf.Sin(_phase += 0.05f) * 0.1f, _initPos.z);
    }

    public override void Destroy()
    {
        _gun = null;
        _bg = null;
        base.Destroy();
    }
}
