using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// Hooks the local earthquake trigger to Fall, which drops every listed crate.
/// </summary>
public class FallingCapsuleBox : Entity
{
    [SerializeField]
    private EarthquakeLocal _e;
    [SerializeField]
    private List<Crate> _crates;
     
    public override void Init()
    {
        _e.OnTrigger += Fall;
        
        base.Init();
    }

    private void Fall()
    {
        foreach (var c in _crates)
        {
            DOVirtual.DelayedCall(Random.Range(0f, 0.3f), c.MoveDown);
        }
    }
}
