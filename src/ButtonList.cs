/*
 * Keeps one highlighted button from a serialized list and moves the highlight with Next and Prev,
 * wrapping at both ends, with a key sound on each move. Init subscribes Reset to every button's
 * OnOver, so a base Over on any button, from stepping or mouse hover, un-highlights the others and
 * records its index. Init must run first and needs a non-empty list.
 */
using System.Collections.Generic;
using UnityEngine;
using GardeVo;

public class ButtonList : MonoBehaviour
{
    [SerializeField]
    private List<GardeVo.Button> _list;

    private int _i;

    public void Init()
    {
        foreach (Button btn in this._list)
        {
            btn.OnOver += Reset;
            btn.Init();
        }

        this._list[0].Over();
    }

    private void Reset(Button button)
    {
        foreach (Button btn in this._list)
        {
            if (btn != button) btn.Out();
        }

        _i = this._list.IndexOf(button);
    }

    public void Next()
    {
        _i++;
        // With three buttons, index 2 becomes 3, which is past the last index 2, so it wraps to 0.
        if (_i > this._list.Count - 1) _i = 0;
        this._list[_i].Over();

        SoundManager.instance.Play(SoundManager.instance.key);
    }

    public void Prev()
    {
        _i--;
        if (_i < 0) _i = this._list.Count - 1;
        this._list[_i].Over();

        SoundManager.instance.Play(SoundManager.instance.key);
    }

    public void SelectCurrent()
    {
        _list[_i].Select();
    }

    public List<Button> buttons => _list;
    
    public void Step()
    {
        foreach (Button button in this._list)
            button.Step();
    }

    public void FocusOn()
    {
        foreach (Button btn in this._list)
        {
            btn.FocusOn();
        }
    }

    public void Reset(int index)
    {
        foreach (Button btn in this._list)
        {
            btn.Out();

        }
        _i = index;
        this._list[index].Over();
    }
}
