/*
 * End screen. Init wires its buttons to external links, a screenshot gallery and a return to the
 * main menu. The audio source starts playing when the menu is added. Step forwards per-frame
 * polling to every button. Exit removes and destroys the menu at once, with no fade, and then adds
 * the main menu.
 */
using UnityEngine;

public class GameOverMenu : Menu
{
    [SerializeField]
    private SimpleButton _liked;

    [SerializeField]
    private SimpleButton _igg;

    [SerializeField]
    private SimpleButton _next;

    [SerializeField]
    private SimpleButton _prev;

    [SerializeField]
    private GardeVo.Button _menu;

    [SerializeField]
    private tk2dSprite _scr;

    [SerializeField]
    private SimpleButton _twitter;

    [SerializeField]
    private SimpleButton _gardevo;

    [SerializeField]
    private AudioSource _as;

    /// <summary>
    /// Number of the shown scr sprite, kept within 1 to 7.
    /// </summary>
    private int _counter = 1;

    private void Awake()
    {
        this._id = UIManager.GAME_OVER_MENU;
    }

    public override void Init()
    {
        this._igg.Init();
        this._liked.Init();

        this._next.Init();
        this._prev.Init();
        this._menu.Init();

        this._liked.OnClick += Main.instance.ToIGG;
        this._igg.OnClick += Main.instance.ToIGG;

        this._next.OnClick += this.Next;
        this._prev.OnClick += this.Prev;
        this._menu.OnClick += this.ToMenu;

        this._twitter.Init();
        this._twitter.OnClick += Main.instance.ToTwitter;

        this._gardevo.Init();
        this._gardevo.OnClick += Main.instance.ToSite;

        base.Init();
    }

    public override void Add()
    {
        _as.Play();
        base.Add();
    }

    private void ToMenu(GardeVo.Button b)
    {
        this._as.Stop();
        this.Exit();
    }

    private void Next()
    {
        _counter++;
        // From 7, Next reaches 8, which wraps to 1 and shows scr1. Prev wraps the other way, from
        // 1 to 7.
        if (_counter > 7) _counter = 1;
        this._scr.SetSprite("scr" + _counter.ToString());
    }

    private void Prev()
    {
        _counter--;
        if (_counter < 1) _counter = 7;
        this._scr.SetSprite("scr" + _counter.ToString());
    }

    public override void Step()
    {
        this._igg.Step();
        this._liked.Step();

        this._next.Step();
        this._prev.Step();
        this._menu.Step();

        this._twitter.Step();
        this._gardevo.Step();

        base.Step();
    }

    public void Exit()
    {
        this.Remove();
        this.Destroy();

        UIManager.instance.Add(UIManager.MAIN_MENU);
    }
}
