/*
 * Key-capture dialog. ListenForAction stores the action name, and 0.1 s after enable OnGUI polls
 * the Rewired keyboard for the first pressed key. Escape closes it with no change. Any other key
 * replaces the first binding of that action in the player's Gameplay keyboard map, and the map is
 * saved as XML. In every case the menu then fades out and destroys itself.
 */
using UnityEngine;
using Rewired;
using DG.Tweening;

public class TypeKeyMenu : Menu
{
    private string _action;

    private bool _listen;

    public override void Init()
    {
        _id = UIManager.TYPE_KEY_MENU;

        base.Init();
    }

    private void EnableListening()
    {
        _listen = true;
    }

    protected override void OnEnable()
    {
        _listen = false;
        FadeIn(0.9f);

        // Listening starts 0.1 s after enable, so a key still held from the press that opened the
        // menu is not taken at once.
        DOVirtual.DelayedCall(0.1f, EnableListening);

        base.OnEnable();
    }

    public void ListenForAction(string action)
    {
        _action = action;
    }

    private void SetKey(ControllerPollingInfo info, string action)
    {
        // Looks up the map by the polled controller's type and id in category Gameplay and layout
        // Player. The result may be null.
        ControllerMap map = ControlsManager.instance.player.controllers.maps.GetMap(info.controllerType, info.controllerId, "Gameplay", "Player");
        ActionElementMap aem = null;
        if(map != null)
        {
            aem = map.GetFirstElementMapWithAction(action);
        }

        // Only keyboard input is written. If the action has no element in the map nothing changes,
        // and the menu still exits.
        if(info.controllerType == ControllerType.Keyboard)
        {
            if(aem != null)
            {
                // Keeps the element's id, action, axis contribution and modifier keys, and swaps
                // only the key.
                map.ReplaceElementMap(aem.id, aem.actionId, aem.axisContribution, info.keyboardKey, aem.modifierKeyFlags);
                DataManager.instance.keyboardMap = map.ToXmlString();
                DataManager.instance.Save();
            }
        }

        Exit();
    }

    private void Exit()
    {
        Remove();
        FadeOut(0.25f, 0.0f, Destroy);
    }

    private void OnGUI()
    {
        if(_listen == true)
        {
            var keyboard = ReInput.controllers.Keyboard;
            var all = keyboard.PollForAllKeys();

            foreach(var key in all)
            {
                if(key.success == true)
                {
                    // Listening is switched off before acting, so later OnGUI calls, which can
                    // come several times per frame, do not handle a second key.
                    _listen = false;
                    
                    if(key.keyboardKey == KeyCode.Escape)
                    {
                        Exit();
                    }
                    else
                    {
                        SetKey(key, _action);
                    }

                    // Only the first successful poll result is used.
                    break;
                }
            }
        }
    }
}
