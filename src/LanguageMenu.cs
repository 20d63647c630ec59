/*
 * Menu that holds a serialized button list and adds nothing to the base Menu.
 */
using UnityEngine;

public class LanguageMenu : Menu
{
    [SerializeField]
    private ButtonList _list;	
}
