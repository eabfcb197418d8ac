using System;

namespace Zalbemex.DbTools.Plugin.Framework
{
    /// <summary>
    /// This enumeration describes the various connection types a plugin factory supports.
    /// </summary>
    [Flags]
    public enum PluginTypes
    {
        NoConnection =0,
        ServerAnalysis =1,
        DatabaseAnalysis=2,
        /// <summary>
        /// Under [Flags], DataAnalysis 3 equals ServerAnalysis | DatabaseAnalysis (1 | 2).
        /// </summary>
        DataAnalysis=3,
        ModalWindow=4,
        Server=8,
        Auditor=16
    }
}
