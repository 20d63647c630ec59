/*
 * Keeps a stack of menus built from prefabs in Init and drives two full-screen fade sprites with
 * DOTween. Add and Remove only queue a menu name. LateUpdate applies the queue, pausing the old
 * top when a menu is pushed and unpausing the new top when one is popped. Update steps every
 * unpaused menu each frame, while Destroy and DestroyAll act at once. Every fade tween uses its
 * sprite as the tween target, so it can be killed through that sprite.
 */
using DG.Tweening;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIManager : MonoBehaviour {
	public const string MAIN_MENU = "mainMenu";
	public const string GUI_MENU = "guiMenu";
	public const string SPLASH_SCREEN = "splashScreen";
	public const string CHAPTER_MENU = "chapterMenu";
	public const string COLLECTABLE_MENU = "collectableMenu";
	public const string ALL_COLLECTABLES_MENU = "allCollectablesMenu";
	public const string GAME_OVER_MENU = "gameOverMenu";
	public const string PAUSE_MENU = "pauseMenu";
	public const string LANGUAGE_MENU = "languageMenu";
	public const string CONTROLS_MENU = "controlsMenu";
	public const string LEVELS_MENU = "levelsMenu";
	public const string TYPE_KEY_MENU = "typeKeyMenu";
	public const string RESET_DATA_MENU = "resetDataMenu";
	public const string TRANSITION_SCREEN = "transitionScreen";
	public const string CREDITS_MENU = "creditsMenu";
	public const string REWIND_MENU = "rewindMenu";

	[SerializeField]
	private tk2dSprite _fadeBlack;

	[SerializeField]
	private tk2dSprite _fadeWhite;

	/// <summary>
	/// Maps the name constants to the menus built in Init. The last element of _menuStack is the
	/// top menu.
	/// </summary>
	private Dictionary<string, Menu> _dictionary;
	private Gui _guiMenu;
	private PauseMenu _pauseMenu;
	private TypeKeyMenu _typeKeyMenu;
	private CollectableMenu _collectableMenu;
	private static UIManager _instance;
	private List<Menu> _menuStack;
	/// <summary>
	/// Add and Remove fill these queues and LateUpdate empties them. They are null until Init runs,
	/// so calling Add or Remove before then throws.
	/// </summary>
	private IList<string> _menusToAdd;
	private IList<string> _menusToDestroy;

	void Awake() {
		_instance = this;
	}
	
	public void Init() {
		_menusToAdd = new List<string>();
		_menusToDestroy = new List<string>();

		_menuStack = new List<Menu>();

		_dictionary = new Dictionary<string, Menu>();
		Menu menu;

		// Only these ten menus are registered. Add or Remove with any other name throws in
		// LateUpdate on the dictionary lookup.
		GameObject go = Instantiate(Resources.Load("prefabs/ui/mainMenu")) as GameObject;
		menu = go.GetComponent<Menu>();
		menu.Init();
		_dictionary.Add(MAIN_MENU, menu);
		
		GameObject guiGo = Instantiate(Resources.Load("prefabs/ui/gui")) as GameObject;
		menu = guiGo.GetComponent<Menu>();
		menu.Init();
		_dictionary.Add(GUI_MENU, menu);

		go = Instantiate(Resources.Load("prefabs/ui/gameOverMenu")) as GameObject;
		menu = go.GetComponent<Menu>();
		menu.Init();
		_dictionary.Add(GAME_OVER_MENU, menu);
		
		go = Instantiate(Resources.Load("prefabs/ui/rewindMenu")) as GameObject;
		menu = go.GetComponent<Menu>();
		menu.Init();
		_dictionary.Add(REWIND_MENU, menu);
		
		// Any platform value other than PLATFORM_PC gets the mobile pause menu.
		string pauseMenuPath = Main.instance.platform == Main.PLATFORM_PC ? "prefabs/ui/pauseMenuPC" : "prefabs/ui/pauseMenuMobile";
		GameObject pauseGo = Instantiate(Resources.Load(pauseMenuPath)) as GameObject;
		menu = pauseGo.GetComponent<Menu>();
		menu.Init();
		_dictionary.Add(PAUSE_MENU, menu);

		go = Instantiate(Resources.Load("prefabs/ui/collectableMenu")) as GameObject;
		menu = go.GetComponent<Menu>();
		menu.Init();
		_dictionary.Add(COLLECTABLE_MENU, menu);
		_collectableMenu = go.GetComponent<CollectableMenu>();

		go = Instantiate(Resources.Load("prefabs/ui/allCollectablesMenu")) as GameObject;
		menu = go.GetComponent<Menu>();
		menu.Init();
		_dictionary.Add(ALL_COLLECTABLES_MENU, menu);

		go = Instantiate(Resources.Load("prefabs/ui/creditsMenu")) as GameObject;
		menu = go.GetComponent<Menu>();
		menu.Init();
		_dictionary.Add(CREDITS_MENU, menu);

		go = Instantiate(Resources.Load("prefabs/ui/resetDataMenu")) as GameObject;
		menu = go.GetComponent<Menu>();
		menu.Init();
		_dictionary.Add(RESET_DATA_MENU, menu);

		go = Instantiate(Resources.Load("prefabs/ui/typeKeyMenu")) as GameObject;
		menu = go.GetComponent<Menu>();
		menu.Init();
		_dictionary.Add(TYPE_KEY_MENU, menu);

		// These lookups read guiGo, pauseGo and go. go still holds the type-key menu only because
		// that prefab is loaded last, so inserting another load after it would change what
		// _typeKeyMenu points to.
		_guiMenu = guiGo.GetComponent<Gui>();
		_pauseMenu = pauseGo.GetComponent<PauseMenu>();
		_typeKeyMenu = go.GetComponent<TypeKeyMenu>();
	}

	/// <summary>
	/// Steps menus from bottom to top, skipping any whose paused flag is set. LateUpdate pauses the
	/// old top on each push.
	/// </summary>
	void Update () {
		if(_menuStack != null) {
			for (int i = 0; i < _menuStack.Count; i++) {
				if(!_menuStack[i].paused) {
					_menuStack[i].Step();
				}
			}
		}
	}

	public static UIManager instance{get{return _instance;}}

	void LateUpdate () {
		if(_menusToAdd != null) {
			foreach(string name in _menusToAdd) {
				// A menu whose GameObject is already active is skipped, so queuing one name twice
				// in a frame pushes it only once. Remove leaves the GameObject active, so a later
				// Add of that name is also skipped unless something such as Destroy hides the
				// menu.
				if(!_dictionary[name].gameObject.activeInHierarchy) {
					int c = _menuStack.Count;
					if(c > 0) {
						_menuStack[c-1].Pause();
					}
					_dictionary[name].gameObject.SetActive(true);
					_dictionary[name].Add();
					_menuStack.Add(_dictionary[name]);
				}
			}
			_menusToAdd.Clear();
		}
		
		// Adds are applied before removals, so an Add followed by a Remove of one name in the same
		// frame pushes the menu and then pops it. A removed menu can sit anywhere in the stack,
		// and the top is unpaused either way.
		if(_menusToDestroy != null && _menusToDestroy.Count > 0) {
			foreach(string name in _menusToDestroy) {
				if(_menuStack.Contains(_dictionary[name])) {
					_menuStack.Remove(_dictionary[name]);
					int c = _menuStack.Count;
					if(c > 0) {
						_menuStack[c-1].Unpause();
					}
				}
			}
			_menusToDestroy.Clear();
		}
	}

	/// <summary>
	/// Clears and hides only the menus on the stack, and drops any Add or Remove requests still
	/// queued from this frame.
	/// </summary>
	public void DestroyAll() {
		foreach(Menu menu in _menuStack) {
			menu.Clear();
			menu.gameObject.SetActive(false);
		}
		_menuStack.Clear();
		_menusToAdd.Clear();
		_menusToDestroy.Clear();
	}

	public void Add(string name) { 
		_menusToAdd.Add(name);
	}

	public void Remove(string name) { 
		_menusToDestroy.Add(name);
	}

	/// <summary>
	/// Acts immediately without the queue and, unlike a queued Remove, does not unpause the menu
	/// left on top. A name missing from the dictionary throws KeyNotFoundException.
	/// </summary>
	public void Destroy(string name) {  
		_menuStack.Remove(_dictionary[name]);
		_dictionary[name].gameObject.SetActive(false);
	}

	public void FadeBlack() {
		_fadeBlack.gameObject.SetActive (true);
		_fadeBlack.color = Color.black;

	}
	
	/// <summary>
	/// Sets the alpha to from, then after the delay tweens only the alpha to `to` over the given
	/// time, keeping the sprite's RGB. The callback runs on completion. For from 0, to 1, time 0.5
	/// and delay 0.2, the screen is black 0.7 s after the call.
	/// </summary>
	public void FadeBlack(float from, float to, float time, float delay, TweenCallback callback) {
		_fadeBlack.gameObject.SetActive (true);
		_fadeBlack.color = new Color(_fadeBlack.color.r, _fadeBlack.color.g, _fadeBlack.color.b, from);
		DOTween.ToAlpha(() => _fadeBlack.color, x => {_fadeBlack.color = x;}, to, time).SetTarget(_fadeBlack).SetDelay(delay).OnComplete(callback);
	}

	public void FadeBlack(float from, float to, float time, float delay = 0) {
		_fadeBlack.gameObject.SetActive (true);
		_fadeBlack.color = new Color(_fadeBlack.color.r, _fadeBlack.color.g, _fadeBlack.color.b, from);
		DOTween.ToAlpha(() => _fadeBlack.color, x => {_fadeBlack.color = x;}, to, time).SetTarget(_fadeBlack).SetDelay(delay);
	}

	public void FadeWhite(float from, float to, float time, float delay = 0){
		// Kills the running white fade or flash, whose tweens have _fadeWhite as their target.
		DOTween.Kill (_fadeWhite);
		_fadeWhite.gameObject.SetActive (true);
		_fadeWhite.color = new Color (_fadeWhite.color.r, _fadeWhite.color.g, _fadeWhite.color.b, from);
		DOTween.ToAlpha(() => _fadeWhite.color, x => {_fadeWhite.color = x;}, to, time).SetTarget(_fadeWhite).SetDelay(delay);
	}
	
	/// <summary>
	/// Starts fully white and yoyos the alpha to 0, so an odd loop count ends clear and an even one
	/// ends white. For example, loops 3 with loopTime 0.1 runs for 0.3 s and ends clear. Without a
	/// callback the sprite is hidden at the end; with one, it stays active. With loops = -1 DOTween
	/// repeats forever and never completes.
	/// </summary>
	public void WhiteFlash(float loopTime, int loops, float delay, TweenCallback callback = null) {
		_fadeWhite.gameObject.SetActive (true);
		_fadeWhite.color = Color.white;

		if (callback == null) {
			DOTween.ToAlpha(() => _fadeWhite.color, x => {_fadeWhite.color = x;}, 0, loopTime).SetTarget(_fadeWhite)
				.SetLoops(loops, LoopType.Yoyo).OnComplete(() => {
					_fadeWhite.gameObject.SetActive(false);
				});
		} else {
			DOTween.ToAlpha(() => _fadeWhite.color, x => {_fadeWhite.color = x;}, 0, loopTime).SetTarget(_fadeWhite)
					.SetLoops(loops, LoopType.Yoyo).OnComplete(callback);		
				
			
		}

	}
	
	/// <summary>
	/// DOTween.Kill does not complete the tweens by default, so pending OnComplete callbacks,
	/// including WhiteFlash's hide, never run. That is why the alpha is zeroed and the sprites
	/// hidden here directly.
	/// </summary>
	public void ResetFades() {
		DOTween.Kill(_fadeBlack);
		DOTween.Kill(_fadeWhite);
		_fadeBlack.color = new Color (_fadeBlack.color.r, _fadeBlack.color.g, _fadeBlack.color.b, 0f);
		_fadeWhite.color = new Color (_fadeWhite.color.r, _fadeWhite.color.g, _fadeWhite.color.b, 0f);
		_fadeBlack.gameObject.SetActive(false);
		_fadeWhite.gameObject.SetActive(false);
	}

	public Gui guiMenu {get {return _guiMenu;}}
	public PauseMenu pauseMenu {get {return _pauseMenu;}}
	public tk2dSprite fadeWhite {get{return _fadeWhite;}}
	public tk2dSprite fadeBlack{get{return _fadeBlack;}}
	public TypeKeyMenu typeKeyMenu {get {return _typeKeyMenu;}}
	public CollectableMenu collectableMenu {get {return _collectableMenu;}}









}
