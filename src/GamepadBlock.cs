/*
 * Menu block whose only wiring is a back button bound to the inherited Back handler.
 */
using UnityEngine;
using GardeVo;

public class GamepadBlock : MenuBlock
{
    [SerializeField]
    private Button _back;

    public override void Init()
    {
        base.Init();

        _back.OnClick += Back;
    }
}
