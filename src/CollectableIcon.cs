/*
 * Draws one collectable slot. On each enable it picks unlocked or locked sprites from the stored
 * status of its id and pops in from zero scale, and Hide pops it back to zero.
 */
using UnityEngine;
using DG.Tweening;

public class CollectableIcon : MonoBehaviour
{
    [SerializeField]
    private tk2dSprite _bg;
    [SerializeField]
    private tk2dSprite _icon;
    [SerializeField]
    private string _id;

    private void OnEnable()
    {
        transform.localScale = Vector3.zero;

        bool unlocked = DataManager.instance.GetCollectableStatus(_id);

        if(unlocked == true)
        {
            _bg.SetSprite("collectedBack");
            _icon.SetSprite(_id);
        }
        else
        {
            _bg.SetSprite("collectedDisabled");
            _icon.SetSprite("collectedDisabledIcon");
        }

        // SetUpdate(true) runs the tween on unscaled time, so it still plays while Time.timeScale
        // is 0. The random delay of up to 0.1 s staggers the icons.
        transform.DOScale(Vector3.one, 0.3f).SetDelay(Random.Range(0.0f, 0.1f)).SetEase(Ease.OutBack).SetUpdate(true);
    }

    public void Hide()
    {
        // Killing the show tween first keeps it from fighting the shrink when the menu is closed
        // quickly.
        transform.DOKill();
        transform.DOScale(Vector3.zero, 0.2f).SetDelay(Random.Range(0.0f, 0.05f)).SetEase(Ease.InBack).SetUpdate(true);
    }
}
