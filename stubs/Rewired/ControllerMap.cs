// Stand-in for Rewired's controller maps: ControllerMap (a category + layout of key bindings for one
// controller, written to and read back from XML), ActionElementMap (one key bound to one action),
// and the enums Pole and ModifierKeyFlags.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using UnityEngine;

namespace Rewired
{
    public enum Pole
    {
        Positive,
        Negative
    }

    /// <summary>Modifier keys that must be held with a binding. The stand-in's maps never use any.</summary>
    [Flags]
    public enum ModifierKeyFlags
    {
        None = 0
    }

    /// <summary>One binding: a keyboard key mapped to an action, with its axis contribution.</summary>
    public sealed class ActionElementMap
    {
        internal ActionElementMap(int id, int actionId, Pole axisContribution, KeyCode keyCode, ModifierKeyFlags modifierKeyFlags)
        {
            this.id = id;
            Set(actionId, axisContribution, keyCode, modifierKeyFlags);
        }

        /// <summary>Unique within its map.</summary>
        public int id { get; }
        public int actionId { get; private set; }
        public Pole axisContribution { get; private set; }
        public KeyCode keyCode { get; private set; }
        public ModifierKeyFlags modifierKeyFlags { get; private set; }

        /// <summary>The key as an element id: its KeyCode value.</summary>
        public int elementIdentifierId => (int)keyCode;

        /// <summary>A readable key name: "Left Arrow", "Space", "X", "1" (for Alpha1).</summary>
        public string elementIdentifierName => ReadableKeyName(keyCode);

        internal void Set(int actionId, Pole axisContribution, KeyCode keyCode, ModifierKeyFlags modifierKeyFlags)
        {
            this.actionId = actionId;
            this.axisContribution = axisContribution;
            this.keyCode = keyCode;
            this.modifierKeyFlags = modifierKeyFlags;
        }

        public override string ToString()
        {
            string sign = axisContribution == Pole.Positive ? "+" : "-";
            return "ActionElementMap " + id + ": " + ReInput.Actions.NameOf(actionId) + " (" + actionId + ") = "
                + elementIdentifierName + " (" + sign + ")";
        }

        internal static string ReadableKeyName(KeyCode key)
        {
            string name = key.ToString();
            if (name.Length == 6 && name.StartsWith("Alpha") && char.IsDigit(name[5]))
                return name.Substring(5);
            StringBuilder readable = new StringBuilder();
            for (int i = 0; i < name.Length; i++)
            {
                if (i > 0 && char.IsUpper(name[i]) && char.IsLower(name[i - 1]))
                    readable.Append(' ');
                readable.Append(name[i]);
            }
            return readable.ToString();
        }
    }

    /// <summary>The bindings of one map category and layout for one controller.</summary>
    public sealed class ControllerMap
    {
        private readonly List<ActionElementMap> _elementMaps = new List<ActionElementMap>();
        private int _nextElementMapId;

        internal ControllerMap(ControllerType controllerType, int controllerId, string categoryName, string layoutName)
        {
            this.controllerType = controllerType;
            this.controllerId = controllerId;
            this.categoryName = categoryName;
            this.layoutName = layoutName;
            enabled = true;
        }

        public ControllerType controllerType { get; }
        public int controllerId { get; }
        public string categoryName { get; }
        public string layoutName { get; }
        /// <summary>Only the enabled maps of a player answer its GetButtonDown / GetButtonUp / GetAxisRaw.</summary>
        public bool enabled { get; set; }
        public IReadOnlyList<ActionElementMap> ElementMaps => _elementMaps;

        internal ActionElementMap Add(int actionId, Pole axisContribution, KeyCode keyCode, ModifierKeyFlags modifierKeyFlags)
        {
            ActionElementMap map = new ActionElementMap(_nextElementMapId++, actionId, axisContribution, keyCode, modifierKeyFlags);
            _elementMaps.Add(map);
            return map;
        }

        /// <summary>The first binding of the action, or null.</summary>
        public ActionElementMap GetFirstElementMapWithAction(int actionId)
        {
            return _elementMaps.FirstOrDefault(m => m.actionId == actionId);
        }

        /// <summary>The first binding of the action named so (an ActionIdFieldInfo friendlyName), or null.</summary>
        public ActionElementMap GetFirstElementMapWithAction(string actionName)
        {
            int? actionId = ReInput.Actions.IdOf(actionName);
            return actionId.HasValue ? GetFirstElementMapWithAction(actionId.Value) : null;
        }

        /// <summary>Rebinds the element map with that id; false when the map holds no such id.</summary>
        public bool ReplaceElementMap(int elementMapId, int actionId, Pole axisContribution, KeyCode keyCode, ModifierKeyFlags modifierKeyFlags)
        {
            ActionElementMap map = _elementMaps.FirstOrDefault(m => m.id == elementMapId);
            if (map == null)
                return false;
            map.Set(actionId, axisContribution, keyCode, modifierKeyFlags);
            return true;
        }

        /// <summary>The category, layout and bindings as XML; MapHelper.AddMapFromXml reads it back.</summary>
        public string ToXmlString()
        {
            XElement root = new XElement("ControllerMap",
                new XAttribute("controllerType", controllerType),
                new XAttribute("categoryName", categoryName),
                new XAttribute("layoutName", layoutName));
            foreach (ActionElementMap m in _elementMaps)
            {
                root.Add(new XElement("ActionElementMap",
                    new XAttribute("actionId", m.actionId),
                    new XAttribute("actionName", ReInput.Actions.NameOf(m.actionId)),
                    new XAttribute("keyCode", m.keyCode),
                    new XAttribute("axisContribution", m.axisContribution),
                    new XAttribute("modifierKeyFlags", m.modifierKeyFlags)));
            }
            return new XDocument(root).ToString();
        }

        /// <summary>Parses ToXmlString's output for the given controller.</summary>
        internal static ControllerMap FromXml(ControllerType controllerType, int controllerId, string xml)
        {
            XElement root = XDocument.Parse(xml).Root;
            ControllerMap map = new ControllerMap(controllerType, controllerId, (string)root.Attribute("categoryName"), (string)root.Attribute("layoutName"));
            foreach (XElement e in root.Elements("ActionElementMap"))
            {
                map.Add((int)e.Attribute("actionId"),
                    Enum.Parse<Pole>((string)e.Attribute("axisContribution")),
                    Enum.Parse<KeyCode>((string)e.Attribute("keyCode")),
                    Enum.Parse<ModifierKeyFlags>((string)e.Attribute("modifierKeyFlags")));
            }
            return map;
        }
    }
}
