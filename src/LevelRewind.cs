/*
 * Opens the rewind menu 3 seconds after the first character enters; _triggered keeps this from
 * happening more than once.
 */
using DG.Tweening;
using UnityEngine;

public class LevelRewind : Entity
{
    private bool _triggered;

    public override void OnCharacterEnter(ICharacter character)
    {
        if (!_triggered)
        {
            _triggered = true;
            
            DOVirtual.DelayedCall(3f, () => AddMenu());
        }
    }
    
    private void AddMenu()
    {
        UIManager.instance.Add(UIManager.REWIND_MENU);
    }
}
