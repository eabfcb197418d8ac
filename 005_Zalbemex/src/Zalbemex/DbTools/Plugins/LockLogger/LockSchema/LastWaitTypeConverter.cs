/*
 * Translates a lock wait-type code into a readable caption through a lookup table that the static
 * constructor fills once, before GetCaption is first used; codes outside the table yield an empty
 * string rather than an error.
 */
using System;
using System.Collections.Generic;

namespace Zalbemex.DbTools.Plugins.LockLogger.LockSchema
{
    internal class LastWaitTypeConverter
    {
        #region Fields (1) 

        /// <summary>
        /// Keyed by exact, case-sensitive code under the default string comparer; filled only in
        /// the static constructor and only read afterwards.
        /// </summary>
        private static Dictionary<string, string> _waitTypes;

        static LastWaitTypeConverter()
        {
            // Each code must be unique, since a repeated Add would throw while the type
            // initializes and leave the class unusable.
            _waitTypes = new Dictionary<string, string>();
            _waitTypes.Add("LCK_M_SCH_S", "Schema Stability lock");
            _waitTypes.Add("LCK_M_SCH_M", "Schema Modification Lock");
            _waitTypes.Add("LCK_M_S", "Shared Lock");
            _waitTypes.Add("LCK_M_U", "Update Lock");
            _waitTypes.Add("LCK_M_X", "Exclusive Lock");
            _waitTypes.Add("LCK_M_IS", "Intent Shared Lock");
            _waitTypes.Add("LCK_M_IU", "Intent Update Lock");
            _waitTypes.Add("LCK_M_IX", "Intent Exclusive Lock");
            _waitTypes.Add("LCK_M_SIU", "Shared with intent to Update");
            _waitTypes.Add("LCK_M_SIX", "Shared with Intent Exclusive");
            _waitTypes.Add("LCK_M_UIX", "Update with Intent Exclusive");
            _waitTypes.Add("LCK_M_BU", "Bulk Update Lock");
            _waitTypes.Add("LCK_M_RS_S", "Key range Shared/Shared");
            _waitTypes.Add("LCK_M_RS_U", "Key range Shared/Update");
            _waitTypes.Add("LCK_M_RI_NL", "Key Range Insert NULL");
            _waitTypes.Add("LCK_M_RI_S", "Key Range Insert Shared");
            _waitTypes.Add("LCK_M_RI_U", "Key Range Insert Update");
            _waitTypes.Add("LCK_M_RI_X", "Key Range Insert Exclusive");
            _waitTypes.Add("LCK_M_RX_S", "Key Range Exclusive Shared");
            _waitTypes.Add("LCK_M_RX_U", "Key Range Exclusive Update");
            _waitTypes.Add("LCK_M_RX_X", "Key Range Exclusive Exclusive");
        }

        #endregion Fields 

        #region Methods (1) 


        // Public Methods (1) 

        /// <summary>
        /// Gets the caption.
        /// </summary>
        /// <param name="waitType">Type of the wait.</param>
        public static string GetCaption(string waitType)
        {
            // Trimming lets padded input such as " LCK_M_X " match, but casing is not normalised,
            // so "lck_m_x" returns an empty string; a null argument throws here.
            waitType = waitType.Trim();
            if (_waitTypes.ContainsKey(waitType))
            {
                return _waitTypes[waitType];
            }
            return string.Empty;
        }

        #endregion Methods 
    }
}
