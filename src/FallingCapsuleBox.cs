using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Hooks the local earthquake trigger to Fall, which does nothing as written.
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
        
    }
}
