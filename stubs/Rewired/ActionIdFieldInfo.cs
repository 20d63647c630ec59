// Stand-in for Rewired.Dev.ActionIdFieldInfo, the attribute that tags each action-id constant of the
// project's RewiredActions class. The Rewired stand-in reads its action table (id, name, category)
// from these attributes by reflection (see ReInput.Actions).
using System;

namespace Rewired.Dev
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class ActionIdFieldInfo : Attribute
    {
        public string categoryName { get; set; }
        public string friendlyName { get; set; }
    }
}
