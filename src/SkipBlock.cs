/*
 * Menu block whose skip button forwards to the assigned MainMenu's Skip after the base button
 * setup.
 */
using UnityEngine;

public class SkipBlock : MenuBlock
{
	[SerializeField]
	private MainMenu _menu;
	[SerializeField]
	private GardeVo.Button _skip;

    public override void Init()
    {
        base.Init();
        _skip.OnClick += Skip;
    }

    void Skip(GardeVo.Button b)
    {
    	_menu.Skip();
    }
}
