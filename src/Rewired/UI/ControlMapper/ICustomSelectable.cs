/*
 * Extends ICancelHandler with a cancel event, a sprite, color and trigger for the
 * highlighted-while-disabled look, and per-direction auto-navigation flags.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;

namespace Rewired.UI.ControlMapper {

    public interface ICustomSelectable : ICancelHandler {

        event UnityAction CancelEvent;

        Sprite disabledHighlightedSprite { get; set; }
        Color disabledHighlightedColor { get; set; }
        string disabledHighlightedTrigger { get; set; }
        bool autoNavUp { get; set; }
        bool autoNavDown { get; set; }
        bool autoNavLeft { get; set; }
        bool autoNavRight { get; set; }
    }
}
