/*
 * The hazard ray carried by LaserElevator. On swaps the sprite and pulses the Y scale between 0.5
 * and 1.5 every 0.1 s on a yoyo loop. Any character entering plays the laser sound and gets hit.
 */
using DG.Tweening;
using UnityEngine;

public class LaserElevatorRay : Entity
{
    [SerializeField]
    private tk2dSprite _ray;
 
    public void On()
    {
        _ray.SetSprite("movLaser");
        // Killing earlier tweens keeps repeated On calls from stacking loops.
        _ray.transform.DOKill();
        _ray.transform.localScale = new Vector3(_ray.transform.localScale.x, 0.5f, 1f);
        _ray.transform.DOScaleY(1.5f, 0.1f).SetLoops(int.MaxValue, LoopType.Yoyo);
    }

    public override void OnCharacterEnter(ICharacter character)
    {
        SoundManager.instance.Play(SoundManager.instance.laser);
        character.behavior.state.Hit();
    }

    public void DestroyManual()
    {
        _ray = null;
    }

    public override void Destroy()
    {
        _ray.transform.DOKill();
        _ray = null;
        base.Destroy();
    }
}
