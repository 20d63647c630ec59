/*
 * Labels a button with the key bound to the gameplay action named after this GameObject. The
 * binding is read from the player's first keyboard map in the gameplay category and player layout,
 * and "+" is shown when no key is bound. If that map is missing, OnEnable leaves the text
 * unchanged, while FocusOn writes "+" and calls the base FocusOn.
 */
using UnityEngine;
using Rewired;

public class ControlsButton : GardeVo.Button
{
    private void OnEnable()
    {
        ControllerMap map = ControlsManager.instance.player.controllers.maps.GetMap(ControllerType.Keyboard, 0, ControlsManager.CATEGORY_GAMEPLAY, ControlsManager.LAYOUT_PLAYER);

        if (map != null)
        {
            ActionElementMap aem = map.GetFirstElementMapWithAction(gameObject.name);

            Debug.Log(aem);

            if (aem != null)
            {
                Debug.Log(aem + " " + gameObject.name);

                _txt.text = aem.elementIdentifierName;
            }
            else
            {
                _txt.text = "+";
            }
        }
    }

    public override void FocusOn()
    {
        ControllerMap map = ControlsManager.instance.player.controllers.maps.GetMap(ControllerType.Keyboard, 0, ControlsManager.CATEGORY_GAMEPLAY, ControlsManager.LAYOUT_PLAYER);

        if (map != null)
        {
            ActionElementMap aem = map.GetFirstElementMapWithAction(gameObject.name);

            if (aem != null)
            {
                _txt.text = aem.elementIdentifierName;

        
                return;

            }
        }

        _txt.text = "+";

        base.FocusOn();
    }

}
