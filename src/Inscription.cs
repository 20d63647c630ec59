/*
 * Localized text entity. On every enable it replaces its text mesh with the UI string keyed by the
 * text object's name.
 */
using UnityEngine;

public class Inscription : Entity
{
    private tk2dTextMesh _text;

    private void Awake()
    {
        this._text = base.GetComponent<tk2dTextMesh>();
    }

    private void OnEnable()
    {
        this._text.text = TextManager.instance.GetUIName(this._text.gameObject.name);
    }

    public override void Destroy()
    {
        this._text = null;

        base.Destroy();
    }
}
