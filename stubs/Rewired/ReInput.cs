// Stand-in for Rewired.ReInput: the players (player 0 and the system player) with their default
// keyboard maps, the keyboard, the controller connect/disconnect events (never raised: no joystick is
// ever connected), and the action table read from the project's RewiredActions class.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Rewired.Dev;
using UnityEngine;

namespace Rewired
{
    public static class ReInput
    {
        // ---- Default keyboard maps (the stand-in for the editor configuration) --------------------
        // Every binding has a positive axis contribution and no modifier keys.

        // Player 0, keyboard 0, category "Gameplay", layout "Player". Disabled by ControlsManager.ToUI().
        private static readonly (string action, KeyCode key)[] Player0GameplayKeys =
        {
            ("MoveLeft", KeyCode.LeftArrow),   ("MoveLeftAlternative", KeyCode.A),
            ("MoveRight", KeyCode.RightArrow), ("MoveRightAlternative", KeyCode.D),
            ("Jump", KeyCode.Space),           ("JumpAlternative", KeyCode.W),
            ("Shoot", KeyCode.X),              ("ShootAlternative", KeyCode.J),
            ("Clone", KeyCode.C),              ("CloneAlternative", KeyCode.K),
            ("Switch", KeyCode.S),             ("SwitchAlternative", KeyCode.L),
            ("Action", KeyCode.E),             ("ActionAlternative", KeyCode.UpArrow),
        };

        // System player, keyboard 0, category "UI", layout "Default". Always enabled.
        private static readonly (string action, KeyCode key)[] SystemUIKeys =
        {
            ("ScrollUp", KeyCode.UpArrow),
            ("ScrollDown", KeyCode.DownArrow),
            ("Select", KeyCode.Return),
            ("Cancel", KeyCode.Escape),
            ("Menu", KeyCode.Escape),
        };

        // ---------------------------------------------------------------------------------------------

        private static PlayerHelper _players;
        private static ControllerHelper _controllers;
        private static Action<ControllerStatusChangedEventArgs> _connected;
        private static Action<ControllerStatusChangedEventArgs> _disconnected;

        public static PlayerHelper players
        {
            get { EnsureReady(); return _players; }
        }

        public static ControllerHelper controllers
        {
            get { EnsureReady(); return _controllers; }
        }

        /// <summary>Never raised: no joystick is ever connected.</summary>
        public static event Action<ControllerStatusChangedEventArgs> ControllerConnectedEvent
        {
            add { _connected += value; }
            remove { _connected -= value; }
        }

        /// <summary>Never raised: no joystick is ever connected.</summary>
        public static event Action<ControllerStatusChangedEventArgs> ControllerDisconnectedEvent
        {
            add { _disconnected += value; }
            remove { _disconnected -= value; }
        }

        /// <summary>Called by the engine on a test reset: new players with their default maps, no event handlers.</summary>
        internal static void Reset()
        {
            _connected = null;
            _disconnected = null;
            Actions.Load();
            Player player0 = new Player(DefaultMap("Gameplay", "Player", Player0GameplayKeys));
            Player system = new Player(DefaultMap("UI", "Default", SystemUIKeys));
            _players = new PlayerHelper(player0, system);
            _controllers = new ControllerHelper();
        }

        private static void EnsureReady()
        {
            if (_players == null)
                Reset();
        }

        public sealed class PlayerHelper
        {
            private readonly Player _player0;
            private readonly Player _system;

            internal PlayerHelper(Player player0, Player system)
            {
                _player0 = player0;
                _system = system;
            }

            public Player GetSystemPlayer() => _system;

            /// <summary>Player 0 is the only one; any other id gives null.</summary>
            public Player GetPlayer(int playerId) => playerId == 0 ? _player0 : null;
        }

        public sealed class ControllerHelper
        {
            internal ControllerHelper() { }

            public Keyboard Keyboard { get; } = new Keyboard();
        }

        /// <summary>A default keyboard map: its category and layout, and one key per action name.</summary>
        private static Func<ControllerMap> DefaultMap(string categoryName, string layoutName, (string action, KeyCode key)[] keys)
        {
            return () =>
            {
                ControllerMap map = new ControllerMap(ControllerType.Keyboard, 0, categoryName, layoutName);
                foreach ((string action, KeyCode key) in keys)
                {
                    map.Add(Actions.IdOf(action).Value, Pole.Positive, key, ModifierKeyFlags.None);
                }
                return map;
            };
        }

        /// <summary>
        /// The action table: every constant of the project's RewiredActions class tagged [ActionIdFieldInfo]
        /// gives an action (id = its value, name = friendlyName, category = categoryName).
        /// </summary>
        internal static class Actions
        {
            private static List<(int id, string name, string category)> _table;

            internal static void Load()
            {
                Type type = Assembly.GetExecutingAssembly().GetTypes().FirstOrDefault(t => t.Name == "RewiredActions");
                if (type == null)
                    throw new InvalidOperationException("Rewired stand-in: no RewiredActions class in " + Assembly.GetExecutingAssembly().GetName().Name);
                _table = new List<(int id, string name, string category)>();
                foreach (FieldInfo field in type.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static))
                {
                    ActionIdFieldInfo info = field.GetCustomAttribute<ActionIdFieldInfo>();
                    if (info != null)
                        _table.Add((Convert.ToInt32(field.GetValue(null)), info.friendlyName, info.categoryName));
                }
            }

            private static List<(int id, string name, string category)> Table
            {
                get { if (_table == null) Load(); return _table; }
            }

            internal static int? IdOf(string name)
            {
                foreach ((int id, string n, string _) in Table)
                {
                    if (n == name)
                        return id;
                }
                return null;
            }

            /// <summary>The action's name, or "?" for an id that RewiredActions does not define.</summary>
            internal static string NameOf(int actionId)
            {
                foreach ((int id, string name, string _) in Table)
                {
                    if (id == actionId)
                        return name;
                }
                return "?";
            }
        }
    }
}
