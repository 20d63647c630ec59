/*
 * Wraps Rewired input for a single player: Init fills the glyph tables, then shares player 0's
 * first joystick with the system player and loads any saved keyboard map from DataManager, so
 * DataManager.Init has to run first. Glyph and key lookups read player 0's maps in the Gameplay
 * category and Player layout. ToUI and ToGameplay switch all of that player's maps off and on.
 * Vibrate drives the same first joystick from a coroutine.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Rewired;

public class ControlsManager : MonoBehaviour
{
	public const string CATEGORY_GAMEPLAY = "Gameplay";
	public const string CATEGORY_UI = "UI";
	public const string LAYOUT_DEFAULT = "Default";
	public const string LAYOUT_PLAYER = "Player";
	
	
	/// <summary>
	/// System player that receives player 0's first joystick as well; it is fetched again on every
	/// connect and disconnect event.
	/// </summary>
	private Player _system;
	private Player _player;
	
	private static ControlsManager _instance;
	/// <summary>
	/// Map Rewired element identifier ids of the bound joystick element to glyph names; Init fills
	/// them and the glyph lookups read them.
	/// </summary>
	private Dictionary<int, string> _xboxButtons;
	private Dictionary<int, string> _ds4Buttons;
	
	private void Awake()
	{
		// Awake only registers the instance; _player stays null until Init runs, so every lookup,
		// Vibrate and ToUI depend on Init having been called.
		_instance = this;
	}
	
	private void ConnectJoysticks()
	{
		_system = ReInput.players.GetSystemPlayer();
		_player = ReInput.players.GetPlayer(0);
		if (_player.controllers.joystickCount > 0)
		{
			// Passing false for removeFromOtherPlayers leaves the joystick assigned to player 0
			// too, so both players read the same pad.
			_system.controllers.AddController(_player.controllers.Joysticks[0], false);
		}
		
		// An empty string means no remapped keyboard layout was saved, so the default maps stay in
		// place.
		if (DataManager.instance.keyboardMap != string.Empty)
		{
			_player.controllers.maps.AddMapFromXml(ControllerType.Keyboard, 0, DataManager.instance.keyboardMap);
		}
		
		ReInput.ControllerConnectedEvent += OnControllerConnected;
		ReInput.ControllerDisconnectedEvent += OnControllerDisconnected;
	}
	
	private void OnControllerConnected(ControllerStatusChangedEventArgs args)
	{
		_system = ReInput.players.GetSystemPlayer();
		// A pad connected after Init reaches the system player here, provided player 0 already
		// owns a joystick.
		if (_player.controllers.joystickCount > 0)
		{
			_system.controllers.AddController(_player.controllers.Joysticks[0], false);
		}
	}
	
	private void OnControllerDisconnected(ControllerStatusChangedEventArgs args)
	{
		_system = ReInput.players.GetSystemPlayer();
	}
	
	public void SetDefaultControls()
	{
		// Reloads the default keyboard maps and clears the saved XML, so the next ConnectJoysticks
		// also keeps the defaults.
		_player.controllers.maps.LoadDefaultMaps(ControllerType.Keyboard);
		DataManager.instance.keyboardMap = string.Empty;
		DataManager.instance.Save();
	}
	public void Init()
	{
		// Element ids 0 to 3 are stick axes, two per stick, so each pair shares one glyph.
		_ds4Buttons = new Dictionary<int, string>();
		_ds4Buttons.Add(0, "PS4_Left_Stick");
		_ds4Buttons.Add(1, "PS4_Left_Stick");
		_ds4Buttons.Add(2, "PS4_Right_Stick");
		_ds4Buttons.Add(3, "PS4_Right_Stick");
		_ds4Buttons.Add(4, "PS4_L2");
		_ds4Buttons.Add(5, "PS4_R2");
		_ds4Buttons.Add(6, "PS4_Cross");
		_ds4Buttons.Add(7, "PS4_Circle");
		_ds4Buttons.Add(8, "PS4_Square");
		_ds4Buttons.Add(9, "PS4_Triangle");
		_ds4Buttons.Add(10, "PS4_L1");
		_ds4Buttons.Add(11, "PS4_R1");
		_ds4Buttons.Add(12, "PS4_Share");
		_ds4Buttons.Add(13, "PS4_Options");
		_ds4Buttons.Add(14, "PS4_PS_Button");
		_ds4Buttons.Add(15, "PS4_Touchpad_Button");
		_ds4Buttons.Add(16, "PS4_Left_Stick_Button");
		_ds4Buttons.Add(17, "PS4_Right_Stick_Button");
		_ds4Buttons.Add(18, "PS4_Dpad_Up");
		_ds4Buttons.Add(19, "PS4_Dpad_Right");
		_ds4Buttons.Add(20, "PS4_Dpad_Down");
		_ds4Buttons.Add(21, "PS4_Dpad_Left");
		
		
		// The lookups index this table directly, so an element id absent here, such as 20 or 21,
		// throws KeyNotFoundException.
		_xboxButtons = new Dictionary<int, string>();
		_xboxButtons.Add(0, "XboxOne_Left_Stick");
		_xboxButtons.Add(1, "XboxOne_Left_Stick");
		_xboxButtons.Add(2, "XboxOne_Right_Stick");
		_xboxButtons.Add(3, "XboxOne_Right_Stick");
		_xboxButtons.Add(4, "XboxOne_LT");
		_xboxButtons.Add(5, "XboxOne_RT");
		_xboxButtons.Add(6, "XboxOne_A");
		_xboxButtons.Add(7, "XboxOne_B");
		_xboxButtons.Add(8, "XboxOne_X");
		_xboxButtons.Add(9, "XboxOne_Y");
		_xboxButtons.Add(10, "XboxOne_LB");
		_xboxButtons.Add(11, "XboxOne_RB");
		_xboxButtons.Add(12, "XboxOne_Windows");
		_xboxButtons.Add(13, "XboxOne_Menu");
		_xboxButtons.Add(14, "XboxOne_Left_Stick");
		_xboxButtons.Add(15, "XboxOne_Right_Stick");
		_xboxButtons.Add(16, "XboxOne_Dpad_Up");
		_xboxButtons.Add(17, "XboxOne_Dpad_Right");
		_xboxButtons.Add(18, "XboxOne_Dpad_Down");
		_xboxButtons.Add(19, "XboxOne_Dpad_Left");
		_xboxButtons.Add(22, "XboxOne_Guide");
		
		ConnectJoysticks();
	}
	
	public void Vibrate(float time, float value)
	{
		// Does nothing when there is no joystick or when the first one cannot vibrate.
		if (_player.controllers.joystickCount > 0)
		{
			Joystick j = _player.controllers.Joysticks[0];
			if (j.supportsVibration)
			{
				StartCoroutine(VibrateRoutine(j, time, value));
			}
		}
	}
	
	private IEnumerator VibrateRoutine(Joystick j, float time, float value)
	{
		// Both motors get the same strength. The routine runs on this MonoBehaviour, so
		// deactivating its GameObject stops the coroutine before StopVibration is reached.
		j.SetVibration(value, value);
		float t = 0;
		// Counts unscaled time, so the vibration ends on time even while Time.timeScale is 0.
		while (t < time)
		{
			t += Time.unscaledDeltaTime;
			yield return null;
		}
		j.StopVibration();
	}
	
	/// <summary>
	/// Returns null when no joystick is connected or the action has no joystick binding.
	/// </summary>
	public string GetControllerGlyphForAction(int actionId)
	{
		if (_player.controllers.joystickCount > 0)
		{
			Joystick j = _player.controllers.Joysticks[0];
			// The hardware type GUID is compared as a string against the CControls constants to
			// pick a table, and any unrecognised pad uses the Xbox table.
			string hardwareId = j.hardwareTypeGuid.ToString();
			ControllerMap map = _player.controllers.maps.GetMap(ControllerType.Joystick, j.id, CATEGORY_GAMEPLAY, LAYOUT_PLAYER);
			// Only the first binding of the action counts; its elementIdentifierId is the key into
			// the glyph tables.
			ActionElementMap aem = map.GetFirstElementMapWithAction(actionId);
			if (aem == null) return null;
			if (hardwareId == CControls.SONY_DS4)
			{
				return _ds4Buttons[aem.elementIdentifierId];
			}
			else if (hardwareId == CControls.XBOX_360 || hardwareId == CControls.XBOX_ONE || hardwareId == CControls.XBOX_ONE_WIN10)
			{
				return _xboxButtons[aem.elementIdentifierId];
			}
			else	//default to xbox
			{
				return _xboxButtons[aem.elementIdentifierId];
			}
		}
		
		return null;
	}
	
	public string GetControllerGlyphForAction(string actionName)
	{
		// Same lookup as the int overload, keyed by action name instead of id.
		if (_player.controllers.joystickCount > 0)
		{
			Joystick j = _player.controllers.Joysticks[0];
			string hardwareId = j.hardwareTypeGuid.ToString();
			ControllerMap map = _player.controllers.maps.GetMap(ControllerType.Joystick, j.id, CATEGORY_GAMEPLAY, LAYOUT_PLAYER);
			ActionElementMap aem = map.GetFirstElementMapWithAction(actionName);
			if (aem == null) return null;
			if (hardwareId == CControls.SONY_DS4)
			{
				return _ds4Buttons[aem.elementIdentifierId];
			}
			else if (hardwareId == CControls.XBOX_360 || hardwareId == CControls.XBOX_ONE || hardwareId == CControls.XBOX_ONE_WIN10)
			{
				return _xboxButtons[aem.elementIdentifierId];
			}
			else	//default to xbox
			{
				return _xboxButtons[aem.elementIdentifierId];
			}
		}
		
		return null;
	}
	
	public KeyCode GetKeyCodeForAction(string actionName)
	{
		// Keyboard maps use controller id 0 and the same category and layout as the glyph lookups.
		ControllerMap map = _player.controllers.maps.GetMap(ControllerType.Keyboard, 0, CATEGORY_GAMEPLAY, LAYOUT_PLAYER);
		ActionElementMap aem = map.GetFirstElementMapWithAction(actionName);
		if (aem != null)
			return aem.keyCode;
		
		// KeyCode.Underscore is the value returned for an action without a keyboard binding.
		return KeyCode.Underscore;
	}
	
	public KeyCode GetKeyCodeForAction(int actionId)
	{
		ControllerMap map = _player.controllers.maps.GetMap(ControllerType.Keyboard, 0, CATEGORY_GAMEPLAY, LAYOUT_PLAYER);
		ActionElementMap aem = map.GetFirstElementMapWithAction(actionId);
		if (aem != null)
			return aem.keyCode;
		
		return KeyCode.Underscore;
	}
	
	public void ToUI()
	{
		// Disabling every map of player 0 stops gameplay actions from firing; the system player's
		// maps are left as they are.
		_player.controllers.maps.SetAllMapsEnabled(false);
	}
	
	public void ToGameplay()
	{
		// LevelManager calls this once a level has finished loading.
		_player.controllers.maps.SetAllMapsEnabled(true);
	}
	
	public static ControlsManager instance
	{
		get { return _instance; }
	}
	
	public Player player
	{
		get { return _player; }
	}
	
	public Player systemPlayer
	{
		get { return _system; }
	}
}
