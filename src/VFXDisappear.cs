/*
 * One-shot effect. Init snaps the sprite to double size, shrinks it to nothing in 0.1 s, then
 * calls Remove.
 */
using UnityEngine;
using DG.Tweening;

public class VFXDisappear : Entity
{
    private tk2dSprite _sprite;

    private void Awake()
    {
        this._sprite = base.GetComponent<tk2dSprite>();
    }

    public override void Init()
    {
        _sprite.gameObject.transform.localScale = new Vector3(2, 2, 2);

        _sprite.gameObject.transform.DOScale(Vector3.zero, 0.1f).OnComplete(this.Remove);

        base.Init();
    }
}
