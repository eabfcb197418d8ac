namespace Zalbemex.DbTools.Plugin.Framework
{
    /// <summary>
    /// This class allows multiple plugins in the same application zone to interact with each other transparently.
    /// </summary>
    public sealed class IntrusionBag
    {
        /// <summary>
        /// The type has no members, so an instance carries nothing by itself.
        /// </summary>
        public IntrusionBag()
        {
        }
    }
}
