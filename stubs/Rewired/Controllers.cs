// Stand-in for Rewired's controller types: ControllerType, Controller, Keyboard (key polling from the
// UnityEngine.Input keyboard state), Joystick (never connected here), ControllerPollingInfo and
// ControllerStatusChangedEventArgs.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Rewired
{
    public enum ControllerType
    {
        Keyboard,
        Mouse,
        Joystick,
        Custom
    }

    public abstract class Controller
    {
        internal Controller(ControllerType type, int id)
        {
            this.type = type;
            this.id = id;
        }

        internal ControllerType type { get; }
        public int id { get; }
    }

    public sealed class Keyboard : Controller
    {
        internal Keyboard() : base(ControllerType.Keyboard, 0) { }

        /// <summary>One successful result for every key held now (UnityEngine.Input.GetKey), in KeyCode order.</summary>
        public IEnumerable<ControllerPollingInfo> PollForAllKeys()
        {
            List<ControllerPollingInfo> held = new List<ControllerPollingInfo>();
            foreach (KeyCode key in Enum.GetValues<KeyCode>())
            {
                if (key != KeyCode.None && Input.GetKey(key))
                    held.Add(new ControllerPollingInfo(true, ControllerType.Keyboard, id, key));
            }
            return held;
        }
    }

    /// <summary>No joystick is ever connected in the stand-in; the type exists for the callers' code paths.</summary>
    public sealed class Joystick : Controller
    {
        internal Joystick(int id, Guid hardwareTypeGuid, bool supportsVibration) : base(ControllerType.Joystick, id)
        {
            this.hardwareTypeGuid = hardwareTypeGuid;
            this.supportsVibration = supportsVibration;
        }

        public Guid hardwareTypeGuid { get; }
        public bool supportsVibration { get; }

        /// <summary>Current motor levels, as last set.</summary>
        internal float leftMotor { get; private set; }
        internal float rightMotor { get; private set; }

        public void SetVibration(float leftMotorValue, float rightMotorValue)
        {
            leftMotor = leftMotorValue;
            rightMotor = rightMotorValue;
        }

        public void StopVibration()
        {
            leftMotor = 0f;
            rightMotor = 0f;
        }
    }

    public struct ControllerPollingInfo
    {
        internal ControllerPollingInfo(bool success, ControllerType controllerType, int controllerId, KeyCode keyboardKey)
        {
            this.success = success;
            this.controllerType = controllerType;
            this.controllerId = controllerId;
            this.keyboardKey = keyboardKey;
        }

        public bool success { get; }
        public ControllerType controllerType { get; }
        public int controllerId { get; }
        public KeyCode keyboardKey { get; }
    }

    /// <summary>Argument of ReInput.ControllerConnectedEvent / ControllerDisconnectedEvent (never raised here).</summary>
    public sealed class ControllerStatusChangedEventArgs
    {
        internal ControllerStatusChangedEventArgs() { }
    }
}
