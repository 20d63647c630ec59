/*
 * Drops its crates only once. The first character to enter calls Fall, which starts each crate's
 * MoveDown after its own random delay of up to 0.3 s, so the crates fall staggered rather than
 * together.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class FallingCrates : Entity
{
    [SerializeField]
    private List<CrateBase> _crates;
    private bool _triggered = false;
    
    public override void Destroy()
    {
        foreach (var c in _crates)
        {
            c.Destroy();
        }

        _crates.Clear();
        _crates = null;
        
        base.Destroy();
    }
    
    public override void OnCharacterEnter(ICharacter character)
    {
        if (!_triggered)
        {
            _triggered = true;
            Fall();
        }
    }

    private void Fall()
    {
        foreach (var c in _crates)
        {
            DOVirtual.DelayedCall(Random.Range(0f, 0.3f), c.MoveDown);
        }
    }
}
