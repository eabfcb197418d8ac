using System;
using System.Collections.Generic;
using System.Reflection;

namespace Zalbemex.DbTools.Plugin.Framework
{
    /// <summary>
    /// This class is used to provide instances for application-wide services.
    /// </summary>
    public class ApplicationServices
    {
        /// <summary>
        /// Services are searched only in the entry assembly. Assembly.GetEntryAssembly returns null
        /// when the process was started from unmanaged code.
        /// </summary>
        private static Assembly _asm;
        /// <summary>
        /// This cache is keyed by the requested type, so every caller asking for the same type gets
        /// the same instance.
        /// </summary>
        private static Dictionary<Type, object> _foundServices = new Dictionary<Type, object>();

        static ApplicationServices()
        {
            _asm = Assembly.GetEntryAssembly();

        }

        /// <summary>
        /// Returns an instance of a service interface type. If no instance of the type is found in any of the other plugins,
        /// it will return null.
        /// </summary>
        /// <param name="type">Instance type to search for.</param>
        /// <returns></returns>
        public static object GetService(Type type)
        {
            if (_foundServices.ContainsKey(type))
                return _foundServices[type];

            // Find the instance of the type requested by the user, create a
            // single class instance and cache it.
            Type[] types = _asm.GetExportedTypes();

            for (int i = 0; i < types.Length; i++)
            {
                Type tp = types[i];

                Type[] ifaces = tp.GetInterfaces();

                foreach (Type iface in ifaces)
                {
                    // Interfaces are matched by simple name only, so their namespace and assembly
                    // are not compared. Abstract types and interfaces are passed over, and the first
                    // implementing type found serves.
                    if (iface.Name == type.Name && !tp.IsAbstract)
                    {
                        // The implementing type must have a public parameterless constructor.
                        object instance = Activator.CreateInstance(tp);
                        _foundServices.Add(type, instance);
                        return instance;
                    }
                }
            }

            if (_foundServices.ContainsKey(type))
                return _foundServices[type];

            return null;
        }
    }
}
