using Zalbemex.DbTools.Common.Graph;

namespace Zalbemex.DbTools.Plugins.LockLogger.LockSchema
{
    /// <summary>
    /// A blocking link: the arrow runs from the waiting process to the process that blocks it.
    /// </summary>
    public class ServerLockGraphNodeLink : GraphNodeLink
    {
        public ServerLockGraphNodeLink(ServerLockGraphNode waiter, ServerLockGraphNode blocker)
            : base(waiter, blocker)
        {
        }
    }
}
