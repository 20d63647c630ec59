// Stand-in for Rewired.Player: one player's actions read from the keyboard state (UnityEngine.Input)
// through the key bindings of its enabled maps, with its controllers (Player.ControllerHelper) and
// maps (Player.ControllerHelper.MapHelper).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Rewired
{
    public sealed class Player
    {
        internal Player(Func<ControllerMap> defaultMap)
        {
            controllers = new ControllerHelper(defaultMap);
        }

        public ControllerHelper controllers { get; }

        /// <summary>True in the frame one of the action's keys goes down.</summary>
        public bool GetButtonDown(int actionId)
        {
            return BoundKeys(actionId).Any(m => Input.GetKeyDown(m.keyCode));
        }

        /// <summary>True in the frame one of the action's keys goes up.</summary>
        public bool GetButtonUp(int actionId)
        {
            return BoundKeys(actionId).Any(m => Input.GetKeyUp(m.keyCode));
        }

        /// <summary>+1 while a positive key of the action is held, -1 for a negative one, 0 otherwise (both: 0).</summary>
        public float GetAxisRaw(int actionId)
        {
            float value = 0f;
            if (BoundKeys(actionId).Any(m => m.axisContribution == Pole.Positive && Input.GetKey(m.keyCode)))
                value += 1f;
            if (BoundKeys(actionId).Any(m => m.axisContribution == Pole.Negative && Input.GetKey(m.keyCode)))
                value -= 1f;
            return value;
        }

        private IEnumerable<ActionElementMap> BoundKeys(int actionId)
        {
            return controllers.maps.All
                .Where(map => map.enabled && map.controllerType == ControllerType.Keyboard)
                .SelectMany(map => map.ElementMaps)
                .Where(m => m.actionId == actionId);
        }

        public sealed class ControllerHelper
        {
            private readonly List<Joystick> _joysticks = new List<Joystick>();

            internal ControllerHelper(Func<ControllerMap> defaultMap)
            {
                maps = new MapHelper(defaultMap);
            }

            public MapHelper maps { get; }

            /// <summary>Always 0 here: no joystick is ever connected.</summary>
            public int joystickCount => _joysticks.Count;

            public IList<Joystick> Joysticks => _joysticks.AsReadOnly();

            public void AddController(Joystick joystick, bool removeFromOtherPlayers)
            {
                _joysticks.Add(joystick);
            }

            public sealed class MapHelper
            {
                private readonly Func<ControllerMap> _default;
                private readonly List<ControllerMap> _maps = new List<ControllerMap>();

                internal MapHelper(Func<ControllerMap> defaultMap)
                {
                    _default = defaultMap;
                    _maps.Add(defaultMap());
                }

                internal IReadOnlyList<ControllerMap> All => _maps;

                /// <summary>The map of that controller, category and layout, or null.</summary>
                public ControllerMap GetMap(ControllerType controllerType, int controllerId, string categoryName, string layoutName)
                {
                    return _maps.FirstOrDefault(m => m.controllerType == controllerType && m.controllerId == controllerId
                        && m.categoryName == categoryName && m.layoutName == layoutName);
                }

                /// <summary>
                /// Reads a map written by ControllerMap.ToXmlString and puts it in place of this controller's map of the
                /// same category and layout, keeping that map's enabled state.
                /// </summary>
                public void AddMapFromXml(ControllerType controllerType, int controllerId, string xml)
                {
                    Put(ControllerMap.FromXml(controllerType, controllerId, xml));
                }

                /// <summary>Puts a fresh default map in place of this player's map (its enabled state kept).</summary>
                public void LoadDefaultMaps(ControllerType controllerType)
                {
                    Put(_default());
                }

                public void SetAllMapsEnabled(bool state)
                {
                    foreach (ControllerMap map in _maps)
                        map.enabled = state;
                }

                // Replaces the map with the same controller, category and layout (keeping its enabled state), or adds it.
                private void Put(ControllerMap map)
                {
                    ControllerMap old = GetMap(map.controllerType, map.controllerId, map.categoryName, map.layoutName);
                    if (old == null)
                    {
                        _maps.Add(map);
                        return;
                    }
                    map.enabled = old.enabled;
                    _maps[_maps.IndexOf(old)] = map;
                }
            }
        }
    }
}
