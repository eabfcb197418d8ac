using System;
using Zalbemex.DbTools.Common;

namespace Zalbemex.DbTools.Plugin.Framework
{
    /// <summary>
    /// This class is used as an attribute to classes which represent plugins on their assembly level. 
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly), Serializable()]
    public sealed class PluginAttribute : Attribute
    {
        private string name = string.Empty;
        private PluginTypes type = PluginTypes.NoConnection;
        private string version = string.Empty;

        /// <summary>
        /// The attribute is read from the assembly, not from a class. All three values are set once
        /// here and are read-only afterwards.
        /// </summary>
        public PluginAttribute(string name, PluginTypes type, string version)
        {
            this.name = name;
            this.type = type;
            this.version = version;
        }

        public string Name
        {
            get { return name; }
        }

        public PluginTypes Type
        {
            get { return type; }
        }

        public string Version
        {
            get { return version; }
        }
    }
}
